namespace AlsaVo
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Fixed memory image of an item box: a 4-byte header, then 72 items at a 16-byte stride.
    /// Offsets must match the native side byte for byte; for example, item72 starts at 4 + 71 × 16
    /// = 1140.
    /// </summary>
    [StructLayout( LayoutKind.Explicit )]
    public struct C_AOMV_t
    {
        [FieldOffset( 0 )]
        public ushort objectid;
        [FieldOffset( 2 )]
        public byte count;
        /// <summary>
        /// Fills byte 3 so that item1 begins at offset 4.
        /// </summary>
        [FieldOffset( 3 )]
        public byte padding_1;
        [FieldOffset( 4 )]
        public s_AOMV_item item1;
        /// <summary>
        /// Each later offset adds 16, so s_AOMV_item must marshal to at most 16 bytes, or
        /// neighboring items overlap.
        /// </summary>
        [FieldOffset( (4 + (1 * 16)) )]
        public s_AOMV_item item2;
        [FieldOffset( (4 + (2 * 16)) )]
        public s_AOMV_item item3;
        [FieldOffset( (4 + (3 * 16)) )]
        public s_AOMV_item item4;
        [FieldOffset( (4 + (4 * 16)) )]
        public s_AOMV_item item5;
        [FieldOffset( (4 + (5 * 16)) )]
        public s_AOMV_item item6;
        [FieldOffset( (4 + (6 * 16)) )]
        public s_AOMV_item item7;
        [FieldOffset( (4 + (7 * 16)) )]
        public s_AOMV_item item8;
        [FieldOffset( (4 + (8 * 16)) )]
        public s_AOMV_item item9;
        [FieldOffset( (4 + (9 * 16)) )]
        public s_AOMV_item item10;
        [FieldOffset( (4 + (10 * 16)) )]
        public s_AOMV_item item11;
        [FieldOffset( (4 + (11 * 16)) )]
        public s_AOMV_item item12;
        [FieldOffset( (4 + (12 * 16)) )]
        public s_AOMV_item item13;
        [FieldOffset( (4 + (13 * 16)) )]
        public s_AOMV_item item14;
        [FieldOffset( (4 + (14 * 16)) )]
        public s_AOMV_item item15;
        [FieldOffset( (4 + (15 * 16)) )]
        public s_AOMV_item item16;
        [FieldOffset( (4 + (16 * 16)) )]
        public s_AOMV_item item17;
        [FieldOffset( (4 + (17 * 16)) )]
        public s_AOMV_item item18;
        [FieldOffset( (4 + (18 * 16)) )]
        public s_AOMV_item item19;
        [FieldOffset( (4 + (19 * 16)) )]
        public s_AOMV_item item20;
        [FieldOffset( (4 + (20 * 16)) )]
        public s_AOMV_item item21;
        [FieldOffset( (4 + (21 * 16)) )]
        public s_AOMV_item item22;
        [FieldOffset( (4 + (22 * 16)) )]
        public s_AOMV_item item23;
        [FieldOffset( (4 + (23 * 16)) )]
        public s_AOMV_item item24;
        [FieldOffset( (4 + (24 * 16)) )]
        public s_AOMV_item item25;
        [FieldOffset( (4 + (25 * 16)) )]
        public s_AOMV_item item26;
        [FieldOffset( (4 + (26 * 16)) )]
        public s_AOMV_item item27;
        [FieldOffset( (4 + (27 * 16)) )]
        public s_AOMV_item item28;
        [FieldOffset( (4 + (28 * 16)) )]
        public s_AOMV_item item29;
        [FieldOffset( (4 + (29 * 16)) )]
        public s_AOMV_item item30;
        [FieldOffset( (4 + (30 * 16)) )]
        public s_AOMV_item item31;
        [FieldOffset( (4 + (31 * 16)) )]
        public s_AOMV_item item32;
        [FieldOffset( (4 + (32 * 16)) )]
        public s_AOMV_item item33;
        [FieldOffset( (4 + (33 * 16)) )]
        public s_AOMV_item item34;
        [FieldOffset( (4 + (34 * 16)) )]
        public s_AOMV_item item35;
        [FieldOffset( (4 + (35 * 16)) )]
        public s_AOMV_item item36;
        [FieldOffset( (4 + (36 * 16)) )]
        public s_AOMV_item item37;
        [FieldOffset( (4 + (37 * 16)) )]
        public s_AOMV_item item38;
        [FieldOffset( (4 + (38 * 16)) )]
        public s_AOMV_item item39;
        [FieldOffset( (4 + (39 * 16)) )]
        public s_AOMV_item item40;
        [FieldOffset( (4 + (40 * 16)) )]
        public s_AOMV_item item41;
        [FieldOffset( (4 + (41 * 16)) )]
        public s_AOMV_item item42;
        [FieldOffset( (4 + (42 * 16)) )]
        public s_AOMV_item item43;
        [FieldOffset( (4 + (43 * 16)) )]
        public s_AOMV_item item44;
        [FieldOffset( (4 + (44 * 16)) )]
        public s_AOMV_item item45;
        [FieldOffset( (4 + (45 * 16)) )]
        public s_AOMV_item item46;
        [FieldOffset( (4 + (46 * 16)) )]
        public s_AOMV_item item47;
        [FieldOffset( (4 + (47 * 16)) )]
        public s_AOMV_item item48;
        [FieldOffset( (4 + (48 * 16)) )]
        public s_AOMV_item item49;
        [FieldOffset( (4 + (49 * 16)) )]
        public s_AOMV_item item50;
        [FieldOffset( (4 + (50 * 16)) )]
        public s_AOMV_item item51;
        [FieldOffset( (4 + (51 * 16)) )]
        public s_AOMV_item item52;
        [FieldOffset( (4 + (52 * 16)) )]
        public s_AOMV_item item53;
        [FieldOffset( (4 + (53 * 16)) )]
        public s_AOMV_item item54;
        [FieldOffset( (4 + (54 * 16)) )]
        public s_AOMV_item item55;
        [FieldOffset( (4 + (55 * 16)) )]
        public s_AOMV_item item56;
        [FieldOffset( (4 + (56 * 16)) )]
        public s_AOMV_item item57;
        [FieldOffset( (4 + (57 * 16)) )]
        public s_AOMV_item item58;
        [FieldOffset( (4 + (58 * 16)) )]
        public s_AOMV_item item59;
        [FieldOffset( (4 + (59 * 16)) )]
        public s_AOMV_item item60;
        [FieldOffset( (4 + (60 * 16)) )]
        public s_AOMV_item item61;
        [FieldOffset( (4 + (61 * 16)) )]
        public s_AOMV_item item62;
        [FieldOffset( (4 + (62 * 16)) )]
        public s_AOMV_item item63;
        [FieldOffset( (4 + (63 * 16)) )]
        public s_AOMV_item item64;
        [FieldOffset( (4 + (64 * 16)) )]
        public s_AOMV_item item65;
        [FieldOffset( (4 + (65 * 16)) )]
        public s_AOMV_item item66;
        [FieldOffset( (4 + (66 * 16)) )]
        public s_AOMV_item item67;
        [FieldOffset( (4 + (67 * 16)) )]
        public s_AOMV_item item68;
        [FieldOffset( (4 + (68 * 16)) )]
        public s_AOMV_item item69;
        [FieldOffset( (4 + (69 * 16)) )]
        public s_AOMV_item item70;
        [FieldOffset( (4 + (70 * 16)) )]
        public s_AOMV_item item71;
        [FieldOffset( (4 + (71 * 16)) )]
        public s_AOMV_item item72;
    }

    /// <summary>
    /// The first 12 bytes form the header repeated in every box struct below. Keep those offsets
    /// identical across all of them.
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
        /// U1 makes the bool a single byte. The default marshaling as a 4-byte BOOL would spill
        /// into cycling_time at offset 10.
        /// </summary>
        [FieldOffset( 9 )]
        [MarshalAs( UnmanagedType.U1 )]
        public bool visible;
        /// <summary>
        /// The even offset keeps this ushort 2-byte aligned.
        /// </summary>
        [FieldOffset( 10 )]
        public ushort cycling_time;
        [FieldOffset( 12 )]
        public byte page_active;
    }

    /// <summary>
    /// Starts with the same 12-byte header as C_AOMVbox_t, then action-specific fields.
    /// </summary>
    [StructLayout( LayoutKind.Explicit )]
    public struct C_actionbox_t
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
        /// Same one-byte bool rule as in C_AOMVbox_t.
        /// </summary>
        [FieldOffset( 9 )]
        [MarshalAs( UnmanagedType.U1 )]
        public bool visible;
        [FieldOffset( 10 )]
        public ushort cycling_time;
        [FieldOffset( 12 )]
        public byte fontid;
        /// <summary>
        /// Pads byte 13 so that icon lands on the even offset 14.
        /// </summary>
        [FieldOffset( 13 )]
        public byte padding_1;
        [FieldOffset( 14 )]
        public ushort icon;
        /// <summary>
        /// label and value are only 4 bytes apart, so this layout holds only when IntPtr is 4
        /// bytes, as in a 32-bit process. With 8-byte pointers, label would overlap value.
        /// </summary>
        [FieldOffset( 16 )]
        public IntPtr label;
        [FieldOffset( 20 )]
        public IntPtr value;
        [FieldOffset( 24 )]
        public byte ownership;
    }

    /// <summary>
    /// Same 12-byte header, list settings up to offset 23, then 16 items at a 12-byte stride. For
    /// example, item16 starts at 24 + 15 × 12 = 204.
    /// </summary>
    [StructLayout( LayoutKind.Explicit )]
    public struct C_actionlistbox_t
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
        /// Same one-byte bool rule as in C_AOMVbox_t.
        /// </summary>
        [FieldOffset( 9 )]
        [MarshalAs( UnmanagedType.U1 )]
        public bool visible;
        [FieldOffset( 10 )]
        public ushort cycling_time;
        [FieldOffset( 12 )]
        public byte fontid;
        [FieldOffset( 13 )]
        public byte active;
        [FieldOffset( 14 )]
        public byte count;
        [FieldOffset( 15 )]
        public byte border;
        [FieldOffset( 16 )]
        public byte mode;
        /// <summary>
        /// padding_1 and padding_2 fill bytes 17 to 19 so that timeout sits on the 4-byte boundary
        /// at 20.
        /// </summary>
        [FieldOffset( 17 )]
        public byte padding_1;
        [FieldOffset( 18 )]
        public ushort padding_2;
        [FieldOffset( 20 )]
        public int timeout;
        [FieldOffset( 24 )]
        public s_actionlistbox_item item1;
        /// <summary>
        /// Each later offset adds 12, so s_actionlistbox_item must marshal to at most 12 bytes, or
        /// neighboring items overlap.
        /// </summary>
        [FieldOffset( 24 + (1 * 12) )]
        public s_actionlistbox_item item2;
        [FieldOffset( 24 + (2 * 12) )]
        public s_actionlistbox_item item3;
        [FieldOffset( 24 + (3 * 12) )]
        public s_actionlistbox_item item4;
        [FieldOffset( 24 + (4 * 12) )]
        public s_actionlistbox_item item5;
        [FieldOffset( 24 + (5 * 12) )]
        public s_actionlistbox_item item6;
        [FieldOffset( 24 + (6 * 12) )]
        public s_actionlistbox_item item7;
        [FieldOffset( 24 + (7 * 12) )]
        public s_actionlistbox_item item8;
        [FieldOffset( 24 + (8 * 12) )]
        public s_actionlistbox_item item9;
        [FieldOffset( 24 + (9 * 12) )]
        public s_actionlistbox_item item10;
        [FieldOffset( 24 + (10 * 12) )]
        public s_actionlistbox_item item11;
        [FieldOffset( 24 + (11 * 12) )]
        public s_actionlistbox_item item12;
        [FieldOffset( 24 + (12 * 12) )]
        public s_actionlistbox_item item13;
        [FieldOffset( 24 + (13 * 12) )]
        public s_actionlistbox_item item14;
        [FieldOffset( 24 + (14 * 12) )]
        public s_actionlistbox_item item15;
        [FieldOffset( 24 + (15 * 12) )]
        public s_actionlistbox_item item16;
    }
}
