using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using AlsaVo;
using log4net;
using ZalmeTro;

namespace TALVARIAMainForm
{
    /// <summary>
    /// Joins the main window, the phone engine (standard or VDI squale manager) and the REST
    /// service, and turns the engine's callbacks into window messages and model state.
    /// </summary>
    public class TALVARIAMainController : IRestServerCallback
    {
        public static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static TALVARIAMainController myInstance = null;

        public MainWindow mainTALVARIAWindow;
        public TALVARIAModels talvariaModel;
        public AbstractSqualeManager squaleManager;
        public bool isRinging;
        private bool ringSoundOn, ringStepOn;
        private string ringSoundFile, ringingDevice;
        public bool applyCadence;
        /// <summary>
        /// The ring sound of the install folder's sounds (those pushed to VVXServer in VDI mode).
        /// </summary>
        public static readonly string RING_SOUND = Path.Combine(Application.StartupPath, "sounds", "ring.wav");
        internal Cadence cadence = new Cadence();
        private Timer cadenceTimer = new Timer();
        private int cadenceStep;
        private int connectionAttempts;
        private bool stopped;

        public static TALVARIAMainController instance()
        {
            if (myInstance == null)
                myInstance = new TALVARIAMainController();
            return myInstance;
        }

        private TALVARIAMainController()
        {
            cadence.initCadence();
            cadenceTimer.Tick += (s, e) => nextCadenceStep();
        }

        /// <summary>
        /// Opens the main window with its phone display and add-on module panel, chooses the phone
        /// engine from the configuration, starts the REST service and the network watch, and
        /// connects to the PBX (in VDI mode once VVXServer has answered).
        /// </summary>
        public MainWindow start()
        {
            TALVARIAMainConfiguration configuration = TALVARIAMainConfiguration.instance();
            mainTALVARIAWindow = new MainWindow();
            talvariaModel = new TALVARIAModels(mainTALVARIAWindow);
            if (configuration.vdiMode)
                squaleManager = new VDISqualeManager();
            else
                squaleManager = new StandardSqualeManager();
            log.Info("start, vdi mode = " + configuration.vdiMode);

            NOEManager noeManager = mainTALVARIAWindow.noeManager;
            noeManager.registerNoeCallback();
            mainTALVARIAWindow.aomUserControl.registerNoeCallback();
            noeManager.setSqualeManager(squaleManager);
            noeManager.registerNotificationListener(mainTALVARIAWindow);
            noeManager.mainTalvariaFormHandle = mainTALVARIAWindow.Handle;
            talvariaModel.generalState = talvariaGeneralState.DISCONNECTED;

            CallService.registerCallBack(this);
            CallService.startService();

            NetworkDetectionManager.init(mainTALVARIAWindow.Handle);
            NetworkDetectionManager.startDetectingChanges();

            if (squaleManager.initializeManager() && !configuration.vdiMode)
                reconnectToConfiguredPbx();
            return mainTALVARIAWindow;
        }

        public MainWindow getMainWindow()
        {
            return mainTALVARIAWindow;
        }

        /// <summary>
        /// The MAC and IP addresses of this machine go to the engine, then it connects to the
        /// configured PBX. In VDI mode this comes on the websocket's thread.
        /// </summary>
        public void reconnectToConfiguredPbx()
        {
            if (onMainThread(reconnectToConfiguredPbx))
                return;
            TALVARIAMainConfiguration configuration = TALVARIAMainConfiguration.instance();
            string mac = MacIdManager.macId(0);
            string pseudoMac = MacIdManager.macId(configuration.sharedMode);
            string localIp = MacIdManager.localIpAddress(configuration.pbxAddress);
            log.Info("reconnectToConfiguredPbx " + configuration.pbxAddress + " from " + localIp + " mac " + mac);
            squaleManager.setMacAndPseudoMacAddresses(mac, pseudoMac);
            squaleManager.loadAudioProps(configuration.ini.path);
            talvariaModel.generalState = talvariaGeneralState.CONNECTING;
            squaleManager.connect(localIp, configuration.pbxAddress, configuration.tftpAddress, mac, configuration.protectedMode);
        }

        public void restartIpDesktopSoftphone()
        {
            if (onMainThread(restartIpDesktopSoftphone))
                return;
            log.Info("restartIpDesktopSoftphone");
            squaleManager.disconnect(false);
            reconnectToConfiguredPbx();
        }

        public void cleanStopOfApplication(bool exitApplication)
        {
            log.Info("cleanStopOfApplication " + exitApplication);
            // Exit closes the window, which asks for a clean stop again.
            if (stopped)
                return;
            stopped = true;
            stopRinging();
            NetworkDetectionManager.stopDetectingChanges();
            squaleManager.disconnect(false);
            squaleManager.deleteInterface();
            if (exitApplication)
                Application.Exit();
        }

        /// <summary>
        /// Runs fn on the main window's thread and waits for it, so that the engine's pointers stay
        /// valid while the window reads them. Once the application stops, the engine's late
        /// callbacks are dropped (true), the window being gone.
        /// </summary>
        private bool onMainThread(Action fn)
        {
            if (stopped)
                return true;
            if (mainTALVARIAWindow == null || !mainTALVARIAWindow.InvokeRequired)
                return false;
            mainTALVARIAWindow.Invoke(fn);
            return true;
        }

        /// <summary>
        /// NOE messages of the engine: the add-on module ones (98 to 107 but 104, the screen) to
        /// the add-on module panel, the others to the phone display; LEDs also to the model.
        /// </summary>
        public unsafe void noeParserCallbackOnMainThread(int code, IntPtr param, byte wparam)
        {
            if (onMainThread(() => noeParserCallbackOnMainThread(code, param, wparam)))
                return;
            IntPtr window = mainTALVARIAWindow.noeManager.Handle;
            if (code >= (int)noeCallbackCodes.NOE_MSG_CREATE_AOMEL && code <= (int)noeCallbackCodes.NOE_MSG_SET_AOM40 && code != (int)noeCallbackCodes.NOE_MSG_SET_SCREEN)
                window = mainTALVARIAWindow.aomUserControl.Handle;
            NOEManager.SendMessage(window, NOEManager.WM_USER + code, new IntPtr(wparam), param);
            if (code == (int)noeCallbackCodes.NOE_MSG_SET_LED && param != IntPtr.Zero)
                talvariaModel.setLedsStatus(*(C_leds_t*)param);
        }

        /// <summary>
        /// Status callbacks of the engine: the phone display shows the link states, the model
        /// follows the call.
        /// </summary>
        public void pcmmCallbackOnMainThread(int code, IntPtr param)
        {
            if (onMainThread(() => pcmmCallbackOnMainThread(code, param)))
                return;
            log.Info("pcmmCallback " + (pcmmCbMessagesCodes)code);
            if (code <= (int)pcmmCbMessagesCodes.UA_STOP_TONE)
                NOEManager.SendMessage(mainTALVARIAWindow.noeManager.Handle, NOEManager.WM_USER + NOEManager.NOE_MSG_PCMM_BASE + code, new IntPtr(code == (int)pcmmCbMessagesCodes.UA_RING_ON_OFF ? flag(param) : 0), param);
            switch ((pcmmCbMessagesCodes)code)
            {
                case pcmmCbMessagesCodes.UA_NOE_CONNECTED:
                    connectionAttempts = 0;
                    sendNOEMessage(NOEManager.WM_USER + NOEManager.NOE_MSG_UA_STATE_CONNECTED);
                    talvariaModel.generalState = talvariaGeneralState.IDLE;
                    break;
                case pcmmCbMessagesCodes.UA_REGISTERING_MODE:
                    sendNOEMessage(NOEManager.WM_USER + NOEManager.NOE_MSG_UA_STATE_CONNECTING, ++connectionAttempts);
                    talvariaModel.generalState = talvariaGeneralState.CONNECTING;
                    break;
                case pcmmCbMessagesCodes.UA_RESET:
                    sendNOEMessage(NOEManager.WM_USER + NOEManager.NOE_MSG_UA_STATE_RESETTING);
                    talvariaModel.generalState = talvariaGeneralState.CONNECTING;
                    break;
                case pcmmCbMessagesCodes.UA_LINK_DOWN:
                case pcmmCbMessagesCodes.UA_NO_CONNECT:
                    stopRinging();
                    sendNOEMessage(NOEManager.WM_USER + NOEManager.NOE_MSG_UA_STATE_DISCONNECTED);
                    talvariaModel.generalState = talvariaGeneralState.DISCONNECTED;
                    break;
                case pcmmCbMessagesCodes.UA_START_RTP:
                    stopRinging();
                    talvariaModel.rtpFlowStarted = true;
                    talvariaModel.isCallInProgress = true;
                    (squaleManager as VDISqualeManager)?.audioHandsetNotifyAction((int)audiohandset_action_code.AUDIOHANDSET_NOTIFY_CALL_CHANGE, 1);
                    talvariaModel.generalState = talvariaGeneralState.TALK;
                    break;
                case pcmmCbMessagesCodes.UA_STOP_RTP:
                    talvariaModel.rtpFlowStarted = false;
                    break;
                case pcmmCbMessagesCodes.UA_AUDIO_IDLE:
                    stopRinging();
                    talvariaModel.isCallInProgress = false;
                    (squaleManager as VDISqualeManager)?.audioHandsetNotifyAction((int)audiohandset_action_code.AUDIOHANDSET_NOTIFY_CALL_CHANGE, 0);
                    talvariaModel.rtpFlowStarted = false;
                    talvariaModel.generalState = talvariaGeneralState.IDLE;
                    break;
                case pcmmCbMessagesCodes.UA_RING_ON_OFF:
                    (squaleManager as VDISqualeManager)?.audioHandsetNotifyAction((int)audiohandset_action_code.AUDIOHANDSET_NOTIFY_RINGING_CHANGE, flag(param));
                    if (flag(param) != 0)
                    {
                        talvariaModel.generalState = talvariaGeneralState.SOUNDON;
                        playRingingOnConfiguredDevices(RING_SOUND);
                    }
                    else
                    {
                        stopRinging();
                        if (talvariaModel.generalState == talvariaGeneralState.SOUNDON)
                            talvariaModel.generalState = talvariaGeneralState.IDLE;
                    }
                    break;
                case pcmmCbMessagesCodes.UA_MUTE_ON_OFF:
                    talvariaModel.micMuted = flag(param) != 0;
                    (squaleManager as VDISqualeManager)?.audioHandsetNotifyAction((int)audiohandset_action_code.AUDIOHANDSET_NOTIFY_MIC_MUTE, flag(param));
                    mainTALVARIAWindow.adaptMuteButtonImages(talvariaModel.generalState);
                    break;
                case pcmmCbMessagesCodes.UA_SET_RING_CADENCE:
                    if (param != IntPtr.Zero)
                        setRingCadence(Marshal.ReadInt16(param));
                    break;
            }
        }

        /// <summary>
        /// The on/off byte that some status callbacks point to (0 without data).
        /// </summary>
        private static int flag(IntPtr param)
        {
            return param == IntPtr.Zero ? 0 : Marshal.ReadByte(param);
        }

        /// <summary>
        /// A window message of the phone display's own numbering (WM_USER + code), with no data.
        /// </summary>
        public void sendNOEMessage(int msg, int wparam = 0)
        {
            if (onMainThread(() => sendNOEMessage(msg, wparam)))
                return;
            NOEManager.SendMessage(mainTALVARIAWindow.noeManager.Handle, msg, new IntPtr(wparam), IntPtr.Zero);
        }

        public void set_Apply_Cadence(bool apply)
        {
            applyCadence = apply;
        }

        /// <summary>
        /// The PBX's ringing cadence (cadenceCode) for the next rings.
        /// </summary>
        public void setRingCadence(int type)
        {
            log.Info("setRingCadence " + type);
            applyCadence = false;
            cadence.initCadenceTimes(type);
            if (applyCadence)
                cadence.setSequenceForContinuousCadence(type, 0);
            cadence.displayCadences();
        }

        /// <summary>
        /// Rings soundFile on the configured ringing device following the cadence (sound on and
        /// off steps, repeated); without a cadence the sound stays on. The ringing-off key keeps
        /// it silent.
        /// </summary>
        public void playRingingOnConfiguredDevices(string soundFile)
        {
            log.Info("playRingingOnConfiguredDevices " + soundFile);
            ringSound(false);
            ringSoundFile = soundFile;
            ringingDevice = TALVARIAMainConfiguration.instance().ini.IniReadValue(AudioSettingsConfiguration.AUDIO_SECTION, "RingingDeviceName", "");
            isRinging = true;
            cadenceStep = -1;
            nextCadenceStep();
        }

        private void nextCadenceStep()
        {
            cadenceTimer.Stop();
            if (!isRinging)
                return;
            if (!cadence.isCadencesTimerSet())
            {
                ringSound(true);
                return;
            }
            do
            {
                cadenceStep++;
                if (cadenceStep >= Cadence.MAX_SEQUENCE || cadence.sequence[cadenceStep].time == -1)
                    cadenceStep = 0;
            } while (cadence.sequence[cadenceStep].time == 0);
            ringSound(cadence.sequence[cadenceStep].state);
            cadenceTimer.Interval = cadence.sequence[cadenceStep].time;
            cadenceTimer.Start();
        }

        public void stopRinging()
        {
            isRinging = false;
            ringSound(false);
            cadenceTimer.Stop();
        }

        /// <summary>
        /// A cadence step (stepOn: an on step) starts the ring sound anew, unless AudioConfManager
        /// pauses the ringing, or stops it: on the ringing device ([AudioVideoSettings]
        /// RingingDeviceName), through the speaker test of the engine (of VVXServer in VDI mode).
        /// </summary>
        public void ringSound(bool stepOn)
        {
            bool on = stepOn && !AudioConfManager.ringingPaused;
            ringStepOn = stepOn;
            if (!on && !ringSoundOn)
                return;
            ringSoundOn = on;
            squaleManager.pcmmTestSpeaker(on, Encoding.UTF8.GetBytes(ringingDevice + "\0"), Encoding.UTF8.GetBytes(ringSoundFile + "\0"));
        }

        /// <summary>
        /// The pause stops the ring sound; its end starts it again within an on step.
        /// </summary>
        public void ringingPauseChanged()
        {
            if (ringSoundOn != (ringStepOn && !AudioConfManager.ringingPaused))
                ringSound(ringStepOn);
        }

        public void updateLoudSpeakerIconState(loudSpeakerState state)
        {
            mainTALVARIAWindow.setHandsfreeStatus((int)state);
        }

        /// <summary>
        /// The settings password: true when passwords are off, already validated, or password
        /// matches the saved one.
        /// </summary>
        public bool checkSettingsPassword(string password)
        {
            if (!talvariaModel.passwordValidated)
                talvariaModel.passwordValidated = GlobalSettingsPasswordManager.checkPassword(password);
            return talvariaModel.passwordValidated;
        }

        public bool saveSettingsPassword(string password)
        {
            return GlobalSettingsPasswordManager.encryptAndSavePassword(password);
        }

        /// <summary>
        /// Assigns the PBX user extension (with its PIN) to this machine's MAC address through the
        /// PBX management's Java bridge.
        /// </summary>
        internal reassignCodes assignUserToThisComputer(string extension, string pin)
        {
            TALVARIAMainConfiguration configuration = TALVARIAMainConfiguration.instance();
            if (!JNIMcdoInterfaceWrapper.checkjava32Installed())
                return reassignCodes.REASSIGN_UNKOWN;
            JNIMcdoInterfaceWrapper.InitializeJVM();
            JNIMcdoInterfaceWrapper.attach();
            try
            {
                if (JNIMcdoInterfaceWrapper.connectToPbx(configuration.pbxAddress) != 0)
                    return reassignCodes.REASSIGN_PBX_CONNECT_FAILED;
                if (JNIMcdoInterfaceWrapper.getExtensionNodeNb(extension) < 0)
                    return reassignCodes.REASSIGN_INVALID_DIRECTORY_NB;
                if (JNIMcdoInterfaceWrapper.getUserMacAddress(extension, pin) == null)
                    return reassignCodes.REASSIGN_INVALID_USER_PIN;
                string mac = MacIdManager.macId(configuration.sharedMode);
                if (JNIMcdoInterfaceWrapper.getDirectoryNbFromMac(mac) == extension)
                    return reassignCodes.REASSIGN_ALREADY_ASSIGNED;
                if (JNIMcdoInterfaceWrapper.setUserMacAddress(extension, mac, pin) != 0)
                    return reassignCodes.REASSIGN_OPERATION_FAILED;
                return reassignCodes.REASSIGN_OK;
            }
            finally
            {
                JNIMcdoInterfaceWrapper.releaseConnection();
                JNIMcdoInterfaceWrapper.detach();
            }
        }

        /// <summary>
        /// A call action posted to the REST service, shown to the user on the main window.
        /// </summary>
        public void CallActionCb(CallData call)
        {
            if (onMainThread(() => CallActionCb(call)))
                return;
            mainTALVARIAWindow.NotifyCall(call.data1, call.data2, call.action);
        }
    }
}
