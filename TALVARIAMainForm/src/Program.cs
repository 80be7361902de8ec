using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using AlsaVo;

[assembly: InternalsVisibleTo("TALVARIAMainForm.Tests")]

namespace TALVARIAMainForm
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            setEnvironment();
            log4net.Config.XmlConfigurator.Configure();

            Application.EnableVisualStyles();
            Application.Run(TALVARIAMainController.instance().start());
        }

        /// <summary>
        /// Settings of the start. INI_LOCATION (the folder of MyPhoneIPDesktop.ini, ending with a
        /// separator) defaults to the program's folder, where the default ini ships; a folder
        /// without an ini gets a copy of it. PBX_TYPE (A4400 or A4200) defaults to the ini's
        /// [INIT] pbxType, else A4400.
        /// </summary>
        internal static void setEnvironment()
        {
            string programFolder = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            string iniLocation = Environment.GetEnvironmentVariable("INI_LOCATION");
            if (string.IsNullOrEmpty(iniLocation))
                iniLocation = programFolder;
            if (!iniLocation.EndsWith(Path.DirectorySeparatorChar.ToString()))
                iniLocation += Path.DirectorySeparatorChar;
            Environment.SetEnvironmentVariable("INI_LOCATION", iniLocation);
            if (!File.Exists(iniLocation + TALVARIAMainConfiguration.INI_FILE_NAME))
            {
                Directory.CreateDirectory(iniLocation);
                File.Copy(Path.Combine(programFolder, TALVARIAMainConfiguration.INI_FILE_NAME), iniLocation + TALVARIAMainConfiguration.INI_FILE_NAME);
            }
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PBX_TYPE")))
                Environment.SetEnvironmentVariable("PBX_TYPE", TALVARIAMainConfiguration.instance().ini.IniReadValue("INIT", "pbxType", NOEManager.OXE_TYPE));
        }
    }
}
