using System;
using System.IO;
using System.Net.Sockets;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace BravaRio {
  public static partial class CXMLUtilities {
    /// <summary>
    /// Checks run in this order: stream, length, socket, connection. The first check that fails
    /// sets the message and returns false before anything is sent.
    /// </summary>
    [return: MarshalAs( UnmanagedType.U1 )]
    public static bool sendObject( System.Net.Sockets.Socket f_hSocket, System.IO.MemoryStream l_hMemoryObj, ref string f_hStrMessage ) {
        int i;
        if ( null == l_hMemoryObj ) {
            f_hStrMessage = "Ending as Memory Stream is invalid.";
            return false;
        }//end of invalid stream check.

        // A zero-length stream is rejected, so an empty payload is never sent.
        if ( 0 >= l_hMemoryObj.Length ) {
            f_hStrMessage = "Ending as Memory Stream is empty.";
            return false;
        }//end of empty stream check.

        if ( null == f_hSocket ) {
            f_hStrMessage = "Ending as Port is invalid.";
            return false;
        }//end of invalid port value check.

        if ( !( f_hSocket.Connected ) ) {
            f_hStrMessage = "Ending as Port is not connected.";
            return false;
        }//end of port not connected check.

        bool boReturnValue = true;
        byte[] l_hBuffer = null;
        try {
            // Rewinds so ReadByte starts at the first byte. At the end of the stream ReadByte
            // returns -1.
            l_hMemoryObj.Position = 0;

            // The buffer is one byte longer than the stream, and that extra byte stays 0 and is
            // sent too. For example, a 120-byte stream sends 121 bytes. Sizes above 32767 make
            // Convert.ToInt16 throw, and the catch reports that as an error.
            l_hBuffer = new byte[ System.Convert.ToInt16( l_hMemoryObj.Length + 1 ) ];
            for ( i = 0; i < l_hMemoryObj.Length; i++ ) {
                l_hBuffer[ i ] = ( byte ) l_hMemoryObj.ReadByte();
            }//end of serializing the xml string to be sent into character stream.

            if ( null != f_hSocket ) { f_hSocket.Send( l_hBuffer ); }//end of network send.

            // Reports the stream length and leaves out the trailing zero byte.
            f_hStrMessage = string.Format( "Bytes sent: {0}", i );
        }//end of try part.
        catch ( Exception excep ) {
            f_hStrMessage = string.Format( "Error: {0}", excep.Message );
            boReturnValue = false;
        }//end of catch exception part.
        return boReturnValue;
    }//end of sendObject

    [return: MarshalAs( UnmanagedType.U1 )]
    public static bool sendObject( System.Net.Sockets.Socket f_hSocket, object f_hObjectToSend, Type f_hObjectType, ref string f_hStrMessage ) {
        int i;
        System.IO.MemoryStream l_hMemoryObj = null;
        // Serialization happens before any socket check, so it runs even when the send is then
        // refused.
        l_hMemoryObj = CXMLUtilities.serializeObject( f_hObjectToSend, f_hObjectType );

        if ( null == l_hMemoryObj ) {
            f_hStrMessage = "Ending as Memory Stream is invalid.";
            return false;
        }//end of invalid stream check.

        if ( 0 >= l_hMemoryObj.Length ) {
            f_hStrMessage = "Ending as Memory Stream is empty.";
            return false;
        }//end of empty stream check.

        if ( null == f_hSocket ) {
            f_hStrMessage = "Ending as Port is invalid.";
            return false;
        }//end of invalid port value check.

        if ( !( f_hSocket.Connected ) ) {
            f_hStrMessage = "Ending as Port is not connected.";
            return false;
        }//end of port not connected check.

        bool boReturnValue = true;
        byte[] l_hBuffer = null;
        try {
            l_hMemoryObj.Position = 0;

            // Here the buffer is four bytes longer than the stream, with the extra bytes left 0.
            // For example, a 120-byte stream sends 124 bytes, while the message reports 120.
            l_hBuffer = new byte[ System.Convert.ToInt16( l_hMemoryObj.Length + 4 ) ];
            for ( i = 0; i < l_hMemoryObj.Length; i++ ) {
                l_hBuffer[ i ] = ( byte ) l_hMemoryObj.ReadByte();
            }//end of serializing the xml string to be sent into character stream.

            if ( null != f_hSocket ) { f_hSocket.Send( l_hBuffer ); }//end of network send.

            f_hStrMessage = string.Format( "Bytes sent: {0}", i );
        }//end of try part.
        catch ( Exception excep ) {
            f_hStrMessage = string.Format( "Error: {0}", excep.Message );
            boReturnValue = false;
        }//end of catch exception part.
        return boReturnValue;
    }//end of sendObject

    /// <summary>
    /// ASCIIEncoding replaces each non-ASCII character with '?', and a null message makes GetBytes
    /// throw ArgumentNullException. The returned stream starts at position 0.
    /// </summary>
    public static MemoryStream prepareForDeserialization( string f_hStrMessage ) {
      System.IO.MemoryStream l_hMemoryObj;
      byte[] l_hBuffer;
      System.Text.ASCIIEncoding l_hAscii = null;

      l_hBuffer = null;
      l_hMemoryObj = null;
      l_hAscii = new System.Text.ASCIIEncoding();
      l_hBuffer = l_hAscii.GetBytes( f_hStrMessage );
      l_hMemoryObj = new System.IO.MemoryStream( l_hBuffer );

      return ( l_hMemoryObj );
    }//end of prepareForDeserialization
  }//end of class definition.
}//end of namespace definition.
