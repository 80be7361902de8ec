using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Xunit;

namespace TALVARIAMainForm.Tests
{
    /// <summary>
    /// The log of the clients started from out/ (TALVARIAMainForm.log), read past what was there
    /// when this was made, then past what each wait read; the log may not be there yet.
    /// </summary>
    public class ClientLog
    {
        readonly string log = Path.Combine(Path.GetDirectoryName(typeof(MainWindow).Assembly.Location), "TALVARIAMainForm.log");
        long mark;

        public ClientLog()
        {
            mark = File.Exists(log) ? new FileInfo(log).Length : 0;
        }

        /// <summary>Waits until the log has each text since the last call; returns what it read.</summary>
        public string Logged(params string[] texts)
        {
            long start = mark;
            string text = "";
            VVXServerProcess.WaitUntil(() =>
            {
                if (!File.Exists(log))
                    return false;
                using (FileStream s = new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    s.Position = start;
                    text = new StreamReader(s).ReadToEnd();
                    mark = s.Position;
                    return Array.TrueForAll(texts, text.Contains);
                }
            }, 30);
            return text;
        }
    }

    /// <summary>
    /// The client in VDI mode, started as a user starts it, in a process of its own (the controller,
    /// the configuration and the phone display are one per process, held in the standard mode by the
    /// other tests), against a real VVXServer; what its phone display draws is read in its log.
    /// </summary>
    public class VdiSession : IDisposable
    {
        public readonly VVXServerProcess server = new VVXServerProcess();
        public readonly string dir, outDir = Path.GetDirectoryName(typeof(MainWindow).Assembly.Location);
        public readonly ProcessStartInfo info;
        public Process client;
        readonly ClientLog log = new ClientLog();

        /// <summary>The client's own folder (ini, install folder) and, with installPath, the registry value the installer writes.</summary>
        public VdiSession(bool installPath = true)
        {
            dir = Path.Combine(server.dir, "client") + "/";
            string key = dir + "registry/LocalMachine/software/renbeza enterprise/ip desktop softphone/";
            Directory.CreateDirectory(key);
            Directory.CreateDirectory(dir + "sounds");
            File.WriteAllText(dir + "sounds/ring9.wav", "RIFF9");
            if (installPath)
                File.WriteAllText(key + "values.xml", "<values><value name=\"Path\" type=\"string\">" + dir.TrimEnd('/') + "</value></values>");
            File.WriteAllText(dir + "MyPhoneIPDesktop.ini", File.ReadAllText(Path.Combine(outDir, "MyPhoneIPDesktop.ini")).Replace("vdiMode=0", "vdiMode=1").Replace("port=8089", "port=" + server.wsPort));
            info = new ProcessStartInfo("mono", "\"" + Path.Combine(outDir, "TALVARIAMainForm.exe") + "\"") { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = dir };
            info.EnvironmentVariables["INI_LOCATION"] = dir;
            info.EnvironmentVariables["MONO_REGISTRY_PATH"] = dir + "registry";
            info.EnvironmentVariables["HOME"] = dir;
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
        }

        /// <summary>Starts the client and waits for the version check, the home screen of the engine in VVXServer and texts.</summary>
        public VdiSession Start(params string[] texts)
        {
            client = Process.Start(info);
            client.BeginOutputReadLine();
            Logged(texts.Concat(new[] { "VVX version checked successfully", "pcmmCallback UA_NOE_CONNECTED", "NOE_MSG_CREATE_TEXBOX  str=PBX 127.0.0.1" }).ToArray());
            return this;
        }

        /// <summary>Waits until the client's log has each text since the last call.</summary>
        public string Logged(params string[] texts)
        {
            return log.Logged(texts);
        }

        public static string Xdo(string args)
        {
            Process p = Process.Start(new ProcessStartInfo("timeout", "30 xdotool " + args) { UseShellExecute = false, RedirectStandardOutput = true });
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return output;
        }

        public static string[] Windows(string name)
        {
            return Xdo("search --onlyvisible --name \"" + name + "\"").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>A key pressed on the main window.</summary>
        public static void Key(string key)
        {
            Xdo("search --sync --onlyvisible --name \"^IP Desktop Softphone\" key --window %1 " + key);
        }

        /// <summary>The item n (from 1) of the menu of a right click on the phone display.</summary>
        public static void Menu(int n)
        {
            Xdo("search --sync --onlyvisible --name \"^IP Desktop Softphone\" mousemove --window %1 250 300 click 3 sleep 1 key" + string.Concat(Enumerable.Repeat(" Down", n)) + " Return");
        }

        public void Dispose()
        {
            if (client != null)
            {
                client.Kill();
                client.WaitForExit();
            }
            server.Dispose();
        }
    }

    public class VdiTests
    {
        [Fact]
        public void VersionChecked_IniAndRingtonePushed_ScreenDrawn_KeyAndHandsetReachTheEngine_ServerRestartRejoined()
        {
            using (VdiSession s = new VdiSession().Start("sndSoundFileName"))
            {
                VVXServerProcess server = s.server;
                Assert.Contains("vdiMode=1", File.ReadAllText(Path.Combine(server.ConfigFolder, "audio-settings.ini")));
                string ring = Path.Combine(server.ConfigFolder, "sounds", "ring9.wav");
                VVXServerProcess.WaitUntil(() => File.Exists(ring), 10);
                Assert.Equal("RIFF9", File.ReadAllText(ring));
                // The off-hook key of the main window reaches the engine in VVXServer; its answer is drawn.
                VdiSession.Key("F5");
                s.Logged("sndPcmmNoeNotify 7 ", "NOE_MSG_SET_TEXTBOX  str=Line open");
                // The USB handset on VVXServer's side, taken again for this session, hangs up and mutes through the client.
                server.HandsetTaken(2);
                File.WriteAllText(server.HandsetFifo, "onhook\n");
                s.Logged("WS CB_AUDIOHANDSET", "sndPcmmNoeNotify 6 ", "NOE_MSG_SET_TEXTBOX  str=Line closed");
                File.WriteAllText(server.HandsetFifo, "mute\n");
                s.Logged("sndMuteMic True", "pcmmCallback UA_MUTE_ON_OFF");
                // VVXServer restarted: the client joins it again, without a second version check.
                Assert.Equal("VVXSERV_EXITING", server.Watchdog("EXIT_VVXSERVER"));
                Assert.True(server.process.WaitForExit(10000));
                server.Start();
                s.Logged("WS disconnected", "checking version True", "sndSoundFileName", "NOE_MSG_CREATE_TEXBOX  str=PBX 127.0.0.1");
            }
        }

        [Fact]
        public void RestartFromTheMenu_LinkShownDown_NewVVXServerJoined()
        {
            using (VdiSession s = new VdiSession().Start())
            {
                VdiSession.Menu(3);
                s.Logged("sndRestart", "websocket closed cleanly", "pcmmCallback UA_NO_CONNECT");
                s.Logged("checking version True", "NOE_MSG_CREATE_TEXBOX  str=PBX 127.0.0.1");
            }
        }

        [Fact]
        public void AudioSettingsOkInVVXServer_TakenAsAudioSettingsAndApplied()
        {
            using (VdiSession s = new VdiSession().Start())
            {
                // The speaker chosen in VVXServer (none can be chosen without audio devices, so it is put in its ini).
                string ini = Path.Combine(s.server.ConfigFolder, "audio-settings.ini");
                File.WriteAllText(ini, File.ReadAllText(ini).Replace("\nOutVoiceDeviceName=", "\nOutVoiceDeviceName=Speaker 2"));
                VdiSession.Menu(2);
                VdiSession.Xdo("search --sync --onlyvisible --name \"IP Desktop Softphone - Audio\" mousemove --window %1 200 105 click 1");
                Assert.DoesNotContain("UA_PRIVATE_STORE_URL", s.Logged("Ws_UpdateAudioSettings", "updateAudioSettings"));
                Assert.Contains("OutVoiceDeviceName=Speaker 2", File.ReadAllText(s.dir + "audio-settings.ini.tmp"));
                Assert.Contains("OutVoiceDeviceName=Speaker 2", File.ReadAllText(s.dir + "MyPhoneIPDesktop.ini"));
            }
        }

        [Fact]
        public void CallAndMuteAtTheClient_ToldToTheHandset()
        {
            using (VdiSession s = new VdiSession().Start())
            {
                string state = s.server.HandsetFifo + ".state";
                VdiSession.Key("F5");
                VVXServerProcess.WaitUntil(() => File.ReadAllText(state).Contains("talking=1"), 10);
                VdiSession.Key("F7");
                VVXServerProcess.WaitUntil(() => File.ReadAllText(state).Contains("mute=1"), 10);
            }
        }

        [Fact]
        public void DtlsPassCertificateNameAndKeyFiles_AppliedInVVXServer_PassNotLogged()
        {
            using (VdiSession s = new VdiSession())
            {
                // The passphrase as the client keeps it (DPAPI of this user, whose key store the client is given).
                File.WriteAllBytes(s.dir + "dtlspass.dat", ProtectedData.Protect(Encoding.UTF8.GetBytes("Se\"cret-9"), null, DataProtectionScope.CurrentUser));
                s.info.EnvironmentVariables["XDG_CONFIG_HOME"] = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                File.WriteAllText(s.dir + "MyPhoneIPDesktop.ini", File.ReadAllText(s.dir + "MyPhoneIPDesktop.ini").Replace("certificateName=", "certificateName=cn-9"));
                File.WriteAllText(Path.Combine(s.server.dir, "softphone_pkey.pem"), "");
                File.WriteAllText(Path.Combine(s.server.dir, "softphone_cert.pem"), "");
                s.Start();
                string log = s.server.Log;
                Assert.Contains("setting cert and pkey files", log);
                Assert.Contains("setting pkey passphrase ******", log);
                Assert.Contains("certificate name cn-9", log);
                Assert.DoesNotContain("cret-9", log);
            }
        }

        [Fact]
        public void NoInstallPath_BoxOnTheMainThread_SessionGoesOn()
        {
            // The home screen is drawn while the box is up; once it is closed, the handset still reaches the engine.
            using (VdiSession s = new VdiSession(installPath: false).Start("sendRingingSoundsToVxxServer"))
            {
                string[] ids = null;
                VVXServerProcess.WaitUntil(() => (ids = VdiSession.Windows("^IP Desktop Softphone$")).Length == 2, 10);
                VdiSession.Xdo("key --window " + ids.Max(long.Parse) + " Return");
                VVXServerProcess.WaitUntil(() => VdiSession.Windows("^IP Desktop Softphone$").Length == 1, 10);
                s.server.HandsetTaken(2);
                File.WriteAllText(s.server.HandsetFifo, "offhook\n");
                s.Logged("NOE_MSG_SET_TEXTBOX  str=Line open");
            }
        }
    }
}
