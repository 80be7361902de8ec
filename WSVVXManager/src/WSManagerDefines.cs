using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WSVVXManager
{
    /// <summary>
    /// Command codes sent to VVXServer as PcmmMessage.code; VVXServer reads them as
    /// wsIPDSPVVXMessagesCodes, so each value is that enum's (PCMM_DELETE 1 and PCMM_TEST_MIC 6 are
    /// not sent).
    /// </summary>
    public enum PCMMMANAGER_CMD
    {
        PCMMMANAGER_INIT = 0,
        PCMMMANAGER_CONNECT = 2,
        PCMMMANAGER_DISCONNECT = 3,
        PCMMMANAGER_RELEASE_UA_LINK = 4,
        PCMMMANAGER_MUTEMIC = 5,
        PCMMMANAGER_TESTSPEAKER = 7,
        PCMMMANAGER_LOAD_AUDIO_PROPS = 8,
        PCMMMANAGER_NOECOMMAND = 9,
        PCMMMANAGER_LOUDSPEAKER = 10,
        PCMMMANAGER_MSI_CMD_TRANSFERT_START = 11,
        PCMMMANAGER_MSI_CMD_TRANSFERT_END = 12,
        PCMMMANAGER_GET_VVX_VERSION = 13,
        PCMMMANAGER_INSTALL_APPLI = 14,
        PCMMMANAGER_AUDIOHANDSET = 15,
        PCMMMANAGER_INI_CMD_TRANSFERT_START = 16,
        PCMMMANAGER_INI_CMD_TRANSFERT_END = 17,
        PCMMMANAGER_DISPLAY_AUDIO_SETTINGS = 18,
        PCMMMANAGER_CLOSE_AUDIO_SETTINGS = 19,
        PCMMMANAGER_SNDAUDIODETECTIONINITIALIZATION = 20,
        PCMMMANAGER_SAVE_RINGING_DEVICES_SYSTEM_VOLUMES = 21,
        PCMMMANAGER_RESTORE_RINGING_DEVICES_SYSTEM_VOLUMES = 22,
        PCMMMANAGER_APPLY_RINGING_DEVICES_VOLUMES = 23,
        PCMMMANAGER_INIT_AUDIO_DEVICES = 24,
        PCMMMANAGER_SEARCH_COCK = 25,
        PCMMMANAGER_GET_DEFAULT_AUDIO_DEVICES = 26,
        PCMMMANAGER_SOUNDS_CMD_TRANSFERT_START = 27,
        PCMMMANAGER_SOUNDS_CMD_TRANSFERT_END = 28,
        PCMMMANAGER_SOUND_FILENAME = 29,
        PCMMMANAGER_DTLSCONTROLER = 30,
        PCMMMANAGER_UPDATE_AUDIOPROPS = 31,
        PCMMMANAGER_HP_VOLUME_NOTIFICATION_IF_MUTED = 32,
        PCMMMANAGER_HP_AUDIO_DEVICE_VOLUME_STEP_UP_DOWN = 33,
        PCMMMANAGER_VOICE_AUDIO_DEVICE_VOLUME_STEP_UP_DOWN = 34,
        PCMMMANAGER_RESTART = 35
    }

    /// <summary>
    /// NOE message codes that WSManager routes apart (values of VVXServer's callback_code): the
    /// add-on module range 98 to 107 holds NOE_MSG_SET_SCREEN (104), which is no add-on message.
    /// </summary>
    public enum MSGP_SERVICE_T
    {
        MSGP_SERVICE_NOE_LEDS = 89,
        MSGP_SERVICE_NOE_AOM_START = 98,
        MSGP_SERVICE_NOE_ANIM = 104,
        MSGP_SERVICE_NOE_AOM_END = 107,
        MSGP_SERVICE_NOE_TERMINAL = 109
    }

    /// <summary>
    /// Bounds of the handset codes VVXServer sends (its callback_code AUDIOHANDSET_ON_HOOK 200 to
    /// AUDIOHANDSET_OFF_MUTE 203).
    /// </summary>
    public static class AUDIOHANDSET_ACTION_CODE
    {
        public const int MSGP_SERVICE_AUDIOHANDSET_HP_IN = 200;
        public const int MSGP_SERVICE_AUDIOHANDSET_ERROR = 203;
    }

    /// <summary>
    /// A message box that closes itself after a few seconds.
    /// </summary>
    public class AutoClosingMessageBox
    {
        System.Threading.Timer _timeoutTimer;
        string _caption;
        const int WM_CLOSE = 0x0010;
        const int TIMEOUT = 5000;

        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr SendMessage(IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam);

        public void ShowText(string text, string caption)
        {
            _caption = caption;
            _timeoutTimer = new System.Threading.Timer(OnTimerElapsed,
                null, TIMEOUT, System.Threading.Timeout.Infinite);
            using (_timeoutTimer)
                MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        void OnTimerElapsed(object state)
        {
            IntPtr mbWnd = FindWindow("#32770", _caption);
            if (mbWnd != IntPtr.Zero)
                SendMessage(mbWnd, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
        }
    }
}
