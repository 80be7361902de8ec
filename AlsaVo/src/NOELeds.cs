/*
 * Keeps a global on/off flag and an ordered ArrayList of LED entries, each pairing a mode and a
 * colour stored as bytes that match the leds_mode and leds_color enums. Callers add entries by
 * position with insertItem, remove them with deleteItem or clear, and read how many exist through
 * count. The list is created only in the constructor, so every method relies on construction
 * having run.
 */
using System;
using System.Collections;


namespace AlsaVo
{
    public class NOELeds : NOEObject
    {
        // MEMBERS
        protected bool _onoff;
        protected ArrayList items ;
        public const byte MAX_ITEMS = 6 ;
        /// <summary>
        /// Gestisce acceso/spento di tutto
        /// </summary>
        public bool onoff {
            get { return _onoff ;}
            set { _onoff = value ;}
        }

        /// <summary>
        /// Gestisce il numero degli item
        /// </summary>
        public int count
        {
            get { return items.Count ; }
            set {}

            

        }

        #region LedsSubClasses
        protected  class LedsItem
		{
            private NOELeds _owner ;
			protected byte _mode ;
			protected byte _color ;

            public byte mode { 
				get  {	return _mode ;  }
				set  { 
					// Values outside 0 to 3 are dropped without error and the previous value
					// stays; in the constructor that is the field default 0, so a mode of 7 yields
					// LEDS_OFF.
					if( value <= (byte)leds_mode.LEDS_SLOWBLINK && 
						value >= (byte)leds_mode.LEDS_OFF )
					{
						_mode = value ;}
				}
			}

			public byte color{
				get  {	return this._color;  }
				set  {
					 					
					// Only 0 to 2 is accepted; an invalid colour such as 5 leaves the field at 0,
					// which is LEDS_GREEN.
					if( value <= (byte)leds_color.LEDS_ORANGE && 
						value >= (byte)leds_color.LEDS_GREEN )
						_color = value ; 					
				}
			}
			public LedsItem( NOELeds __owner, byte __mode, byte __color)
			{
                this._owner = __owner ;
                this.mode = __mode ;
                this.color = __color;				
			}

            
		}

		public enum leds_color : int
		{
			LEDS_GREEN, LEDS_YELLOW, LEDS_ORANGE
		}
		public enum leds_mode : int
		{
			LEDS_OFF, LEDS_ON, LEDS_FASTBLINK, LEDS_SLOWBLINK
		}
	
		#endregion
		#region publics
        /// <summary>
        /// Inserisce un item nella posizione __index
        /// </summary>
        /// <param name="__index">posizione, deve stare tra 0 e MAX_ITEMS - 1</param>
        /// <param name="__mode">Attivo, Spento Lampeggio, Lampeggio rallentato</param>
        /// <param name="__color">Verde, Giallo, Arancione</param>
        public void insertItem(byte __index, byte __mode, byte __color)
        {
            // Only the index is bounded here, not the list length. ArrayList.Insert throws
            // ArgumentOutOfRangeException if the index exceeds the current count, for example
            // index 3 on a two-entry list.
            if (__index >= 0 && __index < NOELeds.MAX_ITEMS)
            {
                NOEManager.trace.add_trace("NOELeds::InsertItem: ");
                this.items.Insert(__index, new NOELeds.LedsItem(this, __mode, __color));
            }
        }

        /// <summary>
        /// Elimina un item alla posizione index
        /// </summary>
        /// <param name="__index"></param>
        public void deleteItem(int __index)
        {
            // Invalid indices are ignored silently, so a delete on an empty list does nothing.
            if( __index >= 0 && __index < items.Count)
            {
                items.RemoveAt((int)__index);   
            }
            
        }
        public void clear()
        {
            items.Clear();

        }
		#endregion


        public NOELeds(UInt16 __objectid)
            : base(__objectid)
        {
            this.onoff = false;            
            this.items = new ArrayList();
        }
    }
}
