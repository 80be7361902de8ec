/*
 * Holds the acknowledgement for an outgoing call: a softphone ID, request ID, call ID and integer
 * return code in public fields. The constructor sets empty IDs and the success code, and the set
 * methods then fill in the values. The message can be written as XML lines to a TextWriter, added
 * line by line to a list for display, or sent on a connected Socket through
 * CXMLUtilities.sendObject. The checks isSuccessful and isReqIDValid read the fields as they are
 * at call time.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Net.Sockets;
using System.IO;
using BravaRio;

namespace BravaRio
{
    /// <summary>
    /// The root element name and the XmlElement names on the fields give the XML names an
    /// XmlSerializer uses for this type, and they match the tags written by hand in write and
    /// showInUI. Setting IsNullable to false means a null string field is omitted from serialized
    /// output rather than emitted as nil.
    /// </summary>
    [XmlRoot("AckOutgoingCall")]
    public class CAckOutgoingCall : IXMLMessageInterface, IDisposable
    {
        
        /// <summary>
        /// Soft phone ID
        /// </summary>
        [XmlElement("SFID", IsNullable = false)]
        public string m_hStrSoftPhoneId;
        
        /// <summary>
        /// Request ID this 
        /// </summary>
        [XmlElement("ReqID", IsNullable = false)]
        public string m_hStrRequestId;
        
        /// <summary>
        /// Call ID
        /// </summary>
        [XmlElement("CallID", IsNullable = false)]
        public string m_hStrCallID;
        
        /// <summary>
        /// Return Code
        /// </summary>
        [XmlElement("ReturnCode")]
        public int m_nReturnCode;
        
        /// <summary>
        /// Default Constructor
        /// </summary>
        public CAckOutgoingCall()
        {
            // Empty strings keep every ID element present when write or showInUI builds the lines,
            // and keep isReqIDValid false until a request ID is set.
            m_hStrSoftPhoneId  = string.Empty; ;
            m_hStrRequestId = string.Empty;
            m_hStrCallID    = string.Empty;
            // With success as the default, isSuccessful returns true unless a different code is
            // stored later.
            m_nReturnCode   = (int)CXMLUtilities.eDeviceConnectionResult.DEVICE_CONNECTION_RESULT_SUCCESS;
        }

        /// <summary>
        /// Releases the managed resources of this instance.
        /// </summary>
        private void releaseResources()
        {
        }

        /// <summary>
        /// Sets the method id.
        /// </summary>
        /// <param name="f_hStrRequestID">The new method id.</param>
        /// <permission cref="System.Security.PermissionSet">
        /// Public
        /// </permission>
        public void setRequestID(string f_hStrRequestID)
        {
            // Stores exactly what is passed, so null or empty is accepted here and caught only by
            // isReqIDValid.
            m_hStrRequestId = f_hStrRequestID;
        }

        /// <summary>
        /// Sets the Softphone id.
        /// </summary>
        /// <param name="f_hStrSoftPhoneID">The new Softphone id.</param>
        /// <permission cref="System.Security.PermissionSet">
        /// Public
        /// </permission>
        public void setSoftphoneID(string f_hStrSoftPhoneId)
        {
            m_hStrSoftPhoneId = f_hStrSoftPhoneId;
        }

        /// <summary>
        /// Sets the call id.
        /// </summary>
        /// <param name="f_hStrCallID">The new call id.</param>
        /// <permission cref="System.Security.PermissionSet">
        /// Public
        /// </permission>
        public void setCallID(string f_hStrCallID)
        {
            m_hStrCallID = f_hStrCallID;
        }

        /// <summary>
        /// Sets the return code.
        /// </summary>
        /// <param name="f_nReturnCode">The new return code.</param>
        /// <permission cref="System.Security.PermissionSet">
        /// Public
        /// </permission>
        public void setReturnCode(int f_nReturnCode)
        {
            m_nReturnCode = f_nReturnCode;
        }

        /// <summary>
        /// Writes the to a specified stream.
        /// </summary>
        /// <param name="f_hWriter">The Text writer.</param>
        public virtual void write(TextWriter f_hWriter)
        {

            // A null writer ends the method immediately, with nothing written and no error
            // reported.
            if (null == f_hWriter)
                return;

            // The seven lines are emitted in fixed order, each ended by the writer's line
            // terminator. For example, softphone ID "s1" and return code 5 produce <SFID>s1</SFID>
            // and <ReturnCode>5</ReturnCode>. A null string field gives an empty element, because
            // string.Format prints null as empty.
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hWriter.WriteLine(string.Format("<{0}>",                  "AckOutgoingCall"));
            f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>",       m_hStrSoftPhoneId));
            f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>",     m_hStrRequestId));
            f_hWriter.WriteLine(string.Format("<CallID>{0}</CallID>", m_hStrCallID));
            f_hWriter.WriteLine(string.Format("<ReturnCode>{0}</ReturnCode>", m_nReturnCode));
            f_hWriter.WriteLine(string.Format("</{0}>", "AckOutgoingCall"));
        }

        /// <summary>
        /// Shows the in UI
        /// </summary>
        /// <param name="f_hStrSentString">The converted XML Message</param>
        /// <returns></returns>
        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            // A null list is left alone; otherwise new entries go after any already present.
            if (null == f_hStrSentString)
                return;
            
            // Appends the same seven lines write produces, one per entry, with no line
            // terminators.
            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(string.Format("<{0}>", "AckOutgoingCall"));
            f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>",          m_hStrSoftPhoneId));
            f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>",        m_hStrRequestId));
            f_hStrSentString.Add(string.Format("<CallID>{0}</CallID>",      m_hStrCallID));
            f_hStrSentString.Add(string.Format("<ReturnCode>{0}</ReturnCode>", m_nReturnCode));
            f_hStrSentString.Add(string.Format("</{0}>", "AckOutgoingCall"));
        }

        

        /// <summary>
        /// Sends the specified f_h client socket.
        /// </summary>
        /// <param name="f_hClientSocket">The f_h client socket.</param>
        /// <returns></returns>
        public virtual bool send(Socket f_hClientSocket, ref string f_hStrMessage)
        {
            // Null is checked before Connected so the property is never read on a null reference;
            // an unconnected socket stops the call before any send.
            if (null == f_hClientSocket || (!f_hClientSocket.Connected))
            {
                // Here the ref message carries the last Win32 error code formatted as a decimal
                // string, alongside a false result.
                f_hStrMessage = Convert.ToString(System.Runtime.InteropServices.Marshal.GetLastWin32Error()).ToUpper();
                return false;
            }
            // A connected socket defers the whole outcome, message text included, to
            // CXMLUtilities.sendObject, given this object and its concrete type.
            return CXMLUtilities.sendObject(f_hClientSocket, this, typeof(CAckOutgoingCall), ref f_hStrMessage);
        }
        /// <summary>
        /// Determines whether this instance is successful.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance is successful; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool isSuccessful()
        {
            if ((int)CXMLUtilities.eDeviceConnectionResult.DEVICE_CONNECTION_RESULT_SUCCESS == m_nReturnCode)
            {
                return true;
            }
            return false;
        }
        

        /// <summary>
        /// Gets the Softphone ID.
        /// </summary>
        /// <returns></returns>
        public virtual string getSoftphoneID()
        {
            return m_hStrSoftPhoneId;
        }

        /// <summary>
        /// Determines whether [is req ID valid].
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [is req ID valid]; otherwise, <c>false</c>.
        /// </returns>
        /// <permission cref="System.Security.PermissionSet">
        /// Public
        /// </permission>
        public virtual bool isReqIDValid()
        {
            // Only a null or empty request ID is rejected; whitespace-only text passes as valid.
            if (true == string.IsNullOrEmpty(m_hStrRequestId))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Gets getXmlMessageCategory
        /// </summary>
        /// <returns>XmlMessageCategory</returns>
        public virtual XmlDefines.XmlMessageCategory getXmlMessageCategory()
        {
            return XmlDefines.XmlMessageCategory.XMLMessageCategoryReceived;
        }

        
        /// <summary>
        /// Gets the request ID.
        /// </summary>
        /// <returns></returns>
        public virtual string getRequestID()
        {
            return m_hStrRequestId;
        }

        // Returns the response ID, if applicable(which this command is not)
        public virtual string getResponseID()
        {
            return "";
        }

        #region IDisposable Members
        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected virtual void Dispose(bool disposing)
        {

          // releaseResources has no body, so disposing leaves the message's fields unchanged.
          if (disposing) {
            // Release the managed resources you added in
            // this derived class here.
            releaseResources();
          }
        
        }
        /// <summary>
        /// Performs application defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Do not change this code.  Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
