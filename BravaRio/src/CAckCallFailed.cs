/*
 * Represents the acknowledgement for a failed call, carrying the softphone id, the request id, a
 * call id, a conference id and a return code where zero counts as success. The setters fill the
 * public fields. write and showInUI turn those fields into the same fixed sequence of element
 * lines, one to a TextWriter and the other to a list. send passes the object and its type to
 * CXMLUtilities.sendObject when the socket is connected. The remaining methods only read fields or
 * return constants, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Net.Sockets;

namespace BravaRio
{
[XmlRoot("AckCallFailed")]
public class CAckCallFailed : IXMLMessageInterface, IDisposable
{
  // Parameters
  [XmlElement("SFID", IsNullable=false)]
  public string m_hStrSoftPhoneId;
  [XmlElement("ReqID", IsNullable=false)]
  public string m_hStrRequestId;
  /// <summary>
  /// The failed call's id; it is only stored and rendered, and no method here checks it.
  /// </summary>
  [XmlElement("CallID", IsNullable=false)]
  public string m_hStrCallID;
  /// <summary>
  /// Carried next to CallID as its own element; either may be left empty, and write then prints an
  /// empty element for it.
  /// </summary>
  [XmlElement("ConfID", IsNullable=false)]
  public string m_hStrConfID;
  /// <summary>
  /// isSuccessful tests this for zero, and the constructor sets 0, so an acknowledgement whose code
  /// is never set reports success.
  /// </summary>
  [XmlElement("ReturnCode")]
  public Int32 m_nReturnCode;


  // Constructor & Destructor
  public CAckCallFailed()
  {
    // Each string starts empty so that every element appears in the output even when its setter
    // was never called.
    m_hStrSoftPhoneId = string.Empty;
    m_hStrRequestId = string.Empty;
    m_hStrCallID = string.Empty;
    m_hStrConfID = string.Empty;
    m_nReturnCode = 0;
  }

  /// <summary>
  /// The finalizer has an empty body; Dispose suppresses it, so explicitly disposed instances skip
  /// finalization.
  /// </summary>
  ~CAckCallFailed()
  {

  }

  private void releaseResources()
  {
  }

  public void Dispose()
  {
    Dispose(true);
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(Boolean bDisposing)
  {
    // Only a true argument, as Dispose passes, calls releaseResources, whose body is empty.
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
  // [Function] setCallID
  // [Arguments]
  //   f_hStrCallID - call id string
  //------------------------------------------------------------
  public void setCallID(string f_hStrCallID)
  {
    m_hStrCallID = f_hStrCallID;
  } // method setCallID

  //------------------------------------------------------------
  // [Function] setConfID
  // [Arguments]
  //   f_hStrConfID - conf call id string
  //------------------------------------------------------------
  public void setConfID(string f_hStrConfID)
  {
    // Stored as given; a null is written as an empty ConfID element, because string.Format turns a
    // null argument into empty text.
    m_hStrConfID = f_hStrConfID;
  } // method setConfID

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
  // [Function] write / interface IXMLMessageInterface
  //------------------------------------------------------------
  public virtual void write(TextWriter f_hWriter)
  {
    // Returns at once on a null writer, so no partial document is written.
    if (null == f_hWriter)
      return;
      
    f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
    f_hWriter.WriteLine(string.Format("<{0}>", "AckCallFailed"));

    f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
    f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));
    // CallID and ConfID are written in that order between ReqID and ReturnCode; call "C4" in
    // conference "F2" gives <CallID>C4</CallID> followed by <ConfID>F2</ConfID>.
    f_hWriter.WriteLine(string.Format("<CallID>{0}</CallID>", m_hStrCallID));
    f_hWriter.WriteLine(string.Format("<ConfID>{0}</ConfID>", m_hStrConfID));
    f_hWriter.WriteLine(string.Format("<ReturnCode>{0}</ReturnCode>", m_nReturnCode));

    f_hWriter.WriteLine(string.Format("</{0}>", "AckCallFailed"));
  } // method write/interface IXMLMessageInterface

  //------------------------------------------------------------
  // [Function] showInUI / interface IXMLMessageInterface
  //------------------------------------------------------------
  public virtual void showInUI(ref List<string> f_hStrSentString)
  {
    // A null list is skipped; otherwise the eight entries below are appended, and nothing the list
    // already holds is replaced.
    if (null == f_hStrSentString)
      return;

    f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
    f_hStrSentString.Add(string.Format("<{0}>", "AckCallFailed"));

    f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
    f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));
    f_hStrSentString.Add(string.Format("<CallID>{0}</CallID>", m_hStrCallID));
    f_hStrSentString.Add(string.Format("<ConfID>{0}</ConfID>", m_hStrConfID));
    f_hStrSentString.Add(string.Format("<ReturnCode>{0}</ReturnCode>", m_nReturnCode));

    f_hStrSentString.Add(string.Format("</{0}>", "AckCallFailed"));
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

    // Short-circuit evaluation keeps Connected from being read on a null socket; Connected reports
    // the last known state rather than testing the link.
    if (null == f_hClientSocket || false == f_hClientSocket.Connected)
    {
      // Nothing is sent on this path: the message is set to the last Win32 error code as decimal
      // text, and the method reports false.
      f_hStrMessage = Convert.ToString(System.Runtime.InteropServices.Marshal.GetLastWin32Error()).ToUpper();
      
      bReturnCode = false;
    } // if
    else
    {
      // On a connected socket the outcome and any message text come straight from sendObject,
      // which receives the type CAckCallFailed.
      bReturnCode = CXMLUtilities.sendObject(f_hClientSocket, this, typeof(CAckCallFailed), ref f_hStrMessage);
    }

    return bReturnCode;
  } // method send/interface IXMLMessageInterface

  //------------------------------------------------------------
  // [Function] isSuccessful / interface IXMLMessageInterface
  //------------------------------------------------------------
  public virtual bool isSuccessful()
  {
    // Success means exactly zero, so a return code of 2 or -1 makes this false.
    bool bReturnCode = (0 == m_nReturnCode) ? true : false;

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
    // Null and empty fail, and any non-empty text passes, even whitespace, because no trimming is
    // done.
    bool bReturnCode = (string.IsNullOrEmpty(m_hStrRequestId)) ? false : true;

    return bReturnCode;
  } // method isReqIDValid

  //------------------------------------------------------------
  // [Function] getXmlMessageCategory / interface IXMLMessageInterface
  //------------------------------------------------------------
  public virtual XmlDefines.XmlMessageCategory getXmlMessageCategory()
  {
    XmlDefines.XmlMessageCategory xmlMessageCategory = XmlDefines.XmlMessageCategory.CALL_CONTROL_ACK_MSG;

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
    // Always empty, because this message stores no response id.
    string hResponseID = string.Empty;

    return hResponseID;
  } // method getResponseID/interface IXMLMessageInterface
} // class CAckCallFailed
}
