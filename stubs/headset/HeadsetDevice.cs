// Stand-in for the USB headset of the SDK core (BravaRio): the device and the driver that
// reports its buttons cannot be had here. A small window shows the headset's buttons and its
// state (plugged, mute light). A person clicks a button, a test calls press; the core hears every
// press through ButtonPressed and sets the mute light through setMute. The headset reports the
// vendor ID, name, model and device path below.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PeltezaHeadset
{
    public class CHeadsetDevice : Form
    {
        public static readonly string[] BUTTONS =
            { "Accept", "Reject", "End", "Hold", "Resume", "Mute", "Unmute", "OffHook", "OnHook", "Redial", "Plug", "Unplug" };

        public readonly string m_hStrVendorID = "0FFF";
        public readonly string m_hStrName = "Stand-in headset";
        public readonly string m_hStrModel = "StandIn-1";
        public readonly string m_hStrPath = "\\\\?\\hid#vid_0fff&pid_0001#standin";

        /// <summary>
        /// Raised on the window's thread with the name of the pressed button.
        /// </summary>
        public event Action<string> ButtonPressed;

        private static CHeadsetDevice ms_hDevice;
        private bool m_boPlugged = true;
        private bool m_boMuted;
        private Label m_hState;

        /// <summary>
        /// The headset of this machine (plugged in at first), shown on the calling thread when
        /// first opened.
        /// </summary>
        public static CHeadsetDevice open()
        {
            if (null == ms_hDevice)
            {
                ms_hDevice = new CHeadsetDevice();
                ms_hDevice.Show();
            }
            return ms_hDevice;
        }

        private CHeadsetDevice()
        {
            FlowLayoutPanel l_hPanel = new FlowLayoutPanel { Dock = DockStyle.Fill };
            foreach (string l_hStrButton in BUTTONS)
            {
                Button l_hButton = new Button { Text = l_hStrButton, Name = l_hStrButton, Width = 80 };
                l_hButton.Click += (sender, e) => press(((Button)sender).Name);
                l_hPanel.Controls.Add(l_hButton);
            }
            m_hState = new Label { AutoSize = true, Font = new Font(FontFamily.GenericSansSerif, 11, FontStyle.Bold) };
            l_hPanel.Controls.Add(m_hState);
            Controls.Add(l_hPanel);
            Text = "Headset (stand-in)";
            ClientSize = new Size(360, 160);
            showState();
        }

        public bool isPlugged() { return m_boPlugged; }
        public bool isMuted() { return m_boMuted; }

        /// <summary>
        /// Presses a button, on the window's thread as a click does.
        /// </summary>
        public void press(string f_hStrButton)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<string>(press), f_hStrButton);
                return;
            }
            if ("Plug" == f_hStrButton || "Unplug" == f_hStrButton)
            {
                m_boPlugged = "Plug" == f_hStrButton;
                showState();
            }
            if (null != ButtonPressed)
            {
                ButtonPressed(f_hStrButton);
            }
        }

        public void setMute(bool f_boMuted)
        {
            m_boMuted = f_boMuted;
            showState();
        }

        private void showState()
        {
            m_hState.Text = (m_boPlugged ? "plugged" : "unplugged") + (m_boMuted ? "   MUTED" : "");
        }

        /// <summary>
        /// Closing the window only hides it: the headset stays.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (CloseReason.UserClosing == e.CloseReason)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }
    }
}
