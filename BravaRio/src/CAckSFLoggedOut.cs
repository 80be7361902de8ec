/*
 * Represents the acknowledgement to a soft phone logout request. It carries a soft phone ID, the
 * acknowledged request ID, and an integer return code. It is built with the constructor and
 * setters, then either written as XML lines, listed through showInUI, or sent through
 * CXMLUtilities.sendObject. Its interface answers mark it as a result that succeeds only for
 * return code zero and is valid only with a non-empty request ID. It exposes that request ID and
 * an empty response ID.
 */
using System;

using System.Xml.Serialization;
using System.IO;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using XmlDefines;

namespace BravaRio
{

    //<?xml version="1.0" encoding="utf-8"?>
    //<AckSFLoggedOut>
    //<SFID/>
    //<ReqID>58</ReqID>
    //<ReturnCode/>
    //</AckSFLoggedOut>
    /// <summary>
    /// This class represents <AckSFLoggedOut> messages and is derived from IXMLMessageInterface.
    /// The Message Description for "AckSFLoggedOut" is present in the Message Flows document.
    /// </summary>
    [XmlRoot("AckSFLoggedOut")]
    public class CAckSFLoggedOut : IXMLMessageInterface, IDisposable
    {
        /// <summary>
        /// Szoftphone ID
        /// </summary>
        [XmlElement("SFID", IsNullable = false)]
        public string m_hStrSoftPhoneId;

        /// <summary>
        /// Request ID of the message 
        /// </summary>
        [XmlElement("ReqID", IsNullable = false)]
        public string m_hStrRequestId;

        /// <summary>
        /// Return code
        /// </summary>
        [XmlElement("ReturnCode")]
        public int m_nReturnCode;

        #region Methods

        /// <summary>
        /// Constructor
        /// </summary>
        public CAckSFLoggedOut()
        {
            // A fresh logout acknowledgement therefore prints empty SFID and ReqID with ReturnCode
            // 0. It reports success but fails isReqIDValid until a request ID is set.
            m_hStrSoftPhoneId = string.Empty;
            m_hStrRequestId = string.Empty;
            m_nReturnCode = 0;
        }

        #endregion // Methods

        #region Set Methods

        /// <summary>
        ///  Set the message ID in the current XML message.
        /// </summary>
        /// <param name="f_hStrRequestID"> The message ID </param>
        public void setRequestID(string f_hStrRequestID)
        {
            // The ID is stored without checks. Only isReqIDValid later distinguishes empty from
            // non-empty text.
            m_hStrRequestId = f_hStrRequestID;
        }

        /// <summary>
        ///  Set ID of the Szoftphone 
        /// </summary>
        /// <param name="f_hStrSoftPhoneId"> ID of the Szoftphone </param>
        public void setSoftphoneID(string f_hStrSoftPhoneId)
        {
            // The ID is stored as given and later printed inside SFID.
            m_hStrSoftPhoneId = f_hStrSoftPhoneId;
        }

        /// <summary>
        ///  Set the return code.
        /// </summary>
        /// <param name="f_nReturnCode"> The result of the request operation </param>
        public void setReturnCode(int f_nReturnCode)
        {
            // A nonzero value such as 4 makes isSuccessful return false, while 0 keeps it true.
            m_nReturnCode = f_nReturnCode;
        }

        #endregion // Set methods

        #region Interface method implementations

        /// <summary>
        /// Write the current XML Message into a file, provided as an argument to the function.
        /// </summary>
        /// <param name="f_hWriter"> The object of writer that will be used to write to the file.</param>
        public virtual void write(TextWriter f_hWriter)
        {
            // A null writer means nothing is written and no error is raised.
            if (null == f_hWriter)
            {
                return;
            }

            //Add the XML declaration followed by the message elements:
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            // This root tag has to match the XmlRoot name above so that the written text and the
            // sent message carry the same element name.
            f_hWriter.WriteLine(string.Format("<{0}>", "AckSFLoggedOut"));
            f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
            f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));
            // The return code is an int, so it always prints as digits, never as the empty element
            // in the sample above.
            f_hWriter.WriteLine(string.Format("<ReturnCode>{0}</ReturnCode>", m_nReturnCode));
            f_hWriter.WriteLine(string.Format("</{0}>", "AckSFLoggedOut"));
        }

        /// <summary>
        /// Show the current XML Message on the UI
        /// </summary>
        /// <param name="f_hStrSentString"> A vector of string object which stores the each line
        /// of the message to be shown as a separate element.</param>
        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            // A null list is ignored. Otherwise six lines are appended in the same order write
            // uses.
            if (null == f_hStrSentString)
            {
                return;
            }

            //Add the XML declaration followed by the message elements:
            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(string.Format("<{0}>", "AckSFLoggedOut"));
            f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
            f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));
            f_hStrSentString.Add(string.Format("<ReturnCode>{0}</ReturnCode>", m_nReturnCode));
            f_hStrSentString.Add(string.Format("</{0}>", "AckSFLoggedOut"));
        }

        /// <summary>
        /// Send the current XML Message to the client connected through the given socket.
        /// </summary>
        /// <param name="f_hClientSocket">The socket created for communication with
        /// the remote application. </param> 
        /// <param name="f_hStrMessage"> The error message related to failure of the message
        /// send operation. It is filled only if sending a message failed. </param>
        /// <returns> A boolean value: true for successful send and false otherwise. </returns>
        [return : MarshalAs(UnmanagedType.U1)]
        public virtual bool send(Socket f_hClientSocket, ref string f_hStrMessage)
        {
            // Because of the short-circuit, Connected is read only for a non-null socket. On
            // failure nothing is sent, and f_hStrMessage receives the decimal text of
            // Marshal.GetLastWin32Error.
            if (null == f_hClientSocket || false == f_hClientSocket.Connected)
            {
                f_hStrMessage = ((int)System.Runtime.InteropServices.Marshal.GetLastWin32Error()).ToString().ToUpper();
                return false;
            }

            //Send the object now
            bool boRetVal = CXMLUtilities.sendObject(f_hClientSocket, this, typeof(CAckSFLoggedOut), ref f_hStrMessage);

            // The boolean from CXMLUtilities.sendObject, called with this object and the type
            // CAckSFLoggedOut, is passed back unchanged.
            return boRetVal;
        }

        /// <summary>
        /// This function returns the success state of the message.
        /// </summary>
        /// <returns> The success state of the message. </returns>
        [return : MarshalAs(UnmanagedType.U1)]
        public virtual bool isSuccessful()
        {
            //Check if the return code is ZERO (0)
            if (0 == m_nReturnCode) { return true; }
            else { return false; }
        }

        /// <summary>
        /// Get the SoftPhone ID for this message.
        /// </summary>
        /// <returns> The SoftPhone ID for this message. </returns>
        public virtual string getSoftphoneID()
        {
            // This returns the stored soft phone ID: empty after construction, otherwise the last
            // value set.
            string hID = m_hStrSoftPhoneId;
            return hID;

        }

        /// <summary>
        /// This function tells whether the Szoftphone Request ID is valid or not.
        /// </summary>
        /// <returns> Whether the Szoftphone Request ID is valid or not. </returns>
        [return : MarshalAs(UnmanagedType.U1)]
        public virtual bool isReqIDValid()
        {
            // Only null or empty text is rejected. Any other request ID, even whitespace, is
            // valid.
            if (true == string.IsNullOrEmpty(m_hStrRequestId))
            {
                return false;
            }

            //It's a valid ID
            return true;
        }

        /// <summary>
        /// Tells about the category of the current Message.
        /// </summary>
        /// <returns> The Message Category. </returns>
        public virtual XmlMessageCategory getXmlMessageCategory()
        {
            // The logout acknowledgement is a result message, like the login and connection
            // acknowledgements.
            return XmlMessageCategory.XML_MESSAGE_RESULT;
        }

        /// <summary>
        /// Get the Messafge's request ID.
        /// </summary>
        /// <returns> Request ID. </returns>
        public virtual string getRequestID()
        {
            // The acknowledged request's ID is exposed as this message's request ID, the value a
            // caller would match against the logout request.
            string hRequestID = m_hStrRequestId;
            return hRequestID;
        }

        /// <summary>
        /// Returns the response ID of the Message.
        /// This message doesn't have the response ID
        /// </summary>
        /// <returns> Response ID. </returns>
        public virtual string getResponseID()
        {
            // This is always empty, since the message has no element for a response ID.
            string hResponseID = string.Empty;
            return hResponseID;
        }

        #endregion // Interface method implementations

        #region IDisposable Members

        /// <summary>
        /// This function has the core implementation for disposing all the managed
        /// and unmanaged resources.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool f_boIsDisposing)
        {
            //Check if the call is being made from the non-member method Dispose()
            if (f_boIsDisposing)
            {
                //Dispose the managed resources from here
                
            }
        }

        /// <summary>
        /// Implemetation of the IDisposable interface member.
        /// This is used to deallocate any managed and unmanaged resources being used in the class.
        /// </summary>
        public void Dispose()
        {
            // With nothing to release and no finalizer, this call does no cleanup. It lets the
            // acknowledgement be disposed like the other messages.
            Dispose(true);
            //Indicates that there is no need for the runtime to call the 
            //finalizer (destructor) of the object
            GC.SuppressFinalize(this);
        }

        #endregion // IDisposable Members
    }
}
