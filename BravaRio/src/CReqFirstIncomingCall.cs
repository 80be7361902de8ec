/*
 * Builds the request message for a first incoming call, which carries the same softphone id,
 * request id, call id and caller name as an ordinary incoming-call request. XmlSerializer sees it
 * under its own root element. The hand-written output of write and showInUI uses the tag given in
 * those methods. Callers set the fields, then either render the text for logging or display, or
 * call send to have CXMLUtilities.sendObject serialize the object onto a connected socket. The
 * interface methods report it as a request with an empty response id.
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
    /// This root name is what sendObject's serializer gives the outgoing document element, since it
    /// is passed typeof(CReqFirstIncomingCall).
    /// </summary>
    [XmlRoot("ReqFirstIncomingCall")]
    public class CReqFirstIncomingCall : IXMLMessageInterface, IDisposable
    {
	    [XmlElement("SFID", IsNullable=false)] 	    public string m_hStrSoftPhoneId;
	    [XmlElement("ReqID", IsNullable=false)] 	public string m_hStrRequestId;
        [XmlElement("CallID", IsNullable = false)]  public string m_hStrCallID;
        [XmlElement("CallerName", IsNullable = false)]  public string m_hStrCallerName;

	    /// <summary>
	    /// The fields start empty rather than null. A null field with IsNullable=false would be
	    /// left out of the serialized output completely, while an empty one still appears as an
	    /// empty element.
	    /// </summary>
	    public CReqFirstIncomingCall()
        {
            m_hStrRequestId = string.Empty;
            m_hStrSoftPhoneId = string.Empty;
            m_hStrCallID = string.Empty;
            m_hStrCallerName = string.Empty;
        }

        public void setRequestID(string f_hStrRequestID)
        {
            m_hStrRequestId = f_hStrRequestID;
        }

        public void setSoftphoneID(string f_hStrSoftPhoneId)
        {
            m_hStrSoftPhoneId = f_hStrSoftPhoneId;
        }
        public void setCallID(string f_hStrCallID)
        {
            m_hStrCallID = f_hStrCallID;
        }
        public void setCallerName(string f_hStrCallerName)
        {
            m_hStrCallerName = f_hStrCallerName;
        }

        /// <summary>
        /// Six WriteLine calls produce the declaration, the opening tag, four elements and the
        /// closing tag. The values are not escaped, so for example CallerName "X&lt;Y" gives text
        /// that does not parse as XML.
        /// </summary>
        public virtual void write(TextWriter f_hWriter)
        {
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hWriter.WriteLine(string.Format("<{0}>", "ReqFirstIncomingCall"));
            f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
            f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));
            f_hWriter.WriteLine(string.Format("<CallID>{0}</CallID>", m_hStrCallID));
            f_hWriter.WriteLine(string.Format("<CallerName>{0}</CallerName>", m_hStrCallerName));
            f_hWriter.WriteLine(string.Format("</{0}>", "ReqFirstIncomingCall"));
        }

        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            if (f_hStrSentString == null)
                return;
            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(string.Format("<{0}>", "ReqFirstIncomingCall"));
            f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>",
                                                m_hStrSoftPhoneId));
            f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>",
                                                m_hStrRequestId));
            f_hStrSentString.Add(string.Format("<CallID>{0}</CallID>",
                                                m_hStrCallID));
            f_hStrSentString.Add(string.Format("<CallerName>{0}</CallerName>",
                                                m_hStrCallerName));
            f_hStrSentString.Add(string.Format("</{0}>", "ReqFirstIncomingCall"));
        }

        public virtual bool send(Socket f_hClientSocket, ref string f_hStrMessage)
        {
            // The socket must be non-null and connected before sendObject is tried. If not, the
            // message holds the last Win32 error code as a string and the method returns false.
            return ((f_hClientSocket != null) && f_hClientSocket.Connected)
                        ? CXMLUtilities.sendObject(f_hClientSocket, this,
                                typeof(CReqFirstIncomingCall), ref f_hStrMessage) 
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
            // This is the only check of the request id here. Null and "" both give false, and any
            // other string gives true.
            return string.IsNullOrEmpty(m_hStrRequestId) ? false : true;
        }

        public virtual XmlDefines.XmlMessageCategory getXmlMessageCategory()
        {
	        // Every message in this group returns XML_MSG_REQ, which is what lets a caller tell
	        // requests apart from other categories.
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
            // SuppressFinalize runs after Dispose(true), so an object that was disposed explicitly
            // is not passed through the finalizer later.
            GC.SuppressFinalize(this);
        }

        ~CReqFirstIncomingCall()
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
