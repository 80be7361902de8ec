/*
 * Implements a row of tabs drawn along a horizontal band near the bottom of the screen. The tabs
 * are NOETelephonicBoxItem widgets kept in telBoxItems, apart from ordinary children in _children.
 * addChild places each tab in that list by its accesskey, and _active indexes the focused tab;
 * addChild, deleteChild, the key and code handlers and the item focus setter all move it. Previous
 * and next navigation changes _active, notifies the server through UaLink and sets hasChanged so
 * paint redraws. paint gives each tab a slot number, and the tab draws itself in a 40-pixel column
 * at that slot. The constructor fills the skins table and refreshSkins rebuilds it for the current
 * theme.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AlsaVo;

namespace AlsaVo
{
	/// <summary>
	/// Description of NOETelephonicBox.
	/// </summary>
	public class NOETelephonicBox : NOEContainer
	{
		/// <summary>
		/// Backs the enable property, which hides the base member with new; the constructor ends up
		/// setting it true.
		/// </summary>
		public bool _enable = false;
		/// <summary>
		/// An item's label setter copies this into the shared popup, but only when it is non-zero.
		/// </summary>
		protected int _timeout = 0;
		
		/// <summary>
		/// Tabs in left-to-right draw order; paint maps each index to a slot, and the key handlers
		/// wrap _active over Count.
		/// </summary>
		public ArrayList telBoxItems;
		/// <summary>
		/// Index of the focused tab in telBoxItems; it is public so NOETelephonicBoxItem.focus can
		/// set it.
		/// </summary>
		public byte _active;
		/// <summary>
		/// Theme images keyed by border1, background and bottom.
		/// </summary>
		protected Hashtable skins;
		
		public new bool enable
		{
			get 
			{
				return _enable;
			}
			set 
			{
				_enable = value;
			}
		}
		
		public override byte vsplit
		{
			get 
			{
				return _vsplit;
			}
			set 
			{
				// Values 0 to 5 are stored; any other value is ignored and the old split stays.
				// The >= 0 test is always true for a byte.
				if(value >= 0 && value < 6)
				{
					_vsplit = value;
				}
			}
		}
		
		public int timeout
		{
			get 
			{
				return _timeout;
			}
			set 
			{
				_timeout = value;
			}
		}
		
		public override bool redraw {
			get {
				return _redraw;
			}
			set {
				// Propagates only on a real change, to both the ordinary children and the tab
				// items, so repeated sets do not walk the lists.
				if (_redraw != value) {
					_redraw = value;
					NOEManager.trace.add_trace ("lock TELEPHONICBOX redraw test ");
					foreach (NOEWidget widget in _children) {
						widget.redraw = value;
					}
					
					foreach (NOEWidget widget in telBoxItems) {
						widget.redraw = value;
					}
					NOEManager.trace.add_trace ("unlock TELEPHONICBOX redraw test ");
				}
			}
		}
		public override bool hasChanged {
			get {
				return _hasChanged;
			}
			set {
				// base.hasChanged is assigned first, then every tab item receives the same value;
				// the tabs are not in _children, so they need this separate loop.
				if (_hasChanged != value) {
					base.hasChanged = value;
					NOEManager.trace.add_trace ("lock TELEPHONICBOX hasChanged test ");
					foreach (NOEWidget widget in telBoxItems) {
						widget.hasChanged = value;
					}
					NOEManager.trace.add_trace ("unlock TELEPHONICBOX hasChanged test ");
				}
			}
		}

		/// <summary>
		/// Ajout d'un widget 
		/// </summary>
		/// <param name="w"></param>
		public override void addChild (NOEWidget w)
		{
			// RIGHT items go to the end, LEFT items to the front, and others go before the last
			// two items. Inserting a LEFT item at index 0 shifts every existing tab one place
			// right, so _active is incremented to keep pointing at the same tab.
			if (w is NOETelephonicBoxItem) {
				if ((w as NOETelephonicBoxItem).accesskey == NOETelephonicBoxItem.RIGHT) {
					telBoxItems.Add (w);
				} else if ((w as NOETelephonicBoxItem).accesskey == NOETelephonicBoxItem.LEFT) {
					telBoxItems.Insert (0, w);
					_active++;
				} else {
					// Example: with items [A, B, C], Count-2 is 1, so the new item lands between A
					// and B. With zero or one item it is appended.
					if (telBoxItems.Count > 1) {
						telBoxItems.Insert (telBoxItems.Count-2, w);					
					} else {
						telBoxItems.Add (w);
					}
				}
			} else {
				NOEManager.trace.add_trace ("lock TELEPHONICBOX addChild test ");
				// Ordinary children are inserted at the front, so the most recently added one is
				// tried first by propagateMouseEvt.
				_children.Insert (0, w);
				NOEManager.trace.add_trace ("unlock TELEPHONICBOX addChild test ");
			}
		}
		
		/// <summary>
		/// Lors de la destruction d'un de ces informations
		/// </summary>
		/// <param name="w"></param>
		public override void deleteChild (NOEWidget w)
		{
			if (w is NOETelephonicBoxItem) {
				// The item is matched only when it lies before _active; removing it then shifts
				// the focused tab left by one. Example: items [A, B, C] with _active 2 on C;
				// deleting A at index 0 sets _active to 1, still C. Deleting the focused tab or a
				// later one leaves _active unchanged.
				for (byte i = 0; i < telBoxItems.Count; i++) {
					if ((telBoxItems [i] as NOETelephonicBoxItem) == w && i < _active) {
						if (_active > 0) {
							_active--;
						}
						else{
						_active = 0;
						}
						break;
					}
				}
				telBoxItems.Remove (w);
			} else {
				NOEManager.trace.add_trace ("lock TELEPHONICBOX deleteChild test ");
				_children.Remove (w);
				NOEManager.trace.add_trace ("unlock TELEPHONICBOX deleteChild test ");
			}
		}
		
		
		public override void disposeChildren ()
		{
			NOEManager.trace.add_trace ("lock TELEPHONICBOX disposeChildren test ");
			// The loop ends only once disposing element 0 takes it out of _children, so each
			// widget's Dispose must unlink it from this list.
			while (_children.Count > 0) {
				(_children [0] as NOEWidget).Dispose ();
			}
			_children.Clear ();
			NOEManager.trace.add_trace ("unlock TELEPHONICBOX disposeChildren test ");
			
			// Same pattern for the tabs; a NOETelephonicBoxItem's Dispose also hides the shared
			// popup when that popup is linked to the item.
			while (telBoxItems.Count > 0) {
				(telBoxItems [0] as NOEWidget).Dispose ();
			}
			telBoxItems.Clear ();
		}
		/// <summary>
		/// Propagation d'un evenement de type clavier au container
		/// </summary>
		/// <param name="__key">Evenement</param>
		/// <returns>vrai evenement traité, faux evnement pas traité</returns>
		public override bool propagateKeyEvt (KeyEventArgs __key)
		{
			NOEManager.trace.add_trace ("lock TELEPHONICBOX propagateKeyEvt test ");
			// Visible tabs are offered the key in list order before the container's own handling
			// in base; the first tab that reports it handled stops the search.
			for (uint i = 0; i < telBoxItems.Count; i++) {
				if ((telBoxItems [(int)i] as NOEWidget).visible && (telBoxItems [(int)i] as NOEWidget).propagateKeyEvt (__key)) {
					return true;
				}
			}
			NOEManager.trace.add_trace ("unlock TELEPHONICBOX propagateKeyEvt test ");
			return base.propagateKeyEvt (__key);
		}
		
		/// <summary>
		/// Propagation d'un evenement de type code reçu au container
		/// </summary>
		/// <param name="__key">Evenement</param>
		/// <returns>vrai evenement traité, faux evnement pas traité</returns>
		public override bool propagateCodeEvt (char __key)
		{
			NOEManager.trace.add_trace ("lock TELEPHONICBOX propagateCodeEvt test ");
			// Same order as propagateKeyEvt, applied to code events.
			for (uint i = 0; i < telBoxItems.Count; i++) {
				if ((telBoxItems [(int)i] as NOEWidget).visible && (telBoxItems [(int)i] as NOEWidget).propagateCodeEvt (__key)) {
					return true;
				}
			}
			NOEManager.trace.add_trace ("unlock TELEPHONICBOX propagateCodeEvt test ");
			return base.propagateCodeEvt (__key);
		}
		
		/// <summary>
		/// récupération d'une évennement clavier emis par un enfant
		/// </summary>
		/// <param name="key">l'évenement emis</param>
		public override void onKeyEvent (KeyEventArgs key)
		{
			// Previous and next move focus with wrap-around. With 3 tabs, previous from 0 goes to
			// 2 and next from 2 goes to 0. The server is told which tab now has focus. With no tab
			// there is nothing to move to.
			if (telBoxItems.Count == 0)
				return;
			switch (((byte)key.KeyCode)) {
				case (byte)CAPI2Keyboard.Event.VK_PREVIOUS:
					if (_active > 0) {
						_active--;
					} else {
						_active = (byte)(telBoxItems.Count - 1);
					}
					// The notification carries the objectid of the tab that now has focus. Unlike
					// onCodeEvent, this path leaves the items' _focus flags for paint to set from
					// _active.
					UaLink.sendNotifAndSetTickCount (NOEManager.OPCODE_EVT_TELEPHONICBOX_FOCUS, (short)(telBoxItems [_active] as NOETelephonicBoxItem).objectid, 0, null, 0, NOEManager.context.getRoutingCode ());
					break;
				case (byte)CAPI2Keyboard.Event.VK_NEXT:
					if (_active < telBoxItems.Count - 1) {
						_active++;
					} else {
						_active = 0;
					}
					UaLink.sendNotifAndSetTickCount (NOEManager.OPCODE_EVT_TELEPHONICBOX_FOCUS, (short)(telBoxItems [_active] as NOETelephonicBoxItem).objectid, 0, null, 0, NOEManager.context.getRoutingCode ());
					break;
			}
			// Marks the box for redraw even when the key was neither previous nor next.
			hasChanged = true;
		}
		
		#region 2 soft keys system
		/// <summary>
		/// récupération d'une évennement code emis par un enfant
		/// </summary>
		/// <param name="key">l'évenement emis</param>
		public override void onCodeEvent (char key)
		{
			// Soft-key counterpart of onKeyEvent; it returns before any indexing when there are no
			// tabs.
			if (telBoxItems.Count == 0)
				return;
			switch (key) {
				case (char)CAPI2SoftKeyboard.Event.VK_PREVIOUS:
					if (_active > 0) {
						_active--;
					} else {
						_active = (byte)(telBoxItems.Count - 1);
					}
					UaLink.sendNotifAndSetTickCount (NOEManager.OPCODE_EVT_TELEPHONICBOX_FOCUS, (short)(telBoxItems [_active] as NOETelephonicBoxItem).objectid, 0, null, 0, NOEManager.context.getRoutingCode ());
					break;
				case (char)CAPI2SoftKeyboard.Event.VK_NEXT:
					if (_active < telBoxItems.Count - 1) {
						_active++;
					} else {
						_active = 0;
					}
					UaLink.sendNotifAndSetTickCount (NOEManager.OPCODE_EVT_TELEPHONICBOX_FOCUS, (short)(telBoxItems [_active] as NOETelephonicBoxItem).objectid, 0, null, 0, NOEManager.context.getRoutingCode ());
					break;
			}
			// Here the focus flags are updated at once, so only the tab at index _active has
			// _focus true.
			for (byte i = 0; i < telBoxItems.Count; i++) {
				(telBoxItems [i] as NOETelephonicBoxItem)._focus = (i == _active);
			}
			hasChanged = true;
		}
		
		public override void getassociatedKey ()
		{

		}
		
		#endregion
		
		/// <summary>
		/// Demande de propagation d'une évennement souris au widget
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="left"></param>
		/// <returns></returns>
		public override bool propagateMouseEvt (int x, int y, bool left)
		{
			NOEManager.trace.add_trace ("lock TELEPHONICBOX propagateMouseEvt test ");
			// Ordinary children get the click before the tabs. Unlike the key paths, nothing is
			// passed to base, and false is returned when no widget claims the click.
			foreach (NOEWidget child in _children) {
				if (child.visible && child.propagateMouseEvt (x, y, left)) {
					return true;
				}
			}
			NOEManager.trace.add_trace ("unlock TELEPHONICBOX propagateMouseEvt test ");
			foreach (NOEWidget w in telBoxItems) {
				if (w.visible) {
					if (w.propagateMouseEvt (x, y, left)) {
						return true;
					}
				}
			}
			return false;
		}
		
		public void drawBottomBorder (Graphics g)
		{
			String resourceName = "";
			if (absoluteHeight % 2 == 1) {
				resourceName = "pinb_border1a_";
			} else {
				resourceName = "pinb_border1b_";
			}
		}

		public void drawBackground (Graphics g)
		{
			// Stretches the whole border1 image into a rectangle inset 3 pixels from each side of
			// the box, starting at row _rowMapType1[2] and Y_BOTTOM_OFFSET-1 pixels shorter than
			// absoluteHeight.
			if (NOEManager.is_malvoyant_activated ()) {
				g.DrawImage ((Bitmap)skins ["border1"],
				             new Rectangle (this.absoluteX + 3, _rowMapType1 [2], this.absoluteWidth - 3 - 3, absoluteHeight - Y_BOTTOM_OFFSET + 1),
				             new Rectangle (0, 0, (skins ["border1"] as Bitmap).Width, (skins ["border1"] as Bitmap).Height),
				             GraphicsUnit.Pixel);
			} else if (NOEManager.is_rainbow_activated () || NOEManager.is_dark_activated ()) {
                g.DrawImage((Bitmap)skins["border1"],
                             new Rectangle(this.absoluteX + 3, _rowMapType1[2], this.absoluteWidth - 3 - 3, absoluteHeight - Y_BOTTOM_OFFSET + 1),
                             new Rectangle(0, 0, (skins["border1"] as Bitmap).Width, (skins["border1"] as Bitmap).Height),
                             GraphicsUnit.Pixel);
			} else {
				g.DrawImage ((Bitmap)skins ["border1"],
				             new Rectangle (this.absoluteX + 3, _rowMapType1 [2], this.absoluteWidth - 3 - 3, absoluteHeight - Y_BOTTOM_OFFSET + 1),
				             new Rectangle (0, 0, (skins ["border1"] as Bitmap).Width, (skins ["border1"] as Bitmap).Height),
				             GraphicsUnit.Pixel);
			}
		}
		
		public override void hide (Graphics g)
		{
			
		
			// The strip is restored only after a paint has drawn the band. Source and destination
			// rectangles are identical, so the background image is copied pixel for pixel into a
			// 320 by 33 strip that starts 39 pixels above _rowMapType1[2].
			if(painted){
				int telbox_y_start = _rowMapType1 [2]-33-6;
				g.DrawImage ((Bitmap)skins ["background"],
						             new Rectangle (0, telbox_y_start, 320, 33),
						             new Rectangle (0, telbox_y_start, 320, 33),
						             GraphicsUnit.Pixel);
			}
			
			base.hide (g);
		}
		
		public override void paint (Graphics g)
		{
			NOEManager.trace.add_trace ("Into " + ToString () + " paint method()");
			if (_visible) {
				if (_hasChanged || _redraw) {
					// Passes the manager the 320 by 23 area that starts 27 pixels above the
					// reference row, before the band is drawn over it.
					NOEManager.getStaticThis ().hide_if_inside (0, _rowMapType1 [2] - 27, 320, 23);
					
					// Redraws the same 320 by 33 strip that hide restores, which wipes the
					// previous tabs first.
					int telbox_y_start = _rowMapType1 [2]-33-6;
					g.DrawImage ((Bitmap)skins ["background"],
					             new Rectangle (0, telbox_y_start, 320, 33),
					             new Rectangle (0, telbox_y_start, 320, 33),
					             GraphicsUnit.Pixel);
					
					NOEManager.trace.add_trace ("Draw FrameBox part");
					drawBackground (g);
					drawBottomBorder (g);
					
					// The bottom skin's height sets a strip that ends at _rowMapType1[2] across
					// the box width. The bottom image itself is drawn over it only in the default
					// theme, because refreshSkins loads a different bottom image for rainbow and
					// dark.
					Rectangle tab_sel_no_rainbow = new Rectangle ((int)absoluteX,
					                                              _rowMapType1 [2] - (skins ["bottom"] as Bitmap).Height,
					                                              (int)absoluteWidth,
					                                              (skins ["bottom"] as Bitmap).Height);
					drawBackground (g, tab_sel_no_rainbow);
					
					if (!NOEManager.is_rainbow_activated () && !NOEManager.is_dark_activated ()) {
						NOEGraphics.drawImage (g, (Bitmap)skins ["bottom"],
						                       (int)absoluteX, _rowMapType1 [2] - (int)(skins ["bottom"] as Bitmap).Height,
						                       (int)absoluteWidth, (int)(skins ["bottom"] as Bitmap).Height , false);
					}
					
					int rel_access_key;
					// Every item but the last takes its index as its slot. The last takes slot 7,
					// the rightmost 40-pixel column at x 280 to 320 from absoluteX, and only a
					// lone item whose accesskey is LEFT goes to slot 0 instead. Example: 3 items
					// get slots 0, 1 and 7.
					for (byte i = 0; i < telBoxItems.Count; i++) {
						(telBoxItems [i] as NOETelephonicBoxItem)._focus = (i == _active);
						if (i == telBoxItems.Count - 1) {
							if (telBoxItems.Count == 1) {
								if (((telBoxItems [i] as NOETelephonicBoxItem).accesskey == NOETelephonicBoxItem.RIGHT)
								    || ((telBoxItems [i] as NOETelephonicBoxItem).accesskey == NOETelephonicBoxItem.UNSPECIFIED)) {
									rel_access_key = 7;
								} else {
									rel_access_key = 0;
								}
							} else {
								rel_access_key = 7;
							}

						} else {
							rel_access_key = i;
						}
						(telBoxItems [i] as NOETelephonicBoxItem).paint (g, rel_access_key);
					}
					// Tells hide that the strip has been drawn and must be restored.
					painted = true;
				}
			}
			// base.paint runs even when the box is hidden or unchanged.
			base.paint (g);
			NOEManager.trace.add_trace ("Out from " + ToString () + " paint method()");
		}
		
		public override void refreshSkins ()
		{
			// Rebuilds the table with the same keys as the constructor; the bottom image follows
			// the theme active at this call, so this must run after a theme change.
			skins.Clear ();
			skins.Add ("border1", NOEGraphics.getSkin ("new_border1"));
			skins.Add ("background", NOEGraphics.getImage ("background"));
			
			if (NOEManager.is_rainbow_activated () || NOEManager.is_dark_activated ()) {
				skins.Add ("bottom", NOEGraphics.getSkin ("new_cct_bottom3_middle"));
			} else {
				skins.Add ("bottom", NOEGraphics.getSkin ("new_cct_bottom_empty"));
			}
		}
		
		/// <summary>
		/// Constructeur 
		/// </summary>
		/// <param name="___OBJECTID"></param>
		/// <param name="__anchorid"></param>
		public NOETelephonicBox (ushort ___OBJECTID, ushort __anchorid) : base (___OBJECTID, __anchorid)
		{
			// _enable is set false here and true further down, so it ends true.
			_enable = false;
			_vsplit = 0;
			_timeout = 0;
			_forceTopPosition = true;
			_active = 0;
			painted = false;
            border = 7;
			telBoxItems = new ArrayList ();
			_enable = true;
			
			// The box listens for the previous and next keys and for two soft-key codes, which
			// onKeyEvent and onCodeEvent handle.
			addKey2List ((byte)CAPI2Keyboard.Event.VK_PREVIOUS);
			addKey2List ((byte)CAPI2Keyboard.Event.VK_NEXT);
			
			// 2 soft keys system
			addCode2List ('\uE111');
			addCode2List ('\uE112');
			
			skins = new Hashtable ();
			skins.Add ("border1", NOEGraphics.getSkin ("new_border1"));
			skins.Add ("background", NOEGraphics.getImage ("background"));
			
			if (NOEManager.is_rainbow_activated () || NOEManager.is_dark_activated ()) {
				skins.Add ("bottom", NOEGraphics.getSkin ("new_cct_bottom3_middle"));
			} else {
				skins.Add ("bottom", NOEGraphics.getSkin ("new_cct_bottom_empty"));
			}
		}
	}
}
