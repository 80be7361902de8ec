/*
 * Represents the reply to a redial-last-caller request. It holds four values: a soft phone ID, the
 * ID of the message it answers, the name of the user the call went to, and an integer return code.
 * Each is a public field mapped to an XML element by the serialization attributes. A caller fills
 * it through the constructor and setters, or by assigning the public fields. It can then be
 * rendered as XML lines with write, listed line by line with showInUI, or handed to
 * CXMLUtilities.sendObject through send. Through the interface it reports itself as an indication.
 * It is successful only when the return code is zero. Its answered ID is exposed as the response
 * ID, and it has no request ID.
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
    //<RespRedialLastUser>
    //<SFID/>
    //<IDForResponse>58</IDForResponse>
    //<CallPlacedTo/>
    //<ReturnCode>0</ReturnCode>
    //</ RespRedialLastUser>
    
    /// <summary>
    /// This class represents <RespRedialLastUser> messages and is derived from IXMLMessageInterface.
    /// The Message Description for "RespRedialLastUser" is present in the Message Flows document.
    /// </summary>
    [XmlRoot("RespRedialLastUser")]
    public class CRespRedialLastUser : IXMLMessageInterface, IDisposable
    {
        /// <summary>
        /// Soft phone ID
        /// </summary>
        [XmlElement("SFID", IsNullable = false)]
        public string m_hStrSoftPhoneId;

        /// <summary>
        /// Message ID 
        /// </summary>
        [XmlElement("IDForResponse", IsNullable = false)]
        public string m_hStrIDForResponse;       

        /// <summary>
        /// The name of the user to whom the call was placed
        /// </summary>
        [XmlElement("CallPlacedTo", IsNullable = false)]
        public string m_hStrCallPlacedTo;

        /// <summary>
        /// Return code
        /// </summary>
        [XmlElement("ReturnCode")]
        public int m_nReturnCode;

        #region Methods

        /// <summary>
        /// Constructor
        /// </summary>
        public CRespRedialLastUser()
        {
            // The strings start empty rather than null, so write and showInUI print empty elements
            // such as <SFID></SFID> until a setter stores something else. The return code starts
            // at 0, so a freshly built reply already counts as successful.
            m_hStrIDForResponse = string.Empty;
            m_hStrSoftPhoneId = string.Empty;
            m_hStrCallPlacedTo = string.Empty;
            m_nReturnCode = 0;
        }

        #endregion //Methods

        #region Interface method implementations

        /// <summary>
        /// Write the current XML Message into a file, provided as an argument to the function.
        /// </summary>
        /// <param name="f_hWriter"> The object of writer that will be used to write to 
        /// the file.</param>
        public virtual void write(TextWriter f_hWriter)
        {
            // The lines come out in a fixed order: declaration, root tag, SFID, IDForResponse,
            // CallPlacedTo, ReturnCode, closing tag. A reader of this text can therefore rely on
            // element position as well as name.
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hWriter.WriteLine(string.Format("<{0}>", "RespRedialLastUser"));
            f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
            f_hWriter.WriteLine(string.Format("<IDForResponse>{0}</IDForResponse>", m_hStrIDForResponse));
            // CallPlacedTo has no setter in this class, so it prints whatever was assigned to the
            // public field. It prints empty when nothing was assigned.
            f_hWriter.WriteLine(string.Format("<CallPlacedTo>{0}</CallPlacedTo>", m_hStrCallPlacedTo));
            f_hWriter.WriteLine(string.Format("<ReturnCode>{0}</ReturnCode>", m_nReturnCode));
            f_hWriter.WriteLine(string.Format("</{0}>", "RespRedialLastUser"));
        }

        /// <summary>
        /// Show the current XML Message on the UI
        /// </summary>
        /// <param name="f_hStrSentString"> A vector of string object which stores the each line
        /// of the message to be shown as a separate element.</param>
        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            // A null list is ignored without error. Otherwise seven lines are appended after
            // whatever the list already holds, matching write line for line, so one list can
            // collect several messages in sequence.
            if (null == f_hStrSentString)
            {
                return;
            }

            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(string.Format("<{0}>", "RespRedialLastUser"));
            f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
            f_hStrSentString.Add(string.Format("<IDForResponse>{0}</IDForResponse>", m_hStrIDForResponse));
            f_hStrSentString.Add(string.Format("<CallPlacedTo>{0}</CallPlacedTo>", m_hStrCallPlacedTo));
            f_hStrSentString.Add(string.Format("<ReturnCode>{0}</ReturnCode>", m_nReturnCode));
            f_hStrSentString.Add(string.Format("</{0}>", "RespRedialLastUser"));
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
            // Because of the short-circuit, Connected is read only for a non-null socket.
            // Connected reflects the state as of the last socket operation. On a null or
            // disconnected socket nothing is sent, and the fixed text "Invalid parameters" is
            // placed in f_hStrMessage.
            if (null == f_hClientSocket || false == f_hClientSocket.Connected)
            {
                //The client socket has been closed or terminated
                f_hStrMessage = "Invalid parameters";
                return false;
            }

            //send the object now
            bool boRetVal = CXMLUtilities.sendObject(f_hClientSocket, this, typeof(CRespRedialLastUser), ref f_hStrMessage);

            // The boolean from CXMLUtilities.sendObject is passed back unchanged, along with any
            // text it left in f_hStrMessage.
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
                // Only a return code of exactly zero counts as success. Any other value, such as 5
                // or -1, goes to the false branch.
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
            // This returns the stored reference: empty after construction, or whatever
            // setSoftphoneID stored last, null included.
            string hID = m_hStrSoftPhoneId;
            return hID;

        }

        /// <summary>
        /// This function tells whether the Szoftphone Request ID is valid or not.
        /// Since there's no request ID in this message, we always return true.
        /// </summary>
        /// <returns> Whether the Szoftphone Request ID is valid or not. </returns>
        [return : MarshalAs(UnmanagedType.U1)]
        public virtual bool isReqIDValid()
        {
            // Unlike the acknowledgement classes, which reject an empty ReqID, this reply passes
            // validation even when IDForResponse is empty.
            return true;
        }

        /// <summary>
        /// Tells about the category of the current Message.
        /// </summary>
        /// <returns> The Message Category. </returns>
        public virtual XmlMessageCategory getXmlMessageCategory()
        {
            // It is classed as an indication, not a result, even though it carries a return code.
            // The acknowledgements in this set report XML_MESSAGE_RESULT instead.
            return XmlMessageCategory.XML_MESSAGE_INDICATION;
        }

        /// <summary>
        /// Get the Messafge's request ID.
        /// </summary>
        /// <returns> Request ID. </returns>
        public virtual string getRequestID()
        {
            // This returns string.Empty rather than null, so comparisons on the result never meet
            // a null.
            string hRequestID = string.Empty;
            return hRequestID;
        }

        /// <summary>
        /// Returns the response ID of the Message.
        /// </summary>
        /// <returns> Response ID. </returns>
        public virtual string getResponseID()
        {
            // The answered ID travels in the response slot, so anything matching this reply to its
            // request should use getResponseID, not getRequestID.
            string hResponseID = m_hStrIDForResponse;
            return hResponseID;
        }

        #endregion // Interface method implementations

        #region Set methods

        /// <summary>
        /// Set the ID of the message this response belongs to.
        /// </summary>
        /// <param name="f_hStrIDForResponse"> The response ID </param>
        public void setIDForResponse(string f_hStrIDForResponse)
        {
            // The value is stored as given, null included. string.Format renders a null argument
            // as empty text, so a null here still prints as <IDForResponse></IDForResponse>.
            m_hStrIDForResponse = f_hStrIDForResponse;
        }

        /// <summary>
        /// Set the ID of the softphone.
        /// </summary>
        /// <param name="f_hStrSoftPhoneId"> SoftPhone ID </param>
        public void setSoftphoneID(string f_hStrSoftPhoneId)
        {
            m_hStrSoftPhoneId = f_hStrSoftPhoneId;
        }

        /// <summary>
        /// Set the return code
        /// </summary>
        /// <param name="f_nReturnCode"> The return code </param>
        public void setReturnCode(int f_nReturnCode)
        {
            // Any nonzero value makes isSuccessful return false. For example, setReturnCode(2)
            // followed by isSuccessful() yields false.
            m_nReturnCode = f_nReturnCode;
        }

        #endregion //Set methods

        #region Get methods

        /// <summary>
        /// CallPlacedTo has no setter here, so this returns whatever was last assigned to the
        /// public field. That is an empty string after construction.
        /// </summary>
        public string getCalledUserName()
        {
            string hStrCalledUserName = m_hStrCallPlacedTo;
            return hStrCalledUserName;
        }

        #endregion // Get methods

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
            // The class holds no resources and defines no finalizer, so this call releases
            // nothing. It still allows the message to be used in a using block like the other
            // message types.
            Dispose(true);
            //Indicates that there is no need for the runtime to call the 
            //finalizer (destructor) of the object
            GC.SuppressFinalize(this);
        }

        #endregion // IDisposable Members
    }
}
