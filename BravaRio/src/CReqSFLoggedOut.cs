/*
 * Builds the ReqSFLoggedOut XML message from a softphone ID and a request ID. write produces it
 * line by line on a TextWriter, showInUI appends the identical lines to a list for display, and
 * send verifies the socket before giving the object and its concrete type to
 * CXMLUtilities.sendObject. Both IDs start empty, so the setters should be called first or the
 * output carries empty SFID and ReqID elements. The other interface methods return the stored IDs
 * or fixed answers, and disposal has nothing to release.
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
    /// Softphone log out 
    /// </summary>
    [XmlRootAttribute("ReqSFLoggedOut")]
    public class CReqSFLoggedOut : IXMLMessageInterface, IDisposable
    {        
        #region Members
        //Required variables by the XML message
        [XmlElement("SFID", IsNullable = false)]
        public string m_hStrSoftPhoneId;
        /// <summary>
        /// Request ID, serialized under the element name ReqID, the same name that write and
        /// showInUI use in their hand-built tags.
        /// </summary>
        [XmlElement("ReqID", IsNullable = false)]
        public string m_hStrRequestId;
        #endregion

        #region Construction / Destruction
        public CReqSFLoggedOut()
        {
            // Empty rather than null. An object sent before the setters run still yields
            // well-formed but empty SFID and ReqID elements, and isReqIDValid reports false.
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
            // No validation here. Null and empty are stored and only flagged later by
            // isReqIDValid.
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
            // Stored as given. Because string.Format renders null as an empty string, a null ID
            // appears as <SFID></SFID>.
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
            // Produces five lines: declaration, opening tag, SFID, ReqID, closing tag, with SFID
            // placed before ReqID. Values are inserted between tags as they are, with no escaping
            // of characters such as < or &. The writer is not null-checked, so a null writer
            // throws NullReferenceException.
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
			
			// write begin tag
            f_hWriter.WriteLine(string.Format("<{0}>", "ReqSFLoggedOut"));
            
			// Write SoftphoneID 
			f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
            
			// Write the request id
			f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));
            
			// write end tag
			f_hWriter.WriteLine(string.Format("</{0}>", "ReqSFLoggedOut"));
        }
        
        /// <summary>
        /// Output the content in this object for UI to show.  
        /// </summary>
        /// <param name="f_hStrSentData">
        /// [out] container to hold message to show in UI.
        /// </param>
        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            // A null list makes the method return silently, leaving the caller no sign that
            // nothing was added.
            if ( null == f_hStrSentString)
            {
                return;
            }

            // Appends the same five strings as write, in the same order and without line endings,
            // one entry per line.
            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
			
			// write begin tag            
            f_hStrSentString.Add(string.Format("<{0}>", "ReqSFLoggedOut"));
            
			// Write SoftphoneID 
			f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
                        
			// Write the request id
			f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));

			// write end tag            
			f_hStrSentString.Add(string.Format("</{0}>", "ReqSFLoggedOut"));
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
            // f_hStrMessage. That code is left from the last native call that set it, so it does
            // not describe the null or disconnected socket and may be 0.
            if ( null == f_hClientSocket )
            {
                f_hStrMessage = Convert.ToString(Marshal.GetLastWin32Error()).ToUpper();
                return false;
            }

            // Connected reflects the last operation on the socket, so a peer that disconnected
            // since then still passes.
            if ( !f_hClientSocket.Connected )
            {
                f_hStrMessage = Convert.ToString(Marshal.GetLastWin32Error()).ToUpper();
                return false;
            }

            // Passes typeof(CReqSFLoggedOut) so sendObject receives the concrete type. Its return
            // value and any message it sets are passed straight back.
            return ( CXMLUtilities.sendObject(f_hClientSocket, this, (Type) typeof(CReqSFLoggedOut), ref f_hStrMessage) );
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
            // A request has no result code, so this always returns true. MarshalAs U1 gives native
            // callers a one-byte bool.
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
            // Only null and empty are rejected. Whitespace such as a single space is accepted.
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
            // Returns the stored ID, which is empty until setRequestID has been called.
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
            // cleanUp has no body, so disposing has no effect and may be repeated.
            if (f_bIsDisposing)
            {
                // Free managed resources.
                cleanUp();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Suppresses finalization. This class declares no finalizer.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
