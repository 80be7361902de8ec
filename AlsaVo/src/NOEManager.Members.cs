using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace AlsaVo
{
    /// <summary>
    /// Members of the phone display that its widgets, the add-on module panel and the other parts
    /// of NOEManager call: constants, string readers, object table, options, the overlay labels of
    /// blind mode, painting and input.
    /// </summary>
    public partial class NOEManager : UserControl
    {
        #region Message numbers (msg.Msg - WM_USER in WndProc)

        // Widget messages: the values of VVXServer.callback_code.
        public const int NOE_MSG_CREATE_ACTIONBOX = 31, NOE_MSG_CREATE_FRAMEBOX = 32, NOE_MSG_CREATE_TABBOX = 33,
            NOE_MSG_CREATE_LISTBOX = 34, NOE_MSG_CREATE_ACTIONLISTBOX = 35, NOE_MSG_CREATE_TEXTBOX = 36,
            NOE_MSG_CREATE_ICONBOX = 37, NOE_MSG_SET_ACTIONBOX = 38, NOE_MSG_SET_FRAMEBOX = 39, NOE_MSG_SET_TABBOX = 40,
            NOE_MSG_SET_LISTBOX = 41, NOE_MSG_SET_ACTIONLISTBOX = 42, NOE_MSG_SET_TEXTBOX = 43, NOE_MSG_SET_ICONBOX = 44,
            NOE_MSG_CREATE_HEADERBOX = 45, NOE_MSG_SET_HEADERBOX = 46, NOE_MSG_CREATE_DIALOGBOX = 47,
            NOE_MSG_SET_DIALOGBOX = 48, NOE_MSG_DELETE_LISTBOX = 49, NOE_MSG_CREATE_TELEPHONICBOX = 50,
            NOE_MSG_SET_TELEPHONICBOX = 51, NOE_MSG_CREATE_TELEPHONICBOX_ITEM = 52, NOE_MSG_SET_TELEPHONICBOX_ITEM = 53,
            NOE_MSG_DELETE_TEXTBOX = 54, NOE_MSG_DELETE_HEADERBOX = 55, NOE_MSG_DELETE_FRAMEBOX = 56,
            NOE_MSG_CREATE_INPUTBOX = 57, NOE_MSG_SET_INPUTBOX = 58, NOE_MSG_DELETE_INPUTBOX = 59,
            NOE_MSG_CREATE_CHECKBOX = 60, NOE_MSG_SET_CHECKBOX = 61, NOE_MSG_DELETE_CHECKBOX = 62,
            NOE_MSG_SET_CONTEXT = 64, NOE_MSG_CREATE_DATEBOX = 66, NOE_MSG_SET_DATEBOX = 67, NOE_MSG_DELETE_DATEBOX = 68,
            NOE_MSG_SET_DATE = 70, NOE_MSG_DELETE_DATE = 71, NOE_MSG_DELETE_ACTIONLISTBOX = 72,
            NOE_MSG_DELETE_ACTIONBOX = 73, NOE_MSG_DELETE_DIALOGBOX = 74, NOE_MSG_DELETE_ICONBOX = 75,
            NOE_MSG_CREATE_POPUPBOX = 76, NOE_MSG_SET_POPUPBOX = 77, NOE_MSG_DELETE_POPUPBOX = 78,
            NOE_MSG_DELETE_TABBOX = 79, NOE_MSG_DELETE_TELEPHONICBOX = 80, NOE_MSG_DELETE_TELEPHONICBOX_ITEM = 81,
            NOE_MSG_INVALIDATE = 82, NOE_MSG_CREATE_AOMVBOX = 83, NOE_MSG_DELETE_AOMVBOX = 84, NOE_MSG_SET_AOMVBOX = 85,
            NOE_MSG_CREATE_IMAGEBOX = 86, NOE_MSG_DELETE_IMAGEBOX = 87, NOE_MSG_SET_IMAGEBOX = 88, NOE_MSG_SET_LEDS = 89,
            NOE_MSG_SET_AOMV = 90, NOE_MSG_CREATE_TIMERBOX = 91, NOE_MSG_SET_TIMERBOX = 92, NOE_MSG_DELETE_TIMERBOX = 93,
            NOE_MSG_CREATE_SLIDERBAR = 94, NOE_MSG_SET_SLIDERBAR = 95, NOE_MSG_DELETE_SLIDERBAR = 96,
            NOE_MSG_SET_KEYBOARD_CONTEXT = 97, NOE_MSG_SET_SCREEN = 104, NOE_MSG_GET_PROPERTY = 108;

        /// <summary>
        /// A status callback of the phone engine (pcmmCbMessagesCodes value c, 0 to 49) arrives as
        /// NOE_MSG_PCMM_BASE + c, clear of the widget messages.
        /// </summary>
        public const int NOE_MSG_PCMM_BASE = 110;
        public const int NOE_MSG_SOCKET_FAILURE = NOE_MSG_PCMM_BASE + 0, NOE_MSG_MEMORY_FAILURE = NOE_MSG_PCMM_BASE + 1,
            NOE_MSG_TFTP_KO = NOE_MSG_PCMM_BASE + 2, NOE_MSG_TFTP_OK = NOE_MSG_PCMM_BASE + 3,
            NOE_MSG_RTP_ALARM_JITTER_TOO_HIGH = NOE_MSG_PCMM_BASE + 4, NOE_MSG_RTP_PACKET_FAILURE = NOE_MSG_PCMM_BASE + 5,
            NOE_MSG_RTP_RESET = NOE_MSG_PCMM_BASE + 6, NOE_MSG_RTP_NACK = NOE_MSG_PCMM_BASE + 7,
            NOE_MSG_UA_LINK_UP = NOE_MSG_PCMM_BASE + 8, NOE_MSG_UA_LINK_DOWN = NOE_MSG_PCMM_BASE + 9,
            NOE_MSG_UA_AUDIO_IDLE = NOE_MSG_PCMM_BASE + 38, NOE_MSG_UA_RING_ON_OFF = NOE_MSG_PCMM_BASE + 40,
            NOE_MSG_UA_START_RTP = NOE_MSG_PCMM_BASE + 46, NOE_MSG_UA_STOP_RTP = NOE_MSG_PCMM_BASE + 47,
            NOE_MSG_UA_START_TONE = NOE_MSG_PCMM_BASE + 48, NOE_MSG_UA_STOP_TONE = NOE_MSG_PCMM_BASE + 49;

        // The audio and network messages of the endpoint (WM_USER + 128 + 32 + x), e.g. 1213.
        public const int NOE_MSG_UA_NO_AUDIO_DEVICE = 189, NOE_MSG_UA_NETWORK_LINK_DOWN = 190,
            NOE_MSG_UA_AUDIO_DEVICE_IS_OK = 195;

        // Link states of the display, given by the host from the engine's status.
        public const int NOE_MSG_UA_STATE_CONNECTING = 210, NOE_MSG_UA_STATE_CONNECTED = 211,
            NOE_MSG_UA_STATE_DISCONNECTED = 212, NOE_MSG_UA_STATE_RESETTING = 213, NOE_MSG_UA_STATE_EXITING = 214,
            NOE_MSG_LINK_DOWN = 215, NOE_MSG_RING = 216, NOE_MSG_RING_STOP = 217, NOE_MSG_START_RTP = 218,
            NOE_MSG_STOP_RTP = 219, NOE_MSG_MQL_STOP_TONE = 220;

        #endregion

        #region Constants

        // isSimpleCall: a ring during a call (TALKING) turns it to RINGING.
        public const int NO_CALL = 0, TALKING = 1, RINGING = 2;
        // currentCallType, as treatIconsTimerTick sets it.
        public const int INCOMING_CALL = 1, OUTGOING_CALL = 2;

        public const byte SERVER_OWNER = NOEContext.CS;
        public const int CHECK_SET_STATUS_OBJID = 0x2080;
        public const ushort CS_ACTIONBOX11250 = 0x1250;
        public const ushort CS_ACTIONBOX11260 = 0x1260;
        public const byte MAP1 = NOEWidget.TYPE1;
        public const ushort ICON_NONE = 0;

        // NOE key codes of the navigation keys.
        public const char KEY_ENTER = '\uE110', KEY_SCROLL_DOWN = '\uE113', KEY_SCROLL_UP = '\uE114',
            KEY_MENU = '\uE100', KEY_HOME = '\uE101';
        public const char FICTIVEKEY_ENTER = '\uE110', FICTIVEKEY_CURSOR_LEFT = '\uE111',
            FICTIVEKEY_CURSOR_RIGHT = '\uE112', FICTIVEKEY_CURSOR_DOWN = '\uE113', FICTIVEKEY_CURSOR_UP = '\uE114';

        public const byte OWNERSHIP_NOT_SET = 0, OWNERSHIP_MY = 1, OWNERSHIP_THEIR = 2;

        /// <summary>
        /// Key ownership: the telephone keys belong to the call server (CS), navigation to the
        /// personal services (PS).
        /// </summary>
        public enum ACTIVE_OWNERSHIP { NO_ACTIVE = 0, ACTIVE_TELEPHONE = NOEContext.CS, ACTIVE_NAVIGATION = NOEContext.PS }
        public const int NO_ACTIVE = (int)ACTIVE_OWNERSHIP.NO_ACTIVE, ACTIVE_TELEPHONE = (int)ACTIVE_OWNERSHIP.ACTIVE_TELEPHONE,
            ACTIVE_NAVIGATION = (int)ACTIVE_OWNERSHIP.ACTIVE_NAVIGATION;

        #endregion

        #region Call flags

        public static bool incoming_call { get { return _incoming_call; } set { _incoming_call = value; } }
        public static bool call_answered { get { return _call_answered; } set { _call_answered = value; } }
        public static bool outgoing_call { get { return _outgoing_call; } set { _outgoing_call = value; } }
        public static bool activate_led_ok { get { return _activate_led_ok; } set { _activate_led_ok = value; } }

        /// <summary>
        /// Raised while a ringing icon shows: the main window is told of the caller once, and the
        /// notification ends when the ringing stops.
        /// </summary>
        public static bool activate_toaster
        {
            get { return _activate_toaster; }
            set
            {
                if (value && !_activate_toaster && mainIPDSPnotificationlistener != null)
                {
                    mainIPDSPnotificationlistener.NotifyCall(callerNumber, callerName, notificationMsg);
                    notifDisplayed = true;
                }
                else if (!value && _activate_toaster)
                    getStaticThis().hide_Notification();
                _activate_toaster = value;
            }
        }

        /// <summary>
        /// True while the PBX shows the forward icon; the host reads it for its forward state.
        /// </summary>
        public static bool forward_activated = false;

        public void activate_Forward_Icon(bool on)
        {
            forward_activated = on;
        }

        public void hide_Notification()
        {
            if (notifDisplayed && mainIPDSPnotificationlistener != null)
                mainIPDSPnotificationlistener.EndNotifyCall();
            notifDisplayed = false;
        }

        public void empty_Notification(bool empty)
        {
            if (empty)
            {
                callerName = "";
                callerNumber = "";
                notificationMsg = "";
            }
        }

        #endregion

        #region Strings

        /// <summary>
        /// The UTF-8 text at buf with the PBX escapes made readable ("\n" a new line, "\^" a
        /// colon, missing glyphs a space) and the arrow glyphs replaced.
        /// </summary>
        public static string get_uni_string(IntPtr buf)
        {
            return replaceLormevanCharacters(get_uni_string_textbox(buf));
        }

        /// <summary>
        /// As get_uni_string, on one line.
        /// </summary>
        public static string get_uni_string_listbox(IntPtr buf)
        {
            return get_uni_string(buf).Replace("\n", " ");
        }

        /// <summary>
        /// As get_uni_string but the arrow glyphs kept, for the text box that looks for them.
        /// </summary>
        public static string get_uni_string_textbox(IntPtr buf)
        {
            return StringFromNativeUtf8(buf).Replace(@"\n", "\n").Replace(@"\^", " : ")
                .Replace(@"\K", " ").Replace(@"\X", " ").Replace(@"\R", " ");
        }

        public static string replaceLormevanCharacters(string str)
        {
            return str.Replace("\uE0C5", "↑").Replace("\uE0C6", "↓").Replace("\uE0C7", "→").Replace("\uE0C8", "←");
        }

        /// <summary>
        /// An external number, to be masked, only when the ini asks for it: a dialable number
        /// longer than the own number (internal numbers are as long as the own number).
        /// </summary>
        public bool isExternalCall(string number)
        {
            number = number.Trim();
            return ini.IniReadValue("INIT", "maskExternalCallNumber", "") == "1" && number.Length > myOwnNumber.Length
                && isValidPhoneNumber(number) && number.Replace(" ", "").Length > myOwnNumber.Length;
        }

        public static bool isOXEType()
        {
            return Environment.GetEnvironmentVariable("PBX_TYPE") == OXE_TYPE;
        }

        #endregion

        #region Objects

        /// <summary>
        /// Registers a widget or object under its id; one already there is disposed first.
        /// </summary>
        public static void addObject(NOEObject obj)
        {
            if (objects[obj.objectid] is NOEWidget && objects[obj.objectid] != obj)
                (objects[obj.objectid] as NOEWidget).Dispose();
            objects[obj.objectid] = obj;
        }

        public static void removeObject(ushort objectid)
        {
            if (objects[objectid] is NOEWidget)
                (objects[objectid] as NOEWidget).Dispose();
            else
                objects.Remove(objectid);
        }

        /// <summary>
        /// The screen state no longer matches the PBX (a widget came for an unknown anchor): a
        /// reset event makes the PBX send the whole screen again.
        /// </summary>
        public void ReconnectIpDesktopSoftPhone()
        {
            log.Error("screen out of step with the PBX: reset requested");
            UaLink.sendNotifAndSetTickCount(OPCODE_EVT_RESET, 0, 0, null, 0, context.getRoutingCode());
        }

        public static void RefreshAOMVisibility()
        {
            if (AomUserControl.getStaticThis() != null)
                AomUserControl.getStaticThis().Visible = AomUserControl.isAomConfiguredInPbx();
        }

        #endregion

        #region Options and skin

        public void read_malvoyant_option()
        {
            malvoyant_option = ini.IniReadValue("INIT", "FontSize", "") == FONT_LARGE.ToString();
        }

        public void adaptFontForMalVoyant()
        {
            if (!malvoyant_option)
                return;
            fontSmall = new Font(POLICE_NAME, 13, FontStyle.Regular);
            fontRegular = new Font(POLICE_NAME, 15, FontStyle.Regular);
            fontBold = new Font(POLICE_NAME, 15, FontStyle.Bold);
            fontExtraBold = new Font(POLICE_NAME, 16, FontStyle.Bold);
            fontUnderline = new Font(POLICE_NAME, 15, FontStyle.Underline);
        }

        public void read_blind_option()
        {
            blind_option = ini.IniReadValue("INIT", "blindOption", "") == "1";
        }

        /// <summary>
        /// The display is the one of the 8068 set that the phone engine simulates.
        /// </summary>
        public void read_lcd_type()
        {
            lcdType = NOEScreen.PIXEL_8068;
        }

        /// <summary>
        /// The 320x240 screen is drawn 1.6 times larger, as buffGraphics scales it.
        /// </summary>
        public void init_lcd_parameters()
        {
            NOEScreen.SCALE_X = 1.6f;
            NOEScreen.SCALE_Y = 1.6f;
            Size = new Size((int)(NOEScreen.SCREEN_WIDTH * NOEScreen.SCALE_X), (int)(NOEScreen.SCREEN_HEIGHT * NOEScreen.SCALE_Y));
        }

        public static bool is_rainbow_activated()
        {
            return getSkinType() == (int)SKIN_TYPE.BLUE;
        }

        public static bool is_dark_activated()
        {
            return getStaticThis() != null && getStaticThis().currentTheme == guiThemes.DARK;
        }

        public static bool is_malvoyant_activated()
        {
            return getStaticThis() != null && getStaticThis().malvoyant_option;
        }

        public static int getSkinType()
        {
            return is_dark_activated() ? (int)SKIN_TYPE.DARK : (int)SKIN_TYPE.FLAT;
        }

        /// <summary>
        /// The folder of the embedded art for the current skin.
        /// </summary>
        public static string getSkin()
        {
            return getSkinType() == (int)SKIN_TYPE.DARK ? "_8068_Slate_Design" : "_8068_Flat_Design";
        }

        #endregion

        #region Labels of blind mode (screen-reader text over the drawn screen)

        public void add_label(Label label)
        {
            if (!panel1.Controls.Contains(label))
            {
                // A click on the label is a click on the screen under it, as for the dialog's
                // labels; a label added again after its removal keeps one handler.
                label.MouseClick -= myLabelEvent_MouseEvent;
                label.MouseClick += myLabelEvent_MouseEvent;
                panel1.Controls.Add(label);
            }
        }

        public void remove_label(Label label)
        {
            panel1.Controls.Remove(label);
        }

        public void remove_control()
        {
            panel1.Controls.Clear();
        }

        /// <summary>
        /// Places a label over the screen area x, y, w, h (screen grid pixels) with its text.
        /// </summary>
        public void set_label_parameters(Label label, int x, int y, int w, int h, string text)
        {
            Point loc = new Point(x, y);
            Size size = new Size(w, h);
            NOEWidget.rescale(ref loc, ref size);
            label.Location = loc;
            label.Size = size;
            label.Text = text;
            label.Visible = true;
            add_label(label);
        }

        public void set_label_parameters_forListBox(Label label, int x, int y, int w, int h, string text)
        {
            set_label_parameters(label, x, y, w, h, text);
        }

        /// <summary>
        /// Hides the labels lying inside an area being repainted.
        /// </summary>
        public void hide_if_inside(int x, int y, int w, int h)
        {
            Point loc = new Point(x, y);
            Size size = new Size(w, h);
            NOEWidget.rescale(ref loc, ref size);
            Rectangle area = new Rectangle(loc, size);
            foreach (Control c in panel1.Controls)
                if (area.Contains(c.Bounds))
                    c.Visible = false;
        }

        /// <summary>
        /// A click on a label is a click on the screen under it.
        /// </summary>
        public void myLabelEvent_MouseEvent(object sender, MouseEventArgs e)
        {
            Control label = (Control)sender;
            OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, label.Left + e.X, label.Top + e.Y, e.Delta));
        }

        public void redrawFixedActionBoxes(Graphics g)
        {
            foreach (NOEActionBox box in new NOEActionBox[] { NOEActionBox.actionBox1250, NOEActionBox.actionBox1260 })
                if (box != null)
                {
                    box.hasChanged = true;
                    box.paint(g);
                }
        }

        #endregion

        #region Painting and input

        public void startTimerIcons()
        {
            timerIcon.Start();
        }

        public void stopTimerIcons()
        {
            timerIcon.Stop();
        }

        bool painting;

        /// <summary>
        /// Draws the screen into the buffer, then the buffer on the control.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Only what changed is drawn (Refresh asks for the whole screen): a label of blind mode
            // paints this control too, through the transparent panel1, and must not start a redraw
            // that hides and shows the labels again. A paint begun inside another (Mono paints
            // panel1 at once when hide_if_inside hides a label) only draws the buffer.
            lock (thisLock)
                if (!painting)
                {
                    painting = true;
                    screen.paint(buffGraphics);
                    painting = false;
                }
            e.Graphics.DrawImage(buffImage, 0, 0);
            base.OnPaint(e);
        }

        /// <summary>
        /// A NOE key code: to the widget that takes it, otherwise to the PBX as a key press.
        /// </summary>
        public void OnKeyPressed(char key)
        {
            if (!screen.propagateCodeEvt(key))
                UaLink.sendNotifAndSetTickCount(opcodeKey, 0, 0, Encoding.UTF8.GetBytes(key.ToString()), 0, context.getRoutingCode());
            Refresh();
        }

        /// <summary>
        /// The arrows and Enter are the phone's navigation keys, not the dialog keys of the form.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            return keyData == Keys.Up || keyData == Keys.Down || keyData == Keys.Left || keyData == Keys.Right
                || keyData == Keys.Enter || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (screen.propagateKeyEvt(e))
            {
                e.Handled = true;
                Refresh();
            }
            base.OnKeyDown(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar))
                OnKeyPressed(e.KeyChar);
            base.OnKeyPress(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            if (screen.propagateMouseEvt(e.X, e.Y, e.Button == MouseButtons.Left))
                Refresh();
            base.OnMouseDown(e);
        }

        #endregion
    }
}
