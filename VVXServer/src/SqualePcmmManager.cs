/*
 * Wraps one native phone-engine handle and feeds it the client's settings, connection parameters
 * and commands, and turns the engine's two callbacks into WebSocket messages. The setters only
 * store values in fields; initialize creates the handle on its first call and then pushes every
 * stored setting into the engine, so the setters must run before it. setConnectionParam keeps the
 * last connect request for connectToPbxWithParam, and deleteInterface frees the handle at
 * shutdown. Status callbacks become a code byte plus NUL-terminated UTF-8 text, while NOE
 * callbacks are looked up in a code-to-struct table, copied into serializable mirrors by
 * reflection and sent as JSON.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Web.Script.Serialization;

using AlsaVo;
using log4net;

namespace VVXServer
{
    /// <summary>
    /// Drives the phone engine pcmm.dll for the VDI client, as 003's StandardSqualeManager does in
    /// process: the client's settings and commands come in through PcmmWSBehavior, and the
    /// engine's callbacks go back to the client through WSManager (status codes as binary
    /// [code, payload...], NOE messages as noeCallbackMessage JSON).
    /// </summary>
    public class SqualePcmmManager
    {
        public static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        static SqualePcmmManager _instance = null;

        // Kept in fields so the delegates stay alive while pcmm.dll holds their pointers.
        private NoeParserCallbackDelegate noeCb = new NoeParserCallbackDelegate(noeParserCallback);
        private PcmmCallbackDelegate pcmmCb = new PcmmCallbackDelegate(pcmmCallback);
        /// <summary>
        /// Native engine handle; IntPtr.Zero means not yet created or already deleted, and several
        /// methods check it before calling into the engine.
        /// </summary>
        private IntPtr myPcmm = IntPtr.Zero;

        /// <summary>
        /// Client settings stored by the setters and read only when initialize runs, so a change
        /// takes effect on the next initialize.
        /// </summary>
        private int aomType, aomCount, httpsTftpMode;
        private bool fsneEnabled, bypassHostnameCheck;
        private string httpsPort, lanpbxRemotePath, msiFileName, dtlsPass, certificateName;
        /// <summary>
        /// Last connect request from setConnectionParam; cpu stays null until one arrives, which
        /// connectToPbxWithParam checks.
        /// </summary>
        private string cpu, tftp, mac;
        private bool protectedMode;

        /// <summary>
        /// Cdecl to match the engine's exports; the engine calls back with a code, a pointer to its
        /// data and, for NOE messages, an extra byte.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void NoeParserCallbackDelegate(int code, IntPtr param, byte wparam);

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void PcmmCallbackDelegate(int code, IntPtr param);

        /// <summary>
        /// _putenv_s of the universal C runtime changes that runtime's environment for this
        /// process; an empty value removes the variable.
        /// </summary>
        [DllImport("ucrtbase.dll")]
        public static extern int _putenv_s([MarshalAs(UnmanagedType.LPStr)] string name, [MarshalAs(UnmanagedType.LPStr)] string value);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr pcmm_new();

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void pcmm_delete(IntPtr lppcmm);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void pcmm_set_internals(IntPtr lppcmm, bool use_wnd_messaging, bool use_named_mutex, [MarshalAs(UnmanagedType.LPArray)] byte[] customization);

        /// <summary>
        /// Strings go as ANSI char pointers; the callback passed here must stay referenced for as
        /// long as the engine may call it, which the pcmmCb field ensures.
        /// </summary>
        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool pcmm_connect(IntPtr lppcmm, [MarshalAs(UnmanagedType.LPStr)] string local_ip_address, [MarshalAs(UnmanagedType.LPStr)] string cpu_address, [MarshalAs(UnmanagedType.LPStr)] string tftpServer_address, [MarshalAs(UnmanagedType.LPStr)] string tscip_identifier, [MarshalAs(UnmanagedType.FunctionPtr)] PcmmCallbackDelegate callback, IntPtr context, int nBTPort, bool bIsSecurityModeProtect, int nCSMPort, int nIKEPort);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool pcmm_is_connected(IntPtr lppcmm);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool pcmm_is_ua_connected(IntPtr lppcmm);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool pcmm_disconnect(IntPtr lppcmm, bool wait_for_ua_being_released_by_pbx);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void pcmm_release_ua_link(IntPtr lppcmm);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool pcmm_dtls_manager_cmd(IntPtr lppcmm, int cmd, int param);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool pcmm_mute_microphone(IntPtr lppcmm, bool do_mute);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool pcmm_test_speaker(IntPtr lppcmm, bool start_test, [MarshalAs(UnmanagedType.LPArray)] byte[] deviceName, [MarshalAs(UnmanagedType.LPArray)] byte[] soundPath);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool pcmm_load_audio_properties(IntPtr lppcmm, [MarshalAs(UnmanagedType.LPStr)] string fileName);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool pcmm_initNoeParser(IntPtr lppcmm, [MarshalAs(UnmanagedType.FunctionPtr)] NoeParserCallbackDelegate callback);

        /// <summary>
        /// The return is marshalled as a single byte (U1), unlike the other bool imports here,
        /// which use the default four-byte BOOL.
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
        public static extern void pcmm_dtls_set_pkey_cert_file(IntPtr lppcmm, [MarshalAs(UnmanagedType.LPStr)] string cert_file, [MarshalAs(UnmanagedType.LPStr)] string pkey_file);

        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void pcmm_dtls_set_pkey_passphrase(IntPtr lppcmm, [MarshalAs(UnmanagedType.LPStr)] string passphrase);

        /// <summary>
        /// The only import here that passes a UTF-16 wide string.
        /// </summary>
        [DllImport("pcmm.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void pcmm_dtls_set_win_store_cert_name(IntPtr lppcmm, [MarshalAs(UnmanagedType.LPWStr)] string cn);

        /// <summary>
        /// Lazily created single instance shared by PcmmWSBehavior, AudioManager and the callbacks.
        /// </summary>
        public static SqualePcmmManager instance()
        {
            if (_instance == null)
            {
                _instance = new SqualePcmmManager();
            }
            return _instance;
        }

        /// <summary>
        /// Only stored; it reaches the engine on the next initialize through NB_AOMS and
        /// pcmm_setDeviceSubType.
        /// </summary>
        public void setSelectedAOM(int aom_type, int aom_count)
        {
            aomType = aom_type;
            aomCount = aom_count;
        }

        /// <summary>
        /// msiFileName is read by installNewMsi; the other values are read only by initialize.
        /// </summary>
        public void setFsneEnabled(bool enabled) { fsneEnabled = enabled; }
        public void setHttpsTftpMode(int mode) { httpsTftpMode = mode; }
        public void setHttpsPort(string port) { httpsPort = port; }
        public void setLanpbxRemotePath(string path) { lanpbxRemotePath = path; }
        public void setBypassHttpsHostnameCheck(bool bypass) { bypassHostnameCheck = bypass; }
        public void setMsiFileName(string name) { msiFileName = name; }
        public void setDtlsPass(string pass) { dtlsPass = pass; }
        public void setCertificateName(string name) { certificateName = name; }

        /// <summary>
        /// Creates the engine once, then applies the client's settings the way
        /// StandardSqualeManager.setSkinVtaType does.
        /// </summary>
        public void initialize()
        {
            log.Info("initialize aom_type=" + aomType + " aom_count=" + aomCount + " fsne=" + fsneEnabled + " mode=" + httpsTftpMode);
            // The handle and its NOE parser are created only on the first call; later calls
            // reapply the settings to the same handle.
            if (myPcmm == IntPtr.Zero)
            {
                myPcmm = pcmm_new();
                // If creation fails, no setting is applied and myPcmm stays zero, so a later
                // initialize tries again.
                if (myPcmm == IntPtr.Zero)
                {
                    log.Error("Error creating pcmm instance");
                    return;
                }
                // The internals are set only when the NOE parser registers; the parser delegate is
                // the noeCb field, so it outlives this call.
                if (pcmm_initNoeParser(myPcmm, noeCb))
                {
                    pcmm_set_internals(myPcmm, false, false, Encoding.UTF8.GetBytes("VoIP_Plugin=on"));
                }
            }
            // With the bypass off the empty value removes the variable instead of setting it to a
            // value.
            _putenv_s("TALVARIA_OVERRIDE_HOSTNAME_CHECK_ON_HTTPS", bypassHostnameCheck ? "1" : "");
            // The add-on module count travels as an environment variable: aomCount 2, for example,
            // sets NB_AOMS to 2.
            _putenv_s("NB_AOMS", aomCount.ToString());
            pcmm_setDeviceSubType(myPcmm, "NOE_C_COLOR_IP_8068s_SIM", (byte)aomType);
            pcmm_dtls_manager_cmd(myPcmm, (int)eDtlsManagerCmd.SET_FSNE_ENABLE, fsneEnabled ? 1 : 0);
            // Sends 1 when the mode index is 0 or the bypass flag is set; mode 1 with the bypass
            // off, for example, sends 0.
            pcmm_dtls_manager_cmd(myPcmm, (int)eDtlsManagerCmd.DTLS_HOSTNAME_VALIDATION_OVERRIDE, (httpsTftpMode == 0 || bypassHostnameCheck) ? 1 : 0);
            // lanpbxRemotePath and httpsPort go to the engine as custom parameters 3 and 2; a
            // value the client never set goes as a null pointer.
            pcmm_set_custom_param(myPcmm, 3, lanpbxRemotePath);
            pcmm_set_custom_param(myPcmm, 2, httpsPort);
            // The key pair in this program's folder; the passphrase (never logged) and the
            // certificate name come from the client.
            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + Path.DirectorySeparatorChar;
            // Both PEM files must sit next to the executable; if either is missing, neither is
            // set.
            if (File.Exists(path + "softphone_pkey.pem") && File.Exists(path + "softphone_cert.pem"))
            {
                log.Info("initialize, setting cert and pkey files : " + path + "softphone_cert.pem, " + path + "softphone_pkey.pem");
                pcmm_dtls_set_pkey_cert_file(myPcmm, path + "softphone_cert.pem", path + "softphone_pkey.pem");
            }
            // The passphrase and the store name are applied only when non-empty, so an empty value
            // sends nothing to the engine.
            if (!String.IsNullOrEmpty(dtlsPass))
            {
                log.Info("initialize, setting pkey passphrase ******");
                pcmm_dtls_set_pkey_passphrase(myPcmm, dtlsPass);
            }
            if (!String.IsNullOrEmpty(certificateName))
            {
                log.Info("initialize, win store certificate name " + certificateName);
                pcmm_dtls_set_win_store_cert_name(myPcmm, certificateName);
            }
            // Client order 0..3 -> engine mode TFTP_ONLY, HTTPS_ONLY, TFTP_THEN_HTTPS, HTTPS_THEN_TFTP.
            eHTTPS_Mode[] modes = { eHTTPS_Mode.TFTP_ONLY, eHTTPS_Mode.HTTPS_ONLY, eHTTPS_Mode.TFTP_THEN_HTTPS, eHTTPS_Mode.HTTPS_THEN_TFTP };
            // An index outside 0..3, such as -1 or 7, falls back to TFTP_ONLY.
            eHTTPS_Mode mode = (httpsTftpMode >= 0 && httpsTftpMode < modes.Length) ? modes[httpsTftpMode] : eHTTPS_Mode.TFTP_ONLY;
            pcmm_set_https_tftp_order(myPcmm, (int)mode);
        }

        /// <summary>
        /// Ends the engine (and its thread) when the program stops.
        /// </summary>
        public void deleteInterface()
        {
            // Resetting to zero makes the handle checks elsewhere skip the engine afterwards and
            // lets a later initialize create a new one.
            if (myPcmm != IntPtr.Zero)
                pcmm_delete(myPcmm);
            myPcmm = IntPtr.Zero;
        }

        /// <summary>
        /// Stores the request without connecting; connectToPbxWithParam uses it once the engine
        /// exists.
        /// </summary>
        public void setConnectionParam(string cpu, string tftp, string mac, bool protectedMode)
        {
            this.cpu = cpu;
            this.tftp = tftp;
            this.mac = mac;
            this.protectedMode = protectedMode;
        }

        public void connectToPbx(string cpu, string tftp, string mac, bool protectedMode)
        {
            log.Info("connectToPbx cpu=" + cpu + " tftp=" + tftp + " mac=" + mac);
            // The local address goes empty; 0, protectedMode, 0 and 14500 fill nBTPort,
            // bIsSecurityModeProtect, nCSMPort and nIKEPort as declared, and the callback is the
            // pcmmCb field.
            pcmm_connect(myPcmm, "", cpu, tftp, mac, pcmmCb, IntPtr.Zero, 0, protectedMode, 0, 14500);
        }

        /// <summary>
        /// Connects with the parameters of the client's last connect request, if any came.
        /// </summary>
        public void connectToPbxWithParam()
        {
            // Needs both a stored request (cpu non-null) and an engine; otherwise it does nothing.
            if (cpu != null && myPcmm != IntPtr.Zero)
                connectToPbx(cpu, tftp, mac, protectedMode);
        }

        public void disconnectPbx()
        {
            log.Info("disconnectPbx");
            // Disconnects only a connected engine, and with false it does not wait for the PBX to
            // release the UA.
            if (myPcmm != IntPtr.Zero && pcmm_is_connected(myPcmm))
                pcmm_disconnect(myPcmm, false);
        }

        public void releaseUAlink()
        {
            // Called right after disconnectPbx by AudioManager.setClientConnectionClosed, so the
            // next session can connect.
            if (myPcmm != IntPtr.Zero)
                pcmm_release_ua_link(myPcmm);
        }

        public bool isUaConnected()
        {
            // Returns false when no engine exists, so AudioManager.getAudioSettings still posts
            // its handset update before the engine is created.
            return myPcmm != IntPtr.Zero && pcmm_is_ua_connected(myPcmm);
        }

        public void muteMic(bool mute)
        {
            pcmm_mute_microphone(myPcmm, mute);
        }

        public void testSpeaker(bool start, string device, string soundPath)
        {
            // The byte[] parameters carry no string marshalling, so the device name and the sound
            // path are sent as NUL-terminated UTF-8 bytes.
            pcmm_test_speaker(myPcmm, start, Encoding.UTF8.GetBytes(device + "\0"), Encoding.UTF8.GetBytes(soundPath + "\0"));
        }

        public void sndPcmmLoudSpeaker(bool handsfree)
        {
            pcmm_loudSpeaker(myPcmm, handsfree);
        }

        public void sndPcmmNoeNotify(int opcode, int objid, int index, string value, int contextorsliderbarvalue, int routingCode)
        {
            // A null value stays a null pointer; text goes to the engine as NUL-terminated UTF-8.
            byte[] bytes = value == null ? null : Encoding.UTF8.GetBytes(value + "\0");
            // Each int is narrowed by a cast; in an unchecked context opcode 300 becomes byte 44
            // and objid 40000 becomes short -25536.
            pcmm_noe_snd_notify(myPcmm, (byte)opcode, (short)objid, (byte)index, bytes, (uint)contextorsliderbarvalue, (byte)routingCode);
        }

        public void sndPcmmDtlsManagerCmd(int cmd, int param)
        {
            pcmm_dtls_manager_cmd(myPcmm, cmd, param);
        }

        public void loadaudioproperties(string iniFileName)
        {
            log.Info("loadaudioproperties " + iniFileName);
            // Skipped when there is no engine; AudioManager.updateAudioProperties passes the path
            // of the audio-settings ini.
            if (myPcmm != IntPtr.Zero)
                pcmm_load_audio_properties(myPcmm, iniFileName);
        }

        /// <summary>
        /// Sends this program's file version, which the client compares with its own.
        /// </summary>
        public void sendVersion()
        {
            string version = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
            WSManager.instance().sendData(Encoding.ASCII.GetBytes("Version:" + version));
        }

        /// <summary>
        /// Stores the package the client pushed in the user's config folder and runs the Windows
        /// installer on it from a batch file, which PcmmWSBehavior.removeMsiFile deletes later.
        /// </summary>
        public void installNewMsi(byte[] data)
        {
            // A per-user folder under LOCALAPPDATA; msiFileName comes from setMsiFileName, which
            // has to run before this.
            string folder = Environment.GetEnvironmentVariable("LOCALAPPDATA") + "\\RenbeZa Enterprise\\IP Desktop Softphone\\config\\";
            string msiFile = folder + msiFileName;
            string batFile = folder + "installVVXServer.bat";
            log.Info("installNewMsi " + msiFile + " " + data.Length + " bytes");
            try
            {
                Directory.CreateDirectory(folder);
                File.WriteAllBytes(msiFile, data);
                // The batch file runs msiexec quietly (/qn) on the quoted package path; cmd /c
                // starts it without a window, and this method returns without waiting for it.
                File.WriteAllText(batFile, "msiexec /i \"" + msiFile + "\" /qn\r\n");
                Process.Start(new ProcessStartInfo("cmd.exe", "/c \"" + batFile + "\"") { UseShellExecute = false, CreateNoWindow = true });
            }
            catch (Exception e)
            {
                // Any failure while writing or starting is only logged, and the client gets no
                // reply from here.
                log.Error("installNewMsi failed: " + e.Message);
            }
        }

        /// <summary>
        /// Engine status: to the client as [code] followed by the bytes at param up to their NUL,
        /// if any (a text, or a one-byte flag such as the mute state of UA_MUTE_ON_OFF).
        /// </summary>
        public static void pcmmCallback(int code, IntPtr param)
        {
            // The enum cast serves only the log text; a code with no enum name prints as its
            // number.
            log.Info("pcmmCallback " + (pcmmCbMessagesCodes)code);
            // utf8String stops at the first NUL, and the NUL is added back: code 5 with text AB
            // sends 05 41 42 00 in hex, and a null param sends only the code byte.
            byte[] text = param == IntPtr.Zero ? new byte[0] : Encoding.UTF8.GetBytes(utf8String(param) + "\0");
            byte[] data = new byte[1 + text.Length];
            // Only the low byte of the code is kept, so codes above 255 wrap.
            data[0] = (byte)code;
            text.CopyTo(data, 1);
            WSManager.instance().sendData(data);
        }

        /// <summary>
        /// The native struct of each NOE message, and the serial form it travels in (null: the
        /// struct has no pointers and travels as it is). The client decodes the same pairs in
        /// NOEManager.processNoeMessage and AomUserControl.processNoeMessage.
        /// </summary>
        private static readonly Dictionary<int, Type[]> noeTypes = new Dictionary<int, Type[]>();
        /// <summary>
        /// Registers one native/serial pair under each listed code; a later call with the same code
        /// replaces the earlier entry.
        /// </summary>
        private static void noeType(Type native, Type serial, params int[] codes)
        {
            foreach (int code in codes)
                noeTypes[code] = new Type[] { native, serial };
        }
        /// <summary>
        /// The static constructor fills the table before any callback can use it; a code missing
        /// here is sent with no data.
        /// </summary>
        static SqualePcmmManager()
        {
            noeType(typeof(C_actionbox_t), typeof(C_actionbox_t_serial), 31, 38, 73);
            noeType(typeof(C_framebox_t), null, 32, 39, 56);
            noeType(typeof(C_textbox_t), typeof(C_textbox_t_serial), 36, 43, 54);
            noeType(typeof(C_datebox_t), typeof(C_datebox_t_serial), 66, 67, 68);
            noeType(typeof(C_date_t), typeof(C_date_t_serial), 69, 70, 71);
            noeType(typeof(C_listbox_t), typeof(C_listbox_t_serial), 34, 41, 49);
            noeType(typeof(C_actionlistbox_t), typeof(C_actionlistbox_t_serial), 35, 42, 72);
            noeType(typeof(C_dialogbox_t), typeof(C_dialogbox_t_serial), 47, 48, 74);
            noeType(typeof(C_telephonicbox_t), null, 50, 51, 80);
            noeType(typeof(C_telephonicboxitem_t), typeof(C_telephonicboxitem_t_serial), 52, 53, 81);
            noeType(typeof(C_headerbox_t), typeof(C_headerbox_t_serial), 45, 46, 55);
            noeType(typeof(C_tabbox_t), typeof(C_tabbox_t_serial), 33, 40, 79);
            noeType(typeof(C_iconbox_t), null, 37, 44, 75);
            noeType(typeof(C_popupbox_t), null, 76, 77, 78);
            noeType(typeof(C_AOMVbox_t), null, 83, 84, 85);
            noeType(typeof(C_AOMV_t), typeof(WSVVXManager.C_AOMV_t_serial), 90);
            noeType(typeof(C_inputbox_t), typeof(C_inputbox_t_serial), 57, 58, 59);
            noeType(typeof(C_keyboard_context_t), typeof(C_keyboard_context_t_serial), 97);
            noeType(typeof(C_timerbox_t), typeof(C_timerbox_t_serial), 91, 92, 93);
            noeType(typeof(C_sliderbar_t), typeof(C_sliderbar_t_serial), 94, 95, 96);
            noeType(typeof(C_checkbox_t), typeof(C_checkbox_t_serial), 60, 61, 62);
            noeType(typeof(C_context_t), typeof(C_context_t_serial), 63, 64, 65);
            noeType(typeof(C_imagebox_t), typeof(C_imagebox_t_serial), 86, 87, 88);
            noeType(typeof(C_leds_t), null, 89);
            noeType(typeof(AomUserControl.C_AOMEL_t), typeof(WSVVXManager.C_AOMEL_t_serial), 98, 99, 100);
            noeType(typeof(C_AOM_t), null, 101, 102, 103);
            noeType(typeof(C_screen_t), null, 104);
            noeType(typeof(AomUserControl.C_AOM40_t), null, 105, 106, 107);
            noeType(typeof(C_terminal_t), null, 109);
        }

        /// <summary>
        /// NOE message from the engine (its thread): the struct at param is copied into its serial
        /// form and sent as noeCallbackMessage JSON. Codes without a struct (REFRESH) carry no data.
        /// </summary>
        public static void noeParserCallback(int code, IntPtr param, byte wparam)
        {
            // code and wparam always go out, even when no data is attached.
            noeCallbackMessage message = new noeCallbackMessage();
            message.code = code;
            message.wparam = wparam;
            try
            {
                Type[] types;
                // Data is attached only for a non-null param with a registered code; otherwise the
                // message carries just code and wparam.
                if (param != IntPtr.Zero && noeTypes.TryGetValue(code, out types))
                {
                    // Copies the native struct into a managed object of the registered type, so
                    // the engine's memory is not read after this callback.
                    object native = Marshal.PtrToStructure(param, types[0]);
                    object serial = types[1] == null ? native : toSerial(native, types[1]);
                    message.data = new JavaScriptSerializer().Serialize(serial);
                }
                // The data is JSON text nested as a string inside the outer JSON, so the client
                // decodes it twice.
                WSManager.instance().sendData(new JavaScriptSerializer().Serialize(message));
            }
            catch (Exception e)
            {
                // Marshalling, serialization and send errors are logged and the message is
                // dropped, so exceptions do not propagate back into the engine's native thread.
                log.Error("noeParserCallback " + code + " error: " + e);
            }
        }

        /// <summary>
        /// Copies a native struct into its serial mirror field by field, by name: native string
        /// pointers become strings, nested item structs are copied the same way.
        /// </summary>
        private static object toSerial(object native, Type serialType)
        {
            // The mirror type needs a parameterless constructor, and only its public fields are
            // filled.
            object serial = Activator.CreateInstance(serialType);
            foreach (FieldInfo field in serialType.GetFields())
            {
                // A mirror field with no same-named native field keeps its default value.
                FieldInfo source = native.GetType().GetField(field.Name);
                if (source == null)
                    continue;
                object value = source.GetValue(native);
                // An IntPtr becomes UTF-8 text up to its NUL, and a null pointer becomes null; a
                // value that is already a string is kept as it is.
                if (field.FieldType == typeof(string))
                    value = value is IntPtr ? utf8String((IntPtr)value) : value;
                else if (!field.FieldType.IsPrimitive)
                    value = toSerial(value, field.FieldType);
                else
                    value = Convert.ChangeType(value, field.FieldType);
                field.SetValue(serial, value);
            }
            return serial;
        }

        private static string utf8String(IntPtr p)
        {
            if (p == IntPtr.Zero)
                return null;
            // Counts bytes up to the first NUL, so the text has to be NUL-terminated; 48 49 00 in
            // hex gives length 2 and the string HI.
            int length = 0;
            while (Marshal.ReadByte(p, length) != 0)
                length++;
            byte[] bytes = new byte[length];
            Marshal.Copy(p, bytes, 0, length);
            return Encoding.UTF8.GetString(bytes);
        }
    }
}
