/*
 * Keeps an ordered list of up to 72 items and a registry of the boxes that display them. Changes
 * are pushed to the boxes by setting each one's hasChanged flag rather than redrawing directly. An
 * item whose icon code is 32768 + 500 or higher becomes an animated strip of bitmaps, and its
 * first such icon starts the shared icon timer. Each timer tick advances the frames while any box
 * is visible, and stops the timer once no animated item remains.
 */
using System; 
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Media;

namespace AlsaVo {
    public class NOEAomv : NOEObject
    {
		/// <summary>
		/// One entry of the list: an icon (still or animated), a label with the font it resolves
		/// to, a value string, a type and an ownership code.
		/// </summary>
		public class AomvItem {
			public Label label1;
			protected byte _ownership;
			public byte ownership {
				get { 
					// Zero means "not set", so the context object's ownership is used instead.
					if(_ownership != 0) 
						return this._ownership; 
					else
					    return (NOEManager.objects[NOEManager.CONTEXT_OBJECTID] as NOEContext).ownership;
				} 
				set {
					// Values other than 0, 1 and 2 are silently ignored, leaving the previous
					// ownership in place.
					if(value == 1 || 
					   value == 2 || 
					   value == 0 )
							this._ownership = value;
				}
			}
			public int currentIcon;
			public ArrayList iconBitmapMap;
			protected ushort _icon;
			protected string _label;
			public Font _labelfont;
			protected bool _all_icons_off;
			protected string _value;
			protected byte _type;
			
			public ushort icon { 	
				get { return this._icon; }
				set { 
					lock (NOEManager.thisLock) {
						ushort aux = 0;
						iconBitmap = null;
						// Codes from 33268 upward are animated: the number above 32768 is the
						// first frame, and frames are named "n_n+1".
						if (value >= 32768 + 500) {
							if (!NOEAomvBox._iconTimerChanged) {
								NOEAomvBox.startTimerIcons ();
								NOEAomvBox._iconTimerChanged = true;
							}

							bool achou = false;
							aux = (ushort)(value - 32768);
							// Example: value 32768+600 with icons "600_601" and "601_602" present
							// but not "602_603" loads those two, then tries "602_600" to close the
							// loop, falling back to the plain "600".
							while (!achou) {
								ushort icon_intervalo_final = (ushort)(aux + 1);
								string v = aux.ToString();
								v = v + "_" + icon_intervalo_final.ToString();
								if (NOEGraphics.isIconAvailable (v)) {
									iconBitmap = NOEGraphics.getIcon (v);
									aux++;
								} else {
								    icon_intervalo_final = (ushort)(value - 32768);
								    v = aux.ToString();
								    v = v + "_" + icon_intervalo_final.ToString();
								    aux = icon_intervalo_final;
									if (NOEGraphics.isIconAvailable (v))
										iconBitmap = NOEGraphics.getIcon (v);
									else if (NOEGraphics.isIconAvailable (aux.ToString()))
										iconBitmap = NOEGraphics.getIcon (aux.ToString());
									else 
										iconBitmap = null;
									achou = true;
								}
							} // end while
						} else {
							iconBitmap = NOEGraphics.getIcon (value);
						}
						// Frames were inserted at the front, so reversing restores the order in
						// which they were found.
						iconBitmapMap.Reverse();
						this._icon = value;
						NOEManager.aomv.refreshAomvBoxes();
					} // end lock
				} 
			}
			public string label { 
				get { return this._label; }
				set { 
					this._label = value; 
					NOEManager.getLabelFont(ref this._label, ref this._labelfont);
				} 
			}
			public bool all_icons_off { 	
				get { return this._all_icons_off; }
				set { this._all_icons_off = value; } 
			}
			public string value { 
				get { return this._value; }
				set { this._value = value; }
			}
			public byte type { 
				get { return this._type; }
				set { this._type = value; }
			}

			public Bitmap iconBitmap {
				get {
					// currentIcon selects the frame, and the timer tick keeps it below Count.
					if (iconBitmapMap.Count > 0) {
						return (Bitmap)iconBitmapMap [currentIcon];
					}
					return null;
				}
				// A null clears every frame and rewinds the animation; anything else is prepended.
				set {
					if (value != null) {
						iconBitmapMap.Insert (0, value);
					} else {
						iconBitmapMap.Clear ();
						currentIcon = 0;
					}
				}
			}
			
			public void paint(Graphics g, int x, int y, Font _font, bool leftIcon, bool selected) {}
			
			public AomvItem(byte __type, bool __allIconsOff, ushort __icon, string __label, string __value, byte __ownership) : base()
			{
				currentIcon = 0;
				iconBitmapMap = new ArrayList();
				// The list is wrapped so the timer thread and the icon setter can share it.
				iconBitmapMap = ArrayList.Synchronized(iconBitmapMap);
				
				// The icon setter calls NOEManager.aomv.refreshAomvBoxes, so that object must
				// already exist when an item is built.
				icon = __icon;
				this._type = __type;
				this._all_icons_off = __allIconsOff;
				this._labelfont = NOEManager.fontRegular;
				label = __label;
				this._value = __value;
				// Assigned to the field directly, so the 0/1/2 check in the ownership setter is
				// skipped here.
				this._ownership = __ownership;

			    if (NOEManager.getStaticThis().blind_option) {
                    this.label1 = new System.Windows.Forms.Label();

                    this.label1.BackColor = System.Drawing.Color.Transparent;
                    this.label1.ForeColor = System.Drawing.Color.Black;

                    this.label1.Font = new System.Drawing.Font(NOEManager.fontBold, NOEManager.getStaticThis().Font.Style | System.Drawing.FontStyle.Bold);
			    }
			}
	
		}
        private static log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		public NOEAomvBox _aomvbox;
		public NOEAomv(ushort __objectid) : base(__objectid)
		{
			_aomvbox = null;
			listaomvbox = new Hashtable();
			items = new ArrayList();
		} 
		
		public ArrayList items;
		public const byte MAX_ITEMS = 72;	//O máximo que cabe na tela
		public Hashtable listaomvbox;
		public int count {
			get {return this.items.Count; }
			set {}
		}
		
		/// <summary>
		/// Boxes are keyed by objectid, so adding a box that is already registered does nothing.
		/// </summary>
		public void addAomvBox(NOEAomvBox _obj) {
			if (!this.listaomvbox.Contains(_obj.objectid))
				this.listaomvbox.Add(_obj.objectid, _obj);
		}
		public void removeAomvBox(NOEAomvBox _obj) {
			if (this.listaomvbox.Contains(_obj.objectid))
				this.listaomvbox.Remove(_obj.objectid);
		}
		/// <summary>
		/// Marks each registered box for redraw; the boxes repaint later.
		/// </summary>
		public void refreshAomvBoxes() {
			foreach (DictionaryEntry x in this.listaomvbox) {
				((NOEAomvBox)x.Value).hasChanged = true;
			}
		}
		public bool isaomvBoxListEmpty() {
			if (this.listaomvbox.Count == 0)
				return true;
			return false;
		}
		
		public void insertItem(byte __index, byte __type, bool __allIconsOff, ushort __icon, string __label, string __value, byte __ownership) {
			// __index is a byte, so the first test always holds. Inserting at Count appends, and
			// out-of-range calls are ignored without notice.
			if (__index >= 0 && __index < MAX_ITEMS && __index <= items.Count) {
				NOEManager.trace.add_trace("NOEAomv::InsertItem: label = " + __label);

                items.Insert(__index, new NOEAomv.AomvItem(__type, __allIconsOff, __icon, __label, __value, __ownership));
			}
		}
		
		public void deleteItem(int __index)
		{
			if (__index >= 0 && __index < items.Count){
	            items.RemoveAt(__index);		 
			}
		}
		
		public void clear()
		{
            items.Clear();
		}
		public void treatIconsTimerTick() {
			bool tem_box_visivel = false;
			foreach (DictionaryEntry de in this.listaomvbox) {
				// After this loop _aomvbox holds the last box enumerated, and every box is
				// flagged below.
				this._aomvbox = (NOEAomvBox)de.Value;
				if (this._aomvbox != null && this._aomvbox.visible)
					tem_box_visivel = true;
			}
			if (tem_box_visivel) {
				try {
					lock (NOEManager.thisLock) {
						bool no_more_icons = true;
						bool refreshAomvBoxes = false;
						foreach (AomvItem _item in this.items) {
							// The subtraction is done in int, so icon codes below 32768 give a
							// negative value and are never animated.
							if ((_item.icon-32768)>=500 && _item.iconBitmapMap.Count > 0) {
								_item.currentIcon = (_item.currentIcon+1)%(_item.iconBitmapMap.Count);
								refreshAomvBoxes = true;
								no_more_icons = false;
							}
						}
						if (refreshAomvBoxes)
							this.refreshAomvBoxes();
						// Resetting the flag lets the next animated icon restart the timer.
						if (no_more_icons) {
							NOEAomvBox._iconTimerChanged=false;
							NOEAomvBox.stopTimerIcons();
						}
					}
				} catch (Exception) {
				}
			}
            // Runs on every tick, even when no box is visible.
            NOEManager.screen.Refresh();
		}
    }
}
