using System;
using System.Runtime.InteropServices;

namespace VVXServer
{
	/// <summary>
	/// Ids start at 1 and no member has the value 0, so a default-initialized value of this enum
	/// names none of them.
	/// </summary>
	public enum eCustomConfigParamID
	{
		FSNE_HTTPS_TFTP_ORDER  		 = 0x1,
		FSNE_HTTPS_PORT  		     = 0x2,
		FSNE_LANPBX_REMOTE_PATH  		     = 0x3,
		TFTP_UDP_PORT_OVERRIDE		 = 0x4
	};

	/// <summary>
	/// NOE telephonicbox.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct C_telephonicbox_t
	{
		/// <summary>
		/// u16
		/// *< Telephonicbox object ID
		/// </summary>
		[FieldOffset (0)]public ushort objectid;
		/// <summary>
		/// u16
		/// *< Telephonicbox anchor object ID
		/// </summary>
		[FieldOffset (2)]public ushort anchorid;
		/// <summary>
		/// u8
		/// *< Object grid
		/// </summary>
		[FieldOffset (4)]public byte grid;
		/// <summary>
		/// u8
		/// *< Telephonicbox x position
		/// </summary>
		[FieldOffset (5)]public byte x;
		/// <summary>
		/// u8
		/// *< Telephonicbox y position
		/// </summary>
		[FieldOffset (6)]public byte y;
		/// <summary>
		/// u8
		/// *< Telephonicbox width
		/// </summary>
		[FieldOffset (7)]public byte w;
		/// <summary>
		/// u8
		/// *< Telephonicbox height
		/// </summary>
		[FieldOffset (8)]public byte h;
		/// <summary>
		/// bool
		/// *< Telephonicbox visibility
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
		/// *< Device activation
		/// </summary>
		[MarshalAs( UnmanagedType.U1 )]
		[FieldOffset (12)]public bool enable;
		/// <summary>
		/// u8
		/// *< Vertical splitting value in percentage
		/// </summary>
		[FieldOffset (13)]public byte vsplit;
		/// <summary>
		/// Two filler bytes at 14 and 15 put timeout on offset 16. Unlike the popupbox timeout,
		/// this one is unsigned, so a negative value cannot be expressed.
		/// </summary>
		[FieldOffset (14)]public ushort padding_1;
		[FieldOffset (16)]public uint timeout;
	}

	/// <summary>
	/// Same fields and order as C_telephonicbox_t, with the padding kept, but with no explicit
	/// offsets and no MarshalAs on the bools.
	/// </summary>
	public struct C_telephonicbox_t_serial
	{
		/// <summary>
		/// u16
		/// *< Telephonicbox object ID
		/// </summary>
		public ushort objectid ;
		/// <summary>
		/// u16
		/// *< Telephonicbox anchor object ID
		/// </summary>
		public ushort anchorid ;
		/// <summary>
		/// u8
		/// *< Object grid
		/// </summary>
		public byte grid ;
		/// <summary>
		/// u8
		/// *< Telephonicbox x position
		/// </summary>
		public byte x ;
		/// <summary>
		/// u8
		/// *< Telephonicbox y position
		/// </summary>
		public byte y ;
		/// <summary>
		/// u8
		/// *< Telephonicbox width
		/// </summary>
		public byte w ;
		/// <summary>
		/// u8
		/// *< Telephonicbox height
		/// </summary>
		public byte h ;
		/// <summary>
		/// bool
		/// *< Telephonicbox visibility
		/// </summary>
		public bool visible ;
		/// <summary>
		/// u16
		/// *< Cycling function call-back period
		/// </summary>
		public ushort cycling_time ;
		/// <summary>
		/// bool
		/// *< Device activation
		/// </summary>
		public bool enable ;
		/// <summary>
		/// u8
		/// *< Vertical splitting value in percentage
		/// </summary>
		public byte vsplit ;
		public ushort padding_1 ;
		public uint timeout ;
	}
}
