/*
 * Windows service that keeps a VVXServer process alive. OnStart reads the TCP port from
 * VVXServer's own config file and starts a 5-second timer. On each tick the service lists
 * VVXServer processes and starts one as the current user when none exists. Otherwise it probes the
 * server over a loopback socket and kills the process when a failed probe follows an earlier one.
 * OnStop asks the server to exit over the same socket, waits two seconds, then kills any leftover
 * process. Diagnostics go to a daily text file under Logs and to a custom event log.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceProcess;
using System.Text;
using System.Diagnostics;
using System.Timers;
using System.Management;
using System.IO;
using System.Security.Principal;
using System.Threading.Tasks;
using vvxService.ProcessExtensions;
using System.Reflection;
using System.Xml;
using System.Configuration;

namespace VVXService
{
    public class VVXService : ServiceBase
    {
        private const int SOCKET_PORT = 9090;

        /// <summary>
        /// Result of one socket probe; ExecuteSocketClient only ever produces SR_OK, SR_NOK or
        /// SR_EXITING.
        /// </summary>
        enum Server_Resp
        {
            SR_OK   = 0,
            SR_NOK  = 1,
            SR_EXITING = 2,
            SR_TALVARIA_NOK = 3,
            SR_OTHER = 4
        }

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Loopback port VVXServer listens on; it stays -1 until OnStart has parsed it from
        /// VVXServer's config file.
        /// </summary>
        private int Socket_Port = -1;
        // Create an instance of EventLog
        private EventLog eventLog1 = new EventLog();
        private int eventId = 1;

        // Create a Process type
        Process p = new Process();
        private System.Timers.Timer timer = new System.Timers.Timer();

        /// <summary>
        /// Counts SR_NOK probes across timer ticks and is not reset by a successful probe, so once
        /// it is above zero the next SR_NOK kills the process.
        /// </summary>
        private int nbTime;

        public VVXService()
        {
            // The event source is created only when missing, which needs administrative rights;
            // later runs reuse the existing VVXSource in VVXServiceLog.
            InitializeComponent();

            // Initialize the EventLog Source and Log Name (Where Event will be stored):            
            if (!System.Diagnostics.EventLog.SourceExists("VVXSource"))
                EventLog.CreateEventSource("VVXSource", "VVXServiceLog");
            eventLog1.Source = "VVXSource";
            eventLog1.Log = "VVXServiceLog";
        }

        protected override void OnStart(string[] args)
        {
            // This method is called when the service start running
            eventLog1.WriteEntry("In OnStart ");

            //To Set Interval for execution
            timer.Interval = 5000; //Time in milli second
            // The first Elapsed fires 5 s after Start, and by then the socket port below has
            // normally been parsed.
            timer.Elapsed += new ElapsedEventHandler(this.OnTimer);
            timer.Start();

            base.OnStart(args);

            WriteToFile("=========== Service is started at " + DateTime.Now.ToString() + " ===========");

            // If the config has no serviceSocketPort entry, an empty string comes back and
            // Int32.Parse throws a FormatException, so OnStart fails.
            string serviceSocketPort = getServiceSocketPort();
            Socket_Port = Int32.Parse(serviceSocketPort);
            WriteToFile(" Service_Socket_Port = " + Socket_Port);
        }

        protected override void OnStop()
        {
            // This method is called when the service stops running
            eventLog1.WriteEntry("In OnStop");
            timer.Stop();
            // The exit request goes first, and the 2 s pause gives the server time to shut down on
            // its own; Kill_VVXServer then removes any process that is still running.
            Stop_VVXServer();
            //Wait 2 seconds
            System.Threading.Thread.Sleep(2000);
            Kill_VVXServer();

            WriteToFile("=========== Service is stopped at " + DateTime.Now.ToString() + " =========== \n");
        }

        protected override void OnContinue()
        {
            // This method is called when the service resume
            eventLog1.WriteEntry("In OnContinue");
        }

        /// <summary>
        /// Runs on a thread-pool thread every 5 s for as long as the timer is started.
        /// </summary>
        public void OnTimer(object sender, ElapsedEventArgs args)
        {
            Check_Running_VVXServer();
        }

        private void Check_Running_VVXServer()
        {
            // When no VVXServer is found, one is started and nothing is probed this tick; the next
            // tick checks it.
            Process[] processes = ProcessExtensions.GetProcessesByName("VVXServer");
            
            WriteToFile(" # Check_Running_VVXServer: Nb of process = " + processes.Length);
            if ( (processes.Length == 0) )
            {
                Start_VVXServer();
                return;
            }
            foreach (Process proc in processes)
            {
                // tasklist output covers every VVXServer process, so each loop pass logs the full
                // list.
                string proc_str = getVVXServerTaskInfo(proc);

                WriteToFile(" CRV VVXServer Task Info: " + proc_str);

                // A process that is not responding is only logged, never killed, here.
                if (ProcessExtensions.IsResponding(proc))
                {
                    // Every pass probes the same loopback port, whichever process is being
                    // checked.
                    Server_Resp _server_resp = Connect_To_VVXServer("IS_VVXSERVER_OK<EOF>");
                    if (_server_resp == Server_Resp.SR_NOK)
                    {
                        // Trace from nbTime = 0: the first SR_NOK only raises it to 1; the next
                        // SR_NOK kills, resets it to 0 and then raises it back to 1, so each
                        // further SR_NOK kills again.
                        if (nbTime > 0)
                        {
                            proc.Kill();
                            WriteToFile(" Check_Running_VVXServer: " + _server_resp.ToString() + " Kill !!!!");
                            this.nbTime = 0;
                        }
                        this.nbTime++;

                    }

                }
                else
                {
                    WriteToFile(" CRV VVXService: Not Responding");
                }        
            }

        }

        private Server_Resp Connect_To_VVXServer(string message)
        {
            Server_Resp _resp = ExecuteSocketClient(message);

            return _resp;
        }

        private void Start_VVXServer()
        {
            WriteToFile(" # Start_VVXServer");
            // VVXServer.exe is located on the same directory as VVXService.exe but it is running from User
            string vvxserver_path = getVVXServerPath();

            // getVVXServerPath supplies the folder, which also serves as the working directory of
            // the new process.
            string vvxserverExe = Path.Combine(vvxserver_path, "VVXServer.exe");
            WriteToFile(" vvxserverExe = " + vvxserverExe);
            ProcessExtensions.StartProcessAsCurrentUser(vvxserverExe, null, vvxserver_path, true);
            
        }

        private void Stop_VVXServer()
        {
            WriteToFile(" # Stop_VVXServer");

            // The reply is ignored; OnStop kills any survivor afterwards.
            Connect_To_VVXServer("EXIT_VVXSERVER<EOF>");
        }

        private void Kill_VVXServer()
        {
            WriteToFile(" # Kill_VVXServer");
            // Every process with this name is killed, whether or not it answered the exit request.
            Process[] processes = ProcessExtensions.GetProcessesByName("VVXServer");
            WriteToFile("Kill_VVXServer Nb of process = " + processes.Length);
            if (processes.Length != 0)
            {
                foreach (Process proc in processes)
                {
                    WriteToFile(" Process: " + proc.ProcessName + " Id: " + proc.Id + " --> Kill");
                    proc.Kill();
                }
            }            
     
        }

        /// <summary>
        /// Get the task list information of the VVXServer processes
        /// </summary>
        /// <param name="process"></param>
        private string getVVXServerTaskInfo(Process process)
        {
            // Runs tasklist in verbose CSV mode, filtered to VVXServer.exe, and returns its whole
            // standard output.
            Process proc = new Process();
            string comSpec = @"tasklist";
            proc.StartInfo.FileName = comSpec;
            // '\x0022' is a double quote, wrapping the filter text so tasklist sees it as one
            // argument.
            string task = " /v /fo csv /fi " + '\x0022' + "imagename eq VVXServer.exe" + '\x0022';
            proc.StartInfo.Arguments = task;
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.RedirectStandardOutput = true;

            proc.Start();

            string result = proc.StandardOutput.ReadToEnd();
            // The output is read to the end before waiting for exit, so a full output pipe cannot
            // block the child.
            proc.WaitForExit();
            proc.Dispose();

            result.Split(',');

            return result;
        }

        /// <summary>
        /// Sends one ASCII message to VVXServer on loopback and maps its reply to a Server_Resp.
        /// Any exception while connecting, sending or receiving yields SR_NOK. A reply that is
        /// neither VVXSERV_OK nor VVXSERV_EXITING leaves the initial SR_OK.
        /// </summary>
        private Server_Resp ExecuteSocketClient(string message)
        {
            Server_Resp resp = Server_Resp.SR_OK;
            try
            {
                // Establish the remote endpoint for the socket. This uses port Socket_Port on the local computer.  
                // VVXServer listens on the loopback address only.
                IPAddress ipAddress = IPAddress.Loopback;
                IPEndPoint localEndPoint = new IPEndPoint(ipAddress, Socket_Port);
                // Create a TCP/IP socket.  
                Socket sender = new Socket(ipAddress.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                // A hung VVXServer must not hold a check past the next 5 s tick: connect and
                // receive give up after 2 s each, which counts as SR_NOK.
                sender.ReceiveTimeout = 2000;

                // Connect the socket to the remote endpoint. Catch any errors.  
                try
                {
                    IAsyncResult connecting = sender.BeginConnect(localEndPoint, null, null);
                    // BeginConnect plus a 2 s wait replaces the blocking Connect, so a missing
                    // listener cannot stall the timer thread.
                    if (!connecting.AsyncWaitHandle.WaitOne(2000))
                    {
                        throw new SocketException((int)SocketError.TimedOut);
                    }
                    sender.EndConnect(connecting);

                    // Encode the data string into a byte array.  
                    byte[] msg = Encoding.ASCII.GetBytes(message);

                    // Send the data through the socket.  
                    sender.Send(msg);

                    // Receive the response from the remote device.  
                    byte[] bytes = new byte[1024];
                    // A single Receive of at most 1024 bytes is taken as the whole reply.
                    int bytesRec = sender.Receive(bytes);
                    WriteToFile("  --> Message received from Server -> " + Encoding.ASCII.GetString(bytes, 0, bytesRec));

                    String data_from_server = Encoding.ASCII.GetString(bytes, 0, bytesRec);
                    // The comparison is exact, so any trailing characters such as a newline make
                    // neither branch match.
                    if (data_from_server == "VVXSERV_OK")
                    {
                        resp = Server_Resp.SR_OK;
                    }
                    else if (data_from_server == "VVXSERV_EXITING")
                    {
                        resp = Server_Resp.SR_EXITING;
                    }

                    // Release the socket.  
                    sender.Shutdown(SocketShutdown.Both);
                    sender.Close();

                }
                catch (ArgumentNullException ane)
                {
                    WriteToFile(" ERR ArgumentNullException: " + ane.ToString());
                    resp = Server_Resp.SR_NOK;
                }
                catch (SocketException se)
                {
                    WriteToFile(" ERR SocketException: " + se.ToString());
                    resp = Server_Resp.SR_NOK;
                }
                catch (Exception e)
                {
                    WriteToFile(" ERR Unexpected exception: "+ e.ToString());
                    resp = Server_Resp.SR_NOK;
                }
                finally
                {
                    // Runs on success and on every caught error, so the socket is always closed.
                    sender.Close();
                }

            }
            catch (Exception e)
            {
                // Errors raised before the inner try reach here, such as IPEndPoint rejecting a
                // port of -1; they are logged and resp stays SR_OK.
                WriteToFile(e.ToString());
            }

            return resp;
        }

        /// <summary>
        /// Starts cmd.exe through the shared p, blocks until it exits, then stops the service.
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            WriteToFile("bw_DoWork");
            p.StartInfo = new ProcessStartInfo("cmd.exe");
            p.Start();
            p.WaitForExit();
            Stop();
        }

        // To write event logs in a text file
        public void WriteToFile(string Message)
        {
            // The Logs folder sits under the service's base directory and is created on first use.
            string path = AppDomain.CurrentDomain.BaseDirectory + @"\" + "Logs";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            // One file per day; slashes in the culture's short date become underscores so the name
            // is a valid file name.
            string filepath = AppDomain.CurrentDomain.BaseDirectory + @"\" + "Logs" + @"\" + "VVXService_" + DateTime.Now.Date.ToShortDateString().Replace('/', '_') + ".log";
            if (!File.Exists(filepath))
            {
                // Create a file to write to.   
                using (StreamWriter sw = File.CreateText(filepath))
                {
                    // Both branches write the same timestamped line; the only difference is
                    // whether the file is created or appended to.
                    Message = DateTime.Now.ToString() + " - " + Message;
                    sw.WriteLine(Message);
                }
            }
            else
            {
                using (StreamWriter sw = File.AppendText(filepath))
                {
                    Message = DateTime.Now.ToString() + " - " + Message;
                    sw.WriteLine(Message);
                }
            }
        }

        /// <summary>
        /// Opens VVXServer.exe.config as a mapped configuration and parses the raw XML of its user
        /// settings section. Every child element whose name attribute equals serviceSocketPort
        /// overwrites the result, so the last match wins, and the value is the element's whole
        /// inner text.
        /// </summary>
        private string getServiceSocketPort()
        {
            System.Configuration.ExeConfigurationFileMap exeConfiguration = new ExeConfigurationFileMap();
            string appConfigPath = getVVXServerPath() + "\\VVXServer.exe.config";

            WriteToFile(" getServiceSocketPort appConfigPath: " + appConfigPath);

            exeConfiguration.ExeConfigFilename = appConfigPath;
            Configuration config = ConfigurationManager.OpenMappedExeConfiguration(exeConfiguration, ConfigurationUserLevel.None);
            String xmlContent = config.GetSection("userSettings/VVXServer.Properties.Settings").SectionInformation.GetRawXml();

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xmlContent);
            string serviceSocketPort = "";
            foreach (XmlNode childNode in doc.DocumentElement.ChildNodes)
            {                
                string nameVal = childNode.InnerText;
                // The null-conditional skips child nodes that have no name attribute.
                if (childNode.Attributes["name"]?.InnerText == "serviceSocketPort")
                {
                    serviceSocketPort = nameVal;
                }
            }
            return serviceSocketPort;
        }

        /// <summary>
        /// Strips the trailing VVXService folder and exe name from the assembly path, so an install
        /// at X\VVXService\VVXService.exe yields X. If the path does not end that way, Replace
        /// finds nothing and returns the full exe path unchanged.
        /// </summary>
        private string getVVXServerPath()
        {
            string fullPathExe = Assembly.GetExecutingAssembly().Location;
            return fullPathExe.Replace(Path.DirectorySeparatorChar + "VVXService" + Path.DirectorySeparatorChar + "VVXService.exe", "");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ServiceName = "Service1";
        }

    }

    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[]
            {
                new VVXService()
            };
            // Blocks and hands control to the Service Control Manager, which then calls OnStart
            // and OnStop.
            ServiceBase.Run(ServicesToRun);
        }
    }
}
