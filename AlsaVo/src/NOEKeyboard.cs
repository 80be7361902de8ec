/*
 * Holds keyboard settings (layout code, help timeout, long and short press thresholds and a fixed
 * key count) and defines small value structs for key and hook events. Setters check ranges and
 * silently keep the old value on out-of-range input.
 */
namespace AlsaVo
{
    public class NOEKeyboard : NOEObject
    {
        
        #region CONSTANTS
        /// <summary>
        /// Layout codes 0 to 4; the type setter accepts any byte up to IBERIA.
        /// </summary>
        public const byte AZERTY			= 0;
        public const byte QWERTY			= 1;
        public const byte QWERTZ			= 2;
        public const byte NORDIC			= 3;
        public const byte IBERIA			= 4;
        public const int MAX_KEYS			= 73;

        #endregion

        #region STRUCTURES/ENUMERATIONS

        /// <summary>
        /// Each event struct wraps one value: the key structs carry a string, and the hook and line
        /// structs carry a byte.
        /// </summary>
        public struct EVT_KEY_PRESS
        { 
            public string value;
            public EVT_KEY_PRESS(string value)
            {
                this.value = value;
            }
        }
        public struct EVT_KEY_RELEASE
        { 
            public string value;

            public EVT_KEY_RELEASE(string value)
            {
                this.value = value;
            }
        }
        public struct EVT_KEY_SHORTPRESS
        { 
            public string value;
            public EVT_KEY_SHORTPRESS(string value)
            {
                this.value = value;
            }
        }
        public struct EVT_KEY_LONGPRESS
        { 
            public string value;

            public EVT_KEY_LONGPRESS(string value)
            {
                this.value = value;
            }
        }
        public struct EVT_ONHOOK
        {
            public byte value;
            public EVT_ONHOOK(byte value)
            {
                this.value = value;
            }
        }
        public struct EVT_OFFHOOK
        {
            /// <summary>
            /// Named values for the byte this struct carries; EVT_KEY_LINE repeats BT_HANDSET_LINK
            /// with the same value, 1.
            /// </summary>
            public const byte RJ9_PLUG			= 0;
            public const byte BT_HANDSET_LINK	= 1;

            public byte value;

            public EVT_OFFHOOK(byte value)
            {
                this.value = value;
            }
        }
        public struct EVT_KEY_LINE
        {
            public const byte BT_HANDSET_LINK	= 1;
            public const byte BT_HEADSET_LINK	= 2;
            public const byte JACK_PLUG		    = 3;
            public const byte USB_LINK		    = 4;

            public byte value;

            public EVT_KEY_LINE(byte value)
            {
                this.value = value;
            }
        }

        #endregion
        #region PROPERTIES



        protected byte _type;
        protected ushort _help_timeout;
        protected ushort _longpress;
        protected ushort _shortpress;
        protected ushort _count;

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Defaults are AZERTY, 1000, 1000, 0 and MAX_KEYS, all inside the setter ranges.
        /// </summary>
        public NOEKeyboard(ushort objectid) : base(objectid)
        {
            this._type							= NOEKeyboard.AZERTY;
            this._help_timeout					= 1000;
            this._longpress 					= 1000;
            this._shortpress					= 0;
            this._count							= NOEKeyboard.MAX_KEYS;

        }
        
        #endregion

        #region GET/SET
        public byte type
        {
            get { return this._type; }
            set
		    {
                // A byte cannot be negative, so only the upper bound matters: 5 is rejected.
                if (value <= NOEKeyboard.IBERIA)
                {
                    this._type = value;
                }
            }
            
        }
        public ushort help_timeout
        {
            get { return this._help_timeout; }
            set
            {
                // A ushort is never negative, so only the 2000 ceiling filters: 2500 is ignored
                // and the previous timeout is kept.
                if ((value >= 0 & value <= 2000))
                {
                    this._help_timeout = value;
                }
            }
        }
        public ushort longpress
        {
            get { return this._longpress; }
            set           
            {
                 // Long press must lie between 500 and 4000; 300 is ignored.
                 if ((value >= 500 & value <= 4000))
                 {
                    this._longpress = value;
                 }
            }
        }
        public ushort shortpress
        {
            get { return this._shortpress; }
            set
            {
               // Short press accepts 0 to 4000, so 0, the default, stays valid.
               if ((value >= 0 & value <= 4000))
                {
                    this._shortpress = value;
                }
            }
        }
        /// <summary>
        /// There is no setter, so count stays at MAX_KEYS from construction.
        /// </summary>
        public ushort count
        {
            get { return this._count; }
        }
        #endregion
    }
}
