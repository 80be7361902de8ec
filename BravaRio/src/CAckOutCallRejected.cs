/*
 * Holds the acknowledgement that an outgoing call was rejected: a softphone ID, request ID, call
 * ID and integer return code in public fields. A new object starts with empty IDs and the success
 * code, and the set methods fill it in. From there it can be written as XML lines to a TextWriter,
 * appended to a list of display lines, or sent through a connected Socket by
 * CXMLUtilities.sendObject. isSuccessful and isReqIDValid read the current fields each time they
 * are called.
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
    /// These attribute names, SFID, ReqID, CallID and ReturnCode under the root element, are what
    /// an XmlSerializer uses for this class. The same tags are written by hand in write and
    /// showInUI. IsNullable = false drops a null string field from serialized output instead of
    /// marking it nil.
    /// </summary>
    [XmlRoot("AckOutCallRejected")]
    public class CAckOutCallRejected : IXMLMessageInterface, IDisposable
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
        public CAckOutCallRejected()
        {
            // Initialising the IDs to empty strings keeps each element present in hand-built
            // output and makes isReqIDValid false until setRequestID supplies text.
            m_hStrSoftPhoneId  = string.Empty; ;
            m_hStrRequestId = string.Empty;
            m_hStrCallID    = string.Empty;
            // Because the return code starts at the success value, isSuccessful reports true for
            // this object unless setReturnCode replaces it.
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
            // Any value is stored, including null and empty; validity is judged later by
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

            // The method does nothing when the writer is null, and gives the caller no indication.
            if (null == f_hWriter)
                return;

            // Seven lines are written in fixed order, each followed by the writer's terminator.
            // For example, call ID "9" and return code 1 produce <CallID>9</CallID> and
            // <ReturnCode>1</ReturnCode>. A null ID gives an empty element, since string.Format
            // shows null as empty.
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hWriter.WriteLine(string.Format("<{0}>", "AckOutCallRejected"));
            f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
            f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));
            f_hWriter.WriteLine(string.Format("<CallID>{0}</CallID>", m_hStrCallID));
            f_hWriter.WriteLine(string.Format("<ReturnCode>{0}</ReturnCode>", m_nReturnCode));
            f_hWriter.WriteLine(string.Format("</{0}>", "AckOutCallRejected"));
        }

        /// <summary>
        /// Shows the in UI
        /// </summary>
        /// <param name="f_hStrSentString">The converted XML Message</param>
        /// <returns></returns>
        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            // A null list is ignored, and a non-null one only grows; earlier entries remain in
            // front.
            if (null == f_hStrSentString)
                return;
            
            // Adds the same seven lines write emits, each as its own entry without a line
            // terminator.
            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(string.Format("<{0}>", "AckOutCallRejected"));
            f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
            f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));
            f_hStrSentString.Add(string.Format("<CallID>{0}</CallID>", m_hStrCallID));
            f_hStrSentString.Add(string.Format("<ReturnCode>{0}</ReturnCode>", m_nReturnCode));
            f_hStrSentString.Add(string.Format("</{0}>", "AckOutCallRejected"));
        }

        

        /// <summary>
        /// Sends the specified f_h client socket.
        /// </summary>
        /// <param name="f_hClientSocket">The f_h client socket.</param>
        /// <returns></returns>
        public virtual bool send(Socket f_hClientSocket, ref string f_hStrMessage)
        {
            // Checking null first keeps Connected from being read on a missing socket; a socket
            // that is not connected returns false here with nothing sent.
            if (null == f_hClientSocket || (!f_hClientSocket.Connected))
            {
                // The message passed by reference receives the last Win32 error code as a decimal
                // string.
                f_hStrMessage = Convert.ToString(System.Runtime.InteropServices.Marshal.GetLastWin32Error()).ToUpper();
                return false;
            }
            // With a connected socket, the return value and message come from
            // CXMLUtilities.sendObject, which receives this object together with its concrete
            // type.
            return CXMLUtilities.sendObject(f_hClientSocket, this, typeof(CAckOutCallRejected), ref f_hStrMessage);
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
            // IsNullOrEmpty treats only null and "" as missing, so "  " is accepted as a valid
            // request ID.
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

          // Because releaseResources is empty, disposing alters nothing and the fields keep their
          // values.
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
