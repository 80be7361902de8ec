/*
 * Renders a scrollable list of items in one or two columns and turns key, fictive-code, soft-key
 * and touch input into selection changes and notifications sent through UaLink. Items live in the
 * items list. _firstItemToDraw marks the first visible item, and a page is _nbLineToDisplay rows
 * times (1 + _mode) columns. getDisplayedItemsPos recomputes _nbLineToDisplay from the grid row
 * map on each repaint. Before key and code events are handled, getassociatedKey rebuilds the
 * soft-key tables, so the soft key at table position i selects item _firstItemToDraw + i. paint
 * draws each visible ListBoxItem and then the page-based scroll bar, which also records the page
 * number used by the accessibility description.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;


namespace AlsaVo
{
    
	
    /// <summary>
    /// List widget that registers the keys and codes it handles through addKey2List and
    /// addCode2List; the constructor, the mode and showActive setters and getassociatedKey keep
    /// those lists in step with the current layout and page.
    /// </summary>
    public class NOEListBox:NOEWidget
	{
        /// <summary>
        /// Logger for this class; only GetChild writes to it, when it catches an exception.
        /// </summary>
        private static log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Scroll-bar bitmaps keyed by role names such as "sbar_bg" and "sbar_lift_top"; filled in
        /// the constructor, refilled by refreshSkins and read by drawCursor and drawCursor2, which
        /// cast each entry to Bitmap.
        /// </summary>
        protected Hashtable skins;


		/// <summary>
		/// One list entry. The icon and label setters dereference _owner, so _owner must be set
		/// before either is assigned, as the constructor does. Every setter except ownership flags
		/// the owner as changed so that it repaints.
		/// </summary>
		public class ListBoxItem
		{
            /// <summary>
            /// Optional Windows Forms label overlay, created only when the manager's blind_option
            /// is set; when present, paint positions this control with the item text instead of
            /// drawing the text into the Graphics.
            /// </summary>
            public System.Windows.Forms.Label label1;
			NOEListBox _owner;
			/// <summary>
			/// Raw ownership; OWNERSHIP_NOT_SET makes the ownership property fall back to the
			/// context object's ownership.
			/// </summary>
			protected byte _ownership;
			protected ushort _icon;
			protected string  _label;
		    /// <summary>
		    /// Per-item font, starting as NOEManager.fontRegular and passed by reference to
		    /// NOEManager.getLabelFont each time the label is set; paint uses it in place of the
		    /// font it is given whenever it is not null.
		    /// </summary>
		    public Font _labelfont;
			protected string _value;
			/// <summary>
			/// Bitmap for _icon from NOEGraphics.getIcon, or null when the icon is 0; paint reads
			/// its Width and Height whenever _icon is not 0.
			/// </summary>
			Bitmap iconBitmap;
			public byte ownership
			{
				// Returns the item's own ownership unless it is OWNERSHIP_NOT_SET, in which case
				// the ownership of the context object stored under CONTEXT_OBJECTID is used;
				// soft-key and touch selection pass this value to getRoutingCode.
				get{ if (_ownership!=NOEManager.OWNERSHIP_NOT_SET) return _ownership;
			        else return ((NOEContext)NOEManager.objects[NOEManager.CONTEXT_OBJECTID]).ownership;}
				// Only the three known ownership constants are stored; any other value is ignored
				// and the previous one is kept. The constructor writes _ownership directly and so
				// skips this check.
				set{if (value==NOEManager.OWNERSHIP_MY || value==NOEManager.OWNERSHIP_THEIR|| value==NOEManager.OWNERSHIP_NOT_SET) _ownership=value;}
			}
			public ushort icon
			{
				get{return _icon;}
				set
				{
					// Icon 0 clears the bitmap and any other value looks it up; either way the
					// owner is flagged so that the list repaints.
					if (value==0) 
						iconBitmap = null;
					else 
                        iconBitmap= NOEGraphics.getIcon(value);
					_icon=value;
					_owner._hasChanged=true;
                }
			}
			public string label
			{
				get{return _label;}
                set
                {
                    // The raw text is stored first and then handed, together with the item font,
                    // to getLabelFont. Both are passed by reference, so that call can replace
                    // either one. The owner is flagged as changed before the call.
                    _label = value;
                    _owner._hasChanged = true;
                    NOEManager.getLabelFont(ref _label, ref _labelfont);
                }
            }
            
            public string value
			{
				get{return _value;}
				// The value is what Enter, soft-key and touch selection send, UTF-8 encoded, in
				// the OPCODE_EVT_LISTBOX notification.
				set{_value=value;
					_owner._hasChanged=true;}
			}

            /// <summary>
            /// Draws the item centred vertically on y. With leftIcon true, x is the left edge and
            /// content runs rightward; with leftIcon false, x is the right edge and content is laid
            /// out leftward, which the owner uses for the right column. The layout step can shorten
            /// or pad _label permanently. The drawing path then appends a #!?%&amp;@# marker, so
            /// later passes know the layout work is already done.
            /// </summary>
            public void paint(Graphics g, int x, int y, Font _font, bool leftIcon, bool selected)
            {
                // The item font, when set, overrides the owner's font for both measuring and
                // drawing.
                if (_labelfont != null)
                    _font = _labelfont;
                SizeF sizeLabel;

                sizeLabel = g.MeasureString(_label, _font);
                int refx, refy;
                // Width available for text. One column leaves 21 pixels (14 + 7) for the scroll
                // bar; two columns use half the widget less 7. With absoluteWidth 320 that gives
                // 299 or 153.
                int widthLabel = _owner.mode == NOEListBox.ONE_COLUMN ? _owner.absoluteWidth - 14 - 7: _owner.absoluteWidth / 2 - 7;
      
                // An icon takes away from that width. iconBitmap is not null whenever _icon is not
                // 0, because the icon setter loads it.
                widthLabel = _icon != 0 ? widthLabel - iconBitmap.Width : widthLabel;
                string tmpLabel1 = _label;
                string tmpLabel = _label;
    
                // index finds the `\^` separator between a left and a right text part; index1
                // finds the #!?%&@# marker that the drawing path appends after each draw.
                int index = tmpLabel.IndexOf("\\^");
                int index1 = tmpLabel.IndexOf("#!?%&@#");
                int tmpLabelLength = tmpLabel.Length;
        
           
                // Layout rewriting happens only when there is no overlay label; with label1, the
                // text is handled in the overlay branch further down.
                if (label1 == null)
                {
                    // Marker present: the label was drawn before, so the marker is stripped and
                    // the already laid-out text is kept, skipping padding and truncation.
                    if (index1 != -1)
                    {
                        tmpLabel1 = tmpLabel.Substring(0, index1).Trim();
                        sizeLabel = g.MeasureString(tmpLabel1, _font);
                        tmpLabel = tmpLabel1;
                        _label = tmpLabel1;
                    }
                    else if (index != -1 && index != tmpLabelLength - 2)
                    {           
                        int taille = tmpLabel.Length;
                        string tmpLabel11 = tmpLabel.Substring(0, index).Trim();
                        string tmpLabel21 = tmpLabel.Substring(index + 2).Trim();
                        tmpLabel11 = tmpLabel11 + " ";
                        tmpLabel1 = tmpLabel11 + tmpLabel21;
                        // Bold text is treated as 5 pixels wider when checking whether the label
                        // fits.
                        int decBold = _font.Bold ? 5 : 0;
       
                        // Spaces are added after the left part one at a time until the joined text
                        // no longer fits, which pushes the right part toward the right edge. With
                        // widthLabel 153 and bold text, padding stops once the measured width
                        // passes 148. The loop also stops if adding a space leaves the measured
                        // width unchanged.
                        if (sizeLabel.Width > 0 && sizeLabel.Width + decBold <= widthLabel)
                        {
                            float oldWidthLabel = sizeLabel.Width;
                            while (sizeLabel.Width > 0 && sizeLabel.Width + decBold <= widthLabel)
                            {
                                oldWidthLabel = sizeLabel.Width;
                                tmpLabel11 += " ";
                                tmpLabel1 = tmpLabel11 + tmpLabel21;
                                sizeLabel = g.MeasureString(tmpLabel1, _font);
                                if (oldWidthLabel == sizeLabel.Width)
                                    break;

                            }
                        }
                        // Non-bold labels, and labels whose left part contains an arrow, get two
                        // more spaces of separation.
                        if ((!_font.Bold) || tmpLabel11.Contains("<-") || tmpLabel11.Contains("->"))
                        {
                            tmpLabel11 += "  ";
                            tmpLabel1 = tmpLabel11 + tmpLabel21;
                        }
                        // Storing the text with a trailing `\^` marks the padding as done; the
                        // draw step strips those two characters again.
                        _label = tmpLabel1.Trim() + "\\^";
                        sizeLabel = g.MeasureString(tmpLabel1.Trim(), _font);
                    }
                    else
                    {
                        NOEManager.trace.add_trace("NOEListBox::paint position _label =[" + _label + "].");

                        // Plain label wider than the space: characters are dropped from the end
                        // until it fits, then the last three remaining characters are replaced by
                        // "...". For example, "ABCDEFGHIJ" fitting as "ABCDEF" becomes "ABC...". A
                        // measured width of 0 also ends the loop, and labels left shorter than 3
                        // characters get no ellipsis.
                        if (label1 == null && sizeLabel.Width > 0 && sizeLabel.Width > widthLabel)
                        {
                            while (sizeLabel.Width > 0 && sizeLabel.Width > widthLabel)
                            {
                                _label = _label.Remove(_label.Length - 1, 1);
                                sizeLabel = g.MeasureString(_label, _font);
                            }
                            if (_label.Length >= 3)
                            {
                                _label = _label.Remove(_label.Length - 3, 3);
                                _label = _label.Insert(_label.Length, "...");
                                sizeLabel = g.MeasureString(_label, _font);
                            }
                        }
                    }
                  
                }
                
                // refx is the icon x and refy holds the text x. Left anchoring puts the icon 5
                // pixels in from x and the text 2 pixels after the icon. Right anchoring ends the
                // icon 5 pixels before x and ends the text 2 pixels before the icon.
                if (leftIcon)
                {
                    refx = x + 5;
                    refy = refx;
                    if (_icon != NOEManager.ICON_NONE)
                        refy = refy + iconBitmap.Width + 2;
                }
                else
                {
                    refx = x - 5;
                    if (_icon != NOEManager.ICON_NONE)
                        refx = refx - iconBitmap.Width;
                    refy = (int)(refx - sizeLabel.Width - 2);
                }
             
                // The highlight spans the full text width on the item's side and the measured text
                // height, centred on y.
                if (selected)
                    g.FillRectangle(NOEManager.lightblueBrush, new Rectangle(leftIcon ? x + 5 : x - 5 - widthLabel, (int)(y - sizeLabel.Height / 2), widthLabel, (int)sizeLabel.Height));
                if (_icon != 0)
                    NOEGraphics.drawImage(g, iconBitmap, refx, y - iconBitmap.Height / 2, false);
                // With an overlay label, a two-part label is rejoined with a fixed run of twelve
                // spaces instead of measured padding. The result, without its `\^`, goes through
                // the label setter, which reruns getLabelFont and flags the owner. Later paints
                // therefore see no marker and take the set_label_parameters path.
                if (label1 != null)
                {
                     
                    if (_label.Length > 0)
                    {    
                        index = tmpLabel1.IndexOf("\\^");
                        if (index != -1)
                        {
                            int tmpLabelLength1 = tmpLabel1.Length;
                            string tmpLabel11 = tmpLabel1.Substring(0, index).Trim();
                            string tmpLabel21 = tmpLabel1.Substring(index + 2).Trim();
                            tmpLabel11 = tmpLabel11 + " ";
                            sizeLabel = g.MeasureString(tmpLabel1, _font);
                            if (tmpLabel21.Length != 0)
                                tmpLabel1 = tmpLabel11 + "            " + tmpLabel21;
                            else
                                tmpLabel1 = tmpLabel11;
                            _label = tmpLabel1.Trim() + "\\^";
                            sizeLabel = g.MeasureString(tmpLabel1.Trim(), _font);
                            label1.Text = _label.Substring(0, _label.Length - 2).Trim();
                            
                            label = label1.Text;
                         }
                    }
                    // Rainbow and dark themes switch the overlay text to white; it is created
                    // black.
                    if (NOEManager.is_rainbow_activated() || NOEManager.is_dark_activated())
                    {
                        label1.ForeColor = Color.White;
                    }
                    // Places the overlay at the text x, top-aligned to the measured height.
                    // Two-part labels use the list-box variant with a 2-pixel width margin; other
                    // labels get a 5-pixel margin.
                    if (index != -1)
                        NOEManager.getStaticThis().set_label_parameters_forListBox(label1, refy,
                            (int)(y - sizeLabel.Height / 2), (int)(sizeLabel.Width + 2), (int)(sizeLabel.Height - 2), label);
                    else
                        NOEManager.getStaticThis().set_label_parameters(label1, refy,
                            (int)(y - sizeLabel.Height / 2), (int)(sizeLabel.Width + 5), (int)(sizeLabel.Height - 2), label);
                

                }
                else
                {
                    // Text colour is black by default, the rainbow brush or white under those
                    // themes, and white on a selected item over the light-blue highlight.
                    SolidBrush foregroundBrush = NOEManager.blackBrush;
                    if (NOEManager.is_rainbow_activated())
                        foregroundBrush = NOEManager.rainbowBrush;
                    else if (NOEManager.is_dark_activated())
                        foregroundBrush = NOEManager.whiteBrush;
                    // index was taken from the label as it was on entry. A label containing `\^`
                    // is drawn without its last two characters, which removes the trailing marker
                    // left by the layout step.
                    if (index != -1)
                    {     
                        string temp = _label.Substring(0, _label.Length - 2).Trim();
                        g.DrawString(temp, _font, selected ? NOEManager.whiteBrush : foregroundBrush, new RectangleF(refy, y - sizeLabel.Height / 2, sizeLabel.Width + 1, sizeLabel.Height));
                    }
                    else
                        g.DrawString(_label, _font, selected ? NOEManager.whiteBrush : foregroundBrush, new RectangleF(refy, y - sizeLabel.Height / 2, sizeLabel.Width + 1, sizeLabel.Height));
                    // Appending the marker makes the next paint take the stripping branch instead
                    // of laying the text out again; getAccessiblityName and GetChild remove it
                    // before exposing the label.
                    _label = _label + "#!?%&@#";
                }

            }
        
			/// <summary>
			/// The owner is assigned first because the icon and label setters flag _owner, and the
			/// regular font is set before the label so that getLabelFont starts from it. Ownership
			/// is written to the field without the setter's validation.
			/// </summary>
			public ListBoxItem(NOEListBox __owner, ushort __icon, string __label, string __value, byte __ownership)
			{
                _owner = __owner;
                icon = __icon;     
                _labelfont = NOEManager.fontRegular;
                label = __label;
                _value = __value;
                _ownership = __ownership;
                // With blind_option on, a transparent bold label of width 0 is created and
                // registered with the manager; deleteItem and clear unregister it.
                if (NOEManager.getStaticThis().blind_option)
                {
                    label1 = new System.Windows.Forms.Label();
                    label1.Width = 0;
                    label1.BackColor = Color.Transparent;
                    label1.ForeColor = Color.Black;
                    label1.Font = new Font(NOEManager.fontBold, NOEManager.getStaticThis().Font.Style | FontStyle.Bold);
                    NOEManager.getStaticThis().add_label(label1);
                }
                
			}
			
		}
		/// <summary>
		/// Height in pixels of each scroll-arrow zone at the top and bottom of the scroll bar; it
		/// also sets the width of the middle strip that two-column touch input ignores (10 pixels
		/// each side of x 160).
		/// </summary>
		private int arrowBgSize=20;
        /// <summary>
        /// 1-based page last shown by drawCursor2, reported by getAccessiblityDescription.
        /// </summary>
        private int pageNb = 1;

		/// <summary>
		/// Values of _mode. The code uses 1 + _mode as the number of columns, so ONE_COLUMN must
		/// stay 0 and TWO_COLUMNS 1.
		/// </summary>
		public const byte ONE_COLUMN=0;
		public const byte TWO_COLUMNS=1;
		public const byte FIRST=0;
		public const byte LAST=1;
        public const byte NOT_FIRST_NOR_LAST = 2;
       
		protected Byte _active;    //the active item
		protected Byte _realcount; //the real count(may be different from  real number of items in the list)
		protected byte _mode;
		protected byte _start;  //the first item displayed
		/// <summary>
		/// When true, sendFirstOrLastListBoxEvent sends nothing, and onCodeEvent drops the
		/// key-press notification at the start (start 0) or the end (start + count equals
		/// realcount) of the whole list.
		/// </summary>
		protected bool _circular;
		private bool _showEvent;	//show events from keys within the LB
		private bool _showActive;  // show the active key with focus.
        /// <summary>
        /// Index in items of the first visible item. Page scrolling keeps it a multiple of the page
        /// size _nbLineToDisplay * (1 + _mode), while row moves with showActive shift it by one row
        /// (1 + _mode).
        /// </summary>
        protected int _firstItemToDraw;
        /// <summary>
        /// Number of visible rows, copied from _ItemPos.Count each time getDisplayedItemsPos runs;
        /// 0 until the first repaint.
        /// </summary>
        protected int _nbLineToDisplay;
        /// <summary>
        /// Y centre of each visible row, filled by getDisplayedItemsPos; paint, GetChild and
        /// GetChildCount index it by row.
        /// </summary>
        protected ArrayList _ItemPos;
        /// <summary>
        /// Set when items are inserted or removed, and cleared by getDisplayedItemsPos.
        /// </summary>
        protected bool _nbLinesMayHaveChanged;
        /// <summary>
        /// Set on every navigation step that can move the view or the selection.
        /// </summary>
        protected bool _redrawBckgr;

	/// <summary>
	/// ListBoxItem entries in display order; every item index used in this class is an index into
	/// this list.
	/// </summary>
	public ArrayList items;
	/// <summary>
	/// Largest byte value; insertItem rejects an index of 255 or more.
	/// </summary>
	public const byte MAX_ITEMS=255;
    
	public Byte active
	{
		get{return _active;}
        // Out-of-range values leave _active unchanged, but the list is still flagged as changed. A
        // valid value also moves the view to the start of the page that holds it: with 5 rows in
        // two columns the page is 10 items, so active 23 gives _firstItemToDraw 20. Before the
        // first layout (_nbLineToDisplay 0), only _active changes.
        set
        {
            if (value >= 0 && value < items.Count)
            {			
                _active = value; 
                if (_nbLineToDisplay > 0)
                {
                    if ((active / (_nbLineToDisplay * (1 + _mode))) > 0)
                        _firstItemToDraw = (active / (_nbLineToDisplay * (1 + _mode)) * (_nbLineToDisplay * (1 + _mode)));
                    else
                        _firstItemToDraw = 0;
                }
            }
            _hasChanged = true;
                      
        }
	}
	public int count
	{
		get{return items.Count;}
        // Stores nothing. It only pulls _firstItemToDraw back one page at a time until it is below
        // the new count; for example, first 20, page 10 and value 15 end at 10. A value of 0
        // changes nothing. Each step subtracts the page size, so _nbLineToDisplay must be above 0
        // whenever a step is needed.
        set
        {
            while (_firstItemToDraw >= value && value > 0)
                _firstItemToDraw -= _nbLineToDisplay * (1 + _mode);
        }
	}
	/// <summary>
	/// Total length of the whole list, of which items holds the part beginning at start.
	/// drawCursor2 bases the page count on it and raises it to count when it is smaller.
	/// </summary>
	public Byte realcount
	{
		get{return _realcount;}
		set{if( value>=0 && value <=MAX_ITEMS)  
                _realcount=value;}
	}
	public byte mode
	{
		get{return _mode;}
		// One column removes Left, Right and Enter from both input lists. Two columns adds them
		// only when showActive is already on, so the order in which mode and showActive are set
		// matters. Any other value is ignored. getassociatedKey later adds Enter back whenever
		// showActive is on.
		set{switch (value)
			{
				case ONE_COLUMN:
                        deleteKey2List((byte)Keys.Left);
                        deleteKey2List((byte)Keys.Right);
                        deleteKey2List((byte)Keys.Enter);
                        deleteCode2List(NOEManager.FICTIVEKEY_CURSOR_LEFT);
                        deleteCode2List(NOEManager.FICTIVEKEY_CURSOR_RIGHT);
                        deleteCode2List(NOEManager.FICTIVEKEY_ENTER);
                        _mode = value;
                        break;
				case TWO_COLUMNS:
                        if (_showActive)
                        {
                            addKey2List((byte)Keys.Left);
                            addKey2List((byte)Keys.Right);
                            addKey2List((byte)Keys.Enter);
                            addCode2List(NOEManager.FICTIVEKEY_CURSOR_LEFT);
                            addCode2List(NOEManager.FICTIVEKEY_CURSOR_RIGHT);
                            addCode2List(NOEManager.FICTIVEKEY_ENTER);
                        }
                        _mode = value;
                        break;
			}
            }
	}
	/// <summary>
	/// Offset of items[0] within the full list; getScrollPosition, drawCursor and the circular end
	/// checks add it to local indices.
	/// </summary>
	public byte start
	{
		get{return _start;}
        set
        {
            if (value >= 0 && value <= MAX_ITEMS)
                _start = value;
        }

	}
    public bool circular
    {
        get { return _circular; }
        set { _circular = value; }
    }
	public bool showEvent
	{
		get{return _showEvent;}
        set { _showEvent = value; }
	}
	public bool showActive
	{
		get{return _showActive;}
		// Left, Right and Enter are registered only for a two-column list with showActive on;
		// every other combination removes them. getassociatedKey rebuilds the lists from Up, Down,
		// Enter (when showActive) and the soft keys, without Left and Right.
		set{
                _showActive=value;
                if (_showActive && _mode == TWO_COLUMNS)
                {
                    addKey2List((byte)Keys.Left);
                    addKey2List((byte)Keys.Right);
                    addKey2List((byte)Keys.Enter);
                    addCode2List(NOEManager.FICTIVEKEY_CURSOR_LEFT);
                    addCode2List(NOEManager.FICTIVEKEY_CURSOR_RIGHT);
                    addCode2List(NOEManager.FICTIVEKEY_ENTER);
                }
                else
                {
                    deleteKey2List((byte)Keys.Left);
                    deleteKey2List((byte)Keys.Right);
                    deleteKey2List((byte)Keys.Enter);
                    deleteCode2List(NOEManager.FICTIVEKEY_CURSOR_LEFT);
                    deleteCode2List(NOEManager.FICTIVEKEY_CURSOR_RIGHT);
                    deleteCode2List(NOEManager.FICTIVEKEY_ENTER);
                }
		}
	}

	/// <summary>
	/// Inserts a new item at __index. The index must be below MAX_ITEMS, and, as ArrayList.Insert
	/// requires, no greater than items.Count, or an ArgumentOutOfRangeException is thrown. The line
	/// count is then marked for recomputation.
	/// </summary>
	public void insertItem(byte __index,ushort __icon, string __label, string __value,byte __ownership)
	{
		if (__index>=0 && __index<MAX_ITEMS)
		{
            NOEManager.trace.add_trace("NOEListBox::InsertItem: label = " + __label);
			items.Insert(__index,new ListBoxItem(this,__icon,__label,__value,__ownership));
            _hasChanged = true;
            _nbLinesMayHaveChanged = true;
		}

           
	}
	
    /// <summary>
    /// Unregisters the item's overlay label from the manager before removing the item, and flags
    /// the container rather than the list itself; indices outside the list are ignored.
    /// </summary>
    public void deleteItem(int __index)
    {
        if (__index >= 0 && __index < items.Count)
        {
            if ((items[__index] as ListBoxItem).label1 != null)
                NOEManager.getStaticThis().remove_label((items[__index] as ListBoxItem).label1);
            items.RemoveAt(__index);
            _nbLinesMayHaveChanged = true;
            container.hasChanged = true;
        }
    }
    /// <summary>
    /// Returns the overlay label of item i, which is null when blind_option was off at creation; i
    /// must be a valid index.
    /// </summary>
    public Label getListBoxItemLabel(int i)
    {
        return (items[i] as ListBoxItem).label1;
    }
    /// <summary>
    /// Unregisters every overlay label before emptying the list, so that no label stays attached to
    /// the manager; the container is flagged for repaint.
    /// </summary>
    public void clear()
	{
		for (Int32 i = 0; i < count; i++)
		{
			if ((items[i] as ListBoxItem).label1 != null)
				NOEManager.getStaticThis().remove_label((items[i] as ListBoxItem).label1);
		}
		items.Clear();
        _nbLinesMayHaveChanged = true;
        container.hasChanged = true;
	}
  
   protected ArrayList associatedKey = new ArrayList();
   protected ArrayList associatedCode = new ArrayList();
   

   /// <summary>
   /// Maps each visible item to the soft key beside its row. The scan over _rowMapType1 starts at 1
   /// and runs until absoluteY + 14 lies between the entries one before and one after, then steps
   /// back one. Row r owns keys 112 + 2r (left) and 113 + 2r (right).
   /// </summary>
   public override void getassociatedKey()
   {
       byte rowSoftKeyLeft = 1;
       int rowFirstItem = absoluteY + 14;
       associatedKey.Clear();
       associatedCode.Clear();
       if (_grid == NOEManager.MAP1)//MAP 1
       {
           // Example: if absoluteY + 14 first lies between _rowMapType1[2] and _rowMapType1[4] at
           // value 3, the decrement leaves 2, and the first row uses key 116 (F5).
           while (!((_rowMapType1[rowSoftKeyLeft - 1] <= rowFirstItem) && (rowFirstItem <= _rowMapType1[rowSoftKeyLeft + 1])))
               rowSoftKeyLeft++;
           rowSoftKeyLeft--;

           NOEManager.trace.add_trace("Position of the first softKey is: " + rowSoftKeyLeft);
           NOEManager.trace.add_trace("_nbLineToDisplay = " + _nbLineToDisplay);
           
           // One column: only the left key of each row, one per visible row, even past the last
           // item.
           if (_mode == ONE_COLUMN)
           {
               for (int i = rowSoftKeyLeft; i < rowSoftKeyLeft + _nbLineToDisplay; i++)
               {
                   associatedKey.Add((byte)(112 + 2 * i));
                   associatedCode.Add((char)(57648 + 2 * i));
               }
           }
           else
           {
               NOEManager.trace.add_trace("Number of items = " + items.Count);
               NOEManager.trace.add_trace("The first item to draw is := " + _firstItemToDraw);
               
               // Two columns: the left key and then the right key of each row, stopping once there
               // is one key per remaining item. With 3 items left after _firstItemToDraw and first
               // row 0, the keys are 112, 113 and 114.
               for (int i = rowSoftKeyLeft; i < rowSoftKeyLeft + _nbLineToDisplay; i++)
               {
                   if (associatedKey.Count < items.Count -_firstItemToDraw)
                       associatedKey.Add((byte)(112 + 2 * i));
                   if (associatedKey.Count < items.Count - _firstItemToDraw)
                       associatedKey.Add((byte)(113 + 2 * i));
                   if (associatedCode.Count < items.Count - _firstItemToDraw)
                       associatedCode.Add((char)(57648 + 2 * i));
                   if (associatedCode.Count < items.Count - _firstItemToDraw)
                       associatedCode.Add((char)(57649 + 2 * i));

               }
           }
       }
       else  // MAP2
       {
           // Other grids build the same tables with the same _rowMapType1 scan. Soft-key presses
           // select items only on MAP1, but these tables still decide which keys the widget
           // registers.
           while (!((_rowMapType1[rowSoftKeyLeft - 1] <= rowFirstItem) && (rowFirstItem <= _rowMapType1[rowSoftKeyLeft + 1])))
               rowSoftKeyLeft++;
           rowSoftKeyLeft--;

           NOEManager.trace.add_trace("Position of the first softKey is: " + rowSoftKeyLeft);
           NOEManager.trace.add_trace("_nbLineToDisplay = " + _nbLineToDisplay);
           
           if (_mode == ONE_COLUMN)
           {
               for (int i = rowSoftKeyLeft; i < rowSoftKeyLeft + _nbLineToDisplay; i++)
               {
                   associatedKey.Add((byte)(112 + 2 * i));
                   associatedCode.Add((char)(57648 + 2 * i));
               }
           }
           else
           { 
               NOEManager.trace.add_trace("Number of items = " + items.Count);
               NOEManager.trace.add_trace("The first item to draw is := " + _firstItemToDraw);
               for (int i = rowSoftKeyLeft; i < rowSoftKeyLeft + _nbLineToDisplay; i++)
               {
                   if (associatedKey.Count < items.Count - _firstItemToDraw)
                       associatedKey.Add((byte)(112 + 2 * i));
                   if (associatedKey.Count < items.Count - _firstItemToDraw)
                       associatedKey.Add((byte)(113 + 2 * i));
                   if (associatedCode.Count < items.Count - _firstItemToDraw)
                       associatedCode.Add((char)(57648 + 2 * i));
                   if (associatedCode.Count < items.Count - _firstItemToDraw)
                       associatedCode.Add((char)(57649 + 2 * i));
               }
           }

           NOEManager.trace.add_trace("stop .");
       }

       // The lists are cleared and refilled on each call, so soft keys of the previous page stop
       // being registered.
       clearKeyList();
       clearCodeList();
       addKey2List((byte)Keys.Up);
       addKey2List((byte)Keys.Down);
       addCode2List(NOEManager.FICTIVEKEY_CURSOR_UP);
       addCode2List(NOEManager.FICTIVEKEY_CURSOR_DOWN);
       if (showActive)
       {
           addKey2List((byte)Keys.Enter);
           addCode2List(NOEManager.FICTIVEKEY_ENTER);
       }
       NOEManager.trace.add_trace("Number of associated SoftKey = " + associatedKey.Count);

        for (byte i = 0; i < associatedKey.Count; i++)
        {
            addKey2List((byte)associatedKey[i]);
           // F-number for the trace: key 112 prints F1.
           NOEManager.trace.add_trace("F" + (1 + (byte)associatedKey[i] - 112) + " is an Associated Key");

        }
       
        for (byte i = 0; i < associatedCode.Count; i++)
       {    
           addCode2List((char)associatedCode[i]);
           NOEManager.trace.add_trace((1 + (char)associatedCode[i] - 57648) + " is an Associated Code");

       }
      

       }
   /// <summary>
   /// Refreshes the soft-key tables and key lists for the current page before the base class
   /// handles the key, since both depend on _firstItemToDraw.
   /// </summary>
   public override bool propagateKeyEvt(KeyEventArgs __key)
   {
       NOEManager.trace.add_trace("Enter into NOEListBox::getassociatedKey method");
       getassociatedKey();
       NOEManager.trace.add_trace("Exit from NOEListBox::getassociatedKey method");
       
       return base.propagateKeyEvt(__key);
   }
   /// <summary>
   /// Same refresh as propagateKeyEvt, for fictive key codes.
   /// </summary>
   public override bool propagateCodeEvt(char __key)
   {
       NOEManager.trace.add_trace("Enter into NOEListBox::getassociatedKey method");
      
       getassociatedKey();
       NOEManager.trace.add_trace("Exit from NOEListBox::getassociatedKey method");

       return base.propagateCodeEvt(__key);
   }

   /// <summary>
   /// Handles physical keys. firstItem and lastItem describe the view before the key moves it and
   /// are passed to sendFirstOrLastListBoxEvent after the move. ownershipValue is 21, or 22 when
   /// the context ownership is 2, and is the last argument of the key-press notification.
   /// </summary>
   public override void onKeyEvent(KeyEventArgs key)
	{ 
        byte ownershipValue = 21;
        bool firstItem = false;
        bool lastItem = false;

        char KeyTranslation;
        char valueKey;

        if (NOEManager.context.ownership == 2)
            ownershipValue = 22;


        if (_firstItemToDraw == 0)
            firstItem = true;
        if (_firstItemToDraw + _nbLineToDisplay * (1 + _mode) >= items.Count)
            lastItem = true;
        switch (key.KeyCode)
        {
        case Keys.Up:
            
            // Without a highlighted item, Up scrolls a whole page and wraps from the top to the
            // last page: with a page of 10, 23 items go to 20 and 20 items go to 10. A view
            // starting above 0 but at or below _nbLineToDisplay goes to 0.
            if (!_showActive)
            {
                if (_firstItemToDraw > _nbLineToDisplay)
                    _firstItemToDraw -= _nbLineToDisplay * (1 + _mode);
                else if (_firstItemToDraw == 0)
                {
                    if (items.Count > 0 && items.Count % (_nbLineToDisplay * (1 + _mode)) == 0)
                        _firstItemToDraw = items.Count - (_nbLineToDisplay * (1 + _mode));
                    else
                        _firstItemToDraw = items.Count / (_nbLineToDisplay * (1 + _mode)) * _nbLineToDisplay * (1 + _mode);
                }
                else
                    _firstItemToDraw = 0;

            }
            else if (_active > _mode)
            {
                if (_active <= _firstItemToDraw + _mode)
                    _firstItemToDraw -= 1 + _mode;
                _active -= (byte)(1 + _mode);
            }
            _hasChanged = true;
            _redrawBckgr = true;
            KeyTranslation = (char)NOEManager.FICTIVEKEY_CURSOR_UP;

            // The notification carries this object's id and the up code, UTF-8 encoded.
            if (_showEvent)
                UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_KEY_PRESS, (short)objectid, 0, System.Text.Encoding.UTF8.GetBytes(KeyTranslation.ToString()), 0, ownershipValue);


            sendFirstOrLastListBoxEvent(firstItem, lastItem, true);
           
            break;
        case Keys.Down:
            
            // Pages forward until the start of the last full page, L = (count / page) * page. A
            // view at L, or at the last page when count divides evenly, wraps to 0. With a page of
            // 10, 23 items go 0, 10, 20, 0, and 20 items go 0, 10, 0. The division needs
            // _nbLineToDisplay above 0.
            if (!_showActive)
            {
                if (_firstItemToDraw + _nbLineToDisplay * (1 + _mode) < items.Count / (_nbLineToDisplay * (1 + _mode)) * _nbLineToDisplay * (1 + _mode))
                    _firstItemToDraw += _nbLineToDisplay * (1 + _mode);
                else if (_firstItemToDraw == items.Count / (_nbLineToDisplay * (1 + _mode)) * _nbLineToDisplay * (1 + _mode))
                    _firstItemToDraw = 0;
                else if (items.Count % (_nbLineToDisplay * (1 + _mode)) == 0)
                    _firstItemToDraw = 0;
                else
                    _firstItemToDraw = items.Count / (_nbLineToDisplay * (1 + _mode)) * _nbLineToDisplay * (1 + _mode);

            }

            else
            {
                // The active setter ignores an index past the end, and otherwise moves the view to
                // the page holding the new item.
                active = (byte)(_active + 1 + _mode);
                if (_active >= _firstItemToDraw + _nbLineToDisplay * (1 + _mode))
                    _firstItemToDraw += 1 + _mode;
            }
            _hasChanged = true;
            _redrawBckgr = true;
            valueKey= (char)NOEManager.FICTIVEKEY_CURSOR_DOWN;

            if (_showEvent)
                UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_KEY_PRESS, (short)objectid, 0, System.Text.Encoding.UTF8.GetBytes(valueKey.ToString()), 0, ownershipValue);

            sendFirstOrLastListBoxEvent(firstItem, lastItem, false);

            break;

            case Keys.Right: 
             // Moves the highlight to the right column of its row: 4 becomes 5, and 5 stays 5. It
             // is skipped when the highlight is on the last item, so an empty right cell is never
             // selected.
             if (showActive)
                {
                    if (_active < items.Count - 1)
                    {
                        _active = (byte)((_active / 2) * 2 + 1);
                        _hasChanged = true;
                        _redrawBckgr = true;
                    }
	    		}
                break;
            case Keys.Left: 
            	if (showActive)
				{
					// Moves the highlight to the left column: 5 becomes 4, and 4 stays 4.
					_active = (byte)((_active / 2) * 2);
					_hasChanged = true;
                    _redrawBckgr = true;
		        }
                break;
            case Keys.Enter: 
				// Sends OPCODE_EVT_LISTBOX with the active index and the item's value, using the
				// context's routing code.
				if (showActive)
				{
                _hasChanged = true;
                _redrawBckgr = true;
                if (_active < items.Count)

                    UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_LISTBOX, (short)objectid, active, System.Text.Encoding.UTF8.GetBytes((items[active] as ListBoxItem).value), 0, NOEManager.context.getRoutingCode());
                
            }
            break;

   			default:
                {
                    // On MAP1, keys 112 to 121 (F1 to F10) act as soft keys, and the key's
                    // position in associatedKey is the offset from _firstItemToDraw. A match
                    // selects that item, sends it with a routing code from the item's own
                    // ownership, and returns. A match past the end only moves _active.
                    if (((byte)key.KeyCode >= 112) && (byte)key.KeyCode <= 121)//SoftKeys
                    {
                        if (_grid == NOEManager.MAP1)//MAP 1
                        {
                            for (int i = 0; i < associatedKey.Count; i++)
                            {
                                if ((byte)key.KeyCode == (byte)associatedKey[i])
                                {
                                    _active = (byte)(_firstItemToDraw + i);
                                    if (_active < items.Count)
                                        UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_LISTBOX, (short)objectid, active, System.Text.Encoding.UTF8.GetBytes((items[active] as ListBoxItem).value), 0, NOEManager.context.getRoutingCode((items[active] as ListBoxItem).ownership));
                                    return;
                                }
                            }   
                        }
      
                    }
                    break;
                }
        }
        
		
	}
   
    /// <summary>
    /// Same navigation as onKeyEvent for fictive key codes, with these differences: first/last
    /// events are sent before the move; key-press notifications carry object id 0 and the received
    /// code; Down checks _nbLineToDisplay and the list end; and circular lists drop the
    /// notification at either end of the whole list. onMouseEvent replays taps through here.
    /// </summary>
    public override void onCodeEvent(char key)
    {
        byte ownershipValue = 21;
        bool firstItem = false;
        bool lastItem = false;
        bool circularLB = true;


        if (NOEManager.context.ownership == 2)
            ownershipValue = 22;

        bool is_a4200 = false;
        if(Environment.GetEnvironmentVariable("PBX_TYPE") == "A4200")
        {
            is_a4200 = true;
        }

        if (_firstItemToDraw == 0)
            firstItem = true;
        if (_firstItemToDraw + _nbLineToDisplay * (1 + _mode) >= items.Count)
            lastItem = true;

        switch (key)
        {
            case (char)NOEManager.FICTIVEKEY_CURSOR_UP:

                sendFirstOrLastListBoxEvent(firstItem, lastItem, true);

                if (!_showActive)
                {
                    if (_firstItemToDraw > _nbLineToDisplay)
                        _firstItemToDraw -= _nbLineToDisplay * (1 + _mode);
                    else if (_firstItemToDraw == 0)
                    {
                        if (items.Count > 0 && items.Count % (_nbLineToDisplay * (1 + _mode)) == 0)
                            _firstItemToDraw = items.Count - (_nbLineToDisplay * (1 + _mode));
                        else
                            _firstItemToDraw = items.Count / (_nbLineToDisplay * (1 + _mode)) * _nbLineToDisplay * (1 + _mode);
                    }
                    else
                        _firstItemToDraw = 0;

                }
                else if (_active > _mode)
                {
                    if (_active <= _firstItemToDraw + _mode)
                        _firstItemToDraw -= 1 + _mode;
                    _active -= (byte)(1 + _mode);
                }
                else
                {
                    // In the top row, a circular list whose items start at the head of the whole
                    // list (start 0) sends no key-press notification.
                    if (start == 0 && circular)
                        circularLB = false;
                }
                _hasChanged = true;
                _redrawBckgr = true;

                if (_showEvent &&  circularLB == true)
                    UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_KEY_PRESS, (short)0, 0, System.Text.Encoding.UTF8.GetBytes(key.ToString()), 0, ownershipValue);           
                break;

            case (char)NOEManager.FICTIVEKEY_CURSOR_DOWN:

                sendFirstOrLastListBoxEvent(firstItem, lastItem, false);

                // The paging branch requires at least one visible row; otherwise the highlight
                // branch below is tried.
                if (!_showActive && _nbLineToDisplay != 0)
                {
                    if (_firstItemToDraw + _nbLineToDisplay * (1 + _mode) < items.Count / (_nbLineToDisplay * (1 + _mode)) * _nbLineToDisplay * (1 + _mode))
                        _firstItemToDraw += _nbLineToDisplay * (1 + _mode);
                    else if (_firstItemToDraw == items.Count / (_nbLineToDisplay * (1 + _mode)) * _nbLineToDisplay * (1 + _mode))
                        _firstItemToDraw = 0;
                    else if (items.Count % (_nbLineToDisplay * (1 + _mode)) == 0)
                        _firstItemToDraw = 0;
                    else
                        _firstItemToDraw = items.Count / (_nbLineToDisplay * (1 + _mode)) * _nbLineToDisplay * (1 + _mode);

                }

                else if ((byte)(_active + 1 + _mode) < count)
                {
                    active = (byte)(_active + 1 + _mode);
                    if (_active >= _firstItemToDraw + _nbLineToDisplay * (1 + _mode))
                        _firstItemToDraw += 1 + _mode;
                }
                else
                {
                    // At the bottom of a circular list whose loaded items reach the end of the
                    // whole list (start + count == realcount), the notification is dropped.
                    if (start + count == realcount && circular)
                        circularLB = false;
                }
                _hasChanged = true;
                _redrawBckgr = true;
                if (_showEvent & circularLB)
                {
                    UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_KEY_PRESS, (short)0, 0, System.Text.Encoding.UTF8.GetBytes(key.ToString()), 0, ownershipValue);
                }
                break;

            case (char)NOEManager.FICTIVEKEY_CURSOR_RIGHT:
                if (showActive)
                {
                    if (_active < items.Count - 1)
                    {
                        _active = (byte)((_active / 2) * 2 + 1);
                        _hasChanged = true;
                        _redrawBckgr = true;
                    }
                }
                break;

            case (char)NOEManager.FICTIVEKEY_CURSOR_LEFT:
                if (showActive)
                {
                    _active = (byte)((_active / 2) * 2);
                    _hasChanged = true;
                    _redrawBckgr = true;
                }
                break;

            case (char)NOEManager.FICTIVEKEY_ENTER:
                if (showActive)
                {
                    _hasChanged = true;
                    _redrawBckgr = true;
                    if (_active < items.Count)

                        UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_LISTBOX, (short)objectid, active, System.Text.Encoding.UTF8.GetBytes((items[active] as ListBoxItem).value), 0, NOEManager.context.getRoutingCode());

                }
                break;

            default:
                {
                    if ((key >= '\uE130') && (key <= '\uE139'))//SoftKeys
                    {
                        if (_grid == NOEManager.MAP1)//MAP 1
                        {
                            for (int i = 0; i < associatedCode.Count; i++)
                            {
                                if (key == (char)associatedCode[i])
                                {
                                    _active = (byte)(_firstItemToDraw + i);
                                    if (_active < items.Count)
                                        UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_LISTBOX, (short)objectid, active, System.Text.Encoding.UTF8.GetBytes((items[active] as ListBoxItem).value), 0, NOEManager.context.getRoutingCode((items[active] as ListBoxItem).ownership));
                                    return;
                                }
                            }
                        }
                    }
                    break;
                }
            }
                
    }
    /// <summary>
    /// Turns a tap into a selection, using fixed screen values of 160, 320 and 240. A tap outside
    /// the scroll-bar strip is matched to one of five rows of _rowMapType1 and to the soft key on
    /// that row and side. On MAP1, that key selects and sends the item. On other grids, Up or Down
    /// codes are replayed from the old highlight to the tapped row, and then Enter may follow. Taps
    /// in the strip's arrow zones page through the manager.
    /// </summary>
    public override void onMouseEvent(int x, int y) //and touch event
    {
        // The tables are refreshed first so that the lookup matches the current page.
        getassociatedKey();
        int heightItem = 18, startFirstItem = 77, newIndex;
        int lb_count;
        char buttonPushed;

        byte softkeyLeft = 0;

        if (items.Count > 0)
        {
            // Strip excluded from item taps: in two columns, x within 10 pixels of 160; in one
            // column, x from 290 (320 - 20 - 10) rightward.
            if ((_mode == TWO_COLUMNS && (x < 160 - (arrowBgSize / 2)
                    || x > 160 + (arrowBgSize / 2))) ||
                    (_mode == ONE_COLUMN && x < 320 - arrowBgSize - 10))
            {
                for (int i = 0;i < 5;i++)
                {
                      // Row i lies strictly between _rowMapType1[1 + i] and _rowMapType1[2 + i],
                      // so a tap exactly on a boundary matches no row. The row's left key is 112 +
                      // 2i, and in two columns a tap right of x 160 takes the right key. The inner
                      // loops reuse i, and every path returns after the first matching row.
                      if (y > _rowMapType1[1+i] && y < _rowMapType1[2+i])
                      {
                          softkeyLeft = (byte)(112 + 2 * i);
                          if (_mode == TWO_COLUMNS)
                            if (x > 160)
                                softkeyLeft++;

                          if (_grid == NOEManager.MAP1)//MAP 1
                          {
                              for (i = 0; i < associatedKey.Count; i++)
                              {
                                  if (softkeyLeft == (byte)associatedKey[i])
                                  {
                                      _active = (byte)(_firstItemToDraw + i);
                                      if (_active < items.Count)
                                          UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_LISTBOX, (short)objectid, active, System.Text.Encoding.UTF8.GetBytes((items[active] as ListBoxItem).value), 0, NOEManager.context.getRoutingCode((items[active] as ListBoxItem).ownership));
                                    return;
                                  }
                              }
                              return;
                          }
                          else
                          {
                              // Remembers the highlight, so that the move can be replayed from it.
                              int oldActive = _active;

                              for (i = 0; i < associatedKey.Count; i++)
                              {
                                  if (softkeyLeft == (byte)associatedKey[i])
                                  {
                                      _active = (byte)(_firstItemToDraw + i);
                                      break;
                                  }
                              }

                              int row = 0;

                              if (_grid == NOEManager.MAP1)//MAP 1
                              {
                                  heightItem = 16;
                                  while (_rowMapType1[row + 2] - absoluteY < absoluteHeight)
                                  {
                                      if (_rowMapType1[row + 2] - absoluteY >= 0)
                                      {
                                          startFirstItem = _rowMapType1[row + 2];
                                          break;
                                      }
                                      else
                                          row = row + 1;
                                  }
                              }
                              else
                              {
                                // Rows on grids other than MAP1 are 18 pixels high, starting at
                                // the widget top.
                                heightItem = 18;
                                startFirstItem = absoluteY;
                              }

                              lb_count = items.Count;
                              // Target index from the tap: with _firstItemToDraw 0, absoluteY 40
                              // and y 80, (80 - 40) / 18 = 2, so newIndex is 2.
                              newIndex = _firstItemToDraw + (y - startFirstItem) / heightItem;

                              int delta = oldActive - newIndex;

                              NOEManager.trace.add_trace("(NOEListBox) ==============================================================>");
                              NOEManager.trace.add_trace("=====> startFirstItem = " + startFirstItem + " and heightItem=" + heightItem);
                              NOEManager.trace.add_trace("=====> newIndex = " + newIndex + " and y=" + y);
                              NOEManager.trace.add_trace("=====> lastIndex = " + oldActive);
                              NOEManager.trace.add_trace("=====> items.Count = " + lb_count);
                              NOEManager.trace.add_trace("=====> delta = " + delta);
                              // _active is restored before the move, so the target comes from the
                              // tap's y rather than from the soft-key lookup above. Taps below the
                              // last item do nothing further.
                              _active = (byte)oldActive;
                              if (newIndex <= lb_count - 1)
                              {

                                  // A positive delta means the target is above, so Up is replayed
                                  // that many times; a negative delta replays Down.
                                  if (delta < 0)
                                  {
                                      buttonPushed = (char)NOEManager.FICTIVEKEY_CURSOR_DOWN;
                                      delta = -delta;
                                  }
                                  else
                                  {
                                      buttonPushed = (char)NOEManager.FICTIVEKEY_CURSOR_UP;
                                  }

                                  // Each replayed code goes through onCodeEvent, so scrolling,
                                  // notifications and first/last events happen as for that many
                                  // presses; the highlight is then set directly to the target.
                                  for (i = 0; i < delta; i++)
                                      onCodeEvent(buttonPushed);
                                  _active = (byte)newIndex;
                                  // && binds before ||. Enter is sent unless the first item's
                                  // label starts with one of the four listed prefixes, but a tap
                                  // on the item that is already highlighted (delta 0) always sends
                                  // it. Lists with those prefixes therefore need a second tap to
                                  // activate an item.
                                  if (!(items[0] as ListBoxItem).label.StartsWith("\uE0CA") &&
                                      !(items[0] as ListBoxItem).label.StartsWith("\uE0CB") &&
				      !(items[0] as ListBoxItem).label.StartsWith("□") &&
				      !(items[0] as ListBoxItem).label.StartsWith("■") ||
                                      delta == 0)
                                      onCodeEvent((char)NOEManager.FICTIVEKEY_ENTER);

                                  NOEManager.trace.add_trace("==============================================================>");
                              }
                              return ;
                          }
                        }
                }
            }
            else if (y > absoluteY && y < (absoluteY + arrowBgSize))
                NOEManager.getStaticThis().OnKeyPressed(NOEManager.FICTIVEKEY_CURSOR_UP);
            else if (y > (240 - arrowBgSize) && y < 240)
                NOEManager.getStaticThis().OnKeyPressed(NOEManager.FICTIVEKEY_CURSOR_DOWN);
        }

    }
    
    /// <summary>
    /// Recomputes _ItemPos and _nbLineToDisplay. On MAP1, each _rowMapType1 boundary from index 2
    /// that lies inside the widget gives a row centred 16 pixels below it. The scan skips
    /// boundaries above the widget and stops at the first one at or past its bottom.
    /// </summary>
    protected void getDisplayedItemsPos()
    {
        NOEManager.trace.add_trace("Into NOEListBox.getDisplayedItemPos method");
        int yShiftTxtLB, i;
        i = 0;
        
        _ItemPos.Clear();
          if (_grid == NOEManager.MAP1)//MAP 1
          {
              yShiftTxtLB = 16;
              while ((_rowMapType1[i+2] - absoluteY) < absoluteHeight)
                {
                    if (_rowMapType1[i + 2] - absoluteY >= 0)
                  {
                      _ItemPos.Add(_rowMapType1[i + 2] + yShiftTxtLB);
                      i++;
                  }
                    else
                        i++;
                }
          }
          else // map 2
          {
              // Rows every 18 pixels. The first centre is 13 pixels down (18 / 2 + 4) when the
              // widget top is on _rowMapType2[2], otherwise 18. The bottom limit loses
              // Y_BOTTOM_OFFSET when the widget bottom is on _rowMapType2[COLS]. Example:
              // absoluteY 40, height 100, neither aligned, gives centres 58, 76, 94, 112 and 130,
              // so 5 rows.
              yShiftTxtLB = 18;
              int firstItemPos = _rowMapType2[2] == absoluteY ? absoluteY + yShiftTxtLB / 2 + 4 : absoluteY + yShiftTxtLB;
              int LastItemPos = _rowMapType2[COLS] == absoluteY + absoluteHeight ? absoluteY + absoluteHeight - Y_BOTTOM_OFFSET : absoluteY + absoluteHeight;

               while (firstItemPos + _ItemPos.Count * yShiftTxtLB < LastItemPos)
                  _ItemPos.Add(firstItemPos + _ItemPos.Count * yShiftTxtLB);
          }
       
        _nbLineToDisplay = _ItemPos.Count;
        _nbLinesMayHaveChanged = false;
        NOEManager.trace.add_trace("_nbLineToDisplay = " + _nbLineToDisplay );
        NOEManager.trace.add_trace("Out from NOEListBox.getDisplayedItemPos method");

    }
    /// <summary>
    /// Scroll bar sized by item count. fill is pixels per item (per row in two columns) of the
    /// track, which is the height less 4, and less both arrow zones when items overflow the view. i
    /// is the lift offset for _firstItemToDraw and m the lift length for one view. One column,
    /// height 200, 30 items and 10 rows give fill 156 / 30 = 5.2, so at _firstItemToDraw 10 the
    /// lift is 52 pixels down and 52 long.
    /// </summary>
    protected void drawCursor(Graphics g)
    {
        int x, i,m;
        double fill=0.0;
        
        // Gestion du Scroll dans le skin !
        int nb_page = 1;
        int current_page = 0;
        // Page count over the whole list uses count as the page size: realcount 45 with 20 items
        // loaded gives 2 pages plus 1 for the remainder, so 3. current_page is start / count.
        if (count > 0)
        {
            nb_page = realcount / count;
            if (realcount % count != 0)
                nb_page++;
            current_page = start / count;
            
        }
        
        if (_nbLineToDisplay != 0)
        {
            int sizeListBoxOption = 0;

            if ((double)items.Count / (_mode + 1) > _nbLineToDisplay)
                sizeListBoxOption = 2 * arrowBgSize;
            
            if (_mode == TWO_COLUMNS)
            {
                x = absoluteX + absoluteWidth / 2;

                // When the last page is partial and nothing is highlighted, the divisor is rounded
                // up to whole pages, so the track is shared out as if the last page were full.
                if (_showActive || items.Count % (_nbLineToDisplay * 2) == 0)
                    fill = (1.0 * (absoluteHeight - 4 - sizeListBoxOption) / (items.Count / 2 + items.Count % 2));
                else
                    fill = (1.0 * (absoluteHeight - 4 - sizeListBoxOption) / (items.Count / 2 / _nbLineToDisplay * _nbLineToDisplay + _nbLineToDisplay));

                i = (int)Math.Round(Convert.ToDouble(_firstItemToDraw / 2) * fill);
            }
            else
            {
                x = absoluteX + absoluteWidth - 10 - 0;
                if (_showActive || items.Count % _nbLineToDisplay == 0)
                    fill = (1.0 * (absoluteHeight - 4 - sizeListBoxOption) / (items.Count));
                else
                    fill = (1.0 * (absoluteHeight-4 - sizeListBoxOption) / (items.Count / _nbLineToDisplay * _nbLineToDisplay + _nbLineToDisplay));

                i = (int)Math.Round(Convert.ToDouble(_firstItemToDraw) * fill);
            }
        }
        else
        {
            x = _mode == TWO_COLUMNS ? absoluteX + absoluteWidth / 2 : absoluteX + absoluteWidth - 10 - 0;
            i = 0;
            m = 0;
        }

        // Overflow: draws both arrows, the track above and below the lift, and the lift in three
        // parts.
        if ((double)items.Count / (double)(_mode + 1) >  _nbLineToDisplay)
        {
            m = (int)Math.Round(_nbLineToDisplay * fill);
            NOEGraphics.drawImage(g, skins["sbar_button_top"] as Bitmap, x - (skins["sbar_button_top"] as Bitmap).Width / 2, absoluteY, true); 
            if (m + i < absoluteHeight - 4)
                NOEGraphics.drawImage(g, skins["sbar_bg"] as Bitmap, x - (skins["sbar_bg"] as Bitmap).Width/2, absoluteY + m + i + (skins["sbar_bg_top"] as Bitmap).Height, (skins["sbar_bg"] as Bitmap).Width, absoluteHeight - i - arrowBgSize - m - 4 - 2*(skins["sbar_bg_top"] as Bitmap).Height, true);
            if (i > 0)
                NOEGraphics.drawImage(g, skins["sbar_bg"] as Bitmap, x - (skins["sbar_bg"] as Bitmap).Width/2, absoluteY + arrowBgSize + (skins["sbar_bg_top"] as Bitmap).Height, (skins["sbar_bg"] as Bitmap).Width, i- 2*(skins["sbar_bg_top"] as Bitmap).Height, true);
            NOEGraphics.drawImage(g, skins["sbar_lift_top"] as Bitmap, x - (skins["sbar_lift_top"] as Bitmap).Width/2, absoluteY+arrowBgSize+i, true);
            NOEGraphics.drawImage(g, skins["sbar_lift"] as Bitmap, x-(skins["sbar_lift"] as Bitmap).Width/2, absoluteY+arrowBgSize+i+(skins["sbar_lift_top"] as Bitmap).Height,(skins["sbar_lift"] as Bitmap).Width, m-2*(skins["sbar_lift_top"] as Bitmap).Height,false);
            NOEGraphics.drawImage(g, skins["sbar_lift_bottom"] as Bitmap, x - (skins["sbar_lift_bottom"] as Bitmap).Width/2, absoluteY+arrowBgSize + m + i-(skins["sbar_lift_top"] as Bitmap).Height, false);
            NOEGraphics.drawImage(g, skins["sbar_button_bottom"] as Bitmap, x - (skins["sbar_button_bottom"] as Bitmap).Width / 2, absoluteY + absoluteHeight - arrowBgSize - 4, true);
        }
        else 
        {
            // Gestion page number show when pages > 1
            if (nb_page > 1)
            {
                // Page number display when List mode is enabled
                m = (int)Math.Round(_nbLineToDisplay * fill) - (2 * arrowBgSize);
                // A single view of several pages: the lift marks current_page within nb_page.
                NOEGraphics.drawImage(g, skins["sbar_bg"] as Bitmap, x - (skins["sbar_bg"] as Bitmap).Width / 2, absoluteY + arrowBgSize + (skins["sbar_bg_top"] as Bitmap).Height, (skins["sbar_bg"] as Bitmap).Width, m - 2 * (skins["sbar_bg_top"] as Bitmap).Height - 4, false);

                NOEGraphics.drawImage(g, skins["sbar_button_top"] as Bitmap, x - (skins["sbar_button_top"] as Bitmap).Width / 2, absoluteY, true);
                NOEGraphics.drawImage(g, skins["sbar_lift_top"] as Bitmap, x - (skins["sbar_lift_top"] as Bitmap).Width / 2, absoluteY + arrowBgSize + m * current_page / nb_page, true);
                NOEGraphics.drawImage(g, skins["sbar_lift"] as Bitmap, x - (skins["sbar_lift"] as Bitmap).Width / 2, absoluteY + arrowBgSize + m * current_page / nb_page + (skins["sbar_lift_top"] as Bitmap).Height, (skins["sbar_lift"] as Bitmap).Width, m / nb_page - 2 * (skins["sbar_lift_top"] as Bitmap).Height, false);
                NOEGraphics.drawImage(g, skins["sbar_lift_bottom"] as Bitmap, x - (skins["sbar_lift_bottom"] as Bitmap).Width / 2, absoluteY + arrowBgSize + m * current_page / nb_page + m / nb_page - (skins["sbar_lift_bottom"] as Bitmap).Height, true);
                NOEGraphics.drawImage(g, skins["sbar_button_bottom"] as Bitmap, x - (skins["sbar_button_bottom"] as Bitmap).Width / 2, absoluteY + arrowBgSize + m, true);

                
            }
            else
            {
                // Nothing to scroll: only the track is drawn.
                NOEGraphics.drawImage(g, skins["sbar_bg"] as Bitmap, x - (skins["sbar_bg"] as Bitmap).Width / 2, absoluteY + (skins["sbar_bg_top"] as Bitmap).Height, (skins["sbar_bg"] as Bitmap).Width, absoluteHeight - 2 * (skins["sbar_bg_top"] as Bitmap).Height - 4, false);
            }

        }
        
    }

    /// <summary>
    /// Page-based scroll bar used by paint. Pages are realcount divided by the page size, rounded
    /// up. The track (height less 4 and both arrow zones) is shared equally among pages; the lift
    /// is one share long and sits current_page shares down. Example: realcount 23, 5 rows, one
    /// column gives 5 pages, and height 200 gives fill 31.2, so page 2 sits 62 pixels down with a
    /// 31-pixel lift.
    /// </summary>
    protected void drawCursor2(Graphics g)
    {
        int x, i, m;
        int sizeListBoxOption = 0;
        double fill = 0.0;
        // Gestion du Scroll dans le skin !
        int nb_page = 1;
        int current_page = 0;
        // A realcount below count is raised to count and written to the field, so the page count
        // never undercounts the loaded items.
        if (realcount < count)
            _realcount = (byte)(count);
        if (count > 0 && _nbLineToDisplay > 0)
        {
            nb_page = realcount / (_nbLineToDisplay * (_mode + 1));

            if (realcount % (_nbLineToDisplay * (_mode + 1)) != 0)
                nb_page++;
            // getScrollPosition is only reached with at least one visible row, which its loops
            // need in order to end.
            current_page = getScrollPosition();
            
        }

        if (_nbLineToDisplay != 0)
        {
            sizeListBoxOption = 2 * arrowBgSize;
            if (_mode == TWO_COLUMNS)
            {
                x = absoluteX + absoluteWidth / 2;

                fill = (1.0 * (absoluteHeight - 4 - sizeListBoxOption) / nb_page);


                i = (int)Math.Round(Convert.ToDouble(current_page) * fill);
            }
            else
            {
                x = absoluteX + absoluteWidth - 10 - 0;
                fill = (1.0 * (absoluteHeight - 4 -sizeListBoxOption) / (nb_page));
                i = (int)Math.Round(Convert.ToDouble(current_page) * fill);
            }
        }
        else
        {
            x = _mode == TWO_COLUMNS ? absoluteX + absoluteWidth / 2 : absoluteX + absoluteWidth - 10 - 0;
            i = 0;
            m = 0;
        }
        // m is one page share of the track, rounded; with no visible rows, fill stays 0 and so
        // does m.
        m = (int)Math.Round(fill);
        NOEGraphics.drawImage(g, skins["sbar_bg"] as Bitmap, x - (skins["sbar_bg"] as Bitmap).Width / 2, absoluteY + (skins["sbar_button_top"] as Bitmap).Height, (skins["sbar_bg"] as Bitmap).Width, absoluteHeight - 4 - 2 * (skins["sbar_button_top"] as Bitmap).Height, true);

        // Arrows and lift appear only when there is more than one page; the track background is
        // always drawn.
        if (nb_page > 1)
        {
            NOEGraphics.drawImage(g, skins["sbar_button_top"] as Bitmap, x - (skins["sbar_button_top"] as Bitmap).Width / 2, absoluteY, true);
            NOEGraphics.drawImage(g, skins["sbar_lift_top"] as Bitmap, x - (skins["sbar_lift_top"] as Bitmap).Width / 2, absoluteY + arrowBgSize + i, true);
            NOEGraphics.drawImage(g, skins["sbar_lift"] as Bitmap, x - (skins["sbar_lift"] as Bitmap).Width / 2, absoluteY + arrowBgSize + i + (skins["sbar_lift_top"] as Bitmap).Height, (skins["sbar_lift"] as Bitmap).Width, m - 2 * (skins["sbar_lift_top"] as Bitmap).Height, false);
            NOEGraphics.drawImage(g, skins["sbar_lift_bottom"] as Bitmap, x - (skins["sbar_lift_bottom"] as Bitmap).Width / 2, absoluteY + arrowBgSize + m + i - (skins["sbar_lift_top"] as Bitmap).Height, true);
            NOEGraphics.drawImage(g, skins["sbar_button_bottom"] as Bitmap, x - (skins["sbar_button_bottom"] as Bitmap).Width / 2, absoluteY + absoluteHeight - arrowBgSize - 4, true);
        }
 
        // Stored for getAccessiblityDescription.
        pageNb = current_page + 1;


    }
    
    /// <summary>
    /// Joins the labels of the visible items with '|', left then right per row in two columns,
    /// strips the draw marker and trims the final separator; an empty view yields an empty string.
    /// </summary>
    public override string getAccessiblityName()
    { 
        string scontact = "";
        if (_mode == ONE_COLUMN)
        {
            for (int i=0;i<_ItemPos.Count;i++)
            { 
                if (i + _firstItemToDraw < items.Count)
                {
                    scontact = scontact + (items[i + _firstItemToDraw] as NOEListBox.ListBoxItem).label + "|";
                }
            }
        }
        else
        {
            for (int i = 0; i < _ItemPos.Count*2; i=i+2)
            {
                if (i + _firstItemToDraw < items.Count)
                {
                    scontact = scontact + (items[i + _firstItemToDraw] as NOEListBox.ListBoxItem).label + "|";
                }
                if (i + _firstItemToDraw + 1 < items.Count)
                {
                    scontact = scontact + (items[i + _firstItemToDraw + 1] as NOEListBox.ListBoxItem).label + "|";
                }
            }
        }
        scontact = scontact.Replace("#!?%&@#", "");
        scontact = scontact.TrimEnd('|');
        return scontact;
    }
    public override AccessibleRole getAccessiblityRole()
    {
        return AccessibleRole.List;
    }

    /// <summary>
    /// Visible item count: the items left after _firstItemToDraw, capped by the number of rows
    /// (times two in two columns), and never below 0.
    /// </summary>
    public override int GetChildCount()
    {
        if (_mode == ONE_COLUMN)
        {
            return System.Math.Max(0, System.Math.Min(items.Count - _firstItemToDraw, _ItemPos.Count));
        }
        return System.Math.Max(0, System.Math.Min(items.Count - _firstItemToDraw, _ItemPos.Count * 2));

    }

    /// <summary>
    /// Builds an accessible object for visible position index, with bounds from the measured label.
    /// In one column it sits at the widget's left edge on row index. In two columns, even indices
    /// sit left and odd ones are right-aligned to the widget's right edge, on row index / 2. The
    /// name is the 1-based position. Any exception, such as an index past _ItemPos, is logged and
    /// null is returned.
    /// </summary>
    public override AccessibleObject GetChild(int index)
    {
        NOEListItemAccessibleObject item = null;
        System.Drawing.Point point = new Point(0, 0);
        System.Drawing.Size size = new Size(0, 0);
        try
        {
            if (items.Count > 0 && index + _firstItemToDraw < items.Count)
            {
                string str = (items[index + _firstItemToDraw] as NOEListBox.ListBoxItem).label.Replace("#!?%&@#", "");
                SizeF sizeLabel = NOEManager.getStaticThis().buffGraphics.MeasureString(str, _font);
                if (_mode == ONE_COLUMN)
                {
                    point = new Point((int)absoluteX, (int)_ItemPos[index] - (int)sizeLabel.Height/2);
                    size = new Size((int)sizeLabel.Width, (int)sizeLabel.Height);
                }
                else if (index + _firstItemToDraw < items.Count)
                {
                    if (index % 2 == 0)
                    {
                        point = new Point((int)absoluteX, (int)_ItemPos[index / 2] - (int)sizeLabel.Height / 2);
                    }
                    else
                    {
                        point = new Point(absoluteX + absoluteWidth - (int)sizeLabel.Width, (int)_ItemPos[index / 2] - (int)sizeLabel.Height / 2);
                    }
                    size = new Size((int)sizeLabel.Width, (int)sizeLabel.Height);
                }
                // Bounds are scaled by the widget rescale and converted to screen coordinates
                // through the manager's form.
                NOEWidget.rescale(ref point, ref size);
                System.Drawing.Rectangle bounds = new Rectangle(NOEManager.getStaticThis().PointToScreen(point), size);
                item = new NOEListItemAccessibleObject(str, this, bounds, (index + 1).ToString() );
            }
        }
        catch (System.Exception e)
        {
            log.Error("NOEListBox GetChild error + " + e.Message);
        }
        return item;
    }
    /**
        <summary>Set a specific accessiblity information for NOEListBox and describe how LisBox looks like.</summary>
         */
    public override string getAccessiblityDescription()
    {
        // Reads PAGE_NB, CLICKABLE_LIST and NOT_CLICKABLE_LIST from the AlsaVo.Dic.Messages
        // resources in the UI culture. MAP1 lists count as clickable, which matches the key and
        // code handlers selecting by soft key only on MAP1.
        ResourceManager resManager = new ResourceManager("AlsaVo.Dic.Messages", Assembly.GetExecutingAssembly());
        string accessibilityInfo = resManager.GetString("PAGE_NB", Thread.CurrentThread.CurrentUICulture) + pageNb;
        if (_grid == NOEManager.MAP1)
        {
            accessibilityInfo += ", " + resManager.GetString("CLICKABLE_LIST", Thread.CurrentThread.CurrentUICulture);
        }
        else
        {
            accessibilityInfo += ", " + resManager.GetString("NOT_CLICKABLE_LIST", Thread.CurrentThread.CurrentUICulture);
        }
        return accessibilityInfo;
    }

    /// <summary>
    /// Widget rectangle in screen coordinates; any exception leaves an empty rectangle.
    /// </summary>
    public override Rectangle getAccessiblityBounds()
    {
        Rectangle bounds= new Rectangle();
        System.Drawing.Point point = new Point(0, 0);
        System.Drawing.Size size = new Size(0, 0);
        try
        {
            point = new Point((int)absoluteX, (int)absoluteY);
            size = new Size((int)absoluteWidth, (int)absoluteHeight);
            NOEWidget.rescale(ref point, ref size);
            bounds = new Rectangle(NOEManager.getStaticThis().PointToScreen(point), size);
        }
        catch (System.Exception)
        {
        }
        return bounds;
    }
    /// <summary>
    /// Repaints only when visible and flagged. Row positions are recomputed first, then the
    /// background, the items and the scroll bar are drawn. hide_if_inside runs on the widget
    /// rectangle before the items, whose paint may position overlay labels again. The base paint
    /// runs on every call.
    /// </summary>
    public override void paint(System.Drawing.Graphics g)
	{
        if (_visible)
        {
            if (_hasChanged || _redraw)
            {
                getDisplayedItemsPos();
                drawBackground(g, new Rectangle((int)absoluteX, (int)absoluteY, (int)absoluteWidth, (int)absoluteHeight));
                NOEManager.getStaticThis().hide_if_inside(absoluteX, absoluteY, absoluteWidth, absoluteHeight);

                if (_mode == ONE_COLUMN)
                {
                    for (int i = 0; i < _ItemPos.Count; i++)
                    {
                        if (i + _firstItemToDraw < items.Count)
                            (items[i + _firstItemToDraw] as ListBoxItem).paint(g, absoluteX, (int)_ItemPos[i], _font, true, _showActive && i + _firstItemToDraw == active);
                    }

                }
                else //two-columns
                {
                    // Two columns: item i is left-anchored at absoluteX and item i + 1
                    // right-anchored at the widget's right edge, both on row i / 2.
                    for (int i = 0; i < (_ItemPos.Count) * 2; i = i + 2)
                    {
                        if (i + _firstItemToDraw < items.Count)
                            (items[i + _firstItemToDraw] as ListBoxItem).paint(g, absoluteX, (int)_ItemPos[i / 2], _font, true, _showActive && i + _firstItemToDraw == active);
                        if (i + _firstItemToDraw + 1 < items.Count)
                            (items[i + _firstItemToDraw + 1] as ListBoxItem).paint(g, absoluteX + absoluteWidth, (int)_ItemPos[i / 2], _font, false, _showActive && i + _firstItemToDraw + 1 == active);
                    }
                }
                drawCursor2(g);
            }
        }
        base.paint(g);
    }
    /// <summary>
    /// 0-based page of the highlighted item (with showActive) or of the view start, offset by
    /// start; the loop counts the page boundaries passed. Example: start 0, active 12 and page 5
    /// pass 5 and 10 but not 15, giving 2. With a page size of 0 the loop condition cannot become
    /// false.
    /// </summary>
    public int getScrollPosition()
    {
        int current_page = 0;
        int tmp = 1;
        if (showActive)
        {
            while (start + _active >= _nbLineToDisplay * (1 + _mode) * tmp)
            {
                tmp++;
                current_page++;
            }
        }
        else
        {
            if (start + _firstItemToDraw == 0)
                current_page = 0;
            else if (start + _firstItemToDraw >= _nbLineToDisplay * (1 + _mode) * tmp)
            {
                while (start + _firstItemToDraw >= _nbLineToDisplay * (1 + _mode) * tmp)
                {
                    tmp++;
                    current_page++;
                }
            }
        }
        return current_page;
    }

    public void sendFirstOrLastListBoxEvent(bool first, bool last, bool up)
    {
        
        // Circular lists never send first or last. && binds before ||, so without showActive the
        // event follows the view alone, and with it the active item must be at index 0 or have
        // no item below it.
        if (!circular)
        {
            if (first && up)
                if (_active == 0 && showActive || !showActive)
                    UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_LISTBOX_FIRST, (short)objectid, 0, null, 0, NOEManager.context.getRoutingCode());
            // Example: showActive, two columns, 10 items and active 8 give 8 + 1 + 1 = 10 >= 10,
            // so LAST is sent.
            if (last && !up)
                if (_active + 1 + _mode >= count && showActive || !showActive)
                    UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_LISTBOX_LAST, (short)objectid, 0, null, 0, NOEManager.context.getRoutingCode());
        }

    }

    /// <summary>
    /// Reloads the same eight scroll-bar images as the constructor, under the same keys; the
    /// Hashtable is cleared first because Add throws on an existing key.
    /// </summary>
    public override void refreshSkins()
    {
        skins.Clear();
        skins.Add("sbar_bg_bottom", NOEGraphics.getSkin("new_sbar_big_bg_bottom"));
        skins.Add("sbar_bg_top", NOEGraphics.getSkin("new_sbar_big_bg_top"));
        skins.Add("sbar_bg", NOEGraphics.getSkin("new_sbar_big_bg_middle"));
        skins.Add("sbar_lift_bottom", NOEGraphics.getSkin("new_sbar_big_lift_bottom"));
        skins.Add("sbar_lift_top", NOEGraphics.getSkin("new_sbar_big_lift_top"));
        skins.Add("sbar_lift", NOEGraphics.getSkin("new_sbar_big_lift_middle"));
        skins.Add("sbar_button_top", NOEGraphics.getSkin("new_sbar_button_top"));
        skins.Add("sbar_button_bottom", NOEGraphics.getSkin("new_sbar_button_bottom"));
    }
	/// <summary>
	/// Sets defaults before any layout: MAP1 grid, zero geometry, and two columns with showActive
	/// off. The mode setter therefore adds nothing, and the showActive setter removes Left, Right
	/// and Enter. Only Up and Down are registered until getassociatedKey adds soft keys and Enter.
	/// </summary>
	public NOEListBox(UInt16 __objectid,UInt16 __anchorid):base(__objectid,__anchorid)
	{
        _ItemPos = new ArrayList();
        _firstItemToDraw = 0;
        _nbLineToDisplay = 0;
        _redrawBckgr = false;
        _grid = NOEManager.MAP1;
        _x = 0;
        _w = 0;
        _h = 0;
        _y = 0;
        fontid = 0;
        mode = TWO_COLUMNS;
        showActive = false;
        _active = 0;
        items = new ArrayList();
        _forceTopPosition = false;
        //keypropagation
        addKey2List((byte)Keys.Up);
        addKey2List((byte)Keys.Down);
        addCode2List(NOEManager.FICTIVEKEY_CURSOR_UP);
        addCode2List(NOEManager.FICTIVEKEY_CURSOR_DOWN);

        
        
        //skin addon
        skins = new Hashtable();
        skins.Add("sbar_bg_bottom", NOEGraphics.getSkin("new_sbar_big_bg_bottom"));
        skins.Add("sbar_bg_top", NOEGraphics.getSkin("new_sbar_big_bg_top"));
        skins.Add("sbar_bg", NOEGraphics.getSkin("new_sbar_big_bg_middle"));
        skins.Add("sbar_lift_bottom", NOEGraphics.getSkin("new_sbar_big_lift_bottom"));
        skins.Add("sbar_lift_top", NOEGraphics.getSkin("new_sbar_big_lift_top"));
        skins.Add("sbar_lift", NOEGraphics.getSkin("new_sbar_big_lift_middle"));
        skins.Add("sbar_button_top", NOEGraphics.getSkin("new_sbar_button_top"));
        skins.Add("sbar_button_bottom", NOEGraphics.getSkin("new_sbar_button_bottom"));



    }
        

		

        }
}
