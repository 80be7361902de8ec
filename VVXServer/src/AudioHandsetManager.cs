/*
 * Bridges a native audio-handset library to the server. Static methods load the native handset
 * object and give it the callback form's window handle for capture. They also forward call,
 * ringing and microphone state to it and push handset event codes over the websocket link as JSON.
 * setCallbackForm must be called first; until then the init, activate and destroy methods return 0
 * without touching native code. Those three re-run themselves on the form's UI thread through
 * Invoke when called from another thread, so native calls happen on the thread that owns the
 * window.
 */
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Channels;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using System;
using log4net;
using System.Reflection;
using System.IO;
using AlsaVo;

namespace VVXServer
{
    public class AudioHandsetManager
    {

        public static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public const string LOCALAPPDATA = "LOCALAPPDATA";
        public const string INI_PATH = @"\RenbeZa Enterprise\IP Desktop Softphone\config\";
        public const string INI_FILE = "audio-settings.ini";
        public const string AUDIO_SECTION = "AudioVideoSettings";
        public const string AUDIO_OUT_DEVICENAME = "OutVoiceDeviceName";

        /// <summary>
        /// The path is built by plain concatenation, and INI_PATH begins and ends with a backslash
        /// so the pieces join. If LOCALAPPDATA is unset, the null concatenates as empty and the
        /// path starts with that backslash.
        /// </summary>
        public static IniFile iniFile = new IniFile(
            Environment.GetEnvironmentVariable(LOCALAPPDATA) + INI_PATH + INI_FILE);

        /// <summary>
        /// Shared by init, activate and destroy, both as the sign that setup happened and as the
        /// target for thread marshalling. Its Handle is what native capture receives.
        /// </summary>
        private static Form callbackForm = null;


        [DllImport("squalelibs\\AudioHandsetWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int WrapperGetAudioHandset([MarshalAs(UnmanagedType.LPStr)]string devicename);

        [DllImport("squalelibs\\AudioHandsetWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int WrapperSetCapture([MarshalAs(UnmanagedType.LPStr)]string pSoftphoneName, IntPtr hWnd, int port);

        [DllImport("squalelibs\\AudioHandsetWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void WrapperReleaseCapture();

        [DllImport("squalelibs\\AudioHandsetWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void WrapperNotifyCallStateChange(int isTalking);

        [DllImport("squalelibs\\AudioHandsetWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void WrapperNotifySpeakerStateChange(int speakerState);

        [DllImport("squalelibs\\AudioHandsetWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void WrapperReleaseObject();

        [DllImport("squalelibs\\AudioHandsetWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void WrapperNotifyRingingState(int isIncoming);

        [DllImport("squalelibs\\AudioHandsetWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void WrapperNotifyMicrophoneMute(int pAction);

        [DllImport("squalelibs\\AudioHandsetWrapper.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void WrapperSetLogConfigFilePath([MarshalAs(UnmanagedType.LPStr)]string logPath);

        /// <summary>
        /// Lets Control.Invoke re-enter the parameterless int-returning handset methods on the UI
        /// thread. Invoke returns object, hence the casts to int.
        /// </summary>
        public delegate int AudioHandsetDelegate();
        

        public static void setCallbackForm(Form form)
        {
            callbackForm = form;
        }

        /// <summary>
        /// Wraps the code in a noeCallbackMessage, serialises it with JavaScriptSerializer and
        /// sends the JSON text through the shared WSManager instance.
        /// </summary>
        public static void sendAudioHandsetMessage(int code)
        {
            noeCallbackMessage noeMessage = new noeCallbackMessage();
            noeMessage.code = code;

            JavaScriptSerializer json = new JavaScriptSerializer();
            String s = json.Serialize(noeMessage);

            WSManager.instance().sendData(s);
        }

        // Repond a l'action Release, MuteRingingState ou MuteMicrophone
        public static void NotifyAudiohandsetAction(int action, int value)
        {
            // Codes 0, 1, 2 and any unknown code are accepted and ignored. For the handled codes,
            // value goes unchanged to the native call.
            switch (action){
                case 4: // Muteringingstate
                    WrapperNotifyRingingState(value);
                    break;
                case 0:
                case 1:
                case 2:
                    break;
                case 3: // Call state change
                    WrapperNotifyCallStateChange(value);
                    break;
                case 5: // Microphone Mute
                    WrapperNotifyMicrophoneMute(value);
                    break;
                default:
                    break;
            }
        }

        public static int InitAudioHandset()
        {
            if (callbackForm == null)
                return 0;

            if (callbackForm.InvokeRequired)
                return (int)callbackForm.Invoke(new AudioHandsetDelegate(InitAudioHandset));

            // Releases any earlier native object first, so each init starts from a released state.
            DestroyAudioHandset();

            String speakerDeviceName = iniFile.IniReadValue(AUDIO_SECTION, AUDIO_OUT_DEVICENAME);

            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string headsetlogxml = path + @"\log4cxx_headset.xml";
            log.Info("InitAudioHandset() SET_LOGCONFIG_FILEPATH: " + headsetlogxml);
            // Points the native library's logging at the XML file beside this assembly, before the
            // handset is requested.
            WrapperSetLogConfigFilePath(headsetlogxml);

            // The native result is returned as is; initAndActivateAudioHandset treats exactly 1 as
            // success.
            return WrapperGetAudioHandset(speakerDeviceName);
        }

        public static int ActivateAudioHandset()
        {
            if (callbackForm == null)
                return 0;

            if (callbackForm.InvokeRequired)
                return (int)callbackForm.Invoke(new AudioHandsetDelegate(ActivateAudioHandset));

            // Reading Handle creates the window handle if the form has none yet.
            IntPtr hWnd = callbackForm.Handle;
            return WrapperSetCapture("IP Desktop Softphone", hWnd, 0);
        }

        public static int DestroyAudioHandset()
        {
            if (callbackForm == null)
                return 0;

            if (callbackForm.InvokeRequired)
                return (int)callbackForm.Invoke(new AudioHandsetDelegate(DestroyAudioHandset));

            WrapperReleaseObject();
            // Reports 1 whenever the release call was made; 0 only means no form was set.
            return 1;
        }

        public static int initAndActivateAudioHandset()
        {
            // Capture is set only when init returns exactly 1. For example, with no form set, init
            // returns 0, so this returns 0 and activation never runs.
            if (InitAudioHandset() == 1)
                return ActivateAudioHandset();
            return 0;
        }
    }

}
