/*
 * Handles the single WebSocket client session of the local server. Text frames are JSON
 * PcmmMessage objects, and their numeric code selects a call into SqualePcmmManager, AudioManager,
 * AudioHandsetManager, WSManager or WSApplicationContext. Some codes only set flags that decide
 * what the next binary frame means: an installer package, an audio ini file or a sound file. A
 * second concurrent session is closed as soon as it opens. Helpers turn the running file version
 * into the installer's version format and delete a leftover installer and batch file from the
 * per-user config folder.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using System.Text.RegularExpressions;

using WebSocketSharp;
using WebSocketSharp.Server;

using static VVXServer.SqualePcmmManager;
using log4net;
using System.Web.Script.Serialization;
using System.Threading;


namespace VVXServer
{
    public class PcmmWSBehavior : WebSocketBehavior
    {
        /// <summary>
        /// Transfer flags are set by text codes and read by OnMessage when binary frames arrive.
        /// They are instance fields, so each belongs to this behavior instance and its session.
        /// </summary>
        public bool installNewVersion = false;
        public bool installVVXInProgress = false;
        public bool transfertFileInProgress = false;
        /// <summary>
        /// Unlike the install and ini flags, this flag is not cleared by a binary frame, so every
        /// binary frame between codes 27 and 28 is handled as a sound file.
        /// </summary>
        public bool transfertSoundFileInProgress = false;
        /// <summary>
        /// One static logger, named after PcmmWSBehavior, is shared by all instances.
        /// </summary>
        public static ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public PcmmWSBehavior()
        {

        }

        /// <summary>
        /// Sessions.Count already includes the session being opened, so a count above 1 means
        /// another client is connected, and this newer session is closed with ServerError.
        /// AudioManager is told the connection opened in both cases.
        /// </summary>
        protected override void OnOpen()
        {
            log.Info("WebSocket Open session count:" + Sessions.Count.ToString());
            if (Sessions.Count > 1)
            {
                log.Error("WebSocket already one session => closing");
                Sessions.CloseSession(this.ID, CloseStatusCode.ServerError, "One session max");
            }
            AudioManager.instance().setClientConnectionOpened();

        }

        protected override void OnClose(CloseEventArgs e)
        {
            log.Info("WebSocket Closed");
            // Runs on every session close, including the close of a rejected second session.
            AudioManager.instance().setClientConnectionClosed();
        }

        /// <summary>
        /// Binary frames are routed by the flags in priority order: pending install, then ini file,
        /// then sound file. Any other binary frame is only echoed to the console.
        /// </summary>
        protected override void OnMessage(MessageEventArgs e)
        {
            if (e.IsBinary)
            {
                log.Info("received data from socket:Binary data length" + e.RawData.Length.ToString() + " bytes");
                log.Info("received data from socket:Binary data");
                if (installNewVersion)
                {
                    // The flag is cleared before installing, so only the first binary frame after
                    // code 14 is treated as the installer.
                    installNewVersion = false;
                    // Copies the payload into a fresh array of the same length before handing it
                    // on.
                    byte[] bytesTransmitted = new byte[e.RawData.Length];
                    for (int i = 0; i < e.RawData.Length; i++)
                    {
                        bytesTransmitted[i] = e.RawData[i];
                    }                    
                    SqualePcmmManager.instance().installNewMsi(bytesTransmitted);

                    //restart agent by the watchdog end of current thread process                    
                    Thread.Sleep(4000);
                }
                else if(transfertFileInProgress)
                {
                    // Clearing the flag limits the ini payload to one frame. The audio handset is
                    // initialised and activated right after the settings are applied.
                    transfertFileInProgress = false;
                    byte[] bytesTransmitted = new byte[e.RawData.Length];
                    for (int i = 0; i < e.RawData.Length; i++)
                    {
                        bytesTransmitted[i] = e.RawData[i];
                    }
                    AudioManager.instance().getAudioSettings(bytesTransmitted);
                    AudioHandsetManager.initAndActivateAudioHandset();
                }
                else if(transfertSoundFileInProgress)
                {
                    byte[] bytesTransmitted = new byte[e.RawData.Length];
                    for (int i = 0; i < e.RawData.Length; i++)
                    {
                        bytesTransmitted[i] = e.RawData[i];
                    }
                    AudioManager.instance().getAndSetSoundFile(bytesTransmitted);
                }
                else
                {
                    // Unexpected binary data is printed as decimal byte values with no separator;
                    // for example, bytes 1, 2, 255 print as 12255.
                    for (int i = 0; i < e.RawData.Length; i++)
                    {
                        Console.Write((int)e.RawData[i]);
                    }
                    Console.WriteLine();
                }
            }
            else if (e.IsText)
            {

                // The DTLS passphrase is never written to the log.
                log.Info("received data from socket:Text data " + Regex.Replace(e.Data, "(\"dtls_pass\":\")(?:[^\"\\\\]|\\\\.)+", "$1******"));
                try
                {
                    // Any exception, from bad JSON or from a handler below, is caught and logged,
                    // so the session stays open. Unknown codes fall through the switch with no
                    // effect.
                    PcmmMessage query = new JavaScriptSerializer().Deserialize<PcmmMessage>(e.Data);
                    log.Info("received data from socket:Text data code = " + query.code);
                    switch (query.code)
                    {
                        // PCMM_INIT pushes all parameters before initialize so that it runs with
                        // them. Several fields carry other meanings here: cmd is the HTTPS/TFTP
                        // mode, device_name the HTTPS port, filename the remote path, param a
                        // boolean for bypassing the hostname check, and fingerprint_filename the
                        // certificate name.
                        case 0:
                            log.Info("received data from socket: PCMM_INIT");
                            SqualePcmmManager.instance().setSelectedAOM(query.aom_type, query.aom_count);
                            SqualePcmmManager.instance().setFsneEnabled(query.fsne_enable);

                            SqualePcmmManager.instance().setHttpsTftpMode(query.cmd);
                            SqualePcmmManager.instance().setHttpsPort(query.device_name);
                            SqualePcmmManager.instance().setLanpbxRemotePath(query.filename);
                            SqualePcmmManager.instance().setBypassHttpsHostnameCheck(Convert.ToBoolean(query.param));
                            SqualePcmmManager.instance().setDtlsPass(query.dtls_pass);
                            SqualePcmmManager.instance().setCertificateName(query.fingerprint_filename);

                            SqualePcmmManager.instance().initialize();
                            AudioManager.instance().requestAudioSettings();
                            break;
                        case 2:
                            log.Info("received data from socket: PCMM_CONNECT");
                            // Connection parameters are stored even when the connection is then
                            // refused for missing audio configuration.
                            SqualePcmmManager.instance().setConnectionParam(query.cpu, query.tftp, query.mac, query.start_test);
                            if (AudioManager.instance().isAudioConfDone())
                            {
                                // The MAC environment variables are set in the process before
                                // connectToPbx runs, so the connection code can read them.
                                SqualePcmmManager._putenv_s("REAL_MAC_ADDR", query.realmac);
                                SqualePcmmManager._putenv_s("PSEUDO_MAC_ADDR", query.pseudomac);
                                SqualePcmmManager.instance().connectToPbx(query.cpu, query.tftp, query.mac, query.start_test);
                            }
                            else
                            {
                                log.Info("audio conf is not done so it will not CONNECT");
                                // Tells the client why no connection was made.
                                var messData = "MSG_NO_AUDIO_CONF";
                                WSManager.instance().sendData(messData);

                            }
                            break;
                        case 3:
                            log.Info("received data from socket: PCMM_DISCONNECT");
                            SqualePcmmManager.instance().disconnectPbx();
                            break;
                        case 4:
                            log.Info("received data from socket: PCMM_RELEASE_UA_LINK");
                            SqualePcmmManager.instance().releaseUAlink();
                            break;
                        case 5:
                            log.Info("received data from socket: PCMM_MUTE_MIC " + query.mute_or_handsfree);
                            SqualePcmmManager.instance().muteMic(query.mute_or_handsfree);
                            break;
                        case 32:
                            log.Info("received data from socket: HP_VOLUME_NOTIFICATION_IF_MUTED ");
                            AudioManager.instance().hpVolumeNotificationIfMuted();
                            break;
                        case 33:
                            log.Info("received data from socket: HP_AUDIO_DEVICE_VOLUME_STEP_UP_DOWN " + query.mute_or_handsfree);
                            AudioManager.instance().hpAudioVolumeStepUpDown(query.mute_or_handsfree);
                            break;
                        case 34:
                            log.Info("received data from socket: VOICE_AUDIO_DEVICE_VOLUME_STEP_UP_DOWN " + query.mute_or_handsfree);
                            AudioManager.instance().audioVolumeStepUpDown(query.mute_or_handsfree);
                            break;
                        case 7:
                            log.Info("received data from socket: PCMM_TEST_SPEAKER " + query.start_test + " " + query.device_name + " " + query.filename);
                            // A null filename becomes an empty string before
                            // AudioManager.soundPath builds the sound file path.
                            SqualePcmmManager.instance().testSpeaker(query.start_test, query.device_name, AudioManager.soundPath(query.filename ?? ""));
                            break;
                        case 9:
                            log.Info("received data from socket: PCMM_NOE_SND_NOTIFY " + query.noe_evet_opcode + " " + query.noe_object_id);
                            SqualePcmmManager.instance().sndPcmmNoeNotify(query.noe_evet_opcode, query.noe_object_id, query.noe_index, query.noe_value, query.noe_contectorsliderbarvalue, query.noe_routing_code);
                            break;
                        case 10:
                            log.Info("received data from socket: PCMM_LOUD_SPEAKER " + query.mute_or_handsfree);
                            SqualePcmmManager.instance().sndPcmmLoudSpeaker(query.mute_or_handsfree);
                            break;
                        case 8:
                            log.Info("received data from socket: PCMM_LOAD_AUDIO_PROPS.");
                            SqualePcmmManager.instance().loadaudioproperties(AudioManager.iniFileName);                            
                            break;                        
                        case 31:
                            log.Info("received data from socket: UPDATE_AUDIO_PROPS.");
                            AudioManager.instance().updateAudioProperties();
                            break;
                        case 11:
                            log.Info("received data from socket: MSI_TRANSFERT_START");
                            SqualePcmmManager.instance().setMsiFileName(query.filename);
                            installVVXInProgress = true;
                            break;
                        case 12:
                            log.Info("received data from socket: MSI_TRANSFERT_END");
                            installVVXInProgress = false;
                            break;
                        case 16:
                            log.Info("received data from socket: INI_FILE_TRANSFERT_START");
                            transfertFileInProgress = true;
                            break;
                        case 17:
                            log.Info("received data from socket: INI_FILE_TRANSFERT_END");
                            transfertFileInProgress = false;
                            break;
                        case 27:
                            log.Info("received data from socket: SOUNDS_FILES_TRANSFERT_START");
                            transfertSoundFileInProgress = true;
                            break;
                        case 28:
                            log.Info("received data from socket: SOUNDS_FILES_TRANSFERT_END");
                            transfertSoundFileInProgress = false;
                            break;
                        case 29:
                            log.Info("received data from socket: SOUND_FILE_NAME");
                            AudioManager.instance().setSoundName(query.filename);
                            break;
                        case 13:
                            log.Info("received data from socket: APPLI_VERSION");
                            // Deletes the installer and batch file matching the running version
                            // before replying with that version.
                            removeMsiFile();
                            SqualePcmmManager.instance().sendVersion();
                            break;
                        case 14:
                            log.Info("received data from socket: APPLI_INSTALL");
                            // Arms the install path: the next binary frame is treated as the
                            // installer package.
                            installNewVersion = true;
                            break;
                        case 15:
                            log.Info("received data from socket: AUDIOHANDSET_ACTION");
                            AudioHandsetManager.NotifyAudiohandsetAction(query.audiohandset_act, query.audiohandset_val1);                            
                            break;
                        case 18:
                            log.Info("received data from socket:DISPLAY_AUDIO_SETTINGS");
                            AudioManager.instance().displayAudioSettingsForm();
                            break;
                        case 19:
                            log.Info("received data from socket:CLOSE_AUDIO_SETTINGS");
                            AudioManager.instance().exitAudioSettingsForm();
                            break;
                        case 20:
                            log.Info("received data from socket:AUDIO_DETECTION_INITIALIZATION");
                            AudioManager.instance().initializeAudioDetection(null);
                            break;
                        case 21:
                            log.Info("received data from socket:SAVE_RINGING_DEVICES_SYSTEM_VOLUMES");
                            AudioManager.saveRingingDevicesSystemVolumes();
                            break;
                        case 22:
                            log.Info("received data from socket:RESTORE_RINGING_DEVICES_SYSTEM_VOLUMES");
                            AudioManager.restoreRingingDevicesSystemVolumes();
                            break;
                        case 23:
                            log.Info("received data from socket:APPLY_RINGING_DEVICES_SYSTEM_VOLUMES");
                            AudioManager.applyRingingDevicesSystemVolumes();
                            break;
                        case 24:
                            log.Info("received data from socket:INIT_AUDIO_DEVICES");
                            AudioHandsetCallbackForm.setMessValues(0);
                            AudioManager.initAudioDevices();
                            break;
                        case 25:                            
                            log.Info("received data from socket:SEARCH_FOR_CASK");
                            AudioManager.searchForCask();
                            break;
                        case 26:
                            log.Info("received data from socket:GET_DEFAULT_COMMUNICATION_DEVICES");
                            AudioHandsetCallbackForm.setMessValues(1);
                            AudioManager.getDefaultCommunicationDevices();
                            break;
                        case 30:
                            log.Info("received data from socket:DTLS_MANAGER_CMD");
                            SqualePcmmManager.instance().sndPcmmDtlsManagerCmd(query.noe_index, query.noe_routing_code);
                            break;
                        case 35:
                            log.Info("received data from socket:RESTART_SERVER");
                            WSApplicationContext.instance().RestartServer();
                            break;
                    }
                }
                catch (Exception ex)
                {
                    log.Error("error decoding client message " + ex);
                }
            }
        }

        public string updateVersion(string msiVVXServerVersion)
        {
            /*
            * update the version to be compliant with the Msi format version
            * ex 13.0.1.0 becomes 13.0.1 and 13.0.1.1 stays the same
            */
            log.Info("updateVersion  msiVVXServerVesrion before=" + msiVVXServerVersion);
            string[] array = msiVVXServerVersion.Split('.');
            
            string newVersion = "";
            int i = 0;
            foreach (string s in array)
            {
                i++;                
                // The counter is 1-based, so i == 4 is the fourth part, and breaking also drops
                // any later parts; for example, 1.2.3.0.5 gives 1.2.3, while 1.2.3.4.5 keeps all
                // five parts.
                if (i == 4 && 0==s.CompareTo("0")){
                    break;
                }else if (i >= 2)
                {
                    newVersion += ".";
                }
                
                newVersion += s;
               
            }
            msiVVXServerVersion = newVersion;
            log.Info("updateVersion  msiVVXServerVesrion after=" + msiVVXServerVersion);
            return msiVVXServerVersion;
        }
       
        public void removeMsiFile()
        {
            var curVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
            System.Console.WriteLine("removeMsiFile version = " + curVersion);
            log.Info("removeMsiFile version=" + curVersion);
            // Any I/O error, such as a file still in use, is swallowed, so the version reply that
            // follows in code 13 is still sent.
            try
            {
                string appData = "";
                string oldFile = "";
                string prefix = "SetupVVXserver";
                string batFile = "installVVXServer.bat";
                appData = Environment.GetEnvironmentVariable("LOCALAPPDATA") + "\\RenbeZa Enterprise\\IP Desktop Softphone\\config\\";
                

                String curVersionToInstall = updateVersion(curVersion);
                oldFile = appData + prefix + "_" + curVersionToInstall + ".msi";
                log.Info("removeMsiFile fileName=" + oldFile);
                FileInfo file = new FileInfo(oldFile);
                if (file.Exists)
                {
                    log.Info("removeMsiFile msiFile exists.");
                    File.Delete(oldFile);
                    log.Info("removeMsiFile msiFile removed.");
                }
                else
                {
                    log.Info("removeMsiFile msiFile doesn't exist.");
                }

                // installVVXServer.bat in the same folder is removed as well, whether or not the
                // .msi existed.
                oldFile = appData + batFile;
                file = new FileInfo(oldFile);
                if (file.Exists)
                {
                    log.Info("removeMsiFile batFile exists.");
                    File.Delete(oldFile);
                    log.Info("removeMsiFile batFile removed.");
                }
                else
                {
                    log.Info("removeMsiFile batFile doesn't exist.");
                }
            }
            catch (Exception exc) { }
        }
        /// <summary>
        /// Returns true only when exactly one session is open; zero sessions and more than one both
        /// give false.
        /// </summary>
        public bool isConnectionOpen()
        {
            log.Info("WebSocket Open session count:" + Sessions.Count.ToString());
            if (Sessions.Count == 1)
            {
                return true;
            }
            return false;
        }       
    }
}
