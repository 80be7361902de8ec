using System;
using System.Runtime.InteropServices;

namespace VVXServer
{
	/// <summary>
	/// NOE sliderbar.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct C_sliderbar_t
	{
		/// <summary>
		/// Object id, anchor id, grid and position use the same offsets 0 to 6 as the listbox,
		/// textbox and timerbox records.
		/// </summary>
		public ushort objectid;
		public ushort anchorid;
		public byte grid;
		public byte x;
		public byte y;
		/// <summary>
		/// u8
		/// *< Sliderbar width
		/// </summary>
		public byte w;
		/// <summary>
		/// u8
		/// *< Sliderbar height
		/// </summary>
		public byte h;
		/// <summary>
		/// bool
		/// *< Sliderbar visibility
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
		/// *< Text font ID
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
		/// Filler so icon starts at offset 16.
		/// </summary>
		public byte paddig1;
		/// <summary>
		/// u16
		/// *< Sliderbar icon ID
		/// </summary>
		public ushort icon;
		/// <summary>
		/// Filler so label starts at offset 20 in a 32-bit process; the next field follows the
		/// pointer, at 24 there and at 32 with 8-byte pointers.
		/// </summary>
		public ushort paddig2;
		/// <summary>
		/// u32
		/// *< Pointer to sliderbar label
		/// </summary>
		public IntPtr label;
		/// <summary>
		/// u32
		/// *< Sliderbar value
		/// </summary>
		public int value;
		/// <summary>
		/// min and max are signed, so ranges below zero can be expressed; incdec at 36 and border
		/// at 37 end the record.
		/// </summary>
		public int min;
		public int max;
		public byte incdec;
		/// <summary>
		/// u8
		/// *< Border size
		/// </summary>
		public byte border;
	}
	
	/// <summary>
	/// Same fields and order as C_sliderbar_t, but label is a managed string instead of a pointer,
	/// and no offsets are fixed.
	/// </summary>
	public struct C_sliderbar_t_serial
	{
		public ushort objectid ;
		public ushort anchorid ;
		public byte grid ;
		public byte x ;
		public byte y ;
		/// <summary>
		/// u8
		/// *< Sliderbar width
		/// </summary>
		public byte w ;
		/// <summary>
		/// u8
		/// *< Sliderbar height
		/// </summary>
		public byte h ;
		/// <summary>
		/// bool
		/// *< Sliderbar visibility
		/// </summary>
		public bool visible ;
		/// <summary>
		/// u16
		/// *< Cycling function call-back period
		/// </summary>
		public ushort cycling_time ;
		/// <summary>
		/// u8
		/// *< Text font ID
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
		public byte paddig1 ;
		/// <summary>
		/// u16
		/// *< Sliderbar icon ID
		/// </summary>
		public ushort icon ;
		public ushort paddig2 ;
		/// <summary>
		/// u32
		/// *< Pointer to sliderbar label
		/// </summary>
		public string label ;
		/// <summary>
		/// u32
		/// *< Sliderbar value
		/// </summary>
		public int value ;
		public int min ;
		public int max ;
		public byte incdec ;
		/// <summary>
		/// u8
		/// *< Border size
		/// </summary>
		public byte border ;
	}
}
