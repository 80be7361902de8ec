/*
 * A hidden, borderless and minimized form whose window procedure receives custom Windows messages
 * about the audio handset, audio devices and network status, and turns each into calls on the
 * audio, PBX and websocket managers. Handset hook and mute events are forwarded to
 * AudioHandsetManager as numeric codes. Missing-speaker and missing-microphone events become text
 * notices sent over the websocket, gated by the shared static messSpeaker and messMicro flags,
 * which are read and written under messLock. A transition to network-down shows a toast and stops
 * the application context. Every message, handled or not, is still passed on to the base window
 * procedure.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using log4net;
using Microsoft.Toolkit.Uwp.Notifications;

namespace VVXServer
{
    public partial class AudioHandsetCallbackForm : Form
    {
        /// <summary>
        /// Builds the designer layout, then loads the resource table that supplies the localized
        /// toast text. Both notice flags are reset to -1, which is nonzero, so missing-device
        /// notices are sent until setMessValues changes them; because the flags are static, each
        /// new instance resets them.
        /// </summary>
        public AudioHandsetCallbackForm()
        {
            this.InitializeComponent();

            resManager = new System.Resources.ResourceManager("VVXServer.Dic.Messages", Assembly.GetExecutingAssembly());

            log.Info("call of AudioHandsetCallbackForm constructor");
            messMicro = -1;
            messSpeaker = -1;
        }

        /// <summary>
        /// Raw message numbers for handset hook and mute changes; WndProc compares them directly
        /// with Message.Msg rather than as offsets from WM_USER.
        /// </summary>
        public const int MM_AUDIO_HANDSET_ON_HOOK = 952;
        public const int MM_AUDIO_HANDSET_OFF_HOOK = 950;
        public const int MM_AUDIO_HANDSET_ON_MUTE = 951;
        public const int MM_AUDIO_HANDSET_OFF_MUTE = 949;
        /// <summary>
        /// WM_USER is the start of the Windows range reserved for private window messages.
        /// </summary>
        public const int WM_USER = 0x0400;

        /// <summary>
        /// Each application message is WM_USER + 160 plus an index; for example MSG_NO_HP is 1024 +
        /// 160 + 8 = 1192.
        /// </summary>
        public const int MSG_UPDATE_AUDIO_HANDSET = (WM_USER + 128 + 32);
        public const int MSG_UPDATE_AUDIO_HANDSET_CAPTURE = (WM_USER + 128 + 32 + 3);
        public const int MSG_APPLY_AUDIOSETTING = (WM_USER + 128 + 32 + 11);
        public const int MSG_AUDIODEVICESLIST_CHANGED = (WM_USER + 128 + 32 + 12);
        public const int MSG_NETWORK_STATUS = (WM_USER + 128 + 32 + 30);

        public const int MSG_NO_AUDIO_CONF = (WM_USER + 128 + 32 + 29);
        public const int MSG_AUDIO_DEVICE_RESTABLISHED = (WM_USER + 128 + 32 + 35);

        public const int MSG_UPDATE_AUDIO_HANDSFREE = (WM_USER + 128 + 32 + 16);
        public const int MSG_NO_HP = (WM_USER + 128 + 32 + 8);
        public const int MSG_NO_MIC = (WM_USER + 128 + 32 + 9);

        /// <summary>
        /// Holds the VVXServer.Dic.Messages resources; processNetworkStatus reads LINK_DOWN from it
        /// in the current UI culture.
        /// </summary>
        private System.Resources.ResourceManager resManager;

        /// <summary>
        /// Zero suppresses the matching notice and any other value allows it. They are static so
        /// that setMessValues can change them without a form instance.
        /// </summary>
        public static int messMicro = -1;
        public static int messSpeaker = -1;
        private static readonly object messLock = new object();

        public static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Sets both flags as a pair under the same lock the handlers use, so a check and its send
        /// never straddle a change; for example, setMessValues(0) silences both notices.
        /// </summary>
        public static void setMessValues(int val)
        {
            lock (messLock)
            {
                messMicro = val;
                messSpeaker = val;
            }
        }

        /// <summary>
        /// Runs on the thread that owns the window, so the handlers below execute one at a time in
        /// message order.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message msg)
        {
            string message;
            switch (msg.Msg)
            {
                // Hook and mute events map to codes 200 to 203 in declaration order; the two mute
                // cases also pass the state to WrapperNotifyMicrophoneMute, 1 for muted and 0 for
                // unmuted.
                case MM_AUDIO_HANDSET_ON_HOOK:
                    {
                        log.Info("Received  MM_AUDIO_HANDSET_ON_HOOK evt");
                        AudioHandsetManager.sendAudioHandsetMessage(200);
                        break;
                    }
                case MM_AUDIO_HANDSET_OFF_HOOK:
                    {
                        log.Info("Received  MM_AUDIO_HANDSET_OFF_HOOK evt");
                        AudioHandsetManager.sendAudioHandsetMessage(201);
                        break;
                    }
                case MM_AUDIO_HANDSET_ON_MUTE:
                    {
                        log.Info("Received  MM_AUDIO_HANDSET_ON_MUTE evt");
                        AudioHandsetManager.sendAudioHandsetMessage(202);
                        AudioHandsetManager.WrapperNotifyMicrophoneMute(1);
                        break;
                    }
                case MM_AUDIO_HANDSET_OFF_MUTE:
                    {
                        log.Info("Received  MM_AUDIO_HANDSET_OFF_MUTE evt");
                        AudioHandsetManager.sendAudioHandsetMessage(203);
                        AudioHandsetManager.WrapperNotifyMicrophoneMute(0);
                        break;
                    }
                case MSG_UPDATE_AUDIO_HANDSET:
                    {
                        // Properties are reloaded from the ini file before reconnecting, so the
                        // PBX connection picks up the updated audio settings.
                        SqualePcmmManager.instance().loadaudioproperties(AudioManager.iniFileName);
                        SqualePcmmManager.instance().connectToPbxWithParam();
                        break;
                    }
                case MSG_UPDATE_AUDIO_HANDSET_CAPTURE:
                    {
                        AudioHandsetManager.initAndActivateAudioHandset(); 
                        break;
                    }
                case MSG_NO_HP:
                    {
                        // The notice is sent only when messSpeaker is nonzero and the websocket
                        // reports an open connection; otherwise the event is only logged.
                        lock (messLock)
                        {
                            log.Info("Received  MSG_NO_HP evt with messSpeaker=" + messSpeaker);
                            bool wsConnectionOk = WSManager.instance().isConnectionOpen();
                            if ((messSpeaker != 0) && wsConnectionOk)
                            {
                                log.Info("Received  MSG_NO_AUDIO_HP evt.");
                                message = "MSG_NO_AUDIO_HP";
                                WSManager.instance().sendData(message);
                            }
                        }
                        break;
                    }
                case MSG_NO_MIC:
                    {
                        // Same gating as the speaker case, but using messMicro.
                        lock (messLock)
                        {
                            log.Info("Received  MSG_NO_MIC evt with messMicro=" + messMicro);
                            bool wsConnectionOk = WSManager.instance().isConnectionOpen();
                            if ((messMicro != 0) && wsConnectionOk)
                            {
                                log.Info("Received  MSG_NO_AUDIO_MIC evt.");
                                message = "MSG_NO_AUDIO_MIC";
                                WSManager.instance().sendData(message);
                            }
                        }
                        break;
                    }
                case MSG_NO_AUDIO_CONF:
                    {
                        // Unlike the device notices, this one is sent without checking the flags
                        // or whether the connection is open.
                        lock (messLock)
                        {
                            log.Info("Received  MSG_NO_AUDIO_CONF evt.");
                            message = "MSG_NO_AUDIO_CONF";
                            WSManager.instance().sendData(message);
                        }
                        break;
                    }
                case MSG_APPLY_AUDIOSETTING:
                    {
                        log.Info("Received  MSG_APPLY_AUDIOSETTING evt.");

                        // Sequence matters: the local settings file under LOCALAPPDATA is sent
                        // first, then properties are reloaded from AudioManager.iniFileName, and
                        // only then is the handset reinitialized with them.
                        AudioManager.sendLocalAudioSettings(System.Environment.GetEnvironmentVariable("LOCALAPPDATA") + "\\RenbeZa Enterprise\\IP Desktop Softphone\\config\\audio-settings.ini");

                        SqualePcmmManager.instance().loadaudioproperties(AudioManager.iniFileName);
                        AudioHandsetManager.initAndActivateAudioHandset();
                        break;
                    }
                case MSG_AUDIODEVICESLIST_CHANGED:
                    {
                        try
                        {
                            // The interface is refreshed only if a settings form is open; an
                            // exception from reloading is logged so the window procedure still
                            // reaches the base call.
                            if (AudioManager.audioSettingsForm != null)
                            {
                                AudioManager.audioSettingsForm.reloadInterface();
                            }
                        }
                        catch (Exception e)
                        {
                            log.Error("received MSG_AUDIODEVICESLIST_CHANGED but error occured: " + e.Message);
                        }

                        break;
                    }

                case MSG_AUDIO_DEVICE_RESTABLISHED:
                    {
                        // restart audio

                        log.Info("send MSG_AUDIO_RESTABLISHED");
                        message = "MSG_AUDIO_RESTABLISHED";

                        WSManager.instance().sendData(message);

                        // After device recovery is reported, a PBX connection is made only when
                        // the user agent is not already connected, which avoids opening a second
                        // one.
                        if (!SqualePcmmManager.instance().isUaConnected())
                        {
                            SqualePcmmManager.instance().connectToPbxWithParam();
                        }
                        break;
                    }
               
                case MSG_NETWORK_STATUS:
                    {
                        // process network detection status
                        int networkStatusValue = msg.WParam.ToInt32();
                        log.Info("Network status changed: " + networkStatusValue + "last status " + NetworkDetectionManager.getNetworkLastStatus());
                        processNetworkStatus(networkStatusValue);
                        break;
                    }
            }
            // Executes the base WndProc method.
            base.WndProc(ref msg);
        }


        /// <summary>
        /// process network detection
        /// </summary>
        /// <param name="value">
        /// status value
        /// </param>
        private void processNetworkStatus(int value)
        {
            // Acts only on a change to status 0: value 0 when the last status is nonzero shows the
            // toast and stops the application, while value 0 with last status 0, or any nonzero
            // value, does nothing. The last status is not updated here.
            if ((value == 0) && (value != NetworkDetectionManager.getNetworkLastStatus()))
            {
                // An exception from the toast is logged as an unsupported platform, and the
                // application stops all the same.
                try
                {
                    string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    // The logo is referenced as a file URI to the PNG in the executable's
                    // directory.
                    var iconUrl = "file:///" + path + "\\ipsoftphone.png";
                    log.Info("view Network toaster");
                    new ToastContentBuilder()
                        .AddArgument("conversationId", 9813)
                        .AddText(resManager.GetString("LINK_DOWN", Thread.CurrentThread.CurrentUICulture)).AddAppLogoOverride(new Uri(iconUrl), ToastGenericAppLogoCrop.Circle)
                        .Show(toast =>
                        {
                            // The toast expires ten seconds after it is shown.
                            toast.ExpirationTime = DateTime.Now.AddSeconds(10);
                        });


                    ToastNotificationManagerCompat.OnActivated += ToastNotificationManagerCompat_OnActivated;

                }
                catch (Exception)
                {
                    log.Error("ToastContentBuilder not supported on this platform");
                }
                WSApplicationContext.instance().AutoStop();
            }
        }

        /// <summary>
        /// Left empty, so activating the toast triggers no action.
        /// </summary>
        private void ToastNotificationManagerCompat_OnActivated(ToastNotificationActivatedEventArgsCompat e)
        {
        }
    }
}
