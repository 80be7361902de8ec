/*
 * Defines the call events for an accepted or rejected incoming call, a call that ended, and a call
 * on hold. Each holds the softphone id and call id, plus a headset path, and the ended event also
 * holds a conference id. The caller sets the fields through the setters and then picks an output.
 * write emits XML lines to a TextWriter, showInUI appends the same lines to a list for display,
 * and send hands the object and its concrete type to CXMLUtilities.sendObject on a connected
 * socket. The constant getters mark every message as an event with no request or response id.
 * Dispose is empty, so disposal only stops finalization.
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
    /// The XmlRoot name matches the literal tag in write and showInUI, so serialized and
    /// hand-written output share the root element name.
    /// </summary>
    [XmlRoot("EvtInCallAccepted")]
    public class CEvtInCallAccepted : IXMLMessageInterface, IDisposable
    {
        /// <summary>
        /// IsNullable = false on these fields means XmlSerializer skips an element whose field is
        /// null, rather than marking it nil.
        /// </summary>
        [XmlElement("SFID", IsNullable = false)]
        public string m_hStrSoftPhoneId;
        [XmlElement("CallID", IsNullable = false)]
        public string m_hStrCallID;
        [XmlElement("HeadsetPath", IsNullable = false)]
        public string m_hStrHeadsetPath;

        /// <summary>
        /// Only SFID and CallID are set to empty here. m_hStrHeadsetPath stays null until
        /// setHeadsetPath is called, so XmlSerializer output leaves the HeadsetPath element out
        /// until then.
        /// </summary>
        public CEvtInCallAccepted()
        {
            m_hStrSoftPhoneId = String.Empty;
            m_hStrCallID = String.Empty;
        }

        /// <summary>
        /// Stores the value as given, null included.
        /// </summary>
        public void setSoftphoneID(string f_hStrSoftPhoneId)
        {
            m_hStrSoftPhoneId = f_hStrSoftPhoneId;
        }

        /// <summary>
        /// Stores the value as given, null included. A null CallID shows as an empty element in
        /// write.
        /// </summary>
        public void setCallID(string f_hStrCallID)
        {
            m_hStrCallID = f_hStrCallID;
        }

        /// <summary>
        /// This setter has no null guard, so passing null clears the stored path.
        /// </summary>
        public void setHeadsetPath(string f_hStrHeadsetPath)
        {
            m_hStrHeadsetPath = f_hStrHeadsetPath;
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
            f_hWriter.WriteLine(String.Format("<{0}>", "EvtInCallAccepted"));
            f_hWriter.WriteLine(String.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
            f_hWriter.WriteLine(String.Format("<CallID>{0}</CallID>", m_hStrCallID));
            f_hWriter.WriteLine(String.Format("<HeadsetPath>{0}</HeadsetPath>", m_hStrHeadsetPath));
            f_hWriter.WriteLine(String.Format("</{0}>", "EvtInCallAccepted"));
        }

        /// <summary>
        /// Appends the same lines as write, in the same order, to the caller's list, keeping its
        /// earlier entries. A null list is ignored.
        /// </summary>
        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            if (null == f_hStrSentString)
            {
                return;
            }

            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(String.Format("<{0}>", "EvtInCallAccepted"));
            f_hStrSentString.Add(String.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
            f_hStrSentString.Add(String.Format("<CallID>{0}</CallID>", m_hStrCallID));
            f_hStrSentString.Add(String.Format("<HeadsetPath>{0}</HeadsetPath>", m_hStrHeadsetPath));
            f_hStrSentString.Add(String.Format("</{0}>", "EvtInCallAccepted"));
        }

        /// <summary>
        /// When the socket is null or not connected, the last Win32 error code becomes the message
        /// and false is returned without sending. Otherwise, the result of sendObject is passed
        /// back.
        /// </summary>
        public virtual bool send(System.Net.Sockets.Socket f_hClientSocket, ref string f_hStrMessage)
        {
            bool l_bRetVal;
            // The null test runs first, and || short-circuits, so Connected is not read on a null
            // socket.
            if (null == f_hClientSocket || !f_hClientSocket.Connected)
            {
                f_hStrMessage = Convert.ToString(System.Runtime.InteropServices.Marshal.GetLastWin32Error()).ToUpper();
                l_bRetVal = false;
            }
            else
            {
                l_bRetVal = CXMLUtilities.sendObject(f_hClientSocket, this, typeof(CEvtInCallAccepted), ref f_hStrMessage);
            }
            return l_bRetVal;
        }

        /// <summary>
        /// Events carry no success state, so this is constant.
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
        /// There is no request id to validate, so this always returns true.
        /// </summary>
        public virtual bool isReqIDValid()
        {
            bool l_bRetVal = true;
            return l_bRetVal;
        }

        /// <summary>
        /// Always reports CATEGORY_EVENT, which sets how generic message handlers route this
        /// object.
        /// </summary>
        public virtual XmlMessageCategory getXmlMessageCategory()
        {
            XmlMessageCategory l_hResRetVal = XmlMessageCategory.CATEGORY_EVENT;
            return l_hResRetVal;
        }

        /// <summary>
        /// Events have no request pairing, so this and getResponseID both always return an empty
        /// string.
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
        /// There is nothing to free. The U1 attribute only sets a one-byte boolean layout if this
        /// is marshalled.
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
    } //CEvtInCallAccepted

    /// <summary>
    /// Mirrors CEvtInCallAccepted. Its constructor also starts the headset path empty, and its
    /// output includes HeadsetPath.
    /// </summary>
    [XmlRoot("EvtInCallRejected")]
    public class CEvtInCallRejected : IXMLMessageInterface, IDisposable
    {
        [XmlElement("SFID", IsNullable = false)]
        public string m_hStrSoftPhoneId;
        [XmlElement("CallID", IsNullable = false)]
        public string m_hStrCallID;
        [XmlElement("HeadsetPath", IsNullable = false)]
        public string m_hStrHeadsetPath;

        /// <summary>
        /// All three fields start empty, so the SFID, CallID and HeadsetPath elements are always
        /// present, whether written by hand or serialized.
        /// </summary>
        public CEvtInCallRejected()
        {
            m_hStrSoftPhoneId = String.Empty;
            m_hStrCallID = String.Empty;
            m_hStrHeadsetPath = String.Empty;
        }

        public void setSoftphoneID(string f_hStrSoftPhoneId)
        {
            m_hStrSoftPhoneId = f_hStrSoftPhoneId;
        }

        public void setCallID(string f_hStrCallID)
        {
            m_hStrCallID = f_hStrCallID;
        }

        /// <summary>
        /// Null is ignored and the previous path kept. For example, a path set to "h", followed by
        /// setHeadsetPath(null), is still "h".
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
        /// Writes the declaration, the root, SFID, CallID, HeadsetPath and the closing tag, in that
        /// order. Values are inserted unescaped, and a null writer does nothing.
        /// </summary>
        public virtual void write(TextWriter f_hWriter)
        {
            if (null == f_hWriter)
            {
                return;
            }

            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hWriter.WriteLine(String.Format("<{0}>", "EvtInCallRejected"));
            f_hWriter.WriteLine(String.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
            f_hWriter.WriteLine(String.Format("<CallID>{0}</CallID>", m_hStrCallID));
            f_hWriter.WriteLine(String.Format("<HeadsetPath>{0}</HeadsetPath>", m_hStrHeadsetPath));
            f_hWriter.WriteLine(String.Format("</{0}>", "EvtInCallRejected"));
        }

        /// <summary>
        /// Produces the same lines as write, appended to the caller's list. A null list is ignored.
        /// </summary>
        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            if (null == f_hStrSentString)
            {
                return;
            }

            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(String.Format("<{0}>", "EvtInCallRejected"));
            f_hStrSentString.Add(String.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
            f_hStrSentString.Add(String.Format("<CallID>{0}</CallID>", m_hStrCallID));
            f_hStrSentString.Add(String.Format("<HeadsetPath>{0}</HeadsetPath>", m_hStrHeadsetPath));
            f_hStrSentString.Add(String.Format("</{0}>", "EvtInCallRejected"));
        }

        /// <summary>
        /// On a null or disconnected socket, this reports the last Win32 error code and returns
        /// false. Otherwise, it returns what sendObject returns for this type.
        /// </summary>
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
                l_bRetVal = CXMLUtilities.sendObject(f_hClientSocket, this, typeof(CEvtInCallRejected), ref f_hStrMessage);
            }
            return l_bRetVal;
        }

        /// <summary>
        /// Constant, because events carry no result.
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
        /// Constant, because events carry no request id.
        /// </summary>
        public virtual bool isReqIDValid()
        {
            bool l_bRetVal = true;
            return l_bRetVal;
        }

        /// <summary>
        /// Marks the message as an event for category-based dispatch.
        /// </summary>
        public virtual XmlMessageCategory getXmlMessageCategory()
        {
            XmlMessageCategory l_hResRetVal = XmlMessageCategory.CATEGORY_EVENT;
            return l_hResRetVal;
        }

        /// <summary>
        /// Always empty, like getResponseID, since events answer no request.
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
        /// This class owns no resources to release.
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
    } //public class CEvtInCallRejected

    /// <summary>
    /// The ended event adds ConfID to the usual fields. It is the only shown message whose output
    /// has a conference element.
    /// </summary>
    [XmlRoot("EvtCallEnded")]
    public class CEvtCallEnded : IXMLMessageInterface, IDisposable
    {
        [XmlElement("SFID", IsNullable = false)]
        public string m_hStrSoftPhoneId;
        [XmlElement("CallID", IsNullable = false)]
        public string m_hStrCallID;
        [XmlElement("ConfID", IsNullable = false)]
        public string m_hStrConfID;
        [XmlElement("HeadsetPath", IsNullable = false)]
        public string m_hStrHeadsetPath;

        /// <summary>
        /// All four fields start empty, so every element appears even when only some setters are
        /// called.
        /// </summary>
        public CEvtCallEnded()
        {
            m_hStrSoftPhoneId = String.Empty;
            m_hStrCallID = String.Empty;
            m_hStrConfID = String.Empty;
            m_hStrHeadsetPath = string.Empty;
        }

        public void setSoftphoneID(string f_hStrSoftPhoneId)
        {
            m_hStrSoftPhoneId = f_hStrSoftPhoneId;
        }

        public void setCallID(string f_hStrCallID)
        {
            m_hStrCallID = f_hStrCallID;
        }

        /// <summary>
        /// Stores the conference id as given, null included. Left unset, it stays empty and writes
        /// &lt;ConfID&gt;&lt;/ConfID&gt;.
        /// </summary>
        public void setConfID(string f_hStrConfID)
        {
            m_hStrConfID = f_hStrConfID;
        }

        /// <summary>
        /// A null path is ignored, so the earlier or initial value is kept.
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
        /// Emits seven lines: the declaration, the root, SFID, CallID, ConfID, HeadsetPath and the
        /// closing tag. A null writer makes this return with nothing written.
        /// </summary>
        public virtual void write(TextWriter f_hWriter)
        {
            if (null == f_hWriter)
            {
                return;
            }

            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hWriter.WriteLine(String.Format("<{0}>", "EvtCallEnded"));
            f_hWriter.WriteLine(String.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
            f_hWriter.WriteLine(String.Format("<CallID>{0}</CallID>", m_hStrCallID));
            f_hWriter.WriteLine(String.Format("<ConfID>{0}</ConfID>", m_hStrConfID));
            f_hWriter.WriteLine(String.Format("<HeadsetPath>{0}</HeadsetPath>", m_hStrHeadsetPath));
            f_hWriter.WriteLine(String.Format("</{0}>", "EvtCallEnded"));
        }

        /// <summary>
        /// Produces the same seven lines as write, appended to the caller's list. Existing entries
        /// stay, and a null list is ignored.
        /// </summary>
        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            if (null == f_hStrSentString)
            {
                return;
            }

            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(String.Format("<{0}>", "EvtCallEnded"));
            f_hStrSentString.Add(String.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
            f_hStrSentString.Add(String.Format("<CallID>{0}</CallID>", m_hStrCallID));
            f_hStrSentString.Add(String.Format("<ConfID>{0}</ConfID>", m_hStrConfID));
            f_hStrSentString.Add(String.Format("<HeadsetPath>{0}</HeadsetPath>", m_hStrHeadsetPath));
            f_hStrSentString.Add(String.Format("</{0}>", "EvtCallEnded"));
        }

        /// <summary>
        /// When the socket is missing or not connected, the message is set to the last Win32 error
        /// code as text and the method returns false. Otherwise, it hands off to sendObject with
        /// CEvtCallEnded as the type.
        /// </summary>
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
                l_bRetVal = CXMLUtilities.sendObject(f_hClientSocket, this, typeof(CEvtCallEnded), ref f_hStrMessage);
            }
            return l_bRetVal;
        }

        /// <summary>
        /// Always true, since an event has no outcome.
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
        /// Always true, as there is no request id.
        /// </summary>
        public virtual bool isReqIDValid()
        {
            bool l_bRetVal = true;
            return l_bRetVal;
        }

        /// <summary>
        /// Reported as an event, not a request or response.
        /// </summary>
        public virtual XmlMessageCategory getXmlMessageCategory()
        {
            XmlMessageCategory l_hResRetVal = XmlMessageCategory.CATEGORY_EVENT;
            return l_hResRetVal;
        }

        /// <summary>
        /// Empty, because events carry neither request nor response ids.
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
        /// Empty, because there is nothing to dispose.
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
    } //public class CEvtCallEnded

    /// <summary>
    /// The hold event has the same layout as CEvtInCallRejected: softphone id, call id and headset
    /// path under its own root name.
    /// </summary>
    [XmlRoot("EvtCallOnHold")]
    public class CEvtCallOnHold : IXMLMessageInterface, IDisposable
    {
        [XmlElement("SFID", IsNullable = false)]
        public string m_hStrSoftPhoneId;
        [XmlElement("CallID", IsNullable = false)]
        public string m_hStrCallID;
        [XmlElement("HeadsetPath", IsNullable = false)]
        public string m_hStrHeadsetPath;

        /// <summary>
        /// All fields start empty, so output always has the SFID, CallID and HeadsetPath elements.
        /// </summary>
        public CEvtCallOnHold()
        {
            m_hStrSoftPhoneId = String.Empty;
            m_hStrCallID = String.Empty;
            m_hStrHeadsetPath = String.Empty;
        }

        public void setSoftphoneID(string f_hStrSoftPhoneId)
        {
            m_hStrSoftPhoneId = f_hStrSoftPhoneId;
        }

        public void setCallID(string f_hStrCallID)
        {
            m_hStrCallID = f_hStrCallID;
        }

        /// <summary>
        /// Null leaves the stored path unchanged.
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
        /// Writes the declaration, the root, SFID, CallID, HeadsetPath and the closing tag. With no
        /// setters called, each element is written empty, for example
        /// &lt;CallID&gt;&lt;/CallID&gt;.
        /// </summary>
        public virtual void write(TextWriter f_hWriter)
        {
            if (null == f_hWriter)
            {
                return;
            }

            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hWriter.WriteLine(String.Format("<{0}>", "EvtCallOnHold"));
            f_hWriter.WriteLine(String.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
            f_hWriter.WriteLine(String.Format("<CallID>{0}</CallID>", m_hStrCallID));
            f_hWriter.WriteLine(String.Format("<HeadsetPath>{0}</HeadsetPath>", m_hStrHeadsetPath));
            f_hWriter.WriteLine(String.Format("</{0}>", "EvtCallOnHold"));
        }

        /// <summary>
        /// Appends the lines that write would produce to the caller's list. A null list is ignored.
        /// </summary>
        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            if (null == f_hStrSentString)
            {
                return;
            }

            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(String.Format("<{0}>", "EvtCallOnHold"));
            f_hStrSentString.Add(String.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
            f_hStrSentString.Add(String.Format("<CallID>{0}</CallID>", m_hStrCallID));
            f_hStrSentString.Add(String.Format("<HeadsetPath>{0}</HeadsetPath>", m_hStrHeadsetPath));
            f_hStrSentString.Add(String.Format("</{0}>", "EvtCallOnHold"));
        }

        /// <summary>
        /// The socket must be non-null and connected. Otherwise, the last Win32 error code is
        /// reported as the message and false is returned.
        /// </summary>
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
                l_bRetVal = CXMLUtilities.sendObject(f_hClientSocket, this, typeof(CEvtCallOnHold), ref f_hStrMessage);
            }
            return l_bRetVal;
        }

        /// <summary>
        /// Always true, because hold events carry no result.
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
        /// Always true, with no request id to check.
        /// </summary>
        public virtual bool isReqIDValid()
        {
            bool l_bRetVal = true;
            return l_bRetVal;
        }

        /// <summary>
        /// Fixed as CATEGORY_EVENT.
        /// </summary>
        public virtual XmlMessageCategory getXmlMessageCategory()
        {
            XmlMessageCategory l_hResRetVal = XmlMessageCategory.CATEGORY_EVENT;
            return l_hResRetVal;
        }

        /// <summary>
        /// Always an empty string, matching getResponseID.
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
        /// This class holds no resources to release.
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
    } //public class CEvtCallOnHold
}
