/*
 * Shows a scrollable list of label/value entries inside a bordered box with a skinned scrollbar.
 * Up/Down, as keys or device codes, move a highlighted active item, and Enter sends the active
 * item's value as a notification. Items live in an ArrayList of nested ActionListBoxItem objects.
 * insertItem and deleteItem set _nbLinesMayHaveChanged, so the next paint first rebuilds the row
 * positions in getDisplayedItemsPos and then draws. _firstItemToDraw and _nbLineToDisplay form the
 * visible window that navigation keeps around _active, and drawCursor sizes the scrollbar lift
 * from that same window. Mouse clicks become an item index and are replayed as scroll codes plus
 * Enter, so they take the same path as key input.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using NAudio.Wave;
using log4net;

namespace AlsaVo
{
    public class NOEActionListBox : NOEWidget
    {
        /// <summary>
        /// These are the values the mode property accepts; within this class the mode is read only
        /// in drawCursor, where items.Count / (_mode + 1) decides whether a scrollbar lift is
        /// drawn.
        /// </summary>
        public const byte DO_NOTHING = 0;
        public const byte CLOSE = 1;
        public const byte DELETE = 2;
        protected byte _mode;
        public byte mode
        {
            get { return _mode; }
            // Values above 2 are ignored, and the previous mode stays in place.
            set { if (value <= 2) _mode = value; }
        }

        protected Hashtable skins;
        protected byte _active;
        public byte active
        {
            get { return _active; }
            // Only indices of existing items are stored, but hasChanged is set even when the value
            // is rejected, so an out-of-range assignment still asks for a repaint.
            set {
                if ((value >= 0) && (value < items.Count))
                {
                    _active = value;

                }
                hasChanged = true;
            }
        }
        public int count
        {
            get { return items.Count; }
            // The setter does nothing; count always reflects items.Count.
            set {  }
        }

        protected byte _realcount;
        public byte realcount
        {
            get { return _realcount; }
            // A byte always lies in 0..255, so every assigned value is stored.
            set { if ((value >= 0) && (value <= 255)) _realcount = value; }
        }

        protected byte _start;
        public byte start
        {
            get { return _start; }
            set { if ((value >= 0) && (value <= 255)) _start = value; }
        }

        protected bool _circular;
        public bool circular
        {
            get { return _circular; }
            set { _circular = value; }
        }

        private bool _showEvent;
        public bool showEvent
        {
            get { return _showEvent; }
            set { _showEvent = value; }
        }
        
        /// <summary>
        /// Upper bound checked by insertItem on the insert index.
        /// </summary>
        public const byte MAX_ITEMS = 255;

        /// <summary>
        /// Index of the item drawn on the first visible row; navigation shifts it by one so that
        /// _active stays within _firstItemToDraw to _firstItemToDraw + _nbLineToDisplay - 1.
        /// </summary>
        protected int _firstItemToDraw;
        /// <summary>
        /// Number of visible rows, copied from _ItemPos.Count by getDisplayedItemsPos.
        /// </summary>
        protected int _nbLineToDisplay;
        /// <summary>
        /// One y coordinate (boxed int) per visible row, filled by getDisplayedItemsPos and read by
        /// paint.
        /// </summary>
        protected ArrayList _ItemPos;

        /// <summary>
        /// Set when the item list changes so that the next paint recomputes the row positions
        /// before drawing.
        /// </summary>
        protected bool _nbLinesMayHaveChanged;
        protected bool _redrawBckgr;

        /// <summary>
        /// Besides the MAX_ITEMS check, ArrayList.Insert throws if the index is greater than
        /// items.Count, so items must be added contiguously, for example at 0, 1, 2 in turn.
        /// _active is not adjusted, so inserting before the active item moves the highlight onto a
        /// different entry.
        /// </summary>
        public void insertItem(byte __index, string __label, string __value, byte __ownership)
        {
            if ((__index >= 0) && (__index < MAX_ITEMS))
            {
                ActionListBoxItem item = new ActionListBoxItem(this, __label, __value, __ownership);
                items.Insert(__index, item);
                hasChanged = true;
                _nbLinesMayHaveChanged = true;
            }
        }

        protected ArrayList items;

        /// <summary>
        /// When the active item pointed past the new end, _active is clamped to the last item; if
        /// the list becomes empty, _active keeps its old value. The container, not this widget, is
        /// marked changed, and _firstItemToDraw is left as it was.
        /// </summary>
        public void deleteItem(int __index)
        {
            if ((__index >= 0) && (__index < items.Count))
            {
                items.RemoveAt(__index); // must take int
                if ((_active >= items.Count) && (items.Count > 0))
                    _active = (byte)(items.Count - 1);
                _nbLinesMayHaveChanged = true;
                container.hasChanged = true;
            }
        }

        /// <summary>
        /// Resets the selection and the scroll window to the top; _nbLinesMayHaveChanged is not
        /// set, so row positions are not recomputed.
        /// </summary>
        public void clear()
        {
            items.Clear();
            _active = 0;
            _firstItemToDraw = 0;
            hasChanged = true;
        }

        /// <summary>
        /// The keys and codes registered here are the same values that onKeyEvent and onCodeEvent
        /// switch on. The constructor also loads the six scrollbar skin pieces.
        /// </summary>
        public NOEActionListBox(ushort ___OBJECTID, ushort __anchorid)
            : base(___OBJECTID, __anchorid)
        {
            _ItemPos = new ArrayList();
            _firstItemToDraw = 0;
            _nbLineToDisplay = 0;
            _redrawBckgr = false;
            // A _grid of 1 selects the _rowMapType2 layout in getDisplayedItemsPos and
            // onMouseEvent.
            _grid = 1;
            _x = 0;
            _w = 0;
            _h = 0;
            _y = 0;
            _mode = 0;
            fontid = 0;
            _active = 0;
            items = new ArrayList();

            _forceTopPosition = false;
            addKey2List((byte)System.Windows.Forms.Keys.Down);
            addKey2List((byte)System.Windows.Forms.Keys.Up);
            addKey2List((byte)System.Windows.Forms.Keys.Enter);

            addCode2List(NOEManager.KEY_SCROLL_DOWN);
            addCode2List(NOEManager.KEY_SCROLL_UP);
            addCode2List(NOEManager.KEY_ENTER);

            addKey2List((byte)System.Windows.Forms.Keys.Home);
            addCode2List(NOEManager.KEY_MENU);

            // Scrollbar pieces keyed by role; drawCursor looks them up by these keys, and
            // refreshSkins rebuilds the same set.
            skins = new Hashtable();

            skins.Add("sbar_bg_bottom", NOEGraphics.getSkin("new_sbar_small_bg_bottom"));
            skins.Add("sbar_bg_top", NOEGraphics.getSkin("new_sbar_small_bg_top"));
            skins.Add("sbar_bg", NOEGraphics.getSkin("new_sbar_small_bg_middle"));
            skins.Add("sbar_lift_bottom", NOEGraphics.getSkin("new_sbar_small_lift_bottom"));
            skins.Add("sbar_lift_top", NOEGraphics.getSkin("new_sbar_small_lift_top"));
            skins.Add("sbar_lift", NOEGraphics.getSkin("new_sbar_small_lift_middle"));
        }

        /// <summary>
        /// Up and Down move the active item by one and scroll the window when the highlight would
        /// leave it. Enter sends OPCODE_EVT_ACTIONLISTBOX with the active index and the item's
        /// value as UTF-8 bytes, routed by the item's ownership.
        /// </summary>
        public override void onKeyEvent(KeyEventArgs key)
        {
            switch (key.KeyValue)
            {
                case (byte)Keys.Up:
                    if (_active > 0)
                    {
                        // Example: with _firstItemToDraw 3 and _active 3, Up makes both 2, so the
                        // highlight stays on the first visible row.
                        if (_active <= _firstItemToDraw)
                            _firstItemToDraw--;
                        _active--;
                hasChanged = true;
                        _redrawBckgr = true;
                    }
                    break;

                case (byte)Keys.Down:
                    if (_active < items.Count - 1)
                    {
                        // This goes through the active setter. Example: with _firstItemToDraw 0,
                        // _nbLineToDisplay 5 and _active 4, the new _active of 5 is at least 0 +
                        // 5, so the window moves to start at 1 and shows items 1 to 5.
                        active = (byte)(_active + 1);
                        if (_active >= _firstItemToDraw + _nbLineToDisplay)
                            _firstItemToDraw++;
                        hasChanged = true;
                        _redrawBckgr = true;
                    }
                    break;

                case (byte)Keys.Enter:
                    hasChanged = true;
                    // The ownership getter falls back to the context's ownership when the item's
                    // own value is 0.
                    UaLink.sendNotifAndSetTickCount(
                        NOEManager.OPCODE_EVT_ACTIONLISTBOX, (short)objectid, (ushort)_active,
                        System.Text.Encoding.UTF8.GetBytes((items[_active] as ActionListBoxItem).value),
                        0, NOEManager.context.getRoutingCode((items[_active] as ActionListBoxItem).ownership)
                    );
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Mirrors onKeyEvent for device codes; onMouseEvent drives this handler to replay clicks.
        /// </summary>
        public override void onCodeEvent(char key)
        {
            switch (key)
            {
                case NOEManager.KEY_SCROLL_UP:
                    if (_active > 0)
                    {
                        if (_active <= _firstItemToDraw)
                            _firstItemToDraw--;
                        _active--;
                        hasChanged = true;
                        _redrawBckgr = true;
                    }
                    break;

                case NOEManager.KEY_SCROLL_DOWN:
                    if (_active < items.Count - 1)
                    {
                        active = (byte)(_active + 1);
                        if (_active >= _firstItemToDraw + _nbLineToDisplay)
                            _firstItemToDraw++;
                        hasChanged = true;
                        _redrawBckgr = true;
                    }
                    break;

                case NOEManager.KEY_ENTER:
                    hasChanged = true;
                    UaLink.sendNotifAndSetTickCount(
                        NOEManager.OPCODE_EVT_ACTIONLISTBOX, (short)objectid, (ushort)_active,
                        System.Text.Encoding.UTF8.GetBytes((items[_active] as ActionListBoxItem).value),
                        0, NOEManager.context.getRoutingCode((items[_active] as ActionListBoxItem).ownership)
                    );
                    break;

                case NOEManager.KEY_HOME:
                    {
                        // The dismissal and the key-press notifications share one routing code,
                        // chosen from the context's ownership rather than from an item.
                        byte __rc = 21;
                        if (NOEManager.context.ownership == 2) __rc = 22;
                        UaLink.sendNotifAndSetTickCount(
                            NOEManager.OPCODE_EVT_ACTLISTBOX_DISMISSED, (short)objectid, 0, null, 0, __rc
                        );
                        UaLink.sendNotifAndSetTickCount(
                            NOEManager.OPCODE_EVT_KEY_SHORTPRESS, 0, 0, System.Text.Encoding.UTF8.GetBytes(key.ToString()), 0, __rc
                        );
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Turns a click's y into an item index and then replays it as navigation plus Enter, so
        /// the window and the notification match keyboard use.
        /// </summary>
        public override void onMouseEvent(int x, int y)
        {
            NOEManager.trace.add_trace("==============================================================>");
            int newIndex, itemsCount, delta;
            char keyCode;
            int startFirstItem = 90;
            int heightItem = 14;

            int lastIndex = _active;

            int i = 0;

            // In grid 0, the first row starts at the first _rowMapType1 entry, from index 2 on,
            // that lies at or below the widget's top and above its bottom; if no entry qualifies,
            // startFirstItem stays at 90.
            if (this._grid == 0)
            {
                heightItem = 16;
                while (NOEWidget._rowMapType1[i + 2] - absoluteY < absoluteHeight)
                {
                    if (NOEWidget._rowMapType1[i + 2] - absoluteY >= 0)
                    {
                        startFirstItem = NOEWidget._rowMapType1[i + 2];
                        break;
                    }
                    i++;
                }
            }
            else
            {
                heightItem = 13;
                // The first row starts 10 pixels below the top when the widget's top equals
                // _rowMapType2[2], and 6 pixels below otherwise; getDisplayedItemsPos uses the
                // same offsets, so clicks land on the rows as drawn.
                startFirstItem = (NOEWidget._rowMapType2[2] == absoluteY ? absoluteY + 10 : absoluteY + 6);
                // These three object ids use 18-pixel rows here and in getDisplayedItemsPos.
                if (objectid == 34073 || objectid == 37145 || objectid == 36121)
                {
                    heightItem = 18;
                    startFirstItem = absoluteY + 10;
                }
            }

            var cc = 0;
            // For the same three ids, cc moves the hit area up by 5 pixels.
            if (objectid == 34073 || objectid == 37145 || objectid == 36121)
            {
                cc = 5;
            }

            itemsCount = items.Count;
            // Item under the click: the row counted from the first drawn row, plus _firstItemToDraw.
            // Example: startFirstItem 50,
            // cc 0, heightItem 13 and y 80 give (80 - 50) / 13 = 2. Integer division truncates
            // toward zero, so a y up to heightItem - 1 pixels above the first row also gives 0.
            newIndex = ((y - (startFirstItem - cc)) / heightItem) + _firstItemToDraw;
            // A positive delta means the click is above the current active item, and a negative
            // one means it is below.
            delta = lastIndex - newIndex;

            NOEManager.trace.add_trace("(NOEActionListBox) ==============================================================>");
            NOEManager.trace.add_trace("=====> startFirstItem = " + startFirstItem + " and heightItem=" + heightItem);
            NOEManager.trace.add_trace("=====> newIndex = " + newIndex + " and y=" + y);
            NOEManager.trace.add_trace("=====> lastIndex = " + lastIndex);
            NOEManager.trace.add_trace("=====> items.Count = " + itemsCount);
            NOEManager.trace.add_trace("=====> delta = " + delta);

            _active = (byte)lastIndex;

            // Clicks above the first visible row or past the last item are ignored, and no
            // notification is sent.
            if (newIndex < _firstItemToDraw || newIndex > itemsCount - 1)
            {
                return;
            }

            // Example: with _active 2 and a click on item 5, delta is -3, so three KEY_SCROLL_DOWN
            // codes run, each moving the highlight and the window as a key press would.
            if (delta < 0)
            {
                keyCode = NOEManager.KEY_SCROLL_DOWN;
                delta = -delta;
            }
            else
            {
                keyCode = NOEManager.KEY_SCROLL_UP;
            }

            for (int ii = 0; ii < delta; ii++)
            {
                onCodeEvent(keyCode);
            }

            // The clicked index is pinned again before the Enter code sends that item's
            // notification.
            _active = (byte)newIndex;
            onCodeEvent(NOEManager.KEY_ENTER);
            NOEManager.trace.add_trace("==============================================================>");
        }

        /// <summary>
        /// Fills _ItemPos with one y per visible row and sets _nbLineToDisplay from it. It also
        /// sets _y to 2 or 3 by screen type and _h to the item count.
        /// </summary>
        protected void getDisplayedItemsPos()
        {
            int i = 0;
            int startFirstItem;
            _ItemPos.Clear();

            int t = 0;

            if (NOEManager.screen.type == 0)
                t = 2;
            else
                t = 3;

            _y = (byte)t;

            _h = (byte)count;

            // Every _rowMapType1 entry from index 2 that lies within the widget's height gives a
            // row at that entry plus 16; entries above the top are skipped.
            if (this._grid == 0)
            {
                startFirstItem = 16;
                while (NOEWidget._rowMapType1[i + 2] - absoluteY < absoluteHeight)
                {
                    if (NOEWidget._rowMapType1[i + 2] - absoluteY >= 0)
                    {
                        _ItemPos.Add(NOEWidget._rowMapType1[i + 2] + startFirstItem);
                        i++;
                    }
                    else
                    {
                        startFirstItem = 16;
                        i++;
                    }
                }
            }
            else
            {
                startFirstItem = 13;

                int dyFirstItem = (NOEWidget._rowMapType2[2] == absoluteY ? absoluteY + 10 : absoluteY + 6);

                if (objectid == 34073 || objectid == 37145 || objectid == 36121)
                {
                    startFirstItem = 18;
                    dyFirstItem = absoluteY + 10;
                }

                // The list ends 9 pixels above the widget's bottom when that bottom equals
                // _rowMapType2[COLS], and at the bottom itself otherwise.
                int endOfList = (NOEWidget._rowMapType2[NOEWidget.COLS] == absoluteY + absoluteHeight ? absoluteY + absoluteHeight - 9 : absoluteY + absoluteHeight);

                // Example: dyFirstItem 46, step 13 and endOfList 100 give rows at 46, 59, 72, 85
                // and 98; the next row, 111, is not below 100, so 5 rows are shown.
                while (dyFirstItem + (_ItemPos.Count) * startFirstItem < endOfList)
                {
                    _ItemPos.Add(dyFirstItem + ((_ItemPos.Count) * startFirstItem));
                }
            }

            _nbLineToDisplay = _ItemPos.Count;
            _nbLinesMayHaveChanged = false;
        }

        /// <summary>
        /// Draws the scrollbar centred 10 pixels left of the right edge. step is the pixels per
        /// item over the inner height. Example: with height 104 and 20 items, step is 5, so
        /// _firstItemToDraw 4 and 8 visible rows give a lift starting 20 pixels down and 40 pixels
        /// long.
        /// </summary>
        protected void drawCursor(Graphics g)
        {
            int x_ = absoluteX + absoluteWidth - 10;
            double step = 1.0 * (absoluteHeight - 4) / items.Count;
            int dx = (int)Math.Round(_firstItemToDraw * step);
            int dw = (int)Math.Round(_nbLineToDisplay * step);

            // The lift is drawn only when the item count divided by mode + 1 exceeds the visible
            // rows. Example: mode 1, 10 items and 6 rows give 5, which is not above 6, so only the
            // empty track is drawn.
            if ((double)items.Count / (_mode + 1) > _nbLineToDisplay)
            {
                NOEGraphics.drawImage(g, (skins["sbar_lift_top"] as Bitmap), x_ - (skins["sbar_lift_top"] as Bitmap).Width / 2, absoluteY + dx, true);

                NOEGraphics.drawImage(g, (skins["sbar_lift"] as Bitmap), x_ - (skins["sbar_lift"] as Bitmap).Width / 2, absoluteY + dx + (skins["sbar_lift_top"] as Bitmap).Height,
                    (skins["sbar_lift"] as Bitmap).Width, dw - 2 * (skins["sbar_lift_top"] as Bitmap).Height, false);

                // The bottom cap is drawn with a colour key taken from its bottom-left pixel, so
                // pixels of that colour are left transparent.
                ImageAttributes attr = new ImageAttributes();
                Color c = (skins["sbar_lift_bottom"] as Bitmap).GetPixel(0, (skins["sbar_lift_bottom"] as Bitmap).Height - 1);
                attr.SetColorKey(c, c);
                g.DrawImage(skins["sbar_lift_bottom"] as Bitmap, new Rectangle(x_ - (skins["sbar_lift_bottom"] as Bitmap).Width / 2, absoluteY + dw + dx - (skins["sbar_lift_top"] as Bitmap).Height,
                (skins["sbar_lift_bottom"] as Bitmap).Width, (skins["sbar_lift_bottom"] as Bitmap).Height), 0, 0, (skins["sbar_lift_bottom"] as Bitmap).Width,
                (skins["sbar_lift_bottom"] as Bitmap).Height, System.Drawing.GraphicsUnit.Pixel, attr);
                attr.Dispose();

                // The track below the lift is drawn only when the lift ends above the inner
                // bottom, and the track above it only when dx is positive.
                if (dw + dx < absoluteHeight - 4)
                {
                    NOEGraphics.drawImage(g, (skins["sbar_bg_top"] as Bitmap), x_ - (skins["sbar_bg_top"] as Bitmap).Width / 2, absoluteY + dw + dx, true);

                    NOEGraphics.drawImage(g, (skins["sbar_bg"] as Bitmap), x_ - (skins["sbar_bg"] as Bitmap).Width / 2, absoluteY + dw + dx + (skins["sbar_bg_top"] as Bitmap).Height,
                        (skins["sbar_bg"] as Bitmap).Width, absoluteHeight - (dx + dw + 4) - 2 * (skins["sbar_bg_top"] as Bitmap).Height, true);

                    NOEGraphics.drawImage(g, (skins["sbar_bg_bottom"] as Bitmap), x_ - (skins["sbar_bg_bottom"] as Bitmap).Width / 2,
                        absoluteY + absoluteHeight - 4 - (skins["sbar_bg_bottom"] as Bitmap).Height, true);
                }
                if (dx > 0)
                {
                    NOEGraphics.drawImage(g, (skins["sbar_bg_top"] as Bitmap), x_ - (skins["sbar_bg_top"] as Bitmap).Width / 2, absoluteY, true);

                    NOEGraphics.drawImage(g, (skins["sbar_bg"] as Bitmap), x_ - (skins["sbar_bg"] as Bitmap).Width / 2, (int)absoluteY + (skins["sbar_bg_top"] as Bitmap).Height,
                        (skins["sbar_bg"] as Bitmap).Width, dx - 2 * (skins["sbar_bg_top"] as Bitmap).Height, true);

                    NOEGraphics.drawImage(g, (skins["sbar_bg_bottom"] as Bitmap), x_ - (skins["sbar_bg_bottom"] as Bitmap).Width / 2, (int)absoluteY + dx - (skins["sbar_bg_bottom"] as Bitmap).Height, true);
                }
            }
            else
            {
                NOEGraphics.drawImage(g, (skins["sbar_bg_top"] as Bitmap), x_ - (skins["sbar_bg_top"] as Bitmap).Width / 2, absoluteY, false);

                NOEGraphics.drawImage(g, (skins["sbar_bg"] as Bitmap), x_ - (skins["sbar_bg"] as Bitmap).Width / 2, absoluteY + (skins["sbar_bg_top"] as Bitmap).Height,
                    (skins["sbar_bg"] as Bitmap).Width, absoluteHeight - 2 * (skins["sbar_bg_top"] as Bitmap).Height - 4, true);

                NOEGraphics.drawImage(g, (skins["sbar_bg_bottom"] as Bitmap), x_ - (skins["sbar_bg_bottom"] as Bitmap).Width / 2,
                    absoluteY + absoluteHeight - 4 - (skins["sbar_bg_bottom"] as Bitmap).Height, false);
            }
        }

        /// <summary>
        /// Redraws only when the widget is visible and either changed or flagged for redraw,
        /// rebuilding row positions first if the list changed. The frame is drawn as blue, then
        /// light blue inset 2 pixels, then white inset 1 pixel more, followed by the items and the
        /// scrollbar. base.paint runs in every case.
        /// </summary>
        public override void paint(Graphics g)
        {
            if (_visible)
            {
                if ((_hasChanged) || (_redraw))
                {
                    if (_nbLinesMayHaveChanged)
                        getDisplayedItemsPos();

                    // x is set to 1, and w is set to 6 or 8 depending on the screen type, before
                    // the rectangles are built from the absolute geometry.
                    x = 1;

                    if (NOEManager.screen.type == 0)
                    {
                        w = 6;
                    }
                    else
                    {
                        w = 8;
                    }

                    Rectangle rectActlist = new Rectangle((int)absoluteX, (int)absoluteY, (int)absoluteWidth, (int)absoluteHeight);
                    Rectangle rectIntern = new Rectangle((rectActlist.X + 2), (rectActlist.Y + 2), (rectActlist.Width - 4), (rectActlist.Height - 4));

                    // hide overlapping input boxes
                    foreach (NOEWidget wget in NOEWidget._widgetChildren)
                        if (wget is NOEInputBox)
                        {
                            // Input boxes whose bounds intersect the list are hidden, and nothing
                            // in this method shows them again.
                            Rectangle rectIB = (wget as NOEInputBox).inputBox.Bounds;

                            if (rectActlist.IntersectsWith(rectIB))
                            {
                                (wget as NOEInputBox).inputBox.Visible = false;
                            }
                        }

                    g.FillRectangle(NOEManager.blueBrush, rectActlist);
                    g.FillRectangle(NOEManager.lightblueBrush, rectIntern);

                    rectIntern = new Rectangle(rectIntern.X + 1, rectIntern.Y + 1, rectIntern.Width - 2, rectIntern.Height - 2);
                    NOEManager.getStaticThis().hide_if_inside(rectIntern.X + 1, rectIntern.Y + 1, rectIntern.Width - 2, rectIntern.Height - 2);
                    g.FillRectangle(NOEManager.whiteBrush, rectIntern);

                    // Rows past the last item stay empty, and only the item at _active is painted
                    // as selected.
                    for (int i = 0; i < _ItemPos.Count; i++)
                        if (i + _firstItemToDraw < items.Count)
                            (items[i + _firstItemToDraw] as ActionListBoxItem).paint(g, (int)absoluteX, (int)_ItemPos[i], _font, true, i + _firstItemToDraw == _active);

                    drawCursor(g);
                }
            }
            base.paint(g);
        }

        public override void refreshSkins()
        {
            // Clearing first is required, since Hashtable.Add throws ArgumentException on a
            // duplicate key.
            skins.Clear();
            
            skins.Add("sbar_bg_bottom", NOEGraphics.getSkin("new_sbar_small_bg_bottom"));
            skins.Add("sbar_bg_top", NOEGraphics.getSkin("new_sbar_small_bg_top"));
            skins.Add("sbar_bg", NOEGraphics.getSkin("new_sbar_small_bg_middle"));
            skins.Add("sbar_lift_bottom", NOEGraphics.getSkin("new_sbar_small_lift_bottom"));
            skins.Add("sbar_lift_top", NOEGraphics.getSkin("new_sbar_small_lift_top"));
            skins.Add("sbar_lift", NOEGraphics.getSkin("new_sbar_small_lift_middle"));
        }

        protected class ActionListBoxItem
        {
            private NOEActionListBox _owner;
            /// <summary>
            /// An ownership of 0 means the item follows the context object's ownership; the setter
            /// accepts only 0, 1 and 2.
            /// </summary>
            public byte ownership
            {
                get
                {
                    if (_ownership != 0) 
                        return _ownership;
                    
                    return (NOEManager.objects[NOEManager.CONTEXT_OBJECTID] as NOEContext).ownership;
                }
                set
                {
                    if (value == 1 || value == 2 || value == 0)
                        _ownership = value;
                }
            }
            public byte _ownership;

            public string label
            {
                get { return _label; }
                // Sets the label, marks the owner changed, then passes both the label and its font
                // by ref to getLabelFont, which may replace either one.
                set {
                        _label = value;
                        _owner.hasChanged = true;
                        NOEManager.getLabelFont(ref _label, ref _labelfont);
                    }
            }
            public string _label;

            public Font _labelfont; 

            public string value
            {
                get { return _value; }
                // Marks the owner changed; the constructor writes _value directly and so skips
                // this.
                set {
                        _value = value;
                        _owner.hasChanged = true;
                    }
            }
            public string _value;

            /// <summary>
            /// Labels at least owner width minus 10 wide are trimmed one character at a time until
            /// they fit, then the last three characters become "...". _label itself is changed, so
            /// the trimming lasts. Example: "Settings menu" that fits only as "Settings me" becomes
            /// "Settings...".
            /// </summary>
            public void paint(Graphics g, int x, int y, Font _font, bool leftIcon, bool selected)
            {
                if (_labelfont != null)
                    _font = _labelfont;

                SizeF size = g.MeasureString(_label, _font);
                if (size.ToSize().Width > 0)
                {
                    if (size.ToSize().Width >= this._owner.absoluteWidth - 10)
                    {
                        while (size.ToSize().Width > 0 && size.ToSize().Width >= this._owner.absoluteWidth - 10)
                        {
                            _label = _label.Remove(_label.Length - 1, 1);
                            size = g.MeasureString(_label, _font);
                        }
                        if (_label.Length >= 3)
                        {
                            _label = _label.Remove(_label.Length - 3, 3);
                            _label = _label.Insert(_label.Length, "...");
                            size = g.MeasureString(_label, _font);
                        }

                    }
                }
                
                int _x;
                int _widthacti = this._owner.absoluteWidth - 10;
                if (leftIcon)
                {
                    // With leftIcon, an x of 0 becomes 5. Otherwise the text is right-aligned to
                    // x, with 320 becoming 315.
                    _x = (x != 0) ? x : 5;
                }
                else
                {
                    _x = (x != 320) ? x : 315;
                    _x -= size.ToSize().Width;
                }

                // The text box is vertically centred on the row's y.
                RectangleF rect = new RectangleF(_x, y - size.ToSize().Height / 2, size.ToSize().Width + 1, size.ToSize().Height);
                if (selected)
                {
                    // The highlight bar starts 2 pixels inside the text box and spans owner width
                    // minus 10.
                    g.FillRectangle(NOEManager.lightblueBrush, new Rectangle((int)rect.Left + 2, (int)rect.Top + 2, _widthacti, (int)rect.Height - 2));
                }

                SolidBrush brush = NOEManager.blackBrush;
                // Text uses the blue brush when rainbow is on and the black brush otherwise; a
                // selected item always uses white.
                if(NOEManager.is_rainbow_activated()) brush = NOEManager.blueBrush;
                else if (NOEManager.is_dark_activated()) brush = NOEManager.blackBrush;

                g.DrawString(_label, _font, selected ? NOEManager.whiteBrush : brush, rect);
            }

            public ActionListBoxItem(NOEActionListBox __owner, string __label, string __value, byte __ownership)
            {
                _owner = __owner;
                _labelfont = NOEManager.fontRegular; // pour eviter la verif a un niveau superieur ds paint

                // Assigning through the property runs getLabelFont, and _owner must already be set
                // because the setter marks it changed.
                label = __label;
                _value = __value;
                _ownership = __ownership;
            }
        }
    }
}
