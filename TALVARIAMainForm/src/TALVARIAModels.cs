/*
 * Holds the phone client's model: plain holders for LAN download addresses and device events, the
 * TALVARIAModels state object, and helpers that turn shortcut text into WinForms Keys and back.
 * TALVARIAModels keeps call state (general state, handsfree, ringing-off, forwarding, mute flags)
 * and the latest LED snapshot. Its property setters are the active part: each stores the value and
 * then calls MainWindow to redraw buttons, LEDs or the tray icon. The tray icon follows
 * generalState and isForwardActivated through currentIconState and changeIcon, which either starts
 * a blinking timer or sets a fixed icon. Apart from ringingOff, the setters call mainForm without
 * a null check, so they need an instance built with a form.
 */
using Microsoft.Win32;
using log4net;
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using System.Runtime.Serialization.Json; // json serialize library

namespace TALVARIAMainForm
{
    /* ----------------------- LAN DOWNLOAD SECTION  ---------------------------------*/

    public class LanPbxEntry
    {
        /// <summary>
        /// Set only by the two-argument constructor and read only through the getter methods; the
        /// parameterless constructor leaves both null.
        /// </summary>
        private string IP_DOWNLOAD;
        private string IP_DOWNLOAD_RD;
        public LanPbxEntry() { }

        public LanPbxEntry(string ip_download, string ip_download_rd)
        {
            this.IP_DOWNLOAD = ip_download;
            this.IP_DOWNLOAD_RD = ip_download_rd;
        }

        public string get_IP_DOWNLOAD() { return IP_DOWNLOAD; }
        public string get_IP_DOWNLOAD_RD() { return IP_DOWNLOAD_RD; }


    }

    /* -------------------------------------------------------------------------------*/

    public class EventStructure
    {
        /// <summary>
        /// Same pattern as LanPbxEntry: filled only by the three-argument constructor and read
        /// through get_ methods.
        /// </summary>
        private Int32 eventCode;
        private bool eventValue;
        private string deviceName;

        public EventStructure() { }

        public EventStructure(Int32 e, bool val, string name)
        {
            eventCode = e;
            eventValue = val;
            deviceName = name;
        }

        public Int32 get_eventCode() { return eventCode; }
        public bool get_eventValue() { return eventValue; }
        public string get_deviceName() { return deviceName; }

    }

    public class TALVARIAModels
    {
        // LED defines
        public const int MAX_LEDS = 6;
        /// <summary>
        /// Modes (0 to 3) and colours (0 to 2) reuse the same numbers but are stored apart in each
        /// LED item, so LEDS_OFF and LEDS_GREEN are both 0 without conflict.
        /// </summary>
        public const int LEDS_OFF = 0;
        public const int LEDS_ON = 1;
        public const int LEDS_FASTBLINK = 2;
        public const int LEDS_SLOWBLINK = 3;
        public const int LEDS_GREEN = 0;
        public const int LEDS_YELLOW = 1;
        public const int LEDS_ORANGE = 2;

        /// <summary>
        /// Indices 0 to 5 map to item1 to item6 of the LED snapshot via getItemFromLedNumber.
        /// </summary>
        public const int LED_HANDSFREE = 0;
        public const int LED_MESSAGE = 1;
        public const int LED_MUTE = 2;          // sent by softphone
        public const int LED_PROGKEY0 = 3;
        public const int LED_PROGKEY1 = 4;
        public const int LED_ALARM = 5;

        /// <summary>
        /// Values 6 and above lie past MAX_LEDS and have no snapshot item; they serve as
        /// identifiers handed to the form, as LED_RINGINGOFF is in the ringingOff setter.
        /// </summary>
        public const int LED_RELEASE = 6;
        public const int LED_OK = 7;
        public const int LED_RINGINGOFF = 8;    // sent by softphone
        public const int LEDS_MUTE_2 = 9;       // internal use
        public const int LED_ENCRYPTED = 10;    // internal use
        public const int LED_OK_2 = 11;         // internal use

        private AlsaVo.C_leds_t ledsStatus;
        private MainWindow mainForm;
        public const int margeSize = 3;
        public const float ratioSize = 1.25f;

        public const int FONT_MEDIUM = 0;
        public const int FONT_LARGE = 1;

        /// <summary>
        /// headsetMicMuted feeds the mute LED override in getLedMod; rtpFlowStarted is read by
        /// isInCommunication and changeIcon.
        /// </summary>
        public bool micMuted, headsetMicMuted;
        public bool isCallInProgress, rtpFlowStarted;
        public bool isLoudSpeakerActiveSquale;
        public inOutCallState incomingOutgoingCall;
        protected bool _passwordValidated;
        protected int _handsfreeStatus;
        protected bool _ringingOff;
        protected bool _isForwardActivated;
        public bool isEncrypted;

        public static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public string myOwnNumber
        {
            // Every assignment is pushed to the form straight away, so the displayed number tracks
            // the stored one.
            set { this._myOwnNumber = value; mainForm.setMyPhoneNumber(_myOwnNumber); }
            get { return _myOwnNumber; }
        }

        // property introduced for codding conventions
        public bool passwordValidated
        {
            set { _passwordValidated = value; }

            get
            {
                // Reports validated whenever the configuration turns passwords off, whatever the
                // stored flag; the setter only stores the flag.
                if ((TALVARIAMainConfiguration.instance().usePassword == false) || (_passwordValidated == true))
                    return true;
                else
                    return false;
            }
        }

        public int handsfreeStatus
        {
            set
            {
                // The comparison runs before the overwrite; e.g. setting 1 twice updates the
                // form's status both times but refreshes the buttons only the first time.
                bool gtStatusDifferent = _handsfreeStatus != value;

                _handsfreeStatus = value;
                mainForm.setHandsfreeStatus(_handsfreeStatus);

                if (gtStatusDifferent)
                {
                    // connection states defines the global design for the call view
                    mainForm.refreshViewedButtons(_generalState);
                }
            }
            get { return _handsfreeStatus; }
        }


        public bool ringingOff
        {
            set
            {
                // to keep to sychronisation with the server
                _ringingOff = value;

                // No change check: assigning the same value again repeats the LED update and the
                // pause or resume of ringing.
                if (value == true)
                {
                    // The parameterless constructor leaves mainForm null and still runs this
                    // setter, hence the check.
                    if (mainForm != null)
                    {
                        mainForm.changeLed(LED_RINGINGOFF, LEDS_ON);
                        mainForm.setLedAccessibilityDescription(LED_RINGINGOFF, LEDS_ON);
                    }

                    AudioConfManager.PauseRingingOnConfiguredDevices();
                }
                else
                {
                    if (mainForm != null)
                    {
                        mainForm.changeLed(LED_RINGINGOFF, LEDS_OFF);
                        mainForm.setLedAccessibilityDescription(LED_RINGINGOFF, LEDS_OFF);
                    }

                    AudioConfManager.ResumeRingingOnConfiguredDevices();
                }
            }
            get { return _ringingOff; }
        }

        public bool isForwardActivated
        {
            set
            {
                // Outside IDLE only the flag is stored; the generalState setter reads it when the
                // state later becomes IDLE and picks the forwarded icon then.
                if (this.generalState == talvariaGeneralState.IDLE)
                {
                    // change the tray icon directly
                    if (value == true)
                        this.currentIconState = notifyiconState.ICON_FORWARDED;
                    else
                        this.currentIconState = notifyiconState.ICON_IDLE;

                    changeIcon(this.currentIconState);
                }

                _isForwardActivated = value;
            }
            get { return _isForwardActivated; }
        }

        public notifyiconState currentIconState = notifyiconState.ICON_RESET;
        protected string _myOwnNumber = "";
        /// <summary>
        /// Starts DISCONNECTED; writing this field directly bypasses the icon and button updates
        /// done by the property.
        /// </summary>
        internal talvariaGeneralState _generalState = talvariaGeneralState.DISCONNECTED;

        public talvariaGeneralState generalState
        {
            set
            {
                // Captured before the assignment below, since the refresh decision needs the old
                // value.
                bool gtStatusDifferent = _generalState != value;

                _generalState = value;

                // A value without a case here leaves currentIconState as it was.
                switch (value)
                {
                    case talvariaGeneralState.TALK:
                        this.currentIconState = notifyiconState.ICON_TALK;
                        break;
                    case talvariaGeneralState.SOUNDON:
                        this.currentIconState = notifyiconState.ICON_SOUNDON;
                        break;
                    case talvariaGeneralState.IDLE:
                        if (isForwardActivated == true)
                            this.currentIconState = notifyiconState.ICON_FORWARDED;
                        else
                        this.currentIconState = notifyiconState.ICON_IDLE;
                        break;
                    case talvariaGeneralState.DISCONNECTED:
                        this.currentIconState = notifyiconState.ICON_RESET;
                        // _generalState is already DISCONNECTED, not IDLE, so this assignment
                        // clears forwarding without the forwarding setter touching the icon.
                        isForwardActivated = false;
                        mainForm.DeleteAllNotifications();
                        break;
                    case talvariaGeneralState.CONNECTING:
                        this.currentIconState = notifyiconState.ICON_CONNECTING;
                        break;
                }
                // The icon is reapplied on every assignment, even when the state has not changed.
                changeIcon(currentIconState);

                // Buttons are refreshed on any change, and on every DISCONNECTED assignment even
                // if repeated.
                if ((gtStatusDifferent == true) || (_generalState == talvariaGeneralState.DISCONNECTED))
                {
                    mainForm.refreshViewedButtons(_generalState);
                }

                // The mute, OK and button 18 adaptations run on every assignment, changed or not.
                mainForm.adaptMuteButtonImages(this._generalState);

                mainForm.adaptOkButtonImages(this._generalState);

                mainForm.adaptButton18AccessibilityName(this._generalState);
            }

            get { return _generalState; }
        }

        public bool isInCommunication()
        {
            // Needs both a talking state and running RTP; e.g. TALK with rtpFlowStarted false
            // returns false.
            return
                (
                    (
                        this.generalState == talvariaGeneralState.TALK ||
                        this.generalState == talvariaGeneralState.SOUNDON
                    ) &&
                    rtpFlowStarted
                );
        }

        public bool isIdle() { return (this.generalState == talvariaGeneralState.IDLE); }

        public TALVARIAModels(MainWindow form)
        {
            mainForm = form;
            // ringingOff is assigned through its setter, so building a model resumes ringing and
            // switches the ringing-off LED off.
            _onoff = false;
            _count = MAX_LEDS;
            ringingOff = false;
        }

        public TALVARIAModels()
        {
            // mainForm stays null here.
            _onoff = false;
            _count = MAX_LEDS;
            ringingOff = false;
        }

        // a special view for colors like the default ones
        public static Color DARK_COLOR_MOUSE_OVER = Color.FromArgb(70, 73, 81);

        public static Color DARK_COLOR_1 = Color.FromArgb(38, 40, 42);

        public static Color DARK_COLOR_2 = Color.FromArgb(60, 62, 68);

        public static Color DARK_COLOR_3 = Color.FromArgb(52, 54, 60);

        public static Color DARK_COLOR_4 = Color.FromArgb(48, 51, 58);

        public static Color DARK_COLOR_5 = Color.FromArgb(32, 35, 40);

        public static Color DARK_COLOR_6 = Color.FromArgb(60, 62, 67);

        public static Color LIGHT_COLOR_MOUSE_OVER = Color.FromArgb(225, 225, 225);

        public static Color LIGHT_COLOR_1 = Color.FromArgb(115, 54, 186); //  violet color

        public static Color LIGHT_COLOR_2 = Color.White;

        public static Color LIGHT_COLOR_3 = Color.FromArgb(232, 234, 237);

        public static Color LIGHT_COLOR_4 = Color.FromArgb(128, 56, 188); // plain violet

        public static Color LIGHT_COLOR_5 = Color.FromArgb(192, 192, 192);

        public static Color BLUE_COLOR = Color.FromArgb(91, 169, 249);


        public void setLedsStatus(AlsaVo.C_leds_t status)
        {
            // The whole snapshot is kept for getLedMod and getLedColor; count and onoff are also
            // copied to the public fields before the form is told to update from this model.
            ledsStatus = status;
            _count = status.count;
            _onoff = status.onoff;

            mainForm.updateLeds(this);
        }

        private AlsaVo.s_leds_item getItemFromLedNumber(int ledNumber)
        {
            // The initial value makes any number outside 0 to 5 fall back to item1, e.g.
            // LED_RELEASE (6) reads the first LED.
            AlsaVo.s_leds_item item = ledsStatus.item1;

            switch (ledNumber)
            {
                case 0:
                    item = ledsStatus.item1;
                    break;
                case 1:
                    item = ledsStatus.item2;
                    break;
                case 2:
                    item = ledsStatus.item3;
                    break;
                case 3:
                    item = ledsStatus.item4;
                    break;
                case 4:
                    item = ledsStatus.item5;
                    break;
                case 5:
                    item = ledsStatus.item6;
                    break;
            }

            return item;
        }

        public byte getLedMod(int ledNumber)
        {
            AlsaVo.s_leds_item item = getItemFromLedNumber(ledNumber);

            // The mute LED blinks slowly when the headset mic is muted outside an active call:
            // e.g. state CONNECTING with mode LEDS_OFF returns LEDS_SLOWBLINK (3); in IDLE, or in
            // TALK with RTP running, the stored mode is returned.
            if (ledNumber == LED_MUTE)
            {
                if (
                        this.headsetMicMuted &&
                        !this.isInCommunication() &&
                        !this.isIdle()
                    )
                {
                    if (item.mode == LEDS_OFF)
                        return LEDS_SLOWBLINK;
                    else
                        return item.mode;
                }
                else
                    return item.mode;
            }
            else
                return item.mode;
        }

        public byte getLedColor(int ledNumber)
        {
            AlsaVo.s_leds_item item = getItemFromLedNumber(ledNumber);

            return item.color;
        }


        public bool shouldLedTimerBeActivated()
        {
            bool shouldBeActivated = false;
            // Checks the six snapshot LEDs through getLedMod, so the mute override also starts the
            // timer; any mode above LEDS_ON (fast or slow blink) needs it.
            for (int i = 0; i < 6; i++)
            {
                if (this.getLedMod(i) > LEDS_ON)
                {
                    shouldBeActivated = true;
                    break;
                }
            }
            return shouldBeActivated;
        }


        public void changeIcon(notifyiconState state)
        {
            // Connecting, sound-on, forwarded, and talk before RTP flows animate through the
            // form's timer with this model; every other state stops the timer and sets a fixed
            // icon, so TALK shows still only once RTP runs.
            if (
                    state == notifyiconState.ICON_CONNECTING ||
                    (state == notifyiconState.ICON_TALK && this.rtpFlowStarted == false) ||
                    state == notifyiconState.ICON_SOUNDON ||
                    state == notifyiconState.ICON_FORWARDED
                )
            {
                mainForm.enableTrayIconTimer(true, this);
            }
            else
            {
                mainForm.enableTrayIconTimer(false, null);
                mainForm.changeIcon(state);
            }
        }


        /// <summary>
        /// Written by both constructors and by setLedsStatus from the snapshot.
        /// </summary>
        public bool _onoff; // use it to start the timer
        public int _count; // use it to check which icon to use
    }


    class KeyboardShortcuts
    {

        public static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public static Keys getKeysFromString(string shortcut)
        {
            // Text the converter cannot parse is logged and yields Keys.None.
            KeysConverter KC = new KeysConverter();

            Keys result = Keys.None;
            try
            {
                result = (Keys)KC.ConvertFrom(shortcut);
            }
            catch (Exception ex)
            {
                log.Error("getKeysFromString error: " + ex.Message);
            }

            return result;
        }


        public static string getStringFromKeys(Keys key)
        {
            // A failed conversion is logged and yields an empty string.
            KeysConverter KC = new KeysConverter();

            string result = "";
            try
            {
                result = KC.ConvertToString(key);
            }
            catch (Exception)
            {
                log.Error("can not convert key to string: " + key.ToString());
            }

            return result;
        }

    }

}
