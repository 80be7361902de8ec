/*
 * Drives one shared VVXServer process through its watchdog socket, its websocket session, its
 * handset FIFO and the files it writes, and checks what comes back. xUnit builds the Server
 * fixture once for the class, passes it to each test's constructor and disposes it after the last
 * test, so all tests share one process and its state. Each test therefore opens its client with
 * Connect, which waits until the previous session has been released, and disposes the client at
 * its end. VersionSetupTests runs the start-up version setup inside the test process and compares
 * the environment it leaves with the assembly's file version and /etc/os-release.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Web.Script.Serialization;
using Xunit;

// One VVXServer process serves the tests of this class in turn, each with its own client session.
public class VVXServerTests : IClassFixture<VVXServerTests.Server>
{
    /// <summary>
    /// The fixture type xUnit creates once for the class; it adds nothing, so the server starts
    /// with the default "exec MONO" wrapper.
    /// </summary>
    public class Server : VVXServerProcess { }

    readonly Server server;

    public VVXServerTests(Server server)
    {
        this.server = server;
    }

    [Fact]
    public void WatchdogAnswersAndIgnoresUnknownRequests()
    {
        Assert.Equal("VVXSERV_OK", server.Watchdog("IS_VVXSERVER_OK"));
        // An unknown request still gets a reply, an empty one, and not the refused connection that
        // Watchdog turns into null.
        Assert.Equal("", server.Watchdog("IS_VVXSERVER_FINE"));
        // A client that resets its connection before the answer leaves the watchdog serving the next one.
        using (var reset = new System.Net.Sockets.TcpClient("127.0.0.1", server.watchdogPort))
        {
            System.Threading.Thread.Sleep(300);
            // With linger on and a zero timeout, the close at the end of the using block sends a
            // reset instead of a normal close, after the request has gone out and before any
            // answer is read.
            reset.Client.LingerState = new System.Net.Sockets.LingerOption(true, 0);
            reset.Client.Send(Encoding.ASCII.GetBytes("IS_VVXSERVER_OK<EOF>"));
        }
        // The next ordinary request must still get its answer.
        Assert.Equal("VVXSERV_OK", server.Watchdog("IS_VVXSERVER_OK"));
    }

    [Fact]
    public void OneSessionOnlyAndUnknownCommandsIgnored()
    {
        // Connect(false) skips the retry loop, so the second client stays refused and its close
        // reason can be read.
        using (var first = server.Connect())
        using (var second = server.Connect(false))
        {
            VVXServerProcess.WaitUntil(() => second.closed != null, 10);
            Assert.Equal("One session max", second.closed.Reason);
            // Neither an unknown code nor text that is not JSON ends the session: the code 13
            // request after them is still answered.
            first.Send(new { code = 99 });
            first.ws.Send("not a command");
            first.Send(new { code = 13 });
            // The server's copy was made from this same out/ assembly, so its file version is the
            // one expected.
            string version = FileVersionInfo.GetVersionInfo(typeof(VVXServer.PcmmWSBehavior).Assembly.Location).FileVersion;
            Assert.Equal("Version:" + version, first.ExpectBinary("Version:"));
        }
    }

    [Fact]
    public void PackagePushedIsStoredForTheInstaller()
    {
        using (var client = server.Connect())
        {
            client.Send(new { code = 14 });
            // Code 11 names the file, the binary frame after it is the content, and code 12
            // follows; the package and a batch file then appear in the config folder.
            client.Send(new { code = 11, filename = "SetupVVXserver_9.9.9.msi" });
            client.ws.Send(new byte[] { 1, 2, 3 });
            client.Send(new { code = 12 });
            string msi = Path.Combine(server.ConfigFolder, "SetupVVXserver_9.9.9.msi");
            // The server writes these files after the messages have arrived, so they are polled
            // for and not read at once.
            VVXServerProcess.WaitUntil(() => File.Exists(msi) && File.Exists(Path.Combine(server.ConfigFolder, "installVVXServer.bat")), 10);
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(msi));
        }
    }

    [Fact]
    public void AudioSettingsRingtonesAndMissingDevices()
    {
        using (var client = server.Connect())
        {
            client.Send(new { code = 27 });
            // Only the file name of the Windows path is kept: the file lands in the config
            // folder's sounds folder, as the check at the end shows.
            client.Send(new { code = 29, filename = "C:\\Program Files\\Softphone\\sounds\\ring1.wav" });
            client.ws.Send(Encoding.ASCII.GetBytes("RIFF"));
            client.Send(new { code = 28 });
            // No audio device under Mono: the client is told when it asks for the default ones.
            client.Send(new { code = 26 });
            // Expect drops every message it skips, so the speaker notice must arrive before the
            // microphone one, or the microphone notice is lost while the test waits for the
            // speaker one.
            client.ExpectText("MSG_NO_AUDIO_HP");
            client.ExpectText("MSG_NO_AUDIO_MIC");
            // The audio settings form opens and closes on the client's request (its window seen on the display).
            client.Send(new { code = 18 });
            VVXServerProcess.WaitUntil(() => windows().Contains("\"IP Desktop Softphone - Audio\""), 10);
            client.Send(new { code = 19 });
            VVXServerProcess.WaitUntil(() => !windows().Contains("\"IP Desktop Softphone - Audio\""), 10);
            string ring = Path.Combine(server.ConfigFolder, "sounds", "ring1.wav");
            VVXServerProcess.WaitUntil(() => File.Exists(ring), 10);
            Assert.Equal("RIFF", File.ReadAllText(ring));
        }
    }

    /// <summary>
    /// Returns the display's whole window tree as xwininfo prints it, with each window name in
    /// quotes.
    /// </summary>
    static string windows()
    {
        Process xwininfo = Process.Start(new ProcessStartInfo("xwininfo", "-root -tree") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
        string tree = xwininfo.StandardOutput.ReadToEnd();
        xwininfo.WaitForExit();
        return tree;
    }

    [Fact]
    public void HandsetHookToClientAndMuteToHandset()
    {
        using (var client = server.Connect())
        {
            // The hook line is written only after the server holds the handset, because a line
            // written before that would be lost.
            server.HandsetTaken(1);
            File.WriteAllText(server.HandsetFifo, "offhook\n");
            // An offhook line from the handset reaches the client as a JSON message carrying code
            // 201.
            client.Expect<string>(s => s.Contains("\"code\":201"));
            client.Send(new { code = 15, audiohandset_act = 5, audiohandset_val1 = 1 });
            // Code 15 with act 5 and val1 1 shows up as mute=1 in the handset's state file.
            VVXServerProcess.WaitUntil(() => File.ReadAllText(server.HandsetFifo + ".state").Contains("mute=1"), 10);
        }
    }

    [Fact]
    public void EngineConnectsOnceTheAudioSettingsCameAndServesThePbxScreen()
    {
        using (var client = server.Connect())
        {
            // The first message (code 0) gets REQUEST_AUDIO_SETTINGS; code 2 gets
            // MSG_NO_AUDIO_CONF while no settings have come; the ini frame sent between codes 16
            // and 17 lets the engine connect, and the screen messages follow.
            client.Send(new { code = 0, aom_type = 0, aom_count = 0, cmd = 1, device_name = "443", filename = "/lanpbx", param = 0 });
            client.ExpectText("REQUEST_AUDIO_SETTINGS");
            client.Send(new { code = 2, cpu = "127.0.0.1", tftp = "127.0.0.1", mac = "00112233AABB", realmac = "00112233AABB", pseudomac = "000000000000" });
            client.ExpectText("MSG_NO_AUDIO_CONF");
            client.Send(new { code = 16 });
            client.ws.Send(Encoding.ASCII.GetBytes("[AudioVideoSettings]\r\nOutVoiceDeviceName=Speaker\r\n"));
            client.Send(new { code = 17 });
            // Binary callbacks carry their pcmmCbMessagesCodes value in the first byte; text
            // callbacks are JSON that begins with their code.
            client.Expect<byte[]>(b => b[0] == (byte)VVXServer.pcmmCbMessagesCodes.UA_NOE_CONNECTED);
            client.Expect<string>(s => s.StartsWith("{\"code\":104,"));
            client.Expect<string>(s => s.StartsWith("{\"code\":34,") && s.Contains("Voicemail"));
            // The settings frame is stored as audio-settings.ini in the config folder.
            Assert.StartsWith("[AudioVideoSettings]", File.ReadAllText(Path.Combine(server.ConfigFolder, "audio-settings.ini")));
            // A list item chosen on the client's screen goes to the PBX, which answers on the text box.
            client.Send(new { code = 9, noe_evet_opcode = 129, noe_object_id = 0x1003, noe_index = 1 });
            client.Expect<string>(s => s.StartsWith("{\"code\":43,") && s.Contains("Chosen: Directory"));
            client.Send(new { code = 5, mute_or_handsfree = true });
            // The second byte is the state, 1 for mute on.
            client.Expect<byte[]>(b => b[0] == (byte)VVXServer.pcmmCbMessagesCodes.UA_MUTE_ON_OFF && b[1] == 1);
            client.Send(new { code = 3 });
            // Code 3 makes the engine report link down.
            client.Expect<byte[]>(b => b[0] == (byte)VVXServer.pcmmCbMessagesCodes.UA_LINK_DOWN);
        }
    }

    [Fact]
    public void SessionEndedWithoutDisconnect_NextSessionGetsThePbxScreen()
    {
        // Each session connects and leaves without PCMM_DISCONNECT, as a killed client does.
        for (int i = 0; i < 2; i++)
            using (var client = server.Connect())
            {
                // Here the settings come before code 2, unlike the test above, and no disconnect
                // is sent before the client is disposed.
                client.Send(new { code = 0, aom_type = 0, aom_count = 0, cmd = 1, device_name = "443", filename = "/lanpbx", param = 0 });
                client.Send(new { code = 16 });
                client.ws.Send(Encoding.ASCII.GetBytes("[AudioVideoSettings]\r\n"));
                client.Send(new { code = 17 });
                client.Send(new { code = 2, cpu = "127.0.0.1", tftp = "127.0.0.1", mac = "00112233AABB", realmac = "00112233AABB", pseudomac = "000000000000" });
                // On the second pass, code 104 shows that a session begun after one that left
                // without disconnecting still gets the screen.
                client.Expect<string>(s => s.StartsWith("{\"code\":104,"));
                // A second session, refused beside it, leaves the engine to this one.
                using (var refused = server.Connect(false))
                    VVXServerProcess.WaitUntil(() => refused.closed != null, 10);
                // No link-down message within one second: the refused session did not take the
                // engine away from this one.
                Assert.Throws<TimeoutException>(() => client.Expect<byte[]>(b => b[0] == (byte)VVXServer.pcmmCbMessagesCodes.UA_LINK_DOWN, 1));
            }
    }
}

// The start's version setup: the program's version and the OS name in the environment, where the
// native libraries read them too.
public class VersionSetupTests
{
    [Fact]
    public void VersionsOfTheProgramAndTheOsGoIntoTheEnvironment()
    {
        // Runs in the test process, so the variables are set in its own environment.
        VVXServer.VVXServerApp.setOSandTALVARIAVersion();
        string[] v = System.Diagnostics.FileVersionInfo.GetVersionInfo(typeof(VVXServer.VVXServerApp).Assembly.Location).FileVersion.Split('.');
        Assert.Equal(v[0] + v[1] + v[2].PadLeft(2, '0'), System.Environment.GetEnvironmentVariable("TALVARIA_VERSION"));
        string os = System.Array.Find(System.IO.File.ReadAllLines("/etc/os-release"), l => l.StartsWith("PRETTY_NAME="));
        // Substring(12) drops the 12 characters of PRETTY_NAME=, and Trim removes the quotes
        // around the value.
        Assert.Equal(os.Substring(12).Trim('"'), System.Environment.GetEnvironmentVariable("OS_VERSION"));
    }
}
