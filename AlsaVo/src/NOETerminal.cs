/*
 * Holds terminal settings, with defaults set by the constructor: an IP link (IP_LINK), terminal
 * type NOE_D, MTU 23, RAM size 32768 and ROM size 8192. Several properties are read-only, and some
 * setters clamp or ignore the value they receive.
 */
using System;

namespace AlsaVo {
	public class NOETerminal : NOEObject {
		public const byte UPDATE_NONE = 0x00;

		public const byte UA_LINK = 0x00;
		public const byte IP_LINK = 0x01;

		public const byte NOE_A = 0x20;
		public const byte NOE_B = 0x21;
		public const byte NOE_C = 0x22;
		public const byte NOE_D = 0x23 ;

		protected ushort _reset_mode;
		protected byte _mtu;
		protected bool _negative_ack;
		protected ushort _session_timeout;
		protected int _arp_spoofing;
		protected byte _link_type;
		protected byte _term_type;
		protected bool _CS_idle_state;
		protected bool _PS_idle_state;
		protected int _reset_cause;
		protected uint _ram_size;
		protected uint _rom_size;

		public NOETerminal (UInt16 ___OBJECTID) : base (___OBJECTID) {
			_reset_mode = 0;
			_mtu = 23;
			_negative_ack = true;
			_session_timeout = 0;
			_arp_spoofing = 0;
			_link_type = 0x01; /*Ip link */
			_term_type = 0x23;
			_CS_idle_state = true;
			_PS_idle_state = true;
			_ram_size = 32768;
			_rom_size = 8192;
		}

		#region Attributes

		public ushort reset_mode
		{
			get 
			{ 
				return _reset_mode;
			}
			set 
			{
				// Any value is stored as 0, so reset_mode stays 0.
				if(value == 0x00)
				{
					_reset_mode = value;
				}
				else
				{
					_reset_mode = 0x00;
				}
			}
		}

		public byte mtu
		{
			get 
			{ 
				return _mtu;
			}
			set 
			{
				_mtu = value;
			}
		}

		public bool negative_ack
		{
			get 
			{ 
				return _negative_ack;
			}
			set 
			{
				_negative_ack = value;
			}
		}

		public ushort session_timeout
		{
			get 
			{ 
				return _session_timeout;
			}
			set 
			{
				// Values up to 1440 are kept; larger values become 0.
				if(value >= 0x00 && value <= 1440)
				{
					_session_timeout = value;
				}
				else
				{
					_session_timeout = 0;
				}
			}
		}

		public int arp_spoofing
		{
			get 
			{ 
				return _arp_spoofing;
			}
			set 
			{
				_arp_spoofing = value;
			}
		}

		public byte link_type
		{
			get 
			{ 
				return _link_type;
			}
		}

		public byte term_type
		{
			get 
			{ 
				return _term_type;
			}
		}

		public bool CS_idle_state
		{
			get 
			{ 
				return _CS_idle_state;
			}
			// The setter discards the value, so the state stays true from the constructor.
			set 
			{
			}
		}

		public bool PS_idle_state
		{
			get 
			{ 
				return _PS_idle_state;
			}
			// Discards the value in the same way as CS_idle_state.
			set 
			{
			}
		}

		public int reset_cause
		{
			get 
			{ 
				// Returns 0 whatever _reset_cause holds.
				return 0;
			}
		}

		public uint ram_size
		{
			get 
			{ 
				return _ram_size;
			}
		}

		public uint rom_size
		{
			get 
			{ 
				return _rom_size;
			}
		}

		#endregion
	}
}
