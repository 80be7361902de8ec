/*
 * Builds the RespOffHook XML message, which pairs a softphone ID with the ID of the message it
 * answers and an integer return code. write streams it to a TextWriter, showInUI lists the same
 * lines for display, and send checks the socket and then gives the object and its concrete type to
 * CXMLUtilities.sendObject. Callers fill it through setSoftphoneID, setIDForResponse and
 * setReturnCode. isSuccessful is derived from the return code, and getResponseID returns the
 * answered ID. Unlike the request messages, it is categorized as a server response, has no request
 * ID, and treats its request ID as always valid.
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
    /// Response to an off hook request with its return code
    /// </summary>
    [XmlRootAttribute("RespOffHook")]
    public class CRespOffHook : IXMLMessageInterface, IDisposable
    {
        #region Members
        //Required variables by the XML message
        [XmlElement("SFID", IsNullable = false)]
        public string m_hStrSoftPhoneId;
        /// <summary>
        /// ID of the message being answered. It is returned by getResponseID and written as
        /// IDForResponse.
        /// </summary>
        [XmlElement("IDForResponse", IsNullable = false)]
        public string m_hStrIDForResponse;
        /// <summary>
        /// Return code. There is no IsNullable setting because an int is never null.
        /// </summary>
        [XmlElement("ReturnCode")]
        public int m_nReturnCode;
        #endregion

        #region Construction / Destruction
        /// <summary>
        /// Initialize member variables.
        /// </summary>
        public CRespOffHook()
        {
            // Defaults are empty IDs and return code 0. An object sent without calling
            // setReturnCode therefore reports success through isSuccessful.
            m_hStrIDForResponse     = string.Empty;
            m_hStrSoftPhoneId  = string.Empty;
            m_nReturnCode           = 0;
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
        /// Set the ID for response.
        /// </summary>
        /// <param name="f_hStrIDForResponse">
        /// [in] incoming message ID.
        /// </param>
        public void setIDForResponse(string f_hStrIDForResponse)
        {
            // Stored as given. A null value is written as an empty IDForResponse element, since
            // string.Format renders null as empty.
            m_hStrIDForResponse = f_hStrIDForResponse;
        }

        /// <summary>
        /// Set softphone ID.
        /// </summary>
        /// <param name="f_hStrSoftphoneID">
        /// [in] softphone ID value.
        /// </param>
        public void setSoftphoneID(string f_hStrSoftPhoneId)
        {
            // Stored without checks. A null ID later appears as <SFID></SFID>.
            m_hStrSoftPhoneId = f_hStrSoftPhoneId;
        }

        /// <summary>
        /// Set the return code.
        /// <param name="f_nReturnCode">
        /// [in] Return code.
        /// 0 = successful
        /// Others = failed
        /// </param>
        /// </summary>
        public void setReturnCode(int f_nReturnCode)
        {
            // Any int is accepted. Only 0 makes isSuccessful return true, so 1 or -1 both count as
            // failure.
            m_nReturnCode = f_nReturnCode;
        }

        /// <summary>
        /// Write this object into an XML byte stream.
        /// </summary>
        /// <param name="f_hWriter">
        /// [in] target text writer object to store the XML data.
        /// </param>
        public virtual void write(TextWriter f_hWriter)
        {
            // A null writer is ignored silently, so nothing is written and the caller is not told.
            if ( null == f_hWriter )
            {
                return;
            }

            // Six lines in fixed order: declaration, opening tag, SFID, IDForResponse, ReturnCode,
            // closing tag. The string values are not escaped. The return code is formatted as a
            // plain integer, for example 0 gives <ReturnCode>0</ReturnCode>.
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
			
			// write begin tag
            f_hWriter.WriteLine(string.Format("<{0}>", "RespOffHook"));
            
			// Write SoftphoneID 
			f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
			
			// Write the ID for response
			f_hWriter.WriteLine(string.Format("<IDForResponse>{0}</IDForResponse>", m_hStrIDForResponse));

			// Write the return code
			f_hWriter.WriteLine(string.Format("<ReturnCode>{0}</ReturnCode>", m_nReturnCode));

			// write end tag
			f_hWriter.WriteLine(string.Format("</{0}>", "RespOffHook"));
        }
        
        /// <summary>
        /// Output the content in this object for UI to show.  
        /// </summary>
        /// <param name="f_hStrSentData">
        /// [out] container to hold message to show in UI.
        /// </param>
        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            // A null list is skipped without error.
            if ( null == f_hStrSentString)
            {
                return;
            }

            // The same six lines as write, same order, without line terminators, so the display
            // matches the written message.
            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
			
			// write begin tag            
            f_hStrSentString.Add(string.Format("<{0}>", "RespOffHook"));
            
			// Write SoftphoneID 
			f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
                        
			// Write the ID for response
			f_hStrSentString.Add(string.Format("<IDForResponse>{0}</IDForResponse>", m_hStrIDForResponse));

			// Write the return code
			f_hStrSentString.Add(string.Format("<ReturnCode>{0}</ReturnCode>", m_nReturnCode));

			// write end tag            
			f_hStrSentString.Add(string.Format("</{0}>", "RespOffHook"));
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
            // Both early failures set f_hStrMessage to Marshal.GetLastWin32Error as decimal text.
            // That code is left over from the last native call that set it and may be 0.
            if ( null == f_hClientSocket )
            {
                f_hStrMessage = Convert.ToString(Marshal.GetLastWin32Error()).ToUpper();
                return false;
            }

            // Connected reflects the last socket operation, so a peer that has already gone can
            // pass this check.
            if ( !f_hClientSocket.Connected )
            {
                f_hStrMessage = Convert.ToString(Marshal.GetLastWin32Error()).ToUpper();
                return false;
            }

            // Hands this object and typeof(CRespOffHook) to sendObject, returning its result and
            // any message it sets unchanged.
            return ( CXMLUtilities.sendObject(f_hClientSocket, this, (Type) typeof(CRespOffHook), ref f_hStrMessage) );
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
            // Success means exactly 0. For example, a return code of 0 gives true, while 3 or -2
            // give false.
            if ( 0 == m_nReturnCode )
            {
                return true;
            }

            return false;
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
            // A response carries no request ID, so the check always passes.
            return true;
        }
        /// <summary>
        /// Return the category of the XML message (Client request, Server response...)
        /// </summary>
        /// <returns />
        public virtual XmlDefines.XmlMessageCategory getXmlMessageCategory()
        {
            // Fixed category, always a server response, unlike the request messages.
            return XmlDefines.XmlMessageCategory.XML_MSG_CATEGORY_SERVER_RESP;
        }

        /// <summary>
        /// Get the request ID from a valid object.
        /// </summary>
        /// <returns>The request ID value.</returns>
        public virtual string getRequestID()
        {
            // A response has no request ID. Its link to the request is kept in the response ID
            // instead.
            return string.Empty;
        }

        /// <summary>
        /// Get the response ID from a valid object.
        /// </summary>
        /// <returns />
        public virtual string getResponseID()
        {
            // Returns the ID of the answered message, empty if setIDForResponse was never called.
            return m_hStrIDForResponse;
        }
        #endregion
        #region IDisposable Members

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool f_bIsDisposing)
        {
            // cleanUp has no body, so disposing releases nothing and can be repeated.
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
