/*
 * Holds the current ownership, CS or PS, and maps it to a device routing code. Setting ownership
 * through the property also shows the matching NOEManager panel and hides the other, while
 * setOwnership and the constructor store the value without touching visibility.
 */
namespace AlsaVo
{
	public class NOEContext : NOEObject
	{
		public const byte CS = 1;
		public const byte PS = 2;

		// this codes are only used by this projet, others mobiles devices are not supported 
		public const int NOE_DEVICE_ROUTING_CODE_CS = 0x15; // = 21, domain value is 1
		public const int NOE_DEVICE_ROUTING_CODE_PS = 0x16; // = 22, domain value is 2
		// values returned in getRoutingCode() method


		public const byte CONTEXT     = 0x00;

		protected byte _ownership;
		public byte ownership 
		{
			get { return _ownership;  }
			set
			{
				// Any value other than CS or PS is ignored, leaving ownership and visibility
				// unchanged.
				switch (value)
				{
					case CS:					
						NOEManager.ps.visible = false;
						NOEManager.cs.visible = true;
						_ownership = value;
						break;
					case PS:
						NOEManager.cs.visible = false;
						NOEManager.ps.visible = true;
						_ownership = value;
						break;
				}
		
			}
		}
	
		public byte getRoutingCode()
		{
			// Starts from the CS code, so any ownership other than PS yields 0x15.
			byte routingCode = NOE_DEVICE_ROUTING_CODE_CS;
			if(ownership == PS) routingCode = NOE_DEVICE_ROUTING_CODE_PS;
			else if(ownership == CS) routingCode = NOE_DEVICE_ROUTING_CODE_CS;
			
			return routingCode;


		}

		public byte getRoutingCode(byte own)
		{
			byte routingCode = NOE_DEVICE_ROUTING_CODE_CS;
			if(own == PS) routingCode = NOE_DEVICE_ROUTING_CODE_PS;
			else if(own == CS) routingCode = NOE_DEVICE_ROUTING_CODE_CS;
			else  routingCode = getRoutingCode();
			
			return routingCode;
		}


		public void setOwnership (byte value)
		{
			_ownership = value; 
		}




		public NOEContext (ushort ___OBJECTID) : base (___OBJECTID)
		{
			_ownership = CS;
		}

	}
}
