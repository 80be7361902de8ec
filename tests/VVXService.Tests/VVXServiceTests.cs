/*
 * Runs VVXService under mono-service in the foreground and follows the VVXServer processes it
 * starts by scanning /proc. Each test starts the service with a lock file of its own, then checks
 * how many servers run and which ones disappear, and stops the service with SIGTERM. Dispose kills
 * the service and every server still running, so the next test again starts from none. The
 * watchdog port comes from the out/ config, the one the service's server listens on.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

// VVXService run under mono-service from out/VVXService, watching the real out/VVXServer.exe.
public class VVXServiceTests : IDisposable
{
    static readonly string outDir = Path.GetDirectoryName(typeof(VVXServiceTests).Assembly.Location);
    static readonly string serviceDir = Path.Combine(outDir, "VVXService");
    /// <summary>
    /// First throws if the serviceSocketPort setting is missing.
    /// </summary>
    static readonly int port = int.Parse(System.Xml.Linq.XDocument.Load(Path.Combine(outDir, "VVXServer.exe.config")).Descendants("setting")
        .First(s => (string)s.Attribute("name") == "serviceSocketPort").Value);
    readonly string lockFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".lock");
    Process service;

    void StartService()
    {
        // --no-daemon keeps mono-service in the foreground, so the Process handle is the service
        // itself; -l gives this test's own lock file and -d the folder the service runs from.
        ProcessStartInfo psi = new ProcessStartInfo("mono-service", "--no-daemon -l:" + lockFile + " -d:" + serviceDir + " VVXService.exe");
        psi.UseShellExecute = false;
        psi.EnvironmentVariables["PATH"] = serviceDir + ":" + Environment.GetEnvironmentVariable("PATH");
        psi.EnvironmentVariables["MONO_IOMAP"] = "all";
        service = Process.Start(psi);
    }

    void StopService()
    {
        Process.Start("kill", "-TERM " + service.Id).WaitForExit();
        Assert.True(service.WaitForExit(20000), "service did not stop");
    }

    // VVXServer runs as a mono process: it is found by its command line.
    static int[] Servers()
    {
        // Only numeric /proc entries are processes; one that exits between the listing and the
        // read throws IOException and is skipped.
        return Directory.GetDirectories("/proc").Select(d => Path.GetFileName(d)).Where(id => id.All(char.IsDigit))
            .Where(id => { try { return File.ReadAllText("/proc/" + id + "/cmdline").Contains("VVXServer.exe"); } catch (IOException) { return false; } })
            .Select(int.Parse).ToArray();
    }

    static bool WaitFor(Func<bool> condition, int seconds)
    {
        // The sleep sits in the loop's step, so seconds * 4 checks, four per second, cover about
        // the given time; returns false if the condition never held.
        for (int i = 0; i < seconds * 4; i++, Thread.Sleep(250))
            if (condition()) return true;
        return false;
    }

    public void Dispose()
    {
        if (service != null && !service.HasExited) service.Kill();
        Thread.Sleep(500);
        // Kills every VVXServer found by its command line, including replacements the service
        // started.
        foreach (int id in Servers()) Process.GetProcessById(id).Kill();
        File.Delete(lockFile);
    }

    [Fact]
    public void StartsVVXServerAndAsksItToExitOnStop()
    {
        // A server left over from another run fails the test here.
        Assert.Empty(Servers());
        StartService();
        Assert.True(WaitFor(() => Servers().Length == 1, 30), "VVXServer not started");
        Thread.Sleep(6000);   // a health check: VVXServer answers, nothing is killed or started again
        Assert.Single(Servers());
        StopService();
        Assert.True(WaitFor(() => Servers().Length == 0, 10), "VVXServer still running");
    }

    [Fact]
    public void KillsVVXServerThatKeepsFailingTheHealthCheck()
    {
        // The watchdog port is taken, so VVXServer cannot answer; each check gets a reset.
        TcpListener listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Thread resetter = new Thread(() =>
        {
            try
            {
                while (true)
                {
                    // Each connection is closed with zero linger, which resets it, so every health
                    // check fails.
                    Socket s = listener.AcceptSocket();
                    s.LingerState = new LingerOption(true, 0);
                    s.Close();
                }
            }
            catch (SocketException) { }
        });
        resetter.IsBackground = true;
        resetter.Start();
        try
        {
            StartService();
            Assert.True(WaitFor(() => Servers().Length == 1, 30), "VVXServer not started");
            int first = Servers()[0];
            // Only the first server's id is checked, because a replacement may already be running.
            Assert.True(WaitFor(() => !Servers().Contains(first), 30), "failing VVXServer not killed");
            StopService();
        }
        finally { listener.Stop(); }
    }

    // VVXServer listens on the watchdog port, then hangs (SIGSTOP): checks and stop must not wait for it.
    static int Hang()
    {
        Assert.True(WaitFor(() => File.ReadAllText("/proc/net/tcp").Contains(string.Format("0100007F:{0:X4} 00000000:0000 0A", port)), 30), "no watchdog");
        int id = Servers().Single();
        // SIGSTOP freezes the process but leaves its listening socket open, so checks connect and
        // then get no answer.
        Process.Start("kill", "-STOP " + id).WaitForExit();
        return id;
    }

    [Fact]
    public void KillsAHungVVXServerAndStopsPromptly()
    {
        StartService();
        int hung = Hang();
        Assert.True(WaitFor(() => !Servers().Contains(hung), 20), "hung VVXServer not killed");
        // The replacement server is hung as well, so the stop must not wait for it.
        Hang();
        StopService();
        Assert.Empty(Servers());
    }
}
