using System;
using System.Collections.Concurrent;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;
using WebSocketSharp;

// VVXServer.exe started as a user starts it (mono, MONO_IOMAP=all), from a folder that links to
// out/ but has its own copy of VVXServer.exe and VVXServer.exe.config, written by the installer's custom action with free
// loopback ports; its user data folder (LOCALAPPDATA) and handset FIFO are in that folder too.
public class VVXServerProcess : IDisposable
{
    public readonly string dir = Path.Combine(Path.GetTempPath(), "vvxserver-test-" + Guid.NewGuid().ToString("N"));
    public readonly int wsPort = freePort(), watchdogPort = freePort();
    public Process process;
    public readonly StringBuilder output = new StringBuilder();

    public string AppData { get { return Path.Combine(dir, "appdata"); } }
    public string ConfigFolder { get { return Path.Combine(AppData, "RenbeZa Enterprise", "IP Desktop Softphone", "config"); } }
    public string HandsetFifo { get { return Path.Combine(dir, "handset"); } }

    public VVXServerProcess(string wrapper = null)
    {
        string outDir = Path.GetDirectoryName(typeof(VVXServer.PcmmWSBehavior).Assembly.Location);
        Directory.CreateDirectory(AppData);
        foreach (string entry in Directory.GetFiles(outDir))
            if (!Path.GetFileName(entry).StartsWith("VVXServer.exe"))
                symlink(entry, Path.Combine(dir, Path.GetFileName(entry)));
        File.Copy(Path.Combine(outDir, "VVXServer.exe"), Path.Combine(dir, "VVXServer.exe"));
        File.Copy(Path.Combine(outDir, "VVXServer.exe.config"), Path.Combine(dir, "VVXServer.exe.config"));
        VVXServer.InstallerVVX installer = new VVXServer.InstallerVVX();
        installer.Context = new InstallContext();
        string[] parameters = { "assemblypath", Path.Combine(dir, "VVXServer.exe"), "LOCAL_WS_PORT", wsPort.ToString(), "LOCAL_WS_PORT2", "",
            "WS_SECURE", "False", "WS_SECURE2", "", "SERVICE_PORT", watchdogPort.ToString(), "SERVICE_PORT2", "",
            "CERT_NAME", "", "CERT_NAME2", "", "CERT_STORE", "My", "CERT_STORE2", "" };
        for (int i = 0; i < parameters.Length; i += 2)
            installer.Context.Parameters[parameters[i]] = parameters[i + 1];
        typeof(VVXServer.InstallerVVX).GetMethod("AddConfigurationFileDetails", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(installer, null);
        Start(wrapper);
    }

    /// <summary>
    /// Runs "exec MONO", or the wrapper script given, MONO standing for the mono command line;
    /// returns once the watchdog server waits for connections.
    /// </summary>
    public void Start(string wrapper = null)
    {
        string mono = "mono \"" + Path.Combine(dir, "VVXServer.exe") + "\"";
        File.WriteAllText(Path.Combine(dir, "run.sh"), (wrapper ?? "exec MONO").Replace("MONO", mono));
        ProcessStartInfo info = new ProcessStartInfo("/bin/sh", "run.sh");
        info.UseShellExecute = false;
        info.RedirectStandardOutput = true;
        info.WorkingDirectory = dir;
        info.EnvironmentVariables["LOCALAPPDATA"] = AppData;
        info.EnvironmentVariables["XDG_DATA_HOME"] = AppData; // its log (LocalApplicationData under Mono) in that folder too
        info.EnvironmentVariables["MONO_IOMAP"] = "all";
        info.EnvironmentVariables["AUDIOHANDSET_FIFO"] = HandsetFifo;
        process = Process.Start(info);
        process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
        process.BeginOutputReadLine();
        WaitUntil(() => Output.Contains("Waiting connection"), 30);
    }

    public string Output { get { lock (output) return output.ToString(); } }

    public string Log
    {
        get
        {
            using (StreamReader reader = new StreamReader(new FileStream(Path.Combine(AppData, "RenbeZa Enterprise", "IP Desktop Softphone", "log", "VVXServer.log"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                return reader.ReadToEnd();
        }
    }

    /// <summary>
    /// Waits until the handset is taken again after the server's nth InitAudioHandset: each one
    /// releases it first, and a line written to the FIFO in between is lost.
    /// </summary>
    public void HandsetTaken(int inits)
    {
        WaitUntil(() => Log.Split(new[] { "InitAudioHandset()" }, StringSplitOptions.None).Length > inits
            && File.Exists(HandsetFifo + ".state") && File.ReadAllText(HandsetFifo + ".state").Contains("capture=1"), 10);
    }

    /// <summary>One request to the watchdog socket, as VVXService sends it; null when refused.</summary>
    public string Watchdog(string request)
    {
        try
        {
            using (TcpClient client = new TcpClient("127.0.0.1", watchdogPort))
            {
                client.ReceiveTimeout = 5000;
                NetworkStream stream = client.GetStream();
                byte[] data = Encoding.ASCII.GetBytes(request + "<EOF>");
                stream.Write(data, 0, data.Length);
                byte[] answer = new byte[1024];
                int n = stream.Read(answer, 0, answer.Length);
                return Encoding.ASCII.GetString(answer, 0, n);
            }
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// A client session; as the only one, it waits until the server has let the previous test's
    /// session go (a session opened before that is refused).
    /// </summary>
    public Client Connect(bool only = true)
    {
        Client c = new Client("ws://127.0.0.1:" + wsPort + "/PcmmAction");
        for (int i = 0; only && i < 20; i++)
        {
            Thread.Sleep(200);
            if (c.closed == null)
                break;
            c.Dispose();
            c = new Client("ws://127.0.0.1:" + wsPort + "/PcmmAction");
        }
        return c;
    }

    public static void WaitUntil(Func<bool> condition, int seconds)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (!condition())
        {
            if (DateTime.Now > end)
                throw new TimeoutException();
            Thread.Sleep(200);
        }
    }

    public void Dispose()
    {
        // A restarted server is another process: it is stopped through its watchdog as well.
        if (Watchdog("EXIT_VVXSERVER") != null)
            WaitUntil(() => Watchdog("IS_VVXSERVER_OK") == null, 10);
        if (!process.WaitForExit(5000))
            process.Kill();
        // The links to out/ are removed first, so nothing is deleted through them.
        foreach (string file in Directory.GetFiles(dir))
            File.Delete(file);
        Directory.Delete(dir, true);
    }

    static int freePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    [System.Runtime.InteropServices.DllImport("libc")]
    static extern int symlink(string target, string link);

    /// <summary>The client's side of the websocket: PcmmMessage JSON out, everything received kept.</summary>
    public class Client : IDisposable
    {
        public readonly WebSocket ws;
        public readonly BlockingCollection<object> received = new BlockingCollection<object>();
        public CloseEventArgs closed;

        public Client(string url)
        {
            ws = new WebSocket(url);
            ws.OnMessage += (s, e) => received.Add(e.IsText ? (object)e.Data : e.RawData);
            ws.OnClose += (s, e) => closed = e;
            ws.Connect();
        }

        public void Send(object pcmmMessage)
        {
            ws.Send(new JavaScriptSerializer().Serialize(pcmmMessage));
        }

        /// <summary>The first message received matching, within seconds; others are skipped.</summary>
        public T Expect<T>(Func<T, bool> match, int seconds = 10)
        {
            object m;
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (received.TryTake(out m, Math.Max(0, (int)(end - DateTime.Now).TotalMilliseconds)))
                if (m is T && match((T)m))
                    return (T)m;
            throw new TimeoutException("no matching message");
        }

        public string ExpectText(string prefix, int seconds = 10)
        {
            return Expect<string>(s => s.StartsWith(prefix), seconds);
        }

        public string ExpectBinary(string prefix, int seconds = 10)
        {
            return Encoding.UTF8.GetString(Expect<byte[]>(b => Encoding.UTF8.GetString(b).StartsWith(prefix), seconds));
        }

        public void Dispose()
        {
            ((IDisposable)ws).Dispose();
        }
    }
}
