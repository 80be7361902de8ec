/*
 * Describes a softphone source reached over TCP. The constructor forwards the listener, the
 * softphone ID and four capability flags to CVSFInfo, and keeps an unmanaged event-handler-manager
 * pointer and the ID for itself. GetVSFType reports the TCP source type.
 */
using System.Runtime;
using System.Runtime.InteropServices;
using System.Net.Sockets;
using System.Xml.Serialization;



namespace RalleVex {
  public class CWebVSFInfo : CVSFInfo {

  private Socket m_hClientSocket;
    /// <summary>
    /// A raw native pointer that is stored but not dereferenced anywhere in this class. Holding it
    /// requires compiling with unsafe code enabled.
    /// </summary>
    private unsafe ISFEventHandlerManager* _pSFEventHandlerManager;
    private int _iSoftPhoneID;

  /// <summary>
  /// MarshalAs U1 marshals each bool as a single byte when it crosses an interop boundary. The
  /// pointer parameter is why the constructor is marked unsafe.
  /// </summary>
  public unsafe CWebVSFInfo( IVSFEventListener f_hEvtListener,
                             int f_nSoftphoneID,
                             [MarshalAs(UnmanagedType.U1)] bool f_boMuteSupported,
                             [MarshalAs(UnmanagedType.U1)] bool f_boRedialSupported,
                             [MarshalAs(UnmanagedType.U1)] bool f_boOffHookSupported,
                             [MarshalAs(UnmanagedType.U1)] bool f_boHoldSupported,
                              ISFEventHandlerManager * f_hSFEventHandler)
    : base( f_hEvtListener, f_nSoftphoneID, f_boMuteSupported, f_boRedialSupported, f_boOffHookSupported, f_boHoldSupported )
  {
      _pSFEventHandlerManager = f_hSFEventHandler;
      _iSoftPhoneID = f_nSoftphoneID;
  }//end of constructor

  public Socket getClientSocket()
  {
		Socket socketTemp = m_hClientSocket;
		return ( socketTemp );
	}//end of function.

  public void setAsClientSocket( Socket f_hClientSocket )
  {
  }//end of function.
 
  public override void CloseConnection()
  {
  }//end of function.

  /// <summary>
  /// Returns SFSourceType_TCP as a constant, regardless of socket or connection state.
  /// </summary>
  public override VSFSourceType GetVSFType()
  {
    VSFSourceType emVSFType = VSFSourceType.SFSourceType_TCP;

    return ( emVSFType );
  }//end of function.
  }//end of class definition.
}//end of namespace
