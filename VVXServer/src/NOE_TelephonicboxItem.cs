using System;
using System.Runtime.InteropServices;

namespace VVXServer
{
	/// <summary>
	/// NOE telephonicbox item.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct C_telephonicboxitem_t
	{
		/// <summary>
		/// This record has no grid, position or size; icon follows anchorid directly at offset 4,
		/// and label lands on offset 8 with no filler.
		/// </summary>
		public ushort objectid;
		public ushort anchorid;
		/// <summary>
		/// u16
		/// *< Telephonicboxitem icon ID
		/// </summary>
		public ushort icon;
		/// <summary>
		/// u8
		/// *< Direct access key index
		/// </summary>
		public byte accesskey;
		/// <summary>
		/// bool
		/// *< Telephonicboxitem focus 1: enable, 0:disable
		/// </summary>
		[MarshalAs( UnmanagedType.U1 )]
		public bool focus;
		/// <summary>
		/// u32
		/// *< Pointer to telephonicboxitem label
		/// </summary>
		public IntPtr label;
	}
	
	/// <summary>
	/// Twin of C_telephonicboxitem_t with label as a managed string rather than a pointer.
	/// </summary>
	public struct C_telephonicboxitem_t_serial
	{
		public ushort objectid ;
		public ushort anchorid ;
		/// <summary>
		/// u16
		/// *< Telephonicboxitem icon ID
		/// </summary>
		public ushort icon ;
		/// <summary>
		/// u8
		/// *< Direct access key index
		/// </summary>
		public byte accesskey ;
		/// <summary>
		/// bool
		/// *< Telephonicboxitem focus 1: enable, 0:disable
		/// </summary>
		public bool focus ;
		/// <summary>
		/// u32
		/// *< Pointer to telephonicboxitem label
		/// </summary>
		public string label ;
	}
}
