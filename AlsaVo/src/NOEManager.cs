/*
 * Receives display messages from WSVVXManager as a numeric code plus JSON text and turns each one
 * into a Windows message for this control's window procedure. registerNoeCallback hands the static
 * noeCallback and this instance to WSManager. noeCallback gets the instance back from the callback
 * object and, when it runs off the UI thread, queues processNoeMessage through BeginInvoke.
 * processNoeMessage picks a branch by code and deserializes the JSON with JavaScriptSerializer.
 * For types with string fields, a CopySerialToUnsafe_ method moves the strings into native UTF-8
 * buffers, and each branch frees them only after SendMessage_to_WndProc returns. The rest of the
 * class holds call flags and counters, Win32 constants, phone-specific object ids, and theme and
 * accessibility references.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Timers;
using System.Threading;
using WSVVXManager;

using System.Runtime.InteropServices;
using System.Reflection;
using System.Web.Script.Serialization;
using NAudio.CoreAudioApi;
using System.Security.Policy;
using System.Security.AccessControl;
using System.Net.Sockets;
using System.Drawing.Text;

namespace AlsaVo
{
    public partial class NOEManager : UserControl
    {

                #region Public Fields

                /// <summary>
                /// One static logger named after the declaring type, found by reflection so the
                /// name follows the class. It is static so the static callback and message
                /// processing methods can log without an instance.
                /// </summary>
                public static log4net.ILog log = log4net.LogManager.GetLogger(
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);


        /// <summary>
        /// Arrays of labels, presumably filled per tab, list and item; count_label is a plain int
        /// that starts at zero and must be kept in step with whatever the arrays hold.
        /// </summary>
        public Label[] label_tabbox;
        public Label[] label_listbox;
        public Label[] label_item;
        public int count_label;
        /// <summary>
        /// Display mode switches; both start false, so the default path is the standard display
        /// until something sets them.
        /// </summary>
        public bool blind_option = false;
        public bool malvoyant_option = false;
        /// <summary>
        /// Private handle to an IniFile, assigned outside this declaration; it stays null until
        /// then.
        /// </summary>
        private IniFile ini;
        /// <summary>
        /// Call-state flags shared by the control; they start false and are only meaningful once
        /// call handling code updates them.
        /// </summary>
        public bool handsfreeSet = false;
        public bool inCommunication = false;
        public bool rtpStarted = false;

        public int currentCallType;
        /// <summary>
        /// An int rather than a bool, so callers compare it against 0 or another value instead of
        /// testing truth.
        /// </summary>
        public int isSimpleCall = 0;

        /// <summary>
        /// Call counters start at zero as instance fields, so each NOEManager keeps its own totals.
        /// </summary>
        public int incomingCallNb;
        public int incomingCallAnsweredNb;
        public int outgoingCallNb;
        public int outgoingCallAnsweredNb;
        #endregion
        //---------------------------------------------------------- POLICE ---------------------------------------------

        public const string POLICE_NAME = "Trebuchet MS";

        #region noeManager
        #region Public Structures
        #endregion

        #region Win32
        /// <summary>
        /// Standard Win32 message number for WM_COPYDATA, which carries a block of data to another
        /// window in a COPYDATASTRUCT.
        /// </summary>
        public const int WM_COPYDATA = 0x004A;

        /// <summary>
        /// PostMessage places the message in the target thread's queue and returns at once, so any
        /// buffer passed in lParam must outlive the call.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr PostMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// SendMessage blocks until the target window procedure has handled the message, so buffers
        /// passed in lParam may be freed as soon as it returns.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// FindWindow looks up a top-level window by class name and title and returns IntPtr.Zero
        /// when none matches, so callers should check for zero before using the handle.
        /// </summary>
        [DllImport("user32.dll")]
        internal static extern IntPtr FindWindow(string strClass, string strTitle);

        /// <summary>
        /// A bitmap and a Graphics object kept as public fields, so whoever creates them also has
        /// to dispose them.
        /// </summary>
        public Bitmap buffImage;
        public Graphics buffGraphics;
        /// <summary>
        /// WM_USER is the Win32 base for private window messages; custom codes are built as offsets
        /// from it so they do not collide with system messages.
        /// </summary>
        public const int WM_USER = 0x400;
        /// <summary>
        /// Standard Win32 key and system-command codes; SC_KEYMENU is the WM_SYSCOMMAND wParam
        /// value sent when a key opens the window menu, such as Alt or F10.
        /// </summary>
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_CHAR = 0x0102;
        private const int WM_SYSCOMMAND = 0x0112;
        private const int SC_KEYMENU = 0xF100;
        #endregion
        #region public Variables
        /// <summary>
        /// attribut utilisé pour ne faire sonner les appels entrant qu'une fois
        /// </summary>
        public bool test_ring_call = false;
        /// <summary>
        /// Static entry point that WSManager calls with a message code, a one-byte parameter and a
        /// JSON string. It returns -1 when no instance was supplied and 0 in every other case,
        /// including a dispatch that is only queued and not yet processed.
        /// </summary>
        public static int noeCallback(int code, byte wparam, string data, object cbObj)
        { 
            // The instance arrives only through cbObj, so without it there is no control to
            // marshal onto and the message is dropped after logging.
            if (cbObj == null)
            {
                NOEManager.log.Error("NOEManager.noeCallback called with null object");
                return -1;
            }

            // The object registered in registerNoeCallback is this control, so the cast gives back
            // the instance whose thread owns the window handle.
            NOEManager noeManager = cbObj as NOEManager;
            // WinForms controls may only be touched on the thread that created their handle;
            // InvokeRequired is true when the callback fires on another thread.
            if (noeManager.InvokeRequired)
            {
                // BeginInvoke queues the call on the UI thread and returns without waiting. The
                // three arguments are boxed into the object array in the order processNoeMessage
                // declares them: code, wparam, data.
                noeManager.BeginInvoke(new NoeProcessDelegate(NOEManager.processNoeMessage), new Object[] { code, wparam, data});
            }
            else
                processNoeMessage(code, wparam, data);
            // Success means the message was accepted, not that it has been shown; on the
            // BeginInvoke path processing happens later.
            return 0;
        }
        /// <summary>
        /// Must run before any messages are expected. Until WSManager holds this instance,
        /// noeCallback cannot reach a control.
        /// </summary>
        public void registerNoeCallback()
        {
            // Passing this as the callback object is what lets the static noeCallback find the
            // instance again.
            WSVVXManager.WSManager.instance().registerNoeCallback(noeCallback , this);
        }

        #endregion
        #region private Variables



        #endregion
        #region Public Methods
        /// <summary>
        /// Runs on the UI thread when reached through noeCallback. Every handled branch follows the
        /// same order: deserialize, convert to a native-layout struct when strings are involved,
        /// send, then release native buffers.
        /// </summary>
        public static void processNoeMessage(int code, byte wparam, string data)
        {

            // The code is cast to callback_code only to get a readable name for the log.
            // Enum.GetName returns null for a value that is not defined, so an unknown code logs
            // with an empty name and still reaches the switch.
            callback_code cb_code = (callback_code)code;
            string name = System.Enum.GetName(cb_code.GetType(), cb_code);

            NOEManager.log.Debug("processNoeMessage = " + name + " ("+code.ToString()+")"+ "=> " + data);

            // An empty payload is only logged. Execution continues into the switch, so a branch
            // that deserializes will still try to parse the empty text.
            if (string.IsNullOrEmpty(data))
                NOEManager.log.Error("noeparserCallback empty !!!!!");
            // Cases match plain int codes. Some are written as named constants and some as
            // (int)callback_code casts, but both compare the same int. The compiler rejects
            // duplicate case values, so each code lands in exactly one branch. A code with no case
            // falls through without any effect.
            switch (code)
            {
                case NOE_MSG_CREATE_ACTIONBOX:
                case NOE_MSG_SET_ACTIONBOX:
                case NOE_MSG_DELETE_ACTIONBOX:
                    {
                        // The serial type holds managed strings as they come from JSON. The
                        // native-layout struct needs pointers instead, so the copy allocates a
                        // native buffer for label and another for value.
                        WSVVXManager.C_actionbox_t_serial s = new JavaScriptSerializer().Deserialize<WSVVXManager.C_actionbox_t_serial>(data);
                        C_actionbox_t dataToWnd = CopySerialToUnsafe_actionbox(ref s);
                        Type type = typeof(C_actionbox_t);
                        // The buffers are read by the receiving window procedure during this call,
                        // so they have to stay valid until it returns.
                        SendMessage_to_WndProc(type, dataToWnd, code, wparam);
                        // Frees the two buffers made by CopySerialToUnsafe_actionbox. Freeing them
                        // before the send would hand the window procedure dangling pointers.
                        Marshal.FreeHGlobal(dataToWnd.label);
                        Marshal.FreeHGlobal(dataToWnd.value);
                        break;
                    }
                case NOE_MSG_CREATE_FRAMEBOX:
                case NOE_MSG_SET_FRAMEBOX:
                case NOE_MSG_DELETE_FRAMEBOX:
                    {
                        // Frame boxes need no pointer fields here, so the JSON is deserialized
                        // straight into the native-layout struct and nothing has to be freed
                        // afterwards.
                        C_framebox_t s = new JavaScriptSerializer().Deserialize<C_framebox_t>(data);
                        Type type = typeof(C_framebox_t);
                        SendMessage_to_WndProc(type, s, code, wparam);
                        break;
                    }
                case NOE_MSG_CREATE_TEXTBOX:
                case NOE_MSG_SET_TEXTBOX:
                case NOE_MSG_DELETE_TEXTBOX:
                    {
                        // Text boxes carry two strings, label and append, and each becomes its own
                        // native buffer.
                        WSVVXManager.C_textbox_t_serial s = new JavaScriptSerializer().Deserialize<WSVVXManager.C_textbox_t_serial>(data);
                        C_textbox_t dataToWnd = CopySerialToUnsafe_textbox(ref s);
                        Type type = typeof(C_textbox_t);
                        SendMessage_to_WndProc(type, dataToWnd, code, wparam);
                        // Releases both text box buffers after the send, matching the two
                        // allocations in CopySerialToUnsafe_textbox.
                        Marshal.FreeHGlobal(dataToWnd.label);
                        Marshal.FreeHGlobal(dataToWnd.append);
                        break;
                    }
                case NOE_MSG_CREATE_DATEBOX:
                case NOE_MSG_SET_DATEBOX:
                case NOE_MSG_DELETE_DATEBOX:
                    {
                        // Date boxes carry a single string, format, so only one buffer is
                        // allocated and freed.
                        WSVVXManager.C_datebox_t_serial s = new JavaScriptSerializer().Deserialize<WSVVXManager.C_datebox_t_serial>(data);
                        C_datebox_t dataToWnd = CopySerialToUnsafe_datebox(ref s);
                        Type type = typeof(C_datebox_t);
                        SendMessage_to_WndProc(type, dataToWnd, code, wparam);
                        Marshal.FreeHGlobal(dataToWnd.format);
                        break;
                    }
                // Date messages carry two items, and each item has two strings, so four native
                // buffers are created.
                case (int)callback_code.NOE_MSG_CREATE_DATE:
                case NOE_MSG_SET_DATE:
                case NOE_MSG_DELETE_DATE:
                    {
                        WSVVXManager.C_date_t_serial s = new JavaScriptSerializer().Deserialize<WSVVXManager.C_date_t_serial>(data);
                        C_date_t dataToWnd = CopySerialToUnsafe_date(ref s);
                        Type type = typeof(C_date_t);
                        SendMessage_to_WndProc(type, dataToWnd, code, wparam);
                        // All four buffers from the two date items are freed in turn: today and
                        // tomorrow for item0, then the same pair for item1.
                        Marshal.FreeHGlobal(dataToWnd.item0.today);
                        Marshal.FreeHGlobal(dataToWnd.item0.tomorrow);
                        Marshal.FreeHGlobal(dataToWnd.item1.today);
                        Marshal.FreeHGlobal(dataToWnd.item1.tomorrow);
                        break;
                    }
                case NOE_MSG_CREATE_LISTBOX:
                case NOE_MSG_SET_LISTBOX:
                case NOE_MSG_DELETE_LISTBOX:
                    {
                        // A list box copy holds 32 items with a label and a value each, which can
                        // mean up to 64 native buffers for one message.
                        WSVVXManager.C_listbox_t_serial s = new JavaScriptSerializer().Deserialize<WSVVXManager.C_listbox_t_serial>(data);
                        C_listbox_t dataToWnd = CopySerialToUnsafe_listbox(ref s);
                        Type type = typeof(C_listbox_t);
                        SendMessage_to_WndProc(type, dataToWnd, code, wparam);
                        // The item strings are nested inside the struct, so they are released
                        // through freeUnsafe_listbox and not field by field here.
                        freeUnsafe_listbox(dataToWnd);
                        break;
                    }
                case NOE_MSG_CREATE_ACTIONLISTBOX:
                case NOE_MSG_SET_ACTIONLISTBOX:
                case NOE_MSG_DELETE_ACTIONLISTBOX:
                    {
                        // An action list box holds 16 items with two strings each, so up to 32
                        // buffers are allocated.
                        WSVVXManager.C_actionlistbox_t_serial s = new JavaScriptSerializer().Deserialize<WSVVXManager.C_actionlistbox_t_serial>(data);
                        C_actionlistbox_t dataToWnd = CopySerialToUnsafe_actionlistbox(ref s);
                        Type type = typeof(C_actionlistbox_t);
                        SendMessage_to_WndProc(type, dataToWnd, code, wparam);
                        freeUnsafe_actionlistbox(dataToWnd);
                        break;
                    }
                case NOE_MSG_CREATE_DIALOGBOX:
                case NOE_MSG_SET_DIALOGBOX:
                case NOE_MSG_DELETE_DIALOGBOX:
                    {
                        // A dialog box has its own label plus 4 items with an action label and an
                        // action value each: 1 + 4 × 2 = 9 buffers.
                        WSVVXManager.C_dialogbox_t_serial s = new JavaScriptSerializer().Deserialize<WSVVXManager.C_dialogbox_t_serial>(data);
                        C_dialogbox_t dataToWnd = CopySerialToUnsafe_dialogbox(ref s);
                        Type type = typeof(C_dialogbox_t);
                        SendMessage_to_WndProc(type, dataToWnd, code, wparam);
                        freeUnsafe_dialogbox(dataToWnd);
                        break;
                    }
                case NOE_MSG_CREATE_TELEPHONICBOX:
                case NOE_MSG_SET_TELEPHONICBOX:
                case NOE_MSG_DELETE_TELEPHONICBOX:
                    {
                        // Telephonic boxes are deserialized directly into the native-layout type,
                        // with no buffer conversion and nothing to free.
                        C_telephonicbox_t s = new JavaScriptSerializer().Deserialize<C_telephonicbox_t>(data);
                        Type type = typeof(C_telephonicbox_t);
                        SendMessage_to_WndProc(type, s, code, wparam);
                        break;
                    }
                case NOE_MSG_CREATE_TELEPHONICBOX_ITEM:
                case NOE_MSG_SET_TELEPHONICBOX_ITEM:
                case NOE_MSG_DELETE_TELEPHONICBOX_ITEM:
                    {
                        // A telephonic box item carries one string, its label, and that single
                        // buffer is freed once the send returns.
                        WSVVXManager.C_telephonicboxitem_t_serial s = new JavaScriptSerializer().Deserialize<WSVVXManager.C_telephonicboxitem_t_serial>(data);
                        C_telephonicboxitem_t dataToWnd = CopySerialToUnsafe_telephonicboxitem(ref s);
                        Type type = typeof(C_telephonicboxitem_t);
                        SendMessage_to_WndProc(type, dataToWnd, code, wparam);
                        Marshal.FreeHGlobal(dataToWnd.label);
                        break;
                    }
                case NOE_MSG_CREATE_HEADERBOX:
                case NOE_MSG_SET_HEADERBOX:
                case NOE_MSG_DELETE_HEADERBOX:
                    {
                        // Header boxes carry one label string and nothing else that needs a native
                        // buffer.
                        WSVVXManager.C_headerbox_t_serial s = new JavaScriptSerializer().Deserialize<WSVVXManager.C_headerbox_t_serial>(data);
                        C_headerbox_t dataToWnd = CopySerialToUnsafe_headerbox(ref s);
                        Type type = typeof(C_headerbox_t);
                        SendMessage_to_WndProc(type, dataToWnd, code, wparam);
                        Marshal.FreeHGlobal(dataToWnd.label);
                        break;
                    }
                case NOE_MSG_CREATE_TABBOX:
                case NOE_MSG_SET_TABBOX:
                case NOE_MSG_DELETE_TABBOX:
                    {
                        // A tab box holds 16 tabs with a label and a value each, up to 32 buffers
                        // in all.
                        WSVVXManager.C_tabbox_t_serial s = new JavaScriptSerializer().Deserialize<WSVVXManager.C_tabbox_t_serial>(data);
                        C_tabbox_t dataToWnd = CopySerialToUnsafe_tabbox(ref s);
                        Type type = typeof(C_tabbox_t);
                        SendMessage_to_WndProc(type, dataToWnd, code, wparam);
                        // The tab box must not keep the lParam buffer, freed once the send returns.
                        if (objects.Contains(s.objectid)) ((NOETabBox)objects[s.objectid]).unsafe_item = IntPtr.Zero;
                        // Release happens only after the tab box's saved pointer has been cleared
                        // just above, so nothing keeps an address into freed memory.
                        freeUnsafe_tabbox(dataToWnd);
                        break;
                    }
                case NOE_MSG_CREATE_ICONBOX:
                case NOE_MSG_SET_ICONBOX:
                case NOE_MSG_DELETE_ICONBOX:
                    {
                        // Icon, popup and AOMV boxes, along with screen messages further down, are
                        // deserialized directly and sent without any native buffers.
                        C_iconbox_t s = new JavaScriptSerializer().Deserialize<C_iconbox_t>(data);
                        Type type = typeof(C_iconbox_t);
                        SendMessage_to_WndProc(type, s, code, wparam);
                        break;
                    }
                case NOE_MSG_CREATE_POPUPBOX:
                case NOE_MSG_SET_POPUPBOX:
                case NOE_MSG_DELETE_POPUPBOX:
                    {
                        C_popupbox_t s = new JavaScriptSerializer().Deserialize<C_popupbox_t>(data);
                        Type type = typeof(C_popupbox_t);
                        SendMessage_to_WndProc(type, s, code, wparam);
                        break;
                    }
                case NOE_MSG_CREATE_AOMVBOX:
                case NOE_MSG_DELETE_AOMVBOX:
                case NOE_MSG_SET_AOMVBOX:
                    {
                        C_AOMVbox_t s = new JavaScriptSerializer().Deserialize<C_AOMVbox_t>(data);
                        Type type = typeof(C_AOMVbox_t);
                        SendMessage_to_WndProc(type, s, code, wparam);
                        break;
                    }
                // Unlike most branches, this one handles only a set code for this type. The AOMV
                // payload still goes through the serial-to-native copy and is released through
                // freeUnsafe_AOMV.
                case NOE_MSG_SET_AOMV:
                    {
                        WSVVXManager.C_AOMV_t_serial s = new JavaScriptSerializer().Deserialize<WSVVXManager.C_AOMV_t_serial>(data);
                        C_AOMV_t dataToWnd = CopySerialToUnsafe_AOMV(ref s);
                        Type type = typeof(C_AOMV_t);
                        SendMessage_to_WndProc(type, dataToWnd, code, wparam);
                        freeUnsafe_AOMV(dataToWnd);
                        break;
                    }
                case NOE_MSG_CREATE_INPUTBOX:
                case NOE_MSG_SET_INPUTBOX:
                case NOE_MSG_DELETE_INPUTBOX:
                    {
                        // Input boxes carry three strings, label, value and mask, so the copy
                        // allocates three buffers.
                        WSVVXManager.C_inputbox_t_serial s = new JavaScriptSerializer().Deserialize<WSVVXManager.C_inputbox_t_serial>(data);
                        C_inputbox_t dataToWnd = CopySerialToUnsafe_inputbox(ref s);
                        Type type = typeof(C_inputbox_t);
                        SendMessage_to_WndProc(type, dataToWnd, code, wparam);
                        // The three frees match the three allocations; a new string field added to
                        // the input box needs both its own allocation and its own free.
                        Marshal.FreeHGlobal(dataToWnd.label);
                        Marshal.FreeHGlobal(dataToWnd.value);
                        Marshal.FreeHGlobal(dataToWnd.mask);
                        break;
                    }
                case NOE_MSG_SET_KEYBOARD_CONTEXT:
                    {
                        // Keyboard context is a set-only message and goes through the same
                        // serial-to-native conversion before it is sent.
                        WSVVXManager.C_keyboard_context_t_serial s = new JavaScriptSerializer().Deserialize<WSVVXManager.C_keyboard_context_t_serial>(data);
                        C_keyboard_context_t dataToWnd = CopySerialToUnsafe_keyboard_context(ref s);
                        Type type = typeof(C_keyboard_context_t);
                        SendMessage_to_WndProc(type, dataToWnd, code, wparam);
                        break;
                    }
                case NOE_MSG_CREATE_TIMERBOX:
                case NOE_MSG_SET_TIMERBOX:
                case NOE_MSG_DELETE_TIMERBOX:
                    {
                        // Timer boxes carry a label and a format string, two buffers released
                        // after the send.
                        WSVVXManager.C_timerbox_t_serial s = new JavaScriptSerializer().Deserialize<WSVVXManager.C_timerbox_t_serial>(data);
                        C_timerbox_t dataToWnd = CopySerialToUnsafe_timerbox(ref s);
                        Type type = typeof(C_timerbox_t);
                        SendMessage_to_WndProc(type, dataToWnd, code, wparam);
                        Marshal.FreeHGlobal(dataToWnd.label);
                        Marshal.FreeHGlobal(dataToWnd.format);
                        break;
                    }
                case NOE_MSG_CREATE_SLIDERBAR:
                case NOE_MSG_SET_SLIDERBAR:
                case NOE_MSG_DELETE_SLIDERBAR:
                    {
                        // Slider bars and check boxes each carry one label buffer, freed right
                        // after their send.
                        WSVVXManager.C_sliderbar_t_serial s = new JavaScriptSerializer().Deserialize<WSVVXManager.C_sliderbar_t_serial>(data);
                        C_sliderbar_t dataToWnd = CopySerialToUnsafe_sliderbar(ref s);
                        Type type = typeof(C_sliderbar_t);
                        SendMessage_to_WndProc(type, dataToWnd, code, wparam);
                        Marshal.FreeHGlobal(dataToWnd.label);
                        break;
                    }
                case NOE_MSG_CREATE_CHECKBOX:
                case NOE_MSG_SET_CHECKBOX:
                case NOE_MSG_DELETE_CHECKBOX:
                    {
                        WSVVXManager.C_checkbox_t_serial s = new JavaScriptSerializer().Deserialize<WSVVXManager.C_checkbox_t_serial>(data);
                        C_checkbox_t dataToWnd = CopySerialToUnsafe_checkbox(ref s);
                        Type type = typeof(C_checkbox_t);
                        SendMessage_to_WndProc(type, dataToWnd, code, wparam);
                        Marshal.FreeHGlobal(dataToWnd.label);
                        break;
                    }
                case (int)callback_code.NOE_MSG_CREATE_CONTEXT:
                case NOE_MSG_SET_CONTEXT:
                case (int)callback_code.NOE_MSG_DELETE_CONTEXT:
                    {
                        // Context messages are converted and sent in the same way as the other box
                        // types.
                        WSVVXManager.C_context_t_serial s = new JavaScriptSerializer().Deserialize<WSVVXManager.C_context_t_serial>(data);
                        C_context_t dataToWnd = CopySerialToUnsafe_context(ref s);
                        Type type = typeof(C_context_t);
                        SendMessage_to_WndProc(type, dataToWnd, code, wparam);
                        break;
                    }
                case NOE_MSG_CREATE_IMAGEBOX:
                case NOE_MSG_DELETE_IMAGEBOX:
                case NOE_MSG_SET_IMAGEBOX:
                    {
                        // Image boxes carry three strings, data, append and uri, and each is freed
                        // once the window procedure has returned.
                        WSVVXManager.C_imagebox_t_serial s = new JavaScriptSerializer().Deserialize<WSVVXManager.C_imagebox_t_serial>(data);
                        C_imagebox_t dataToWnd = CopySerialToUnsafe_imagebox(ref s);
                        Type type = typeof(C_imagebox_t);
                        SendMessage_to_WndProc(type, dataToWnd, code, wparam);
                        Marshal.FreeHGlobal(dataToWnd.data);
                        Marshal.FreeHGlobal(dataToWnd.append);
                        Marshal.FreeHGlobal(dataToWnd.uri);
                        break;
                    }
                // An invalidate carries no payload, so a null type and null data with a zero
                // wparam are sent; the incoming wparam is not used.
                case NOE_MSG_INVALIDATE:
                    {

                        // Passing zero in place of the received wparam means the window procedure
                        // cannot tell one invalidate from another.
                        SendMessage_to_WndProc(null, null, code, 0);
                        break;
                    }
                // LED, AOMEL and AOM codes are accepted and dropped on purpose, so they never go
                // on to deserialization.
                case NOE_MSG_SET_LEDS:
                case (int)callback_code.NOE_MSG_CREATE_AOMEL:
                case (int)callback_code.NOE_MSG_SET_AOMEL:
                case (int)callback_code.NOE_MSG_DELETE_AOMEL:
                case (int)callback_code.NOE_MSG_CREATE_AOM:
                case (int)callback_code.NOE_MSG_DELETE_AOM:
                case (int)callback_code.NOE_MSG_SET_AOM:
                    break;
                case NOE_MSG_SET_SCREEN:
                    {
                        // Screen messages are deserialized directly into C_screen_t and sent
                        // without any native buffers.
                        C_screen_t s = new JavaScriptSerializer().Deserialize<C_screen_t>(data);
                        Type type = typeof(C_screen_t);
                        SendMessage_to_WndProc(type, s, code, wparam);
                        break;
                    }
            }

        }


        /// <summary>
        /// Builds the native-layout text box field by field. Numeric fields, padding included, are
        /// copied as they are so the native struct gets the same values. Each string becomes a
        /// fresh buffer from NativeUtf8FromString that the caller owns and must free after use.
        /// </summary>
        public static C_textbox_t CopySerialToUnsafe_textbox(ref WSVVXManager.C_textbox_t_serial src)
        {
            C_textbox_t dataToWnd = new C_textbox_t();
            dataToWnd.objectid = src.objectid;
            dataToWnd.anchorid = src.anchorid;
            dataToWnd.grid = src.grid;
            dataToWnd.x = src.x;
            dataToWnd.y = src.y;
            dataToWnd.w = src.w;
            dataToWnd.h = src.h;
            dataToWnd.visible = src.visible;
            dataToWnd.cycling_time = src.cycling_time;
            dataToWnd.fontid = src.fontid;
            dataToWnd.halign = src.halign;
            dataToWnd.valign = src.valign;
            dataToWnd.padding_1 = src.padding_1;
            dataToWnd.icon = src.icon;
            dataToWnd.padding_2 = src.padding_2;
            // label and append are separate allocations, and processNoeMessage frees exactly these
            // two after sending.
            dataToWnd.label = NativeUtf8FromString(src.label);
            dataToWnd.append = NativeUtf8FromString(src.append);
            dataToWnd.mode = src.mode;
            return dataToWnd;
        }



        /// <summary>
        /// Same field copy as the text box but with no icon, label or append. Only format becomes a
        /// native buffer.
        /// </summary>
        public static C_datebox_t CopySerialToUnsafe_datebox(ref WSVVXManager.C_datebox_t_serial src)
        {
            C_datebox_t dataToWnd = new C_datebox_t();
            dataToWnd.objectid = src.objectid;
            dataToWnd.anchorid = src.anchorid;
            dataToWnd.grid = src.grid;
            dataToWnd.x = src.x;
            dataToWnd.y = src.y;
            dataToWnd.w = src.w;
            dataToWnd.h = src.h;
            dataToWnd.visible = src.visible;
            dataToWnd.cycling_time = src.cycling_time;
            dataToWnd.fontid = src.fontid;
            dataToWnd.halign = src.halign;
            dataToWnd.valign = src.valign;
            dataToWnd.padding_1 = src.padding_1;
            dataToWnd.format = NativeUtf8FromString(src.format);
            return dataToWnd;
        }

        /// <summary>
        /// Copies the date and time parts as plain numbers and converts the two nested items
        /// through CopySerialToUnsafe_date_item, two strings per item.
        /// </summary>
        public static C_date_t CopySerialToUnsafe_date(ref WSVVXManager.C_date_t_serial src)
        {
            C_date_t dataToWnd = new C_date_t();
            dataToWnd.objectid = src.objectid;
            dataToWnd.year = src.year;
            dataToWnd.month = src.month;
            dataToWnd.day = src.day;
            dataToWnd.h = src.h;
            dataToWnd.m = src.m;
            dataToWnd.s = src.s;
            dataToWnd.padding_2 = src.padding_2;
            dataToWnd.padding_3 = src.padding_3;
            // item0 and item1 are passed by ref, so the nested serial structs are read in place
            // and not copied first.
            dataToWnd.item0 = CopySerialToUnsafe_date_item(ref src.item0);
            dataToWnd.item1 = CopySerialToUnsafe_date_item(ref src.item1);
            return dataToWnd;
        }

        /// <summary>
        /// Turns one date item's today and tomorrow strings into two native buffers; the caller
        /// frees both.
        /// </summary>
        public static s_date_item CopySerialToUnsafe_date_item(ref WSVVXManager.s_date_item_serial src)
        {
            s_date_item dataToWnd = new s_date_item();
            dataToWnd.today = NativeUtf8FromString(src.today);
            dataToWnd.tomorrow = NativeUtf8FromString(src.tomorrow);
            return dataToWnd;
        }

        /// <summary>
        /// Copies the list box header fields and then each of its 32 fixed item slots. The slots
        /// are named struct members, not an array, so each one needs its own call. Every slot is
        /// converted whether it is used or not, so a list with count 3 still allocates buffers for
        /// all 32 items.
        /// </summary>
        public static C_listbox_t CopySerialToUnsafe_listbox(ref WSVVXManager.C_listbox_t_serial src)
        {
            C_listbox_t dataToWnd = new C_listbox_t();
            dataToWnd.objectid = src.objectid;
            dataToWnd.anchorid = src.anchorid;
            dataToWnd.grid = src.grid;
            dataToWnd.x = src.x;
            dataToWnd.y = src.y;
            dataToWnd.w = src.w;
            dataToWnd.h = src.h;
            dataToWnd.visible = src.visible;
            dataToWnd.cycling_time = src.cycling_time;
            dataToWnd.fontid = src.fontid;
            dataToWnd.halign = src.halign;
            dataToWnd.valign = src.valign;
            dataToWnd.mode = src.mode;
            dataToWnd.active = src.active;
            dataToWnd.showevent = src.showevent;
            dataToWnd.showactive = src.showactive;
            dataToWnd.circular = src.circular;
            // realcount, start and count are copied as they are; no range check against the 32
            // slots happens here.
            dataToWnd.realcount = src.realcount;
            dataToWnd.start = src.start;
            dataToWnd.count = src.count;
            dataToWnd.border = src.border;
            dataToWnd.disablelongpress = src.disablelongpress;
            dataToWnd.padding_1 = src.padding_1;
            dataToWnd.padding_2 = src.padding_2;
            // Each call resolves to the s_listbox_item overload because the argument is an item
            // serial struct. One item with label "A" and value "B" yields two native buffers.
            dataToWnd.item1 = CopySerialToUnsafe_listbox(ref src.item1);
            dataToWnd.item2 = CopySerialToUnsafe_listbox(ref src.item2);
            dataToWnd.item3 = CopySerialToUnsafe_listbox(ref src.item3);
            dataToWnd.item4 = CopySerialToUnsafe_listbox(ref src.item4);
            dataToWnd.item5 = CopySerialToUnsafe_listbox(ref src.item5);
            dataToWnd.item6 = CopySerialToUnsafe_listbox(ref src.item6);
            dataToWnd.item7 = CopySerialToUnsafe_listbox(ref src.item7);
            dataToWnd.item8 = CopySerialToUnsafe_listbox(ref src.item8);
            dataToWnd.item9 = CopySerialToUnsafe_listbox(ref src.item9);
            dataToWnd.item10 = CopySerialToUnsafe_listbox(ref src.item10);
            dataToWnd.item11 = CopySerialToUnsafe_listbox(ref src.item11);
            dataToWnd.item12 = CopySerialToUnsafe_listbox(ref src.item12);
            dataToWnd.item13 = CopySerialToUnsafe_listbox(ref src.item13);
            dataToWnd.item14 = CopySerialToUnsafe_listbox(ref src.item14);
            dataToWnd.item15 = CopySerialToUnsafe_listbox(ref src.item15);
            dataToWnd.item16 = CopySerialToUnsafe_listbox(ref src.item16);
            dataToWnd.item17 = CopySerialToUnsafe_listbox(ref src.item17);
            dataToWnd.item18 = CopySerialToUnsafe_listbox(ref src.item18);
            dataToWnd.item19 = CopySerialToUnsafe_listbox(ref src.item19);
            dataToWnd.item20 = CopySerialToUnsafe_listbox(ref src.item20);
            dataToWnd.item21 = CopySerialToUnsafe_listbox(ref src.item21);
            dataToWnd.item22 = CopySerialToUnsafe_listbox(ref src.item22);
            dataToWnd.item23 = CopySerialToUnsafe_listbox(ref src.item23);
            dataToWnd.item24 = CopySerialToUnsafe_listbox(ref src.item24);
            dataToWnd.item25 = CopySerialToUnsafe_listbox(ref src.item25);
            dataToWnd.item26 = CopySerialToUnsafe_listbox(ref src.item26);
            dataToWnd.item27 = CopySerialToUnsafe_listbox(ref src.item27);
            dataToWnd.item28 = CopySerialToUnsafe_listbox(ref src.item28);
            dataToWnd.item29 = CopySerialToUnsafe_listbox(ref src.item29);
            dataToWnd.item30 = CopySerialToUnsafe_listbox(ref src.item30);
            dataToWnd.item31 = CopySerialToUnsafe_listbox(ref src.item31);
            dataToWnd.item32 = CopySerialToUnsafe_listbox(ref src.item32);

            return dataToWnd;
        }

        /// <summary>
        /// Overload of the list box copier for a single item, chosen by parameter type. label and
        /// value become native buffers, while icon, ownership and padding are copied unchanged.
        /// </summary>
        public static s_listbox_item CopySerialToUnsafe_listbox(ref WSVVXManager.s_listbox_item_serial src)
        {
            s_listbox_item dataToWnd = new s_listbox_item();
            dataToWnd.icon = src.icon;
            dataToWnd.padding_1 = src.padding_1;
            dataToWnd.label = NativeUtf8FromString(src.label);
            dataToWnd.value = NativeUtf8FromString(src.value);
            dataToWnd.ownership = src.ownership;
            dataToWnd.padding_2 = src.padding_2;
            dataToWnd.padding_3 = src.padding_3;
            return dataToWnd;
        }


        /// <summary>
        /// Action list boxes copy fewer header fields than list boxes: there is no halign, valign
        /// or start, and there is a timeout. Then all 16 item slots are converted, up to 32
        /// buffers.
        /// </summary>
        public static C_actionlistbox_t CopySerialToUnsafe_actionlistbox(ref WSVVXManager.C_actionlistbox_t_serial src)
        {
            C_actionlistbox_t dataToWnd = new C_actionlistbox_t();
            dataToWnd.objectid = src.objectid;
            dataToWnd.anchorid = src.anchorid;
            dataToWnd.grid = src.grid;
            dataToWnd.x = src.x;
            dataToWnd.y = src.y;
            dataToWnd.w = src.w;
            dataToWnd.h = src.h;
            dataToWnd.visible = src.visible;
            dataToWnd.cycling_time = src.cycling_time;
            dataToWnd.fontid = src.fontid;
            dataToWnd.active = src.active;
            dataToWnd.count = src.count;
            dataToWnd.border = src.border;
            dataToWnd.mode = src.mode;
            dataToWnd.padding_1 = src.padding_1;
            dataToWnd.padding_2 = src.padding_2;
            dataToWnd.timeout = src.timeout;
            dataToWnd.item1 = CopySerialToUnsafe_actionlistbox_item(ref src.item1);
            dataToWnd.item2 = CopySerialToUnsafe_actionlistbox_item(ref src.item2);
            dataToWnd.item3 = CopySerialToUnsafe_actionlistbox_item(ref src.item3);
            dataToWnd.item4 = CopySerialToUnsafe_actionlistbox_item(ref src.item4);
            dataToWnd.item5 = CopySerialToUnsafe_actionlistbox_item(ref src.item5);
            dataToWnd.item6 = CopySerialToUnsafe_actionlistbox_item(ref src.item6);
            dataToWnd.item7 = CopySerialToUnsafe_actionlistbox_item(ref src.item7);
            dataToWnd.item8 = CopySerialToUnsafe_actionlistbox_item(ref src.item8);
            dataToWnd.item9 = CopySerialToUnsafe_actionlistbox_item(ref src.item9);
            dataToWnd.item10 = CopySerialToUnsafe_actionlistbox_item(ref src.item10);
            dataToWnd.item11 = CopySerialToUnsafe_actionlistbox_item(ref src.item11);
            dataToWnd.item12 = CopySerialToUnsafe_actionlistbox_item(ref src.item12);
            dataToWnd.item13 = CopySerialToUnsafe_actionlistbox_item(ref src.item13);
            dataToWnd.item14 = CopySerialToUnsafe_actionlistbox_item(ref src.item14);
            dataToWnd.item15 = CopySerialToUnsafe_actionlistbox_item(ref src.item15);
            dataToWnd.item16 = CopySerialToUnsafe_actionlistbox_item(ref src.item16);

            return dataToWnd;
        }

        /// <summary>
        /// Action list items have no icon field; only label and value become buffers, and ownership
        /// and padding pass through.
        /// </summary>
        public static s_actionlistbox_item CopySerialToUnsafe_actionlistbox_item(ref WSVVXManager.s_actionlistbox_item_serial src)
        {
            s_actionlistbox_item dataToWnd = new s_actionlistbox_item();
            dataToWnd.label = NativeUtf8FromString(src.label);
            dataToWnd.value = NativeUtf8FromString(src.value);
            dataToWnd.ownership = src.ownership;
            dataToWnd.padding_2 = src.padding_2;
            dataToWnd.padding_3 = src.padding_3;
            return dataToWnd;
        }


        /// <summary>
        /// Copies the dialog box header, including modal and timeout, allocates one buffer for its
        /// label and converts the four action items.
        /// </summary>
        public static C_dialogbox_t CopySerialToUnsafe_dialogbox(ref WSVVXManager.C_dialogbox_t_serial src)
        {
            C_dialogbox_t dataToWnd = new C_dialogbox_t();
            dataToWnd.objectid = src.objectid;
            dataToWnd.anchorid = src.anchorid;
            dataToWnd.grid = src.grid;
            dataToWnd.x = src.x;
            dataToWnd.y = src.y;
            dataToWnd.w = src.w;
            dataToWnd.h = src.h;
            dataToWnd.visible = src.visible;
            dataToWnd.cycling_time = src.cycling_time;
            dataToWnd.fontid = src.fontid;
            dataToWnd.halign = src.halign;
            dataToWnd.valign = src.valign;
            dataToWnd.border = src.border;
            dataToWnd.modal = src.modal;
            dataToWnd.mode = src.mode;
            dataToWnd.padding_1 = src.padding_1;
            dataToWnd.timeout = src.timeout;
            dataToWnd.icon = src.icon;
            dataToWnd.padding_2 = src.padding_2;
            dataToWnd.label = NativeUtf8FromString(src.label);
            dataToWnd.count = src.count;
            dataToWnd.padding_3 = src.padding_3;
            dataToWnd.padding_4 = src.padding_4;
            // These calls resolve to the s_dialogbox_item overload by argument type. Each item
            // adds two buffers, so one dialog box makes nine allocations in all.
            dataToWnd.item1 = CopySerialToUnsafe_dialogbox(ref src.item1);
            dataToWnd.item2 = CopySerialToUnsafe_dialogbox(ref src.item2);
            dataToWnd.item3 = CopySerialToUnsafe_dialogbox(ref src.item3);
            dataToWnd.item4 = CopySerialToUnsafe_dialogbox(ref src.item4);

            return dataToWnd;
        }

        /// <summary>
        /// Item overload for dialog boxes: the action icon and padding are copied, and the action
        /// label and value become native buffers.
        /// </summary>
        public static s_dialogbox_item CopySerialToUnsafe_dialogbox(ref WSVVXManager.s_dialogbox_item_serial src)
        {
            s_dialogbox_item dataToWnd = new s_dialogbox_item();
            dataToWnd.action_icon = src.action_icon;
            dataToWnd.padding_1 = src.padding_1;
            dataToWnd.action_label = NativeUtf8FromString(src.action_label);
            dataToWnd.action_value = NativeUtf8FromString(src.action_value);

            return dataToWnd;
        }

        /// <summary>
        /// A telephonic box item has no geometry or font fields, only ids, icon, access key, focus
        /// and a label buffer.
        /// </summary>
        public static C_telephonicboxitem_t CopySerialToUnsafe_telephonicboxitem(ref WSVVXManager.C_telephonicboxitem_t_serial src)
        {
            C_telephonicboxitem_t dataToWnd = new C_telephonicboxitem_t();
            dataToWnd.objectid = src.objectid;
            dataToWnd.anchorid = src.anchorid;
            dataToWnd.icon = src.icon;
            dataToWnd.accesskey = src.accesskey;
            dataToWnd.focus = src.focus;
            dataToWnd.label = NativeUtf8FromString(src.label);

            return dataToWnd;
        }

        /// <summary>
        /// Header boxes copy geometry and font fields plus icon, with label as the only native
        /// buffer.
        /// </summary>
        public static C_headerbox_t CopySerialToUnsafe_headerbox(ref WSVVXManager.C_headerbox_t_serial src)
        {
            C_headerbox_t dataToWnd = new C_headerbox_t();
            dataToWnd.objectid = src.objectid;
            dataToWnd.anchorid = src.anchorid;
            dataToWnd.grid = src.grid;
            dataToWnd.x = src.x;
            dataToWnd.y = src.y;
            dataToWnd.w = src.w;
            dataToWnd.h = src.h;
            dataToWnd.visible = src.visible;
            dataToWnd.cycling_time = src.cycling_time;
            dataToWnd.fontid = src.fontid;
            dataToWnd.padding_1 = src.padding_1;
            dataToWnd.icon = src.icon;
            dataToWnd.label = NativeUtf8FromString(src.label);

            return dataToWnd;
        }

        /// <summary>
        /// Tab boxes carry active and count along with 16 fixed tab slots. Every slot is converted
        /// regardless of count, so each message allocates 32 buffers.
        /// </summary>
        public static C_tabbox_t CopySerialToUnsafe_tabbox(ref WSVVXManager.C_tabbox_t_serial src)
        {
            C_tabbox_t dataToWnd = new C_tabbox_t();
            dataToWnd.objectid = src.objectid;
            dataToWnd.anchorid = src.anchorid;
            dataToWnd.grid = src.grid;
            dataToWnd.x = src.x;
            dataToWnd.y = src.y;
            dataToWnd.w = src.w;
            dataToWnd.h = src.h;
            dataToWnd.visible = src.visible;
            dataToWnd.cycling_time = src.cycling_time;
            dataToWnd.fontid = src.fontid;
            dataToWnd.active = src.active;
            dataToWnd.count = src.count;
            dataToWnd.padding_1 = src.padding_1;
            dataToWnd.tab1 = CopySerialToUnsafe_tabbox_item(ref src.tab1);
            dataToWnd.tab2 = CopySerialToUnsafe_tabbox_item(ref src.tab2);
            dataToWnd.tab3 = CopySerialToUnsafe_tabbox_item(ref src.tab3);
            dataToWnd.tab4 = CopySerialToUnsafe_tabbox_item(ref src.tab4);
            dataToWnd.tab5 = CopySerialToUnsafe_tabbox_item(ref src.tab5);
            dataToWnd.tab6 = CopySerialToUnsafe_tabbox_item(ref src.tab6);
            dataToWnd.tab7 = CopySerialToUnsafe_tabbox_item(ref src.tab7);
            dataToWnd.tab8 = CopySerialToUnsafe_tabbox_item(ref src.tab8);
            dataToWnd.tab9 = CopySerialToUnsafe_tabbox_item(ref src.tab9);
            dataToWnd.tab10 = CopySerialToUnsafe_tabbox_item(ref src.tab10);
            dataToWnd.tab11 = CopySerialToUnsafe_tabbox_item(ref src.tab11);
            dataToWnd.tab12 = CopySerialToUnsafe_tabbox_item(ref src.tab12);
            dataToWnd.tab13 = CopySerialToUnsafe_tabbox_item(ref src.tab13);
            dataToWnd.tab14 = CopySerialToUnsafe_tabbox_item(ref src.tab14);
            dataToWnd.tab15 = CopySerialToUnsafe_tabbox_item(ref src.tab15);
            dataToWnd.tab16 = CopySerialToUnsafe_tabbox_item(ref src.tab16);

            return dataToWnd;
        }

        /// <summary>
        /// Converts one tab: icon and padding pass through, and label and value become two native
        /// buffers.
        /// </summary>
        public static s_tabbox_item CopySerialToUnsafe_tabbox_item(ref WSVVXManager.s_tabbox_item_serial src)
        {
            s_tabbox_item dataToWnd = new s_tabbox_item();
            dataToWnd.icon = src.icon;
            dataToWnd.padding_1 = src.padding_1;
            dataToWnd.label = NativeUtf8FromString(src.label);
            dataToWnd.value = NativeUtf8FromString(src.value);

            return dataToWnd;
        }
        /// <summary>
        /// Action boxes copy geometry and font fields, icon and ownership. label and value become
        /// two buffers that processNoeMessage frees after the send.
        /// </summary>
        public static C_actionbox_t CopySerialToUnsafe_actionbox(ref WSVVXManager.C_actionbox_t_serial src)
        {
            C_actionbox_t dataToWnd = new C_actionbox_t();
            dataToWnd.objectid = src.objectid;
            dataToWnd.anchorid = src.anchorid;
            dataToWnd.grid = src.grid;
            dataToWnd.x = src.x;
            dataToWnd.y = src.y;
            dataToWnd.w = src.w;
            dataToWnd.h = src.h;
            dataToWnd.visible = src.visible;
            dataToWnd.cycling_time = src.cycling_time;
            dataToWnd.fontid = src.fontid;
            dataToWnd.padding_1 = src.padding_1;
            dataToWnd.icon = src.icon;
            dataToWnd.label = NativeUtf8FromString(src.label);
            dataToWnd.value = NativeUtf8FromString(src.value);
            dataToWnd.ownership = src.ownership;

            return dataToWnd;
        }

        #endregion





        #region Private Constants

        /// <summary>
        /// Private page-number controls; they stay null until the control's initialization assigns
        /// them.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxPageNb;
        private System.Windows.Forms.Label labelPageNb;

        #endregion


        #region Phone specific value

        /// <summary>
        /// The OXO_ and OXE_ constants form parallel sets of object ids with different values. The
        /// two type strings below name the matching families, so a comparison should use the set
        /// that fits the current type.
        /// </summary>
        public const int OXO_CALLER_TEL_IT_ID_MIN = 4146;
        public const int OXO_CALLER_TEL_IT_ID_MAX = 4150;
        public const int OXE_CALLER_TEL_IT_ID_MIN = 8225;
        public const int OXE_CALLER_TEL_IT_ID_MAX = 8230;

        public const int OXO_CALLER_OBJID = 4176;
        public const int OXE_CALLER_NAME_OBJID = 8256;
        public const int OXE_CALLER_NUMBER_OBJID = 8272;
        public const int OXE_SUPERVISION_OBJID = 8288;
        /// <summary>
        /// Type strings compared as exact text; a change in case or spacing would stop a match.
        /// </summary>
        public const string OXO_TYPE = "A4200";
        public const string OXE_TYPE = "A4400";
        /// <summary>
        /// A separate object id for the OXE caller name when it is shown in a timer box rather than
        /// a text box.
        /// </summary>
        public const int OXE_CALLER_NAME_OBJID_TIMERBOX = 8304;

        /// <summary>
        /// ligne correspondant à l'identifiant de la dialogbox de gestion des appels sur l'OXO
        /// </summary>
        public const int OXO_DIALOGBOX_CALLER_OBJID = 4098;

        /// <summary>
        /// ligne correspondant à l'identifiant permettant de retrouver l'affichage 
        /// du premier appellant (le nom si il est dispo, sinon le numéro)
        /// dans la conversation premier appellant / deuxième appellant
        /// Cette ligne sera utilisé pour l'analyse du son 
        /// dans le cas d'un conférence à trois
        /// </summary>
        public const int OXO_INITIAL_CALLER_OBJID = 4177;

        /// <summary>
        /// ligne correspondant à l'identifiant de la ligne permettant de supervise l'affichage 
        /// du premier appellant (le nom si il est dispo, sinon le numéro)
        /// dans la conversation premier appellant / deuxième appellant
        /// cette ligne servira à détecter si la conférence a commencée (quand transition on/off hook) 
        /// dans le cas d'un conférence à trois
        /// </summary>
        public const int OX0_SUPERVISION_OBJID = 4178;

        #endregion
        #endregion
        public int connectionCounterAttempts = 0;   // number of connection attemps to noesetuphost

        #region WSManager

        #endregion
        /// <summary>
        /// taille en pixel des marges des listbox et des actionlistbox
        /// </summary>
        public const int margeSize = 3;

        #region
        /// <summary>
        /// correspond à l'élement enfant selectionnable 
        /// dans l'élement parent courant 
        /// </summary>
        public int currentChildAccessibleElementId;


        /// <summary>
        /// Static, so every NOEManager instance shares one accessibility object; replacing it
        /// affects them all.
        /// </summary>
        public static NOEManagerAccessibleObject noeManagerAccessibleObject;

        #endregion
        #region Protected Fields

        /// <summary>
        /// Protected static flags shared by all instances and subclasses; they start false for the
        /// whole process.
        /// </summary>
        protected static bool _activate_led_ok = false;
        protected static bool _activate_toaster = false;

        /// <summary>
        /// Call-state flags kept at type level, so a change made through one instance is seen by
        /// every other.
        /// </summary>
        protected static bool _incoming_call = false;
        protected static bool _call_answered = false;
        protected static bool _outgoing_call = false;

        #endregion Protected Fields

        /// <summary>
        /// Public container panel, exposed so code outside the class can place content in it
        /// directly.
        /// </summary>
        public Panel panel1;




        #region NAudio Stuff


        #endregion


        /// <summary>
        /// A WinForms timer, which raises its Tick on the UI thread; the components container is
        /// the usual owner that disposes such members.
        /// </summary>
        private System.Windows.Forms.Timer timerIcon;
        private System.ComponentModel.IContainer components;
        #region Variables


        // NAudio stuff
        private static byte[] bigBlock = new byte[4048];
        #endregion
        #region NOE_Manager theme elements
        /// <summary>
        /// The active theme, held as a public field so display code can read the current look.
        /// </summary>
        public guiThemes currentTheme;
        #endregion
    }
}
