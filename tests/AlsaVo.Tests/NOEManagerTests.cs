/*
 * Drives one shared phone display, an NOEManager plus an AOM10 add-on panel, the way the client
 * does. Tests push NOE messages through WSManager from the test thread. RecordingSquale records
 * what the display sends towards the phone engine, and RecordingWindow records the notices it
 * gives the main window. Display owns the window thread, a temporary ini folder named in
 * INI_LOCATION, and teardown. xUnit builds it once for the "display" collection, so every test
 * sees the same widgets, statics and ini, deletes what it creates, and clears a recorder before
 * the step it checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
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
            // Each event becomes one string of opcode/object/index/value/context/routing, with
            // value read as UTF-8 and null written as nothing, so tests can compare whole event
            // lists; an action box click, for example, gives "<opcode>/900/0/v9/0/21".
            events.Add(evtopcode + "/" + objid + "/" + index + "/" + (value == null ? "" : System.Text.Encoding.UTF8.GetString(value)) + "/" + contextorslidebarvalue + "/" + iRoutingCode);
            return true;
        }
        /// <summary>
        /// The other engine calls succeed and are not recorded.
        /// </summary>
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
        /// <summary>
        /// Only the caller number is kept, so the ringing test compares against "call 0612".
        /// </summary>
        public void NotifyCall(string callerNumber, string callerName, string msg) { notes.Add("call " + callerNumber); }
        public void EndNotifyCall() { notes.Add("end"); }
        public void NotifyDeviceSoundless(string devname, bool loudspeaker = false) { }
        /// <summary>
        /// Counter notes carry the total the display worked out, such as "counter 9" in the badge
        /// test.
        /// </summary>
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
        /// <summary>
        /// Full path of the temporary ini; its folder also holds the scripts and marker files of
        /// the add-on key tests.
        /// </summary>
        public string ini;
        /// <summary>
        /// The STA thread that runs the form's message loop; Dispose joins it.
        /// </summary>
        System.Threading.Thread ui;

        public Display()
        {
            // A GUID-named folder per run keeps runs from sharing an ini; the trailing slash lets
            // ini be built by plain concatenation.
            string dir = Path.Combine(Path.GetTempPath(), "alsavo-tests-" + Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(dir);
            ini = dir + "MyPhoneIPDesktop.ini";
            // Masking of external numbers starts on; the masking test switches it off for one
            // message and writes it back.
            File.WriteAllText(ini, "[INIT]\nmaskExternalCallNumber=1\n");
            // Set before any widget is built, so code reading INI_LOCATION finds this folder.
            Environment.SetEnvironmentVariable("INI_LOCATION", dir);
            var ready = new System.Threading.ManualResetEvent(false);
            // The whole display is created on this thread, so its controls' handles belong to it
            // and every later access goes through run or a window message.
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
                // The AOM10 type and a place to the right of the display give the add-on panel its
                // keys, which the tests reach with getAssociatedKeyboardItem.
                aom.set_Aom_type((byte)AomUserControl.AOM_TYPE.AOM10);
                aom.Location = new System.Drawing.Point(520, 0);
                form.Controls.Add(aom);
                form.Size = new System.Drawing.Size(800, 420);
                // Shown fires once the message loop runs and the form's handle exists; the
                // constructor waits for it because form.Invoke needs that handle.
                form.Shown += (s, e) => ready.Set();
                Application.Run(form);
            });
            // WinForms dialogs, such as the file browser the last test opens, need a
            // single-threaded apartment.
            ui.SetApartmentState(System.Threading.ApartmentState.STA);
            ui.Start();
            ready.WaitOne();
        }

        /// <summary>
        /// Runs a on the window thread, after every message queued before.
        /// </summary>
        public void run(Action a)
        {
            // Invoke blocks until a has run, so values the lambda assigns are set when run
            // returns, and an exception thrown in a is raised again on the calling thread.
            form.Invoke(a);
        }

        public void Dispose()
        {
            // Close must run on the window thread; it ends Application.Run, which lets Join
            // return, and only after that is the ini folder deleted.
            form.Invoke(new Action(() => form.Close()));
            ui.Join();
            Directory.Delete(Path.GetDirectoryName(ini), true);
        }
    }

    /// <summary>
    /// Binds the Display fixture to the "display" name both test classes use, so xUnit builds one
    /// display and runs their tests one after another.
    /// </summary>
    [CollectionDefinition("display")]
    public class DisplayCollection : ICollectionFixture<Display> { }

    [Collection("display")]
    public class NOEManagerTests
    {
        Display d;
        public NOEManagerTests(Display d) { this.d = d; }

        void noe(int code, object s)
        {
            // Strings are sent as they are, and anything else is serialised to JSON first. The
            // empty run afterwards waits until the window thread has handled everything queued
            // before it.
            WSManager.instance().processNoeMessage(new noeCallbackMessage { code = code, wparam = 0, data = s as string ?? new JavaScriptSerializer().Serialize(s) });
            d.run(() => { });
        }

        /// <summary>
        /// Whether the screen buffer shows more than one colour over the widget.
        /// </summary>
        bool inked(NOEWidget w)
        {
            // Colours are compared as ARGB ints; a single colour over the whole box means nothing
            // was drawn on it.
            var colours = new HashSet<int>();
            d.run(() =>
            {
                // Widget bounds are in display units while the buffer is in pixels, so both ends
                // are scaled by SCALE_X and SCALE_Y and truncated to int.
                for (int x = (int)(w.absoluteX * NOEScreen.SCALE_X); x < (int)((w.absoluteX + w.absoluteWidth) * NOEScreen.SCALE_X); x++)
                    for (int y = (int)(w.absoluteY * NOEScreen.SCALE_Y); y < (int)((w.absoluteY + w.absoluteHeight) * NOEScreen.SCALE_Y); y++)
                        colours.Add(d.noe.buffImage.GetPixel(x, y).ToArgb());
            });
            return colours.Count > 1;
        }

        [Fact]
        public void ActionBoxIsBuiltDrawnAndClickedToThePbx()
        {
            // Code 31 creates action box 900 and code 73 below deletes it; its value v9 comes back
            // in the click event.
            noe(31, new C_actionbox_t_serial { objectid = 900, anchorid = NOEManager.CS_OBJECTID, grid = 1, x = 0, y = 2, w = 5, h = 1, visible = true, label = "Redial", value = "v9", ownership = 1 });
            NOEActionBox box = (NOEActionBox)NOEManager.objects[(ushort)900];
            Assert.Equal("Redial", box.label);
            d.run(() => d.noe.Refresh());
            Assert.True(inked(box));

            d.squale.events.Clear();
            // Aims at the middle of the box in display units; click scales the point to pixels.
            click(box.absoluteX + box.absoluteWidth / 2, box.absoluteY + box.absoluteHeight / 2);
            // One click gives exactly one event: object 900, index 0, value v9, context 0, routing
            // 21.
            Assert.Equal(new[] { NOEManager.OPCODE_EVT_ACTIONBOX + "/900/0/v9/0/21" }, d.squale.events);

            noe(73, new C_actionbox_t_serial { objectid = 900, anchorid = NOEManager.CS_OBJECTID });
            Assert.False(NOEManager.objects.Contains((ushort)900));
        }

        [Fact]
        public void TabBoxArrowMovesTheTabToThePbxAndWritesNoFreedBuffer()
        {
            // Tab box 902 has three tabs, and tab 0 is active before the key.
            noe(33, new C_tabbox_t_serial { objectid = 902, anchorid = NOEManager.CS_OBJECTID, grid = 1, y = 1, w = 20, h = 1, visible = true, count = 3,
                tab1 = new s_tabbox_item_serial { label = "T1", value = "v1" }, tab2 = new s_tabbox_item_serial { label = "T2", value = "v2" }, tab3 = new s_tabbox_item_serial { label = "T3", value = "v3" } });
            d.squale.events.Clear();
            bool untouched = true;
            d.run(() =>
            {
                // The lParam buffer of the message is freed; the next block of its size takes its place.
                IntPtr other = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(C_tabbox_t)));
                // Fills the first 32 bytes with 0x55; if the handler writes through the freed
                // lParam pointer into this block, the pattern changes.
                for (int i = 0; i < 32; i++) Marshal.WriteByte(other, i, 0x55);
                d.noe.OnKeyPressed('\uE112');
                // &= keeps untouched false once any byte differs.
                for (int i = 0; i < 32; i++) untouched &= Marshal.ReadByte(other, i) == 0x55;
                Marshal.FreeHGlobal(other);
            });
            // One key moves from tab 0 to tab 1, and the event reports index 1 with that tab's
            // value, v2.
            Assert.Equal(1, ((NOETabBox)NOEManager.objects[(ushort)902]).active);
            Assert.Equal(new[] { NOEManager.OPCODE_EVT_TABBOX + "/902/1/v2/0/21" }, d.squale.events);
            Assert.True(untouched);
            // Deleted with code 79 so that later tests on the shared display do not meet object
            // 902.
            noe(79, new C_tabbox_t_serial { objectid = 902, anchorid = NOEManager.CS_OBJECTID });
        }

        [Fact]
        public void EveryOtherWidgetKindIsCreatedDrawnSetAndDeleted()
        {
            // create, set and delete codes: frame, action list, icon, header, dialog, telephonic,
            // input, check, date, popup, AOMV, image, timer and slider boxes
            int[,] kinds = { { 32, 39, 56 }, { 35, 42, 72 }, { 37, 44, 75 }, { 45, 46, 55 }, { 47, 48, 74 }, { 50, 51, 80 }, { 57, 58, 59 },
                             { 60, 61, 62 }, { 66, 67, 68 }, { 76, 77, 78 }, { 83, 85, 84 }, { 86, 87, 88 }, { 91, 92, 93 }, { 94, 95, 96 } };
            // Ids 910 to 923, one per row, keep each kind clear of the other tests' objects.
            for (int i = 0; i < kinds.GetLength(0); i++)
            {
                ushort id = (ushort)(910 + i);
                // Every kind gets the same JSON, which carries both a label and a one-entry item
                // list.
                string json = "{\"objectid\":" + id + ",\"anchorid\":" + NOEManager.CS_OBJECTID + ",\"grid\":1,\"y\":1,\"w\":10,\"h\":2,\"visible\":true,\"label\":\"Kind " + i + "\",\"count\":1,\"item1\":{\"label\":\"I\",\"value\":\"V\"}}";
                noe(kinds[i, 0], json);
                Assert.True(NOEManager.objects.Contains(id), "created by " + kinds[i, 0]);
                noe(kinds[i, 1], json);
                // Drawing between set and delete runs each kind's paint code; any exception it
                // throws fails the test through run.
                d.run(() => d.noe.Refresh());
                noe(kinds[i, 2], json);
                Assert.False(NOEManager.objects.Contains(id), "deleted by " + kinds[i, 2]);
            }
        }

        [Fact]
        public void ListArrowAndEnterSendTheItemToThePbx()
        {
            // List 920 starts on item 0 of two, with the active item shown.
            noe(34, new C_listbox_t_serial { objectid = 920, anchorid = NOEManager.CS_OBJECTID, grid = 1, y = 2, w = 20, h = 3, visible = true, count = 2, realcount = 2, active = 0, showactive = true,
                item1 = new s_listbox_item_serial { label = "Alice", value = "a1", ownership = 1 }, item2 = new s_listbox_item_serial { label = "Bob", value = "b2", ownership = 1 } });
            d.squale.events.Clear();
            // SendMessage returns only once the window has handled the key, so no run is needed
            // before the assertion.
            NOEManager.SendMessage(NOEManager.WndHandle, 0x100, (IntPtr)0x28, IntPtr.Zero); // WM_KEYDOWN Down
            NOEManager.SendMessage(NOEManager.WndHandle, 0x100, (IntPtr)0x0D, IntPtr.Zero); // Enter
            // Down reaches the last item of a non-circular list; Enter picks it.
            Assert.Equal(new[] { NOEManager.OPCODE_EVT_LISTBOX_LAST + "/920/0//0/21", NOEManager.OPCODE_EVT_LISTBOX + "/920/1/b2/0/21" }, d.squale.events);
            // Code 49 deletes the list.
            noe(49, new C_listbox_t_serial { objectid = 920, anchorid = NOEManager.CS_OBJECTID });
        }

        [Fact]
        public void KeyNoWidgetTakesGoesToThePbx()
        {
            d.squale.events.Clear();
            // No widget takes the '5' key, so it goes out as a short press with object 0 and the
            // character as its value.
            d.run(() => d.noe.OnKeyPressed('5'));
            Assert.Equal(new[] { NOEManager.OPCODE_EVT_KEY_SHORTPRESS + "/0/0/5/0/21" }, d.squale.events);
        }

        C_textbox_t_serial callerBox(string label)
        {
            // Every caller box uses OXE_CALLER_NAME_OBJID: in this test code 36 creates it, 43
            // replaces its label and 54 deletes it.
            return new C_textbox_t_serial { objectid = NOEManager.OXE_CALLER_NAME_OBJID, anchorid = NOEManager.CS_OBJECTID, grid = 1, y = 3, w = 10, h = 1, visible = true, label = label };
        }

        [Fact]
        public void ExternalNumbersMaskedWhenTheIniSaysSo()
        {
            // With the own number set to 5012, the test expects 5013 to be shown and 0612345678 to
            // be masked.
            d.noe.myOwnNumber = "5012";
            noe(36, callerBox("Bob: 0612345678"));
            Assert.Equal("Bob : External Call", ((NOETextBox)NOEManager.objects[(ushort)NOEManager.OXE_CALLER_NAME_OBJID]).label);
            noe(43, callerBox("Bob: 5013"));
            // A label that stays unmasked comes back rebuilt around the colon, so "Bob: 5013"
            // reads "Bob :  5013".
            Assert.Equal("Bob :  5013", ((NOETextBox)NOEManager.objects[(ushort)NOEManager.OXE_CALLER_NAME_OBJID]).label);

            // The changed file takes effect on the very next message; it is restored before the
            // assertion so a failure cannot leave masking off for other tests.
            File.WriteAllText(d.ini, "[INIT]\nmaskExternalCallNumber=0\n");
            noe(43, callerBox("Bob: 0612345678"));
            File.WriteAllText(d.ini, "[INIT]\nmaskExternalCallNumber=1\n");
            Assert.Equal("Bob: 0612345678", ((NOETextBox)NOEManager.objects[(ushort)NOEManager.OXE_CALLER_NAME_OBJID]).label);
            noe(54, callerBox(""));
        }

        [Fact]
        public void RingingIconNotifiesTheCallerOnceThenEnds()
        {
            // The static callerNumber is what the call notice reports.
            NOEManager.callerNumber = "0612";
            d.window.notes.Clear();
            // Object 901 is created while callerNumber is set; the icon timer ticks below pick up
            // its icon.
            noe(31, new C_actionbox_t_serial { objectid = 901, anchorid = NOEManager.CS_OBJECTID, grid = 1, y = 4, w = 5, h = 1, visible = true, icon = 33276, label = "Call", value = "" });
            // Two ticks, yet the notes end up with a single call entry, which shows the notice is
            // not repeated while the box remains.
            d.run(() => { NOEWidget.treatIconsTimerTick(); NOEWidget.treatIconsTimerTick(); });
            Assert.True(NOEManager.activate_led_ok);
            Assert.True(NOEManager.incoming_call);
            noe(73, new C_actionbox_t_serial { objectid = 901, anchorid = NOEManager.CS_OBJECTID });
            // With the box gone, one more tick clears activate_led_ok and sends the end notice.
            d.run(() => NOEWidget.treatIconsTimerTick());
            Assert.False(NOEManager.activate_led_ok);
            Assert.Equal(new[] { "call 0612", "end" }, d.window.notes);
        }

        void click(int x, int y)
        {
            // Sends WM_LBUTTONDOWN with wParam 1 and the pixel point packed as y in the high word
            // and x in the low word; with both scales at 2, x 10 and y 20 give (40 << 16) | 20.
            NOEManager.SendMessage(NOEManager.WndHandle, 0x201, (IntPtr)1, (IntPtr)(((int)(y * NOEScreen.SCALE_Y) << 16) | (int)(x * NOEScreen.SCALE_X)));
            // The empty run waits for anything the click queued on the window thread.
            d.run(() => { });
        }

        [Fact]
        public void DialogItemTakenByTouchAndNoTimeoutAfterTheAnswer()
        {
            var items = new s_dialogbox_item_serial[4];
            for (int i = 0; i < 4; i++) items[i] = new s_dialogbox_item_serial { action_label = "Do " + i, action_value = "d" + i };
            // Dialog 930 has four items, CLOSE mode and a timeout of 1; its events carry routing
            // 0.
            var dialog = new C_dialogbox_t_serial { objectid = 930, anchorid = NOEManager.CS_OBJECTID, grid = 0, y = 2, w = 20, h = 3, visible = true, mode = NOEDialogBox.CLOSE, timeout = 1, label = "Pick", count = 4,
                item1 = items[0], item2 = items[1], item3 = items[2], item4 = items[3] };
            noe(47, dialog);
            d.run(() => d.noe.Refresh());
            // With four items, the first two stand on the upper button row, the last two on the lower one.
            int upperRow = NOEWidget._rowMapType1[NOEManager.screen.type == 0 ? 2 : 3] + 14;
            d.squale.events.Clear();
            // The row comes from _rowMapType1, at index 2 on screen type 0 and 3 on any other, and
            // the offset moves the point into the upper button row. At x 40 the point lands on the
            // first button, so the event carries index 0 and d0.
            click(40, upperRow);
            Assert.Equal(new[] { NOEManager.OPCODE_EVT_DIALOGBOX + "/930/0/d0/0/0" }, d.squale.events);

            // Code 48 sends the dialog again, so it is showing for the second click.
            noe(48, dialog);
            d.squale.events.Clear();
            // 41 units lower and at x 200, the point lands on the last button of the lower row,
            // which is item 3.
            click(200, upperRow + 41);
            // Answered, the dialog is closed and its timeout no longer runs.
            System.Threading.Thread.Sleep(2000);
            d.run(() => { });
            // The two-second wait is long enough for a timeout to fire, so the single answer event
            // shows no timeout event followed.
            Assert.Equal(new[] { NOEManager.OPCODE_EVT_DIALOGBOX + "/930/3/d3/0/0" }, d.squale.events);
            noe(74, dialog);
        }

        [Fact]
        public void ActionListTouchedOnAScrolledPageSendsTheItemUnderTheFinger()
        {
            // Sixteen items, with item1 to item16 each a separate field, so they are set by
            // reflection.
            object list = new C_actionlistbox_t_serial { objectid = 931, anchorid = NOEManager.CS_OBJECTID, grid = 1, y = 2, w = 20, h = 1, visible = true, count = 16 };
            for (int i = 0; i < 16; i++)
                typeof(C_actionlistbox_t_serial).GetField("item" + (i + 1)).SetValue(list, new s_actionlistbox_item_serial { label = "Act " + i, value = "a" + i, ownership = 1 });
            noe(35, list);
            NOEActionListBox box = (NOEActionListBox)NOEManager.objects[(ushort)931];
            // The fifteen steps below move the selection from item 0 to item 15, and a repaint
            // follows each step.
            d.run(() => d.noe.Refresh());
            // Down to the last item: the ten rows then show items 6 to 15.
            for (int i = 0; i < 15; i++)
                d.run(() => { box.onCodeEvent(NOEManager.KEY_SCROLL_DOWN); d.noe.Refresh(); });
            d.squale.events.Clear();
            // 9 units below the top of the box lands on the first row shown, which after scrolling
            // holds item 6.
            click(box.absoluteX + 20, box.absoluteY + 9);
            Assert.Equal(new[] { NOEManager.OPCODE_EVT_ACTIONLISTBOX + "/931/6/a6/0/21" }, d.squale.events);
            noe(72, new C_actionlistbox_t_serial { objectid = 931, anchorid = NOEManager.CS_OBJECTID });
        }

        [Fact]
        public void SliderStepLargerThanTheValueLeavesItAsItIs()
        {
            // A value of 3 with a step of 5: the key below must leave 3 in place and send nothing.
            var slider = new C_sliderbar_t_serial { objectid = 932, anchorid = NOEManager.CS_OBJECTID, grid = 1, y = 2, w = 20, h = 1, visible = true, label = "Volume", value = 3, incdec = 5 };
            noe(94, slider);
            d.squale.events.Clear();
            d.run(() => d.noe.OnKeyPressed('\uE105'));
            Assert.Equal(3u, ((NOESliderBox)NOEManager.objects[(ushort)932]).value);
            Assert.Empty(d.squale.events);
            noe(96, slider);
        }

        [Fact]
        public void VoicemailAndMissedCallCountsOfTheListReachTheBadge()
        {
            // The list is built inside a frame with the ids that the badge count is read from.
            var frame = new C_framebox_t_serial { objectid = (ushort)NOEManager.OXE_2F50_LISTBOX_ANCHORID, anchorid = NOEManager.CS_OBJECTID, grid = 1, y = 1, w = 20, h = 4, visible = true };
            noe(32, frame);
            d.window.notes.Clear();
            // Old and new voicemails, a line that is no count, then missed calls.
            noe(34, new C_listbox_t_serial { objectid = (ushort)NOEManager.OXE_2F50_LISTBOX_OBJID, anchorid = frame.objectid, grid = 1, y = 1, w = 20, h = 3, visible = true, count = 4, realcount = 4,
                item1 = new s_listbox_item_serial { label = "2" }, item2 = new s_listbox_item_serial { label = "3" }, item3 = new s_listbox_item_serial { label = "x" }, item4 = new s_listbox_item_serial { label = "4" } });
            // 2 + 3 + 4 = 9: the numeric labels are added up, "x" counts for nothing, and a single
            // counter note arrives.
            Assert.Equal(new[] { "counter 9" }, d.window.notes);
            // The list is deleted before its frame.
            noe(49, new C_listbox_t_serial { objectid = (ushort)NOEManager.OXE_2F50_LISTBOX_OBJID, anchorid = frame.objectid });
            noe(56, frame);
        }

        [Fact]
        public void ArrowsOnAnEmptyTelephonicBoxOrAddOnListMoveNothing()
        {
            // create and delete codes of the telephonic and the AOMV box, and the arrow each takes
            int[,] kinds = { { 50, 80, 0xE111 }, { 83, 84, 0xE113 } };
            // Each kind is created empty (count 0), given its arrow, and must send nothing to the
            // engine.
            for (int i = 0; i < kinds.GetLength(0); i++)
            {
                string json = "{\"objectid\":940,\"anchorid\":" + NOEManager.CS_OBJECTID + ",\"grid\":1,\"y\":1,\"w\":10,\"h\":2,\"visible\":true,\"count\":0}";
                noe(kinds[i, 0], json);
                d.squale.events.Clear();
                char arrow = (char)kinds[i, 2];
                d.run(() => d.noe.OnKeyPressed(arrow));
                Assert.Empty(d.squale.events);
                noe(kinds[i, 1], json);
            }
        }

        void aom10()
        {
            // The AOM10 object is created only once across tests because the display is shared;
            // key 0 gets type 1 and value 7, and the 7 comes back as the context of that key's
            // events.
            if (!AomUserControl.objects.Contains(AomUserControl.AOM10_OBJECTID))
                noe(101, new AomUserControl.C_AOM_t { objectid = AomUserControl.AOM10_OBJECTID, count = 10, eventmode = 1, items1 = new AomUserControl.Aom_item { type = 1, value = 7 } });
        }

        [Fact]
        public void AddOnModuleKeyPressedAndReleasedToThePbx()
        {
            aom10();
            d.squale.events.Clear();
            // A single PerformClick yields both a press and a release, in that order, for object
            // 148.
            d.run(() => d.aom.getAssociatedKeyboardItem(0).PerformClick());
            Assert.Equal(new[] { NOEManager.OPCODE_EVT_AOM_KEY_PRESS + "/148/0//7/21", NOEManager.OPCODE_EVT_AOM_KEY_RELEASE + "/148/0//7/21" }, d.squale.events);
        }

        /// <summary>
        /// The first open form that is wanted, waited for.
        /// </summary>
        Form waitForm(Func<Form, bool> wanted)
        {
            Form found = null;
            // Polls up to 100 times at 50 ms, about five seconds, reading Application.OpenForms on
            // the window thread; when several forms match, the last one found wins.
            for (int i = 0; i < 100 && found == null; i++, System.Threading.Thread.Sleep(50))
                d.run(() => { foreach (Form f in Application.OpenForms) if (wanted(f)) found = f; });
            Assert.NotNull(found);
            return found;
        }

        /// <summary>
        /// Right click on the key opens Aom_setup.
        /// </summary>
        Form setupOf(int key)
        {
            IntPtr handle = IntPtr.Zero;
            // The key's handle is read on the window thread, where the control was created.
            d.run(() => handle = d.aom.getAssociatedKeyboardItem(key).Handle);
            // PostMessage does not wait, so the setup form can open as a modal dialog without
            // blocking the test, and waitForm then finds it.
            NOEManager.PostMessage(handle, 0x205, IntPtr.Zero, IntPtr.Zero); // WM_RBUTTONUP
            return waitForm(f => f is Aom_setup);
        }

        /// <summary>
        /// Aom_setup of the key: a program chosen for it, and OK.
        /// </summary>
        void bind(int key, string prog)
        {
            Form setup = setupOf(key);
            d.run(() =>
            {
                ((CheckBox)setup.Controls["check_aom"]).Checked = true;
                // Ticking check_aom, naming the program and pressing OK stores the binding under
                // section AOM10 of the ini, as the next test reads back.
                setup.Controls["name_application"].Text = prog;
                ((Button)setup.Controls["ok_button"]).PerformClick();
            });
        }

        [Fact]
        public void AddOnModuleKeyBoundToAProgramByRightClickLaunchesIt()
        {
            aom10();
            // The script and its marker file sit in the display's ini folder, so Dispose removes
            // them.
            string dir = Path.GetDirectoryName(d.ini), prog = Path.Combine(dir, "prog.sh"), mark = Path.Combine(dir, "launched");
            File.WriteAllText(prog, "#!/bin/sh\ntouch " + mark + "\n");
            // WaitForExit makes sure the script is executable before the key is bound.
            System.Diagnostics.Process.Start("chmod", "+x " + prog).WaitForExit();
            bind(1, prog);
            Assert.Equal("0", new IniFile(d.ini).IniReadValue("AOM10", "button_aom1", ""));
            Assert.Equal(prog, new IniFile(d.ini).IniReadValue("AOM10", "button_app1", ""));

            d.squale.events.Clear();
            d.run(() => d.aom.getAssociatedKeyboardItem(1).PerformClick());
            // The program runs apart from the test, so the marker file is waited for, for up to
            // about five seconds.
            for (int i = 0; i < 100 && !File.Exists(mark); i++) System.Threading.Thread.Sleep(50);
            Assert.True(File.Exists(mark));
            // A key bound to a program launches it in place of sending key events.
            Assert.Empty(d.squale.events);
        }

        [Fact]
        public void AddOnModuleKeyGivenAMissingProgramIsLeftAsItWas()
        {
            aom10();
            // Binding a path that does not exist leaves button_app2 empty, so the key keeps
            // sending its press and release, with 2 as the context.
            bind(2, Path.Combine(Path.GetDirectoryName(d.ini), "missing.sh"));
            Assert.Equal("", new IniFile(d.ini).IniReadValue("AOM10", "button_app2", ""));
            d.squale.events.Clear();
            d.run(() => d.aom.getAssociatedKeyboardItem(2).PerformClick());
            Assert.Equal(new[] { NOEManager.OPCODE_EVT_AOM_KEY_PRESS + "/148/0//2/21", NOEManager.OPCODE_EVT_AOM_KEY_RELEASE + "/148/0//2/21" }, d.squale.events);
        }
    
        [Fact]
        public void AddOnModuleKeySetupKeepsTheTypedProgramWhenBrowsingIsCancelled()
        {
            aom10();
            Form setup = setupOf(3);
            d.run(() =>
            {
                ((CheckBox)setup.Controls["check_aom"]).Checked = true;
                setup.Controls["name_application"].Text = "/bin/true";
                // BeginInvoke lets this run return before the browse dialog opens modally; a
                // direct click would block the run until the dialog closed.
                setup.BeginInvoke(new Action(((Button)setup.Controls["open_button"]).PerformClick));
            });
            // The browse dialog is the modal form that is not the setup form.
            Form browse = waitForm(f => f.Modal && f != setup);
            d.run(() => browse.Close());
            // Polls up to 20 times at 50 ms and stops early only if the text changes, so a pass
            // means it stayed "/bin/true" for the whole second.
            string typed = "/bin/true";
            for (int i = 0; i < 20 && typed == "/bin/true"; i++, System.Threading.Thread.Sleep(50))
                d.run(() => typed = setup.Controls["name_application"].Text);
            Assert.Equal("/bin/true", typed);
            d.run(() => ((Button)setup.Controls["Cancel_button"]).PerformClick());
        }
    }
}
