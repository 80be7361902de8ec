/*
 * Builds the request that reports a failed call. It carries the softphone id and request id plus
 * the call id, the conference id and a reason text. After the setters fill the fields, write sends
 * the XML as lines to a TextWriter and showInUI adds the same lines to a display list. send
 * serializes the whole object onto a connected socket through CXMLUtilities.sendObject, using the
 * element names in the field attributes. Through IXMLMessageInterface it reports itself as a
 * request with an empty response id.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Collections.Generic;


namespace BravaRio
{
    [XmlRoot("ReqCallFailed")]
    public class CReqCallFailed : IXMLMessageInterface, IDisposable
    {
	    [XmlElement("SFID", IsNullable=false)] 	    public string m_hStrSoftPhoneId;
	    [XmlElement("ReqID", IsNullable=false)] 	public string m_hStrRequestId;
        [XmlElement("CallID", IsNullable = false)]  public string m_hStrCallID;
        [XmlElement("ConfID", IsNullable = false)]  public string m_hStrConfID;
        [XmlElement("Reason", IsNullable = false)]  public string m_hStrReason;

	    /// <summary>
	    /// Each field starts empty instead of null. With IsNullable=false, XmlSerializer leaves out
	    /// a null member, so a never-set CallID, ConfID or Reason is still serialized as an empty
	    /// element. XmlSerializer also needs this public parameterless constructor.
	    /// </summary>
	    public CReqCallFailed()
        {
            m_hStrRequestId = string.Empty;
            m_hStrSoftPhoneId = string.Empty;
            m_hStrCallID = string.Empty;
            m_hStrConfID = string.Empty;
            m_hStrReason = string.Empty;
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
        public void setConfID(string f_hStrConfID)
        {
            m_hStrConfID = f_hStrConfID;
        }
        public void setReason(string f_hStrReason)
        {
            m_hStrReason = f_hStrReason;
        }

        /// <summary>
        /// The elements come out in this fixed order: SFID, ReqID, CallID, ConfID, Reason. Values
        /// are formatted in unescaped, so a reason text containing '&amp;' or '&lt;' gives text
        /// that an XML parser would reject. For example, with CallID "c5" and an empty ConfID the
        /// middle lines are &lt;CallID&gt;c5&lt;/CallID&gt; and &lt;ConfID&gt;&lt;/ConfID&gt;.
        /// </summary>
        public virtual void write(TextWriter f_hWriter)
        {
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hWriter.WriteLine(string.Format("<{0}>", "ReqCallFailed"));
            f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
            f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));
            f_hWriter.WriteLine(string.Format("<CallID>{0}</CallID>", m_hStrCallID));
            f_hWriter.WriteLine(string.Format("<ConfID>{0}</ConfID>", m_hStrConfID));
            f_hWriter.WriteLine(string.Format("<Reason>{0}</Reason>", m_hStrReason));
            f_hWriter.WriteLine(string.Format("</{0}>", "ReqCallFailed"));
        }

        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            // When the list is null the method returns before adding anything, so the caller's
            // display simply gets no lines.
            if (f_hStrSentString == null)
                return;
            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(string.Format("<{0}>", "ReqCallFailed"));
            f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>",
                                                m_hStrSoftPhoneId));
            f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>",
                                                m_hStrRequestId));
            f_hStrSentString.Add(string.Format("<CallID>{0}</CallID>",
                                                m_hStrCallID));
            f_hStrSentString.Add(string.Format("<ConfID>{0}</ConfID>",
                                                m_hStrConfID));
            f_hStrSentString.Add(string.Format("<Reason>{0}</Reason>",
                                                m_hStrReason));
            f_hStrSentString.Add(string.Format("</{0}>", "ReqCallFailed"));
        }

        /// <summary>
        /// A null or disconnected socket never reaches sendObject. Instead the message is set to
        /// the last Win32 error code as a decimal string, and the expression returns false whatever
        /// that code is. On a connected socket, success and the message text both come from
        /// sendObject.
        /// </summary>
        public virtual bool send(Socket f_hClientSocket, ref string f_hStrMessage)
        {
            return ((f_hClientSocket != null) && f_hClientSocket.Connected)
                        ? CXMLUtilities.sendObject(f_hClientSocket, this,
                                typeof(CReqCallFailed), ref f_hStrMessage) 
                        : ((f_hStrMessage = Marshal.GetLastWin32Error().ToString().ToUpper()) != null)
                                && false;
        }

        public virtual bool isSuccessful()
        {
	        // Always true for this type, whatever the field values hold.
	        return true;
        }

        public virtual string getSoftphoneID()
        {
	        return m_hStrSoftPhoneId;
        }

        public virtual bool isReqIDValid()
        {
            // Treats null and "" alike as invalid. The check only tests whether an id is present
            // and does not look at its format.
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
            // Dispose(true) runs first, and then finalization is suppressed, so the finalizer's
            // Dispose(false) path is skipped for an object already disposed.
            GC.SuppressFinalize(this);
        }

        ~CReqCallFailed()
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
