/*
 * Models a menu object whose entries each pair a type, label, value and ownership with an icon
 * decoded into bitmap frames. insertItem builds an AomelItem, whose constructor runs the icon
 * setter to turn a 16-bit icon code into frames in icons_play, then places the item by index and
 * returns that same frame list by reference. An item's iconBitmap property reads the frame at
 * currentIcon. Two flag properties also write through a raw pointer into a native C_AOMEL_t
 * record.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using NAudio.Wave;
using log4net;

namespace AlsaVo
{
    public class NOEAOMEL : NOEObject
    {

        protected byte _address;
        public byte address { get { return _address; } set { _address = value; } }
        
        public AomelItem MyAomelItem;
        /// <summary>
        /// Raw pointer read by the all_icons_off and all_labels_off setters, so it must be assigned
        /// before either flag is set to true.
        /// </summary>
        public IntPtr unsafe_item;

        /// <summary>
        /// Separate from AomelItem.iconBitmap: inside the nested item, iconBitmap resolves to the
        /// item's own property, so the icon setter never writes this field.
        /// </summary>
        public Bitmap iconBitmap;

        protected bool _all_icons_off;
        public unsafe bool all_icons_off { get { return _all_icons_off; } 
            set {
                _all_icons_off = value;
                // Only a true value touches the native record, so unsafe_item must then point to a
                // live C_AOMEL_t.
                if (value)
                {
                    AomUserControl.C_AOMEL_t* aomel_item = (AomUserControl.C_AOMEL_t*)unsafe_item.ToPointer();
                    aomel_item->all_icons_off = !value;
                }
            } }
        protected bool _all_labels_off;
        public unsafe bool all_labels_off { get { return _all_labels_off; } 
            set {
                _all_labels_off = value;
                if (value)
                {
                    AomUserControl.C_AOMEL_t* aomel_item = (AomUserControl.C_AOMEL_t*)unsafe_item.ToPointer();
                    aomel_item->all_labels_off = !value;
                }
            } }

        protected byte _eventmode;
        public byte eventmode
        {
            get { return _eventmode; }
            set { _eventmode = value; }
        }

        /// <summary>
        /// Only the initial capacity of items is taken from this; inserts and deletes leave it
        /// unchanged, so it can differ from items.Count.
        /// </summary>
        protected byte _count;
        public byte count
        {
            get { return _count; }
            set { _count = value; }
        }

        public const byte MAX_ITEMS = 40;
        public ArrayList items;

        /// <summary>
        /// A byte index is never negative, so only the upper bound of 40 matters here.
        /// ArrayList.Insert still throws when the index is above items.Count, for example index 3
        /// on a two-item list.
        /// </summary>
        public ArrayList insertItem(byte __index, byte __type, ushort __icon, string __label, uint __value, byte __ownership)
        {
            AomelItem menu = new AomelItem(__type, __icon, __label, __value, __ownership);
            // The item is built and its frame list returned even when the index is rejected and
            // nothing is inserted.
            if ((__index >= 0) && (__index < MAX_ITEMS))
                items.Insert(__index, menu);
            return menu.icons_play;
        }

        public void deleteItem(int __index)
        {
            if ((__index >= 0) && (__index < items.Count))
                items.RemoveAt(__index); // must take int
        }

        public void clear()
        {
            items.Clear();
        }
        
        /// <summary>
        /// The parameter shadows the field, hence this._count; a count of 0 gives an empty list
        /// with capacity 0.
        /// </summary>
        public NOEAOMEL(ushort __objectid, byte _count) : base(__objectid)
        {
            this._count = _count;
            items = new ArrayList();
            items.Capacity = _count;
        }
        /// <summary>
        /// One menu entry. Its icon code is decoded once per assignment into the icons_play frame
        /// list.
        /// </summary>
        public class AomelItem
        {
            
            protected byte _type;
            public byte type { get { return _type; } set { _type = value; } }
            protected byte _ownership;
            public byte ownership
            {
                get
                {
                    if (_ownership != 0)
                        return _ownership;

                    // An ownership of 0 means inherit from the context object's ownership. The
                    // setter keeps only 0, 1 and 2.
                    return (AomUserControl.objects[AomUserControl.CONTEXT_OBJECTID] as NOEContext).ownership;
                }
                set
                {
                    if (value == 1 || value == 2 || value == 0)
                        _ownership = value;
                }
            }

            protected ushort _icon;
            public System.Collections.ArrayList icons_play;
            /// <summary>
            /// A nonzero value adds frames in front of any already in icons_play. Only 0, or an
            /// animation whose every lookup fails, empties the list.
            /// </summary>
            public ushort icon { 
                get {
                    return _icon;
                }
                set {
                    if (value == 0)
                    {
                        iconBitmap = null;
                    }
                    else
                    {
                        //V3
                        if (((byte)value & 0xC0) == 0 && ((byte)(value >> 8) & 0xC0) == 0)
                        {
                            // Both bytes are icon numbers, and each assignment prepends. Example:
                            // 0x0203 loads icon 3 and then icon 2, leaving the frames [2, 3].
                            iconBitmap = NOEGraphics.getIcon_Aom((ushort)(byte)value);
                            iconBitmap = NOEGraphics.getIcon_Aom((ushort)(byte)(value >> 8));
                        }
                        //Animation
                        else if ((value & 0x8000) != 0)//Icone_de_debut - Icone_de_fin
                        {
                            string fileName;
                            ushort step = 0;
                            bool end = false;

                            //début de l'animation
                            step = (ushort)(value - 0x8000);
                            // Frames named "n_n+1" are looked up from the start number upward, and
                            // each one found is prepended, so the list ends up newest first.
                            // Example: 0x8005 with files 5_6 and 6_7 but no 7_8 gives [6_7, 5_6]
                            // before the closing frame is added.
                            while (end == false)
                            {
                                ushort endAnim = (ushort)(step + 1);
                                fileName = step.ToString();
                                fileName += "_" + endAnim.ToString();
                                if (NOEGraphics.isIconAvailable(fileName))
                                {
                                    iconBitmap = NOEGraphics.getIcon(fileName);
                                    step++;
                                }
                                else
                                {
                                    // The closing frame links the last step back to the start, for
                                    // example 7_5. If that is missing, the start number alone,
                                    // zero-padded to three digits such as 005, is tried instead.
                                    endAnim = (ushort)(value - 0x8000);
                                    fileName = step.ToString();
                                    fileName += "_" + endAnim.ToString();

                                    step = endAnim;

                                    if (NOEGraphics.isIconAvailable(fileName))
                                    {
                                        iconBitmap = NOEGraphics.getIcon(fileName);
                                    }
                                    else
                                    {
                                        fileName = step.ToString();
                                        if (fileName.Length == 1)
                                            fileName = "00" + fileName;
                                        else if (fileName.Length == 2)
                                            fileName = "0" + fileName;

                                        if (NOEGraphics.isIconAvailable(fileName))
                                        {
                                            iconBitmap = NOEGraphics.getIcon(fileName);

                                        }
                                        else
                                        {
                                            // When no closing frame exists, null empties every
                                            // frame collected so far and resets currentIcon.
                                            iconBitmap = null;
                                        }
                                    }
                                    // The loop stops at the first missing "n_n+1" name, whichever
                                    // fallback succeeded.
                                    end = true;
                                }
                            }

                        }
                        //PHASE 2
                        else if (((byte)value & 0xC0) != 0 || ((byte)(value >> 8) & 0xC0) != 0)
                        {
                            // Reached for nonzero values with bit 15 clear and bit 6 or 7 set in
                            // either byte, where the whole 16-bit value selects a single icon.
                            iconBitmap = NOEGraphics.getIcon(value);
                        }
                        //FIN PHASE 2

                        
                    }
                    // Stored only after the frames are built.
                    _icon = value;

                }
            }

            public Bitmap iconBitmap
            {
                // currentIcon must stay below the frame count. Setting a bitmap prepends a frame;
                // setting null clears all frames and resets currentIcon to 0.
                get {  if (icons_play.Count > 0) return (Bitmap)icons_play[currentIcon]; return null; }
                set { if (value != null)  icons_play.Insert(0,value); else { icons_play.Clear(); currentIcon = 0; } }
            }


            /// <summary>
            /// Index into icons_play read by the iconBitmap getter. Only clearing the frames resets
            /// it to 0.
            /// </summary>
            public int currentIcon;
            public string label
            {
                get { return _label; }
                set { _label = value; }
            }
            protected string _label;

            protected uint _value;
            public uint value
            {
                get { return _value; }
                set { _value = value; }
            }

            public AomelItem(byte __type, ushort __icon, string __label, uint __value, byte __ownership)
            {
                // Created before icon is assigned, because the icon setter writes frames into it.
                icons_play = new ArrayList();

                _type = __type;
                icon = __icon;
                _label = __label;
                _value = __value;
                // Assigned through the field, so the setter's 0-to-2 filter does not apply to the
                // constructor's value.
                _ownership = __ownership;
            }
        }

    }
}
