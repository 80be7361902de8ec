using System;
using System.Runtime.InteropServices;

namespace AlsaVo
{
    #region structure
    /// <summary>
    /// Native widget layout: a 28-byte header, then 32 items of 16 bytes. Item N starts at 28 +
    /// 16*(N-1), so item32 is at 28 + 16*31 = 524 and the struct ends at 540. Offsets must match
    /// the native side byte for byte.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct C_listbox_t
    {
        /*0x00*/    [FieldOffset(0)]    public UInt16 objectid;
        /*0x02*/    [FieldOffset(2)]    public UInt16 anchorid;

        /*0x04*/
        [FieldOffset(4)] public byte grid;
        /// <summary>
        /// Bytes 0 to 11 (objectid through cycling_time) use the same offsets in every widget
        /// struct here. Change them in all of them together.
        /// </summary>
        [FieldOffset(5)] public byte x;
        [FieldOffset(6)] public byte y;
        [FieldOffset(7)] public byte w;
        [FieldOffset(8)] public byte h;
        /// <summary>
        /// U1 keeps this bool to one byte. The default 4-byte BOOL marshaling would also write
        /// offsets 10 to 12, over cycling_time.
        /// </summary>
        [FieldOffset(9), MarshalAs(UnmanagedType.U1)] public bool visible;
        /// <summary>
        /// Offset 10 is even, so this UInt16 stays 2-aligned right after the one-byte visible flag.
        /// </summary>
        [FieldOffset(10)] public UInt16 cycling_time;

        /*0x0C*/
        [FieldOffset(12)] public byte fontid;
        [FieldOffset(13)] public byte halign;
        [FieldOffset(14)] public byte valign;
        [FieldOffset(15)] public byte mode;

        /*0x10*/
        [FieldOffset(16)] public byte active;
        [FieldOffset(17), MarshalAs(UnmanagedType.U1)] public bool showevent;
        [FieldOffset(18), MarshalAs(UnmanagedType.U1)] public bool showactive;
        [FieldOffset(19), MarshalAs(UnmanagedType.U1)] public bool circular;

        /*0x14*/
        [FieldOffset(20)] public byte realcount;
        [FieldOffset(21)] public byte start;
        [FieldOffset(22)] public byte count;
        [FieldOffset(23)] public byte border;

        /*0x18*/
        [FieldOffset(24), MarshalAs(UnmanagedType.U1)] public bool disablelongpress;
        [FieldOffset(25)] public byte padding_1;
        /// <summary>
        /// padding_1 and padding_2 fill bytes 25 to 27 so item1 starts at 28, a 4-aligned offset
        /// for its pointer fields.
        /// </summary>
        [FieldOffset(26)] public short padding_2;

        /*0x1C*/    [FieldOffset(28)]    public s_listbox_item item1;

        /*0x2C*/    [FieldOffset(44)]    public s_listbox_item item2;

        /*0x3C*/    [FieldOffset(60)]    public s_listbox_item item3;

        /*0x4C*/    [FieldOffset(76)]    public s_listbox_item item4;

        /*0x5C*/    [FieldOffset(92)]    public s_listbox_item item5;

        /*0x6C*/    [FieldOffset(108)]   public s_listbox_item item6;

        /*0x7C*/    [FieldOffset(124)]   public s_listbox_item item7;

        /*0x8C*/    [FieldOffset(140)]   public s_listbox_item item8;

        /*0x9C*/    [FieldOffset(156)]   public s_listbox_item item9;

        /*0xAC*/    [FieldOffset(172)]   public s_listbox_item item10;

        /*0xBC*/    [FieldOffset(188)]   public s_listbox_item item11;

        /*0xCC*/    [FieldOffset(204)]   public s_listbox_item item12;

        /*0xDC*/    [FieldOffset(220)]   public s_listbox_item item13;

        /*0xEC*/    [FieldOffset(236)]   public s_listbox_item item14;

        /*0xFC*/    [FieldOffset(252)]   public s_listbox_item item15;

        /*0x10C*/   [FieldOffset(268)]   public s_listbox_item item16;

        /*0x11C*/   [FieldOffset(284)]   public s_listbox_item item17;

        /*0x12C*/   [FieldOffset(300)]   public s_listbox_item item18;

        /*0x13C*/   [FieldOffset(316)]   public s_listbox_item item19;

        /*0x14C*/   [FieldOffset(332)]   public s_listbox_item item20;

        /*0x15C*/   [FieldOffset(348)]   public s_listbox_item item21;

        /*0x16C*/   [FieldOffset(364)]   public s_listbox_item item22;

        /*0x17C*/   [FieldOffset(380)]   public s_listbox_item item23;

        /*0x18C*/   [FieldOffset(396)]   public s_listbox_item item24;

        /*0x19C*/   [FieldOffset(412)]   public s_listbox_item item25;

        /*0x1AC*/   [FieldOffset(428)]   public s_listbox_item item26;

        /*0x1BC*/   [FieldOffset(444)]   public s_listbox_item item27;

        /*0x1CC*/   [FieldOffset(460)]   public s_listbox_item item28;

        /*0x1DC*/   [FieldOffset(476)]   public s_listbox_item item29;

        /*0x1EC*/   [FieldOffset(492)]   public s_listbox_item item30;

        /*0x1FC*/   [FieldOffset(508)]   public s_listbox_item item31;

        /*0x20C*/   [FieldOffset(524)]   public s_listbox_item item32;

    };


    /// <summary>
    /// Same 12-byte header as the other widgets. The last used byte is border at 20.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct C_popupbox_t
    {
        /*0x00*/    [FieldOffset(0)]      public UInt16 objectid;
        /*0x02*/    [FieldOffset(2)]      public UInt16 anchorid;

        /*0x04*/
        [FieldOffset(4)]  public byte grid;
        [FieldOffset(5)]  public byte x;
        [FieldOffset(6)]  public byte y;
        [FieldOffset(7)]  public byte w;
        [FieldOffset(8)]  public byte h;
        [FieldOffset(9), MarshalAs(UnmanagedType.U1)]  public bool visible;

        [FieldOffset(10)] public UInt16 cycling_time;

        /*0x0C*/
        [FieldOffset(12), MarshalAs(UnmanagedType.U1)] public bool modal;
        [FieldOffset(13)]  public byte mode;
        [FieldOffset(14)]  public UInt16 padding_1;

        /*0x10*/
        [FieldOffset(16)] public int timeout;
        /// <summary>
        /// padding_1 at 14 puts timeout at 16, so the int is 4-aligned.
        /// </summary>
        [FieldOffset(20)] public byte border;

    };


    /// <summary>
    /// The header followed by four single-byte fields, 16 bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct C_screen_t
    {
        [FieldOffset(0)] public UInt16 objectid;
        [FieldOffset(2)] public UInt16 anchorid;

        [FieldOffset(4)]  public byte grid;
        [FieldOffset(5)]  public byte x;
        [FieldOffset(6)]  public byte y;
        [FieldOffset(7)]  public byte w;
        [FieldOffset(8)]  public byte h;
        [FieldOffset(9), MarshalAs(UnmanagedType.U1)]  public bool visible;

        [FieldOffset(10)] public UInt16 cycling_time;

        [FieldOffset(12)] public byte type;
        [FieldOffset(13)] public byte bpp;
        [FieldOffset(14)] public byte contrast;
        [FieldOffset(15), MarshalAs(UnmanagedType.U1)] public bool clearscreen;

    } ;

    /// <summary>
    /// Offsets from 24 on assume label is 4 bytes wide.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct C_sliderbar_t
    {
        [FieldOffset(0)]  public UInt16 objectid;
        [FieldOffset(2)]  public UInt16 anchorid;

        [FieldOffset(4)]  public byte grid;
        [FieldOffset(5)]  public byte x;
        [FieldOffset(6)]  public byte y;
        [FieldOffset(7)]  public byte w;
        [FieldOffset(8)]  public byte h;
        [FieldOffset(9), MarshalAs(UnmanagedType.U1)]  public bool visible;

        [FieldOffset(10)] public UInt16 cycling_time;

        [FieldOffset(12)] public byte fontid;
        [FieldOffset(13)] public byte halign;
        [FieldOffset(14)] public byte valign;
        [FieldOffset(15)] public byte paddig1;

        [FieldOffset(16)] public UInt16 icon;
        [FieldOffset(18)] public UInt16 paddig2;
        /// <summary>
        /// These offsets hold only where IntPtr is 4 bytes, as in a 32-bit process. With 8-byte
        /// pointers, label would reach into value at 24.
        /// </summary>
        [FieldOffset(20)]     public IntPtr label;

        [FieldOffset(24)] public Int32 value;
        [FieldOffset(28)] public Int32 min;
        [FieldOffset(32)] public Int32 max;
        [FieldOffset(36)] public byte incdec;
        [FieldOffset(37)] public byte border;

    };

    /// <summary>
    /// Each s_tabbox_item is 12 bytes. Tab N starts at 16 + 12*(N-1), so tab16 is at 196 and the
    /// struct ends at 208. There are only 16 slots.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct C_tabbox_t
    {
        [FieldOffset(0)]  public UInt16 objectid;
        [FieldOffset(2)]  public UInt16 anchorid;

        [FieldOffset(4)]  public byte grid;
        [FieldOffset(5)]  public byte x;
        [FieldOffset(6)]  public byte y;
        [FieldOffset(7)]  public byte w;
        [FieldOffset(8)]  public byte h;
        [FieldOffset(9), MarshalAs(UnmanagedType.U1)]  public bool visible;

        [FieldOffset(10)] public UInt16 cycling_time;

        [FieldOffset(12)] public byte fontid;
        [FieldOffset(13)] public byte active;
        [FieldOffset(14)] public byte count;
        [FieldOffset(15)] public byte padding_1;

        [FieldOffset(16)] public s_tabbox_item tab1;
        [FieldOffset(28)] public s_tabbox_item tab2;
        [FieldOffset(40)] public s_tabbox_item tab3;
        [FieldOffset(52)] public s_tabbox_item tab4;
        [FieldOffset(64)] public s_tabbox_item tab5;
        [FieldOffset(76)] public s_tabbox_item tab6;
        [FieldOffset(88)] public s_tabbox_item tab7;
        [FieldOffset(100)] public s_tabbox_item tab8;
        [FieldOffset(112)] public s_tabbox_item tab9;
        [FieldOffset(124)] public s_tabbox_item tab10;
        [FieldOffset(136)] public s_tabbox_item tab11;
        [FieldOffset(148)] public s_tabbox_item tab12;
        [FieldOffset(160)] public s_tabbox_item tab13;
        [FieldOffset(172)] public s_tabbox_item tab14;
        [FieldOffset(184)] public s_tabbox_item tab15;
        [FieldOffset(196)] public s_tabbox_item tab16;
    };

    /// <summary>
    /// Header plus enable, vsplit and a UInt32 timeout, which padding_1 moves to 16.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct C_telephonicbox_t
    {
        /*0x00*/    [FieldOffset(0)]    public UInt16 objectid;
        [FieldOffset(2)] public UInt16 anchorid;

        /*0x04*/
        [FieldOffset(4)]  public byte grid;
        [FieldOffset(5)]  public byte x;
        [FieldOffset(6)]  public byte y;
        [FieldOffset(7)]  public byte w;
        [FieldOffset(8)]  public byte h;
        [FieldOffset(9), MarshalAs(UnmanagedType.U1)]  public bool visible;

        [FieldOffset(10)] public UInt16 cycling_time;

        /*0x0C*/
        [FieldOffset(12), MarshalAs(UnmanagedType.U1)] public bool enable;
        [FieldOffset(13)] public byte vsplit;
                          [FieldOffset(14)] public UInt16 padding_1;

        /*0x10*/
        [FieldOffset(16)] public UInt32 timeout;
    };

    /// <summary>
    /// With a 4-byte label pointer at 8, this item is 12 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct C_telephonicboxitem_t
    {
        [FieldOffset(0)]  public UInt16 objectid;
        [FieldOffset(2)]  public UInt16 anchorid;

        [FieldOffset(4)]  public UInt16 icon;
        [FieldOffset(6)]  public byte accesskey;
        [FieldOffset(7), MarshalAs(UnmanagedType.U1)] public bool focus;
        [FieldOffset(8)]     public IntPtr label;
    };

    /// <summary>
    /// No StructLayout attribute, so this marshals as sequential with natural alignment. mtu lands
    /// at 4, not 3, and serialnum at 16. Reordering fields moves every later offset.
    /// </summary>
    public struct C_terminal_t
    {
        public UInt16 objectid;

        public byte reset_mode;
        public UInt16 mtu;

        public byte negative_ack;
        public byte CS_idle_state;
        public byte PS_idle_state;
        public UInt16 session_timeout;

        public byte link_type;
        public byte term_type;
        public long serialnum;
        public UInt32 serialnum_size;
        public long hardversion;
        public UInt32 hardversion_size;
        public long softversion;
        public uint softversion_size;
        public uint rom_size;
        public uint ram_size;
        public uint reset_cause;

        public uint arp_spoofing;
    };
    /// <summary>
    /// label and append each take 4 bytes, which puts mode at 28.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct C_textbox_t
    {
        /*0x00*/    [FieldOffset(0)]    public UInt16 objectid;
        /*0x02*/    [FieldOffset(2)]    public UInt16 anchorid;

        /*0x04*/
        [FieldOffset(4)]  public byte grid;
        [FieldOffset(5)]  public byte x;
        [FieldOffset(6)]  public byte y;
        [FieldOffset(7)]  public byte w;
        [FieldOffset(8)]  public byte h;
        [FieldOffset(9)]  [MarshalAs(UnmanagedType.U1)] public bool visible;

        [FieldOffset(10)] public UInt16 cycling_time;

        /*0x0C*/
        [FieldOffset(12)] public byte fontid;
        [FieldOffset(13)] public byte halign;
        [FieldOffset(14)] public byte valign;
        [FieldOffset(15)] public byte padding_1;

        /*0x10*/
        [FieldOffset(16)] public UInt16 icon;
        [FieldOffset(18)] public UInt16 padding_2;
        [FieldOffset(20)] public IntPtr label;
        [FieldOffset(24)] public IntPtr append;
        [FieldOffset(28)] public byte mode;             // ADD one byte at the end of the structure for telephonic mode

    };

    /// <summary>
    /// 44 bytes. value_notify at 40 is the last field.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct C_timerbox_t
    {
        /*0x00*/    [FieldOffset(0)]    public UInt16 objectid;
        /*0x02*/    [FieldOffset(2)]    public UInt16 anchorid;

        /*0x04*/
        [FieldOffset(4)]  public byte grid;
        [FieldOffset(5)]  public byte x;
        [FieldOffset(6)]  public byte y;
        [FieldOffset(7)]  public byte w;
        [FieldOffset(8)]  public byte h;
        [FieldOffset(9)]  [MarshalAs(UnmanagedType.U1)] public bool visible;

        [FieldOffset(10)] public UInt16 cycling_time;

        /*0x0C*/
        [FieldOffset(12)] public byte fontid;
        [FieldOffset(13)] public byte halign;
        [FieldOffset(14)] public byte valign;
        [FieldOffset(15)] public byte paddig1;

        /*0x10*/
        [FieldOffset(16)] public UInt16 icon;
        [FieldOffset(18)] public UInt16 paddig2;
        [FieldOffset(20)] public IntPtr label;
        [FieldOffset(24)] public byte state;
        [FieldOffset(25)] public byte incdec;
        [FieldOffset(26)] public UInt16 paddig3;

        /*0x1C*/
        [FieldOffset(28)] public IntPtr format;
        [FieldOffset(32)] public byte mode;
        [FieldOffset(33)] public byte paddig4;
        [FieldOffset(34)] public UInt16 paddig5;
        /// <summary>
        /// paddig4 and paddig5 fill 33 to 35 so value sits at 36.
        /// </summary>
        [FieldOffset(36)] public int value;
        [FieldOffset(40)] public UInt32 value_notify;
    };

    /// <summary>
    /// 16 bytes. padding_1 and padding_2 fill bytes 13 to 15 after ownership.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)] 
    public struct s_AOMV_item
    {
        [FieldOffset(0)] public byte type;
        [FieldOffset(1), MarshalAs(UnmanagedType.U1)] public bool all_icons_off;
        [FieldOffset(2)] public UInt16 icon;
        [FieldOffset(4)] public IntPtr label;
        [FieldOffset(8)] public IntPtr value;
        [FieldOffset(12)] public byte ownership;
        [FieldOffset(13)] public UInt16 padding_1;
        [FieldOffset(15)] public byte padding_2;
    };

    /// <summary>
    /// 12 bytes: two 4-byte pointers, ownership and padding.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)] 
    public struct s_actionlistbox_item
    {
        [FieldOffset(0)] public IntPtr label;
        [FieldOffset(4)] public IntPtr value;
        [FieldOffset(8)] public byte ownership;
        [FieldOffset(9)] public byte padding_2;
        [FieldOffset(10)] public UInt16 padding_3;
    };

    [StructLayout(LayoutKind.Explicit)]
    public struct s_date_item
    {
        [FieldOffset(0)] public IntPtr today;
        [FieldOffset(4)] public IntPtr tomorrow;
    };
  
    /// <summary>
    /// 12 bytes. padding_1 keeps action_label 4-aligned at 4.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)] 
    public struct s_dialogbox_item
    {
        [FieldOffset(0)] public UInt16 action_icon;
        [FieldOffset(2)] public UInt16 padding_1;
        [FieldOffset(4)] public IntPtr action_label;
        [FieldOffset(8)] public IntPtr action_value;
    };
    /// <summary>
    /// Two bytes with no padding.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct s_keyboard_context_item
    {
        [FieldOffset(0)] public byte key_ownership;
        [FieldOffset(1)] public byte key_eventmode;
    }

    [StructLayout(LayoutKind.Explicit)]
    public struct s_leds_item
    {
        [FieldOffset(0)] public byte mode;
        [FieldOffset(1)] public byte color;
    };

    /// <summary>
    /// 16 bytes. C_listbox_t steps by exactly this size, so resizing it shifts item2 to item32.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct s_listbox_item
    {
        [FieldOffset(0)] public UInt16 icon;
        [FieldOffset(2)] public UInt16 padding_1;
        [FieldOffset(4)] public IntPtr label;
        [FieldOffset(8)] public IntPtr value;
        [FieldOffset(12)] public byte ownership;
        [FieldOffset(13)] public byte padding_2;
        [FieldOffset(14)] public UInt16 padding_3;
    };

    /// <summary>
    /// 12 bytes. C_tabbox_t steps by exactly this size between tabs.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct s_tabbox_item
    {
        [FieldOffset(0)] public UInt16 icon;
        [FieldOffset(2)] public UInt16 padding_1;
        [FieldOffset(4)] public IntPtr label;
        [FieldOffset(8)] public IntPtr value;
    };
    #endregion
}
