/*
 * Encodes the acknowledgement for putting a conference call on hold, with the softphone id, the
 * request id, the conference id and a return code. Unlike the call acknowledgements, it carries no
 * CallID element. The setters fill the fields. write and showInUI emit the same element lines to a
 * TextWriter or to a list, and send forwards the object and its type to CXMLUtilities.sendObject
 * when the socket is connected. isSuccessful treats zero as success, and the category is always
 * CALL_CONTROL_ACK_MSG.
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
/// The hand-written tags in write and showInUI repeat this root name, so all three must change
/// together.
/// </summary>
[XmlRoot("AckConfCallOnHold")]
public class CAckConfCallOnHold : IXMLMessageInterface, IDisposable
{
  // Parameters
  [XmlElement("SFID", IsNullable=false)]
  public string m_hStrSoftPhoneId;
  [XmlElement("ReqID", IsNullable=false)]
  public string m_hStrRequestId;
  /// <summary>
  /// The conference's id; it is stored and rendered only, and nothing here validates it.
  /// </summary>
  [XmlElement("ConfID", IsNullable=false)]
  public string m_hStrConfID;
  /// <summary>
  /// The constructor starts this at 0, which isSuccessful reads as success until setReturnCode
  /// supplies another value.
  /// </summary>
  [XmlElement("ReturnCode")]
  public Int32 m_nReturnCode;


  // Constructor & Destructor
  public CAckConfCallOnHold()
  {
    // Each string starts empty rather than null, so an unset ConfID renders as <ConfID></ConfID>.
    m_hStrSoftPhoneId = string.Empty;
    m_hStrRequestId = string.Empty;
    m_hStrConfID = string.Empty;
    m_nReturnCode = 0;
  }

  ~CAckConfCallOnHold()
  {

  }

  private void releaseResources()
  {
  }

  public void Dispose()
  {
    Dispose(true);
    // Placed after Dispose(true) so an instance disposed explicitly never has its empty finalizer
    // run.
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(Boolean bDisposing)
  {
    // Only Dispose passes true; releaseResources has an empty body, so the fields are unchanged
    // afterwards.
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
  // [Function] setConfID
  // [Arguments]
  //   f_hStrConfID - conference call id string
  //------------------------------------------------------------
  public void setConfID(string f_hStrConfID)
  {
    // Accepts any value without checking; null becomes empty text when written, because of how
    // string.Format treats a null argument.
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
    // A null writer makes the method return before any output.
    if (null == f_hWriter)
      return;
      
    f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
    f_hWriter.WriteLine(string.Format("<{0}>", "AckConfCallOnHold"));

    f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
    f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));
    // Sits between ReqID and ReturnCode; conference "K1" gives <ConfID>K1</ConfID>, inserted
    // exactly as stored.
    f_hWriter.WriteLine(string.Format("<ConfID>{0}</ConfID>", m_hStrConfID));
    f_hWriter.WriteLine(string.Format("<ReturnCode>{0}</ReturnCode>", m_nReturnCode));

    f_hWriter.WriteLine(string.Format("</{0}>", "AckConfCallOnHold"));
  } // method write/interface IXMLMessageInterface

  //------------------------------------------------------------
  // [Function] showInUI / interface IXMLMessageInterface
  //------------------------------------------------------------
  public virtual void showInUI(ref List<string> f_hStrSentString)
  {
    // Returns quietly on a null list; otherwise seven entries are appended to whatever the list
    // holds, without clearing it.
    if (null == f_hStrSentString)
      return;

    f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
    f_hStrSentString.Add(string.Format("<{0}>", "AckConfCallOnHold"));

    f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
    f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));
    f_hStrSentString.Add(string.Format("<ConfID>{0}</ConfID>", m_hStrConfID));
    f_hStrSentString.Add(string.Format("<ReturnCode>{0}</ReturnCode>", m_nReturnCode));

    f_hStrSentString.Add(string.Format("</{0}>", "AckConfCallOnHold"));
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

    // The null test comes first so Connected is never read on a null socket; Connected reflects
    // the socket's last I/O rather than a fresh probe.
    if (null == f_hClientSocket || false == f_hClientSocket.Connected)
    {
      // On this path sendObject is never called; the message is set to the last Win32 error code
      // as decimal text, and false is returned.
      f_hStrMessage = Convert.ToString(System.Runtime.InteropServices.Marshal.GetLastWin32Error()).ToUpper();
      
      bReturnCode = false;
    } // if
    else
    {
      // The explicit type tells sendObject to handle this instance as CAckConfCallOnHold; both the
      // flag and the message come back from it.
      bReturnCode = CXMLUtilities.sendObject(f_hClientSocket, this, typeof(CAckConfCallOnHold), ref f_hStrMessage);
    }

    return bReturnCode;
  } // method send/interface IXMLMessageInterface

  //------------------------------------------------------------
  // [Function] isSuccessful / interface IXMLMessageInterface
  //------------------------------------------------------------
  public virtual bool isSuccessful()
  {
    // Exactly zero is success, so a return code of 1 or -2 yields false.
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
    // Both null and empty mean invalid; a non-empty id such as "Q3" is valid.
    bool bReturnCode = (string.IsNullOrEmpty(m_hStrRequestId)) ? false : true;

    return bReturnCode;
  } // method isReqIDValid

  //------------------------------------------------------------
  // [Function] getXmlMessageCategory / interface IXMLMessageInterface
  //------------------------------------------------------------
  public virtual XmlDefines.XmlMessageCategory getXmlMessageCategory()
  {
    // Fixed for every instance, whatever the fields hold.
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
    // This message has no response id, so empty is always returned.
    string hResponseID = string.Empty;

    return hResponseID;
  } // method getResponseID/interface IXMLMessageInterface
} // class CAckConfCallOnHold
}
