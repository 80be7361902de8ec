using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Net.Sockets;
using System.IO;
using System.Runtime.InteropServices;
            
namespace BravaRio
{
    /// <summary>
    /// Class:CEvtHeldCallResumed implements the IXMLMessageInterface interface.
    /// This class encapsulates the data required for the Event Held Call Resumed.
    /// This message is received by the SDK when the remote party used for an
    /// existing TEL call has been resumed. 
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute("EvtHeldCallResumed")]
	public class CEvtHeldCallResumed : IXMLMessageInterface, System.IDisposable
	{
        /// <summary>
        /// Constructor.
        /// </summary>
        public CEvtHeldCallResumed()
        {
            // The serializer needs this public parameterless constructor. All three fields start
            // empty rather than null, so write and showInUI print empty elements, and the
            // serializer emits every element even if no setter is called.
            m_hStrSoftPhoneId   = String.Empty;
            m_hStrCallID        = String.Empty;
            m_hStrHeadsetPath   = String.Empty;
        }

        /// <summary>
        /// Set the softphone identifier in the messgae.
        /// </summary>
        /// <param name="f_hStrSoftPhoneId">
        /// [in] The softphone identifier.
        /// </param>
        public void setSoftphoneID(string f_hStrSoftPhoneId)
        {
            // A null argument is stored as is. write then prints an empty SFID element, while the
            // serializer leaves SFID out because IsNullable is false.
            m_hStrSoftPhoneId = f_hStrSoftPhoneId;
        }

        /// <summary>
        /// Set the call identifier in the messgae.
        /// </summary>
        /// <param name="f_hStrCallID">
        /// [in] The call identifier.
        /// </param>
        public void setCallID(string f_hStrCallID)
        {
            m_hStrCallID = f_hStrCallID;
        }

        /// <summary>
        /// Set the headset path in the message. A null path is ignored.
        /// </summary>
        /// <param name="f_hStrHeadsetPath">
        /// [in] The path of the headset.
        /// </param>
        public void setHeadsetPath(string f_hStrHeadsetPath)
        {
            // This setter never stores null. A null argument keeps the previous path, which is
            // empty after construction.
            if (null != f_hStrHeadsetPath)
            {
                m_hStrHeadsetPath = f_hStrHeadsetPath;
            }
        }



        /// <summary>
        /// This method returns the Headset Path of the message. It can be used to
        /// decide whether to show this message to the given Client or not.
        /// </summary>
        /// <returns>
        /// The headset path of the message.
        /// </returns>
        public string getHeadsetPath()
        {
            // Returns an empty string rather than null, unless the public field was written
            // directly.
            string hRetVal = m_hStrHeadsetPath;
            return hRetVal;
        }



        /// <summary>
        /// Write the complete message to the file stream.
        /// </summary>
        /// <param name="f_hWriter">
        /// [in] The file stream.
        /// </param>
        public virtual void write(TextWriter f_hWriter)
        {
            if (null == f_hWriter)
            {
                return;
            }

            // The element names and their order match the XmlElement fields below. Keep the two in
            // step when a field is added or renamed.
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hWriter.WriteLine(String.Format( "<{0}>", "EvtHeldCallResumed" ) );
            f_hWriter.WriteLine(String.Format( "<SFID>{0}</SFID>", m_hStrSoftPhoneId ) );
            f_hWriter.WriteLine(String.Format( "<CallID>{0}</CallID>", m_hStrCallID ) );
            f_hWriter.WriteLine(String.Format( "<HeadsetPath>{0}</HeadsetPath>", m_hStrHeadsetPath ) );
            f_hWriter.WriteLine(String.Format( "</{0}>", "EvtHeldCallResumed" ) );

            return;
        }

        /// <summary>
        /// This method is used to show the message content while sending it to
        /// the QA GUI.
        /// </summary>
        /// <param name="f_hStrSentString">
        /// [in/out] The buffer that holds the complete message in string form.
        /// </param>
        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            if (null == f_hStrSentString)
            {
                return;
            }

            // Holds the same lines write produces, one list entry per line.
            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(String.Format( "<{0}>", "EvtHeldCallResumed" ) );
            f_hStrSentString.Add(String.Format( "<SFID>{0}</SFID>", m_hStrSoftPhoneId ) );
            f_hStrSentString.Add(String.Format( "<CallID>{0}</CallID>", m_hStrCallID ) );
            f_hStrSentString.Add(String.Format( "<HeadsetPath>{0}</HeadsetPath>", m_hStrHeadsetPath ) );
            f_hStrSentString.Add(String.Format( "</{0}>", "EvtHeldCallResumed" ) );
            
        }



        /// <summary>
        /// Send the message to the given client.
        /// </summary>
        /// <param name="f_hClientSocket">
        /// [in] The socket that is used to communicate with the client.
        /// </param>
		/// <param name="f_hStrMessage">
        /// [out] The error message in case the message could not be sent.
        /// </param>
        /// <returns>
        /// True if the message is sent successfully. False otherwise.
        /// </returns>
        public virtual bool send(Socket f_hClientSocket, ref string f_hStrMessage)
        {
            // The null check has to come before reading Connected, which would otherwise throw.
            if (null == f_hClientSocket)
            {
                // Both early exits put the last Win32 error code, as decimal text, into
                // f_hStrMessage. They return false without sending anything.
                f_hStrMessage = Convert.ToString( Marshal.GetLastWin32Error()).ToUpper();
                return false;
            }

            if (false == f_hClientSocket.Connected)
            {
                f_hStrMessage = Convert.ToString( Marshal.GetLastWin32Error()).ToUpper();
                return false;
            }

			// The result and any error text come from CXMLUtilities.sendObject unchanged.
			bool bRetVal = CXMLUtilities.sendObject(f_hClientSocket, (object)this, typeof(CEvtHeldCallResumed), ref f_hStrMessage);
			return bRetVal;
                                 
        }


    
        /// <summary>
        /// Check whether the message is success response or error response.
        /// An event carries no error code, so it is always considered successful.
        /// </summary>
        /// <returns>
        /// Always true.
        /// </returns>
        public virtual bool isSuccessful()
        {
            bool bRetVal = true;
            return bRetVal;
        }



        /// <summary>
        /// This method returns the Softphone ID of the message. It can be used to
        /// decide whether to show this message to the given Client or not.
        /// </summary>
        /// <returns>
        /// The softphone id of the message.
        /// </returns>
        public virtual string getSoftphoneID()
        {
            string hRetVal = m_hStrSoftPhoneId;
            return hRetVal;
        }



        /// <summary>
        /// This method returns whether the Request ID of the message is valid or not.
        /// We do not need Request ID validation in this client as the request is not
        /// sent from this client, so the RequestIDs are also not maintained in this
        /// client.
        /// </summary>
        /// <returns>
        /// Always return true;
        /// </returns>
        public virtual bool isReqIDValid()
        {
            bool bRetVal = true;
            return bRetVal;
        }


        public virtual XmlDefines.XmlMessageCategory getXmlMessageCategory()
        {
            // Every event class in this group reports the Event category.
            XmlDefines.XmlMessageCategory enumVal = XmlDefines.XmlMessageCategory.Event;
            return enumVal;
        }

        public virtual string getRequestID()
        {
            // This event answers no request, so both the request and response IDs are empty.
            string hRetVal = string.Empty;
            return hRetVal;
        }

        public virtual string getResponseID()
        {
            string hRetVal = string.Empty;
            return hRetVal;
        }



		/// <summary>
		/// Holds nothing to release, so both Dispose paths do no work. The overload is virtual so a
		/// subclass can add cleanup.
		/// </summary>
		protected virtual void Dispose(bool b)
		{
			if(false == b)
			{
				return;
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(((System.IDisposable)(this)));
		}

        /// <summary>
        /// The XmlElement names, not the field names, are what clients receive. Renaming a field
        /// keeps the XML as it is, but changing a name here changes it. With IsNullable=false, a
        /// null field is left out instead of being written as nil.
        /// </summary>
        [System.Xml.Serialization.XmlElement("SFID", IsNullable=false)]
        public string m_hStrSoftPhoneId;
        [System.Xml.Serialization.XmlElement("CallID", IsNullable=false)]
        public string m_hStrCallID;
        [System.Xml.Serialization.XmlElement("HeadsetPath", IsNullable=false)]
        public string m_hStrHeadsetPath;

	}
}
