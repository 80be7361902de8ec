/*
 * Loads the client's settings from the ini file into public fields on the first call to
 * instance(), and keeps the IniFile open for reads of other keys. Values are read once, so later
 * changes to the file do not update the fields.
 */
using System;
using AlsaVo;

namespace TALVARIAMainForm
{
    /// <summary>
    /// The client's settings, read once from %INI_LOCATION%MyPhoneIPDesktop.ini (INI_LOCATION ends
    /// with a path separator).
    /// </summary>
    public class TALVARIAMainConfiguration
    {
        public const string INI_FILE_NAME = "MyPhoneIPDesktop.ini";

        /// <summary>
        /// The single shared instance, created on the first call to instance().
        /// </summary>
        private static TALVARIAMainConfiguration myInstance = null;

        public IniFile ini;
        public bool vdiMode;
        public string pbxAddress, tftpAddress;
        public bool protectedMode;
        public int sharedMode;
        public int aom1type, fsneenabled, tftpHttpsOrder, bypassHostnameCheck;
        public string httpsPort, lanpbxPath, certificateName;
        public int vdiport, vdisecure, vdisecuritylevel;
        public bool usePassword;
        public guiThemes theme;
        private int nbAoms;

        public static TALVARIAMainConfiguration instance()
        {
            if (myInstance == null)
                myInstance = new TALVARIAMainConfiguration();
            return myInstance;
        }

        private TALVARIAMainConfiguration()
        {
            // INI_LOCATION must be set and end with a separator before this runs, as
            // Program.setEnvironment ensures.
            ini = new IniFile(Environment.GetEnvironmentVariable("INI_LOCATION") + INI_FILE_NAME);
            // Flags are true only for the value 1; for example vdiMode=2 reads as false.
            vdiMode = readInt("INIT", "vdiMode", 0) == 1;
            pbxAddress = ini.IniReadValue("INIT", "targetPBXAddr", "127.0.0.1");
            // Without its own entry, the TFTP address is the PBX address.
            tftpAddress = ini.IniReadValue("INIT", "tftpAddr", pbxAddress);
            protectedMode = readInt("INIT", "protectedMode", 0) == 1;
            sharedMode = readInt("INIT", "sharedMode", 0);
            aom1type = readInt("INIT", "aom1type", 3);
            nbAoms = readInt("INIT", "nbAoms", 0);
            fsneenabled = readInt("INIT", "fsneEnabled", 0);
            tftpHttpsOrder = readInt("INIT", "tftpHttpsOrder", 0);
            httpsPort = ini.IniReadValue("INIT", "httpsPort", "443");
            lanpbxPath = ini.IniReadValue("INIT", "lanpbxPath", "");
            bypassHostnameCheck = readInt("INIT", "bypassHostnameCheck", 0);
            certificateName = ini.IniReadValue("INIT", "certificateName", "");
            usePassword = readInt("INIT", "usePassword", 0) == 1;
            vdiport = readInt("VDI", "port", 8089);
            vdisecure = readInt("VDI", "secure", 0);
            vdisecuritylevel = readInt("VDI", "securityLevel", 0);
            // Only the exact text DARK selects the dark theme; any other value, including lower
            // case, gives LIGHT.
            theme = ini.IniReadValue("GUI", "Theme", "LIGHT") == "DARK" ? guiThemes.DARK : guiThemes.LIGHT;
        }

        /// <summary>
        /// A missing or non-numeric value gives def.
        /// </summary>
        private int readInt(string section, string key, int def)
        {
            int value;
            // Example: "12" gives 12, "-1" gives -1, and "abc" or a missing key, read as empty,
            // gives def.
            return int.TryParse(ini.IniReadValue(section, key, ""), out value) ? value : def;
        }

        public int getNbConfiguredAoms()
        {
            return nbAoms;
        }
    }
}
