/*
 * Builds the ReqMuteHeadset XML message from a softphone ID and a request ID. write emits the
 * message line by line to a TextWriter, showInUI puts the same lines into a list for display, and
 * send checks the socket and then passes the object with its concrete type to
 * CXMLUtilities.sendObject. The constructor sets both IDs to empty strings, so the setters must be
 * called before writing or sending for the elements to carry values. The remaining interface
 * methods report a client request that always succeeds, and disposal does nothing.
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
    /// Mute the headset.
    /// </summary>
    [XmlRootAttribute("ReqMuteHeadset")]
    public class CReqMuteHeadset : IXMLMessageInterface, IDisposable
    {        
        #region Members
        //Required variables by the XML message
        [XmlElement("SFID", IsNullable = false)]
        public string m_hStrSoftPhoneId;
        /// <summary>
        /// Request ID, named ReqID for XmlSerializer, matching the tag that write and showInUI emit
        /// by hand.
        /// </summary>
        [XmlElement("ReqID", IsNullable = false)]
        public string m_hStrRequestId;
        #endregion

        #region Construction / Destruction
        public CReqMuteHeadset()
        {
            // Starting empty keeps null out of the fields. An unset object still writes
            // <SFID></SFID> and <ReqID></ReqID>, and isReqIDValid returns false for it.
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
            // Stored without checks. A null or empty ID is only noticed later through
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
            // Stored as given. A null ID is emitted as an empty SFID element, since string.Format
            // writes null as an empty string.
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
            // Five lines in fixed order: declaration, opening tag, SFID, ReqID, closing tag.
            // Values go between the tags unescaped, so an ID containing & or < appears verbatim.
            // No null check is made on the writer, so a null writer throws NullReferenceException.
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
			
			// write begin tag
            f_hWriter.WriteLine(string.Format("<{0}>", "ReqMuteHeadset"));
            
			// Write SoftphoneID 
			f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
            
			// Write the request id
			f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));
            
			// write end tag
			f_hWriter.WriteLine(string.Format("</{0}>", "ReqMuteHeadset"));
        }
        /// <summary>
        /// Output the content in this object for UI to show.  
        /// </summary>
        /// <param name="f_hStrSentData">
        /// [out] container to hold message to show in UI.
        /// </param>
        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            // A null list is ignored silently, so nothing is added and the caller is not told.
            if ( null == f_hStrSentString)
            {
                return;
            }

            // The same five strings as write, in the same order but without line terminators, one
            // list entry per message line.
            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
			
			// write begin tag            
            f_hStrSentString.Add(string.Format("<{0}>", "ReqMuteHeadset"));
            
			// Write SoftphoneID 
			f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
                        
			// Write the request id
			f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));

			// write end tag            
			f_hStrSentString.Add(string.Format("</{0}>", "ReqMuteHeadset"));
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
            // Either early failure fills f_hStrMessage with Marshal.GetLastWin32Error as decimal
            // text. That value comes from the last native call that set it, not from this check,
            // and may be 0.
            if ( null == f_hClientSocket )
            {
                f_hStrMessage = Convert.ToString(Marshal.GetLastWin32Error()).ToUpper();
                return false;
            }

            // Connected only reflects the last socket operation, so a peer that has since
            // disconnected passes this test.
            if ( !f_hClientSocket.Connected )
            {
                f_hStrMessage = Convert.ToString(Marshal.GetLastWin32Error()).ToUpper();
                return false;
            }

            // The concrete type typeof(CReqMuteHeadset) is handed to sendObject with this object.
            // Its result and any error text in f_hStrMessage go back to the caller as is.
            return ( CXMLUtilities.sendObject(f_hClientSocket, this, (Type) typeof(CReqMuteHeadset), ref f_hStrMessage) );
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
            // Requests carry no return code, so this always reports success. MarshalAs U1 marshals
            // the bool as one byte.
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
            // Only null and empty are invalid. An ID consisting of spaces passes.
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
            // cleanUp does nothing, so repeated disposal has no effect.
            if (f_bIsDisposing)
            {
                // Free managed resources.
                cleanUp();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Suppresses finalization. This class defines no finalizer.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
