using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using System.Runtime.InteropServices;
using System.Net.Sockets;
using System.Xml;
using Microsoft.Win32;

using BravaRio;
using PelteZaSFSDKDataManager;
using PelteZaSFSDKAppDefs;
using PeltezaHeadset;


namespace RalleVex 
{
    ///<summary> Static class to hold few static (auxilliary) functions to do specific jobs.
    ///</summary>
    static partial class CSDKCoreAuxFuncns
    {
        #region Auxilliary functions

        ///<summary>Returns the string string denoting a XML message indicating that a socket is connected.
        ///The xml message also has the reference to the connected socket.
        ///</summary>
        ///<param name="f_hClientSocket">Connected socket reference</param>
        ///<returns>
        ///byte[] The string string denoting a XML message indicating that a socket is connected.
        ///</returns>
        ///<remarks>
        ///\li Message sent is EvtSocketConnected.
        ///</remarks>
        public static byte[] sendConnectedMessage(  Socket f_hClientSocket, 
                                                    ref string l_hStrMessage)
        {
            byte[] l_abyBytes = null;
            byte[] l_hArrStrMessage = null;
            CEvtSocketConnected l_hSocketConnected = null;

            // A null socket yields null rather than a message. Otherwise only the message bytes
            // are built; nothing is written to the socket here.
            if( null == f_hClientSocket)
            {
                return null;
            }

            l_hSocketConnected = new CEvtSocketConnected();
            l_hArrStrMessage = l_hSocketConnected.getMessageString();
            l_abyBytes = l_hArrStrMessage;

            return l_abyBytes;
        }

        ///<summary>This function returns the softphone ID for a 3rd party softphone.</summary>
        ///<param name="f_hStrVendorSFName">3rd party softphone name.</param>
        ///<param name="f_hlstRegisteredSF">List of 3rd party softphone information.</param>
        ///<remarks>This function returns the softphone ID for a 3rd party softphone.</remarks>
        ///<returns>string Softphone ID string.</returns>
        public static string getSoftphoneID( string f_hStrVendorSFName, 
                                             List<CVSFInfo> f_hlstRegisteredSF)
        {
            CVSFInfo l_hVSFInfo = null;
            string l_hStrSoftphoneID = null;

            l_hVSFInfo = null;
            l_hStrSoftphoneID = string.Empty;

            // CompareTo is a culture-sensitive, case-sensitive comparison, unlike the == used by
            // the ID lookups. The first softphone whose name matches wins. No match gives an empty
            // string, and a null name throws.
            foreach (CVSFInfo i_hVSFInfo in f_hlstRegisteredSF)
            {
                l_hVSFInfo = i_hVSFInfo;
                if (0 == f_hStrVendorSFName.CompareTo( l_hVSFInfo.getSoftphoneName()))
                {
                    l_hStrSoftphoneID = l_hVSFInfo.getSoftphoneID();
                    break;
                }//if (0 == f_hStrVendorSFName...
            }//foreach(CVSFInfo i_hVSFInfo..)
            return l_hStrSoftphoneID;
        }//public static string getSoftphoneID(...)

        ///<summary>This function returns the softphone ID which is connected to the socket.
        /// </summary>
        ///<param name="f_hClientSocket">Socket reference</param>
        ///<param name="f_hlstRegisteredSF">List of registered softphones.</param>
        ///<remarks>This function returns the softphone ID which is connected to the socket.</remarks>
        ///<returns> string Softphone ID</returns>
        public static string getSoftphoneID( Socket f_hClientSocket, 
                                             List<CVSFInfo> f_hlstRegisteredSF)
        {
            string l_hStrSoftphoneID = null;
            CVSFInfo l_hVSFInfo = null;
            Socket l_hClientSocketFromVSF = null;
            CSocketVSFInfo l_hSocketVSFInfo = null;

            l_hClientSocketFromVSF = null;
            l_hStrSoftphoneID = string.Empty;

            // A null socket, a null list and an empty list all give an empty ID, the same value as
            // "not found".
            if (    (null == f_hClientSocket) 
                 || (null == f_hlstRegisteredSF))
            {
                return l_hStrSoftphoneID;
            }

            if (f_hlstRegisteredSF.Count <= 0)
            {
                return l_hStrSoftphoneID;
            }

            foreach (CVSFInfo i_hVSFInfo in f_hlstRegisteredSF)
            {
                l_hVSFInfo = i_hVSFInfo;
                
                // Only socket-based softphones carry a client socket, so other types are skipped.
                // Socket does not override Equals, so this compares object identity, and the
                // caller must pass the same Socket instance that registered.
                if (VSFSourceType.SOURCE_TYPE_SOCKET == l_hVSFInfo.GetVSFType())
                {
                    l_hSocketVSFInfo = l_hVSFInfo as CSocketVSFInfo;
                    l_hClientSocketFromVSF = l_hSocketVSFInfo.getClientSocket();
                    if( l_hClientSocketFromVSF.Equals(f_hClientSocket))
                    {
                        l_hStrSoftphoneID = l_hVSFInfo.getSoftphoneID();
                        break;
                    }

                }//if(VSFTYPE_SOCKET...

            }//foreach(VSFInfo i_hVSFInfo..

            return l_hStrSoftphoneID;

        }//public static string getSoftphoneID(...)

        ///<summary>Returns softphone info object from the given ID.</summary>
        ///<param name="f_hStrSFID">softphone ID</param>
        ///<param name="f_hlstRegisteredSF">List of registered softphones.</param>
        ///<remarks>Fn. returns softphone info object from the given ID.</remarks>
        ///<returns> CVSFInfo Softphone info object corresponding to the ID.</returns>
        public static CVSFInfo getSoftphoneFromID( string f_hStrSFID, 
                                            List<CVSFInfo> f_hlstRegisteredSF)
        {
            CVSFInfo l_hSFInfo = null;
            CVSFInfo l_hVSFInfo = null;

            l_hVSFInfo = null;
            l_hSFInfo = null;

            // == compares IDs ordinally. No match gives null, and a null list throws.
            foreach (CVSFInfo i_hVSFInfo in f_hlstRegisteredSF)
            {
                l_hVSFInfo = i_hVSFInfo;
                if (l_hVSFInfo.getSoftphoneID() == f_hStrSFID)
                {
                    l_hSFInfo = l_hVSFInfo;
                    break;
                }//if (l_hVSFInfo.getSoftphoneID() == f_hStrSFID)
            }//foreach(CVSFInfo i_hVSFInfo..)
            return l_hSFInfo;
        }//public static CVSFInfo getSoftphoneFromID(...)

        ///<summary>This function returns the index corresponding to the softphone object with the given ID.</summary>
        ///<param name="f_hStrSFID">softphone ID</param>
        ///<param name="f_hlstRegisteredSF">List of registered softphones.</param>
        ///<remarks>This function returns the index corresponding to the softphone object with the given ID.</remarks>
        ///<returns> int Index corresponding to the softphone object with the given ID.</returns>
        public static int getSoftphoneIndexFromID(  string f_hStrSFID, 
                                                    List<CVSFInfo> f_hlstRegisteredSF)
        {
            int l_iCount = 0;
            int l_iSFIndex = 0;
            CVSFInfo l_hSFInfo = null;
            
            // -1 means not found, and removeSoftphoneFromList checks for a negative index before
            // using it.
            l_iSFIndex = -1;
            l_iCount = 0;

            for( l_iCount = 0; l_iCount<f_hlstRegisteredSF.Count; l_iCount++)
            {
                l_hSFInfo = f_hlstRegisteredSF[l_iCount];
                if( 0 == string.Compare( l_hSFInfo.getSoftphoneID(), f_hStrSFID))
                {
                    l_iSFIndex = l_iCount;
                    break;
                }//if( 0 == string.Compare(l_hSFInfo.getSoftphoneID(), f_hStrSFID)
            }//for( l_iCount = 0; l_iCount...

            return l_iSFIndex;
        }//public static int getSoftphoneIndexFromID(string f_hStrSFID..

        ///<summary>This function returns softphone ID not connected to HSU.
        ///</summary>
        ///<param name="f_hlstRegisteredSF">List of registered softphones.</param>
        ///<remarks> This function returns softphone ID not connected to HSU.
        ///</remarks>
        ///<returns> string ID not connected to HSU.
        ///</returns>
        public static string getVSFIDNotConnectedToHSU(List<CVSFInfo> f_hlstRegisteredSF)
        {
            CVSFInfo l_hVSFInfo = null;
            
            // The first softphone in list order with no HSU connection wins. If every softphone is
            // connected or the list is empty, the result is an empty string.
            foreach (CVSFInfo i_hVSFInfo in f_hlstRegisteredSF)
            {
                l_hVSFInfo = i_hVSFInfo;

                if (!l_hVSFInfo.isHSUConnected())
                {
                    return l_hVSFInfo.getSoftphoneID();
                }//if(!l_hSFInfo.isHSUConnected())

            }//foreach (SFInfo i_hSFInfo..)

            return string.Empty;
        }//public static string getVSFIDNotConnectedToHSU(List<CVSFInfo>...

        ///<summary>This function returns the softphone name for the given softphone ID.</summary>
        ///<param name="f_hStrSFID">softphone ID</param>
        ///<param name="f_hlstRegisteredSF">List of registered softphones.</param>
        ///<remarks>This function returns the softphone name for the given softphone ID.</remarks>
        ///<returns> string Softphone name.</returns>
        public static string getSoftphoneNameFromID(string f_hStrSFID, List<CVSFInfo> f_hlstRegisteredSF)
        {
            CVSFInfo l_hVSFInfo = null;
            string l_hStrSoftphoneName = null;

            l_hVSFInfo = null;
            l_hStrSoftphoneName = string.Empty;

            foreach (CVSFInfo i_hVSFInfo in f_hlstRegisteredSF)
            {
                l_hVSFInfo = i_hVSFInfo;
                if (l_hVSFInfo.getSoftphoneID() == f_hStrSFID)
                {
                    l_hStrSoftphoneName = l_hVSFInfo.getSoftphoneName();
                    break;
                }
            }//foreach(CVSFInfo i_hVSFInfo..)
            return l_hStrSoftphoneName;

        }//public static string getSoftphoneNameFromID(...)

        ///<summary>This function will indicate whether a given softphone ID is a valid one or not.</summary>
        ///<param name="f_hStrSFID">Softphone ID</param>
        ///<param name="f_hlstRegisteredSF">Registered softphone info objects.</param>
        ///<remarks>This function will indicate whether a given softphone ID is a valid one or not.</remarks>
        ///<returns> bool indicating the validity of the softphone ID.</returns>
        [return: MarshalAs(UnmanagedType.U1)] 
        public static bool isValidSoftphone( string f_hStrSFID, 
                                             List<CVSFInfo> f_hlstRegisteredSF)
        {
            // True only on an exact ID match. An empty list gives false, and a null ID throws.
            foreach( CVSFInfo i_hVSFInfo in f_hlstRegisteredSF)
            {
                if( 0 == f_hStrSFID.CompareTo(i_hVSFInfo.getSoftphoneID()))
                {
                    return true;
                }
            }
            return false;
        }//public static bool isValidSoftphone(...)

        ///<summary>This function checks whether the given 3rd party softphone name is already registered.</summary>
        ///<param name="f_hStrSFName">softphone name</param>
        ///<param name="f_hlstRegisteredSF">softphone info objects</param>
        ///<returns> bool Indicates whether the given softphone name already exists or not.</returns>
        ///<remarks>This function checks whether the given 3rd party softphone name is already registered.</remarks>
        [return: MarshalAs(UnmanagedType.U1)] 
        public static bool isSoftphoneAlreadyRegistered( string f_hStrSFName, 
                                                         List<CVSFInfo> f_hlstRegisteredSF)
        {
            bool l_boStatus = false;
            string l_hStrSFID = null;

            // Registration is judged by name only. A name match whose stored ID is empty counts as
            // not registered.
            l_hStrSFID = getSoftphoneID(f_hStrSFName, f_hlstRegisteredSF);
            if (string.IsNullOrEmpty(l_hStrSFID))
            {
                l_boStatus = false;
            }
            else
            {
                l_boStatus = true;
            }

            return l_boStatus;
        }//public static bool isSoftphoneAlreadyRegistered(...)

        ///<summary>This function saves the new 3rd party softphone info object.</summary>
        ///<param name="f_hMsgBundle">object which has connect request message</param>
        ///<param name="f_nReturnCode">result of this function (adding softphone) operation</param>
        ///<param name="f_nNewSFID">generated softphone ID</param>
        ///<param name="f_hlstRegisteredSF">list for softphone info objects</param>
        ///<remarks>This function saves the new 3rd party softphone info object.</remarks>
        ///<returns> bool Result of this function (adding softphone) </returns>
        [return: MarshalAs(UnmanagedType.U1)] 
        public static bool addSoftphoneToList(CParsedMessageBundle f_hMsgBundle,
                                              ref ReturnCode f_nReturnCode,
                                              int f_nNewSFID, 
                                              List<CVSFInfo> f_hlstRegisteredSF,
                                              IVSFEventListener f_hEvtListener)
        {
            // The return code is set to success up front and not changed below, so only the bool
            // return tells whether the softphone was added.
            f_nReturnCode = ReturnCode.VSF_SUCCESS;
            CReqEstablishConnection l_hReqEstConn = f_hMsgBundle.m_hMessageObject as CReqEstablishConnection;

            // Softphone names must be unique. A second request with a registered name is refused
            // before any object is built.
            if (isSoftphoneAlreadyRegistered(l_hReqEstConn.m_hStrVendorSFName, f_hlstRegisteredSF))
            {
                return false;
            }

            CSocketVSFInfo l_hSocketVSF = new CSocketVSFInfo(   f_hEvtListener, 
																f_nNewSFID, 
																l_hReqEstConn.isMuteSupported(),
                                                                l_hReqEstConn.isRedialSupported(),
                                                                l_hReqEstConn.isOffHookSupported(),
                                                                l_hReqEstConn.isHoldSupported());
            // The socket from the connect request becomes the softphone's channel, and
            // getSoftphoneID(Socket, ...) finds the softphone again by this same instance.
            l_hSocketVSF.setAsClientSocket(f_hMsgBundle.m_hClientSocket);

            string l_hStrSFIconPath = string.Empty;
            // An empty icon path in the request falls back to the default icon for the in-memory
            // entry.
            if (!string.IsNullOrEmpty(l_hReqEstConn.m_hStrSFIconImagePath))
            {
                l_hStrSFIconPath = l_hReqEstConn.m_hStrSFIconImagePath;
            }
            else
            {
                l_hStrSFIconPath = CCommonUtilities.getDefaultIconPath();
            }

            l_hSocketVSF.setSoftphoneDetails(l_hReqEstConn.m_hStrVendorSFName, l_hStrSFIconPath);

            // The list is updated first, then the info file, which gets the icon path exactly as
            // it came in the request.
            f_hlstRegisteredSF.Add(l_hSocketVSF);

            //Save this info in file
            storeVSFInfoInFile( f_nNewSFID, 
                                l_hReqEstConn.m_hStrVendorSFName, 
                                l_hReqEstConn.m_hStrSFIconImagePath);
            return true;

        }//public static bool addSoftphoneToList(CParsedMessageBundle...

        /// <summary>
        /// The bool travels to native callers as a single byte. The bool parameters below use the
        /// same one-byte form.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe static bool addWebSoftphoneToList(   string f_hStrSFName,
                                    string f_hStrSFIconPath,
                                    [MarshalAs(UnmanagedType.U1)] bool kbMuteSupported_,
                                    [MarshalAs(UnmanagedType.U1)] bool kbRedialSupported_,
                                    [MarshalAs(UnmanagedType.U1)] bool kbHookSupported_,
                                    [MarshalAs(UnmanagedType.U1)] bool kbHoldSupported_,
                                    int f_nNewSFID, 
                                    List<CVSFInfo> f_hlstRegisteredSF,
                                    IVSFEventListener f_hEvtListener,
                                    ISFEventHandlerManager* pSFEventHandlerManager_)
        {
            string l_hStrSFIconPath = null;
            CWebVSFInfo l_hWebVSF = null;
            bool l_boRetStatus = false;
            
            l_hStrSFIconPath = null;
			// Check whether the softphone is already registered?
			// If already registered, just return false
			if (!isSoftphoneAlreadyRegistered(f_hStrSFName, f_hlstRegisteredSF))
			{
				// Reached only for an unused name. The event handler manager pointer is handed to
				// the web softphone object as given; this method neither reads nor checks it.
				l_hWebVSF = new CWebVSFInfo(f_hEvtListener,
											f_nNewSFID, 
											kbMuteSupported_,
											kbRedialSupported_,
											kbHookSupported_,
											kbHoldSupported_,
                                            pSFEventHandlerManager_);

				l_hStrSFIconPath = string.Empty;
				if( string.IsNullOrEmpty( f_hStrSFIconPath))
				{
					l_hStrSFIconPath = CCommonUtilities.getDefaultIconPath();
				}
				else
				{
					l_hStrSFIconPath = f_hStrSFIconPath;
				}

				// Here the resolved path, the default included, is what the info file stores.
				l_hWebVSF.setSoftphoneDetails(f_hStrSFName, l_hStrSFIconPath);

				f_hlstRegisteredSF.Add(l_hWebVSF);

				//Save this info in file
				storeVSFInfoInFile( f_nNewSFID, 
									f_hStrSFName, 
									l_hStrSFIconPath);
				
				l_boRetStatus = true;
			}
			return l_boRetStatus;
        }
        

        ///<summary>This function removes a given softphone info object from its list.</summary>
        ///<param name="f_hStrSoftPhoneId">Softphone ID</param>
        ///<param name="f_hlstRegisteredSF">List of softphones</param>
        ///<remarks>This function removes a given softphone info object from its list.</remarks>
        ///<returns> bool Indicating the result of the softphone removal.</returns>
        [return: MarshalAs(UnmanagedType.U1)] 
        public static bool removeSoftphoneFromList( string f_hStrSoftPhoneId,
                                             List<CVSFInfo> f_hlstRegisteredSF)
        {
            int l_iSoftPhoneIndex = 0;

            l_iSoftPhoneIndex = getSoftphoneIndexFromID( f_hStrSoftPhoneId,
                                                         f_hlstRegisteredSF);

            // An unknown ID returns false and leaves the info file untouched.
            if (l_iSoftPhoneIndex < 0)
            {
                return false;
            }

            // The list entry goes first, then the file entry. The ID must be a decimal integer
            // string, because the file is keyed by the numeric ID and Convert.ToInt32 throws on
            // anything else.
            f_hlstRegisteredSF.RemoveAt(l_iSoftPhoneIndex);

            //Update softphone info file
            removeVSFInfoFromFile(Convert.ToInt32(f_hStrSoftPhoneId));

            return true;
        }//public static bool removeSoftphoneFromList(...)

        ///<summary>This function removes a 3rd party softphone info object from its list.</summary>
        ///<param name="f_hMsgBundle">Object which contains softphone remove request</param>
        ///<param name="f_nReturnCode">Result of removing softphone info object.</param>
        ///<param name="f_hlstRegisteredSF">List of softphone info objects.</param>
        ///<remarks>This function removes a 3rd party softphone info object from its list</remarks>
        ///<returns> bool Indicates whether the softphone removal is success or not.</returns>
        [return: MarshalAs(UnmanagedType.U1)] 
        public static bool removeSoftphoneFromList( CParsedMessageBundle f_hMsgBundle,
                                                    ref ReturnCode f_nReturnCode,
                                                    List<CVSFInfo> f_hlstRegisteredSF)
        {
            CReqTerminateConnection l_hObject = null;

            f_nReturnCode = ReturnCode.VSF_SUCCESS;

            l_hObject = f_hMsgBundle.m_hMessageObject as CReqTerminateConnection;
            // The message object must be a terminate-connection request; any other type gives null
            // here.
            bool l_boRetStatus = removeSoftphoneFromList(l_hObject.m_hStrSoftPhoneId, f_hlstRegisteredSF);

            return l_boRetStatus;
        }//public static bool removeSoftphoneFromList(...)

        ///<summary>This function returns the call object corresponding to the call/conf. ID.
        ///</summary>
        ///<param name="f_hStrSFID">Softphone ID</param>
        ///<param name="f_hStrCallID">Call ID</param>
        ///<param name="f_hlstCallObj">List of call objects</param>
        ///<param name="f_hStrConfCallID">Conf. call ID</param>
        ///<remarks>This function returns the call object corresponding to the call/conf. ID.
        ///</remarks>
        ///<returns> CVSFCall The call object corresponding to the call/conf. ID.
        ///</returns>
        public static CVSFCall getCallObject(   string f_hStrSFID, 
                                                string f_hStrCallID,
                                                string f_hStrConfCallID,    // will contain value when conf. call
                                                List<CVSFCall> f_hlstCallObj)
        {
            int l_iObjectIndex = 0;
            CVSFCall l_hCallObject = null;

            if (null == f_hlstCallObj)
            {
                return null;
            }
            if (string.IsNullOrEmpty(f_hStrSFID))
            {
                return null;
            }
            // At least one of call ID and conference ID must be given.
            if (string.IsNullOrEmpty(f_hStrCallID) && string.IsNullOrEmpty(f_hStrConfCallID))
            {
                return null;
            }

            l_hCallObject = null;

            // A call ID wins when both IDs are given. The conference ID is used only when the call
            // ID is empty.
            if( !string.IsNullOrEmpty(f_hStrCallID))
            {
                l_iObjectIndex = getCallObjectIndex(f_hStrSFID, f_hStrCallID, f_hlstCallObj);
            }
            else if( !string.IsNullOrEmpty(f_hStrConfCallID))
            {
                l_iObjectIndex = getConfCallObjectIndex(f_hStrSFID, f_hStrConfCallID, f_hlstCallObj);
            }

            // Both index helpers return -1 when nothing matches, which leaves null here.
            if (l_iObjectIndex >= 0)
            {
                l_hCallObject = f_hlstCallObj[l_iObjectIndex];
            }

            return l_hCallObject;
        }//public static CVSFCall getCallObject(...)

        ///<summary>Important Note: This function returns the first call of this state.</summary>
        ///<param name="f_hlstCallObj">List of call objects</param>
        ///<param name="f_eCallState">State of the call</param>
        ///<remarks>This function returns the first call of this state.</remarks>
        ///<returns> CVSFCall The call object of the specified state. (may be incorrect)</returns>
        public static CVSFCall getCallOfThisState(List<CVSFCall> f_hlstCallObj, CallState f_eCallState)
        {
            int l_iCallIndex = 0;
            CVSFCall l_hCallObj = null;
            
            l_hCallObj = null;

            // Returns the first call in list order with this state, so other calls in the same
            // state are not seen. A null list throws here, unlike in isThereACallOfThisState.
            l_iCallIndex = get1stCallOfThisState(f_hlstCallObj, f_eCallState);
            if (l_iCallIndex >= 0)
            {
                l_hCallObj = f_hlstCallObj[l_iCallIndex];
            }
            return l_hCallObj;
        }


        ///<summary>This function returns the call object of this call ID.
        ///</summary>
        ///<param name="f_hlstCallObj">Call objects</param>
        ///<param name="f_hStrCallID">Call ID</param>
        ///<remarks>This function returns the call object of this call ID.
        ///</remarks>
        ///<returns> CVSFCall vsf call object of this call id.
        ///</returns>
        public static CVSFCall getCallWithThisID(   List<CVSFCall> f_hlstCallObj, 
                                                    string f_hStrCallID)
        {
            int l_iMaxCnt = 0;
            int l_iCount = 0;
            CVSFCall l_hCallObj = null;
            
            l_hCallObj = null;

            l_iMaxCnt = f_hlstCallObj.Count;
            // Matches either the call ID or the conference ID, across all softphones. The first
            // call in list order that matches wins, and no match gives null.
            for (l_iCount = 0; l_iCount < l_iMaxCnt; l_iCount++)
            {
                if (f_hlstCallObj[l_iCount].getCallID() == f_hStrCallID)
                {
                    return f_hlstCallObj[l_iCount];
                }
                else if (f_hlstCallObj[l_iCount].getConfCallID() == f_hStrCallID)
                {
                    return f_hlstCallObj[l_iCount];
                }
            }
            return null;
        }//public static CVSFCall getCallWithThisID(...)

        ///<summary>This function determines whether there is a call of given state.</summary>
        ///<param name="f_hlstCallObj">List of calls</param>
        ///<param name="f_eCallState">State of the call</param>
        ///<remarks>This function determines whether there is a call of given state.</remarks>
        ///<returns> bool Indicates whether there is a call of given state or not.</returns>
        [return: MarshalAs(UnmanagedType.U1)] 
        public static bool isThereACallOfThisState(List<CVSFCall> f_hlstCallObj, CallState f_eCallState)
        {
            int l_iCallIndex = 0;
            if (null == f_hlstCallObj)
            {
                return false;
            }

            l_iCallIndex = get1stCallOfThisState(f_hlstCallObj, f_eCallState);
            if (l_iCallIndex < 0)
            {
                return false;
            }
            return true;
        }//public static bool isThereACallOfThisState(...)

        ///<summary>This function determines whether there is an active outgoing call.</summary>
        ///<param name="f_hlstCallObjects">List of calls</param>
        ///<remarks>This function determines whether there is an active outgoing call.</remarks>
        ///<returns> bool Indicates whether there is an active outgoing call or not.</returns>
        [return: MarshalAs(UnmanagedType.U1)] 
        public static bool isActiveOutgoingCall(List<CVSFCall> f_hlstCallObjects)
        {
            if (null == f_hlstCallObjects)
            {
                return false;
            }
            
            foreach( CVSFCall l_hCallObj in f_hlstCallObjects)
            {
                // Any outgoing call that has not ended counts, whatever its other state.
                if ( ( CallState.STATE_ENDED != l_hCallObj.getCallState() ) && 
                    ( false == l_hCallObj.isCallIncoming() ))
                {
                    return true;
                }
            }//foreach( CVSFCall l_hCallObj in f_hlstCallObjects/..
            return false;
        }//public static bool isActiveOutgoingCall(List<CVSFCall>...

        ///<summary>This function sends the call event to particular softphone.</summary>
        ///<param name="f_hStrCallEvent">Type of call event.</param>
        ///<param name="f_hStrSFID">Softphone id.</param>
        ///<param name="f_hStrCallID">Call id.</param>
        ///<param name="f_boIsConfCall">Conf. call Indication.</param>
        ///<param name="f_hStrConfID">Conf. call id.</param>
        ///<param name="f_hlstRegisteredSF">List of registered softphones.</param>
        ///<param name="f_hStrHSPath">Path of the headset the event comes from.</param>
        ///<returns>boolean Indicates whether sending call event success or not.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool sendCallEvent(   string f_hStrCallEvent, 
                                            string f_hStrSFID, 
                                            string f_hStrCallID,
                                            [MarshalAs(UnmanagedType.U1)] bool f_boIsConfCall,
                                            string f_hStrConfID,
                                            List<CVSFInfo> f_hlstRegisteredSF, 
                                            string f_hStrHSPath)
        {
            bool l_boRetStatus;

            // The event name and softphone ID are required, plus at least one of call ID and
            // conference ID. Otherwise this returns false without contacting the softphone.
            if ((string.IsNullOrEmpty(f_hStrCallEvent)) || (string.IsNullOrEmpty(f_hStrSFID)))
            {
                return false;
            }

            if ((string.IsNullOrEmpty(f_hStrCallID)) && (string.IsNullOrEmpty(f_hStrConfID)))
            {
                return false;
            }

            if (null == f_hlstRegisteredSF)
            {
                return false;
            }
            
            l_boRetStatus = false;
            //Fetch the softphone info object
            CVSFInfo l_hSFInfo = getSoftphoneFromID(f_hStrSFID, f_hlstRegisteredSF);
               
            // The event name must match one of the names below exactly; any other name leaves the
            // result false.
            if (0 == f_hStrCallEvent.CompareTo("EvtInCallAccepted"))
            {
                l_boRetStatus = l_hSFInfo.SendInCallAccepted(f_hStrSFID, f_hStrCallID, f_hStrHSPath);
            }
            else if (0 == f_hStrCallEvent.CompareTo("EvtInCallRejected"))
            {
                l_boRetStatus = l_hSFInfo.SendInCallRejected(f_hStrSFID, f_hStrCallID, f_hStrHSPath);
            }
            else if (0 == f_hStrCallEvent.CompareTo("EvtCallEnded"))
            {
				string l_hStrCallID;
				// For a conference, the end event carries the conference ID in place of the call
				// ID.
				if( f_boIsConfCall)
				{
					l_hStrCallID = f_hStrConfID;
				}
				else
				{
					l_hStrCallID = f_hStrCallID;
				}
                l_boRetStatus = l_hSFInfo.SendCallEndEvent(f_boIsConfCall, l_hStrCallID, f_hStrHSPath);
            }
            else if (0 == f_hStrCallEvent.CompareTo("EvtCallOnHold"))
            {
                // Hold and resume always pass the call ID, also for conference calls.
                l_boRetStatus = l_hSFInfo.SendCallHoldEvent(f_hStrCallID, f_hStrHSPath);
            }
            else if (0 == f_hStrCallEvent.CompareTo("EvtHeldCallResumed"))
            {
                l_boRetStatus = l_hSFInfo.SendCallResumeEvent(f_hStrCallID, f_hStrHSPath);
            }
			return l_boRetStatus;
        }//public static bool sendCallEvent(...)

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool endAllActiveStateCalls(  List<CVSFCall> f_hlstCallObj,
                                                    List<CVSFInfo> f_hlstRegisteredSF)
        {
            CVSFCall l_hCallObject = null;
            int l_iCount = 0;
            string l_hStrMessage = null;

            l_hCallObject = null;
            l_iCount = 0;
            l_hStrMessage = string.Empty;

            // The index moves on only when the current call is kept. Remove shifts the next call
            // into the same slot, so stepping on after a removal would skip it. With [A ended, B
            // in call, C], A is kept and the index becomes 1. B is then removed, C moves into slot
            // 1, and C is checked next.
            while (f_hlstCallObj.Count > l_iCount)
            {
                l_hCallObject = f_hlstCallObj[l_iCount];
                // A call ends here if it is in the in-call state, or if it is outgoing and not yet
                // ended. Incoming calls in any other state stay in the list.
                if ( (CallState.STATE_INCALL == l_hCallObject.getCallState()) ||
                  ((false == l_hCallObject.isCallIncoming()) && (CallState.STATE_ENDED != l_hCallObject.getCallState())))
                {
                    // Conference calls are reported by their conference ID. Plain calls pass an
                    // empty conference ID, and sendCallEvent then uses the call ID.
                    if (l_hCallObject.isConferenceCall())
                    {
                        // The send result is not checked. The call leaves the list whether or not
                        // the softphone accepted the event.
                        sendCallEvent(  "EvtCallEnded",
                                        l_hCallObject.getSoftphoneID(),
                                        l_hCallObject.getCallID(),
                                        true,
                                        l_hCallObject.getConfCallID(),
                                        f_hlstRegisteredSF,
                                        l_hStrMessage);
                    }
                    else
                    {
                        sendCallEvent(  "EvtCallEnded",
                                        l_hCallObject.getSoftphoneID(),
                                        l_hCallObject.getCallID(),
                                        false,
                                        string.Empty,
                                        f_hlstRegisteredSF,
                                        l_hStrMessage);
                    }
                    f_hlstCallObj.Remove(l_hCallObject);
                }//if (CallState.STATE_INCALL == l_hCallObject.getCallState()...
                else
                {
                    l_iCount++;
                }
            }
            // Always returns true, also for an empty list.
            return true;
        }//public static bool endAllActiveStateCalls(...)

        ///<summary>This function gets the Mute status of all registered VSF's.</summary>
        ///<param name="f_hlstRegisteredSF">The list of registered VSFTelephony</param>
        ///<remarks>This function gets the Mute status of all registered VSF's.</remarks>
        ///<returns> boolean denotes the Mute status of Vendor Soft Phone,Returns True if Muted else false.</returns>
        [return: MarshalAs(UnmanagedType.U1)] 
        public static bool getAllVSFMuteStatus( List<CVSFInfo> f_hlstRegisteredSF)
        {
            bool l_boMuteStatus = false;
            int l_MuteStatus;
            CVSFInfo l_hCVSFTelephony = null;

            if (null == f_hlstRegisteredSF)
            {
                return false;
            }

            l_boMuteStatus = false;

            foreach (CVSFInfo i_hCVSFTelephony in f_hlstRegisteredSF)
            {
                l_hCVSFTelephony = i_hCVSFTelephony;
                // Once one softphone reports muted, the flag stays set for the rest of the loop.
                // The result is therefore true if any registered softphone is muted, and false for
                // an empty list. Three softphones reporting false, true, false give true.
                if( (false == l_boMuteStatus) && (false == l_hCVSFTelephony.getMuteStatus()))
                {
                    l_MuteStatus = 0;
                }
                else
                {
                    l_MuteStatus = 1;
                }

                l_boMuteStatus = ( 1 == l_MuteStatus);
            }//foreach( VSFTelephony l_hCVSFTelephony/..
            return l_boMuteStatus;
        }//public static bool getAllVSFMuteStatus(...)

        ///<summary>This function to Set Mute Status in the Vendor Soft Phone</summary>
        ///<param name="f_hStrSFID">The Softphone ID</param> 
        ///<param name="f_hlstRegisteredSF">The list of registered VSFTelephony</param>
        ///<param name="f_boMuteStatus">The value to be set true or false.</param>
        ///<remarks>This function to Set Mute Status in the Vendor Soft Phone.</remarks>
        public static void setVSFMuteStatus(    string f_hStrSFID, 
                                                List<CVSFInfo> f_hlstRegisteredSF, 
                                                [MarshalAs(UnmanagedType.U1)] bool f_boMuteStatus)
        {
            CVSFInfo l_hVSFInfo = null;

            l_hVSFInfo = getSoftphoneFromID(f_hStrSFID, f_hlstRegisteredSF);

            if (null == l_hVSFInfo)
            {
                return;
            }

            // Mute is set only on softphones that support it. An unknown ID or missing mute
            // support is ignored without any report.
            if( false != l_hVSFInfo.isMuteSupported())
            {
                l_hVSFInfo.setMuteStatus(f_boMuteStatus);
            }
        }//public static void setVSFMuteStatus(...)

        ///<summary>This function will indicate whether the currently implemented SDK interface is acceptable to HSU or not.</summary>
        ///<remarks>This function will indicate whether the currently implemented SDK interface is acceptable to HSU or not.</remarks>
        ///<returns> bool indicating the acceptance by HSU.</returns>
        [return: MarshalAs(UnmanagedType.U1)] 
        public static bool isSDKSupportedByHSU()
        {
            string l_hStrHSUVersion = null;
            string l_hStrSDKSupportedHSUVersion = null;

            l_hStrHSUVersion = getCurrentHSUVersion();
            l_hStrSDKSupportedHSUVersion = getSupportedHSUVersion();

            // A missing or empty installed version counts as supported, so the SDK runs when the
            // HSU version entry is absent.
            if (string.IsNullOrEmpty(l_hStrHSUVersion))
            {
                return true;
            }

            // A result below zero means the installed HSU is older than the minimum the SDK asks
            // for; equal or newer passes. Installed "2.3" against minimum "2.4" gives false.
            // "2.10" against "2.4" gives true.
            int l_iVersionCompareResult = compareVersions(l_hStrHSUVersion, l_hStrSDKSupportedHSUVersion);

            if( l_iVersionCompareResult < 0)
            {
                //HSU version is less than the version asked by SDK.
                return false;
            }

            return true;
        }//public static bool isSDKSupportedByHSU()

        ///<summary>This function returns the current version of installed SDK.</summary>
        ///<remarks>This function returns the current version of installed SDK.</remarks>
        ///<returns> string Curent version of installed SDK.</returns>
        public static string getCurrentVersionOfSDK()
        {
            string l_hStrSFSDKRegKey = null;
            string l_hStrCurrentVersion = null;

            l_hStrSFSDKRegKey = null;
            l_hStrCurrentVersion = "";

            // A missing key or value gives an empty or null string, not a version.
            l_hStrSFSDKRegKey = string.Format("{0}{1}", CSDKStringDefines.PELTEZA_REGISTRY_KEY_PATH, CSDKStringDefines.SFSDK_CONFIGS_REGISTRY_KEY_PATH);

            getValueFromRegistry(   l_hStrSFSDKRegKey, 
                                    CSDKStringDefines.SFSDK_REGISTRY_KEY_CURRENT_VERSION, 
                                    ref l_hStrCurrentVersion);
            
            return l_hStrCurrentVersion;
        }//public static string getCurrentVersionOfSDK()

        ///<summary>This function gets the Port number for Core from .pds file.</summary>
        ///<remarks>This function gets the Port number for Core using CSDKDataManager.</remarks>
        ///<returns> int Port Number for core.</returns>
        public static int getPortNumberForCore()
        {
            CSDKDataManager l_hSDKDataManager = null;

            l_hSDKDataManager = CSDKDataManager.getInstance();
            // read() runs on every call before the field is taken, so the port comes from the data
            // as read now, not from an earlier call.
            l_hSDKDataManager.read();

            int l_nPortNumber = l_hSDKDataManager.m_hAppPDSData.m_nXMLMsgListenerPort;
            return l_nPortNumber;
        }

        ///<summary>This function modifies the Port number in the .pds file.</summary>
        ///<remarks>This function modifies the Port number in the .pds file for Core using CSDKDataManager.</remarks>
        public static void modifyPortNumberInPDS(int f_nPortNumber)
        {
            CSDKDataManager l_hSDKDataManager = CSDKDataManager.getInstance();
            l_hSDKDataManager.read();
            int l_PortNumber = l_hSDKDataManager.m_hAppPDSData.m_nXMLMsgListenerPort;
            // The settings file is written only when the stored port differs from the requested
            // one, so an unchanged port causes no write.
            if (l_PortNumber != f_nPortNumber)
            {
                l_hSDKDataManager.m_hAppPDSData.m_nXMLMsgListenerPort = f_nPortNumber;
                l_hSDKDataManager.write(CSDKPDSStrings.PDS_XML_MSG_LISTENER_PORT, (object)f_nPortNumber);
            }
        }

       

        ///<summary>This function returns the name of the Exception log file.</summary>
        ///<remarks>This function returns the name of the Exception log file.</remarks>
        ///<returns> string Name of the Exception log file.</returns>
        public static string getExceptionLogFileName()
        {
            string l_hStrLogsFolderLocn = null;
            string l_hExceptionLogFileName = null;
            
            l_hStrLogsFolderLocn = CCommonUtilities.getLogsFolder();
            // The folder is created here so that opening the log file later does not fail on a
            // missing directory.
            if (!System.IO.Directory.Exists(l_hStrLogsFolderLocn))
            {
                System.IO.Directory.CreateDirectory(l_hStrLogsFolderLocn);
            }

            l_hExceptionLogFileName = null;
            // Only the path is built; the log file itself is not created here.
            l_hExceptionLogFileName = string.Format("{0}\\Exception.log", l_hStrLogsFolderLocn);
            return l_hExceptionLogFileName;
        }//public static string getExceptionLogFileName()

        ///<summary>This function returns the setting of logging from .pds file</summary>
        ///<remarks>This function returns the setting of logging from .pds file</remarks>
        ///<returns> bool Status of logging.</returns>
        [return: MarshalAs(UnmanagedType.U1)] 
        public static bool getLoggingSetting()
        {
            CSDKDataManager l_hSDKDataManager = null;

            l_hSDKDataManager = CSDKDataManager.getInstance();
            l_hSDKDataManager.read();

            bool l_boLogEntriesToFile = l_hSDKDataManager.m_hAppPDSData.m_boLogEntriesToFile;
            return l_boLogEntriesToFile;
        }//public static bool getLoggingSetting()

        ///<summary>This function sends listener object closed message to all socket connections.</summary>
        ///<param name="l_hSocket">Socket object.</param>
        ///<param name="f_hStrReason">Reason for closing the listener.</param>
        ///<remarks>This function sends listener object closed message to all socket connections.</remarks>
        ///<returns> byte[] The converted listener object closed event message string.</returns>
        public static byte[] sendListenerClosedEvent(Socket l_hSocket, string f_hStrReason)
        {
            CEvtListenerClosed l_hListenerClosedObj = null;
            byte[] l_hMessageBytes = null;
            byte[] l_hStrResMessage = null;
            string l_hStrListenerClosedMsg = null;

            l_hListenerClosedObj = null;
            l_hMessageBytes = null;
            l_hStrResMessage = null;
            l_hStrListenerClosedMsg = string.Empty;

            //Create EvtListenerClosed object
            l_hListenerClosedObj = new CEvtListenerClosed();
            // Only the event bytes are built here; sending them is left to the caller.
            l_hListenerClosedObj.setReason(f_hStrReason);

            l_hMessageBytes = l_hListenerClosedObj.getMessageString();

            l_hStrResMessage = l_hMessageBytes;

            return l_hStrResMessage;
        }//public static byte[] sendListenerClosedEvent(...)

        ///<summary>This function notifies the user that HSU is not supported</summary>
        ///<remarks>This function notifies the user that HSU is not supported</remarks>
        public static void showHSUNotSupportedMsg()
        {
            string l_hStrMessage = null;
            string l_hStrCaption = null;

            l_hStrMessage = null;
            l_hStrCaption = null;

            l_hStrMessage = CSDKStringDefines.SDK_NOT_SUPPORTED_BY_HSU_VERSION_MESSAGE;
            l_hStrCaption = CSDKStringDefines.SDK_APPLICATION_NAME;

            // DefaultDesktopOnly shows the box on the active desktop with no owner window, so it
            // can appear when the application has no visible form. The call blocks until the user
            // presses OK.
            MessageBox.Show( l_hStrMessage, 
                             l_hStrCaption, 
                             MessageBoxButtons.OK,
                             MessageBoxIcon.Asterisk,
                             MessageBoxDefaultButton.Button1,
                             MessageBoxOptions.DefaultDesktopOnly,
                             false);
        }

        ///<summary>This function returns the list of supported VID</summary>
        ///<remarks>This function returns the list of supported VID</remarks>
        ///<returns> string List of Supported VID</returns>
        public static List<string> getListOfSupportedVID()
        {
            CSDKDataManager l_hSDKDataManager = null;
            List<string> l_hlstStrSuppVID = null;

            l_hSDKDataManager = CSDKDataManager.getInstance();
            l_hSDKDataManager.read();

            l_hlstStrSuppVID = l_hSDKDataManager.m_hAppPDSData.m_hlstStrVIDSupportedHS;

            return l_hlstStrSuppVID;
        }//public List<string> getListOfSupportedVID()

        public static List<string> getAMSupportedHS()
        {
            CSDKDataManager l_hSDKDataManager = null;
            List<string> l_hlstAMSuppVID = null;

            l_hSDKDataManager = CSDKDataManager.getInstance();
            l_hSDKDataManager.read();

            l_hlstAMSuppVID = l_hSDKDataManager.m_hAppPDSData.m_hlstAMSupportedHS;

            return l_hlstAMSuppVID;
        }//public List<string> getAMSupportedHS()

        ///<summary>This function returns the name of the file where the installation details of 3rd party softphones are stored.</summary>
        ///<remarks>This function returns the name of the file where the installation details of 
        ///											3rd party softphones are stored.</remarks>
        ///<returns> string Name of the file where the installation details of 3rd party softphones are stored.</returns>
        public static string getVSFInfoFileName()
        {
            string l_hStrVSFInfoFileName = null;

            // The install folder already ends in a backslash, so the result has a double backslash
            // before the file name, which Windows path handling accepts. This call also creates
            // the folder as a side effect.
            l_hStrVSFInfoFileName = string.Format("{0}\\{1}", getHSUInstallLocation(), CSDKStringDefines.VSF_INFO_FILENAME);

            return l_hStrVSFInfoFileName;
        }//public static string getVSFInfoFileName()

        ///<summary>This function sends the device change to the particular software phone.</summary>
        ///<param name="f_hStrCallEvent">String that holds event type.</param>
        ///<param name="f_hStrSFID">String that holds the Softphone id.</param>
        ///<param name="f_hStrCallID">Hold the call ID.</param>
        ///<param name="f_boIsConfCall">Holds the conference call indication.</param>
        ///<param name="f_hStrConfID">Holds the conference call ID.</param>
        ///<param name="f_hlstRegisteredSF">List that holds the Softphone information objects.</param>
        ///<param name="f_hStrMessage">String that holds the device change message string.</param>
        ///<param name="f_hHeadset">Headset info object that holds the device change info.</param>
        ///<remarks>This function sends the device change to the particular software phone.</remarks>
        ///<returns> bool Returns True if send device change is success.</returns>
        [return: MarshalAs(UnmanagedType.U1)] 
        public static bool sendCallEventForDevChange(   string f_hStrCallEvent, 
                                                        string f_hStrSFID, 
                                                        string f_hStrCallID,
                                                        [MarshalAs(UnmanagedType.U1)] bool f_boIsConfCall,
                                                        string f_hStrConfID,
                                                        List<CVSFInfo> f_hlstRegisteredSF,
                                                        ref string f_hStrMessage, 
                                                        CHeadsetInfo f_hHeadset)
        {
            CVSFInfo l_hSFInfo = null;
            bool l_boRetStatus = false;
            byte[] l_hByTempMsg = null;

            l_hByTempMsg = null;

            if( (string.IsNullOrEmpty(f_hStrCallEvent)) || (string.IsNullOrEmpty(f_hStrSFID)))
            {
                return false;
            }

            if ((string.IsNullOrEmpty(f_hStrCallID)) && (string.IsNullOrEmpty(f_hStrConfID)))
            {
                return false;
            }

            if (null == f_hlstRegisteredSF)
            {
                return false;
            }

            //Fetch the softphone info object
            l_hSFInfo = getSoftphoneFromID(f_hStrSFID, f_hlstRegisteredSF);

            l_boRetStatus = false;
            // The device-change variants pass the headset's USB path, and the accept event also
            // passes the headset name. Any other event name gives false.
            if (0 == f_hStrCallEvent.CompareTo("EvtInCallAcceptedOnOffhook"))
            {
                l_boRetStatus = l_hSFInfo.SendInCallAcceptOnOffHookEvent(f_hStrCallID, 
                                                                         f_hHeadset.m_hStrUSBHSPath, 
                                                                         f_hHeadset.m_hStrHSName);
            }
            else if (0 == f_hStrCallEvent.CompareTo("EvtCallOnHold"))
            {
                l_boRetStatus = l_hSFInfo.SendCallHoldEvent(f_hStrCallID, f_hHeadset.m_hStrUSBHSPath);
            }
            else if (0 == f_hStrCallEvent.CompareTo("EvtHeldCallResumed"))
            {
                l_boRetStatus = l_hSFInfo.SendCallResumeEvent(f_hStrCallID, f_hHeadset.m_hStrUSBHSPath);
            }

            return l_boRetStatus;
        }//public static bool sendCallEventForDevChange(...)

        ///<summary>This function has the single call to read all the PDS data.</summary>
        ///<param name="f_hPortNumber">The Port Number.</param>
        ///<param name="f_boLogSetting">Whether to log or not.</param>
        ///<param name="f_hlstVIDSupportedHS">List of VID Supported Headsets.</param>
        ///<param name="f_hlstAMSupportedHS">List of AM Supported Headsets.</param>
        ///<remarks>This function reads all the PDS values from the file.</remarks>
        public static void getAllDataFromPDSFile(   ref int f_hPortNumber, 
                                                    ref bool f_boLogSetting, 
                                                    ref List<string> f_hlstVIDSupportedHS, 
                                                    ref List<string> f_hlstAMSupportedHS,
                                                    ref bool bEnableSENTAF)
        {
            CSDKDataManager l_hSDKDataManager = CSDKDataManager.getInstance();
            // One read() serves all five values, while the single-value getters each read again.
            l_hSDKDataManager.read();
            f_hPortNumber = l_hSDKDataManager.m_hAppPDSData.m_nXMLMsgListenerPort;
            f_boLogSetting = l_hSDKDataManager.m_hAppPDSData.m_boLogEntriesToFile;
            f_hlstVIDSupportedHS = l_hSDKDataManager.m_hAppPDSData.m_hlstStrVIDSupportedHS;
            f_hlstAMSupportedHS = l_hSDKDataManager.m_hAppPDSData.m_hlstAMSupportedHS;
            bEnableSENTAF = l_hSDKDataManager.m_hAppPDSData.m_bEnableSENTAF;
        }//public static void getAllDataFromPDSFile(...)

        #endregion

        #region Private functions

        ///<summary>This function returns the index of the call object given softphone ID and the call id.
        ///</summary>
        ///<param name="f_hStrSFID">SOftphone ID</param>
        ///<param name="f_hStrCallID">Call ID</param>
        ///<param name="f_hlstCallObj">List of call objects</param>
        ///<remarks>Softphone ID and call ID should not be NULL</remarks>
        ///<returns> int index of the object in call objects.
        ///</returns>
        private static int getCallObjectIndex(  string f_hStrSFID, 
                                                string f_hStrCallID,
                                                List<CVSFCall> f_hlstCallObj)
        {
            int l_iCount = 0;
            int l_iCallObjectIndex = 0;
            CVSFCall l_hCallObject = null;

            l_iCallObjectIndex = -1;
            if (null == f_hlstCallObj)
            {
                return l_iCallObjectIndex;
            }

            if ( (string.IsNullOrEmpty(f_hStrSFID)) || (string.IsNullOrEmpty(f_hStrCallID)) )
            {
                return l_iCallObjectIndex;
            }

            int l_iCallObjectMaxCnt = f_hlstCallObj.Count;

            for (l_iCount = 0; l_iCount < l_iCallObjectMaxCnt; l_iCount++)
            {
                l_hCallObject = f_hlstCallObj[l_iCount];
                
                // Softphone ID and call ID must both match, because the same call ID under another
                // softphone is a different call.
                if (0 != f_hStrSFID.CompareTo(l_hCallObject.getSoftphoneID()))
                {
                    continue;
                }

                if (0 != f_hStrCallID.CompareTo(l_hCallObject.getCallID()))
                {
                    continue;
                }

                l_iCallObjectIndex = l_iCount;
                
                break;
            }//for( l_iCount = 0; l_iCount < l_iCallObjectMaxCnt; l_iCount++)
            
            return l_iCallObjectIndex;

        }//private static int getCallObjectIndex(...)

        ///<summary>This function returns the index of the call object given softphone ID and the call id.
        ///</summary>
        ///<param name="f_hStrSFID">SOftphone ID</param>
        ///<param name="f_hStrConfCallID">Call ID</param>
        ///<param name="f_hlstCallObj">List of call objects</param>
        ///<remarks>Softphone ID and call ID should not be NULL</remarks>
        ///<returns> int index of the object in call objects.
        ///</returns>
        private static int getConfCallObjectIndex(  string f_hStrSFID, 
                                                    string f_hStrConfCallID,
                                                    List<CVSFCall> f_hlstCallObj)
        {
            int l_iCount = 0;
            int l_iCallObjectIndex = 0;
            CVSFCall l_hCallObject = null;

            l_iCallObjectIndex = -1;
            if (null == f_hlstCallObj)
            {
                return l_iCallObjectIndex;
            }

            if ( (string.IsNullOrEmpty(f_hStrSFID)) || (string.IsNullOrEmpty(f_hStrConfCallID)) )
            {
                return l_iCallObjectIndex;
            }

            for (l_iCount = 0; l_iCount < f_hlstCallObj.Count; l_iCount++)
            {
                l_hCallObject = f_hlstCallObj[l_iCount];
                
                // Only conference calls are considered, so a plain call is skipped even if its
                // conference ID field matches.
                if (!l_hCallObject.isConferenceCall())
                {
                    continue;
                }

                if (0 != f_hStrSFID.CompareTo(l_hCallObject.getSoftphoneID()))
                {
                    continue;
                }

                if (0 != f_hStrConfCallID.CompareTo(l_hCallObject.getConfCallID()))
                {
                    continue;
                }

                l_iCallObjectIndex = l_iCount;
                
                break;

            }//for( l_iCount = 0; l_iCount < f_hlstCallObj.Count; l_iCount++)
            
            return l_iCallObjectIndex;

        }//private static int getConfCallObjectIndex(...)

        ///<summary>This function returns the first call of this state.</summary>
        ///<param name="f_hlstCallObj">Call objects</param>
        ///<param name="f_eCallState">Call state</param>
        ///<remarks>This function returns the first call of this state.
        ///Important Note: This function returns the first call of this state.</remarks>
        ///<returns> int Index of the first call of the specified state.</returns>
        private static int get1stCallOfThisState(List<CVSFCall> f_hlstCallObj, CallState f_eCallState)
        {
            int l_iMaxCnt = 0;
            int l_iCount = 0;
            int l_iCallIndex = 0;
            CVSFCall l_hCallObj = null;
            
            l_iCallIndex = -1;

            // The count is taken once before the loop, so the list must not change while it runs.
            l_iMaxCnt = f_hlstCallObj.Count;
            for (l_iCount = 0; l_iCount < l_iMaxCnt; l_iCount++)
            {
                l_hCallObj = f_hlstCallObj[l_iCount];
                if (f_eCallState == l_hCallObj.getCallState())
                {
                    l_iCallIndex = l_iCount;
                    break;
                }
            }
            return l_iCallIndex;

        }//private static int get1stCallOfThisState(...)

        ///<summary>This function returns the current version of installed HSU.</summary>
        ///<remarks>This function returns the current version of installed HSU.
        ///</remarks>
        ///<returns> string Curent version of installed HSU.</returns>
        private static string getCurrentHSUVersion()
        {
            string l_hStrHSURegKey = null;
            string l_hStrCurrentVersion = null;

            l_hStrHSURegKey = null;
            l_hStrCurrentVersion = "1.0";
            l_hStrHSURegKey = string.Format("{0}{1}", CSDKStringDefines.PELTEZA_REGISTRY_KEY_PATH, CSDKStringDefines.HSU_CONFIGS_REGISTRY_KEY_PATH);

            getValueFromRegistry(   l_hStrHSURegKey, 
                                    CSDKStringDefines.HSU_REGISTRY_KEY_CURRENT_VERSION, 
                                    ref l_hStrCurrentVersion);
            
            return l_hStrCurrentVersion;
        }//private static string getCurrentHSUVersion(...)

        ///<summary>This function returns the HSU version supported by the SDK.</summary>
        ///<remarks>This function returns the currently supported version of HSU by this SDK.</remarks>
        ///<returns> string Supported Version of HSU.</returns>
        private static string getSupportedHSUVersion()
        {
            string l_hStrSFSDKRegKey = null;
            string l_hStrSDKSupportedHSUVersion = null;

            l_hStrSFSDKRegKey = null;
            l_hStrSDKSupportedHSUVersion = "1.0";

            l_hStrSFSDKRegKey = string.Empty;

            string l_hExecutablePath = String.Empty;
            l_hExecutablePath = Application.ExecutablePath;
            // Where the minimum HSU version is read depends on the folder the executable runs
            // from. A path containing that folder name reads from the alternate key; any other
            // path reads from the SDK configuration key.
            if(l_hExecutablePath.Contains(CSDKStringDefines.SDK_FOR_VXME_FOLDER_NAME))
            {
                l_hStrSFSDKRegKey = string.Format("{0}{1}", CSDKStringDefines.REGISTRY_KEY_CISCO_UNI_COMM, CSDKStringDefines.REGISTRY_KEY_PELTEZA_PLI_FOR_VXME);
            }
            else
            {
                l_hStrSFSDKRegKey = string.Format("{0}{1}", CSDKStringDefines.PELTEZA_REGISTRY_KEY_PATH, CSDKStringDefines.SFSDK_CONFIGS_REGISTRY_KEY_PATH);
            }

            getValueFromRegistry(   l_hStrSFSDKRegKey, 
                                    CSDKStringDefines.SFSDK_REGISTRY_KEY_MIN_HSU_VERSION_SUPPORTED, 
                                    ref l_hStrSDKSupportedHSUVersion);
            
            return l_hStrSDKSupportedHSUVersion;
        }//private static string getSupportedHSUVersion()

        ///<summary>This function gets the value for the given registry sub key</summary>
        ///<param name="f_hStrRegKeyPath">Registry key path</param>
        ///<param name="f_hStrRegKey">Registry sub key</param>
        ///<param name="f_hStrValue">Value of the registry string</param>
        ///<remarks>This function returns the value for the given registry key.</remarks>
        ///<returns> bool Indicates whether the fetch is success or not.</returns>
        [return: MarshalAs(UnmanagedType.U1)] 
        private static bool getValueFromRegistry(   string f_hStrRegKeyPath, 
                                                    string f_hStrRegKey, 
                                                    ref string f_hStrValue)
        {
            RegistryKey l_hRegistryKey = null;
            RegistryKey l_hRegistryValue = null;
            // The out value is reset first, which gives three outcomes. A missing key leaves it
            // empty and returns false. A missing value leaves it null and returns true. A failed
            // read leaves the exception text and returns false.
            f_hStrValue = string.Empty;
            bool l_boRetStatus = true;

            l_hRegistryKey = null;
            l_hRegistryValue = null;

            try
            {
                string l_hStrValue = "";
                // Reads under HKEY_LOCAL_MACHINE only, so the path is relative to that hive.
                l_hRegistryKey = Registry.LocalMachine;

                l_hRegistryValue = l_hRegistryKey.OpenSubKey(f_hStrRegKeyPath);
                if (null != l_hRegistryValue)
                {
                    object l_hvalue = l_hRegistryValue.GetValue(f_hStrRegKey);
                    // A registry value of a non-string type makes this cast throw, which lands in
                    // the catch below.
                    l_hStrValue = (string)l_hvalue;
                    f_hStrValue = l_hStrValue;
                }
                else
                {
                    l_boRetStatus = false;
                }
            }
            catch (Exception l_hException)
            {
                f_hStrValue = l_hException.Message;
                l_boRetStatus = false;
            }
            finally
            {
                if (null != l_hRegistryValue)
                {
                    l_hRegistryValue.Close();
                }

                if (null != l_hRegistryKey)
                {
                    l_hRegistryKey.Close();
                }
            }

            return l_boRetStatus;
        }//private static bool getValueFromRegistry(...)

        ///<summary>This function compares two versions passed as strings.</summary>
        ///<param name="f_hStrVersion1">Version string</param> 
        ///<param name="f_hStrVersion2">Version string</param>
        ///<remarks>This function compares two version strings.</remarks>
        ///<returns> int indicating the result of the comparison.
        ///0 indicates equal, negeative value means that f_hStrVersion1 is less than f_hStrVersion2.
        ///positive value means that f_hStrVersion1 is greater than f_hStrVersion2.</returns>
        private static int compareVersions( string f_hStrVersion1, 
                                            string f_hStrVersion2)
        {
            System.Version l_hVersion1 = null;
            System.Version l_hVersion2 = null;

            l_hVersion2 = null;
            l_hVersion1 = null;

            // Empty or null versions sort below any real version, and two empties are equal. These
            // checks also keep System.Version from being asked to parse an empty string.
            if (string.IsNullOrEmpty(f_hStrVersion1) && string.IsNullOrEmpty(f_hStrVersion2))
            {
                return 0;
            }

            if (string.IsNullOrEmpty(f_hStrVersion1) && !string.IsNullOrEmpty(f_hStrVersion2))
            {
                return -1;
            }

            if (!string.IsNullOrEmpty(f_hStrVersion1) && string.IsNullOrEmpty(f_hStrVersion2))
            {
                return 1;
            }

            // Non-empty strings must parse as System.Version: two to four dot-separated
            // non-negative integers. Anything else throws, including a single number such as "1".
            l_hVersion1 = new System.Version(f_hStrVersion1);
            l_hVersion2 = new System.Version(f_hStrVersion2);

            // Components compare left to right as numbers, not text, so "1.10" is greater than
            // "1.9". A missing component counts below zero, so "1.0" is less than "1.0.0".
            int l_iCompareStatus = l_hVersion1.CompareTo(l_hVersion2);

            return l_iCompareStatus;
        }//private static int compareVersions(...)

        ///<summary>This function returns the current SDK install location.</summary>
        ///<remarks>This function returns the current SDK install location.
        ///</remarks>
        ///<returns> string Install location of SDK.</returns>
        private static string getHSUInstallLocation()
        {
            string l_hStrInstallLocn = null;

            l_hStrInstallLocn = string.Empty;
            
            // The path lies under the current user's local application data, so each Windows user
            // gets a separate folder and info file. The result keeps a trailing backslash.
            l_hStrInstallLocn = string.Format(  "{0}\\{1}\\{2}\\", 
                                                Environment.GetFolderPath(  Environment.SpecialFolder.LocalApplicationData), 
                                                PeltezaStringDefines.CPeltezaStrings.ORGANIZATION_FOLDER_NAME,
                                                CSDKStringDefines.SDK_CORE_INSTALL_FOLDER_NAME);

            // CreateDirectory builds every missing folder on the path. Any call to this method
            // therefore leaves the folder in place before a file in it is written.
            if (!System.IO.Directory.Exists(l_hStrInstallLocn))
            {
                //This will create the folder, irrespective of the path right upto the root folder.
                System.IO.Directory.CreateDirectory(l_hStrInstallLocn);
            }

            return l_hStrInstallLocn;
        }//private static string getHSUInstallLocation()

        ///<summary>This function returns the information about whether the given softphone info is already stored.</summary>
        ///<param name="f_hXmlDocument">Xml Document</param>
        ///<param name="f_nNewSFID">Softphone ID</param>
        ///<remarks>This function returns the node where this info is stored.</remarks>
        ///<returns> XmlNode Node where the node is stored.</returns>
        private static XmlNode isSFInfoAdded(XmlDocument f_hXmlDocument, int f_nNewSFID)
        {
            XmlNodeList l_hXmlSFInfoList = null;
            IEnumerator l_hEnum = null;
            string l_hStrName = null;
            XmlAttribute l_hXmlAttbID = null;
            XmlNode l_hFoundNode = null;

            l_hStrName = null;
            l_hXmlSFInfoList = null;
            l_hEnum = null;
            l_hXmlAttbID = null;
            l_hFoundNode = null;

            l_hStrName = CSDKPDSStrings.VSFINFO_SF_NODE;
            l_hXmlSFInfoList = f_hXmlDocument.GetElementsByTagName(l_hStrName);
            if (null != l_hXmlSFInfoList)
            {
                l_hEnum = l_hXmlSFInfoList.GetEnumerator();
                try
                {
                    while (l_hEnum.MoveNext())
                    {
                        XmlNode l_hXNode = (XmlNode)l_hEnum.Current;
                        l_hStrName = CSDKPDSStrings.VSFINFO_SFID_ATTRIBUTE;
                        XmlAttributeCollection l_hAttrList = l_hXNode.Attributes;
                        if (l_hAttrList.Count > 0)
                        {
                            // Nodes without the ID attribute are skipped rather than treated as a
                            // match.
                            l_hXmlAttbID = l_hXNode.Attributes[l_hStrName];
                            if (null == l_hXmlAttbID)
                            {
                                continue;
                            }
                            // The attribute text is matched against the decimal form of the ID, so
                            // an attribute of "07" does not match ID 7.
                            if (l_hXmlAttbID.Value == f_nNewSFID.ToString())
                            {
                                l_hFoundNode = l_hXNode;
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    // The enumerator is disposed in finally, when it implements IDisposable, so an
                    // early break or a throw still releases it.
                    IDisposable l_hDisposable = l_hEnum as IDisposable;
                    if (null != l_hDisposable)
                    {
                        l_hDisposable.Dispose();
                    }
                }
            }
            // Null when no stored entry carries this ID.
            return l_hFoundNode;
        }//private static XmlNode isSFInfoAdded(...)
        #endregion

        ///<summary>This function sends acknowledge (message response) to the message source.</summary>
        ///<param name="f_hSocket">Socket</param>
        ///<param name="f_hStrMessageType">Message type</param>
        ///<param name="f_eMessageType">Message type (enumerated)</param>
        ///<param name="f_hMsgObject">Parsed message object</param>
        ///<param name="f_hStrSFID">Softphone ID</param>
        ///<param name="f_nReturnCode">Return code/reason</param>
        ///<param name="f_hStrMessage">Response message</param>
        public static void sendAcknowledge(Socket f_hSocket, string f_hStrMessageType, XmlDefines.XMLMessageType f_eMessageType,
                                            CParsedMessageBundle f_hMsgObject, string f_hStrSFID,
                                            ReturnCode f_nReturnCode, ref string f_hStrMessage)
        {
            // ReqX is answered with AckX; the first incoming call and the DND accept have the Acks
            // of the incoming call and of the accepted call.
            string l_hStrAckName = f_hStrMessageType.Replace("ReqFirstIncomingCall", "ReqIncomingCall")
                                                    .Replace("ReqDNDIncomingCallAccepted", "ReqInCallAccepted")
                                                    .Substring(3);
            Type l_hAckType = Type.GetType(string.Format("BravaRio.CAck{0}", l_hStrAckName));
            IXMLMessageInterface l_hAck = (IXMLMessageInterface)Activator.CreateInstance(l_hAckType);

            // The Ack repeats the request's fields of the same name (request, call, conference and
            // headset values), then carries the softphone ID and the return code.
            foreach (System.Reflection.FieldInfo l_hAckField in l_hAckType.GetFields())
            {
                System.Reflection.FieldInfo l_hReqField = f_hMsgObject.m_hMessageObject.GetType().GetField(l_hAckField.Name);
                if (null != l_hReqField)
                {
                    l_hAckField.SetValue(l_hAck, l_hReqField.GetValue(f_hMsgObject.m_hMessageObject));
                }
            }
            l_hAckType.GetField("m_hStrSoftPhoneId").SetValue(l_hAck, f_hStrSFID);
            l_hAckType.GetField("m_nReturnCode").SetValue(l_hAck, (int)f_nReturnCode);
            l_hAck.send(f_hSocket, ref f_hStrMessage);
        }//public static void sendAcknowledge(...)

        ///<summary>This function creates the Vendor Softphone Info file with default entries(empty).
        ///</summary>
        ///<remarks>This function creates the Vendor Softphone Info file with empty entries.
        ///</remarks>
        private static void createDefaultVSFInfoFile()
        {
            string l_hStrVSFInfoFileName = null;
            XmlTextWriter l_hXmlTextWtr = null;

            l_hXmlTextWtr = null;
            //Determine filename to store Vendor Softphone Info
            l_hStrVSFInfoFileName = getVSFInfoFileName();

            // This constructor creates the file or truncates an existing one, so calling it wipes
            // any stored softphone entries.
            l_hXmlTextWtr = new XmlTextWriter(l_hStrVSFInfoFileName, Encoding.UTF8);

            l_hXmlTextWtr.WriteStartDocument();

            // Formatting is set before the first element is written, so the root element comes out
            // indented.
            l_hXmlTextWtr.Formatting = Formatting.Indented;
            l_hXmlTextWtr.Indentation = 4;
            // Writes only an empty root element; softphone entries go under it later.
            l_hXmlTextWtr.WriteStartElement(CSDKPDSStrings.VSFINFO_ELEMENT_TAG);
            l_hXmlTextWtr.WriteEndElement();

            // Close flushes the buffered XML to disk. Without it the file can stay empty or cut
            // short.
            l_hXmlTextWtr.Close();
        }//private static void createDefaultVSFInfoFile()
    }//static class CSDKCoreAuxFuncns
}//namespace RalleVex
