/*
 * Represents the acknowledgement to a soft phone login request. It holds a soft phone ID, the
 * acknowledged request ID, and an integer return code. The object is filled through its setters,
 * then rendered with write, listed with showInUI, or passed to CXMLUtilities.sendObject by send.
 * Through the interface it is a result message: successful only for return code zero, valid only
 * with a non-empty request ID, returning that ID as its request ID and an empty response ID.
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
    //<AckSFLoggedIn>
    //<SFID/>
    //<ReqID>58</ReqID>
    //<ReturnCode/>
    //</AckSFLoggedIn>
    /// <summary>
    /// This class represents <AckSFLoggedIn> messages and is derived from IXMLMessageInterface.
    /// The Message Description for "AckSFLoggedIn" is present in the Message Flows document.
    /// </summary>
    [XmlRoot("AckSFLoggedIn")]
    public class CAckSFLoggedIn : IXMLMessageInterface, IDisposable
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
        public CAckSFLoggedIn()
        {
            // With empty IDs and a zero code, a fresh acknowledgement counts as successful but
            // fails isReqIDValid until setRequestID receives non-empty text.
            m_hStrSoftPhoneId = string.Empty;
            m_hStrRequestId = string.Empty;
            m_nReturnCode = 0;
        }

        #endregion //Methods

        #region Set Methods

        /// <summary>
        ///  Set the message ID in the current XML message.
        /// </summary>
        /// <param name="f_hStrRequestID"> The message ID </param>
        public void setRequestID(string f_hStrRequestID)
        {
            // The value is stored as given, null included. Null prints as an empty ReqID element
            // and makes isReqIDValid return false.
            m_hStrRequestId = f_hStrRequestID;
        }

        /// <summary>
        ///  Set ID of the Szoftphone 
        /// </summary>
        /// <param name="f_hStrSoftPhoneId"> ID of the Szoftphone </param>
        public void setSoftphoneID(string f_hStrSoftPhoneId)
        {
            // This stores the soft phone ID that write and showInUI place inside SFID.
            m_hStrSoftPhoneId = f_hStrSoftPhoneId;
        }

        /// <summary>
        ///  Set the return code.
        /// </summary>
        /// <param name="f_nReturnCode"> The result of the request operation </param>
        public void setReturnCode(int f_nReturnCode)
        {
            // Zero means success and every other value means failure when isSuccessful is called.
            m_nReturnCode = f_nReturnCode;
        }

        #endregion //Set methods

        #region Interface method implementations

        /// <summary>
        /// Write the current XML Message into a file, provided as an argument to the function.
        /// </summary>
        /// <param name="f_hWriter"> The object of writer that will be used to write to 
        /// the file.</param>
        public virtual void write(TextWriter f_hWriter)
        {
            // A null writer is ignored without output or error.
            if (null == f_hWriter)
            {
                return;
            }

            //Add the XML declaration followed by the message elements:
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            // The root tag written here names the message, so it must stay in step with the
            // XmlRoot attribute above for the text to describe the same message that send
            // serializes.
            f_hWriter.WriteLine(string.Format("<{0}>", "AckSFLoggedIn"));
            f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>",m_hStrSoftPhoneId));
            f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));
            // The int code always prints as digits, for example 0, so this element is never empty.
            f_hWriter.WriteLine(string.Format("<ReturnCode>{0}</ReturnCode>",m_nReturnCode));
            f_hWriter.WriteLine(string.Format("</{0}>", "AckSFLoggedIn"));
        }

        /// <summary>
        /// Show the current XML Message on the UI
        /// </summary>
        /// <param name="f_hStrSentString"> A vector of string object which stores the each line
        /// of the message to be shown as a separate element.</param>
        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            // A null list is ignored. Otherwise six lines are added after any existing entries,
            // matching write.
            if (null == f_hStrSentString)
            {
                return;
            }

            //Add the XML declaration followed by the message elements:
            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(string.Format("<{0}>", "AckSFLoggedIn"));
            f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
            f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));
            f_hStrSentString.Add(string.Format("<ReturnCode>{0}</ReturnCode>", m_nReturnCode));
            f_hStrSentString.Add(string.Format("</{0}>", "AckSFLoggedIn"));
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
            // Because of the short-circuit, Connected is checked only for a non-null socket. On
            // failure nothing is sent, and the error text is the decimal form of the last error
            // Marshal.GetLastWin32Error holds for this thread.
            if (null == f_hClientSocket || false == f_hClientSocket.Connected)
            {
                f_hStrMessage = ((int)System.Runtime.InteropServices.Marshal.GetLastWin32Error()).ToString().ToUpper();
                return false;
            }

            //send the object now
            bool boRetVal = CXMLUtilities.sendObject(f_hClientSocket, this, typeof(CAckSFLoggedIn), ref f_hStrMessage);

            // The helper's boolean is returned as is, and f_hStrMessage keeps whatever text the
            // helper wrote into it.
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
            if (0 == m_nReturnCode)
            {
                // Only an exact zero reaches this branch. For example, a code of 0 gives true,
                // while 7 or -1 gives false.
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Get the SoftPhone ID for this message.
        /// </summary>
        /// <returns> The SoftPhone ID for this message. </returns>
        public virtual string getSoftphoneID()
        {
            // This returns the stored reference, which is empty unless setSoftphoneID or direct
            // field assignment changed it.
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
            // This rejects null or empty text only. Text such as "58" or " " counts as valid.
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
            // The login acknowledgement reports the same result category as the other
            // acknowledgements.
            return XmlMessageCategory.XML_MESSAGE_RESULT;
        }

        /// <summary>
        /// Get the Messafge's request ID.
        /// </summary>
        /// <returns> Request ID. </returns>
        public virtual string getRequestID()
        {
            // The acknowledged ID is returned as this message's own request ID.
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
            // This is always empty, because no response ID element exists in this message.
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
            // No resources are held and there is no finalizer, so this call releases nothing. It
            // keeps the type usable in a using block.
            Dispose(true);
            //Indicates that there is no need for the runtime to call the 
            //finalizer (destructor) of the object
            GC.SuppressFinalize(this);
        }

        #endregion // IDisposable Members
    }
}
