/*
 * Defines six request messages that a softphone sends to its host. Each one holds only strings,
 * which the caller fills through setters; the message is then either sent over a connected socket
 * or turned into XML text line by line for a text writer or a display list. All six follow the
 * same path: the constructor sets every field to an empty string, the caller sets the IDs, and
 * send checks the socket before passing the object and its exact class type to
 * CXMLUtilities.sendObject. write and showInUI build the same XML by hand, in the same element
 * order as the field declarations. The other interface members give fixed answers: requests always
 * report success, the INVALID category and an empty response ID.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace BravaRio
{
    /// <summary>
    /// Message ReqConfCallOnHold is used for application communication
    /// </summary>
    // Note : Always keep "XmlRoot Name" and the class name same
    [XmlRoot("ReqConfCallOnHold")]
    public class CReqConfCallOnHold : IXMLMessageInterface, IDisposable
    {

        #region "Class Members"

        /// <summary>
        /// The softphone ID goes first. XmlSerializer writes public fields in declaration order, so
        /// the order SFID, ReqID, ConfID here must stay the same as the order write and showInUI
        /// emit.
        /// </summary>
        [XmlElement("SFID", IsNullable = false)]
        public string m_hStrSoftPhoneId;

        /// <summary>
        /// The request ID is the only field that any member checks; isReqIDValid tests it alone.
        /// </summary>
        [XmlElement("ReqID", IsNullable = false)]
        public string m_hStrRequestId;

		/// <summary>
		/// The conference to put on hold. No member checks it, so an empty ConfID is sent as it is.
		/// </summary>
		[XmlElement("ConfID", IsNullable = false)]
        public string m_hStrConfID;

        #endregion


        #region "Constructor and Destructor"

        /// <summary>
        /// Fields start as empty strings rather than null. With IsNullable false, XmlSerializer
        /// leaves out a null field instead of writing it, so starting empty keeps all three
        /// elements present until a setter stores null.
        /// </summary>
        public CReqConfCallOnHold()
        {
            m_hStrRequestId         = string.Empty;
            m_hStrSoftPhoneId       = string.Empty;
			m_hStrConfID            = string.Empty;
        }

        #endregion


        #region "Public Methods"
		
		/// <summary>
		/// Setters store the argument exactly as given, including null or empty, with no trimming
		/// or checks. Storing null or "" here makes isReqIDValid return false.
		/// </summary>
		public void setRequestID(string f_hStrRequestID)
        {
            m_hStrRequestId = f_hStrRequestID;
        }

        public void setSoftphoneID(string f_hStrSoftPhoneId)
        {
            m_hStrSoftPhoneId = f_hStrSoftPhoneId;
        }
		
		public void setConfID(string f_hStrConfID)
        {
            m_hStrConfID = f_hStrConfID;
        }
		
        #endregion


        #region "XMLMsgWrapperInterface Functions"

        /// <summary>
        /// Writes seven lines: the declaration, the opening root, three elements and the closing
        /// root. Field values are inserted verbatim by string.Format, so a null field becomes an
        /// empty element. The root name is a literal that must match the XmlRoot attribute above.
        /// </summary>
        public virtual void write(TextWriter f_hWriter)
        {
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hWriter.WriteLine(string.Format("<{0}>", "ReqConfCallOnHold"));

            f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>", this.m_hStrSoftPhoneId));
            f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>", this.m_hStrRequestId));
            f_hWriter.WriteLine(string.Format("<ConfID>{0}</ConfID>", this.m_hStrConfID));
            f_hWriter.WriteLine(string.Format("</{0}>", "ReqConfCallOnHold"));
        }

        /// <summary>
        /// Appends the same seven lines to the caller's list without clearing it, so repeated calls
        /// add up. A null list makes the method return without doing anything, and the reference is
        /// never reassigned.
        /// </summary>
        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            if (null == f_hStrSentString) return;

            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(string.Format("<{0}>", "ReqConfCallOnHold"));

            f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>", this.m_hStrSoftPhoneId));
            f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>", this.m_hStrRequestId));
            f_hStrSentString.Add(string.Format("<ConfID>{0}</ConfID>", this.m_hStrConfID));
            f_hStrSentString.Add(string.Format("</{0}>", "ReqConfCallOnHold"));
        }

        /// <summary>
        /// Fails at once when the socket is null or not Connected. It returns false and puts the
        /// decimal text of Marshal.GetLastWin32Error into the ref message, so no send is attempted.
        /// </summary>
        public virtual bool send(System.Net.Sockets.Socket f_hClientSocket, ref string f_hStrMessage)
        {
            if (null == f_hClientSocket ||
                false == f_hClientSocket.Connected
                )
            {
                f_hStrMessage = Convert.ToString(Marshal.GetLastWin32Error()).ToUpper();
                return false;
            }
            // On a connected socket, both the result and the message come from sendObject. The
            // exact class type is passed explicitly rather than taken from how the caller declared
            // the object.
            return CXMLUtilities.sendObject(f_hClientSocket, this, typeof(CReqConfCallOnHold), ref f_hStrMessage);
        }

        /// <summary>
        /// A request always reports success, whatever its fields hold.
        /// </summary>
        public virtual bool isSuccessful()
        {
            return true;
        }

        public virtual string getSoftphoneID()
        {
            return this.m_hStrSoftPhoneId;
        }

        /// <summary>
        /// True only for a non-null, non-empty request ID. For example, null and "" give false,
        /// while "0" and even a single space " " give true.
        /// </summary>
        public virtual bool isReqIDValid()
        {
            if (string.IsNullOrEmpty(this.m_hStrRequestId))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// The category is fixed at INVALID for this request and does not depend on any field.
        /// </summary>
        public virtual XmlDefines.XmlMessageCategory getXmlMessageCategory()
        {
            XmlDefines.XmlMessageCategory hXmlMsgCategory = XmlDefines.XmlMessageCategory.INVALID;
            return hXmlMsgCategory;
        }

        public virtual string getRequestID()
        {
            return this.m_hStrRequestId;
        }

        /// <summary>
        /// Requests carry no response ID, so this always returns an empty string, never null.
        /// </summary>
        public virtual string getResponseID()
        {
            string hStrResponseId = string.Empty;
            return hStrResponseId;
        }

        #endregion


        #region "IDisposable Functions"

        /// <summary>
        /// No field holds a disposable or unmanaged resource, so this override point does nothing
        /// for either value of f_bDisposing.
        /// </summary>
        protected virtual void Dispose(bool f_bDisposing)
        {
        }

        /// <summary>
        /// Calls the virtual overload with true, then SuppressFinalize. No finalizer is declared
        /// and nothing is released, so calling Dispose more than once has no effect.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }

    /// <summary>
    /// Message ReqHeldCallResumed is used for application communication
    /// </summary>
    // Note : Always keep "XmlRoot Name" and the class name same
    [XmlRoot("ReqHeldCallResumed")]
    public class CReqHeldCallResumed : IXMLMessageInterface, IDisposable
    {

        #region "Class Members"

        /// <summary>
        /// Same SFID/ReqID pair as the other requests, in the same leading position.
        /// </summary>
        [XmlElement("SFID", IsNullable = false)]
        public string m_hStrSoftPhoneId;

        [XmlElement("ReqID", IsNullable = false)]
        public string m_hStrRequestId;

		/// <summary>
		/// Names the held call to resume by call ID. The conference variants carry ConfID in this
		/// third position instead.
		/// </summary>
		[XmlElement("CallID", IsNullable = false)]
        public string m_hStrCallID;
		
        #endregion


        #region "Constructor and Destructor"

        /// <summary>
        /// With every field still empty, write gives &lt;SFID&gt;&lt;/SFID&gt;,
        /// &lt;ReqID&gt;&lt;/ReqID&gt; and &lt;CallID&gt;&lt;/CallID&gt;, and isReqIDValid returns
        /// false until setRequestID stores a non-empty value.
        /// </summary>
        public CReqHeldCallResumed()
        {
            m_hStrRequestId         = string.Empty;
            m_hStrSoftPhoneId       = string.Empty;
			m_hStrCallID            = string.Empty;
        }

        #endregion


        #region "Public Methods"
		
		public void setRequestID(string f_hStrRequestID)
        {
            m_hStrRequestId = f_hStrRequestID;
        }

        public void setSoftphoneID(string f_hStrSoftPhoneId)
        {
            m_hStrSoftPhoneId = f_hStrSoftPhoneId;
        }
		
		/// <summary>
		/// Stores the call ID verbatim, with no check for empty or null.
		/// </summary>
		public void setCallID(string f_hStrCallID)
        {
            m_hStrCallID = f_hStrCallID;
        }
		
        #endregion


        #region "XMLMsgWrapperInterface Functions"

        /// <summary>
        /// Example: with SFID "7", ReqID "12" and CallID "3", the body lines are
        /// &lt;SFID&gt;7&lt;/SFID&gt;, &lt;ReqID&gt;12&lt;/ReqID&gt;,
        /// &lt;CallID&gt;3&lt;/CallID&gt;, between &lt;ReqHeldCallResumed&gt; and its closing tag.
        /// </summary>
        public virtual void write(TextWriter f_hWriter)
        {
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hWriter.WriteLine(string.Format("<{0}>", "ReqHeldCallResumed"));

            f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>", this.m_hStrSoftPhoneId));
            f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>", this.m_hStrRequestId));
            f_hWriter.WriteLine(string.Format("<CallID>{0}</CallID>", this.m_hStrCallID));
            f_hWriter.WriteLine(string.Format("</{0}>", "ReqHeldCallResumed"));
        }

        /// <summary>
        /// Emits exactly what write emits, line for line. Any element added to one must be added to
        /// the other and to the fields.
        /// </summary>
        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            if (null == f_hStrSentString) return;

            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(string.Format("<{0}>", "ReqHeldCallResumed"));

            f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>", this.m_hStrSoftPhoneId));
            f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>", this.m_hStrRequestId));
            f_hStrSentString.Add(string.Format("<CallID>{0}</CallID>", this.m_hStrCallID));
            f_hStrSentString.Add(string.Format("</{0}>", "ReqHeldCallResumed"));
        }

        /// <summary>
        /// The socket check runs before sendObject, so a disconnected socket never reaches the
        /// helper.
        /// </summary>
        public virtual bool send(System.Net.Sockets.Socket f_hClientSocket, ref string f_hStrMessage)
        {
            if (null == f_hClientSocket ||
                false == f_hClientSocket.Connected
                )
            {
                f_hStrMessage = Convert.ToString(Marshal.GetLastWin32Error()).ToUpper();
                return false;
            }
            // The class type passed here must name this class, so the helper is given the
            // attributes declared above.
            return CXMLUtilities.sendObject(f_hClientSocket, this, typeof(CReqHeldCallResumed), ref f_hStrMessage);
        }

        public virtual bool isSuccessful()
        {
            return true;
        }

        public virtual string getSoftphoneID()
        {
            return this.m_hStrSoftPhoneId;
        }

        /// <summary>
        /// Only the request ID matters: a message with an empty CallID but a set ReqID still counts
        /// as valid.
        /// </summary>
        public virtual bool isReqIDValid()
        {
            if (string.IsNullOrEmpty(this.m_hStrRequestId))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Always INVALID, the same as every other request here.
        /// </summary>
        public virtual XmlDefines.XmlMessageCategory getXmlMessageCategory()
        {
            XmlDefines.XmlMessageCategory hXmlMsgCategory = XmlDefines.XmlMessageCategory.INVALID;
            return hXmlMsgCategory;
        }

        public virtual string getRequestID()
        {
            return this.m_hStrRequestId;
        }

        /// <summary>
        /// Always an empty string, because this is a request, not a reply.
        /// </summary>
        public virtual string getResponseID()
        {
            string hStrResponseId = string.Empty;
            return hStrResponseId;
        }

        #endregion


        #region "IDisposable Functions"

        protected virtual void Dispose(bool f_bDisposing)
        {
        }

        /// <summary>
        /// Follows the standard dispose pattern; there is nothing to release.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }

    /// <summary>
    /// Message ReqHeldConfCallResumed is used for application communication
    /// </summary>
    // Note : Always keep "XmlRoot Name" and the class name same
    [XmlRoot("ReqHeldConfCallResumed")]
    public class CReqHeldConfCallResumed : IXMLMessageInterface, IDisposable
    {

        #region "Class Members"

        /// <summary>
        /// Identifies the same softphone and request as the call messages do; only the third
        /// element differs.
        /// </summary>
        [XmlElement("SFID", IsNullable = false)]
        public string m_hStrSoftPhoneId;

        [XmlElement("ReqID", IsNullable = false)]
        public string m_hStrRequestId;

		/// <summary>
		/// The held conference to resume, given by conference ID.
		/// </summary>
		[XmlElement("ConfID", IsNullable = false)]
        public string m_hStrConfID;
		
        #endregion


        #region "Constructor and Destructor"

        /// <summary>
        /// Starts all three fields empty so the serialized form always has SFID, ReqID and ConfID
        /// until a setter stores null.
        /// </summary>
        public CReqHeldConfCallResumed()
        {
            m_hStrRequestId         = string.Empty;
            m_hStrSoftPhoneId       = string.Empty;
			m_hStrConfID            = string.Empty;
        }

        #endregion


        #region "Public Methods"
		
		public void setRequestID(string f_hStrRequestID)
        {
            m_hStrRequestId = f_hStrRequestID;
        }

        public void setSoftphoneID(string f_hStrSoftPhoneId)
        {
            m_hStrSoftPhoneId = f_hStrSoftPhoneId;
        }
		
		/// <summary>
		/// Stores the conference ID verbatim.
		/// </summary>
		public void setConfID(string f_hStrConfID)
        {
            m_hStrConfID = f_hStrConfID;
        }
		
        #endregion


        #region "XMLMsgWrapperInterface Functions"

        /// <summary>
        /// Root literal ReqHeldConfCallResumed, then SFID, ReqID, ConfID, the same order as the
        /// declared fields.
        /// </summary>
        public virtual void write(TextWriter f_hWriter)
        {
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hWriter.WriteLine(string.Format("<{0}>", "ReqHeldConfCallResumed"));

            f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>", this.m_hStrSoftPhoneId));
            f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>", this.m_hStrRequestId));
            f_hWriter.WriteLine(string.Format("<ConfID>{0}</ConfID>", this.m_hStrConfID));
            f_hWriter.WriteLine(string.Format("</{0}>", "ReqHeldConfCallResumed"));
        }

        /// <summary>
        /// Returns silently on a null list; otherwise adds seven strings to the end.
        /// </summary>
        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            if (null == f_hStrSentString) return;

            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(string.Format("<{0}>", "ReqHeldConfCallResumed"));

            f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>", this.m_hStrSoftPhoneId));
            f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>", this.m_hStrRequestId));
            f_hStrSentString.Add(string.Format("<ConfID>{0}</ConfID>", this.m_hStrConfID));
            f_hStrSentString.Add(string.Format("</{0}>", "ReqHeldConfCallResumed"));
        }

        /// <summary>
        /// Returns false, with the Win32 error text, for a null or disconnected socket; otherwise
        /// it defers to sendObject.
        /// </summary>
        public virtual bool send(System.Net.Sockets.Socket f_hClientSocket, ref string f_hStrMessage)
        {
            if (null == f_hClientSocket ||
                false == f_hClientSocket.Connected
                )
            {
                f_hStrMessage = Convert.ToString(Marshal.GetLastWin32Error()).ToUpper();
                return false;
            }
            return CXMLUtilities.sendObject(f_hClientSocket, this, typeof(CReqHeldConfCallResumed), ref f_hStrMessage);
        }

        public virtual bool isSuccessful()
        {
            return true;
        }

        public virtual string getSoftphoneID()
        {
            return this.m_hStrSoftPhoneId;
        }

        /// <summary>
        /// A whitespace-only request ID passes, because only null and empty are rejected.
        /// </summary>
        public virtual bool isReqIDValid()
        {
            if (string.IsNullOrEmpty(this.m_hStrRequestId))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public virtual XmlDefines.XmlMessageCategory getXmlMessageCategory()
        {
            XmlDefines.XmlMessageCategory hXmlMsgCategory = XmlDefines.XmlMessageCategory.INVALID;
            return hXmlMsgCategory;
        }

        public virtual string getRequestID()
        {
            return this.m_hStrRequestId;
        }

        public virtual string getResponseID()
        {
            string hStrResponseId = string.Empty;
            return hStrResponseId;
        }

        #endregion


        #region "IDisposable Functions"

        /// <summary>
        /// Empty override, with nothing to release.
        /// </summary>
        protected virtual void Dispose(bool f_bDisposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }

    /// <summary>
    /// Message ReqCallHeld is used for application communication
    /// </summary>
    // Note : Always keep "XmlRoot Name" and the class name same
    [XmlRoot("ReqCallHeld")]
    public class CReqCallHeld : IXMLMessageInterface, IDisposable
    {

        #region "Class Members"

        /// <summary>
        /// First element of the hold-call request.
        /// </summary>
        [XmlElement("SFID", IsNullable = false)]
        public string m_hStrSoftPhoneId;

        [XmlElement("ReqID", IsNullable = false)]
        public string m_hStrRequestId;

		/// <summary>
		/// The call to put on hold, given by call ID. This is the call counterpart of
		/// CReqConfCallOnHold, which carries ConfID.
		/// </summary>
		[XmlElement("CallID", IsNullable = false)]
        public string m_hStrCallID;
		
        #endregion


        #region "Constructor and Destructor"

        /// <summary>
        /// Same empty-string start, so every element is written even when unset.
        /// </summary>
        public CReqCallHeld()
        {
            m_hStrRequestId         = string.Empty;
            m_hStrSoftPhoneId       = string.Empty;
			m_hStrCallID            = string.Empty;
        }

        #endregion


        #region "Public Methods"
		
		public void setRequestID(string f_hStrRequestID)
        {
            m_hStrRequestId = f_hStrRequestID;
        }

        public void setSoftphoneID(string f_hStrSoftPhoneId)
        {
            m_hStrSoftPhoneId = f_hStrSoftPhoneId;
        }
		
		/// <summary>
		/// Stores the call ID as given.
		/// </summary>
		public void setCallID(string f_hStrCallID)
        {
            m_hStrCallID = f_hStrCallID;
        }
		
        #endregion


        #region "XMLMsgWrapperInterface Functions"

        /// <summary>
        /// Example: SFID "2", ReqID "40", CallID "9" give &lt;SFID&gt;2&lt;/SFID&gt;,
        /// &lt;ReqID&gt;40&lt;/ReqID&gt;, &lt;CallID&gt;9&lt;/CallID&gt; inside
        /// &lt;ReqCallHeld&gt;.
        /// </summary>
        public virtual void write(TextWriter f_hWriter)
        {
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hWriter.WriteLine(string.Format("<{0}>", "ReqCallHeld"));

            f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>", this.m_hStrSoftPhoneId));
            f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>", this.m_hStrRequestId));
            f_hWriter.WriteLine(string.Format("<CallID>{0}</CallID>", this.m_hStrCallID));
            f_hWriter.WriteLine(string.Format("</{0}>", "ReqCallHeld"));
        }

        /// <summary>
        /// Mirrors write for the display list, so keep the two in step.
        /// </summary>
        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            if (null == f_hStrSentString) return;

            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(string.Format("<{0}>", "ReqCallHeld"));

            f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>", this.m_hStrSoftPhoneId));
            f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>", this.m_hStrRequestId));
            f_hStrSentString.Add(string.Format("<CallID>{0}</CallID>", this.m_hStrCallID));
            f_hStrSentString.Add(string.Format("</{0}>", "ReqCallHeld"));
        }

        /// <summary>
        /// A null socket is tested before Connected, so Connected is never read on null.
        /// </summary>
        public virtual bool send(System.Net.Sockets.Socket f_hClientSocket, ref string f_hStrMessage)
        {
            if (null == f_hClientSocket ||
                false == f_hClientSocket.Connected
                )
            {
                f_hStrMessage = Convert.ToString(Marshal.GetLastWin32Error()).ToUpper();
                return false;
            }
            // Hands this object and typeof(CReqCallHeld) to sendObject, which supplies the return
            // value and the message.
            return CXMLUtilities.sendObject(f_hClientSocket, this, typeof(CReqCallHeld), ref f_hStrMessage);
        }

        public virtual bool isSuccessful()
        {
            return true;
        }

        public virtual string getSoftphoneID()
        {
            return this.m_hStrSoftPhoneId;
        }

        /// <summary>
        /// False for null or "", true otherwise.
        /// </summary>
        public virtual bool isReqIDValid()
        {
            if (string.IsNullOrEmpty(this.m_hStrRequestId))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public virtual XmlDefines.XmlMessageCategory getXmlMessageCategory()
        {
            XmlDefines.XmlMessageCategory hXmlMsgCategory = XmlDefines.XmlMessageCategory.INVALID;
            return hXmlMsgCategory;
        }

        public virtual string getRequestID()
        {
            return this.m_hStrRequestId;
        }

        /// <summary>
        /// There is no response ID on a request, so the result is empty.
        /// </summary>
        public virtual string getResponseID()
        {
            string hStrResponseId = string.Empty;
            return hStrResponseId;
        }

        #endregion


        #region "IDisposable Functions"

        protected virtual void Dispose(bool f_bDisposing)
        {
        }

        /// <summary>
        /// Standard pattern; there are no resources to release.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }

    /// <summary>
    /// Message ReqOutgoingCall is used for application communication
    /// </summary>
    // Note : Always keep "XmlRoot Name" and the class name same
    [XmlRoot("ReqOutgoingCall")]
    public class CReqOutgoingCall : IXMLMessageInterface, IDisposable
    {

        #region "Class Members"

        /// <summary>
        /// The outgoing-call request has four fields rather than three.
        /// </summary>
        [XmlElement("SFID", IsNullable = false)]
        public string m_hStrSoftPhoneId;

        [XmlElement("ReqID", IsNullable = false)]
        public string m_hStrRequestId;

		/// <summary>
		/// The call ID of the outgoing call.
		/// </summary>
		[XmlElement("CallID", IsNullable = false)]
        public string m_hStrCallID;
		
        /// <summary>
        /// CallerName is the fourth and last element, both in the declared field order and in the
        /// text that write and showInUI build.
        /// </summary>
        [XmlElement("CallerName", IsNullable = false)]
        public string m_hStrCallerName;
		
        #endregion


        #region "Constructor and Destructor"

        /// <summary>
        /// All four fields start empty, including CallerName, so a message sent without
        /// setCallerName still carries an empty CallerName element.
        /// </summary>
        public CReqOutgoingCall()
        {
            m_hStrRequestId         = string.Empty;
            m_hStrSoftPhoneId       = string.Empty;
			m_hStrCallID            = string.Empty;
			m_hStrCallerName        = string.Empty;
        }

        #endregion


        #region "Public Methods"
		
		public void setRequestID(string f_hStrRequestID)
        {
            m_hStrRequestId = f_hStrRequestID;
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
        /// Stores the caller name verbatim; string.Format later inserts it into the XML text
        /// unchanged.
        /// </summary>
        public void setCallerName(string f_hStrCallerName)
        {
            m_hStrCallerName = f_hStrCallerName;
        }
		
        #endregion


        #region "XMLMsgWrapperInterface Functions"

        /// <summary>
        /// Writes eight lines rather than seven, because of the extra CallerName element before the
        /// closing root.
        /// </summary>
        public virtual void write(TextWriter f_hWriter)
        {
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hWriter.WriteLine(string.Format("<{0}>", "ReqOutgoingCall"));

            f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>", this.m_hStrSoftPhoneId));
            f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>", this.m_hStrRequestId));
            f_hWriter.WriteLine(string.Format("<CallID>{0}</CallID>", this.m_hStrCallID));
            f_hWriter.WriteLine(string.Format("<CallerName>{0}</CallerName>", this.m_hStrCallerName));
            f_hWriter.WriteLine(string.Format("</{0}>", "ReqOutgoingCall"));
        }

        /// <summary>
        /// Adds the same eight lines as write, in the same order.
        /// </summary>
        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            if (null == f_hStrSentString) return;

            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(string.Format("<{0}>", "ReqOutgoingCall"));

            f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>", this.m_hStrSoftPhoneId));
            f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>", this.m_hStrRequestId));
            f_hStrSentString.Add(string.Format("<CallID>{0}</CallID>", this.m_hStrCallID));
            f_hStrSentString.Add(string.Format("<CallerName>{0}</CallerName>", this.m_hStrCallerName));
            f_hStrSentString.Add(string.Format("</{0}>", "ReqOutgoingCall"));
        }

        /// <summary>
        /// The same socket guard as the other requests; a disconnected socket gives false and the
        /// Win32 error text.
        /// </summary>
        public virtual bool send(System.Net.Sockets.Socket f_hClientSocket, ref string f_hStrMessage)
        {
            if (null == f_hClientSocket ||
                false == f_hClientSocket.Connected
                )
            {
                f_hStrMessage = Convert.ToString(Marshal.GetLastWin32Error()).ToUpper();
                return false;
            }
            // Passes typeof(CReqOutgoingCall), so the four declared elements are what the helper
            // receives with the object.
            return CXMLUtilities.sendObject(f_hClientSocket, this, typeof(CReqOutgoingCall), ref f_hStrMessage);
        }

        public virtual bool isSuccessful()
        {
            return true;
        }

        public virtual string getSoftphoneID()
        {
            return this.m_hStrSoftPhoneId;
        }

        /// <summary>
        /// The caller name and call ID are not checked; only the request ID decides the result.
        /// </summary>
        public virtual bool isReqIDValid()
        {
            if (string.IsNullOrEmpty(this.m_hStrRequestId))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Fixed INVALID category.
        /// </summary>
        public virtual XmlDefines.XmlMessageCategory getXmlMessageCategory()
        {
            XmlDefines.XmlMessageCategory hXmlMsgCategory = XmlDefines.XmlMessageCategory.INVALID;
            return hXmlMsgCategory;
        }

        public virtual string getRequestID()
        {
            return this.m_hStrRequestId;
        }

        public virtual string getResponseID()
        {
            string hStrResponseId = string.Empty;
            return hStrResponseId;
        }

        #endregion


        #region "IDisposable Functions"

        /// <summary>
        /// Empty override, with nothing to release.
        /// </summary>
        protected virtual void Dispose(bool f_bDisposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }

    /// <summary>
    /// Message ReqStartConfCall is used for application communication
    /// </summary>
    // Note : Always keep "XmlRoot Name" and the class name same
    [XmlRoot("ReqStartConfCall")]
    public class CReqStartConfCall : IXMLMessageInterface, IDisposable
    {

        #region "Class Members"

        [XmlElement("SFID", IsNullable = false)]
        public string m_hStrSoftPhoneId;

        [XmlElement("ReqID", IsNullable = false)]
        public string m_hStrRequestId;

		/// <summary>
		/// The conference to start, given by conference ID, in the same third position as the other
		/// conference requests.
		/// </summary>
		[XmlElement("ConfID", IsNullable = false)]
        public string m_hStrConfID;
		
        #endregion


        #region "Constructor and Destructor"

        /// <summary>
        /// Starts every field empty, like every request here.
        /// </summary>
        public CReqStartConfCall()
        {
            m_hStrRequestId         = string.Empty;
            m_hStrSoftPhoneId       = string.Empty;
			m_hStrConfID            = string.Empty;
        }

        #endregion


        #region "Public Methods"
		
		public void setRequestID(string f_hStrRequestID)
        {
            m_hStrRequestId = f_hStrRequestID;
        }

        public void setSoftphoneID(string f_hStrSoftPhoneId)
        {
            m_hStrSoftPhoneId = f_hStrSoftPhoneId;
        }
		
		/// <summary>
		/// Stores the conference ID verbatim, with no check.
		/// </summary>
		public void setConfID(string f_hStrConfID)
        {
            m_hStrConfID = f_hStrConfID;
        }
		
        #endregion


        #region "XMLMsgWrapperInterface Functions"

        /// <summary>
        /// Root literal ReqStartConfCall with SFID, ReqID and ConfID; keep it matching the XmlRoot
        /// attribute and the field order.
        /// </summary>
        public virtual void write(TextWriter f_hWriter)
        {
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hWriter.WriteLine(string.Format("<{0}>", "ReqStartConfCall"));

            f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>", this.m_hStrSoftPhoneId));
            f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>", this.m_hStrRequestId));
            f_hWriter.WriteLine(string.Format("<ConfID>{0}</ConfID>", this.m_hStrConfID));
            f_hWriter.WriteLine(string.Format("</{0}>", "ReqStartConfCall"));
        }

        /// <summary>
        /// Produces the same seven lines as write, appended to the caller's list.
        /// </summary>
        public virtual void showInUI(ref List<string> f_hStrSentString)
        {
            if (null == f_hStrSentString) return;

            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(string.Format("<{0}>", "ReqStartConfCall"));

            f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>", this.m_hStrSoftPhoneId));
            f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>", this.m_hStrRequestId));
            f_hStrSentString.Add(string.Format("<ConfID>{0}</ConfID>", this.m_hStrConfID));
            f_hStrSentString.Add(string.Format("</{0}>", "ReqStartConfCall"));
        }

        /// <summary>
        /// Guards against a null or disconnected socket before calling sendObject.
        /// </summary>
        public virtual bool send(System.Net.Sockets.Socket f_hClientSocket, ref string f_hStrMessage)
        {
            if (null == f_hClientSocket ||
                false == f_hClientSocket.Connected
                )
            {
                f_hStrMessage = Convert.ToString(Marshal.GetLastWin32Error()).ToUpper();
                return false;
            }
            return CXMLUtilities.sendObject(f_hClientSocket, this, typeof(CReqStartConfCall), ref f_hStrMessage);
        }

        public virtual bool isSuccessful()
        {
            return true;
        }

        public virtual string getSoftphoneID()
        {
            return this.m_hStrSoftPhoneId;
        }

        /// <summary>
        /// Valid when the request ID is neither null nor empty; for example, "5" passes and ""
        /// fails.
        /// </summary>
        public virtual bool isReqIDValid()
        {
            if (string.IsNullOrEmpty(this.m_hStrRequestId))
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public virtual XmlDefines.XmlMessageCategory getXmlMessageCategory()
        {
            XmlDefines.XmlMessageCategory hXmlMsgCategory = XmlDefines.XmlMessageCategory.INVALID;
            return hXmlMsgCategory;
        }

        public virtual string getRequestID()
        {
            return this.m_hStrRequestId;
        }

        /// <summary>
        /// Always empty for this request.
        /// </summary>
        public virtual string getResponseID()
        {
            string hStrResponseId = string.Empty;
            return hStrResponseId;
        }

        #endregion


        #region "IDisposable Functions"

        protected virtual void Dispose(bool f_bDisposing)
        {
        }

        /// <summary>
        /// Disposing has no effect beyond the standard pattern, because the class holds only
        /// strings.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }

}
