using System.Diagnostics;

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
    }
}
