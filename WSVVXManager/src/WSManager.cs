/*
 * Keeps the client end of the websocket link to the VVX server and relays it to a host program
 * through registered delegates. initWSManager builds the socket and a disabled 10-second reconnect
 * timer and must run before connect or any send; Ws_OnClose starts the timer and Ws_OnOpen stops
 * it. Commands go out as JSON PcmmMessage objects carrying one PCMMMANAGER_CMD code, and file
 * transfers wrap a binary file message between start and end messages. Incoming binary frames are
 * routed by their leading text, text frames are fixed command words or JSON NOE messages, and
 * results reach the host through cCallbackDelegate or the two NOE delegates.
 */
using System;
using System.Linq;
using System.Text;
using Microsoft.Win32;
using WebSocketSharp;
using System.Timers;
using System.IO;
using System.Web.Script.Serialization;
using System.Diagnostics;
using System.Runtime.InteropServices;
using log4net;
using System.Web;
using System.Reflection;
using System.Net.Security;
using System.Windows.Forms;
using System.Threading;
namespace WSVVXManager
{
    public class WSManager
    {
        public static ILog log = LogManager.GetLogger("WSVVXManager");
        /// <summary>
        /// Both MAC fields are copied into every connect message by sndPcmmConnect and change only
        /// through setMacAndPseudoMacAddresses.
        /// </summary>
        private String realMacAddress = "";
        private String pseudoMacAddress = "000000000000";
        private WebSocket ws;
        System.Timers.Timer connectionTimer;
        /// <summary>
        /// Appended straight after the port in initWSManager, so it must keep its leading slash.
        /// </summary>
        public const string serviceName = "/PcmmAction";
        /// <summary>
        /// Reconnect timer period in milliseconds.
        /// </summary>
        public const int cnxInterval = 10000;
        public const string PATH_DELIM = "\\";
        /// <summary>
        /// Base of the package name; sendMsiToVxxServer looks for
        /// SetupVVXserver_&lt;version&gt;.msi in the folder of this assembly.
        /// </summary>
        public const string MSI_VXX_NAME = "SetupVVXserver";
        /// <summary>
        /// Appended to the INI_LOCATION environment variable with no separator, so that variable
        /// has to end with a path separator; the same holds for the audio settings name below.
        /// </summary>
        public const string INI_FILE_NAME = "MyPhoneIPDesktop.ini";
        public const string INI_AUDIO_SETTINGS_VXX_NAME = "audio-settings.ini";
        /// <summary>
        /// Static and set only by the INI_FILE_TRANSFERT_START and INI_FILE_TRANSFERT_END text
        /// messages; while true, ws_OnMessage writes every binary frame as the audio settings file
        /// whatever it contains.
        /// </summary>
        public static bool isTransfertInProgress = false;
        static WSManager _instance = null;
        /// <summary>
        /// Holds this assembly's file version once Ws_CheckVersion has run and is then trimmed by
        /// updateVersion; until a version reply arrives it is empty and the package name carries no
        /// version.
        /// </summary>
        private static String msiVVXServerVersion = "";
        /// <summary>
        /// Set before the wait box thread starts, so another package send while it stays set shows
        /// no second box.
        /// </summary>
        public static Boolean isPopupDisplayed = false;
        /// <summary>
        /// True only while sendMsiToVxxServer is inside sendFileInfo; sendFileInfo's error path
        /// uses it to tell a package send from other file sends.
        /// </summary>
        public static Boolean sndMsiInProgress = false;
        /// <summary>
        /// Set at the start of every package send attempt and read through isUpdateVVXLaunched.
        /// </summary>
        public static Boolean updateVVXLaunched = false;

        public const string PSEUDOMAC_EMPTY = "000000000000";
        /// <summary>
        /// Either prefix marks a binary frame as an audio notification; both give the same callback
        /// code and the host gets the whole frame, prefix included.
        /// </summary>
        public const string notificationPrefix_Speaker   = "##AudioNotification1##";
        public const string notificationPrefix_LoudSpeaker = "##AudioNotification2##";
        /// <summary>
        /// Handed back as the second argument of every cCallbackDelegate call; until
        /// registerCallback runs it holds a boxed IntPtr.Zero.
        /// </summary>
        private object callbackObj = IntPtr.Zero;
        /// <summary>
        /// Read only when initWSManager builds a secure socket, so setSecurityLevel has to be
        /// called before it to have any effect.
        /// </summary>
        private int securityLevel = 1;
        // The main window's thread, where the message boxes go: a box on websocket-sharp's receive thread ends the session.
        private SynchronizationContext uiContext;
        /// <summary>
        /// Creates the instance on the first call and returns the same object afterwards; the send
        /// methods also reach the socket through it.
        /// </summary>
        public static WSManager instance()
        {
            if (_instance == null)
            {
                 _instance = new WSManager();
            }
            return _instance;
        }
        /// <summary>
        /// Values are implicit from 0 (WS_CB_CONNECTED) to 15 (WS_CB_AUDIO_RESTABLISHED) and the
        /// host receives them as plain ints, so inserting or reordering a member renumbers the ones
        /// after it.
        /// </summary>
        public enum callback_code
        {
            WS_CB_CONNECTED = 0,
            WS_CB_DISCONNECTED,
            WS_CB_VERSION_CHECKED,
            WS_CB_VERSION_WRONG_VERSION,
            WS_CB_CLOSED,
            WS_CB_PCMM_DATA,
            WS_CB_NOE_LEDS,
            WS_CB_NOE_DATA,
            WS_CB_NOE_TERMINAL,
            WS_CB_AUDIOHANDSET,
            WS_CB_UPDATE_AUDIO_SETTINGS,
            WS_CB_AUDIO_NOTIFICATION,
            WS_CB_NO_AUDIO_DEVICES,
            WS_CB_NO_AUDIO_HP,
            WS_CB_NO_AUDIO_MIC,
            WS_CB_AUDIO_RESTABLISHED
        };

        /// <summary>
        /// Host callback: code is a callback_code value and Arg the registered object. In this
        /// class data carries frame bytes for PCMM data and audio notifications, and data2 carries
        /// an unmanaged struct pointer for LEDs and terminal, or the handset code itself; the
        /// return value is ignored at every call.
        /// </summary>
        public delegate int CCallbackDelegate(int code, Object Arg, byte[] data, IntPtr data2);
        private CCallbackDelegate cCallbackDelegate;

        /// <summary>
        /// NOE callback: the message code, wparam and data string from the JSON message plus the
        /// registered object; the return value is ignored.
        /// </summary>
        public delegate int NoeCallbackdelegate(int code, byte wparam, String data, object cbObj);

        /// <summary>
        /// Receives the NOE messages that no other branch of processNoeMessage handles; the AOM
        /// delegate below receives the AOM code range.
        /// </summary>
        private NoeCallbackdelegate noeCallbackdelegate;
        private NoeCallbackdelegate noeAomCallbackdelegate;
        private object noeObject;
        private object noeAomObject;

        /// <summary>
        /// Only 0 and 1 are stored; any other value is logged and the previous level stays.
        /// </summary>
        public void setSecurityLevel(int level)
        {
            Console.WriteLine("setSecurityLevel :" + level);
            log.Info("setSecurityLevel :" + level);
            if((level == 0) || (level == 1))
            {
                this.securityLevel = level;
            }
        }

        public void initWSManager(string host , int port , bool secureWS)
        {
            Console.WriteLine("initWSManager host :" + host + " port:" + port + " secure:" + secureWS);
            log.Info("initWSManager host :" + host + " port:" + port + " secure:" + secureWS);
            string wsUrl = "";
            wsUrl = ( (secureWS) ? "wss://" : "ws://") + host + ":" + port + serviceName;
            ws = new WebSocket(wsUrl);
            // Captured from the thread that calls initWSManager, so that call has to come from the
            // main window's thread for the later Post calls to reach it.
            uiContext = SynchronizationContext.Current;
            if(secureWS==true)
            {
                log.Info("initWSManager securityLevel :" + securityLevel);
                if(securityLevel == 0)
                {
                    ws.SslConfiguration.ServerCertificateValidationCallback =
                    (sender, certificate, chain, sslPolicyErrors) =>
                    {
                            log.Info("accepting all certificate (auto signed)");
                            return true;
                    };
                }
            }

            // Set the WebSocket events.
            ws.OnMessage += (sender, e) => ws_OnMessage(sender, e);
            ws.OnOpen += (sender, e) => Ws_OnOpen(sender, e);
            ws.OnError += (sender, e) => Ws_OnError(sender, e);
            ws.OnClose += (sender, e) => Ws_OnClose(sender, e);
            // Starts disabled; only Ws_OnClose turns it on and only Ws_OnOpen turns it off, so it
            // keeps firing every 10 seconds while the link stays down after a close.
            connectionTimer = new System.Timers.Timer();
            connectionTimer.Interval = cnxInterval;//10 seconds
            connectionTimer.Elapsed += new System.Timers.ElapsedEventHandler(ConnectionTimer_Elapsed);
            connectionTimer.Enabled = false;
        }


        /// <summary>
        /// Stores the delegate and object for status callbacks; a later call replaces both. Call
        /// sites that check the delegate for null skip the callback until then.
        /// </summary>
        public void registerCallback(CCallbackDelegate callback, object Obj)
        {
            try
            {
                callbackObj = Obj;
                cCallbackDelegate = callback;
            }
            catch (ArgumentException e)
            {
                log.Error("Can not register callback" + e.Message);
            }
        }

        /// <summary>
        /// processNoeMessage calls it only when both the delegate and the object are non-null, so
        /// registering a null object turns this path off; the AOM registration below works the same
        /// way.
        /// </summary>
        public void registerNoeCallback(NoeCallbackdelegate callback, object cbObj)
        {
            noeObject = cbObj;
            noeCallbackdelegate = callback;
        }

        public void registerNoeAomCallback(NoeCallbackdelegate callback, object cbObj)
        {
            noeAomObject = cbObj;
            noeAomCallbackdelegate = callback;
        }

        /// <summary>
        /// Runs on a thread-pool thread every 10 seconds while enabled. A socket that is open or
        /// still connecting is left alone; otherwise it is closed and a new asynchronous connect
        /// starts.
        /// </summary>
        private void ConnectionTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            Console.WriteLine("ConnectionTimer_Elapsed");
            log.Info("ConnectionTimer_Elapsed");
            if (ws.ReadyState != (WebSocketState.Open) &&
              ws.ReadyState != (WebSocketState.Connecting))
            {
                disconnect();
                connect();
            }
        }

        /// <summary>
        /// Both kinds of close turn the reconnect timer on. A clean close whose reason is exactly
        /// "One session max" is reported as WS_CB_DISCONNECTED, like an unexpected close, instead
        /// of WS_CB_CLOSED.
        /// </summary>
        private void Ws_OnClose(object sender, CloseEventArgs e)
        {
            connectionTimer.Enabled = true;
            if (e.WasClean && e.Reason!="One session max")
            {
                Console.WriteLine("websocket closed cleanly");
                log.Info("websocket closed cleanly");
                if (cCallbackDelegate != null)
                    cCallbackDelegate((int)callback_code.WS_CB_CLOSED, callbackObj, null, IntPtr.Zero);
            }
            else
            {
                Console.WriteLine("websocket closed unexpctedly trying to reconnect ...");
                log.Info("websocket closed unexpctedly trying to reconnect ...");
                if (cCallbackDelegate != null)
                    cCallbackDelegate((int)callback_code.WS_CB_DISCONNECTED, callbackObj, null, IntPtr.Zero);
            }
        }
        // Added this event to get the error message from the Websocket.
        private void Ws_OnError(object sender, WebSocketSharp.ErrorEventArgs e)
        {
          // Reports WS_CB_DISCONNECTED but leaves the reconnect timer as it is; only Ws_OnClose
          // starts it.
          Console.WriteLine("websocket error :" + e.Message);
          log.Error("websocket error :" + e.Message);
          if (cCallbackDelegate != null)
          cCallbackDelegate((int)callback_code.WS_CB_DISCONNECTED, callbackObj, null, IntPtr.Zero);
        }
        /// <summary>
        /// Stops the reconnect timer, then reports WS_CB_CONNECTED to the host.
        /// </summary>
        private void Ws_OnOpen(object sender, EventArgs e)
        {
            Console.WriteLine("websocket open successfully");
            log.Info("websocket open successfully");
            connectionTimer.Enabled = false;
            if (cCallbackDelegate != null)
                cCallbackDelegate((int)callback_code.WS_CB_CONNECTED, callbackObj, null, IntPtr.Zero);
        }

        /// <summary>
        /// ConnectAsync returns at once; the outcome arrives later through Ws_OnOpen, Ws_OnError or
        /// Ws_OnClose. Does nothing before initWSManager has built the socket.
        /// </summary>
        public void connect()
        {
            Console.WriteLine("connect");
            log.Info("connect");
            if (ws != null)
            {
                try
                {
                    ws.ConnectAsync();
                }
                catch (InvalidOperationException)
                {
                    //Reached max attemps, recreate socket.
                    log.Error("Connect reached max attemps, recreating the websocket");
                    // The rebuilt socket keeps the ws or wss URL from initWSManager and gets the
                    // same four handlers before connect is retried.
                    String wsUrl = ws.Url.OriginalString;
                    ((IDisposable)ws).Dispose() ;
                    ws = new WebSocket(wsUrl);
                    // Set the WebSocket events.
                    ws.OnMessage += (sender, e) => ws_OnMessage(sender, e);
                    ws.OnOpen += (sender, e) => Ws_OnOpen(sender, e);
                    ws.OnError += (sender, e) => Ws_OnError(sender, e);
                    ws.OnClose += (sender, e) => Ws_OnClose(sender, e);
                    connect();
                }
            }
        }
        /// <summary>
        /// Does nothing before initWSManager; ConnectionTimer_Elapsed calls it just before connect
        /// so each attempt starts from a closed socket.
        /// </summary>
        public void disconnect()
        {
            Console.WriteLine("disconnect");
            log.Info("disconnect");
            if (ws != null)  ws.Close();
        }

        /// <summary>
        /// The reply comes back as a binary frame starting with "Version:", which ws_OnMessage
        /// passes to Ws_CheckVersion.
        /// </summary>
        public void getVxxVersion()
        {
            Console.WriteLine("getVxxVersion");
            log.Info("getVxxVersion");
            PcmmMessage message = new PcmmMessage();
            message.code = (short)PCMMMANAGER_CMD.PCMMMANAGER_GET_VVX_VERSION;
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            String jsonString = serializer.Serialize(message);
            instance().sendData(jsonString);
        }

        /// <summary>
        /// Sends a message carrying only the install command code.
        /// </summary>
        public void sendAppliInstallToVxxServer()
        {
            Console.WriteLine("sendAppliInstallToVxxServer");
            log.Info("sendAppliInstallToVxxServer");
            PcmmMessage message = new PcmmMessage();
            message.code = (short)PCMMMANAGER_CMD.PCMMMANAGER_INSTALL_APPLI;
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            String jsonString = serializer.Serialize(message);
            instance().sendData(jsonString);
        }
        /// <summary>
        /// Walks the tree depth first: every file of a folder is sent before any of its subfolders
        /// is entered.
        /// </summary>
        public void ProcessDirectory(string targetDirectory)
        {
            log.Info("ProcessDirectory Processed targetDirectory:" + targetDirectory);
            // Process the list of files found in the directory.
            string[] fileEntries = Directory.GetFiles(targetDirectory);
            foreach (string fileName in fileEntries)
                ProcessFile(fileName); ;

            // Recurse into subdirectories of this directory.
            string[] subdirectoryEntries = Directory.GetDirectories(targetDirectory);
            foreach (string subdirectory in subdirectoryEntries)
                ProcessDirectory(subdirectory);
        }

        /// <summary>
        /// The name message goes before the file bytes so the receiver can pair each binary frame
        /// with the name sent just ahead of it; a path that no longer exists is skipped without any
        /// message.
        /// </summary>
        public void ProcessFile(string path)
        {
            log.Info("ProcessFile Processed file:" + path);
            FileInfo fileInfo = new FileInfo(path);
            if (fileInfo.Exists)
            {
                // send file transfert information
                sndSoundFileName(fileInfo.FullName);
                instance().sendFileInfo(fileInfo);
            }
        }

        /// <summary>
        /// Runs when the server asks with REQUEST_RINGING_SOUNDS. The install folder comes from the
        /// "Path" registry value with \sounds\ appended; the start and end messages are sent even
        /// when that folder does not exist, giving the server an empty transfer.
        /// </summary>
        public void sendRingingSoundsToVxxServer()
        {
            Console.WriteLine("sendRingingSoundsToVxxServer");
            log.Info("sendRingingSoundsToVxxServer");
            try
            {
                String installPath = (String)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\\RenbeZa Enterprise\\IP Desktop Softphone\\", "Path", null);
                // Registry.GetValue gives null both when the key is missing and when the value is
                // missing, and both cases show the box.
                if (installPath != null)
                {
                    installPath += @"\sounds\";
                    try
                    {
                        sndSoundsTransfertStart();
                        if (Directory.Exists(installPath))
                        {
                            ProcessDirectory(installPath);
                        }
                        sndSoundsTransfertEnd();
                    }
                    catch (Exception error)
                    {
                        log.Error("sendRingingSoundsToVxxServer error " + error);
                    }
                }
                else
                {
                    uiContext.Post(s => MessageBox.Show("installPath doesn't exist", "IP Desktop Softphone", MessageBoxButtons.OK, MessageBoxIcon.Exclamation), null);
                }
            }
            catch (Exception e)
            {
                log.Error("sendRingingSoundsToVxxServer: error to send sound files : " + e.Message);
            }
        }

        /// <summary>
        /// Runs when the server asks with REQUEST_AUDIO_SETTINGS. With INI_LOCATION set to D:\conf\
        /// the file is D:\conf\MyPhoneIPDesktop.ini; with the variable unset the null concatenates
        /// as empty and the bare name is resolved against the current directory.
        /// </summary>
        public void sendIniFileToVxxServer()
        {
            Console.WriteLine("sendIniFileToVxxServer");
            log.Info("sendIniFileToVxxServer");
            try
            {
                String iniFileName = "";
                iniFileName = Environment.GetEnvironmentVariable("INI_LOCATION") + INI_FILE_NAME;
                FileInfo fileInfo = new FileInfo(iniFileName);
                if (fileInfo.Exists)
                {
                    try
                    {
                        // Start message, file bytes and end message go in this order so the server
                        // knows which file the binary message belongs to.
                        sndINITransfertStart(iniFileName);
                        instance().sendFileInfo(fileInfo);
                        sndINITransfertEnd(iniFileName);
                    }
                    catch (Exception error)
                    {
                        log.Error("sendIniFileToVxxServer error " + error);
                    }
                }
                else
                {
                    uiContext.Post(s => MessageBox.Show("Ini file doesn't exist : " + iniFileName, "IP Desktop Softphone", MessageBoxButtons.OK, MessageBoxIcon.Exclamation), null);
                }
            }
            catch (Exception e)
            {
                log.Error("sendIniFileToVxxServer: error to send ini file : " + e.Message);
            }
        }
        public void updateVersion()
        {
            log.Info("updateVersion  msiVVXServerVesrion before=" + msiVVXServerVersion);
            String[] strVersions = msiVVXServerVersion.Split('.');
            String strModVer = "";
            int i = 0;
            foreach (String subStr in strVersions)
            {
                i++;
                if (i == 4 && subStr.CompareTo("0") == 0)//force minor version used to "0", we know that there will be always "X.Y.Z".
                    break;
                if (i >= 2)
                    strModVer += ".";
                strModVer += subStr;
            }
            msiVVXServerVersion = strModVer;
            log.Info("updateVersion  msiVVXServerVesrion after=" + msiVVXServerVersion);
        }

        /// <summary>
        /// Needs Ws_CheckVersion to have set the version first; with it still empty the name
        /// becomes SetupVVXserver_.msi. The local file is found by full path, while the start and
        /// end messages carry only the file name.
        /// </summary>
        public void sendMsiToVxxServer()
        {
            Console.WriteLine("sendMsiToVxxServer");
            log.Info("sendMsiToVxxServer");
            try
            {
                String msiFileName = "";
                String path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\";
                updateVersion();
                msiFileName = path + MSI_VXX_NAME + "_" + msiVVXServerVersion + ".msi";
                // When the file is missing, the box posted below names the full path that was
                // looked for.
                FileInfo fileInfo = new FileInfo(msiFileName);
                if (fileInfo.Exists)
                {
                    log.Info("sendMsiToVxxServer msiFile exists.");
                    String msiFile = MSI_VXX_NAME + "_" + msiVVXServerVersion + ".msi";
                    log.Info("sendMsiToVxxServer msiFile:" + msiFile);
                    try
                    {
                        updateVVXLaunched = true;
                        if (!isPopupDisplayed)
                        {
                            isPopupDisplayed = true;
                            // The wait box runs on its own background thread so this method goes
                            // on with the transfer and the box does not keep the process alive.
                            new Thread(() =>
                            {
                                Thread.CurrentThread.IsBackground = true;
                                string msgText = "An update of VVX module for IP Desktop Softphone is in progress, please wait ...";
                                string caption = "VVX module Installation";
                                new AutoClosingMessageBox().ShowText(msgText, caption);
                            }).Start();
                        }

                        // Start message, package bytes and end message go in this order;
                        // sndMsiInProgress is true only around sendFileInfo, so its error path
                        // knows a package send was under way.
                        sndMSITransfertStart(msiFile);
                        sndMsiInProgress = true;
                        instance().sendFileInfo(fileInfo);
                        sndMsiInProgress = false;
                        sndMSITransfertEnd(msiFile);
                    }
                    catch (Exception error)
                    {
                        log.Error("sndBinaryFile error " + error);
                    }
                }
                else
                {
                    uiContext.Post(s => MessageBox.Show("Msi file doesn't exist : " + msiFileName, "IP Desktop Softphone", MessageBoxButtons.OK, MessageBoxIcon.Exclamation), null);
                }
            }
            catch (Exception e)
            {
                log.Error("sendMsiToVxxServer: error to send msi file : " + e.Message);
                // The version shown is the one already trimmed by updateVersion.
                uiContext.Post(s => MessageBox.Show("Error during sending msi file to VVXServer, Please contact your administrator to update the VVXServer with the right version: " + msiVVXServerVersion, "IP Desktop Softphone", MessageBoxButtons.OK, MessageBoxIcon.Exclamation), null);
            }

        }
        /// <summary>
        /// Writes the frame to INI_LOCATION plus audio-settings.ini.tmp, replacing any earlier
        /// file, then raises WS_CB_UPDATE_AUDIO_SETTINGS so the host can read it; each frame
        /// replaces the file and raises the callback once.
        /// </summary>
        private void Ws_UpdateAudioSettings(byte[] iniFileData)
        {
            Console.WriteLine("Ws_UpdateAudioSettings");
            log.Info("Ws_UpdateAudioSettings");
            BinaryWriter Writer = new BinaryWriter(File.Open(Environment.GetEnvironmentVariable("INI_LOCATION") + INI_AUDIO_SETTINGS_VXX_NAME + ".tmp", FileMode.Create));
            Writer.Write(iniFileData, 0, iniFileData.Length);
            Writer.Close();
            //now it is time to launch windows event to warn dwSoftphone

            if (cCallbackDelegate != null)
                cCallbackDelegate((int)callback_code.WS_CB_UPDATE_AUDIO_SETTINGS, callbackObj, null, IntPtr.Zero);

        }

        private void Ws_CheckVersion(string strVersion)
        {
            Console.WriteLine("Ws_CheckVersion");
            log.Info("Ws_CheckVersion");
            String moduleVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
            log.Info("getVxxVersion localVersion=" + moduleVersion);
            String versionStr = strVersion.Substring(strVersion.IndexOf(':') + 1);
            log.Info("getVxxVersion remoteVersion=" + versionStr);

            msiVVXServerVersion = moduleVersion;
            if (moduleVersion.CompareTo(versionStr) == 0)
            {
                if (cCallbackDelegate != null)
                {
                    log.Info("getVxxVersion send  WS_CB_VERSION_CHECKED.");
                    cCallbackDelegate((int)callback_code.WS_CB_VERSION_CHECKED, callbackObj, null, IntPtr.Zero);
                }
            }
            else
            {
                if (cCallbackDelegate != null)
                {
                    log.Info("getVxxVersion send  WS_CB_VERSION_WRONG_VERSION.");
                    cCallbackDelegate((int)callback_code.WS_CB_VERSION_WRONG_VERSION, callbackObj, null, IntPtr.Zero);
                }
            }

        }

        /// <summary>
        /// Sending a FileInfo sends the file's contents as binary data. On
        /// InvalidOperationException during a package send the link is rebuilt and, if already
        /// open, the package is sent again; in every other case the error is only logged and
        /// nothing tells the caller.
        /// </summary>
        public void sendFileInfo(FileInfo fileInfo)
        {
            log.Info("sendFileInfo fileInfo=" + fileInfo.FullName);
            try
            {
                if (ws != null)
                {
                    ws.Send(fileInfo);
                }
            }
            catch (InvalidOperationException)
            {
                log.Info("sendFileInfo InvalidOperationException,retry again."); 
                if (sndMsiInProgress)//handle that connection is closed because of installation.
                {
                    disconnect();
                    connect();//try again to reconnect.
                    // connect only starts the connection; until it is open the package goes again
                    // from the version check that follows it.
                    if (isWsSocketUp())
                        sendMsiToVxxServer();
                }
            }
            catch (Exception)
            {
                 log.Info("sendFileInfo Exception.");
            }
            log.Info("sendFileInfo end.");
        }
        public Boolean isMsiInProgress()
        {
            return sndMsiInProgress;
        }
        public Boolean isUpdateVVXLaunched()
        {
            return updateVVXLaunched;
        }
        /// <summary>
        /// Reads ws without a null check, so it needs initWSManager to have run; Connecting,
        /// Closing and Closed all give false.
        /// </summary>
        public Boolean isWsSocketUp()
        {
            if (ws.ReadyState == (WebSocketState.Open))
            { 
                return true;
            }
            else return false;
        }
        /// <summary>
        /// Runs on the websocket's receive thread. Binary frames are copied, decoded as ASCII only
        /// to test their leading text, and forwarded as the raw copy; the tests run in order, so
        /// while isTransfertInProgress is set even a frame with a notification prefix is written as
        /// audio settings.
        /// </summary>
        private void ws_OnMessage(Object sender, MessageEventArgs e)
        {
            if (e.IsBinary)
            {
                Console.WriteLine("received data from Server :Binary data");
                log.Debug("received data from Server :Binary data");
                Byte[] tmpBytes = new byte[e.RawData.Length];
                // Besides copying, each byte is written to the console as a decimal number with no
                // separator between them.
                for (int i = 0; i < e.RawData.Length; i++)
                {
                    tmpBytes[i] = e.RawData[i];
                    Console.Write((int)e.RawData[i]);
                }
                Console.WriteLine("");
                String tmpStr = System.Text.Encoding.ASCII.GetString(tmpBytes);
                if (tmpStr.StartsWith("Version:"))
                {
                    log.Info("ws_OnMessage message=" + tmpStr);
                    Ws_CheckVersion(tmpStr);
                }
                else if (isTransfertInProgress || tmpStr.StartsWith("[AudioVideoSettings]"))
                {
                    Ws_UpdateAudioSettings(tmpBytes);
                }
                else if (tmpStr.StartsWith(notificationPrefix_Speaker)||tmpStr.StartsWith(notificationPrefix_LoudSpeaker))
                {
                    log.Info("ws_OnMessage message=" + tmpStr);
                    if (cCallbackDelegate != null)
                        cCallbackDelegate((int)callback_code.WS_CB_AUDIO_NOTIFICATION, callbackObj, tmpBytes, IntPtr.Zero);
                }
                else
                {
                    if (cCallbackDelegate != null)
                        cCallbackDelegate((int)callback_code.WS_CB_PCMM_DATA, callbackObj, tmpBytes, IntPtr.Zero);
                }
            }
            else if (e.IsText)
            {
                Console.WriteLine("VVXServer says: " + e.Data);
                log.Debug("VVXServer says: " + e.Data);
                // Text frames are compared with the fixed command words exactly; any other text is
                // parsed as a JSON noeCallbackMessage and passed to processNoeMessage.
                if (e.Data.CompareTo("REQUEST_AUDIO_SETTINGS") == 0)
                {
                    Console.WriteLine("VVXServer request audio settings.");
                    log.Debug("VVXServer request audio settings.");
                    sendIniFileToVxxServer();
                }
                else if (e.Data.CompareTo("INI_FILE_TRANSFERT_START") == 0)
                {
                    Console.WriteLine("receive VVXServer audio settings start.");
                    log.Debug("receive VVXServer audio settings start.");
                    // Only the flag changes here; the binary frames that follow go to
                    // Ws_UpdateAudioSettings until INI_FILE_TRANSFERT_END clears it.
                    isTransfertInProgress = true;
                }
                else if (e.Data.CompareTo("INI_FILE_TRANSFERT_END") == 0)
                {
                    Console.WriteLine("receive VVXServer audio settings end.");
                    log.Debug("receive VVXServer audio settings end.");
                    isTransfertInProgress = false;
                }
                else if (e.Data.CompareTo("REQUEST_RINGING_SOUNDS") == 0)
                {
                    Console.WriteLine("VVXServer request ringing sounds.");
                    log.Debug("VVXServer request ringing sounds.");
                    sendRingingSoundsToVxxServer();
                }
                else if (e.Data.CompareTo("MSG_NO_AUDIO_CONF") == 0)
                {
                    if (cCallbackDelegate != null)
                        cCallbackDelegate((int)callback_code.WS_CB_NO_AUDIO_DEVICES, callbackObj, null, IntPtr.Zero);
                }
                else if (e.Data.CompareTo("MSG_NO_AUDIO_HP") == 0)
                {
                    if (cCallbackDelegate != null)
                        cCallbackDelegate((int)callback_code.WS_CB_NO_AUDIO_HP, callbackObj, null, IntPtr.Zero);
                }
                else if (e.Data.CompareTo("MSG_NO_AUDIO_MIC") == 0)
                {
                    if (cCallbackDelegate != null)
                        cCallbackDelegate((int)callback_code.WS_CB_NO_AUDIO_MIC, callbackObj, null, IntPtr.Zero);
                }
                else if (e.Data.CompareTo("MSG_AUDIO_RESTABLISHED") == 0)
                {
                    log.Info("VVXServer receive MSG_AUDIO_RESTABLISHED.");
                    if (cCallbackDelegate != null)
                    {
                        log.Info("VVXServer request WS_CB_AUDIO_RESTABLISHED.");
                        cCallbackDelegate((int)callback_code.WS_CB_AUDIO_RESTABLISHED, callbackObj, null, IntPtr.Zero);
                    }
                }
                else
                {
                    JavaScriptSerializer serializer = new JavaScriptSerializer();
                    noeCallbackMessage message = serializer.Deserialize<noeCallbackMessage>(e.Data);
                    processNoeMessage(message);
                }
            }

        }
        /// <summary>
        /// Checks run in order and the ranges are inclusive. NOE_ANIM, though inside the AOM range,
        /// is left to the later checks, and codes matching no branch go to the general NOE
        /// callback.
        /// </summary>
        public void processNoeMessage(noeCallbackMessage message)
        {
            if (message.code == (int)MSGP_SERVICE_T.MSGP_SERVICE_NOE_LEDS)
            {
                processNoeLedsMessage(message.data);
            }
            else if (message.code == (int)MSGP_SERVICE_T.MSGP_SERVICE_NOE_TERMINAL)
            {
                processNoeTerminalMessage(message.data);
            }
            else if (message.code >= (int)MSGP_SERVICE_T.MSGP_SERVICE_NOE_AOM_START &&
                     message.code <= (int)MSGP_SERVICE_T.MSGP_SERVICE_NOE_AOM_END &&
                     message.code != (int)MSGP_SERVICE_T.MSGP_SERVICE_NOE_ANIM)
            {//AOM conferences events: message with a wParam must be sent to windows
                if (noeAomCallbackdelegate != null && noeAomObject != null)
                    noeAomCallbackdelegate(message.code, message.wparam, message.data, noeAomObject);
            }
            else if (message.code >= AUDIOHANDSET_ACTION_CODE.MSGP_SERVICE_AUDIOHANDSET_HP_IN &&
                     message.code <= AUDIOHANDSET_ACTION_CODE.MSGP_SERVICE_AUDIOHANDSET_ERROR)
            {//Audiohandset action
                processAudioHandsetMessage(message.code);
            }
            else
            {
                if (noeCallbackdelegate != null && noeObject != null)
                    noeCallbackdelegate(message.code, message.wparam, message.data, noeObject);
            }
        }
        /// <summary>
        /// The JSON is copied into an unmanaged block of the struct's marshalled size whose address
        /// goes to the host as data2; the block is freed as soon as the callback returns, so the
        /// host must copy what it needs during the call.
        /// </summary>
        public void processNoeLedsMessage(String data)
        {
            log.Info("LED message : processNoeLedsMessage");
            log.Debug("lED message : " + data);
            try
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                C_leds_t_serial leds = serializer.Deserialize<C_leds_t_serial>(data);
               
                IntPtr pleds = Marshal.AllocHGlobal(Marshal.SizeOf(leds));
                Marshal.StructureToPtr(leds, pleds, false);
                // pass memory pointer as int to .Net C++ app
                long iLedPtr = pleds.ToInt64();
                cCallbackDelegate((int)callback_code.WS_CB_NOE_LEDS, callbackObj, null, pleds);
                Marshal.FreeHGlobal(pleds);
            }
            catch (Exception e)
            {
                log.Error("LED message: processNoeLedsMessage error:" + e);
            }
        }

        /// <summary>
        /// Same steps as processNoeLedsMessage with C_terminal_t_serial and WS_CB_NOE_TERMINAL,
        /// including freeing the block right after the callback returns.
        /// </summary>
        public void processNoeTerminalMessage(String data)
        {
            log.Info("LED message : processNoeLedsMessage");
            log.Debug("lED message : " + data);
            try
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                C_terminal_t_serial terminal = serializer.Deserialize<C_terminal_t_serial>(data);

                IntPtr pterminal = Marshal.AllocHGlobal(Marshal.SizeOf(terminal));
                Marshal.StructureToPtr(terminal, pterminal, false);
                // pass memory pointer as int to .Net C++ app
                long iLedPtr = pterminal.ToInt64();
                cCallbackDelegate((int)callback_code.WS_CB_NOE_TERMINAL, callbackObj, null, pterminal);
                Marshal.FreeHGlobal(pterminal);
            }
            catch (Exception e)
            {
                log.Error("TERMINAL message: processNoeTerminalMessage error:" + e);
            }
        }
        /// <summary>
        /// The handset code travels as the value of data2 itself, not as an address; the host reads
        /// it back from the pointer value.
        /// </summary>
        public void processAudioHandsetMessage(int code)
        {
            try
            {
                IntPtr pcodec = new System.IntPtr(code);
                cCallbackDelegate((int)callback_code.WS_CB_AUDIOHANDSET, callbackObj, null, pcodec);
            }
            catch (Exception e)
            {
                log.Error("LED message: processAudioHandsetMessage error:" + e);
            }
        }

        /// <summary>
        /// True when Send returned without an exception; false when the socket is not built or Send
        /// threw. The transfer start and end methods pass this result on to their callers.
        /// </summary>
        public bool sendData(String data)
        {
            bool sended = false;
            if (ws != null)
            { 
                try
                {
                    ws.Send(data);
                    sended = true;
                }
                catch (Exception error){
                    log.Error("sendData error " + error);
                }
            }
            return sended;
        }

        /// <summary>
        /// This and the following command methods without arguments send a message holding only
        /// their command code and ignore whether the send worked.
        /// </summary>
        public void sndAudioDetectionInitialization()
        {
            log.Info("sndAudioDetectionInitialization");
            PcmmMessage message = new PcmmMessage();
            message.code = (short)PCMMMANAGER_CMD.PCMMMANAGER_SNDAUDIODETECTIONINITIALIZATION;
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            String jsonString = serializer.Serialize(message);
            instance().sendData(jsonString);
        }
        public void sndRestart()
        {
            log.Info("sndRestart");
            PcmmMessage message = new PcmmMessage();
            message.code = (short)PCMMMANAGER_CMD.PCMMMANAGER_RESTART;
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            String jsonString = serializer.Serialize(message);
            instance().sendData(jsonString);
        }
        /// <summary>
        /// Several arguments travel in fields with other names: port in device_name,
        /// lanpbxremotepath in filename, httpstftpmode in cmd and bypass_name in param, so the
        /// server must read them from those fields.
        /// </summary>
        public void sndPcmmInitialize(Int32 aom_type, bool fsne_enable, Int32 aom_count, Int32 httpstftpmode, String port, string lanpbxremotepath, Int32 bypass_name, String dtlsPass, String fingerprintFilename)
        {
            log.Info("sndPcmmInitialize aomtype " + aom_type + " fsne_enable " + fsne_enable);
            PcmmMessage message = new PcmmMessage();
            message.code = (short)PCMMMANAGER_CMD.PCMMMANAGER_INIT;
            message.aom_type = aom_type;
            message.fsne_enable = fsne_enable;
            message.aom_count = aom_count;
            message.device_name = port;
            message.filename = lanpbxremotepath;
            message.cmd = httpstftpmode;
            message.param = bypass_name;
            message.dtls_pass = dtlsPass;
            message.fingerprint_filename = fingerprintFilename;


            JavaScriptSerializer serializer = new JavaScriptSerializer();
            String jsonString = serializer.Serialize(message);
            instance().sendData(jsonString);
        }

        public void sndPcmmDelete(String pnx, String mac)
        {
            log.Info("sndPcmmDelete");
        }
        /// <summary>
        /// Adds the stored real and pseudo MAC addresses to the message; protectedmode travels in
        /// start_test.
        /// </summary>
        public void sndPcmmConnect(String cpu, String tftp, String mac , bool protectedmode)
        {
            log.Info("sndPcmmConnect " + cpu + " " + mac);
            PcmmMessage message = new PcmmMessage();
            message.code = (short)PCMMMANAGER_CMD.PCMMMANAGER_CONNECT;
            message.cpu = cpu;
            message.tftp = tftp;
            message.mac = mac;
            message.start_test = protectedmode;
            message.realmac = realMacAddress;
            message.pseudomac = pseudoMacAddress;

            JavaScriptSerializer serializer = new JavaScriptSerializer();
            String jsonString = serializer.Serialize(message);
            instance().sendData(jsonString);
        }

        public void sndPcmmDisconnect()
        {
            log.Info("sndPcmmDisconnect");
            PcmmMessage message = new PcmmMessage();
            message.code = (short)PCMMMANAGER_CMD.PCMMMANAGER_DISCONNECT;
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            String jsonString = serializer.Serialize(message);
            instance().sendData(jsonString);
        }

        public void sndPcmmReleaseUaLink()
        {
            log.Info("sndPcmmReleaseUaLink");
            PcmmMessage message = new PcmmMessage();
            message.code = (short)PCMMMANAGER_CMD.PCMMMANAGER_RELEASE_UA_LINK;
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            String jsonString = serializer.Serialize(message);
            instance().sendData(jsonString);
        }
        /// <summary>
        /// mute_or_handsfree carries the mute flag here, the handsfree flag in sndLoudSpeaker and
        /// the step direction in the volume step methods.
        /// </summary>
        public void sndMuteMic(bool mute)
        {
            log.Info("sndMuteMic " + mute);
            PcmmMessage message = new PcmmMessage();
            message.code = (short)PCMMMANAGER_CMD.PCMMMANAGER_MUTEMIC;
            message.mute_or_handsfree = mute;
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            String jsonString = serializer.Serialize(message);
            instance().sendData(jsonString);
        }

        public void sndTestMic(bool start_test, String device_name)
        {
            log.Info("sndTestMic " + start_test + " " + device_name);
        }

        /// <summary>
        /// A null sound_file is serialized as a null filename in the JSON.
        /// </summary>
        public void sndTestSpeaker(bool start_test, String device_name, String sound_file = null)
        {
            log.Info("sndTestSpeaker " + start_test + " " + device_name);
            PcmmMessage message = new PcmmMessage();
            message.code = (short)PCMMMANAGER_CMD.PCMMMANAGER_TESTSPEAKER;
            message.start_test = start_test;
            message.device_name = device_name;
            message.filename = sound_file;
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            String jsonString = serializer.Serialize(message);
            instance().sendData(jsonString);
        }

        public void sndPcmmLoadAudioProps()
        {
            log.Info("sndPcmmLoadAudioProps");
            PcmmMessage message = new PcmmMessage();
            message.code = (short)PCMMMANAGER_CMD.PCMMMANAGER_LOAD_AUDIO_PROPS;
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            String jsonString = serializer.Serialize(message);
            instance().sendData(jsonString);
        }
        public void sndUpdateAudioProps()
        {
            log.Info("sndUpdateAudioProps");
            PcmmMessage message = new PcmmMessage();
            message.code = (short)PCMMMANAGER_CMD.PCMMMANAGER_UPDATE_AUDIOPROPS;
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            String jsonString = serializer.Serialize(message);
            instance().sendData(jsonString);
        }

        public void sndHPVolumeNotificationIfMuted()
        {
            log.Info("sndHPVolumeNotificationIfMuted");
            PcmmMessage message = new PcmmMessage();
            message.code = (short)PCMMMANAGER_CMD.PCMMMANAGER_HP_VOLUME_NOTIFICATION_IF_MUTED;
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            String jsonString = serializer.Serialize(message);
            instance().sendData(jsonString);
        }

        /// <summary>
        /// stepUp goes in mute_or_handsfree: true steps up, false steps down; the voice device
        /// method below uses the same field.
        /// </summary>
        public void sndhpAudioDeviceVolumeStepUpDown(bool stepUp)
        {
            log.Info("sndhpAudioDeviceVolumeStepUpDown");
            PcmmMessage message = new PcmmMessage();
            message.code = (short)PCMMMANAGER_CMD.PCMMMANAGER_HP_AUDIO_DEVICE_VOLUME_STEP_UP_DOWN;
            message.mute_or_handsfree = stepUp;
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            String jsonString = serializer.Serialize(message);
            instance().sendData(jsonString);
        }

        public void sndvoiceAudioDeviceVolumeStepUpDown(bool stepUp)
        {
            log.Info("sndvoiceAudioDeviceVolumeStepUpDown");
            PcmmMessage message = new PcmmMessage();
            message.code = (short)PCMMMANAGER_CMD.PCMMMANAGER_VOICE_AUDIO_DEVICE_VOLUME_STEP_UP_DOWN;
            message.mute_or_handsfree = stepUp;
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            String jsonString = serializer.Serialize(message);
            instance().sendData(jsonString);
        }
        
        /// <summary>
        /// Each NOE argument has its own noe_ field, so unlike sndPcmmInitialize nothing is carried
        /// under another name.
        /// </summary>
        public void sndPcmmNoeNotify(Int32 opcode, Int32 objid, Int32 index, String value, Int32 contextsliderbarvalue , Int32 routing_code)
        {
            log.Info("sndPcmmNoeNotify " + opcode + " " + objid + " " + index + " " + value + " " + contextsliderbarvalue + " " + routing_code);
            PcmmMessage message = new PcmmMessage();
            message.code = (short)PCMMMANAGER_CMD.PCMMMANAGER_NOECOMMAND;
            message.noe_evet_opcode = opcode;
            message.noe_object_id   = objid;
            message.noe_index = index;
            message.noe_value = value;
            message.noe_contectorsliderbarvalue = contextsliderbarvalue;
            message.noe_routing_code = routing_code;

            JavaScriptSerializer serializer = new JavaScriptSerializer();
            String jsonString = serializer.Serialize(message);
            instance().sendData(jsonString);
        }

        public void sndLoudSpeaker(bool handsfree)
        {
            log.Info("sndLoudSpeaker " + handsfree);
            PcmmMessage message = new PcmmMessage();
            message.code = (short)PCMMMANAGER_CMD.PCMMMANAGER_LOUDSPEAKER;
            message.mute_or_handsfree = handsfree;

            JavaScriptSerializer serializer = new JavaScriptSerializer();
            String jsonString = serializer.Serialize(message);
            instance().sendData(jsonString);
        }

        public void sndDisplayAudioSettings()
        {
            log.Info("sndPcmmLoadAudioProps");
            PcmmMessage message = new PcmmMessage();
            message.code = (short)PCMMMANAGER_CMD.PCMMMANAGER_DISPLAY_AUDIO_SETTINGS;
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            String jsonString = serializer.Serialize(message);
            instance().sendData(jsonString);
        }

        public void sndCloseAudioSettings()
        {
            log.Info("sndPcmmLoadAudioProps");
            PcmmMessage message = new PcmmMessage();
            message.code = (short)PCMMMANAGER_CMD.PCMMMANAGER_CLOSE_AUDIO_SETTINGS;
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            String jsonString = serializer.Serialize(message);
            instance().sendData(jsonString);
        }

        /// <summary>
        /// Start and end carry the file name given; sendMsiToVxxServer and sndBinaryFile both pass
        /// it without folder. The result is sendData's.
        /// </summary>
        public Boolean sndMSITransfertStart(String filename)
        {
            log.Info("sndMSITransfertStart " + filename);
            PcmmMessage message = new PcmmMessage();
            message.code = (short)PCMMMANAGER_CMD.PCMMMANAGER_MSI_CMD_TRANSFERT_START;
            message.filename = filename;
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            String jsonString = serializer.Serialize(message);
            return instance().sendData(jsonString);
        }

        public Boolean sndMSITransfertEnd(String filename)
        {
            log.Info("sndMSITransfertEnd " + filename);
            PcmmMessage message = new PcmmMessage();
            message.code = (short)PCMMMANAGER_CMD.PCMMMANAGER_MSI_CMD_TRANSFERT_END;
            message.filename = filename;
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            String jsonString = serializer.Serialize(message);
            return instance().sendData(jsonString);
        }

        /// <summary>
        /// The sounds start and end messages carry no file name; each file's name goes separately
        /// through sndSoundFileName just before its bytes.
        /// </summary>
        public Boolean sndSoundsTransfertStart()
        {
            log.Info("sndSoundsTransfertStart ");
            PcmmMessage message = new PcmmMessage();
            message.code = (short)PCMMMANAGER_CMD.PCMMMANAGER_SOUNDS_CMD_TRANSFERT_START;
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            String jsonString = serializer.Serialize(message);
            return instance().sendData(jsonString);
        }

        public Boolean sndSoundsTransfertEnd()
        {
            log.Info("sndSoundsTransfertEnd ");
            PcmmMessage message = new PcmmMessage();
            message.code = (short)PCMMMANAGER_CMD.PCMMMANAGER_SOUNDS_CMD_TRANSFERT_END;
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            String jsonString = serializer.Serialize(message);
            return instance().sendData(jsonString);
        }

        /// <summary>
        /// ProcessFile passes the full local path here, right before sending that file's bytes.
        /// </summary>
        public Boolean sndSoundFileName(String filename)
        {
            log.Info("sndSoundFileName " + filename);
            PcmmMessage message = new PcmmMessage();
            message.code = (short)PCMMMANAGER_CMD.PCMMMANAGER_SOUND_FILENAME;
            message.filename = filename;
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            String jsonString = serializer.Serialize(message);
            return instance().sendData(jsonString);
        }

        /// <summary>
        /// Start and end for the ini file carry the full local path, unlike the package messages,
        /// which carry only the file name.
        /// </summary>
        public Boolean sndINITransfertStart(String filename)
        {
            log.Info("sndINITransfertStart " + filename);
            PcmmMessage message = new PcmmMessage();
            message.code = (short)PCMMMANAGER_CMD.PCMMMANAGER_INI_CMD_TRANSFERT_START;
            message.filename = filename;
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            String jsonString = serializer.Serialize(message);
            return instance().sendData(jsonString);
        }

        public Boolean sndINITransfertEnd(String filename)
        {
            log.Info("sndINITransfertEnd " + filename);
            PcmmMessage message = new PcmmMessage();
            message.code = (short)PCMMMANAGER_CMD.PCMMMANAGER_INI_CMD_TRANSFERT_END;
            message.filename = filename;
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            String jsonString = serializer.Serialize(message);
            return instance().sendData(jsonString);
        }
        /// <summary>
        /// Sends only the file name in the start and end messages. When the start message fails the
        /// file is not sent; the bytes go through ws.Send directly, so sendFileInfo's reconnect
        /// path is not used here.
        /// </summary>
        public void sndBinaryFile(String filepath)
        {
            try
            {
                String nameOnly = Path.GetFileName(filepath);
                FileInfo fileInfo = new FileInfo(filepath);
                if (!sndMSITransfertStart(nameOnly))
                {
                    log.Error("sndMSITransfertStart failed");
                    return;
                }

                try
                {
                    ws.Send(fileInfo);
                    sndMSITransfertEnd(nameOnly);
                }
                catch (Exception error)
                {
                    log.Error("sndBinaryFile error " + error);
                }
            }
            catch (Exception e)
            {
                log.Error("sndBinaryFile error " + e);
            }
        }
        /// <summary>
        /// action and val1 go in the handset fields and val2 in device_name.
        /// </summary>
        public void sndAudioHandsetAction(Int32 action, Int32 val1, String val2)
        {
            log.Info("sndAudioHandsetAction " + action + " " + val1 + " " + val2);
            PcmmMessage message = new PcmmMessage();
            message.code = (short)PCMMMANAGER_CMD.PCMMMANAGER_AUDIOHANDSET;
            message.audiohandset_act = action;
            message.audiohandset_val1 = val1;
            message.device_name = val2;
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            String jsonString = serializer.Serialize(message);
            instance().sendData(jsonString);
        }
        /// <summary>
        /// Like the other code-only commands that follow, this message has no fields besides its
        /// code.
        /// </summary>
        public void saveRingingDevicesSystemVolumes()
        {
            log.Info("saveRingingDevicesSystemVolumes.");
            PcmmMessage message = new PcmmMessage();
            message.code = (short)PCMMMANAGER_CMD.PCMMMANAGER_SAVE_RINGING_DEVICES_SYSTEM_VOLUMES;
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            String jsonString = serializer.Serialize(message);
            instance().sendData(jsonString);
        }
        
        public void restoreRingingDevicesSystemVolumes()
        {
            log.Info("restoreRingingDevicesSystemVolumes.");
            PcmmMessage message = new PcmmMessage();
            message.code = (short)PCMMMANAGER_CMD.PCMMMANAGER_RESTORE_RINGING_DEVICES_SYSTEM_VOLUMES;
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            String jsonString = serializer.Serialize(message);
            instance().sendData(jsonString);
        }
        public void applyRingingDevicesSystemVolumes()
        {
            log.Info("applyRingingDevicesSystemVolumes.");
            PcmmMessage message = new PcmmMessage();
            message.code = (short)PCMMMANAGER_CMD.PCMMMANAGER_APPLY_RINGING_DEVICES_VOLUMES;
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            String jsonString = serializer.Serialize(message);
            instance().sendData(jsonString);
        }
        public void initAudioDevices()
        {
            log.Info("initAudioDevices.");
            PcmmMessage message = new PcmmMessage();
            message.code = (short)PCMMMANAGER_CMD.PCMMMANAGER_INIT_AUDIO_DEVICES;
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            String jsonString = serializer.Serialize(message);
            instance().sendData(jsonString);
        }
        public void searchForCask()
        {
            log.Info("searchForCask.");
            PcmmMessage message = new PcmmMessage();
            message.code = (short)PCMMMANAGER_CMD.PCMMMANAGER_SEARCH_COCK;
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            String jsonString = serializer.Serialize(message);
            instance().sendData(jsonString);
        }

        public void getDefaultCommunicationDevices()
        {
            log.Info("getDefaultCommunicationDevices.");
            PcmmMessage message = new PcmmMessage();
            message.code = (short)PCMMMANAGER_CMD.PCMMMANAGER_GET_DEFAULT_AUDIO_DEVICES;
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            String jsonString = serializer.Serialize(message);
            instance().sendData(jsonString);
        }

        /// <summary>
        /// cmd goes in noe_index and param in noe_routing_code, fields shared with NOE messages.
        /// </summary>
        public void sndPcmmDtlsManagerCmd(Int32 cmd, Int32 param)
        {
            log.Info("sndPcmmDtlsManagerCmd ");
            PcmmMessage message = new PcmmMessage();
            message.code = (short)PCMMMANAGER_CMD.PCMMMANAGER_DTLSCONTROLER;
            message.noe_index = cmd;
            message.noe_routing_code = param;
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            String jsonString = serializer.Serialize(message);
            instance().sendData(jsonString);
        }

        /// <summary>
        /// A null argument leaves that address as it was; any other value, the empty string
        /// included, replaces it. The new values go out with the next sndPcmmConnect.
        /// </summary>
        public void setMacAndPseudoMacAddresses(String realmac, String pseudomac)
        {
            if(realmac!=null)
            {
                realMacAddress = realmac;
            }
            if (pseudomac != null)
            {
                pseudoMacAddress = pseudomac;
            }
        }
    }
}
