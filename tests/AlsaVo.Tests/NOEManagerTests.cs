using System;
using System.Collections.Generic;
using System.IO;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using AlsaVo;
using WSVVXManager;
using Xunit;

namespace AlsaVo.Tests
{
    /// <summary>
    /// The host's side of the phone engine: records the events the display sends out.
    /// </summary>
    public class RecordingSquale : SqualeManagerInterface
    {
        public List<string> events = new List<string>();
        public bool pcmmNoeSndNotify(byte evtopcode, short objid, byte index, byte[] value, uint contextorslidebarvalue, byte iRoutingCode)
        {
            events.Add(evtopcode + "/" + objid + "/" + index + "/" + (value == null ? "" : System.Text.Encoding.UTF8.GetString(value)) + "/" + contextorslidebarvalue + "/" + iRoutingCode);
            return true;
        }
        public bool pcmmDtlsManagerCmd(int cmd, int param) { return true; }
        public bool pcmmTestSpeaker(bool start_test, byte[] devicename, byte[] soundpath) { return true; }
        public bool pcmmTestMicrophone(bool start_test, byte[] devicename) { return true; }
    }

    /// <summary>
    /// The main window's side: records what the display tells it.
    /// </summary>
    public class RecordingWindow : NotificationListener
    {
        public List<string> notes = new List<string>();
        public void NotifyCall(string callerNumber, string callerName, string msg) { notes.Add("call " + callerNumber); }
        public void EndNotifyCall() { notes.Add("end"); }
        public void NotifyDeviceSoundless(string devname, bool loudspeaker = false) { }
        public void NotifyCounter(int counter) { notes.Add("counter " + counter); }
        public void NotifyCallBack() { }
        public void NotifyOwnNumber(string ownNumber) { notes.Add("own " + ownNumber); }
    }

    /// <summary>
    /// One phone display for all tests, on its own window thread as in the client; the tests feed
    /// it from another thread, as the websocket does.
    /// </summary>
    public class Display : IDisposable
    {
        public NOEManager noe;
        public Form form;
        public RecordingSquale squale = new RecordingSquale();
        public RecordingWindow window = new RecordingWindow();
        public AomUserControl aom;
        public string ini;
        System.Threading.Thread ui;

        public Display()
        {
            string dir = Path.Combine(Path.GetTempPath(), "alsavo-tests-" + Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(dir);
            ini = dir + "MyPhoneIPDesktop.ini";
            File.WriteAllText(ini, "[INIT]\nmaskExternalCallNumber=1\n");
            Environment.SetEnvironmentVariable("INI_LOCATION", dir);
            var ready = new System.Threading.ManualResetEvent(false);
            ui = new System.Threading.Thread(() =>
            {
                form = new Form();
                noe = new NOEManager();
                form.Controls.Add(noe);
                noe.setSqualeManager(squale);
                noe.registerNotificationListener(window);
                aom = new AomUserControl();
                var table = new TableLayoutPanel { Dock = DockStyle.Fill };
                aom.Controls.Add(table);
                aom.setTableLayoutPanel(table);
                aom.set_Aom_type((byte)AomUserControl.AOM_TYPE.AOM10);
                aom.Location = new System.Drawing.Point(520, 0);
                form.Controls.Add(aom);
                form.Size = new System.Drawing.Size(800, 420);
                form.Shown += (s, e) => ready.Set();
                Application.Run(form);
            });
            ui.SetApartmentState(System.Threading.ApartmentState.STA);
            ui.Start();
            ready.WaitOne();
        }

        /// <summary>
        /// Runs a on the window thread, after every message queued before.
        /// </summary>
        public void run(Action a)
        {
            form.Invoke(a);
        }

        public void Dispose()
        {
            form.Invoke(new Action(() => form.Close()));
            ui.Join();
        }
    }

    [CollectionDefinition("display")]
    public class DisplayCollection : ICollectionFixture<Display> { }

    [Collection("display")]
    public class NOEManagerTests
    {
        Display d;
        public NOEManagerTests(Display d) { this.d = d; }

        void noe(int code, object s)
        {
            WSManager.instance().processNoeMessage(new noeCallbackMessage { code = code, wparam = 0, data = new JavaScriptSerializer().Serialize(s) });
            d.run(() => { });
        }

        /// <summary>
        /// Whether the screen buffer shows more than one colour over the widget.
        /// </summary>
        bool inked(NOEWidget w)
        {
            var colours = new HashSet<int>();
            d.run(() =>
            {
                for (int x = (int)(w.absoluteX * NOEScreen.SCALE_X); x < (int)((w.absoluteX + w.absoluteWidth) * NOEScreen.SCALE_X); x++)
                    for (int y = (int)(w.absoluteY * NOEScreen.SCALE_Y); y < (int)((w.absoluteY + w.absoluteHeight) * NOEScreen.SCALE_Y); y++)
                        colours.Add(d.noe.buffImage.GetPixel(x, y).ToArgb());
            });
            return colours.Count > 1;
        }

        [Fact]
        public void ActionBoxIsBuiltDrawnAndClickedToThePbx()
        {
            noe(31, new C_actionbox_t_serial { objectid = 900, anchorid = NOEManager.CS_OBJECTID, grid = 1, x = 0, y = 2, w = 5, h = 1, visible = true, label = "Redial", value = "v9", ownership = 1 });
            NOEActionBox box = (NOEActionBox)NOEManager.objects[(ushort)900];
            Assert.Equal("Redial", box.label);
            d.run(() => d.noe.Refresh());
            Assert.True(inked(box));

            d.squale.events.Clear();
            int x = (int)((box.absoluteX + box.absoluteWidth / 2) * NOEScreen.SCALE_X), y = (int)((box.absoluteY + box.absoluteHeight / 2) * NOEScreen.SCALE_Y);
            NOEManager.SendMessage(NOEManager.WndHandle, 0x201, (IntPtr)1, (IntPtr)((y << 16) | x));
            d.run(() => { });
            Assert.Equal(new[] { NOEManager.OPCODE_EVT_ACTIONBOX + "/900/0/v9/0/21" }, d.squale.events);

            noe(73, new C_actionbox_t_serial { objectid = 900, anchorid = NOEManager.CS_OBJECTID });
            Assert.False(NOEManager.objects.Contains((ushort)900));
        }

        [Fact]
        public void KeyNoWidgetTakesGoesToThePbx()
        {
            d.squale.events.Clear();
            d.run(() => d.noe.OnKeyPressed('5'));
            Assert.Equal(new[] { NOEManager.OPCODE_EVT_KEY_SHORTPRESS + "/0/0/5/0/21" }, d.squale.events);
        }

        static void status(int code, int wparam)
        {
            NOEManager.SendMessage(NOEManager.WndHandle, NOEManager.WM_USER + code, (IntPtr)wparam, IntPtr.Zero);
        }

        [Fact]
        public void LinkStatusTextsAndAttemptCount()
        {
            status(NOEManager.NOE_MSG_UA_STATE_CONNECTING, 1);
            Assert.Equal("Connecting", NOEManager.ConnectDialogBox.label);
            status(NOEManager.NOE_MSG_UA_STATE_CONNECTING, 2);
            Assert.Equal("Connecting", NOEManager.ConnectDialogBox.label);
            status(NOEManager.NOE_MSG_UA_STATE_CONNECTING, 3);
            Assert.Equal("Connecting (attempt 2)", NOEManager.ConnectDialogBox.label);
            status(NOEManager.NOE_MSG_UA_STATE_CONNECTED, 0);
            Assert.False(NOEManager.ConnectDialogBox.visible);

            status(NOEManager.NOE_MSG_UA_NO_AUDIO_DEVICE, 0);
            Assert.Equal("No audio device", NOEManager.ConnectDialogBox.label);
            status(NOEManager.NOE_MSG_UA_NETWORK_LINK_DOWN, 0);
            status(NOEManager.NOE_MSG_UA_AUDIO_DEVICE_IS_OK, 0);
            Assert.Equal("Network not connected", NOEManager.ConnectDialogBox.label);
            status(NOEManager.NOE_MSG_UA_STATE_DISCONNECTED, 0);
            Assert.Equal("Disconnected", NOEManager.ConnectDialogBox.label);
            Assert.True(NOEManager.ConnectDialogBox.visible);
        }

        C_textbox_t_serial callerBox(string label)
        {
            return new C_textbox_t_serial { objectid = NOEManager.OXE_CALLER_NAME_OBJID, anchorid = NOEManager.CS_OBJECTID, grid = 1, y = 3, w = 10, h = 1, visible = true, label = label };
        }

        [Fact]
        public void ExternalNumbersMaskedWhenTheIniSaysSo()
        {
            d.noe.myOwnNumber = "5012";
            noe(36, callerBox("Bob: 0612345678"));
            Assert.Equal("Bob : External Call", ((NOETextBox)NOEManager.objects[(ushort)NOEManager.OXE_CALLER_NAME_OBJID]).label);
            noe(43, callerBox("Bob: 5013"));
            Assert.Equal("Bob :  5013", ((NOETextBox)NOEManager.objects[(ushort)NOEManager.OXE_CALLER_NAME_OBJID]).label);

            File.WriteAllText(d.ini, "[INIT]\nmaskExternalCallNumber=0\n");
            noe(43, callerBox("Bob: 0612345678"));
            File.WriteAllText(d.ini, "[INIT]\nmaskExternalCallNumber=1\n");
            Assert.Equal("Bob: 0612345678", ((NOETextBox)NOEManager.objects[(ushort)NOEManager.OXE_CALLER_NAME_OBJID]).label);
            noe(54, callerBox(""));
        }

        [Fact]
        public void RingingIconNotifiesTheCallerOnceThenEnds()
        {
            NOEManager.callerNumber = "0612";
            d.window.notes.Clear();
            noe(31, new C_actionbox_t_serial { objectid = 901, anchorid = NOEManager.CS_OBJECTID, grid = 1, y = 4, w = 5, h = 1, visible = true, icon = 33276, label = "Call", value = "" });
            d.run(() => { NOEWidget.treatIconsTimerTick(); NOEWidget.treatIconsTimerTick(); });
            Assert.True(NOEManager.activate_led_ok);
            Assert.True(NOEManager.incoming_call);
            noe(73, new C_actionbox_t_serial { objectid = 901, anchorid = NOEManager.CS_OBJECTID });
            d.run(() => NOEWidget.treatIconsTimerTick());
            Assert.False(NOEManager.activate_led_ok);
            Assert.Equal(new[] { "call 0612", "end" }, d.window.notes);
        }

        [Fact]
        public void AddOnModuleKeyPressedAndReleasedToThePbx()
        {
            var item = new AomUserControl.Aom_item { type = 1, value = 7 };
            noe(101, new AomUserControl.C_AOM_t { objectid = AomUserControl.AOM10_OBJECTID, count = 10, eventmode = 1, items1 = item });
            d.squale.events.Clear();
            d.run(() => d.aom.getAssociatedKeyboardItem(0).PerformClick());
            Assert.Equal(new[] { NOEManager.OPCODE_EVT_AOM_KEY_PRESS + "/148/0//7/21", NOEManager.OPCODE_EVT_AOM_KEY_RELEASE + "/148/0//7/21" }, d.squale.events);
        }

        [Fact]
        public void DarkThemeTakesTheSlateSkin()
        {
            d.run(() => d.noe.useTheme(guiThemes.LIGHT));
            Assert.Equal("_8068_Flat_Design", NOEManager.getSkin());
            d.run(() => d.noe.useTheme(guiThemes.DARK));
            Assert.Equal("_8068_Slate_Design", NOEManager.getSkin());
        }
    }
}
