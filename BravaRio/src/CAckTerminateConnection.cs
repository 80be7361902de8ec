/*
 * Models an acknowledgement message with three values: a softphone ID, a request ID and an integer
 * return code. Callers fill it through the setters, then either send it on a connected socket or
 * render the same values as hand-built XML lines with write or showInUI. send hands the object to
 * CXMLUtilities for serialization. Code working through IXMLMessageInterface classifies the
 * message with isSuccessful, isReqIDValid and getXmlMessageCategory. It pairs the message with its
 * request through getRequestID.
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
     /// XmlRoot and XmlElement set the element names that XmlSerializer uses for this type. That
     /// serializer reads and writes the public fields below, so renaming an attribute changes the
     /// wire format.
     /// </summary>
     [XmlRoot( "AckTerminateConnection" )]
     public class CAckTerminateConnection: IXMLMessageInterface, IDisposable
     {
      [XmlElement("ReqID",IsNullable = false)]
      public string m_hStrRequestId;
      [XmlElement("SFID",IsNullable = false)]
      public string m_hStrSoftPhoneId;
      [XmlElement("ReturnCode")]
      public int m_nReturnCode;

      /// <summary>
      /// Strings start empty and the return code starts at 0. A fresh instance therefore reports
      /// isSuccessful true but isReqIDValid false until setRequestID receives a non-empty value.
      /// </summary>
      public CAckTerminateConnection()
      {
          this.m_hStrSoftPhoneId = string.Empty;
          this.m_hStrRequestId = string.Empty;
          this.m_nReturnCode = 0;
      }//end of constructor

      private void cleanUp()
      {
      }//end of cleanup

      public void setRequestID( string f_hStrRequestID )
      {
          this.m_hStrRequestId = f_hStrRequestID;
      }//end of setrequestid

      public void setSoftphoneID( string f_hStrSoftPhoneId )
      {
          this.m_hStrSoftPhoneId = f_hStrSoftPhoneId;
      }//end of setting

      public void setReturnCode( int f_nReturnCode )
      {
          this.m_nReturnCode = f_nReturnCode;
      }//end of setreturncode

      public virtual void write( TextWriter f_hWriter )
      {
          // A null writer turns the call into a silent no-op rather than an exception.
          if ( null == f_hWriter ) { return; }

          // Field values go in verbatim through string.Format, and a null field prints as an empty
          // element body.
          f_hWriter.WriteLine( "<?xml version=\"1.0\" encoding=\"utf-8\"?>" );
          f_hWriter.WriteLine( string.Format( "<{0}>", "AckTerminateConnection" ) );
          f_hWriter.WriteLine( string.Format( "<SFID>{0}</SFID>", this.m_hStrSoftPhoneId ) );
          f_hWriter.WriteLine( string.Format( "<ReqID>{0}</ReqID>", this.m_hStrRequestId ) );
          f_hWriter.WriteLine( string.Format( "<ReturnCode>{0}</ReturnCode>", this.m_nReturnCode ) );
          f_hWriter.WriteLine( string.Format( "</{0}>", "AckTerminateConnection" ) );
      }//end of write

    public virtual void showInUI( ref List<string> f_hStrSentString )
    {
      if ( null == f_hStrSentString ) { return; }

      f_hStrSentString.Add( "<?xml version=\"1.0\" encoding=\"utf-8\"?>" );
      f_hStrSentString.Add( string.Format( "<{0}>", "AckTerminateConnection" ) );
      f_hStrSentString.Add( string.Format( "<SFID>{0}</SFID>", this.m_hStrSoftPhoneId ) );
      f_hStrSentString.Add( string.Format( "<ReqID>{0}</ReqID>", this.m_hStrRequestId ) );
      f_hStrSentString.Add( string.Format( "<ReturnCode>{0}</ReturnCode>", this.m_nReturnCode ) );
      f_hStrSentString.Add( string.Format( "</{0}>", "AckTerminateConnection" ) );
    }//end of showinui

      public virtual bool send( Socket f_hClientSocket, ref string f_hStrMessage )
      {
          bool boReturnValue = true;
          // With no socket, or a disconnected one, nothing is sent. The message receives the last
          // Win32 error code as decimal text and false is returned.
          if ( null == f_hClientSocket || ( !( f_hClientSocket.Connected ) ) )
          {
              f_hStrMessage = Convert.ToString( Marshal.GetLastWin32Error() ).ToUpper();
              boReturnValue = false;
          }
          else
          {
              // Otherwise CXMLUtilities.sendObject serializes this object and writes a status text
              // into the message, either a byte count or an error description.
              boReturnValue = CXMLUtilities.sendObject( f_hClientSocket, this, typeof( CAckTerminateConnection ), ref f_hStrMessage );
          }//end of else part of connected check

          return boReturnValue;
      }//end of send

    public virtual bool isSuccessful()
    {
      bool boReturnValue = false;

      // Only a return code of exactly 0 counts as success, so 1 and -1 both give false.
      if ( 0 == this.m_nReturnCode )
      {
        boReturnValue = true;
      }
      else
      {
        boReturnValue = false;
      }//end of return code verification

      return boReturnValue;
    }//end of issuccessfull

    public virtual string getSoftphoneID()
    {
      string boReturnValue = this.m_hStrSoftPhoneId;

      return ( boReturnValue );
    }//end of getsoftphoneid

    public virtual bool isReqIDValid()
    {
      bool boReturnValue = true;

      // A null or empty request ID is invalid, but whitespace such as " " passes.
      if ( string.IsNullOrEmpty( m_hStrRequestId ) )
      {
        boReturnValue = false;
      }//end of validation of request id

      return ( boReturnValue );
    }//end of isRequestidvalid

      public virtual XmlDefines.XmlMessageCategory getXmlMessageCategory()
      {
          XmlDefines.XmlMessageCategory emXmlMessageCategory = XmlDefines.XmlMessageCategory.XML_MESSAGE_CATEGORY_UPDATE;

          return ( emXmlMessageCategory );
      }//end of xmlmsgCateg

      public virtual string getRequestID()
      {
          return ( this.m_hStrRequestId );
      }//end of requestid

      /// <summary>
      /// This message carries no response ID, so the result is always an empty string.
      /// </summary>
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
