/*
 * Represents the acknowledgement to a connection request. It holds the soft phone ID, the request
 * ID it acknowledges, and an integer return code. A sender fills it through the setters and then
 * writes it as XML lines, lists those lines with showInUI, or sends it through
 * CXMLUtilities.sendObject. Through the interface it reports the result category. It is successful
 * only for return code zero and valid only with a non-empty request ID, and it exposes that
 * request ID as its own while leaving the response ID empty.
 */
using System;

using System.Net.Sockets;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using XmlDefines;

namespace BravaRio
{
    //<?xml version="1.0" encoding="utf-8"?>
    //<AckEstablishConnection>
    //<SFID/>
    //<ReqID>58</ReqID>
    //<ReturnCode/>
    //</AckEstablishConnection>
    /// <summary>
    /// This class represents <AckEstablishConnection> messages and is derived from 
    /// IXMLMessageInterface.
    /// The Message Description for "AckEstablishConnection" is present in the Message Flows document.
    /// </summary>
    [XmlRoot("AckEstablishConnection")]
    public class CAckEstablishConnection : IXMLMessageInterface, IDisposable
    {
        /// <summary>
        /// Szoftphone ID
        /// </summary>
        [XmlElement("SFID" , IsNullable = false)]
        public string m_hStrSoftPhoneId;

        /// <summary>
        /// Request ID of the message 
        /// </summary>
        [XmlElement("ReqID" , IsNullable = false)]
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
        public CAckEstablishConnection()
        {
            // Because of these defaults, a fresh acknowledgement prints empty SFID and ReqID and
            // fails isReqIDValid, yet passes isSuccessful until setReturnCode stores a nonzero
            // value.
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
            // The ID is stored as given. isReqIDValid only checks that it is non-empty, not that
            // it matches any earlier request.
            m_hStrRequestId = f_hStrRequestID;
        }

        /// <summary>
        ///  Set ID of the Szoftphone 
        /// </summary>
        /// <param name="f_hStrSFID"> ID of the Szoftphone </param>
        public void setSoftphoneID(string f_hStrSFID)
        {
            // The soft phone ID is stored as given and printed inside SFID by write and showInUI.
            m_hStrSoftPhoneId = f_hStrSFID;
        }

        /// <summary>
        ///  Set the return code.
        /// </summary>
        /// <param name="f_nReturnCode"> The result of the request operation </param>
        public void setReturnCode(int f_nReturnCode)
        {
            // Any nonzero value, for example 1, turns isSuccessful to false.
            m_nReturnCode = f_nReturnCode;
        }

        #endregion //Set methods

        #region Interface method implementations

        /// <summary>
        /// Write the current XML Message into a file, provided as an argument to the function.
        /// </summary>
        /// <param name="f_hWriter"> The object of writer that will be used to write to the file.</param>
        public virtual void write(TextWriter f_hWriter)
        {
            // A null writer makes write return without output or error, so the caller gets no sign
            // that nothing was written.
            if (null == f_hWriter)
            {
                return;
            }

            //Add the XML declaration followed by the message elements:
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hWriter.WriteLine(string.Format("<{0}>", "AckEstablishConnection"));
            f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
            f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));
            // The return code is an int, so this element always carries a number such as 0 or 3,
            // never an empty element like the sample above.
            f_hWriter.WriteLine(string.Format("<ReturnCode>{0}</ReturnCode>", m_nReturnCode));
            f_hWriter.WriteLine(string.Format("</{0}>" , "AckEstablishConnection"));
        }

        /// <summary>
        /// Show the current XML Message on the UI
        /// </summary>
        /// <param name="f_hStrSentString"> A vector of string object which stores the each line
        /// of the message to be shown as a separate element.</param>
        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            // A null list is ignored. Otherwise six lines are appended, the same text write
            // produces.
            if (null == f_hStrSentString)
            {
                return;
            }

            //Add the XML declaration followed by the message elements:
            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(string.Format("<{0}>" , "AckEstablishConnection"));
            f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
            f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));
            f_hStrSentString.Add(string.Format("<ReturnCode>{0}</ReturnCode>" , m_nReturnCode));
            f_hStrSentString.Add(string.Format("</{0}>" , "AckEstablishConnection"));
        }

        /// <summary>
        /// Send the current XML Message to the client connected through the given socket.
        /// </summary>
        /// <param name="f_hClientSocket">Repersents socket corresponing for exclusive connection 
        /// with a client.</param> 
        /// <param name="f_hStrMessage"> The error message related to failure of the message
        /// send operation. It is filled only if sending a message failed. </param>
        /// <returns> A boolean value: true for successful send and false otherwise. </returns>
        [return : MarshalAs(UnmanagedType.U1)]
        public virtual bool send(Socket f_hClientSocket, ref string f_hStrMessage)
        {
            // Because of the short-circuit, Connected is read only for a non-null socket. On a
            // null or disconnected socket nothing is sent. f_hStrMessage then receives the decimal
            // text of Marshal.GetLastWin32Error, the last error recorded by a platform call marked
            // SetLastError on this thread.
            if (null == f_hClientSocket || false == f_hClientSocket.Connected)
            {
                //The client socket has been closed or terminated
                f_hStrMessage = ((int)System.Runtime.InteropServices.Marshal.GetLastWin32Error()).ToString().ToUpper();
                return false;
            }

            //send the object now
            bool boRetVal = CXMLUtilities.sendObject(f_hClientSocket, this, typeof(CAckEstablishConnection), ref f_hStrMessage);

            // The result of CXMLUtilities.sendObject, which is given this object and the type
            // CAckEstablishConnection, is returned unchanged.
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
            // This returns the stored soft phone ID: empty after construction, or the last value
            // given to setSoftphoneID.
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
            // Null or empty ReqID is invalid. Any other text, including whitespace, is accepted.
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
            // The acknowledgement is reported as a result, matching the fact that isSuccessful
            // reads its return code.
            return XmlMessageCategory.XML_MESSAGE_RESULT;
        }

        /// <summary>
        /// Get the Messafge's request ID.
        /// </summary>
        /// <returns> Request ID. </returns>
        public virtual string getRequestID()
        {
            // The acknowledged request's ID is exposed as this message's own request ID, so it can
            // be matched against the request that carried the same ReqID.
            string hRequestID = m_hStrRequestId;

            //Return the request ID that can be used in the request function
            return hRequestID;
        }

        /// <summary>
        /// Returns the response ID of the Message.
        /// This message doesn't have the response ID
        /// </summary>
        /// <returns> Response ID. </returns>
        public virtual string getResponseID()
        {
            // This is always empty, since the acknowledgement carries only a ReqID.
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
            // The class holds nothing to release and has no finalizer, so this call performs no
            // cleanup. It lets the message be disposed like the others.
            Dispose(true);
            //Indicates that there is no need for the runtime to call the 
            //finalizer (destructor) of the object
            GC.SuppressFinalize(this);
        }

        #endregion // IDisposable Members
    }
}
