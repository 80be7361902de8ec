using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using AlsaVo;
using Xunit;

namespace TALVARIAMainForm.Tests
{
    /// <summary>
    /// The client started as the README starts it, in a process of its own (the display reads its
    /// options once per process), with an ini of blind mode and one AOMEL add-on module whose first
    /// key runs a program; what the display is sent is read in the client's log.
    /// </summary>
    public class BlindAomClient : IDisposable
    {
        public string dir = Path.Combine(Path.GetTempPath(), "talvaria-aom-" + Guid.NewGuid().ToString("N")) + "/";
        public Process client;
        public readonly ClientLog log = new ClientLog();

        public BlindAomClient()
        {
            string outDir = Path.GetDirectoryName(typeof(MainWindow).Assembly.Location);
            Directory.CreateDirectory(dir);
            File.WriteAllText(dir + "run.sh", "#!/bin/sh\ntouch " + dir + "ran\n");
            Process.Start("chmod", "+x " + dir + "run.sh").WaitForExit();
            File.WriteAllText(dir + "MyPhoneIPDesktop.ini", File.ReadAllText(Path.Combine(outDir, "MyPhoneIPDesktop.ini")).Replace("aom1type=3", "aom1type=2")
                .Replace("nbAoms=0", "nbAoms=1").Replace("FontSize=0", "FontSize=0\nblindOption=1") + "\n[AOMEL]\nbutton_aom0=0\nbutton_app0=" + dir + "run.sh\n");
            ProcessStartInfo info = new ProcessStartInfo("mono", "TALVARIAMainForm.exe") { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = outDir };
            info.EnvironmentVariables["INI_LOCATION"] = info.EnvironmentVariables["HOME"] = dir;
            info.EnvironmentVariables["MONO_REGISTRY_PATH"] = dir + "registry";
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            client = Process.Start(info);
            client.BeginOutputReadLine();
            log.Logged("str=PBX 127.0.0.1");
        }

        /// <summary>
        /// xdotool as a user's mouse or keyboard; window(pid) picks the main window of process pid.
        /// </summary>
        public static int xdotool(string args)
        {
            using (Process p = Process.Start("xdotool", args))
            {
                p.WaitForExit();
                return p.ExitCode;
            }
        }

        public static string window(int pid)
        {
            return "search --sync --onlyvisible --pid " + pid + " --name \"^IP Desktop Softphone\" ";
        }

        public void Dispose()
        {
            client.Kill();
            client.WaitForExit();
        }
    }

    public class DisplayAndAomTests : IClassFixture<BlindAomClient>
    {
        private readonly BlindAomClient c;

        public DisplayAndAomTests(BlindAomClient client)
        {
            c = client;
        }

        [Fact]
        public void BlindOption_ClientStartsDrawsItsScreenAndRests()
        {
            TimeSpan cpu = c.client.TotalProcessorTime;
            Thread.Sleep(2000);
            Assert.False(c.client.HasExited);
            Assert.True((c.client.TotalProcessorTime - cpu).TotalMilliseconds < 500);
            // A list item's text is a label over the drawn screen, for screen readers.
            Assert.Equal(0, BlindAomClient.xdotool("search --onlyvisible --name ^Directory$"));
        }

        [Fact]
        public void AddOnModule_PanelShown_KeyAnsweredByThePbx_BoundKeyRunsItsProgram()
        {
            // The module's keys show in the panel right of the 512-pixel phone display: the second
            // key is pressed, then the first.
            VVXServerProcess.WaitUntil(() => BlindAomClient.xdotool("search --onlyvisible --name \"^AOM 1 key 2$\"") == 0, 30);
            BlindAomClient.xdotool(BlindAomClient.window(c.client.Id) + "mousemove --window %1 606 70 click 1");
            c.log.Logged("str=Pressed: AOM 1 key 2", "str=Released: AOM 1 key 2");
            BlindAomClient.xdotool(BlindAomClient.window(c.client.Id) + "mousemove --window %1 606 23 click 1");
            VVXServerProcess.WaitUntil(() => File.Exists(c.dir + "ran"), 10);
        }
    }

    /// <summary>
    /// A client of its own, so that nothing else has been clicked in it before.
    /// </summary>
    public class BlindDisplayTests : IClassFixture<BlindDisplayTests.Client>
    {
        public class Client : BlindAomClient { }

        private readonly Client c;

        public BlindDisplayTests(Client client)
        {
            c = client;
        }

        [Fact]
        public void BlindOption_ClickOnAnItemsText_ThenArrowsAndEnter_ChooseInTheList()
        {
            // The click lands on the label that shows "Directory" over the list; the keys then go to
            // the display, not to the hidden panel of the dialog shown at the start.
            BlindAomClient.xdotool("search --sync --onlyvisible --name ^Directory$ mousemove --window %1 5 5 click 1");
            c.log.Logged("str=Chosen: Directory");
            BlindAomClient.xdotool("key Down Return");
            c.log.Logged("str=Chosen: Call log");
        }
    }

    [Collection("client")]
    public class DisplayKeyTests
    {
        private readonly ClientFixture f;

        public DisplayKeyTests(ClientFixture fixture)
        {
            f = fixture;
        }

        [Fact]
        public void ArrowsAndEnter_OnThePhoneDisplay_ChooseInTheList()
        {
            f.Ui(() => f.window.noeManager.Focus());
            BlindAomClient.xdotool(BlindAomClient.window(Process.GetCurrentProcess().Id) + "key --window %1 Up Up Up Down Down Return");
            f.WaitFor(() => ((NOETextBox)NOEManager.objects[(ushort)0x1002]).label == "Chosen: Call log");
        }
    }
}
