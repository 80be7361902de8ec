/*
 * Holds the acknowledgement that an outgoing call was accepted: a softphone ID, request ID, call
 * ID and integer return code in public fields. An instance starts with empty IDs and the success
 * code and is filled through the set methods. It is then written as XML lines to a TextWriter,
 * copied line by line into a list for display, or sent over a connected Socket via
 * CXMLUtilities.sendObject. The query methods read the fields at call time, so they see whatever
 * the setters last stored.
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
    /// The root name and the XmlElement names on the fields below give the element names an
    /// XmlSerializer uses, and they are the same tags write and showInUI spell out by hand. Because
    /// IsNullable is false, a null string field is omitted from serialized output rather than
    /// written as nil.
    /// </summary>
    [XmlRoot("AckOutCallAccepted")]
    public class CAckOutCallAccepted : IXMLMessageInterface, IDisposable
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
        public CAckOutCallAccepted()
        {
            // Empty strings rather than nulls mean every ID element is present in hand-written
            // output from the start, and isReqIDValid returns false until a request ID is stored.
            m_hStrSoftPhoneId  = string.Empty; ;
            m_hStrRequestId = string.Empty;
            m_hStrCallID    = string.Empty;
            // The success code is the default, so isSuccessful is true until setReturnCode stores
            // another value.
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
            // The value is stored as passed; null and empty are accepted and only show up later
            // through isReqIDValid.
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
            // The call ID is used only when building the CallID element in write and showInUI.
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
            // If no writer is supplied the method returns quietly and writes nothing.
            if (null == f_hWriter)
                return;

            // Seven lines are written in a set order, each with the writer's line terminator. For
            // example, request ID "r5" and return code 4 yield <ReqID>r5</ReqID> and
            // <ReturnCode>4</ReturnCode>. A null string field becomes an empty element, since
            // string.Format turns a null argument into empty text.
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hWriter.WriteLine(string.Format("<{0}>",                       "AckOutCallAccepted"));
            f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>",            m_hStrSoftPhoneId));
            f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>",          m_hStrRequestId));
            f_hWriter.WriteLine(string.Format("<CallID>{0}</CallID>", m_hStrCallID));
            f_hWriter.WriteLine(string.Format("<ReturnCode>{0}</ReturnCode>", m_nReturnCode));
            f_hWriter.WriteLine(string.Format("</{0}>",                      "AckOutCallAccepted"));
        }

        /// <summary>
        /// Shows the in UI
        /// </summary>
        /// <param name="f_hStrSentString">The converted XML Message</param>
        /// <returns></returns>
        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            // A null list leaves the method at once; otherwise entries are appended and nothing
            // already in the list is removed.
            if (null == f_hStrSentString)
                return;
            
            // Appends the same seven lines as write, one entry per line and without line
            // terminators.
            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(string.Format("<{0}>",                      "AckOutCallAccepted"));
            f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>",           m_hStrSoftPhoneId));
            f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>",         m_hStrRequestId));
            f_hStrSentString.Add(string.Format("<CallID>{0}</CallID>",       m_hStrCallID));
            f_hStrSentString.Add(string.Format("<ReturnCode>{0}</ReturnCode>", m_nReturnCode));
            f_hStrSentString.Add(string.Format("</{0}>", "AckOutCallAccepted"));
        }

        

        /// <summary>
        /// Sends the specified f_h client socket.
        /// </summary>
        /// <param name="f_hClientSocket">The f_h client socket.</param>
        /// <returns></returns>
        public virtual bool send(Socket f_hClientSocket, ref string f_hStrMessage)
        {
            // Null is tested before Connected, so the property is read only on a real socket;
            // either failure stops the send before it starts.
            if (null == f_hClientSocket || (!f_hClientSocket.Connected))
            {
                // The caller's message becomes the last Win32 error code as text, and false
                // signals that nothing was sent.
                f_hStrMessage = Convert.ToString(System.Runtime.InteropServices.Marshal.GetLastWin32Error()).ToUpper();
                return false;
            }
            // For a connected socket, the outcome and any message text come from
            // CXMLUtilities.sendObject, called with this instance and its concrete type.
            return CXMLUtilities.sendObject(f_hClientSocket, this, typeof(CAckOutCallAccepted), ref f_hStrMessage);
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
            // Only null or "" fails this test; any other text, even a lone space, passes.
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

          // The empty releaseResources means disposal leaves all fields untouched.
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
