/*
 * Defines the mute and unmute event messages, which carry a softphone id and a headset path. The
 * caller fills the public fields through the setters and then uses one of three outputs. write
 * sends XML text to a TextWriter, showInUI appends the same lines to a string list for display,
 * and send passes the object to CXMLUtilities.sendObject over a connected socket. The fixed
 * getters let these events be handled through IXMLMessageInterface as events that carry no request
 * or response id. Dispose holds no resources, so disposal only stops finalization.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Net.Sockets;
using XmlDefines;

namespace BravaRio
{
    /// <summary>
    /// The root name given here must match the literal tag that write and showInUI emit, so both
    /// paths name the message the same way.
    /// </summary>
    [XmlRoot("EvtMuteSoftphone")]
    public class CEvtMuteSoftphone : IXMLMessageInterface, IDisposable
    {
        /// <summary>
        /// IsNullable = false means XmlSerializer leaves the SFID element out when the field is
        /// null, rather than writing an xsi:nil element.
        /// </summary>
        [XmlElement("SFID", IsNullable = false)]
        public string m_hStrSoftPhoneId;
        [XmlElement("HeadsetPath", IsNullable = false)]
        public string m_hStrHeadsetPath;

        /// <summary>
        /// Both fields start as empty strings, not null, so write and any XmlSerializer output
        /// always contain SFID and HeadsetPath elements, even if no setter is ever called.
        /// </summary>
        public CEvtMuteSoftphone()
        {
            m_hStrSoftPhoneId = String.Empty;
            m_hStrHeadsetPath = String.Empty;
        }

        /// <summary>
        /// Unlike setHeadsetPath, this setter stores null as given. A null id then shows as an
        /// empty SFID element in write.
        /// </summary>
        public void setSoftphoneID(string f_hStrSoftPhoneId)
        {
            m_hStrSoftPhoneId = f_hStrSoftPhoneId;
        }

        /// <summary>
        /// Null input is ignored, so the earlier value stays. For example, setHeadsetPath("p") then
        /// setHeadsetPath(null) leaves "p".
        /// </summary>
        public void setHeadsetPath(string f_hStrHeadsetPath)
        {
            if (null != f_hStrHeadsetPath)
            {
                m_hStrHeadsetPath = f_hStrHeadsetPath;
            }
        }

        public string getHeadsetPath()
        {
            string l_hResRetVal = m_hStrHeadsetPath;
            return l_hResRetVal;
        }

        /// <summary>
        /// Writes five lines: the XML declaration, the opening root tag, SFID, HeadsetPath and the
        /// closing tag. Field values are inserted as they are, with no escaping. A null writer
        /// makes this a silent no-op.
        /// </summary>
        public virtual void write(TextWriter f_hWriter)
        {
            if (null == f_hWriter)
            {
                return;
            }

            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hWriter.WriteLine(String.Format("<{0}>", "EvtMuteSoftphone"));
            f_hWriter.WriteLine(String.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
            f_hWriter.WriteLine(String.Format("<HeadsetPath>{0}</HeadsetPath>", m_hStrHeadsetPath));
            f_hWriter.WriteLine(String.Format("</{0}>", "EvtMuteSoftphone"));
        }

        /// <summary>
        /// Builds the same five lines as write, but appends them to the caller's list. Entries
        /// already in the list are kept, and a null list is ignored.
        /// </summary>
        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            if (null == f_hStrSentString)
            {
                return;
            }

            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(String.Format("<{0}>", "EvtMuteSoftphone"));
            f_hStrSentString.Add(String.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
            f_hStrSentString.Add(String.Format("<HeadsetPath>{0}</HeadsetPath>", m_hStrHeadsetPath));
            f_hStrSentString.Add(String.Format("</{0}>", "EvtMuteSoftphone"));
        }

        /// <summary>
        /// On success, the result of CXMLUtilities.sendObject is returned, and f_hStrMessage holds
        /// whatever that call reports. On failure, nothing is sent.
        /// </summary>
        public virtual bool send(System.Net.Sockets.Socket f_hClientSocket, ref string f_hStrMessage)
        {
            bool l_bRetVal;
            // The null check comes first, and || short-circuits, so Connected is never read on a
            // null socket.
            if (null == f_hClientSocket || !f_hClientSocket.Connected)
            {
                // The last Win32 error code, turned to text, becomes the message and the method
                // returns false.
                f_hStrMessage = Convert.ToString(System.Runtime.InteropServices.Marshal.GetLastWin32Error()).ToUpper();
                l_bRetVal = false;
            }
            else
            {
                l_bRetVal = CXMLUtilities.sendObject(f_hClientSocket, this, typeof(CEvtMuteSoftphone), ref f_hStrMessage);
            }
            return l_bRetVal;
        }

        /// <summary>
        /// An event reports no outcome, so this always answers true.
        /// </summary>
        public virtual bool isSuccessful()
        {
            bool l_bRetVal = true;
            return l_bRetVal;
        }

        public virtual string getSoftphoneID()
        {
            string l_hResRetVal = m_hStrSoftPhoneId;
            return l_hResRetVal;
        }

        /// <summary>
        /// There is no request id to check, so this always answers true.
        /// </summary>
        public virtual bool isReqIDValid()
        {
            bool l_bRetVal = true;
            return l_bRetVal;
        }

        /// <summary>
        /// Always CATEGORY_EVENT, so generic handlers treat this message as an unsolicited event
        /// rather than a request or response.
        /// </summary>
        public virtual XmlMessageCategory getXmlMessageCategory()
        {
            XmlMessageCategory l_hResRetVal = XmlMessageCategory.CATEGORY_EVENT;
            return l_hResRetVal;
        }

        /// <summary>
        /// Events don't pair with requests, so both getRequestID and getResponseID always return an
        /// empty string.
        /// </summary>
        public virtual string getRequestID()
        {
            string l_hResRetVal = string.Empty;
            return l_hResRetVal;
        }

        public virtual string getResponseID()
        {
            string l_hResRetVal = string.Empty;
            return l_hResRetVal;
        }
                
        /// <summary>
        /// Holds nothing to release. The U1 marshalling only sets how the flag would cross a native
        /// boundary.
        /// </summary>
        protected virtual void Dispose(
                            [MarshalAs(UnmanagedType.U1)]bool disposing
                            )
        {
        }
        public void Dispose()
        {
            Dispose(true);
            // instruct the Garbage Collector (GC) that the object does 
            // not need to be finalized as part of garbage collection.
            GC.SuppressFinalize(this);
        }
    } //public class CEvtMuteSoftphone

    /// <summary>
    /// Same layout and behaviour as CEvtMuteSoftphone. Only the root name and the type passed to
    /// sendObject differ.
    /// </summary>
    [XmlRoot("EvtUnmuteSoftphone")]
    public class CEvtUnmuteSoftphone : IXMLMessageInterface, IDisposable
    {
        [XmlElement("SFID", IsNullable = false)]
        public string m_hStrSoftPhoneId;
        [XmlElement("HeadsetPath", IsNullable = false)]
        public string m_hStrHeadsetPath;

        public CEvtUnmuteSoftphone()
        {
            m_hStrSoftPhoneId = String.Empty;
            m_hStrHeadsetPath = String.Empty;
        }

        public void setSoftphoneID(string f_hStrSoftPhoneId)
        {
            m_hStrSoftPhoneId = f_hStrSoftPhoneId;
        }

        public void setHeadsetPath(string f_hStrHeadsetPath)
        {
            if (null != f_hStrHeadsetPath)
            {
                m_hStrHeadsetPath = f_hStrHeadsetPath;
            }
        }

        public string getHeadsetPath()
        {
            string l_hResRetVal = m_hStrHeadsetPath;
            return l_hResRetVal;
        }

        public virtual void write(TextWriter f_hWriter)
        {
            if (null == f_hWriter)
            {
                return;
            }

            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hWriter.WriteLine(String.Format("<{0}>", "EvtUnmuteSoftphone"));
            f_hWriter.WriteLine(String.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
            f_hWriter.WriteLine(String.Format("<HeadsetPath>{0}</HeadsetPath>", m_hStrHeadsetPath));
            f_hWriter.WriteLine(String.Format("</{0}>", "EvtUnmuteSoftphone"));
        }

        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            if (null == f_hStrSentString)
            {
                return;
            }

            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(String.Format("<{0}>", "EvtUnmuteSoftphone"));
            f_hStrSentString.Add(String.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
            f_hStrSentString.Add(String.Format("<HeadsetPath>{0}</HeadsetPath>", m_hStrHeadsetPath));
            f_hStrSentString.Add(String.Format("</{0}>", "EvtUnmuteSoftphone"));
        }

        public virtual bool send(System.Net.Sockets.Socket f_hClientSocket, ref string f_hStrMessage)
        {
            bool l_bRetVal;
            if (null == f_hClientSocket || !f_hClientSocket.Connected)
            {
                f_hStrMessage = Convert.ToString(System.Runtime.InteropServices.Marshal.GetLastWin32Error()).ToUpper();
                l_bRetVal = false;
            }
            else
            {
                l_bRetVal = CXMLUtilities.sendObject(f_hClientSocket, this, typeof(CEvtUnmuteSoftphone), ref f_hStrMessage);
            }
            return l_bRetVal;
        }

        public virtual bool isSuccessful()
        {
            bool l_bRetVal = true;
            return l_bRetVal;
        }

        public virtual string getSoftphoneID()
        {
            string l_hResRetVal = m_hStrSoftPhoneId;
            return l_hResRetVal;
        }

        public virtual bool isReqIDValid()
        {
            bool l_bRetVal = true;
            return l_bRetVal;
        }

        public virtual XmlMessageCategory getXmlMessageCategory()
        {
            XmlMessageCategory l_hResRetVal = XmlMessageCategory.CATEGORY_EVENT;
            return l_hResRetVal;
        }

        public virtual string getRequestID()
        {
            string l_hResRetVal = string.Empty;
            return l_hResRetVal;
        }

        public virtual string getResponseID()
        {
            string l_hResRetVal = string.Empty;
            return l_hResRetVal;
        }
                
        protected virtual void Dispose(
                            [MarshalAs(UnmanagedType.U1)]bool disposing
                            )
        {
        }
        public void Dispose()
        {
            Dispose(true);
            // instruct the Garbage Collector (GC) that the object does 
            // not need to be finalized as part of garbage collection.
            GC.SuppressFinalize(this);
        }
    } //public class CEvtUnmuteSoftphone
}
