/*
 * Builds the acknowledgement for an active device change, carrying the softphone id, the request
 * id, the HeadsetPath and HSSTATUS values and an integer return code. Callers fill the public
 * fields through the setters. write and showInUI then render the same element lines, one to a
 * TextWriter and one to a list, while send passes the object and its type to
 * CXMLUtilities.sendObject once the socket reports connected. The category is fixed to
 * XMT__ACK_MSG, the response id is always empty, and isSuccessful returns true whatever the return
 * code holds.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Net.Sockets;

namespace BravaRio
{
/// <summary>
/// This root name must stay equal to the literal that write and showInUI open and close, because
/// those methods spell the tag by hand instead of reading the attribute.
/// </summary>
[XmlRoot("AckActiveDeviceChanged")]
public class CAckActiveDeviceChanged : IXMLMessageInterface, IDisposable
{
  // Parameters
  [XmlElement("SFID", IsNullable=false)]
  public string m_hStrSoftPhoneId;
  /// <summary>
  /// The value isReqIDValid checks and getRequestID returns; it starts empty, so a message whose id
  /// is never set reports an invalid request id.
  /// </summary>
  [XmlElement("ReqID", IsNullable=false)]
  public string m_hStrRequestId;
  /// <summary>
  /// The tag is HeadsetPath even though the field and setter say HSPath, and write and showInUI
  /// repeat that same tag by hand.
  /// </summary>
  [XmlElement("HeadsetPath", IsNullable=false)]
  public string m_hStrHSPath;
  [XmlElement("HSSTATUS", IsNullable=false)]
  public string m_hStrHSStatus;
  /// <summary>
  /// Starts at zero and is written out as set; isSuccessful in this class never reads it, so a
  /// nonzero value does not make the acknowledgement fail.
  /// </summary>
  [XmlElement("ReturnCode")]
  public Int32 m_nReturnCode;


  // Constructor & Destructor
  public CAckActiveDeviceChanged()
  {
    // Strings start empty rather than null, so an untouched message renders empty elements such as
    // <SFID></SFID>, and isReqIDValid returns false until setRequestID supplies text.
    m_hStrRequestId = string.Empty;
    m_hStrSoftPhoneId = string.Empty;
    m_hStrHSPath = string.Empty;
    m_hStrHSStatus = string.Empty;
    m_nReturnCode = 0;
  }

  ~CAckActiveDeviceChanged()
  {

  }

  private void releaseResources()
  {
  }

  public void Dispose()
  {
    Dispose(true);
    // Runs after Dispose(true) so an explicitly disposed instance leaves the finalization queue
    // and its empty finalizer never runs.
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(Boolean bDisposing)
  {
    // Only the true path, which Dispose passes, reaches releaseResources; that method has an empty
    // body, so disposing changes no field and the message can still be written or sent.
    if (bDisposing)
      releaseResources(); // Dispose() is called by the user.
  }


  //------------------------------------------------------------
  // [Function] setRequestID
  // [Arguments]
  //   f_hStrRequestID - request id string.
  //------------------------------------------------------------
  public void setRequestID(string f_hStrRequestID)
  {
    // Stored without checks; after a null, isReqIDValid returns false and write prints
    // <ReqID></ReqID>, since string.Format renders a null argument as empty text.
    m_hStrRequestId = f_hStrRequestID;
  } // method setRequestID

  //------------------------------------------------------------
  // [Function] setSoftphoneID
  // [Arguments]
  //   f_hStrSoftPhoneId - soft phone id string
  //------------------------------------------------------------
  public void setSoftphoneID(string f_hStrSoftPhoneId)
  {
    m_hStrSoftPhoneId = f_hStrSoftPhoneId;
  } // method setSoftphoneID

  //------------------------------------------------------------
  // [Function] setReturnCode
  // [Arguments]
  //   f_nReturnCode - return code number.
  //------------------------------------------------------------
  public void setReturnCode(Int32 f_nReturnCode)
  {
    m_nReturnCode = f_nReturnCode;
  } // method setReturnCode

  //------------------------------------------------------------
  // [Function] setHSStatus
  // [Arguments]
  //   f_hStrHSStatus - HS status string
  //------------------------------------------------------------
  public void setHSStatus(string f_hStrHSStatus)
  {
    m_hStrHSStatus = f_hStrHSStatus;
  } // method setHSStatus

  //------------------------------------------------------------
  // [Function] setHSPath
  // [Arguments]
  //   f_hStrHSPath - HS path string
  //------------------------------------------------------------
  public void setHSPath(string f_hStrHSPath)
  {
    m_hStrHSPath = f_hStrHSPath;
  } // method setHSPath

  //------------------------------------------------------------
  // [Function] write / interface IXMLMessageInterface
  //------------------------------------------------------------
  public virtual void write(TextWriter f_hWriter)
  {
    // One element per line in a fixed order after the declaration; values go in as they stand, so
    // a request id of "R7" yields <ReqID>R7</ReqID>.
    f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
    f_hWriter.WriteLine(string.Format("<{0}>", "AckActiveDeviceChanged"));

    f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
    f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));
    f_hWriter.WriteLine(string.Format("<HeadsetPath>{0}</HeadsetPath>", m_hStrHSPath));
    f_hWriter.WriteLine(string.Format("<HSSTATUS>{0}</HSSTATUS>", m_hStrHSStatus));
    f_hWriter.WriteLine(string.Format("<ReturnCode>{0}</ReturnCode>", m_nReturnCode));

    f_hWriter.WriteLine(string.Format("</{0}>", "AckActiveDeviceChanged"));
  } // method write/interface IXMLMessageInterface

  //------------------------------------------------------------
  // [Function] showInUI / interface IXMLMessageInterface
  //------------------------------------------------------------
  public virtual void showInUI(ref List<string> f_hStrSentString)
  {
    // A null list returns with nothing added; otherwise the eight lines below are appended after
    // whatever the list already holds, since it is never cleared.
    if (null == f_hStrSentString)
      return;

    f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
    f_hStrSentString.Add(string.Format("<{0}>", "AckActiveDeviceChanged"));

    f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
    f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));
    f_hStrSentString.Add(string.Format("<HeadsetPath>{0}</HeadsetPath>", m_hStrHSPath));
    f_hStrSentString.Add(string.Format("<HSSTATUS>{0}</HSSTATUS>", m_hStrHSStatus));
    f_hStrSentString.Add(string.Format("<ReturnCode>{0}</ReturnCode>", m_nReturnCode));

    f_hStrSentString.Add(string.Format("</{0}>", "AckActiveDeviceChanged"));
  } // method showInUI/interface IXMLMessageInterface

  //------------------------------------------------------------
  // [Function] send / interface IXMLMessageInterface
  // [Arguments]
  //   f_hClientSocket - Socket for sending.
  //   f_hStrMessage   - Error message in string type.
  //------------------------------------------------------------
  public virtual bool send(Socket f_hClientSocket, ref string f_hStrMessage)
  {
    bool bReturnCode = false;

    // The || short-circuits, so Connected is read only on a non-null socket; Connected reports the
    // state at the socket's last operation rather than probing the peer.
    if (null == f_hClientSocket || false == f_hClientSocket.Connected)
    {
      // Nothing is sent on this path: the caller's message becomes the last Win32 error code as
      // decimal text, from Marshal.GetLastWin32Error.
      f_hStrMessage = Convert.ToString(System.Runtime.InteropServices.Marshal.GetLastWin32Error()).ToUpper();
      
      bReturnCode = false;
    } // if
    else
    {
      // typeof(CAckActiveDeviceChanged) tells sendObject which type to treat this instance as; the
      // result and any message text come back from that call.
      bReturnCode = CXMLUtilities.sendObject(f_hClientSocket, this, typeof(CAckActiveDeviceChanged), ref f_hStrMessage);
    }

    return bReturnCode;
  } // method send/interface IXMLMessageInterface

  //------------------------------------------------------------
  // [Function] isSuccessful / interface IXMLMessageInterface
  //------------------------------------------------------------
  public virtual bool isSuccessful()
  {
    // Always true, because the return code is not consulted for this message.
    bool bReturnCode = true;

    return bReturnCode;
  } // method isSuccessful

  //------------------------------------------------------------
  // [Function] getSoftphoneID / interface IXMLMessageInterface
  //------------------------------------------------------------
  public virtual string getSoftphoneID()
  {
    string hSoftphoneID = m_hStrSoftPhoneId;

    return hSoftphoneID;
  } // method getSoftphoneID

  //------------------------------------------------------------
  // [Function] isReqIDValid / interface IXMLMessageInterface
  //------------------------------------------------------------
  public virtual bool isReqIDValid()
  {
    // Null and empty both count as invalid; any other text, a single space included, counts as
    // valid because IsNullOrEmpty does not trim.
    bool bReturnCode = (string.IsNullOrEmpty(m_hStrRequestId)) ? false : true;

    return bReturnCode;
  } // method isReqIDValid

  //------------------------------------------------------------
  // [Function] getXmlMessageCategory / interface IXMLMessageInterface
  //------------------------------------------------------------
  public virtual XmlDefines.XmlMessageCategory getXmlMessageCategory()
  {
    // Fixed to XMT__ACK_MSG for every instance, unlike the CALL_CONTROL_ACK_MSG that the call
    // acknowledgements in this set report.
    XmlDefines.XmlMessageCategory xmlMessageCategory = XmlDefines.XmlMessageCategory.XMT__ACK_MSG;

    return xmlMessageCategory;
  } // method getXmlMessageCategory/interface IXMLMessageInterface

  //------------------------------------------------------------
  // [Function] getRequestID / interface IXMLMessageInterface
  //------------------------------------------------------------
  public virtual string getRequestID()
  {
    string hRequestID = m_hStrRequestId;

    return hRequestID;
  } // method getRequestID/interface IXMLMessageInterface

  //------------------------------------------------------------
  // [Function] getResponseID / interface IXMLMessageInterface
  //------------------------------------------------------------
  public virtual string getResponseID()
  {
    // No response id field exists on this message, so an empty string is returned every time.
    string hResponseID = string.Empty;

    return hResponseID;
  } // method getResponseID/interface IXMLMessageInterface
} // class CAckActiveDeviceChanged
}
