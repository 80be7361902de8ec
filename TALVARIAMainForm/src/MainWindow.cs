/*
 * Builds the softphone's main window around the phone display and the add-on module panel, and
 * keeps its buttons, LEDs, labels and tray icon in step with the model held by
 * TALVARIAMainController. Button clicks, keyboard shortcuts and headset events end in a few
 * actions: hook events go out through UaLink, and mute and loudspeaker changes go through the
 * controller's squale manager. The controller and the phone display call back in with states, LED
 * modes and notifications, and custom window messages arrive through WndProc. Two timers animate
 * the window: one flips blinking LEDs, the other alternates the tray icon between two frames.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using AlsaVo;
using log4net;

namespace TALVARIAMainForm
{
    /// <summary>
    /// The softphone's window: the phone display (NOEManager), the add-on module panel
    /// (AomUserControl), the call buttons, the LEDs and the tray icon. The phone display tells it of
    /// calls, counters and the own number (NotificationListener) and posts it window messages.
    /// </summary>
    public class MainWindow : Form, NotificationListener
    {
        public static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Window message numbers handled in WndProc; every other message goes to the base form.
        /// </summary>
        public const int MSG_RIGHT_CLICK = 1178;
        public const int MSG_AOM_SLIDER = 1189;
        public const int MSG_MONITOR_CHANGE = 1212;
        public const int MSG_NETWORK_STATUS = 1214;
        public const int MSG_AOM_ANIMATED_LABEL = 1222;

        /// <summary>
        /// Lit colours of the LEDs, indexed by the model's LED colour clamped to 2; LEDs from
        /// MAX_LEDS upward always use the first colour.
        /// </summary>
        public static readonly Color[] LED_COLORS = { Color.LimeGreen, Color.Gold, Color.Orange };

        public NOEManager noeManager;
        public AomUserControl aomUserControl;
        public Button buttonOk, buttonRelease, buttonMute, buttonHandsFree, buttonRingingOff, buttonHome, buttonSettings, buttonAom;
        /// <summary>
        /// One panel for each LED index from 0 to LED_OK_2; ledModes keeps each LED's mode so the
        /// blink timer can repaint it.
        /// </summary>
        public Panel[] leds = new Panel[TALVARIAModels.LED_OK_2 + 1];
        public Label labelNumber = new Label(), labelCounter = new Label(), labelNotification = new Label();
        public NotifyIcon trayIcon = new NotifyIcon();
        public notifyiconState trayIconState = notifyiconState.ICON_RESET;
        private Timer trayIconTimer = new Timer(), ledTimer = new Timer();
        /// <summary>
        /// The blink phase, flipped by ledTimer every 300 ms; blinking LEDs are lit only while it
        /// is true.
        /// </summary>
        private bool blinkOn;
        private int[] ledModes = new int[TALVARIAModels.LED_OK_2 + 1];
        private ContextMenuStrip mainMenu = new ContextMenuStrip();
        /// <summary>
        /// Read from the ini's SHORTCUTS section in the constructor and matched in ProcessCmdKey.
        /// </summary>
        public Keys shortcutOffHook, shortcutOnHook, shortcutMute;

        public MainWindow()
        {
            // The configuration is read here, so INI_LOCATION must already be set, as
            // Program.setEnvironment does.
            TALVARIAMainConfiguration configuration = TALVARIAMainConfiguration.instance();
            Text = "IP Desktop Softphone";
            AutoScaleMode = AutoScaleMode.Dpi;
            KeyPreview = true;
            FormBorderStyle = FormBorderStyle.FixedSingle;

            noeManager = new NOEManager();
            noeManager.TabIndex = 0;
            Controls.Add(noeManager);
            aomUserControl = new AomUserControl();
            TableLayoutPanel aomTable = new TableLayoutPanel();
            aomTable.Dock = DockStyle.Fill;
            aomTable.AutoScroll = true;
            aomUserControl.Controls.Add(aomTable);
            aomUserControl.setTableLayoutPanel(aomTable);
            // The module type is set only for configured values below AOMNONE; otherwise the panel
            // keeps its own type.
            if (configuration.aom1type < (int)aomTypes.AOMNONE)
                aomUserControl.set_Aom_type((byte)configuration.aom1type);
            aomUserControl.Location = new Point(noeManager.Right + 4, 0);
            // Wide enough for one module column plus a margin and a vertical scroll bar, and as
            // tall as the phone display, because the table scrolls.
            aomUserControl.Size = new Size(AomUserControl.width_aomel + 6 + SystemInformation.VerticalScrollBarWidth, noeManager.Height);
            // Hidden when the ini configures no module; the AOM button and MSG_AOM_SLIDER toggle
            // it later.
            aomUserControl.Visible = configuration.getNbConfiguredAoms() > 0;
            Controls.Add(aomUserControl);

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Location = new Point(0, noeManager.Bottom + 4);
            buttons.Size = new Size(noeManager.Width, 70);
            buttons.TabIndex = 1;
            Controls.Add(buttons);
            buttonOk = addButton(buttons, "OK", "Off hook", (s, e) => sendHook(true));
            buttonRelease = addButton(buttons, "Release", "Hang up", (s, e) => sendHook(false));
            // The lambdas fetch the controller at click time, so they reach the model that start()
            // created after this window. Mute flips the model's current flag, and Ring off only
            // flips the model's ringingOff flag.
            buttonMute = addButton(buttons, "Mute", "Mute microphone", (s, e) => setMute(!TALVARIAMainController.instance().talvariaModel.micMuted));
            buttonHandsFree = addButton(buttons, "Handsfree", "Loudspeaker", (s, e) => toggleHandsFree());
            buttonRingingOff = addButton(buttons, "Ring off", "Ringing off", (s, e) => TALVARIAMainController.instance().talvariaModel.ringingOff = !TALVARIAMainController.instance().talvariaModel.ringingOff);
            buttonHome = addButton(buttons, "Home", "Home", (s, e) => noeManager.OnKeyPressed(NOEManager.KEY_HOME));
            buttonSettings = addButton(buttons, "Settings", "Settings", (s, e) => openSettings());
            buttonAom = addButton(buttons, "AOM", "Add-on module", (s, e) => aomUserControl.Visible = !aomUserControl.Visible);

            // LEDs sit in a row under the buttons, 16 px apart: LED 2 is at x = 4 + 2 * 16 = 36.
            // Each starts grey and is described as off.
            for (int i = 0; i < leds.Length; i++)
            {
                leds[i] = new Panel();
                leds[i].Size = new Size(12, 12);
                leds[i].Location = new Point(4 + i * 16, buttons.Bottom + 4);
                leds[i].BackColor = Color.DimGray;
                leds[i].AccessibleRole = AccessibleRole.Indicator;
                Controls.Add(leds[i]);
                setLedAccessibilityDescription(i, TALVARIAModels.LEDS_OFF);
            }
            // The number, counter and notification labels sit 20 and 40 px under the buttons,
            // below the LED row at 4 px.
            labelNumber.Location = new Point(4, buttons.Bottom + 20);
            labelCounter.Location = new Point(120, buttons.Bottom + 20);
            labelNotification.Location = new Point(4, buttons.Bottom + 40);
            labelNotification.AutoSize = labelNumber.AutoSize = labelCounter.AutoSize = true;
            Controls.Add(labelNumber);
            Controls.Add(labelCounter);
            Controls.Add(labelNotification);
            // The window is as wide as the add-on module panel needs while the panel shows (its
            // Visible is false until the window shows).
            EventHandler fitAom = (s, e) => ClientSize = new Size(Math.Max(noeManager.Width, 340) + (aomUserControl.Visible ? aomUserControl.Width + 4 : 0), buttons.Bottom + 64);
            // Sizes the window once now and again on each visibility change of the panel. Example:
            // a display 300 wide gives max(300, 340) = 340; with a 200-wide panel shown, the width
            // becomes 340 + 200 + 4 = 544.
            fitAom(null, null);
            aomUserControl.VisibleChanged += fitAom;

            // The same menu serves the tray icon and the right-click message in WndProc; Exit asks
            // for a clean stop that also exits the application.
            mainMenu.Items.Add("Settings", null, (s, e) => openSettings());
            mainMenu.Items.Add("Audio settings", null, (s, e) => TALVARIAMainController.instance().squaleManager.displayAudioSettingsForm());
            mainMenu.Items.Add("Restart", null, (s, e) => TALVARIAMainController.instance().squaleManager.SendRestart());
            mainMenu.Items.Add("Exit", null, (s, e) => TALVARIAMainController.instance().cleanStopOfApplication(exitApplication: true));
            trayIcon.Text = Text;
            trayIcon.ContextMenuStrip = mainMenu;
            trayIcon.Visible = true;
            trayIconTimer.Interval = 500;
            trayIconTimer.Tick += (s, e) => animateTrayIcon();
            ledTimer.Interval = 300;
            // Each tick flips the blink phase and replays every LED's stored mode, so LEDs set to
            // blink alternate between lit and grey every 300 ms.
            ledTimer.Tick += (s, e) => { blinkOn = !blinkOn; for (int i = 0; i < leds.Length; i++) changeLed(i, ledModes[i]); };

            IniFile ini = configuration.ini;
            shortcutOffHook = KeyboardShortcuts.getKeysFromString(ini.IniReadValue("SHORTCUTS", "OffHook", "F5"));
            shortcutOnHook = KeyboardShortcuts.getKeysFromString(ini.IniReadValue("SHORTCUTS", "OnHook", "F6"));
            shortcutMute = KeyboardShortcuts.getKeysFromString(ini.IniReadValue("SHORTCUTS", "Mute", "F7"));
            // The large font is used only when FontSize equals FONT_LARGE as text; any other value
            // keeps the normal size.
            applyTheme(configuration.theme, ini.IniReadValue("INIT", "FontSize", "0") == TALVARIAModels.FONT_LARGE.ToString());
            // Closing hides the tray icon and stops the engine without calling Application.Exit;
            // the controller ignores a second stop request, so Exit from the menu does not stop
            // twice.
            FormClosing += (s, e) => { trayIcon.Visible = false; TALVARIAMainController.instance().cleanStopOfApplication(exitApplication: false); };
        }

        /// <summary>
        /// Buttons size themselves to their text, and the flow panel lays them out in the order
        /// they are added.
        /// </summary>
        private Button addButton(Control parent, string text, string accessibleName, EventHandler click)
        {
            Button button = new Button();
            button.Text = text;
            button.AccessibleName = accessibleName;
            button.AutoSize = true;
            button.Click += click;
            parent.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// Colours of the theme; the low-vision option enlarges the buttons' font.
        /// </summary>
        public void applyTheme(guiThemes theme, bool largeFont)
        {
            noeManager.useTheme(theme);
            aomUserControl.useTheme(theme);
            // The dark theme pairs a dark background with light text and the light theme does the
            // reverse; buttons take a third colour.
            BackColor = theme == guiThemes.DARK ? TALVARIAModels.DARK_COLOR_1 : TALVARIAModels.LIGHT_COLOR_2;
            ForeColor = theme == guiThemes.DARK ? TALVARIAModels.LIGHT_COLOR_2 : TALVARIAModels.DARK_COLOR_1;
            foreach (Button button in new[] { buttonOk, buttonRelease, buttonMute, buttonHandsFree, buttonRingingOff, buttonHome, buttonSettings, buttonAom })
            {
                button.BackColor = theme == guiThemes.DARK ? TALVARIAModels.DARK_COLOR_2 : TALVARIAModels.LIGHT_COLOR_3;
                if (largeFont)
                    button.Font = new Font(button.Font.FontFamily, button.Font.Size * TALVARIAModels.ratioSize);
            }
        }

        public void sendHook(bool offHook)
        {
            // Shared by the OK and Release buttons, the hook shortcuts and the headset's hook
            // events.
            UaLink.sendNotifAndSetTickCount(offHook ? NOEManager.OPCODE_EVT_OFFHOOK : NOEManager.OPCODE_EVT_ONHOOK, 0, 0, null, 0, 0);
        }

        public void setMute(bool mute)
        {
            TALVARIAMainController controller = TALVARIAMainController.instance();
            // The engine is muted first and the model flag second, so adaptMuteButtonImages reads
            // the new value.
            controller.squaleManager.muteMic(mute);
            controller.talvariaModel.micMuted = mute;
            adaptMuteButtonImages(controller.talvariaModel.generalState);
        }

        public void toggleHandsFree()
        {
            TALVARIAMainController controller = TALVARIAMainController.instance();
            // Any status other than ON counts as off, so the click turns the loudspeaker on. The
            // button's colour is set by setHandsfreeStatus, not here.
            bool on = controller.talvariaModel.handsfreeStatus != (int)loudSpeakerState.ON;
            controller.squaleManager.loudSpeaker(on);
            controller.talvariaModel.handsfreeStatus = (int)(on ? loudSpeakerState.ON : loudSpeakerState.OFF);
        }

        /// <summary>
        /// The settings ask for the settings password first when the ini requires one.
        /// </summary>
        public void openSettings()
        {
            TALVARIAMainController controller = TALVARIAMainController.instance();
            // checkSettingsPassword stores a success in the model, so the prompt appears only
            // until one right password has been given.
            if (!controller.talvariaModel.passwordValidated)
            {
                string password = SettingsForm.prompt("Settings password", "Password:", true);
                // Cancelling the prompt returns null, which is treated like a wrong password.
                if (password == null || !controller.checkSettingsPassword(password))
                {
                    labelNotification.Text = "Wrong password";
                    return;
                }
            }
            // The settings dialog is modal and owned by this window.
            new SettingsForm().ShowDialog(this);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Off hook is tested first, so if both shortcuts are the same key it sends off hook.
            // Handled keys return true, so the focused control does not receive them.
            if (keyData == shortcutOffHook || keyData == shortcutOnHook)
            {
                sendHook(keyData == shortcutOffHook);
                return true;
            }
            if (keyData == shortcutMute)
            {
                setMute(!TALVARIAMainController.instance().talvariaModel.micMuted);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case MSG_RIGHT_CLICK:
                    // The menu opens at the cursor, converted to the window's coordinates.
                    mainMenu.Show(this, PointToClient(Cursor.Position));
                    break;
                case MSG_AOM_SLIDER:
                    aomUserControl.Visible = !aomUserControl.Visible;
                    break;
                case MSG_MONITOR_CHANGE:
                    noeManager.adaptFontsToDpi();
                    noeManager.Refresh();
                    break;
                case MSG_AOM_ANIMATED_LABEL:
                    log.Info("animated add-on module key " + m.WParam);
                    break;
                case MSG_NETWORK_STATUS:
                    // A non-zero WParam means connected.
                    onNetworkStatus(m.WParam != IntPtr.Zero);
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        /// <summary>
        /// Network lost: the display says so and the link is dropped; network back: reconnect.
        /// </summary>
        public void onNetworkStatus(bool connected)
        {
            log.Info("network connected: " + connected);
            TALVARIAMainController controller = TALVARIAMainController.instance();
            if (!connected)
            {
                controller.sendNOEMessage(NOEManager.WM_USER + NOEManager.NOE_MSG_UA_NETWORK_LINK_DOWN);
                controller.squaleManager.disconnect(false);
            }
            else
                controller.reconnectToConfiguredPbx();
        }

        public void setMyPhoneNumber(string number)
        {
            labelNumber.Text = number;
            // The title and the tray tooltip both carry the number.
            Text = "IP Desktop Softphone " + number;
            trayIcon.Text = Text;
        }

        public void setHandsfreeStatus(int status)
        {
            // buttonHome's colour stands for the theme's normal button colour; only applyTheme
            // sets it.
            buttonHandsFree.BackColor = status == (int)loudSpeakerState.ON ? Color.LimeGreen : buttonHome.BackColor;
            // The description is the name of the loudSpeakerState value; a value outside the enum
            // shows its number.
            buttonHandsFree.AccessibleDescription = ((loudSpeakerState)status).ToString();
        }

        /// <summary>
        /// Call buttons usable only while connected; hang-up only during a call.
        /// </summary>
        public void refreshViewedButtons(talvariaGeneralState state)
        {
            // Example: TALK enables Release but not OK; SOUNDON enables both, with OK answering;
            // IDLE enables OK but not Release; DISCONNECTED and CONNECTING disable all six buttons
            // set here. Settings and AOM are left as they are.
            bool connected = state != talvariaGeneralState.DISCONNECTED && state != talvariaGeneralState.CONNECTING;
            buttonOk.Enabled = connected && state != talvariaGeneralState.TALK;
            buttonRelease.Enabled = state == talvariaGeneralState.TALK || state == talvariaGeneralState.SOUNDON;
            buttonMute.Enabled = buttonHandsFree.Enabled = buttonHome.Enabled = connected;
            buttonRingingOff.Enabled = connected;
        }

        public void adaptMuteButtonImages(talvariaGeneralState state)
        {
            bool muted = TALVARIAMainController.instance().talvariaModel.micMuted;
            // Text and accessible name follow the model's flag, and the mute LED is lit while
            // muted.
            buttonMute.Text = muted ? "Unmute" : "Mute";
            buttonMute.AccessibleName = muted ? "Unmute microphone" : "Mute microphone";
            changeLed(TALVARIAModels.LEDS_MUTE_2, muted ? TALVARIAModels.LEDS_ON : TALVARIAModels.LEDS_OFF);
        }

        public void adaptOkButtonImages(talvariaGeneralState state)
        {
            // Green while the phone rings, otherwise the normal colour.
            buttonOk.BackColor = state == talvariaGeneralState.SOUNDON ? Color.LimeGreen : buttonHome.BackColor;
        }

        public void adaptButton18AccessibilityName(talvariaGeneralState state)
        {
            buttonOk.AccessibleName = state == talvariaGeneralState.SOUNDON ? "Answer" : "Off hook";
        }

        /// <summary>
        /// LED i in mode (off, on, fast or slow blink); blinking LEDs show on every other tick.
        /// </summary>
        public void changeLed(int led, int mode)
        {
            // The mode is stored before painting so the blink timer can repaint it. LEDS_ON is
            // always lit; a mode above LEDS_ON is lit only on ticks where blinkOn is true, and
            // grey otherwise.
            ledModes[led] = mode;
            bool lit = mode == TALVARIAModels.LEDS_ON || (mode > TALVARIAModels.LEDS_ON && blinkOn);
            // LEDs below MAX_LEDS take the model's colour, clamped to the last entry of
            // LED_COLORS; other LEDs take the first colour.
            leds[led].BackColor = lit ? LED_COLORS[led < TALVARIAModels.MAX_LEDS ? Math.Min((int)TALVARIAMainController.instance().talvariaModel.getLedColor(led), 2) : 0] : Color.DimGray;
        }

        public void setLedAccessibilityDescription(int led, int mode)
        {
            leds[led].AccessibleName = "LED " + led;
            // Any mode other than off and on is read out as blinking.
            leds[led].AccessibleDescription = mode == TALVARIAModels.LEDS_OFF ? "off" : mode == TALVARIAModels.LEDS_ON ? "on" : "blinking";
        }

        public void updateLeds(TALVARIAModels model)
        {
            // Only LEDs below MAX_LEDS follow the model here; higher-indexed LEDs keep the modes
            // set directly through changeLed.
            for (int i = 0; i < TALVARIAModels.MAX_LEDS; i++)
            {
                changeLed(i, model.getLedMod(i));
                setLedAccessibilityDescription(i, model.getLedMod(i));
            }
            // Blinking runs only while the model asks for it; a stopped timer leaves blinking LEDs
            // in their last phase.
            ledTimer.Enabled = model.shouldLedTimerBeActivated();
        }

        public void enableTrayIconTimer(bool enable, TALVARIAModels model)
        {
            trayIconTimer.Enabled = enable;
            // Shows the model's current frame at once, so the icon is right before the first tick.
            if (enable)
                changeIcon(model.currentIconState);
        }

        private void animateTrayIcon()
        {
            notifyiconState state = TALVARIAMainController.instance().talvariaModel.currentIconState;
            // A two-frame animation every 500 ms: a new model state shows at once; while the shown
            // frame equals it, talk, connecting and ringing switch to their second frame and any
            // other state switches to idle. Example: ICON_TALK shows TALK, then TALK2, which
            // differs from the model, so TALK comes back on the next tick.
            if (trayIconState != state)
                changeIcon(state);
            else if (state == notifyiconState.ICON_TALK)
                changeIcon(notifyiconState.ICON_TALK2);
            else if (state == notifyiconState.ICON_CONNECTING)
                changeIcon(notifyiconState.ICON_CONNECTING2);
            else if (state == notifyiconState.ICON_SOUNDON)
                changeIcon(notifyiconState.ICON_SOUNDOFF);
            else
                changeIcon(notifyiconState.ICON_IDLE);
        }

        /// <summary>
        /// The tray icon: a disc of the state's colour.
        /// </summary>
        public void changeIcon(notifyiconState state)
        {
            // Indexed by the state's numeric value, so each notifyiconState needs a colour at its
            // position.
            Color[] colors = { Color.LimeGreen, Color.RoyalBlue, Color.LightBlue, Color.Gold, Color.Orange, Color.Gray, Color.LightGray, TALVARIAModels.LIGHT_COLOR_1, Color.Red };
            trayIconState = state;
            using (Bitmap bitmap = new Bitmap(16, 16))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                using (Brush brush = new SolidBrush(colors[(int)state]))
                    g.FillEllipse(brush, 1, 1, 14, 14);
                // The bitmap becomes the icon of both the window and the tray before the bitmap is
                // disposed.
                Icon = trayIcon.Icon = Icon.FromHandle(bitmap.GetHicon());
            }
        }

        public void DeleteAllNotifications()
        {
            labelNotification.Text = "";
        }

        /// <summary>
        /// Shows text; the log gets logged in its place when given (a call's action, without the
        /// caller that the REST service may mask).
        /// </summary>
        private void notify(string text, string logged = null)
        {
            // Callers may come from other threads; the call is repeated on the window's thread,
            // and the caller waits for it.
            if (InvokeRequired)
            {
                Invoke(new Action(() => notify(text, logged)));
                return;
            }
            log.Info("notification: " + (logged ?? text));
            labelNotification.Text = text;
            // The balloon shows for 3000 ms under the window title.
            if (trayIcon.Visible)
                trayIcon.ShowBalloonTip(3000, Text, text, ToolTipIcon.Info);
        }

        public void NotifyCall(string callerNumber, string callerName, string msg)
        {
            // The log receives only the action, while the label and the balloon also show the
            // caller's name and number.
            notify(msg + " " + callerName + " " + callerNumber, msg);
        }

        public void EndNotifyCall()
        {
            DeleteAllNotifications();
        }

        public void NotifyDeviceSoundless(string devname, bool loudspeaker = false)
        {
            notify((loudspeaker ? "Loudspeaker " : "Microphone ") + devname + " is muted");
        }

        public void NotifyDeviceMissing(bool headphone)
        {
            notify(headphone ? "No headphone connected" : "No microphone connected");
        }

        public void NotifyCounter(int counter)
        {
            // Example: 3 shows "3 new" and lights the message LED; 0 or below clears the label and
            // turns the LED off.
            labelCounter.Text = counter > 0 ? counter + " new" : "";
            changeLed(TALVARIAModels.LED_MESSAGE, counter > 0 ? TALVARIAModels.LEDS_ON : TALVARIAModels.LEDS_OFF);
        }

        public void NotifyCallBack()
        {
            notify("Call back requested");
        }

        public void NotifyOwnNumber(string ownNumber)
        {
            // Stored in the model only; the displayed number comes from setMyPhoneNumber.
            TALVARIAMainController.instance().talvariaModel.myOwnNumber = ownNumber;
        }

        public void onAudioHandsetHookUp()
        {
            sendHook(true);
        }

        public void onAudioHandsetHookDown()
        {
            sendHook(false);
        }

        public void onAudioHandsetOnMute()
        {
            // The headset's own mute flag is stored alongside the general flag that setMute sets.
            TALVARIAMainController.instance().talvariaModel.headsetMicMuted = true;
            setMute(true);
        }

        public void onAudioHandsetOffMute()
        {
            TALVARIAMainController.instance().talvariaModel.headsetMicMuted = false;
            setMute(false);
        }
    }
}
