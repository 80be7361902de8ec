using System;
using System.Runtime.InteropServices; 


namespace VVXServer
{
	/// <summary>
	/// NOE screen.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct C_screen_t
	{
		/// <summary>
		/// *< Screen handler
		/// </summary>
		[FieldOffset (0)]public ushort objectid;
		/// <summary>
		/// u16
		/// *< Screen anchor object ID
		/// </summary>
		[FieldOffset (2)]public ushort anchorid;
		/// <summary>
		/// u8
		/// *< Object grid
		/// </summary>
		[FieldOffset (4)]public byte grid;
		/// <summary>
		/// u8
		/// *< Screen x position
		/// </summary>
		[FieldOffset (5)]public byte x;
		/// <summary>
		/// u8
		/// *< Screen y position
		/// </summary>
		[FieldOffset (6)]public byte y;
		/// <summary>
		/// u8
		/// *< Screen width
		/// </summary>
		[FieldOffset (7)]public byte w;
		/// <summary>
		/// u8
		/// *< Screen height
		/// </summary>
		[FieldOffset (8)]public byte h;
		/// <summary>
		/// bool
		/// *< Screen visibility
		/// </summary>
		[MarshalAs( UnmanagedType.U1 )]
		[FieldOffset (9)]public bool visible;
		/// <summary>
		/// u16
		/// *< Cycling function call-back period
		/// </summary>
		[FieldOffset (10)]public ushort cycling_time;
		/// <summary>
		/// u8
		/// *< Screen layout type
		/// </summary>
		[FieldOffset (12)]public byte type;
		/// <summary>
		/// u8
		/// *< Colour depth
		/// </summary>
		[FieldOffset (13)]public byte bpp;
		/// <summary>
		/// u8
		/// *< Screen contrast
		/// </summary>
		[FieldOffset (14)]public byte contrast;
		/// <summary>
		/// bool
		/// *< Synchronous update to clear the screen
		/// </summary>
		[MarshalAs( UnmanagedType.U1 )]
		[FieldOffset (15)]public bool clearscreen;
	}
}
