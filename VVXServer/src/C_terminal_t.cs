/*
 * Carries terminal values as plain public fields in one struct, which C# lays out in declared
 * order.
 */
namespace VVXServer
{
	public struct C_terminal_t
	{
		public ushort objectid ;
		public byte reset_mode ;
		public ushort mtu ;
		public byte negative_ack ;
		public byte CS_idle_state ;
		public byte PS_idle_state ;
		public ushort session_timeout ;
		public byte link_type ;
		public byte term_type ;
		/// <summary>
		/// Each long value here pairs with a following _size field, and nothing in the struct ties
		/// the two together.
		/// </summary>
		public long serialnum ;
		public uint serialnum_size ;
		public long hardversion ;
		public uint hardversion_size ;
		public long softversion ;
		public uint softversion_size ;
		public uint rom_size ;
		public uint ram_size ;
		public uint reset_cause ;
		public uint arp_spoofing ;
		
	}
}
