using System;
using System.Runtime.InteropServices;

namespace VVXServer
{
	/// <summary>
	/// NOE textbox.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct C_textbox_t
	{
		/// <summary>
		/// u16
		/// *< Textbox object ID
		/// </summary>
		public ushort objectid;
		/// <summary>
		/// u16
		/// *< Textbox anchor object ID
		/// </summary>
		public ushort anchorid;
		/// <summary>
		/// u8
		/// *< Object grid
		/// </summary>
		public byte grid;
		/// <summary>
		/// u8
		/// *< Textbox x position
		/// </summary>
		public byte x;
		/// <summary>
		/// u8
		/// *< Textbox y position
		/// </summary>
		public byte y;
		/// <summary>
		/// u8
		/// *< Textbox width
		/// </summary>
		public byte w;
		/// <summary>
		/// u8
		/// *< Textbox height
		/// </summary>
		public byte h;
		/// <summary>
		/// bool
		/// *< Textbox visibility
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
		/// Filler so icon lands on offset 16, matching the sliderbar and timerbox records.
		/// </summary>
		public byte padding_1;
		public ushort icon;
		/// <summary>
		/// Filler so label starts at offset 20 (24 with 8-byte pointers). Label and append each take
		/// a pointer, so mode is at 28 in a 32-bit process and at 40 with 8-byte pointers.
		/// </summary>
		public ushort padding_2;
		/// <summary>
		/// u32
		/// *< Pointer to textbox label
		/// </summary>
		public IntPtr label;
		/// <summary>
		/// u32
		/// *< Pointer to textbox append label
		/// </summary>
		public IntPtr append;
		/// <summary>
		/// u8
		/// *< Text horizontal autoscroll mode
		/// </summary>
		public byte mode;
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
