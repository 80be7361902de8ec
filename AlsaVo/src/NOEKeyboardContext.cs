/*
 * Keeps an ordered list of per-key context items and an ownership value for each key group. Each
 * ownership getter treats a stored 0 as unset and then reads ownership from the NOEContext held in
 * NOEManager.objects under CONTEXT_OBJECTID, on every read. Each ownership setter accepts only
 * ACTIVE_NAVIGATION, ACTIVE_TELEPHONE or NO_ACTIVE and ignores anything else, while event-mode
 * values are stored without checks.
 */
using System;
using System.Collections;

namespace AlsaVo
{
    public class NOEKeyboardContext : NOEObject
    {

        #region CONSTANTS

        /// <summary>
        /// Upper bound on the index that insertItem accepts.
        /// </summary>
        public const byte MAX_ITEMS			= 78;

        #endregion

        #region CLASSES

        /// <summary>
        /// One list entry with its own ownership and event mode; the constructor stores the
        /// ownership unchecked, while the setter applies the three-value check.
        /// </summary>
        public class KeyboardContextItem
        {
            // Variables
            #region PROPERTIES

            protected byte _key_ownership;
            protected byte _key_eventmode;

            #endregion
            #region GET/SET
            public byte key_ownership
            {
                get
                {
                    // A stored 0 defers to the current global context ownership, so the item
                    // follows later context changes.
                    if (this._key_ownership != 0)
                    {
                        return this._key_ownership;
                    }
                    return (byte)((NOEContext)NOEManager.objects[NOEManager.CONTEXT_OBJECTID]).ownership;
                }
                set
                {
                    // Items accept the same three ownership constants as the context's own
                    // properties.
                    if ((int)value == NOEManager.ACTIVE_NAVIGATION || (int)value == NOEManager.ACTIVE_TELEPHONE || (int)value == NOEManager.NO_ACTIVE)
                    {
                        this._key_ownership = value;
                    }
                }
            }
            public byte key_eventmode
            {
                get { return this._key_eventmode; }
                set { this._key_eventmode = value; }
            }
            #endregion
            // Methods
            #region CONSTRUCTORS

            public KeyboardContextItem(byte __key_ownership, byte __key_eventmode)
            {
                this._key_ownership = __key_ownership;
                this._key_eventmode = __key_eventmode;
            }
            #endregion
        }
        #endregion
        /// <summary>
        /// ArrayList of KeyboardContextItem; positions shift on every insert or delete.
        /// </summary>
        public ArrayList items;
        #region PROPERTIES
        protected byte _ownership;
        protected byte _eventmode;
        protected byte _numpad_ownership;
        protected byte _navigator_ownership;
        protected byte _telephony_ownership;
        protected byte _sofkeys_ownership;
        protected byte _progkeys_ownership;
        protected byte _alphakeys_ownership;
        protected byte _numpad_eventmode;
        #endregion
        #region PUBLIC METHODS
        /// <summary>
        /// Count reflects the list only, and the empty setter discards assignments.
        /// </summary>
        public int count
        {
            get
            {
                return this.items.Count;
            }
            set
            {
            }
        }
        public void insertItem(byte __index, byte __key_ownership, byte __key_eventmode)
        {
            // Only the index is bounded by MAX_ITEMS; ArrayList.Insert still throws
            // ArgumentOutOfRangeException when the index exceeds Count, for example index 5 into a
            // 3-item list. The list length itself is not capped.
            if ((int)__index >= 0 && (int)__index < NOEKeyboardContext.MAX_ITEMS)
            {
                this.items.Insert((int)__index, new NOEKeyboardContext.KeyboardContextItem(__key_ownership, __key_eventmode));
            }
        }
        /// <summary>
        /// RemoveAt shifts every later item down by one, so removing index 2 of four items leaves
        /// the old item 3 at index 2.
        /// </summary>
        public void deleteItem(int __index)
        {
            // Out-of-range indexes are never removed.
            if (__index >= 0 && __index < this.items.Count)
            {
                this.items.RemoveAt(__index);
            }
        }
        public void clear()
        {
            this.items.Clear();
        }
        #endregion
        #region GET/SET
        /// <summary>
        /// Context-wide ownership, with the same zero fallback as the items.
        /// </summary>
        public byte ownership
        {
            get
            {
                if (this._ownership != 0)
                {
                    return this._ownership;
                }
                return (byte)((NOEContext)NOEManager.objects[NOEManager.CONTEXT_OBJECTID]).ownership;
            }
            set
            {
                // Other values are ignored and the previous ownership stays; once set, a field
                // returns to the fallback only if one of the accepted constants is 0.
                if ((int)value == NOEManager.ACTIVE_NAVIGATION || (int)value == NOEManager.ACTIVE_TELEPHONE || (int)value == NOEManager.NO_ACTIVE)
                {
                    this._ownership = value;
                }
            }
        }
        /// <summary>
        /// Stored without any range check.
        /// </summary>
        public byte eventmode
        {
            get { return this._eventmode; }
            set { this._eventmode = value; }
        }
        /// <summary>
        /// Group getters fall back straight to the global context, not to this object's ownership
        /// property, so setting ownership does not change what an unset group reports.
        /// </summary>
        public byte numpad_ownership
        {
            get
            {
                if (this._numpad_ownership != 0)
                {
                    return this._numpad_ownership;
                }
                return (byte)((NOEContext)NOEManager.objects[NOEManager.CONTEXT_OBJECTID]).ownership;
            }
            set
            {
                if ((int)value == NOEManager.ACTIVE_NAVIGATION || (int)value == NOEManager.ACTIVE_TELEPHONE || (int)value == NOEManager.NO_ACTIVE)
                {
                    this._numpad_ownership = value;
                }
            }
        }
        public byte navigator_ownership
        {
            get
            {
                if (this._navigator_ownership != 0)
                {
                    return this._navigator_ownership;
                }
                return (byte)((NOEContext)NOEManager.objects[NOEManager.CONTEXT_OBJECTID]).ownership;
            }
            set
            {
                if ((int)value == NOEManager.ACTIVE_NAVIGATION || (int)value == NOEManager.ACTIVE_TELEPHONE || (int)value == NOEManager.NO_ACTIVE)
                {
                    this._navigator_ownership = value;
                }
            }
        }
        public byte telephony_ownership
        {
            get
            {
                if (this._telephony_ownership != 0)
                {
                    return this._telephony_ownership;
                }
                return (byte)((NOEContext)NOEManager.objects[NOEManager.CONTEXT_OBJECTID]).ownership;
            }
            set
            {
                if ((int)value == NOEManager.ACTIVE_NAVIGATION || (int)value == NOEManager.ACTIVE_TELEPHONE || (int)value == NOEManager.NO_ACTIVE)
                {
                    this._telephony_ownership = value;
                }
            }
        }
        public byte sofkeys_ownership
        {
            get
            {
                if (this._sofkeys_ownership != 0)
                {
                    return this._sofkeys_ownership;
                }
                return (byte)((NOEContext)NOEManager.objects[NOEManager.CONTEXT_OBJECTID]).ownership;
            }
            set
            {
                if ((int)value == NOEManager.ACTIVE_NAVIGATION || (int)value == NOEManager.ACTIVE_TELEPHONE || (int)value == NOEManager.NO_ACTIVE)
                {
                    this._sofkeys_ownership = value;
                }
            }
        }
        public byte progkeys_ownership
        {
            get
            {
                if (this._progkeys_ownership != 0)
                {
                    return this._progkeys_ownership;
                }
                return (byte)((NOEContext)NOEManager.objects[NOEManager.CONTEXT_OBJECTID]).ownership;
            }
            set
            {
                if ((int)value == NOEManager.ACTIVE_NAVIGATION || (int)value == NOEManager.ACTIVE_TELEPHONE || (int)value == NOEManager.NO_ACTIVE)
                {
                    this._progkeys_ownership = value;
                }
            }
        }
        /// <summary>
        /// As with the other groups, a stored 0 reads back as the global context ownership.
        /// </summary>
        public byte alphakeys_ownership
        {
            get
            {
                if (this._alphakeys_ownership != 0)
                {
                    return this._alphakeys_ownership;
                }
                return (byte)((NOEContext)NOEManager.objects[NOEManager.CONTEXT_OBJECTID]).ownership;
            }
            set
            {
                if ((int)value == NOEManager.ACTIVE_NAVIGATION || (int)value == NOEManager.ACTIVE_TELEPHONE || (int)value == NOEManager.NO_ACTIVE)
                {
                    this._alphakeys_ownership = value;
                }
            }
        }
        /// <summary>
        /// Unlike the ownership fields, numpad event mode has no fallback: 0 reads back as 0.
        /// </summary>
        public byte numpad_eventmode
        {
            get { return this._numpad_eventmode; }
            set { this._numpad_eventmode = value; }
        }
        #endregion
        // Methods
        #region CONSTRUCTORS
        public NOEKeyboardContext(ushort __objectid) : base(__objectid)
        {
            // All ownership fields start at 0, so until they are set every getter reports the
            // global context ownership; the item list starts empty.
            this.items = new ArrayList();
        }
        #endregion
    }
}
