/*
 * Declares managed mirrors of native widget and device records. Each C_*_t struct fixes field
 * order, sizes and offsets for marshaling, either sequentially or with explicit FieldOffset
 * values. Most have a *_serial twin with the same fields in the same order, but with a string
 * wherever the native record holds an IntPtr and with _serial item types. Every C_*box_t shares
 * one header: objectid, anchorid, grid, x, y, w, h, visible and cycling_time fill offsets 0 to 11,
 * so the fields of each box type start at 12. Each bool in a native struct carries MarshalAs U1,
 * so it takes one byte in native memory.
 */
using System;
using System.Runtime.InteropServices;
using WSVVXManager;

namespace AlsaVo
{
    /// <summary>
    /// Native layout of a date object. item0 and item1 are s_date_item (two pointers): at 12 and 20,
    /// 28 bytes in all, in a 32-bit process; at 16 and 32, 48 bytes, with 8-byte pointers.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)] public struct C_date_t
    {
        public UInt16 objectid;
        /// <summary>
        /// year is a full UInt16, while month, day, h, m and s are single bytes, so the five date
        /// and time parts sit at offsets 4 to 8.
        /// </summary>
        public UInt16 year;
        public Byte month;
        public Byte day;
        public Byte h;
        public Byte m;
        public Byte s;
        public Byte padding_2;
        /// <summary>
        /// These padding fields fill bytes 9 to 11 so item0 starts at offset 12 in a 32-bit process.
        /// </summary>
        public UInt16 padding_3;
        public s_date_item item0;
        public s_date_item item1;
    }
    /// <summary>
    /// Same fields and order as C_date_t, with s_date_item_serial in place of s_date_item. It
    /// carries no layout or marshaling attributes.
    /// </summary>
    public struct C_date_t_serial
    {
    	public UInt16 objectid ;
    	public UInt16 year ;
    	public Byte month ;
    	public Byte day ;
    	public Byte h ;
    	public Byte m ;
    	public Byte s ;
    	public Byte padding_2 ;
    	public UInt16 padding_3 ;
    	public s_date_item_serial item0 ;
    	public s_date_item_serial item1 ;
    }
    /// <summary>
    /// Sequential layout with natural alignment. After the header at 0 to 11, fontid, halign and
    /// valign take 12 to 14, and padding_1 at 15 brings format to 16. That boundary suits both 4-
    /// and 8-byte pointers, so the struct is 20 bytes in a 32-bit process and 24 in a 64-bit one.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)] public struct C_datebox_t
    {
        public UInt16 objectid;
        public UInt16 anchorid;
        public Byte grid;
        public Byte x;
        public Byte y;
        public Byte w;
        public Byte h;
        /// <summary>
        /// Marshaled as one byte at offset 9. Default bool marshaling uses four bytes, which would
        /// push cycling_time and every later field out of place.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)] public bool visible;
        public UInt16 cycling_time;
        public Byte fontid;
        public Byte halign;
        public Byte valign;
        public Byte padding_1;
        /// <summary>
        /// An IntPtr is 4 bytes in a 32-bit process and 8 in a 64-bit one. The layouts here are
        /// sequential, so a field after a pointer moves with the pointer width.
        /// </summary>
        public IntPtr format;
    }
    /// <summary>
    /// Mirrors C_datebox_t field for field. format is a managed string instead of a native pointer,
    /// and visible has no MarshalAs attribute.
    /// </summary>
    public struct C_datebox_t_serial
    {
    	public UInt16 objectid ;
    	public UInt16 anchorid ;
    	public Byte grid ;
    	public Byte x ;
    	public Byte y ;
    	public Byte w ;
    	public Byte h ;
    	public bool visible;
    	public UInt16 cycling_time ;
    	public Byte fontid ;
    	public Byte halign ;
    	public Byte valign ;
    	public Byte padding_1 ;
    	public string format ;
    }
    /// <summary>
    /// Native layout of a dialog box, 84 bytes in a 32-bit process (144 with 8-byte pointers). The
    /// four items start at 36 (48) and are one s_dialogbox_item, 12 (24) bytes, apart.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)] public struct C_dialogbox_t
    {
        /// <summary>
        /// After the common header at 0 to 11, fontid, halign, valign and border take offsets 12 to
        /// 15 in order.
        /// </summary>
        public UInt16 objectid;
        public UInt16 anchorid;
        public Byte grid;
        public Byte x;
        public Byte y;
        public Byte w;
        public Byte h;
        [MarshalAs(UnmanagedType.U1)] public bool visible;
        public UInt16 cycling_time;
        public Byte fontid;
        public Byte halign;
        public Byte valign;
        public Byte border;
        /// <summary>
        /// modal is a one-byte bool at 16 and mode a byte at 17. padding_1 at 18 to 19 then brings
        /// timeout to 20, where a four-byte int is aligned.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)] public bool modal;
        public Byte mode;
        public UInt16 padding_1;
        public int timeout;
        /// <summary>
        /// icon at 24 and padding_2 at 26 to 27 end the fixed fields at 28, a four-byte boundary
        /// for the label pointer that follows.
        /// </summary>
        public UInt16 icon;
        public UInt16 padding_2;
        /// <summary>
        /// Pointer at offset 28; count follows it, at 32 in a 32-bit process and at 40 with 8-byte
        /// pointers.
        /// </summary>
        public IntPtr label;
        /// <summary>
        /// count is a single byte, and padding_3 and padding_4 fill the three bytes after it. This
        /// puts the first item on a four-byte boundary instead of leaving it to implicit padding.
        /// </summary>
        public Byte count;
        public Byte padding_3;
        public UInt16 padding_4;
        public s_dialogbox_item item1;
        public s_dialogbox_item item2;
        public s_dialogbox_item item3;
        public s_dialogbox_item item4;
    }
    /// <summary>
    /// Same field order as C_dialogbox_t. label is a string, and the four items are
    /// s_dialogbox_item_serial.
    /// </summary>
    public struct C_dialogbox_t_serial
    {
    	public UInt16 objectid ;
    	public UInt16 anchorid ;
    	public Byte grid ;
    	public Byte x ;
    	public Byte y ;
    	public Byte w ;
    	public Byte h ;
    	public bool visible;
    	public UInt16 cycling_time ;
    	public Byte fontid ;
    	public Byte halign ;
    	public Byte valign ;
    	public Byte border ;
    	public bool modal;
    	public Byte mode ;
    	public UInt16 padding_1 ;
    	public int timeout ;
    	public UInt16 icon ;
    	public UInt16 padding_2 ;
    	public string label ;
    	public Byte count ;
    	public Byte padding_3 ;
    	public UInt16 padding_4 ;
    	public s_dialogbox_item_serial item1 ;
    	public s_dialogbox_item_serial item2 ;
    	public s_dialogbox_item_serial item3 ;
    	public s_dialogbox_item_serial item4 ;
    }
    /// <summary>
    /// Explicit offsets pin every field. The common header takes 0 to 11, then border, vsplit,
    /// autospread and cycling are single bytes at 12 to 15. That makes 16 bytes with no pointers,
    /// so the layout is the same in 32- and 64-bit processes.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)] public struct C_framebox_t
    {
        [FieldOffset(0)]		public UInt16 objectid;
        [FieldOffset(2)]		public UInt16 anchorid;
        [FieldOffset(4)]		public Byte grid;
        [FieldOffset(5)]		public Byte x;
        [FieldOffset(6)]		public Byte y;
        [FieldOffset(7)]		public Byte w;
        [FieldOffset(8)]		public Byte h;
        /// <summary>
        /// With explicit offsets, a bool without U1 would take four bytes from offset 9 and cover
        /// cycling_time at 10.
        /// </summary>
        [FieldOffset(9), MarshalAs(UnmanagedType.U1)] public bool visible;
        [FieldOffset(10)]		public UInt16 cycling_time;
        [FieldOffset(12)]		public Byte border;
        [FieldOffset(13)]		public Byte vsplit;
        [FieldOffset(14), MarshalAs(UnmanagedType.U1)] public bool autospread;
        [FieldOffset(15), MarshalAs(UnmanagedType.U1)] public bool cycling;
    }
    /// <summary>
    /// Sequential layout. fontid sits at 12, and padding_1 at 13 lets the UInt16 icon land aligned
    /// at 14, so the fixed part ends at 16.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)] public struct C_headerbox_t
    {
        public UInt16 objectid;
        public UInt16 anchorid;
        public Byte grid;
        public Byte x;
        public Byte y;
        public Byte w;
        public Byte h;
        [MarshalAs(UnmanagedType.U1)] public bool visible;
        public UInt16 cycling_time;
        public Byte fontid;
        public Byte padding_1;
        public UInt16 icon;
        /// <summary>
        /// label is the only pointer, and offset 16 is aligned for either width. Only the total
        /// size changes between processes: 20 bytes with 4-byte pointers, 24 with 8-byte ones.
        /// </summary>
        public IntPtr label;
    }
    /// <summary>
    /// label is carried as a string. All other fields match C_headerbox_t in name and order.
    /// </summary>
    public struct C_headerbox_t_serial
    {
    	public UInt16 objectid ;
    	public UInt16 anchorid ;
    	public Byte grid ;
    	public Byte x ;
    	public Byte y ;
    	public Byte w ;
    	public Byte h ;
    	public bool visible;
    	public UInt16 cycling_time ;
    	public Byte fontid ;
    	public Byte padding_1 ;
    	public UInt16 icon ;
    	public string label ;
    }
    /// <summary>
    /// Explicit layout that adds only a UInt16 icon at 12 after the common header. With no
    /// pointers, the offsets do not vary with the process width.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)] public struct C_iconbox_t
    {
        [FieldOffset(0)]		public UInt16 objectid;
        [FieldOffset(2)]		public UInt16 anchorid;
        [FieldOffset(4)]		public Byte grid;
        [FieldOffset(5)]		public Byte x;
        [FieldOffset(6)]		public Byte y;
        [FieldOffset(7)]		public Byte w;
        [FieldOffset(8)]		public Byte h;
        [FieldOffset(9), MarshalAs(UnmanagedType.U1)] public bool visible;
        [FieldOffset(10)]		public UInt16 cycling_time;
        [FieldOffset(12)]		public UInt16 icon;
    }
    /// <summary>
    /// Native layout of an image box, packed as paddig1 sits at the odd offset 13. data, append and
    /// uri are pointers at 20, 28 and 36 in a 32-bit process (40 bytes in all), at 20, 32 and 44
    /// with 8-byte pointers (52 bytes).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)] public struct C_imagebox_t
    {
        /// <summary>
        /// With Pack = 1, the marshaler inserts no alignment padding. Each offset is the sum of the
        /// sizes before it, so adding, removing or resizing a field shifts every later one.
        /// </summary>
        public UInt16 objectid;
        public UInt16 anchorid;
        public Byte grid;
        public Byte x;
        public Byte y;
        public Byte w;
        public Byte h;
        [MarshalAs(UnmanagedType.U1)] public bool visible;
        public UInt16 cycling_time;
        public Byte format;
        /// <summary>
        /// Packed, this UInt16 sits unaligned at 13 to 14, and paddig2 fills byte 15.
        /// Together they bring size to offset 16.
        /// </summary>
        public UInt16 paddig1;
        public Byte paddig2;
        /// <summary>
        /// size takes 16 to 19 and data starts at 20. Because of Pack = 1, the pointer is not moved
        /// up to 24 in a 64-bit process, so data is at 20 for both widths.
        /// </summary>
        public UInt32 size;
        public IntPtr data;
        public UInt32 datasize;
        public IntPtr append;
        public UInt32 appendsize;
        public IntPtr uri;
    }
    /// <summary>
    /// data, append and uri become strings here. The size fields stay UInt32, and the field order
    /// follows C_imagebox_t.
    /// </summary>
    public struct C_imagebox_t_serial
    {
    	public UInt16 objectid ;
    	public UInt16 anchorid ;
    	public Byte grid ;
    	public Byte x ;
    	public Byte y ;
    	public Byte w ;
    	public Byte h ;
    	public bool visible;
    	public UInt16 cycling_time ;
    	public Byte format ;
    	public UInt16 paddig1 ;
    	public Byte paddig2 ;
    	public UInt32 size ;
    	public string data ;
    	public UInt32 datasize ;
    	public string append ;
    	public UInt32 appendsize ;
    	public string uri ;
    }
    /// <summary>
    /// Native layout of an input box. Its pointers are at 20, 24 and 32 and the last field, count,
    /// at 38 in a 32-bit process; at 24, 32 and 48, count at 58, with 8-byte pointers.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)] public struct C_inputbox_t
    {
        public UInt16 objectid;
        public UInt16 anchorid;
        public Byte grid;
        public Byte x;
        public Byte y;
        public Byte w;
        public Byte h;
        [MarshalAs(UnmanagedType.U1)] public bool visible;
        public UInt16 cycling_time;
        public Byte fontid;
        public Byte halign;
        public Byte valign;
        public Byte padding_1;
        /// <summary>
        /// padding_1 at 15 puts icon at 16, and padding_2 at 18 to 19 ends the fixed part at 20.
        /// </summary>
        public UInt16 icon;
        public UInt16 padding_2;
        /// <summary>
        /// In a 64-bit process label is aligned up from 20 to 24. This leaves four padding bytes
        /// that no field declares.
        /// </summary>
        public IntPtr label;
        public IntPtr value;
        /// <summary>
        /// enable, password, border and size are four single bytes right after value. With 4-byte
        /// pointers they end at 32, where mask starts directly. With 8-byte pointers they end at
        /// 44, and mask is aligned up to 48.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)] public bool enable;
        [MarshalAs(UnmanagedType.U1)] public bool password;
        public Byte border;
        public Byte size;
        public IntPtr mask;
        /// <summary>
        /// focus, inputborder and count close the record as three bytes. The total size is then
        /// rounded up to pointer alignment: count ends at 39 and gives 40 bytes in a 32-bit
        /// process, or ends at 59 and gives 64 with 8-byte pointers.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)] public bool focus;
        [MarshalAs(UnmanagedType.U1)] public bool inputborder;
        public Byte count;
    }
    /// <summary>
    /// label, value and mask are strings here. Its bools carry no MarshalAs attribute, and the
    /// order follows C_inputbox_t.
    /// </summary>
    public struct C_inputbox_t_serial
    {
    	public UInt16 objectid ;
    	public UInt16 anchorid ;
    	public Byte grid ;
    	public Byte x ;
    	public Byte y ;
    	public Byte w ;
    	public Byte h ;
    	public bool visible;
    	public UInt16 cycling_time ;
    	public Byte fontid ;
    	public Byte halign ;
    	public Byte valign ;
    	public Byte padding_1 ;
    	public UInt16 icon ;
    	public UInt16 padding_2 ;
    	public string label ;
    	public string value ;
    	public bool enable;
    	public bool password;
    	public Byte border ;
    	public Byte size ;
    	public string mask ;
    	public bool focus;
    	public bool inputborder;
    	public Byte count ;
    }
    /// <summary>
    /// Explicit layout. objectid is at 0 and ten single-byte fields fill 2 to 11. Then 78 items
    /// follow 2 bytes apart, item n at 10 + 2n, so item1 is at 12 and item78 at 166. There are no
    /// pointers, so these offsets hold in 32- and 64-bit processes alike.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)] public struct C_keyboard_context_t
    {
        [FieldOffset(0)]		public UInt16 objectid;
        [FieldOffset(2)]		public Byte ownership;
        [FieldOffset(3)]		public Byte eventmode;
        [FieldOffset(4)]		public Byte numpad_ownership;
        [FieldOffset(5)]		public Byte navigator_ownership;
        [FieldOffset(6)]		public Byte telephony_ownership;
        [FieldOffset(7)]		public Byte softkeys_ownership;
        [FieldOffset(8)]		public Byte progkeys_ownership;
        [FieldOffset(9)]		public Byte alphakeys_ownership;
        [FieldOffset(10)]		public Byte numpad_eventmode;
        [FieldOffset(11)]		public Byte count;
        [FieldOffset(12)]	public s_keyboard_context_item item1;
        [FieldOffset(14)]	public s_keyboard_context_item item2;
        [FieldOffset(16)]	public s_keyboard_context_item item3;
        [FieldOffset(18)]	public s_keyboard_context_item item4;
        [FieldOffset(20)]	public s_keyboard_context_item item5;
        [FieldOffset(22)]	public s_keyboard_context_item item6;
        [FieldOffset(24)]	public s_keyboard_context_item item7;
        [FieldOffset(26)]	public s_keyboard_context_item item8;
        [FieldOffset(28)]	public s_keyboard_context_item item9;
        [FieldOffset(30)]	public s_keyboard_context_item item10;
        [FieldOffset(32)]	public s_keyboard_context_item item11;
        [FieldOffset(34)]	public s_keyboard_context_item item12;
        [FieldOffset(36)]	public s_keyboard_context_item item13;
        [FieldOffset(38)]	public s_keyboard_context_item item14;
        [FieldOffset(40)]	public s_keyboard_context_item item15;
        [FieldOffset(42)]	public s_keyboard_context_item item16;
        [FieldOffset(44)]	public s_keyboard_context_item item17;
        [FieldOffset(46)]	public s_keyboard_context_item item18;
        [FieldOffset(48)]	public s_keyboard_context_item item19;
        [FieldOffset(50)]	public s_keyboard_context_item item20;
        [FieldOffset(52)]	public s_keyboard_context_item item21;
        [FieldOffset(54)]	public s_keyboard_context_item item22;
        [FieldOffset(56)]	public s_keyboard_context_item item23;
        [FieldOffset(58)]	public s_keyboard_context_item item24;
        [FieldOffset(60)]	public s_keyboard_context_item item25;
        [FieldOffset(62)]	public s_keyboard_context_item item26;
        [FieldOffset(64)]	public s_keyboard_context_item item27;
        [FieldOffset(66)]	public s_keyboard_context_item item28;
        [FieldOffset(68)]	public s_keyboard_context_item item29;
        [FieldOffset(70)]	public s_keyboard_context_item item30;
        [FieldOffset(72)]	public s_keyboard_context_item item31;
        [FieldOffset(74)]	public s_keyboard_context_item item32;
        [FieldOffset(76)]	public s_keyboard_context_item item33;
        [FieldOffset(78)]	public s_keyboard_context_item item34;
        [FieldOffset(80)]	public s_keyboard_context_item item35;
        [FieldOffset(82)]	public s_keyboard_context_item item36;
        [FieldOffset(84)]	public s_keyboard_context_item item37;
        [FieldOffset(86)]	public s_keyboard_context_item item38;
        [FieldOffset(88)]	public s_keyboard_context_item item39;
        [FieldOffset(90)]	public s_keyboard_context_item item40;
        [FieldOffset(92)]	public s_keyboard_context_item item41;
        [FieldOffset(94)]	public s_keyboard_context_item item42;
        [FieldOffset(96)]	public s_keyboard_context_item item43;
        [FieldOffset(98)]	public s_keyboard_context_item item44;
        [FieldOffset(100)]	public s_keyboard_context_item item45;
        [FieldOffset(102)]	public s_keyboard_context_item item46;
        [FieldOffset(104)]	public s_keyboard_context_item item47;
        [FieldOffset(106)]	public s_keyboard_context_item item48;
        [FieldOffset(108)]	public s_keyboard_context_item item49;
        [FieldOffset(110)]	public s_keyboard_context_item item50;
        [FieldOffset(112)]	public s_keyboard_context_item item51;
        [FieldOffset(114)]	public s_keyboard_context_item item52;
        [FieldOffset(116)]	public s_keyboard_context_item item53;
        [FieldOffset(118)]	public s_keyboard_context_item item54;
        [FieldOffset(120)]	public s_keyboard_context_item item55;
        [FieldOffset(122)]	public s_keyboard_context_item item56;
        [FieldOffset(124)]	public s_keyboard_context_item item57;
        [FieldOffset(126)]	public s_keyboard_context_item item58;
        [FieldOffset(128)]	public s_keyboard_context_item item59;
        [FieldOffset(130)]	public s_keyboard_context_item item60;
        [FieldOffset(132)]	public s_keyboard_context_item item61;
        [FieldOffset(134)]	public s_keyboard_context_item item62;
        [FieldOffset(136)]	public s_keyboard_context_item item63;
        [FieldOffset(138)]	public s_keyboard_context_item item64;
        [FieldOffset(140)]	public s_keyboard_context_item item65;
        [FieldOffset(142)]	public s_keyboard_context_item item66;
        [FieldOffset(144)]	public s_keyboard_context_item item67;
        [FieldOffset(146)]	public s_keyboard_context_item item68;
        [FieldOffset(148)]	public s_keyboard_context_item item69;
        [FieldOffset(150)]	public s_keyboard_context_item item70;
        [FieldOffset(152)]	public s_keyboard_context_item item71;
        [FieldOffset(154)]	public s_keyboard_context_item item72;
        [FieldOffset(156)]	public s_keyboard_context_item item73;
        [FieldOffset(158)]	public s_keyboard_context_item item74;
        [FieldOffset(160)]	public s_keyboard_context_item item75;
        [FieldOffset(162)]	public s_keyboard_context_item item76;
        [FieldOffset(164)]	public s_keyboard_context_item item77;
        [FieldOffset(166)]	public s_keyboard_context_item item78;
    }
    /// <summary>
    /// Keeps the ten byte fields and all 78 items of C_keyboard_context_t in the same order, with
    /// each item as s_keyboard_context_item_serial.
    /// </summary>
    public struct C_keyboard_context_t_serial
    {
    	public UInt16 objectid ;
    	public Byte ownership ;
    	public Byte eventmode ;
    	public Byte numpad_ownership ;
    	public Byte navigator_ownership ;
    	public Byte telephony_ownership ;
    	public Byte softkeys_ownership ;
    	public Byte progkeys_ownership ;
    	public Byte alphakeys_ownership ;
    	public Byte numpad_eventmode ;
    	public Byte count ;
    	public s_keyboard_context_item_serial item1 ;
    	public s_keyboard_context_item_serial item2 ;
    	public s_keyboard_context_item_serial item3 ;
    	public s_keyboard_context_item_serial item4 ;
    	public s_keyboard_context_item_serial item5 ;
    	public s_keyboard_context_item_serial item6 ;
    	public s_keyboard_context_item_serial item7 ;
    	public s_keyboard_context_item_serial item8 ;
    	public s_keyboard_context_item_serial item9 ;
    	public s_keyboard_context_item_serial item10 ;
    	public s_keyboard_context_item_serial item11 ;
    	public s_keyboard_context_item_serial item12 ;
    	public s_keyboard_context_item_serial item13 ;
    	public s_keyboard_context_item_serial item14 ;
    	public s_keyboard_context_item_serial item15 ;
    	public s_keyboard_context_item_serial item16 ;
    	public s_keyboard_context_item_serial item17 ;
    	public s_keyboard_context_item_serial item18 ;
    	public s_keyboard_context_item_serial item19 ;
    	public s_keyboard_context_item_serial item20 ;
    	public s_keyboard_context_item_serial item21 ;
    	public s_keyboard_context_item_serial item22 ;
    	public s_keyboard_context_item_serial item23 ;
    	public s_keyboard_context_item_serial item24 ;
    	public s_keyboard_context_item_serial item25 ;
    	public s_keyboard_context_item_serial item26 ;
    	public s_keyboard_context_item_serial item27 ;
    	public s_keyboard_context_item_serial item28 ;
    	public s_keyboard_context_item_serial item29 ;
    	public s_keyboard_context_item_serial item30 ;
    	public s_keyboard_context_item_serial item31 ;
    	public s_keyboard_context_item_serial item32 ;
    	public s_keyboard_context_item_serial item33 ;
    	public s_keyboard_context_item_serial item34 ;
    	public s_keyboard_context_item_serial item35 ;
    	public s_keyboard_context_item_serial item36 ;
    	public s_keyboard_context_item_serial item37 ;
    	public s_keyboard_context_item_serial item38 ;
    	public s_keyboard_context_item_serial item39 ;
    	public s_keyboard_context_item_serial item40 ;
    	public s_keyboard_context_item_serial item41 ;
    	public s_keyboard_context_item_serial item42 ;
    	public s_keyboard_context_item_serial item43 ;
    	public s_keyboard_context_item_serial item44 ;
    	public s_keyboard_context_item_serial item45 ;
    	public s_keyboard_context_item_serial item46 ;
    	public s_keyboard_context_item_serial item47 ;
    	public s_keyboard_context_item_serial item48 ;
    	public s_keyboard_context_item_serial item49 ;
    	public s_keyboard_context_item_serial item50 ;
    	public s_keyboard_context_item_serial item51 ;
    	public s_keyboard_context_item_serial item52 ;
    	public s_keyboard_context_item_serial item53 ;
    	public s_keyboard_context_item_serial item54 ;
    	public s_keyboard_context_item_serial item55 ;
    	public s_keyboard_context_item_serial item56 ;
    	public s_keyboard_context_item_serial item57 ;
    	public s_keyboard_context_item_serial item58 ;
    	public s_keyboard_context_item_serial item59 ;
    	public s_keyboard_context_item_serial item60 ;
    	public s_keyboard_context_item_serial item61 ;
    	public s_keyboard_context_item_serial item62 ;
    	public s_keyboard_context_item_serial item63 ;
    	public s_keyboard_context_item_serial item64 ;
    	public s_keyboard_context_item_serial item65 ;
    	public s_keyboard_context_item_serial item66 ;
    	public s_keyboard_context_item_serial item67 ;
    	public s_keyboard_context_item_serial item68 ;
    	public s_keyboard_context_item_serial item69 ;
    	public s_keyboard_context_item_serial item70 ;
    	public s_keyboard_context_item_serial item71 ;
    	public s_keyboard_context_item_serial item72 ;
    	public s_keyboard_context_item_serial item73 ;
    	public s_keyboard_context_item_serial item74 ;
    	public s_keyboard_context_item_serial item75 ;
    	public s_keyboard_context_item_serial item76 ;
    	public s_keyboard_context_item_serial item77 ;
    	public s_keyboard_context_item_serial item78 ;
    }
    /// <summary>
    /// Explicit layout. objectid is at 0, onoff is a one-byte bool at 2 and count is at 3. Six
    /// items follow 2 bytes apart, item n at 2 + 2n, from 4 for item1 to 14 for item6.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)] public struct C_leds_t
    {
        [FieldOffset(0)]		public UInt16 objectid;
        /// <summary>
        /// Without U1 this bool would marshal as four bytes starting at 2 and cover the offsets of
        /// count at 3 and item1 at 4.
        /// </summary>
        [FieldOffset(2), MarshalAs(UnmanagedType.U1)] public bool onoff;
        [FieldOffset(3)]		public Byte count;
        [FieldOffset(4)]	public s_leds_item item1;
        [FieldOffset(6)]	public s_leds_item item2;
        [FieldOffset(8)]	public s_leds_item item3;
        [FieldOffset(10)]	public s_leds_item item4;
        [FieldOffset(12)]	public s_leds_item item5;
        [FieldOffset(14)]	public s_leds_item item6;
    }
}
