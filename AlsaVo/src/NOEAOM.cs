/*
 * Models one AOM object: an ordered list of up to MAX_ITEMS AomItem entries plus address, event
 * mode, count and icon-visibility flags. Each AomItem turns a 16-bit icon code into one or more
 * bitmaps in its icons_play list, looked up through NOEGraphics. insertItem returns that list so
 * callers can work with the frames. An item's ownership of 0 defers to the shared context object
 * in AomUserControl.objects. Setting all_icons_off to true also writes through a raw pointer into
 * a native C_AOM_t.
 */
using System;
using System.Collections;
using System.Drawing;
using AlsaVo;


namespace AlsaVo
{
    public class NOEAOM:NOEObject
    {
        /// <summary>
        /// One entry of the AOM list; icons_play holds its frames with the most recently added
        /// first, and currentIcon selects the one shown.
        /// </summary>
        public class AomItem 
        {
            protected byte _type;
            public byte type{get{return _type;}set{_type = value;}}

            /// <summary>
            /// Must exist before icon is assigned, since the icon setter inserts into it.
            /// </summary>
            public ArrayList icons_play;
            public int currentIcon;
            public Bitmap iconBitmap
            {
                get
                {
                    if(icons_play.Count>0)
                        return (Bitmap)icons_play[currentIcon];
                    else
                        return null;

                }
                // Assigning a bitmap pushes it to the front of icons_play; assigning null adds
                // nothing and only resets currentIcon to 0, leaving earlier frames in place.
                set
                {
                    if(value!=null)
                    {
                        icons_play.Insert(0,value);
                    }else
                        currentIcon = 0;
                }

            }
            protected ushort _icon;
            public ushort icon
            {
                get{return _icon;}
                // Zero clears the selection. If neither byte has bits 0xC0 set, both bytes are
                // looked up as AOM icons: the low byte first and then the high byte, so the high
                // byte's bitmap ends up at index 0.
                set{
                    if(value==0)
                    {
                        iconBitmap =null;
                    }
                    else if((((byte)value) & 0xC0) == 0 && (((byte)(value >> 8)) & 0xC0) == 0)
                    {
                        iconBitmap = NOEGraphics.getIcon_Aom((ushort)(byte)value);
                        iconBitmap = NOEGraphics.getIcon_Aom((ushort)(byte)(value >> 8));
                    }
                    // With bit 15 set, the low 15 bits give a start number n, and frames named
                    // "n_n+1", "n+1_n+2" and so on are chained while they exist.
                    if((value & (0x1 << (15)))!=0)
                    {
                        ushort i = (ushort)(value&0x7fff);

                        while(true)
                        {
                            ushort j = (ushort)(i+1);
                            string s = i.ToString() +"_"+j.ToString();
                            if(NOEGraphics.isIconAvailable(s))
                            {
                                this.iconBitmap = NOEGraphics.getIcon(s);
                                i++;
                                continue;
                            }                            
                            // Closes the cycle back to the start. For example, with 0x8005 and
                            // only "5_6" and "6_7" present, it next tries "7_5", and if that name
                            // is missing the setter assigns null, which just resets currentIcon.
                            j = (ushort)(value&0x7fff);
                            s = i.ToString() +"_"+j.ToString();
                            i = j;
                            
                            if(NOEGraphics.isIconAvailable(s))
                            {
                                this.iconBitmap = NOEGraphics.getIcon(s);
                            }else
                            {
                                this.iconBitmap = null;
                            }
                            break;
                        }                        
                    }else
                    if((((byte)value) & 0xC0) != 0 || (((byte)(value >> 8)) & 0xC0) != 0)
                    {
                        this.iconBitmap = NOEGraphics.getIcon(value);
                    }
                    _icon = value;
                }
            }

            protected uint _value;
            public uint value{get{return _value;}set{_value = value;}}

            protected byte _ownership;
            public byte ownership
            {
                get
                {
                    // A stored 0 means "inherit": the value comes from the NOEContext at
                    // CONTEXT_OBJECTID, which must be registered in AomUserControl.objects.
                    if(_ownership!=0)
                        return _ownership;
                    else
                    {
                    	//if the Ownership of Aom Item is equal 0 context Ownership is returned.
                        NOEContext context = AomUserControl.objects[AomUserControl.CONTEXT_OBJECTID] as NOEContext;
                        return context.ownership;
                    }
                }
                set
                {
                    // Values other than 0, 1 and 2 are silently ignored; the constructor writes
                    // _ownership directly and so skips this check.
                    if(value == 1 || value == 2 || value ==0)
                        _ownership = value;
                }
            }

            public AomItem(byte __type, ushort __icon, uint __value, byte __ownership)
            {
                // Created first because the icon assignment two lines below adds bitmaps to this
                // list.
                icons_play = new ArrayList();
                _type = __type;
                icon = __icon;
                _value =__value;
                _ownership = __ownership;
            }
        }
        protected byte _address;
        public byte address
        {
            get
            {
                return _address;
            }
            set
            {
                _address = value;
            }
        }

        /// <summary>
        /// Address of the native C_AOM_t this object mirrors; it must be valid before all_icons_off
        /// is set to true.
        /// </summary>
        public unsafe IntPtr unsafe_item;

        protected bool _all_icons_off;

        public unsafe bool all_icons_off
        {
            get
            {
                return _all_icons_off;
            }
            set
            {
                _all_icons_off = value;
				// Only a true value reaches native memory, where the inverted flag (false) is
				// stored; setting false changes only the managed field.
				if (value == true)
				{
					AomUserControl.C_AOM_t* a = (AomUserControl.C_AOM_t*)(unsafe_item).ToPointer();
					a->all_icons_off = !value;
				}
            }
        }
        protected byte _eventmode;
        public byte eventmode
        {
            get
            {
                return _eventmode;
            }
            set
            {
                _eventmode = value;
            }
        }
        protected byte _count;
        public byte count
        {
            get
            {
                return _count;
            }
            set
            {
                _count = value;
            }
        }

        public ArrayList items;

        public System.Collections.ArrayList insertItem(byte __index,byte __type, ushort __icon, uint __value, byte __ownership) // __type - type of item; __icon - icon id
        {
            AomItem o = new AomItem(__type,__icon,__value,__ownership);
            
            // __index is a byte, so only the upper bound of MAX_ITEMS (40) limits it;
            // ArrayList.Insert also requires it to be no greater than items.Count.
            if(__index>=0 && __index<MAX_ITEMS)
            {
                items.Insert((int)__index,o);
            }
            
            // The new item's frame list is returned even when the index was out of range and the
            // item was not stored.
            return o.icons_play;
        }
        public void deleteItem(int __index)
        {
            // Out-of-range indexes are ignored instead of throwing.
            if(__index>=0 && __index<items.Count)
            {
                items.RemoveAt(__index);
            }
        }
        public void clear()
        {
            items.Clear();
        }

        public NOEAOM(ushort __objectid, byte _count):base(__objectid)
        {
            items = new ArrayList();
            this._count = _count;
            // The count only pre-sizes the list; it does not cap how many items can be inserted.
            items.Capacity = count;

        }

        public Bitmap iconBitmap;

        public const byte MAX_ITEMS = 40; // max(aomel items, aom items)
    }
}
