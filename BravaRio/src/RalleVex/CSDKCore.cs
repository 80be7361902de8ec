/*
 * Links softphones that talk XML over TCP with a USB headset. The private constructor reads the
 * settings, starts logging, opens the headset and then the listener, which calls back through
 * IXMLServerEventListener. xmlMsgDeserialized checks each request and dispatches it, and
 * processRequest keeps the call list in step with what softphones report; responses go to
 * processResponse. Headset buttons arrive in onHeadsetButton, which picks a call by its state or a
 * target softphone and sends it an event. An event that expects a reply is recorded by
 * addPendingResponse, so processResponse can match the answer by its ID and sender.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Collections.Generic;

using BravaRio;
using XmlDefines;
using PelteZaSFSDKAppDefs;
using PeltezaHeadset;
using PeltezaLogManager;

namespace RalleVex
{
    /// <summary>
    /// The SDK core: opens the XML listener on the port of the settings, keeps the registered
    /// softphones and their calls, answers each request with its Ack, and turns the headset's
    /// buttons into events to the softphones. Everything runs on the thread of the message loop
    /// (the listener's and the headset's windows), except clientSocketConnected.
    /// </summary>
    public class CSDKCore : IXMLServerEventListener, IVSFEventListener
    {
        /// <summary>
        /// Set once by getInstance and kept for the life of the process.
        /// </summary>
        private static CSDKCore ms_hInstance;
        /// <summary>
        /// Kept from the first getInstance call and written into the start log entry.
        /// </summary>
        private int m_nInstanceID;
        /// <summary>
        /// Created last in the constructor; freeAllResources disposes it.
        /// </summary>
        private CXMLListener m_hXMLListener;
        private CLogManager m_hLogManager;
        /// <summary>
        /// Source of the button events and target of setMute; opened once in the constructor.
        /// </summary>
        private CHeadsetDevice m_hHeadsetDevice;
        /// <summary>
        /// The connected headset, null while none of a supported vendor is plugged in.
        /// </summary>
        private CHeadsetInfo m_hHeadset;
        /// <summary>
        /// Vendor IDs read from the settings file; connectHeadset takes a headset only if its
        /// vendor ID is listed here.
        /// </summary>
        private List<string> m_hlstStrVIDSupportedHS;
        /// <summary>
        /// Registered softphones; their numeric IDs come from m_nLastSFID.
        /// </summary>
        private List<CVSFInfo> m_hlstRegisteredSF = new List<CVSFInfo>();
        /// <summary>
        /// Calls reported by softphones, each tagged with its softphone ID so that all calls of a
        /// leaving softphone can be dropped with one RemoveAll.
        /// </summary>
        private List<CVSFCall> m_hlstCallObj = new List<CVSFCall>();
        /// <summary>
        /// Every open client socket, registered or not; each access is locked because
        /// clientSocketConnected adds to it from a pool thread.
        /// </summary>
        private List<Socket> m_hlstClientSockets = new List<Socket>();
        /// <summary>
        /// Events that await a response: IDForResponse to "RespName/SFID".
        /// </summary>
        private Dictionary<string, string> m_hdictPendingResponses = new Dictionary<string, string>();
        /// <summary>
        /// Highest softphone ID handed out so far; it starts at 0, so the first registration gets
        /// 1, and it only grows, so an ID is not handed out again while this core lives.
        /// </summary>
        private int m_nLastSFID;
        /// <summary>
        /// Counter behind addPendingResponse; response IDs start at 1.
        /// </summary>
        private int m_nLastResponseID;

        /// <summary>
        /// The first call creates the core; later calls return that same core whatever instance ID
        /// they pass.
        /// </summary>
        public static CSDKCore getInstance(int f_nInstanceID)
        {
            if (null == ms_hInstance)
            {
                ms_hInstance = new CSDKCore(f_nInstanceID);
            }
            return ms_hInstance;
        }

        private CSDKCore(int f_nInstanceID)
        {
            // Starting values, handed by ref to getAllDataFromPDSFile.
            int l_nPortNumber = 0;
            bool l_boLogEntriesToFile = false;
            List<string> l_hlstAMSupportedHS = null;
            bool l_boEnableSENTAF = false;

            m_nInstanceID = f_nInstanceID;
            // Settings come first because the port, the log switch and the supported vendor list
            // are used by the steps below.
            CSDKCoreAuxFuncns.getAllDataFromPDSFile(ref l_nPortNumber, ref l_boLogEntriesToFile, ref m_hlstStrVIDSupportedHS,
                                                    ref l_hlstAMSupportedHS, ref l_boEnableSENTAF);
            // The log manager must exist before the first writeToLog; the listener gets the same
            // one through its static field.
            m_hLogManager = new CLogManager(Path.Combine(CCommonUtilities.getLogsFolder(), CSDKStringDefines.LOG_FILENAME),
                                            l_boLogEntriesToFile);
            CXMLListener.m_hLogManager = m_hLogManager;
            writeToLog(string.Format("Start {0}, SDK version {1}", f_nInstanceID, CSDKCoreAuxFuncns.getCurrentVersionOfSDK()));

            // The check only shows a message; start-up goes on either way.
            if (!CSDKCoreAuxFuncns.isSDKSupportedByHSU())
            {
                CSDKCoreAuxFuncns.showHSUNotSupportedMsg();
            }

            // The handler is attached before isPlugged is checked, so a headset already plugged in
            // at start is taken right here and later plugs arrive as Plug buttons.
            m_hHeadsetDevice = CHeadsetDevice.open();
            m_hHeadsetDevice.ButtonPressed += onHeadsetButton;
            if (m_hHeadsetDevice.isPlugged())
            {
                connectHeadset();
            }
            // The listener is created last, once logging, settings and headset are ready for the
            // callbacks it starts making.
            m_hXMLListener = CXMLListener.getInstance(this, l_nPortNumber);
        }

        /// <summary>
        /// Tells every connected softphone that the listener closes, drops the softphones (and
        /// their entries in the info file) and stops the listener.
        /// </summary>
        public void freeAllResources(string f_hStrReason)
        {
            string l_hStrMessage = string.Empty;

            // The lock keeps clientSocketConnected from adding a socket while the list is walked
            // and cleared.
            lock (m_hlstClientSockets)
            {
                foreach (Socket l_hSocket in m_hlstClientSockets)
                {
                    // Each socket, registered or not, gets the closed event with the given reason
                    // before it is closed.
                    CXMLUtilities.sendObject(l_hSocket, new MemoryStream(CSDKCoreAuxFuncns.sendListenerClosedEvent(l_hSocket, f_hStrReason)),
                                             ref l_hStrMessage);
                    l_hSocket.Close();
                }
                m_hlstClientSockets.Clear();
            }
            // Removes by the first entry's ID until the list is empty, so the loop ends only as
            // each call takes that entry out.
            while (m_hlstRegisteredSF.Count > 0)
            {
                CSDKCoreAuxFuncns.removeSoftphoneFromList(m_hlstRegisteredSF[0].getSoftphoneID(), m_hlstRegisteredSF);
            }
            m_hlstCallObj.Clear();
            if (null != m_hXMLListener)
            {
                m_hXMLListener.Dispose();
            }
        }

        #region IXMLServerEventListener

        public void informTCPPortModified(int f_nPortNumber)
        {
            // The new port is written back to the settings file.
            writeToLog(string.Format("Port in use, listening on {0}", f_nPortNumber));
            CSDKCoreAuxFuncns.modifyPortNumberInPDS(f_nPortNumber);
        }

        public void informTCPPortOpened()
        {
            writeToLog("Listener open");
        }

        /// <summary>
        /// Runs on a pool thread: the socket is kept and told that it is connected.
        /// </summary>
        public void clientSocketConnected(Socket f_hClientSocket)
        {
            string l_hStrMessage = string.Empty;

            // Locked because this runs on a pool thread while freeAllResources and
            // socketConnectionTerminated change the same list.
            lock (m_hlstClientSockets)
            {
                m_hlstClientSockets.Add(f_hClientSocket);
            }
            // The connected message is sent outside the lock; the socket is already listed, so
            // freeAllResources would reach it as well.
            CXMLUtilities.sendObject(f_hClientSocket, new MemoryStream(CSDKCoreAuxFuncns.sendConnectedMessage(f_hClientSocket, ref l_hStrMessage)),
                                     ref l_hStrMessage);
        }

        /// <summary>
        /// A broken connection drops the softphone that used it, with its calls.
        /// </summary>
        public void socketConnectionTerminated(Socket f_hClientSocket)
        {
            // An empty ID means the socket never registered; then only the socket itself is
            // dropped.
            string l_hStrSFID = CSDKCoreAuxFuncns.getSoftphoneID(f_hClientSocket, m_hlstRegisteredSF);

            if (!string.IsNullOrEmpty(l_hStrSFID))
            {
                CSDKCoreAuxFuncns.removeSoftphoneFromList(l_hStrSFID, m_hlstRegisteredSF);
                // The call tags are strings in the same form CVSFInfo.getSoftphoneID returns, so
                // the comparison matches.
                m_hlstCallObj.RemoveAll(l_hCall => l_hCall.getSoftphoneID() == l_hStrSFID);
                writeToLog(string.Format("Softphone {0} lost", l_hStrSFID));
            }
            // The socket leaves the list and is closed whether or not a softphone used it.
            lock (m_hlstClientSockets)
            {
                m_hlstClientSockets.Remove(f_hClientSocket);
            }
            f_hClientSocket.Close();
        }

        /// <summary>
        /// A request is checked (request ID, then a registered softphone ID), carried out and
        /// answered with its Ack; a response is matched with the event it answers.
        /// </summary>
        public void xmlMsgDeserialized(ref CParsedMessageBundle f_hMsgBundle)
        {
            IXMLMessageInterface l_hMessage = f_hMsgBundle.m_hMessageObject;
            string l_hStrName = f_hMsgBundle.m_hStrMessageName;
            string l_hStrMessage = string.Empty;
            ReturnCode l_eReturnCode = ReturnCode.VSF_SUCCESS;

            // A bundle with no parsed object or no message type gets no Ack, only a log entry.
            if (null == l_hMessage || XMLMessageType.XMLMT_NONE == f_hMsgBundle.m_eMessageType)
            {
                writeToLog(string.Format("Ignored {0}", l_hStrName));
                return;
            }
            string l_hStrSFID = l_hMessage.getSoftphoneID();
            // Responses are told apart by their name prefix alone; they are matched, not
            // acknowledged, and skip the request ID check.
            if (l_hStrName.StartsWith("Resp"))
            {
                processResponse(l_hMessage, l_hStrName);
                return;
            }

            // Order matters: the request ID is checked first, registration comes before the
            // softphone ID check because a new softphone has no ID yet, and only then must a
            // request name a registered softphone.
            if (!l_hMessage.isReqIDValid())
            {
                l_eReturnCode = ReturnCode.VSF_INVALID_REQUEST_ID;
            }
            else if ("ReqEstablishConnection" == l_hStrName)
            {
                // The candidate ID is m_nLastSFID + 1, and the counter advances only on success,
                // so a refused registration uses up no number. Example: after two registrations
                // the candidate is 3, and the Ack carries "3".
                if (CSDKCoreAuxFuncns.addSoftphoneToList(f_hMsgBundle, ref l_eReturnCode, m_nLastSFID + 1, m_hlstRegisteredSF, this))
                {
                    m_nLastSFID++;
                    l_hStrSFID = m_nLastSFID.ToString();
                }
                else
                {
                    // Any refusal from addSoftphoneToList is reported as already registered,
                    // replacing whatever return code it set.
                    l_eReturnCode = ReturnCode.VSF_SOFTPHONE_ALREADY_REGISTERED;
                }
            }
            else if (!CSDKCoreAuxFuncns.isValidSoftphone(l_hStrSFID, m_hlstRegisteredSF))
            {
                l_eReturnCode = ReturnCode.VSF_INVALID_SOFTPHONE_ID;
            }
            else if ("ReqTerminateConnection" == l_hStrName)
            {
                // The entry and that softphone's calls are dropped together, as in
                // socketConnectionTerminated.
                CSDKCoreAuxFuncns.removeSoftphoneFromList(f_hMsgBundle, ref l_eReturnCode, m_hlstRegisteredSF);
                m_hlstCallObj.RemoveAll(l_hCall => l_hCall.getSoftphoneID() == l_hStrSFID);
            }
            else
            {
                // A request name that processRequest does not handle changes nothing and is still
                // acknowledged with success.
                processRequest(l_hMessage, l_hStrName, l_hStrSFID);
            }

            // Every request that got this far is acknowledged, refused ones included; after a
            // registration l_hStrSFID holds the new ID, which is how the softphone learns it.
            CSDKCoreAuxFuncns.sendAcknowledge(f_hMsgBundle.m_hClientSocket, l_hStrName, f_hMsgBundle.m_eMessageType, f_hMsgBundle,
                                              l_hStrSFID, l_eReturnCode, ref l_hStrMessage);
            writeToLog(string.Format("{0} from {1}: {2}, {3}", l_hStrName, l_hStrSFID, l_eReturnCode, l_hStrMessage));
        }

        #endregion

        #region Requests and responses

        /// <summary>
        /// Keeps the call list and the per-softphone flags in step with what a softphone reports;
        /// its softphone ID has already been checked.
        /// </summary>
        private void processRequest(IXMLMessageInterface f_hMessage, string f_hStrName, string f_hStrSFID)
        {
            // Request types without a call or conference ID yield empty strings here, and the call
            // is looked up once for all the cases below.
            string l_hStrCallID = getMessageField(f_hMessage, "m_hStrCallID");
            string l_hStrConfID = getMessageField(f_hMessage, "m_hStrConfID");
            CVSFCall l_hCall = CSDKCoreAuxFuncns.getCallObject(f_hStrSFID, l_hStrCallID, l_hStrConfID, m_hlstCallObj);

            switch (f_hStrName)
            {
                case "ReqSFLoggedIn":
                case "ReqSFLoggedOut":
                    // Logged-in softphones are the ones getTargetSoftphone can pick for headset
                    // buttons.
                    CSDKCoreAuxFuncns.getSoftphoneFromID(f_hStrSFID, m_hlstRegisteredSF).setHSUConnected("ReqSFLoggedIn" == f_hStrName);
                    break;
                case "ReqEnableLogging":
                    m_hLogManager.enableLogging(((CReqEnableLogging)f_hMessage).m_hStrLogFileName);
                    break;
                case "ReqDisableLogging":
                    m_hLogManager.disableLogging();
                    break;
                case "ReqMuteHeadset":
                case "ReqUnmuteHeadset":
                    // The softphone's own flag is stored first, then the headset gets the combined
                    // status that getAllVSFMuteStatus derives from all softphones.
                    CSDKCoreAuxFuncns.setVSFMuteStatus(f_hStrSFID, m_hlstRegisteredSF, "ReqMuteHeadset" == f_hStrName);
                    m_hHeadsetDevice.setMute(CSDKCoreAuxFuncns.getAllVSFMuteStatus(m_hlstRegisteredSF));
                    break;
                case "ReqIncomingCall":
                case "ReqFirstIncomingCall":
                case "ReqOutgoingCall":
                case "ReqStartConfCall":
                    // A call getCallObject already finds is not added twice. ReqStartConfCall
                    // starts in STATE_INCALL, ReqOutgoingCall in STATE_DIALING and both incoming
                    // requests in STATE_RINGING; only the incoming ones are flagged as incoming.
                    if (null == l_hCall)
                    {
                        m_hlstCallObj.Add(new CVSFCall(f_hStrSFID, l_hStrCallID, l_hStrConfID, "ReqOutgoingCall" != f_hStrName && "ReqStartConfCall" != f_hStrName,
                                                       "ReqStartConfCall" == f_hStrName ? CallState.STATE_INCALL
                                                       : "ReqOutgoingCall" == f_hStrName ? CallState.STATE_DIALING : CallState.STATE_RINGING));
                    }
                    break;
                case "ReqInCallAccepted":
                case "ReqDNDIncomingCallAccepted":
                case "ReqOutCallAccepted":
                case "ReqHeldCallResumed":
                case "ReqHeldConfCallResumed":
                case "ReqCallHeld":
                case "ReqConfCallOnHold":
                    // A state change for an unknown call is ignored. Both hold requests give
                    // STATE_HELD, every accept or resume gives STATE_INCALL, the state the End and
                    // Hold buttons look for.
                    if (null != l_hCall)
                    {
                        l_hCall.setCallState(("ReqCallHeld" == f_hStrName || "ReqConfCallOnHold" == f_hStrName) ? CallState.STATE_HELD : CallState.STATE_INCALL);
                    }
                    break;
                case "ReqInCallRejected":
                case "ReqOutCallRejected":
                case "ReqCallEnded":
                case "ReqEndConfCall":
                case "ReqCallFailed":
                    // With no matching call l_hCall is null and Remove finds nothing to take out.
                    m_hlstCallObj.Remove(l_hCall);
                    break;
            }
        }

        /// <summary>
        /// A response counts only for an event still waiting for it, from the softphone that got
        /// the event.
        /// </summary>
        private void processResponse(IXMLMessageInterface f_hMessage, string f_hStrName)
        {
            string l_hStrExpected = null;
            string l_hStrResponseID = f_hMessage.getResponseID();
            string l_hStrSFID = f_hMessage.getSoftphoneID();

            // The key is the response ID, and the stored value must equal "name/softphone ID".
            // Example: if addPendingResponse("RespOffHook", softphone 2) returned "5", only a
            // RespOffHook with response ID 5 from softphone 2 matches.
            if (!m_hdictPendingResponses.TryGetValue(l_hStrResponseID, out l_hStrExpected)
                || string.Format("{0}/{1}", f_hStrName, l_hStrSFID) != l_hStrExpected)
            {
                writeToLog(string.Format("Unexpected {0} {1} from {2}", f_hStrName, l_hStrResponseID, l_hStrSFID));
                return;
            }
            // The entry is removed, so a repeated answer shows up as unexpected.
            m_hdictPendingResponses.Remove(l_hStrResponseID);
            writeToLog(string.Format("{0} {1} from {2}: {3}", f_hStrName, l_hStrResponseID, l_hStrSFID, f_hMessage.isSuccessful()));
            // Only the mute status answer changes state; the others are just logged.
            if ("RespSFMuteStatus" == f_hStrName)
            {
                CSDKCoreAuxFuncns.setVSFMuteStatus(l_hStrSFID, m_hlstRegisteredSF, ((CRespSFMuteStatus)f_hMessage).m_boMute);
                m_hHeadsetDevice.setMute(CSDKCoreAuxFuncns.getAllVSFMuteStatus(m_hlstRegisteredSF));
            }
        }

        /// <summary>
        /// Reads a public field by name through reflection, so one helper serves every message
        /// class; a class without that field gives an empty string.
        /// </summary>
        private static string getMessageField(IXMLMessageInterface f_hMessage, string f_hStrFieldName)
        {
            System.Reflection.FieldInfo l_hField = f_hMessage.GetType().GetField(f_hStrFieldName);
            return (null == l_hField) ? string.Empty : (string)l_hField.GetValue(f_hMessage);
        }

        #endregion

        #region Headset

        private void onHeadsetButton(string f_hStrButton)
        {
            CVSFCall l_hCall = null;
            CVSFInfo l_hSFInfo = null;
            string l_hStrMessage = string.Empty;

            writeToLog(string.Format("Headset: {0}", f_hStrButton));
            // Plug is handled before the null check because connectHeadset is what sets
            // m_hHeadset.
            if ("Plug" == f_hStrButton)
            {
                connectHeadset();
                return;
            }
            // Until a supported headset has been taken, every other button is ignored.
            if (null == m_hHeadset)
            {
                return;
            }
            switch (f_hStrButton)
            {
                case "Unplug":
                    foreach (CVSFInfo l_hVSFInfo in m_hlstRegisteredSF)
                    {
                        // Each softphone is told with the details kept when the headset was taken,
                        // before they are cleared.
                        l_hVSFInfo.SendHeadsetEvent(false, m_hHeadset.m_hStrHSName, m_hHeadset.m_hStrHSModel, m_hHeadset.m_hStrUSBHSPath);
                    }
                    m_hHeadset = null;
                    break;
                case "Accept":
                case "Reject":
                    // Acts on the ringing call getCallOfThisState finds; with none, the button
                    // does nothing.
                    l_hCall = CSDKCoreAuxFuncns.getCallOfThisState(m_hlstCallObj, CallState.STATE_RINGING);
                    if (null != l_hCall)
                    {
                        CSDKCoreAuxFuncns.sendCallEvent("Accept" == f_hStrButton ? "EvtInCallAccepted" : "EvtInCallRejected",
                                                        l_hCall.getSoftphoneID(), l_hCall.getCallID(), false, string.Empty,
                                                        m_hlstRegisteredSF, m_hHeadset.m_hStrUSBHSPath);
                    }
                    break;
                case "End":
                    // Only a call in STATE_INCALL can be ended; a conference is passed with its
                    // conference ID.
                    l_hCall = CSDKCoreAuxFuncns.getCallOfThisState(m_hlstCallObj, CallState.STATE_INCALL);
                    if (null != l_hCall)
                    {
                        CSDKCoreAuxFuncns.sendCallEvent("EvtCallEnded", l_hCall.getSoftphoneID(), l_hCall.getCallID(), l_hCall.isConferenceCall(),
                                                        l_hCall.getConfCallID(), m_hlstRegisteredSF, m_hHeadset.m_hStrUSBHSPath);
                    }
                    break;
                case "Hold":
                case "Resume":
                    // Hold looks for an active call and Resume for a held one; the event goes out
                    // only when that call's softphone supports hold.
                    l_hCall = CSDKCoreAuxFuncns.getCallOfThisState(m_hlstCallObj, "Hold" == f_hStrButton ? CallState.STATE_INCALL : CallState.STATE_HELD);
                    if (null != l_hCall && CSDKCoreAuxFuncns.getSoftphoneFromID(l_hCall.getSoftphoneID(), m_hlstRegisteredSF).isHoldSupported())
                    {
                        CSDKCoreAuxFuncns.sendCallEventForDevChange("Hold" == f_hStrButton ? "EvtCallOnHold" : "EvtHeldCallResumed",
                                                                    l_hCall.getSoftphoneID(), l_hCall.getCallID(), l_hCall.isConferenceCall(),
                                                                    l_hCall.getConfCallID(), m_hlstRegisteredSF, ref l_hStrMessage, m_hHeadset);
                    }
                    break;
                case "OffHook":
                    // Off-hook answers a ringing call; without one it asks a softphone for a line.
                    l_hCall = CSDKCoreAuxFuncns.getCallOfThisState(m_hlstCallObj, CallState.STATE_RINGING);
                    // Looked up before the branch but used only when no call is ringing.
                    l_hSFInfo = getTargetSoftphone();
                    if (null != l_hCall)
                    {
                        CSDKCoreAuxFuncns.sendCallEventForDevChange("EvtInCallAcceptedOnOffhook", l_hCall.getSoftphoneID(), l_hCall.getCallID(),
                                                                    false, string.Empty, m_hlstRegisteredSF, ref l_hStrMessage, m_hHeadset);
                    }
                    else if (null != l_hSFInfo && l_hSFInfo.isOffHookSupported())
                    {
                        // The event waits for a RespOffHook from this softphone, recorded under a
                        // fresh response ID.
                        l_hSFInfo.SendOffHookEvent(addPendingResponse("RespOffHook", l_hSFInfo), m_hHeadset.m_hStrUSBHSPath);
                    }
                    break;
                case "OnHook":
                    // On-hook ends the active calls; without one it tells a softphone to drop its line.
                    l_hSFInfo = getTargetSoftphone();
                    // An active call or an active outgoing call takes precedence over the plain
                    // on-hook event.
                    if (CSDKCoreAuxFuncns.isThereACallOfThisState(m_hlstCallObj, CallState.STATE_INCALL)
                        || CSDKCoreAuxFuncns.isActiveOutgoingCall(m_hlstCallObj))
                    {
                        CSDKCoreAuxFuncns.endAllActiveStateCalls(m_hlstCallObj, m_hlstRegisteredSF);
                    }
                    else if (null != l_hSFInfo && l_hSFInfo.isOffHookSupported())
                    {
                        l_hSFInfo.SendOnHookEvent("HeadsetOnHook");
                    }
                    break;
                case "Mute":
                case "Unmute":
                    l_hSFInfo = getTargetSoftphone();
                    // The button is dropped when the target cannot mute. After the event, the
                    // softphone's flag and then the headset's combined mute status are updated
                    // without waiting for a reply.
                    if (null != l_hSFInfo && l_hSFInfo.isMuteSupported())
                    {
                        l_hSFInfo.SendMuteEvent("Mute" == f_hStrButton, m_hHeadset.m_hStrUSBHSPath);
                        CSDKCoreAuxFuncns.setVSFMuteStatus(l_hSFInfo.getSoftphoneID(), m_hlstRegisteredSF, "Mute" == f_hStrButton);
                        m_hHeadsetDevice.setMute(CSDKCoreAuxFuncns.getAllVSFMuteStatus(m_hlstRegisteredSF));
                    }
                    break;
                case "Redial":
                    l_hSFInfo = getTargetSoftphone();
                    if (null != l_hSFInfo && l_hSFInfo.isRedialSupported())
                    {
                        // The event waits for a RespRedialLastUser from this softphone.
                        l_hSFInfo.SendRedialEvent(addPendingResponse("RespRedialLastUser", l_hSFInfo), m_hHeadset.m_hStrUSBHSPath);
                    }
                    break;
            }
        }

        /// <summary>
        /// Takes the plugged headset when the settings list its vendor, tells every softphone and
        /// asks those that can mute for their mute status (the headset's mute light follows it).
        /// </summary>
        private void connectHeadset()
        {
            // Returns before m_hHeadset is touched, so a headset of an unlisted vendor is never
            // taken.
            if (!m_hlstStrVIDSupportedHS.Contains(m_hHeadsetDevice.m_hStrVendorID))
            {
                writeToLog(string.Format("Headset of vendor {0} not supported", m_hHeadsetDevice.m_hStrVendorID));
                return;
            }
            // The details are copied once here; Unplug and the later events use these copies.
            m_hHeadset = new CHeadsetInfo();
            m_hHeadset.m_hStrHSName = m_hHeadsetDevice.m_hStrName;
            m_hHeadset.m_hStrHSModel = m_hHeadsetDevice.m_hStrModel;
            m_hHeadset.m_hStrUSBHSPath = m_hHeadsetDevice.m_hStrPath;
            foreach (CVSFInfo l_hVSFInfo in m_hlstRegisteredSF)
            {
                l_hVSFInfo.SendHeadsetEvent(true, m_hHeadset.m_hStrHSName, m_hHeadset.m_hStrHSModel, m_hHeadset.m_hStrUSBHSPath);
                if (l_hVSFInfo.isMuteSupported())
                {
                    // Each softphone that can mute gets its own pending RespSFMuteStatus entry,
                    // and processResponse applies each answer to the headset.
                    l_hVSFInfo.SendGetMuteStatusEvent(addPendingResponse("RespSFMuteStatus", l_hVSFInfo));
                }
            }
        }

        /// <summary>
        /// The softphone a button without a call goes to: the one with the active call, else the
        /// first logged-in one.
        /// </summary>
        private CVSFInfo getTargetSoftphone()
        {
            // A softphone with an active call wins over the logged-in order; if none is logged in,
            // Find returns null and callers skip the button.
            CVSFCall l_hCall = CSDKCoreAuxFuncns.getCallOfThisState(m_hlstCallObj, CallState.STATE_INCALL);

            if (null != l_hCall)
            {
                return CSDKCoreAuxFuncns.getSoftphoneFromID(l_hCall.getSoftphoneID(), m_hlstRegisteredSF);
            }
            return m_hlstRegisteredSF.Find(l_hVSFInfo => l_hVSFInfo.isHSUConnected());
        }

        private string addPendingResponse(string f_hStrResponseName, CVSFInfo f_hVSFInfo)
        {
            // Prefix increment: the first ID is "1", then "2", so each pending event gets its own
            // key.
            string l_hStrID = (++m_nLastResponseID).ToString();
            m_hdictPendingResponses[l_hStrID] = string.Format("{0}/{1}", f_hStrResponseName, f_hVSFInfo.getSoftphoneID());
            return l_hStrID;
        }

        #endregion

        private void writeToLog(string f_hStrMessage)
        {
            // Every core entry is written as Info with a "Core: " prefix.
            m_hLogManager.writeLog(LogTypes.Info, string.Format("Core: {0}", f_hStrMessage));
        }
    }
}
