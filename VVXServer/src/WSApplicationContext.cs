using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using log4net;

namespace VVXServer
{
    /// <summary>
    /// The application context that Main runs: it has no main window, only the tray icon.
    /// </summary>
    public class WSApplicationContext : ApplicationContext
    {
        public static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        static WSApplicationContext _instance = null;
        public NotifyIcon trayIcon;

        public static WSApplicationContext instance()
        {
            if (_instance == null)
            {
                _instance = new WSApplicationContext();
            }
            return _instance;
        }

        private WSApplicationContext()
        {
            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            trayIcon = new NotifyIcon();
            trayIcon.Icon = Icon.FromHandle(new Bitmap(Path.Combine(path, "ipsoftphone.png")).GetHicon());
            trayIcon.Text = "VVXServer";
            trayIcon.Visible = true;
            // The native threads (network and handset watchers, phone engine) are stopped so they
            // do not outlive the program.
            Application.ApplicationExit += (sender, e) =>
            {
                SqualePcmmManager.instance().deleteInterface();
                NetworkDetectionManager.stopDetectingChanges();
                AudioHandsetManager.WrapperReleaseObject();
            };
        }

        /// <summary>
        /// Ends this instance and starts a new one with the same command line; the websocket and
        /// watchdog servers are stopped first so the new instance can listen on their ports.
        /// </summary>
        public void RestartServer()
        {
            log.Info("RestartServer");
            trayIcon.Visible = false;
            WSManager.instance().stopWSManager();
            VVXServerApp.serviceListener?.Close();
            Application.Restart();
        }

        public void AutoStop()
        {
            log.Info("AutoStop");
            trayIcon.Visible = false;
            Application.Exit();
        }
    }
}
