/*
 * Builds the ReqSFLoggedIn XML message from a softphone ID and a request ID. write sends it line
 * by line to a TextWriter, showInUI appends the same lines to a display list, and send checks the
 * socket and passes the object with its concrete type to CXMLUtilities.sendObject. The constructor
 * sets both IDs to empty strings, so setSoftphoneID and setRequestID must be called before output
 * is meaningful. A third field, SPAccount, is declared for serialization but is neither set nor
 * written by any method here. The remaining interface methods return the stored IDs or fixed
 * values.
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
    /// Softphone logged in 
    /// </summary>
    [XmlRootAttribute("ReqSFLoggedIn")]
    public class CReqSFLoggedIn : IXMLMessageInterface, IDisposable
    {        
        #region Members
        //Required variables by the XML message
        [XmlElement("SFID", IsNullable = false)]
        public string m_hStrSoftPhoneId;
        /// <summary>
        /// Request ID, named ReqID under XmlSerializer, which matches the tag that write and
        /// showInUI produce by hand.
        /// </summary>
        [XmlElement("ReqID", IsNullable = false)]
        public string m_hStrRequestId;
        /// <summary>
        /// Account field. The constructor leaves it null, no setter exists, and neither write nor
        /// showInUI emits it, so it only changes through direct assignment to the public field.
        /// </summary>
        [XmlElement("SPAccount", IsNullable = false)]
        public string m_hStrLoggedAcc;        
        #endregion

        #region Construction / Destruction
        public CReqSFLoggedIn()
        {
            // Starting from empty strings, an unset ID comes out as an empty element such as
            // <ReqID></ReqID>, and isReqIDValid returns false.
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
            // Stored without any check. Null or empty is accepted here and only rejected later by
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
            // Stored as given. A null ID is written as <SFID></SFID>, since string.Format turns a
            // null argument into an empty string.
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
            // Always five lines in this order: declaration, opening tag, SFID, ReqID, closing tag.
            // The account field never appears. Values are placed between the tags unescaped, so an
            // ID holding < or & goes out as is. The writer is not checked, so null throws
            // NullReferenceException.
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
			
			// write begin tag
            f_hWriter.WriteLine(string.Format("<{0}>", "ReqSFLoggedIn"));
            
			// Write SoftphoneID 
			f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
            
			// Write the request id
			f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));
            
			// write end tag
			f_hWriter.WriteLine(string.Format("</{0}>", "ReqSFLoggedIn"));
        }
        
        /// <summary>
        /// Output the content in this object for UI to show.  
        /// </summary>
        /// <param name="f_hStrSentData">
        /// [out] container to hold message to show in UI.
        /// </param>
        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            if ( null == f_hStrSentString)
            {
                // A null list is ignored without error. The caller receives nothing and no
                // indication of it.
                return;
            }

            // Adds the same five lines as write, in the same order and without line terminators,
            // so the display shows exactly the message that write produces.
            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
			
			// write begin tag            
            f_hStrSentString.Add(string.Format("<{0}>", "ReqSFLoggedIn"));
            
			// Write SoftphoneID 
			f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
                        
			// Write the request id
			f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));

			// write end tag            
			f_hStrSentString.Add(string.Format("</{0}>", "ReqSFLoggedIn"));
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
            // On either early failure, f_hStrMessage receives Marshal.GetLastWin32Error as decimal
            // text. That code belongs to the last native call that set it, not to this check, and
            // may be 0.
            if ( null == f_hClientSocket )
            {
                f_hStrMessage = Convert.ToString(Marshal.GetLastWin32Error()).ToUpper();
                return false;
            }

            // Connected reports the state seen at the socket's last operation, so a closed peer
            // can still pass here.
            if ( !f_hClientSocket.Connected )
            {
                f_hStrMessage = Convert.ToString(Marshal.GetLastWin32Error()).ToUpper();
                return false;
            }

            // Hands over typeof(CReqSFLoggedIn) rather than the interface type. The result and any
            // message that sendObject writes into f_hStrMessage are returned unchanged.
            return ( CXMLUtilities.sendObject(f_hClientSocket, this, (Type) typeof(CReqSFLoggedIn), ref f_hStrMessage) );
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
            // Requests carry no result code, so success is always reported. MarshalAs U1 returns
            // the bool as one byte to native callers.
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
            // Only null and empty fail. An ID made of spaces counts as valid.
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
            // Returns the stored ID as set, empty if setRequestID was never called.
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
            // cleanUp is empty, so disposing releases nothing and can be repeated with no effect.
            if (f_bIsDisposing)
            {
                // Free managed resources.
                cleanUp();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime to skip finalization for this object. This class defines no
            // finalizer.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
