/*
 * Builds a notification message with three strings: softphone ID, call ID and headset path.
 * Setters fill the values. send passes the object to CXMLUtilities for serialization onto a
 * connected socket. write and showInUI render the same three values as literal XML lines. The
 * message carries no request ID, response ID or return code, so those accessors return fixed
 * values: empty IDs, success true and request ID valid.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace BravaRio {
     /// <summary>
     /// XmlRoot and XmlElement give XmlSerializer the element tags for the three public string
     /// fields below.
     /// </summary>
     [XmlRoot( "EvtInCallAcceptedOnOffhook" )]
     public class CEvtInCallAcceptedOnOffhook: IXMLMessageInterface, IDisposable
     {
      [XmlElement("SFID",IsNullable = false)]
      public string m_hStrSoftPhoneId;
      [XmlElement("CallID",IsNullable = false)]
      public string m_hStrCallID;
      [XmlElement("HeadsetPath",IsNullable = false)]
      public string m_hStrHeadsetPath;

      /// <summary>
      /// All three strings start empty, so an unset field is written as an empty element instead of
      /// being left out.
      /// </summary>
      public CEvtInCallAcceptedOnOffhook()
      {
          this.m_hStrSoftPhoneId = string.Empty;
          this.m_hStrCallID = string.Empty;
          this.m_hStrHeadsetPath = string.Empty;
      }//end of constructor

      private void cleanUp()
      {
      }//end of cleanup

      public void setSoftphoneID( string f_hStrSoftPhoneId )
      {
          this.m_hStrSoftPhoneId = f_hStrSoftPhoneId;
      }//end of setting

      /// <summary>
      /// Stores the call ID as given, with no validation; nothing else in this class reads it
      /// except the write paths.
      /// </summary>
      public void setCallID( string f_hStrCallID )
      {
          this.m_hStrCallID = f_hStrCallID;
      }//end of setcallid

      /// <summary>
      /// The headset path is stored as plain text and only emitted inside the HeadsetPath element.
      /// </summary>
      public void setHeadsetPath( string f_hStrHeadsetPath )
      {
          this.m_hStrHeadsetPath = f_hStrHeadsetPath;
      }//end of setting

      public virtual void write( TextWriter f_hWriter )
      {
          // A null writer is ignored, so the call writes nothing and raises nothing.
          if ( null == f_hWriter ) { return; }

          f_hWriter.WriteLine( "<?xml version=\"1.0\" encoding=\"utf-8\"?>" );
          f_hWriter.WriteLine( string.Format( "<{0}>", "EvtInCallAcceptedOnOffhook" ) );
          f_hWriter.WriteLine( string.Format( "<SFID>{0}</SFID>", this.m_hStrSoftPhoneId ) );
          f_hWriter.WriteLine( string.Format( "<CallID>{0}</CallID>", this.m_hStrCallID ) );
          f_hWriter.WriteLine( string.Format( "<HeadsetPath>{0}</HeadsetPath>", this.m_hStrHeadsetPath ) );
          f_hWriter.WriteLine( string.Format( "</{0}>", "EvtInCallAcceptedOnOffhook" ) );
      }//end of write

    /// <summary>
    /// Adds the same six lines that write produces to the caller's list. A null list is ignored.
    /// </summary>
    public virtual void showInUI( ref List<string> f_hStrSentString )
    {
      if ( null == f_hStrSentString ) { return; }

      f_hStrSentString.Add( "<?xml version=\"1.0\" encoding=\"utf-8\"?>" );
      f_hStrSentString.Add( string.Format( "<{0}>", "EvtInCallAcceptedOnOffhook" ) );
      f_hStrSentString.Add( string.Format( "<SFID>{0}</SFID>", this.m_hStrSoftPhoneId ) );
      f_hStrSentString.Add( string.Format( "<CallID>{0}</CallID>", this.m_hStrCallID ) );
      f_hStrSentString.Add( string.Format( "<HeadsetPath>{0}</HeadsetPath>", this.m_hStrHeadsetPath ) );
      f_hStrSentString.Add( string.Format( "</{0}>", "EvtInCallAcceptedOnOffhook" ) );
    }//end of showinui

      public virtual bool send( Socket f_hClientSocket, ref string f_hStrMessage )
      {
          bool boReturnValue = true;
          // A missing or disconnected socket yields false and sets the message to the last Win32
          // error code, formatted as text.
          if ( null == f_hClientSocket || ( !( f_hClientSocket.Connected ) ) )
          {
              f_hStrMessage = Convert.ToString( Marshal.GetLastWin32Error() ).ToUpper();
              boReturnValue = false;
          }
          else
          {
              // A connected socket goes to CXMLUtilities.sendObject, which serializes this
              // instance and sets the message to a byte count or an error.
              boReturnValue = CXMLUtilities.sendObject( f_hClientSocket, this, typeof( CEvtInCallAcceptedOnOffhook ), ref f_hStrMessage );
          }//end of else part of connected check

          return boReturnValue;
      }//end of send

    /// <summary>
    /// There is no return code to inspect, so true is returned unconditionally.
    /// </summary>
    public virtual bool isSuccessful()
    {
      bool boReturnValue = true;

      return boReturnValue;
    }//end of issuccessfull

    public virtual string getSoftphoneID()
    {
      string boReturnValue = this.m_hStrSoftPhoneId;

      return ( boReturnValue );
    }//end of getsoftphoneid

    /// <summary>
    /// No request ID is stored, so validation trivially succeeds.
    /// </summary>
    public virtual bool isReqIDValid()
    {
      bool boReturnValue = true;

      return ( boReturnValue );
    }//end of isRequestidvalid

      /// <summary>
      /// Reported as a notification.
      /// </summary>
      public virtual XmlDefines.XmlMessageCategory getXmlMessageCategory()
      {
          XmlDefines.XmlMessageCategory emXmlMessageCategory = XmlDefines.XmlMessageCategory.XML_MESSAGE_CATEGORY_NOTIFICATION;

          return ( emXmlMessageCategory );
      }//end of xmlmsgCateg

      /// <summary>
      /// Both ID accessors return empty strings because the message holds neither ID.
      /// </summary>
      public virtual string getRequestID()
      {
          string emStrRequestID = string.Empty;
          return ( emStrRequestID );
      }//end of requestid

      public virtual string getResponseID()
      {
          string emStrResponseID = string.Empty;
          return ( emStrResponseID );
      }//end of responseid

      #region IDisposable Members

      protected virtual void Dispose( bool f_boDisposing )
      {
          if ( f_boDisposing )
          {
              // Dispose managed resources.
              cleanUp();
          }//end of dispose part
      }//end of dispose

      public void Dispose()
      {
          Dispose( true );

          GC.SuppressFinalize( this );
      }//end of dispose
      #endregion
  }
}
