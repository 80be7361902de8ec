/*
 * Builds the ReqTerminateConnection XML message from a softphone ID and a request ID, in three
 * ways. write streams the message line by line to a TextWriter. showInUI appends the same lines to
 * a list for display. send checks the socket and hands the object and its concrete type to
 * CXMLUtilities.sendObject. The constructor leaves both IDs empty, so the setters have to run
 * before output is produced. The remaining interface methods return fixed answers, and Dispose
 * does no real work because cleanUp is empty.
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
    /// terminate client socket connection.
    /// </summary>
    [XmlRootAttribute("ReqTerminateConnection")]
    public class CReqTerminateConnection : IXMLMessageInterface, IDisposable
    {        
        #region Members
        //Required variables by the XML message
        [XmlElement("ReqID", IsNullable = false)]
        public string m_hStrRequestId;
        /// <summary>
        /// Softphone ID. Under XmlSerializer this attribute, and the one on the request ID above,
        /// name the elements SFID and ReqID, which match the tags that write and showInUI build by
        /// hand.
        /// </summary>
        [XmlElement("SFID", IsNullable = false)]
        public string m_hStrSoftPhoneId;
        #endregion

        #region Construction / Destruction
        public CReqTerminateConnection()
        {
            // Both IDs start as empty strings rather than null. An object written before the
            // setters run therefore yields <SFID></SFID> and <ReqID></ReqID>, and isReqIDValid
            // returns false.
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
            // Stored as given, with no check. A null or empty ID is accepted here and is only
            // caught later by isReqIDValid.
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
            // Stored as given. A null value later comes out as an empty SFID element, because
            // string.Format renders a null argument as an empty string.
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
            // Writes five lines in a fixed order: declaration, opening tag, SFID, ReqID, closing
            // tag. SFID comes first even though the request ID field is declared first. Values go
            // between the tags as they are, with no XML escaping, so an ID such as a&b reaches the
            // output unchanged. The writer itself is not checked, so a null writer throws
            // NullReferenceException here.
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
			
			// write begin tag
            f_hWriter.WriteLine(string.Format("<{0}>", "ReqTerminateConnection"));
            
			// Write SoftphoneID 
			f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
            
			// Write the request id
			f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));
            
			// write end tag
			f_hWriter.WriteLine(string.Format("</{0}>", "ReqTerminateConnection"));
        }
        
        /// <summary>
        /// Output the content in this object for UI to show.  
        /// </summary>
        /// <param name="f_hStrSentData">
        /// [out] container to hold message to show in UI.
        /// </param>
        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            // A null list is ignored without any error, so the caller gets no lines and no sign
            // that nothing was added.
            if ( null == f_hStrSentString)
            {
                return;
            }

            // Adds the same five strings that write produces, in the same order and without line
            // terminators, one list entry per line of the message.
            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
			
			// write begin tag            
            f_hStrSentString.Add(string.Format("<{0}>", "ReqTerminateConnection"));
            
			// Write SoftphoneID 
			f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
                        
			// Write the request id
			f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));

			// write end tag            
			f_hStrSentString.Add(string.Format("</{0}>", "ReqTerminateConnection"));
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
            // Both early failures put Marshal.GetLastWin32Error, as decimal text, into
            // f_hStrMessage. That value comes from whatever native call last set it, not from this
            // check, so it can be 0 even though false is returned.
            if ( null == f_hClientSocket )
            {
                f_hStrMessage = Convert.ToString(Marshal.GetLastWin32Error()).ToUpper();
                return false;
            }

            // Connected reflects the socket's state as of its last operation, so a peer that has
            // already gone away can still pass this check.
            if ( !f_hClientSocket.Connected )
            {
                f_hStrMessage = Convert.ToString(Marshal.GetLastWin32Error()).ToUpper();
                return false;
            }

            // Passes typeof(CReqTerminateConnection) rather than the interface type. Whatever
            // sendObject returns, and any text it puts in f_hStrMessage, reaches the caller
            // unchanged.
            return ( CXMLUtilities.sendObject(f_hClientSocket, this, (Type) typeof(CReqTerminateConnection), ref f_hStrMessage) );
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
            // A request carries no result code, so this always reports success. MarshalAs U1 makes
            // the bool a single byte for native callers.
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
            // Only null and empty count as invalid. A whitespace ID such as a single space passes.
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
            // Fixed category. This message is always classed as a client request, whatever its
            // contents.
            return XmlDefines.XmlMessageCategory.XML_MSG_CATEGORY_CLIENT_REQ;
        }

        /// <summary>
        /// Get the request ID from a valid object.
        /// </summary>
        /// <returns>The request ID value.</returns>
        public virtual string getRequestID()
        {
            // Returns string.Empty no matter what setRequestID stored. The stored value reaches
            // only write, showInUI and isReqIDValid, never callers of this method.
            return string.Empty;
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
            // cleanUp has no body, so disposing changes no state and repeated calls have no
            // effect.
            if (f_bIsDisposing)
            {
                // Free managed resources.
                cleanUp();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Stops the runtime from running a finalizer for this object. This class declares
            // none.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
