/*
 * Sends the softphone's audio and PBX-link operations as messages to a remote VVX server through
 * the WSManager singleton, and turns that server's callbacks back into controller and main-window
 * actions. initializeManager registers the static wsManagerCallback with this instance as its
 * context object, reads the server host from a native call and connects. The callback then drives
 * a sequence: on connect it requests the remote version, and once the version is accepted it sets
 * versionChecked, initializes the remote side from configuration and asks the controller to
 * reconnect to the PBX. On a wrong version it pushes install packages to the server instead. Most
 * overrides forward one send call to WSManager, and several are empty or return fixed values.
 */
using System;
using System.Reflection;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using log4net;
using log4net.Config;
using AlsaVo;
using WSVVXManager;

namespace TALVARIAMainForm
{
    /// <summary>
    /// Only versionChecked is kept as per-instance state; all other state lives in the WSManager,
    /// controller and configuration singletons.
    /// </summary>
    public class VDISqualeManager : AbstractSqualeManager
    {

        // Obtain a reference to the current class logger : console + file
        public static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Callback codes tested in wsManagerCallback; a code with no matching branch, such as 7,
        /// is ignored and still returns 0.
        /// </summary>
        private const int WS_CB_CONNECTED = 0;
        private const int WS_CB_DISCONNECTED = 1;
        private const int WS_CB_VERSION_CHECKED = 2;
        private const int WS_CB_WRONG_VERSION = 3;
        private const int WS_CB_CLOSED = 4;
        private const int WS_CB_PCMM_DATA = 5;
        private const int WS_CB_NOELED = 6;
        private const int WS_CB_NOETERM = 8;
        private const int WS_CB_AUDIO_HANDSET = 9;
        private const int WS_CB_UPDATE_AUDIO_SETTINGS = 10;
        private const int WS_CB_DEVICE_NOTIFICATION = 11;
        private const int WS_CB_NO_AUDIO_DEVICES = 12;
        private const int WS_CB_NO_AUDIO_HP = 13;
        private const int WS_CB_NO_AUDIO_MIC = 14;
        private const int WS_CB_NO_CONFIGURED_AUDIO_DEVICE = 15;
        private const int WS_CB_RESTART = 16;

        /// <summary>
        /// COMMAND_CONNECTION_BROKEN is passed as a command to pcmmCallbackOnMainThread, while the
        /// NOE_ values go to noeParserCallbackOnMainThread or sendNOEMessage.
        /// </summary>
        private const int COMMAND_CONNECTION_BROKEN = 12;
        private const int NOE_LED = 89;
        private const int NOE_TERMINAL = 109;
        private const int NOE_NO_AUDIO_DEVICE = 1213;
        private const int NOE_NO_RING_DEVICE = 1219;
        /// <summary>
        /// Device notifications that start with this text set isHP to true before the device name
        /// is passed to the main window.
        /// </summary>
        private const string UNMUTE_PREFIX = "##AudioNotification2##";

        /// <summary>
        /// Set to true only in the WS_CB_VERSION_CHECKED branch and never cleared here, so later
        /// connects skip the version query; it also gates loadAudioProps.
        /// </summary>
        public bool versionChecked;
        private WSManagerCallbackDelegate wsManagerCallbackDelegate;

        public delegate void WSManagerCallbackDelegate(int code, object obj, byte[] data, object data2);

        /// <summary>
        /// Returns a pointer to a UTF-16 string, which getServerHost reads.
        /// </summary>
        [DllImport("MiscellaneousNativeLib.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GetVDIServerHost();

        #region abstract method override

        /// <summary>
        /// A null value stays null instead of being decoded, and the uint is cast unchecked, so
        /// 4294967295 reaches the server as -1.
        /// </summary>
        public override bool pcmmNoeSndNotify(byte evtopcode, short objid, byte index, byte[] value, uint contextorslidebarvalue, byte iRoutingCode)
        {
            log.Info("pcmmNoeSndNotify");
            string valueStr = value == null ? null : Encoding.UTF8.GetString(value);
            WSManager.instance().sndPcmmNoeNotify(evtopcode, objid, index, valueStr, (int)contextorslidebarvalue, iRoutingCode);
            return true;
        }

        /// <summary>
        /// Forwards without waiting for a result and always reports true.
        /// </summary>
        public override bool pcmmDtlsManagerCmd(int cmd, int param)
        {
            WSManager.instance().sndPcmmDtlsManagerCmd(cmd, param);
            return true;
        }

        /// <summary>
        /// The test runs on the helper side (VVXServer plays the sound on its device), so this
        /// reports success without doing anything locally.
        /// </summary>
        public override bool pcmmTestSpeaker(bool start_test, byte[] devicename, byte[] soundpath)
        {
            // Both byte buffers are decoded as UTF-8 and trailing NULs are trimmed, so a
            // zero-padded "Speakers\0\0" is sent as "Speakers"; a null buffer makes GetString
            // throw ArgumentNullException.
            WSManager.instance().sndTestSpeaker(start_test, Encoding.UTF8.GetString(devicename).TrimEnd('\0'), Encoding.UTF8.GetString(soundpath).TrimEnd('\0'));
            return true;
        }

        /// <summary>
        /// Nothing is sent for the microphone test; it only reports true.
        /// </summary>
        public override bool pcmmTestMicrophone(bool start_test, byte[] devicename)
        {
            return true;
        }

        /// <summary>
        /// Fixed value, independent of any configuration.
        /// </summary>
        public override int geterMgrflagsEnable()
        {
            return 1;
        }

        /// <summary>
        /// The callback is registered before connecting so the first connected event reaches
        /// wsManagerCallback with this instance. True is returned without checking the connection;
        /// how it went is reported later through the callback codes.
        /// </summary>
        public override bool initializeManager()
        {
            log.Info("initializeManager");

            WSManager man = WSManager.instance();
            man.registerCallback(wsManagerCallback, this);


            string host = getServerHost();
            int port = TALVARIAMainConfiguration.instance().vdiport;
            bool secure = Convert.ToBoolean(TALVARIAMainConfiguration.instance().vdisecure);
            connectToVVXServer(host, port, secure);

            return true;
        }

        /// <summary>
        /// Static entry point for every WSManager event; obj is the context given at registration.
        /// If obj is not a VDISqualeManager, nothing is dispatched and 0 is still returned.
        /// </summary>
        public static int wsManagerCallback(int code, object obj, byte[] data, IntPtr data2)
        {
            log.Info("VDISqualeManager.wsManagerCallback");

            VDISqualeManager thisObj = obj as VDISqualeManager;

            if (thisObj != null)
            {
                if (code == WS_CB_CONNECTED)
                {
                    log.Info("WS connected => checking version " + thisObj.versionChecked);
                    // The first connect triggers the version query. A reconnect after the version
                    // was accepted goes straight to initialization and PBX reconnection.
                    if (!thisObj.versionChecked)
                    {
                        thisObj.getRemoteVersion();
                    }
                    else
                    {
                        initPcmmAndReconnectToPbx(thisObj);
                    }
                }
                else if (code == WS_CB_VERSION_CHECKED)
                {
                    log.Info("VVX version checked successfully");
                    thisObj.versionChecked = true;
                    initPcmmAndReconnectToPbx(thisObj);
                }

                else if (code == WS_CB_WRONG_VERSION)
                {
                    log.Info("WS connected => wrong version ");

                    // The application install is sent before the MSI. versionChecked stays false,
                    // so the next connect queries the version again.
                    WSManager.instance().sendAppliInstallToVxxServer();

                    WSManager.instance().sendMsiToVxxServer();
                }

                else if (code == WS_CB_DISCONNECTED || code == WS_CB_CLOSED)
                {
                    log.Info("WS disconnected");
                    // Both disconnect and close are reported to the controller as the same
                    // connection-broken command, with data2 as its payload.
                    TALVARIAMainController.instance().pcmmCallbackOnMainThread(COMMAND_CONNECTION_BROKEN, data2);
                }
                else if (code == WS_CB_PCMM_DATA)
                {
                    log.Info("WS Pcmm data");
                    if (data != null)
                    {
                        // The first byte is the command and the rest is passed as a pointer. For
                        // data {7, 1, 2}, cmd is 7 and dataIn points at the byte 1. A one-byte
                        // array gives IntPtr.Zero. The array is pinned only while the fixed block
                        // runs.
                        int cmd = data[0];
                        unsafe
                        {
                            fixed (byte* p = data)
                            {
                                IntPtr dataIn = IntPtr.Zero;
                                if (data.Length > 1)
                                {
                                    dataIn = (IntPtr)(p + 1);
                                }

                                TALVARIAMainController.instance().pcmmCallbackOnMainThread(cmd, dataIn);
                            }
                        }
                    }
                }
                else if (code == WS_CB_NOELED)
                {
                    log.Info("WS NOE LED");
                    TALVARIAMainController.instance().noeParserCallbackOnMainThread(NOE_LED, data2, 0);
                }
                else if (code == WS_CB_NOETERM)
                {
                    log.Info("WS NOE_TERMINAL");
                    TALVARIAMainController.instance().noeParserCallbackOnMainThread(NOE_TERMINAL, data2, 0);
                }
                else if (code == WS_CB_AUDIO_HANDSET)
                {
                    log.Info("WS CB_AUDIOHANDSET");
                    // For this code data2 carries an integer handset event, not a pointer.
                    int param = data2.ToInt32();
                    thisObj.processAudioHandsetCBMessage(param);
                }
                else if (code == WS_CB_UPDATE_AUDIO_SETTINGS)
                {
                    log.Info("WS_CB_UPDATE_AUDIO_SETTINGS");
                    thisObj.updateAudioSettings();
                    // After the settings reload, the handsfree status stored in the model is cast
                    // to loudSpeakerState so the icon matches it.
                    var loudspeakerStatus = (loudSpeakerState)TALVARIAMainController.instance().talvariaModel.handsfreeStatus;
                    TALVARIAMainController.instance().updateLoudSpeakerIconState(loudspeakerStatus);
                    if (TALVARIAMainController.instance().isRinging)
                    {
                        // updating the loudspeaker renders the ringing useless, so we have to start it again.
                        TALVARIAMainController.instance().playRingingOnConfiguredDevices(TALVARIAMainController.RING_SOUND);
                    }
                }
                else if (code == WS_CB_DEVICE_NOTIFICATION)
                {
                    var isHP = false;
                    // The payload is decoded as ASCII; the result is the device friendly name once
                    // the prefix length has been removed.
                    var msg = Encoding.ASCII.GetString(data);
                    if (msg.StartsWith(UNMUTE_PREFIX))
                    {
                        //this is unmute
                        isHP = true;
                    }
                    var deviceFriendlyName = msg.Substring(UNMUTE_PREFIX.Length);  // strip prefix from message
                    TALVARIAMainController.instance().mainTALVARIAWindow.NotifyDeviceSoundless(deviceFriendlyName, isHP);
                }
                else if (code == WS_CB_NO_AUDIO_DEVICES)
                {
                    log.Info("WS_CB_NO_AUDIO_DEVICES");
                    // neither headphone nor microphone connected : ua is displayed "NO AUDIO DEVICE AVAILABLE"
                    TALVARIAMainController.instance().sendNOEMessage(NOE_NO_AUDIO_DEVICE);
                }
                else if (code == WS_CB_NO_AUDIO_HP)
                {
                    log.Info("WS_CB_NO_AUDIO_HP");
                    // headphone not connected
                    var mainWindow = TALVARIAMainController.instance().mainTALVARIAWindow;
                    // The argument true marks the headphone as missing; the microphone branch
                    // below passes false.
                    mainWindow.NotifyDeviceMissing(true);
                }
                else if (code == WS_CB_NO_AUDIO_MIC)
                {
                    log.Info("WS_CB_NO_AUDIO_MIC");
                    // microphone not connected
                    TALVARIAMainController.instance().mainTALVARIAWindow.NotifyDeviceMissing(false);
                }
                else if (code == WS_CB_NO_CONFIGURED_AUDIO_DEVICE)
                {
                    // Reported to the controller as a NOE message, with no log line, when no ring
                    // device is configured.
                    TALVARIAMainController.instance().sendNOEMessage(NOE_NO_RING_DEVICE);
                }
                else if (code == WS_CB_RESTART)
                {
                    log.Info("WS_CB_RESTART");
                    TALVARIAMainController.instance().restartIpDesktopSoftphone();
                }
            }
            // The return value is 0 for every code.
            return 0;
        }

        /// <summary>
        /// Reads six configuration values and passes them to initializePcmm in this order.
        /// Initialization is sent before the controller reconnects, so the remote side is set up
        /// before the PBX connect is requested.
        /// </summary>
        private static void initPcmmAndReconnectToPbx(VDISqualeManager thisObj)
        {
            TALVARIAMainConfiguration configuration = TALVARIAMainConfiguration.instance();
            int selected = configuration.aom1type;
            int fsneEnabled = configuration.fsneenabled;
            int httpstftpmode = configuration.tftpHttpsOrder;
            string port = configuration.httpsPort;
            string lanpbxremotepathd = configuration.lanpbxPath;
            int bypassname = configuration.bypassHostnameCheck;

            thisObj.initializePcmm(selected, fsneEnabled, httpstftpmode, port, lanpbxremotepathd, bypassname);
            TALVARIAMainController.instance().reconnectToConfiguredPbx();
        }

        /// <summary>
        /// The security level is set before initWSManager and connect so that it applies to this
        /// connection. True is returned whatever the outcome.
        /// </summary>
        public bool connectToVVXServer(string host, int port, bool secure)
        {
            log.Info("connectToVVXServer");
            WSManager man = WSManager.instance();
            man.setSecurityLevel(TALVARIAMainConfiguration.instance().vdisecuritylevel);
            man.initWSManager(host, port, secure);
            man.connect();
            return true;
        }

        private string getServerHost()
        {
            // Reads UTF-16 characters up to the first NUL; a zero pointer gives a null host.
            string host = Marshal.PtrToStringUni(GetVDIServerHost());
            return host;
        }

        /// <summary>
        /// All parameters go unchanged to setSkinVtaType; the result is always true.
        /// </summary>
        public override bool initializePcmm(int aom_selected, int fsne_enabled, int httpstftpmode, string port, string lanpbxremotepathd, int bypass_name)
        {
            log.Info("initializePcmm");
            setSkinVtaType(aom_selected, fsne_enabled, httpstftpmode, port, lanpbxremotepathd, bypass_name);
            return true;
        }

        public override void setSkinVtaType(int aom_selected, int fsne_enabled, int httpstftpmode, string port, string lanpbxremotepathd, int bypass_name)
        {
            log.Info("setSkinVtaType");
            // The AOM count comes from configuration and is sent to the remote side.
            // setNbConfiguredAomsToSquale is also called on StandardSqualeManager.
            int nbAoms = TALVARIAMainConfiguration.instance().getNbConfiguredAoms();
            StandardSqualeManager.setNbConfiguredAomsToSquale();

            // The DTLS password is decrypted locally and sent in plain form together with the
            // certificate name. fsne_enabled becomes a bool, so 0 gives false and any nonzero
            // value, such as 2, gives true.
            String dtlsPassDecrypted = AbstractSqualeManager.GetDtlsPassFromFileAndDecrypt();
            var fingerprintFilename = TALVARIAMainConfiguration.instance().certificateName;

            WSManager.instance().sndPcmmInitialize(
                aom_selected,
                Convert.ToBoolean(fsne_enabled),
                nbAoms,
                httpstftpmode,
                port,
                lanpbxremotepathd,
                bypass_name,
                dtlsPassDecrypted,
                fingerprintFilename);
        }

        /// <summary>
        /// No interface is held locally, so there is nothing to release.
        /// </summary>
        public override void deleteInterface()
        {

        }

        /// <summary>
        /// The restart is carried out by the remote server.
        /// </summary>
        public override void SendRestart()
        {
            WSManager man = WSManager.instance();
            man.sndRestart();
        }

        /// <summary>
        /// local_ip_address is not forwarded; only cpu, tftp, mac and protectedmode are sent.
        /// </summary>
        public override bool connect(string local_ip_address, string cpu, string tftp, string mac, bool protectedmode)
        {
            log.Info("snd connect to pbx");
            WSManager man = WSManager.instance();
            man.sndPcmmConnect(cpu, tftp, mac, protectedmode);
            return true;
        }

        /// <summary>
        /// The wait flag is ignored, and the result is always true.
        /// </summary>
        public override bool disconnect(bool wait_for_ua_being_released_by_pbx)
        {
            log.Info("snd disconnect to pbx");
            WSManager man = WSManager.instance();
            man.sndPcmmDisconnect();
            return true;
        }

        /// <summary>
        /// The link state is not tracked here, so the answer is always false.
        /// </summary>
        public override bool isUaConnected()
        {
            return false;
        }

        public override void loudSpeaker(bool handsfree)
        {
            log.Info("loudSpeaker: " + handsfree);
            WSManager man = WSManager.instance();
            man.sndLoudSpeaker(handsfree);
        }

        public override void muteMic(bool mute)
        {
            log.Info("muteMic: " + mute);
            WSManager man = WSManager.instance();
            man.sndMuteMic(mute);
        }

        /// <summary>
        /// Saving does nothing locally, while restoring is delegated to the remote server.
        /// </summary>
        public override void saveRingingDevicesSystemVolumes()
        {
        }

        public override void restoreRingingDevicesSystemVolumes()
        {
            WSManager.instance().restoreRingingDevicesSystemVolumes();
        }

        /// <summary>
        /// These audio device hooks have no local work in this manager.
        /// </summary>
        public override void applyRingingDevicesSystemVolumes() { }
        public override void initAudioDevices() { }
        public override void searchForCask() { }
        public override void getDefaultCommunicationDevices() { }

        public override void setMacAndPseudoMacAddresses(String realmac, String pseudomac)
        {
            log.Info("setMacAndPseudoMacAddresses");
            WSManager man = WSManager.instance();
            man.setMacAndPseudoMacAddresses(realmac, pseudomac);
        }

        /// <summary>
        /// The inifile argument is ignored. Before the version has been accepted, this call sends
        /// nothing.
        /// </summary>
        public override void loadAudioProps(string inifile)
        {
            log.Info("loadAudioProps");
            if (versionChecked)
            {
                WSManager man = WSManager.instance();
                man.sndPcmmLoadAudioProps();
            }
        }

        /// <summary>
        /// No local notification is produced.
        /// </summary>
        public override void sendHPVolumeNotificationIfMuted() { }

        /// <summary>
        /// The remote side releases the UA link.
        /// </summary>
        public override void releaseUaLink()
        {
            log.Info("releaseUaLink");
            WSManager man = WSManager.instance();
            man.sndPcmmReleaseUaLink();
        }

        /// <summary>
        /// Sends only the request; the callback's version codes are where a result is acted on.
        /// </summary>
        private void getRemoteVersion()
        {
            WSManager man = WSManager.instance();
            man.getVxxVersion();
        }

        /// <summary>
        /// The INI file is pushed to the remote server on request.
        /// </summary>
        public void sendIniFile()
        {
            log.Info("sendIniFile");
            WSManager man = WSManager.instance();
            man.sendIniFileToVxxServer();
        }

        public override void displayAudioSettingsForm()
        {
            log.Info("displayAudioSettingsForm");
            WSManager man = WSManager.instance();
            man.sndDisplayAudioSettings();
        }

        public override void exitAudioSettingsForm()
        {
            log.Info("exitAudioSettingsForm");
            WSManager man = WSManager.instance();
            man.sndCloseAudioSettings();
        }


        /// <summary>
        /// INI_LOCATION is joined to the file name with no separator, so "C:\cfg\" gives
        /// "C:\cfg\audio-settings.ini.tmp". An unset variable concatenates as empty and gives a
        /// relative name. The temporary file's values are stored, restored as the user's audio
        /// config, and then the main configuration is read again.
        /// </summary>
        private void updateAudioSettings()
        {
            log.Info("updateAudioSettings");
            string iniTempFile = Environment.GetEnvironmentVariable("INI_LOCATION") + "audio-settings.ini.tmp";
            IniFile iniFile = new IniFile(iniTempFile);
            Dictionary<string, object> config = AudioSettingsConfiguration.instance().storeUserAudioConfig(iniFile);
            AudioSettingsConfiguration.instance().restoreUserAudioConfig(config, null, true);
            AudioSettingsConfiguration.instance().ReadMainConfiguration();
        }

        /// <summary>
        /// An empty string is always sent as the third argument.
        /// </summary>
        public void audioHandsetNotifyAction(int action, int value)
        {
            WSManager man = WSManager.instance();
            man.sndAudioHandsetAction(action, value, "");
        }

        // Responses to events coming from Voip Hal Simulator (VVX AS)
        private void processAudioHandsetCBMessage(int code)
        {
            // Maps the handset event code to the matching main-window handler; codes outside the
            // four handset cases are ignored.
            MainWindow mainWindow = TALVARIAMainController.instance().getMainWindow();

            switch (code)
            {
                // Handset events
                case (int)noeCallbackCodes.AUDIOHANDSET_ON_HOOK:
                    mainWindow.onAudioHandsetHookDown();
                    break;

                case (int)noeCallbackCodes.AUDIOHANDSET_OFF_HOOK:
                    mainWindow.onAudioHandsetHookUp();
                    break;

                case (int)noeCallbackCodes.AUDIOHANDSET_ON_MUTE:
                    mainWindow.onAudioHandsetOnMute();
                    break;

                case (int)noeCallbackCodes.AUDIOHANDSET_OFF_MUTE:
                    mainWindow.onAudioHandsetOffMute();
                    break;

                default: break;
            }
        }
        #endregion abstract method override

        #region Unused methods
        /// <summary>
        /// Callbacks arrive through wsManagerCallback instead, so this fixed result is returned.
        /// </summary>
        public override long squaleInstanceCallback(int actiontype, IntPtr param)
        {
            return 0;
        }
        /// <summary>
        /// Device selection is not handled here; both setters report false.
        /// </summary>
        public override bool setVoiceRenderDevice(IntPtr data) { return false; }
        public override bool setVoiceCaptureDevice(IntPtr data) { return false; }
        #endregion Unused methods
    }
}
