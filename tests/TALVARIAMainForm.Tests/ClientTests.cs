/*
 * Runs the client inside the test process and drives it through its window, its widgets, its
 * engine callbacks and its controller. All tests in the "client" collection share one
 * ClientFixture. That fixture prepares a temporary folder, environment variables and an edited
 * ini, then runs the main window on its own STA thread. Every read or action on the window goes
 * through Ui, which marshals onto that thread, and WaitFor polls until a condition holds. Because
 * tests share one client, each test brings it back to idle. RestTests instead starts the client as
 * a separate mono process and posts to its HTTP endpoint.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using AlsaVo;
using TALVARIAMainForm;
using Xunit;

namespace TALVARIAMainForm.Tests
{
    /// <summary>
    /// The client started once as Main starts it (settings, main window, standard mode over the pcmm
    /// stand-in as the PBX), on a window thread of its own.
    /// </summary>
    public class ClientFixture : IDisposable
    {
        public TALVARIAMainController controller;
        public MainWindow window;
        /// <summary>
        /// Each run gets a new folder, so ini, registry, speaker file and home from earlier runs
        /// are never reused.
        /// </summary>
        public string folder = Path.Combine(Path.GetTempPath(), "talvaria-tests-" + Guid.NewGuid().ToString("N")) + "/";

        public ClientFixture()
        {
            Directory.CreateDirectory(folder);
            // All variables are set before Program.setEnvironment and before the controller
            // starts, so both see them. JNIMCDO_USERS supplies the user and PIN that
            // UserAssignment_ThroughJavaBridge expects to be accepted, and PCMM_SPEAKER names the
            // file that played() reads.
            Environment.SetEnvironmentVariable("INI_LOCATION", folder);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", folder + "registry");
            Environment.SetEnvironmentVariable("JNIMCDO_USERS", "4100,1234,Doe,Jane");
            Environment.SetEnvironmentVariable("HOME", folder);
            Environment.SetEnvironmentVariable("PCMM_SPEAKER", folder + "speaker");
            string ini = File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(MainWindow).Assembly.Location), "MyPhoneIPDesktop.ini"));
            // Each edit feeds a later assertion: the password check, the dark back colour, the F9
            // off-hook key and the "Desk speaker" ringing device. With nbAoms=x, the start test
            // expects zero configured AOMs. A Replace whose text is absent leaves the ini
            // unchanged.
            File.WriteAllText(folder + "MyPhoneIPDesktop.ini", ini.Replace("usePassword=0", "usePassword=1").Replace("Theme=LIGHT", "Theme=DARK").Replace("nbAoms=0", "nbAoms=x").Replace("aom1type=3", "aom1type=0")
                .Replace("OffHook=F5", "OffHook=F9").Replace("RingingDeviceName=", "RingingDeviceName=Desk speaker"));
            Program.setEnvironment();
            // controller and window are assigned on the window thread; setting this event after
            // Show gives the window a handle before the constructor goes on to Invoke through it.
            ManualResetEvent started = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                controller = TALVARIAMainController.instance();
                window = controller.start();
                window.Show();
                started.Set();
                Application.Run(window);
            });
            // WinForms needs an STA thread. IsBackground keeps this thread from holding the test
            // process open.
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            started.WaitOne();
            // Returns only when the engine is idle and widget 0x1006 exists, since the tests read
            // that widget's label straight away.
            WaitFor(() => controller.talvariaModel.generalState == talvariaGeneralState.IDLE && NOEManager.objects.Contains((ushort)0x1006));
        }

        /// <summary>
        /// Runs fn on the window thread and unboxes the result. Action-like calls return 0 only
        /// because Invoke here needs a Func&lt;T&gt;.
        /// </summary>
        public T Ui<T>(Func<T> fn)
        {
            return (T)window.Invoke(fn);
        }

        /// <summary>
        /// Polls at most 100 times, 100 ms apart, so about 10 s. The final Assert evaluates the
        /// condition once more, so a timeout fails the test instead of passing silently.
        /// </summary>
        public void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 100 && !Ui(condition); i++)
                Thread.Sleep(100);
            Assert.True(Ui(condition));
        }

        /// <summary>
        /// Exit as the menu gives it: the engine ends, so the process can end.
        /// </summary>
        public void Dispose()
        {
            // Runs on the window thread, as a menu exit would.
            window.Invoke(new Action(() => controller.cleanStopOfApplication(exitApplication: true)));
        }
    }

    /// <summary>
    /// One ClientFixture is built for the whole collection and handed to every test class marked
    /// [Collection("client")].
    /// </summary>
    [CollectionDefinition("client")]
    public class ClientCollection : ICollectionFixture<ClientFixture> { }

    [Collection("client")]
    public class ClientTests
    {
        private readonly ClientFixture f;

        public ClientTests(ClientFixture fixture)
        {
            f = fixture;
        }

        /// <summary>
        /// Looks a widget up by id and casts it; a widget of another type throws
        /// InvalidCastException.
        /// </summary>
        static T obj<T>(int id) where T : NOEWidget
        {
            return (T)NOEManager.objects[(ushort)id];
        }

        static string text()
        {
            return obj<NOETextBox>(0x1002).label;
        }

        [Fact]
        public void Start_ReadsSettings_OpensWindow_ConnectsInStandardMode_DrawsHomeScreen()
        {
            Assert.IsType<StandardSqualeManager>(f.controller.squaleManager);
            Assert.Equal(0, TALVARIAMainConfiguration.instance().getNbConfiguredAoms());
            Assert.Equal(f.window.Handle, f.Ui(() => f.window.noeManager.mainTalvariaFormHandle));
            Assert.False(NOEManager.ConnectDialogBox.visible);
            Assert.Equal(5, obj<NOEListBox>(0x1003).count);
            Assert.Equal("Forward", obj<NOEActionBox>(0x1006).label);
            Assert.NotNull(obj<NOEDateBox>(0x1001));
        }

        [Fact]
        public void ClickAndKeyOnWidgets_ReachTheEngine_AnswerDrawn()
        {
            NOEActionBox redial = obj<NOEActionBox>(0x1005);
            // Takes the widget's centre in display units and scales it to pixels. lParam puts y in
            // the high word and x in the low word: x=100, y=50 gives (50<<16)|100 = 3276900.
            // wParam 1 marks the left button as down.
            int x = (int)((redial.absoluteX + redial.absoluteWidth / 2) * NOEScreen.SCALE_X), y = (int)((redial.absoluteY + redial.absoluteHeight / 2) * NOEScreen.SCALE_Y);
            NOEManager.SendMessage(NOEManager.WndHandle, 0x201, (IntPtr)1, (IntPtr)((y << 16) | x));
            f.WaitFor(() => text() == "Chosen: Redial");
            // The key presses must run on the window thread, so they go through Ui.
            f.Ui(() => { f.window.noeManager.OnKeyPressed(NOEManager.KEY_SCROLL_DOWN); f.window.noeManager.OnKeyPressed(NOEManager.KEY_ENTER); return 0; });
            f.WaitFor(() => text() == "Chosen: Directory");
        }

        [Fact]
        public void OffHook_OpensLine_ButtonsAndTrayIconFollow_OnHookClosesIt()
        {
            f.Ui(() => { f.window.buttonOk.PerformClick(); return 0; });
            f.WaitFor(() => text() == "Line open" && f.controller.talvariaModel.generalState == talvariaGeneralState.TALK);
            // Once the line is open, only release is clickable.
            Assert.True(f.Ui(() => f.window.buttonRelease.Enabled && !f.window.buttonOk.Enabled));
            Assert.Equal(notifyiconState.ICON_TALK, f.Ui(() => f.window.trayIconState));
            f.Ui(() => { f.window.buttonRelease.PerformClick(); return 0; });
            f.WaitFor(() => text() == "Line closed" && f.controller.talvariaModel.generalState == talvariaGeneralState.IDLE);
            Assert.False(f.Ui(() => f.window.buttonRelease.Enabled));
        }

        bool lit(int led)
        {
            // A LED counts as lit when its colour is anything but DimGray. It reads a control, so
            // callers run it through Ui or WaitFor.
            return f.window.leds[led].BackColor != System.Drawing.Color.DimGray;
        }

        [Fact]
        public void MuteAndLoudspeaker_EngineLedsReachTheWindow()
        {
            // Each button toggles. The second pair of clicks at 146 turns both LEDs off again,
            // leaving the shared client as it was found.
            f.Ui(() => { f.window.buttonMute.PerformClick(); f.window.buttonHandsFree.PerformClick(); return 0; });
            f.WaitFor(() => lit(TALVARIAModels.LED_MUTE) && lit(TALVARIAModels.LED_HANDSFREE));
            Assert.Equal("Unmute", f.Ui(() => f.window.buttonMute.Text));
            f.Ui(() => { f.window.buttonMute.PerformClick(); f.window.buttonHandsFree.PerformClick(); return 0; });
            f.WaitFor(() => !lit(TALVARIAModels.LED_MUTE) && !lit(TALVARIAModels.LED_HANDSFREE));
            Assert.False(f.controller.talvariaModel.micMuted);
        }

        static IntPtr native<T>(T s)
        {
            // Copies the struct into freshly allocated unmanaged memory; false because there is no
            // old content at p to release.
            IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(T)));
            Marshal.StructureToPtr(s, p, false);
            return p;
        }

        [Fact]
        public void InfoList_CounterAndOwnNumber_ReachTheMainWindow()
        {
            // The list is anchored to frame 0x1303, and the frame is anchored to the main screen
            // object. The counter is expected to read "5 new", which matches 2 messages plus 3
            // missed calls.
            var list = new WSVVXManager.C_listbox_t_serial { objectid = NOEManager.INFO_LISTBOX_OBJECTID, anchorid = 0x1303, grid = 1, w = 20, h = 4, visible = true, count = 4, realcount = 4, active = 255,
                item1 = new WSVVXManager.s_listbox_item_serial { label = "2 messages" }, item2 = new WSVVXManager.s_listbox_item_serial { label = "3 missed calls" },
                item3 = new WSVVXManager.s_listbox_item_serial { label = "Phone: 4100" }, item4 = new WSVVXManager.s_listbox_item_serial { label = "Name: Jane" } };
            IntPtr frame = native(new C_framebox_t { objectid = 0x1303, anchorid = NOEManager.CS_OBJECTID, grid = 1, w = 20, h = 6, visible = true });
            IntPtr info = native(NOEManager.CopySerialToUnsafe_listbox(ref list));
            // The frame is passed before the list that anchors to it.
            f.controller.noeParserCallbackOnMainThread(32, frame, 0);
            f.controller.noeParserCallbackOnMainThread(34, info, 0);
            Assert.Equal("5 new", f.Ui(() => f.window.labelCounter.Text));
            Assert.True(f.Ui(() => lit(TALVARIAModels.LED_MESSAGE)));
            Assert.Equal("4100", f.Ui(() => f.window.labelNumber.Text));
            Assert.EndsWith("4100", f.Ui(() => f.window.Text));
            // The same pointers are passed again with other opcodes, list before frame, the
            // reverse of the order they were created in; nothing is asserted after these calls.
            f.controller.noeParserCallbackOnMainThread(49, info, 0);
            f.controller.noeParserCallbackOnMainThread(56, frame, 0);
        }

        [Fact]
        public void AddOnModuleMessages_GoToTheAddOnModulePanel()
        {
            IntPtr aom = native(new AomUserControl.C_AOM_t { objectid = AomUserControl.AOM10_OBJECTID, count = 10, eventmode = 1 });
            // Opcode 102 on its own does not register the module.
            f.controller.noeParserCallbackOnMainThread(102, aom, 0);
            Assert.False(AomUserControl.objects.Contains(AomUserControl.AOM10_OBJECTID));
            f.controller.noeParserCallbackOnMainThread(101, aom, 0);
            Assert.True(AomUserControl.objects.Contains(AomUserControl.AOM10_OBJECTID));
            // The module is kept in AomUserControl's table, not among the display widgets.
            Assert.False(NOEManager.objects.Contains(AomUserControl.AOM10_OBJECTID));
        }

        [Fact]
        public void LinkDown_ShowsDisconnected_DisablesButtons_ThenReconnects()
        {
            // Dropping the link on the window thread takes the model to DISCONNECTED.
            // restartIpDesktopSoftphone then brings it back to IDLE for the tests that follow.
            f.Ui(() => { f.controller.squaleManager.releaseUaLink(); return 0; });
            f.WaitFor(() => f.controller.talvariaModel.generalState == talvariaGeneralState.DISCONNECTED);
            Assert.True(f.Ui(() => NOEManager.ConnectDialogBox.visible && !f.window.buttonOk.Enabled));
            Assert.Equal(notifyiconState.ICON_RESET, f.Ui(() => f.window.trayIconState));
            f.Ui(() => { f.controller.restartIpDesktopSoftphone(); return 0; });
            f.WaitFor(() => f.controller.talvariaModel.generalState == talvariaGeneralState.IDLE);
            Assert.Equal(notifyiconState.ICON_IDLE, f.Ui(() => f.window.trayIconState));
        }

        [Fact]
        public void NetworkLost_ShowsNetworkDown_NetworkBack_Reconnects()
        {
            f.Ui(() => { f.window.onNetworkStatus(false); return 0; });
            // Checked without waiting, so the dialog must already be visible when
            // onNetworkStatus(false) returns.
            Assert.True(f.Ui(() => NOEManager.ConnectDialogBox.visible));
            f.Ui(() => { f.window.onNetworkStatus(true); return 0; });
            f.WaitFor(() => f.controller.talvariaModel.generalState == talvariaGeneralState.IDLE && !NOEManager.ConnectDialogBox.visible);
            Assert.False(string.IsNullOrEmpty(MacIdManager.macId(0)));
        }

        [Fact]
        public void SettingsPassword_WrongOneRefused_SavedOneAccepted()
        {
            // True because the fixture turned usePassword=1 on in the ini.
            Assert.True(TALVARIAMainConfiguration.instance().usePassword);
            Assert.True(f.controller.saveSettingsPassword("s3cret"));
            Assert.False(f.controller.checkSettingsPassword("wrong"));
            Assert.True(f.controller.checkSettingsPassword("s3cret"));
            Assert.True(f.controller.talvariaModel.passwordValidated);
        }

        [Fact]
        public void UserAssignment_ThroughJavaBridge()
        {
            // The Java runtime is looked up in HKLM (Mono's machine store, which stays /etc/mono/registry
            // when another test assembly read it first): the key is removed again.
            Assert.Equal(reassignCodes.REASSIGN_UNKOWN, f.controller.assignUserToThisComputer("4100", "1234"));
            try
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"Software\JavaSoft\Java Runtime Environment\17");
                // Points RuntimeLib at the runtime's own core library, and CurrentVersion 17
                // selects this key. "1234" is the PIN from JNIMCDO_USERS; "0000" is refused.
                key.SetValue("RuntimeLib", typeof(object).Assembly.Location);
                Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\JavaSoft\Java Runtime Environment", true).SetValue("CurrentVersion", "17");
                Assert.Equal(reassignCodes.REASSIGN_INVALID_USER_PIN, f.controller.assignUserToThisComputer("4100", "0000"));
                Assert.Equal(reassignCodes.REASSIGN_OK, f.controller.assignUserToThisComputer("4100", "1234"));
                // A second assignment of the same user reports that it is already assigned.
                Assert.Equal(reassignCodes.REASSIGN_ALREADY_ASSIGNED, f.controller.assignUserToThisComputer("4100", "1234"));
            }
            finally
            {
                Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(@"Software\JavaSoft");
            }
        }

        string[] played()
        {
            // PCMM_SPEAKER makes this file hold one line per sound start or stop; before any sound
            // the file does not exist, which gives an empty array.
            return File.Exists(f.folder + "speaker") ? File.ReadAllLines(f.folder + "speaker") : new string[0];
        }

        [Fact]
        public void IncomingCall_RingsTheCadenceOnTheRingingDevice_RingOffSilences_AnswerStops()
        {
            // Tab-separated lines whose device name comes from the fixture's RingingDeviceName
            // edit.
            string start = "start\tDesk speaker\t" + TALVARIAMainController.RING_SOUND, stop = "stop\tDesk speaker\t" + TALVARIAMainController.RING_SOUND;
            UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_LISTBOX, 0x1003, 4, null, 0, 0); // the stand-in's "Incoming call"
            f.WaitFor(() => played().Length == 4); // double burst: 400 ms on, 200 off, 400 on, 3000 off
            // One burst writes start at 0 ms, stop at 400, start at 600 and stop at 1000. The next
            // burst would begin at 4000 ms.
            Assert.Equal(new[] { start, stop, start, stop }, played());
            f.Ui(() => { f.window.buttonRingingOff.PerformClick(); return 0; });
            // The click comes after 1000 ms and 3500 ms more puts the check past 4000, so a fifth
            // line here would mean ringing went on despite ring-off.
            Thread.Sleep(3500);
            Assert.Equal(4, played().Length);
            f.Ui(() => { f.window.buttonRingingOff.PerformClick(); return 0; });
            // A second click on the same button brings ringing back, and its first start becomes
            // the fifth line.
            f.WaitFor(() => played().Length == 5);
            f.Ui(() => { f.window.buttonOk.PerformClick(); return 0; });
            f.WaitFor(() => text() == "Line open");
            Thread.Sleep(600);
            // Within 600 ms of answering, the log gains only one stop after that start, with no
            // new start.
            Assert.Equal(new[] { start, stop }, played().Skip(4));
            f.Ui(() => { f.window.buttonRelease.PerformClick(); return 0; });
            f.WaitFor(() => text() == "Line closed");
        }

        [Fact]
        public void Theme_Dark_And_KeyboardShortcuts()
        {
            // The dark colour comes from the fixture's Theme=DARK edit.
            Assert.Equal(TALVARIAModels.DARK_COLOR_1, f.Ui(() => f.window.BackColor));
            Assert.Equal("_8068_Slate_Design", NOEManager.getSkin());
            NOEManager.PostMessage(f.window.Handle, 0x100, (IntPtr)Keys.F9, IntPtr.Zero); // WM_KEYDOWN, the ini's off-hook key
            f.WaitFor(() => text() == "Line open");
            f.Ui(() => { f.window.buttonRelease.PerformClick(); return 0; });
            f.WaitFor(() => text() == "Line closed");
        }
    }

    /// <summary>
    /// POST /Call at the address of TALVARIAMainForm.exe.config, to the client started as a user
    /// starts it, in a process of its own.
    /// </summary>
    public class RestTests
    {
        /// <summary>
        /// Blocks on the request, returns only its status code, and disposes the HttpClient after
        /// each call.
        /// </summary>
        static HttpStatusCode post(string url, string body)
        {
            using (HttpClient http = new HttpClient())
                return http.PostAsync(url, new StringContent(body, Encoding.UTF8, "application/json")).Result.StatusCode;
        }

        [Fact]
        public void CallPostedIsLoggedAndHandedToTheClient_EmptyOrMalformedBodyAnsweredWithAnError()
        {
            string outDir = Path.GetDirectoryName(typeof(MainWindow).Assembly.Location), dir = Path.Combine(Path.GetTempPath(), "talvaria-rest-" + Guid.NewGuid().ToString("N")) + "/";
            // The endpoint is the baseAddress of the first "add" element in the exe's config, with
            // "Call" appended.
            string url = System.Xml.Linq.XDocument.Load(Path.Combine(outDir, "TALVARIAMainForm.exe.config")).Descendants("add").First().Attribute("baseAddress").Value + "Call";
            string output = "";
            // Created before the client starts, so ClientLog skips whatever the log already held.
            ClientLog log = new ClientLog();
            Directory.CreateDirectory(dir);
            // The exe path is quoted so that spaces in it survive. The run uses a fresh working
            // folder, ini folder and home.
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(outDir, "TALVARIAMainForm.exe") + "\"") { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = dir };
            info.EnvironmentVariables["INI_LOCATION"] = info.EnvironmentVariables["HOME"] = dir;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process client = Process.Start(info))
            {
                client.OutputDataReceived += (s, e) => output += e.Data + "\n";
                client.BeginOutputReadLine();
                try
                {
                    // The requests wait for the client's console line saying the service is ready.
                    VVXServerProcess.WaitUntil(() => output.Contains("The service is ready."), 30);
                    // An empty body and a truncated JSON body both get 500; the complete body at
                    // 309 gets 200.
                    Assert.Equal(HttpStatusCode.InternalServerError, post(url, ""));
                    Assert.Equal(HttpStatusCode.InternalServerError, post(url, "{\"action\":"));
                    Assert.Equal(HttpStatusCode.OK, post(url, "{\"action\":\"dial\",\"data1\":\"5551234\",\"data2\":\"Jane\"}"));
                    log.Logged("Received CallAction dial 5551234 Jane", "notification: dial");
                }
                finally
                {
                    // Runs in finally, so the client process is ended even when an assertion
                    // fails.
                    client.Kill();
                    client.WaitForExit();
                }
            }
        }
    }
}
