/*
 * Declares structs whose field order and sizes copy fixed memory images of UI boxes, so each can
 * be marshalled to or from unmanaged memory byte for byte. C_AOMVbox_t, C_actionbox_t and
 * C_actionlistbox_t open with the same 12-byte header (ids at 0 and 2, grid and geometry at 4–8,
 * visible at 9, cycling_time at 10), while C_AOMV_t has only a 4-byte header ahead of its items.
 * Items are written out as numbered fields, so adding, removing or reordering any field shifts
 * every later offset.
 */
namespace AlsaVo
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Memory image of an item box: a 4-byte header, then 72 items at the size of s_AOMV_item: 16
    /// bytes in a 32-bit process, so item72 starts at 4 + 71 × 16 = 1140, and 24 with 8-byte
    /// pointers.
    /// </summary>
    [StructLayout( LayoutKind.Sequential )]
    public struct C_AOMV_t
    {
        public ushort objectid;
        /// <summary>
        /// A single byte at offset 2; the struct does not tie its value to the 72 item slots it
        /// declares.
        /// </summary>
        public byte count;
        /// <summary>
        /// Fills offset 3 so item1 starts at 4, where the summary's offsets begin.
        /// </summary>
        public byte padding_1;
        public s_AOMV_item item1;
        /// <summary>
        /// Each later item follows at the size of s_AOMV_item.
        /// </summary>
        public s_AOMV_item item2;
        public s_AOMV_item item3;
        public s_AOMV_item item4;
        public s_AOMV_item item5;
        public s_AOMV_item item6;
        public s_AOMV_item item7;
        public s_AOMV_item item8;
        public s_AOMV_item item9;
        public s_AOMV_item item10;
        public s_AOMV_item item11;
        public s_AOMV_item item12;
        public s_AOMV_item item13;
        public s_AOMV_item item14;
        public s_AOMV_item item15;
        public s_AOMV_item item16;
        public s_AOMV_item item17;
        public s_AOMV_item item18;
        public s_AOMV_item item19;
        public s_AOMV_item item20;
        public s_AOMV_item item21;
        public s_AOMV_item item22;
        public s_AOMV_item item23;
        public s_AOMV_item item24;
        public s_AOMV_item item25;
        public s_AOMV_item item26;
        public s_AOMV_item item27;
        public s_AOMV_item item28;
        public s_AOMV_item item29;
        public s_AOMV_item item30;
        public s_AOMV_item item31;
        public s_AOMV_item item32;
        public s_AOMV_item item33;
        public s_AOMV_item item34;
        public s_AOMV_item item35;
        public s_AOMV_item item36;
        public s_AOMV_item item37;
        public s_AOMV_item item38;
        public s_AOMV_item item39;
        public s_AOMV_item item40;
        public s_AOMV_item item41;
        public s_AOMV_item item42;
        public s_AOMV_item item43;
        public s_AOMV_item item44;
        public s_AOMV_item item45;
        public s_AOMV_item item46;
        public s_AOMV_item item47;
        public s_AOMV_item item48;
        public s_AOMV_item item49;
        public s_AOMV_item item50;
        public s_AOMV_item item51;
        public s_AOMV_item item52;
        public s_AOMV_item item53;
        public s_AOMV_item item54;
        public s_AOMV_item item55;
        public s_AOMV_item item56;
        public s_AOMV_item item57;
        public s_AOMV_item item58;
        public s_AOMV_item item59;
        public s_AOMV_item item60;
        public s_AOMV_item item61;
        public s_AOMV_item item62;
        public s_AOMV_item item63;
        public s_AOMV_item item64;
        public s_AOMV_item item65;
        public s_AOMV_item item66;
        public s_AOMV_item item67;
        public s_AOMV_item item68;
        public s_AOMV_item item69;
        public s_AOMV_item item70;
        public s_AOMV_item item71;
        /// <summary>
        /// The struct ends after this slot: 1140 + 16 = 1156 bytes in a 32-bit process.
        /// </summary>
        public s_AOMV_item item72;
    }

    /// <summary>
    /// Explicit offsets pin each field where the sequential header of the other boxes puts it. With
    /// no pointers here, the layout is the same in 32- and 64-bit processes.
    /// </summary>
    [StructLayout( LayoutKind.Explicit )]
    public struct C_AOMVbox_t
    {
        [FieldOffset( 0 )]
        public ushort objectid;
        [FieldOffset( 2 )]
        public ushort anchorid;
        [FieldOffset( 4 )]
        public byte grid;
        [FieldOffset( 5 )]
        public byte x;
        [FieldOffset( 6 )]
        public byte y;
        [FieldOffset( 7 )]
        public byte w;
        [FieldOffset( 8 )]
        public byte h;
        /// <summary>
        /// U1 marshals the bool as one byte. The default for bool is a 4-byte Win32 BOOL, which
        /// would overlap cycling_time at 10 and page_active at 12.
        /// </summary>
        [FieldOffset( 9 )]
        [MarshalAs( UnmanagedType.U1 )]
        public bool visible;
        [FieldOffset( 10 )]
        public ushort cycling_time;
        [FieldOffset( 12 )]
        public byte page_active;
    }

    [StructLayout( LayoutKind.Sequential )]
    public struct C_actionbox_t
    {
        public ushort objectid;
        public ushort anchorid;
        public byte grid;
        public byte x;
        public byte y;
        public byte w;
        public byte h;
        /// <summary>
        /// As in C_AOMVbox_t, one byte keeps cycling_time at 10. A 4-byte BOOL would shift every
        /// later field.
        /// </summary>
        [MarshalAs( UnmanagedType.U1 )]
        public bool visible;
        public ushort cycling_time;
        public byte fontid;
        public byte padding_1;
        /// <summary>
        /// Icon at 14 ends a 16-byte fixed part, so label starts on a 4- or 8-byte boundary without
        /// inserted padding.
        /// </summary>
        public ushort icon;
        /// <summary>
        /// label and value each take a pointer: value is at 20 in a 32-bit process, at 24 with
        /// 8-byte pointers.
        /// </summary>
        public IntPtr label;
        public IntPtr value;
        /// <summary>
        /// Follows value: at 24 in a 32-bit process and at 32 with 8-byte pointers. Trailing
        /// padding then rounds the struct to 28 or 40 bytes.
        /// </summary>
        public byte ownership;
    }

    /// <summary>
    /// Same 12-byte header, list settings up to offset 23, then 16 items at the size of
    /// s_actionlistbox_item: 12 bytes in a 32-bit process (item16 at 24 + 15 × 12 = 204), 24 with
    /// 8-byte pointers.
    /// </summary>
    [StructLayout( LayoutKind.Sequential )]
    public struct C_actionlistbox_t
    {
        public ushort objectid;
        public ushort anchorid;
        public byte grid;
        public byte x;
        public byte y;
        public byte w;
        public byte h;
        [MarshalAs( UnmanagedType.U1 )]
        public bool visible;
        public ushort cycling_time;
        public byte fontid;
        public byte active;
        public byte count;
        public byte border;
        public byte mode;
        /// <summary>
        /// With padding_2, fills bytes 17–19 so timeout sits 4-aligned at 20 and the list settings
        /// end at 23.
        /// </summary>
        public byte padding_1;
        public ushort padding_2;
        public int timeout;
        /// <summary>
        /// At 24 in both process widths, since 24 is already 8-aligned.
        /// </summary>
        public s_actionlistbox_item item1;
        /// <summary>
        /// Each later item follows at the size of s_actionlistbox_item.
        /// </summary>
        public s_actionlistbox_item item2;
        public s_actionlistbox_item item3;
        public s_actionlistbox_item item4;
        public s_actionlistbox_item item5;
        public s_actionlistbox_item item6;
        public s_actionlistbox_item item7;
        public s_actionlistbox_item item8;
        public s_actionlistbox_item item9;
        public s_actionlistbox_item item10;
        public s_actionlistbox_item item11;
        public s_actionlistbox_item item12;
        public s_actionlistbox_item item13;
        public s_actionlistbox_item item14;
        public s_actionlistbox_item item15;
        /// <summary>
        /// Last of the 16 slots: in a 32-bit process the struct ends at 204 + 12 = 216 bytes.
        /// </summary>
        public s_actionlistbox_item item16;
    }
}
