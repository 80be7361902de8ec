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
    /// Class:CEvtHeadsetConnected implements the IXMLMessageInterface interface.
    /// This class encapsulates the data required for the Event Headset Connected.
    /// This message is received by the SDK when a headset is connected with the PC.
    /// The SDK sends this event mulitple times, informing the existing headset if
    /// a headset connect event happens for a headset which was connected previously.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute("EvtHeadsetConnected")]
	public class CEvtHeadsetConnected : IXMLMessageInterface, System.IDisposable
	{
        /// <summary>
        /// Constructor.
        /// </summary>
        public CEvtHeadsetConnected()
        {
            // The serializer needs this public parameterless constructor. Name and model start
            // empty. The path is not set here, so it stays null until setHeadsetPath is called:
            // write prints an empty HeadsetPath element and the serializer leaves it out.
            m_hStrHeadsetName    = String.Empty;
            m_hStrHeadsetModel   = String.Empty;
        }

        /// <summary>
        /// Set the headset name in the messgae.
        /// </summary>
        /// <param name="f_hStrHeadsetName">
        /// [in] The headset name.
        /// </param>
        public void setHeadsetName(string f_hStrHeadsetName)
        {
            // A null argument is stored as is. write then prints an empty element, while the
            // serializer omits HeadsetName.
            m_hStrHeadsetName = f_hStrHeadsetName;
        }

        /// <summary>
        /// Set the headset model in the message according to the SDK defined macros.
        /// </summary>
        /// <param name="f_hStrHSModel">
        /// [in] The model of the headset.
        /// </param>
        public void setHeadsetModel(string f_hStrHSModel)
        {
            // The model travels under the element name HeadsetType, in write, in showInUI and in
            // the serializer attribute alike.
            m_hStrHeadsetModel = f_hStrHSModel;
        }

        /// <summary>
        /// Set the headset path in the message which will be used in the
        /// Satelline architecture.
        /// </summary>
        /// <param name="f_hStrHSPath">
        /// [in] The path of the headset.
        /// </param>
        public void setHeadsetPath(string f_hStrHSPath)
        {
            // Null is stored as is, which leaves HeadsetPath out of the serialized message.
            m_hStrHeadsetPath = f_hStrHSPath;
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
            f_hWriter.WriteLine(String.Format( "<{0}>", "EvtHeadsetConnected" ) );
            f_hWriter.WriteLine(String.Format( "<HeadsetName>{0}</HeadsetName>", m_hStrHeadsetName ) );
            f_hWriter.WriteLine(String.Format( "<HeadsetType>{0}</HeadsetType>", m_hStrHeadsetModel ) );
            f_hWriter.WriteLine(String.Format( "<HeadsetPath>{0}</HeadsetPath>", m_hStrHeadsetPath ) );
            f_hWriter.WriteLine(String.Format( "</{0}>", "EvtHeadsetConnected" ) );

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

            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(String.Format( "<{0}>", "EvtHeadsetConnected" ) );
            // The opening and closing tag names are passed as separate arguments and must be kept
            // equal.
            f_hStrSentString.Add(String.Format( "<{0}>{1}</{2}>", "HeadsetName", m_hStrHeadsetName, "HeadsetName" ) );
            f_hStrSentString.Add(String.Format( "<{0}>{1}</{2}>", "HeadsetType", m_hStrHeadsetModel, "HeadsetType" ) );
            f_hStrSentString.Add(String.Format( "</{0}>", "EvtHeadsetConnected" ) );
            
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
			bool bRetVal = CXMLUtilities.sendObject(f_hClientSocket, (object)this, typeof(CEvtHeadsetConnected), ref f_hStrMessage);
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
        /// This method returns the Softphone ID of the message. This message
        /// carries no softphone id.
        /// </summary>
        /// <returns>
        /// Always an empty string.
        /// </returns>
        public virtual string getSoftphoneID()
        {
            // This event carries no softphone id, so the empty string is the only value returned.
            string hRetVal = string.Empty;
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
        /// The XmlElement names are the wire names. The model field is sent as HeadsetType. With
        /// IsNullable=false, a null field is left out of the output.
        /// </summary>
        [System.Xml.Serialization.XmlElement("HeadsetName", IsNullable=false)]
        public string m_hStrHeadsetName;
        [System.Xml.Serialization.XmlElement("HeadsetType", IsNullable=false)]
        public string m_hStrHeadsetModel;
        [System.Xml.Serialization.XmlElement("HeadsetPath", IsNullable=false)]
        public string m_hStrHeadsetPath;

	}
}
