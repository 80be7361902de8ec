/*
 * Builds the request that reports an incoming call accepted under do-not-disturb. Its fields are
 * the same as the normal accepted request, but its XML root element is ReqDNDIncomingCallAccepted.
 * The setters fill public fields, and then write and showInUI format them as XML lines for a
 * writer or a display list. send gives the object to CXMLUtilities.sendObject, which serializes it
 * by the field attributes onto a connected socket. The interface methods mark it as a request
 * whose response id is always empty.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Collections.Generic;


namespace BravaRio
{
    /// <summary>
    /// The root element name differs from the class name, and it is this element name that appears
    /// in both the serialized and the hand-written output.
    /// </summary>
    [XmlRoot("ReqDNDIncomingCallAccepted")]
    public class CReqInDNDCallAccepted : IXMLMessageInterface, IDisposable
    {
	    [XmlElement("SFID", IsNullable=false)] 	    public string m_hStrSoftPhoneId;
	    [XmlElement("ReqID", IsNullable=false)] 	public string m_hStrRequestId;
        [XmlElement("CallID", IsNullable= false)]   public string m_hStrCallID;
        [XmlElement("HSSTATUS", IsNullable = false)] public string m_hStrHSStatus;

	    /// <summary>
	    /// Every field is set to an empty string so that none of them is dropped at serialization,
	    /// because XmlSerializer omits null members when IsNullable is false.
	    /// </summary>
	    public CReqInDNDCallAccepted()
        {
            m_hStrRequestId = string.Empty;
            m_hStrSoftPhoneId = string.Empty;
            m_hStrCallID = string.Empty;
            m_hStrHSStatus = string.Empty;
        }

        public void setRequestID(string f_hStrRequestID)
        {
            m_hStrRequestId = f_hStrRequestID;
        }

        public void setSoftphoneID(string f_hStrSoftPhoneId)
        {
            m_hStrSoftPhoneId = f_hStrSoftPhoneId;
        }
        public void setHSStatus(string f_hStrHSStatus)
        {
            m_hStrHSStatus = f_hStrHSStatus; 
        }

        public void setCallID(string f_hStrCallID)
        {
            m_hStrCallID = f_hStrCallID; 
        }

        /// <summary>
        /// Each element is written on its own line in the order SFID, ReqID, CallID, HSSTATUS.
        /// Values go in exactly as stored, so they need to be free of XML markup characters for the
        /// result to parse.
        /// </summary>
        public virtual void write(TextWriter f_hWriter)
        {
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hWriter.WriteLine(string.Format("<{0}>", "ReqDNDIncomingCallAccepted"));
            f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
            f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));
            f_hWriter.WriteLine(string.Format("<CallID>{0}</CallID>", m_hStrCallID));
            f_hWriter.WriteLine(string.Format("<HSSTATUS>{0}</HSSTATUS>", m_hStrHSStatus));
            f_hWriter.WriteLine(string.Format("</{0}>", "ReqDNDIncomingCallAccepted"));
        }


        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            if (f_hStrSentString == null)
                return;
            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(string.Format("<{0}>", "ReqDNDIncomingCallAccepted"));
            f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>",
                                                m_hStrSoftPhoneId));
            f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>",
                                                m_hStrRequestId));
            f_hStrSentString.Add(string.Format("<CallID>{0}</CallID>",
                                                m_hStrCallID));
            f_hStrSentString.Add(string.Format("</{0}>", "ReqDNDIncomingCallAccepted"));
        }

        public virtual bool send(Socket f_hClientSocket, ref string f_hStrMessage)
        {
            // The send path runs only with a non-null socket whose Connected flag is true.
            // Otherwise the message is set to the last Win32 error code as text, and the && false
            // forces a false return.
            return ((f_hClientSocket != null) && f_hClientSocket.Connected)
                        ? CXMLUtilities.sendObject(f_hClientSocket, this,
                                typeof(CReqInDNDCallAccepted), ref f_hStrMessage) 
                        : ((f_hStrMessage = Marshal.GetLastWin32Error().ToString().ToUpper()) != null)
                                && false;
        }

        public virtual bool isSuccessful()
        {
	        return true;
        }

        public virtual string getSoftphoneID()
        {
	        return m_hStrSoftPhoneId;
        }

        public virtual bool isReqIDValid()
        {
            // Returns false when the request id is null or "". A whitespace-only id still counts
            // as valid.
            return string.IsNullOrEmpty(m_hStrRequestId) ? false : true;
        }

        public virtual XmlDefines.XmlMessageCategory getXmlMessageCategory()
        {
	        // The category is fixed at XML_MSG_REQ, the same value every other message in this
	        // group returns.
	        return XmlDefines.XmlMessageCategory.XML_MSG_REQ;
        }

        public virtual string getRequestID()
        {
	        return m_hStrRequestId;
        }

        public virtual string getResponseID()
        {
	        return String.Empty;
        }

        // Dispose() calls Dispose(true)
        public void Dispose()
        {
            Dispose(true);
            // Because finalization is suppressed here, the finalizer's Dispose(false) call is
            // reached only by objects that were not disposed explicitly.
            GC.SuppressFinalize(this);
        }

        ~CReqInDNDCallAccepted()
        {
            // Finalizer calls Dispose(false)
            Dispose(false);
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // free managed resources
            }
        }

    }
}
