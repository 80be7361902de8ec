/*
 * Holds the control's shared static state (object ids, event opcodes, brushes, fonts, the fixed
 * widget singletons and caller strings) and the routines that use it. snd_get_property_result
 * reads an object id from a raw protocol buffer, looks the widget up in the shared objects table
 * and, for an input box, sends its text back through UaLink. The lclNotify* methods each find a
 * separate local notification window by its caption, pack a COPYDATASTRUCT whose dwData is an
 * LCL_NOTIF_ID value, with an optional UTF-8 payload, send it with WM_COPYDATA and then free the
 * unmanaged memory. Registry helpers test whether a program is installed and read its startup
 * command, and retrieveOwnNumberAndNotifyMainWindow parses "label: value" text to pass the user's
 * own number on.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using WSVVXManager;
using System.Reflection;
using log4net;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Web.Script.Serialization;
using System.Text;
using System.Linq;
using Microsoft.Win32;

namespace AlsaVo
{
    public unsafe partial class NOEManager : UserControl
    {
        /// <summary>
        /// Object ids that name the fixed widgets both in the objects table and in protocol
        /// messages. These are static fields without readonly, so any code can reassign them.
        /// </summary>
        public static ushort TERMINAL_OBJECTID = 1;
        public static ushort CONTEXT_OBJECTID = 0;
        public static ushort KEYBOARD_OBJECTID = 2;
        public static ushort LEDS_OBJECTID = 5;
        public static ushort SCREEN_OBJECTID = 6;
        public static ushort AOMV_OBJECTID = 8;
        public static ushort CS_OBJECTID = 130;
        public static ushort PS_OBJECTID = 131;
        public static ushort DATE_OBJECTID = 7;
        public static ushort CONNECT_DIALOGBOX_OBJECTID = 11;
        public static ushort TELEPHONIC_POPUP_OBJECTID = 12;
        public static ushort PS_ACTIONBOX1250 = 13;
        public static ushort PS_ACTIONBOX1260 = 14;

        /// <summary>
        /// Keyboard-context ids, paired by name with CS_OBJECTID (130) and PS_OBJECTID (131) just
        /// above.
        /// </summary>
        public static ushort CS_KEYBOARD_CONTEXT_OBJECTID = 128;
        public static ushort PS_KEYBOARD_CONTEXT_OBJECTID = 129;

        /// <summary>
        /// Has the same value, 0x1240, as OXE_LISTBOX_OBJID below, so both names refer to one id.
        /// </summary>
        public static ushort INFO_LISTBOX_OBJECTID = 0x1240;

        //on windows
        public static ushort SMALLER_DPI = 96;
        /// <summary>
        /// dpiValue below starts at SMALLER_DPI (96) until something assigns one of these levels.
        /// </summary>
        public static ushort MEDIUM_DPI = 120;
        public static ushort LARGER_DPI = 144;
        public static ushort CUSTOM_DPI = 192;

        /// <summary>
        /// Event opcodes passed as the first argument of UaLink.sendNotifAndSetTickCount, as
        /// snd_get_property_result does with OPCODE_EVT_GET_PROPERTY_RESULT. Values 0 to 33 are
        /// general events and widget events start at 128. Values 156 to 161 are not assigned here.
        /// </summary>
        public static byte OPCODE_EVT_CONTEXT_SWITCH = 0;
        public static byte OPCODE_EVT_RESET = 1;
        public static byte OPCODE_EVT_KEY_PRESS = 2;
        public static byte OPCODE_EVT_KEY_RELEASE = 3;
        public static byte OPCODE_EVT_KEY_SHORTPRESS = 4;
        public static byte OPCODE_EVT_KEY_LONGPRESS = 5;
        public static byte OPCODE_EVT_ONHOOK = 6;
        public static byte OPCODE_EVT_OFFHOOK = 7;
        public static byte OPCODE_EVT_HELP = 8;
        public static byte OPCODE_EVT_WIDGETS_GC = 9;
        public static byte OPCODE_EVT_ERROR_PROTOCOL = 10;
        public static byte OPCODE_EVT_ERROR_CREATE = 11;
        public static byte OPCODE_EVT_ERROR_DELETE = 12;
        public static byte OPCODE_EVT_ERROR_SET_PROPERTY = 13;
        public static byte OPCODE_EVT_ERROR_GET_PROPERTY = 14;
        public static byte OPCODE_EVT_SUCCESS_CREATE = 15;
        public static byte OPCODE_EVT_SUCCESS_DELETE = 16;
        public static byte OPCODE_EVT_SUCCESS_SET_PROPERTY = 17;
        public static byte OPCODE_EVT_ERROR_INSERT_ITEM = 18;
        public static byte OPCODE_EVT_ERROR_DELETE_ITEM = 19;
        public static byte OPCODE_EVT_SUCCESS_INSERT_ITEM = 20;
        public static byte OPCODE_EVT_DEVICE_PRESENCE = 21;
        public static byte OPCODE_EVT_KEY_LINE = 22;
        public static byte OPCODE_EVT_SUCCESS_DELETE_ITEM = 23;
        public static byte OPCODE_EVT_BT_BONDING_RESULT = 24;
        public static byte OPCODE_EVT_BT_KEY_SHORTPRESS = 25;
        public static byte OPCODE_EVT_BT_KEY_LONGPRESS = 26;
        public static byte OPCODE_EVT_BT_KEY_VERYLONGPRESS = 27;
        public static byte OPCODE_EVT_LOCAL_APPLICATION = 28;
        public static byte OPCODE_EVT_WARNING_CREATE = 29;
        public static byte OPCODE_EVT_WARNING_SET_PROPERTY = 30;
        public static byte OPCODE_EVT_ARP_SPOOFING = 31;
        public static byte OPCODE_EVT_CHAR_NOT_FOUND = 32;
        public static byte OPCODE_EVT_CHAR_BAD_LENGTH = 33;

        public static byte OPCODE_EVT_TABBOX = 128;
        public static byte OPCODE_EVT_LISTBOX = 129;
        public static byte OPCODE_EVT_LISTBOX_FIRST = 130;
        public static byte OPCODE_EVT_LISTBOX_LAST = 131;
        public static byte OPCODE_EVT_ACTIONLISTBOX = 132;
        public static byte OPCODE_EVT_ACTIONBOX = 133;
        public static byte OPCODE_EVT_INPUTBOX = 134;
        public static byte OPCODE_EVT_INPUTBOX_FOCUS_LOST = 135;
        public static byte OPCODE_EVT_CHECKBOX = 136;
        public static byte OPCODE_EVT_TIMERBOX = 137;
        public static byte OPCODE_EVT_POPUPBOX_TIMEOUT = 138;
        public static byte OPCODE_EVT_DIALOGBOX = 139;
        public static byte OPCODE_EVT_SLIDERBAR = 140;
        public static byte OPCODE_EVT_PROGRESSBAR = 141;
        public static byte OPCODE_EVT_AOMVBOX = 142;
        public static byte OPCODE_EVT_TELEPHONICBOX_FOCUS = 143;
        public static byte OPCODE_EVT_AOM_INSERTED = 144;
        public static byte OPCODE_EVT_AOM_REMOVED = 145;
        public static byte OPCODE_EVT_AOM_KEY_PRESS = 146;
        public static byte OPCODE_EVT_IDLETIMER = 147;
        public static byte OPCODE_EVT_GET_PROPERTY_RESULT = 148;
        public static byte OPCODE_EVT_AOM_KEY_RELEASE = 149;
        public static byte OPCODE_EVT_POPUPBOX_DISMISSED = 150;
        public static byte OPCODE_EVT_DIALOGBOX_TIMEOUT = 151;
        public static byte OPCODE_EVT_DIALOGBOX_DISMISSED = 152;
        public static byte OPCODE_EVT_BT_BONDED_DEVICE = 153;
        public static byte OPCODE_EVT_BT_INQUIRY_RESULT = 154;
        public static byte OPCODE_EVT_BT_NAME_DISCOVERY = 155;
        public static byte OPCODE_EVT_TELEPHONICBOX_EVENT = 162;
        public static byte OPCODE_EVT_ACTLISTBOX_TIMEOUT =163;
        public static byte OPCODE_EVT_ACTLISTBOX_DISMISSED = 164;

        /// <summary>
        /// Values written into COPYDATASTRUCT.dwData so the receiving window can tell the message
        /// kinds apart. Each enumerator is used by exactly one lclNotify* method in this file; for
        /// example, LCL_SET_TARGET_PBX is used only by lclNotifyMyTargetPbx.
        /// </summary>
        public enum LCL_NOTIF_ID
        {
            LCL_INCOMING_CALL = 0,
            LCL_CALL_ANSWERED = 1,
            LCL_CALL_ENDED = 2,
            LCL_RESET_CALL_COUNTERS = 3,
            LCL_SET_MY_OWN_NUMBER = 4,
            LCL_SET_TARGET_PBX = 5
        }

        /// <summary>
        /// Managed mirror of the Win32 structure that travels with WM_COPYDATA.
        /// Marshal.StructureToPtr copies a struct's fields in declaration order, so the order and
        /// types must stay as they are: a pointer-sized tag, a 32-bit byte count, then a data
        /// pointer.
        /// </summary>
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            public IntPtr lpData;
        };

        protected class TimerStateObj
        {
            public TimerStateObj()
            {
            }
        }

        public static Color DARK_COLOR_1 = Color.FromArgb(38, 40, 42);
        public static Color LIGHT_COLOR_1 = Color.FromArgb(232, 234, 237);

        /// <summary>
        /// Maps object id to widget. snd_get_property_result looks entries up with a boxed ushort
        /// key, and Hashtable equality compares the boxed type too, so an entry stored under an int
        /// with the same number would not be found. The table is null until assigned and must be
        /// set before that method runs.
        /// </summary>
        public static Hashtable objects = null;

        public static object thisLock = new Object();
        public static object SplashLock = new Object();
        /// <summary>
        /// Key opcode in use, starting at the short-press value 4.
        /// </summary>
        public static byte opcodeKey = OPCODE_EVT_KEY_SHORTPRESS;

        public static float dpiValue = SMALLER_DPI;

        /// <summary>
        /// Singleton references to the fixed widgets, null until set. snd_get_property_result needs
        /// context, and useTheme needs screen when the theme actually changes.
        /// </summary>
        public static NOETerminal terminal = null;
        public static NOEKeyboard keyboard = null;
        public static NOEAomv aomv = null;
        public static NOEContext context = null;
        public static NOEDate date = null;
        public static NOEScreen screen = null;
        public static NOEFrameBox cs = null;
        public static NOEFrameBox ps = null;
        public static NOELeds leds = null;
        public static NOEKeyboardContext cs_keyb_ctx = null;
        public static NOEKeyboardContext ps_keyb_ctx = null;
        public static NOEDialogBox ConnectDialogBox = null;
        public static NOEDialogBox telephonicBoxPopup = null;
        /// <summary>
        /// -1 means no item is linked to the telephonic popup.
        /// </summary>
        public static int telephonicBoxPopupLinkedItemObjectId = -1;

        public static bool notifDisplayed = false;

        public static string callerNumber = "";
        public static string callerName = "";
        public static string notificationMsg = "";

        public static string oldCallerName = "";
        public static string oldCallerNumber = "";
        public static string oldNotificationMsg = "";

        /// <summary>
        /// Status keys whose string value equals the field's own name.
        /// </summary>
        public static string LINK_DISCONNECTED = "LINK_DISCONNECTED";
        public static string LINK_CONNECTING = "LINK_CONNECTING";
        public static string LINK_RESETTING = "LINK_RESETTING";
        public static string NO_AUDIO_DEVICES = "NO_AUDIO_DEVICES";
        public static string PHONE_RESTARTING = "PHONE_RESTARTING";
        public static string PHONE_EXITING = "PHONE_EXITING";
        public static string LINK_DOWN = "LINK_DOWN";
        public static string ST_ATTEMPT = "ST_ATTEMPT";

        /// <summary>
        /// Exact caption passed to FindWindow by isLCLModuleUp and by every lclNotify* method. If
        /// it changed on either side, all of them would silently find no window. The module name on
        /// the next line is the registry value name read by startLclNotificationModule.
        /// </summary>
        public static string LCL_NOTIFICATION_WND_CAPTION = "TALVARIA Notification Module Window";
        public static string LCL_NOTIFICATION_MODULE_NAME = "TALVARIANotification";
        public static string LCL_NOTIFICATION_MODULE_DISPLAY_NAME = "IP Desktop Softphone Notification Module";
        public static string NET_NOTCONNECTED = "NET_NOTCONNECTED";

        /// <summary>
        /// Label words matched case-insensitively against the text before the colon in
        /// retrieveOwnNumberAndNotifyMainWindow. A match in the phone list stores and forwards the
        /// number, while a match in the name list only logs.
        /// </summary>
        public static string[] NAME_LANG_VALUES={"Name","Nom","Apellido","Nome"};
        public static string[] PHONE_LANG_VALUES= { "Phone","Poste","Telefon","Terminal","Telefone","Telefono" };

        /// <summary>
        /// Must be assigned before retrieveOwnNumberAndNotifyMainWindow meets a phone label,
        /// because that method calls NotifyOwnNumber on it.
        /// </summary>
        public static NotificationListener mainIPDSPnotificationlistener = null;

        /// <summary>
        /// Static GDI brushes created once and shared by every user of this class.
        /// </summary>
        public static SolidBrush blackBrush = new SolidBrush(Color.FromArgb(15, 15, 15));
        public static SolidBrush whiteBrush = new SolidBrush(Color.White);
        public static SolidBrush blueBrush = new SolidBrush(Color.FromArgb(0, 133, 202));
        public static SolidBrush rainbowBrush = new SolidBrush(Color.Black);
        public static SolidBrush grayBrush = new SolidBrush(Color.FromArgb(66, 66, 66));
        public static SolidBrush darkgrayBrush = new SolidBrush(Color.FromArgb(38, 38, 38));
        public static SolidBrush customBrush1 = new SolidBrush(Color.FromArgb(148, 148, 148));
        public static SolidBrush lightblueBrush = new SolidBrush(Color.FromArgb(0, 133, 202));
        public static SolidBrush yellowBrush = new SolidBrush(Color.FromArgb(255, 246, 98));

        public static Color transparencyColor = Color.FromArgb(255, 0, 240);

        public static int OXO_LISTBOX_OBJID = 0x1024;
        public static int OXO_LISTBOX_ANCHORID = 0x1021;

        public static int OXE_LISTBOX_OBJID = 0x1240;
        public static int OXE_LISTBOX_ANCHORID = 0x1303;

        public static int OXO_1080_LISTBOX_OBJID = 0x1080;
        public static int OXO_1080_LISTBOX_ANCHORID = 0x1081;

        public static int OXE_2F50_LISTBOX_OBJID = 0x2F50;
        public static int OXE_2F50_LISTBOX_ANCHORID = 0x2F10;

        public static int LISTBOX_ITEM_COUNT = 3;

        /// <summary>
        /// Shared fonts; each is created once when the class is first used.
        /// </summary>
        public static Font fontSmall = new Font("Trebuchet MS", 11, FontStyle.Regular);
        public static Font fontRegular = new Font("Trebuchet MS", 13, FontStyle.Regular);
        public static Font fontBold = new Font("Trebuchet MS", 13, FontStyle.Bold);
        public static Font fontExtraBold = new Font("Trebuchet MS", 14, FontStyle.Bold);
        public static Font fontUnderline = new Font("Trebuchet MS", 13, FontStyle.Underline);

        /// <summary>
        /// These stay null until assigned elsewhere, so readers must handle null.
        /// </summary>
        public static Font fontDownloaded1 = null;
        public static Font fontDownloaded2 = null;
        public static Font fontDownloaded3 = null;

        public static bool isLclNotificationModuleInstalled = false;

        public static NOETrace trace = null;

        public static IntPtr WndHandle = IntPtr.Zero;
        public static bool isConnected = false;

        public static ILog logMain = LogManager.GetLogger("Application Main");

        /// <summary>
        /// Index values for the two font sizes.
        /// </summary>
        public static int FONT_MEDIUM = 0;
        public static int FONT_LARGE = 1;

        public delegate void NoeProcessDelegate(int code, byte wparam, string data);

        static Assembly thisExe = Assembly.GetExecutingAssembly();

        /// <summary>
        /// buff points to an outbuf_t whose buf holds the raw request. The object id is stored
        /// big-endian in bytes 3 and 4, and byte 5 selects the property. Only an input box asked
        /// for property 56 gets a reply; any other id, widget type or property returns without
        /// sending anything.
        /// </summary>
        public void snd_get_property_result(void* buff)
        {
            outbuf_t* p = (outbuf_t*)buff;
            var objectid = (ushort)0;
            byte* pData = (byte*)p->buf;

            // High byte shifted up and added to the low byte; for example, pData[3]=0x12 and
            // pData[4]=0x40 give 0x1200 + 0x40 = 0x1240.
            ushort v1 = (ushort)((ushort)pData[3] << 8);
            ushort v2 = (ushort)pData[4];
            objectid = (ushort)(v1 + v2);

            // An id with no table entry is dropped without any error reply.
            if (!objects.Contains(objectid))
            {
                return;
            }

            // The Contains check above guarantees the entry exists, so the cast yields null only
            // for a value that is not a widget, and the is-test then fails.
            if ((objects[objectid] as NOEWidget) is NOEInputBox)
            {
                if (pData[5] == 56)
                {
                    NOEInputBox ib = (NOEInputBox)objects[objectid];
                    bool sent = false;
                    // The reply carries the same object id cast to short, so ids above 0x7FFF turn
                    // negative but keep the same 16 bits. The payload is the box's current text as
                    // UTF-8, and the routing code comes from context.
                    sent = UaLink.sendNotifAndSetTickCount(OPCODE_EVT_GET_PROPERTY_RESULT, (short)objectid, 0, Encoding.UTF8.GetBytes(ib.value), 0, context.getRoutingCode());
                }
            }
        }

        private void NOEManager_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Scans NOEWidget._widgetChildren and stops at the first input box whose inner control is
        /// both Visible and Focused. It returns false for an empty list or when no box meets both
        /// conditions.
        /// </summary>
        public bool doesInputBoxHasFocus()
        {
            bool hasFocus = false;

            foreach (NOEWidget wdgt in NOEWidget._widgetChildren)
            {
                if (wdgt is NOEInputBox)
                {
                    if (((wdgt as NOEInputBox).inputBox.Visible) && ((wdgt as NOEInputBox).inputBox.Focused))
                    {
                        hasFocus = true;
                        break;
                    }
                }
            }

            return hasFocus;
        }

        public Label getLabelPageNb()
        {
            return labelPageNb;
        }

        /// <summary>
        /// The label is written only when blind_option is true; otherwise it keeps its old text.
        /// For nb = 3 the text is "Page :3" followed by a '\0' character.
        /// </summary>
        public void setPageNb(int nb)
        {
            if (blind_option == true)
            {
                labelPageNb.Text = "" + "Page :" + nb + '\0';
            }
        }

        /// <summary>
        /// Null until the instance stores itself here. isLCLNotificationModuleActivated reads ini
        /// through it, so it must be set first.
        /// </summary>
        public static NOEManager staticThis = null;

        public static NOEManager getStaticThis()
        {
            return staticThis;
        }

        /// <summary>
        /// Acts only on a header box or a tab box; any other container is ignored. Both action
        /// boxes are detached from their current container before being added to ctnr. The code
        /// checks only the container of box 1250, so it relies on box 1260 always sharing that
        /// state.
        /// </summary>
        public static void MoveActionBoxesToheaderOrTabbox(NOEContainer ctnr)
        {
            if ((ctnr is NOEHeaderBox) || (ctnr is NOETabBox))
            {
                if (NOEActionBox.actionBox1250.container != null)
                {
                    NOEActionBox.actionBox1250.container.deleteChild(NOEActionBox.actionBox1250);
                    NOEActionBox.actionBox1260.container.deleteChild(NOEActionBox.actionBox1260);
                }

                ctnr.addChild(NOEActionBox.actionBox1250);
                ctnr.addChild(NOEActionBox.actionBox1260);
                NOEActionBox.actionBox1250.container = ctnr;
                NOEActionBox.actionBox1260.container = ctnr;
                // Both boxes are flagged as changed after the move, along with their container
                // fields.
                NOEActionBox.actionBox1250.hasChanged = true;
                NOEActionBox.actionBox1260.hasChanged = true;
            }
        }
        /// <summary>
        /// Returns silently if the notification window is not present. The payload is the string's
        /// UTF-8 bytes with no terminator, and cbData is their count; for example, "Ann|1234" gives
        /// 8 bytes.
        /// </summary>
        public static void lclNotifyIncomingCall(string number)
        {
            IntPtr hwnd = FindWindow(null, NOEManager.LCL_NOTIFICATION_WND_CAPTION);
            if (hwnd == IntPtr.Zero)
            {
                return;
            }

            COPYDATASTRUCT cp = new COPYDATASTRUCT();
            byte[] n_number = Encoding.UTF8.GetBytes(number);

            cp.dwData = (IntPtr)LCL_NOTIF_ID.LCL_INCOMING_CALL;
            cp.lpData = Marshal.AllocHGlobal(n_number.Length);
            Marshal.Copy(n_number, 0, cp.lpData, n_number.Length);
            cp.cbData = n_number.Length;

            // The structure is copied into its own unmanaged block because WM_COPYDATA takes a
            // pointer to it. fDeleteOld is false because the block is freshly allocated and holds
            // nothing to release.
            IntPtr wParam = Marshal.AllocHGlobal(Marshal.SizeOf(cp));
            Marshal.StructureToPtr(cp, wParam, false);

            // The struct pointer goes in the lParam position even though the variable is named
            // wParam. SendMessage blocks until the receiving window has handled the message, which
            // is why both blocks can be freed right after it returns. The result is not inspected.
            IntPtr result = SendMessage(hwnd, NOEManager.WM_COPYDATA, IntPtr.Zero, wParam);

            Marshal.FreeHGlobal(cp.lpData);
            Marshal.FreeHGlobal(wParam);
        }

        /// <summary>
        /// Signals that the call was answered. It carries no payload: lpData is zero and cbData is
        /// 0, so only the structure block is allocated and freed.
        /// </summary>
        public static void lclNotifyIncomingCallAnswered()
        {
            IntPtr hwnd = FindWindow(null, NOEManager.LCL_NOTIFICATION_WND_CAPTION);
            if (hwnd == IntPtr.Zero)
            {
                return;
            }

            COPYDATASTRUCT cp = new COPYDATASTRUCT();

            cp.dwData = (IntPtr)LCL_NOTIF_ID.LCL_CALL_ANSWERED;
            cp.lpData = IntPtr.Zero;
            cp.cbData = 0;

            IntPtr wParam = Marshal.AllocHGlobal(Marshal.SizeOf(cp));
            Marshal.StructureToPtr(cp, wParam, false);

            IntPtr result = SendMessage(hwnd, NOEManager.WM_COPYDATA, IntPtr.Zero, wParam);

            Marshal.FreeHGlobal(wParam);
        }

        /// <summary>
        /// Same shape as lclNotifyIncomingCallAnswered, tagged LCL_CALL_ENDED.
        /// </summary>
        public static void lclNotifyIncomingCallEnded()
        {
            IntPtr hwnd = FindWindow(null, NOEManager.LCL_NOTIFICATION_WND_CAPTION);
            if (hwnd == IntPtr.Zero)
            {
                return;
            }

            COPYDATASTRUCT cp = new COPYDATASTRUCT();

            cp.dwData = (IntPtr)LCL_NOTIF_ID.LCL_CALL_ENDED;
            cp.lpData = IntPtr.Zero;
            cp.cbData = 0;

            IntPtr wParam = Marshal.AllocHGlobal(Marshal.SizeOf(cp));
            Marshal.StructureToPtr(cp, wParam, false);

            IntPtr result = SendMessage(hwnd, NOEManager.WM_COPYDATA, IntPtr.Zero, wParam);

            Marshal.FreeHGlobal(wParam);
        }

        /// <summary>
        /// Same shape as lclNotifyIncomingCallAnswered, tagged LCL_RESET_CALL_COUNTERS.
        /// </summary>
        public static void lclNotifyResetCallerCounters()
        {
            IntPtr hwnd = FindWindow(null, NOEManager.LCL_NOTIFICATION_WND_CAPTION);
            if (hwnd == IntPtr.Zero)
            {
                return;
            }

            COPYDATASTRUCT cp = new COPYDATASTRUCT();

            cp.dwData = (IntPtr)LCL_NOTIF_ID.LCL_RESET_CALL_COUNTERS;
            cp.lpData = IntPtr.Zero;
            cp.cbData = 0;

            IntPtr wParam = Marshal.AllocHGlobal(Marshal.SizeOf(cp));
            Marshal.StructureToPtr(cp, wParam, false);

            IntPtr result = SendMessage(hwnd, NOEManager.WM_COPYDATA, IntPtr.Zero, wParam);

            Marshal.FreeHGlobal(wParam);
        }

        /// <summary>
        /// Same steps as lclNotifyIncomingCall, but tagged LCL_SET_MY_OWN_NUMBER and carrying the
        /// number's UTF-8 bytes.
        /// </summary>
        public static void lclNotifyMyOwnNumber(string number)
        {
            IntPtr hwnd = FindWindow(null, NOEManager.LCL_NOTIFICATION_WND_CAPTION);
            if (hwnd == IntPtr.Zero)
            {
                return;
            }

            COPYDATASTRUCT cp = new COPYDATASTRUCT();
            byte[] n_number = Encoding.UTF8.GetBytes(number);

            cp.dwData = (IntPtr)LCL_NOTIF_ID.LCL_SET_MY_OWN_NUMBER;
            cp.lpData = Marshal.AllocHGlobal(n_number.Length);
            Marshal.Copy(n_number, 0, cp.lpData, n_number.Length);
            cp.cbData = n_number.Length;

            IntPtr wParam = Marshal.AllocHGlobal(Marshal.SizeOf(cp));
            Marshal.StructureToPtr(cp, wParam, false);

            IntPtr result = SendMessage(hwnd, NOEManager.WM_COPYDATA, IntPtr.Zero, wParam);

            Marshal.FreeHGlobal(cp.lpData);
            Marshal.FreeHGlobal(wParam);
        }

        /// <summary>
        /// Same steps as lclNotifyIncomingCall, but tagged LCL_SET_TARGET_PBX and carrying the
        /// address text's UTF-8 bytes.
        /// </summary>
        public static void lclNotifyMyTargetPbx(string pbx)
        {
            IntPtr hwnd = FindWindow(null, NOEManager.LCL_NOTIFICATION_WND_CAPTION);
            if (hwnd == IntPtr.Zero)
            {
                return;
            }

            COPYDATASTRUCT cp = new COPYDATASTRUCT();
            byte[] n_number = Encoding.UTF8.GetBytes(pbx);

            cp.dwData = (IntPtr)LCL_NOTIF_ID.LCL_SET_TARGET_PBX;
            cp.lpData = Marshal.AllocHGlobal(n_number.Length);
            Marshal.Copy(n_number, 0, cp.lpData, n_number.Length);
            cp.cbData = n_number.Length;

            IntPtr wParam = Marshal.AllocHGlobal(Marshal.SizeOf(cp));
            Marshal.StructureToPtr(cp, wParam, false);

            IntPtr result = SendMessage(hwnd, NOEManager.WM_COPYDATA, IntPtr.Zero, wParam);

            Marshal.FreeHGlobal(cp.lpData);
            Marshal.FreeHGlobal(wParam);
        }

        /// <summary>
        /// Tests only whether a window with the exact caption exists; it says nothing about whether
        /// that window responds.
        /// </summary>
        public static bool isLCLModuleUp()
        {
            IntPtr hwnd = FindWindow(null, NOEManager.LCL_NOTIFICATION_WND_CAPTION);
            if (hwnd != IntPtr.Zero) { return true; }
            return false;

        }
        /// <summary>
        /// Only the exact value "0" under INIT/activateNotificationModule disables the module. A
        /// missing key, which reads as "", or any other value counts as activated.
        /// </summary>
        public static bool isLCLNotificationModuleActivated()
        {
            bool res = true;
            string activated = getStaticThis().ini.IniReadValue("INIT", "activateNotificationModule", "");
            if(activated== "0") { res= false; }
            return res;
        }
        /// <summary>
        /// Two gates are checked in order, the ini setting and then the window's presence, and each
        /// failure is logged as an error. lclNotifyIncomingCall looks the window up again itself,
        /// so a window that closes between the two checks is still handled.
        /// </summary>
        public static void CheckNumberAndNotifyLCL(string name, string number)
        {
           //check if LCL activated in ini file
            if (isLCLNotificationModuleActivated()== false) 
            { 
                log.Error("Module Notification not activeted in inifile");
                return;
            }

            if (isLCLModuleUp() == false)
            {
                log.Error("Module Notification not up");
                return;
            }

            string notif = "";
            // Name and number are joined with a bar; for example, "Ann" and "1234" give
            // "Ann|1234". A null part adds nothing, so a null name gives "|1234".
            notif = name + "|" + number;
            if (notif.Length > 0)
            {
                lclNotifyIncomingCall(notif);
            }
        }
        /// <summary>
        /// Searches the machine Uninstall key, then its Wow6432Node counterpart, for any subkey
        /// whose DisplayName contains c_name. String.Contains here is ordinal and case-sensitive.
        /// The method returns true at the first match, closing the parent key first, and returns
        /// false when neither key exists or nothing matches.
        /// </summary>
        public static bool checkInstalled(string c_name)
        {
            string displayName;
            string registryKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
            Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(registryKey);
            if (key != null)
            {
                foreach (String keyName in key.GetSubKeyNames())
                {
                    //Loop throgh all of the subfolders in the registry
                    RegistryKey subkey = key.OpenSubKey(keyName);
                    displayName = subkey.GetValue("DisplayName") as string;
                    subkey.Close();

                    if ((displayName != null) && (displayName.Contains(c_name)))
                    {
                        key.Close();
                        return true;
                    }
                }
                key.Close();
            }

            registryKey = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";
            key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(registryKey);
            if (key != null)
            {
                foreach (String keyName in key.GetSubKeyNames())
                {
                    //Loop throgh all of the subfolders in the registry
                    RegistryKey subkey = key.OpenSubKey(keyName);
                    displayName = subkey.GetValue("DisplayName") as string;
                    subkey.Close();

                    if ((displayName != null) && (displayName.Contains(c_name)))
                    {
                        key.Close();
                        return true;
                    }
                }
                key.Close();
            }

            return false;
        }

        /// <summary>
        /// Reads the named value and returns it as text. A null key, or a missing value whose null
        /// result fails on ToString, is caught, so the caller gets "" for either case.
        /// </summary>
        public static string FindByDisplayName(RegistryKey parentKey, string name)
        {
            try
            {
                return parentKey.GetValue(name).ToString();
            }
            catch { }
            return "";
        }

        /// <summary>
        /// Looks the app up by value name under the machine Run key, not under Uninstall, and
        /// returns the stored command text unparsed. If the key is missing, appKey is null and
        /// FindByDisplayName's catch turns that into "".
        /// </summary>
        public static string getInstalledAppPath(string app_name)
        {
            String keyName = "Software\\Microsoft\\Windows\\CurrentVersion\\Run";
            RegistryKey appKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyName);

            var appInstallLocation = FindByDisplayName(appKey, app_name);
            if (appKey != null)
            {
                appKey.Close();
            }
            return appInstallLocation;
        }

        /// <summary>
        /// When no Run entry exists, path is "" and Process.Start throws an exception to the
        /// caller.
        /// </summary>
        public static void startLclNotificationModule()
        {
            string path = getInstalledAppPath(LCL_NOTIFICATION_MODULE_NAME);
            Process.Start(path);
        }
        public void setHandsfreeSet(bool state)
        {
            handsfreeSet = state;
        }
        public bool getHandsfreeSet()
        {
            return handsfreeSet;
        }
        public void setInCommunication(bool state)
        {
            inCommunication = state;
        }
        public bool getInCommunication()
        {
            return inCommunication;
        }
        /// <summary>
        /// The log line is always written, but the rest runs only when the theme really changes. In
        /// that case the screen is marked changed, the cached picture list is disposed, every
        /// widget skin is refreshed and the control repaints. Calling it again with the same theme
        /// does nothing beyond logging.
        /// </summary>
        public void useTheme(guiThemes theme)
        {
            log.Info("useTheme: " + theme.ToString());
            bool hasChanged = currentTheme != theme;
            currentTheme = theme;

            if (hasChanged)
            {
                screen.hasChanged = true;

                NOEGraphics.disposePictureList();
                NOEWidget.refreshAllWidgetSkins(); 
                Refresh();
            }
        }
        /// <summary>
        /// Splits the text on ':' and uses only the first two parts, trimmed; for example, "Phone:
        /// 1234" gives label "Phone" and value "1234", while "Phone: 12:34" keeps only "12". An
        /// empty string or text with no colon does nothing. A phone label stores the number, tells
        /// the listener and the notification window, then also sends the target PBX from
        /// INIT/targetPBXAddr when that setting is non-empty.
        /// </summary>
        public void retrieveOwnNumberAndNotifyMainWindow(string ownNumber)
        {
            if (ownNumber.Length > 0)
            {
                string[] items = ownNumber.Split(':');
                if (items.Length > 1)
                {
                    var n_currentWidgetName = items[0].Trim();
                    var n_currentWidgetValue = items[1].Trim();
                    if (NAME_LANG_VALUES.Contains(n_currentWidgetName, StringComparer.InvariantCultureIgnoreCase))
                    {
                        log.Info("own name retrieved");
                    }

                    if (PHONE_LANG_VALUES.Contains(n_currentWidgetName, StringComparer.InvariantCultureIgnoreCase))
                    {
                        log.Info("own number retrieved");

                        myOwnNumber = n_currentWidgetValue; 

                        mainIPDSPnotificationlistener.NotifyOwnNumber(myOwnNumber);
                        lclNotifyMyOwnNumber(myOwnNumber);
                        string targetPbx = ini.IniReadValue("INIT", "targetPBXAddr", "");
                        if (targetPbx.Length > 0) { lclNotifyMyTargetPbx(targetPbx); }
                    }
                }
            }
        }
    }
}
