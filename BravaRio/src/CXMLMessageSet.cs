/*
 * Six request messages share one pattern: public string fields for the softphone ID, the request
 * ID and one event value, all set to empty strings by the constructor and filled through setters
 * before the message goes out. Each class gives three views of the same fields: write prints an
 * XML document line by line to a TextWriter, showInUI appends lines to a caller's list for
 * display, and send passes the object and its own type to CXMLUtilities.sendObject over a
 * connected socket. The getters report the request ID, an always empty response ID and the
 * soft-phone category, so callers can handle all six classes alike through IXMLMessageInterface.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Net.Sockets;
using System.IO;
namespace BravaRio
{
    /// <summary>
    /// Carries a headset change: besides the two IDs it holds a headset path and a status, both
    /// empty until setHSPath and setHSStatus run, which must happen before write or send if they
    /// are to carry values.
    /// </summary>
    [XmlRoot("ReqActiveDeviceChanged")]
    public class CReqActiveDeviceChanged
        : IDisposable, IXMLMessageInterface
    {
        /// <summary>
        /// Every field starts as String.Empty rather than null, so write prints empty elements such
        /// as &lt;SFID&gt;&lt;/SFID&gt; and isReqIDValid returns false until setRequestID stores a
        /// non-empty value.
        /// </summary>
        public CReqActiveDeviceChanged()
        {
            // public portion
            m_hStrRequestId = String.Empty;
            m_hStrSoftPhoneId = String.Empty;
            // internal portion
            m_hStrHSPath = String.Empty;
            m_hStrHSStatus = String.Empty;
        }

        /// <summary>
        /// Runs only when Dispose was never called, because Dispose suppresses finalization; it
        /// passes false so Dispose(bool) can tell a collector-driven call from an explicit one.
        /// </summary>
        ~CReqActiveDeviceChanged()
        {
            Dispose(false);
        }

        /// <summary>
        /// Under XmlSerializer this field becomes the SFID element; with IsNullable false a null
        /// value is left out instead of being written as a nil element, which the empty-string
        /// default set in the constructor prevents.
        /// </summary>
        [XmlElement("SFID", IsNullable = false)]
        public string m_hStrSoftPhoneId;
        [XmlElement("ReqID", IsNullable = false)]
        public string m_hStrRequestId;
        [XmlElement("HeadsetPath", IsNullable = false)]
        public string m_hStrHSPath;
        [XmlElement("HSSTATUS", IsNullable = false)]
        public string m_hStrHSStatus;

        /*
         * setter method
         * To check the validation, look into isSuccessful
         */
        #region setter method
        public void setRequestID(string f_hStrRequestID)
        {
            // Stores the value as given, null included; nothing is checked here, and isReqIDValid
            // is the only test applied to the request ID.
            m_hStrRequestId = f_hStrRequestID;
        }


        public void setSoftphoneID(string f_hStrSoftPhoneId)
        {
            // No format is enforced; whatever is stored here is printed verbatim inside SFID by
            // write and returned by getSoftphoneID.
            m_hStrSoftPhoneId = f_hStrSoftPhoneId;
        }

        /// <summary>
        /// set HSStatus, should happen before you call send
        /// </summary>
        /// <param name="f_hStrHSStatus"></param>
        public void setHSStatus(string f_hStrHSStatus)
        {
            // The status is printed by write as the HSSTATUS element after HeadsetPath.
            m_hStrHSStatus = f_hStrHSStatus;
        }

        /// <summary>
        /// set the headset path
        /// </summary>
        /// <param name="f_hStrHSPath"></param>
        public void setHSPath(string f_hStrHSPath)
        {
            m_hStrHSPath = f_hStrHSPath;
        }
        #endregion


        // Public abstract methods
        #region Abstract Function Group
        public virtual void write(TextWriter f_hWriter)
        {
            // standard xml cmd
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            // The root name is a fixed literal that matches the XmlRoot attribute on the class, so
            // a rename has to touch both places to keep the two forms alike.
            f_hWriter.WriteLine(string.Format("<{0}>", "ReqActiveDeviceChanged"));
            // A null field formats as nothing, so it prints as an empty element; for example a
            // softphone ID of "1001" gives <SFID>1001</SFID>, and each WriteLine ends the element
            // with the writer's newline.
            f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>", this.m_hStrSoftPhoneId));
            f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>", this.m_hStrRequestId));
            f_hWriter.WriteLine(string.Format("<HeadsetPath>{0}</HeadsetPath>", this.m_hStrHSPath));
            f_hWriter.WriteLine(string.Format("<HSSTATUS>{0}</HSSTATUS>", this.m_hStrHSStatus));
            f_hWriter.WriteLine(string.Format("</{0}>", "ReqActiveDeviceChanged"));
        }
        
        /// <summary>
        /// The list is taken by ref but only read and added to, never replaced, so the caller's own
        /// list receives the lines.
        /// </summary>
        public virtual void showInUI(
            ref List<string> f_hStrSentString
            )
        {
            // A null list is ignored silently rather than raising an exception.
            if (null == f_hStrSentString )
			{
				return;
			}

            // Lines are appended after whatever the list already holds, so calling this twice with
            // the same list adds the message twice.
            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(string.Format("<{0}>", "ReqActiveDeviceChanged"));
            f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>", this.m_hStrSoftPhoneId));
            f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>", this.m_hStrRequestId));
            f_hStrSentString.Add(string.Format("<HeadsetPath>{0}</HeadsetPath>", this.m_hStrHSPath));
            f_hStrSentString.Add(string.Format("<HSSTATUS>{0}</HSSTATUS>", this.m_hStrHSStatus));
            f_hStrSentString.Add(string.Format("</{0}>", "ReqActiveDeviceChanged"));
        }


        /// <summary>
        /// Needs a socket that is non-null and connected; no XML is built or sent before that check
        /// passes.
        /// </summary>
        public virtual bool send(System.Net.Sockets.Socket f_hClientSocket, ref string f_hStrMessage)
        {
            // On a null or disconnected socket nothing is sent, the method returns false and the
            // message string receives the last Win32 error code as upper-case text.
            if (null == f_hClientSocket || false == f_hClientSocket.Connected)
            {
                // error
                f_hStrMessage = System.Convert.ToString(System.Runtime.InteropServices.Marshal.GetLastWin32Error()).ToUpper();
                return false ;
            }

            // sendObject gets both the instance and typeof(CReqActiveDeviceChanged); its bool
            // result and whatever it writes into f_hStrMessage go straight back to the caller.
            return CXMLUtilities.sendObject(f_hClientSocket, this, typeof(CReqActiveDeviceChanged), ref f_hStrMessage) ;
        }


        /// <summary>
        /// Returns true whatever the fields hold; no field is inspected.
        /// </summary>
        public virtual bool isSuccessful()
        {
            return true;
        }

        public virtual string getSoftphoneID()
        {
            return this.m_hStrSoftPhoneId;
        }

        public virtual bool isReqIDValid()
        {
            // IsNullOrEmpty treats null and "" alike: a request ID of "" or null gives false, "7"
            // gives true, and whitespace such as " " counts as valid.
            if (string.IsNullOrEmpty(m_hStrRequestId))
            {
                return false;
            }
            else
            {
                return true;
            }
        }



        /// <summary>
        /// All six classes report the same soft-phone category, so a caller cannot tell them apart
        /// by category alone.
        /// </summary>
        public virtual XmlDefines.XmlMessageCategory getXmlMessageCategory()
        {
            return XmlDefines.XmlMessageCategory.MSG_CAT_SOFT_PHONE;
        }

        /// <summary>
        /// get requestID
        /// </summary>
        public virtual string getRequestID()
        {
            return this.m_hStrRequestId;
        }

        /// <summary>
        /// CReqActiveDeviceChanged
        /// </summary>
        /// <returns>system.string.empty</returns>
        public virtual string getResponseID()
        {
            // Always empty, since these messages are requests and carry no response ID.
            return System.String.Empty;
        }
        #endregion

		#region IDisposable Members

		/// <summary>
		/// Both branches are empty because the class holds only strings; an override receives true
		/// from Dispose and false from the finalizer.
		/// </summary>
		protected virtual void Dispose(bool f_blResource)
		{
			// You call Dispose, so dispose all resource are OK
			if ( true == f_blResource )
			{

			}
			// garbage collector calls this method at some point, let's still clean 
			else
			{
			}
		}

		public void Dispose()
		{
			// Runs the explicit cleanup path first, then suppresses finalization so the finalizer
			// does not call Dispose(false) later for the same object.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		
		#endregion
    }

    /// <summary>
    /// Carries an incoming call rejection: the two IDs plus the call ID set by setCallID, written
    /// after ReqID.
    /// </summary>
    [XmlRoot("ReqInCallRejected")]
    public class CReqInCallRejected
        : IDisposable, IXMLMessageInterface
    {
        /// <summary>
        /// Empty-string defaults keep all three elements present in write output even when no
        /// setter has run.
        /// </summary>
        public CReqInCallRejected()
        {
            // public portion
            m_hStrRequestId = String.Empty;
            m_hStrSoftPhoneId = String.Empty;
            m_hStrCallID = String.Empty;
        }

        /// <summary>
        /// Reached only without an earlier Dispose call, since Dispose suppresses finalization.
        /// </summary>
        ~CReqInCallRejected()
        {
            Dispose(false);
        }

        [XmlElement("SFID", IsNullable = false)]
        public string m_hStrSoftPhoneId;
        [XmlElement("ReqID", IsNullable = false)]
        public string m_hStrRequestId;
        /// <summary>
        /// Under XmlSerializer this becomes the CallID element; a null set through setCallID would
        /// drop the element, while write would still print it empty.
        /// </summary>
        [XmlElement("CallID", IsNullable = false)]
        public string m_hStrCallID;

        /*
         * setter method
         * To check the validation, look into isSuccessful
         */
        #region setter method
        public void setRequestID(string f_hStrRequestID)
        {
            m_hStrRequestId = f_hStrRequestID;
        }


        /// <summary>
        /// set softphone ID (SIP URI's UserName portion)
        /// </summary>
        /// <param name="f_hStrSoftPhoneId"></param>
        public void setSoftphoneID(string f_hStrSoftPhoneId)
        {
            m_hStrSoftPhoneId = f_hStrSoftPhoneId;
        }

        public void setCallID(string f_hStrCallID)
        {
            // Stored as given; write and showInUI print it inside CallID, for example "42" gives
            // <CallID>42</CallID>.
            m_hStrCallID = f_hStrCallID;
        }


        #endregion


        // Public abstract methods
        #region Abstract Function Group
        public virtual void write(TextWriter f_hWriter)
        {
            // standard xml cmd
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            // Prints the declaration, root, SFID, ReqID, CallID and closing root in that fixed
            // order, each as its own line.
            f_hWriter.WriteLine(string.Format("<{0}>", "ReqInCallRejected"));
            f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>", this.m_hStrSoftPhoneId));
            f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>", this.m_hStrRequestId));
            f_hWriter.WriteLine(string.Format("<CallID>{0}</CallID>", this.m_hStrCallID));
            f_hWriter.WriteLine(string.Format("</{0}>", "ReqInCallRejected"));
        }

        public virtual void showInUI(
            ref List<string> f_hStrSentString
            )
        {
            if (null == f_hStrSentString)
            {
                return;
            }

            // showInUI produces the same six lines as write, appended after any entries already in
            // the caller's list.
            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(string.Format("<{0}>", "ReqInCallRejected"));
            f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>", this.m_hStrSoftPhoneId));
            f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>", this.m_hStrRequestId));
            f_hStrSentString.Add(string.Format("<CallID>{0}</CallID>", this.m_hStrCallID));
            f_hStrSentString.Add(string.Format("</{0}>", "ReqInCallRejected"));
        }


        public virtual bool send(System.Net.Sockets.Socket f_hClientSocket, ref string f_hStrMessage) 
        {
            // A null or disconnected socket ends the call with false and the Win32 error code text
            // in f_hStrMessage.
            if (null == f_hClientSocket || false == f_hClientSocket.Connected)
            {
                // error
                f_hStrMessage = System.Convert.ToString(System.Runtime.InteropServices.Marshal.GetLastWin32Error()).ToUpper();
                return false ;
            }

            // The type passed to sendObject must name this class; passing a different type would
            // hand sendObject a mismatched pair.
            return CXMLUtilities.sendObject(f_hClientSocket, this, typeof(CReqInCallRejected), ref f_hStrMessage) ;
        }


        public virtual bool isSuccessful()
        {
            return true;
        }

        public virtual string getSoftphoneID()
        {
            return this.m_hStrSoftPhoneId;
        }

        public virtual bool isReqIDValid()
        {
            // Null or empty request ID gives false; any other string, even one of spaces, gives
            // true.
            if (string.IsNullOrEmpty(m_hStrRequestId))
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
            return XmlDefines.XmlMessageCategory.MSG_CAT_SOFT_PHONE;
        }

        /// <summary>
        /// get requestID
        /// </summary>
        public virtual string getRequestID()
        {
            return this.m_hStrRequestId;
        }

        /// <summary>
        /// CReqInCallRejected does not require "responseID", return string.Empty
        /// </summary>
        /// <returns>system.string.empty</returns>
        public virtual string getResponseID()
        {
            return System.String.Empty;
        }
        #endregion

		#region IDisposable Members

		/// <summary>
		/// Nothing to release in either branch; the flag only tells an override which path called
		/// it.
		/// </summary>
		protected virtual void Dispose(bool f_blResource)
		{
			// You call Dispose, so dispose all resource are OK
			if ( true == f_blResource )
			{

			}
			// garbage collector calls this method at some point, let's still clean 
			else
			{
			}
		}

		public void Dispose()
		{
			// Dispose(true) comes before SuppressFinalize so the explicit path has finished before
			// the finalizer is switched off.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		
		#endregion
    }

    /// <summary>
    /// Carries the end of a call: the two IDs plus the call ID, with the same outputs as the other
    /// call messages.
    /// </summary>
    [XmlRoot("ReqCallEnded")]
    public class CReqCallEnded
        : IDisposable, IXMLMessageInterface
    {
        public CReqCallEnded()
        {
            // public portion
            m_hStrRequestId = String.Empty;
            m_hStrSoftPhoneId = String.Empty;
            m_hStrCallID = String.Empty;
        }

        ~CReqCallEnded()
        {
            Dispose(false);
        }

        /// <summary>
        /// The fields here are declared ReqID first, yet write and showInUI still print SFID before
        /// ReqID because they follow their own fixed order.
        /// </summary>
        [XmlElement("ReqID", IsNullable = false)]
        public string m_hStrRequestId;
        [XmlElement("SFID", IsNullable = false)]
        public string m_hStrSoftPhoneId;
        [XmlElement("CallID", IsNullable = false)]
        public string m_hStrCallID;

        /*
         * setter method
         * To check the validation, look into isSuccessful
         */
        #region setter method
        public void setRequestID(string f_hStrRequestID)
        {
            // Stored as given; isReqIDValid later decides whether the value counts as present.
            m_hStrRequestId = f_hStrRequestID;
        }


        /// <summary>
        /// set softphone ID (SIP URI's UserName portion)
        /// </summary>
        /// <param name="f_hStrSoftPhoneId"></param>
        public void setSoftphoneID(string f_hStrSoftPhoneId)
        {
            m_hStrSoftPhoneId = f_hStrSoftPhoneId;
        }

        public void setCallID(string f_hStrCallID)
        {
            // Stores the call ID that write prints inside CallID.
            m_hStrCallID = f_hStrCallID;
        }


        #endregion


        // Public abstract methods
        #region Abstract Function Group
        public virtual void write(TextWriter f_hWriter)
        {
            // standard xml cmd
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            // The root literal must stay equal to the XmlRoot name ReqCallEnded so the
            // hand-written form and the attribute agree.
            f_hWriter.WriteLine(string.Format("<{0}>", "ReqCallEnded"));
            f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>", this.m_hStrSoftPhoneId));
            f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>", this.m_hStrRequestId));
            f_hWriter.WriteLine(string.Format("<CallID>{0}</CallID>", this.m_hStrCallID));
            f_hWriter.WriteLine(string.Format("</{0}>", "ReqCallEnded"));
        }

        public virtual void showInUI(
            ref List<string> f_hStrSentString
            )
        {
            if (null == f_hStrSentString)
            {
                return;
            }

            // Appends six lines, from the declaration to the closing tag, after any existing
            // entries.
            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(string.Format("<{0}>", "ReqCallEnded"));
            f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>", this.m_hStrSoftPhoneId));
            f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>", this.m_hStrRequestId));
            f_hStrSentString.Add(string.Format("<CallID>{0}</CallID>", this.m_hStrCallID));
            f_hStrSentString.Add(string.Format("</{0}>", "ReqCallEnded"));
        }


        public virtual bool send(System.Net.Sockets.Socket f_hClientSocket, ref string f_hStrMessage)
        {
            // Checks the socket before sending; a null socket never reaches sendObject.
            if (null == f_hClientSocket || false == f_hClientSocket.Connected)
            {
                // error
                f_hStrMessage = System.Convert.ToString(System.Runtime.InteropServices.Marshal.GetLastWin32Error()).ToUpper();
                return false;
            }

            // The result of sendObject is returned unchanged, and f_hStrMessage carries whatever
            // text it sets.
            return CXMLUtilities.sendObject(f_hClientSocket, this, typeof(CReqCallEnded), ref f_hStrMessage);
        }


        public virtual bool isSuccessful()
        {
            return true;
        }

        public virtual string getSoftphoneID()
        {
            return this.m_hStrSoftPhoneId;
        }

        public virtual bool isReqIDValid()
        {
            // Example: after setRequestID("15") this returns true; after setRequestID(null) it
            // returns false.
            if (string.IsNullOrEmpty(m_hStrRequestId))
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
            return XmlDefines.XmlMessageCategory.MSG_CAT_SOFT_PHONE;
        }

        /// <summary>
        /// get requestID
        /// </summary>
        public virtual string getRequestID()
        {
            return this.m_hStrRequestId;
        }

        /// <summary>
        /// CReqCallEnded does not require "responseID", return string.Empty
        /// </summary>
        /// <returns>system.string.empty</returns>
        public virtual string getResponseID()
        {
            return System.String.Empty;
        }
        #endregion

		#region IDisposable Members

		/// <summary>
		/// Empty on both paths; no handles or streams are owned by this class.
		/// </summary>
		protected virtual void Dispose(bool f_blResource)
		{
			// You call Dispose, so dispose all resource are OK
			if ( true == f_blResource )
			{

			}
			// garbage collector calls this method at some point, let's still clean 
			else
			{
			}
		}

		public void Dispose()
		{
			// Together with the finalizer this forms the standard dispose pattern: the explicit
			// call runs once and finalization is suppressed.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		
		#endregion
    }

    /// <summary>
    /// Carries the end of a conference: the two IDs plus a conference ID in place of the call ID,
    /// printed as ConfID.
    /// </summary>
    [XmlRoot("ReqEndConfCall")]
    public class CReqEndConfCall 
        : IDisposable, IXMLMessageInterface
    {
        /// <summary>
        /// Starts ConfID empty, so write prints &lt;ConfID&gt;&lt;/ConfID&gt; until setConfID is
        /// called.
        /// </summary>
        public CReqEndConfCall()
        {
            // public portion
            m_hStrRequestId = String.Empty;
            m_hStrSoftPhoneId = String.Empty;
            m_hStrConfID = String.Empty;
        }

        ~CReqEndConfCall()
        {
            Dispose(false);
        }

        [XmlElement("ReqID", IsNullable = false)]
        public string m_hStrRequestId;
        [XmlElement("SFID", IsNullable = false)]
        public string m_hStrSoftPhoneId;
        /// <summary>
        /// Under XmlSerializer this becomes the ConfID element; IsNullable false drops it when
        /// null.
        /// </summary>
        [XmlElement("ConfID", IsNullable = false)]
        public string m_hStrConfID;

        /*
         * setter method
         * To check the validation, look into isSuccessful
         */
        #region setter method
        public void setRequestID(string f_hStrRequestID)
        {
            m_hStrRequestId = f_hStrRequestID;
        }


        /// <summary>
        /// set softphone ID (SIP URI's UserName portion)
        /// </summary>
        /// <param name="f_hStrSoftPhoneId"></param>
        public void setSoftphoneID(string f_hStrSoftPhoneId)
        {
            m_hStrSoftPhoneId = f_hStrSoftPhoneId;
        }

        public void setConfID(string f_hStrConfID)
        {
            // Stored as given; for example "9" prints as <ConfID>9</ConfID>.
            m_hStrConfID = f_hStrConfID;
        }


        #endregion


        // Public abstract methods
        #region Abstract Function Group
        public virtual void write(TextWriter f_hWriter)
        {
            // standard xml cmd
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            // Prints SFID, ReqID and ConfID in that order even though the fields are declared with
            // ReqID first.
            f_hWriter.WriteLine(string.Format("<{0}>", "ReqEndConfCall"));
            f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>", this.m_hStrSoftPhoneId));
            f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>", this.m_hStrRequestId));
            f_hWriter.WriteLine(string.Format("<ConfID>{0}</ConfID>", this.m_hStrConfID));
            f_hWriter.WriteLine(string.Format("</{0}>", "ReqEndConfCall"));
        }

        public virtual void showInUI(
            ref List<string> f_hStrSentString
            )
        {
            if (null == f_hStrSentString)
            {
                return;
            }

            // Same lines as write, added to the caller's list in the same order.
            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(string.Format("<{0}>", "ReqEndConfCall"));
            f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>", this.m_hStrSoftPhoneId));
            f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>", this.m_hStrRequestId));
            f_hStrSentString.Add(string.Format("<ConfID>{0}</ConfID>", this.m_hStrConfID));
            f_hStrSentString.Add(string.Format("</{0}>", "ReqEndConfCall"));
        }


        public virtual bool send(System.Net.Sockets.Socket f_hClientSocket, ref string f_hStrMessage)
        {
            // A null or disconnected socket returns false with the Win32 error code as text.
            if (null == f_hClientSocket || false == f_hClientSocket.Connected)
            {
                // error
                f_hStrMessage = System.Convert.ToString(System.Runtime.InteropServices.Marshal.GetLastWin32Error()).ToUpper();
                return false;
            }

            // Passes typeof(CReqEndConfCall) alongside the instance so sendObject handles it as
            // this message type.
            return CXMLUtilities.sendObject(f_hClientSocket, this, typeof(CReqEndConfCall), ref f_hStrMessage);
        }


        public virtual bool isSuccessful()
        {
            return true;
        }

        public virtual string getSoftphoneID()
        {
            return this.m_hStrSoftPhoneId;
        }

        public virtual bool isReqIDValid()
        {
            // Only null or "" make the request ID invalid.
            if (string.IsNullOrEmpty(m_hStrRequestId))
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
            return XmlDefines.XmlMessageCategory.MSG_CAT_SOFT_PHONE;
        }

        /// <summary>
        /// get requestID
        /// </summary>
        public virtual string getRequestID()
        {
            return this.m_hStrRequestId;
        }

        /// <summary>
        /// CReqEndConfCall does not require "responseID", return string.Empty
        /// </summary>
        /// <returns>system.string.empty</returns>
        public virtual string getResponseID()
        {
            return System.String.Empty;
        }
        #endregion

		#region IDisposable Members

		/// <summary>
		/// Neither branch does any work; the class owns nothing that needs releasing.
		/// </summary>
		protected virtual void Dispose(bool f_blResource)
		{
			// You call Dispose, so dispose all resource are OK
			if ( true == f_blResource )
			{

			}
			// garbage collector calls this method at some point, let's still clean 
			else
			{
			}
		}
		
		public void Dispose()
		{
			// Explicit disposal runs first, then finalization is suppressed so the finalizer never
			// runs for this object.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		
		#endregion
        
    }

    /// <summary>
    /// Carries acceptance of an outgoing call: the two IDs plus the call ID, printed as CallID.
    /// </summary>
    [XmlRoot("ReqOutCallAccepted")]
    public class CReqOutCallAccepted
        : IDisposable, IXMLMessageInterface
    {
        /// <summary>
        /// All three fields start empty, so isReqIDValid is false until a request ID is set.
        /// </summary>
        public CReqOutCallAccepted()
        {
            // public portion
            m_hStrRequestId = String.Empty;
            m_hStrSoftPhoneId = String.Empty;
            m_hStrCallID = String.Empty;
        }

        ~CReqOutCallAccepted()
        {
            Dispose(false);
        }

        [XmlElement("SFID", IsNullable = false)]
        public string m_hStrSoftPhoneId;
        [XmlElement("ReqID", IsNullable = false)]
        public string m_hStrRequestId;
        /// <summary>
        /// Under XmlSerializer this becomes CallID; a null value would drop the element.
        /// </summary>
        [XmlElement("CallID", IsNullable = false)]
        public string m_hStrCallID;

        /*
         * setter method
         * To check the validation, look into isSuccessful
         */
        #region setter method
        public void setRequestID(string f_hStrRequestID)
        {
            m_hStrRequestId = f_hStrRequestID;
        }


        /// <summary>
        /// set softphone ID (SIP URI's UserName portion)
        /// </summary>
        /// <param name="f_hStrSoftPhoneId"></param>
        public void setSoftphoneID(string f_hStrSoftPhoneId)
        {
            m_hStrSoftPhoneId = f_hStrSoftPhoneId;
        }

        public void setCallID(string f_hStrCallID)
        {
            // Stored as given and printed verbatim inside CallID by write and showInUI.
            m_hStrCallID = f_hStrCallID;
        }


        #endregion


        // Public abstract methods
        #region Abstract Function Group
        public virtual void write(TextWriter f_hWriter)
        {
            // standard xml cmd
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            // The root literal matches the XmlRoot name ReqOutCallAccepted; changing one means
            // changing the other.
            f_hWriter.WriteLine(string.Format("<{0}>", "ReqOutCallAccepted"));
            f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>", this.m_hStrSoftPhoneId));
            f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>", this.m_hStrRequestId));
            f_hWriter.WriteLine(string.Format("<CallID>{0}</CallID>", this.m_hStrCallID));
            f_hWriter.WriteLine(string.Format("</{0}>", "ReqOutCallAccepted"));
        }

        public virtual void showInUI(
            ref List<string> f_hStrSentString
            )
        {
            if (null == f_hStrSentString)
            {
                return;
            }

            // Appended after existing entries, so reusing the list accumulates earlier messages.
            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(string.Format("<{0}>", "ReqOutCallAccepted"));
            f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>", this.m_hStrSoftPhoneId));
            f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>", this.m_hStrRequestId));
            f_hStrSentString.Add(string.Format("<CallID>{0}</CallID>", this.m_hStrCallID));
            f_hStrSentString.Add(string.Format("</{0}>", "ReqOutCallAccepted"));
        }


        public virtual bool send(System.Net.Sockets.Socket f_hClientSocket, ref string f_hStrMessage)
        {
            // Without a connected socket nothing is sent and false comes back with the error code
            // text.
            if (null == f_hClientSocket || false == f_hClientSocket.Connected)
            {
                // error
                f_hStrMessage = System.Convert.ToString(System.Runtime.InteropServices.Marshal.GetLastWin32Error()).ToUpper();
                return false;
            }

            // The bool from sendObject is the method's result; f_hStrMessage carries sendObject's
            // text back.
            return CXMLUtilities.sendObject(f_hClientSocket, this, typeof(CReqOutCallAccepted), ref f_hStrMessage);
        }


        public virtual bool isSuccessful()
        {
            return true;
        }

        public virtual string getSoftphoneID()
        {
            return this.m_hStrSoftPhoneId;
        }

        public virtual bool isReqIDValid()
        {
            // Example: "" gives false, "3" gives true.
            if (string.IsNullOrEmpty(m_hStrRequestId))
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
            return XmlDefines.XmlMessageCategory.MSG_CAT_SOFT_PHONE;
        }

        /// <summary>
        /// get requestID
        /// </summary>
        public virtual string getRequestID()
        {
            return this.m_hStrRequestId;
        }

        /// <summary>
        /// CReqOutCallAccepted does not require "responseID", return string.Empty
        /// </summary>
        /// <returns>system.string.empty</returns>
        public virtual string getResponseID()
        {
            return System.String.Empty;
        }
        #endregion

		#region IDisposable Members

		/// <summary>
		/// Both branches are empty; the flag matters only to an override.
		/// </summary>
		protected virtual void Dispose(bool f_blResource)
		{
			// You call Dispose, so dispose all resource are OK
			if ( true == f_blResource )
			{

			}
			// garbage collector calls this method at some point, let's still clean 
			else
			{
			}
		}

		public void Dispose()
		{
			// Order matters only for an override: its cleanup runs before finalization is
			// suppressed.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		
		#endregion
    }


    /// <summary>
    /// Carries rejection of an outgoing call: the two IDs plus the call ID, with the same outputs
    /// as the other call messages.
    /// </summary>
    [XmlRoot("ReqOutCallRejected")]
    public class CReqOutCallRejected
        : IDisposable, IXMLMessageInterface
    {
        /// <summary>
        /// Defaults of String.Empty mean a message sent before any setter still contains all three
        /// elements, each empty.
        /// </summary>
        public CReqOutCallRejected()
        {
            // public portion
            m_hStrRequestId = String.Empty;
            m_hStrSoftPhoneId = String.Empty;
            m_hStrCallID = String.Empty;
        }

        ~CReqOutCallRejected()
        {
            Dispose(false);
        }

        [XmlElement("SFID", IsNullable = false)]
        public string m_hStrSoftPhoneId;
        [XmlElement("ReqID", IsNullable = false)]
        public string m_hStrRequestId;
        /// <summary>
        /// Under XmlSerializer this becomes CallID; IsNullable false omits it when null.
        /// </summary>
        [XmlElement("CallID", IsNullable = false)]
        public string m_hStrCallID;

        /*
         * setter method
         * To check the validation, look into isSuccessful
         */
        #region setter method
        public void setRequestID(string f_hStrRequestID)
        {
            m_hStrRequestId = f_hStrRequestID;
        }


        /// <summary>
        /// set softphone ID (SIP URI's UserName portion)
        /// </summary>
        /// <param name="f_hStrSoftPhoneId"></param>
        public void setSoftphoneID(string f_hStrSoftPhoneId)
        {
            m_hStrSoftPhoneId = f_hStrSoftPhoneId;
        }

        public void setCallID(string f_hStrCallID)
        {
            // Stored as given; for example "77" prints as <CallID>77</CallID>.
            m_hStrCallID = f_hStrCallID;
        }


        #endregion


        // Public abstract methods
        #region Abstract Function Group
        public virtual void write(TextWriter f_hWriter)
        {
            // standard xml cmd
            f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            // Prints the declaration, root, SFID, ReqID, CallID and closing root as separate
            // lines.
            f_hWriter.WriteLine(string.Format("<{0}>", "ReqOutCallRejected"));
            f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>", this.m_hStrSoftPhoneId));
            f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>", this.m_hStrRequestId));
            f_hWriter.WriteLine(string.Format("<CallID>{0}</CallID>", this.m_hStrCallID));
            f_hWriter.WriteLine(string.Format("</{0}>", "ReqOutCallRejected"));
        }

        public virtual void showInUI(
            ref List<string> f_hStrSentString
            )
        {
            if (null == f_hStrSentString)
            {
                return;
            }

            // showInUI mirrors write line for line, added to the caller's list.
            f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            f_hStrSentString.Add(string.Format("<{0}>", "ReqOutCallRejected"));
            f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>", this.m_hStrSoftPhoneId));
            f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>", this.m_hStrRequestId));
            f_hStrSentString.Add(string.Format("<CallID>{0}</CallID>", this.m_hStrCallID));
            f_hStrSentString.Add(string.Format("</{0}>", "ReqOutCallRejected"));
        }


        public virtual bool send(System.Net.Sockets.Socket f_hClientSocket, ref string f_hStrMessage)
        {
            // A null or disconnected socket ends the call with false and the Win32 error code
            // text.
            if (null == f_hClientSocket || false == f_hClientSocket.Connected)
            {
                // error
                f_hStrMessage = System.Convert.ToString(System.Runtime.InteropServices.Marshal.GetLastWin32Error()).ToUpper();
                return false;
            }

            // Sends the instance with typeof(CReqOutCallRejected) and returns sendObject's result
            // unchanged.
            return CXMLUtilities.sendObject(f_hClientSocket, this, typeof(CReqOutCallRejected), ref f_hStrMessage);
        }


        public virtual bool isSuccessful()
        {
            return true;
        }

        public virtual string getSoftphoneID()
        {
            return this.m_hStrSoftPhoneId;
        }

        public virtual bool isReqIDValid()
        {
            // Null or empty request ID gives false; anything else gives true.
            if (string.IsNullOrEmpty(m_hStrRequestId))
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
            return XmlDefines.XmlMessageCategory.MSG_CAT_SOFT_PHONE;
        }

        /// <summary>
        /// get requestID
        /// </summary>
        public virtual string getRequestID()
        {
            return this.m_hStrRequestId;
        }

        /// <summary>
        /// CReqOutCallRejected does not require "responseID", return string.Empty
        /// </summary>
        /// <returns>system.string.empty</returns>
        public virtual string getResponseID()
        {
            return System.String.Empty;
        }
        #endregion

		#region IDisposable Members

		/// <summary>
		/// No work on either path; only strings are held.
		/// </summary>
		protected virtual void Dispose(bool f_blResource)
		{
			// You call Dispose, so dispose all resource are OK
			if ( true == f_blResource )
			{

			}
			// garbage collector calls this method at some point, let's still clean 
			else
			{
			}
		}

		public void Dispose()
		{
			// Disposes explicitly, then stops the finalizer from running later for this object.
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		
		#endregion
    }
}
