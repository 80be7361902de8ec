/*
 * Builds the ReqDisableLogging XML message from a softphone ID and a request ID. write outputs it
 * line by line to a TextWriter, showInUI appends the same lines to a list for display, and send
 * checks the socket then passes the object and its concrete type to CXMLUtilities.sendObject. The
 * constructor leaves both IDs empty, so setSoftphoneID and setRequestID should run before output.
 * The other interface methods return the stored IDs or fixed values for a client request, and
 * disposal has no effect.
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
    /// Disable logging.
    /// </summary>
    [XmlRootAttribute("ReqDisableLogging")]
    public class CReqDisableLogging : IXMLMessageInterface, IDisposable
    {        
        #region Members
        //Required variables by the XML message
        [XmlElement("ReqID", IsNullable = false)]
        public string m_hStrRequestId;
        /// <summary>
        /// Softphone ID, named SFID for XmlSerializer, the same tag written by hand in write and
        /// showInUI.
        /// </summary>
        [XmlElement("SFID", IsNullable = false)]
        public string m_hStrSoftPhoneId;
        #endregion

        #region Construction / Destruction
        public CReqDisableLogging()
        {
            // Both IDs start empty rather than null. An unset object writes empty SFID and ReqID
            // elements, and isReqIDValid returns false.
            m_hStrRequestId = string.Empty;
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
            // Stored without validation. Null or empty is only reported later by isReqIDValid.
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
            // Stored as given. A null ID produces <SFID></SFID>, since string.Format writes null
            // as an empty string.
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
            // Emits five lines: declaration, opening tag, SFID, ReqID, closing tag. SFID is first
            // even though the request ID field is declared first. Values go into the tags
            // unescaped, so characters such as & pass through. A null writer throws
            // NullReferenceException because it is not checked.
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
			
			// write begin tag
            f_hWriter.WriteLine(string.Format("<{0}>", "ReqDisableLogging"));

            // Write SoftphoneID 
			f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
			
			// Write the request id
            f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));
            
			// write end tag
			f_hWriter.WriteLine(string.Format("</{0}>", "ReqDisableLogging"));
        }
        
        /// <summary>
        /// Output the content in this object for UI to show.  
        /// </summary>
        /// <param name="f_hStrSentData">
        /// [out] container to hold message to show in UI.
        /// </param>
        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            // A null list is ignored with no error, and nothing is added.
            if ( null == f_hStrSentString)
            {
                return;
            }

            // The same five strings as write, in the same order and without line terminators.
            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
			
			// write begin tag            
            f_hStrSentString.Add(string.Format("<{0}>", "ReqDisableLogging"));

			// Write SoftphoneID 
			f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
                        
			// Write the request id
			f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));

			// write end tag            
			f_hStrSentString.Add(string.Format("</{0}>", "ReqDisableLogging"));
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
            // Either early failure puts Marshal.GetLastWin32Error, as decimal text, into
            // f_hStrMessage. The code is whatever the last native call set, not the result of this
            // check, and may be 0.
            if ( null == f_hClientSocket )
            {
                f_hStrMessage = Convert.ToString(Marshal.GetLastWin32Error()).ToUpper();
                return false;
            }

            // Connected shows the state after the last socket operation, so a peer that has since
            // disconnected still passes.
            if ( !f_hClientSocket.Connected )
            {
                f_hStrMessage = Convert.ToString(Marshal.GetLastWin32Error()).ToUpper();
                return false;
            }

            // typeof(CReqDisableLogging) is passed with the object. The result and any message
            // from sendObject are returned unchanged.
            return ( CXMLUtilities.sendObject(f_hClientSocket, this, (Type)typeof(CReqDisableLogging), ref f_hStrMessage) );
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
            // A request has no return code, so this always reports success. MarshalAs U1 gives a
            // one-byte bool to native callers.
            return true;
        }

		/// <summary>
		/// Get the softphone ID from a valid object.
		/// </summary>
		/// <returns>The softphone ID value.</returns>
		public virtual string getSoftphoneID()
		{
			// Returns the stored softphone ID, empty until setSoftphoneID is called.
			return m_hStrSoftPhoneId;
		}

        /// <summary>
        /// Check if the request ID is valid.
        /// </summary>
        /// <returns />
        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool isReqIDValid()
        {
            // Only null and empty are rejected. A whitespace ID passes.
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
            // Returns the stored request ID as set, empty by default.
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
            // cleanUp is empty, so disposing does nothing and can be repeated.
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
