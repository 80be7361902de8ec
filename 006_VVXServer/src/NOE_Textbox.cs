using System;
using System.Runtime.InteropServices;

namespace VVXServer
{
	/// <summary>
	/// NOE textbox.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct C_textbox_t
	{
		/// <summary>
		/// u16
		/// *< Textbox object ID
		/// </summary>
		[FieldOffset (0)]public ushort objectid;
		/// <summary>
		/// u16
		/// *< Textbox anchor object ID
		/// </summary>
		[FieldOffset (2)]public ushort anchorid;
		/// <summary>
		/// u8
		/// *< Object grid
		/// </summary>
		[FieldOffset (4)]public byte grid;
		/// <summary>
		/// u8
		/// *< Textbox x position
		/// </summary>
		[FieldOffset (5)]public byte x;
		/// <summary>
		/// u8
		/// *< Textbox y position
		/// </summary>
		[FieldOffset (6)]public byte y;
		/// <summary>
		/// u8
		/// *< Textbox width
		/// </summary>
		[FieldOffset (7)]public byte w;
		/// <summary>
		/// u8
		/// *< Textbox height
		/// </summary>
		[FieldOffset (8)]public byte h;
		/// <summary>
		/// bool
		/// *< Textbox visibility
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
		/// *< Text font ID
		/// </summary>
		[FieldOffset (12)]public byte fontid;
		/// <summary>
		/// u8
		/// *< Text horizontal alignment
		/// </summary>
		[FieldOffset (13)]public byte halign;
		/// <summary>
		/// u8
		/// *< Text vertical alignment
		/// </summary>
		[FieldOffset (14)]public byte valign;
		/// <summary>
		/// Filler so icon lands on offset 16, matching the sliderbar and timerbox records.
		/// </summary>
		[FieldOffset (15)]public byte padding_1;
		[FieldOffset (16)]public ushort icon;
		/// <summary>
		/// Filler so label starts at offset 20. Label and append each get four bytes (20 and 24)
		/// before mode at 28, which matches 32-bit pointers.
		/// </summary>
		[FieldOffset (18)]public ushort padding_2;
		/// <summary>
		/// u32
		/// *< Pointer to textbox label
		/// </summary>
		[FieldOffset (20)]public IntPtr label;
		/// <summary>
		/// u32
		/// *< Pointer to textbox append label
		/// </summary>
		[FieldOffset (24)]public IntPtr append;
		/// <summary>
		/// u8
		/// *< Text horizontal autoscroll mode
		/// </summary>
		[FieldOffset (28)]public byte mode;
	}

	/// <summary>
	/// Same fields and order as C_textbox_t; label and append become managed strings, and the
	/// padding fields are kept so the list lines up one for one.
	/// </summary>
	public struct C_textbox_t_serial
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
		/// *< Textbox x position
		/// </summary>
		public byte x ;
		/// <summary>
		/// u8
		/// *< Textbox y position
		/// </summary>
		public byte y ;
		/// <summary>
		/// u8
		/// *< Textbox width
		/// </summary>
		public byte w ;
		/// <summary>
		/// u8
		/// *< Textbox height
		/// </summary>
		public byte h ;
		/// <summary>
		/// bool
		/// *< Textbox visibility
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
		public byte padding_1 ;
		public ushort icon ;
		public ushort padding_2 ;
		/// <summary>
		/// u32
		/// *< Pointer to textbox label
		/// </summary>
		public string label ;
		/// <summary>
		/// u32
		/// *< Pointer to textbox append label
		/// </summary>
		public string append ;
		/// <summary>
		/// u8
		/// *< Text horizontal autoscroll mode
		/// </summary>
		public byte mode ;
	}
}
