using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace TALVARIAMainForm.Tests
{
    /// <summary>
    /// The client in VDI mode, started as a user starts it, in a process of its own (the controller,
    /// the configuration and the phone display are one per process, held in the standard mode by the
    /// other tests), against a real VVXServer; what its phone display draws is read in its log.
    /// </summary>
    public class VdiTests
    {
        [Fact]
        public void VersionChecked_IniAndRingtonePushed_ScreenDrawn_KeyAndHandsetReachTheEngine_ServerRestartRejoined()
        {
            using (VVXServerProcess server = new VVXServerProcess())
            {
                // The install folder (its sounds/ pushed to VVXServer) in the registry value the installer writes.
                string dir = Path.Combine(server.dir, "client") + "/", outDir = Path.GetDirectoryName(typeof(MainWindow).Assembly.Location);
                string key = dir + "registry/LocalMachine/software/renbeza enterprise/ip desktop softphone/";
                Directory.CreateDirectory(key);
                Directory.CreateDirectory(dir + "sounds");
                File.WriteAllText(dir + "sounds/ring9.wav", "RIFF9");
                File.WriteAllText(key + "values.xml", "<values><value name=\"Path\" type=\"string\">" + dir.TrimEnd('/') + "</value></values>");
                File.WriteAllText(dir + "MyPhoneIPDesktop.ini", File.ReadAllText(Path.Combine(outDir, "MyPhoneIPDesktop.ini")).Replace("vdiMode=0", "vdiMode=1").Replace("port=8089", "port=" + server.wsPort));
                string log = Path.Combine(outDir, "TALVARIAMainForm.log");
                long mark = File.Exists(log) ? new FileInfo(log).Length : 0;
                Action<string[]> logged = texts =>
                {
                    long end = mark;
                    VVXServerProcess.WaitUntil(() =>
                    {
                        if (!File.Exists(log))
                            return false;
                        using (FileStream s = new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        {
                            s.Position = mark;
                            string text = new StreamReader(s).ReadToEnd();
                            end = s.Position;
                            return Array.TrueForAll(texts, text.Contains);
                        }
                    }, 30);
                    mark = end;
                };

                ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(outDir, "TALVARIAMainForm.exe") + "\"") { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = dir };
                info.EnvironmentVariables["INI_LOCATION"] = dir;
                info.EnvironmentVariables["MONO_REGISTRY_PATH"] = dir + "registry";
                info.EnvironmentVariables["HOME"] = dir;
                info.EnvironmentVariables["MONO_IOMAP"] = "all";
                using (Process client = Process.Start(info))
                {
                    client.BeginOutputReadLine();
                    try
                    {
                        logged(new[] { "VVX version checked successfully", "sndSoundFileName", "pcmmCallback UA_NOE_CONNECTED", "NOE_MSG_CREATE_TEXBOX  str=PBX 127.0.0.1" });
                        Assert.Contains("vdiMode=1", File.ReadAllText(Path.Combine(server.ConfigFolder, "audio-settings.ini")));
                        Assert.Equal("RIFF9", File.ReadAllText(Path.Combine(server.ConfigFolder, "sounds", "ring9.wav")));
                        // The off-hook key of the main window reaches the engine in VVXServer; its answer is drawn.
                        Process.Start("xdotool", "search --sync --onlyvisible --name \"^IP Desktop Softphone\" key --window %1 F5").WaitForExit();
                        logged(new[] { "sndPcmmNoeNotify 7 ", "NOE_MSG_SET_TEXTBOX  str=Line open" });
                        // The USB handset on VVXServer's side hangs up and mutes through the client.
                        File.WriteAllText(server.HandsetFifo, "onhook\n");
                        logged(new[] { "WS CB_AUDIOHANDSET", "sndPcmmNoeNotify 6 ", "NOE_MSG_SET_TEXTBOX  str=Line closed" });
                        File.WriteAllText(server.HandsetFifo, "mute\n");
                        logged(new[] { "sndMuteMic True", "pcmmCallback UA_MUTE_ON_OFF" });
                        // VVXServer restarted: the client joins it again, without a second version check.
                        Assert.Equal("VVXSERV_EXITING", server.Watchdog("EXIT_VVXSERVER"));
                        Assert.True(server.process.WaitForExit(10000));
                        server.Start();
                        logged(new[] { "WS disconnected", "checking version True", "sndSoundFileName", "NOE_MSG_CREATE_TEXBOX  str=PBX 127.0.0.1" });
                    }
                    finally
                    {
                        client.Kill();
                        client.WaitForExit();
                    }
                }
            }
        }
    }
}
