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
    /// Class:CEvtRedialLastUser implements the IXMLMessageInterface interface.
    /// This class encapsulates the data required for the Event Redial Last User.
    /// This message is received by the SDK when a redial request is generated.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute("EvtRedialLastUser")]
	public class CEvtRedialLastUser : IXMLMessageInterface, System.IDisposable
	{
        /// <summary>
        /// Constructor.
        /// </summary>
        public CEvtRedialLastUser()
        {
            // The serializer needs this public parameterless constructor. All three fields start
            // empty, so every element is written even if no setter is called.
            m_hStrSoftPhoneId   = String.Empty;
            m_hStrIDForResponse = String.Empty;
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
            // serializer omits SFID.
            m_hStrSoftPhoneId = f_hStrSoftPhoneId;
        }


        /// <summary>
        /// Set the identifier that is to be used to generate the response.
        /// </summary>
        /// <param name="f_hStrIDForResponse">
        /// [in] The identifier for the response.
        /// </param>
        public void setIDForResponse(string f_hStrIDForResponse)
        {
            // This value is what getResponseID returns. It stays empty until set.
            m_hStrIDForResponse = f_hStrIDForResponse;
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
            f_hWriter.WriteLine(String.Format( "<{0}>", "EvtRedialLastUser" ) );
            f_hWriter.WriteLine(String.Format( "<SFID>{0}</SFID>", m_hStrSoftPhoneId ) );
            f_hWriter.WriteLine(String.Format( "<IDForResponse>{0}</IDForResponse>", m_hStrIDForResponse ) );
            f_hWriter.WriteLine(String.Format( "<HeadsetPath>{0}</HeadsetPath>", m_hStrHeadsetPath ) );
            f_hWriter.WriteLine(String.Format( "</{0}>", "EvtRedialLastUser" ) );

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
            f_hStrSentString.Add(String.Format( "<{0}>", "EvtRedialLastUser" ) );
            f_hStrSentString.Add(String.Format( "<SFID>{0}</SFID>", m_hStrSoftPhoneId ) );
            f_hStrSentString.Add(String.Format( "<IDForResponse>{0}</IDForResponse>", m_hStrIDForResponse ) );
            f_hStrSentString.Add(String.Format( "<HeadsetPath>{0}</HeadsetPath>", m_hStrHeadsetPath ) );
            f_hStrSentString.Add(String.Format( "</{0}>", "EvtRedialLastUser" ) );
            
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
                // f_hStrMessage and return false without sending.
                f_hStrMessage = Convert.ToString( Marshal.GetLastWin32Error()).ToUpper();
                return false;
            }

            if (false == f_hClientSocket.Connected)
            {
                f_hStrMessage = Convert.ToString( Marshal.GetLastWin32Error()).ToUpper();
                return false;
            }

			// The result and any error text come from CXMLUtilities.sendObject unchanged.
			bool bRetVal = CXMLUtilities.sendObject(f_hClientSocket, (object)this, typeof(CEvtRedialLastUser), ref f_hStrMessage);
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
            XmlDefines.XmlMessageCategory enumVal = XmlDefines.XmlMessageCategory.Event;
            return enumVal;
        }

        public virtual string getRequestID()
        {
            // No request ID is kept, so this is empty even when a response ID is set.
            string hRetVal = string.Empty;
            return hRetVal;
        }

        public virtual string getResponseID()
        {
            // Returns the value given to setIDForResponse, or an empty string before that.
            string hRetVal = m_hStrIDForResponse;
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
        /// The XmlElement names are the wire names. With IsNullable=false, a null field is left out
        /// of the output.
        /// </summary>
        [System.Xml.Serialization.XmlElement("SFID", IsNullable=false)]
        public string m_hStrSoftPhoneId;
        [System.Xml.Serialization.XmlElement("IDForResponse", IsNullable=false)]
        public string m_hStrIDForResponse;
        [System.Xml.Serialization.XmlElement("HeadsetPath", IsNullable=false)]
        public string m_hStrHeadsetPath;

	}
}
