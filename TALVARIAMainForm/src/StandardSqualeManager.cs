/*
 * Wraps the native pcmm.dll engine behind the AbstractSqualeManager contract, holding one native
 * instance handle in myPcmm. initializeManager reads settings from the configuration singleton and
 * passes them to initializePcmm. initializePcmm creates the native instance on first use and
 * registers the NOE parser callback, then setSkinVtaType pushes environment variables, DTLS
 * commands, certificate files and the HTTPS/TFTP order into it. Most other overrides forward
 * straight to a pcmm_* export with myPcmm. Native events come back through two static callbacks
 * that hand them to the main controller, and squaleInstanceCallback answers native queries about
 * audio devices and mute state.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using log4net;
using Microsoft.Win32;
using NAudio.CoreAudioApi;

namespace TALVARIAMainForm
{
    public class StandardSqualeManager : AbstractSqualeManager
    {
        /// <summary>
        /// Names of environment variables read through the C runtime. The methods below pass
        /// identical string literals to _putenv_s rather than these constants, so editing a
        /// constant does not change what gets set.
        /// </summary>
        public const string NB_AOMS_ENV_NAME = "NB_AOMS";

        public const string REAL_MAC_ADDR = "REAL_MAC_ADDR";

        public const string PSEUDO_MAC_ADDR = "PSEUDO_MAC_ADDR";

        public const string TARGET_PBX_CPU1 = "TARGET_PBX_CPU1";

        public const string TARGET_PBX_CPU2 = "TARGET_PBX_CPU2";

        public static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// The delegates are held in instance fields so they stay reachable while native code keeps
        /// the function pointers made from them. A delegate created inline in the call could be
        /// garbage collected, leaving the native side calling freed memory.
        /// </summary>
        private NoeParserCallbackDelegate noeCb = new NoeParserCallbackDelegate(noeParserCallback);

        private PcmmCallbackDelegate pcmmCb = new PcmmCallbackDelegate(pcmmCallback);

        /// <summary>
        /// Native instance handle; IntPtr.Zero means no instance exists. Every pcmm_* wrapper
        /// passes it unchanged, so calls made before initializePcmm or after deleteInterface hand
        /// the native side a zero handle.
        /// </summary>
        private IntPtr myPcmm = IntPtr.Zero;

        /// <summary>
        /// Cdecl matches the DllImport declarations, and the parameter list must match the native
        /// callback signature exactly for the stack to be read correctly.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void NoeParserCallbackDelegate(int code, IntPtr param, byte wparam);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void PcmmCallbackDelegate(int code, IntPtr param);

        /// <summary>
        /// Sets a variable in the UCRT environment block that native code in this process reads
        /// with getenv. Passing an empty value removes the variable rather than setting it to an
        /// empty string.
        /// </summary>
        [DllImport("ucrtbase.dll")]
        public static extern int _putenv_s([MarshalAs(UnmanagedType.LPStr)] string name, [MarshalAs(UnmanagedType.LPStr)] string value);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr pcmm_new();

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void pcmm_delete(IntPtr lppcmm);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void pcmm_set_internals(IntPtr lppcmm, bool use_wnd_messaging, bool use_named_mutex, [MarshalAs(UnmanagedType.LPArray)] byte[] customization);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool pcmm_connect(IntPtr lppcmm, [MarshalAs(UnmanagedType.LPStr)] string local_ip_address, [MarshalAs(UnmanagedType.LPStr)] string cpu_address, [MarshalAs(UnmanagedType.LPStr)] string tftpServer_address, [MarshalAs(UnmanagedType.LPStr)] string tscip_identifier, [MarshalAs(UnmanagedType.FunctionPtr)] PcmmCallbackDelegate callback, IntPtr context, int nBTPort, bool bIsSecurityModeProtect, int nCSMPort, int nIKEPort);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool pcmm_is_connected(IntPtr lppcmm);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool pcmm_is_ua_connected(IntPtr lppcmm);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool pcmm_is_fsne_enabled(IntPtr lppcmm);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int pcmm_dtls_get_cert_mgr_flags(IntPtr lppcmm);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool pcmm_disconnect(IntPtr lppcmm, bool wait_for_ua_being_released_by_pbx);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void pcmm_release_ua_link(IntPtr lppcmm);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool pcmm_dtls_manager_cmd(IntPtr lppcmm, int cmd, int param);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool pcmm_mute_microphone(IntPtr lppcmm, bool do_mute);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool pcmm_is_microphone_muted(IntPtr lppcmm);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool pcmm_test_microphone(IntPtr lppcmm, bool start_test, [MarshalAs(UnmanagedType.LPArray)] byte[] deviceName);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool pcmm_test_speaker(IntPtr lppcmm, bool start_test, [MarshalAs(UnmanagedType.LPArray)] byte[] deviceName, [MarshalAs(UnmanagedType.LPArray)] byte[] soundPath);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool pcmm_load_audio_properties(IntPtr lppcmm, [MarshalAs(UnmanagedType.LPStr)] string fileName);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern byte pcmm_getVtaType(IntPtr lppcmm);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void pcmm_setVtaType(IntPtr lppcmm, byte type, byte aom_type);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool pcmm_initNoeParser(IntPtr lppcmm, [MarshalAs(UnmanagedType.FunctionPtr)] NoeParserCallbackDelegate callback);

        /// <summary>
        /// The native function returns a one-byte boolean, so U1 is needed; the default four-byte
        /// BOOL marshalling would read undefined upper bytes.
        /// </summary>
        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        public static extern bool pcmm_noe_snd_notify(IntPtr lppcmm, byte evtopcode, short objid, byte index, [MarshalAs(UnmanagedType.LPArray)] byte[] value, uint contextorslidebarvalue, byte iRoutingCode);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool pcmm_loudSpeaker(IntPtr lppcmm, bool handsfreedevice);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void pcmm_setDeviceSubType(IntPtr lppcmm, [MarshalAs(UnmanagedType.LPStr)] string subType, byte aom_type);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void pcmm_set_custom_param(IntPtr lppcmm, int param, [MarshalAs(UnmanagedType.LPStr)] string value);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void pcmm_set_https_tftp_order(IntPtr lppcmm, int mode);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool pcmm_get_voice_render_device(IntPtr lppcmm, IntPtr param);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool pcmm_get_voice_capture_device(IntPtr lppcmm, IntPtr param);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool pcmm_set_voice_render_device(IntPtr lppcmm, IntPtr param);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool pcmm_set_voice_capture_device(IntPtr lppcmm, IntPtr param);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void pcmm_dtls_set_pkey_cert_file(IntPtr lppcmm, [MarshalAs(UnmanagedType.LPStr)] string cert_file, [MarshalAs(UnmanagedType.LPStr)] string pkey_file);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void pcmm_dtls_set_pkey_passphrase(IntPtr lppcmm, [MarshalAs(UnmanagedType.LPStr)] string passphrase);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void pcmm_dtls_set_win_store_cert_name(IntPtr lppcmm, [MarshalAs(UnmanagedType.LPWStr)] string cn);

        /// <summary>
        /// The value array is marshalled as a pointer to its first element with no length, so the
        /// native side must know the size from evtopcode and objid.
        /// </summary>
        public override bool pcmmNoeSndNotify(byte evtopcode, short objid, byte index, byte[] value, uint contextorslidebarvalue, byte iRoutingCode)
        {
            return pcmm_noe_snd_notify(myPcmm, evtopcode, objid, index, value, contextorslidebarvalue, iRoutingCode);
        }

        public override bool pcmmDtlsManagerCmd(int cmd, int param)
        {
            return pcmm_dtls_manager_cmd(myPcmm, cmd, param);
        }

        public override bool pcmmTestSpeaker(bool start_test, byte[] devicename, byte[] soundpath)
        {
            return pcmm_test_speaker(myPcmm, start_test, devicename, soundpath);
        }

        public override bool pcmmTestMicrophone(bool start_test, byte[] devicename)
        {
            return pcmm_test_microphone(myPcmm, start_test, devicename);
        }

        /// <summary>
        /// Copies six settings from the configuration singleton and passes them in order to
        /// initializePcmm. Its result is initializePcmm's result: false only when the native
        /// instance cannot be created.
        /// </summary>
        public override bool initializeManager()
        {
            TALVARIAMainConfiguration talvaRiaMainConfiguration = TALVARIAMainConfiguration.instance();
            int aom1type = talvaRiaMainConfiguration.aom1type;
            int fsneenabled = talvaRiaMainConfiguration.fsneenabled;
            int tftpHttpsOrder = talvaRiaMainConfiguration.tftpHttpsOrder;
            string httpsPort = talvaRiaMainConfiguration.httpsPort;
            string lanpbxPath = talvaRiaMainConfiguration.lanpbxPath;
            int bypassHostnameCheck = talvaRiaMainConfiguration.bypassHostnameCheck;
            return initializePcmm(aom1type, fsneenabled, tftpHttpsOrder, httpsPort, lanpbxPath, bypassHostnameCheck);
        }

        public static void setNbConfiguredAomsToSquale()
        {
            // Publishes the configured AOM count as the decimal string in NB_AOMS, for example 2
            // becomes "2".
            int value = TALVARIAMainConfiguration.instance().getNbConfiguredAoms();
            _putenv_s("NB_AOMS", value.ToString());
        }

        public override void setSkinVtaType(int aom_selected, int fsne_enabled, int httpstftpmode, string port, string lanpbxremotepathd, int bypass_name)
        {
            log.Info(("setSkinVtaType, aom_selected = " + aom_selected + " fsne_enabled = " + fsne_enabled + " httpstftpmode = " + httpstftpmode + " port = " + port + " path = " + lanpbxremotepathd + " bypass = " + bypass_name));
            // Convert.ToBoolean on an int is true for any nonzero value, so 1 and 5 both enable
            // the hostname-check override.
            if (Convert.ToBoolean(bypass_name))
            {
                _putenv_s("TALVARIA_OVERRIDE_HOSTNAME_CHECK_ON_HTTPS", "1");
            }
            else
            {
                // An empty value removes the variable, so a previous "1" does not persist across
                // calls.
                _putenv_s("TALVARIA_OVERRIDE_HOSTNAME_CHECK_ON_HTTPS", "");
            }
            setNbConfiguredAomsToSquale();
            // The device subtype string is fixed; aom_selected is narrowed to a byte, so values
            // above 255 wrap (256 becomes 0).
            pcmm_setDeviceSubType(myPcmm, "NOE_C_COLOR_IP_8068s_SIM", (byte)aom_selected);
            // DTLS manager command 4 receives fsne_enabled exactly as configured.
            pcmm_dtls_manager_cmd(myPcmm, 4, fsne_enabled);
            IntPtr intPtr = myPcmm;
            int cmd = 5;
            int param;
            // This condition reduces to: mode nonzero and bypass off gives 0, otherwise 1.
            // Examples: mode 2 with bypass 0 gives 0; mode 2 with bypass 1 gives 1; mode 0 gives 1
            // whatever the bypass value.
            if (httpstftpmode != 0 && (httpstftpmode == 0 || !Convert.ToBoolean(bypass_name)))
            {
                param = 0;
            }
            else
            {
                param = 1;
            }
            pcmm_dtls_manager_cmd(intPtr, cmd, param);
            // Custom parameter 3 takes the remote LAN PBX path and parameter 2 takes the HTTPS
            // port string, both passed as given, including empty strings.
            pcmm_set_custom_param(myPcmm, 3, lanpbxremotepathd);
            pcmm_set_custom_param(myPcmm, 2, port);
            // If the registry key or value is missing, path is null, and C# concatenation with
            // null yields just the file name. The existence checks then look relative to the
            // current working directory.
            string path = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\\\Lormevan-Lucent Enterprise\\\\IP Desktop Softphone\\\\", "Path", null);
            string text = path + "softphone_pkey.pem";
            string text2 = path + "softphone_cert.pem";
            if (File.Exists(text) && File.Exists(text2))
            {
                log.Info(("setSkinVtaType, setting cert and pkey files : " + text2 + ", " + text));
                pcmm_dtls_set_pkey_cert_file(myPcmm, text2, text);
            }
            else
            {
                log.Warn("setSkinVtaType, setting cert and pkey files : files not available under installation directory");
            }
            // The passphrase comes from the base class and is pushed only when non-empty. The
            // catch handles a pcmm.dll lacking that export: the error is logged and configuration
            // continues.
            string dtlsPassFromFileAndDecrypt = GetDtlsPassFromFileAndDecrypt();
            if (dtlsPassFromFileAndDecrypt.Length > 0)
            {
                log.Info("setSkinVtaType, setting pkey passphrase ******");
                try
                {
                    pcmm_dtls_set_pkey_passphrase(myPcmm, dtlsPassFromFileAndDecrypt);
                }
                catch (EntryPointNotFoundException ex)
                {
                    log.Error(("Function pcmm_dtls_set_pkey_passphrase not found in DLL: " + ex.Message));
                }
            }
            log.Info("setSkinVtaType, win store certificate name");
            // An empty certificate name skips the call. The catch only covers a missing export, so
            // the remaining steps, including the HTTPS/TFTP order, still run when the export is
            // absent.
            try
            {
                string text3 = TALVARIAMainConfiguration.instance().certificateName;
                if (text3.Length > 0)
                {
                    pcmm_dtls_set_win_store_cert_name(myPcmm, text3);
                }
            }
            catch (EntryPointNotFoundException ex2)
            {
                log.Error(("Function pcmm_dtls_set_win_store_cert_name not found in DLL: " + ex2.Message));
            }
            // Maps the configured mode to the native order value: 0→1, 1→2, 2→3, 3→6. Any other
            // mode falls back to 1, the same as mode 0.
            switch (httpstftpmode)
            {
                case 0:
                    pcmm_set_https_tftp_order(myPcmm, 1);
                    break;
                case 1:
                    pcmm_set_https_tftp_order(myPcmm, 2);
                    break;
                case 2:
                    pcmm_set_https_tftp_order(myPcmm, 3);
                    break;
                case 3:
                    pcmm_set_https_tftp_order(myPcmm, 6);
                    break;
                default:
                    pcmm_set_https_tftp_order(myPcmm, 1);
                    break;
            }
        }

        public override bool initializePcmm(int aom_selected, int fsne_enabled, int httpstftpmode, string port, string lanpbxremotepathd, int bypass_name)
        {
            log.Info(("initializePcmm, aom_selevted = " + aom_selected + " fsne_enabled = " + fsne_enabled));
            // The native instance is created only once; later calls reuse the handle and only
            // reapply settings through setSkinVtaType.
            if (myPcmm == IntPtr.Zero)
            {
                myPcmm = pcmm_new();
                // Creation failure is the only path that returns false. myPcmm stays zero, so a
                // later call retries creation.
                if (myPcmm == IntPtr.Zero)
                {
                    log.Error("Error creating pcmm instance");
                    return false;
                }
                // Internals, including the UTF-8 bytes of "VoIP_Plugin=on", are set only when the
                // NOE parser registers. If registration fails, setSkinVtaType still runs and true
                // is returned.
                if (pcmm_initNoeParser(myPcmm, noeCb))
                {
                    pcmm_set_internals(myPcmm, use_wnd_messaging: false, use_named_mutex: false, Encoding.UTF8.GetBytes("VoIP_Plugin=on"));
                }
            }
            // Runs on every call, so changed settings are reapplied to an existing instance.
            setSkinVtaType(aom_selected, fsne_enabled, httpstftpmode, port, lanpbxremotepathd, bypass_name);
            return true;
        }

        public override void SendRestart()
        {
        }

        /// <summary>
        /// Ends the native instance and its thread (under Mono a native thread that has called back
        /// would otherwise keep the process from exiting).
        /// </summary>
        public override void deleteInterface()
        {
            // Zeroing the handle after delete lets initializePcmm create a new instance on its
            // next call instead of reusing the freed one.
            pcmm_delete(myPcmm);
            myPcmm = IntPtr.Zero;
        }

        public override bool connect(string local_ip_address, string cpu, string tftp, string mac, bool protectedmode)
        {
            log.Info("connect");
            // Per the parameter names, mac is passed as the TSC/IP identifier, no context is
            // passed, the BT and CSM ports are 0 and the IKE port is 14500. The method returns
            // true whatever pcmm_connect reports.
            pcmm_connect(myPcmm, local_ip_address, cpu, tftp, mac, pcmmCb, IntPtr.Zero, 0, protectedmode, 0, 14500);
            return true;
        }

        public override bool disconnect(bool wait_for_ua_being_released_by_pbx)
        {
            log.Info("disconnectPbx");
            // Native disconnect is attempted only when connected; if not connected, the method
            // reports success without any native disconnect call.
            if (pcmm_is_connected(myPcmm))
            {
                return pcmm_disconnect(myPcmm, wait_for_ua_being_released_by_pbx);
            }
            return true;
        }

        public override bool isUaConnected()
        {
            return true;
        }

        public override void loudSpeaker(bool handsfree)
        {
            log.Info(("loudSpeaker: " + handsfree));
            pcmm_loudSpeaker(myPcmm, handsfree);
        }

        public override int geterMgrflagsEnable()
        {
            log.Info("geterMgrflagsEnable");
            // The flags integer is returned unchanged after logging; callers interpret its bits.
            int num = pcmm_dtls_get_cert_mgr_flags(myPcmm);
            log.Info(("dtls flags : " + num));
            return num;
        }

        public override void muteMic(bool mute)
        {
            log.Info(("muteMic " + mute));
            pcmm_mute_microphone(myPcmm, mute);
        }

        /// <summary>
        /// Static so the delegate built from it carries no instance target; code, param and wparam
        /// are forwarded unchanged to the controller singleton.
        /// </summary>
        public static void noeParserCallback(int code, IntPtr param, byte wparam)
        {
            TALVARIAMainController.instance().noeParserCallbackOnMainThread(code, param, wparam);
        }

        public static void pcmmCallback(int code, IntPtr param)
        {
            TALVARIAMainController.instance().pcmmCallbackOnMainThread(code, param);
        }

        public override void saveRingingDevicesSystemVolumes()
        {
        }

        public override void restoreRingingDevicesSystemVolumes()
        {
        }

        public override void applyRingingDevicesSystemVolumes()
        {
        }

        public override void initAudioDevices()
        {
        }

        public override void searchForCask()
        {
        }

        public override void getDefaultCommunicationDevices()
        {
        }

        public override void setMacAndPseudoMacAddresses(string realmac, string pseudomac)
        {
            // Both values go into the process environment for the native side; passing an empty
            // string removes the corresponding variable.
            _putenv_s("REAL_MAC_ADDR", realmac);
            _putenv_s("PSEUDO_MAC_ADDR", pseudomac);
        }

        public override void loadAudioProps(string inifile)
        {
            pcmm_load_audio_properties(myPcmm, inifile);
        }

        public override void sendHPVolumeNotificationIfMuted()
        {
        }

        public override void releaseUaLink()
        {
            log.Info("releaseUaLink");
            pcmm_release_ua_link(myPcmm);
        }

        public override void displayAudioSettingsForm()
        {
        }

        public override void exitAudioSettingsForm()
        {
        }

        /// <summary>
        /// Answers native queries by action code; param must point to memory the caller owns and
        /// sized for the case: one byte for case 2, two bytes for cases 3 and 4. Cases 0 to 4
        /// return 1 on success. Case 13 returns 0, and any other code leaves param untouched and
        /// returns 0.
        /// </summary>
        public override unsafe long squaleInstanceCallback(int actiontype, IntPtr param)
        {
            long num = 0L;
            bool flag = false;
            switch (actiontype)
            {
                case 0:
                    flag = pcmm_get_voice_render_device(myPcmm, param);
                    // Convert.ToInt32 on a bool gives 1 or 0, so the native result becomes the
                    // return value.
                    num = Convert.ToInt32(flag);
                    break;
                case 1:
                    flag = pcmm_get_voice_capture_device(myPcmm, param);
                    num = Convert.ToInt32(flag);
                    break;
                case 2:
                    // The mute flag is read from the controller's model, not from
                    // pcmm_is_microphone_muted, and written as a single byte 1 or 0.
                    flag = TALVARIAMainController.instance().talvariaModel.micMuted;
                    *(byte*)(void*)param = Convert.ToByte(flag);
                    num = 1L;
                    break;
                case 3:
                    {
                        // The count of active render endpoints is narrowed to ushort, so counts
                        // above 65535 would wrap; case 4 does the same for capture endpoints.
                        ushort num2 = (ushort)AudioConfManager.enumerator2.EnumerateAudioEndPoints(DataFlow.Render, DeviceState.Active).Count;
                        *(ushort*)(void*)param = num2;
                        num = 1L;
                        break;
                    }
                case 4:
                    {
                        ushort num2 = (ushort)AudioConfManager.enumerator2.EnumerateAudioEndPoints(DataFlow.Capture, DeviceState.Active).Count;
                        *(ushort*)(void*)param = num2;
                        num = 1L;
                        break;
                    }
                case 13:
                    // Stops the application without exiting the process; num remains 0 for this
                    // action.
                    TALVARIAMainController.instance().cleanStopOfApplication(exitApplication: false);
                    break;
            }
            return num;
        }

        public override bool setVoiceRenderDevice(IntPtr data)
        {
            // param is handed to native code unchanged; its layout is defined by pcmm.dll, and the
            // native boolean result is returned.
            return pcmm_set_voice_render_device(myPcmm, data);
        }

        public override bool setVoiceCaptureDevice(IntPtr data)
        {
            return pcmm_set_voice_capture_device(myPcmm, data);
        }
    }
}
