/*
 * Carries the acknowledgement for a held call: the softphone id, the request id, the call id and a
 * return code. Callers set the fields, then either render them as element lines with write or
 * showInUI, or call send. send passes the whole object with its type to CXMLUtilities.sendObject
 * once the socket reports connected. isSuccessful reads the return code, isReqIDValid and the
 * getters read the ids, and the category is always CALL_CONTROL_ACK_MSG.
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
/// The root name must match the literal that write and showInUI spell by hand, or the two
/// renderings would differ.
/// </summary>
[XmlRoot("AckCallHeld")]
public class CAckCallHeld : IXMLMessageInterface, IDisposable
{
  // Parameters
  [XmlElement("SFID", IsNullable=false)]
  public string m_hStrSoftPhoneId;
  [XmlElement("ReqID", IsNullable=false)]
  public string m_hStrRequestId;
  /// <summary>
  /// Identifies the held call; it is only stored and rendered, never compared.
  /// </summary>
  [XmlElement("CallID", IsNullable=false)]
  public string m_hStrCallID;
  /// <summary>
  /// Zero means success to isSuccessful, and the constructor starts it at 0.
  /// </summary>
  [XmlElement("ReturnCode")]
  public Int32 m_nReturnCode;


  // Constructor & Destructor
  public CAckCallHeld()
  {
    // Empty strings rather than null let write and showInUI print every element, whether set or
    // not.
    m_hStrSoftPhoneId = string.Empty;
    m_hStrRequestId = string.Empty;
    m_hStrCallID = string.Empty;
    m_nReturnCode = 0;
  }

  ~CAckCallHeld()
  {

  }

  private void releaseResources()
  {
  }

  public void Dispose()
  {
    Dispose(true);
    // Follows Dispose(true) so the empty finalizer is dropped from the finalization queue.
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(Boolean bDisposing)
  {
    // releaseResources runs only on this path and has an empty body, so Dispose leaves every field
    // as it was.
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
    // No check on the value; a null renders as an empty CallID element.
    m_hStrCallID = f_hStrCallID;
  } // method setCallID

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
    // Guards against a null writer by returning before any line is written.
    if (null == f_hWriter)
      return;
      
    f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
    f_hWriter.WriteLine(string.Format("<{0}>", "AckCallHeld"));

    f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
    f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));
    // With call id "H9" this line is <CallID>H9</CallID>; the value is inserted as it stands.
    f_hWriter.WriteLine(string.Format("<CallID>{0}</CallID>", m_hStrCallID));
    f_hWriter.WriteLine(string.Format("<ReturnCode>{0}</ReturnCode>", m_nReturnCode));

    f_hWriter.WriteLine(string.Format("</{0}>", "AckCallHeld"));
  } // method write/interface IXMLMessageInterface

  //------------------------------------------------------------
  // [Function] showInUI / interface IXMLMessageInterface
  //------------------------------------------------------------
  public virtual void showInUI(ref List<string> f_hStrSentString)
  {
    // A null list returns untouched; otherwise seven entries are appended after any existing ones,
    // mirroring write line for line.
    if (null == f_hStrSentString)
      return;

    f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
    f_hStrSentString.Add(string.Format("<{0}>", "AckCallHeld"));

    f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
    f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));
    f_hStrSentString.Add(string.Format("<CallID>{0}</CallID>", m_hStrCallID));
    f_hStrSentString.Add(string.Format("<ReturnCode>{0}</ReturnCode>", m_nReturnCode));

    f_hStrSentString.Add(string.Format("</{0}>", "AckCallHeld"));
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

    // Connected is only read when the socket is non-null, and it reflects the socket's last
    // operation rather than a live check.
    if (null == f_hClientSocket || false == f_hClientSocket.Connected)
    {
      // Neither a null nor a disconnected socket reaches sendObject; the message receives the last
      // Win32 error code as decimal text.
      f_hStrMessage = Convert.ToString(System.Runtime.InteropServices.Marshal.GetLastWin32Error()).ToUpper();
      
      bReturnCode = false;
    } // if
    else
    {
      // Passing typeof(CAckCallHeld) lets sendObject treat this instance as that type; its result
      // is returned unchanged.
      bReturnCode = CXMLUtilities.sendObject(f_hClientSocket, this, typeof(CAckCallHeld), ref f_hStrMessage);
    }

    return bReturnCode;
  } // method send/interface IXMLMessageInterface

  //------------------------------------------------------------
  // [Function] isSuccessful / interface IXMLMessageInterface
  //------------------------------------------------------------
  public virtual bool isSuccessful()
  {
    // A code of 0 yields true, and any other value, such as 3, yields false.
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
    // Null and empty ids are invalid, and any other string, whitespace included, is valid.
    bool bReturnCode = (string.IsNullOrEmpty(m_hStrRequestId)) ? false : true;

    return bReturnCode;
  } // method isReqIDValid

  //------------------------------------------------------------
  // [Function] getXmlMessageCategory / interface IXMLMessageInterface
  //------------------------------------------------------------
  public virtual XmlDefines.XmlMessageCategory getXmlMessageCategory()
  {
    // Constant for every instance, independent of the fields.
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
    // Always empty, because no response id field exists here.
    string hResponseID = string.Empty;

    return hResponseID;
  } // method getResponseID/interface IXMLMessageInterface
} // class CAckCallHeld
}
