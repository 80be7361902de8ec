namespace VVXServer
{
  using System;
  using System.Runtime.InteropServices;
  using System.Xml.Serialization;

  /// <summary>
  /// Members take implicit values from 0 in declaration order, so inserting or reordering one
  /// renumbers every later code. Append new codes just before NUM_OF_CALLBACK_CODES, which must
  /// stay last because its value is the count of codes.
  /// </summary>
  public enum pcmmCbMessagesCodes
  {
     SOCKET_FAILURE
    ,MEMORY_FAILURE
    ,TFTP_FAILURE
    ,TFTP_OK
    ,RTP_JITTER_ALARM
    ,RTP_FAILURE
    ,RTP_RESET
    ,RTP_NACK
    ,UA_LINK_UP
    ,UA_LINK_DOWN
    ,UA_PROTOCOL_ERROR
    ,UA_HANGUP
    ,UA_NO_CONNECT
    ,UA_RESET
    ,UA_DATA_LCD_L1
    ,UA_DATA_LCD_L2
    ,UA_RINGING_MODE
    ,UA_REGISTERING_MODE
    ,UA_ENABLE_TONE_SIGNALLING
    ,UA_DISABLE_TONE_SIGNALLING
    ,UA_OTHER /* to be used to pass user/password or other */
    ,INTERNAL_FAILURE
    ,RTP_CODEC_PCMA
    ,RTP_CODEC_PCMU
    ,RTP_CODEC_G723_5_3
    ,RTP_CODEC_G723_6_3
    ,RTP_CODEC_G729A
    ,RTP_VAD_OFF
    ,RTP_VAD_ON
    ,CRYPTO_FAILURE
    ,CRYPTO_SRTP_FAILURE
    ,CRYPTO_START_ESP
    ,CRYPTO_STOP_ESP
    ,CRYPTO_START_SRTP
    ,CRYPTO_STOP_SRTP
    ,VLAN_VOICE_INTERFACE_UP
    ,VLAN_VOICE_INTERFACE_DOWN
    ,VLAN_RTP_FRAME_DROP
    ,UA_AUDIO_IDLE
    ,UA_MUTE_ON_OFF
    ,UA_RING_ON_OFF
    ,UA_SET_PCS_ADDR
    ,UA_NOE_CONNECTED
    ,UA_REDIRECT_MAIN_ADDRESS
    ,UA_REDIRECT_MAIN_PORT
    ,UA_REDIRECT_REDUNDANT_ADDRESS
    ,UA_START_RTP
    ,UA_STOP_RTP
    ,UA_START_TONE
    ,UA_STOP_TONE
    ,UA_FREE_SEATING
    ,UA_BEEP
    ,UA_SIDETONE_ON_OFF
    ,UA_SET_SSH_PASSWORD
    ,UA_DISABLE_DHCP_SURVI
    ,UA_UNKNOWN_SOURCE
    ,UA_HOSPITALITY_URL
    ,UA_LOCAL_MELODIES
    ,UA_LOCAL_UI_CUSTOMIZATION
    ,UA_PRIVATE_STORE_URL
    ,UA_TRUNK_PREFIX
    ,UA_INTERNATIONAL_PREFIX
    ,UA_NATIONAL_PREFIX
    ,UA_COUNTRY_CODE
    ,UA_EXTERNAL_PREFIX_EXCEPTIONS
    ,UA_MIN_NUMBER_LENGTH
    ,UA_PARK_CALL
    ,UA_BT_PAIRING_LEASE
    ,UA_BT_ACL
    ,UA_BTLE_BEACON
    ,UA_RF_POWER
    ,UA_BTLE_BEACON_ADVERTISING_INTERVAL
    ,UA_BTLE_BEACON_DATA
    ,UA_BTLE_BEACON_DATA_PREFIX
    ,UA_BTLE_BEACON_DATA_UUID
    ,UA_BTLE_BEACON_DATA_MAJOR_NUMBER
    ,UA_BTLE_BEACON_DATA_MINOR_NUMBER
    ,UA_LANPBXFILEAVAILABLE
    ,UA_FSNE_ENABLE
    ,DTLS_NEW_SERVER_CERTIFICATE
    ,DTLS_MANAGER_NOTIFY
    ,UA_SET_PCPORT_STATUS
    ,UA_CPU_MAIN_ADDR
    ,UA_CPU_REDUNDANT_ADDR
    ,UA_FEEDBACK_TONE
    ,UA_RESET_UPDATE_MODE
    ,UA_RTP_CODEC
    ,UA_SET_SKIN_ID
    ,UA_RESET_CUSTO_FILE
    ,UA_SET_UTC_OFFSET
    ,EVT_RESET_SENT
    ,UA_SET_LANGUAGE_ID
    ,UA_SET_RING_CADENCE
    ,UA_START_RTP_INPROGRESS
    ,UA_START_RTP_FAILED
    ,UA_TFTP_BACKUP_SEC_MODE
    ,UA_FSNE_BACKUP_SEC_MODE
    ,LANPBX_RETRIEVE_OK
    ,LANPBX_RETRIEVE_PENDING
    ,LANPBX_RETRIEVE_FAILED
    ,NUM_OF_CALLBACK_CODES
  };

  /// <summary>
  /// Implicit values from 0 in declaration order. Each message's number depends on its position, so
  /// add new messages only at the end.
  /// </summary>
  enum wsIPDSPVVXMessagesCodes
  {
      PCMM_INIT,
      PCMM_DELETE,
      PCMM_CONNECT,
      PCMM_DISCONNECT,
      PCMM_RELEASE_UA_LINK,
      PCMM_MUTE_MIC,
      PCMM_TEST_MIC,
      PCMM_TEST_SPEAKER,
      PCMM_LOAD_AUDIO_PROPS,
      PCMM_NOE_SND_NOTIFY,
      PCMM_LOUD_SPEAKER,
      MSI_TRANSFERT_START,
      MSI_TRANSFERT_END,
      APPLI_VERSION,
      APPLI_INSTALL,
      AUDIOHANDSET_ACTION,
      INI_FILE_TRANSFERT_START,
      INI_FILE_TRANSFERT_END,
      DISPLAY_AUDIO_SETTINGS,
      CLOSE_AUDIO_SETTINGS,
      AUDIO_DETECTION_INITIALIZATION,
      SAVE_RINGING_DEVICES_SYSTEM_VOLUMES,
      RESTORE_RINGING_DEVICES_SYSTEM_VOLUMES,
      APPLY_RINGING_DEVICES_SYSTEM_VOLUMES,
      INIT_AUDIO_DEVICES,
      SEARCH_FOR_CASK,
      GET_DEFAULT_COMMUNICATION_DEVICES,
      SOUNDS_FILES_TRANSFERT_START,
      SOUNDS_FILES_TRANSFERT_END,
      SOUND_FILE_NAME,
      DTLS_MANAGER_CMD,
      UPDATE_AUDIO_PROPS,
      HP_VOLUME_NOTIFICATION_IF_MUTED,
      HP_AUDIO_DEVICE_VOLUME_STEP_UP_DOWN,
      VOICE_AUDIO_DEVICE_VOLUME_STEP_UP_DOWN,
      RESTART_SERVER,
  };

  /// <summary>
  /// These values are fixed numbers, not a sequence. There is no 4 or 5, and HTTPS_THEN_TFTP is 6,
  /// so a mode cannot be derived from its neighbours.
  /// </summary>
  internal enum eHTTPS_Mode
  {
    TFTP_ONLY = 1,
    HTTPS_ONLY = 2,
    TFTP_THEN_HTTPS = 3,
    HTTPS_THEN_TFTP = 6
  };

  /// <summary>
  /// Commands start at 1, so 0 is not a command. NUM_OF_DTLS_MANAGER_CMDS comes out as 6, one more
  /// than the last command, and must stay last.
  /// </summary>
  public enum eDtlsManagerCmd
  {
    DTLS_NEW_SRV_CERT_ACCEPT_PERMANENTLY = 1,
    DTLS_NEW_SRV_CERT_ACCEPT_ONCE,
    DTLS_NEW_SRV_CERT_NO_ACTION,
    SET_FSNE_ENABLE,
    DTLS_HOSTNAME_VALIDATION_OVERRIDE,
    NUM_OF_DTLS_MANAGER_CMDS
  };

  /* Enumeration for the DTLS manager notification codes */
  public enum eDtlsManagerNotifyCodes
  {
    /* ERRORS: */
    ERROR_LANPBX_CONFIG_INVALID        = 1,
    ERROR_LANPBX_SIGNATURE_INVALID,
    ERROR_DTLS_CERTIFICATE_INVALID,
    ERROR_DTLS_HANDSHAKE_FAILURE,
    ERROR_DTLS_CONNECTION_FAILED,
    ERROR_DTLS_CONNECTION_TIMEOUT,
    ERROR_DTLS_CONNECTION_ERROR,
    ERROR_NETWORK_CONNECTION_ERROR,
    ERROR_LANPBX_BAD_RECOVERY_TOKEN,
    ERROR_LANPBX_CERT_HOSTNAME_MISMATCH,

    /// <summary>
    /// Errors occupy 1 to 99, so a code is an error when it is no greater than this marker.
    /// </summary>
    ERROR__LASTCODE_ = 99,

    /* WARN: */
    WARN_LANPBX_CTL_FINGERPRINT_MISMATCH  = 101,
    WARN_SERVER_NOT_RESPONDING,
    WARN_STANDBY_CONNECTION_LOST,

    /// <summary>
    /// Warnings occupy 101 to 199.
    /// </summary>
    WARN__LASTCODE_ = 199,

    /* INFO: */
    INFO_LANPBX_CONFIG_OK  = 201,
    INFO_LANPBX_SIGNATURE_OK,
    /// <summary>
    /// Jumps to 209. Codes 202 to 208 are unassigned, so INFO_DTLS_CONNECTION_OK becomes 210.
    /// </summary>
    INFO_DTLS_CONNECTING = 209,
    INFO_DTLS_CONNECTION_OK,
    /// <summary>
    /// Starts a second info block at 301. It runs through INFO_DTLS_NEW_FINGERPRINT_STORED at 307.
    /// </summary>
    INFO_LANPBX_TOFU_MODE_IN_USE = 301,
    INFO_LANPBX_SIGN_CERT_OK,
    INFO_LANPBX_SIGN_CERT_ALT_OK,
    INFO_LANPBX_RECOVERY_TOKEN_OK,
    INFO_LANPBX_AUTO_CA_UPDATE_OK,
    INFO_LANPBX_NEED_MANUAL_CA_UPDATE,
    INFO_DTLS_NEW_FINGERPRINT_STORED,
    /// <summary>
    /// Jumps to 310, so INFO_UA_LINK_SWITCHOVER is 311.
    /// </summary>
    INFO_UA_LINK_CONNECTED = 310,
    INFO_UA_LINK_SWITCHOVER,

    /// <summary>
    /// Info codes occupy 201 to 399.
    /// </summary>
    INFO__LASTCODE_ = 399

  };

  /// <summary>
  /// off follows the buf pointer: at 4 in a 32-bit process, at 8 with 8-byte pointers.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct outbuf_t
  {
    public IntPtr buf;
    public ushort off;
    public ushort len;
    public ushort max;
  }

  /// <summary>
  /// Two bytes, one per field, with no padding.
  /// </summary>
  [StructLayout(LayoutKind.Explicit)]
  public struct s_keyboard_context_item
  {
    [FieldOffset(0)]
    public byte key_ownership;

    [FieldOffset(1)]
    public byte key_eventmode;
} ;

  /// <summary>
  /// Mirrors s_keyboard_context_item field for field. Keep the two in step.
  /// </summary>
  public struct s_keyboard_context_item_serial
  {
    public byte key_ownership;
    public byte key_eventmode;
  };

  [StructLayout(LayoutKind.Explicit)]
  public struct s_leds_item
  {
    [FieldOffset(0)]
    public byte mode;
    [FieldOffset(1)]
    public byte color;
  }

  /// <summary>
  /// 12 bytes in a 32-bit process. padding_1 keeps action_label on a 4-byte boundary.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct s_dialogbox_item
  {
    public ushort action_icon;

    public ushort padding_1;

    public IntPtr action_label;

    public IntPtr action_value;
  }

  /// <summary>
  /// Mirrors s_dialogbox_item, with strings in place of the native pointers.
  /// </summary>
  public struct s_dialogbox_item_serial
  {
    public ushort action_icon;

    public ushort padding_1;

    public string action_label;

    public string action_value;
  }

  /// <summary>
  /// 16 bytes in a 32-bit process, 24 with 8-byte pointers. icon at 2 and ownership at 12 follow
  /// the native layout, which puts padding_1 at the odd offset 13, hence Pack = 1.
  /// </summary>
  [StructLayout(LayoutKind.Sequential, Pack = 1)]
  public struct s_AOMV_item
  {
    public byte type; /* 0: label XOR value - 1: Accumulation (label+value) - 2: Ownership arbitration (icon+label+value) */

    /* for AOMV_TYPE_OWNERSHIP_ARBITRATION only */
    [MarshalAs(UnmanagedType.U1)]
    public bool all_icons_off; /* default icon = no icon (no more icon) */

    public ushort icon;

    /* Arbitration parameter */
    public IntPtr label;

    public IntPtr value;

    public byte ownership;

    public ushort padding_1;

    public byte padding_2;
    /* structure is as 4 bytes aligned */
  }

  /// <summary>
  /// Mirrors s_AOMV_item, with strings for label and value. The padding fields are kept so the two
  /// stay field for field.
  /// </summary>
  public struct s_AOMV_item_serial
  {
    public byte type; /* 0: label XOR value - 1: Accumulation (label+value) - 2: Ownership arbitration (icon+label+value) */

    /* for AOMV_TYPE_OWNERSHIP_ARBITRATION only */
    public bool all_icons_off; /* default icon = no icon (no more icon) */

    public ushort icon;

    /* Arbitration parameter */
    public string label;

    public string value;

    public byte ownership;

    public ushort padding_1;

    public byte padding_2;
    /* structure is as 4 bytes aligned */
  }

  /// <summary>
  /// 16 bytes in a 32-bit process. The padding fields round it up after the one-byte ownership.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct s_listbox_item
  {
    public ushort icon; /* 0: no icon - !0: icon id */

    public ushort padding_1;

    public IntPtr label;

    public IntPtr value; /* NULL: no value field (disable) */

    public byte ownership;

    public byte padding_2;

    public ushort padding_3;
    /* structure is as 4 bytes aligned */
  }

  /// <summary>
  /// Mirrors s_listbox_item, with strings in place of the native pointers.
  /// </summary>
  public struct s_listbox_item_serial
  {
    public ushort icon; /* 0: no icon - !0: icon id */

    public ushort padding_1;

    public string label;

    public string value; /* NULL: no value field (disable) */

    public byte ownership;

    public byte padding_2;

    public ushort padding_3;
    /* structure is as 4 bytes aligned */
  }

  /// <summary>
  /// 8 bytes in a 32-bit process, two pointers back to back.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct s_date_item
  {
    public IntPtr today;

    public IntPtr tomorrow;
  }

  /// <summary>
  /// Mirrors s_date_item, with strings in place of the native pointers.
  /// </summary>
  public struct s_date_item_serial
  {
    public string today;
    public string tomorrow;
  }

  /// <summary>
  /// 12 bytes in a 32-bit process. It has the same first three fields as s_listbox_item but no
  /// ownership.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct s_tabbox_item
  {
    public ushort icon; /* 0: no icon - !0: icon id */

    public ushort padding_1;

    public IntPtr label;

    public IntPtr value; /* NULL: no value field (disable) */
    /* structure is as 4 bytes aligned */
  }

  /// <summary>
  /// Mirrors s_tabbox_item, with strings in place of the native pointers.
  /// </summary>
  public struct s_tabbox_item_serial
  {
    public ushort icon; /* 0: no icon - !0: icon id */

    public ushort padding_1;

    public string label;

    public string value; /* NULL: no value field (disable) */
    /* structure is as 4 bytes aligned */
  }

  /// <summary>
  /// 12 bytes in a 32-bit process. The two pointers come first, so no padding precedes them.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct s_actionlistbox_item
  {
    public IntPtr label;

    public IntPtr value; /* NULL: no value field (disable) */

    public byte ownership;

    public byte padding_2;

    public ushort padding_3;
    /* structure is as 4 bytes aligned */
  }

  /// <summary>
  /// Mirrors s_actionlistbox_item, with strings in place of the native pointers.
  /// </summary>
  public struct s_actionlistbox_item_serial
  {
    public string label;

    public string value; /* NULL: no value field (disable) */

    public byte ownership;

    public byte padding_2;

    public ushort padding_3;
    /* structure is as 4 bytes aligned */
  }

  public struct noeCallbackMessage
  {
    public int    code;
    public byte   wparam;
    public string data;
  }
}
