/*
 * Hosts the server end of the websocket link. initWSManager reads the saved settings, listens on
 * every local address at the configured port, loads a certificate from the local machine store
 * when the link is secure, and registers PcmmWSBehavior under the configured path before starting.
 * The send methods and isConnectionOpen reach clients only through sessions(), so they do nothing
 * while the server is stopped or before it is built.
 */
using System;
using System.Net;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;

using log4net;
using WebSocketSharp.Server;

namespace VVXServer
{
    /// <summary>
    /// Server side of the VDI link: hosts the websocket service PcmmWSBehavior on the configured
    /// port and path, which the client's WSManager reaches at ws[s]://host:port/PcmmAction.
    /// </summary>
    public class WSManager
    {
        public static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        static WSManager _instance = null;
        private WebSocketServer wsServer;

        /// <summary>
        /// Creates the instance on the first call and returns that same object on every later call.
        /// </summary>
        public static WSManager instance()
        {
            if (_instance == null)
            {
                _instance = new WSManager();
            }
            return _instance;
        }

        public void initWSManager()
        {
            Properties.Settings settings = Properties.Settings.Default;
            log.Info("initWSManager port:" + settings.serverPort + " path:" + settings.serviceName + " secure:" + settings.secureWS);
            wsServer = new WebSocketServer(IPAddress.Any, settings.serverPort, settings.secureWS);
            if (settings.secureWS)
            {
                // The certificate is the one the installer named, taken from the local machine store.
                X509Store store = new X509Store(settings.WSSCertStore, StoreLocation.LocalMachine);
                store.Open(OpenFlags.ReadOnly);
                X509Certificate2Collection certs = store.Certificates.Find(X509FindType.FindBySubjectName, settings.certName, false);
                store.Close();
                // Only the first match is used; when none matches, the error is logged and setup
                // still goes on to register the service and start listening.
                if (certs.Count > 0)
                    wsServer.SslConfiguration.ServerCertificate = certs[0];
                else
                    log.Error("initWSManager certificate not found: " + settings.certName);
            }
            // The path registered here must be the same serviceName that sessions() looks up, or
            // every send finds no host and is dropped.
            wsServer.AddWebSocketService<PcmmWSBehavior>(settings.serviceName);
            wsServer.Start();
        }

        public void stopWSManager()
        {
            // Does nothing when the server was never built or is no longer listening, so it can be
            // called more than once.
            if (wsServer != null && wsServer.IsListening)
                wsServer.Stop();
        }

        private WebSocketSessionManager sessions()
        {
            WebSocketServiceHost host;
            // Nothing is sent once the server stops (the engine may still call back then).
            if (wsServer != null && wsServer.IsListening && wsServer.WebSocketServices.TryGetServiceHost(Properties.Settings.Default.serviceName, out host))
                return host.Sessions;
            return null;
        }

        public void sendData(string data)
        {
            // Broadcast sends to every session of the service; with no session or no listening
            // server the data is dropped without an error.
            WebSocketSessionManager s = sessions();
            if (s != null)
                s.Broadcast(data);
        }

        public void sendData(byte[] data)
        {
            WebSocketSessionManager s = sessions();
            if (s != null)
                s.Broadcast(data);
        }

        public bool isConnectionOpen()
        {
            WebSocketSessionManager s = sessions();
            // True only with exactly one connected session: zero sessions or two at once both give
            // false.
            return s != null && s.Count == 1;
        }
    }
}
