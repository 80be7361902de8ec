using System;
using System.Runtime.InteropServices;

namespace VVXServer
{
	/// <summary>
	/// NOE listbox.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct C_listbox_t
	{
		/// <summary>
		/// u16
		/// *< Listbox object ID
		/// </summary>
		public ushort objectid;
		/// <summary>
		/// u16
		/// *< Listbox anchor object ID
		/// </summary>
		public ushort anchorid;
		/// <summary>
		/// u8
		/// *< Object grid
		/// </summary>
		public byte grid;
		/// <summary>
		/// u8
		/// *< Listbox x position
		/// </summary>
		public byte x;
		/// <summary>
		/// u8
		/// *< Listbox y position
		/// </summary>
		public byte y;
		/// <summary>
		/// u8
		/// *< Listbox width
		/// </summary>
		public byte w;
		/// <summary>
		/// u8
		/// *< Listbox height
		/// </summary>
		public byte h;
		/// <summary>
		/// bool
		/// *< Listbox visibility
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
		/// *< List font ID
		/// </summary>
		public byte fontid;
		/// <summary>
		/// u8
		/// *< Text horizontal alignment
		/// </summary>
		public byte halign;
		/// <summary>
		/// u8
		/// *< Text vertical alignment
		/// </summary>
		public byte valign;
		/// <summary>
		/// u8
		/// *< Selecting mode
		/// </summary>
		public byte mode;
		/// <summary>
		/// u8
		/// *< Active item ID (0 is for no selected item)
		/// </summary>
		public byte active;
		/// <summary>
		/// bool
		/// *< Event item showing (activated when used as call log list)
		/// </summary>
		[MarshalAs( UnmanagedType.U1 )]
		public bool showevent;
		/// <summary>
		/// bool
		/// *< Active item showing (activated when used as call log list)
		/// </summary>
		[MarshalAs( UnmanagedType.U1 )]
		public bool showactive;
		/// <summary>
		/// bool
		/// *< Circular list mode
		/// </summary>
		[MarshalAs( UnmanagedType.U1 )]
		public bool circular;
		/// <summary>
		/// u8
		/// *< Real items number of present items
		/// </summary>
		public byte realcount;
		/// <summary>
		/// u8
		/// *< List scrolling start position
		/// </summary>
		public byte start;
		/// <summary>
		/// u8
		/// *< Items count to be shown
		/// </summary>
		public byte count;
		/// <summary>
		/// u8
		/// *< Border size
		/// </summary>
		public byte border;
		/// <summary>
		/// bool
		/// *< Disable item long press
		/// </summary>
		[MarshalAs( UnmanagedType.U1 )]
		public bool disablelongpress;
		/// <summary>
		/// Bytes 25 to 27 are filler so the first item starts at offset 28, a multiple of four.
		/// Removing or resizing either padding field shifts every item offset below it.
		/// </summary>
		public byte padding_1 ;
		/// <summary>
		/// The items that follow sit one s_listbox_item apart, 16 bytes in a 32-bit process: item n
		/// is at 28 + (n - 1) * 16, item32 at 524, and the record ends at byte 540 (1056 with
		/// 8-byte pointers). All 32 slots are always carried, whatever realcount or count hold, so a
		/// list longer than 32 has no slot to go in.
		/// </summary>
		public short padding_2 ;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item item1;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item item2;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item item3;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item item4;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item item5;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item item6;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item item7;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item item8;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item item9;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item item10;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item item11;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item item12;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item item13;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item item14;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item item15;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item item16;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item item17;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item item18;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item item19;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item item20;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item item21;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item item22;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item item23;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item item24;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item item25;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item item26;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item item27;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item item28;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item item29;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item item30;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item item31;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item item32;
	}

	/// <summary>
	/// Field-for-field twin of C_listbox_t, using s_listbox_item_serial for each item. It has no
	/// explicit offsets and no MarshalAs on its bools, so its marshalled layout is not tied to the
	/// offsets above; by default each bool would marshal as four bytes. Keep names and order in
	/// step with C_listbox_t when either changes.
	/// </summary>
	public struct C_listbox_t_serial
	{
		/// <summary>
		/// u16
		/// *< Listbox object ID
		/// </summary>
		public ushort objectid ;
		/// <summary>
		/// u16
		/// *< Listbox anchor object ID
		/// </summary>
		public ushort anchorid ;
		/// <summary>
		/// u8
		/// *< Object grid
		/// </summary>
		public byte grid ;
		/// <summary>
		/// u8
		/// *< Listbox x position
		/// </summary>
		public byte x ;
		/// <summary>
		/// u8
		/// *< Listbox y position
		/// </summary>
		public byte y ;
		/// <summary>
		/// u8
		/// *< Listbox width
		/// </summary>
		public byte w ;
		/// <summary>
		/// u8
		/// *< Listbox height
		/// </summary>
		public byte h ;
		/// <summary>
		/// bool
		/// *< Listbox visibility
		/// </summary>
		public bool visible ;
		/// <summary>
		/// u16
		/// *< Cycling function call-back period
		/// </summary>
		public ushort cycling_time ;
		/// <summary>
		/// u8
		/// *< List font ID
		/// </summary>
		public byte fontid ;
		/// <summary>
		/// u8
		/// *< Text horizontal alignment
		/// </summary>
		public byte halign ;
		/// <summary>
		/// u8
		/// *< Text vertical alignment
		/// </summary>
		public byte valign ;
		/// <summary>
		/// u8
		/// *< Selecting mode
		/// </summary>
		public byte mode ;
		/// <summary>
		/// u8
		/// *< Active item ID (0 is for no selected item)
		/// </summary>
		public byte active ;
		/// <summary>
		/// bool
		/// *< Event item showing (activated when used as call log list)
		/// </summary>
		public bool showevent ;
		/// <summary>
		/// bool
		/// *< Active item showing (activated when used as call log list)
		/// </summary>
		public bool showactive ;
		/// <summary>
		/// bool
		/// *< Circular list mode
		/// </summary>
		public bool circular ;
		/// <summary>
		/// u8
		/// *< Real items number of present items
		/// </summary>
		public byte realcount ;
		/// <summary>
		/// u8
		/// *< List scrolling start position
		/// </summary>
		public byte start ;
		/// <summary>
		/// u8
		/// *< Items count to be shown
		/// </summary>
		public byte count ;
		/// <summary>
		/// u8
		/// *< Border size
		/// </summary>
		public byte border ;
		/// <summary>
		/// bool
		/// *< Disable item long press
		/// </summary>
		public bool disablelongpress ;
		/// <summary>
		/// Padding is kept here too so the field list matches C_listbox_t one for one, even though
		/// no offsets are enforced.
		/// </summary>
		public byte padding_1 ;
		/// <summary>
		/// Thirty-two items follow as in the explicit struct; changing the count or order must be
		/// done in both.
		/// </summary>
		public short padding_2 ;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item_serial item1 ;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item_serial item2 ;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item_serial item3 ;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item_serial item4 ;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item_serial item5 ;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item_serial item6 ;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item_serial item7 ;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item_serial item8 ;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item_serial item9 ;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item_serial item10 ;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item_serial item11 ;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item_serial item12 ;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item_serial item13 ;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item_serial item14 ;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item_serial item15 ;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item_serial item16 ;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item_serial item17 ;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item_serial item18 ;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item_serial item19 ;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item_serial item20 ;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item_serial item21 ;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item_serial item22 ;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item_serial item23 ;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item_serial item24 ;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item_serial item25 ;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item_serial item26 ;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item_serial item27 ;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item_serial item28 ;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item_serial item29 ;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item_serial item30 ;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item_serial item31 ;
		/// <summary>
		/// s_listbox_item
		/// *< List items
		/// </summary>
		public s_listbox_item_serial item32 ;
	}
}
