/*
 * Builds the request that reports an incoming call as accepted. It carries the call id and an
 * HSSTATUS value along with the softphone and request ids. The setters, which may be called in any
 * order, fill public fields that XmlSerializer reads when send passes the object to
 * CXMLUtilities.sendObject over a connected socket. write and showInUI build XML text by hand from
 * the same fields, for a TextWriter and for a display list. Through IXMLMessageInterface it is
 * identified as a request with no response id.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Collections.Generic;


namespace BravaRio
{
    [XmlRoot("ReqInCallAccepted")]
    public class CReqInCallAccepted : IXMLMessageInterface, IDisposable
    {
	    [XmlElement("SFID", IsNullable=false)] 	    public string m_hStrSoftPhoneId;
	    [XmlElement("ReqID", IsNullable=false)] 	public string m_hStrRequestId;
        [XmlElement("CallID", IsNullable= false)]   public string m_hStrCallID;
        /// <summary>
        /// HSSTATUS is taken as an opaque string. Nothing here checks or interprets its value, and
        /// it is serialized under the upper-case element name shown.
        /// </summary>
        [XmlElement("HSSTATUS", IsNullable = false)] public string m_hStrHSStatus;

	    /// <summary>
	    /// The fields default to empty strings so that XmlSerializer, which with IsNullable=false
	    /// skips null members, still writes each element, although empty.
	    /// </summary>
	    public CReqInCallAccepted()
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
        /// The output runs SFID, ReqID, CallID, HSSTATUS inside ReqInCallAccepted. Values are
        /// inserted unescaped, so for example CallID "9" and HSSTATUS "1" give
        /// &lt;CallID&gt;9&lt;/CallID&gt; and &lt;HSSTATUS&gt;1&lt;/HSSTATUS&gt;.
        /// </summary>
        public virtual void write(TextWriter f_hWriter)
        {
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hWriter.WriteLine(string.Format("<{0}>", "ReqInCallAccepted"));
            f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
            f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));
            f_hWriter.WriteLine(string.Format("<CallID>{0}</CallID>", m_hStrCallID));
            f_hWriter.WriteLine(string.Format("<HSSTATUS>{0}</HSSTATUS>", m_hStrHSStatus));
            f_hWriter.WriteLine(string.Format("</{0}>", "ReqInCallAccepted"));
        }


        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            // A null list returns at once. Otherwise the lines are appended after anything the
            // list already holds.
            if (f_hStrSentString == null)
                return;
            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(string.Format("<{0}>", "ReqInCallAccepted"));
            f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>",
                                                m_hStrSoftPhoneId));
            f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>",
                                                m_hStrRequestId));
            f_hStrSentString.Add(string.Format("<CallID>{0}</CallID>",
                                                m_hStrCallID));
            f_hStrSentString.Add(string.Format("</{0}>", "ReqInCallAccepted"));
        }

        public virtual bool send(Socket f_hClientSocket, ref string f_hStrMessage)
        {
            // Returns sendObject's result only when the socket exists and reports Connected. In
            // every other case the message becomes the last Win32 error code in decimal and the
            // result is false.
            return ((f_hClientSocket != null) && f_hClientSocket.Connected)
                        ? CXMLUtilities.sendObject(f_hClientSocket, this,
                                typeof(CReqInCallAccepted), ref f_hStrMessage) 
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
            // Both a null id and an empty id fail the check. The constructor's default therefore
            // counts as invalid until setRequestID gets a non-empty value.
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
	        return String.Empty;
        }

        // Dispose() calls Dispose(true)
        public void Dispose()
        {
            Dispose(true);
            // Explicit disposal suppresses finalization, so Dispose(false) from the finalizer runs
            // only for objects that were never disposed.
            GC.SuppressFinalize(this);
        }

        ~CReqInCallAccepted()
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
