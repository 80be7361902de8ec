/*
 * Builds the ReqUnmuteHeadset XML message from a softphone ID and a request ID. write writes the
 * message line by line to a TextWriter, showInUI adds the same lines to a display list, and send
 * checks the socket before passing the object and its concrete type to CXMLUtilities.sendObject.
 * Both IDs are empty after construction, so the setters must be called first for the output to
 * carry values. The other interface methods describe a client request that always reports success,
 * and disposal has nothing to release.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Net.Sockets;
using System.IO;

using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace BravaRio
{
    /// <summary>
    /// Unmute the headset.
    /// </summary>
    [XmlRootAttribute("ReqUnmuteHeadset")]
    public class CReqUnmuteHeadset : IXMLMessageInterface, IDisposable
    {        
        #region Members
        //Required variables by the XML message
        [XmlElement("SFID", IsNullable = false)]
        public string m_hStrSoftPhoneId;
        /// <summary>
        /// Request ID, named ReqID for XmlSerializer, matching the tag built by hand in write and
        /// showInUI.
        /// </summary>
        [XmlElement("ReqID", IsNullable = false)]
        public string m_hStrRequestId;
        #endregion

        #region Construction / Destruction
        public CReqUnmuteHeadset()
        {
            // Empty strings keep the fields non-null. Writing before the setters run gives
            // <SFID></SFID> and <ReqID></ReqID>, and isReqIDValid returns false.
            m_hStrRequestId        = string.Empty;
            m_hStrSoftPhoneId = string.Empty;
        }
        
        /// <summary>
        /// Clean up
        /// </summary>
        private void cleanUp()
        {
        }
        #endregion

        #region IXMLMessageInterface Members
        /// <summary>
        /// Set the request ID
        /// </summary>
        /// <param name="f_hStrRequestID">
        /// [in] request ID value.
        /// </param>
        public void setRequestID(string f_hStrRequestID)
        {
            // Accepted without checks. A null or empty value shows up only when isReqIDValid is
            // asked.
            m_hStrRequestId = f_hStrRequestID;
        }

        /// <summary>
        /// Set softphone ID.
        /// </summary>
        /// <param name="f_hStrSoftphoneID">
        /// [in] softphone ID value.
        /// </param>
        public void setSoftphoneID(string f_hStrSoftPhoneId)
        {
            // Stored as given. A null ID is written as <SFID></SFID>, because string.Format treats
            // a null argument as empty.
            m_hStrSoftPhoneId = f_hStrSoftPhoneId;
        }

        /// <summary>
        /// Write this object into an XML byte stream.
        /// </summary>
        /// <param name="f_hWriter">
        /// [in] target text writer object to store the XML data.
        /// </param>
        public virtual void write(TextWriter f_hWriter)
        {
            // Emits five lines: declaration, opening tag, SFID, ReqID, closing tag. Values are not
            // escaped, so an ID with < or & is written exactly as held. The writer is not checked
            // for null, so passing null throws NullReferenceException.
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
			
			// write begin tag
            f_hWriter.WriteLine(string.Format("<{0}>", "ReqUnmuteHeadset"));
            
			// Write SoftphoneID 
			f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
            
			// Write the request id
			f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));
            
			// write end tag
			f_hWriter.WriteLine(string.Format("</{0}>", "ReqUnmuteHeadset"));
        }
        
        /// <summary>
        /// Output the content in this object for UI to show.  
        /// </summary>
        /// <param name="f_hStrSentData">
        /// [out] container to hold message to show in UI.
        /// </param>
        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            // A null list makes the method return quietly, with no lines added and no error
            // reported.
            if ( null == f_hStrSentString)
            {
                return;
            }

            // Same five strings as write, same order, no line terminators, one entry per line of
            // the message.
            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
			
			// write begin tag            
            f_hStrSentString.Add(string.Format("<{0}>", "ReqUnmuteHeadset"));
            
			// Write SoftphoneID 
			f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
                        
			// Write the request id
			f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));

			// write end tag            
			f_hStrSentString.Add(string.Format("</{0}>", "ReqUnmuteHeadset"));
        }

        /// <summary>
        /// Send this object to the client atc over the network.
        /// </summary>
        /// <param name="f_hClientSocket">
        /// The socket connection.
        /// </param>
        /// <param name="f_hStrMessage">
        /// [out] container to store the error message if any.
        /// </param>
        /// <returns>
        /// The method returns true if all transactions wthout errors were successful;  otherwise, false.
        /// </returns>
        [return: MarshalAs(UnmanagedType.U1)]        
        public virtual bool send(Socket f_hClientSocket, ref string f_hStrMessage)
        {
            // Both early failures store Marshal.GetLastWin32Error as decimal text in
            // f_hStrMessage. The code is whatever the last native call left, unrelated to this
            // check, and may be 0.
            if ( null == f_hClientSocket )
            {
                f_hStrMessage = Convert.ToString(Marshal.GetLastWin32Error()).ToUpper();
                return false;
            }

            // Connected reports the state after the socket's last operation, so a peer that has
            // already dropped can still pass here.
            if ( !f_hClientSocket.Connected )
            {
                f_hStrMessage = Convert.ToString(Marshal.GetLastWin32Error()).ToUpper();
                return false;
            }

            // sendObject receives this object and typeof(CReqUnmuteHeadset). Its return value and
            // any message it writes are passed back unchanged.
            return ( CXMLUtilities.sendObject(f_hClientSocket, this, (Type) typeof(CReqUnmuteHeadset), ref f_hStrMessage) );
        }

        /// <summary>
        /// This method is for client response (e.g. CRespRegistered) to determine
        /// if this message has been processed successfully.  Otherwise, it returns 
        /// false.
        /// </summary>
        /// <returns>
        /// true if the request is successful; otherwise, false.
        /// </returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool isSuccessful()
        { 
            // A request has no return code, so this always returns true. MarshalAs U1 returns the
            // bool as one byte.
            return true;
        }

        /// <summary>
        /// Get the softphone ID from a valid object.
        /// </summary>
        /// <returns>The softphone ID value.</returns>
        public virtual string getSoftphoneID()
        {
            return m_hStrSoftPhoneId;
        }

        /// <summary>
        /// Check if the request ID is valid.
        /// </summary>
        /// <returns />
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool isReqIDValid()
        {
            // Only null and empty fail. Whitespace-only IDs count as valid.
            if ( string.IsNullOrEmpty(m_hStrRequestId) )
            { 
                return false;
            }

            return true;
        }
        /// <summary>
        /// Return the category of the XML message (Client request, Server response...)
        /// </summary>
        /// <returns />
        public virtual XmlDefines.XmlMessageCategory getXmlMessageCategory()
        {
            // Fixed category, always a client request.
            return XmlDefines.XmlMessageCategory.XML_MSG_CATEGORY_CLIENT_REQ;
        }

        /// <summary>
        /// Get the request ID from a valid object.
        /// </summary>
        /// <returns>The request ID value.</returns>
        public virtual string getRequestID()
        {
            // Returns the stored ID, empty until setRequestID is called.
            return m_hStrRequestId;
        }

        /// <summary>
        /// Get the response ID from a valid object.
        /// </summary>
        /// <returns />
        public virtual string getResponseID()
        {
            // A request has no response ID, so this is always empty.
            return string.Empty;
        }
        #endregion
        #region IDisposable Members

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool f_bIsDisposing)
        {
            // cleanUp is empty, so disposal frees nothing and may be repeated.
            if (f_bIsDisposing)
            {
                // Free managed resources.
                cleanUp();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Suppresses finalization. No finalizer is declared in this class.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
