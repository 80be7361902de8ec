using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using AlsaVo;

namespace TALVARIAMainForm
{
    /// <summary>
    /// The phone engine as the client drives it: StandardSqualeManager (engine in process) or
    /// VDISqualeManager (engine in VVXServer). It is the SqualeManagerInterface that UaLink sends
    /// the widgets' events to.
    /// </summary>
    public abstract class AbstractSqualeManager : SqualeManagerInterface
    {
        /// <summary>
        /// The DTLS key passphrase, kept encrypted for the current user (DPAPI) in this file beside
        /// the ini.
        /// </summary>
        public const string DTLS_PASS_FILE = "dtlspass.dat";

        public abstract bool pcmmNoeSndNotify(byte evtopcode, short objid, byte index, byte[] value, uint contextorslidebarvalue, byte iRoutingCode);
        public abstract bool pcmmDtlsManagerCmd(int cmd, int param);
        public abstract bool pcmmTestSpeaker(bool start_test, byte[] devicename, byte[] soundpath);
        public abstract bool pcmmTestMicrophone(bool start_test, byte[] devicename);
        public abstract bool initializeManager();
        public abstract bool initializePcmm(int aom_selected, int fsne_enabled, int httpstftpmode, string port, string lanpbxremotepathd, int bypass_name);
        public abstract void setSkinVtaType(int aom_selected, int fsne_enabled, int httpstftpmode, string port, string lanpbxremotepathd, int bypass_name);
        public abstract bool connect(string local_ip_address, string cpu, string tftp, string mac, bool protectedmode);
        public abstract bool disconnect(bool wait_for_ua_being_released_by_pbx);
        public abstract bool isUaConnected();
        public abstract void releaseUaLink();
        public abstract void SendRestart();
        public abstract void deleteInterface();
        public abstract void loudSpeaker(bool handsfree);
        public abstract void muteMic(bool mute);
        public abstract int geterMgrflagsEnable();
        public abstract void setMacAndPseudoMacAddresses(string realmac, string pseudomac);
        public abstract void loadAudioProps(string inifile);
        public abstract void saveRingingDevicesSystemVolumes();
        public abstract void restoreRingingDevicesSystemVolumes();
        public abstract void applyRingingDevicesSystemVolumes();
        public abstract void initAudioDevices();
        public abstract void searchForCask();
        public abstract void getDefaultCommunicationDevices();
        public abstract void sendHPVolumeNotificationIfMuted();
        public abstract void displayAudioSettingsForm();
        public abstract void exitAudioSettingsForm();
        public abstract long squaleInstanceCallback(int actiontype, IntPtr param);
        public abstract bool setVoiceRenderDevice(IntPtr data);
        public abstract bool setVoiceCaptureDevice(IntPtr data);

        /// <summary>
        /// The passphrase of the DTLS private key, or "" when none is stored or it cannot be read.
        /// </summary>
        public static string GetDtlsPassFromFileAndDecrypt()
        {
            string file = Environment.GetEnvironmentVariable("INI_LOCATION") + DTLS_PASS_FILE;
            if (!File.Exists(file))
                return "";
            try
            {
                return Encoding.UTF8.GetString(ProtectedData.Unprotect(File.ReadAllBytes(file), null, DataProtectionScope.CurrentUser));
            }
            catch (CryptographicException)
            {
                return "";
            }
        }
    }
}
