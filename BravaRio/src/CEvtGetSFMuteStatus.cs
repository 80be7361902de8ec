/*
 * Builds a notification-category message that holds a softphone ID and an IDForResponse value.
 * Setters fill both strings. send serializes the object onto a connected socket through
 * CXMLUtilities, while write and showInUI emit the two values as literal XML lines. getResponseID
 * exposes IDForResponse, the same element that CRespSFMuteStatus carries. getRequestID is always
 * empty, and the message always reports success and a valid request ID.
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
     /// XmlSerializer uses these XmlRoot and XmlElement names as tags for the two public string
     /// fields.
     /// </summary>
     [XmlRoot( "EvtGetSFMuteStatus" )]
     public class CEvtGetSFMuteStatus: IXMLMessageInterface, IDisposable
     {
      [XmlElement("SFID",IsNullable = false)]
      public string m_hStrSoftPhoneId;
      [XmlElement("IDForResponse",IsNullable = false)]
      public string m_hStrIDForResponse;

      /// <summary>
      /// Both strings start empty, so write and showInUI produce empty SFID and IDForResponse
      /// elements until the setters run.
      /// </summary>
      public CEvtGetSFMuteStatus()
      {
          this.m_hStrIDForResponse = string.Empty;
          this.m_hStrSoftPhoneId = string.Empty;
      }//end of constructor

      private void cleanUp()
      {
      }//end of cleanup

      public void setSoftphoneID( string f_hStrSoftPhoneId)
      {
          this.m_hStrSoftPhoneId = f_hStrSoftPhoneId;
      }//end of setting

    /// <summary>
    /// The value is stored unchecked. getResponseID returns it unchanged, so null is passed
    /// through.
    /// </summary>
    public void setIDForResponse( string f_hStrIDForResponse )
    {
      this.m_hStrIDForResponse = f_hStrIDForResponse;
    }//end of setting

      public virtual void write( TextWriter f_hWriter  )
      {
          // A null writer returns at once with nothing written.
          if ( null == f_hWriter ) { return; }

          f_hWriter.WriteLine( "<?xml version=\"1.0\" encoding=\"utf-8\"?>" );
          f_hWriter.WriteLine( string.Format( "<{0}>", "EvtGetSFMuteStatus" ) );
          f_hWriter.WriteLine( string.Format( "<SFID>{0}</SFID>", this.m_hStrSoftPhoneId ) );
          f_hWriter.WriteLine( string.Format( "<IDForResponse>{0}</IDForResponse>", this.m_hStrIDForResponse ) );
          f_hWriter.WriteLine( string.Format( "</{0}>", "EvtGetSFMuteStatus" ) );
      }//end of write

    public virtual void showInUI( ref List<string> f_hStrSentString )
    {
      if ( null == f_hStrSentString ) { return; }

      f_hStrSentString.Add( "<?xml version=\"1.0\" encoding=\"utf-8\"?>" );
      f_hStrSentString.Add( string.Format( "<{0}>", "EvtGetSFMuteStatus" ) );
      f_hStrSentString.Add( string.Format( "<SFID>{0}</SFID>", this.m_hStrSoftPhoneId ) );
      f_hStrSentString.Add( string.Format( "<IDForResponse>{0}</IDForResponse>", this.m_hStrIDForResponse ) );
      f_hStrSentString.Add( string.Format( "</{0}>", "EvtGetSFMuteStatus" ) );
    }//end of showinui

      public virtual bool send( Socket f_hClientSocket, ref string f_hStrMessage )
      {
          bool boReturnValue = true;
          // Without a connected socket the last Win32 error code, as text, becomes the message and
          // false is returned. Otherwise CXMLUtilities.sendObject serializes this object and
          // reports the outcome.
          if ( null == f_hClientSocket || ( !( f_hClientSocket.Connected ) ) )
          {
              f_hStrMessage = Convert.ToString( Marshal.GetLastWin32Error() ).ToUpper();
              boReturnValue = false;
          }
          else
          {
              boReturnValue = CXMLUtilities.sendObject( f_hClientSocket, this, typeof( CEvtGetSFMuteStatus ), ref f_hStrMessage );
          }//end of else part of connected check

          return boReturnValue;
      }//end of send

    /// <summary>
    /// The message has no return code, so success is unconditional.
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
    /// No request ID is carried, so there is nothing to validate and the result is always true.
    /// </summary>
    public virtual bool isReqIDValid()
    {
      bool boReturnValue = true;

      return ( boReturnValue );
    }//end of isRequestidvalid

      /// <summary>
      /// Classified as a notification, unlike the acknowledgements, which are updates, and the
      /// response, which is a response.
      /// </summary>
      public virtual XmlDefines.XmlMessageCategory getXmlMessageCategory()
      {
          XmlDefines.XmlMessageCategory emXmlMessageCategory = XmlDefines.XmlMessageCategory.XML_MESSAGE_CATEGORY_NOTIFICATION;

          return ( emXmlMessageCategory );
      }//end of xmlmsgCateg

      /// <summary>
      /// An empty string is returned because this message has no request ID.
      /// </summary>
      public virtual string getRequestID()
      {
          string emStrRequestID = string.Empty;
          return ( emStrRequestID );
      }//end of requestid

      public virtual string getResponseID()
      {
          string emStrResponseID = this.m_hStrIDForResponse;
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
