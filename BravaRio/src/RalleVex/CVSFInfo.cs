/*
 * What the core keeps of the registered (vendor) softphones and of their calls, and the
 * interfaces between the listener, the core and the softphone entries.
 */
using System;
using System.Net.Sockets;
using System.Runtime.InteropServices;

using BravaRio;
using XmlDefines;

namespace RalleVex
{
    /// <summary>
    /// Results the core passes to sendAcknowledge for a request; the explicit numbers keep each
    /// code's value fixed even if members are reordered.
    /// </summary>
    public enum ReturnCode
    {
        VSF_SUCCESS = 0,
        VSF_INVALID_REQUEST_ID = 1,
        VSF_INVALID_SOFTPHONE_ID = 2,
        VSF_SOFTPHONE_ALREADY_REGISTERED = 3
    }

    /// <summary>
    /// New incoming calls start at STATE_RINGING, outgoing ones at STATE_DIALING and started
    /// conferences at STATE_INCALL. Accept and resume requests set STATE_INCALL and hold requests
    /// set STATE_HELD, and headset buttons pick calls by these states.
    /// </summary>
    public enum CallState
    {
        STATE_RINGING,
        STATE_DIALING,
        STATE_INCALL,
        STATE_HELD,
        STATE_ENDED
    }

    /// <summary>
    /// Kind of channel a softphone entry uses; CSocketVSFInfo reports SOURCE_TYPE_SOCKET.
    /// </summary>
    public enum VSFSourceType
    {
        SOURCE_TYPE_SOCKET,
        SFSourceType_TCP
    }

    /// <summary>
    /// One chunk of received text, and the message parsed from it, as the listener hands it over.
    /// </summary>
    public class CParsedMessageBundle
    {
        /// <summary>
        /// The socket the text came from; the core sends the Ack back on it.
        /// </summary>
        public Socket m_hClientSocket;
        public string m_hXMLMessage;
        /// <summary>
        /// The core dispatches by this name: a "Resp" prefix marks a response, and other names
        /// select the request handling.
        /// </summary>
        public string m_hStrMessageName;
        /// <summary>
        /// When this is null the core ignores the bundle, as it does when m_eMessageType is
        /// XMLMT_NONE.
        /// </summary>
        public IXMLMessageInterface m_hMessageObject;
        public XMLMessageType m_eMessageType;
    }

    /// <summary>
    /// Calls of the XML listener into the core.
    /// </summary>
    public interface IXMLServerEventListener
    {
        /// <summary>
        /// The core drops the softphone that used this socket and its calls, then closes the
        /// socket.
        /// </summary>
        void socketConnectionTerminated(Socket f_hClientSocket);
        /// <summary>
        /// The core writes the given port into the settings file.
        /// </summary>
        void informTCPPortModified(int f_nPortNumber);
        void informTCPPortOpened();
        /// <summary>
        /// Runs on a pool thread, unlike the other calls.
        /// </summary>
        void clientSocketConnected(Socket f_hClientSocket);
        /// <summary>
        /// Carries both requests and responses; the core tells them apart by the message name.
        /// </summary>
        void xmlMsgDeserialized(ref CParsedMessageBundle f_hMsgBundle);
    }

    /// <summary>
    /// The owner of the softphone entries (the core).
    /// </summary>
    public interface IVSFEventListener
    {
    }

    /// <summary>
    /// Native event handler manager of a web softphone; only its address is kept.
    /// </summary>
    public struct ISFEventHandlerManager
    {
    }

    /// <summary>
    /// A registered softphone: its ID, name, icon, what it supports, its state, and the events the
    /// core sends it. The events go through the channel the kind of softphone has.
    /// </summary>
    public abstract class CVSFInfo
    {
        /// <summary>
        /// Protected so that subclasses can reach the owner of the entries.
        /// </summary>
        protected IVSFEventListener m_hEvtListener;
        private int m_nSoftphoneID;
        private bool m_boMuteSupported;
        private bool m_boRedialSupported;
        private bool m_boOffHookSupported;
        private bool m_boHoldSupported;
        /// <summary>
        /// Last mute state the core stored, from a request, a RespSFMuteStatus answer or the
        /// headset's button; false until then.
        /// </summary>
        private bool m_boMuteStatus;
        /// <summary>
        /// Set by ReqSFLoggedIn and cleared by ReqSFLoggedOut in the core; false until the first
        /// login.
        /// </summary>
        private bool m_boHSUConnected;
        private string m_hStrSoftphoneName;
        private string m_hStrIconPath;

        /// <summary>
        /// The MarshalAs attributes marshal each flag as a one-byte value where they cross into
        /// native code. Name and icon stay empty until setSoftphoneDetails.
        /// </summary>
        public CVSFInfo(IVSFEventListener f_hEvtListener,
                        int f_nSoftphoneID,
                        [MarshalAs(UnmanagedType.U1)] bool f_boMuteSupported,
                        [MarshalAs(UnmanagedType.U1)] bool f_boRedialSupported,
                        [MarshalAs(UnmanagedType.U1)] bool f_boOffHookSupported,
                        [MarshalAs(UnmanagedType.U1)] bool f_boHoldSupported)
        {
            m_hEvtListener = f_hEvtListener;
            m_nSoftphoneID = f_nSoftphoneID;
            m_boMuteSupported = f_boMuteSupported;
            m_boRedialSupported = f_boRedialSupported;
            m_boOffHookSupported = f_boOffHookSupported;
            m_boHoldSupported = f_boHoldSupported;
            m_hStrSoftphoneName = string.Empty;
            m_hStrIconPath = string.Empty;
        }

        public abstract void CloseConnection();

        public abstract VSFSourceType GetVSFType();

        /// <summary>
        /// Socket the events go out on; none unless the kind of softphone has one.
        /// </summary>
        protected virtual Socket getChannel()
        {
            return null;
        }

        public string getSoftphoneID() { return m_nSoftphoneID.ToString(); }
        public string getSoftphoneName() { return m_hStrSoftphoneName; }
        public bool isMuteSupported() { return m_boMuteSupported; }
        public bool isRedialSupported() { return m_boRedialSupported; }
        public bool isOffHookSupported() { return m_boOffHookSupported; }
        public bool isHoldSupported() { return m_boHoldSupported; }
        public bool getMuteStatus() { return m_boMuteStatus; }
        public void setMuteStatus(bool f_boMuteStatus) { m_boMuteStatus = f_boMuteStatus; }

        /// <summary>
        /// A softphone counts as connected to the headset utility while it is logged in.
        /// </summary>
        public bool isHSUConnected() { return m_boHSUConnected; }
        public void setHSUConnected(bool f_boHSUConnected) { m_boHSUConnected = f_boHSUConnected; }

        public void setSoftphoneDetails(string f_hStrSoftphoneName, string f_hStrIconPath)
        {
            m_hStrSoftphoneName = f_hStrSoftphoneName;
            m_hStrIconPath = f_hStrIconPath;
        }

        /// <summary>
        /// Every event goes through here, over the channel the subclass supplies; send's message
        /// text is dropped and only its bool result is returned.
        /// </summary>
        private bool sendEvent(IXMLMessageInterface f_hEvent)
        {
            string l_hStrMessage = string.Empty;
            return f_hEvent.send(getChannel(), ref l_hStrMessage);
        }

        /// <summary>
        /// Unlike most events here, the softphone ID comes from the caller rather than from this
        /// entry, as in SendInCallRejected.
        /// </summary>
        public bool SendInCallAccepted(string f_hStrSFID, string f_hStrCallID, string f_hStrHSPath)
        {
            CEvtInCallAccepted l_hEvt = new CEvtInCallAccepted();
            l_hEvt.setSoftphoneID(f_hStrSFID);
            l_hEvt.setCallID(f_hStrCallID);
            l_hEvt.setHeadsetPath(f_hStrHSPath);
            return sendEvent(l_hEvt);
        }

        public bool SendInCallRejected(string f_hStrSFID, string f_hStrCallID, string f_hStrHSPath)
        {
            CEvtInCallRejected l_hEvt = new CEvtInCallRejected();
            l_hEvt.setSoftphoneID(f_hStrSFID);
            l_hEvt.setCallID(f_hStrCallID);
            l_hEvt.setHeadsetPath(f_hStrHSPath);
            return sendEvent(l_hEvt);
        }

        /// <summary>
        /// A conference is ended by its conference ID, a call by its call ID.
        /// </summary>
        public bool SendCallEndEvent(bool f_boIsConfCall, string f_hStrCallID, string f_hStrHSPath)
        {
            CEvtCallEnded l_hEvt = new CEvtCallEnded();
            l_hEvt.setSoftphoneID(getSoftphoneID());
            if (f_boIsConfCall)
            {
                l_hEvt.setConfID(f_hStrCallID);
            }
            else
            {
                l_hEvt.setCallID(f_hStrCallID);
            }
            l_hEvt.setHeadsetPath(f_hStrHSPath);
            return sendEvent(l_hEvt);
        }

        public bool SendCallHoldEvent(string f_hStrCallID, string f_hStrHSPath)
        {
            CEvtCallOnHold l_hEvt = new CEvtCallOnHold();
            l_hEvt.setSoftphoneID(getSoftphoneID());
            l_hEvt.setCallID(f_hStrCallID);
            l_hEvt.setHeadsetPath(f_hStrHSPath);
            return sendEvent(l_hEvt);
        }

        public bool SendCallResumeEvent(string f_hStrCallID, string f_hStrHSPath)
        {
            CEvtHeldCallResumed l_hEvt = new CEvtHeldCallResumed();
            l_hEvt.setSoftphoneID(getSoftphoneID());
            l_hEvt.setCallID(f_hStrCallID);
            l_hEvt.setHeadsetPath(f_hStrHSPath);
            return sendEvent(l_hEvt);
        }

        /// <summary>
        /// The event has no element for the headset name.
        /// </summary>
        public bool SendInCallAcceptOnOffHookEvent(string f_hStrCallID, string f_hStrHSPath, string f_hStrHSName)
        {
            CEvtInCallAcceptedOnOffhook l_hEvt = new CEvtInCallAcceptedOnOffhook();
            l_hEvt.setSoftphoneID(getSoftphoneID());
            l_hEvt.setCallID(f_hStrCallID);
            l_hEvt.setHeadsetPath(f_hStrHSPath);
            return sendEvent(l_hEvt);
        }

        /// <summary>
        /// Mute and unmute are separate event classes with the same fields.
        /// </summary>
        public bool SendMuteEvent(bool f_boMute, string f_hStrHSPath)
        {
            if (f_boMute)
            {
                CEvtMuteSoftphone l_hMute = new CEvtMuteSoftphone();
                l_hMute.setSoftphoneID(getSoftphoneID());
                l_hMute.setHeadsetPath(f_hStrHSPath);
                return sendEvent(l_hMute);
            }
            CEvtUnmuteSoftphone l_hUnmute = new CEvtUnmuteSoftphone();
            l_hUnmute.setSoftphoneID(getSoftphoneID());
            l_hUnmute.setHeadsetPath(f_hStrHSPath);
            return sendEvent(l_hUnmute);
        }

        /// <summary>
        /// The response ID lets the core match the softphone's RespOffHook with this event.
        /// </summary>
        public bool SendOffHookEvent(string f_hStrIDForResponse, string f_hStrHSPath)
        {
            CEvtOffHook l_hEvt = new CEvtOffHook();
            l_hEvt.setSoftphoneID(getSoftphoneID());
            l_hEvt.setIDForResponse(f_hStrIDForResponse);
            l_hEvt.setHeadsetPath(f_hStrHSPath);
            return sendEvent(l_hEvt);
        }

        /// <summary>
        /// Carries a reason instead of a headset path; the core sends "HeadsetOnHook".
        /// </summary>
        public bool SendOnHookEvent(string f_hStrReason)
        {
            CEvtOnHook l_hEvt = new CEvtOnHook();
            l_hEvt.setSoftphoneID(getSoftphoneID());
            l_hEvt.m_hStrReason = f_hStrReason;
            return sendEvent(l_hEvt);
        }

        public bool SendRedialEvent(string f_hStrIDForResponse, string f_hStrHSPath)
        {
            CEvtRedialLastUser l_hEvt = new CEvtRedialLastUser();
            l_hEvt.setSoftphoneID(getSoftphoneID());
            l_hEvt.setIDForResponse(f_hStrIDForResponse);
            l_hEvt.setHeadsetPath(f_hStrHSPath);
            return sendEvent(l_hEvt);
        }

        /// <summary>
        /// The reply is a RespSFMuteStatus carrying this response ID; it has no headset path.
        /// </summary>
        public bool SendGetMuteStatusEvent(string f_hStrIDForResponse)
        {
            CEvtGetSFMuteStatus l_hEvt = new CEvtGetSFMuteStatus();
            l_hEvt.setSoftphoneID(getSoftphoneID());
            l_hEvt.setIDForResponse(f_hStrIDForResponse);
            return sendEvent(l_hEvt);
        }

        /// <summary>
        /// Headset events carry no softphone ID, so every softphone gets the same content.
        /// </summary>
        public bool SendHeadsetEvent(bool f_boConnected, string f_hStrHSName, string f_hStrHSModel, string f_hStrHSPath)
        {
            if (f_boConnected)
            {
                CEvtHeadsetConnected l_hConnected = new CEvtHeadsetConnected();
                l_hConnected.setHeadsetName(f_hStrHSName);
                l_hConnected.setHeadsetModel(f_hStrHSModel);
                l_hConnected.setHeadsetPath(f_hStrHSPath);
                return sendEvent(l_hConnected);
            }
            CEvtHeadsetDisconnected l_hDisconnected = new CEvtHeadsetDisconnected();
            l_hDisconnected.setHeadsetName(f_hStrHSName);
            l_hDisconnected.setHeadsetModel(f_hStrHSModel);
            l_hDisconnected.setHeadsetPath(f_hStrHSPath);
            return sendEvent(l_hDisconnected);
        }
    }

    /// <summary>
    /// A softphone connected over the XML listener's socket.
    /// </summary>
    public class CSocketVSFInfo : CVSFInfo
    {
        /// <summary>
        /// Null until setAsClientSocket is called; until then getChannel gives null and
        /// CloseConnection does nothing.
        /// </summary>
        private Socket m_hClientSocket;

        public CSocketVSFInfo(IVSFEventListener f_hEvtListener,
                              int f_nSoftphoneID,
                              [MarshalAs(UnmanagedType.U1)] bool f_boMuteSupported,
                              [MarshalAs(UnmanagedType.U1)] bool f_boRedialSupported,
                              [MarshalAs(UnmanagedType.U1)] bool f_boOffHookSupported,
                              [MarshalAs(UnmanagedType.U1)] bool f_boHoldSupported)
            : base(f_hEvtListener, f_nSoftphoneID, f_boMuteSupported, f_boRedialSupported, f_boOffHookSupported, f_boHoldSupported)
        {
        }

        public Socket getClientSocket() { return m_hClientSocket; }
        public void setAsClientSocket(Socket f_hClientSocket) { m_hClientSocket = f_hClientSocket; }
        /// <summary>
        /// Makes the base class's events go out on this socket.
        /// </summary>
        protected override Socket getChannel() { return m_hClientSocket; }

        public override void CloseConnection()
        {
            if (null != m_hClientSocket)
            {
                m_hClientSocket.Close();
            }
        }

        public override VSFSourceType GetVSFType()
        {
            return VSFSourceType.SOURCE_TYPE_SOCKET;
        }
    }

    /// <summary>
    /// A call (or a conference, by its conference ID) that a softphone reported.
    /// </summary>
    public class CVSFCall
    {
        /// <summary>
        /// Softphone ID as a string, compared with CVSFInfo.getSoftphoneID when a softphone's calls
        /// are dropped.
        /// </summary>
        private string m_hStrSFID;
        private string m_hStrCallID;
        private string m_hStrConfCallID;
        /// <summary>
        /// True only for calls created by ReqIncomingCall or ReqFirstIncomingCall.
        /// </summary>
        private bool m_boIncoming;
        private CallState m_eCallState;

        public CVSFCall(string f_hStrSFID, string f_hStrCallID, string f_hStrConfCallID, bool f_boIncoming, CallState f_eCallState)
        {
            m_hStrSFID = f_hStrSFID;
            m_hStrCallID = f_hStrCallID;
            m_hStrConfCallID = f_hStrConfCallID;
            m_boIncoming = f_boIncoming;
            m_eCallState = f_eCallState;
        }

        public string getSoftphoneID() { return m_hStrSFID; }
        public string getCallID() { return m_hStrCallID; }
        public string getConfCallID() { return m_hStrConfCallID; }
        public bool isCallIncoming() { return m_boIncoming; }
        /// <summary>
        /// A null or empty conference ID makes a plain call; otherwise the core passes the
        /// conference flag and this ID along with end and hold events.
        /// </summary>
        public bool isConferenceCall() { return !string.IsNullOrEmpty(m_hStrConfCallID); }
        public CallState getCallState() { return m_eCallState; }
        public void setCallState(CallState f_eCallState) { m_eCallState = f_eCallState; }
    }
}
