/*
 * Models a response that reports a softphone's mute flag together with a return code. It carries
 * back an IDForResponse value, the same element that CEvtGetSFMuteStatus holds. Setters fill the
 * ID fields and the flag, and the return code is assigned through its public field. send
 * serializes the object through CXMLUtilities. write and showInUI produce literal XML lines that
 * spell the flag as Yes or No. The response category, a 0 return code as success, and
 * getResponseID returning IDForResponse are what IXMLMessageInterface callers see.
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
     /// XmlRoot and XmlElement set the tags that XmlSerializer uses for the four public fields.
     /// </summary>
     [XmlRoot( "RespSFMuteStatus" )]
     public class CRespSFMuteStatus: IXMLMessageInterface, IDisposable
     {
      [XmlElement("SFID",IsNullable = false)]
      public string m_hStrSoftPhoneId;
      [XmlElement("IDForResponse",IsNullable = false)]
      public string m_hStrIDForResponse;
      /// <summary>
      /// This bool is rendered as Yes or No only by write and showInUI. The socket path goes
      /// through CXMLUtilities serialization instead.
      /// </summary>
      [XmlElement("Mute")]
      public bool m_boMute;
      [XmlElement("ReturnCode")]
      public int m_nReturnCode;

      /// <summary>
      /// The return code is not set here and keeps the int default of 0, so a new instance counts
      /// as successful with mute false.
      /// </summary>
      public CRespSFMuteStatus()
      {
          this.m_hStrIDForResponse = string.Empty;
          this.m_hStrSoftPhoneId = string.Empty;
          this.m_boMute = false;
      }//end of constructor

      private void cleanUp()
      {
      }//end of cleanup

      /// <summary>
      /// Stored as given. getResponseID returns this value, which lets a caller pair the response
      /// with the request that carried the same IDForResponse.
      /// </summary>
      public void setIDForResponse( string f_hStrIDForResponse )
      {
          this.m_hStrIDForResponse = f_hStrIDForResponse;
      }//end of setidforresponse

      public void setSoftphoneID( string f_hStrSoftPhoneId )
      {
          this.m_hStrSoftPhoneId = f_hStrSoftPhoneId;
      }//end of setting

      public void setMute( bool f_boMute )
      {
          this.m_boMute = f_boMute;
      }//end of setting

      public virtual void write( TextWriter f_hWriter )
      {
          // This write has no null check, unlike showInUI, so a null writer throws at the first
          // WriteLine.
          f_hWriter.WriteLine( "<?xml version=\"1.0\" encoding=\"utf-8\"?>" );
          f_hWriter.WriteLine( string.Format( "<{0}>", "RespSFMuteStatus" ) );
          f_hWriter.WriteLine( string.Format( "<SFID>{0}</SFID>", this.m_hStrSoftPhoneId ) );
          f_hWriter.WriteLine( string.Format( "<IDForResponse>{0}</IDForResponse>", this.m_hStrIDForResponse ) );
        // The flag is written as Yes when true and No otherwise. For example, setMute(true) gives
        // a Mute element containing Yes.
        if ( true == this.m_boMute )
        {
          f_hWriter.WriteLine( "<Mute>Yes</Mute>" );
        }
        else
        {
          f_hWriter.WriteLine( "<Mute>No</Mute>" );
        }//end of if else
          f_hWriter.WriteLine( string.Format( "<ReturnCode>{0}</ReturnCode>", this.m_nReturnCode ) );
          f_hWriter.WriteLine( string.Format( "</{0}>", "RespSFMuteStatus" ) );
      }//end of write

    public virtual void showInUI( ref List<string> f_hStrSentString )
    {
      if ( null == f_hStrSentString ) { return; }

      f_hStrSentString.Add( "<?xml version=\"1.0\" encoding=\"utf-8\"?>" );
      f_hStrSentString.Add( string.Format( "<{0}>", "RespSFMuteStatus" ) );
      f_hStrSentString.Add( string.Format( "<SFID>{0}</SFID>", this.m_hStrSoftPhoneId ) );
      f_hStrSentString.Add( string.Format( "<IDForResponse>{0}</IDForResponse>", this.m_hStrIDForResponse ) );
      // Uses the same Yes/No mapping as write, so the displayed lines match the text written.
      if ( true == this.m_boMute )
      {
        f_hStrSentString.Add( "<Mute>Yes</Mute>" );
      }
      else
      {
        f_hStrSentString.Add( "<Mute>No</Mute>" );
      }//end of  else
      f_hStrSentString.Add( string.Format( "<ReturnCode>{0}</ReturnCode>", this.m_nReturnCode ) );
      f_hStrSentString.Add( string.Format( "</{0}>", "RespSFMuteStatus" ) );
    }//end of showinui

      public virtual bool send( Socket f_hClientSocket, ref string f_hStrMessage )
      {
          bool boReturnValue = true;
          // A null or disconnected socket returns false, with the last Win32 error number as text
          // in the message.
          if ( null == f_hClientSocket || ( !( f_hClientSocket.Connected ) ) )
          {
              f_hStrMessage = Convert.ToString( Marshal.GetLastWin32Error() ).ToUpper();
              boReturnValue = false;
          }
          else
          {
              // Otherwise CXMLUtilities.sendObject serializes this instance and writes a byte
              // count or error text into the message.
              boReturnValue = CXMLUtilities.sendObject( f_hClientSocket, this, typeof( CRespSFMuteStatus ), ref f_hStrMessage );
          }//end of else part of connected check

          return boReturnValue;
      }//end of send

    public virtual bool isSuccessful()
    {
      bool boReturnValue = false;

      // Success means a return code of exactly 0. Because the constructor leaves the code at 0, an
      // untouched response is successful.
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

    /// <summary>
    /// No request ID is stored, so the check always passes.
    /// </summary>
    public virtual bool isReqIDValid()
    {
      bool boReturnValue = true;

      return ( boReturnValue );
    }//end of isRequestidvalid

      public virtual XmlDefines.XmlMessageCategory getXmlMessageCategory()
      {
          // Classified as a response, the only class shown here in that category.
          XmlDefines.XmlMessageCategory emXmlMessageCategory = XmlDefines.XmlMessageCategory.XML_MESSAGE_CATEGORY_RESPONSE;

          return ( emXmlMessageCategory );
      }//end of xmlmsgCateg

      public virtual string getRequestID()
      {
          string emStrRequestID = string.Empty;
          return ( emStrRequestID );
      }//end of requestid

      /// <summary>
      /// The identity of this message is IDForResponse. getRequestID above is always empty.
      /// </summary>
      public virtual string getResponseID()
      {
          return ( this.m_hStrIDForResponse );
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
