/*
 * Turns custom window messages from the phone stack into changes to this control's on-screen
 * object tree, its call state and its connection banner. WndProc subtracts WM_USER from each
 * message number at or above it and switches on the result. Box messages carry a pointer to a
 * native struct in LParam, which is read in place to add, update or remove entries of the objects
 * table by objectid. Create handlers require the anchor object to be in objects already, so
 * parents must arrive before children, and a missing anchor triggers ReconnectIpDesktopSoftPhone.
 * Several handlers also keep callerName, callerNumber and notificationMsg current, and every
 * message is finally handed to the base WndProc.
 */
using System.Windows.Forms;
using System;
using System.Diagnostics;
using log4net;
using System.Text;
using System.Xml.Serialization;
using System.Threading;
using System.Resources;
using System.Reflection;

namespace AlsaVo
{
	public partial class NOEManager : UserControl
	{

		//---
		protected override void WndProc(ref Message msg)
		{

			// Every message is traced, including system messages below WM_USER, for which the
			// printed offset is negative.
			trace.add_trace("Receive msg callback: " + (msg.Msg - WM_USER));
			log.Debug(" --> mainua message: " + msg.Msg);

			// This runs before any localized string is fetched below; those lookups pass
			// Thread.CurrentThread.CurrentUICulture explicitly rather than relying on a default
			// culture.
			setCurrentLanguage();

			// A new manager is built for every message, before the range test. Only the
			// connection, audio and network status cases read from it, looking up keys such as
			// LINK_CONNECTING in the AlsaVo.Dic.Messages resources of this assembly.
			System.Resources.ResourceManager resUaMessages = new System.Resources.ResourceManager("AlsaVo.Dic.Messages", Assembly.GetExecutingAssembly());
			
			//--------------
			//RTX callback
			//--------------
			if (msg.Msg >= NOEManager.WM_USER)
			{
				// Unsafe code is needed because most cases reinterpret LParam as a pointer to a
				// native struct and read or write its fields directly. Writes through these
				// pointers land in the memory LParam points to, not in a copy.
				unsafe 
				{
					// The offset from WM_USER selects the handler. An offset with no matching case
					// passes through the switch untouched and only reaches the base WndProc at the
					// end.
					switch(msg.Msg - NOEManager.WM_USER)
					{


						#region SOCKET_FAILURE

						case NOE_MSG_SOCKET_FAILURE:

							// The socket, memory and TFTP notices only log; they change no flags
							// or objects.
							trace.add_trace("SOCKET_FAILURE");
							log.Info("SOCKET_FAILURE");

							break;

						#endregion


						#region MEMORY_FAILURE

						case NOE_MSG_MEMORY_FAILURE:

							log.Info("MEMORY_FAILURE");
							break;

						#endregion


						#region TFTP_FAILURE

						case NOE_MSG_TFTP_KO:

							log.Info("TFTP_FAILURE");
							break;

						#endregion


						case NOE_MSG_TFTP_OK:

							log.Info("TFTP_OK");
							break;


						// The RTP alarm, failure, reset and NACK notices are log-only as well.
						case NOE_MSG_RTP_ALARM_JITTER_TOO_HIGH:
							log.Info("RTP_JITTER_ALARM");
							break;

						case NOE_MSG_RTP_PACKET_FAILURE:
							log.Info("RTP_FAILURE");
							break;

						case NOE_MSG_RTP_RESET:
							log.Info("RTP_RESET");
							break;

						case NOE_MSG_RTP_NACK:
							log.Info("RTP_NACK");
							break;


						// Leaving audio resets isSimpleCall to NO_CALL, which re-arms the answered
						// counters in UA_START_RTP for the next call.
						case NOE_MSG_UA_AUDIO_IDLE:
							log.Info("UA_AUDIO_IDLE");

							isSimpleCall = NO_CALL;
							break;

						#region UA_START_RTP

						case NOE_MSG_UA_START_RTP:
							log.Info("UA_START_RTP");

							// rtpStarted is set before the OXE notification is hidden and before
							// the call counters are evaluated.
							rtpStarted = true;

							if (isOXEType())
							{
								hide_Notification();
							}

							// An answered call is counted once. The first START_RTP moves
							// isSimpleCall to TALKING, and any further START_RTP in the same call
							// fails the test until UA_AUDIO_IDLE sets NO_CALL again. For example,
							// an incoming call in RINGING raises incomingCallAnsweredNb from 0 to
							// 1, and a second START_RTP leaves it at 1.
							if (currentCallType == INCOMING_CALL)
							{
								if (isSimpleCall == NO_CALL || isSimpleCall == RINGING) // Simple Call is RINGING Not NO_Call.
								{
									incomingCallAnsweredNb += 1;
									log.Info("   -->|  incoming_call ANSWERED: " + incomingCallAnsweredNb);
									isSimpleCall = TALKING;
								}
							}
							else if (currentCallType == OUTGOING_CALL)
							{
								// Outgoing calls are counted only from NO_CALL, unlike incoming
								// calls, which are also counted from RINGING.
								if (isSimpleCall == NO_CALL)
								{
									outgoingCallAnsweredNb += 1;
									log.Info("   <--|  outgoing_call ANSWERED: " + outgoingCallAnsweredNb);
									isSimpleCall = TALKING;
								}
							}

							break;

						#endregion


						#region UA_STOP_RTP

						case NOE_MSG_UA_STOP_RTP:
							log.Info("UA_STOP_RTP");

							// Only the RTP flag is cleared here; isSimpleCall stays TALKING until
							// UA_AUDIO_IDLE arrives.
							rtpStarted = false;
							break;

						#endregion

						case NOE_MSG_UA_RING_ON_OFF:
							// Casting the pointer value to byte keeps only the low 8 bits of
							// WParam, so 0x101 gives 1. The value is only logged, and both the OXE
							// and OXO branches do nothing beyond logging.
							byte ring = (byte)msg.WParam.ToPointer();
							log.Info("UA_RING_ON_OFF ring:" + ring);

							if (isOXEType())
							{
								log.Info("TALVARIA-592 : UA_RING_ON_OFF OXE case.");
								// as for OXE, pause stop the RingOnOff beaucause it is the event cause to delete the call progress ringback tones
								// when put a call on local, this RingOnOff event is not necessary.
							}
							else
							{
								log.Info("TALVARIA-592 : UA_RING_ON_OFF OXO case.");
							}
							break;


						case NOE_MSG_UA_START_TONE:
							// Sets "empty_Notification" on a public notification of an incoming call in OXE ("Call")
							if (isOXEType())
							{
								// On OXE, empty_Notification(true) runs each time a tone starts,
								// before the log line; other PBX types only log.
								empty_Notification(true);
							}
							log.Info("UA_START_TONE");
							break;

						case NOE_MSG_UA_STOP_TONE:
							log.Info("UA_STOP_TONE");
							break;


						case NOE_MSG_UA_LINK_UP:
							log.Info("UA_LINK_UP");
							// isConnected follows link up and link down here. It is also cleared
							// by the resetting, disconnected, connecting and Ethernet link-down
							// cases, and set by STATE_CONNECTED.
							isConnected = true;
							break;


						case NOE_MSG_UA_LINK_DOWN:
							log.Info("UA_LINK_DOWN");
							isConnected = false;
							break;


						//--- NOE_MSG_RING ---//
						//use to fix a bug : no more ring on incoming call
						case NOE_MSG_RING:
							// RING, RING_STOP, START_RTP and STOP_RTP only log and change no
							// flags, unlike the UA_ variants above, which set rtpStarted and
							// isSimpleCall.
							log.Info("received a RING");

							byte[] rtpData = Encoding.UTF8.GetBytes("ring.wav\0");
						
							break;


						//--- NOE_MSG_RING_STOP ---//
						//use to fix a bug : no more stop ring when ua sends no more start_rtp
						case NOE_MSG_RING_STOP:
							log.Info("received a RING_STOP");
							break;


						//--- NOE_MSG_START_RTP ---//
						case NOE_MSG_START_RTP:
							log.Info("received a START_RTP"); 
							break;


						//--- NOE_MSG_STOP_RTP ---//
						case NOE_MSG_STOP_RTP:
							log.Info("received a STOP_RTP"); 
							break;

						
						//---------------------
						//UA/MQL callbacks
						//---------------------

						#region UA_STATE_RESETTING

						case NOE_MSG_UA_STATE_RESETTING:
							
							log.Info("State Resetting");
							
							// The banner is shown first, then the whole screen is torn down.
							// Children of cs and ps are disposed, the AomUserControl keyboard
							// content is reset and the controls are removed, so later CREATE
							// messages rebuild from an empty tree.
							ConnectDialogBox.label = resUaMessages.GetString(LINK_RESETTING,Thread.CurrentThread.CurrentUICulture);
							ConnectDialogBox.visible = true;

							cs.disposeChildren();
							ps.disposeChildren();
							AomUserControl.reset_aomKeyboardContent();
							getStaticThis().remove_control();
							
							// cs is left visible and ps hidden, and ownership goes back to
							// SERVER_OWNER. This is the same end state that DISCONNECTED and
							// LINK_DOWN produce.
							cs.visible = true;
							ps.visible = false;

							context.ownership = SERVER_OWNER;
							
							isConnected = false;
							// Resetting the counter makes the next CONNECTING sequence start its
							// attempt numbering from zero again.
							connectionCounterAttempts = 0; 
							
							// Refresh forces an immediate repaint, so the banner shows before the
							// next message is handled.
							this.Refresh();

							break;

						#endregion


						#region UA_STATE_DISCONNECTED

						case NOE_MSG_UA_STATE_DISCONNECTED:

							log.Info("State Disconnected");
							
							// This is the same teardown as STATE_RESETTING, with the
							// LINK_DISCONNECTED text; the one extra step is reporting counters to
							// the main window.
							ConnectDialogBox.label = resUaMessages.GetString(LINK_DISCONNECTED,Thread.CurrentThread.CurrentUICulture);
							ConnectDialogBox.visible = true;
							cs.disposeChildren();
							ps.disposeChildren();
							AomUserControl.reset_aomKeyboardContent();
							getStaticThis().remove_control();

							cs.visible = true;
							ps.visible = false;
							context.ownership = SERVER_OWNER;

							connectionCounterAttempts = 0;
							isConnected = false;
							// This is the only case here that notifies the main window about
							// counters, and it passes 0 once the local attempt counter has been
							// reset.
							getStaticThis().notifyMainWindowOfCounters( 0);
							
							this.Refresh();

							break;

						#endregion


						#region UA_STATE_EXITING

						case NOE_MSG_UA_STATE_EXITING:
							// LParam chooses the banner text: 0 means log off and any other value
							// means restart. Unlike the teardown cases, the object tree, ownership
							// and connection flags are left as they are.
							int LParam = msg.LParam.ToInt32();
							log.Info( "State Exiting" + LParam);

							if( LParam == 0)
							{
								//LogOff
								ConnectDialogBox.label = resUaMessages.GetString(PHONE_EXITING,Thread.CurrentThread.CurrentUICulture);
							}
							else
							{
								//Restart
								ConnectDialogBox.label = resUaMessages.GetString(PHONE_RESTARTING,Thread.CurrentThread.CurrentUICulture);
							}
							ConnectDialogBox.visible = true;

							// Monitor-change listening is stopped while exiting; no case in this
							// method starts it again.
							StopListeningToMonitorChanges();
							
							this.Refresh();

							break;

						#endregion


						#region UA_STATE_CONNECTING

						case NOE_MSG_UA_STATE_CONNECTING:

							log.Info("State Connecting");

							// do not show "attempt" message the first time when attempt==1.
							int connect_attempt = msg.WParam.ToInt32();

							// connectionCounterAttempts counts CONNECTING messages whose WParam is
							// not 1, and the suffix appears only from its second increment.
							// Starting from a reset counter: attempt 1 shows the plain text;
							// attempt 2 makes the counter 1 and still shows plain text; attempt 3
							// makes it 2, and the label becomes the LINK_CONNECTING text, then the
							// ST_ATTEMPT text, then "2)".
							ConnectDialogBox.label = resUaMessages.GetString(LINK_CONNECTING,Thread.CurrentThread.CurrentUICulture);

							// The label is rebuilt from LINK_CONNECTING just above before any
							// suffix is appended, so suffixes never pile up across successive
							// messages.
							if ( connect_attempt != 1){
								connectionCounterAttempts = connectionCounterAttempts + 1;

								if (connectionCounterAttempts > 1)
									ConnectDialogBox.label = ConnectDialogBox.label + resUaMessages.GetString(ST_ATTEMPT,Thread.CurrentThread.CurrentUICulture) + connectionCounterAttempts + ")";
							} 
							
							ConnectDialogBox.visible = true;
							isConnected = false;
							
							this.Refresh();

							break;

						#endregion


						#region No Audio Device

						// The no-audio banner uses ConnectDialogBox. AUDIO_DEVICE_IS_OK below
						// later passes the same resource text to clearMessage.
						case NOEManager.NOE_MSG_UA_NO_AUDIO_DEVICE:

							log.Info("No audio devices availables");
							//display message: "No audio device"
							ConnectDialogBox.label = resUaMessages.GetString(NO_AUDIO_DEVICES,Thread.CurrentThread.CurrentUICulture);
							ConnectDialogBox.visible = true;
							this.Refresh();

							break;

						#endregion


						#region Audio Device ok

						case NOEManager.NOE_MSG_UA_AUDIO_DEVICE_IS_OK:

							log.Info("audio devices restablished");
							// The text is looked up again with the same key and culture used when
							// it was shown, so clearMessage receives the identical string without
							// anything being stored in between.
							string msgNoAudioDevice = resUaMessages.GetString(NO_AUDIO_DEVICES,Thread.CurrentThread.CurrentUICulture);

							clearMessage(msgNoAudioDevice);
                            break;

						#endregion		


						#region Network link down

						case NOEManager.NOE_MSG_UA_NETWORK_LINK_DOWN:

							log.Info("Network not connected");
							// display message: "network not connected"
							string msgNetNotConnected = resUaMessages.GetString(NET_NOTCONNECTED, Thread.CurrentThread.CurrentUICulture);

							// This status goes through displayMessage rather than
							// ConnectDialogBox, and no teardown or refresh happens.
							displayMessage(msgNetNotConnected);
                            break;

						#endregion


						#region Connected

						case NOEManager.NOE_MSG_UA_STATE_CONNECTED:

							log.Info("Connected");

							// Connecting hides the banner and clears its text, and resets both the
							// attempt counter and the AomUserControl keyboard content. The
							// existing object tree is kept as it is.
							ConnectDialogBox.label = "";
							AomUserControl.reset_aomKeyboardContent();
							ConnectDialogBox.visible = false;

							connectionCounterAttempts = 0;
							isConnected = true;

							break;

						#endregion
						

						//--- NOE_MSG_MQL_STOP_TONE ---//
                        case NOE_MSG_MQL_STOP_TONE:
                            // test_ring_call is set to true by the OXO caller textbox and by the
                            // caller-number textbox cases below; this case is where it goes back
                            // to false.
                            try
							{
								//from MQL : it is the only NOE_MSG_MQL_STOP_TONE method that calls this test_ring_call = false
                                test_ring_call = false;
                            }
                            catch (Exception)
							{
								//Ignore exception
							}
                            break;

						//---------------
						//EFL callbacks
						//---------------

						
						//--- NOE_MSG_LINK_DOWN ---//
						case NOE_MSG_LINK_DOWN:

							// Ethernet link loss runs the same teardown as STATE_RESETTING, using
							// the LINK_DOWN text.
							log.Info("Ethenet Link down");
							ConnectDialogBox.label = resUaMessages.GetString(LINK_DOWN,Thread.CurrentThread.CurrentUICulture);
							ConnectDialogBox.visible = true;
							cs.disposeChildren();
							ps.disposeChildren();
							AomUserControl.reset_aomKeyboardContent();
							getStaticThis().remove_control();

							cs.visible = true;
							ps.visible = false;
							context.ownership = SERVER_OWNER;

							connectionCounterAttempts = 0;
							isConnected = false;
							this.Refresh();

							break;
							
						//---------------
						//TIM callbacks
						//---------------

						#region CREATE_ACTIONBOX

						case NOE_MSG_CREATE_ACTIONBOX:
							// Every CREATE case follows this pattern: LParam points at the native
							// struct, and the object is built only if its anchorid is already a
							// key in objects. It is then added under its objectid and set from the
							// same struct. A child whose parent has not been created yet is not
							// queued.
							C_actionbox_t* r_actionbox = (C_actionbox_t *)msg.LParam.ToPointer();
                            
							if (objects.Contains(r_actionbox->anchorid))
							{
								addObject(new NOEActionBox(r_actionbox->objectid,r_actionbox->anchorid));
								trace.add_trace("created an actionbox");//LOG : TRACE
								// set_actionbox receives the whole struct only after the new
								// object has been registered under its objectid.
								set_actionbox(r_actionbox);

								// The two CS action boxes are mirrored onto the PS side. The
								// struct is rewritten in place to PS_OBJECTID and the matching PS
								// id, then a second object is added and set, and then the fields
								// are written back.
								if (r_actionbox->objectid == CS_ACTIONBOX11250 || r_actionbox->objectid == CS_ACTIONBOX11260)
								{
									//this is for the PS copy of Id 4688 and 4704
									ushort ObjectIdCopy = r_actionbox->objectid;
									// Only objectid is saved beforehand. anchorid is later written
									// as CS_OBJECTID, so the struct ends with that anchor whatever
									// value it held on arrival.
									r_actionbox->anchorid = PS_OBJECTID;
									r_actionbox->objectid = (r_actionbox->objectid == CS_ACTIONBOX11250) ?PS_ACTIONBOX1250:PS_ACTIONBOX1260 ;
									addObject(new NOEActionBox(r_actionbox->objectid,PS_OBJECTID));
									set_actionbox(r_actionbox);

									//restore to real value the modified data
									r_actionbox->anchorid = CS_OBJECTID;
									r_actionbox->objectid = ObjectIdCopy ;
								}

								// This is logged after the restore, so the trace shows the CS id
								// rather than the PS copy's id.
								trace.add_trace("object " + r_actionbox->objectid + " created");//LOG : TRACE
							} 
							else
							{
								// When the anchor is missing, the child is dropped and
								// ReconnectIpDesktopSoftPhone is called. Every CREATE case in this
								// switch uses this same recovery.
								log.Error("CREATE ACTIONBOX :  without anchorid " + r_actionbox->anchorid + "for object :" + r_actionbox->objectid);
								ReconnectIpDesktopSoftPhone();
							}

							break;

						#endregion


						#region SET_ACTIONBOX

						case NOE_MSG_SET_ACTIONBOX:

							C_actionbox_t* s_actionbox = (C_actionbox_t *)msg.LParam.ToPointer();
							trace.add_trace("settings parameters on actionbox");//LOG : TRACE
							
							// The CS object is updated first, then the same rewrite-and-restore as
							// in CREATE_ACTIONBOX updates the PS copy. Nothing is added here; only
							// set_actionbox is called with the PS ids.
							set_actionbox(s_actionbox);
							
							if (s_actionbox->objectid == CS_ACTIONBOX11250 || s_actionbox->objectid == CS_ACTIONBOX11260)
							{
								//this is for the PS copy of Id 4688 and 4704
								ushort ObjectIdCopy = s_actionbox->objectid;
								s_actionbox->anchorid = PS_OBJECTID;
								s_actionbox->objectid = (s_actionbox->objectid == CS_ACTIONBOX11250 ) ? PS_ACTIONBOX1250 : PS_ACTIONBOX1260 ;
								set_actionbox(s_actionbox);
								
								//restore to real value the modified data
								s_actionbox->anchorid = CS_OBJECTID;
								s_actionbox->objectid = ObjectIdCopy; 
							
							}
					
							trace.add_trace("object " + s_actionbox->objectid + " properties set");//LOG : TRACE
							break;

						#endregion


						#region DELETE_ACTIONBOX

						case NOE_MSG_DELETE_ACTIONBOX:

							C_actionbox_t* d_actionbox = (C_actionbox_t *)msg.LParam.ToPointer();
							trace.add_trace("delete actionbox : id = " + d_actionbox->objectid);//LOG : TRACE
                              
							removeObject(d_actionbox->objectid);	
							
							if (d_actionbox->objectid == CS_ACTIONBOX11250 || d_actionbox->objectid == CS_ACTIONBOX11260)
							{
								// The PS copy is removed as well. The assignment inside the call
								// writes the PS id into the struct's objectid, so the trace below
								// reports the PS id; for example, a delete for CS_ACTIONBOX11250
								// is logged as PS_ACTIONBOX1250. The field is not written back.
								removeObject((ushort)(d_actionbox->objectid = ((d_actionbox->objectid == CS_ACTIONBOX11250) ? PS_ACTIONBOX1250 : PS_ACTIONBOX1260)));//remove the object int the aoture PS part
							}
							
							trace.add_trace("object " + d_actionbox->objectid + " deleted");//LOG : TRACE
							
							break;

						#endregion


						#region CREATE_FRAMEBOX

						case NOE_MSG_CREATE_FRAMEBOX:
							// Before the anchor check, FRAME_HOME_BAR is re-anchored by writing
							// SCREEN_OBJECTID into the struct. It is therefore created under the
							// screen whatever anchor was sent, and set_framebox sees the new
							// anchor too.
							C_framebox_t* r_framebox = (C_framebox_t *)msg.LParam.ToPointer();

							// framebox 0x1050 or ScreenDisplayFrame id(4112) should be attached to Screen.
							if (r_framebox->objectid == NOEFrameBox.FRAME_HOME_BAR)//ScreenDisplayFrame id(4112) should be attached to Screen!
							{
								r_framebox->anchorid = SCREEN_OBJECTID;
							}

							if (objects.Contains(r_framebox->anchorid))
							{
								addObject(new NOEFrameBox(r_framebox->objectid,r_framebox->anchorid));
								trace.add_trace("created a framebox");//LOG : TRACE
								set_framebox(r_framebox);
								trace.add_trace("object " + r_framebox->objectid + " created");//LOG : TRACE
							} 
							else
							{
								log.Error("CREATE FRAMEBOXBOX :  without anchorid " + r_framebox->anchorid + "for object :" + r_framebox->objectid);
								ReconnectIpDesktopSoftPhone();
							}

							break;

						#endregion


						#region SET_FRAMEBOX

						case NOE_MSG_SET_FRAMEBOX:

							C_framebox_t* s_framebox = (C_framebox_t *)msg.LParam.ToPointer();
							trace.add_trace("setting parameters on framebox");//LOG : TRACE
							// SET cases pass the struct straight to the matching setter; this
							// method itself checks neither the object nor its anchor.
							set_framebox(s_framebox);
							trace.add_trace("object " + s_framebox->objectid + " properties set");//LOG : TRACE
							break;

						#endregion


						#region DELETE_FRAMEBOX

						case NOE_MSG_DELETE_FRAMEBOX:

							C_framebox_t* d_framebox = (C_framebox_t *)msg.LParam.ToPointer();
							trace.add_trace("delete framebox : id = " + d_framebox->objectid);//LOG : TRACE
							// DELETE cases remove by objectid; no other field of the struct is
							// read.
							removeObject( d_framebox->objectid);
							trace.add_trace("delete framebox (id = " + d_framebox->objectid + ")deleted" );//LOG : TRACE

							break;

						#endregion


						#region CREATE_TABBOX

						// The tab, header, check, list and action-list boxes below use the plain
						// create, set and delete pattern with no extra state.
						case NOE_MSG_CREATE_TABBOX:
							C_tabbox_t* r_tabbox = (C_tabbox_t *)msg.LParam.ToPointer();
							
							if (objects.Contains(r_tabbox->anchorid))
							{
								addObject(new NOETabBox(r_tabbox->objectid, r_tabbox->anchorid));
								trace.add_trace("created a tabbox");//LOG : TRACE
								set_tabbox(r_tabbox);
								trace.add_trace("object " + r_tabbox->objectid + " created");//LOG : TRACE
							} 
							else
							{
								log.Error("CREATE TABBOXBOX :  without anchorid " + r_tabbox->anchorid + "for object :" + r_tabbox->objectid);
								ReconnectIpDesktopSoftPhone();
							}
						
							break;

						#endregion


						#region SET_TABBOX

						case NOE_MSG_SET_TABBOX:

							C_tabbox_t* s_tabbox = (C_tabbox_t *)msg.LParam.ToPointer();
							trace.add_trace("setting parameters on tabbox");//LOG : TRACE
							set_tabbox(s_tabbox);
							trace.add_trace("object " + s_tabbox->objectid + " properties set");//LOG : TRACE

							break;

						#endregion


						#region DELETE_TABBOX

						case NOE_MSG_DELETE_TABBOX:

							C_tabbox_t* d_tabbox = (C_tabbox_t *)msg.LParam.ToPointer();
							trace.add_trace("delete tabbox : id = " + d_tabbox->objectid);//LOG : TRACE
							removeObject( d_tabbox->objectid);
							trace.add_trace("delete tabbox (id = " + d_tabbox->objectid + ")deleted");//LOG : TRACE

							break;

						#endregion


						#region CREATE_HEADERBOX

						case NOE_MSG_CREATE_HEADERBOX:
							C_headerbox_t* r_headerbox = (C_headerbox_t *)msg.LParam.ToPointer();
							
							if (objects.Contains(r_headerbox->anchorid))
							{
								addObject(new NOEHeaderBox(r_headerbox->objectid,r_headerbox->anchorid));
								trace.add_trace("created a headerbox");//LOG : TRACE
								set_headerbox(r_headerbox);
								trace.add_trace("object " + r_headerbox->objectid + " created");//LOG : TRACE
							} 
							else
							{
								log.Error("CREATE HEADERBOX :  without anchorid " + r_headerbox->anchorid + "for object :" + r_headerbox->objectid);
								ReconnectIpDesktopSoftPhone();
							}
						
							break;

						#endregion


						#region SET_HEADERBOX

						case NOE_MSG_SET_HEADERBOX:

							C_headerbox_t* s_headerbox = (C_headerbox_t *)msg.LParam.ToPointer();
							trace.add_trace("setting parameters on headerbox");//LOG : TRACE
							set_headerbox(s_headerbox);
							trace.add_trace("object " + s_headerbox->objectid + " properties set");//LOG : TRACE
							break;

						#endregion


						#region DELETE_HEADERBOX

						case NOE_MSG_DELETE_HEADERBOX:

							C_headerbox_t* d_headerbox = (C_headerbox_t *)msg.LParam.ToPointer();
							trace.add_trace("delete headerbox : id = " + d_headerbox->objectid);//LOG : TRACE
							removeObject(d_headerbox->objectid);
							trace.add_trace("object " + d_headerbox->objectid +" deleted" );//LOG : TRACE

							break;

						#endregion


						#region CREATE_INPUTBOX

						case NOE_MSG_CREATE_INPUTBOX:
							C_inputbox_t* r_inputbox = (C_inputbox_t *)msg.LParam.ToPointer();
							
							if (objects.Contains(r_inputbox->anchorid))
							{
								// The mask and the initial value are converted from native text by
								// get_uni_string and passed to the constructor. The inner input
								// box is then parented to this control by indexing objects with
								// the same objectid, before set_inputbox applies the rest.
								addObject(new NOEInputBox(r_inputbox->objectid,r_inputbox->anchorid, get_uni_string(r_inputbox->mask), get_uni_string(r_inputbox->value)));
								((NOEInputBox)objects[r_inputbox->objectid]).inputBox.Parent = this ;
								trace.add_trace("created a inputbox");//LOG : TRACE
								set_inputbox(r_inputbox);
								trace.add_trace("object " + r_inputbox->objectid + " created" );//LOG : TRACE
							} 
							else
							{
								log.Info("CREATE INPUTBOX :  without anchorid " + r_inputbox->anchorid + "for object :" + r_inputbox->objectid);
								ReconnectIpDesktopSoftPhone();
							}
						
							break;

						#endregion


						#region SET_INPUTBOX

						case NOE_MSG_SET_INPUTBOX:

							C_inputbox_t* s_inputbox = (C_inputbox_t *)msg.LParam.ToPointer();
							trace.add_trace("setting parameters on inputbox");//LOG : TRACE
							set_inputbox(s_inputbox);
							trace.add_trace("object " + s_inputbox->objectid + " properties set");//LOG : TRACE
							break;

						#endregion


						#region DELETE_INPUTBOX

						case NOE_MSG_DELETE_INPUTBOX:

							C_inputbox_t* d_inputbox = (C_inputbox_t *)msg.LParam.ToPointer();
							trace.add_trace("delete inputbox : id = " + d_inputbox->objectid);//LOG : TRACE
							removeObject(d_inputbox->objectid);
							trace.add_trace("object " + d_inputbox->objectid +" deleted" );//LOG : TRACE

							break;

						#endregion


						#region CREATE_CHECKBOX

						case NOE_MSG_CREATE_CHECKBOX:
							C_checkbox_t* r_checkbox = (C_checkbox_t *)msg.LParam.ToPointer();
							
							if (objects.Contains(r_checkbox->anchorid))
							{
								addObject(new NOECheckBox(r_checkbox->objectid,r_checkbox->anchorid));
								trace.add_trace("created a checkbox");//LOG : TRACE
								set_checkbox(r_checkbox);
								trace.add_trace("object " + r_checkbox->objectid + " created");//LOG : TRACE
							} 
							else
							{
								log.Error("CREATE CHECKBOX :  without anchorid " + r_checkbox->anchorid + "for object :" + r_checkbox->objectid);
								ReconnectIpDesktopSoftPhone();
							}

							break;

						#endregion


						#region SET_CHECKBOX

						case NOE_MSG_SET_CHECKBOX:

							C_checkbox_t* s_checkbox = (C_checkbox_t *)msg.LParam.ToPointer();
							trace.add_trace("setting parameters on checkbox");//LOG : TRACE
							set_checkbox(s_checkbox);
							trace.add_trace("object " + s_checkbox->objectid + " properties set");//LOG : TRACE
							break;

						#endregion


						#region DELETE_CHECKBOX

						case NOE_MSG_DELETE_CHECKBOX:

							C_checkbox_t* d_checkbox = (C_checkbox_t *)msg.LParam.ToPointer();
							trace.add_trace("delete checkbox : id = " + d_checkbox->objectid);//LOG : TRACE
							removeObject(d_checkbox->objectid);
							trace.add_trace("object " + d_checkbox->objectid +" deleted" );//LOG : TRACE

							break;

						#endregion


						#region CREATE_LISTBOX

						case NOE_MSG_CREATE_LISTBOX:
							C_listbox_t* r_listbox = (C_listbox_t *)msg.LParam.ToPointer();
							
							if (objects.Contains(r_listbox->anchorid))
							{
								addObject(new NOEListBox(r_listbox->objectid,r_listbox->anchorid));
								trace.add_trace("created a listbox");//LOG : TRACE
								set_listbox(r_listbox);
								trace.add_trace("object " + r_listbox->objectid + " created" );//LOG : TRACE
							} 
							else
							{
								log.Error("CREATE LISTBOX :  without anchorid " + r_listbox->anchorid + "for object :" + r_listbox->objectid);
								ReconnectIpDesktopSoftPhone();
							}

							break;

						#endregion


						#region SET_LISTBOX

						case NOE_MSG_SET_LISTBOX:

							C_listbox_t* s_listbox = (C_listbox_t *)msg.LParam.ToPointer();
							trace.add_trace("setting parameters on listbox");//LOG : TRACE
							set_listbox(s_listbox);
							trace.add_trace("object " + s_listbox->objectid + " properties set" );//LOG : TRACE

							break;

						#endregion


						#region DELETE_LISTBOX

						case NOE_MSG_DELETE_LISTBOX:

							C_listbox_t* d_listbox = (C_listbox_t *)msg.LParam.ToPointer();
							trace.add_trace("delete listbox : id = " + d_listbox->objectid);//LOG : TRACE
							removeObject(d_listbox->objectid);
							trace.add_trace("object " + d_listbox->objectid + " deleted" );//LOG : TRACE

							break;

						#endregion


						#region CREATE_ACTIONLISTBOX

						case NOE_MSG_CREATE_ACTIONLISTBOX:
							C_actionlistbox_t* r_actionlistbox = (C_actionlistbox_t *)msg.LParam.ToPointer();
							
							if (objects.Contains(r_actionlistbox->anchorid))
							{
								addObject(new NOEActionListBox(r_actionlistbox->objectid,r_actionlistbox->anchorid));
								trace.add_trace("created a actionlistbox");//LOG : TRACE
								set_actionlistbox(r_actionlistbox);
								trace.add_trace("object " + r_actionlistbox->objectid + " created" );//LOG : TRACE
							} 
							else
							{
								log.Error("CREATE ACTIONLISTBOX :  without anchorid " + r_actionlistbox->anchorid + "for object :" + r_actionlistbox->objectid);
								ReconnectIpDesktopSoftPhone();
							}

							break;

						#endregion


						#region SET_ACTIONLISTBOX

						case NOE_MSG_SET_ACTIONLISTBOX:

							C_actionlistbox_t* s_actionlistbox = (C_actionlistbox_t *)msg.LParam.ToPointer();
							trace.add_trace("setting parameters on actionlistbox");//LOG : TRACE
							set_actionlistbox(s_actionlistbox);
							trace.add_trace("object " + s_actionlistbox->objectid + " properties set" );//LOG : TRACE

							break;

						#endregion


						#region DELETE_ACTIONLISTBOX

						case NOE_MSG_DELETE_ACTIONLISTBOX:

							C_actionlistbox_t* d_actionlistbox = (C_actionlistbox_t *)msg.LParam.ToPointer();
							trace.add_trace("delete actionlistbox : id = " + d_actionlistbox->objectid);//LOG : TRACE
							
							removeObject(d_actionlistbox->objectid);
							
							// This delete case alone repaints immediately after the removal,
							// through the Refresh call that follows.
							trace.add_trace("object " + d_actionlistbox->objectid + " deleted" );//LOG : TRACE
							// fixed problem ontext on Black button in Admin menu
							this.Refresh();
							
							break;

						#endregion

						#region CREATE_DIALOGBOX

						case NOE_MSG_CREATE_DIALOGBOX:

							C_dialogbox_t* r_dialogbox = (C_dialogbox_t *)msg.LParam.ToPointer();

							if (objects.Contains(r_dialogbox->anchorid))
							{
								// The dialog's objectid decides which caller field its label
								// fills. The two caller-name ids and OXO_DIALOGBOX_CALLER_OBJID
								// set callerName, OXE_CALLER_NUMBER_OBJID sets callerNumber, and
								// OXE_SUPERVISION_OBJID sets notificationMsg. Other ids leave all
								// three unchanged.
								ushort Id = r_dialogbox->objectid;
								log.Debug($"NOE_MSG_CREATE_DIALOGBOX id = {Id}");
								
								log.Info("received NOE_MSG_CREATE_DIALOGBOX  str=" + get_uni_string(r_dialogbox->label));
								
								if (	 Id == OXE_CALLER_NAME_OBJID 
									||Id == OXO_CALLER_OBJID
									|| Id == OXO_DIALOGBOX_CALLER_OBJID)
								{
									callerName = get_uni_string(r_dialogbox->label);
								}
								else if (Id == OXE_CALLER_NUMBER_OBJID)
								{
									callerNumber = get_uni_string(r_dialogbox->label);
								} 
								else if (Id == OXE_SUPERVISION_OBJID)
								{
									try
									{
										notificationMsg = get_uni_string(r_dialogbox->label);
									} 
									catch (Exception) 
									{
										log.Info("exception in getting notificationMsg during NOE_MSG_CREATE_DIALOGBOX");
									}
								}

								log.Info("received message NOE_MSG_CREATE_DIALOGBOX(" + callerName + ", " + callerNumber + "," +  notificationMsg + ")");
								
								// isExternalCall is tested on the label of every dialog box, not
								// only the caller ones. A match replaces callerNumber with the
								// literal "External Call" and empties callerName and
								// notificationMsg.
								if (isExternalCall(get_uni_string(r_dialogbox->label)))
								{
									// the logic to detect is now isExternalCall(callerNumber)
									callerNumber = "External Call";
									callerName = "";
									notificationMsg = "";
								}
								

								// The object is registered first. Its createcontext is then taken
								// from the low byte of WParam through a lookup in objects by the
								// same objectid, before set_dialogbox runs.
								addObject(new NOEDialogBox(r_dialogbox->objectid,r_dialogbox->anchorid));

								trace.add_trace("created a dialogbox");//LOG : TRACE
								((NOEDialogBox)objects[r_dialogbox->objectid]).createcontext = (byte)msg.WParam.ToPointer();
								set_dialogbox(r_dialogbox);
								trace.add_trace("object " + r_dialogbox->objectid + " created" );//LOG : TRACE
							} 
							else
							{
								log.Error("CREATE DIALOGBOX :  without anchorid " + r_dialogbox->anchorid + "for object :" + r_dialogbox->objectid);
								ReconnectIpDesktopSoftPhone();
							}
							break;

						#endregion


						#region SET_DIALOGBOX

						case NOE_MSG_SET_DIALOGBOX:

							C_dialogbox_t* s_dialogbox = (C_dialogbox_t *)msg.LParam.ToPointer();
							trace.add_trace("setting parameters on dialogbox");//LOG : TRACE
							set_dialogbox(s_dialogbox);
							trace.add_trace("object " + s_dialogbox->objectid + " properties set" );//LOG : TRACE

							break;

						#endregion


						#region DELETE_DIALOGBOX

						case NOE_MSG_DELETE_DIALOGBOX:

							C_dialogbox_t* d_dialogbox = (C_dialogbox_t *)msg.LParam.ToPointer();
							trace.add_trace("delete dialogbox : id = " + d_dialogbox->objectid);//LOG : TRACE

							removeObject(d_dialogbox->objectid);
							
							trace.add_trace("object " + d_dialogbox->objectid + " deleted" );//LOG : TRACE

							break;

						#endregion


						#region NOE_MSG_CREATE_TEXTBOX

						case NOE_MSG_CREATE_TEXTBOX:
							C_textbox_t* r_textbox = (C_textbox_t *)msg.LParam.ToPointer();
							// This is traced before the anchor check, so the line also appears for
							// textboxes that are then rejected.
							trace.add_trace("created a textbox");//LOG : TRACE

							if (objects.Contains(r_textbox->anchorid))
							{
								log.Info("received message NOE_MSG_CREATE_TEXBOX  str=" + get_uni_string(r_textbox->label));

								// PBX_TYPE is read from the process environment on every such
								// message. Only when it equals OXO_TYPE are the OXO caller ids
								// examined.
								if (System.Environment.GetEnvironmentVariable("PBX_TYPE") == OXO_TYPE)
								{
									ushort Id = r_textbox->objectid;
									string str = get_uni_string(r_textbox->label); // to fix new OXO screen

									if (Id == OXO_CALLER_OBJID)
									{
										callerName = get_uni_string(r_textbox->label);
										// An OXO caller label also sets test_ring_call, which
										// NOE_MSG_MQL_STOP_TONE later clears.
										test_ring_call = true;
									}
									else if (Id == OXO_INITIAL_CALLER_OBJID)
									{
										callerNumber = get_uni_string(r_textbox->label);
									} 
									else if (Id == OX0_SUPERVISION_OBJID)
									{
										try
										{
											notificationMsg = get_uni_string(r_textbox->label);
										} 
										catch (Exception) 
										{
											log.Info("exception in getting notificationMsg during NOE_MSG_CREATE_TEXTBOX");
										}
									}
									trace.add_trace("received message NOE_MSG_CREATE_TEXTBOX(" + callerName + ", " + callerNumber + "," +  notificationMsg + ")");
								}
								
								if (isExternalCall(get_uni_string(r_textbox->label)))
								{
									// the logic to detect is now isExternalCall(callerNumber)
									callerNumber = "External Call";
									callerName = "";
									notificationMsg = "";
								}

								// oldCallerName and oldCallerNumber keep the last non-empty
								// values, so a later empty or null field does not erase them. For
								// example, a callerNumber of "" leaves oldCallerNumber at its
								// previous value.
								if (!(callerName == null) && callerName.Length != 0)
									oldCallerName = callerName;

								if (!(callerNumber == null) && callerNumber.Length != 0)
									oldCallerNumber = callerNumber;
								
								// Keeps the earlier fix, otherwise the screen "Call Back" crashes on OXE
								addObject(new NOETextBox(r_textbox->objectid,r_textbox->anchorid));

								set_textbox(r_textbox);
								trace.add_trace("object " + r_textbox->objectid + " created");//LOG : TRACE
							} 
							else
							{
								log.Error("CREATE TEXTBOX :  without anchorid " + r_textbox->anchorid + "for object :" + r_textbox->objectid);
								ReconnectIpDesktopSoftPhone();
							}

							break;

						#endregion


						#region NOE_MSG_CHANGE_TEXTBOX
						
						case NOE_MSG_SET_TEXTBOX:
						{
							// The braces give this section its own scope, so its local Id and s do
							// not clash with the Id variables declared inside other sections of
							// the same switch block.
							C_textbox_t* s_textbox = (C_textbox_t *)msg.LParam.ToPointer();
							trace.add_trace("set a textbox");//LOG : TRACE
							
							var Id = s_textbox->objectid;
							log.Debug("id = " + Id);
							var s = *s_textbox;
							
							log.Info("received NOE_MSG_SET_TEXTBOX  str=" + get_uni_string(s_textbox->label));
							
							// Caller-name ids copy the label as it is. Caller-number ids copy it
							// only while the textbox is visible; a hidden one clears both
							// callerNumber and notificationMsg.
							if (Id == OXE_CALLER_NAME_OBJID || Id == OXO_CALLER_OBJID)
							{
								callerName = get_uni_string(s_textbox->label);
							
							} else if (Id == OXE_CALLER_NUMBER_OBJID || Id == OXO_INITIAL_CALLER_OBJID)

							{
								if (s_textbox->visible)
								{
									callerNumber = get_uni_string(s_textbox->label);
								}
								else
								{
									log.Info("NOE_MSG_SET_TEXTBOX, callerNumber before clear it= " + callerNumber);
									callerNumber = "";
									log.Info("NOE_MSG_SET_TEXTBOX, notificationMsg no more clear it= " + notificationMsg);
									notificationMsg = "";
								}

								log.Info("NOE_MSG_SET_TEXTBOX, callerNumber= " + callerNumber);
								// This is reached for caller-number ids whether the box is visible
								// or hidden, so test_ring_call becomes true even when the number
								// is being cleared.
								test_ring_call = true;
							} 
							else if (Id == OXE_SUPERVISION_OBJID)
							{
								try
								{
									// Visibility again decides between taking the label and
									// clearing notificationMsg.
									if (s_textbox->visible)
									{
										notificationMsg = get_uni_string(s_textbox->label);

									}
									else
									{
										notificationMsg = "";
									}
									log.Info("NOE_MSG_SET_TEXTBOX, notificationMsg= " + notificationMsg);

								} 
								catch (Exception) 
								{
									log.Info("exception in getting notificationMsg during NOE_MSG_SET_TEXTBOX");
								}
							} 
							else if (Id == CHECK_SET_STATUS_OBJID) 
							{
								// Cordless set status: If there is no service area then display "out of radio service area"
								//and cordless set cannot make a call. If there is a service area, then display "Set connected" and can make a call
							
								log.Info("CRIPDSP-363===>NOE_MSG_SET_TEXTBOX check is Set is out of service");
								string labelSetStatus = get_uni_string(s_textbox->label);
								
								trace.add_trace("Textlabel : check if set is HS ==>" + labelSetStatus);
								// The set status text is shown in the banner only while no screen
								// content exists yet: cs and ps both have no children, this
								// textbox is not in objects, and the PBX is OXE.
								if (cs != null && cs.getChildrenCount() == 0 && ps != null && ps.getChildrenCount() == 0 && !objects.Contains(s_textbox->objectid) && isOXEType())
								{
									 ConnectDialogBox.label = labelSetStatus;
									 ConnectDialogBox.visible = true;

									 this.Refresh();
								}
							
							}
							log.Info("received message NOE_MSG_SET_TEXTBOX(" + callerName + ", " + callerNumber + "," +  notificationMsg + ")");
							
							// As in the create case, an external-call label overrides the fields
							// just set, and this check runs for every textbox id.
							if (isExternalCall(get_uni_string(s_textbox->label)))
							{
								// the logic to detect is now isExternalCall(callerNumber)
								callerNumber = "External Call";
								callerName = "";
								notificationMsg = "";
							}
						
							//Makes sense with the behavior of OXO & OXE TELEMAQUE screens, i.e if ever a screen contains no value for this keyword.
							// when we clear these fields, these callerName & callerNumber are systematically cleared, which cannot be the best solution.
							//The best is to back up also their value in order to restore them when we go back to the call in TELEPHONY Application

							if (!(callerName == null) && callerName.Length != 0)
								oldCallerName = callerName;

							if (!(callerNumber == null) && callerNumber.Length != 0)
								oldCallerNumber = callerNumber;

							set_textbox(s_textbox);
							trace.add_trace("object " + s_textbox->objectid + " properties set");//LOG : TRACE
							
							break;
						}

						#endregion

						#region discard text box already managed

						case NOE_MSG_DELETE_TEXTBOX:

							// Deleting a textbox logs the caller fields but leaves them set,
							// unlike deleting a telephonic box item, which clears them.
							log.Info("received message NOE_MSG_DELETE_TEXTBOX(" + callerName + ", " + callerNumber + "," +  notificationMsg + ")");
							
							C_textbox_t* d_textbox = (C_textbox_t *)msg.LParam.ToPointer();
							trace.add_trace("delete textbox : id = " + d_textbox->objectid);//LOG : TRACE

							removeObject(d_textbox->objectid);		
							
							trace.add_trace("object " + d_textbox->objectid + " deleted" );//LOG : TRACE

							break;

						#endregion
						

						#region CREATE_TELEPHONICBOX

						case NOE_MSG_CREATE_TELEPHONICBOX:
							C_telephonicbox_t* r_telephonicbox = (C_telephonicbox_t *)msg.LParam.ToPointer();

							if (objects.Contains(r_telephonicbox->anchorid))
							{
								trace.add_trace("created a telephonicbox");//LOG : TRACE
								// add traces			
								
								addObject(new NOETelephonicBox(r_telephonicbox->objectid,r_telephonicbox->anchorid));
								set_telephonicbox(r_telephonicbox);
								trace.add_trace("object " + r_telephonicbox->objectid + " created" );//LOG : TRACE
							} 
							else
							{
								log.Error("CREATE TELEPHONICBOXBOX :  without anchorid " + r_telephonicbox->anchorid + "for object :" + r_telephonicbox->objectid);
								ReconnectIpDesktopSoftPhone();
							}

							break;

						#endregion


						#region SET_TELEPHONICBOX

						case NOE_MSG_SET_TELEPHONICBOX:

							C_telephonicbox_t* s_telephonicbox = (C_telephonicbox_t *)msg.LParam.ToPointer();
							trace.add_trace("set a telephonicbox");//LOG : TRACE
							set_telephonicbox(s_telephonicbox);
							trace.add_trace("object " + s_telephonicbox->objectid + " properties set");//LOG : TRACE

							break;

						#endregion


						#region DELETE_TELEPHONICBOX

						case NOE_MSG_DELETE_TELEPHONICBOX:

							C_telephonicbox_t* d_telephonicbox = (C_telephonicbox_t *)msg.LParam.ToPointer();
							trace.add_trace("delete telephonicbox : id = " + d_telephonicbox->objectid);//LOG : TRACE
							removeObject(d_telephonicbox->objectid);
							trace.add_trace("object " + d_telephonicbox->objectid + " deleted" );//LOG : TRACE

							break;

						#endregion


						#region CREATE_TELEPHONICBOX_ITEM

						case NOE_MSG_CREATE_TELEPHONICBOX_ITEM:
							C_telephonicboxitem_t* r_telephonicboxitem = (C_telephonicboxitem_t *)msg.LParam.ToPointer();
							trace.add_trace("created a telephonicboxitem");//LOG : TRACE
							if (objects.Contains(r_telephonicboxitem->anchorid))
							{
								addObject(new NOETelephonicBoxItem(r_telephonicboxitem->objectid,r_telephonicboxitem->anchorid));
								trace.add_trace("telephonicboxitem created");//LOG : TRACE

								log.Info("received NOE_MSG_CREATE_TELEPHONICBOX_ITEM  str=" + get_uni_string(r_telephonicboxitem->label));

								// On OXO, every created item clears notificationMsg, whatever its
								// id.
								if (System.Environment.GetEnvironmentVariable("PBX_TYPE") == OXO_TYPE)
								{
									// On OXO, when Audio is off, there is no feedback on screen, whereas there was feedback when audio is on.
									notificationMsg = "";
								}
								if (isOXEType())
								{
									ushort Id = r_telephonicboxitem->objectid;

									if (Id >= OXE_CALLER_TEL_IT_ID_MIN && Id <= OXE_CALLER_TEL_IT_ID_MAX)
									{
											string str = get_uni_string(r_telephonicboxitem->label);

											string str2;
											if (str !="") 
											{
	
												str2 = str;		

												str2 = str2.Replace("\\R", " ");
												str2 = str2.Replace("\\X", " ");

												string[] stringArray = str2.Split('\n');
												if(stringArray.Length > 1){
													str2 = stringArray[1];
													if (str2 != "") 
													{
														callerNumber = " " + str2;
													}
												}

												if(stringArray.Length > 2){
													str2 = stringArray[2];
													if (str2 != ""){
														notificationMsg = str2;
													}
												}
											}
											// callerName comes from getCallerForToaster applied to
											// the original label rather than the split text, and
											// is kept only when the result is non-empty. This step
											// runs even when the label is empty.
											str2 = getCallerForToaster(get_uni_string(r_telephonicboxitem->label));

											if (str2 != "") 
											{
												callerName = str2;
											}

									}
								}

								log.Info("received message NOE_MSG_CREATE_TELEPHONICBOX_ITEM(" + callerName + ", " + callerNumber + "," +  notificationMsg + ")");
								set_telephonicboxitem(r_telephonicboxitem);
								trace.add_trace("object " + r_telephonicboxitem->objectid + " created");//LOG : TRACE
							} 
							else
							{
								log.Error("CREATE TELEPHONICBOXITEM :  without anchorid " + r_telephonicboxitem->anchorid + "for object :" + r_telephonicboxitem->objectid);
								ReconnectIpDesktopSoftPhone();
							}

							break;

						#endregion


						#region SET_TELEPHONICBOX_ITEM

						case NOE_MSG_SET_TELEPHONICBOX_ITEM:

							C_telephonicboxitem_t* s_telephonicboxitem = (C_telephonicboxitem_t *)msg.LParam.ToPointer();
							trace.add_trace("set a telephonicboxitem");//LOG : TRACE
							log.Info("received NOE_MSG_SET_TELEPHONICBOX_ITEM  str=" + get_uni_string(s_telephonicboxitem->label));
							
							// Here the OXO test reads PBX_TYPE directly, while
							// CREATE_TELEPHONICBOX_ITEM uses isOXEType for its OXE parsing.
							if (System.Environment.GetEnvironmentVariable("PBX_TYPE") == OXO_TYPE)
							{
								ushort Id = s_telephonicboxitem->objectid;

								if (Id >= OXO_CALLER_TEL_IT_ID_MIN && Id <= OXO_CALLER_TEL_IT_ID_MAX)
								{
										string str = get_uni_string(s_telephonicboxitem->label);

										string str2;
										if (str.Contains("<-")) {

											str2 = str;		

											str2= str2.Replace("\\R", " ");
											string[] arrowLines = str2.Split('\n');
											str2 = arrowLines.Length > 1 ? arrowLines[1] : "";
											str2 = str2.Replace("\\X", " ");
											if (str2 != "") 
											{
												callerName = str2;
											}

										}else{

											if (str !="") 
											{
	
												str2 = str;		

												str2 = str2.Replace("\\R", " ");
												str2 = str2.Replace("\\X", " ");

												string[] stringArray = str2.Split('\n');
												if(stringArray.Length > 1){
													str2 = stringArray[1];
													if (str2 != "") 
													{
														callerNumber = " " + str2;
													}
												}

												if(stringArray.Length > 2){
													str2 = stringArray[2];
													if (str2 != ""){
														notificationMsg = str2;
													}
												}
											}
											str2 = getCallerForToaster(get_uni_string(s_telephonicboxitem->label));

											if (str2 != "") {
												callerName = str2;
											}

										}
										//End modification
								}
							}
							log.Info("received message NOE_MSG_SET_TELEPHONICBOX_ITEM(" + callerName + ", " + callerNumber + "," +  notificationMsg + ")");
							
							set_telephonicboxitem(s_telephonicboxitem);
							trace.add_trace("object " + s_telephonicboxitem->objectid + " properties set");//LOG : TRACE
							
							break;

						#endregion


						#region DELETE_TELEPHONICBOX_ITEM

						case NOE_MSG_DELETE_TELEPHONICBOX_ITEM:

							log.Info("received message NOE_MSG_DELETE_TELEPHONICBOX_ITEM(" + callerName + ", " + callerNumber + "," +  notificationMsg + ")");
							// All three caller fields are cleared before the item is removed, so a
							// following item create or set starts from empty values. oldCallerName
							// and oldCallerNumber are kept.
							callerName = "";
							callerNumber = "";
							notificationMsg = "";
							C_telephonicboxitem_t* d_telephonicboxitem = (C_telephonicboxitem_t *)msg.LParam.ToPointer();
							trace.add_trace("set a telephonicboxitem");//LOG : TRACE
							removeObject(d_telephonicboxitem->objectid);
							break;

						#endregion


						#region CREATE_ICONBOX

						case NOE_MSG_CREATE_ICONBOX:
							C_iconbox_t* r_iconbox = (C_iconbox_t *)msg.LParam.ToPointer();
							trace.add_trace("created a iconbox");//LOG : TRACE

							if (objects.Contains(r_iconbox->anchorid))
							{
								addObject(new NOEIconBox(r_iconbox->objectid,r_iconbox->anchorid));
								set_iconbox(r_iconbox);
								trace.add_trace("object " + r_iconbox->objectid + " created");//LOG : TRACE
							} 
							else
							{
								log.Error("CREATE ICONBOX :  without anchorid " + r_iconbox->anchorid + "for object :" + r_iconbox->objectid);
								ReconnectIpDesktopSoftPhone();
							}
						
							break;

						#endregion


						#region SET_ICONBOX

						case NOE_MSG_SET_ICONBOX:

							C_iconbox_t* s_iconbox = (C_iconbox_t *)msg.LParam.ToPointer();
							trace.add_trace("set a iconbox");//LOG : TRACE
							set_iconbox(s_iconbox);
							trace.add_trace("object " + s_iconbox->objectid + " properties set");//LOG : TRACE

							break;

						#endregion


						#region DELETE_ICONBOX

						case NOE_MSG_DELETE_ICONBOX:

							C_iconbox_t* d_iconbox = (C_iconbox_t *)msg.LParam.ToPointer();
							trace.add_trace("delete iconbox : id = " + d_iconbox->objectid);//LOG : TRACE

							removeObject(d_iconbox->objectid);
							
							trace.add_trace("object " + d_iconbox->objectid + " deleted" );//LOG : TRACE

							break;

						#endregion


						//--- NOE_MSG_SET_CONTEXT ---//
						case NOE_MSG_SET_CONTEXT:

							// The ownership from the native context replaces the local one before
							// the switch event is sent, so the notification carries the new value.
							C_context_t* s_context = (C_context_t*)msg.LParam.ToPointer();
							context.ownership = s_context->ownership;
							trace.add_trace("set context,  ownership =" + s_context->ownership);//LOG : TRACE

							// OPCODE_EVT_CONTEXT_SWITCH is sent with context.ownership, with zeros
							// and null in the other argument positions.
							bool Result = UaLink.sendNotifAndSetTickCount(OPCODE_EVT_CONTEXT_SWITCH, 0, 0, null, context.ownership, 0);
							trace.add_trace("UaLink.snd_evt_switch_context(both servers)");//LOG : TRACE
							break;


						//--------------------
						//telephonic callbacks
						//--------------------


						#region CREATE_DATEBOX

						case NOE_MSG_CREATE_DATEBOX:

                            trace.add_trace("created a datebox");//LOG : TRACE

							C_datebox_t* r_datebox = (C_datebox_t *)msg.LParam.ToPointer();

							if (objects.Contains(r_datebox->anchorid))
							{
								addObject(new NOEDateBox(r_datebox->objectid,r_datebox->anchorid));
								set_datebox(r_datebox);
								// After being added and set, the datebox is also registered with
								// date through a lookup in objects, so date receives the same
								// instance that objects holds.
								date.adddatebox( (NOEDateBox)objects[r_datebox->objectid]);
								trace.add_trace("object " + r_datebox->objectid + " created");//LOG : TRACE
							} 
							else
							{
								log.Error("CREATE DATEBOX :  without anchorid " + r_datebox->anchorid + "for object :" + r_datebox->objectid);
								ReconnectIpDesktopSoftPhone();
							}

							break;

						#endregion

						#region SET_DATEBOX

						case NOE_MSG_SET_DATEBOX:

							C_datebox_t* s_datebox = (C_datebox_t *)msg.LParam.ToPointer();
							trace.add_trace("setting parameters on datebox");//LOG : TRACE

							set_datebox(s_datebox);
							trace.add_trace("object " + s_datebox->objectid + " properties set");//LOG : TRACE

							break;

						#endregion

						#region DELETE_DATEBOX

						case NOE_MSG_DELETE_DATEBOX:

							C_datebox_t* d_datebox = (C_datebox_t *)msg.LParam.ToPointer();
							trace.add_trace("delete datebox : id = " + d_datebox->objectid);//LOG : TRACE
							removeObject(d_datebox->objectid);
							trace.add_trace("object " + d_datebox->objectid + " deleted" );//LOG : TRACE

							break;

						#endregion


						#region SET_DATE

						case NOE_MSG_SET_DATE:
							
							C_date_t* s_date = (C_date_t*)msg.LParam.ToPointer();
							trace.add_trace("setting parameters on datebox");//LOG : TRACE
							set_date(s_date);
							trace.add_trace("object " + s_date->objectid + " properties set" );//LOG : TRACE

							break;

						#endregion

						
						#region NOE_MSG_DELETE_DATE


						case NOE_MSG_DELETE_DATE:
							// Unlike the box deletes, this case removes nothing from objects and
							// only writes traces.
							C_date_t* d_date = (C_date_t*)msg.LParam.ToPointer();
							trace.add_trace("delete date object : id = " + d_date->objectid);//LOG : TRACE
							trace.add_trace("object " + d_date->objectid + " deleted");//LOG : TRACE

							break;

						#endregion

						#region NOE_MSG_CREATE_POPUPBOX

						case NOE_MSG_CREATE_POPUPBOX:

                            trace.add_trace("created a popupbox");//LOG : TRACE

							C_popupbox_t* r_popupbox = (C_popupbox_t *)msg.LParam.ToPointer();
							
							if (objects.Contains(r_popupbox->anchorid))
							{
								addObject(new NOEPopupBox(r_popupbox->objectid, r_popupbox->anchorid));
								set_popupbox(r_popupbox);
								trace.add_trace("object " + r_popupbox->objectid + " created");//LOG : TRACE
							} 
							else
							{
								log.Error("CREATE POPUPBOX :  without anchorid " + r_popupbox->anchorid + "for object :" + r_popupbox->objectid);
								ReconnectIpDesktopSoftPhone();
							}

							break;

						#endregion


						#region NOE_MSG_SET_POPUPBOX


						case NOE_MSG_SET_POPUPBOX:
							C_popupbox_t* s_popupbox = (C_popupbox_t *)msg.LParam.ToPointer();
							trace.add_trace("setting parameters on popupbox");//LOG : TRACE
							set_popupbox(s_popupbox);
							trace.add_trace("object " + s_popupbox->objectid + " properties set");//LOG : TRACE

							break;

						#endregion


						#region NOE_MSG_DELETE_POPUPBOX


						case NOE_MSG_DELETE_POPUPBOX:
							C_popupbox_t* d_popupbox = (C_popupbox_t *)msg.LParam.ToPointer();
							trace.add_trace("delete popupbox : id = " + d_popupbox->objectid);//LOG : TRACE
							removeObject(d_popupbox->objectid);
							trace.add_trace("object " + d_popupbox->objectid + " deleted" );//LOG : TRACE

							break;

						#endregion



						#region NOE_MSG_INVALIDATE

						case NOE_MSG_INVALIDATE://redraw screen
							this.Refresh();
							break;

						#endregion


						#region NOE_MSG_CREATE_IMAGEBOX

						case NOE_MSG_CREATE_IMAGEBOX:

                            trace.add_trace("created a imagebox");//LOG : TRACE

							C_imagebox_t* r_imagebox = (C_imagebox_t *)msg.LParam.ToPointer();
							
							if (objects.Contains(r_imagebox->anchorid))
							{
								addObject(new NOEImageBox(r_imagebox->objectid,r_imagebox->anchorid));
								set_imagebox(r_imagebox);
								trace.add_trace("object " + r_imagebox->objectid + " created");//LOG : TRACE
							} 
							else
							{
								log.Error("CREATE IMAGEBOX :  without anchorid " + r_imagebox->anchorid + "for object :" + r_imagebox->objectid);
								ReconnectIpDesktopSoftPhone();
							}

							break;

						#endregion


						#region NOE_MSG_DELETE_IMAGEBOX

						case NOE_MSG_DELETE_IMAGEBOX:

							C_imagebox_t* d_imagebox1 = (C_imagebox_t *)msg.LParam.ToPointer();
							trace.add_trace("delete imagebox : id = " + d_imagebox1->objectid );//LOG : TRACE
							removeObject(d_imagebox1->objectid);
							trace.add_trace("object " + d_imagebox1->objectid + " deleted" );//LOG : TRACE

							break;

						#endregion


						#region NOE_MSG_SET_IMAGEBOX

						case NOE_MSG_SET_IMAGEBOX:

							C_imagebox_t* s_imagebox = (C_imagebox_t *)msg.LParam.ToPointer();
							trace.add_trace("setting parameters on imagebox");//LOG : TRACE
							set_imagebox(s_imagebox);
							trace.add_trace("object " + s_imagebox->objectid + " properties set" );//LOG : TRACE

							break;

						#endregion


						#region NOE_MSG_SET_LEDS

						case NOE_MSG_SET_LEDS:

							C_leds_t* s_led = (C_leds_t *)msg.LParam.ToPointer();
							// LED and AOMV updates pass the struct straight to their setters, with
							// no anchor or existence check in this method.
							set_leds( s_led);
							trace.add_trace("object " + s_led->objectid + " properties set" );//LOG : TRACE
							break;

						#endregion


						#region SET_AOMV

						case NOE_MSG_SET_AOMV:

							C_AOMV_t* s_aomv = (C_AOMV_t *)msg.LParam.ToPointer();
							set_aomv(s_aomv);
							trace.add_trace("object " + s_aomv->objectid + " properties set" );//LOG : TRACE

							break;

						#endregion


						#region CREATE_AOMVBOX

						case NOE_MSG_CREATE_AOMVBOX:

                            trace.add_trace("created a aomvbox");//LOG : TRACE

							C_AOMVbox_t* r_aomvbox = (C_AOMVbox_t *)msg.LParam.ToPointer();
							
							if (objects.Contains(r_aomvbox->anchorid))
							{
								addObject(new NOEAomvBox(r_aomvbox->objectid,r_aomvbox->anchorid));
								set_aomvbox(r_aomvbox);
								trace.add_trace("object " + r_aomvbox->objectid + " created");//LOG : TRACE
							} 
							else
							{
								log.Error("CREATE AOMVBOX :  without anchorid " + r_aomvbox->anchorid + "for object :" + r_aomvbox->objectid);
								ReconnectIpDesktopSoftPhone();
							}

							break;

						#endregion


						#region SET_AOMVBOX

						case NOE_MSG_SET_AOMVBOX:

							C_AOMVbox_t* s_aomvbox = (C_AOMVbox_t *)msg.LParam.ToPointer();
							trace.add_trace("setting parameters on aomvbox");//LOG : TRACE
							set_aomvbox(s_aomvbox);
							trace.add_trace("object " + s_aomvbox->objectid + " properties set");//LOG : TRACE

							break;

						#endregion


						#region DELETE_AOMVBOX

						case NOE_MSG_DELETE_AOMVBOX:

							C_AOMVbox_t* d_aomvbox = (C_AOMVbox_t *)msg.LParam.ToPointer();
							trace.add_trace("delete aomvbox : id = " + d_aomvbox->objectid);//LOG : TRACE
							removeObject(d_aomvbox->objectid);
							trace.add_trace("object " + d_aomvbox->objectid + " deleted" );//LOG : TRACE

							break;

						#endregion


						#region CREATE_TIMERBOX

						case NOE_MSG_CREATE_TIMERBOX:

                            trace.add_trace("created a timer");//LOG : TRACE

							C_timerbox_t* r_timerbox = (C_timerbox_t *)msg.LParam.ToPointer();
							
							if (objects.Contains(r_timerbox->anchorid))
							{
								addObject(new NOETimerBox(r_timerbox->objectid,r_timerbox->anchorid));
								((NOETimerBox)objects[r_timerbox->objectid]).createcontext = (byte)msg.WParam.ToPointer();
								// As for dialog boxes, createcontext has just been set from the
								// low byte of WParam on the registered timer box, before
								// set_timerbox applies the struct.
								set_timerbox(r_timerbox);
								trace.add_trace("object " + r_timerbox->objectid + " created");//LOG : TRACE
							} 
							else
							{
								log.Error("CREATE TIMERBOX :  without anchorid " + r_timerbox->anchorid + "for object :" + r_timerbox->objectid);
								ReconnectIpDesktopSoftPhone();
							}

							break;

						#endregion


						#region SET_TIMERBOX

						case NOE_MSG_SET_TIMERBOX:
						{
							C_timerbox_t* s_timerbox = (C_timerbox_t *)msg.LParam.ToPointer();
							trace.add_trace("setting parameters on timerbox");//LOG : TRACE
							log.Info("received NOE_MSG_SET_TIMERBOX  str=" + get_uni_string(s_timerbox->label));

							ushort Id = s_timerbox->objectid;
							// On OXE, the timer box with id OXE_CALLER_NAME_OBJID_TIMERBOX
							// supplies callerName from its label; the braces keep this Id local to
							// the case.
							if (isOXEType() && (Id == OXE_CALLER_NAME_OBJID_TIMERBOX))
							{
								callerName = get_uni_string(s_timerbox->label);
							} 
							
							set_timerbox(s_timerbox);
							trace.add_trace("object " + s_timerbox->objectid + " properties set" );//LOG : TRACE

							break;
						}

						#endregion


						#region DELETE_TIMERBOX

						case NOE_MSG_DELETE_TIMERBOX:

							C_timerbox_t* d_timerbox = (C_timerbox_t *)msg.LParam.ToPointer();
							trace.add_trace("delete timerbox : id = " + d_timerbox->objectid);//LOG : TRACE
							removeObject(d_timerbox->objectid);
							trace.add_trace("object " + d_timerbox->objectid + " deleted" );//LOG : TRACE
							
							break;
						#endregion


						#region CREATE_SLIDERBAR

						case NOE_MSG_CREATE_SLIDERBAR:
							
                            trace.add_trace("created a sliderbar");//LOG : TRACE
							C_sliderbar_t* r_sliderbar = (C_sliderbar_t *)msg.LParam.ToPointer();
						
							if (objects.Contains(r_sliderbar->anchorid))
							{
								addObject(new NOESliderBox(r_sliderbar->objectid,r_sliderbar->anchorid));
								set_sliderbar(r_sliderbar);

								trace.add_trace("object " + r_sliderbar->objectid + " created" );//LOG : TRACE
							} 
							else
							{
								log.Error("CREATE SLIDERBOX :  without anchorid " + r_sliderbar->anchorid + "for object :" + r_sliderbar->objectid);
								ReconnectIpDesktopSoftPhone();
							}

							break;

						#endregion


						#region SET_SLIDERBAR

						case NOE_MSG_SET_SLIDERBAR:

							C_sliderbar_t* s_sliderbar = (C_sliderbar_t *)msg.LParam.ToPointer();
							trace.add_trace("setting parameters on sliderbar");//LOG : TRACE
							set_sliderbar(s_sliderbar);
							trace.add_trace("object " + s_sliderbar->objectid + " properties set" );//LOG : TRACE
						
							break;

						#endregion


						#region DELETE_SLIDERBAR

						case NOE_MSG_DELETE_SLIDERBAR:

							C_sliderbar_t* d_sliderbar = (C_sliderbar_t *)msg.LParam.ToPointer();
							trace.add_trace("delete sliderbar : id = " + d_sliderbar->objectid);//LOG : TRACE
							removeObject(d_sliderbar->objectid);
							trace.add_trace("object " + d_sliderbar->objectid + " deleted" );//LOG : TRACE

							break;

						#endregion

						#region NOE_MSG_SET_KEYBOARD_CONTEXT

						case NOE_MSG_SET_KEYBOARD_CONTEXT:
							C_keyboard_context_t* s_keyboard_context = (C_keyboard_context_t *)msg.LParam.ToPointer();
							// Keyboard context and screen settings go straight to their setters
							// without touching the objects table.
							set_keyboardcontext(s_keyboard_context);
							break;

						#endregion

						#region NOE_MSG_SET_SCREEN

						case NOE_MSG_SET_SCREEN:
							C_screen_t* s_screen = (C_screen_t*)msg.LParam.ToPointer();
							set_screen(s_screen);
							break;
						#endregion

						//--- NOE_MSG_GET_PROPERTY ---//
						case NOE_MSG_GET_PROPERTY:
							// For this request LParam is a pointer to IntPtr values, which is
							// handed unchanged to snd_get_property_result.
							IntPtr* outbuf = (IntPtr*) msg.LParam.ToPointer();
							snd_get_property_result(outbuf);
							break;
					}//end switch
				}//end unsafe 
			}//end if

			// Every message that reaches this point, handled by the switch or not, is still passed
			// to the base UserControl WndProc, so default processing follows the custom handling.
			base.WndProc (ref msg);

		}//end WndProc()
	}//end class NOEManager

}//end namespace AlsaVo
