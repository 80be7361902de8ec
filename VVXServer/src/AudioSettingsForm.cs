/*
 * A small fixed dialog with two drop-down lists lets the user pick the speaker and the microphone
 * named in the audio-settings ini. The constructor builds the controls and fills them through
 * reloadInterface, which reads each current choice from AudioHandsetManager.iniFile and lists the
 * active devices from AudioManager.devices. OK writes the selected names back to the same ini and
 * posts MSG_APPLY_AUDIOSETTING to the callback window, while closing by any path clears
 * AudioManager.audioSettingsForm so the next display request builds a new form.
 */
using System;
using System.Windows.Forms;

using NAudio.CoreAudioApi;

namespace VVXServer
{
    /// <summary>
    /// The audio settings of the endpoint, shown at the client's request: the voice playback and
    /// capture devices of the audio-settings ini. OK stores them and has AudioHandsetCallbackForm
    /// apply them (engine, handset, client).
    /// </summary>
    public class AudioSettingsForm : Form
    {
        /// <summary>
        /// Ini key for the capture device; the playback key is AudioHandsetManager's, and both live
        /// in its AUDIO_SECTION.
        /// </summary>
        public const string AUDIO_IN_DEVICENAME = "InVoiceDeviceName";
        private ComboBox outDevice = new ComboBox();
        private ComboBox inDevice = new ComboBox();

        public AudioSettingsForm()
        {
            Text = "IP Desktop Softphone - Audio";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new System.Drawing.Size(360, 130);
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 190, Top = 95 };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 275, Top = 95 };
            Controls.Add(new Label { Text = "Speaker", Left = 10, Top = 15, Width = 80 });
            Controls.Add(new Label { Text = "Microphone", Left = 10, Top = 50, Width = 80 });
            outDevice.SetBounds(95, 12, 255, 21);
            inDevice.SetBounds(95, 47, 255, 21);
            Controls.AddRange(new Control[] { outDevice, inDevice, ok, cancel });
            // OK writes the selections before closing; Cancel closes without touching the ini.
            ok.Click += (sender, e) => { apply(); Close(); };
            cancel.Click += (sender, e) => Close();
            // Clearing the shared reference lets AudioManager.displayAudioSettingsForm create a
            // fresh form next time instead of showing a closed, disposed one.
            FormClosed += (sender, e) => AudioManager.audioSettingsForm = null;
            reloadInterface();
        }

        /// <summary>
        /// Fills the lists with this machine's devices, the ini's choice first selected.
        /// </summary>
        public void reloadInterface()
        {
            fill(outDevice, DataFlow.Render, AudioHandsetManager.AUDIO_OUT_DEVICENAME);
            fill(inDevice, DataFlow.Capture, AUDIO_IN_DEVICENAME);
        }

        private static void fill(ComboBox box, DataFlow flow, string key)
        {
            string chosen = AudioHandsetManager.iniFile.IniReadValue(AudioHandsetManager.AUDIO_SECTION, key);
            box.Items.Clear();
            foreach (MMDevice device in AudioManager.devices(flow))
                box.Items.Add(device.FriendlyName);
            // A device named in the ini but not active now is still listed, so the saved choice
            // stays selected and is written back unchanged on OK.
            if (chosen.Length > 0 && !box.Items.Contains(chosen))
                box.Items.Add(chosen);
            // After the Clear nothing is selected, so an empty choice leaves the list with no
            // selection.
            box.SelectedItem = chosen;
        }

        private void apply()
        {
            // A key is written only when its list has a selection, so an empty device list leaves
            // the ini value as it was.
            if (outDevice.SelectedItem != null)
                AudioHandsetManager.iniFile.IniWriteValue(AudioHandsetManager.AUDIO_SECTION, AudioHandsetManager.AUDIO_OUT_DEVICENAME, (string)outDevice.SelectedItem);
            if (inDevice.SelectedItem != null)
                AudioHandsetManager.iniFile.IniWriteValue(AudioHandsetManager.AUDIO_SECTION, AUDIO_IN_DEVICENAME, (string)inDevice.SelectedItem);
            // Posted after both keys are written, so the callback window applies the new ini
            // values on its own thread.
            AudioManager.post(AudioHandsetCallbackForm.MSG_APPLY_AUDIOSETTING);
        }
    }
}
