using System;
using System.Runtime.InteropServices;

namespace VVXServer
{
	/// <summary>
	/// NOE popupbox.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct C_popupbox_t
	{
		/// <summary>
		/// u16
		/// *< Popupbox object ID
		/// </summary>
		[FieldOffset (0)]public ushort objectid;
		/// <summary>
		/// u16
		/// *< Popupbox anchor object ID
		/// </summary>
		[FieldOffset (2)]public ushort anchorid;
		/// <summary>
		/// u8
		/// *< Object grid
		/// </summary>
		[FieldOffset (4)]public byte grid;
		/// <summary>
		/// u8
		/// *< Popupbox x position
		/// </summary>
		[FieldOffset (5)]public byte x;
		/// <summary>
		/// u8
		/// *< Popupbox y position
		/// </summary>
		[FieldOffset (6)]public byte y;
		/// <summary>
		/// u8
		/// *< Popupbox width
		/// </summary>
		[FieldOffset (7)]public byte w;
		/// <summary>
		/// u8
		/// *< Popupbox height
		/// </summary>
		[FieldOffset (8)]public byte h;
		/// <summary>
		/// bool
		/// *< Popupbox visibility
		/// </summary>
		[MarshalAs( UnmanagedType.U1 )]
		[FieldOffset (9)]public bool visible;
		/// <summary>
		/// u16
		/// *< Cycling function call-back period
		/// </summary>
		[FieldOffset (10)]public ushort cycling_time;
		/// <summary>
		/// bool
		/// *< Popup modal behavior
		/// </summary>
		[MarshalAs( UnmanagedType.U1 )]
		[FieldOffset (12)]public bool modal;
		/// <summary>
		/// u8
		/// *< Popup mode
		/// </summary>
		[FieldOffset (13)]public byte mode;
		/// <summary>
		/// Two filler bytes at 14 and 15 push timeout to offset 16, a four-byte boundary. Without
		/// them the int would start at 14 and every later field would move.
		/// </summary>
		[FieldOffset (14)]public ushort padding_1;
		/// <summary>
		/// Signed 32-bit here; border follows directly at offset 20.
		/// </summary>
		[FieldOffset (16)]public int timeout;
		/// <summary>
		/// u8
		/// *< Border size
		/// </summary>
		[FieldOffset (20)]public byte border;
	}
}
