using System;
using System.Runtime.InteropServices;

namespace VVXServer
{
	/// <summary>
	/// NOE timerbox.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct C_timerbox_t
	{
		public ushort objectid;
		public ushort anchorid;
		/// <summary>
		/// u8
		/// *< Object grid
		/// </summary>
		public byte grid;
		/// <summary>
		/// u8
		/// *< Timerbox x position
		/// </summary>
		public byte x;
		/// <summary>
		/// u8
		/// *< Timerbox y position
		/// </summary>
		public byte y;
		/// <summary>
		/// u8
		/// *< Timerbox width
		/// </summary>
		public byte w;
		/// <summary>
		/// u8
		/// *< Timerbox height
		/// </summary>
		public byte h;
		/// <summary>
		/// bool
		/// *< Timerbox visibility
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
		/// *< Timerbox icon ID
		/// </summary>
		public ushort icon;
		/// <summary>
		/// Filler so label starts at offset 20 in a 32-bit process (24 with 8-byte pointers).
		/// </summary>
		public ushort paddig2;
		/// <summary>
		/// u32
		/// *< Pointer to timerbox label
		/// </summary>
		public IntPtr label;
		/// <summary>
		/// u8
		/// *< Timerbox stopped/started state
		/// </summary>
		public byte state;
		/// <summary>
		/// u8
		/// *< Timerbox increasing/dicreasing state
		/// </summary>
		public byte incdec;
		/// <summary>
		/// Two filler bytes after state and incdec so format starts at offset 28, a four-byte
		/// boundary.
		/// </summary>
		public ushort paddig3;
		/// <summary>
		/// u32
		/// *< Timerbox format string
		/// </summary>
		public IntPtr format;
		/// <summary>
		/// u8
		/// *< Timerbox mode
		/// </summary>
		public byte mode;
		/// <summary>
		/// u8
		/// *< not used yet
		/// </summary>
		public byte paddig4;
		/// <summary>
		/// u16
		/// *< not used yet
		/// </summary>
		public ushort paddig5;
		/// <summary>
		/// value is signed while value_notify is unsigned; with 32-bit pointers the record ends at
		/// byte 44, with 8-byte pointers at 64.
		/// </summary>
		public int value;
		public uint value_notify;
	}

	/// <summary>
	/// Same fields and order as C_timerbox_t with label and format as managed strings. No offsets
	/// are fixed, so its marshalled form is not the 44-byte layout above.
	/// </summary>
	public struct C_timerbox_t_serial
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
		/// *< Timerbox x position
		/// </summary>
		public byte x ;
		/// <summary>
		/// u8
		/// *< Timerbox y position
		/// </summary>
		public byte y ;
		/// <summary>
		/// u8
		/// *< Timerbox width
		/// </summary>
		public byte w ;
		/// <summary>
		/// u8
		/// *< Timerbox height
		/// </summary>
		public byte h ;
		/// <summary>
		/// bool
		/// *< Timerbox visibility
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
		/// *< Timerbox icon ID
		/// </summary>
		public ushort icon ;
		public ushort paddig2 ;
		/// <summary>
		/// u32
		/// *< Pointer to timerbox label
		/// </summary>
		public string label ;
		/// <summary>
		/// u8
		/// *< Timerbox stopped/started state
		/// </summary>
		public byte state ;
		/// <summary>
		/// u8
		/// *< Timerbox increasing/dicreasing state
		/// </summary>
		public byte incdec ;
		public ushort paddig3 ;
		/// <summary>
		/// u32
		/// *< Timerbox format string
		/// </summary>
		public string format ;
		/// <summary>
		/// u8
		/// *< Timerbox mode
		/// </summary>
		public byte mode ;
		/// <summary>
		/// u8
		/// *< not used yet
		/// </summary>
		public byte paddig4 ;
		/// <summary>
		/// u16
		/// *< not used yet
		/// </summary>
		public ushort paddig5 ;
		public int value ;
		public uint value_notify ;
	}
}
