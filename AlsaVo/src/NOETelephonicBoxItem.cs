/*
 * Implements one tab of the box. It draws itself into a 40-pixel column chosen by the container's
 * paint, answers clicks and keys inside that column, and reports activation to the server through
 * UaLink with its own objectid. The slot passed to paint is stored in itemPosition, which later
 * drives hit testing, the keys the tab listens for and its accessibility bounds. Setting label
 * shows or hides a popup shared through NOEManager, which records the objectid of the item that
 * last showed it. The focus and label setters treat container as a NOETelephonicBox.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace AlsaVo
{
	/// <summary>
	/// Description of NOETelephonicBoxItem.
	/// </summary>
	public class NOETelephonicBoxItem : NOEWidget
	{
		/// <summary>
		/// Placement codes read by NOETelephonicBox.addChild and paint; the accesskey setter
		/// accepts only these three.
		/// </summary>
		public const byte LEFT = 0;
		public const byte RIGHT = 1;
		public const byte UNSPECIFIED = 2;
		
		public const byte telBoxItemWidth = 40;
		public const int icon_width = 32;
		
		protected byte _accesskey;
		/// <summary>
		/// Selects the tab_sel_ skins in paint; the container sets it from its _active index.
		/// </summary>
		public bool _focus;
		public string _label;
		
		public Label label1;
		
		/// <summary>
		/// Holds a slot from 0 to 7; it stays 7 until the first paint call stores the real slot.
		/// </summary>
		public int itemPosition = 7;

		protected Hashtable skins;
		
		public byte accesskey{
			get { 
				return _accesskey;
			}
			set { 
				// Values other than LEFT, RIGHT and UNSPECIFIED are ignored, and the previous
				// value is kept.
				switch(value){
						case LEFT:
							_accesskey = value;
							break;
						case RIGHT:
							_accesskey = value;
							break;
						case UNSPECIFIED:
							_accesskey = value;
							break;
				}
			}
		}
		
		public bool focus{
			get { 
				return _focus; 
			}
			set { 
				_focus = value;
				// Gaining focus writes this item's index into the container's _active. Setting
				// false only clears the flag and leaves _active alone.
				if(value){
					for (byte i = 0; i < (container as NOETelephonicBox).telBoxItems.Count; i++) {
						if ((container as NOETelephonicBox).telBoxItems [i] as NOETelephonicBoxItem == this) {
							(container as NOETelephonicBox)._active = i;
							break;
						}
					}
				}
			}
		}
		
		public string label{
			get { 
				return _label; 
			}
			set { 
				_label = value; 
				// A non-empty label claims the shared popup for this item and shows it, so a zero
				// container timeout keeps the popup's current timeout. An empty label hides the
				// popup only when this item is the one linked to it, so clearing one tab's label
				// cannot close a popup shown by another tab.
				if (_label != "")
				{
					NOEManager.telephonicBoxPopupLinkedItemObjectId = objectid;
					NOEManager.telephonicBoxPopup.label = _label;
					if ((container as NOETelephonicBox).timeout != 0)
					{
						NOEManager.telephonicBoxPopup.timeout = (uint)(container as NOETelephonicBox).timeout;
					}
					NOEManager.telephonicBoxPopup.visible = true;
					NOEManager.telephonicBoxPopup.hasChanged = true;
				}
				else if (objectid == NOEManager.telephonicBoxPopupLinkedItemObjectId)
				{
					NOEManager.telephonicBoxPopup.stopTimer();
					NOEManager.telephonicBoxPopup.visible = false;
					NOEManager.telephonicBoxPopup.hasChanged = true;
				}
				hasChanged = true;  
			}
		}
		
		public override bool propagateMouseEvt(int x, int y, bool left)
		{
			int tel_box_border_width = (skins["tab_left"] as Bitmap).Width;
			int tel_box_border_height = (skins["tab_left"] as Bitmap).Height;
			int tel_box_y_start = _rowMapType1 [2]-tel_box_border_height-6;

			// Incoming coordinates are divided by the screen scale to get layout pixels before the
			// comparison.
			x = (int)((float)x/NOEScreen.SCALE_X);
			y = (int)((float)y/NOEScreen.SCALE_Y);
			
			// The hit area runs in x from this slot's left edge plus the tab_left width up to the
			// next slot's edge, and in y over the tab height. Example: with the container at x 0
			// and itemPosition 1, x runs from 40 plus that width up to 80.
			if(x >= container.absoluteX+itemPosition*40+tel_box_border_width && 
			   x <=container.absoluteX+(itemPosition+1)*40 && 
			   y >=tel_box_y_start && y <= tel_box_y_start+tel_box_border_height)
			{
				// A click with either button counts as handled. A left click reports activation
				// through onMouseEvent; any other button posts a right-key message to the main
				// form.
				if(left)
				{
					onMouseEvent(x, y);
				}else
				{
					IntPtr maxMenuHdl = NOEManager.getStaticThis().mainTalvariaFormHandle;
					NOEManager.PostMessage(maxMenuHdl, (uint)CAPI2MMI_FRAG.MSG.XKEY_RIGHT_SHORT_PRESS, IntPtr.Zero, IntPtr.Zero); // 0x049a = (UINT)0x049A
				}
				return true; 
			}
			return false;
		}
		
		public override void onMouseEvent(int x, int y)
		{
			UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_TELEPHONICBOX_EVENT, (short)this.objectid, 0, null, 0, NOEManager.context.getRoutingCode());
		}

		/// <summary>
		/// Récupération des codes associés à widget
		/// </summary>
		public override void getassociatedKey ()
		{
			// The lists are rebuilt on every call, so they follow the itemPosition stored by the
			// last paint. The slot 7 tab answers the right key and one code, and a tab in any
			// other slot answers the left key and another code.
			clearKeyList ();
			clearCodeList ();
			if (itemPosition == 7) {
				addKey2List ((byte)CAPI2Keyboard.Event.VK_RIGHT);
				addCode2List ('\uE131');
			} else {
				addKey2List ((byte)CAPI2Keyboard.Event.VK_LEFT);
				addCode2List ('\uE130');
			}

			//Touche Forward declanche sur l'item central
			if(icon == 0x81FC || icon == 0x8200)
				addCode2List('\uE110');
		}
		/// <summary>
		/// Propagation d'un evenement de type clavier au widget
		/// </summary>
		/// <param name="__key">Evenement</param>
		/// <returns>vrai evenement traité, faux evnement pas traité</returns>
		public override bool propagateKeyEvt (KeyEventArgs __key)
		{
			// Key lists are refreshed before matching because itemPosition may have changed since
			// the last event.
			getassociatedKey ();
			return base.propagateKeyEvt (__key);
		}	

		/// <summary>
		/// Propagation d'un evenement de type code au widget
		/// </summary>
		/// <param name="__key">code de l'evenement</param>
		/// <returns>vrai evenement traité, faux evnement pas traité</returns>
		public override bool propagateCodeEvt (char __key)
		{
			getassociatedKey ();
			return base.propagateCodeEvt (__key);
		}
		
		/// <summary>
		/// récupération d'un evenement de type clavier
		/// </summary>
		/// <param name="key">evenement recu </param>
		public override void onKeyEvent (KeyEventArgs key)
		{
			// Key, code and mouse activation all send the same event carrying this item's
			// objectid.
			UaLink.sendNotifAndSetTickCount (NOEManager.OPCODE_EVT_TELEPHONICBOX_EVENT, (short)this.objectid, 0, null, 0, NOEManager.context.getRoutingCode ());
		}
		
		/// <summary>
		/// récupération d'un evenement de type code
		/// </summary>
		/// <param name="key">evenement recu</param>
		public override void onCodeEvent (char key)
		{
			UaLink.sendNotifAndSetTickCount (NOEManager.OPCODE_EVT_TELEPHONICBOX_EVENT, (short)this.objectid, 0, null, 0, NOEManager.context.getRoutingCode ());
		}

		public void paint(Graphics g, int position){
			if(_visible){
				if (_hasChanged || _redraw ) {
					// Focused tabs use the tab_sel_ images; the border size comes from the left
					// image of the chosen set.
					string start = _focus ? "tab_sel_" : "tab_";
					int telbox_border_width = (skins [start + "left"] as Bitmap).Width;
					int telbox_border_height = (skins [start + "left"] as Bitmap).Height;
					int telbox_y_start = _rowMapType1 [2]-telbox_border_height-6;
					
					itemPosition = position;
					
					// Slot 0 has no left cap and slot 7 no right cap, so the row sits flush with
					// both ends. Other slots draw a left cap, a stretched middle and a right cap
					// within 40 pixels.
					switch (position) {
						case 0:
							NOEGraphics.drawImage (g, (skins [start + "middle"] as Bitmap), container.absoluteX + position*40, telbox_y_start, 40 - telbox_border_width, telbox_border_height, false);
							NOEGraphics.drawImage (g, (skins [start + "right"] as Bitmap), container.absoluteX + position * 40 + 40 - telbox_border_width, telbox_y_start, false);
							break;
						case 7: 
							NOEGraphics.drawImage (g, (skins [start + "left"] as Bitmap), container.absoluteX + position*40, telbox_y_start, false);
							NOEGraphics.drawImage (g, (skins [start + "middle"] as Bitmap), container.absoluteX + position * 40 + telbox_border_width - 1, telbox_y_start, 40 - telbox_border_width, telbox_border_height, false);
							break;
						default:
							NOEGraphics.drawImage (g, (skins [start + "left"] as Bitmap), container.absoluteX + position*40, telbox_y_start, false);
							NOEGraphics.drawImage (g, (skins [start + "middle"] as Bitmap), container.absoluteX + position*40 + telbox_border_width, telbox_y_start, 40 - 2*telbox_border_width, telbox_border_height, false);
							NOEGraphics.drawImage (g, (skins [start + "right"] as Bitmap), container.absoluteX + position*40 + 40 - telbox_border_width, telbox_y_start, false);
							break;
					}

					if (_icon != 0)
					{
						// Places the icon 2 pixels left of the column's centre and 1 pixel below
						// the tab's vertical centre.
						NOEGraphics.drawImage(g, iconBitmap, container.absoluteX - 2 +position *40 + 20 - iconBitmap.Width/2, telbox_y_start + (telbox_border_height - iconBitmap.Height )/2 +1, false);
					}	
				}
			}
			// base.paint runs whether or not the tab was redrawn.
			base.paint (g);
		}


		public override void refreshSkins() {
			skins.Clear();
			skins.Add("tab_left", NOEGraphics.getSkin("new_cct_tab_left"));
			skins.Add("tab_sel_left", NOEGraphics.getSkin("new_cct_tab_sel_left"));
			skins.Add("tab_right", NOEGraphics.getSkin("new_cct_tab_right"));
			skins.Add("tab_sel_right", NOEGraphics.getSkin("new_cct_tab_sel_right"));
			skins.Add("tab_middle", NOEGraphics.getSkin("new_cct_tab_middle"));
			skins.Add("tab_sel_middle", NOEGraphics.getSkin("new_cct_tab_sel_middle"));

			// The bottom_sel images are loaded only in the default theme.
			if (!NOEManager.is_rainbow_activated () && !NOEManager.is_dark_activated ()) {
				skins.Add ("bottom_sel_middle", NOEGraphics.getSkin ("new_cct_bottom1_sel"));
				skins.Add ("bottom_sel_left", NOEGraphics.getSkin ("new_cct_bottom2_left"));
				skins.Add ("bottom_sel_right", NOEGraphics.getSkin ("new_cct_bottom2_right"));
			}
		 }


		public NOETelephonicBoxItem(ushort __objectid,ushort __anchorid) : base(__objectid, __anchorid){
			_accesskey = UNSPECIFIED;
			_focus = false;
			// Assigning through the setter leaves LEFT as the default placement.
			accesskey = LEFT;
			_forceTopPosition = true;
			itemPosition = 7;

			skins = new Hashtable();
			skins.Add("tab_left", NOEGraphics.getSkin("new_cct_tab_left"));
			skins.Add("tab_sel_left", NOEGraphics.getSkin("new_cct_tab_sel_left"));
			skins.Add("tab_right", NOEGraphics.getSkin("new_cct_tab_right"));
			skins.Add("tab_sel_right", NOEGraphics.getSkin("new_cct_tab_sel_right"));
			skins.Add("tab_middle", NOEGraphics.getSkin("new_cct_tab_middle"));
			skins.Add("tab_sel_middle", NOEGraphics.getSkin("new_cct_tab_sel_middle"));
			if (!NOEManager.is_rainbow_activated () && !NOEManager.is_dark_activated ()) {
				skins.Add ("bottom_sel_middle", NOEGraphics.getSkin ("new_cct_bottom1_sel"));
				skins.Add ("bottom_sel_left", NOEGraphics.getSkin ("new_cct_bottom2_left"));
				skins.Add ("bottom_sel_right", NOEGraphics.getSkin ("new_cct_bottom2_right"));
			}
			
		}
		
		public override void  Dispose()
		{
			// Hides the popup only when this item owns it, before the base disposal.
			if (objectid == NOEManager.telephonicBoxPopupLinkedItemObjectId)
			{
				NOEManager.telephonicBoxPopup.stopTimer();
				NOEManager.telephonicBoxPopup.visible = false;
				NOEManager.telephonicBoxPopup.hasChanged = true;
			}
			
			base.Dispose();
		}
		public override System.Windows.Forms.AccessibleRole getAccessiblityRole() { return AccessibleRole.PushButton ; }
		public override string getAccessiblityName() { return getIconDescription(icon); }
		public override string getAccessiblityDescription() { return getIconDescription(icon); }
		public override Rectangle getAccessiblityBounds()
		{
			// Any exception below leaves this empty rectangle as the result.
			Rectangle result = new Rectangle(0,0,0,0);
			Point p = new Point(0,0);
			Size size = new Size(0, 0);
			try{
				int telbox_x_start = container.absoluteX;
				int telbox_y_start = _rowMapType1 [2]-(skins["tab_left"] as Bitmap).Height-6;
				// Builds the slot rectangle in layout pixels, then rescales it and converts it to
				// screen coordinates of the manager's form.
				p = new Point(telbox_x_start + itemPosition *40, telbox_y_start);
				size = new Size(40, (skins["tab_left"] as Bitmap).Height);
				rescale(ref p, ref size);
				result = new Rectangle(NOEManager.getStaticThis().PointToScreen(p), size);
			}
			catch(Exception)
			{
			}
			return result;
		}
	}
}
