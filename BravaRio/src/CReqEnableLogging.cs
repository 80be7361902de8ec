/*
 * Builds the request that turns logging on and can render it in three ways. write prints XML lines
 * to a TextWriter, showInUI appends lines to a caller's list, and send passes the object itself to
 * CXMLUtilities.sendObject, which serializes it through the XmlSerializer attributes on the
 * fields. All three read the fields at call time, so callers run the setters first. The getters
 * and the category method let generic code handle it through IXMLMessageInterface as a request
 * with no response id.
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
    /// XmlRoot sets the document element name that XmlSerializer uses, and the hand-written text
    /// uses the same tag.
    /// </summary>
    [XmlRoot("ReqEnableLogging")]
    public class CReqEnableLogging : IXMLMessageInterface, IDisposable
    {
	    [XmlElement("ReqID", IsNullable=false)] 		    public string m_hStrRequestId;
	    [XmlElement("SFID", IsNullable=false)] 		        public string m_hStrSoftPhoneId;

        [XmlElement("LogFileName", IsNullable = false)]     public string m_hStrLogFileName;

	    /// <summary>
	    /// XmlSerializer needs a public parameterless constructor. Every field starts as an empty
	    /// string rather than null because IsNullable=false makes XmlSerializer leave out a null
	    /// field. Passing null to a setter therefore drops that element from the serialized output.
	    /// </summary>
	    public CReqEnableLogging()
        {
            m_hStrRequestId = string.Empty;
            m_hStrSoftPhoneId = string.Empty;
            m_hStrLogFileName = string.Empty;
        }

        public void setRequestID(string f_hStrRequestID)
        {
            m_hStrRequestId = f_hStrRequestID;
        }

        public void setSoftphoneID(string f_hStrSoftPhoneId)
        {
            m_hStrSoftPhoneId = f_hStrSoftPhoneId;
        }

        public void setLogFileName(string f_hStrLogFileName)
        {
            m_hStrLogFileName = f_hStrLogFileName;
        }

        /// <summary>
        /// string.Format inserts the values unchanged, so the text is well-formed XML only while
        /// they hold no '&lt;' or '&amp;'. For example, with SFID "7" and ReqID "12" the body lines
        /// are &lt;SFID&gt;7&lt;/SFID&gt; and then &lt;ReqID&gt;12&lt;/ReqID&gt;.
        /// </summary>
        public virtual void write(TextWriter f_hWriter)
        {
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hWriter.WriteLine(string.Format("<{0}>", "ReqEnableLogging"));
            f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
            f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));
            f_hWriter.WriteLine(string.Format("<LogFileName>{0}</LogFileName>", m_hStrLogFileName));
            f_hWriter.WriteLine(string.Format("</{0}>", "ReqEnableLogging"));
        }

        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            // A null list is ignored without an exception. The list is passed by ref but is never
            // reassigned here.
            if (f_hStrSentString == null)
                return;
            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(string.Format("<{0}>", "ReqEnableLogging"));
            f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>",
                                                m_hStrSoftPhoneId));
            f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>",
                                                m_hStrRequestId));
            f_hStrSentString.Add(string.Format("<LogFileName>{0}</LogFileName>",
                                                m_hStrLogFileName));
            f_hStrSentString.Add(string.Format("</{0}>", "ReqEnableLogging"));
        }

        /// <summary>
        /// Only a non-null, connected socket reaches sendObject, and its result is returned as is.
        /// Otherwise the last Win32 error code is written into the message as decimal text. The
        /// assignment is compared with null only so it can sit inside the expression, and the
        /// trailing &amp;&amp; false makes that branch always return false.
        /// </summary>
        public virtual bool send(Socket f_hClientSocket, ref string f_hStrMessage)
        {
            return ((f_hClientSocket != null) && f_hClientSocket.Connected)
                        ? CXMLUtilities.sendObject(f_hClientSocket, this,
                                typeof(CReqEnableLogging), ref f_hStrMessage) 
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
            // Returns false for both null and empty, so a request built by the constructor that
            // never had setRequestID called fails this check.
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
            // SuppressFinalize keeps the finalizer from running Dispose(false) again on an object
            // that is already disposed.
            GC.SuppressFinalize(this);
        }

        ~CReqEnableLogging()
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
