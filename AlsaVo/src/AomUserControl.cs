/*
 * Drives a panel of add-on module keypads: create, set and delete notifications for AOM10, AOM40
 * and AOMEL modules arrive through a registered NOE callback, are rebuilt as native structures and
 * are routed through this control's own window procedure, so every update runs on the UI thread.
 * Up to three modules fill the tab slots in aomelTabObjectd, with matching AomInfos bitmap lists
 * in aomInfosArray and NOE objects in the static objects table keyed by object id. Each tab owns
 * buttonCount consecutive KeyboardItem rows in the attached TableLayoutPanel, so a button's global
 * index is tab * buttonCount + button. Buttons that the INI file marks as not module-driven launch
 * a configured executable instead, and a timer cycles multi-frame icons. setTableLayoutPanel must
 * supply the table before the first create message arrives.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Diagnostics;
using System.Net.Sockets;
using System.Windows.Forms;
using System.Web.Script.Serialization;
using System.Threading;


using WSVVXManager;
using AlsaVo;

namespace AlsaVo
{
    public partial class AomUserControl : ScrollableControlWithScrollEvents
	{
        /// <summary>
        /// Logger named after the declaring type, resolved once through reflection when the class
        /// is first used.
        /// </summary>
        static log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Native icon extraction; when the large and small arrays are both passed, the function
        /// fills both and returns the number of icons it read.
        /// </summary>
        [DllImport("Shell32", CharSet = CharSet.Auto)] 
        extern static int ExtractIconEx(string lpszFile, int nIconIndex, 
                                        IntPtr[] phIconLarge, IntPtr[] phIconSmall, int nIcons);

        /// <summary>
        /// Releases an icon handle obtained from ExtractIconEx; every non-zero handle it returns
        /// must be destroyed once.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        extern static int DestroyIcon(IntPtr hIcon);


        /// <summary>
        /// Object ids used to tell module kinds apart; the three module ids share their values with
        /// AOMEL_TYPE, AOM10_TYPE and AOM40_TYPE below.
        /// </summary>
        public static ushort CONTEXT_OBJECTID = 0;
        public static ushort AOMEL_OBJECTID = 147;
        public static ushort AOM10_OBJECTID = 148;
        public static ushort AOM40_OBJECTID = 149;
        /// <summary>
        /// Absolute window message numbers handled in WndProc. The NOE callback delivers them minus
        /// WM_USER, so NOE_MSG_CREATE_AOMEL (1122) arrives as 98 and SendMessage_to_WndProc adds
        /// 1024 back before posting to this window.
        /// </summary>
        public enum callback_code
        {
            NOE_MSG_CREATE_AOMEL = 1122,
            NOE_MSG_SET_AOMEL = 1123,
            NOE_MSG_DELETE_AOMEL = 1124,
            NOE_MSG_CREATE_AOM = 1125,
            NOE_MSG_SET_AOM = 1127,
            NOE_MSG_DELETE_AOM = 1126,
            NOE_MSG_CREATE_AOM40 = 1129,
            NOE_MSG_SET_AOM40 = 1131,
            NOE_MSG_DELETE_AOM40 = 1130,
        } 

        /// <summary>
        /// One AOM10/AOM40 button record, 12 bytes with explicit offsets: type at 0, icon at 2,
        /// value at 4, ownership at 8, and padding filling bytes 1, 9 and 10-11. The offsets must
        /// stay in step with the 12-byte stride used by C_AOM_t and C_AOM40_t.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct Aom_item
        {
            [FieldOffset(0)]
            public byte type;
            [FieldOffset(1)]
            public byte padding1;
            [FieldOffset(2)]
            public ushort icon;
            [FieldOffset(4)]
            public uint value;
            [FieldOffset(8)]
            public byte ownership;
            [FieldOffset(9)]
            public byte padding2;
            [FieldOffset(10)]
            public ushort padding3;
        }

        /// <summary>
        /// One AOMEL button record, laid out sequentially so the label pointer is aligned to
        /// pointer width; its size therefore differs between 32-bit and 64-bit processes. label
        /// points to a NUL-terminated UTF-8 string in native memory.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct Aomel_items
        {
            public byte type;
            public byte padding1;
            public ushort icon;
            public IntPtr label;
            public uint value;
            public byte ownership;
            public byte padding2;
            public ushort padding3;
        }

        /// <summary>
        /// AOM40 module image: an 8-byte header followed by 40 Aom_item records at 8 + 12 * k. The
        /// last one sits at 8 + 12 * 39 = 476, so the structure is 488 bytes long.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct C_AOM40_t
        {
            [FieldOffset(0)]
            public ushort objectid;
            [FieldOffset(2)]
            public byte address;
            /// <summary>
            /// Marshalled as a single byte so the header keeps its fixed 8-byte size.
            /// </summary>
            [FieldOffset(3)]
            [MarshalAs(UnmanagedType.U1)]
            public bool all_icons_off;
            [FieldOffset(4)]
            public byte contrast;
            [FieldOffset(5)]
            public byte eventmode;
            /// <summary>
            /// Number of valid items; set_aom40 reads no more than this many and never more than
            /// 40.
            /// </summary>
            [FieldOffset(6)]
            public byte count;
            [FieldOffset(7)]
            public byte padding1;
            [FieldOffset(8)]
            public Aom_item items1;
            [FieldOffset(20)]
            public Aom_item items2;
            [FieldOffset(32)]
            public Aom_item items3;
            [FieldOffset(44)]
            public Aom_item items4;
            [FieldOffset(56)]
            public Aom_item items5;
            [FieldOffset(68)]
            public Aom_item items6;
            [FieldOffset(80)]
            public Aom_item items7;
            [FieldOffset(92)]
            public Aom_item items8;
            [FieldOffset(104)]
            public Aom_item items9;
            [FieldOffset(116)]
            public Aom_item items10;
            [FieldOffset(128)]
            public Aom_item items11;
            [FieldOffset(140)]
            public Aom_item items12;
            [FieldOffset(152)]
            public Aom_item items13;
            [FieldOffset(164)]
            public Aom_item items14;
            [FieldOffset(176)]
            public Aom_item items15;
            [FieldOffset(188)]
            public Aom_item items16;
            [FieldOffset(200)]
            public Aom_item items17;
            [FieldOffset(212)]
            public Aom_item items18;
            [FieldOffset(224)]
            public Aom_item items19;
            [FieldOffset(236)]
            public Aom_item items20;
            [FieldOffset(248)]
            public Aom_item items21;
            [FieldOffset(260)]
            public Aom_item items22;
            [FieldOffset(272)]
            public Aom_item items23;
            [FieldOffset(284)]
            public Aom_item items24;
            [FieldOffset(296)]
            public Aom_item items25;
            [FieldOffset(308)]
            public Aom_item items26;
            [FieldOffset(320)]
            public Aom_item items27;
            [FieldOffset(332)]
            public Aom_item items28;
            [FieldOffset(344)]
            public Aom_item items29;
            [FieldOffset(356)]
            public Aom_item items30;
            [FieldOffset(368)]
            public Aom_item items31;
            [FieldOffset(380)]
            public Aom_item items32;
            [FieldOffset(392)]
            public Aom_item items33;
            [FieldOffset(404)]
            public Aom_item items34;
            [FieldOffset(416)]
            public Aom_item items35;
            [FieldOffset(428)]
            public Aom_item items36;
            [FieldOffset(440)]
            public Aom_item items37;
            [FieldOffset(452)]
            public Aom_item items38;
            [FieldOffset(464)]
            public Aom_item items39;
            [FieldOffset(476)]
            public Aom_item items40;
        }

        /// <summary>
        /// AOMEL module image: eight one-byte or two-byte header fields, then 14 Aomel_items.
        /// Sequential layout lets the marshaller insert the padding each item needs for its pointer
        /// field.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct C_AOMEL_t
        {
            public ushort objectid;
            public byte address;
            [MarshalAs(UnmanagedType.U1)]
            public bool all_icons_off;
            [MarshalAs(UnmanagedType.U1)]
            public bool all_labels_off;
            public byte contrast;
            public byte eventmode;
            /// <summary>
            /// Number of valid items; set_aomel and validateAomelKeyboard iterate up to this count.
            /// </summary>
            public byte count;
            public Aomel_items items1;
            public Aomel_items items2;
            public Aomel_items items3;
            public Aomel_items items4;
            public Aomel_items items5;
            public Aomel_items items6;
            public Aomel_items items7;
            public Aomel_items items8;
            public Aomel_items items9;
            public Aomel_items items10;
            public Aomel_items items11;
            public Aomel_items items12;
            public Aomel_items items13;
            public Aomel_items items14;
        }

        /// <summary>
        /// AOM10 module image with the same 8-byte header as C_AOM40_t but only ten items, giving 8
        /// + 12 * 10 = 128 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct C_AOM_t
        {
            [FieldOffset(0)]
            public ushort objectid;
            [FieldOffset(2)]
            public byte address;
            [FieldOffset(3)]
            [MarshalAs(UnmanagedType.U1)]
            public bool all_icons_off;
            [FieldOffset(4)]
            public byte contrast;
            [FieldOffset(5)]
            public byte eventmode;
            [FieldOffset(6)]
            public byte count;
            [FieldOffset(7)]
            public byte padding1;
            [FieldOffset(8)]
            public Aom_item items1;
            [FieldOffset(20)]
            public Aom_item items2;
            [FieldOffset(32)]
            public Aom_item items3;
            [FieldOffset(44)]
            public Aom_item items4;
            [FieldOffset(56)]
            public Aom_item items5;
            [FieldOffset(68)]
            public Aom_item items6;
            [FieldOffset(80)]
            public Aom_item items7;
            [FieldOffset(92)]
            public Aom_item items8;
            [FieldOffset(104)]
            public Aom_item items9;
            [FieldOffset(116)]
            public Aom_item items10;
        }

		/// <summary>
		/// Single-column table holding one KeyboardItem per row; it is null until
		/// setTableLayoutPanel is called.
		/// </summary>
		private TableLayoutPanel myLayoutTable;

		protected static UInt16 width_label = 10;
		protected static UInt16 height_label = 18;
		protected static Int32 margin_left = 2;

        /// <summary>
        /// Buttons per tab for each module kind; buttonCount takes one of these and every row and
        /// index calculation multiplies by it.
        /// </summary>
        public const Int32 NB_BUTTONS_10 = 10;
        public const Int32 NB_BUTTONS_40 = 40;
        public const Int32 NB_BUTTONS_AOMEL = 14;

		/// <summary>
		/// Base of the user message range; NOE codes are offset from it both ways, and
		/// get_uni_string also uses it as its byte buffer size.
		/// </summary>
		public const int WM_USER			= 0x400;
        const int WM_KEYDOWN = 0x0100;
        const int WM_CHAR = 0x0102;
        uint clickedButtonKey ;
        public static byte AOMEL_TYPE = 147;
        public static byte AOM10_TYPE = 148;
        public static byte AOM40_TYPE = 149;
		public const int buttonWidth		= 66;
		public const int buttonHeight		= 14;
        /// <summary>
        /// Animation step shared by all tabs; the tick handler advances it modulo 4.
        /// </summary>
        public static bool _iconTimerChanged = false;
        public static Int32 timerCounter = 0;
        public static Int32 cmpt_icon= 0;
        public static Int32 width_bmp = 30;   // Icons width defined as constant
        public static Int32 height_bmp = 30;  // Icons height defined as constant

        public static Int32 width_aom = 20;   // BMP width defined as constant
        public static Int32 width_aomel = 178;   // Panel width defined as constant
        public static Int32 height_aomel = 387;   // Panel height defined as constant
        public static Int32 height_aom = 230;  // Panel height defined as constant
        public static Int32 AOM_TAB_HEIGHT = 26;   // Panel height defined as constant
		protected Image buttonOverImage;
		protected Image buttonClickedImage; 
		protected Image buttonMainImage; 

        /// <summary>
        /// Static table of NOE objects keyed by boxed UInt16 object ids. Hashtable compares keys
        /// with Equals, so lookups must pass a UInt16 rather than an int or they miss. Each new
        /// instance replaces the table.
        /// </summary>
        public static Hashtable objects = null;
        public int buttonCount;
        /// <summary>
        /// Three tab slots holding the object id of the module shown on each tab; 0 marks a free
        /// slot, and create messages take the first free one.
        /// </summary>
        public static ushort[] aomelTabObjectd = new ushort[3];
        /// <summary>
        /// Per-tab icon data, indexed in parallel with aomelTabObjectd; a slot is null whenever its
        /// tab is free.
        /// </summary>
        public static  AomInfos[] aomInfosArray = new AomInfos[3];
        public int timerId;
        /// <summary>
        /// Window that receives the rebuilt NOE structures; the constructor sets it to the handle
        /// of the most recently created instance.
        /// </summary>
        public static IntPtr WndHandle = (IntPtr)(0);
        /// <summary>
        /// Module kind as an AOM_TYPE value; the static default 2 selects AOMEL until set_Aom_type
        /// changes it.
        /// </summary>
        public static int m_aomType =2 ; // 0 : AOM_10, 1 : AOM_40, 2 : AOMEL
        /// <summary>
        /// One flag per global button index: true when the button sends module key events, false
        /// when it launches ex_file_path at the same index.
        /// </summary>
        public bool[] is_aom_set;
        public int selectedTab;
        public string[] ex_file_path;
        public int buttonLeft = 20;
        public int buttonTop = 41;
        public enum AOM_TYPE: int { AOM10, AOM40, AOMEL};
        /// <summary>
        /// Instance reached from static code such as reset_aomKeyboardContent; the constructor
        /// overwrites it on each construction.
        /// </summary>
        public static AomUserControl staticThis = null;
        public static Int32 AOM_MAX_TAB_NUMBER = 3;
        /// <summary>
        /// Size of the per-button INI arrays; set_Aom_type always loads this many entries.
        /// </summary>
        public static UInt32 AOM_MAX_CONFIGURED_BUTTONS = 80;

        private guiThemes currentTheme;
        
        /// <summary>
        /// The order matters: the timer exists only after InitializeComponent, Tag lets the static
        /// tick handler find this instance, reading Handle forces the window to be created so
        /// SendMessage has a target, and the callback is registered last so notifications can reach
        /// a ready window.
        /// </summary>
        public AomUserControl() {
			objects = new Hashtable ();
            InitializeComponent();
            timerAomIcons.Tick += new EventHandler(timerAomIcons_Tick);
            timerAomIcons.Tag = this;
            WndHandle = this.Handle;
            AomUserControl.staticThis = this;
            registerNoeCallback();
        }
        public void setTableLayoutPanel (TableLayoutPanel val)
        {
             myLayoutTable = val;
        }
        private void timerAomIcons_Tick(object sender, EventArgs e)
        {
            treatAomIconsTimerTick(sender);
        }
        /// <summary>
        /// Adding WS_EX_COMPOSITED makes Windows paint this control and its children together with
        /// double buffering, which reduces flicker while rows are relabelled or icons change.
        /// </summary>
        protected override CreateParams CreateParams {
            get {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x02000000;  // Turn on WS_EX_COMPOSITED
                return cp;
            }
        }

		/// <summary>
		/// Reports whether any tab slot holds a module object id.
		/// </summary>
		public static bool isAomConfiguredInPbx ()
		{
			for (int index = 0; index < AomUserControl.aomelTabObjectd.Length; index++) {
                if (AomUserControl.aomelTabObjectd [index] != 0)
					return true;
			}
			return false;
		}

		 /// <summary>
		 /// Returns an empty string when m_aomType is not one of the three AOM_TYPE values.
		 /// </summary>
		 public string get_aom_type()
        {
            string aom_type = "";
            if (m_aomType == (int)AOM_TYPE.AOM10)
                aom_type = "AOM10";
            if (m_aomType == (int)AOM_TYPE.AOM40)
                aom_type = "AOM40";
            if (m_aomType == (int)AOM_TYPE.AOMEL)
                aom_type = "AOMEL";
            return aom_type;
        }
        /// <summary>
        /// Maps a tab and button to the flat path array, e.g. AOMEL with tab 1, button 3 gives 14 *
        /// 1 + 3 = 17. Indices at or past the array length throw, so callers only reach it after
        /// isAomConfiguredButton returned false, which cannot happen past the array end.
        /// </summary>
        public string getExecutablePath(int selectedtab, UInt32 index) {
			return ex_file_path [getAomNbButtons () * selectedtab + (int)index];
        }

        /// <summary>
        /// Reads icon 0 of the file into a managed Icon, or returns null when there is none or
        /// extraction throws. The large flag decides which output array receives the handle; the
        /// other array stays as an unused placeholder.
        /// </summary>
        public static Icon ExtractIconFromExe(string file, bool large)
        {
            int readIconCount = 0;
            IntPtr[] hDummy = new IntPtr[1] { IntPtr.Zero };
            IntPtr[] hIconEx = new IntPtr[1] { IntPtr.Zero };

            try
            {
                if (large)
                    readIconCount = ExtractIconEx(file, 0, hIconEx, hDummy, 1);
                else
                    readIconCount = ExtractIconEx(file, 0, hDummy, hIconEx, 1);

                // A positive count alone is not trusted; the handle must also be non-zero before
                // it is wrapped.
                if (readIconCount > 0 && hIconEx[0] != IntPtr.Zero)
                {
                    // Get first icon
                    Icon extractedIcon = (Icon)Icon.FromHandle(hIconEx[0]).Clone();
                    return extractedIcon;
                }
                else // No icons found
                {
                    return null;
                }
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {

                // Release resources
                foreach (IntPtr ptr in hIconEx)
                    if (ptr != IntPtr.Zero)
                        DestroyIcon(ptr);

                // Both arrays are checked because either one may have received a handle, depending
                // on the large flag.
                foreach (IntPtr ptr in hDummy)
                    if (ptr != IntPtr.Zero)
                        DestroyIcon(ptr);
            }
        }

        public static AomUserControl getStaticThis ()
        {
            return staticThis;
        }
        /// <summary>
        /// Sets the module kind, picks the matching buttons-per-tab count, then reloads the
        /// per-button INI settings and labels. An unknown kind leaves buttonCount unchanged while
        /// still storing the value in m_aomType.
        /// </summary>
        public void set_Aom_type (byte aom_type)
        {
            m_aomType = aom_type;
            switch ((int)aom_type)
            {
                case (int)AOM_TYPE.AOM10:
                    buttonCount = NB_BUTTONS_10;
                    break;
                case (int)AOM_TYPE.AOM40:
                    buttonCount = NB_BUTTONS_40;
                    break;

                case (int)AOM_TYPE.AOMEL:
                    buttonCount = NB_BUTTONS_AOMEL;
                    break;

                default:
                    break;
            }
            // Must run before load_buttons_labels, which relies on is_aom_set and ex_file_path
            // being filled.
            load_aom_config (AOM_MAX_CONFIGURED_BUTTONS);
            load_buttons_labels();
        }
        /// <summary>
        /// Rebuilds is_aom_set and ex_file_path from the section named after the module kind. Every
        /// entry starts as module-driven with an empty path; button_aomN equal to 1 or unparsable
        /// keeps it that way, any other number marks it as an application button and reads its path
        /// from button_appN.
        /// </summary>
        public void load_aom_config(UInt32 count)
        {
            IniFile ini = new IniFile ( Environment.GetEnvironmentVariable("INI_LOCATION") + "MyPhoneIPDesktop.ini");
            ex_file_path = new string[count];
            string section = "AOM";
            is_aom_set = new bool[count];
            if (m_aomType == (int)AOM_TYPE.AOM10)
            {
                section = "AOM10";
            }
            else if (m_aomType == (int)AOM_TYPE.AOM40)
            {
                section = "AOM40";
            }
            else
            {
                section = "AOMEL";
            }
            for (int cpt = 0; cpt < count; cpt++)
            {
                is_aom_set[cpt] = true;
                ex_file_path[cpt] = "";
            }
            for (int cpt = 0; cpt < count; cpt++)
            {
                try {
                    string ini_text = ini.IniReadValue (section, "button_aom" + Convert.ToString (cpt), "");
                    if (ini_text.Length > 0)                   {
                        int value = 1;
                        // A non-numeric value falls back to 1, so malformed entries keep the
                        // button module-driven.
                        value = int.TryParse (ini_text, out value) ? value : 1;
                        is_aom_set [cpt] = (value == 1) ? true : false;
                        if (is_aom_set [cpt] == false) {
                            ex_file_path [cpt] = ini.IniReadValue (section, "button_app" + Convert.ToString (cpt), "");
                        }
					}
					
				} catch (Exception) {
					
				}
            }
        }

		/// <summary>
		/// Empties the module state for the current instance: the object table, all tab slots,
		/// their icon data and every KeyboardItem row. The table is then left with no rows, and
		/// visibility is refreshed only when at least one module was present before the reset.
		/// </summary>
		public static void reset_aomKeyboardContent ()
		{
			AomUserControl aomKeyboardDll_instance = AomUserControl.getStaticThis ();
			if (aomKeyboardDll_instance == null)
				return;
			
			// Sampled before the slots are cleared; afterwards it would always be false.
			bool repost = isAomConfiguredInPbx ();
			if (AomUserControl.objects != null)
				AomUserControl.objects.Clear ();

			for (int index = 0; index < AomUserControl.aomelTabObjectd.Length; index++)
			{
				AomUserControl.aomelTabObjectd [index] = 0;
				AomUserControl.aomInfosArray [index] = null;
			}
			// Remove all existing control associated to previous AOM object
			for (int cpt = 0;cpt < aomKeyboardDll_instance.myLayoutTable.RowCount; cpt++)
			{
				Control remove_control = aomKeyboardDll_instance.myLayoutTable.GetControlFromPosition(0,cpt);
				if (remove_control != null)
					remove_control.Dispose ();
			}
			aomKeyboardDll_instance.myLayoutTable.RowStyles.Clear ();
			aomKeyboardDll_instance.myLayoutTable.RowCount = 0;
			if (repost)
				NOEManager.RefreshAOMVisibility ();
		}
		/// <summary>
		/// Check if the current AOM type is AOM10 or AOM40
		/// </summary>
		/// <returns><c>true</c>, if AOM10 or AOM40, <c>false</c> otherwise.</returns>
		public static Boolean isAOM10_40_AOM()
		{
			// True for AOM10 or AOM40; every other value, including AOMEL, gives false.
			if ((m_aomType == (int)AOM_TYPE.AOM10) || (m_aomType == (int)AOM_TYPE.AOM40))
				return true;			
			return false;
		}
		/// <summary>
		/// Convert unsafe pointer into unicode string
		/// </summary>
		/// <returns>The unicode string.</returns>
		/// <param name="buf">Raw pointer.</param>

		public unsafe string get_uni_string (IntPtr buf)
        {
            if (buf == IntPtr.Zero)
                return "";
        	byte* uni_pointer = (byte *) (void *) buf;
        	byte[] uni_bytes = new byte[WM_USER];
        	int index = 0;
        	// The first byte is copied before the loop, so an immediately terminated string
        	// decodes with index 0 to an empty string.
        	uni_bytes[index] = *(uni_pointer);
        	while (*uni_pointer != 0)
        	{
	        	uni_pointer++;
				index++;
				uni_bytes[index] = *(uni_pointer);
	        }
            string str = System.Text.Encoding.UTF8.GetString(uni_bytes, 0, index);
            // These replace two-character escape sequences (a backslash followed by a letter), not
            // control characters: the text Line1\nLine2 becomes two lines, and \^ becomes " : ".
            str = str.Replace(@"\n", "\n");
            str = str.Replace(@"\^", " : ");
            // Missing characters
            str = str.Replace(@"\K", " ");
            str = str.Replace(@"\X", " ");
            str = str.Replace(@"\R", " ");
            str = replaceLormevanCharacters(str);
            uni_bytes = null;
            return str;
        }
        /// <summary>
        /// Maps four private-use characters to arrow symbols in the order up, down, right, left,
        /// U+E0C5 to U+E0C8; any other text passes through unchanged.
        /// </summary>
        public string replaceLormevanCharacters(string str)
        {
             string ret_str =  str;
             ret_str= ret_str.Replace("\uE0C5", "↑");
             ret_str= ret_str.Replace("\uE0C6", "↓");
             ret_str= ret_str.Replace("\uE0C7", "→");
             ret_str= ret_str.Replace("\uE0C8", "←");
             return ret_str;
        }
   
		// Each window  (Main panel and AOM panels) must have different object id
		public static void addObject(NOEObject _obj) {
			// An existing entry with the same id is cleared first: a NOEWidget is disposed, any
			// other object is removed from the table. The new object then takes the id.
			if(objects.Contains(_obj.objectid))
			{
				if(objects[_obj.objectid] is NOEWidget)
				    (objects[_obj.objectid] as NOEWidget).Dispose();
				else
					objects.Remove (_obj.objectid);
			}
			objects.Add(_obj.objectid, _obj);
		}

		/// <summary>
		/// Same clearing as addObject without adding anything; an unknown id is ignored.
		/// </summary>
		public static void removeObject(UInt16 _objectid
        ) {
			if(objects.Contains(_objectid))
			{
				if(objects[_objectid] is NOEWidget)
				   (objects[_objectid] as NOEWidget).Dispose();
				else
					objects.Remove (_objectid);
			}
		}

        /// <summary>
        /// Returns the icon data of the tab that shows objid, or null when no tab holds that id.
        /// </summary>
        public AomInfos getAomInfosFromObjid(UInt16 objid)
        {
            int tab = getAomelTab(objid);
            if (tab >= 0)
                return aomInfosArray[tab];
            return null;
        }
		public override void Refresh()
		{
			base.Refresh();
		}
		/// <summary>
		/// Returns AOM tab index associated to the AOM object
		/// </summary>
		/// <returns>The aom el tab.</returns>
		/// <param name="objid">Objid.</param>
		public static int getAomelTab(UInt16 objid) {
			// -1 means the id is in no slot; an id of 0 matches the first free slot instead.
			int ret_tab = -1;
			for(int index = 0; index < aomelTabObjectd.Length; index++)
			{
				if (aomelTabObjectd [index] == objid)
				{
					ret_tab = index;
					break;
				}
			}
			return ret_tab;
		}
		/// <summary>
		/// Indexes the slot array directly, so selTab must lie between 0 and 2.
		/// </summary>
		public static ushort getAomelObjId(int selTab)
		{
			return aomelTabObjectd[selTab];
		}

		/// <summary>
		/// A button counts as module-driven unless its flag says otherwise. Indices past
		/// is_aom_set, such as tab 2 of an AOM40 with 2 * 40 + 5 = 85 against 80 entries, are
		/// always treated as module-driven.
		/// </summary>
		public Boolean isAomConfiguredButton(int selectedtab, UInt32 index) {
			Boolean ret_is_aom_set = true;
			int btn_index = getAomNbButtons () * selectedtab + (int)index;
			if (btn_index < is_aom_set.Length && is_aom_set [btn_index] == false)
				ret_is_aom_set = false;
			return ret_is_aom_set;
		}
        
        // Retrieving associated aomel button data
        public int getAomNbButtons()
        {
            // The initial 100 never survives: each branch, including default, assigns a value, and
            // unknown kinds get the AOMEL count.
            int count = 100;
            switch (m_aomType)
            {
                case (int)AOM_TYPE.AOMEL: // AOMEL
                    count = NB_BUTTONS_AOMEL;
                    break;
                case (int)AOM_TYPE.AOM10: // AOM10
                    count = NB_BUTTONS_10;
                    break;
                case (int)AOM_TYPE.AOM40: // AO40
                    count = NB_BUTTONS_40;
                    break;
                default:
					count = NB_BUTTONS_AOMEL;
                    break;
            }
            return count;
        }

		/// <summary>
		/// Returns null for an unknown id; the cast throws if the stored object is not a NOEObject.
		/// </summary>
		public static NOEObject getAomFromObjid(UInt16 objid)
		{
			return (NOEObject)objects[objid];
		}

		/// <summary>
		/// The cast throws InvalidCastException when the id belongs to a non-AOMEL object.
		/// </summary>
		public static NOEAOMEL getAomelFromObjid(UInt16 objid)
		{
			return (NOEAOMEL)objects[objid];
		}


        /// <summary>
        /// Occurs when key pressed.
        /// </summary>
        /// <param name="key">Key.</param>
        public virtual void OnKeyPressed(UInt32 key)
        {
			// The flat key splits into tab and button: with buttonCount 40, key 85 gives tab 2 and
			// button 5.
			int selectedtab = ((int)key/buttonCount);
            UInt32 index = (UInt32)(key % (UInt32)buttonCount);


			// For an empty slot this looks up id 0, and the null object is skipped by both
			// branches below.
			NOEObject obj = getAomFromObjid (getAomelObjId (selectedtab));
            switch (m_aomType)
            {
                case (int)AOM_TYPE.AOMEL:
                    {
                        NOEAOMEL aomel = obj as NOEAOMEL;
                        if ((aomel != null) &&(is_aom_set != null))// is an AOMEL
                        {// loaded from ini page_number * sections_per_page_number + cpt
							// Module-driven buttons send a key event to the module; application
							// buttons start the configured executable.
							if (isAomConfiguredButton (selectedtab, index))
                            {
                                // The item's own value identifies the key; 0 falls back to the
                                // button index within the tab.
                                UInt32 value = ((aomel.items[(int)index]) as NOEAOMEL.AomelItem).value;
                                if (value == 0)
                                    value = index;
                                // Event mode 1 expects the release at once, so press and release
                                // are sent back to back; other modes send only the press.
                                UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_AOM_KEY_PRESS, (Int16)aomel.objectid, 0, null, value, 21);
                                if (aomel.eventmode == 1)
                                    UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_AOM_KEY_RELEASE, (Int16)aomel.objectid, 0, null, value, 21);
                            }
                            else
                            {
								// Start failures, such as an empty or missing path, are swallowed,
								// so the key press simply does nothing.
								try
								{
								    Process.Start(getExecutablePath(selectedtab,index));
								}
								catch (Exception)
								{
								}
                            }
                        }

                    }
                    break;

                case (int)AOM_TYPE.AOM10:
                case (int)AOM_TYPE.AOM40:
                    {
                        NOEAOM aom = obj as NOEAOM;
                        if ((aom != null) && (is_aom_set != null))// is an AOM
                        {
							if (isAomConfiguredButton (selectedtab, index))
                            {
                                // Same key value rule as the AOMEL branch, taken from NOEAOM
                                // items.
                                UInt32 value = ((aom.items[(int)index]) as NOEAOM.AomItem).value;
                                if (value == 0)
                                    value = index;

                                UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_AOM_KEY_PRESS, (Int16)aom.objectid, 0, null, value, 21);
                                if (aom.eventmode == 1)
                                    UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_AOM_KEY_RELEASE, (Int16)aom.objectid, 0, null, value, 21);
                            }
							else
							{
								try
								{
									Process.Start(getExecutablePath(selectedtab,index));
								}
								catch (Exception)
								{
								}
							}
                        }
						break;
                    }
                default:
                    break;
            }
		}

        // Treating AOM icon, change period between two kind of icons
        public static void treatAomIconsTimerTick(Object sender) {
			// The timer's Tag carries the instance because this handler is static; any other
			// sender type ends the tick.
			AomUserControl aomKeyboardDLL_instance = (sender as System.Windows.Forms.Timer).Tag as AomUserControl;
			if (aomKeyboardDLL_instance == null)
				return;
			try {
			ArrayList[] aomInfosArray = null;
			// Each occupied tab is walked; a button changes image only when it has more than one
			// frame.
			for(int j = 0; j < AomUserControl.aomInfosArray.Length; j++){
				AomInfos ai = AomUserControl.aomInfosArray[j];
				if (ai != null) {
					aomInfosArray = ai.getBmp_List ();
					int aomInfosArraySize = aomInfosArray.Length;
					for(int i = 0; i < aomInfosArraySize;i++)
					{
						// Buttons are found by global row, button i of tab j being at i +
						// buttonCount * j.
						KeyboardItem bouton = aomKeyboardDLL_instance.getAssociatedKeyboardItem(i + aomKeyboardDLL_instance.buttonCount *j);
						int stackSize = aomInfosArray[i].Count;

						if((bouton != null) && ( stackSize > 1))
						        bouton.setMainImage((Bitmap)aomInfosArray[i][cmpt_icon % stackSize]);
					}
				}	
			}    
		        // Advanced once per tick for all tabs, so buttons with equal frame counts animate
		        // in step.
		        cmpt_icon = (cmpt_icon +1)%4;
			} catch (Exception) {
				
			}
        }

        public void startAomTimerIcons() {
            timerAomIcons.Enabled = true;
        }
        
        public void stopAomTimerIcons() {
            timerAomIcons.Enabled = false;
        }

        // Apply AOM or AOMEL characteristis to standalone AOM dll (class AOM_LIB)
        public void validateAomKeyboard(UInt16 objid) {
            // Unknown ids are ignored, so a set message that arrives before its create changes
            // nothing.
            if (false == objects.Contains(objid))
                return;

            NOEAOM aom = (NOEAOM)AomUserControl.objects[objid];

            Boolean animatedBitmap = false;
            byte aom_size = aom.count;
			ArrayList[] aomInfosArray = null;
			AomInfos ai = getAomInfosFromObjid (objid);
			int aomelTab = getAomelTab (objid);
			if (ai != null) {
				aomInfosArray = ai.getBmp_List ();
			}
			for (byte cpt = 0; cpt < aom_size; cpt++)
            {
				// aomelTab is -1 when the id holds no slot, and then no row matches the computed
				// index.
				KeyboardItem bouton = getAssociatedKeyboardItem(cpt + buttonCount * aomelTab); 
				if (isAomConfiguredButton(aomelTab, cpt)) {
					if (aom.all_icons_off == false) {
						// With several frames the button is only flagged here; the timer tick
						// supplies the images.
						switch (aomInfosArray [cpt].Count) {
						case 0: // No icon to display
							bouton.setMainImage (null);
							break;
						case 1: // One icon to display
							bouton.setMainImage ((Bitmap)aomInfosArray [cpt] [0]);
							break;
						default:
							if (aomInfosArray [cpt].Count > 1)
								animatedBitmap = true;
							break;
						}
					} else {//  aom.all_icons_off == true
						bouton.setMainImage (null);
					}
				} else {
					try {
						string path = getExecutablePath (aomelTab, cpt);
						// The icon is read only when the file exists, so a missing path leaves the
						// previous image in place.
						if (File.Exists (path) == true)
						{
							int point_index = path.LastIndexOf ("\\");
							int extension_index = path.LastIndexOf (".exe");
							if (extension_index == -1)
								extension_index = path.LastIndexOf (".EXE");
							if (extension_index == -1)
								extension_index = path.LastIndexOf (".");
							// The large icon is converted to a bitmap and the Icon is disposed
							// right away, since the bitmap no longer needs it.
							Icon icone = ExtractIconFromExe (path,true);
							if (icone != null) {
								bouton.setMainImage (icone.ToBitmap ());
								icone.Dispose ();
							}
						}
					} catch (Exception) {
					}
				}
			}

			// The flag is recomputed for this tab on every apply, so a tab that lost its animated
			// icons stops counting.
			ai.animatedIcons = animatedBitmap;
			// The timer runs while any tab animates: 250 ms for AOMEL, 500 ms for the other kinds.
			if(animateAomIcons ()) {
				// Checking flag to change animateAomIcons timer
                if(AomUserControl.m_aomType == (int)AOM_TYPE.AOMEL) // AOMEL
                {
					timerAomIcons.Interval = 250;	
				} else {
					timerAomIcons.Interval = 500;
				}
				startAomTimerIcons();
			}else{
				stopAomTimerIcons();
			}
        }
        
        // Opens the AOM button setup dialog
        public virtual void OnkeyRightPress(UInt32 key) 
        {
			Aom_setup f_set = new Aom_setup(key);
			IniFile ini = new IniFile ( Environment.GetEnvironmentVariable("INI_LOCATION") + "MyPhoneIPDesktop.ini");
			string ini_text = ini.IniReadValue ("GUI","KeepMainPhoneVisible","");
			// The dialog stays on top unless the GUI setting is exactly "0"; a missing entry reads
			// as empty and keeps it on top.
			if (ini_text != "0") {
				f_set.TopMost = true;
			}              
			string ini_notif = ini.IniReadValue("INIT", "ToasterOption", "");
			// When notifications use a toaster and one is on screen, the dialog is centred on the
			// screen.
			if (ini_notif == "1" && NOEManager.notifDisplayed == true)
			{
				f_set.StartPosition = FormStartPosition.CenterScreen;
			}
			f_set.ShowDialog (); 
			// ShowDialog does not dispose the form when it closes, so it is disposed here.
			f_set.Dispose ();
        }

        // User clicked on the slider to open AOM panel
        protected void slider_Click(object sender, EventArgs e) 
        {
			// Posts message 1189 to the main form without waiting for it to be handled.
			IntPtr handle = NOEManager.getStaticThis().mainTalvariaFormHandle;
			NOEManager.PostMessage(handle, 1189, IntPtr.Zero, IntPtr.Zero);
        }
        // Setting aom 10 and 40 button labels from ini
        public void load_buttons_labels()
        {
            IniFile ini = new IniFile (Environment.GetEnvironmentVariable("INI_LOCATION") + "MyPhoneIPDesktop.ini");
            string ini_text;
            for (int index = 0; index < aomelTabObjectd.Length; index++)
            {
				if (aomelTabObjectd[index] != 0)
                {
                    for (int cpt = 0; cpt < buttonCount; cpt++)
                    {
                        string defValue = "";
                        int ind = cpt + buttonCount * index;
                        if (isAomConfiguredButton (index,(UInt32)cpt) == false) {
                            string filepath = getExecutablePath (index,(UInt32)cpt);
                            if (filepath != "") {
                                // Extracts the file name without extension: "C:\Tools\calc.exe"
                                // has its last backslash at 8 and ".exe" at 13, giving
                                // Substring(9, 4) = "calc". Lower-case ".exe" is tried first, then
                                // ".EXE", then any dot.
                                int point_index = filepath.LastIndexOf ("\\");
                                int extension_index = filepath.LastIndexOf (".exe");
                                if (extension_index == -1)
                                    extension_index = filepath.LastIndexOf (".EXE");
                                if (extension_index == -1)
                                    extension_index = filepath.LastIndexOf (".");
                                if ((point_index != -1) && (extension_index != -1))
                                    defValue = filepath.Substring (point_index + 1, extension_index - point_index - 1);
                            }
                        }
                        if (defValue.Length == 0)
                        {
                            string section = "AOM" + Convert.ToString(buttonCount);
                            string key = "button_label_" + Convert.ToString(ind);
                            ini_text = ini.IniReadValue(section, key, "");
                        }
                        else
                            ini_text = defValue;
                        int textLen = ini_text.Length;


                        // Padding to the text's own length leaves it unchanged.
                        ini_text = ini_text.PadLeft(textLen);
                        try
                        {
							KeyboardItem bouton = getAssociatedKeyboardItem(ind);
							if (bouton != null)
                            {
                                // An empty label shows as ". . . ." so the row never looks blank.
                                if (ini_text.Length > 0)
                                {
                                    bouton.setMainLabel(ini_text, false);
                                }
                                else
                                    bouton.setMainLabel(". . . .", false);
                            }
						}
						catch (Exception)
						{
						}
					}
				}
			}
        }
        
        // Check if AOM icons must be changed (animated)
        public bool animateAomIcons() {
            Boolean animateAomIcon = false;
            for (int index = 0; index < 3; index++) {
                if (aomInfosArray[index] != null) {
                    if (aomInfosArray[index].animatedIcons) {
                        animateAomIcon = true;
                        break;
                    }
                }
            }
            return animateAomIcon;
        }

        #region AOM notifications management

        /// <summary>
        /// Entry point called by the WS manager; cbObj is the instance passed at registration.
        /// Calls from another thread are queued to the UI thread with BeginInvoke and return at
        /// once, while calls already on the UI thread are handled synchronously.
        /// </summary>
        public static int noeCallback(int code, Byte wparam, String data, Object cbObj)
        {
            if (cbObj == null)
            {
                log.Error("AomUserControl.noeCallback called with null object");
                // -1 reports a missing target; 0 is returned whenever the message was handled or
                // queued.
                return -1;
            }
            AomUserControl thisAom = cbObj as AomUserControl;
            if (thisAom.InvokeRequired)
                thisAom.BeginInvoke(new NOEManager.NoeProcessDelegate(processNoeMessage), new object[] { code, wparam, data });
            else
                processNoeMessage(code, wparam, data);

            return 0;
        }

        /// <summary>
        /// Registers the static callback with this instance as its context object, so noeCallback
        /// can reach the control's thread and window.
        /// </summary>
        public void registerNoeCallback()
        {
            WSVVXManager.WSManager mg = WSVVXManager.WSManager.instance();
            mg.registerNoeAomCallback(noeCallback, this);
        }

        /// <summary>
        /// Turns a JSON payload into the matching native structure and hands it to WndProc. code is
        /// relative to WM_USER, so the case labels subtract WM_USER from the absolute callback_code
        /// values. Null or empty data is logged and dropped.
        /// </summary>
        public static void processNoeMessage(int code, Byte wparam, string data )
        {
            callback_code cb_code = (callback_code)code;
            string cb_name = Enum.GetName(cb_code.GetType(), cb_code);

            log.Debug("AomUserControl processNoeMessage = " + cb_name + " (" + code + ")=> " + data);

            if (String.IsNullOrEmpty (data))
            {
                log.Error("AomUserControl : ERR noeparserCallback empty data !!!!!");
                return;
            }

            switch (code)
            {
                // Aomel messages from NOE
                case (int)callback_code.NOE_MSG_CREATE_AOMEL - WM_USER:
                case (int)callback_code.NOE_MSG_SET_AOMEL - WM_USER:
                case (int)callback_code.NOE_MSG_DELETE_AOMEL - WM_USER:
                    {
                            /* As NOEManager uses externalCallback
                             * NOE message comes from another thread 
                             * in order to update GUI safely, we need to use Invoke
                             */
                            WSVVXManager.C_AOMEL_t_serial aomel = new JavaScriptSerializer().Deserialize<WSVVXManager.C_AOMEL_t_serial>(data);
                            // Each conversion allocates fourteen label buffers in native memory,
                            // and freeUnsafe_aomel must be called on the same value to release
                            // them.
                            C_AOMEL_t aomelSent = CopySerialToUnsafe_aomel(aomel);
                            SendMessage_to_WndProc(typeof(C_AOMEL_t),aomelSent,code,wparam);
                            // Safe to release here because SendMessage_to_WndProc returns only
                            // after WndProc has finished with the labels.
                            freeUnsafe_aomel(aomelSent);
                    }
                    break;
                // Aom messages from NOE
                case (int)callback_code.NOE_MSG_CREATE_AOM - WM_USER:
                case (int)callback_code.NOE_MSG_SET_AOM - WM_USER:
                case (int)callback_code.NOE_MSG_DELETE_AOM - WM_USER:
                    {
                        // Convert received data (serialized) into C_AOM_t structure
                        C_AOM_t aom10 = new JavaScriptSerializer().Deserialize<C_AOM_t>(data);
                        SendMessage_to_WndProc(typeof(C_AOM_t), aom10, code, wparam);
                    }
                    break;

                case (int)callback_code.NOE_MSG_CREATE_AOM40 - WM_USER:
                case (int)callback_code.NOE_MSG_SET_AOM40 - WM_USER:
                case (int)callback_code.NOE_MSG_DELETE_AOM40 - WM_USER:
                    {
                        // Convert received data (serialized) into C_AOM40_t structure
                        C_AOM40_t aom40 = new JavaScriptSerializer().Deserialize<C_AOM40_t>(data);
                        SendMessage_to_WndProc(typeof(C_AOM40_t), aom40, code, wparam);
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Copies every header field and converts all fourteen items, including unused ones, so the
        /// returned value always holds fourteen label allocations.
        /// </summary>
        public static C_AOMEL_t CopySerialToUnsafe_aomel(WSVVXManager.C_AOMEL_t_serial src)
        {
            C_AOMEL_t ret_data;

            ret_data.objectid = src.objectid;
            ret_data.address = src.address;
            ret_data.all_icons_off = src.all_icons_off;
            ret_data.all_labels_off = src.all_labels_off;
            ret_data.contrast = src.contrast;
            ret_data.eventmode = src.eventmode;
            ret_data.count = src.count;

            ret_data.items1 = CopySerialToUnsafe_aomel(src.items1);
            ret_data.items2 = CopySerialToUnsafe_aomel(src.items2);
            ret_data.items3 = CopySerialToUnsafe_aomel(src.items3);
            ret_data.items4 = CopySerialToUnsafe_aomel(src.items4);
            ret_data.items5 = CopySerialToUnsafe_aomel(src.items5);
            ret_data.items6 = CopySerialToUnsafe_aomel(src.items6);
            ret_data.items7 = CopySerialToUnsafe_aomel(src.items7);
            ret_data.items8 = CopySerialToUnsafe_aomel(src.items8);
            ret_data.items9 = CopySerialToUnsafe_aomel(src.items9);
            ret_data.items10 = CopySerialToUnsafe_aomel(src.items10);
            ret_data.items11 = CopySerialToUnsafe_aomel(src.items11);
            ret_data.items12 = CopySerialToUnsafe_aomel(src.items12);
            ret_data.items13 = CopySerialToUnsafe_aomel(src.items13);
            ret_data.items14 = CopySerialToUnsafe_aomel(src.items14);

            return ret_data;
        }
        /// <summary>
        /// Allocates a native UTF-8 copy of the label; padding fields keep the zero values from the
        /// default constructor.
        /// </summary>
        public static Aomel_items CopySerialToUnsafe_aomel(WSVVXManager.Aomel_items_serial src)
        {
            Aomel_items ret_items = new Aomel_items();
            ret_items.icon = src.icon;
            ret_items.type = src.type;
            ret_items.label = NOEManager.NativeUtf8FromString(src.label); 
            ret_items.value = src.value;
            ret_items.ownership = src.ownership;
            return ret_items;

        }

        /// <summary>
        /// Releases the fourteen label buffers allocated by CopySerialToUnsafe_aomel; it must run
        /// exactly once per converted structure.
        /// </summary>
        public static void freeUnsafe_aomel(C_AOMEL_t src)
        {
            Marshal.FreeHGlobal(src.items1.label);
            Marshal.FreeHGlobal(src.items2.label);
            Marshal.FreeHGlobal(src.items3.label);
            Marshal.FreeHGlobal(src.items4.label);
            Marshal.FreeHGlobal(src.items5.label);
            Marshal.FreeHGlobal(src.items6.label);
            Marshal.FreeHGlobal(src.items7.label);
            Marshal.FreeHGlobal(src.items8.label);
            Marshal.FreeHGlobal(src.items9.label);
            Marshal.FreeHGlobal(src.items10.label);
            Marshal.FreeHGlobal(src.items11.label);
            Marshal.FreeHGlobal(src.items12.label);
            Marshal.FreeHGlobal(src.items13.label);
            Marshal.FreeHGlobal(src.items14.label);
        }
        /// <summary>
        /// Marshals the structure into a native buffer sized for its layout and sends it
        /// synchronously to WndHandle with the absolute code. Tracing uses the same buffer before
        /// it is freed.
        /// </summary>
        public static void SendMessage_to_WndProc(Type structType,object obj, int code, byte wparam)
        {
            IntPtr buffer = Marshal.AllocHGlobal(Marshal.SizeOf(obj));
            Marshal.StructureToPtr(obj, buffer, false);
            NOEManager.SendMessage(WndHandle, code + WM_USER,new IntPtr((int)wparam),buffer);
            NOEManager.traceReceivedStruct(code,structType, buffer);
            Marshal.FreeHGlobal(buffer);
        }

        #endregion

        #region AOM navigation

        protected override unsafe void WndProc(ref Message msg)
        {
            // Only user-range messages are examined; handled or not, every message still reaches
            // base.WndProc at the end.
            if (msg.Msg >= WM_USER)
            {
                switch(msg.Msg )
                {
                    // AOMEL
                    case (int)callback_code.NOE_MSG_CREATE_AOMEL:
                        {
                            // LParam points to the buffer built in SendMessage_to_WndProc, which
                            // stays valid only until this call returns.
                            IntPtr ptr_buff = msg.LParam;
                            C_AOMEL_t* item = (C_AOMEL_t*)ptr_buff.ToPointer();
                            // The object is registered before the tab search, so set_aomel below
                            // finds it by id.
                            addObject(new NOEAOMEL(item->objectid, item->count));
                            bool performRefreshVisible = false;
                            // The module takes the first free tab, gets that tab's rows created
                            // and a fresh AomInfos sized to its item count; if all three slots are
                            // taken, no tab is assigned.
                            for (int index = 0; index < AomUserControl.aomelTabObjectd.Length; index++)
                            {
                                if (AomUserControl.aomelTabObjectd[index] == 0)
                                {
                                    AomUserControl.aomelTabObjectd[index] = item->objectid;
                                    createAssociatedKeyboardItems(index);
                                    AomInfos ai = new AomInfos(item->objectid, item->count);
                                    aomInfosArray[index] = ai;
                                    // Only a module placed on tab 0 changes the main display's
                                    // visibility, so only that case triggers a refresh.
                                    if (index != 0) // AOM not inserted in tab 0, no need to refresh main display
                                        break;
                                    performRefreshVisible = true;
                                    break;
                                }
                            }
                            set_aomel(item);
                    
                            // Announces the inserted AOMEL with its object id, type and the
                            // context's ownership value.
                            UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_AOM_INSERTED, (Int16)item->objectid, AomUserControl.AOMEL_TYPE, null, NOEManager.context.ownership, 21);
                            if(performRefreshVisible)
                                 NOEManager.RefreshAOMVisibility();
                        }
                        break;

                    case (int)callback_code.NOE_MSG_SET_AOMEL:
                        {
                            IntPtr ptr_buff = msg.LParam;
                            C_AOMEL_t* item = (C_AOMEL_t*)ptr_buff.ToPointer();
                            set_aomel(item);
                        }
                        break;

                    case (int)callback_code.NOE_MSG_DELETE_AOMEL:
                        {
                            IntPtr ptr_buff = msg.LParam;
                            C_AOMEL_t* itemtodelete = (C_AOMEL_t*)ptr_buff.ToPointer();
						    // The object is dropped and every slot holding its id is freed; the
						    // tab's KeyboardItem rows stay in the table.
						    removeObject(itemtodelete->objectid);
               				for (int index = 0; index < AomUserControl.aomelTabObjectd.Length; index++)
                                if (AomUserControl.aomelTabObjectd[index] == (*itemtodelete).objectid)
                                {//remove
                                    AomUserControl.aomelTabObjectd[index] = 0;
									AomUserControl.aomInfosArray [index] = null; 
								}
						}
                        break;

                    // AOM 10 button
                    case (int)callback_code.NOE_MSG_CREATE_AOM:
                        {
                            IntPtr ptr_buff = msg.LParam;
                            C_AOM_t* item = (C_AOM_t*)ptr_buff.ToPointer();
                            // Same tab assignment as the AOMEL case, without the insertion
                            // notification.
                            addObject(new NOEAOM(item->objectid, item->count));
							bool performRefreshVisible = false;
                            for (int index = 0; index < AomUserControl.aomelTabObjectd.Length; index++)
                            {
                                if (AomUserControl.aomelTabObjectd[index] == 0)
                                {
                                    AomUserControl.aomelTabObjectd [index] = item->objectid;
                                    createAssociatedKeyboardItems(index);
                                    AomInfos ai = new AomInfos(item->objectid, item->count);
                                    aomInfosArray[index] = ai;
								if (index != 0) // AOM not inserted in tab 0, no need to refresh main display
									break;
								performRefreshVisible = true;
								break;
                                }
                            }
                            // Filling the object after the tab is assigned lets set_aom find the
                            // tab's icon data.
                            set_aom(item);
                			if(performRefreshVisible)
                                 NOEManager.RefreshAOMVisibility();
						}
                        break;
                    case (int)callback_code.NOE_MSG_SET_AOM:
                        {
                            IntPtr ptr_buff = msg.LParam;
                            C_AOM_t* item = (C_AOM_t*)ptr_buff.ToPointer();
                            set_aom(item);
                        }
                        break;
                    case (int)callback_code.NOE_MSG_DELETE_AOM:
                        {
                            IntPtr ptr_buff = msg.LParam;
                            C_AOM_t* itemtodelete = (C_AOM_t*)ptr_buff.ToPointer();
							removeObject(itemtodelete->objectid);
                            AomInfos ai = getAomInfosFromObjid(itemtodelete->objectid);

                            for (int index = 0; index < AomUserControl.aomelTabObjectd.Length; index++)
                            {
                                if (AomUserControl.aomelTabObjectd[index] == (*itemtodelete).objectid)
                                {
                                    AomUserControl.aomelTabObjectd[index] = 0;
									AomUserControl.aomInfosArray [index] = null; 
								}
							}
						}
                        break;

                    // AOM 40 button
                    case (int)callback_code.NOE_MSG_CREATE_AOM40:
                        {
							IntPtr ptr_buff = msg.LParam;
							C_AOM40_t* item = (C_AOM40_t*)ptr_buff.ToPointer();
							// AOM40 modules use the same NOEAOM object type as AOM10, with a
							// longer item list.
							addObject(new NOEAOM(item->objectid, item->count));
							bool performRefreshVisible = false;
                            for (int index = 0; index < AomUserControl.aomelTabObjectd.Length; index++)
                            {
                                if (AomUserControl.aomelTabObjectd[index] == 0)
                                {
                                    AomUserControl.aomelTabObjectd[index] = item->objectid;
                                    createAssociatedKeyboardItems(index);
                                    AomInfos ai = new AomInfos(item->objectid, item->count);
                                    aomInfosArray[index] = ai;
								if (index != 0) // AOM not inserted in tab 0, no need to refresh main display
									break;
								performRefreshVisible = true;
								break;
							}
							}
							set_aom40(item);
							if(performRefreshVisible)
                                 NOEManager.RefreshAOMVisibility();
						}
						break;

                    case (int)callback_code.NOE_MSG_SET_AOM40:
                        {
                            IntPtr ptr_buff = msg.LParam;
                            C_AOM40_t* item = (C_AOM40_t*)ptr_buff.ToPointer();
                            set_aom40(item);
                        }
                        break;

                    case (int)callback_code.NOE_MSG_DELETE_AOM40:
                        {
                            IntPtr ptr_buff = msg.LParam;
                            C_AOM40_t* itemtodelete = (C_AOM40_t*)ptr_buff.ToPointer();
							removeObject(itemtodelete->objectid);
                            AomInfos ai = getAomInfosFromObjid(itemtodelete->objectid);
                            for (int index = 0; index < AomUserControl.aomelTabObjectd.Length; index++)
                            {
                                if (AomUserControl.aomelTabObjectd[index] == (*itemtodelete).objectid)
                                {
                                    AomUserControl.aomelTabObjectd[index] = 0;
									AomUserControl.aomInfosArray [index] = null; 
								}
							}
						}
						break;
                    default:
                        break;
                }
            }
            base.WndProc(ref msg);
        }
		
		/// <summary>
		/// Grows the table to cover tabs 0..index, e.g. AOM40 with index 1 gives 40 * 2 = 80 rows,
		/// and fills every empty cell of column 0 with a themed KeyboardItem. RowCount is set to
		/// exactly this value, which also lowers it when the table was taller, while row styles are
		/// only ever appended.
		/// </summary>
		public void createAssociatedKeyboardItems(int index) {  	//  Each AOM_LIB corresponds to a page with 10 / 40 / 14 KeyboardItems
			// Fast creation of user keyboard, creating associated  KeyboardItems
			int rowCount = buttonCount * (index + 1);
			int originalRow = myLayoutTable.RowCount;
			myLayoutTable.RowCount = rowCount;
			if(originalRow < rowCount)
			{
				// Each new row gets a fixed 47-pixel style, matching the row height
				// setKeyboardItemsSize gives a 39-pixel item.
				for(int cpt = originalRow; cpt< rowCount; cpt++)
					myLayoutTable.RowStyles.Add(new RowStyle(SizeType.Absolute, 47)); 
			} 
			IniFile ini = new IniFile (Environment.GetEnvironmentVariable("INI_LOCATION") + "MyPhoneIPDesktop.ini");
			string ini_text = ini.IniReadValue ("INIT", "FontSize", "");
			int fontsize = 1;
			// A missing or non-numeric FontSize falls back to 1.
			fontsize = int.TryParse (ini_text, out fontsize) ? fontsize : 1;
			for (int j = 0; j < myLayoutTable.RowCount; j++) {
				if(myLayoutTable.GetControlFromPosition(0,j) == null)
				{
					KeyboardItem containingBoutton = new KeyboardItem();  // Creating KeyboardItem
					containingBoutton.useTheme(currentTheme);

					myLayoutTable.Controls.Add(containingBoutton, 0, j);
					// Only the large setting is applied; any other value keeps the item's own
					// default font size.
					if (fontsize == NOEManager.FONT_LARGE) 
						containingBoutton.setFontSize(fontsize);
				}
			}
		}
		
		/// <summary>
		/// Disposes every item from this tab's first row to the end of the table, so later tabs
		/// lose their rows too. Row count and styles are left as they are.
		/// </summary>
		public void deleteAssociatedKeyboardItems(int index) {
			int max = myLayoutTable.RowCount;
			int paramIndex = index * buttonCount;
			if (paramIndex < max)
			{
				for(int cpt = paramIndex; cpt< max;cpt++) {
					var paramToRemove = myLayoutTable.GetControlFromPosition(0,cpt);
					if(paramToRemove != null)
						paramToRemove.Dispose();
				}
			}
		}
		
		
		/// <summary>
		/// Returns null when the row is empty, out of range, or holds a control other than a
		/// KeyboardItem.
		/// </summary>
		public KeyboardItem getAssociatedKeyboardItem(int index) {
			var kb = myLayoutTable.GetControlFromPosition(0, index) as KeyboardItem;
			return kb;
		}

		/// <summary>
		/// Resizes every item and sets its row 8 pixels taller, so a 39-pixel item gets a 47-pixel
		/// row. Nothing happens before a table is attached.
		/// </summary>
		public void setKeyboardItemsSize(Size size)
		{
			if (myLayoutTable != null)
			{
				for (int j = 0; j < myLayoutTable.RowCount; j++)
				{
					myLayoutTable.RowStyles[j].Height = size.Height + 8;
					var bg = getAssociatedKeyboardItem(j);
					if(bg != null)
						bg.Size = new Size (size.Width, size.Height);
				}

			}
		}
		
		/// <summary>
		/// Applying AOMEL object 
		/// </summary>
		/// <param name="item">Item.</param>
		public unsafe void set_aomel(C_AOMEL_t * item) {		// Applying AOM characteristics: aom, labels, icones
			// Copies the AOMEL header into its NOEAOMEL, rebuilds the object's item list from the
			// fourteen records with decoded labels, and stores each item's bitmap list in the
			// tab's icon data. Then the tab's rows are updated. Unknown ids are ignored.
			if (false == objects.Contains((*item).objectid)) 
				return;
            ((NOEAOMEL) objects[(*item).objectid]).unsafe_item = (IntPtr)(void*) item;
            ((NOEAOMEL)objects[(*item).objectid]).count = (*item).count;
            ((NOEAOMEL)objects[(*item).objectid]).all_icons_off = (*item).all_icons_off;
            ((NOEAOMEL)objects[(*item).objectid]).all_labels_off = (*item).all_labels_off;
            ((NOEAOMEL)objects[(*item).objectid]).address = (*item).address;
            ((NOEAOMEL)objects[(*item).objectid]).eventmode = (*item).eventmode;

            // The fixed fields are gathered into an array so the loop below can index them.
            Aomel_items[] items = new Aomel_items[NB_BUTTONS_AOMEL];

            items[0] = (*item).items1;
            items[1] = (*item).items2;
            items[2] = (*item).items3;
            items[3] = (*item).items4;
            items[4] = (*item).items5;
            items[5] = (*item).items6;
            items[6] = (*item).items7;
            items[7] = (*item).items8;
            items[8] = (*item).items9;
            items[9] = (*item).items10;
            items[10] = (*item).items11;
            items[11] = (*item).items12;
            items[12] = (*item).items13;
            items[13] = (*item).items14;

            byte aom_size = ((NOEAOMEL)objects[(*item).objectid]).count;
            ((NOEAOMEL)objects[(*item).objectid]).clear();
            bool all_labels_off = ((NOEAOMEL)objects[(*item).objectid]).all_labels_off;
            // Getting associated icons and setting up labels
            ArrayList[] aomInfosArray = null;
            AomInfos ai = getAomInfosFromObjid((*item).objectid);
            if (ai != null) {
                aomInfosArray = ai.getBmp_List();
            }
            if (aomInfosArray != null)
            {
                // The loop stops at the smallest of the item count, the fourteen records and the
                // icon slots, so a count above 14 cannot overrun.
                for (byte cpt = 0; cpt < aom_size && cpt < items.Length && cpt < aomInfosArray.Length; cpt++)
                {
                    // insertItem returns the bitmap list for that button, which replaces the entry
                    // in AomInfos.
                    aomInfosArray[cpt] = ((NOEAOMEL) objects[(*item).objectid]).insertItem(cpt, (byte)items[cpt].type, items[cpt].icon, get_uni_string(items[cpt].label), items[cpt].value, items[cpt].ownership);
                }
            }
            validateAomelKeyboard((*item).objectid);
        }
        #region AOM 40 and 10


        /// <summary>
        /// AOM10 counterpart of set_aomel: header fields and ten items go into the NOEAOM, then
        /// icons are applied and labels are reloaded from the INI file, since these records carry
        /// no label text.
        /// </summary>
        public unsafe void set_aom(C_AOM_t * item)		// Applying AOM characteristics: aom, labels, icones
		{
			NOEAOM aom = null;
			if (false == objects.Contains((*item).objectid))
				return;
			aom = ((NOEAOM) objects[(*item).objectid]);
            ((NOEAOM) objects[(*item).objectid]).unsafe_item = (IntPtr)(void*) item;
            ((NOEAOM)objects[(*item).objectid]).count = (*item).count;
            ((NOEAOM)objects[(*item).objectid]).all_icons_off = (*item).all_icons_off;
            ((NOEAOM)objects[(*item).objectid]).address = (*item).address;
            ((NOEAOM)objects[(*item).objectid]).eventmode = (*item).eventmode;
            
			// Only ten records exist, so a count above 10 is capped by the loop bound below.
			AomUserControl.Aom_item[] items = new AomUserControl.Aom_item[NB_BUTTONS_10];
            items [0] = (*item).items1;
            items [1] = (*item).items2;
            items [2] = (*item).items3;
            items [3] = (*item).items4;
            items [4] = (*item).items5;
            items [5] = (*item).items6;
            items [6] = (*item).items7;
            items [7] = (*item).items8;
            items [8] = (*item).items9;
            items [9] = (*item).items10;


            byte aom_size = ((NOEAOM)objects[(*item).objectid]).count;
            ((NOEAOM) objects[(*item).objectid]).clear();

            // Getting associated icons and setting up labels
            ArrayList[] aomInfosArray = null;
            AomInfos ai = getAomInfosFromObjid((*item).objectid);
            if (ai != null) {
                aomInfosArray = ai.getBmp_List();
            }
            if (aomInfosArray != null)
            {
                for (byte cpt = 0; cpt < aom_size && cpt < items.Length && cpt < aomInfosArray.Length; cpt++)
                {
                    aomInfosArray[cpt] = ((NOEAOM) objects[(*item).objectid]).insertItem(cpt, items[cpt].type, items[cpt].icon, items[cpt].value, items[cpt].ownership);
                 }   
			}
			validateAomKeyboard((*item).objectid);

			// Labels are reloaded after icons because module records carry no text.
			load_buttons_labels ();
		}

        /// <summary>
        /// Same sequence as set_aom over forty records.
        /// </summary>
        public unsafe void set_aom40(C_AOM40_t * item)		// Applying AOM characteristics: aom, labels, icones
		{
			NOEAOM aom = null;
			if (false == objects.Contains((*item).objectid))
				return;
			aom = ((NOEAOM) objects[(*item).objectid]);
            ((NOEAOM) objects[(*item).objectid]).unsafe_item = (IntPtr)(void*) item;
            ((NOEAOM)objects[(*item).objectid]).count = (*item).count;
            ((NOEAOM)objects[(*item).objectid]).all_icons_off = (*item).all_icons_off;
            ((NOEAOM)objects[(*item).objectid]).address = (*item).address;
            ((NOEAOM)objects[(*item).objectid]).eventmode = (*item).eventmode;

            AomUserControl.Aom_item[] items = new AomUserControl.Aom_item[NB_BUTTONS_40];
            items[0] = (*item).items1;
            items[1] = (*item).items2;
            items[2] = (*item).items3;
            items[3] = (*item).items4;
            items[4] = (*item).items5;
            items[5] = (*item).items6;
            items[6] = (*item).items7;
            items[7] = (*item).items8;
            items[8] = (*item).items9;
            items[9] = (*item).items10;
            items[10] = (*item).items11;
            items[11] = (*item).items12;
            items[12] = (*item).items13;
            items[13] = (*item).items14;
            items[14] = (*item).items15;
            items[15] = (*item).items16;
            items[16] = (*item).items17;
            items[17] = (*item).items18;
            items[18] = (*item).items19;
            items[19] = (*item).items20;
            items[20] = (*item).items21;
            items[21] = (*item).items22;
            items[22] = (*item).items23;
            items[23] = (*item).items24;
            items[24] = (*item).items25;
            items[25] = (*item).items26;
            items[26] = (*item).items27;
            items[27] = (*item).items28;
            items[28] = (*item).items29;
            items[29] = (*item).items30;
            items[30] = (*item).items31;
            items[31] = (*item).items32;
            items[32] = (*item).items33;
            items[33] = (*item).items34;
            items[34] = (*item).items35;
            items[35] = (*item).items36;
            items[36] = (*item).items37;
            items[37] = (*item).items38;
            items[38] = (*item).items39;
            items[39] = (*item).items40;

            byte aom_size = ((NOEAOM)objects[(*item).objectid]).count;
            ((NOEAOM) objects[(*item).objectid]).clear();
          
            ArrayList[] aomInfosArray = null;
            AomInfos ai = getAomInfosFromObjid((*item).objectid);
            if (ai != null) {
                aomInfosArray = ai.getBmp_List();
            }
            if (aomInfosArray != null)
            {
                // Capped at 40 and at the icon slot count, whatever the record's count says.
                for (byte cpt = 0; cpt < aom_size && cpt < items.Length && cpt < aomInfosArray.Length; cpt++)
                {
                    aomInfosArray[cpt] = ((NOEAOM)objects[(*item).objectid]).insertItem(cpt, items[cpt].type, items[cpt].icon, items[cpt].value, items[cpt].ownership);
                }
            }
			validateAomKeyboard((*item).objectid);
			load_buttons_labels ();
		}


        #endregion
        // Apply AOMEL characteristis to standalone AOM dll (class AOM_LIB)
        public void validateAomelKeyboard(UInt16 objid) {
			// Unknown ids are ignored; the existing comment notes a notification for that case.
			if (false == objects.Contains(objid)) 		// must send notification target not updatable
				return;

			NOEAOMEL aom = (NOEAOMEL)AomUserControl.objects[objid];
			
			Boolean animatedBitmap = false;
			byte aom_size = aom.count;
			bool all_labels_off = aom.all_labels_off;
			ArrayList[] aomInfosArray = null;
			AomInfos ai = getAomInfosFromObjid (objid);
			int aomelTab = getAomelTab (objid);
			if (ai != null) {
				aomInfosArray = ai.getBmp_List ();
			}
			for (byte cpt = 0; cpt < aom_size; cpt++) {
				KeyboardItem bouton = getAssociatedKeyboardItem (cpt + buttonCount * aomelTab);
				if (bouton != null) {
					if (isAomConfiguredButton (aomelTab, cpt)) {
						// all_labels_off is handed to the item, which decides how to show the
						// label.
						bouton.setMainLabel (((aom.items[cpt]) as NOEAOMEL.AomelItem).label, all_labels_off);

						if (aom.all_icons_off == false) {
							switch (aomInfosArray [cpt].Count) {
							case 0: // No icon to display
								bouton.setMainImage (null);
								break;
							case 1: // One icon to display
								bouton.setMainImage ((Bitmap)aomInfosArray [cpt] [0]);
								break;
							default:
								if (aomInfosArray [cpt].Count > 1)
									animatedBitmap = true;
								// For an animated button the label is also sent to the main form
								// as message 1222 with the global row as wParam. The text is
								// copied as UTF-16 into a native buffer that is freed once the
								// synchronous send returns.
								string str = (aom.items [cpt] as NOEAOMEL.AomelItem).label;
                        		log.Info("validateAomelKeyboard==> label="+str);
	                            int indexCalculated =  cpt + buttonCount * aomelTab;
	                            log.Info("validateAomelKeyboard==> indexCalculated="+indexCalculated);
								IntPtr pstr1 = Marshal.AllocHGlobal((str.ToCharArray ()).Length * 2);
								Marshal.Copy (str.ToCharArray (), 0, pstr1,str.ToCharArray ().Length);
								IntPtr handle = NOEManager.getStaticThis().mainTalvariaFormHandle;
                                IntPtr wParam = new IntPtr(indexCalculated);
                                NOEManager.SendMessage(handle, 1222, wParam, pstr1);
								Marshal.FreeHGlobal (pstr1);

								break;
							}
						} else {//  aom.all_icons_off == true
							bouton.setMainImage (null);
						}
					} else {
						try {
							string path = getExecutablePath (aomelTab, cpt);

							// Same name extraction as load_buttons_labels; here nothing is shown
							// unless some dot is found in the path.
							int point_index = path.LastIndexOf ("\\");
							int extension_index = path.LastIndexOf (".exe");
							if (extension_index == -1)
								extension_index = path.LastIndexOf (".EXE");
							if (extension_index == -1)
								extension_index = path.LastIndexOf (".");
							if (extension_index != -1) {
								bouton.setMainLabel (path.Substring (point_index + 1, extension_index - point_index - 1), all_labels_off);
								Icon icone = ExtractIconFromExe (path,true);
								bouton.setMainImage (icone.ToBitmap ());
							}
						} catch (Exception) {
						}
					}
				}
			}

			// Updating this tab's flag and re-evaluating all tabs keeps the timer running only
			// while some tab still animates.
			ai.animatedIcons = animatedBitmap;
			if(animateAomIcons ()) {
				// Checking flag to change animateAomIcons timer
                if(AomUserControl.m_aomType == (int)AOM_TYPE.AOMEL) // AOMEL
                {
					timerAomIcons.Interval = 250;	
				} else {
					timerAomIcons.Interval = 500;
				}
				startAomTimerIcons();
			}else{
				stopAomTimerIcons();
			}
        }

        // Applying a theme
        public void useTheme(guiThemes theme)
        {
			log.Info ("SetTheme: " + theme.ToString ());
            currentTheme = theme;
			if (myLayoutTable != null)
			{
	            for (int j = 0; j < myLayoutTable.RowCount; j++)
				{
					Control bt = myLayoutTable.GetControlFromPosition(0, j);
					// Every non-empty cell is treated as a KeyboardItem, the only control type
					// createAssociatedKeyboardItems adds.
					if(bt != null)
	        	        (bt as KeyboardItem).useTheme(theme);
				}
    		}
        }
        #endregion


    }

}
