using System;
using System.Runtime.InteropServices;

namespace AlsaVo
{
    #region structure
    /// <summary>
    /// Native widget layout: a 28-byte header, then 32 items. In a 32-bit process the items are 16
    /// bytes, item32 is at 28 + 16*31 = 524 and the struct ends at 540; with 8-byte pointers item1
    /// is at 32, the items are 32 bytes and the struct ends at 1056.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct C_listbox_t
    {
        /*0x00*/    public UInt16 objectid;
        /*0x02*/    public UInt16 anchorid;

        /*0x04*/
        public byte grid;
        /// <summary>
        /// Bytes 0 to 11 (objectid through cycling_time) use the same offsets in every widget
        /// struct here. Change them in all of them together.
        /// </summary>
        public byte x;
        public byte y;
        public byte w;
        public byte h;
        /// <summary>
        /// U1 keeps this bool to one byte. The default 4-byte BOOL marshaling would also write
        /// offsets 10 to 12, over cycling_time.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)] public bool visible;
        /// <summary>
        /// Offset 10 is even, so this UInt16 stays 2-aligned right after the one-byte visible flag.
        /// </summary>
        public UInt16 cycling_time;

        /*0x0C*/
        public byte fontid;
        public byte halign;
        public byte valign;
        public byte mode;

        /*0x10*/
        public byte active;
        [MarshalAs(UnmanagedType.U1)] public bool showevent;
        [MarshalAs(UnmanagedType.U1)] public bool showactive;
        [MarshalAs(UnmanagedType.U1)] public bool circular;

        /*0x14*/
        public byte realcount;
        public byte start;
        public byte count;
        public byte border;

        /*0x18*/
        [MarshalAs(UnmanagedType.U1)] public bool disablelongpress;
        public byte padding_1;
        /// <summary>
        /// padding_1 and padding_2 fill bytes 25 to 27 so item1 starts at 28, a 4-aligned offset
        /// for its pointer fields.
        /// </summary>
        public short padding_2;

        /*0x1C*/    public s_listbox_item item1;

        /*0x2C*/    public s_listbox_item item2;

        /*0x3C*/    public s_listbox_item item3;

        /*0x4C*/    public s_listbox_item item4;

        /*0x5C*/    public s_listbox_item item5;

        /*0x6C*/    public s_listbox_item item6;

        /*0x7C*/    public s_listbox_item item7;

        /*0x8C*/    public s_listbox_item item8;

        /*0x9C*/    public s_listbox_item item9;

        /*0xAC*/    public s_listbox_item item10;

        /*0xBC*/    public s_listbox_item item11;

        /*0xCC*/    public s_listbox_item item12;

        /*0xDC*/    public s_listbox_item item13;

        /*0xEC*/    public s_listbox_item item14;

        /*0xFC*/    public s_listbox_item item15;

        /*0x10C*/   public s_listbox_item item16;

        /*0x11C*/   public s_listbox_item item17;

        /*0x12C*/   public s_listbox_item item18;

        /*0x13C*/   public s_listbox_item item19;

        /*0x14C*/   public s_listbox_item item20;

        /*0x15C*/   public s_listbox_item item21;

        /*0x16C*/   public s_listbox_item item22;

        /*0x17C*/   public s_listbox_item item23;

        /*0x18C*/   public s_listbox_item item24;

        /*0x19C*/   public s_listbox_item item25;

        /*0x1AC*/   public s_listbox_item item26;

        /*0x1BC*/   public s_listbox_item item27;

        /*0x1CC*/   public s_listbox_item item28;

        /*0x1DC*/   public s_listbox_item item29;

        /*0x1EC*/   public s_listbox_item item30;

        /*0x1FC*/   public s_listbox_item item31;

        /*0x20C*/   public s_listbox_item item32;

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
    /// Offsets after label follow the pointer width.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct C_sliderbar_t
    {
        public UInt16 objectid;
        public UInt16 anchorid;

        public byte grid;
        public byte x;
        public byte y;
        public byte w;
        public byte h;
        [MarshalAs(UnmanagedType.U1)]  public bool visible;

        public UInt16 cycling_time;

        public byte fontid;
        public byte halign;
        public byte valign;
        public byte paddig1;

        public UInt16 icon;
        public UInt16 paddig2;
        /// <summary>
        /// At 20 in a 32-bit process, at 24 with 8-byte pointers; value follows the pointer.
        /// </summary>
        public IntPtr label;

        public Int32 value;
        public Int32 min;
        public Int32 max;
        public byte incdec;
        public byte border;

    };

    /// <summary>
    /// In a 32-bit process each s_tabbox_item is 12 bytes, tab16 is at 16 + 12*15 = 196 and the
    /// struct ends at 208 (24-byte tabs, 400 with 8-byte pointers). There are only 16 slots.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct C_tabbox_t
    {
        public UInt16 objectid;
        public UInt16 anchorid;

        public byte grid;
        public byte x;
        public byte y;
        public byte w;
        public byte h;
        [MarshalAs(UnmanagedType.U1)]  public bool visible;

        public UInt16 cycling_time;

        public byte fontid;
        public byte active;
        public byte count;
        public byte padding_1;

        public s_tabbox_item tab1;
        public s_tabbox_item tab2;
        public s_tabbox_item tab3;
        public s_tabbox_item tab4;
        public s_tabbox_item tab5;
        public s_tabbox_item tab6;
        public s_tabbox_item tab7;
        public s_tabbox_item tab8;
        public s_tabbox_item tab9;
        public s_tabbox_item tab10;
        public s_tabbox_item tab11;
        public s_tabbox_item tab12;
        public s_tabbox_item tab13;
        public s_tabbox_item tab14;
        public s_tabbox_item tab15;
        public s_tabbox_item tab16;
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
    /// With the label pointer at 8, this item is 12 bytes in a 32-bit process, 16 with 8-byte pointers.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct C_telephonicboxitem_t
    {
        public UInt16 objectid;
        public UInt16 anchorid;

        public UInt16 icon;
        public byte accesskey;
        [MarshalAs(UnmanagedType.U1)] public bool focus;
        public IntPtr label;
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
    /// label and append each take a pointer, which puts mode at 28 (40 with 8-byte pointers).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct C_textbox_t
    {
        /*0x00*/    public UInt16 objectid;
        /*0x02*/    public UInt16 anchorid;

        /*0x04*/
        public byte grid;
        public byte x;
        public byte y;
        public byte w;
        public byte h;
        [MarshalAs(UnmanagedType.U1)] public bool visible;

        public UInt16 cycling_time;

        /*0x0C*/
        public byte fontid;
        public byte halign;
        public byte valign;
        public byte padding_1;

        /*0x10*/
        public UInt16 icon;
        public UInt16 padding_2;
        public IntPtr label;
        public IntPtr append;
        public byte mode;             // ADD one byte at the end of the structure for telephonic mode

    };

    /// <summary>
    /// 44 bytes in a 32-bit process, 64 with 8-byte pointers. value_notify is the last field.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct C_timerbox_t
    {
        /*0x00*/    public UInt16 objectid;
        /*0x02*/    public UInt16 anchorid;

        /*0x04*/
        public byte grid;
        public byte x;
        public byte y;
        public byte w;
        public byte h;
        [MarshalAs(UnmanagedType.U1)] public bool visible;

        public UInt16 cycling_time;

        /*0x0C*/
        public byte fontid;
        public byte halign;
        public byte valign;
        public byte paddig1;

        /*0x10*/
        public UInt16 icon;
        public UInt16 paddig2;
        public IntPtr label;
        public byte state;
        public byte incdec;
        public UInt16 paddig3;

        /*0x1C*/
        public IntPtr format;
        public byte mode;
        public byte paddig4;
        public UInt16 paddig5;
        /// <summary>
        /// paddig4 and paddig5 fill 33 to 35 so value sits at 36.
        /// </summary>
        public int value;
        public UInt32 value_notify;
    };

    /// <summary>
    /// Packed, as padding_1 sits at the odd offset 13: 16 bytes in a 32-bit process, 24 with
    /// 8-byte pointers.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)] 
    public struct s_AOMV_item
    {
        public byte type;
        [MarshalAs(UnmanagedType.U1)] public bool all_icons_off;
        public UInt16 icon;
        public IntPtr label;
        public IntPtr value;
        public byte ownership;
        public UInt16 padding_1;
        public byte padding_2;
    };

    /// <summary>
    /// Two pointers, ownership and padding: 12 bytes in a 32-bit process, 24 with 8-byte pointers.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)] 
    public struct s_actionlistbox_item
    {
        public IntPtr label;
        public IntPtr value;
        public byte ownership;
        public byte padding_2;
        public UInt16 padding_3;
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct s_date_item
    {
        public IntPtr today;
        public IntPtr tomorrow;
    };
  
    /// <summary>
    /// 12 bytes in a 32-bit process (24 with 8-byte pointers). padding_1 keeps action_label aligned.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)] 
    public struct s_dialogbox_item
    {
        public UInt16 action_icon;
        public UInt16 padding_1;
        public IntPtr action_label;
        public IntPtr action_value;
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
    /// 16 bytes in a 32-bit process, 32 with 8-byte pointers. C_listbox_t steps by exactly this size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct s_listbox_item
    {
        public UInt16 icon;
        public UInt16 padding_1;
        public IntPtr label;
        public IntPtr value;
        public byte ownership;
        public byte padding_2;
        public UInt16 padding_3;
    };

    /// <summary>
    /// 12 bytes in a 32-bit process, 24 with 8-byte pointers. C_tabbox_t steps by this size between tabs.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct s_tabbox_item
    {
        public UInt16 icon;
        public UInt16 padding_1;
        public IntPtr label;
        public IntPtr value;
    };
    #endregion
}
