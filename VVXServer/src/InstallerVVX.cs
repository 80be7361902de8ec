/*
 * Acts as the setup package's custom installer for the server. After the files are copied, it
 * deletes System.*.dll files from the install folder and opens the firewall for VVXServer.exe. At
 * commit it writes installer-supplied settings into VVXServer.exe.config and creates the per-user
 * config folder. It then replaces the VVXService Windows service by running InstallUtil.exe from
 * the VVXService subfolder. Uninstall stops and unregisters that service and deletes the install
 * folder and a temp folder. All paths come from the installer context parameter assemblypath, and
 * most errors are either swallowed or shown in an AutoClosingMessageBox that closes itself after
 * two seconds.
 */
using log4net;
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace VVXServer
{
    /// <summary>
    /// RunInstaller(true) lets InstallUtil and setup custom actions find and run this class. The
    /// host calls the phase overrides below: Install, then Commit or Rollback, and Uninstall on
    /// removal.
    /// </summary>
    [RunInstaller(true)]
    public class InstallerVVX : Installer
    {
        public InstallerVVX()
        {
           
        }

        /// <summary>
        /// Install only delegates to the base class; the real work happens in OnAfterInstall and
        /// Commit, once the files are in place.
        /// </summary>
        public override void Install(IDictionary stateSaver)
        {
            base.Install(stateSaver);
        }

        /// <summary>
        /// Runs once the install transaction has succeeded, in two independent stages:
        /// configuration first, then the service replacement. The service stage runs even when the
        /// first stage failed and Rollback was called.
        /// </summary>
        public override void Commit(IDictionary savedState)
        {
            base.Commit(savedState);
            try
            {
                // AddConfigurationFileDetails rethrows its errors, so a missing or malformed
                // config file lands in the catch below; AddConfigPath swallows its own errors.
                AddConfigurationFileDetails();
                AddConfigPath();
            }
            catch (Exception ex)
            {
                AutoClosingMessageBox.Show("Failed to update application configuration file:" + ex.Message);
                // Rollback here is the override below, which only calls the base implementation;
                // execution then continues into the service block.
                this.Rollback(savedState);
            }

            try
            {
                // Removing a service left by an earlier install is best effort. On a first
                // install, stop and uninstall have nothing to act on, and their errors are ignored
                // so the fresh install still runs.
                try
                {
                    stopVVXservice();
                    unInstallVVXservice();
                    // Fixed 4000 ms pauses separate uninstall, install and start; nothing polls
                    // the service state in between.
                    Thread.Sleep(4000);
                }
                catch (Exception ex){}

                installVVXservice();
                Thread.Sleep(4000);

                // startVVXservice shows its own message on failure, so the outer catch mainly sees
                // errors from launching InstallUtil.
                startVVXservice();
            }
            catch (Exception ex)
            {
                AutoClosingMessageBox.Show("Install VVXservice Failed: " + ex.Message);
            }
        }

        public override void Rollback(IDictionary savedState)
        {
            base.Rollback(savedState);
        }

        /// <summary>
        /// Linear search over all installed services for the exact, case-sensitive name VVXService.
        /// Uninstall uses it before unregistering, and stopVVXservice uses it to tell a missing
        /// service from a failing one.
        /// </summary>
        public static bool isServiceInstalled()
        {
            // get list of Windows services
            ServiceController[] services = ServiceController.GetServices();

            // try to find service name
            ServiceController service = services.FirstOrDefault(s => s.ServiceName == "VVXService");
            if (service == null)
                return false;
            return true;
        }

        /// <summary>
        /// Runs base.Uninstall first, then stops VVXService and unregisters it only if it still
        /// exists. After a 4 s wait it deletes the install folder and the temp VVX folder
        /// recursively. Each deletion ignores its own errors, so one locked file does not stop the
        /// other deletion.
        /// </summary>
        public override void Uninstall(IDictionary savedState)
        {            
            base.Uninstall(savedState);

            try
            {
                stopVVXservice();
                if (isServiceInstalled())
                {
                    unInstallVVXservice();
                }
                
                Thread.Sleep(4000);
                try
                {
                    // The install folder is the directory part of assemblypath, i.e. the folder
                    // that holds the installed executable; everything below it is removed.
                    Directory.Delete(Path.GetDirectoryName(Context.Parameters["assemblypath"]), true);
                }
                catch (Exception ex){}

                try
                {
                    // Also removes the VVX folder under the current user's temp directory,
                    // including everything inside it.
                    Directory.Delete(Path.GetTempPath() + "\\RenbeZa Enterprise\\VVX", true);
                }
                catch (Exception ex){ }               
            }
            catch (Exception ex)
            {
                AutoClosingMessageBox.Show("UnInstall VVXservice Failed: " + ex.Message);
            }
        }

        protected override void OnBeforeInstall(IDictionary savedState)
        {            
            base.OnBeforeInstall(savedState);
        }

        /// <summary>
        /// Raised at the end of the Install phase and before Commit, so the files already sit in
        /// the install folder.
        /// </summary>
        protected override void OnAfterInstall(IDictionary savedState)
        {            
            DirectoryInfo info = new DirectoryInfo(Path.GetDirectoryName(Context.Parameters["assemblypath"]));
            // GetFiles with a pattern searches only the top folder, so System.*.dll files in
            // subfolders such as VVXService are left alone.
            FileInfo[] systemFiles = info.GetFiles("System.*.dll");
            foreach (FileInfo systemFile in systemFiles)
            {
                try
                {
                    // Clearing the attributes first removes a read-only flag that would make
                    // File.Delete throw. A file that still cannot be deleted is skipped silently.
                    systemFile.Attributes = FileAttributes.Normal;
                    File.Delete(systemFile.FullName);
                }
                catch { }
            }

            OpenFirewallForProgram(Path.Combine(Path.GetDirectoryName(Context.Parameters["assemblypath"]), "VVXServer.exe"), "VVXServer");
        }

        /// <summary>
        /// Empty override: nothing runs before uninstall, and the service is stopped in Uninstall
        /// instead.
        /// </summary>
        protected override void OnBeforeUninstall(IDictionary savedState)
        {
        }

        

        /// <summary>
        /// Uses the netsh firewall context to add an allowed-program rule for all profiles, with
        /// the window hidden, and blocks until netsh exits. Both the path and the name are quoted,
        /// so spaces in the install folder stay inside one argument.
        /// </summary>
        private static void OpenFirewallForProgram(string exeFileName, string displayName)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo
            {
                FileName = "netsh",
                Arguments = string.Format("firewall add allowedprogram program=\"{0}\" name=\"{1}\" profile=\"ALL\"", exeFileName, displayName),
                WindowStyle = ProcessWindowStyle.Hidden
            };
            using (var process = Process.Start(startInfo)) { process.WaitForExit(); }
        }

        /// <summary>
        /// Strips \VVXServer.exe from assemblyPath to get the install folder; for example,
        /// C:\X\VVXServer.exe becomes C:\X. The VVXService subfolder and its own InstallUtil.exe
        /// are resolved from there.
        /// </summary>
        private string VVXPath()
        {
            return Context.Parameters["assemblyPath"].Replace("\\VVXServer.exe", "");
        }
        /// <summary>
        /// Registers the service by running InstallUtil.exe on VVXService.exe, both taken from the
        /// VVXService subfolder, and waits for InstallUtil to exit. Only a failure to launch
        /// InstallUtil throws here; whether registration worked shows up later, when
        /// startVVXservice addresses the service.
        /// </summary>
        private void installVVXservice()
        {
            var msiFileName = "\"" + VVXPath() + "\\VVXService\\VVXService.exe\"";
            var utilExeFileName = "\"" + VVXPath() + "\\VVXService\\InstallUtil.exe\"";
            System.Diagnostics.ProcessStartInfo processInfo = new System.Diagnostics.ProcessStartInfo();
            processInfo.CreateNoWindow = false;
            // With UseShellExecute false the executable is started directly, and CreateNoWindow
            // false leaves its console window visible.
            processInfo.UseShellExecute = false;
            processInfo.FileName = utilExeFileName;
            processInfo.Arguments = msiFileName;
            using (Process process = new Process
            {
                StartInfo = processInfo
            })
            {
                process.Start();
                process.WaitForExit();
            }
        }

        /// <summary>
        /// Same steps as installVVXservice, but the -u switch makes InstallUtil run the service's
        /// uninstall path instead.
        /// </summary>
        private void unInstallVVXservice()
        {
            var msiFileName = "-u \"" + VVXPath() + "\\VVXService\\VVXService.exe\"";
            var utilExeFileName = "\"" + VVXPath() + "\\VVXService\\InstallUtil.exe\"";
            System.Diagnostics.ProcessStartInfo processInfo = new System.Diagnostics.ProcessStartInfo();
            processInfo.CreateNoWindow = false;
            processInfo.UseShellExecute = false;
            processInfo.FileName = utilExeFileName;
            processInfo.Arguments = msiFileName;
            using (Process process = new Process
            {
                StartInfo = processInfo
            })
            {
                process.Start();
                process.WaitForExit();
            }
        }

        /// <summary>
        /// Starts VVXService unless it is already running, and returns without waiting for it to
        /// reach Running. Any error, including a missing service, is shown in a message box instead
        /// of being thrown.
        /// </summary>
        private void startVVXservice()
        {
            ServiceController serviceController = new ServiceController("VVXService");
            try
            {
                if (serviceController.Status != ServiceControllerStatus.Running)
                {
                    serviceController.Start();
                }
            }
            catch (Exception ex)
            {
                AutoClosingMessageBox.Show("Start VVXService Failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Asks VVXService to stop and waits up to 4000 ms for the Stopped state; a missing service
        /// or a timeout throws and is handled below.
        /// </summary>
        private void stopVVXservice()
        {
            ServiceController serviceController = new ServiceController("VVXService");
            try
            {
                TimeSpan timeout = TimeSpan.FromMilliseconds(4000);
                if (serviceController.Status != ServiceControllerStatus.Stopped)
                {
                    serviceController.Stop();
                }
                // WaitForStatus throws a timeout exception if the service has not stopped within
                // the 4000 ms.
                serviceController.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
            }
            catch (Exception ex)
            {
                // The message appears only when the service exists and is still not stopped. The
                // && order matters: reading Status on a service that does not exist would throw
                // again inside the catch.
                if (isServiceInstalled() && serviceController.Status != ServiceControllerStatus.Stopped)
                {
                    AutoClosingMessageBox.Show("Stop VVXService Failed: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Builds one line per installer context parameter, with key and value, and shows them in a
        /// standard message box; with no parameters the box is empty.
        /// </summary>
        private void showParameters()
        {
            StringBuilder message = new StringBuilder();
            if (Context.Parameters.Count > 0)
            {
                
                foreach (string key in Context.Parameters.Keys)
                {
                    message.AppendFormat("String={0} Value= {1}\n", key, Context.Parameters[key]);
                }
            }
            MessageBox.Show(message.ToString());
        }

        /// <summary>
        /// Writes a value named after the executing assembly, holding its file path, under the
        /// current user's Run key, so Windows starts it at that user's logon. Any failure is
        /// ignored.
        /// </summary>
        private void InstallMeOnStartUp()
        {
            try
            {
                RegistryKey runref =
                    Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
                Assembly currentassembly = System.Reflection.Assembly.GetExecutingAssembly();
                runref.SetValue(currentassembly.GetName().Name, currentassembly.Location);
            }
            catch (Exception ex)
            {
            }
        }
        
        /// <summary>
        /// Makes sure the per-user config folder under LOCALAPPDATA exists. LOCALAPPDATA is read
        /// from the process running the installer, and CreateDirectory also creates missing parent
        /// folders. Errors are swallowed.
        /// </summary>
        private void AddConfigPath()
        {
            try
            {
                string envVarToRead = "LOCALAPPDATA";
                string configpath = "\\RenbeZa Enterprise\\IP Desktop Softphone\\config\\";

                string fileName = Environment.GetEnvironmentVariable(envVarToRead) + configpath;

                if (!Directory.Exists(fileName))
                {
                    Directory.CreateDirectory(fileName);
                }
            }
            catch (Exception exc) { }
        }

        /// <summary>
        /// Copies ten installer parameters into VVXServer.exe.config. It walks configuration, then
        /// userSettings, then VVXServer.Properties.Settings by element name; if several siblings
        /// match at one level, the last one is used. Each of the five handled settings has a
        /// primary and a fallback parameter.
        /// </summary>
        private void AddConfigurationFileDetails()
        {           
            try
            {
                string secureWS = Context.Parameters["WS_SECURE"];
                string secureWS2 = Context.Parameters["WS_SECURE2"];
                string serverPort = Context.Parameters["LOCAL_WS_PORT"];
                string serverPort2 = Context.Parameters["LOCAL_WS_PORT2"];
                string serviceSocketPort = Context.Parameters["SERVICE_PORT"];
                string serviceSocketPort2 = Context.Parameters["SERVICE_PORT2"];
                string certName = Context.Parameters["CERT_NAME"];
                string certName2 = Context.Parameters["CERT_NAME2"];
                string WSSCertStore = Context.Parameters["CERT_STORE"];
                string WSSCertStore2 = Context.Parameters["CERT_STORE2"];

                // The config file is the executable path plus .config, the standard application
                // configuration file name.
                string configFileName = Context.Parameters["assemblypath"] + ".config";


                XmlDocument doc = new XmlDocument();
                doc.Load(configFileName);
                XmlNode configuration = null;

                // The document's ChildNodes also include the XML declaration and comments;
                // matching on the name picks out the root element.
                foreach (XmlNode allNodes in doc.ChildNodes)
                {
                    if (allNodes.Name == "configuration")
                    {
                        configuration = allNodes;
                    }
                }

                // The file is saved whenever a configuration root exists, even if the deeper nodes
                // are missing; in that case it is written back with no setting changed.
                if (configuration != null)
                {
                    XmlNode userSettingsNode = null;
                    foreach (XmlNode userSettingsNodeChild in configuration.ChildNodes)
                    {
                        if (userSettingsNodeChild.Name == "userSettings")
                        {
                            userSettingsNode = userSettingsNodeChild;
                        }
                    }

                    if (userSettingsNode != null)
                    {
                        XmlNode propertiesNode = null;
                        foreach (XmlNode propertiesNodeChild in userSettingsNode.ChildNodes)
                        {
                            if (propertiesNodeChild.Name == "VVXServer.Properties.Settings")
                            {
                                propertiesNode = propertiesNodeChild;
                            }
                        }

                        if (propertiesNode != null)
                        {
                            foreach (XmlNode settingNode in propertiesNode.ChildNodes)
                            {
                                if (settingNode.Attributes != null
                                    && settingNode.Attributes["name"] != null)
                                {
                                    string onodeName = settingNode.Attributes["name"].Value;
                                    switch (onodeName)
                                    {
                                        // All five cases share the same choice rule: the primary
                                        // parameter wins when it is non-empty, otherwise the ...2
                                        // parameter is used, and when both are empty the value
                                        // element is emptied. For example, LOCAL_WS_PORT empty and
                                        // LOCAL_WS_PORT2 set to 8080 give a value of 8080.
                                        case "serverPort":
                                            foreach (XmlNode v in settingNode.ChildNodes)
                                            {
                                                if (v.Name == "value")
                                                {
                                                    if (serverPort2.Length == 0
                                                        && serverPort.Length == 0)
                                                    {
                                                        // RemoveAll clears both the text and any attributes
                                                        // of the value element; the element itself stays in
                                                        // place, empty.
                                                        v.RemoveAll();
                                                    }
                                                    else if (serverPort.Length > 0)
                                                    {
                                                        v.InnerText = serverPort;

                                                    }
                                                    else
                                                    {
                                                        v.InnerText = serverPort2;
                                                    }
                                                        
                                                }
                                            }
                                            break;
                                        // Same choice rule, with WS_SECURE as primary and
                                        // WS_SECURE2 as fallback.
                                        case "secureWS":
                                            foreach (XmlNode v in settingNode.ChildNodes)
                                            {
                                                if (v.Name == "value")
                                                {
                                                    if (secureWS2.Length == 0
                                                        && secureWS.Length == 0)
                                                    {
                                                        v.RemoveAll();
                                                    }
                                                    else if (secureWS.Length > 0)
                                                    {
                                                        v.InnerText = secureWS;

                                                    }
                                                    else
                                                    {
                                                        v.InnerText = secureWS2;
                                                    }
                                                        
                                                }
                                            }
                                            break;
                                        // Same choice rule, with SERVICE_PORT and SERVICE_PORT2.
                                        case "serviceSocketPort":
                                            foreach (XmlNode v in settingNode.ChildNodes)
                                            {
                                                if (v.Name == "value")
                                                {
                                                    if (serviceSocketPort2.Length == 0
                                                        && serviceSocketPort.Length == 0)
                                                    {
                                                        v.RemoveAll();
                                                    }
                                                    else if (serviceSocketPort.Length > 0)
                                                    {
                                                        v.InnerText = serviceSocketPort;

                                                    }
                                                    else
                                                    {
                                                        v.InnerText = serviceSocketPort2;
                                                    }
                                                }
                                            }
                                            break;
                                        // Same choice rule, with CERT_NAME and CERT_NAME2.
                                        case "certName":
                                            foreach (XmlNode v in settingNode.ChildNodes)
                                            {
                                                if (v.Name == "value")
                                                {
                                                    if (certName2.Length == 0
                                                        && certName.Length == 0)
                                                    {
                                                        v.RemoveAll();
                                                    }
                                                    else if (certName.Length > 0)
                                                    {
                                                        v.InnerText = certName;

                                                    }
                                                    else
                                                    {
                                                        v.InnerText = certName2;
                                                    }
                                                }
                                            }
                                            break;
                                        // Same choice rule, with CERT_STORE and CERT_STORE2.
                                        case "WSSCertStore":
                                            foreach (XmlNode v in settingNode.ChildNodes)
                                            {
                                                if (v.Name == "value")
                                                {
                                                    if (WSSCertStore2.Length == 0
                                                        && WSSCertStore.Length == 0)
                                                    {
                                                        v.RemoveAll();
                                                    }
                                                    else if (WSSCertStore.Length > 0)
                                                    {
                                                        v.InnerText = WSSCertStore;

                                                    }
                                                    else
                                                    {
                                                        v.InnerText = WSSCertStore2;
                                                    }
                                                }
                                            }
                                            break;
                                    }
                                }
                            }
                        }
                    }
                    doc.Save(configFileName);
                }
            }
            catch(Exception exc)
            {
                // A bare throw keeps the original stack trace and lets Commit report the error and
                // call Rollback.
                throw;
            }
            
        }

        /// <summary>
        /// Modal error box that closes itself. The constructor arms a one-shot timer and then
        /// blocks in MessageBox.Show until the user clicks OK or the timer closes the window.
        /// </summary>
        public class AutoClosingMessageBox
        {
            System.Threading.Timer _timeoutTimer;
            string _caption;
            /// <summary>
            /// WM_CLOSE asks a window to close, the same as clicking its close button.
            /// </summary>
            const int WM_CLOSE = 0x0010;

            [DllImport("user32.dll", SetLastError = true)]
            static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

            [DllImport("user32.dll", CharSet = CharSet.Auto)]
            static extern IntPtr SendMessage(IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam);

            /// <summary>
            /// Timeout.Infinite as the period makes the timer fire once, timeout ms after creation.
            /// The using block disposes the timer when the box returns, so a box the user closes
            /// early cancels the pending callback.
            /// </summary>
            AutoClosingMessageBox(string text, string caption, int timeout)
            {
                _caption = caption;
                _timeoutTimer = new System.Threading.Timer(OnTimerElapsed,
                    null, timeout, System.Threading.Timeout.Infinite);
                using (_timeoutTimer)
                    MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            /// <summary>
            /// The only entry point: it uses the caption VVXService and a 2000 ms timeout, and
            /// returns once the box is gone.
            /// </summary>
            public static void Show(string text)
            {
                string caption = "VVXService";
                int timeoutEllapsTimer = 2000;
                new AutoClosingMessageBox(text, caption, timeoutEllapsTimer);
            }

            /// <summary>
            /// Runs on a thread-pool thread and finds the box by the standard dialog window class
            /// #32770 plus the caption. If no such window exists, nothing is sent; the timer is
            /// disposed either way, and disposing it after the using block has already done so has
            /// no further effect.
            /// </summary>
            void OnTimerElapsed(object state)
            {
                IntPtr mbWnd = FindWindow("#32770", _caption);
                if (mbWnd != IntPtr.Zero)
                    SendMessage(mbWnd, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
                _timeoutTimer.Dispose();
            }           
        }
    }
}
