/*
 * Holds the acknowledgement for starting a conference call: a softphone ID, request ID, conference
 * ID and integer return code in public fields. A fresh object has empty IDs and the success code,
 * and the set methods fill it in. It is then written as XML lines to a TextWriter, appended as
 * display lines to a list, or sent through a connected Socket by CXMLUtilities.sendObject.
 * isSuccessful and isReqIDValid read the stored fields whenever they are called.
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
    /// The root name and the field names SFID, ReqID, ConfID and ReturnCode are the element names
    /// an XmlSerializer uses here, matching the tags written by hand in write and showInUI.
    /// IsNullable = false causes a null string field to be omitted from serialized output rather
    /// than written as nil.
    /// </summary>
    [XmlRoot("AckStartConfCall")]
    public class CAckStartConfCall : IXMLMessageInterface, IDisposable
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
        /// Conference ID.
        /// </summary>
        [XmlElement("ConfID", IsNullable = false)]
        public string m_hStrConfID;
        
        /// <summary>
        /// Return Code
        /// </summary>
        [XmlElement("ReturnCode")]
        public int m_nReturnCode;
        
        /// <summary>
        /// Default Constructor
        /// </summary>
        public CAckStartConfCall()
        {
            // All three IDs start as empty strings, so hand-built output always contains their
            // elements, and isReqIDValid is false until a request ID is set.
            m_hStrSoftPhoneId  = string.Empty; ;
            m_hStrRequestId = string.Empty;
            m_hStrConfID    = string.Empty;
            // Starting at the success code means isSuccessful returns true unless setReturnCode
            // stores a different value.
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
            // No validation happens on store; null or empty values are kept and surface only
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
        /// Sets the Conference ID.
        /// </summary>
        /// <param name="f_hStrConfID">The new Conference ID.</param>
        /// <permission cref="System.Security.PermissionSet">
        /// Public
        /// </permission>
        public void setConfID(string f_hStrConfID)
        {
            // The conference ID fills this message's ConfID element, used where the call
            // acknowledgements carry a CallID.
            m_hStrConfID = f_hStrConfID;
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

            // When the writer is null nothing is written, and the caller receives no signal.
            if (null == f_hWriter)
                return;

            // Seven lines are written in fixed order, each with the writer's line terminator. For
            // example, conference ID "c3" and return code 6 give <ConfID>c3</ConfID> and
            // <ReturnCode>6</ReturnCode>. A null field yields an empty element, since
            // string.Format renders null as empty.
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hWriter.WriteLine(string.Format("<{0}>", "AckStartConfCall"));
            f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
            f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));
            f_hWriter.WriteLine(string.Format("<ConfID>{0}</ConfID>", m_hStrConfID));
            f_hWriter.WriteLine(string.Format("<ReturnCode>{0}</ReturnCode>", m_nReturnCode));
            f_hWriter.WriteLine(string.Format("</{0}>", "AckStartConfCall"));
        }

        /// <summary>
        /// Shows the in UI
        /// </summary>
        /// <param name="f_hStrSentString">The converted XML Message</param>
        /// <returns></returns>
        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            // A null list causes an immediate return; otherwise lines are only appended after the
            // existing contents.
            if (null == f_hStrSentString)
                return;

            // Adds the same seven lines as write, one entry each and without terminators.
            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(string.Format("<{0}>", "AckStartConfCall"));
            f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>",      m_hStrSoftPhoneId));
            f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>",    m_hStrRequestId));
            f_hStrSentString.Add(string.Format("<ConfID>{0}</ConfID>",  m_hStrConfID));
            f_hStrSentString.Add(string.Format("<ReturnCode>{0}</ReturnCode>", m_nReturnCode));
            f_hStrSentString.Add(string.Format("</{0}>", "AckStartConfCall"));
        }

       

        /// <summary>
        /// Sends the specified f_h client socket.
        /// </summary>
        /// <param name="f_hClientSocket">The f_h client socket.</param>
        /// <returns></returns>
        public virtual bool send(Socket f_hClientSocket, ref string f_hStrMessage)
        {
            // The null test precedes the Connected test, so the property is read only on a real
            // socket; failing either returns false with nothing sent.
            if (null == f_hClientSocket || (!f_hClientSocket.Connected))
            {
                // The message passed by reference is set to the last Win32 error code written as a
                // decimal string.
                f_hStrMessage = Convert.ToString(System.Runtime.InteropServices.Marshal.GetLastWin32Error()).ToUpper();
                return false;
            }
            // For a connected socket, the result and message text both come from
            // CXMLUtilities.sendObject, which is passed this object and its concrete type.
            return CXMLUtilities.sendObject(f_hClientSocket, this, typeof(CAckStartConfCall), ref f_hStrMessage);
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
            // Only null and "" are rejected, so a request ID containing just spaces still counts
            // as valid.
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

          // releaseResources is empty, so disposing keeps every field and the object stays usable.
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
