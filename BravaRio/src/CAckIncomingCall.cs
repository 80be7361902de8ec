/*
 * Holds an acknowledgement for an incoming call: a softphone ID, request ID, call ID and integer
 * return code, kept in public fields. A caller builds the object, whose strings start empty and
 * whose return code starts at success, and fills it through the set methods. It can then write it
 * as XML text to a TextWriter, append the same lines to a list for display, or pass it over a
 * connected Socket to CXMLUtilities.sendObject. isSuccessful and isReqIDValid read those fields
 * back, so they reflect whatever the setters last stored.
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
    /// The XmlRoot name and the XmlElement names on the fields below are the element names an
    /// XmlSerializer uses for this type, and they match the tags that write and showInUI build by
    /// hand. With IsNullable = false, a null string field is left out of serialized output rather
    /// than written as a nil element.
    /// </summary>
    [XmlRoot("AckIncomingCall")]
    public class CAckIncomingCall : IXMLMessageInterface,IDisposable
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
        public CAckIncomingCall()
        {
            // Every string starts empty rather than null, so a fresh object still writes an
            // element for each ID, and isReqIDValid reports false until a request ID is set.
            m_hStrSoftPhoneId  = string.Empty; ;
            m_hStrRequestId = string.Empty;
            m_hStrCallID    = string.Empty;
            // Because the default is the success code, isSuccessful returns true for any object
            // whose return code was never set.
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
            // Stores the value as given, null or empty included; nothing is checked here, and
            // isReqIDValid is what later tells an unset request ID apart.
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
            // A null writer makes the method return without writing and without telling the
            // caller.
            if (null == f_hWriter)
                return;

            // Seven lines go out in fixed order, each ended by the writer's line terminator. For
            // example, call ID "12" and return code 3 give <CallID>12</CallID> and
            // <ReturnCode>3</ReturnCode>. A null string field yields an empty element, because
            // string.Format renders a null argument as empty.
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hWriter.WriteLine(string.Format("<{0}>",                  "AckIncomingCall"));
            f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>",       m_hStrSoftPhoneId));
            f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>",     m_hStrRequestId));
            f_hWriter.WriteLine(string.Format("<CallID>{0}</CallID>",   m_hStrCallID));
            f_hWriter.WriteLine(string.Format("<ReturnCode>{0}</ReturnCode>", m_nReturnCode));
            f_hWriter.WriteLine(string.Format("</{0}>", "AckIncomingCall"));
        }

        /// <summary>
        /// Shows the in UI
        /// </summary>
        /// <param name="f_hStrSentString">The converted XML Message</param>
        /// <returns></returns>
        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            // A null list is ignored, and entries are only appended, so earlier content stays
            // ahead of this message.
            if (null == f_hStrSentString)
                return;

            // Builds the same seven lines as write, one list entry per line with no line
            // terminators, so the display matches the written text.
            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(string.Format("<{0}>",                 "AckIncomingCall"));
            f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>",      m_hStrSoftPhoneId));
            f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>",    m_hStrRequestId));
            f_hStrSentString.Add(string.Format("<CallID>{0}</CallID>",  m_hStrCallID));
            f_hStrSentString.Add(string.Format("<ReturnCode>{0}</ReturnCode>", m_nReturnCode));
            f_hStrSentString.Add(string.Format("</{0}>", "AckIncomingCall"));
        }

        

        /// <summary>
        /// Sends the specified f_h client socket.
        /// </summary>
        /// <param name="f_hClientSocket">The f_h client socket.</param>
        /// <returns></returns>
        public virtual bool send(Socket f_hClientSocket, ref string f_hStrMessage)
        {
            // The null test runs first, so Connected is never read on a null socket; a socket that
            // is not connected fails here before any send is attempted.
            if (null == f_hClientSocket || (!f_hClientSocket.Connected))
            {
                // On this early failure the ref message holds the last Win32 error code as decimal
                // text.
                f_hStrMessage = Convert.ToString(System.Runtime.InteropServices.Marshal.GetLastWin32Error()).ToUpper();
                return false;
            }
            // Otherwise the result and the message text both come from CXMLUtilities.sendObject,
            // which is given this object and its concrete type.
            return CXMLUtilities.sendObject(f_hClientSocket, this, typeof(CAckIncomingCall), ref f_hStrMessage);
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
            // Only null and the empty string are rejected, so a request ID of a single space still
            // counts as valid.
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

          // releaseResources has an empty body, so disposing leaves every field as it was and the
          // object can still be written or sent.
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
