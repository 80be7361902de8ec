/*
 * Runs a Windows Forms tray application that serves a loopback TCP command channel. Main
 * configures log4net from log4net.xml beside the executable and publishes version values through
 * SqualePcmmManager. It then appends the squalelibs folder to the process PATH and wires a shared
 * AudioHandsetCallbackForm into the audio, handset and network-detection managers before entering
 * the message loop. A background worker runs the socket server, which can end that loop through
 * Application.Exit. Helper methods start or stop the VVXService Windows service and read WMI
 * properties as strings.
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using System.ServiceProcess;
using System.Management;
using System.Reflection;
using System.IO;
using System.Diagnostics;
using System.Text;
using System.ComponentModel;
using System.Diagnostics.Eventing.Reader;

using log4net;

namespace VVXServer
{
    class VVXServerApp
    {
        /// <summary>
        /// One logger for the whole class, named after VVXServerApp through reflection, so the
        /// static methods need no instance.
        /// </summary>
        public static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        // The watchdog server's socket, closed by a restart so the new instance can listen.
        public static Socket serviceListener;

        /// <summary>
        /// Windows Forms needs the main thread to be single-threaded apartment for its COM-based
        /// features.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {

            // Comes first so that every later startup step can already write to the log.
            initializeLogs();

            // Runs before anything loads the native libraries so they see TALVARIA_VERSION and
            // OS_VERSION.
            setOSandTALVARIAVersion();

            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(executingAssembly.Location);

                       
            // The folder is resolved from the executable's own location, not the working
            // directory, so launching from elsewhere still finds it.
            string libFolder = Path.GetDirectoryName(executingAssembly.Location) + "\\squalelibs";
            
            string pathString = Environment.GetEnvironmentVariable("PATH");
            // Appended at the end, so folders already on PATH are searched first when the same
            // library name exists in both places.
            pathString = pathString + ";" + libFolder;
            // Only the current process's PATH changes; the user and machine settings stay as they
            // were.
            Environment.SetEnvironmentVariable("PATH", pathString, EnvironmentVariableTarget.Process);

            string fileVersion = "Version:" + fvi.FileVersion;
            log.Info("############### Starting VVXServer " + fileVersion + "###############");

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
      
            // The same context instance is later handed to Application.Run, so it must exist
            // before the message loop starts.
            WSApplicationContext wSApplicationContext = WSApplicationContext.instance();

            // Init web service manager
            WSManager wSManager = WSManager.instance();
            wSManager.initWSManager();

            // Create the audio callback form
            AudioHandsetCallbackForm callbackForm = new AudioHandsetCallbackForm();

            // Set global form to access it from other classes           
            AudioHandsetManager.setCallbackForm(callbackForm);


            AudioManager audioManager = AudioManager.instance();
            // The audio manager and AudioHandsetManager share this one form, so their callbacks
            // arrive on the same window.
            audioManager.initializeAudioDetection(callbackForm);

                                                
            // Reading Handle creates the form's window handle here on the UI thread, before
            // network change detection starts using it.
            NetworkDetectionManager.init(callbackForm.Handle);
            NetworkDetectionManager.startDetectingChanges();

            
            // Start BackgroundWorker-Thread for socket server                          
            BackgroundWorker SocketServer_BW = new BackgroundWorker();
            SocketServer_BW.DoWork += new DoWorkEventHandler(bgWorker_SocketServer);
            // The server blocks in Accept, so it runs on a worker thread to keep the UI thread
            // free for Application.Run.
            SocketServer_BW.RunWorkerAsync();

                        
            AudioHandsetManager.initAndActivateAudioHandset();
             
            // Blocks until the application exits, for example after an EXIT_VVXSERVER command
            // arrives on the socket server.
            Application.Run(wSApplicationContext);           
        }

        private static void initializeLogs()
        {

            // Initialize log facility                     
            log4net.Config.XmlConfigurator.Configure(new FileInfo(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\log4net.xml"));
        }


        /// <summary>
        /// Runs on the worker thread and returns only when ExecuteSocketServer ends.
        /// </summary>
        private static void bgWorker_SocketServer(object sender, DoWorkEventArgs e)
        {
            Console.WriteLine("bgWorker_SocketServer: ExecuteSocketServer()");

            ExecuteSocketServer();
        }

        /// <summary>
        /// Serves one client at a time on the loopback address only, so it is reachable from this
        /// machine alone. A socket error on one client is logged and the next client is served; any
        /// other exception is logged and ends the server for the rest of the process.
        /// </summary>
        private static void ExecuteSocketServer()
        {

            int port = Properties.Settings.Default.serviceSocketPort;
            log.Info(" Service_Socket_Port = " + port.ToString());

            IPAddress ipAddress = IPAddress.Loopback;
            IPEndPoint localEndPoint = new IPEndPoint(ipAddress, port);


            // Stored in serviceListener as well as the local variable, so code outside this thread
            // can close the listening socket.
            Socket listener = serviceListener = new Socket(ipAddress.AddressFamily,
                                SocketType.Stream, ProtocolType.Tcp);
            try
            {
                listener.Bind(localEndPoint);
                // Up to 10 pending connections can wait while one client is being served.
                listener.Listen(10);
                while (true)
                {
                    Console.WriteLine("Waiting connection ... ");
                    Socket clientSocket = listener.Accept();
                    try
                    {
                    byte[] bytes = new byte[1024];
                    string data = null;

                    // Collects text until "<EOF>" appears, the peer closes the connection, or 1024
                    // characters have arrived. For example, the chunks "IS_VVX" and
                    // "SERVER_OK<EOF>" join into one command.
                    do
                    {
                        int bytesRec = clientSocket.Receive(bytes);
                        if (bytesRec == 0)
                        {
                            // If the very first read returns 0, data stays null, matches neither
                            // command and gets an empty reply.
                            break;
                        }
                        data += Encoding.ASCII.GetString(bytes, 0, bytesRec);
                    }
                    while (data.IndexOf("<EOF>") == -1 && data.Length < bytes.Length);
                    
                    Console.WriteLine("Text received -> {0}", data);

                    string output = "";
                    // Matching is exact, so any extra bytes after "<EOF>" in the same message
                    // leave the command unrecognised.
                    if (data == "IS_VVXSERVER_OK<EOF>")
                    {
                        Console.WriteLine("  --> received IS_VVXSERVER_OK");
                        output = "VVXSERV_OK";
                    }
                    else if (data == "EXIT_VVXSERVER<EOF>")
                    {
                        Console.WriteLine("  --> received EXIT_VVXSERVER");
                        output = "VVXSERV_EXITING";                        
                    }
                                                                    
                    // An unknown command is still answered, but with an empty reply.
                    byte[] msg = Encoding.ASCII.GetBytes(output);
                    clientSocket.Send(msg);
                    if (data == "EXIT_VVXSERVER<EOF>")
                    {
                        // Normally not required
                        WSApplicationContext.instance().trayIcon.Visible = false;
                        // Runs after Send, so the client has already received VVXSERV_EXITING
                        // before the message loop is told to end.
                        Application.Exit();
                    }
                  
                    }
                    catch (SocketException se)
                    {
                        log.Error("Socket client error: " + se.ToString());
                    }
                    finally
                    {
                        try
                        {
                            // Shutdown can throw if the peer has already gone; that exception is
                            // swallowed so that Close below always runs.
                            clientSocket.Shutdown(SocketShutdown.Both);
                        }
                        catch (SocketException)
                        {
                        }
                        clientSocket.Close();
                    }

                }

            }
            catch (Exception e)
            {
                log.Error("Socket server error: " + e.ToString());
                // Reached when Bind fails, for example because the port is taken, or when Accept
                // fails. serviceListener still refers to the closed socket.
                listener.Close();
            }
        }

        private static void startVVXService()
        {

            ServiceController service = new ServiceController("VVXService");
            Console.WriteLine("VVXService status = {0}", service.Status.ToString());
            // Start is attempted only from Stopped or StopPending; a running or starting service
            // is left alone.
            if (service.Status.Equals(ServiceControllerStatus.Stopped) || service.Status.Equals(ServiceControllerStatus.StopPending))
            {
                Console.WriteLine("Start VVXService");
                service.Start();
            }

            // ServiceController caches Status, so Refresh is needed for the second print. Start
            // does not wait, so the status may still read StartPending.
            service.Refresh();
            Console.WriteLine("VVXService status = {0}", service.Status.ToString());

        }

        private static void stopVVXService()
        {

            ServiceController service = new ServiceController("VVXService");
            Console.WriteLine("VVXService status = {0}", service.Status.ToString());
            // A service that is already stopping or stopped is only reported, not stopped again.
            if (service.Status.Equals(ServiceControllerStatus.Stopped) || service.Status.Equals(ServiceControllerStatus.StopPending))
            {
                Console.WriteLine("VVXService alredy stopped");
            }
            else
            {
                Console.WriteLine("Stop VVXService");
                service.Stop();
            }

            service.Refresh();
            Console.WriteLine("VVXService status = {0}", service.Status.ToString());

        }

        public static string GetValue(ManagementObject mobj, string property_name)
        {
            // Get the property value.
            string result;
            try
            {
                // A missing or null property throws here, so the method returns error text instead
                // of null.
                result = mobj[property_name].ToString();
            }
            catch (Exception exc)
            {
                result = "*** Error: " + exc.Message;
            }
            Console.WriteLine("property_name: " + property_name + " value: " + result);
            return result;
        }


        public static void setOSandTALVARIAVersion()
        {
            // Set OS and TALVARIA version

            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            FileVersionInfo fileVer = FileVersionInfo.GetVersionInfo(executingAssembly.Location);

            string[] versionArray = fileVer.FileVersion.Split('.');
            string talvariaVersion = "";
            if(versionArray.Length >= 3)
            {
                talvariaVersion = versionArray[0] + versionArray[1] + versionArray[2].PadLeft(2, '0');
            }      

            SqualePcmmManager._putenv_s("TALVARIA_VERSION", talvariaVersion);

            string osVersion = "";
            ManagementObjectSearcher osInfo = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem");
            // If the query returns several objects, the Caption of the last one wins; if it
            // returns none, the value stays empty.
            foreach (ManagementObject os_info in osInfo.Get())
            {
                osVersion = GetValue(os_info, "Caption");
            }
            // For example, the caption "Microsoft Windows 10 Pro" becomes "Windows 10 Pro". An
            // error text from GetValue passes through unchanged.
            osVersion = osVersion.Replace("Microsoft ", "");

            SqualePcmmManager._putenv_s("OS_VERSION", osVersion);

        }
    }
}
