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
    /// Class:CEvtOnHook implements the IXMLMessageInterface interface.
    /// This class encapsulates the data required for the Event OnHook.
    /// This message is received by the SDK when the headset is on-hook.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute("EvtOnHook")]
	public class CEvtOnHook : IXMLMessageInterface, System.IDisposable
	{
        /// <summary>
        /// Constructor.
        /// </summary>
        public CEvtOnHook()
        {
            // The serializer needs this public parameterless constructor. Both fields start empty,
            // so every element is written even if no setter is called.
            m_hStrSoftPhoneId   = String.Empty;
            m_hStrReason		= String.Empty;
        }

        /// <summary>
        /// Set the softphone identifier in the messgae.
        /// </summary>
        /// <param name="f_hStrSoftPhoneId">
        /// [in] The softphone identifier.
        /// </param>
        public void setSoftphoneID(string f_hStrSoftPhoneId)
        {
            // A null argument is stored as is. write then prints an empty SFID element, the
            // serializer omits SFID, and getSoftphoneID returns null.
            m_hStrSoftPhoneId = f_hStrSoftPhoneId;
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
            f_hWriter.WriteLine(String.Format( "<{0}>", "EvtOnHook" ) );
            f_hWriter.WriteLine(String.Format( "<SFID>{0}</SFID>", m_hStrSoftPhoneId ) );
			f_hWriter.WriteLine(String.Format( "<Reason>{0}</Reason>", m_hStrReason ) );
            f_hWriter.WriteLine(String.Format( "</{0}>", "EvtOnHook" ) );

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
            f_hStrSentString.Add(String.Format( "<{0}>", "EvtOnHook" ) );
            // Holds the same lines write produces, one list entry per line.
            f_hStrSentString.Add(String.Format( "<SFID>{0}</SFID>", m_hStrSoftPhoneId ) );
			f_hStrSentString.Add(String.Format( "<Reason>{0}</Reason>", m_hStrReason ) );
            f_hStrSentString.Add(String.Format( "</{0}>", "EvtOnHook" ) );
            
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
			bool bRetVal = CXMLUtilities.sendObject(f_hClientSocket, (object)this, typeof(CEvtOnHook), ref f_hStrMessage);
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
        /// The XmlElement names are the wire names. With IsNullable=false, a null field is left out
        /// of the output.
        /// </summary>
        [System.Xml.Serialization.XmlElement("SFID", IsNullable=false)]
        public string m_hStrSoftPhoneId;
		/// <summary>
		/// Reason has no setter. It starts empty and changes only when the public field is written.
		/// </summary>
		[System.Xml.Serialization.XmlElement("Reason", IsNullable=false)]
        public string m_hStrReason;

	}
}
