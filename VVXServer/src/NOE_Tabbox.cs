using System;
using System.Runtime.InteropServices;

namespace VVXServer
{
	/// <summary>
	/// NOE tabbox.
	/// </summary>
	// strongly typed struct
	[StructLayout(LayoutKind.Sequential)]
	public struct C_tabbox_t
	{
		/// <summary>
		/// Bytes 0 to 11 follow the header shared with the other boxes here; only bytes 12 to 14
		/// are tab-specific.
		/// </summary>
		public ushort objectid;
		public ushort anchorid;
		/// <summary>
		/// u8
		/// *< Object grid
		/// </summary>
		public byte grid;
		/// <summary>
		/// u8
		/// *< Tabbox x position
		/// </summary>
		public byte x;
		/// <summary>
		/// u8
		/// *< Tabbox y position
		/// </summary>
		public byte y;
		/// <summary>
		/// u8
		/// *< Tabbox width
		/// </summary>
		public byte w;
		/// <summary>
		/// u8
		/// *< Tabbox height
		/// </summary>
		public byte h;
		/// <summary>
		/// bool
		/// *< Tabbox visibility
		/// </summary>
		[MarshalAs( UnmanagedType.U1 )]
		public bool visible;
		/// <summary>
		/// u16
		/// *< Cycling function call-back period
		/// </summary>
		public ushort cycling_time;
		/// <summary>
		/// u8
		/// *< Tabbox font ID
		/// </summary>
		public byte fontid;
		/// <summary>
		/// u8
		/// *< Currently activated tab index
		/// </summary>
		public byte active;
		/// <summary>
		/// u8
		/// *< Tabs count (with visible tab)
		/// </summary>
		public byte count;
		/// <summary>
		/// Filler byte so tab1 starts at offset 16. Tabs then follow one s_tabbox_item apart, 12
		/// bytes in a 32-bit process: tab n is at 16 + (n - 1) * 12, tab16 at 196, and the record
		/// ends at byte 208 (400 with 8-byte pointers). All sixteen slots are always present
		/// whatever count holds, so a count above 16 has no slot to refer to.
		/// </summary>
		public byte padding_1;
		/// <summary>
		/// s_tabbox_item
		/// *< Tabs items to be shown
		/// </summary>
		public s_tabbox_item tab1;
		/// <summary>
		/// s_tabbox_item
		/// *< Tabs items to be shown
		/// </summary>
		public s_tabbox_item tab2;
		/// <summary>
		/// s_tabbox_item
		/// *< Tabs items to be shown
		/// </summary>
		public s_tabbox_item tab3;
		/// <summary>
		/// s_tabbox_item
		/// *< Tabs items to be shown
		/// </summary>
		public s_tabbox_item tab4;
		/// <summary>
		/// s_tabbox_item
		/// *< Tabs items to be shown
		/// </summary>
		public s_tabbox_item tab5;
		/// <summary>
		/// s_tabbox_item
		/// *< Tabs items to be shown
		/// </summary>
		public s_tabbox_item tab6;
		/// <summary>
		/// s_tabbox_item
		/// *< Tabs items to be shown
		/// </summary>
		public s_tabbox_item tab7;
		/// <summary>
		/// s_tabbox_item
		/// *< Tabs items to be shown
		/// </summary>
		public s_tabbox_item tab8;
		/// <summary>
		/// s_tabbox_item
		/// *< Tabs items to be shown
		/// </summary>
		public s_tabbox_item tab9;
		/// <summary>
		/// s_tabbox_item
		/// *< Tabs items to be shown
		/// </summary>
		public s_tabbox_item tab10;
		/// <summary>
		/// s_tabbox_item
		/// *< Tabs items to be shown
		/// </summary>
		public s_tabbox_item tab11;
		/// <summary>
		/// s_tabbox_item
		/// *< Tabs items to be shown
		/// </summary>
		public s_tabbox_item tab12;
		/// <summary>
		/// s_tabbox_item
		/// *< Tabs items to be shown
		/// </summary>
		public s_tabbox_item tab13;
		/// <summary>
		/// s_tabbox_item
		/// *< Tabs items to be shown
		/// </summary>
		public s_tabbox_item tab14;
		/// <summary>
		/// s_tabbox_item
		/// *< Tabs items to be shown
		/// </summary>
		public s_tabbox_item tab15;
		/// <summary>
		/// s_tabbox_item
		/// *< Tabs items to be shown
		/// </summary>
		public s_tabbox_item tab16;
	}

	/// <summary>
	/// Twin of C_tabbox_t using s_tabbox_item_serial for each tab. It has no explicit offsets and
	/// no MarshalAs on its bool, so its marshalled size is not tied to the 208 bytes above. Field
	/// names and order must be kept matching C_tabbox_t.
	/// </summary>
	public struct C_tabbox_t_serial
	{
		public ushort objectid ;
		public ushort anchorid ;
		/// <summary>
		/// u8
		/// *< Object grid
		/// </summary>
		public byte grid ;
		/// <summary>
		/// u8
		/// *< Tabbox x position
		/// </summary>
		public byte x ;
		/// <summary>
		/// u8
		/// *< Tabbox y position
		/// </summary>
		public byte y ;
		/// <summary>
		/// u8
		/// *< Tabbox width
		/// </summary>
		public byte w ;
		/// <summary>
		/// u8
		/// *< Tabbox height
		/// </summary>
		public byte h ;
		/// <summary>
		/// bool
		/// *< Tabbox visibility
		/// </summary>
		public bool visible ;
		/// <summary>
		/// u16
		/// *< Cycling function call-back period
		/// </summary>
		public ushort cycling_time ;
		/// <summary>
		/// u8
		/// *< Tabbox font ID
		/// </summary>
		public byte fontid ;
		/// <summary>
		/// u8
		/// *< Currently activated tab index
		/// </summary>
		public byte active ;
		/// <summary>
		/// u8
		/// *< Tabs count (with visible tab)
		/// </summary>
		public byte count ;
		/// <summary>
		/// Kept so the field list matches C_tabbox_t one for one.
		/// </summary>
		public byte padding_1 ;
		/// <summary>
		/// s_tabbox_item
		/// *< Tabs items to be shown
		/// </summary>
		public s_tabbox_item_serial tab1 ;
		/// <summary>
		/// s_tabbox_item
		/// *< Tabs items to be shown
		/// </summary>
		public s_tabbox_item_serial tab2 ;
		/// <summary>
		/// s_tabbox_item
		/// *< Tabs items to be shown
		/// </summary>
		public s_tabbox_item_serial tab3 ;
		/// <summary>
		/// s_tabbox_item
		/// *< Tabs items to be shown
		/// </summary>
		public s_tabbox_item_serial tab4 ;
		/// <summary>
		/// s_tabbox_item
		/// *< Tabs items to be shown
		/// </summary>
		public s_tabbox_item_serial tab5 ;
		/// <summary>
		/// s_tabbox_item
		/// *< Tabs items to be shown
		/// </summary>
		public s_tabbox_item_serial tab6 ;
		/// <summary>
		/// s_tabbox_item
		/// *< Tabs items to be shown
		/// </summary>
		public s_tabbox_item_serial tab7 ;
		/// <summary>
		/// s_tabbox_item
		/// *< Tabs items to be shown
		/// </summary>
		public s_tabbox_item_serial tab8 ;
		/// <summary>
		/// s_tabbox_item
		/// *< Tabs items to be shown
		/// </summary>
		public s_tabbox_item_serial tab9 ;
		/// <summary>
		/// s_tabbox_item
		/// *< Tabs items to be shown
		/// </summary>
		public s_tabbox_item_serial tab10 ;
		/// <summary>
		/// s_tabbox_item
		/// *< Tabs items to be shown
		/// </summary>
		public s_tabbox_item_serial tab11 ;
		/// <summary>
		/// s_tabbox_item
		/// *< Tabs items to be shown
		/// </summary>
		public s_tabbox_item_serial tab12 ;
		/// <summary>
		/// s_tabbox_item
		/// *< Tabs items to be shown
		/// </summary>
		public s_tabbox_item_serial tab13 ;
		/// <summary>
		/// s_tabbox_item
		/// *< Tabs items to be shown
		/// </summary>
		public s_tabbox_item_serial tab14 ;
		/// <summary>
		/// s_tabbox_item
		/// *< Tabs items to be shown
		/// </summary>
		public s_tabbox_item_serial tab15 ;
		/// <summary>
		/// s_tabbox_item
		/// *< Tabs items to be shown
		/// </summary>
		public s_tabbox_item_serial tab16 ;
	}
}
