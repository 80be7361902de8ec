/*
 * Builds the request that opens a connection. It carries a request ID, the vendor soft phone's
 * name, an icon image path, and four feature flags: redial, off hook, mute and hold. Each flag is
 * kept as text, either CXMLDefines.ACTION_SUPPORTED_STRING or ACTION_NOT_SUPPORTED_STRING. The
 * bool setters translate into that text, and the matching is...Supported getters translate it
 * back, reading an empty value as supported. The filled object is rendered by write or showInUI,
 * or passed to CXMLUtilities.sendObject by send. It reports itself as a control message that is
 * always successful, is valid only with a non-empty request ID, and has neither soft phone ID nor
 * response ID.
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
    //<ReqEstablishConnection>
    //<ReqID>58</ReqID>
    //<SFName/>
    //<SFIconImage/>
    //<RedialSupport>1</RedialSupport>
    //<OffHookSupport>1</OffHookSupport>
    //<MuteSupport>1</MuteSupport>
    //<HoldSupport>1</HoldSupport>
    //</ReqEstablishConnection>

    /// <summary>
    /// This class represents <ReqEstablishConnection> messages and is derived from IXMLMessageInterface.
    /// The Message Description for "ReqEstablishConnection" is present in the Message Flows document.
    /// </summary>
    [XmlRoot("ReqEstablishConnection")]
    public class CReqEstablishConnection : IXMLMessageInterface, IDisposable
    {
        /// <summary>
        /// Request ID of the message 
        /// </summary>
        [XmlElement("ReqID", IsNullable = false)]
        public string m_hStrRequestId; 
        
        /// <summary>
        /// The name of the vendor soft phone
        /// </summary>
        [XmlElement("SFName", IsNullable = false)]
        public string m_hStrVendorSFName;

        /// <summary>
        /// The icon image to be used in UI for indicating the soft phone
        /// </summary>
        [XmlElement("SFIconImage", IsNullable = false)]
        public string m_hStrSFIconImagePath;

        /// <summary>
        /// Whether the vendor softphone supports redialing the last user called after re-connect
        /// </summary>
        [XmlElement("RedialSupport", IsNullable = false)]
        public string m_hStrRedialSupport;

        /// <summary>
        /// Whether the vendor softphone supports OFF HOOK when an item is selected in the UI 
        /// from the Favourites or Call Log menu
        /// </summary>
        [XmlElement("OffHookSupport", IsNullable = false)]
        public string m_hStrOffHookSupport;

        /// <summary>
        /// Whether the vendor softphone supports MUTE ON/OFF
        /// </summary>
        [XmlElement("MuteSupport", IsNullable = false)]
        public string m_hStrMuteSupport;

        /// <summary>
        /// Whether the vendor softphone supports HOLD ON/OFF
        /// </summary>
        [XmlElement("HoldSupport", IsNullable = false)]
        public string m_hStrHoldSupport;
     
        #region Methods

        /// <summary>
        /// Constructor
        /// </summary>
        public CReqEstablishConnection()
        {
            // The ID, name and icon path start empty. All four features start as supported, so a
            // sender that never calls the set...SupportState methods advertises every action.
            m_hStrRequestId = string.Empty;
            m_hStrVendorSFName = string.Empty;
            m_hStrSFIconImagePath = string.Empty;
            m_hStrRedialSupport = CXMLDefines.ACTION_SUPPORTED_STRING;
            m_hStrOffHookSupport = CXMLDefines.ACTION_SUPPORTED_STRING;
            m_hStrMuteSupport = CXMLDefines.ACTION_SUPPORTED_STRING;
            m_hStrHoldSupport = CXMLDefines.ACTION_SUPPORTED_STRING;
        }

        #endregion //Methods

        #region Set Methods 

        /// <summary>
        ///  Set the message ID in the current XML message.
        /// </summary>
        /// <param name="f_hStrRequestID"> The message ID </param>
        public void setRequestID(string f_hStrRequestID)
        {
            // The ID is stored as given. isReqIDValid later rejects null or empty text, so this
            // must receive a non-empty value for the request to count as valid.
            m_hStrRequestId = f_hStrRequestID;
        }

        /// <summary>
        ///  Set the name of the vendor soft phone.
        /// </summary>
        /// <param name="f_hStrSoftphoneName"> Name of the SoftPhone </param>
        public void setSoftphoneName(string f_hStrSoftphoneName)
        {
            // The name is not checked. Empty or null text prints as an empty SFName element,
            // because string.Format renders null as empty.
            m_hStrVendorSFName = f_hStrSoftphoneName;
        }

        /// <summary>
        ///  Set the icon image file name.
        /// </summary>
        /// <param name="f_hStrIconImagePath"> The path of the icon image file to be used in  
        ///                                    the Szoftphone UI for indication </param>
        public void setIconImageFileName(string f_hStrIconImagePath)
        {
            // The path is kept as plain text. Nothing here opens the file or checks that it
            // exists.
            m_hStrSFIconImagePath = f_hStrIconImagePath;
        }

        /// <summary>
        ///  Set the mute support state.
        /// </summary>
        /// <param name="f_boSupportState"> The mute support state </param>
        public void setMuteSupportState([MarshalAs(UnmanagedType.U1)]bool f_boSupportState)
        {
            // false stores the not-supported text and true stores the supported text. Through this
            // setter the field can hold only one of those two constants, although the public field
            // itself accepts any text.
            if (false == f_boSupportState)
            {
                m_hStrMuteSupport = CXMLDefines.ACTION_NOT_SUPPORTED_STRING;
            }
            else
            {
                m_hStrMuteSupport = CXMLDefines.ACTION_SUPPORTED_STRING;
            }
        }

        /// <summary>
        ///  Get the mute support status.
        /// </summary>
        /// <returns> The mute support status </returns>
        [return : MarshalAs(UnmanagedType.U1)]
        public bool isMuteSupported()
        {
            // Null or empty text reads as supported. True comes back only when the text compares
            // equal to ACTION_SUPPORTED_STRING under String.CompareTo's culture-sensitive rules.
            // Any other text, including the not-supported constant, gives false.
            if (true == string.IsNullOrEmpty(m_hStrMuteSupport))
            {
                //Not specified; treated as supported.
                return true;
            }
            else if (0 == m_hStrMuteSupport.CompareTo(CXMLDefines.ACTION_SUPPORTED_STRING))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        ///  Set the Redial support state.
        /// </summary>
        /// <param name="f_boSupportState"> The redial support state </param>
        public void setRedialSupportState([MarshalAs(UnmanagedType.U1)]bool f_boSupportState)
        {
            // This uses the same mapping as the mute setter: false stores
            // ACTION_NOT_SUPPORTED_STRING and true stores ACTION_SUPPORTED_STRING.
            if (false == f_boSupportState)
            {
                m_hStrRedialSupport = CXMLDefines.ACTION_NOT_SUPPORTED_STRING;
            }
            else
            {
                m_hStrRedialSupport = CXMLDefines.ACTION_SUPPORTED_STRING;
            }
        }

        /// <summary>
        ///  Get the Redial support status.
        /// </summary>
        /// <returns> The redial support status </returns>
        [return : MarshalAs(UnmanagedType.U1)]
        public bool isRedialSupported()
        {
            // After the constructor alone this returns true, because the field holds the supported
            // constant. After setRedialSupportState(false) the field holds the other constant, and
            // the result is false unless that text compares equal to the supported one.
            if (true == string.IsNullOrEmpty(m_hStrRedialSupport))
            {
                //Not specified; treated as supported.
                return true;
            }
            else if (0 == m_hStrRedialSupport.CompareTo(CXMLDefines.ACTION_SUPPORTED_STRING))
            { 
                return true; 
            }
            else 
            { 
                return false; 
            }
        }

        /// <summary>
        ///  Set the support state for the off hook action.
        /// </summary>
        /// <param name="f_boSupportState"> The off hook support state </param>
        public void setOffHookSupportState([MarshalAs(UnmanagedType.U1)]bool f_boSupportState)
        {
            // The off hook flag follows the same two-value mapping as the other setters, so a
            // later write prints one of the two constants inside OffHookSupport.
            if (false == f_boSupportState)
            {
                m_hStrOffHookSupport = CXMLDefines.ACTION_NOT_SUPPORTED_STRING;
            }
            else
            {
                m_hStrOffHookSupport = CXMLDefines.ACTION_SUPPORTED_STRING;
            }
        }

        /// <summary>
        ///  Get the Off hook support status.
        /// </summary>
        /// <returns> The off hook support status </returns>
        [return : MarshalAs(UnmanagedType.U1)]
        public bool isOffHookSupported()
        {
            // Empty or null text is treated as supported here too. A received message that omits
            // OffHookSupport therefore reads as supporting the action.
            if (true == string.IsNullOrEmpty(m_hStrOffHookSupport))
            {
                //Not specified; treated as supported.
                return true;
            }
            else if (0 == m_hStrOffHookSupport.CompareTo(CXMLDefines.ACTION_SUPPORTED_STRING))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        ///  Set the support state for the hold action.
        /// </summary>
        /// <param name="f_boSupportState"> The hold support state </param>
        public void setHoldSupportState([MarshalAs(UnmanagedType.U1)]bool f_boSupportState)
        {
            // This overwrites the hold flag on every call, so the last call wins. For example,
            // calling setHoldSupportState(false) and then setHoldSupportState(true) leaves the
            // supported text.
            if (false == f_boSupportState)
            {
                m_hStrHoldSupport = CXMLDefines.ACTION_NOT_SUPPORTED_STRING;
            }
            else
            {
                m_hStrHoldSupport = CXMLDefines.ACTION_SUPPORTED_STRING;
            }            
        }

        /// <summary>
        ///  Get the Hold support status.
        /// </summary>
        /// <returns> The hold support status </returns>
        [return : MarshalAs(UnmanagedType.U1)]
        public bool isHoldSupported()
        {
            // This reads the hold flag with the same three-way test: empty means supported, the
            // supported constant means supported, and anything else means not supported.
            if (true == string.IsNullOrEmpty(m_hStrHoldSupport))
            {
                //Not specified; treated as supported.
                return true;
            }
            else if (0 == m_hStrHoldSupport.CompareTo(CXMLDefines.ACTION_SUPPORTED_STRING))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion //Set Methods

        #region Interface method implementations

        /// <summary>
        /// Write the current XML Message into a file, provided as an argument to the function.
        /// </summary>
        /// <param name="f_hWriter"> The object of writer that will be used to write to 
        /// the file.</param>
        public virtual void write(TextWriter f_hWriter)
        {
            // Elements are written in the order of the fields declared above. The flags print as
            // their stored text, not as true or false.
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hWriter.WriteLine(string.Format("<{0}>", "ReqEstablishConnection"));
            f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));
            f_hWriter.WriteLine(string.Format("<SFName>{0}</SFName>", m_hStrVendorSFName));
            f_hWriter.WriteLine(string.Format("<SFIconImage>{0}</SFIconImage>", m_hStrSFIconImagePath));
            f_hWriter.WriteLine(string.Format("<RedialSupport>{0}</RedialSupport>", m_hStrRedialSupport));
            f_hWriter.WriteLine(string.Format("<OffHookSupport>{0}</OffHookSupport>", m_hStrOffHookSupport));
            f_hWriter.WriteLine(string.Format("<MuteSupport>{0}</MuteSupport>", m_hStrMuteSupport));
            f_hWriter.WriteLine(string.Format("<HoldSupport>{0}</HoldSupport>", m_hStrHoldSupport));
            f_hWriter.WriteLine(string.Format("</{0}>", "ReqEstablishConnection"));
        }

        /// <summary>
        /// Show the current XML Message on the UI
        /// </summary>
        /// <param name="f_hStrSentString"> A vector of string object which stores the each line
        /// of the message to be shown as a separate element.</param>
        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            // A null list is ignored. Otherwise ten lines are appended after any existing entries,
            // identical to the text write produces.
            if (null == f_hStrSentString)
            {
                return;
            }

            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(string.Format("<{0}>" , "ReqEstablishConnection"));
            f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));
            f_hStrSentString.Add(string.Format("<SFName>{0}</SFName>" , m_hStrVendorSFName));
            f_hStrSentString.Add(string.Format("<SFIconImage>{0}</SFIconImage>" ,  m_hStrSFIconImagePath));
            f_hStrSentString.Add(string.Format("<RedialSupport>{0}</RedialSupport>" , m_hStrRedialSupport));
            f_hStrSentString.Add(string.Format("<OffHookSupport>{0}</OffHookSupport>" , m_hStrOffHookSupport));
            f_hStrSentString.Add(string.Format("<MuteSupport>{0}</MuteSupport>" , m_hStrMuteSupport));
            f_hStrSentString.Add(string.Format("<HoldSupport>{0}</HoldSupport>" , m_hStrHoldSupport));
            f_hStrSentString.Add(string.Format("</{0}>", "ReqEstablishConnection"));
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
            // failure nothing is sent. The error text is the number Marshal.GetLastWin32Error
            // returns, which is the last error recorded by a platform call marked SetLastError on
            // this thread, written in decimal.
            if (null == f_hClientSocket || false == f_hClientSocket.Connected)
            {
                f_hStrMessage = ((int)System.Runtime.InteropServices.Marshal.GetLastWin32Error()).ToString().ToUpper();
                return false;
            }

            //send the serialized string now
            bool boRetVal = CXMLUtilities.sendObject(f_hClientSocket, this, typeof(CReqEstablishConnection), ref f_hStrMessage);

            // The helper's boolean goes back as is. f_hStrMessage carries whatever text the helper
            // set.
            return boRetVal;
        }

        /// <summary>
        /// This function returns the success state of the message.
        /// </summary>
        /// <returns> The success state of the message. </returns>
        [return : MarshalAs(UnmanagedType.U1)]
        public virtual bool isSuccessful()
        {
            // A request carries no return code, so there is no failure state to report and the
            // result is fixed.
            return true;
        }

        /// <summary>
        /// Get the SoftPhone ID for this message.
        /// This message doesn't has a SFID.
        /// </summary>
        public virtual string getSoftphoneID()
        {
            // This returns string.Empty, never null, so callers can compare the result without a
            // null check.
            string hSFID = null;
            hSFID = string.Empty;
            return hSFID;
        }

        /// <summary>
        /// This function tells whether the Szoftphone Request ID is valid or not.
        /// </summary>
        /// <returns> Whether the Szoftphone Request ID is valid or not. </returns>
        [return : MarshalAs(UnmanagedType.U1)]
        public virtual bool isReqIDValid()
        {
            // Null or empty ReqID makes the request invalid. Any other text passes, even a single
            // space such as " ", since no trimming is done.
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
            // This request reports the control category, while the replies in this set report the
            // result and indication categories.
            return XmlMessageCategory.XML_MESSAGE_CONTROL;
        }

        /// <summary>
        /// Get the Messafge's request ID.
        /// </summary>
        /// <returns> Request ID. </returns>
        public virtual string getRequestID()
        {
            // This returns the stored reference unchanged, so a null passed to setRequestID comes
            // back as null here even though isReqIDValid reports false.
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
            // A request answers nothing, so the response ID is always empty.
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
            // lets the request be used in a using block.
            Dispose(true);
            //Indicates that there is no need for the runtime to call the 
            //finalizer (destructor) of the object
            GC.SuppressFinalize(this);
        }

        #endregion // IDisposable Members
    }
}
