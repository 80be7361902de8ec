using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

using log4net;
using NAudio.CoreAudioApi;
using NAudio.CoreAudioApi.Interfaces;

namespace VVXServer
{
    /// <summary>
    /// Audio side of the endpoint: the client's audio-settings ini and ringtones, the audio
    /// settings form, and the audio devices of this machine (Windows Core Audio through NAudio;
    /// where it is missing, as under Mono, no device is found). Device events reach the client
    /// through the window messages of AudioHandsetCallbackForm.
    /// </summary>
    public class AudioManager : IMMNotificationClient
    {
        public static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        static AudioManager _instance = null;

        public static string iniFileName = AudioHandsetManager.iniFile.path;
        public static AudioSettingsForm audioSettingsForm = null;
        private static IntPtr callbackHandle = IntPtr.Zero;
        private static Form callbackForm = null;
        private static readonly Dictionary<string, float> savedVolumes = new Dictionary<string, float>();
        private static readonly Dictionary<string, bool> savedMutes = new Dictionary<string, bool>();

        private MMDeviceEnumerator enumerator = null;
        private bool audioConfDone = false;
        private string soundName = "";

        [DllImport("user32.dll")]
        static extern bool PostMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        public static AudioManager instance()
        {
            if (_instance == null)
            {
                _instance = new AudioManager();
            }
            return _instance;
        }

        /// <summary>
        /// Watches device changes and reports missing default devices; called at start with the
        /// callback form, and again (null: same form) when the client asks.
        /// </summary>
        public void initializeAudioDetection(Form form)
        {
            if (form != null)
            {
                callbackForm = form;
                callbackHandle = form.Handle;
            }
            try
            {
                if (enumerator == null)
                {
                    enumerator = new MMDeviceEnumerator();
                    enumerator.RegisterEndpointNotificationCallback(this);
                }
            }
            catch (Exception e)
            {
                log.Error("initializeAudioDetection: no audio device access: " + e.Message);
            }
            getDefaultCommunicationDevices();
        }

        /// <summary>
        /// The websocket's session opens and closes (PcmmWSBehavior). When the client's session
        /// ends without its disconnect (killed, or its session closed), the engine is disconnected
        /// and released as on the client's requests, so that the next session's connect gets the
        /// screen; the close of a second session refused beside it changes nothing.
        /// </summary>
        public void setClientConnectionOpened() { }
        public void setClientConnectionClosed()
        {
            if (WSManager.instance().isConnectionOpen())
                return;
            SqualePcmmManager.instance().disconnectPbx();
            SqualePcmmManager.instance().releaseUAlink();
        }

        public bool isAudioConfDone()
        {
            return audioConfDone;
        }

        /// <summary>
        /// Asks the client for its audio-settings ini and its ringtones.
        /// </summary>
        public void requestAudioSettings()
        {
            WSManager.instance().sendData("REQUEST_AUDIO_SETTINGS");
            WSManager.instance().sendData("REQUEST_RINGING_SOUNDS");
        }

        /// <summary>
        /// The client's audio-settings ini: stored for the engine and the handset. A connect the
        /// client asked for before it came is made now.
        /// </summary>
        public void getAudioSettings(byte[] data)
        {
            log.Info("getAudioSettings " + data.Length + " bytes -> " + iniFileName);
            Directory.CreateDirectory(Path.GetDirectoryName(iniFileName));
            File.WriteAllBytes(iniFileName, data);
            audioConfDone = true;
            if (!SqualePcmmManager.instance().isUaConnected())
                post(AudioHandsetCallbackForm.MSG_UPDATE_AUDIO_HANDSET);
        }

        public void setSoundName(string name)
        {
            // The client sends its own full path; only the file name is kept.
            soundName = name.Substring(name.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
        }

        /// <summary>
        /// Where a ringtone the client pushed is kept, by the client's own path of it.
        /// </summary>
        public static string soundPath(string name)
        {
            return Path.GetDirectoryName(iniFileName) + "\\sounds\\" + name.Substring(name.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
        }

        public void getAndSetSoundFile(byte[] data)
        {
            string folder = Path.GetDirectoryName(iniFileName) + "\\sounds\\";
            log.Info("getAndSetSoundFile " + folder + soundName);
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(folder + soundName, data);
        }

        public void updateAudioProperties()
        {
            SqualePcmmManager.instance().loadaudioproperties(iniFileName);
        }

        public void displayAudioSettingsForm()
        {
            callbackForm.BeginInvoke(new MethodInvoker(() =>
            {
                if (audioSettingsForm == null)
                    audioSettingsForm = new AudioSettingsForm();
                audioSettingsForm.Show();
                audioSettingsForm.Activate();
            }));
        }

        public void exitAudioSettingsForm()
        {
            callbackForm.BeginInvoke(new MethodInvoker(() =>
            {
                if (audioSettingsForm != null)
                    audioSettingsForm.Close();
            }));
        }

        /// <summary>
        /// Sends an ini to the client between its transfer markers; the client takes it as its
        /// new audio settings.
        /// </summary>
        public static void sendLocalAudioSettings(string path)
        {
            log.Info("sendLocalAudioSettings " + path);
            if (!File.Exists(path))
                return;
            WSManager.instance().sendData("INI_FILE_TRANSFERT_START");
            WSManager.instance().sendData(File.ReadAllBytes(path));
            WSManager.instance().sendData("INI_FILE_TRANSFERT_END");
        }

        /// <summary>
        /// Sends "##AudioNotification2##name" when the default playback device is muted or at zero
        /// volume.
        /// </summary>
        public void hpVolumeNotificationIfMuted()
        {
            MMDevice device = defaultDevice(DataFlow.Render, Role.Multimedia);
            if (device != null && (device.AudioEndpointVolume.Mute || device.AudioEndpointVolume.MasterVolumeLevelScalar == 0))
                WSManager.instance().sendData(Encoding.UTF8.GetBytes("##AudioNotification2##" + device.FriendlyName));
        }

        public void hpAudioVolumeStepUpDown(bool stepUp)
        {
            volumeStep(defaultDevice(DataFlow.Render, Role.Multimedia), stepUp);
        }

        public void audioVolumeStepUpDown(bool stepUp)
        {
            volumeStep(defaultDevice(DataFlow.Render, Role.Communications), stepUp);
        }

        private static void volumeStep(MMDevice device, bool stepUp)
        {
            if (device == null)
                return;
            if (stepUp)
                device.AudioEndpointVolume.VolumeStepUp();
            else
                device.AudioEndpointVolume.VolumeStepDown();
        }

        /// <summary>
        /// Ringing devices are the active playback devices: their volumes are saved, unmuted while
        /// ringing, and put back.
        /// </summary>
        public static void saveRingingDevicesSystemVolumes()
        {
            savedVolumes.Clear();
            foreach (MMDevice device in devices(DataFlow.Render))
            {
                savedVolumes[device.ID] = device.AudioEndpointVolume.MasterVolumeLevelScalar;
                savedMutes[device.ID] = device.AudioEndpointVolume.Mute;
            }
        }

        public static void applyRingingDevicesSystemVolumes()
        {
            foreach (MMDevice device in devices(DataFlow.Render))
                device.AudioEndpointVolume.Mute = false;
        }

        public static void restoreRingingDevicesSystemVolumes()
        {
            foreach (MMDevice device in devices(DataFlow.Render))
            {
                float volume;
                if (savedVolumes.TryGetValue(device.ID, out volume))
                {
                    device.AudioEndpointVolume.MasterVolumeLevelScalar = volume;
                    device.AudioEndpointVolume.Mute = savedMutes[device.ID];
                }
            }
        }

        /// <summary>
        /// Checks that this machine has playback and capture devices; MSG_NO_HP / MSG_NO_MIC tell
        /// the client otherwise (unless AudioHandsetCallbackForm's flags hold them back).
        /// </summary>
        public static void initAudioDevices()
        {
            if (devices(DataFlow.Render).Count == 0)
                post(AudioHandsetCallbackForm.MSG_NO_HP);
            if (devices(DataFlow.Capture).Count == 0)
                post(AudioHandsetCallbackForm.MSG_NO_MIC);
        }

        public static void getDefaultCommunicationDevices()
        {
            MMDevice render = defaultDevice(DataFlow.Render, Role.Communications);
            MMDevice capture = defaultDevice(DataFlow.Capture, Role.Communications);
            log.Info("default communication devices: " + (render == null ? "none" : render.FriendlyName) + " / " + (capture == null ? "none" : capture.FriendlyName));
            if (render == null)
                post(AudioHandsetCallbackForm.MSG_NO_HP);
            if (capture == null)
                post(AudioHandsetCallbackForm.MSG_NO_MIC);
        }

        /// <summary>
        /// The handset is searched for again among the devices.
        /// </summary>
        public static void searchForCask()
        {
            AudioHandsetManager.initAndActivateAudioHandset();
        }

        public static List<MMDevice> devices(DataFlow flow)
        {
            List<MMDevice> list = new List<MMDevice>();
            try
            {
                foreach (MMDevice device in new MMDeviceEnumerator().EnumerateAudioEndPoints(flow, DeviceState.Active))
                    list.Add(device);
            }
            catch (Exception e)
            {
                log.Error("audio devices " + flow + ": " + e.Message);
            }
            return list;
        }

        private static MMDevice defaultDevice(DataFlow flow, Role role)
        {
            try
            {
                return new MMDeviceEnumerator().GetDefaultAudioEndpoint(flow, role);
            }
            catch (Exception e)
            {
                log.Error("default audio device " + flow + ": " + e.Message);
                return null;
            }
        }

        internal static void post(int msg)
        {
            PostMessage(callbackHandle, (uint)msg, IntPtr.Zero, IntPtr.Zero);
        }

        // Device events of Core Audio (its own thread): the form reloads its lists, a device that
        // comes back is reported to the client.
        public void OnDeviceStateChanged(string deviceId, DeviceState newState)
        {
            post(AudioHandsetCallbackForm.MSG_AUDIODEVICESLIST_CHANGED);
            if (newState == DeviceState.Active)
                post(AudioHandsetCallbackForm.MSG_AUDIO_DEVICE_RESTABLISHED);
            else
                getDefaultCommunicationDevices();
        }

        public void OnDeviceAdded(string pwstrDeviceId) { post(AudioHandsetCallbackForm.MSG_AUDIODEVICESLIST_CHANGED); }
        public void OnDeviceRemoved(string deviceId) { post(AudioHandsetCallbackForm.MSG_AUDIODEVICESLIST_CHANGED); }
        public void OnDefaultDeviceChanged(DataFlow flow, Role role, string defaultDeviceId) { }
        public void OnPropertyValueChanged(string pwstrDeviceId, PropertyKey key) { }
    }
}
