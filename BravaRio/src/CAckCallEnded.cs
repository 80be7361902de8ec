/*
 * Holds the acknowledgement for an ended call: the softphone id, the request id, the call id and a
 * return code in which zero means success. Setters fill the public fields, and write and showInUI
 * render them as identical element lines to a TextWriter or to a list. send hands the object with
 * its type to CXMLUtilities.sendObject once the socket reports connected. The checks and getters
 * read the same fields, and the category is always CALL_CONTROL_ACK_MSG.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Net.Sockets;

namespace BravaRio
{
[XmlRoot("AckCallEnded")]
public class CAckCallEnded : IXMLMessageInterface, IDisposable
{
  // Parameters
  [XmlElement("SFID", IsNullable=false)]
  public string m_hStrSoftPhoneId;
  [XmlElement("ReqID", IsNullable=false)]
  public string m_hStrRequestId;
  /// <summary>
  /// Identifies the ended call; it is only stored and written out, and no method here compares or
  /// validates it.
  /// </summary>
  [XmlElement("CallID", IsNullable=false)]
  public string m_hStrCallID;
  /// <summary>
  /// isSuccessful treats only zero as success, so any other value, negative ones included, makes it
  /// return false.
  /// </summary>
  [XmlElement("ReturnCode")]
  public Int32 m_nReturnCode;


  // Constructor & Destructor
  public CAckCallEnded()
  {
    // All strings start empty, not null, so a message sent without setCallID still carries
    // <CallID></CallID>.
    m_hStrSoftPhoneId = string.Empty;
    m_hStrRequestId = string.Empty;
    m_hStrCallID = string.Empty;
    m_nReturnCode = 0;
  }

  ~CAckCallEnded()
  {

  }

  private void releaseResources()
  {
  }

  public void Dispose()
  {
    Dispose(true);
    // Removes this instance from the finalization queue after Dispose(true), so the empty
    // finalizer is not run later.
    GC.SuppressFinalize(this);
  }

  protected virtual void Dispose(Boolean bDisposing)
  {
    // releaseResources is reached only through Dispose and has an empty body, so no field changes
    // and the message can still be written or sent afterwards.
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
    // Accepts any value, null included; isReqIDValid treats both null and empty as invalid, and
    // string.Format prints null as empty text.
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
    // A null writer returns before any output, so no partial document is written.
    if (null == f_hWriter)
      return;
      
    f_hWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
    f_hWriter.WriteLine(string.Format("<{0}>", "AckCallEnded"));

    // Field lines follow the declaration order SFID, ReqID, CallID, ReturnCode; a call id of "C12"
    // gives <CallID>C12</CallID>.
    f_hWriter.WriteLine(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
    f_hWriter.WriteLine(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));
    f_hWriter.WriteLine(string.Format("<CallID>{0}</CallID>", m_hStrCallID));
    f_hWriter.WriteLine(string.Format("<ReturnCode>{0}</ReturnCode>", m_nReturnCode));

    f_hWriter.WriteLine(string.Format("</{0}>", "AckCallEnded"));
  } // method write/interface IXMLMessageInterface

  //------------------------------------------------------------
  // [Function] showInUI / interface IXMLMessageInterface
  //------------------------------------------------------------
  public virtual void showInUI(ref List<string> f_hStrSentString)
  {
    // Nothing happens for a null list; otherwise seven entries are appended after the existing
    // ones, matching the lines write emits.
    if (null == f_hStrSentString)
      return;

    f_hStrSentString.Add("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
    f_hStrSentString.Add(string.Format("<{0}>", "AckCallEnded"));

    f_hStrSentString.Add(string.Format("<SFID>{0}</SFID>", m_hStrSoftPhoneId));
    f_hStrSentString.Add(string.Format("<ReqID>{0}</ReqID>", m_hStrRequestId));
    f_hStrSentString.Add(string.Format("<CallID>{0}</CallID>", m_hStrCallID));
    f_hStrSentString.Add(string.Format("<ReturnCode>{0}</ReturnCode>", m_nReturnCode));

    f_hStrSentString.Add(string.Format("</{0}>", "AckCallEnded"));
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

    // Connected is read only for a non-null socket, and it reflects the socket's last I/O
    // operation rather than a fresh check of the link.
    if (null == f_hClientSocket || false == f_hClientSocket.Connected)
    {
      // A null socket and a disconnected one both land here: the message becomes the last Win32
      // error code as text, and false is returned without calling sendObject.
      f_hStrMessage = Convert.ToString(System.Runtime.InteropServices.Marshal.GetLastWin32Error()).ToUpper();
      
      bReturnCode = false;
    } // if
    else
    {
      // The concrete type is passed explicitly so sendObject handles this instance as
      // CAckCallEnded; its result becomes the return value.
      bReturnCode = CXMLUtilities.sendObject(f_hClientSocket, this, typeof(CAckCallEnded), ref f_hStrMessage);
    }

    return bReturnCode;
  } // method send/interface IXMLMessageInterface

  //------------------------------------------------------------
  // [Function] isSuccessful / interface IXMLMessageInterface
  //------------------------------------------------------------
  public virtual bool isSuccessful()
  {
    // A return code of 0 gives true, while 5 or -1 gives false.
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
    bool bReturnCode = (string.IsNullOrEmpty(m_hStrRequestId)) ? false : true;

    return bReturnCode;
  } // method isReqIDValid

  //------------------------------------------------------------
  // [Function] getXmlMessageCategory / interface IXMLMessageInterface
  //------------------------------------------------------------
  public virtual XmlDefines.XmlMessageCategory getXmlMessageCategory()
  {
    // Every instance reports CALL_CONTROL_ACK_MSG, whatever its field values.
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
    // No response id is stored for this message, so the result is always empty.
    string hResponseID = string.Empty;

    return hResponseID;
  } // method getResponseID/interface IXMLMessageInterface
} // class CAckCallEnded
}
