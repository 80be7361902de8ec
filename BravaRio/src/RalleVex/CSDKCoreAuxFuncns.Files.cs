using System;
using System.IO;
using System.Xml;

using PelteZaSFSDKDataManager;
using PelteZaSFSDKAppDefs;

namespace RalleVex
{
    ///<summary>The file helpers of CSDKCoreAuxFuncns: the user's settings file and the softphone
    ///info file.</summary>
    static partial class CSDKCoreAuxFuncns
    {
        ///<summary>Copies the settings file that ships beside the program to the user's folder,
        ///unless the user already has one (which keeps a port stored earlier).</summary>
        public static void copyPDSfilePrgDataToLocalUser()
        {
            string l_hStrUserPDSFile = CSDKDataManager.getPDSFileName();

            Directory.CreateDirectory(CCommonUtilities.getSDKUserFolder());
            if (!File.Exists(l_hStrUserPDSFile))
            {
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(CSDKCoreAuxFuncns).Assembly.Location), CSDKStringDefines.PDS_FILENAME),
                          l_hStrUserPDSFile);
            }
        }//public static void copyPDSfilePrgDataToLocalUser()

        ///<summary>Adds the softphone to the info file, or updates its entry of the same ID.</summary>
        public static void storeVSFInfoInFile(int f_nNewSFID, string f_hStrSFName, string f_hStrIconPath)
        {
            string l_hStrVSFInfoFileName = getVSFInfoFileName();
            XmlDocument l_hXmlDocument = new XmlDocument();

            if (!File.Exists(l_hStrVSFInfoFileName))
            {
                createDefaultVSFInfoFile();
            }
            l_hXmlDocument.Load(l_hStrVSFInfoFileName);

            XmlElement l_hSFNode = isSFInfoAdded(l_hXmlDocument, f_nNewSFID) as XmlElement;
            if (null == l_hSFNode)
            {
                l_hSFNode = l_hXmlDocument.CreateElement(CSDKPDSStrings.VSFINFO_SF_NODE);
                l_hSFNode.SetAttribute(CSDKPDSStrings.VSFINFO_SFID_ATTRIBUTE, f_nNewSFID.ToString());
                l_hXmlDocument.DocumentElement.AppendChild(l_hSFNode);
            }
            l_hSFNode.SetAttribute(CSDKPDSStrings.VSFINFO_SFNAME_ATTRIBUTE, f_hStrSFName);
            l_hSFNode.SetAttribute(CSDKPDSStrings.VSFINFO_SFICON_ATTRIBUTE, f_hStrIconPath);
            l_hXmlDocument.Save(l_hStrVSFInfoFileName);
        }//public static void storeVSFInfoInFile(...)

        ///<summary>Removes the softphone's entry from the info file.</summary>
        public static void removeVSFInfoFromFile(int f_nSFID)
        {
            string l_hStrVSFInfoFileName = getVSFInfoFileName();
            XmlDocument l_hXmlDocument = new XmlDocument();

            if (!File.Exists(l_hStrVSFInfoFileName))
            {
                return;
            }
            l_hXmlDocument.Load(l_hStrVSFInfoFileName);

            XmlNode l_hSFNode = isSFInfoAdded(l_hXmlDocument, f_nSFID);
            if (null != l_hSFNode)
            {
                l_hSFNode.ParentNode.RemoveChild(l_hSFNode);
                l_hXmlDocument.Save(l_hStrVSFInfoFileName);
            }
        }//public static void removeVSFInfoFromFile(...)
    }
}
