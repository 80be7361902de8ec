/*
 * Builds the request that announces an incoming call, with the call id and the caller's name
 * alongside the softphone and request ids. The fields are public so that XmlSerializer can reach
 * them. The setters fill them, and then write, showInUI and send each read them. write produces
 * XML lines on a TextWriter and showInUI collects them in a list for display. send hands the
 * object to CXMLUtilities.sendObject for a connected socket and returns its result. As an
 * IXMLMessageInterface it is categorised as a request with no response id.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Collections.Generic;


namespace BravaRio
{
    [XmlRoot("ReqIncomingCall")]
    public class CReqIncomingCall : IXMLMessageInterface, IDisposable
    {
	    [XmlElement("SFID", IsNullable=false)] 	    public string m_hStrSoftPhoneId;
	    [XmlElement("ReqID", IsNullable=false)] 	public string m_hStrRequestId;
        [XmlElement("CallID", IsNullable = false)]  public string m_hStrCallID;
        [XmlElement("CallerName", IsNullable = false)]  public string m_hStrCallerName;

	    /// <summary>
	    /// Empty-string defaults keep every element present when the object is serialized, because
	    /// IsNullable=false makes XmlSerializer omit members that are null.
	    /// </summary>
	    public CReqIncomingCall()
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
        /// The caller name is inserted verbatim, so a name such as "A &amp; B" appears with a raw
        /// ampersand. The line order is declaration, root, SFID, ReqID, CallID, CallerName, closing
        /// tag.
        /// </summary>
        public virtual void write(TextWriter f_hWriter)
        {
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hWriter.WriteLine(string.Format("<{0}>", "ReqIncomingCall"));
            f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
            f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));
            f_hWriter.WriteLine(string.Format("<CallID>{0}</CallID>", m_hStrCallID));
            f_hWriter.WriteLine(string.Format("<CallerName>{0}</CallerName>", m_hStrCallerName));
            f_hWriter.WriteLine(string.Format("</{0}>", "ReqIncomingCall"));
        }

        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            // A null list makes this a no-op. Otherwise one string is appended per XML line, so
            // existing entries stay in front of the new ones.
            if (f_hStrSentString == null)
                return;
            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(string.Format("<{0}>", "ReqIncomingCall"));
            f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>",
                                                m_hStrSoftPhoneId));
            f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>",
                                                m_hStrRequestId));
            f_hStrSentString.Add(string.Format("<CallID>{0}</CallID>",
                                                m_hStrCallID));
            f_hStrSentString.Add(string.Format("<CallerName>{0}</CallerName>",
                                                m_hStrCallerName));
            f_hStrSentString.Add(string.Format("</{0}>", "ReqIncomingCall"));
        }

        /// <summary>
        /// On the failure path the message receives Marshal.GetLastWin32Error as text, for example
        /// "0" when no error is recorded. The call still returns false, because the comparison with
        /// null is joined to false by &amp;&amp;.
        /// </summary>
        public virtual bool send(Socket f_hClientSocket, ref string f_hStrMessage)
        {
            return ((f_hClientSocket != null) && f_hClientSocket.Connected)
                        ? CXMLUtilities.sendObject(f_hClientSocket, this,
                                typeof(CReqIncomingCall), ref f_hStrMessage) 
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
            // Returns false for null or empty. Any other id, including whitespace, counts as
            // valid.
            return string.IsNullOrEmpty(m_hStrRequestId) ? false : true;
        }

        public virtual XmlDefines.XmlMessageCategory getXmlMessageCategory()
        {
	        return XmlDefines.XmlMessageCategory.XML_MSG_REQ;
        }

        public virtual string getRequestID()
        {
	        return m_hStrRequestId;
        }

        public virtual string getResponseID()
        {
	        // Request messages carry no response id, so this returns an empty string rather than
	        // null.
	        return String.Empty;
        }

        // Dispose() calls Dispose(true)
        public void Dispose()
        {
            Dispose(true);
            // After the object is disposed explicitly, SuppressFinalize removes it from
            // finalization, and the finalizer's call to Dispose(false) no longer happens.
            GC.SuppressFinalize(this);
        }

        ~CReqIncomingCall()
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
