using System.Diagnostics;
using System.IO;
using System.Linq;

namespace vvxService.ProcessExtensions
{
    /// <summary>
    /// Starts a program for the logged-on user from a service. The service and the user share one
    /// session on this host, so the program is started as the current user.
    /// </summary>
    public static class ProcessExtensions
    {
        public static bool StartProcessAsCurrentUser(string appPath, string cmdLine = null, string workDir = null, bool visible = true)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(appPath, cmdLine ?? "");
            startInfo.UseShellExecute = false;
            startInfo.WorkingDirectory = workDir ?? "";
            startInfo.CreateNoWindow = !visible;
            return Process.Start(startInfo) != null;
        }

        /// <summary>
        /// Whether the process's windows answer. Mono does not tell (it always says no), so there
        /// a running process counts as responding; on Windows this is Process.Responding.
        /// </summary>
        public static bool IsResponding(Process process)
        {
            return Path.DirectorySeparatorChar == '/' || process.Responding;
        }

        /// <summary>
        /// The running processes of a program, by name. Under Mono a managed program runs as a
        /// mono process and is found by the program on its command line; on Windows this is
        /// Process.GetProcessesByName.
        /// </summary>
        public static Process[] GetProcessesByName(string processName)
        {
            if (Path.DirectorySeparatorChar == '\\')
                return Process.GetProcessesByName(processName);
            return Process.GetProcesses().Where(p =>
            {
                try { return File.ReadAllText("/proc/" + p.Id + "/cmdline").Split('\0').Skip(1).Take(1).Any(a => Path.GetFileNameWithoutExtension(a) == processName); }
                catch (IOException) { return false; }
            }).ToArray();
        }
    }
}
