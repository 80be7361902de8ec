/*
 * Names, texts and settings of the SDK core: string defines, the settings (.pds) file and its data,
 * the headset description, and the log.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PeltezaStringDefines
{
    public class CPeltezaStrings
    {
        public const string ORGANIZATION_FOLDER_NAME = "Pelteza";
    }
}

namespace PelteZaSFSDKAppDefs
{
    public class CSDKStringDefines
    {
        /// <summary>
        /// The core runs only when started with this first argument.
        /// </summary>
        public const string SDK_CORE_COMMANDLINE_ARGUMENT = "-StartSDKCore";
        public const string LOCALHOST_IP_ADDRESS = "127.0.0.1";
        public const string SDK_APPLICATION_NAME = "Softphone SDK";
        public const string SDK_NOT_SUPPORTED_BY_HSU_VERSION_MESSAGE =
            "The installed headset utility does not support this version of the Softphone SDK. Please update the headset utility.";

        // Registry keys, under HKEY_LOCAL_MACHINE.
        public const string PELTEZA_REGISTRY_KEY_PATH = "SOFTWARE\\Pelteza\\";
        public const string SFSDK_CONFIGS_REGISTRY_KEY_PATH = "SoftphoneSDK";
        public const string HSU_CONFIGS_REGISTRY_KEY_PATH = "HeadsetUtility";
        public const string REGISTRY_KEY_CISCO_UNI_COMM = "SOFTWARE\\UnifiedCommunications\\";
        public const string REGISTRY_KEY_PELTEZA_PLI_FOR_VXME = "PeltezaPlugin";
        public const string SFSDK_REGISTRY_KEY_CURRENT_VERSION = "Version";
        public const string SFSDK_REGISTRY_KEY_MIN_HSU_VERSION_SUPPORTED = "MinHSUVersion";
        public const string HSU_REGISTRY_KEY_CURRENT_VERSION = "Version";

        // Folders and files.
        public const string SDK_CORE_INSTALL_FOLDER_NAME = "SoftphoneSDK";
        public const string SDK_FOR_VXME_FOLDER_NAME = "SDKForPlugin";
        public const string VSF_INFO_FILENAME = "VSFInfo.xml";
        public const string PDS_FILENAME = "SDKCore.pds";
        public const string LOG_FILENAME = "SDKCore.log";
    }

    /// <summary>
    /// Element and attribute names of the softphone info file and of the settings file.
    /// </summary>
    public class CSDKPDSStrings
    {
        public const string VSFINFO_ELEMENT_TAG = "VSFInfo";
        public const string VSFINFO_SF_NODE = "Softphone";
        public const string VSFINFO_SFID_ATTRIBUTE = "ID";
        public const string VSFINFO_SFNAME_ATTRIBUTE = "Name";
        public const string VSFINFO_SFICON_ATTRIBUTE = "Icon";

        public const string PDS_XML_MSG_LISTENER_PORT = "XMLMsgListenerPort";
        public const string PDS_LOG_ENTRIES_TO_FILE = "LogEntriesToFile";
        public const string PDS_VID_SUPPORTED_HS = "VIDSupportedHS";
        public const string PDS_AM_SUPPORTED_HS = "AMSupportedHS";
        public const string PDS_ENABLE_SENTAF = "EnableSENTAF";
    }

    public class CCommonUtilities
    {
        /// <summary>
        /// A softphone that names no icon is shown with the icon of this program.
        /// </summary>
        public static string getDefaultIconPath()
        {
            return Application.ExecutablePath;
        }

        public static string getSDKUserFolder()
        {
            return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                             PeltezaStringDefines.CPeltezaStrings.ORGANIZATION_FOLDER_NAME),
                                CSDKStringDefines.SDK_CORE_INSTALL_FOLDER_NAME);
        }

        public static string getLogsFolder()
        {
            return Path.Combine(getSDKUserFolder(), "Logs");
        }
    }
}

namespace PelteZaSFSDKDataManager
{
    using PelteZaSFSDKAppDefs;

    /// <summary>
    /// Values of the settings file.
    /// </summary>
    public class CSDKAppPDSData
    {
        public int m_nXMLMsgListenerPort;
        public bool m_boLogEntriesToFile;
        public List<string> m_hlstStrVIDSupportedHS = new List<string>();
        public List<string> m_hlstAMSupportedHS = new List<string>();
        public bool m_bEnableSENTAF;
    }

    /// <summary>
    /// Reads and writes the user's copy of the settings file (an XML file whose root holds one
    /// element per value; lists are separated by ';').
    /// </summary>
    public class CSDKDataManager
    {
        private static CSDKDataManager ms_hInstance;
        public CSDKAppPDSData m_hAppPDSData = new CSDKAppPDSData();

        public static CSDKDataManager getInstance()
        {
            if (null == ms_hInstance)
            {
                ms_hInstance = new CSDKDataManager();
            }
            return ms_hInstance;
        }

        public static string getPDSFileName()
        {
            return Path.Combine(CCommonUtilities.getSDKUserFolder(), CSDKStringDefines.PDS_FILENAME);
        }

        public void read()
        {
            XmlDocument l_hDoc = new XmlDocument();
            l_hDoc.Load(getPDSFileName());
            XmlElement l_hRoot = l_hDoc.DocumentElement;
            m_hAppPDSData.m_nXMLMsgListenerPort = Convert.ToInt32(l_hRoot[CSDKPDSStrings.PDS_XML_MSG_LISTENER_PORT].InnerText);
            m_hAppPDSData.m_boLogEntriesToFile = Convert.ToBoolean(l_hRoot[CSDKPDSStrings.PDS_LOG_ENTRIES_TO_FILE].InnerText);
            m_hAppPDSData.m_hlstStrVIDSupportedHS = new List<string>(l_hRoot[CSDKPDSStrings.PDS_VID_SUPPORTED_HS].InnerText.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
            m_hAppPDSData.m_hlstAMSupportedHS = new List<string>(l_hRoot[CSDKPDSStrings.PDS_AM_SUPPORTED_HS].InnerText.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
            m_hAppPDSData.m_bEnableSENTAF = Convert.ToBoolean(l_hRoot[CSDKPDSStrings.PDS_ENABLE_SENTAF].InnerText);
        }

        /// <summary>
        /// Stores one value under the element of that name.
        /// </summary>
        public void write(string f_hStrKey, object f_hValue)
        {
            XmlDocument l_hDoc = new XmlDocument();
            l_hDoc.Load(getPDSFileName());
            l_hDoc.DocumentElement[f_hStrKey].InnerText = Convert.ToString(f_hValue);
            l_hDoc.Save(getPDSFileName());
        }
    }
}

namespace PeltezaHeadset
{
    /// <summary>
    /// The connected headset as the core reports it to the softphones.
    /// </summary>
    public class CHeadsetInfo
    {
        public string m_hStrHSName;
        public string m_hStrHSModel;
        public string m_hStrUSBHSPath;
    }
}

namespace PeltezaLogManager
{
    public enum LogTypes
    {
        Debug,
        Info,
        Error
    }

    /// <summary>
    /// Appends lines to the log file while logging is on; callers on any thread.
    /// </summary>
    public class CLogManager
    {
        private string m_hStrLogFileName;
        private bool m_boLogging;

        public CLogManager(string f_hStrLogFileName, bool f_boLogging)
        {
            m_hStrLogFileName = f_hStrLogFileName;
            m_boLogging = f_boLogging;
        }

        /// <summary>
        /// Turns logging on, into the given file when one is named.
        /// </summary>
        public void enableLogging(string f_hStrLogFileName)
        {
            if (!string.IsNullOrEmpty(f_hStrLogFileName))
            {
                m_hStrLogFileName = f_hStrLogFileName;
            }
            m_boLogging = true;
        }

        public void disableLogging()
        {
            m_boLogging = false;
        }

        public void writeLog(LogTypes f_eLogType, string f_hStrMessage)
        {
            if (!m_boLogging)
            {
                return;
            }
            lock (this)
            {
                // The folder of the file is made when missing, as for the exception log.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(m_hStrLogFileName)));
                File.AppendAllText(m_hStrLogFileName, string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1}: {2}{3}",
                                   DateTime.Now, f_eLogType, f_hStrMessage, Environment.NewLine));
            }
        }
    }
}
