/*
 * Shared definitions of the XML messages of the SDK core: the interface all message classes
 * implement, their categories and routing types, the support strings, the serializing half of
 * CXMLUtilities, and the two core events that have no class of their own elsewhere
 * (EvtSocketConnected and EvtListenerClosed).
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace XmlDefines
{
    /// <summary>
    /// Category a message reports through getXmlMessageCategory.
    /// </summary>
    public enum XmlMessageCategory
    {
        INVALID,
        Event,
        CATEGORY_EVENT,
        MSG_CAT_SOFT_PHONE,
        XMLMessageCategoryReceived,
        XML_MESSAGE_CATEGORY_DIALOG,
        XML_MESSAGE_CATEGORY_NOTIFICATION,
        XML_MESSAGE_CATEGORY_RESPONSE,
        XML_MESSAGE_CATEGORY_UPDATE,
        XML_MESSAGE_CONTROL,
        XML_MESSAGE_INDICATION,
        XML_MESSAGE_RESULT,
        XML_MSG_CATEGORY_CLIENT_REQ,
        XML_MSG_CATEGORY_SERVER_RESP,
        XML_MSG_REQ,
        XMT__ACK_MSG,
        CALL_CONTROL_ACK_MSG
    }

    /// <summary>
    /// Group of a received message, by which the core routes it.
    /// </summary>
    public enum XMLMessageType
    {
        XMLMT_NONE,
        XMLMT_LOGGING,
        XMLMT_CALLCONTROL,
        XMLMT_CONNECTIONTERMINATION,
        XMLMT_CALLREDIRECTION
    }

    /// <summary>
    /// Texts of the support flags of ReqEstablishConnection (MuteSupport, RedialSupport ...).
    /// </summary>
    public class CXMLDefines
    {
        public const string ACTION_SUPPORTED_STRING = "Yes";
        public const string ACTION_NOT_SUPPORTED_STRING = "No";
    }
}

namespace BravaRio
{
    /// <summary>
    /// Members every XML message class implements.
    /// </summary>
    public interface IXMLMessageInterface
    {
        void write(TextWriter f_hWriter);
        void showInUI(ref List<string> f_hStrSentString);
        bool send(Socket f_hClientSocket, ref string f_hStrMessage);
        bool isSuccessful();
        string getSoftphoneID();
        bool isReqIDValid();
        XmlDefines.XmlMessageCategory getXmlMessageCategory();
        string getRequestID();
        string getResponseID();
    }

    public static partial class CXMLUtilities
    {
        /// <summary>
        /// Return codes of the acknowledgements; success is 0.
        /// </summary>
        public enum eDeviceConnectionResult
        {
            DEVICE_CONNECTION_RESULT_SUCCESS = 0
        }

        /// <summary>
        /// Serializes the object as the given type (its XmlRoot and XmlElement names) into a stream
        /// of UTF-8 XML, positioned at its start.
        /// </summary>
        public static MemoryStream serializeObject(object f_hObject, Type f_hObjectType)
        {
            MemoryStream l_hMemoryObj = new MemoryStream();
            XmlSerializer l_hSerializer = new XmlSerializer(f_hObjectType);
            l_hSerializer.Serialize(l_hMemoryObj, f_hObject);
            l_hMemoryObj.Position = 0;
            return l_hMemoryObj;
        }
    }

    /// <summary>
    /// Event the core sends to a softphone as soon as its socket is accepted.
    /// </summary>
    [XmlRoot("EvtSocketConnected")]
    public class CEvtSocketConnected : IXMLMessageInterface
    {
        public byte[] getMessageString()
        {
            return CXMLUtilities.serializeObject(this, typeof(CEvtSocketConnected)).ToArray();
        }

        public virtual void write(TextWriter f_hWriter)
        {
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hWriter.WriteLine("<EvtSocketConnected></EvtSocketConnected>");
        }

        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            if (null == f_hStrSentString) return;
            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add("<EvtSocketConnected></EvtSocketConnected>");
        }

        public virtual bool send(Socket f_hClientSocket, ref string f_hStrMessage)
        {
            return CXMLUtilities.sendObject(f_hClientSocket, this, typeof(CEvtSocketConnected), ref f_hStrMessage);
        }

        public virtual bool isSuccessful() { return true; }
        public virtual string getSoftphoneID() { return string.Empty; }
        public virtual bool isReqIDValid() { return true; }
        public virtual XmlDefines.XmlMessageCategory getXmlMessageCategory() { return XmlDefines.XmlMessageCategory.CATEGORY_EVENT; }
        public virtual string getRequestID() { return string.Empty; }
        public virtual string getResponseID() { return string.Empty; }
    }

    /// <summary>
    /// Event the core sends to every connected softphone when it closes its listener.
    /// </summary>
    [XmlRoot("EvtListenerClosed")]
    public class CEvtListenerClosed : IXMLMessageInterface
    {
        [XmlElement("Reason", IsNullable = false)]
        public string m_hStrReason;

        public CEvtListenerClosed()
        {
            m_hStrReason = string.Empty;
        }

        public void setReason(string f_hStrReason)
        {
            m_hStrReason = f_hStrReason;
        }

        public byte[] getMessageString()
        {
            return CXMLUtilities.serializeObject(this, typeof(CEvtListenerClosed)).ToArray();
        }

        public virtual void write(TextWriter f_hWriter)
        {
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hWriter.WriteLine(string.Format("<EvtListenerClosed><Reason>{0}</Reason></EvtListenerClosed>", m_hStrReason));
        }

        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            if (null == f_hStrSentString) return;
            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(string.Format("<EvtListenerClosed><Reason>{0}</Reason></EvtListenerClosed>", m_hStrReason));
        }

        public virtual bool send(Socket f_hClientSocket, ref string f_hStrMessage)
        {
            return CXMLUtilities.sendObject(f_hClientSocket, this, typeof(CEvtListenerClosed), ref f_hStrMessage);
        }

        public virtual bool isSuccessful() { return true; }
        public virtual string getSoftphoneID() { return string.Empty; }
        public virtual bool isReqIDValid() { return true; }
        public virtual XmlDefines.XmlMessageCategory getXmlMessageCategory() { return XmlDefines.XmlMessageCategory.CATEGORY_EVENT; }
        public virtual string getRequestID() { return string.Empty; }
        public virtual string getResponseID() { return string.Empty; }
    }
}
