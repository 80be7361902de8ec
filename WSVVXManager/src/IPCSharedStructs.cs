/*
 * Defines the integer message codes and the data records that WSVVXManager marshals to and from
 * unmanaged memory. Two enums supply the command codes and the display and handset event codes.
 * Two plain structs carry a command or a callback with loose argument slots. The many *_serial
 * structs copy native records field by field. They rely on sequential layout, or on explicit
 * offsets for the LED records, plus MarshalAs on strings, so each one marshals to a fixed-size
 * byte image. None of the types holds logic, so the order, type and count of the fields make up
 * the whole contract with the other side.
 */
using System;
using System.Runtime.InteropServices;

namespace WSVVXManager
{
    /// <summary>
    /// Members have no explicit values, so they are numbered by position from 0: PCMM_DELETE is 1,
    /// MSI_TRANSFERT_START is 11, and RESTART_SERVER, the 36th member, is 35. Inserting or removing
    /// a member anywhere but the end renumbers every member after it. Any peer that matches on the
    /// raw int would then read a different command.
    /// </summary>
    public enum wsIPDSPVVXMessagesCodes
    {
        /// <summary>
        /// The explicit 0 only pins the first value. Every later member still takes the previous
        /// value plus one.
        /// </summary>
        PCMM_INIT = 0,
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
        /// <summary>
        /// As the last member, RESTART_SERVER is the only place a new code can be appended without
        /// shifting existing values.
        /// </summary>
        RESTART_SERVER
    };
    /// <summary>
    /// Every member has an explicit value, so reordering the lines changes nothing on the wire. The
    /// values 31 to 35 here are the same ints as UPDATE_AUDIO_PROPS through RESTART_SERVER in the
    /// first enum. A bare int therefore has to be read with the enum its sender used.
    /// </summary>
    public enum wsVVXIPDSPNOEAndOtherMessages
    {

        /// <summary>
        /// Numbering here starts at 31, not 0, and the NOE codes run up to 109 with no gaps. Each
        /// value appears only once, including 82.
        /// </summary>
        NOE_CREATE_ACTIONBOX = 31,
        NOE_CREATE_FRAMEBOX = 32,
        NOE_CREATE_TABBOX = 33,
        NOE_CREATE_LISTBOX = 34,
        NOE_CREATE_ACTIONLISTBOX = 35,
        NOE_CREATE_TEXTBOX = 36,
        NOE_CREATE_ICONBOX = 37,
        NOE_SET_ACTIONBOX = 38,
        NOE_SET_FRAMEBOX = 39,
        NOE_SET_TABBOX = 40,
        NOE_SET_LISTBOX = 41,
        NOE_SET_ACTIONLISTBOX = 42,
        NOE_SET_TEXTBOX = 43,
        NOE_SET_ICONBOX = 44,
        NOE_CREATE_HEADERBOX = 45,
        NOE_SET_HEADERBOX = 46,
        NOE_CREATE_DIALOGBOX = 47,
        NOE_SET_DIALOGBOX = 48,
        NOE_DELETE_LISTBOX = 49,
        NOE_CREATE_TELEPHONICBOX = 50,
        NOE_SET_TELEPHONICBOX = 51,
        NOE_CREATE_TELEPHONICBOX_ITEM = 52,
        NOE_SET_TELEPHONICBOX_ITEM = 53,
        NOE_DELETE_TEXTBOX = 54,
        NOE_DELETE_HEADERBOX = 55,
        NOE_DELETE_FRAMEBOX = 56,
        NOE_CREATE_INPUTBOX = 57,
        NOE_SET_INPUTBOX = 58,
        NOE_DELETE_INPUTBOX = 59,
        NOE_CREATE_CHECKBOX = 60,
        NOE_SET_CHECKBOX = 61,
        NOE_DELETE_CHECKBOX = 62,
        NOE_CREATE_CONTEXT = 63,
        NOE_SET_CONTEXT = 64,
        NOE_DELETE_CONTEXT = 65,
        NOE_CREATE_DATEBOX = 66,
        NOE_SET_DATEBOX = 67,
        NOE_DELETE_DATEBOX = 68,
        NOE_CREATE_DATE = 69,
        NOE_SET_DATE = 70,
        NOE_DELETE_DATE = 71,
        NOE_DELETE_ACTIONLISTBOX = 72,
        NOE_DELETE_ACTIONBOX = 73,
        NOE_DELETE_DIALOGBOX = 74,
        NOE_DELETE_ICONBOX = 75,
        NOE_CREATE_POPUPBOX = 76,
        NOE_SET_POPUPBOX = 77,
        NOE_DELETE_POPUPBOX = 78,
        NOE_DELETE_TABBOX = 79,
        NOE_DELETE_TELEPHONICBOX = 80,
        NOE_DELETE_TELEPHONICBOX_ITEM = 81,
        /// <summary>
        /// The AOMV codes take 83 to 85, while REFRESH below keeps 82. The value, not the line
        /// order, decides what a code means, so 82 still sorts before the AOMV codes numerically.
        /// </summary>
        NOE_CREATE_AOMVBOX = 83,
        NOE_DELETE_AOMVBOX = 84,
        NOE_SET_AOMVBOX = 85,
        /// <summary>
        /// REFRESH sits between 85 and 86 in the source, but its value is 82. It fills the single
        /// number the AOMV codes skip.
        /// </summary>
        REFRESH = 82,
        NOE_CREATE_IMAGEBOX = 86,
        NOE_DELETE_IMAGEBOX = 87,
        NOE_SET_IMAGEBOX = 88,
        NOE_SET_LED = 89,
        NOE_SET_AOMV = 90,
        NOE_CREATE_TIMERBOX = 91,
        NOE_SET_TIMERBOX = 92,
        NOE_DELETE_TIMERBOX = 93,
        NOE_CREATE_SLIDERBAR = 94,
        NOE_SET_SLIDERBAR = 95,
        NOE_DELETE_SLIDERBAR = 96,
        NOE_SET_KEYBOARD_CONTEXT = 97,
        NOE_CREATE_AOMEL = 98,
        NOE_SET_AOMEL = 99,
        NOE_DELETE_AOMEL = 100,
        NOE_CREATE_AOM = 101,
        NOE_DELETE_AOM = 102,
        NOE_SET_AOM = 103,
        NOE_SET_SCREEN = 104,
        NOE_CREATE_AOM40 = 105,
        NOE_DELETE_AOM40 = 106,
        NOE_SET_AOM40 = 107,
        /// <summary>
        /// Property get and terminal set end the contiguous NOE range at 109. Nothing in this enum
        /// uses 110 to 199.
        /// </summary>
        NOE_MSG_GET_PROPERTY = 108,
        NOE_MSG_SET_TERMINAL = 109,
        /// <summary>
        /// The handset codes jump to 200 to 203: on-hook, off-hook, mute and unmute, in that order.
        /// This leaves the range between the NOE codes and these values unused by this enum.
        /// </summary>
        AUDIOHANDSET_ON_HOOK = 200,
        AUDIOHANDSET_OFF_HOOK = 201,
        AUDIOHANDSET_ON_MUTE = 202,
        AUDIOHANDSET_OFF_MUTE = 203
    };
    /// <summary>
    /// A plain managed struct with no layout or MarshalAs attributes. The data field is an ordinary
    /// string reference of any length, unlike the fixed 64-character strings in the *_serial
    /// records.
    /// </summary>
    public struct noeCallbackMessage
    {
        /// <summary>
        /// code is a plain int. A value from either enum above has to be cast to int to be stored
        /// here and cast back to be matched.
        /// </summary>
        public int code;
        public byte wparam;
        public String data;
    }
    /// <summary>
    /// One flat record holds argument slots for many different commands. Nothing here ties a field
    /// to a particular code, so which fields a receiver reads depends entirely on code. As with
    /// noeCallbackMessage, its strings carry no MarshalAs and are unbounded managed references.
    /// </summary>
    public struct PcmmMessage
    {
        /// <summary>
        /// Stored as int rather than as an enum type, so any integer, including one outside both
        /// enums, can be assigned without a compile-time check.
        /// </summary>
        public  int code;                                                                                                      //Message
        public  int aom_type;
        public  int aom_count;
        public  bool fsne_enable;
        public  String cpu;
        public  String tftp;
        public  String mac;
        public  bool mute_or_handsfree;
        public  bool start_test;
        public  String device_name;
        public  int noe_evet_opcode;
        public  int noe_object_id;
        public  int noe_index;
        public  String noe_value;
        public  int noe_contectorsliderbarvalue;
        public  int noe_routing_code;
        public	String filename;
        /// <summary>
        /// Declares two separate int fields on one line, audiohandset_act and audiohandset_val1.
        /// </summary>
        public  int audiohandset_act, audiohandset_val1;
        public int cmd;
        public int param;
        public String realmac;
        public String pseudomac;
        /// <summary>
        /// dtls_pass is held as an ordinary managed string inside a copyable struct, so each copy
        /// of a PcmmMessage carries its own reference to it.
        /// </summary>
        public String dtls_pass;
        public String fingerprint_filename;
    };
    /// <summary>
    /// Explicit layout places each field at the byte offset given in its FieldOffset attribute.
    /// Here mode is at 0 and color at 1, which makes one LED item exactly 2 bytes with no padding.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]

    public struct s_leds_item_serial
    {
        [FieldOffset(0)]
        public byte mode;
        [FieldOffset(1)]
        public byte color;
    }

    /// <summary>
    /// The offsets make a 16-byte record. objectid takes bytes 0 to 1, onoff byte 2 and count byte
    /// 3. The six 2-byte items then follow at 4, 6, 8, 10, 12 and 14. Adding an item means placing
    /// it at 16 and growing the record by 2.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct C_leds_t_serial
    {
        [FieldOffset(0)]
        public ushort objectid;
        /// <summary>
        /// MarshalAs U1 makes onoff marshal as a single byte. That is what lets count sit at offset
        /// 3 directly after it without the two overlapping.
        /// </summary>
        [FieldOffset(2)]
        [MarshalAs(UnmanagedType.U1)]
        public bool onoff;
        /// <summary>
        /// count is one byte (0 to 255), while the record always has room for exactly six items.
        /// Values above 6 have no matching slot here.
        /// </summary>
        [FieldOffset(3)]
        public byte count;
        [FieldOffset(4)]
        public s_leds_item_serial	item1;
        [FieldOffset(6)]
        public s_leds_item_serial	item2;
        [FieldOffset(8)]
        public s_leds_item_serial	item3;
        [FieldOffset(10)]
        public s_leds_item_serial	item4;
        [FieldOffset(12)]
        public s_leds_item_serial	item5;
        [FieldOffset(14)]
        public s_leds_item_serial	item6;
    }
    /// <summary>
    /// Sequential layout with explicit padding. type is at 0, padding1 at 1, icon at 2, and label
    /// as a 64-character inline buffer at 4. With the default Ansi character set, value then falls
    /// at 68, ownership at 72, padding2 at 73 and padding3 at 74, for 76 bytes in all.
    /// </summary>
    public struct Aomel_items_serial
    {
        public byte type;
        public byte padding1;
        public ushort icon;			/* Icon identifier. */
        /// <summary>
        /// ByValTStr stores the string inline as a fixed 64-character buffer rather than as a
        /// pointer. Longer strings are cut short when marshaled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string label;				/* Label identifier. */
        public uint value;
        public byte ownership; /* For action list types. */
        public byte padding2;
        public ushort padding3;
    }

    /// <summary>
    /// The fourteen item fields are written out one by one, so all fourteen Aomel_items_serial
    /// records lie inline, in order, after the header bytes. Changing their number changes the size
    /// of the whole record on both sides.
    /// </summary>
    public struct C_AOMEL_t_serial
    {
        public ushort objectid;
        public byte address;
        public bool all_icons_off;
        public bool all_labels_off;
        public byte contrast;
        public byte eventmode;
        /// <summary>
        /// count is stored alongside the fixed fourteen item slots. The struct itself does not stop
        /// count from exceeding 14.
        /// </summary>
        public byte count;
        public Aomel_items_serial items1;
        public Aomel_items_serial items2;
        public Aomel_items_serial items3;
        public Aomel_items_serial items4;
        public Aomel_items_serial items5;
        public Aomel_items_serial items6;
        public Aomel_items_serial items7;
        public Aomel_items_serial items8;
        public Aomel_items_serial items9;
        public Aomel_items_serial items10;
        public Aomel_items_serial items11;
        public Aomel_items_serial items12;
        public Aomel_items_serial items13;
        public Aomel_items_serial items14;
    }

    /// <summary>
    /// objectid, anchorid, grid, x, y, w, h, visible and cycling_time open this record. The same
    /// nine fields recur in the same order and types at the start of every C_*box_t_serial struct
    /// here and of C_sliderbar_t_serial.
    /// </summary>
    public struct C_actionbox_t_serial
    {
        public ushort objectid;
        public ushort anchorid;		/* Identifier of the attach object. */
        public byte grid;			/* NEW application grid. */
        /// <summary>
        /// Position and size are single bytes, so each of x, y, w and h ranges from 0 to 255
        /// characters.
        /// </summary>
        public byte x;				/* Position X in characters. */
        public byte y;				/* Position Y in characters. */
        public byte w;				/* Width in characters. */
        public byte h;				/* Height in characters. */
        public bool visible;
        /// <summary>
        /// cycling_time is an unsigned 16-bit value, from 0 to 65535.
        /// </summary>
        public ushort cycling_time;
        public byte fontid;
        public byte padding_1;
        public ushort icon;			/* Button identifier. */
        /// <summary>
        /// label and value are each inline 64-character buffers. Together they account for a fixed
        /// 128 characters of this record, whatever the strings hold.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst =64)]
        public string label;				/* Label identifier. */
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string value;				/* Value identifier. */
        public byte ownership;		/* For handling the FkeyOwn message. */
    }
    /// <summary>
    /// Sequential layout with no bools. label takes bytes 0 to 63 and value 64 to 127. ownership is
    /// at 128, padding_2 at 129 and padding_3 at 130, which makes each item 132 bytes with the
    /// default Ansi character set.
    /// </summary>
    public struct s_actionlistbox_item_serial
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string label;				        /* Label identifier. */
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string value;				        /* Value identifier. */
        public byte ownership;		                /* For handling the FkeyOwn message. */
        public byte padding_2;
        public ushort padding_3;
    }
    /// <summary>
    /// The sixteen item fields lie inline in order after the header. With 132 bytes per item, the
    /// item area alone is 16 × 132 = 2112 bytes.
    /// </summary>
    public struct C_actionlistbox_t_serial
   {
        public ushort objectid;
        public ushort anchorid;		/* Identifier of the attach object. */
        public byte grid;			/* NEW application grid. */
        public byte x;				/* Position X in characters. */
        public byte y;				/* Position Y in characters. */
        public byte w;				/* Width in characters. */
        public byte h;				/* Height in characters. */
        public bool visible;
        public ushort cycling_time;
        public byte fontid;
        /// <summary>
        /// active is an unsigned byte, so the -1 that the comment calls for is stored as 255 (0xFF)
        /// once cast to byte.
        /// </summary>
        public byte active;			/* Represents the number of the active item. <br>Set value to -1 for no activation. */
        public byte count; 			/* Numbers of items. */
        public byte border;			/* Border type. */
        public byte mode; 			/* Represents the mode of the listbox. <br>it's set on ACTION_NEW_NON_EVENT by default. */
        public byte padding_1;
        public ushort padding_2;
        /// <summary>
        /// timeout is a signed 32-bit int in milliseconds, so its range is about ±2.1 billion ms.
        /// </summary>
        public int timeout;			/* timeout (ms). */
        public s_actionlistbox_item_serial item1;
        public s_actionlistbox_item_serial item2;
        public s_actionlistbox_item_serial item3;
        public s_actionlistbox_item_serial item4;
        public s_actionlistbox_item_serial item5;
        public s_actionlistbox_item_serial item6;
        public s_actionlistbox_item_serial item7;
        public s_actionlistbox_item_serial item8;
        public s_actionlistbox_item_serial item9;
        public s_actionlistbox_item_serial item10;
        public s_actionlistbox_item_serial item11;
        public s_actionlistbox_item_serial item12;
        public s_actionlistbox_item_serial item13;
        public s_actionlistbox_item_serial item14;
        public s_actionlistbox_item_serial item15;
        public s_actionlistbox_item_serial item16;
    };
    /// <summary>
    /// Single-item box with an icon, one inline 64-character label, and two flags, enable and
    /// state, placed after the label.
    /// </summary>
    public struct C_checkbox_t_serial
    {
        public ushort objectid;
        public ushort anchorid;		/* Identifier of the attach object. */
        public byte grid;			/* NEW application grid. */
        public byte x;				/* Position X in characters. */
        public byte y;				/* Position Y in characters. */
        public byte w;				/* Width in characters. */
        public byte h;				/* Height in characters. */
        public bool visible;
        public ushort cycling_time;
        public byte fontid;
        public byte halign;
        public byte valign;
        public byte padding_1;
        public ushort icon;
        public ushort padding_2;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string label;
        public bool enable;
        public bool state;
    };
    /// <summary>
    /// Only a ushort and a byte. Sequential layout pads the record to a multiple of the ushort's
    /// 2-byte alignment, so it marshals as 4 bytes.
    /// </summary>
    public struct C_context_t_serial
    {

        public ushort objectid;
        public byte ownership;	/* OWNERSHIP_SOFTKEYS/OWNERSHIP_PROGKEYS. */
    };
    /// <summary>
    /// Two inline 64-character strings and nothing else, so one item is 128 bytes with the default
    /// Ansi character set.
    /// </summary>
    public struct s_date_item_serial
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string today;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string tomorrow;
    }
    
    /// <summary>
    /// With no bools, the offsets follow directly. objectid is at 0, year at 2, month through s at
    /// 4 to 8, padding_2 at 9 and padding_3 at 10 and 11. item0 therefore starts at 12 and item1 at
    /// 140, for 268 bytes in total.
    /// </summary>
    public struct C_date_t_serial
    {
        public ushort objectid;
        /// <summary>
        /// year is a ushort (0 to 65535), while month, day, h, m and s are each a single byte, 0 to
        /// 255.
        /// </summary>
        public ushort year;	  	 	/* New application year. */
        public byte month;  	 	/* New application month. */
        public byte day;	 	 	/* New application day. */
        public byte h;	  	 		/* New application hours. */
        public byte m;	  		    /* New application minutes. */
        public byte s;	  		    /* New application seconds. */
        public byte padding_2;
        public ushort padding_3;
        /// <summary>
        /// Only two date items exist, named item0 and item1, so this record counts from 0 where the
        /// other records count their items from 1.
        /// </summary>
        public s_date_item_serial item0;
        public s_date_item_serial item1;
    };
    public struct C_datebox_t_serial
    {
        public ushort objectid;
        public ushort anchorid;		/* Identifier of the attach object. */
        public byte grid;			/* NEW application grid. */
        public byte x;				/* Position X in characters. */
        public byte y;				/* Position Y in characters. */
        public byte w;				/* Width in characters. */
        public byte h;				/* Height in characters. */
        public bool visible;
        public ushort cycling_time;
        public byte fontid;
        public byte halign;
        public byte valign;
        public byte padding_1;
        /// <summary>
        /// format is the only string in this record, an inline 64-character buffer after the
        /// alignment bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string format;				/* Format identifier. */
    };
    /// <summary>
    /// Sequential layout with no bools. action_icon is at 0, padding_1 at 2, action_label at 4 and
    /// action_value at 68, which makes each item 132 bytes with the default Ansi character set.
    /// </summary>
    public struct s_dialogbox_item_serial
    {
        public ushort action_icon;   /* also used to tune status icon */
        public ushort padding_1;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string action_label;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string action_value;
    }
    /// <summary>
    /// Carries its own icon and label ahead of the items, then count, then exactly four inline item
    /// slots. The four slots add 4 × 132 = 528 bytes.
    /// </summary>
    public struct C_dialogbox_t_serial
    {
        public ushort objectid;
        public ushort anchorid;		/* Identifier of the attach object. */
        public byte grid;			/* NEW application grid. */
        public byte x;				/* Position X in characters. */
        public byte y;				/* Position Y in characters. */
        public byte w;				/* Width in characters. */
        public byte h;				/* Height in characters. */
        public bool visible;
        public ushort cycling_time;
        public byte fontid;
        public byte halign;
        public byte valign;
        public byte border;			/* Border type. */
        public bool modal;    /* Indicates if the type is modal or non-modal. */
        public byte mode;	  /* Represents the mode of the dialogbox. <br>It's set on ACTION_NEW_NON_EVENT by default. */
        public ushort padding_1;
        public int timeout;	  /* timeout (ms). */
        public ushort icon;   /* also used to tune status icon */
        public ushort padding_2;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string label;
        /// <summary>
        /// count is followed by padding_3 and padding_4, which together fill the three bytes before
        /// item1 begins.
        /// </summary>
        public byte count;
        public byte padding_3;
        public ushort padding_4;
        public s_dialogbox_item_serial item1;
        public s_dialogbox_item_serial item2;
        public s_dialogbox_item_serial item3;
        public s_dialogbox_item_serial item4;
    };
    /// <summary>
    /// This is the only box record here with no fontid and no string fields. After the common
    /// header it holds just border, vsplit and two flags.
    /// </summary>
    public struct C_framebox_t_serial
    {
        public ushort objectid;
        public ushort anchorid;		/* Identifier of the attach object. */
        public byte grid;			/* NEW application grid. */
        public byte x;				/* Position X in characters. */
        public byte y;				/* Position Y in characters. */
        public byte w;				/* Width in characters. */
        public byte h;				/* Height in characters. */
        public bool visible;
        public ushort cycling_time;
        public byte border;			/* Border type. */
        public byte vsplit;			/* Splits in several vertical box. */
        public bool autospread;		/* Automatically spread in the grid. */
        public bool cycling;			/* Test function. */
    };
    public struct C_headerbox_t_serial
    {

        public ushort objectid;
        public ushort anchorid;		/* Identifier of the attach object. */
        public byte grid;			/* NEW application grid. */
        public byte x;				/* Position X in characters. */
        public byte y;				/* Position Y in characters. */
        public byte w;				/* Width in characters. */
        public byte h;				/* Height in characters. */
        public bool visible;
        public ushort cycling_time;
        public byte fontid;
        public byte padding_1;
        public ushort icon;			/* Button identifier. */
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string label;				/* Label identifier. */
    };
    /// <summary>
    /// Holds three inline 64-character strings: data, append and uri. Each is paired with a uint,
    /// size, datasize or appendsize, that sits before or after it.
    /// </summary>
    public struct C_imagebox_t_serial

    {
        public ushort objectid;
        public ushort anchorid;		/* Identifier of the attach object. */
        public byte grid;			/* NEW application grid. */
        public byte x;				/* Position X in characters. */
        public byte y;				/* Position Y in characters. */
        public byte w;				/* Width in characters. */
        public byte h;				/* Height in characters. */
        public bool visible;
        public ushort cycling_time;
        public byte format;
        /// <summary>
        /// paddig1 is a ushort and paddig2 a byte. Together they fill three bytes between format
        /// and size, in that order.
        /// </summary>
        public ushort paddig1;
        public byte paddig2;
        public uint size;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string data;
        public uint datasize;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string append;
        public uint appendsize;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string uri;
    };
    /// <summary>
    /// The largest single-entry box here. It has icon, label and value, a further inline
    /// 64-character mask, and the enable, password and focus flags.
    /// </summary>
    public struct C_inputbox_t_serial
    {
        public ushort objectid;
        public ushort anchorid;		/* Identifier of the attach object. */
        public byte grid;			/* NEW application grid. */
        public byte x;			    /* Position X in characters. */
        public byte y;				/* Position Y in characters. */
        public byte w;				/* Width in characters. */
        public byte h;				/* Height in characters. */
        public bool visible;
        public ushort cycling_time;
        public byte fontid;
        public byte halign;			/* Horizontal alignment. */
        public byte valign;			/* Vertical alignment. */
        public byte padding_1;
        public ushort icon;			/* Icon identifier. */
        public ushort padding_2;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string label;				/* Label identifier. */
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string value;				/* Value identifier. */
        public bool enable;			/* Indicates if the entry is enabled or not. */
        public bool password;			/* Indicates if the password mode. <br> (password = true => display '*'' for alphanum char) */
        public byte border;			/* Border type. */
        /// <summary>
        /// size is a byte, so the maximum content length it can express is 255.
        /// </summary>
        public byte size;			/* Maximum length of inputbox content. */
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string mask;				/* Input mask of inputbox. */
        public bool focus;			/* Indicates if the focus is set to the inputbox or not. */
        public bool inputborder;		/* Indicates if a black line is drawned selects past the inputbox input. */
        public byte count; 			/* Numbers of items (maximum 6). */
    };
    /// <summary>
    /// Two bytes per key, ownership then event mode, with no padding.
    /// </summary>
    public struct s_keyboard_context_item_serial
    {
        public byte key_ownership;
        public byte key_eventmode;
    }
    /// <summary>
    /// The header is objectid (2 bytes) plus ten single-byte fields, 12 bytes in all. The 78
    /// two-byte items follow inline, so the record is 12 + 78 × 2 = 168 bytes.
    /// </summary>
    public struct C_keyboard_context_t_serial
    {
        public ushort objectid;
        public byte ownership;
        public byte eventmode;
        public byte numpad_ownership;
        public byte navigator_ownership;
        public byte telephony_ownership;
        public byte softkeys_ownership;
        public byte progkeys_ownership;
        public byte alphakeys_ownership;
        public byte numpad_eventmode;
        /// <summary>
        /// count is one byte and sits directly before item1. Any value above 78 has no slot behind
        /// it.
        /// </summary>
        public byte count;
        public s_keyboard_context_item_serial item1;
        public s_keyboard_context_item_serial item2;
        public s_keyboard_context_item_serial item3;
        public s_keyboard_context_item_serial item4;
        public s_keyboard_context_item_serial item5;
        public s_keyboard_context_item_serial item6;
        public s_keyboard_context_item_serial item7;
        public s_keyboard_context_item_serial item8;
        public s_keyboard_context_item_serial item9;
        public s_keyboard_context_item_serial item10;
        public s_keyboard_context_item_serial item11;
        public s_keyboard_context_item_serial item12;
        public s_keyboard_context_item_serial item13;
        public s_keyboard_context_item_serial item14;
        public s_keyboard_context_item_serial item15;
        public s_keyboard_context_item_serial item16;
        public s_keyboard_context_item_serial item17;
        public s_keyboard_context_item_serial item18;
        public s_keyboard_context_item_serial item19;
        public s_keyboard_context_item_serial item20;
        public s_keyboard_context_item_serial item21;
        public s_keyboard_context_item_serial item22;
        public s_keyboard_context_item_serial item23;
        public s_keyboard_context_item_serial item24;
        public s_keyboard_context_item_serial item25;
        public s_keyboard_context_item_serial item26;
        public s_keyboard_context_item_serial item27;
        public s_keyboard_context_item_serial item28;
        public s_keyboard_context_item_serial item29;
        public s_keyboard_context_item_serial item30;
        public s_keyboard_context_item_serial item31;
        public s_keyboard_context_item_serial item32;
        public s_keyboard_context_item_serial item33;
        public s_keyboard_context_item_serial item34;
        public s_keyboard_context_item_serial item35;
        public s_keyboard_context_item_serial item36;
        public s_keyboard_context_item_serial item37;
        public s_keyboard_context_item_serial item38;
        public s_keyboard_context_item_serial item39;
        public s_keyboard_context_item_serial item40;
        public s_keyboard_context_item_serial item41;
        public s_keyboard_context_item_serial item42;
        public s_keyboard_context_item_serial item43;
        public s_keyboard_context_item_serial item44;
        public s_keyboard_context_item_serial item45;
        public s_keyboard_context_item_serial item46;
        public s_keyboard_context_item_serial item47;
        public s_keyboard_context_item_serial item48;
        public s_keyboard_context_item_serial item49;
        public s_keyboard_context_item_serial item50;
        public s_keyboard_context_item_serial item51;
        public s_keyboard_context_item_serial item52;
        public s_keyboard_context_item_serial item53;
        public s_keyboard_context_item_serial item54;
        public s_keyboard_context_item_serial item55;
        public s_keyboard_context_item_serial item56;
        public s_keyboard_context_item_serial item57;
        public s_keyboard_context_item_serial item58;
        public s_keyboard_context_item_serial item59;
        public s_keyboard_context_item_serial item60;
        public s_keyboard_context_item_serial item61;
        public s_keyboard_context_item_serial item62;
        public s_keyboard_context_item_serial item63;
        public s_keyboard_context_item_serial item64;
        public s_keyboard_context_item_serial item65;
        public s_keyboard_context_item_serial item66;
        public s_keyboard_context_item_serial item67;
        public s_keyboard_context_item_serial item68;
        public s_keyboard_context_item_serial item69;
        public s_keyboard_context_item_serial item70;
        public s_keyboard_context_item_serial item71;
        public s_keyboard_context_item_serial item72;
        public s_keyboard_context_item_serial item73;
        public s_keyboard_context_item_serial item74;
        public s_keyboard_context_item_serial item75;
        public s_keyboard_context_item_serial item76;
        public s_keyboard_context_item_serial item77;
        public s_keyboard_context_item_serial item78;
        
    };

    /// <summary>
    /// Sequential layout with no bools. icon is at 0, padding_1 at 2, label at 4, value at 68,
    /// ownership at 132, padding_2 at 133 and padding_3 at 134. Each item is 136 bytes with the
    /// default Ansi character set.
    /// </summary>
    public struct s_listbox_item_serial
    {
        public ushort icon;						    /* Icon identifier. */
        public ushort padding_1;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string label;				        /* Label identifier. */
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string value;				        /* Value identifier. */
        public byte ownership;		                /* For handling the FkeyOwn message. */
        public byte padding_2;
        public ushort padding_3;
    }

    /// <summary>
    /// The thirty-two inline item slots make this the largest box record here. The items alone take
    /// 32 × 136 = 4352 bytes.
    /// </summary>
    public struct C_listbox_t_serial
    {
        public ushort objectid;
        public ushort anchorid;		/* Identifier of the attach object. */
        public byte grid;			/* NEW application grid. */
        public byte x;				/* Position X in characters. */
        public byte y;				/* Position Y in characters. */
        public byte w;				/* Width in characters. */
        public byte h;				/* Height in characters. */
        public bool visible;
        public ushort cycling_time;
        public byte fontid;
        public byte halign;
        public byte valign;
    public byte            mode;
    public byte            active;
    public bool            showevent;
    public bool            showactive;
    public bool            circular;
    /// <summary>
    /// realcount, start and count are three separate single-byte fields, each 0 to 255, stored one
    /// after another ahead of the items.
    /// </summary>
    public byte            realcount;
    public byte            start;
    public byte            count;
    public byte            border;
    public bool            disablelongpress;
    public byte            padding_1;
    /// <summary>
    /// padding_2 is declared as a signed short, unlike the ushort padding fields elsewhere. It
    /// still fills two bytes either way.
    /// </summary>
    public short           padding_2;
        public s_listbox_item_serial item1;
        public s_listbox_item_serial item2;
        public s_listbox_item_serial item3;
        public s_listbox_item_serial item4;
        public s_listbox_item_serial item5;
        public s_listbox_item_serial item6;
        public s_listbox_item_serial item7;
        public s_listbox_item_serial item8;
        public s_listbox_item_serial item9;
        public s_listbox_item_serial item10;
        public s_listbox_item_serial item11;
        public s_listbox_item_serial item12;
        public s_listbox_item_serial item13;
        public s_listbox_item_serial item14;
        public s_listbox_item_serial item15;
        public s_listbox_item_serial item16;
        public s_listbox_item_serial item17;
        public s_listbox_item_serial item18;
        public s_listbox_item_serial item19;
        public s_listbox_item_serial item20;
        public s_listbox_item_serial item21;
        public s_listbox_item_serial item22;
        public s_listbox_item_serial item23;
        public s_listbox_item_serial item24;
        public s_listbox_item_serial item25;
        public s_listbox_item_serial item26;
        public s_listbox_item_serial item27;
        public s_listbox_item_serial item28;
        public s_listbox_item_serial item29;
        public s_listbox_item_serial item30;
        public s_listbox_item_serial item31;
        public s_listbox_item_serial item32;
    };
    /// <summary>
    /// Has the same common header as the box records, followed by an icon, an inline 64-character
    /// label, and a value range.
    /// </summary>
    public struct C_sliderbar_t_serial
    {
        public ushort objectid;
        public ushort    anchorid;
        public byte      grid;
        public byte      x;
        public byte      y;
        public byte      w;
        public byte      h;
        public bool      visible;
        public ushort    cycling_time;
        public byte      fontid;
        public byte      halign;
        public byte      valign;
        public byte      paddig1;
        public ushort    icon;
        public ushort    paddig2;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string label;
        /// <summary>
        /// value, min and max are signed 32-bit ints, so negative values are representable. Nothing
        /// in this struct checks that value lies between min and max.
        /// </summary>
        public int      value;
        public int      min;
        public int      max;
        public byte      incdec;
        public byte      border;
    };

    /// <summary>
    /// Sequential layout with no bools. icon is at 0, padding_1 at 2, label at 4 and value at 68,
    /// giving 132 bytes per tab with the default Ansi character set.
    /// </summary>
    public struct s_tabbox_item_serial
    {
        public ushort icon;						    /* Icon identifier. */
        public ushort padding_1;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string label;				        /* Label identifier. */
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string value;						/* Value identifier. */
    }

    /// <summary>
    /// The sixteen tabs are named tab1 to tab16 rather than item. They lie inline after the header
    /// and add 16 × 132 = 2112 bytes.
    /// </summary>
    public struct C_tabbox_t_serial
    {
        public ushort objectid;
        public ushort anchorid;		/* Identifier of the attach object. */
        public byte grid;			/* NEW application grid. */
        public byte x;				/* Position X in characters. */
        public byte y;				/* Position Y in characters. */
        public byte w;				/* Width in characters. */
        public byte h;				/* Height in characters. */
        public bool visible;
        public ushort cycling_time;
        public byte fontid;
        /// <summary>
        /// Because active is a byte, the -1 mentioned in the comment is held as 255 (0xFF).
        /// </summary>
        public byte active;			/* Represents the number of the active item. <br> Set value to -1 for no activation. */
        public byte count; 			/* Numbers of items. */
        public byte padding_1;
        public s_tabbox_item_serial tab1;
        public s_tabbox_item_serial tab2;
        public s_tabbox_item_serial tab3;
        public s_tabbox_item_serial tab4;
        public s_tabbox_item_serial tab5;
        public s_tabbox_item_serial tab6;
        public s_tabbox_item_serial tab7;
        public s_tabbox_item_serial tab8;
        public s_tabbox_item_serial tab9;
        public s_tabbox_item_serial tab10;
        public s_tabbox_item_serial tab11;
        public s_tabbox_item_serial tab12;
        public s_tabbox_item_serial tab13;
        public s_tabbox_item_serial tab14;
        public s_tabbox_item_serial tab15;
        public s_tabbox_item_serial tab16;
    };

    /// <summary>
    /// Contains no strings. After the common header come enable, vsplit, a ushort padding and an
    /// unsigned 32-bit timeout.
    /// </summary>
    public struct C_telephonicbox_t_serial
    {
        public ushort objectid;
        public ushort anchorid;		/* Identifier of the attach object. */
        public byte grid;			/* NEW application grid. */
        public byte x;				/* Position X in characters. */
        public byte y;				/* Position Y in characters. */
        public byte w;				/* Width in characters. */
        public byte h;				/* Height in characters. */
        public bool visible;
        public ushort cycling_time;
        public bool enable;
        public byte vsplit;
        public ushort padding_1;
        public uint timeout;
    };
    /// <summary>
    /// Unlike the box records, it has no position or size fields. It keeps objectid and anchorid,
    /// then icon, accesskey, focus and a single inline 64-character label.
    /// </summary>
    public struct C_telephonicboxitem_t_serial
    {
        public ushort objectid;
        public ushort anchorid;
        public ushort icon;			/* Icon identifier. */
        public byte accesskey;
        public bool focus;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string label;				/* Label identifier. */
    };

    /// <summary>
    /// Holds no strings or item slots. It is mostly fixed-width numbers: bytes, ushorts, uints and
    /// three 64-bit longs.
    /// </summary>
    public struct C_terminal_t_serial
    {
 	    public ushort objectid;
        public byte reset_mode;		/* (r) Reset mode: 0 on basic timer / 1 on DTR line. */
        public ushort mtu;			/* (r) not used. */
        public byte negative_ack;
        public byte CS_idle_state;
        public byte PS_idle_state;

	    public ushort session_timeout; 	/* (r) Timeout applied by the VoIP Terminal on the TCP/IP session (given by watch-dog). */

        public byte link_type;
        public byte term_type;
        /// <summary>
        /// serialnum, hardversion and softversion are 64-bit longs. Each is immediately followed by
        /// a uint field with the same name plus _size.
        /// </summary>
        public long serialnum;
        public uint serialnum_size;
        public long hardversion;
        public uint hardversion_size;
        public long softversion;
        public uint softversion_size;
        public uint rom_size;
        public uint ram_size;
        public uint reset_cause;
        public uint arp_spoofing;
    };
    /// <summary>
    /// Combines a type byte, a flag, an icon, two inline 64-character strings and an ownership
    /// byte. padding_1 and padding_2 follow ownership.
    /// </summary>
    public struct s_AOMV_item_serial
    {
	public byte type;
	public bool all_icons_off;
	public ushort icon;			/* Icon identifier.			*/
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string label;		/* Label identifier.			*/
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string value;			/* Value identifier.			*/
	public byte ownership;		/* For handling the FkeyOwn message.	*/
	public ushort padding_1;
	public byte padding_2;
    }
    /// <summary>
    /// The seventy-two item fields give exactly the 72 slots that the count comment names as the
    /// maximum. Each item is stored inline in order after the 4-byte objectid, count and padding_1
    /// header.
    /// </summary>
    public struct C_AOMV_t_serial
    {
	
	public ushort objectid;
	/// <summary>
	/// count is a byte, so it could hold up to 255. Only values up to 72 line up with an actual
	/// item field.
	/// </summary>
	public byte count; 			/* Numbers of items (maximum 72).	*/
	public byte padding_1;
	public s_AOMV_item_serial item1;
        public s_AOMV_item_serial item2;
        public s_AOMV_item_serial item3;
        public s_AOMV_item_serial item4;
        public s_AOMV_item_serial item5;
        public s_AOMV_item_serial item6;
        public s_AOMV_item_serial item7;
        public s_AOMV_item_serial item8;
        public s_AOMV_item_serial item9;
        public s_AOMV_item_serial item10;
        public s_AOMV_item_serial item11;
        public s_AOMV_item_serial item12;
        public s_AOMV_item_serial item13;
        public s_AOMV_item_serial item14;
        public s_AOMV_item_serial item15;
        public s_AOMV_item_serial item16;
        public s_AOMV_item_serial item17;
        public s_AOMV_item_serial item18;
        public s_AOMV_item_serial item19;
        public s_AOMV_item_serial item20;
        public s_AOMV_item_serial item21;
        public s_AOMV_item_serial item22;
        public s_AOMV_item_serial item23;
        public s_AOMV_item_serial item24;
        public s_AOMV_item_serial item25;
        public s_AOMV_item_serial item26;
        public s_AOMV_item_serial item27;
        public s_AOMV_item_serial item28;
        public s_AOMV_item_serial item29;
        public s_AOMV_item_serial item30;
        public s_AOMV_item_serial item31;
        public s_AOMV_item_serial item32;
        public s_AOMV_item_serial item33;
        public s_AOMV_item_serial item34;
        public s_AOMV_item_serial item35;
        public s_AOMV_item_serial item36;
        public s_AOMV_item_serial item37;
        public s_AOMV_item_serial item38;
        public s_AOMV_item_serial item39;
        public s_AOMV_item_serial item40;
        public s_AOMV_item_serial item41;
        public s_AOMV_item_serial item42;
        public s_AOMV_item_serial item43;
        public s_AOMV_item_serial item44;
        public s_AOMV_item_serial item45;
        public s_AOMV_item_serial item46;
        public s_AOMV_item_serial item47;
        public s_AOMV_item_serial item48;
        public s_AOMV_item_serial item49;
        public s_AOMV_item_serial item50;
        public s_AOMV_item_serial item51;
        public s_AOMV_item_serial item52;
        public s_AOMV_item_serial item53;
        public s_AOMV_item_serial item54;
        public s_AOMV_item_serial item55;
        public s_AOMV_item_serial item56;
        public s_AOMV_item_serial item57;
        public s_AOMV_item_serial item58;
        public s_AOMV_item_serial item59;
        public s_AOMV_item_serial item60;
        public s_AOMV_item_serial item61;
        public s_AOMV_item_serial item62;
        public s_AOMV_item_serial item63;
        public s_AOMV_item_serial item64;
        public s_AOMV_item_serial item65;
        public s_AOMV_item_serial item66;
        public s_AOMV_item_serial item67;
        public s_AOMV_item_serial item68;
        public s_AOMV_item_serial item69;
        public s_AOMV_item_serial item70;
        public s_AOMV_item_serial item71;
        public s_AOMV_item_serial item72;

    };
    /// <summary>
    /// After the common header it carries an icon, two inline 64-character strings, label and
    /// append, and a trailing scroll-mode byte.
    /// </summary>
    public struct C_textbox_t_serial
    {
        public ushort objectid;
        public ushort anchorid;		/* Identifier of the attach object. */
        public byte grid;			/* NEW application grid. */
        public byte x;				/* Position X in characters. */
        public byte y;				/* Position Y in characters. */
        public byte w;				/* Width in characters. */
        public byte h;				/* Height in characters. */
        public bool visible;
        public ushort cycling_time;
        public byte fontid;
        public byte halign;			/* Horizontal alignment. */
        public byte valign;			/* Vertical alignment. */
        public byte padding_1;
        public ushort icon;			/* Icon identifier. */
        public ushort padding_2;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string label;				/* Label identifier. */
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string append;
        public byte mode;   /* Scroll mode */
    };

    /// <summary>
    /// Ties a running counter to display fields: state and incdec control it, format sets its
    /// display, and mode picks chrono or countdown. value is a signed int, while value_notify is an
    /// unsigned 32-bit time.
    /// </summary>
    public struct C_timerbox_t_serial
    {
        public ushort objectid;
        public ushort anchorid;		/* Identifier of the attach object. */
        public byte grid;			/* NEW application grid. */
        public byte x;				/* Position X in characters. */
        public byte y;				/* Position Y in characters. */
        public byte w;				/* Width in characters. */
        public byte h;				/* Height in characters. */
        public bool visible;
        public ushort cycling_time;
        public byte fontid;
        public byte halign;			/* Horizontal alignment. */
        public byte valign;			/* Vertical alignment. */
        public byte paddig1;
        public ushort icon;			/* Icon identifier. */
        public ushort paddig2;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string label;				/* Label identifier. */
        public byte state;                   /* Used to run/stop/pause service. */
        public byte incdec;
        public ushort paddig3;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
        public string format;               /* Format identifier. */
        public byte mode;                    /* Used to select service chrono or countdown. */
        public byte paddig4;
        public ushort paddig5;
        public int value;			/* Value identifier. */
        public uint value_notify;    /* Time used in service chrono. */
    };
}
