using System;
using System.Collections.Generic;
using AlsaVo;
using NAudio.CoreAudioApi;

namespace TALVARIAMainForm
{
    /// <summary>
    /// The audio devices of this machine and the ringing on the configured ringing devices.
    /// </summary>
    public class AudioConfManager
    {
        private static MMDeviceEnumerator _enumerator2 = null;

        /// <summary>
        /// Created on first use: it is a COM object of the Windows audio stack.
        /// </summary>
        public static MMDeviceEnumerator enumerator2
        {
            get
            {
                if (_enumerator2 == null)
                    _enumerator2 = new MMDeviceEnumerator();
                return _enumerator2;
            }
        }

        /// <summary>
        /// True while the user has silenced the ringing (ringing-off key); the cadence goes on,
        /// silent: the ring sound stops and starts again at the end of the pause.
        /// </summary>
        public static bool ringingPaused = false;

        public static void PauseRingingOnConfiguredDevices()
        {
            ringingPaused = true;
            TALVARIAMainController.instance().ringingPauseChanged();
        }

        public static void ResumeRingingOnConfiguredDevices()
        {
            ringingPaused = false;
            TALVARIAMainController.instance().ringingPauseChanged();
        }
    }

    /// <summary>
    /// The user's audio settings: the [AudioVideoSettings] section of the main ini.
    /// </summary>
    public class AudioSettingsConfiguration
    {
        public const string AUDIO_SECTION = "AudioVideoSettings";
        public static readonly string[] AUDIO_KEYS = { "InVoiceDeviceName", "OutVoiceDeviceName", "FreeHandOutVoiceDeviceName", "RingingDeviceName" };

        private static AudioSettingsConfiguration myInstance = null;

        public Dictionary<string, object> mainConfiguration = new Dictionary<string, object>();

        public static AudioSettingsConfiguration instance()
        {
            if (myInstance == null)
                myInstance = new AudioSettingsConfiguration();
            return myInstance;
        }

        public Dictionary<string, object> storeUserAudioConfig(IniFile iniFile)
        {
            Dictionary<string, object> config = new Dictionary<string, object>();
            foreach (string key in AUDIO_KEYS)
                config[key] = iniFile.IniReadValue(AUDIO_SECTION, key, "");
            return config;
        }

        /// <summary>
        /// Writes config into iniFile, the main ini when null; save false leaves the file as it is.
        /// </summary>
        public void restoreUserAudioConfig(Dictionary<string, object> config, IniFile iniFile, bool save)
        {
            if (!save)
                return;
            if (iniFile == null)
                iniFile = TALVARIAMainConfiguration.instance().ini;
            foreach (KeyValuePair<string, object> entry in config)
                iniFile.IniWriteValue(AUDIO_SECTION, entry.Key, (string)entry.Value);
        }

        public void ReadMainConfiguration()
        {
            mainConfiguration = storeUserAudioConfig(TALVARIAMainConfiguration.instance().ini);
        }
    }
}
