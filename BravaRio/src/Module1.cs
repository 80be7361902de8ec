/*
 * Starts a single-instance host process. It checks the first command-line argument, requests a
 * named mutex, creates the core for instance zero and runs a message loop, then frees the core's
 * resources when the loop ends. Any exception is appended to a log file, and the core and mutex
 * are then released if they were obtained.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using PelteZaSFSDKAppDefs;
using RalleVex;

internal class Module1
{
    [STAThread]
    internal static int Main(string[] args)
    {
        TextWriter writer;
        CSDKCore core;
        Mutex mutex;
        string errorMessage;
        string logFileName;
        int result = 0;
        errorMessage = null;
        logFileName = null;
        mutex = null;
        core = null;
        writer = null;
        errorMessage = string.Empty;

        try
        {
            logFileName = CSDKCoreAuxFuncns.getExceptionLogFileName();
            // The check fails when there are no arguments or when the first one differs from the
            // constant, compared case-sensitively.
            if (args.Length <= 0
                || 0 != string.Compare(args[0],
                    CSDKStringDefines.SDK_CORE_COMMANDLINE_ARGUMENT))
            {
                throw new Exception("Incorrect start parameters.");
            }

            int instanceId;
            bool createdNew;
            mutex = new Mutex(true, "PeltezaSoftphoneSDKMutex", out createdNew);
            // If another process already created the mutex, createdNew is false, nothing is
            // started and the method returns 0.
            if (createdNew)
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                CSDKCoreAuxFuncns.copyPDSfilePrgDataToLocalUser();

                instanceId = 0;
                core = CSDKCore.getInstance(instanceId);
                // With no form, this blocks until Application.Exit is called elsewhere, so the
                // cleanup below waits for that.
                Application.Run();
                core.freeAllResources(errorMessage);
                mutex.ReleaseMutex();
            }
        }
        catch (Exception exception)
        {
            DateTime now = DateTime.Now;
            errorMessage = exception.Message;
            // The true flag appends to an existing log instead of overwriting it.
            writer = new StreamWriter(logFileName, true);
            writer.WriteLine(string.Format("Exception at {0} {1}",
                now.ToShortDateString(), now.ToLongTimeString()));
            writer.WriteLine(exception.Message);
            writer.WriteLine(
                "================================================================");
            writer.Close();
            if (null != core)
            {
                core.freeAllResources(errorMessage);
            }

            if (null != mutex)
            {
                mutex.ReleaseMutex();
            }
        }

        // The exit code is 0 on every path, including after a logged exception.
        result = 0;
        return result;
    }
}
