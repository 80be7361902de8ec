using System;
using System.Runtime.InteropServices;

namespace TALVARIAMainForm
{
	/// <summary>
	/// Layout for the Windows WM_COPYDATA message. lpData is marshalled as a UTF-16 string, so
	/// cbData counts bytes, not characters. For example, "abc" plus its terminator is (3 + 1) * 2 =
	/// 8 bytes.
	/// </summary>
	public struct COPYDATASTRUCT
	{
		public IntPtr dwData;
		public int cbData;
		[MarshalAs(UnmanagedType.LPWStr)]
		public string lpData;
	};

	/// <summary>
	/// Same layout as COPYDATASTRUCT, but lpData is a raw pointer. The sender must allocate the
	/// buffer, keep it alive for the whole send and free it afterwards.
	/// </summary>
	public struct COPYDATASTRUCT_2
	{
		public IntPtr dwData;
		public int cbData;
		public IntPtr lpData;
	};

	public enum inOutCallState {NOCALL, INCOMING, OUTGOING};


	/// <summary>
	/// The values are explicit past TALK: SOUNDON is 3, so 2 is unused, and CONNECTING and
	/// DISCONNECTED follow as 4 and 5. Keep these numbers if the state is stored or compared as an
	/// int.
	/// </summary>
	public enum talvariaGeneralState {IDLE, TALK, SOUNDON = 3, CONNECTING, DISCONNECTED};
    
	public enum ipdsplistButtons {F1, F2, Settings, AudioSettings, Message, OK, Release, Mute, Home, Bis, 
									HandsFree, Ringing, VolInc, VolDec, Minimize, Maximize, Exit,
									softKey1, softKey2, softKey3, softKey4, softKey5, softKey6, softKey7, softKey8}

	public enum emulationTypes
	{
		TYPE_8068S,
		TYPE_ALE300
	} ;

	/// <summary>
	/// OFF is 3, so 2 is unused. Don't renumber if the value is persisted or exchanged as an int.
	/// </summary>
	public enum loudSpeakerState {DISABLED, ON, OFF = 3};

#if false // Left out of the build (README): AlsaVo's guiThemes (Theme.cs) is built.
    public enum guiThemes { DARK, LIGHT };
#endif

    public enum notifyiconState {ICON_IDLE, ICON_TALK, ICON_TALK2, ICON_SOUNDOFF, ICON_SOUNDON, 
                                 ICON_CONNECTING, ICON_CONNECTING2, ICON_FORWARDED, ICON_RESET};

	struct  strLang
	{
		public int    		nLang;
		public string	    sLang;
	};

	internal enum langCodes
	{
		LANG_EN = 4, 
		LANG_FR = 5,
		LANG_IT = 6,
		LANG_DE = 11,
		LANG_PT = 12,
		LANG_ES = 15,
		LANG_DU = 29
	} ;

	/// <summary>
	/// The codes are positional with no explicit values, and the trailing comments record the
	/// resulting numbers. Inserting or removing an entry shifts every later code and
	/// NUM_OF_CALLBACK_CODES, so add new codes just before that last entry.
	/// </summary>
	public enum pcmmCbMessagesCodes
	{
		SOCKET_FAILURE,
		MEMORY_FAILURE,
		TFTP_FAILURE,
		TFTP_OK,
		RTP_JITTER_ALARM,
		RTP_FAILURE,
		RTP_RESET,
		RTP_NACK,				//7
		UA_LINK_UP,			
		UA_LINK_DOWN,
		UA_PROTOCOL_ERROR,
		UA_HANGUP,
		UA_NO_CONNECT,
		UA_RESET,
		UA_DATA_LCD_L1,
		UA_DATA_LCD_L2,		//15
		UA_RINGING_MODE,
		UA_REGISTERING_MODE,
		UA_ENABLE_TONE_SIGNALLING,
		UA_DISABLE_TONE_SIGNALLING,
		UA_OTHER,
		INTERNAL_FAILURE,
		RTP_CODEC_PCMA,
		RTP_CODEC_PCMU,		//23
		RTP_CODEC_G723_5_3,	
		RTP_CODEC_G723_6_3,	
		RTP_CODEC_G729A,
		RTP_VAD_OFF,
		RTP_VAD_ON,
		CRYPTO_FAILURE,
		CRYPTO_SRTP_FAILURE,
		CRYPTO_START_ESP,	//31
		CRYPTO_STOP_ESP,	
		CRYPTO_START_SRTP,
		CRYPTO_STOP_SRTP,
		VLAN_VOICE_INTERFACE_UP,
		VLAN_VOICE_INTERFACE_DOWN,
		VLAN_RTP_FRAME_DROP,		
		UA_AUDIO_IDLE,
		UA_MUTE_ON_OFF,		//39
		UA_RING_ON_OFF,		
		UA_SET_PCS_ADDR,
		UA_NOE_CONNECTED,
		UA_REDIRECT_MAIN_ADDRESS,
		UA_REDIRECT_MAIN_PORT,
		UA_REDIRECT_REDUNDANT_ADDRESS,
		UA_START_RTP,
		UA_STOP_RTP,		//47
		UA_START_TONE,		
		UA_STOP_TONE,
		UA_FREE_SEATING,
		UA_BEEP,            
		UA_SIDETONE_ON_OFF, 
        UA_SET_SSH_PASSWORD,
        UA_DISABLE_DHCP_SURVI,
        UA_UNKNOWN_SOURCE,
        UA_HOSPITALITY_URL,	//56	
        UA_LOCAL_MELODIES, 
        UA_LOCAL_UI_CUSTOMIZATION,
        UA_PRIVATE_STORE_URL,
        UA_TRUNK_PREFIX,	// 60
        UA_INTERNATIONAL_PREFIX,    
        UA_NATIONAL_PREFIX,
        UA_COUNTRY_CODE,
        UA_EXTERNAL_PREFIX_EXCEPTIONS,
        UA_MIN_NUMBER_LENGTH,	// 65
        UA_PARK_CALL,
        UA_BT_PAIRING_LEASE,
        UA_BT_ACL,              // 68
        UA_BTLE_BEACON,           //69
        UA_RF_POWER ,                //70
        UA_BTLE_BEACON_ADVERTISING_INTERVAL,            // 71
        UA_BTLE_BEACON_DATA,                    // 72
        UA_BTLE_BEACON_DATA_PREFIX,             // 73
        UA_BTLE_BEACON_DATA_UUID,               // 74
        UA_BTLE_BEACON_DATA_MAJOR_NUMBER,       // 75
        UA_BTLE_BEACON_DATA_MINOR_NUMBER,         // 76
        UA_LANPBXFILEAVAILABLE,
		UA_FSNE_ENABLE,  //78
		DTLS_NEW_SERVER_CERTIFICATE, //79
		DTLS_MANAGER_NOTIFY, //80
		UA_SET_PCPORT_STATUS, //81
		UA_CPU_MAIN_ADDR, //82
		UA_CPU_REDUNDANT_ADDR, //83
		UA_FEEDBACK_TONE, //84
		UA_RESET_UPDATE_MODE, //85
		UA_RTP_CODEC, //86
		UA_SET_SKIN_ID, //87
		UA_RESET_CUSTO_FILE, // 88
		UA_SET_UTC_OFFSET, //89
		EVT_RESET_SENT, //90
		UA_SET_LANGUAGE_ID,	//91
		UA_SET_RING_CADENCE,
		UA_START_RTP_INPROGRESS,
		UA_START_RTP_FAILED,
		UA_TFTP_BACKUP_SEC_MODE,
		UA_FSNE_BACKUP_SEC_MODE,
		/// <summary>
		/// Count of the codes above. It must stay last.
		/// </summary>
		NUM_OF_CALLBACK_CODES
	} ;

	/// <summary>
	/// The values are explicit and are not in numeric order. The run from 31 ends at
	/// NOE_MSG_DELETE_TELEPHONICBOX_ITEM = 81. REFRESH = 82 is declared after the 83..85 block. The
	/// 86 run ends at NOE_MSG_SET_AOM = 103. NOE_MSG_SET_SCREEN = 104 is declared after the
	/// 105..107 block. Inserting a member inside an implicit run shifts every later member of that
	/// run.
	/// </summary>
	public enum noeCallbackCodes
	{
		NOE_MSG_CREATE_ACTIONBOX = 31,
		NOE_MSG_CREATE_FRAMEBOX,
		NOE_MSG_CREATE_TABBOX,
		NOE_MSG_CREATE_LISTBOX,
		NOE_MSG_CREATE_ACTIONLISTBOX,
		NOE_MSG_CREATE_TEXTBOX,
		NOE_MSG_CREATE_ICONBOX,
		NOE_MSG_SET_ACTIONBOX,
		NOE_MSG_SET_FRAMEBOX,
		NOE_MSG_SET_TABBOX,
		NOE_MSG_SET_LISTBOX,
		NOE_MSG_SET_ACTIONLISTBOX,
		NOE_MSG_SET_TEXTBOX,
		NOE_MSG_SET_ICONBOX,
		NOE_MSG_CREATE_HEADERBOX,
		NOE_MSG_SET_HEADERBOX,
		NOE_MSG_CREATE_DIALOGBOX,
		NOE_MSG_SET_DIALOGBOX,
		NOE_MSG_DELETE_LISTBOX,
		NOE_MSG_CREATE_TELEPHONICBOX,
		NOE_MSG_SET_TELEPHONICBOX,
		NOE_MSG_CREATE_TELEPHONICBOX_ITEM,
		NOE_MSG_SET_TELEPHONICBOX_ITEM,
		NOE_MSG_DELETE_TEXTBOX,
		NOE_MSG_DELETE_HEADERBOX,
		NOE_MSG_DELETE_FRAMEBOX,
		NOE_MSG_CREATE_INPUTBOX,
		NOE_MSG_SET_INPUTBOX,
		NOE_MSG_DELETE_INPUTBOX,
		NOE_MSG_CREATE_CHECKBOX,
		NOE_MSG_SET_CHECKBOX,
		NOE_MSG_DELETE_CHECKBOX,
		NOE_MSG_CREATE_CONTEXT,
		NOE_MSG_SET_CONTEXT,
		NOE_MSG_DELETE_CONTEXT,
		NOE_MSG_CREATE_DATEBOX,
		NOE_MSG_SET_DATEBOX,
		NOE_MSG_DELETE_DATEBOX,
		NOE_MSG_CREATE_DATE,
		NOE_MSG_SET_DATE,
		NOE_MSG_DELETE_DATE,
		NOE_MSG_DELETE_ACTIONLISTBOX,
		NOE_MSG_DELETE_ACTIONBOX,
		NOE_MSG_DELETE_DIALOGBOX,
		NOE_MSG_DELETE_ICONBOX,
		NOE_MSG_CREATE_POPUPBOX,
		NOE_MSG_SET_POPUPBOX,
		NOE_MSG_DELETE_POPUPBOX,
		NOE_MSG_DELETE_TABBOX,
		NOE_MSG_DELETE_TELEPHONICBOX,
		NOE_MSG_DELETE_TELEPHONICBOX_ITEM,
		/// <summary>
		/// Declared before REFRESH but numbered after it, so
		/// NOE_MSG_CREATE_AOMVBOX..NOE_MSG_SET_AOMVBOX are 83..85.
		/// </summary>
		NOE_MSG_CREATE_AOMVBOX = 83,
		NOE_MSG_DELETE_AOMVBOX,
		NOE_MSG_SET_AOMVBOX,
		REFRESH = 82,
		NOE_MSG_CREATE_IMAGEBOX = 86,
		NOE_MSG_DELETE_IMAGEBOX,
		NOE_MSG_SET_IMAGEBOX,
		NOE_MSG_SET_LED,
		NOE_MSG_SET_AOMV,
		NOE_MSG_CREATE_TIMERBOX,
		NOE_MSG_SET_TIMERBOX,
		NOE_MSG_DELETE_TIMERBOX,
		NOE_MSG_CREATE_SLIDERBAR,
		NOE_MSG_SET_SLIDERBAR,
		NOE_MSG_DELETE_SLIDERBAR,
		NOE_MSG_SET_KEYBOARD_CONTEXT,
		NOE_MSG_CREATE_AOMEL,
		NOE_MSG_SET_AOMEL,
		NOE_MSG_DELETE_AOMEL,
		NOE_MSG_CREATE_AOM,
		NOE_MSG_DELETE_AOM,
		NOE_MSG_SET_AOM,
		/// <summary>
		/// NOE_MSG_CREATE_AOM40..NOE_MSG_SET_AOM40 are 105..107, and NOE_MSG_SET_SCREEN below fills
		/// 104.
		/// </summary>
		NOE_MSG_CREATE_AOM40 = 105,
		NOE_MSG_DELETE_AOM40,
		NOE_MSG_SET_AOM40,
		NOE_MSG_SET_SCREEN = 104,
		NOE_MSG_GET_PROPERTY = 108,
		NOE_MSG_SET_TERMINAL,
		/// <summary>
		/// 200..203 lie outside every range above, which keeps them from colliding with the NOE
		/// codes.
		/// </summary>
		AUDIOHANDSET_ON_HOOK = 200,
		AUDIOHANDSET_OFF_HOOK,
		AUDIOHANDSET_ON_MUTE,
		AUDIOHANDSET_OFF_MUTE
	} ;

	/// <summary>
	/// The numbers start at 1 and are explicit, so reordering the members does not change the IDs.
	/// </summary>
	public enum eCustomConfigParamID
	{
		FSNE_HTTPS_TFTP_ORDER = 1,
		FSNE_HTTPS_PORT = 2,
		FSNE_LANPBX_REMOTE_PATH = 3,
		TFTP_UDP_PORT_OVERRIDE = 4
	} ;

	/// <summary>
	/// NUM_OF_DTLS_MANAGER_CMDS equals the last command plus one, so a new command must bump it.
	/// </summary>
	public enum eDtlsManagerCmd
	{
		DTLS_NEW_SRV_CERT_ACCEPT_PERMANENTLY = 1,
		DTLS_NEW_SRV_CERT_ACCEPT_ONCE = 2,
		DTLS_NEW_SRV_CERT_NO_ACTION = 3,
		SET_FSNE_ENABLE = 4,
		DTLS_HOSTNAME_VALIDATION_OVERRIDE = 5,
		NUM_OF_DTLS_MANAGER_CMDS = 6
	} ;

	internal enum reassignCodes
		{
			REASSIGN_OK,
			REASSIGN_PBX_CONNECT_FAILED,
			REASSIGN_INVALID_USER_PIN,
			REASSIGN_UNKOWN,
			REASSIGN_ALREADY_ASSIGNED,
			REASSIGN_INVALID_DIRECTORY_NB,
			REASSIGN_OPRERATIONABORTED,
			REASSIGN_OPERATION_FAILED,
			REASSIGN_OPERATION_SHAREDMODE_NOTSUPPRTED		
		};

	internal enum aomTypes
	{
		AOM10,
		AOM40,
		AOMEL,
		AOMNONE
	} ;

	public enum TALVARIA_MSG_TYPE
	{
	    MSG_TALVARIA_VOLUME_CONTROL,
	    MSG_TALVARIA_MUTE,
	    MSG_RENDER_DEVICE_SWITCHING,
	    MSG_CAPTURE_DEVICE_SWITCHING,
	    MSG_WAVE_PLAY,
	    MSG_WAVE_STOP,
	    MSG_TEL_PROTOCOL,
        MSG_LCL_ANSWER_CALL,
        MSG_LCL_END_CALL,
	};

	/// <summary>
	/// NEVER is 2 here, but it is 0 in displayStatusCode. Don't cast one enum to the other or share
	/// stored ints between them.
	/// </summary>
	internal enum headsetActivationCode
	{
		ON_DEMAND,
		ALWAYS,
		NEVER,
	} ;

	/// <summary>
	/// The ordering is the reverse of headsetActivationCode.
	/// </summary>
	internal enum displayStatusCode
	{
		NEVER,
		ON_DEMAND,
		ALWAYS
	} ;

	/// <summary>
	/// The underlying type is ushort, so a cast from int outside 0..65535 truncates.
	/// </summary>
	internal enum cadenceCode : ushort
	{
		StandardRinging = 0,
		DoubleBurst = 1,
		TripleBurst = 2,
		ContinuousRinging = 3,
		PriorityAttendantRinging=4,
		RegularAttendantRinging=5,
		ProgrammableCadenceSetByCS=6
	} ;
	
	internal enum audiohandset_action_code
	{
		AUDIOHANDSET_INIT=0,
		AUDIOHANDSET_ACTIVATE=1,
		AUDIOHANDSET_DESTROY=2,
		AUDIOHANDSET_NOTIFY_CALL_CHANGE=3,
		AUDIOHANDSET_NOTIFY_RINGING_CHANGE=4,
		AUDIOHANDSET_NOTIFY_MIC_MUTE=5
	} ;


	public enum MouseStatus
	{
		Enter,
		Leave,
		Down,
		Up
	} ;

	public enum Orientation
	{
		Horizontal_LR,
		Horizontal_RL,
		Vertical_BT,
		Vertical_TB
	} ;

	public enum OrientationScrollBar
	{
		Horizontal,
		Vertical
	} ;


	public enum SettingsTabs
	{
		GENERAL,APPEARENCE,NETWORK,AUDIO,CALL,ADVANCED,SHORTCUTS,ABOUT
	} ;

	/// <summary>
	/// The values are grouped by severity: errors 1..99, warnings 101..199 and info 201..399. Each
	/// *__LASTCODE_ entry marks the upper bound of its group, so a code's class can be found by
	/// range.
	/// </summary>
	internal enum eDtlsManagerNotifyCodes
	{
		ERROR_LANPBX_CONFIG_INVALID = 1,
		ERROR_LANPBX_SIGNATURE_INVALID = 2,
		ERROR_DTLS_CERTIFICATE_INVALID = 3,
		ERROR_DTLS_HANDSHAKE_FAILURE = 4,
		ERROR_DTLS_CONNECTION_FAILED = 5,
		ERROR_DTLS_CONNECTION_TIMEOUT = 6, 
		ERROR_DTLS_CONNECTION_ERROR = 7, 
		ERROR_NETWORK_CONNECTION_ERROR = 8, 
		ERROR_LANPBX_BAD_RECOVERY_TOKEN = 9, 
		ERROR_LANPBX_CERT_HOSTNAME_MISMATCH = 10,
		ERROR_DTLS_FAILED_AT_KEY_EXCH = 11,
		ERROR__LASTCODE_ = 99,
		WARN_LANPBX_CTL_FINGERPRINT_MISMATCH = 101,
		WARN_SERVER_NOT_RESPONDING = 102,
		WARN_STANDBY_CONNECTION_LOST = 103,
		WARN__LASTCODE_ = 199,
		INFO_LANPBX_CONFIG_OK = 201,
		INFO_LANPBX_SIGNATURE_OK = 202,
		INFO_DTLS_CONNECTING = 209,
		INFO_DTLS_CONNECTION_OK = 210,
		/// <summary>
		/// Info codes continue at 301 after the 2xx block. They still fall under INFO__LASTCODE_ =
		/// 399.
		/// </summary>
		INFO_LANPBX_TOFU_MODE_IN_USE = 301,
		INFO_LANPBX_SIGN_CERT_OK = 302,
		INFO_LANPBX_SIGN_CERT_ALT_OK = 303,
		INFO_LANPBX_RECOVERY_TOKEN_OK = 304,
		INFO_LANPBX_AUTO_CA_UPDATE_OK = 305,
		INFO_LANPBX_NEED_MANUAL_CA_UPDATE = 306,
		INFO_DTLS_NEW_FINGERPRINT_STORED = 307,
		INFO_UA_LINK_CONNECTED = 310,
		INFO_UA_LINK_SWITCHOVER = 311,
		INFO__LASTCODE_ = 399
	};

	public struct portion
	{
		public int time;
		public bool state;
	};

	internal enum REGISTRY_SRC
	{
		LOCALMACHINE,
		CURRENTUSER	
	};

	/// <summary>
	/// The values are explicit and not contiguous: 4 and 5 are unused, and HTTPS_THEN_TFTP is 6.
	/// Compare against the named members rather than ranges.
	/// </summary>
	internal enum eHTTPS_Mode
	{
		TFTP_ONLY = 1,
		HTTPS_ONLY = 2, 
		TFTP_THEN_HTTPS = 3,
		HTTPS_THEN_TFTP = 6,
	}

}
