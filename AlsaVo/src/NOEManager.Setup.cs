/*
 * Sets up the NOEManager user control and supplies helpers for native interop, logging,
 * accessibility and display adaptation. The constructor reads options from an INI file and
 * measures screen DPI. It then builds a table of screen objects keyed by object id, applies colors
 * and DPI-based fonts, subscribes to display changes and calls registerNoeCallback before storing
 * the window handle. SendMessage_to_WndProc copies a structure into unmanaged memory, sends it to
 * that handle, logs it as indented JSON through traceReceivedStruct and beautifyJson, then frees
 * it. UTF-8 strings cross the native boundary through NativeUtf8FromString and
 * StringFromNativeUtf8, and freeUnsafe_AOMV releases the label and value buffers of an AOMV
 * structure.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;
using System.Diagnostics;

using NAudio.Dsp;
using NAudio.Wave;
using NAudio;

using System.Text.RegularExpressions;

using log4net.Config;
using log4net;

using System.Windows.Forms.VisualStyles;
using System.Security.Cryptography.X509Certificates;

namespace AlsaVo
{
    public partial class NOEManager : System.Windows.Forms.UserControl
    {

        /// <summary>
        /// Releases the unmanaged label and value buffer of each of the 72 items, all labels first
        /// and then all values. Marshal.FreeHGlobal ignores IntPtr.Zero, so items whose pointers
        /// were never set, or came from NativeUtf8FromString(null), pass without error. Afterwards
        /// every pointer in obj refers to freed memory, so the structure must not be sent or freed
        /// again.
        /// </summary>
        public static void freeUnsafe_AOMV(C_AOMV_t obj)
        {
            Marshal.FreeHGlobal(obj.item1.label); Marshal.FreeHGlobal(obj.item2.label); Marshal.FreeHGlobal(obj.item3.label); Marshal.FreeHGlobal(obj.item4.label);
            Marshal.FreeHGlobal(obj.item5.label); Marshal.FreeHGlobal(obj.item6.label); Marshal.FreeHGlobal(obj.item7.label); Marshal.FreeHGlobal(obj.item8.label);
            Marshal.FreeHGlobal(obj.item9.label); Marshal.FreeHGlobal(obj.item10.label); Marshal.FreeHGlobal(obj.item11.label); Marshal.FreeHGlobal(obj.item12.label);
            Marshal.FreeHGlobal(obj.item13.label); Marshal.FreeHGlobal(obj.item14.label); Marshal.FreeHGlobal(obj.item15.label); Marshal.FreeHGlobal(obj.item16.label);
            Marshal.FreeHGlobal(obj.item17.label); Marshal.FreeHGlobal(obj.item18.label); Marshal.FreeHGlobal(obj.item19.label); Marshal.FreeHGlobal(obj.item20.label);
            Marshal.FreeHGlobal(obj.item21.label); Marshal.FreeHGlobal(obj.item22.label); Marshal.FreeHGlobal(obj.item23.label); Marshal.FreeHGlobal(obj.item24.label);
            Marshal.FreeHGlobal(obj.item25.label); Marshal.FreeHGlobal(obj.item26.label); Marshal.FreeHGlobal(obj.item27.label); Marshal.FreeHGlobal(obj.item28.label);
            Marshal.FreeHGlobal(obj.item29.label); Marshal.FreeHGlobal(obj.item30.label); Marshal.FreeHGlobal(obj.item31.label); Marshal.FreeHGlobal(obj.item32.label);
            Marshal.FreeHGlobal(obj.item33.label); Marshal.FreeHGlobal(obj.item34.label); Marshal.FreeHGlobal(obj.item35.label); Marshal.FreeHGlobal(obj.item36.label);
            Marshal.FreeHGlobal(obj.item37.label); Marshal.FreeHGlobal(obj.item38.label); Marshal.FreeHGlobal(obj.item39.label); Marshal.FreeHGlobal(obj.item40.label);
            Marshal.FreeHGlobal(obj.item41.label); Marshal.FreeHGlobal(obj.item42.label); Marshal.FreeHGlobal(obj.item43.label); Marshal.FreeHGlobal(obj.item44.label);
            Marshal.FreeHGlobal(obj.item45.label); Marshal.FreeHGlobal(obj.item46.label); Marshal.FreeHGlobal(obj.item47.label); Marshal.FreeHGlobal(obj.item48.label);
            Marshal.FreeHGlobal(obj.item49.label); Marshal.FreeHGlobal(obj.item50.label); Marshal.FreeHGlobal(obj.item51.label); Marshal.FreeHGlobal(obj.item52.label);
            Marshal.FreeHGlobal(obj.item53.label); Marshal.FreeHGlobal(obj.item54.label); Marshal.FreeHGlobal(obj.item55.label); Marshal.FreeHGlobal(obj.item56.label);
            Marshal.FreeHGlobal(obj.item57.label); Marshal.FreeHGlobal(obj.item58.label); Marshal.FreeHGlobal(obj.item59.label); Marshal.FreeHGlobal(obj.item60.label);
            Marshal.FreeHGlobal(obj.item61.label); Marshal.FreeHGlobal(obj.item62.label); Marshal.FreeHGlobal(obj.item63.label); Marshal.FreeHGlobal(obj.item64.label);
            Marshal.FreeHGlobal(obj.item65.label); Marshal.FreeHGlobal(obj.item66.label); Marshal.FreeHGlobal(obj.item67.label); Marshal.FreeHGlobal(obj.item68.label);
            Marshal.FreeHGlobal(obj.item69.label); Marshal.FreeHGlobal(obj.item70.label); Marshal.FreeHGlobal(obj.item71.label); Marshal.FreeHGlobal(obj.item72.label);

            Marshal.FreeHGlobal(obj.item1.value); Marshal.FreeHGlobal(obj.item2.value); Marshal.FreeHGlobal(obj.item3.value); Marshal.FreeHGlobal(obj.item4.value);
            Marshal.FreeHGlobal(obj.item5.value); Marshal.FreeHGlobal(obj.item6.value); Marshal.FreeHGlobal(obj.item7.value); Marshal.FreeHGlobal(obj.item8.value);
            Marshal.FreeHGlobal(obj.item9.value); Marshal.FreeHGlobal(obj.item10.value); Marshal.FreeHGlobal(obj.item11.value); Marshal.FreeHGlobal(obj.item12.value);
            Marshal.FreeHGlobal(obj.item13.value); Marshal.FreeHGlobal(obj.item14.value); Marshal.FreeHGlobal(obj.item15.value); Marshal.FreeHGlobal(obj.item16.value);
            Marshal.FreeHGlobal(obj.item17.value); Marshal.FreeHGlobal(obj.item18.value); Marshal.FreeHGlobal(obj.item19.value); Marshal.FreeHGlobal(obj.item20.value);
            Marshal.FreeHGlobal(obj.item21.value); Marshal.FreeHGlobal(obj.item22.value); Marshal.FreeHGlobal(obj.item23.value); Marshal.FreeHGlobal(obj.item24.value);
            Marshal.FreeHGlobal(obj.item25.value); Marshal.FreeHGlobal(obj.item26.value); Marshal.FreeHGlobal(obj.item27.value); Marshal.FreeHGlobal(obj.item28.value);
            Marshal.FreeHGlobal(obj.item29.value); Marshal.FreeHGlobal(obj.item30.value); Marshal.FreeHGlobal(obj.item31.value); Marshal.FreeHGlobal(obj.item32.value);
            Marshal.FreeHGlobal(obj.item33.value); Marshal.FreeHGlobal(obj.item34.value); Marshal.FreeHGlobal(obj.item35.value); Marshal.FreeHGlobal(obj.item36.value);
            Marshal.FreeHGlobal(obj.item37.value); Marshal.FreeHGlobal(obj.item38.value); Marshal.FreeHGlobal(obj.item39.value); Marshal.FreeHGlobal(obj.item40.value);
            Marshal.FreeHGlobal(obj.item41.value); Marshal.FreeHGlobal(obj.item42.value); Marshal.FreeHGlobal(obj.item43.value); Marshal.FreeHGlobal(obj.item44.value);
            Marshal.FreeHGlobal(obj.item45.value); Marshal.FreeHGlobal(obj.item46.value); Marshal.FreeHGlobal(obj.item47.value); Marshal.FreeHGlobal(obj.item48.value);
            Marshal.FreeHGlobal(obj.item49.value); Marshal.FreeHGlobal(obj.item50.value); Marshal.FreeHGlobal(obj.item51.value); Marshal.FreeHGlobal(obj.item52.value);
            Marshal.FreeHGlobal(obj.item53.value); Marshal.FreeHGlobal(obj.item54.value); Marshal.FreeHGlobal(obj.item55.value); Marshal.FreeHGlobal(obj.item56.value);
            Marshal.FreeHGlobal(obj.item57.value); Marshal.FreeHGlobal(obj.item58.value); Marshal.FreeHGlobal(obj.item59.value); Marshal.FreeHGlobal(obj.item60.value);
            Marshal.FreeHGlobal(obj.item61.value); Marshal.FreeHGlobal(obj.item62.value); Marshal.FreeHGlobal(obj.item63.value); Marshal.FreeHGlobal(obj.item64.value);
            Marshal.FreeHGlobal(obj.item65.value); Marshal.FreeHGlobal(obj.item66.value); Marshal.FreeHGlobal(obj.item67.value); Marshal.FreeHGlobal(obj.item68.value);
            Marshal.FreeHGlobal(obj.item69.value); Marshal.FreeHGlobal(obj.item70.value); Marshal.FreeHGlobal(obj.item71.value); Marshal.FreeHGlobal(obj.item72.value);
        }

        /// <summary>
        /// Allocates a NUL-terminated UTF-8 copy of the string in unmanaged memory. The caller owns
        /// the result and must release it with Marshal.FreeHGlobal. A null string yields
        /// IntPtr.Zero, not an empty buffer.
        /// </summary>
        public static IntPtr NativeUtf8FromString(string managedString)
        {
            if (managedString == null)
                return IntPtr.Zero;

            // The buffer is sized by byte count, not character count: "é" is one char but 2 UTF-8
            // bytes, so the buffer becomes 3 bytes.
            int len = Encoding.UTF8.GetByteCount(managedString);
            // The extra byte stays 0 from array initialization and serves as the terminator that
            // readers such as StringFromNativeUtf8 stop at.
            byte[] buffer = new byte[len + 1];
            Encoding.UTF8.GetBytes(managedString, 0, managedString.Length, buffer, 0);
            IntPtr nativeUtf8 = Marshal.AllocHGlobal(buffer.Length);
            Marshal.Copy(buffer, 0, nativeUtf8, buffer.Length);
            return nativeUtf8;
        }

        /// <summary>
        /// Reads a NUL-terminated UTF-8 string from unmanaged memory without taking ownership; the
        /// buffer is not freed here. IntPtr.Zero gives "" rather than null.
        /// </summary>
        public static String StringFromNativeUtf8(IntPtr nativeUtf8)
        {
            if (nativeUtf8 == IntPtr.Zero)
                return "";

            // Counts bytes up to the first zero; for example, bytes 48 69 00 give len 2 and the
            // string "Hi". The pointer must reference a terminated buffer, or the scan keeps
            // reading past it.
            int len = 0;
            while (Marshal.ReadByte(nativeUtf8, len) != 0) ++len;
            byte[] buffer = new byte[len];
            Marshal.Copy(nativeUtf8, buffer, 0, buffer.Length);
            return Encoding.UTF8.GetString(buffer);
        }

        /// <summary>
        /// Copies the unmanaged memory at pnt into a new instance of structType, serializes it with
        /// JavaScriptSerializer and writes the indented JSON, tagged with the message code, to the
        /// debug log. A null type skips logging entirely. pnt must cover at least
        /// Marshal.SizeOf(structType) bytes.
        /// </summary>
        public static void traceReceivedStruct(int code, System.Type structType, IntPtr pnt)
        {
            if (structType == null)
            {
                return;
            }
            object s2 = Activator.CreateInstance(structType);
            s2 = Marshal.PtrToStructure(pnt, structType);
            System.Web.Script.Serialization.JavaScriptSerializer ser = new System.Web.Script.Serialization.JavaScriptSerializer();
            String st = ser.Serialize(s2);
            NOEManager.log.Debug("traceReceivedStrut :\n(" + code.ToString() + ") " + structType + "\n" + beautifyJson(st));

        }

        /// <summary>
        /// Marshals obj into a freshly allocated unmanaged buffer and sends it to WndHandle as
        /// message code + WM_USER, with wparam widened to the word parameter. It then logs the
        /// buffer and frees it. SendMessage blocks until the window procedure returns, which is why
        /// the buffer can be released right afterwards, and the receiver must copy anything it
        /// keeps before returning. With a null obj the lparam is IntPtr.Zero.
        /// </summary>
        public static void SendMessage_to_WndProc(System.Type structType, object obj, int code, byte wparam)
        {
            IntPtr lpstr = IntPtr.Zero;
            if (obj != null)
            {
                var size = Marshal.SizeOf(obj);
                lpstr = Marshal.AllocHGlobal(size); // allocate the buffer memory
                // fDeleteOld is false because the block is new and holds no earlier structure
                // whose owned fields would need freeing.
                Marshal.StructureToPtr(obj, lpstr, false); // to pointer
            }

            SendMessage(WndHandle, code + WM_USER, new IntPtr(wparam), lpstr); // send the data

            // The trace runs after the send, so it logs the buffer as the window procedure left
            // it.
            traceReceivedStruct(code, structType, lpstr);
            Marshal.FreeHGlobal(lpstr); // free the memory later to prevent leaks

        }

        /// <summary>
        /// Reformats single-line JSON into one element per line, indented four spaces per nesting
        /// level, then strips every backslash. Example: {"a":1,"b":[2]} becomes {, then "a": 1, and
        /// "b": [ at level 1, 2 at level 2, ] at level 1, and } at level 0.
        /// </summary>
        public static String beautifyJson(String json)
        {
            // Group 1 is an empty {} or [] and group 2 an opening bracket. Group 3 is a closing
            // bracket, and group 4 a key with its colon. Group 5 is the key's value, which may end
            // in an opening bracket captured as group 6, and group 7 is a bare array item. The
            // atomic group keeps the first alternative that matches at each position.
            Match m = Regex.Match(json, @"(?>([{\[][}\]],?)|([{\[])|([}\]],?)|([^{}:]+:)([^{}\[\],]*(?>([{\[])|,)?)|([^{}\[\],]+,?))");
            StringBuilder sb = new StringBuilder();
            Int32 indentLevel = 0;
            while (m.Success)
            {
                // A closing bracket is outdented before it is written, so it lines up with the
                // line that opened its container.
                if (m.Groups[3].Length > 0)
                    indentLevel--;
                // Key matches print as key, a space, then the value; bare items print group 7;
                // brackets and empty containers print the raw match.
                sb.AppendLine(new string(' ', indentLevel * 4) + (m.Groups[4].Length > 0 ? m.Groups[4].Value + " " + m.Groups[5].Value : (m.Groups[7].Length > 0 ? m.Groups[7].Value : m.Value)));
                // Indentation grows after a line that opens a container, whether the bracket
                // stands alone or ends a key's value.
                if (m.Groups[2].Length > 0 || m.Groups[6].Length > 0)
                    indentLevel++;
                m = m.NextMatch();
            }
            string result = sb.ToString();
            // Every backslash is removed, including those the serializer placed before quotes
            // inside string values.
            result = result.Replace("\\", "");
            return result;
        }

        /// <summary>
        /// Moves the index of the focused accessible child one step among the children of the
        /// static accessible object. It does nothing until CreateAccessibilityInstance has created
        /// that object. With fewer than two children, the index is reset to 0.
        /// </summary>
        public void updateCurrentChildAccessibleElementId(bool up) // true - up , false - down
        {
            if (noeManagerAccessibleObject != null)
            {
                int childCount = noeManagerAccessibleObject.GetChildCount();
                if (childCount > 1)
                {
                    if (up)
                    {
                        // Worked values with 3 children: up from 2 gives 1, from 1 gives 0, and
                        // from 0 gives 1. Down from 0 gives 1, from 1 gives 2, and from 2 wraps to
                        // 0.
                        this.currentChildAccessibleElementId = (
                            this.currentChildAccessibleElementId == 0 ? 1 : (this.currentChildAccessibleElementId - 1) % childCount);
                    }
                    else
                    {
                        // The modulo keeps the index below childCount even if the child count
                        // shrank since the last move; for example, index 5 with 3 children moving
                        // down gives 0.
                        this.currentChildAccessibleElementId = (
                            (this.currentChildAccessibleElementId + 1) % childCount);
                    }
                }
                else
                {
                    this.currentChildAccessibleElementId = 0;
                }
            }
        }

        /// <summary>
        /// The created object is kept in a static field so updateCurrentChildAccessibleElementId
        /// can read its child count; a later call replaces it.
        /// </summary>
        protected override AccessibleObject CreateAccessibilityInstance()
        {
            NOEManager.noeManagerAccessibleObject = new NOEManagerAccessibleObject(this);
            return NOEManager.noeManagerAccessibleObject;
        }

        /// <summary>
        /// Intercepts keys before normal dispatch, writing every key to the console. The two
        /// accessibility shortcuts move the focused child, refocus the parent form and then this
        /// control, and return true so the key is consumed. All other keys go to the base handler.
        /// </summary>
        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, Keys keyData)
        {
            Message m = msg;
            System.Console.WriteLine(m.ToString() + " " + keyData.ToString());
            if (isAccessibilityShortcutKey(keyData))
            {
                processAccessibilityShortcut(keyData);
                this.ParentForm.Focus();
                this.Focus();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private bool isAccessibilityShortcutKey(Keys keyData)
        {
            bool isAccessibilityShortcutKey = false;
            // As Keys values, RButton|MButton|Space add up to the code of Keys.Up, and Back|Space
            // to the code of Keys.Down. These tests therefore match Shift+Up and Shift+Down
            // exactly, and any extra modifier such as Ctrl makes them fail.
            if(keyData == (Keys.RButton | Keys.MButton | Keys.Space | Keys.Shift)
               || keyData == (Keys.Back | Keys.Space | Keys.Shift))
            {
                isAccessibilityShortcutKey = true;
            }
            return isAccessibilityShortcutKey;
        }

        private void processAccessibilityShortcut(Keys keyData)
        {
            // Shift+Down passes up as true, which lowers the index; Shift+Up passes false, which
            // raises it.
            if (keyData == (Keys.Back | Keys.Space | Keys.Shift))
            {
                updateCurrentChildAccessibleElementId(true);
            }else if(keyData == (Keys.RButton | Keys.MButton | Keys.Space | Keys.Shift)) { 
                updateCurrentChildAccessibleElementId(false);
            }
        }

        // C# listener
        public void registerNotificationListener(NotificationListener listener)
        {
            // Only one listener is held; registering another replaces the previous one.
            mainIPDSPnotificationlistener = listener;
        }

        // C# listener
        public void setSqualeManager(SqualeManagerInterface mgr)
        {
            UaLink.setSqualeMgr(mgr);
        }

        /// <summary>
        /// Maps the screen DPI, truncated to an integer, to a font size. Exactly SMALLER_DPI gives
        /// 11; above it up to MEDIUM_DPI gives 9, up to LARGER_DPI gives 8, and up to CUSTOM_DPI
        /// gives 6. Any other value, below SMALLER_DPI or above CUSTOM_DPI, falls back to 11, and
        /// each upper bound is inclusive.
        /// </summary>
        public float getDpiFontSize()
        {
            float result;
            if ((int)dpiValue == NOEManager.SMALLER_DPI)
            {
                result = 11f;
            }
            else if ((int)dpiValue > NOEManager.SMALLER_DPI && (int)dpiValue <= NOEManager.MEDIUM_DPI)
            {
                result = 9f;
            }
            else if ((int)dpiValue > NOEManager.MEDIUM_DPI && (int)dpiValue <= NOEManager.LARGER_DPI)
            {
                result = 8f;
            }
            else if ((int)dpiValue > NOEManager.LARGER_DPI && (int)dpiValue <= NOEManager.CUSTOM_DPI)
            {
                result = 6f;
            }
            else
            {
                result = 11f;
            }
            return result;
        }

        /// <summary>
        /// Rebuilds the shared static fonts and the page number label for the stored DPI. The
        /// blind-option fonts are set first, but the DPI bands that follow replace fontRegular,
        /// fontBold and fontUnderline whenever the DPI is at least MEDIUM_DPI. The blind sizes
        /// therefore remain only below MEDIUM_DPI, where the other fonts also keep whatever they
        /// held before.
        /// </summary>
        public void adaptFontsToDpi()
        {
            // malvoyant
            float smaller_font_size = getDpiFontSize();
            if (blind_option)
            {
                fontRegular = new Font(NOEManager.POLICE_NAME, smaller_font_size, FontStyle.Bold);
                fontBold = new Font(NOEManager.POLICE_NAME, smaller_font_size, FontStyle.Bold);
                fontUnderline = new Font(NOEManager.POLICE_NAME, smaller_font_size, FontStyle.Underline);
            }

            // These bands include their lower bound: [MEDIUM_DPI, LARGER_DPI) uses 10 point,
            // [LARGER_DPI, CUSTOM_DPI) 9 point, and CUSTOM_DPI and above 7 point. getDpiFontSize,
            // by contrast, includes each band's upper bound.
            if ((int)NOEManager.dpiValue < NOEManager.LARGER_DPI && (int)NOEManager.dpiValue >= NOEManager.MEDIUM_DPI)
            {
                NOEManager.fontSmall = new Font(NOEManager.POLICE_NAME, 10f, FontStyle.Regular);
                NOEManager.fontRegular = new Font(NOEManager.POLICE_NAME, 10f, FontStyle.Regular);
                NOEManager.fontBold = new Font(NOEManager.POLICE_NAME, 10f, FontStyle.Bold);
                NOEManager.fontExtraBold = new Font(NOEManager.POLICE_NAME, 12f, FontStyle.Bold);
                NOEManager.fontUnderline = new Font(NOEManager.POLICE_NAME, 11f, FontStyle.Underline);
            }
            else
            {
                if ((int)NOEManager.dpiValue < NOEManager.CUSTOM_DPI && (int)NOEManager.dpiValue >= NOEManager.LARGER_DPI)
                {
                    NOEManager.fontSmall = new Font(NOEManager.POLICE_NAME, 9f, FontStyle.Regular);
                    NOEManager.fontRegular = new Font(NOEManager.POLICE_NAME, 9f, FontStyle.Regular);
                    NOEManager.fontBold = new Font(NOEManager.POLICE_NAME, 9f, FontStyle.Bold);
                    NOEManager.fontExtraBold = new Font(NOEManager.POLICE_NAME, 11f, FontStyle.Bold);
                    NOEManager.fontUnderline = new Font(NOEManager.POLICE_NAME, 10f, FontStyle.Underline);
                }
                else
                {
                    if ((int)NOEManager.dpiValue >= NOEManager.CUSTOM_DPI)
                    {
                        NOEManager.fontSmall = new Font(NOEManager.POLICE_NAME, 7f, FontStyle.Regular);
                        NOEManager.fontRegular = new Font(NOEManager.POLICE_NAME, 7f, FontStyle.Regular);
                        NOEManager.fontBold = new Font(NOEManager.POLICE_NAME, 7f, FontStyle.Bold);
                        NOEManager.fontExtraBold = new Font(NOEManager.POLICE_NAME, 8f, FontStyle.Bold);
                        NOEManager.fontUnderline = new Font(NOEManager.POLICE_NAME, 7f, FontStyle.Underline);
                    }
                }
            }

            if (dpiValue >= NOEManager.MEDIUM_DPI)
            {
                this.labelPageNb.Location = new Point(150, 16);
            }
            else
            {
                this.labelPageNb.Location = new Point(150, 18);
            }

            // These are exact comparisons on the unrounded DPI, so any other value, even one
            // differing only by a fraction, leaves the label font unchanged.
            if (dpiValue == NOEManager.CUSTOM_DPI)
            {
                this.labelPageNb.Font = new Font(NOEManager.POLICE_NAME, 6f, FontStyle.Regular);
            }
            else if (dpiValue == NOEManager.MEDIUM_DPI)
            {
                this.labelPageNb.Font = new Font(NOEManager.POLICE_NAME, 9f, FontStyle.Regular);
            }
            // At MEDIUM_DPI and above, the label box shrinks to 80 by 6; otherwise it is 101 by
            // 13.
            if (dpiValue >= NOEManager.MEDIUM_DPI)
            {
                this.labelPageNb.Size = new System.Drawing.Size(80, 6);
            }
            else
            {
                this.labelPageNb.Size = new System.Drawing.Size(101, 13);
            }

          
        }

        /// <summary>
        /// Handle of the main application window that display-change notifications are posted to;
        /// it stays IntPtr.Zero until set from outside this control.
        /// </summary>
        public IntPtr mainTalvariaFormHandle = IntPtr.Zero;
        /// <summary>
        /// Passed to the screen object in the constructor, after read_lcd_type and
        /// init_lcd_parameters have run.
        /// </summary>
        public byte lcdType = 1;
        public String video_tab = "NO_VIDEO";
        public String myOwnNumber = "";
        private int im_number = -1;
        private int vm_number = -1;
        private int missed_calls_number = -1;
          

        // Methods
        public NOEManager()
        {
            // Stored at the start so static helpers reached during construction can find this
            // instance; it is stored again once the window handle is known.
            NOEManager.staticThis = this;

            // The environment value is joined directly to the file name, so it must end with a
            // path separator. If the variable is unset it contributes an empty string, and the
            // file is looked up relative to the current directory.
            ini = new IniFile(Environment.GetEnvironmentVariable("INI_LOCATION") + "MyPhoneIPDesktop.ini");

            // Option reads come before anything that depends on them: the blind option feeds
            // adaptFontsToDpi and the page label below, and the LCD type is needed when the screen
            // object is built.
            read_malvoyant_option();
            adaptFontForMalVoyant();
            read_blind_option();

            read_lcd_type();
            init_lcd_parameters();

            handsfreeSet = false;
            trace = new NOETrace("C:/TEMP/AlsaVo.log");
            log.Info("############### Starting application ###############");
            NOEGraphics.initPictureList();
            objects = new Hashtable();
            // The DPI is measured once here, and all later DPI-based sizing, including
            // adaptFontsToDpi, uses this stored value.
            Graphics graphics = this.CreateGraphics();
            dpiValue = graphics.DpiX;
            graphics.Dispose();

            // Hashtable.Add throws on a duplicate key, so every object id constant must be
            // distinct. Each object is also cached in a typed field for direct access.
            objects.Add(NOEManager.TERMINAL_OBJECTID, new NOETerminal(NOEManager.TERMINAL_OBJECTID));
            terminal = (NOETerminal)objects[NOEManager.TERMINAL_OBJECTID];
            objects.Add(NOEManager.SCREEN_OBJECTID, new NOEScreen(NOEManager.SCREEN_OBJECTID, NOEManager.SCREEN_OBJECTID, (System.Windows.Forms.UserControl)this, lcdType));
            screen = (NOEScreen)objects[NOEManager.SCREEN_OBJECTID];
            objects.Add(NOEManager.CS_OBJECTID, new NOEFrameBox(NOEManager.CS_OBJECTID, NOEManager.SCREEN_OBJECTID));
            cs = (NOEFrameBox)objects[NOEManager.CS_OBJECTID];
            cs.border = 10;
            objects.Add(NOEManager.PS_OBJECTID, new NOEFrameBox(NOEManager.PS_OBJECTID, NOEManager.SCREEN_OBJECTID));
            ps = (NOEFrameBox)objects[NOEManager.PS_OBJECTID];
            ps.border = 10;
            objects.Add(NOEManager.KEYBOARD_OBJECTID, new NOEKeyboard(NOEManager.KEYBOARD_OBJECTID));
            keyboard = (NOEKeyboard)objects[NOEManager.KEYBOARD_OBJECTID];
            objects.Add(NOEManager.AOMV_OBJECTID, new NOEAomv(NOEManager.AOMV_OBJECTID));
            aomv = (NOEAomv)objects[NOEManager.AOMV_OBJECTID];
            objects.Add(NOEManager.LEDS_OBJECTID, new NOELeds(NOEManager.LEDS_OBJECTID));
            leds = (NOELeds)objects[NOEManager.LEDS_OBJECTID];
            objects.Add(NOEManager.CONTEXT_OBJECTID, new NOEContext(NOEManager.CONTEXT_OBJECTID));
            context = (NOEContext)objects[NOEManager.CONTEXT_OBJECTID];
            objects.Add(NOEManager.DATE_OBJECTID, new NOEDate(NOEManager.DATE_OBJECTID));
            date = (NOEDate)objects[NOEManager.DATE_OBJECTID];
            objects.Add(NOEManager.CS_KEYBOARD_CONTEXT_OBJECTID, new NOEKeyboardContext(NOEManager.CS_KEYBOARD_CONTEXT_OBJECTID));
            cs_keyb_ctx = (NOEKeyboardContext)objects[NOEManager.CS_KEYBOARD_CONTEXT_OBJECTID];
            objects.Add(NOEManager.PS_KEYBOARD_CONTEXT_OBJECTID, new NOEKeyboardContext(NOEManager.PS_KEYBOARD_CONTEXT_OBJECTID));
            ps_keyb_ctx = (NOEKeyboardContext)objects[NOEManager.PS_KEYBOARD_CONTEXT_OBJECTID];

            _activate_led_ok = false;
            _outgoing_call = false;
            _incoming_call = false;
            _activate_toaster = false;

            this.BorderStyle = BorderStyle.None;
            /* default background color */
            this.BackColor = System.Drawing.Color.White; 
            this.Name = "NOEManager";
            this.Text = "Mobile Presentation Runner";
            // Shifts the control up by the height of its non-client area, then down by 30.
            this.Location = new System.Drawing.Point(0, -(this.Height - this.ClientSize.Height) + 30 );
            // The off-screen bitmap matches the client size at this moment, and drawing on it is
            // scaled by 1.6 in both directions.
            this.buffImage = new Bitmap(this.ClientSize.Width, this.ClientSize.Height);
            this.buffGraphics = Graphics.FromImage(this.buffImage);
            this.buffGraphics.ScaleTransform(1.6f, 1.6f);

            InitializeComponent();

            // Chosen after InitializeComponent so it replaces the white default and any color set
            // there. The rainbow theme takes precedence over the dark one, and black is used when
            // neither is active.
            if (is_rainbow_activated())
            {
                 this.BackColor = System.Drawing.Color.FromArgb(0, 133, 202);
            }
            else
            {
                if (is_dark_activated())
                {
                    this.BackColor = System.Drawing.Color.FromArgb(128, 128, 128);
                }
                else
                {
                    this.BackColor = System.Drawing.Color.Black;
                }
            }

            // Runs after InitializeComponent and after the DPI read, because it uses both dpiValue
            // and labelPageNb.
            adaptFontsToDpi();

            objects.Add(NOEManager.CONNECT_DIALOGBOX_OBJECTID, new NOEDialogBox(NOEManager.CONNECT_DIALOGBOX_OBJECTID, NOEManager.SCREEN_OBJECTID));
            ConnectDialogBox = (NOEDialogBox)objects[NOEManager.CONNECT_DIALOGBOX_OBJECTID];

            // Both dialog boxes start hidden; the connect box is shown by the message methods
            // below, and the telephonic popup gets a timeout of 3 and mode 1.
            ConnectDialogBox.visible = false;
            objects.Add(NOEManager.TELEPHONIC_POPUP_OBJECTID, new NOEDialogBox(NOEManager.TELEPHONIC_POPUP_OBJECTID, NOEManager.SCREEN_OBJECTID));
            telephonicBoxPopup = (NOEDialogBox)objects[NOEManager.TELEPHONIC_POPUP_OBJECTID];
            telephonicBoxPopup.timeout = 3;
            telephonicBoxPopup.mode = 1;
            telephonicBoxPopup.visible = false;
            ps.visible = false;
            // Only the blind option shows the page number label, starting at page 1.
            if (blind_option)
            {
                this.labelPageNb.Visible = true;
                this.setPageNb(1);
            }

            // From here on, display changes are forwarded to the main window;
            // StopListeningToMonitorChanges undoes this.
            StartListeningToMonitorChanges();
                        
            registerNoeCallback();
            // Reading Handle creates the window handle if it does not exist yet;
            // SendMessage_to_WndProc sends its messages to this handle.
            WndHandle = this.Handle;
            NOEManager.staticThis = this;

            ArrayList sl = ArrayList.Synchronized(NOEWidget._widgetChildren);
            // When the module is installed, a running instance has its caller counters reset,
            // otherwise the module is started; when it is not installed, nothing is done.
            isLclNotificationModuleInstalled = checkInstalled(LCL_NOTIFICATION_MODULE_DISPLAY_NAME);
            if (isLclNotificationModuleInstalled){
                if (isLCLModuleUp())
                {
                    lclNotifyResetCallerCounters();
                }else
                {
                    startLclNotificationModule();
                }
            }

        }

        /// <summary>
        /// Shows the text in the connect dialog box and repaints, the same as displayMessage.
        /// </summary>
        public void showSipMessage(String msg)
        {
            ConnectDialogBox.label = msg;
            ConnectDialogBox.visible = true;
            Refresh();

        }

        /// <summary>
        /// msg is a resource key, not display text. It is looked up in AlsaVo.Dic.Messages for the
        /// current UI culture after setCurrentLanguage, and shown only while the VVX update is
        /// running. ResourceManager.GetString returns null for an unknown key.
        /// </summary>
        public void displayVVXMessage(String msg)
        {
            if (WSVVXManager.WSManager.instance().isUpdateVVXLaunched())
            {
                log.Info("displayVVXMessage isUpdateVVXLaunched true.");
                setCurrentLanguage();
                System.Resources.ResourceManager rm = new System.Resources.ResourceManager("AlsaVo.Dic.Messages", System.Reflection.Assembly.GetExecutingAssembly());
                ConnectDialogBox.label = rm.GetString(msg, System.Threading.Thread.CurrentThread.CurrentUICulture);
                ConnectDialogBox.visible = true;
                Refresh();
            }
            else
            {
                log.Info("displayVVXMessage isUpdateVVXLaunched false.");
            }
        }

        public void displayMessage(String msg)
        {
            ConnectDialogBox.label = msg;
            ConnectDialogBox.visible = true;
            Refresh();

        }

        /// <summary>
        /// Hides the dialog only while it still shows exactly msg, so a message that replaced it in
        /// the meantime stays visible. String.CompareTo uses culture-sensitive comparison.
        /// </summary>
        public void clearMessage(String msg)
        {
            if (ConnectDialogBox.label.CompareTo(msg) == 0)
            {
                ConnectDialogBox.label = ""; 
                ConnectDialogBox.visible = false;
                Refresh();
            } 

        }

        public void StartListeningToMonitorChanges()
        {
            // SystemEvents holds a static reference to the handler, which keeps this control alive
            // until StopListeningToMonitorChanges removes it. Calling this twice subscribes twice.
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);
        }

        private void SystemEvents_DisplaySettingsChanged(Object sender, EventArgs e)
        {
            log.Info("   -->|  MONITOR change detected sending MSG_MONITOR_CHANGE to main application. ");
            // The handle is read through the static instance rather than this, so it comes from
            // whichever control was stored there last.
            IntPtr appHandle = NOEManager.getStaticThis().mainTalvariaFormHandle;
            // PostMessage returns without waiting for the main form. If mainTalvariaFormHandle is
            // still IntPtr.Zero, Win32 posts the message to the calling thread's own queue.
            PostMessage(appHandle, 1212, IntPtr.Zero, IntPtr.Zero);
        }

        public void StopListeningToMonitorChanges()
        {
            // A new delegate for the same instance method compares equal to the subscribed one, so
            // this removes the earlier subscription.
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged -= new EventHandler(SystemEvents_DisplaySettingsChanged);
        }



        /// <summary>
        /// Accepts only digits, spaces, '*' and '#', and an empty string passes. Char.IsDigit also
        /// accepts decimal digits from other scripts. The loop checks every character rather than
        /// stopping at the first failure.
        /// </summary>
        private bool isValidPhoneNumber(String phonenb)
        {
            bool result = true;
            int i;
            int len = phonenb.Length;

            phonenb = phonenb.ToUpper();
            for (i = 0; i < len; i++)
            {
                if (!Char.IsDigit(phonenb[i]) && phonenb[i] != ' ' && phonenb[i] != '*' && phonenb[i] != '#')
                { result = false; }
            }

            return result;
        }

        /// <summary>
        /// Returns the character itself for 0 through 9, '*' and '#', and '\0' for anything else,
        /// so callers can test the result against zero.
        /// </summary>
        private char getDigitKeyCode(char ch)
        {
            char digt = '\0';
            switch (ch)
            {
                case '0':
                    digt = '0';
                    break;

                case '1':
                    digt = '1';
                    break;

                case '2':
                    digt = '2';
                    break;

                case '3':
                    digt = '3';
                    break;

                case '4':
                    digt = '4';
                    break;

                case '5':
                    digt = '5';
                    break;

                case '6':
                    digt = '6';
                    break;

                case '7':
                    digt = '7';
                    break;

                case '8':
                    digt = '8';
                    break;

                case '9':
                    digt = '9';
                    break;

                case '*':
                    digt = '*';
                    break;

                case '#':
                    digt = '#';
                    break;
                default:
                    break;
            }
            return digt;

        }
    }
}
