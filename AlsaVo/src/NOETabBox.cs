/*
 * Draws and drives a horizontal strip of tabs that shows a window of at most four tabs at once,
 * with arrow skins at the ends when more tabs lie outside it. Each tab is a TabBoxItem holding an
 * icon, a label, a value string and, when the blind option is on, a Label control positioned over
 * the drawn text. The container keeps the active index, the first visible index (_viewIndex) and
 * the slot count (_nbTabToDisplay) in step: inserting, deleting, key, code and mouse input all go
 * through the active setter, which slides the window so the active tab stays visible. After
 * keyboard, code or mouse input changes the selection, the active index and the active tab's value
 * go out as a tab-box notification through UaLink.
 */
using System;
using System.Text;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using log4net;
using System.Reflection;
using System.Diagnostics;

namespace AlsaVo

{
    public class NOETabBox : NOEContainer
    {
        /// <summary>
        /// One tab of the strip; every setter marks the owning NOETabBox as changed, so the owner
        /// must already be set before icon or label is assigned.
        /// </summary>
        protected class TabBoxItem
        {
            private NOETabBox _owner;
            public UInt16 _icon;
            private Bitmap iconBitmap;
            public string _label;
            public Font _labelfont;
            public Label label1;
            public string _value;


            /// <summary>
            /// Icon 0 means no icon and clears the cached bitmap; any other id loads its bitmap
            /// once here, so paint reads iconBitmap whenever _icon is non-zero.
            /// </summary>
            public UInt16 icon
            {
                get { return _icon; }
                set
                {
                    if (value == 0)
                        iconBitmap = null;
                    else
                        iconBitmap = NOEGraphics.getIcon(value);
                    _icon = value;
                    _owner.hasChanged = true;
                }
            }

            /// <summary>
            /// Draws one tab above the owner widget at slot position x with the given width;
            /// selected picks the tab_sel_ skin set and each arrow flag switches that end cap to
            /// its _arrow variant.
            /// </summary>
            public void paint(Graphics g, int x, int y, int width, bool selected, bool arrowLeft, bool arrowRight, Hashtable _skins, Font _font)
            {
                // A font chosen by the label setter overrides the widget font passed in.
                if (_labelfont != null)
                    _font = _labelfont;

                // Skin keys are built from these parts; a selected tab with a left arrow uses
                // "tab_sel_left_arrow", an unselected one without arrows uses "tab_left" and
                // "tab_right".
                string prefix = ((selected) ? "tab_sel_" : "tab_");
                string suffixLeft = ((arrowLeft) ? "_arrow" : "");
                string suffixRight = ((arrowRight) ? "_arrow" : "");
                SizeF size = g.MeasureString(_label, _font);
                // The label may only use the space left after the icon; with a 20 px icon in an 80
                // px slot it gets 60 px.
                int _maxLabelWidth = ((_icon != 0) ? width - iconBitmap.Width : width);
                // Shortens the stored label itself, not a copy: characters are dropped from the
                // end until it fits, then the last three are replaced by "..."; an 80 px label in
                // a 60 px slot loses characters until under 60 px and ends in an ellipsis. The
                // width > 0 test stops the loop once the text is empty.
                if (size.ToSize().Width > 0 && size.ToSize().Width >= _maxLabelWidth)
                {
                    while (size.ToSize().Width > 0 && size.ToSize().Width >= _maxLabelWidth)
                    {

                        _label = _label.Remove(_label.Length - 1, 1);
                        size = g.MeasureString(_label, _font);
                    }
                    if (label.Length >= 3)
                    {
                        _label = _label.Remove(_label.Length - 3, 3);
                        _label = _label.Insert(_label.Length, "...");
                        size = g.MeasureString(_label, _font);
                    }
                }

                SolidBrush brush;
                if (NOEManager.is_rainbow_activated())
                    brush = ((selected)) ? NOEManager.whiteBrush : NOEManager.rainbowBrush;
                else
                    brush = ((selected)) ? NOEManager.whiteBrush : NOEManager.whiteBrush;

                // The left cap's width doubles as the horizontal padding, and the right cap's
                // height sets the tab height.
                int lx = ((Bitmap)_skins[prefix + "left" + suffixLeft]).Width;
                int tabheight = ((Bitmap)_skins[prefix + "right" + suffixRight]).Height;
                // Tabs sit above the widget's top edge, with the 6 px bottom band between them and
                // absoluteY.
                int ly = _owner.absoluteY - tabheight - 6;
                // Asks the manager to hide whatever lies inside the tab's interior before the
                // background and skins are redrawn over it.
                NOEManager.getStaticThis().hide_if_inside(x + lx, ly, width - 2 * lx, tabheight);
                Rectangle rect = new Rectangle(x, ly, width, tabheight);
                _owner.drawBackground(g, rect);
                NOEGraphics.drawImage(g, (Bitmap)_skins[prefix + "left" + suffixLeft], x, ly);
                // The middle piece is stretched to fill between the caps and overlaps each by one
                // pixel.
                NOEGraphics.drawImage(g, (Bitmap)_skins[prefix + "middle"], x + lx - 1, ly, width - 2 * lx + 2, tabheight);
                NOEGraphics.drawImage(g, (Bitmap)_skins[prefix + "right" + suffixRight], x + width - lx, ly);
                SizeF sizemot;
                if (_icon != 0)
                {
                    if (_label != null)
                    {
                        // With both an icon and a label, the icon sits just inside the left cap
                        // and the text is centred in the slot but pushed right by half the icon
                        // width.
                        NOEGraphics.drawImage(g, iconBitmap, x + lx, ly + tabheight / 2 - iconBitmap.Height / 2, true);
                        sizemot = g.MeasureString(label, _font);
                        // When the blind option created a Label control, that control is moved
                        // over the tab and given the text instead of drawing it.
                        if (label1 != null)
                        {
                            label1.ForeColor = Color.White;
                            NOEManager.getStaticThis().set_label_parameters(label1, x + width / 2 - size.ToSize().Width / 2, ly + tabheight / 2 - size.ToSize().Height / 2, (int)sizemot.Width + 2, (int)sizemot.Height, label);
                        }
                        else
                            g.DrawString(_label, _font, brush, x + width / 2 + iconBitmap.Width / 2 - size.ToSize().Width / 2, ly + tabheight / 2 - size.ToSize().Height / 2);
                    }
                    else
                        NOEGraphics.drawImage(g, iconBitmap, x + width / 2 - iconBitmap.Width / 2, ly + tabheight / 2 - iconBitmap.Height / 2, true);
                }
                else
                {
                    // Without an icon, the text is centred in the whole slot, either drawn
                    // directly or carried by the Label control.
                    SizeF sizemot2 = g.MeasureString(label, _font);
                    if (label1 == null)
                        g.DrawString(_label, _font, brush, x + width / 2 - size.ToSize().Width / 2, ly + tabheight / 2 - size.ToSize().Height / 2);
                    else
                    {
                        label1.ForeColor = Color.White;
                        NOEManager.getStaticThis().set_label_parameters(label1, x + width / 2 - size.ToSize().Width / 2, ly + tabheight / 2 - size.ToSize().Height / 2, (int)sizemot2.Width + 2, (int)sizemot2.Height + 5, label);
                    }
                }
            }


            public string label
            {
                set
                {
                    _label = value;
                    _owner.hasChanged = true;

                    // getLabelFont receives the text and font by reference, so it can rewrite the
                    // label and pick the font paint uses.
                    NOEManager.getLabelFont(ref _label, ref _labelfont);
                }

                get
                {
                    return _label;
                }
            }

            public string value
            {
                set { _value = value; _owner.hasChanged = true; }
                get { return _value; }
            }


            /// <summary>
            /// The owner is stored first because the icon and label setters set _owner.hasChanged;
            /// _value is set through its field, so only the icon and label setters mark the owner
            /// here.
            /// </summary>
            public TabBoxItem(NOETabBox __owner, UInt16 __icon, string __label, string __value)
            {
                _owner = __owner;
                icon = __icon;
                label = __label;
                _value = __value;
                // With the blind option, each tab gets a Label registered with the manager; clear
                // removes these again before dropping the tabs.
                if (NOEManager.getStaticThis().blind_option)
                {
                    label1 = new Label();
                    label1.Width = 0;
                    label1.BackColor = System.Drawing.Color.Transparent;
                    label1.ForeColor = System.Drawing.Color.Black;
                    label1.Font = new System.Drawing.Font(NOEManager.fontBold, NOEManager.getStaticThis().Font.Style | System.Drawing.FontStyle.Bold);
                    NOEManager.getStaticThis().add_label(label1);
                }
            }
        }

        /// <summary>
        /// Tab bitmaps keyed by skin names such as "tab_left" or "tab_sel_right_arrow", filled by
        /// the constructor and by refreshSkins.
        /// </summary>
        protected Hashtable skins;
        /// <summary>
        /// Horizontal margin, in pixels, between the widget's left edge and the first tab; paint
        /// and the hit test keep the same margin on the right.
        /// </summary>
        public const int INSET = 39;
        public const int MAX_TAB_TO_DISPLAY = 4;
        /// <summary>
        /// Once there are more tabs than MAX_TAB_TO_DISPLAY, only this many slots are used so the
        /// end slots can show arrows.
        /// </summary>
        public const int MAX_TAB_TO_DISPLAY_IF_ARROW = 3;
        public IntPtr unsafe_item;

        /// <summary>
        /// Index of the selected tab in tabs.
        /// </summary>
        protected byte _active = 0;
        /// <summary>
        /// Index in tabs of the tab drawn in the first slot.
        /// </summary>
        protected byte _viewIndex = 0;
        protected ArrayList tabs;
        /// <summary>
        /// Number of slots drawn: the tab count up to four, or three once there are more than four
        /// tabs.
        /// </summary>
        protected int _nbTabToDisplay = 4;
        private static readonly ILog log =
                        LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public new unsafe byte active
        {
            get { return _active; }
            set
            {
                // Moves the window only as far as needed; with 3 slots and _viewIndex 0, setting 4
                // gives 4 > 0 + 2, so _viewIndex becomes 4 - 2 = 2 and tabs 2 to 4 show.
                // Out-of-range values leave the selection alone but still mark the widget changed.
                if (value >= 0 && value < tabs.Count)
                {
                    if (value < _viewIndex)
                        _viewIndex = value;
                    else if (value > (_viewIndex + (_nbTabToDisplay - 1)))
                        _viewIndex = (byte)(value - (_nbTabToDisplay - 1));
                    _active = value;
                    // While unsafe_item points to a live C_tabbox_t (the engine's, or the
                    // websocket path's during its send), its active field is kept equal to _active.
                    C_tabbox_t* item = (C_tabbox_t*)unsafe_item.ToPointer();
                    if (item != null) item->active = value;
                }
                hasChanged = true;
            }
        }

        /// <summary>
        /// Reading count also rebuilds the code list: with two or more tabs it registers the two
        /// codes onCodeEvent treats as previous and next, otherwise it clears them. Paint and
        /// onMouseEvent read it, so the registration follows the tab count. The setter ignores its
        /// value.
        /// </summary>
        public new int count
        {
            get
            {
                if (tabs.Count > 1)
                {
                    this.clearCodeList();
                    addCode2List('\uE111');
                    addCode2List('\uE112');
                }
                else
                    this.clearCodeList();
                return tabs.Count;
            }
            set
            {
            }
        }

        public int getNbTabToDisplay()
        {
            return _nbTabToDisplay;
        }
        public const byte MAX_ITEMS = 16;
        /// <summary>
        /// Indexes of MAX_ITEMS or more insert nothing, but the slot count is recomputed either
        /// way; five tabs give 3 slots, four tabs give 4.
        /// </summary>
        public void insertItem(byte __index, UInt16 __icon, string __label, string __value)
        {
            if (__index >= 0 && __index < MAX_ITEMS)
                tabs.Insert(__index, new TabBoxItem(this, __icon, __label, __value));
            if (tabs.Count > MAX_TAB_TO_DISPLAY)
                _nbTabToDisplay = MAX_TAB_TO_DISPLAY_IF_ARROW;
            else
                _nbTabToDisplay = tabs.Count;
            hasChanged = true;
        }
        /// <summary>
        /// Only indexes 1 to Count - 1 are removed; the slot count, window and selection are then
        /// clamped to the new count. Going from five tabs to four with _viewIndex 2 gives 2 + 4
        /// &gt; 4, so _viewIndex becomes 0.
        /// </summary>
        public void deleteItem(int __index)
        {
            if (__index > 0 && __index < tabs.Count)
                tabs.RemoveAt(__index);
            if (tabs.Count > MAX_TAB_TO_DISPLAY)
                _nbTabToDisplay = MAX_TAB_TO_DISPLAY_IF_ARROW;
            else
                _nbTabToDisplay = tabs.Count;
            if (_viewIndex + _nbTabToDisplay > tabs.Count)
                _viewIndex = (byte)(tabs.Count - _nbTabToDisplay);
            // Goes through the active setter so the window and the shared structure follow the
            // clamped selection.
            if (_active >= tabs.Count && tabs.Count > 0)
                active = (byte)(tabs.Count - 1);
            _hasChanged = true;
        }

        /// <summary>
        /// Removes each tab's Label from the manager before dropping the tabs; only _active is
        /// reset, while _viewIndex and the slot count keep their values.
        /// </summary>
        public void clear()
        {
            for (int i = 0; i < count; i++)
            {
                if ((tabs[i] as TabBoxItem).label1 != null)
                    NOEManager.getStaticThis().remove_label((tabs[i] as TabBoxItem).label1);
            }
            tabs.Clear();
            _active = 0;
        }
        public void treatViewIndex(int count)
        {
            // Puts the window back to the start when it would run past the end, with the slots
            // that count tabs get. _viewIndex 1 with count 4 (4 slots) gives 5 > 4, so it resets
            // to 0.
            int slots = count > MAX_TAB_TO_DISPLAY ? MAX_TAB_TO_DISPLAY_IF_ARROW : count;
            if (_viewIndex + slots > count)
                _viewIndex = 0;
        }


        /// <summary>
        /// When true, moving past either end wraps to the other end; when false the selection stops
        /// at the ends.
        /// </summary>
        protected bool _circular = true;
        public bool circular
        {
            get { return _circular; }
            set { _circular = value; }
        }

        /// <summary>
        /// Left and Right move the selection by one, wrapping when circular. The notification below
        /// is sent for any key and reads tabs[active], so at least one tab must exist.
        /// </summary>
        public override void onKeyEvent(KeyEventArgs key)
        {
            switch ((byte)key.KeyCode)
            {
                case (byte)Keys.Left:
                    if (_active > 0)
                        active = (byte)(_active - 1);
                    else if (_circular)
                        active = (byte)(tabs.Count - 1);
                    hasChanged = true;
                    break;

                case (byte)Keys.Right:
                    if (_active < (tabs.Count - 1))
                        active = (byte)(_active + 1);
                    else if (_circular)
                        active = 0;
                    hasChanged = true;
                    break;
            }
            // Sends the active index and the active tab's value, UTF-8 encoded, with the current
            // routing code.
            UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_TABBOX, (Int16)objectid, active, Encoding.UTF8.GetBytes((this.tabs[active] as TabBoxItem).value), 0, NOEManager.context.getRoutingCode());
        }

        /// <summary>
        /// Handles the two codes registered by the count getter in the same way as Left and Right,
        /// then sends the same notification.
        /// </summary>
        public override void onCodeEvent(char key)
        {
            switch (key)
            {
                case '\uE111':
                    if (_active > 0)
                        active = (byte)(_active - 1);
                    else if (_circular)
                        active = (byte)(tabs.Count - 1);
                    hasChanged = true;
                    break;

                case '\uE112':
                    if (_active < (tabs.Count - 1))
                        active = (byte)(_active + 1);
                    else if (_circular)
                        active = 0;
                    hasChanged = true;
                    break;
            }
            UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_TABBOX, (Int16)objectid, active, Encoding.UTF8.GetBytes((this.tabs[active] as TabBoxItem).value), 0, NOEManager.context.getRoutingCode());
        }
        /// <summary>
        /// Children get the event first and the first one that handles it ends the search.
        /// Otherwise the point is scaled back to unscaled coordinates and tested against the tab
        /// strip: between the two insets and within one tab height above absoluteY.
        /// </summary>
        public override bool propagateMouseEvt(int x, int y, bool left)
        {
            foreach (NOEWidget widget in _children)
            {
                if (widget.visible && widget.propagateMouseEvt(x, y, left))
                    return true;
            }
            x = (int)(x / NOEScreen.SCALE_X);
            y = (int)(y / NOEScreen.SCALE_Y);
            if (x >= (absoluteX + INSET) && x <= (absoluteX + absoluteWidth - INSET) &&
                y < absoluteY && y > (absoluteY - ((Bitmap)skins["tab_left"]).Height))
            {
                // A left click selects a tab; any other click posts message 1178 to the main form
                // handle. Either way the hit is reported as handled.
                if (left)
                    onMouseEvent(x, y);
                else
                {
                    IntPtr m_lpTalvariaFormHandle = NOEManager.getStaticThis().mainTalvariaFormHandle;
                    NOEManager.PostMessage(m_lpTalvariaFormHandle,
                                1178, IntPtr.Zero, IntPtr.Zero);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Splits 242 pixels into equal slots; with 3 slots each is 80 px, so slot i spans
        /// absoluteX + INSET + i*80 to the next multiple. Only presses strictly inside a slot
        /// count.
        /// </summary>
        public override void onMouseEvent(int x, int y)
        {
            int width = 242 / _nbTabToDisplay;
            for (int i = 0; i < _nbTabToDisplay; i++)
            {
                int begin = absoluteX + INSET + (i * width);
                int end = absoluteX + INSET + ((i + 1) * width);
                if (x > begin && x < end)
                {
                    NOEManager.trace.add_trace("lock NOETABBOX onMouseEvent test ");

                    log.Debug("i=" + i + " this._viewIndex=" + _viewIndex + " active=" + active + " _nbTabToDisplay=" + _nbTabToDisplay + " tabs.Count=" + tabs.Count);

                    // A press within the left arrow's width plus 3 px of the first slot picks the
                    // tab just before the window, and a press in the same zone of the last slot
                    // picks the tab just after it; the setter then slides the window by one. Other
                    // presses select the slot's own tab if it is not already active.
                    if (i == 0 && _viewIndex > 0 && x > begin && x < begin + (skins["tab_left_arrow"] as Bitmap).Width + 3)
                    {
                        active = (byte)(i + _viewIndex - 1);
                        hasChanged = true;
                    }
                    else
                        if (i == _nbTabToDisplay - 1 && count > (_viewIndex + _nbTabToDisplay) && x > end - (skins["tab_right_arrow"] as Bitmap).Width - 3 && x < end)
                    {
                        active = (byte)(i + _viewIndex + 1);
                        hasChanged = true;
                    }
                    else if (active != (byte)(i + _viewIndex))
                    {
                        active = (byte)(i + _viewIndex);
                        hasChanged = true;
                    }
                    NOEManager.trace.add_trace("unlock NOETABBOX onMouseEvent test ");
                }
            }
            // The notification goes out only when something marked the widget changed, including
            // changes made before this click.
            if (this.hasChanged)
            {
                UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_TABBOX, (Int16)objectid, active, Encoding.UTF8.GetBytes((this.tabs[active] as TabBoxItem).value), 0, NOEManager.context.getRoutingCode());
            }
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// Only a tab box that has been painted at least once is hidden through the base class.
        /// </summary>
        public override void hide(Graphics g)
        {
            if (painted)
                base.hide(g);
        }


        /// <summary>
        /// Redraws the strip only when it has changed or a redraw was requested; the base paint
        /// runs every time so children still draw.
        /// </summary>
        public override void paint(Graphics g)
        {
            if (_visible)
            {
                if (_hasChanged || _redraw)
                {
                    // Slot width is the full column span minus 39 px on each side, shared between
                    // the slots.
                    int width = (NOEWidget.COLUMN_SIZE * NOEWidget.COLS - INSET - 39) / _nbTabToDisplay;
                    // Clears the 6 px band between the tabs and the widget's top edge first.
                    Rectangle __rect = new Rectangle((int)absoluteX, absoluteY - 6, ((Bitmap)skins["bottom"]).Width, 6);
                    drawBackground(g, __rect);
                    // Each slot i shows tabs[_viewIndex + i]; the first slot gets a left arrow
                    // when tabs lie before the window, and the last slot a right arrow when tabs
                    // lie after it.
                    for (int i = 0; i < _nbTabToDisplay; i++)
                    {
                        if ((_viewIndex + i) == _active)
                            (tabs[_viewIndex + i] as TabBoxItem).paint(g, absoluteX + INSET + (i * width), absoluteY, width, true, (i == 0 && _viewIndex > 0), (i == _nbTabToDisplay - 1 && count > (_viewIndex + _nbTabToDisplay)), skins, _font);
                        else
                            (tabs[_viewIndex + i] as TabBoxItem).paint(g, absoluteX + INSET + (i * width), absoluteY, width, false, (i == 0 && _viewIndex > 0), (i == _nbTabToDisplay - 1 && count > (_viewIndex + _nbTabToDisplay)), skins, _font);
                    }
                    painted = true;
                }
            }
            base.paint(g);
        }
        /// <summary>
        /// Takes an index into the full tab list, not a slot index; the result is null unless the
        /// blind option created a Label.
        /// </summary>
        public Label getTabLabel(int i)
        {
            TabBoxItem item = ((this.tabs[i] as TabBoxItem)) as TabBoxItem;
            return item.label1;
        }
        /// <summary>
        /// Clears first because Hashtable.Add throws on a key that is already present, then loads
        /// the same set as the constructor for the current theme.
        /// </summary>
        public override void refreshSkins()
        {
            skins.Clear();
            skins.Add("tab_left", NOEGraphics.getSkin("new_cct_tab_left"));
            skins.Add("tab_sel_left", NOEGraphics.getSkin("new_cct_tab_sel_left"));
            skins.Add("tab_right", NOEGraphics.getSkin("new_cct_tab_right"));
            skins.Add("tab_sel_right", NOEGraphics.getSkin("new_cct_tab_sel_right"));

            skins.Add("tab_sel_right_arrow", NOEGraphics.getSkin("new_cct_tab_sel_right_arrow"));
            skins.Add("tab_sel_left_arrow", NOEGraphics.getSkin("new_cct_tab_sel_left_arrow"));

            skins.Add("tab_left_arrow", NOEGraphics.getSkin("new_cct_tab_left_arrow"));
            skins.Add("tab_right_arrow", NOEGraphics.getSkin("new_cct_tab_right_arrow"));
            skins.Add("tab_middle", NOEGraphics.getSkin("new_cct_tab_middle"));
            skins.Add("tab_sel_middle", NOEGraphics.getSkin("new_cct_tab_sel_middle"));
            // Rainbow and dark themes use a single bottom skin; the other themes also load the
            // three selected-bottom pieces.
            if (NOEManager.is_rainbow_activated() || NOEManager.is_dark_activated())
                skins.Add("bottom", NOEGraphics.getSkin("new_cct_bottom3_middle"));
            else
            {
                skins.Add("bottom", NOEGraphics.getSkin("new_cct_bottom_empty"));
                skins.Add("bottom_sel_middle", NOEGraphics.getSkin("new_cct_bottom1_sel"));
                skins.Add("bottom_sel_left", NOEGraphics.getSkin("new_cct_bottom2_left"));
                skins.Add("bottom_sel_right", NOEGraphics.getSkin("new_cct_bottom2_right"));
            }
        }
        /// <summary>
        /// Starts with no tabs, four slots, wrapping turned on and a zero-size grid box, registers
        /// the Left and Right keys that onKeyEvent handles, and loads the skins for the current
        /// theme.
        /// </summary>
        public NOETabBox(UInt16 __objectid, UInt16 __anchorid)
            : base(__objectid, __anchorid)
        {
            _grid = 0;
            _x = 0;
            _w = 0;
            _h = 0;
            _y = 0;
            painted = false;
            _circular = true;
            _forceTopPosition = true;
            fontid = 1;

            _viewIndex = 0;
            _active = 0;
            _nbTabToDisplay = MAX_TAB_TO_DISPLAY;
            tabs = new ArrayList();
            unsafe_item = IntPtr.Zero;
            addKey2List((int)Keys.Left);
            addKey2List((int)Keys.Right);

            skins = new Hashtable();
            skins.Add("tab_left", NOEGraphics.getSkin("new_cct_tab_left"));
            skins.Add("tab_sel_left", NOEGraphics.getSkin("new_cct_tab_sel_left"));
            skins.Add("tab_right", NOEGraphics.getSkin("new_cct_tab_right"));
            skins.Add("tab_sel_right", NOEGraphics.getSkin("new_cct_tab_sel_right"));

            skins.Add("tab_sel_right_arrow", NOEGraphics.getSkin("new_cct_tab_sel_right_arrow"));
            skins.Add("tab_sel_left_arrow", NOEGraphics.getSkin("new_cct_tab_sel_left_arrow"));

            skins.Add("tab_left_arrow", NOEGraphics.getSkin("new_cct_tab_left_arrow"));
            skins.Add("tab_right_arrow", NOEGraphics.getSkin("new_cct_tab_right_arrow"));
            skins.Add("tab_middle", NOEGraphics.getSkin("new_cct_tab_middle"));
            skins.Add("tab_sel_middle", NOEGraphics.getSkin("new_cct_tab_sel_middle"));
            if (NOEManager.is_rainbow_activated() || NOEManager.is_dark_activated())
                skins.Add("bottom", NOEGraphics.getSkin("new_cct_bottom3_middle"));
            else
            {
                skins.Add("bottom", NOEGraphics.getSkin("new_cct_bottom_empty"));
                skins.Add("bottom_sel_middle", NOEGraphics.getSkin("new_cct_bottom1_sel"));
                skins.Add("bottom_sel_left", NOEGraphics.getSkin("new_cct_bottom2_left"));
                skins.Add("bottom_sel_right", NOEGraphics.getSkin("new_cct_bottom2_right"));
            }
        }
        /// <summary>
        /// Returns the active tab's label only when the active tab lies in the visible window,
        /// otherwise an empty string.
        /// </summary>
        public override string getAccessiblityName()
        {
            string accessibleName = "";
            for (int i = 0; i < this._nbTabToDisplay; i++)
            {
                if ((_viewIndex + i) == _active)
                {
                    accessibleName =(this.tabs[_viewIndex + i] as TabBoxItem).label ;
                    break;
                }
            }
            
            return accessibleName;
        }
        /// <summary>
        /// Joins the labels of the visible tabs with "|" and trims trailing separators; three
        /// visible tabs give "A|B|C".
        /// </summary>
        public override string getAccessiblityDescription()
        {
            string accessibleDescription = "";
            for (int i = 0; i < this._nbTabToDisplay; i++)
            {
                accessibleDescription += (this.tabs[_viewIndex + i] as TabBoxItem).label +"|";
                
            }
            accessibleDescription = accessibleDescription.TrimEnd(new char[] {'|'});
            return accessibleDescription;
        }

        public override AccessibleRole getAccessiblityRole()
        {
            return AccessibleRole.PageTabList;
        }
        /// <summary>
        /// Covers the visible slots as one rectangle above the widget, rescaled and converted to
        /// screen coordinates; any exception leaves the empty rectangle.
        /// </summary>
        public override Rectangle getAccessiblityBounds()
        {
            Rectangle accessibleBounds = new Rectangle() ;
            Point absoluteLastTripPoint = new Point(0, 0);
            Size absoluteLastTripSize = new Size(0, 0);
            try
            {
                int width = (NOEWidget.COLUMN_SIZE * NOEWidget.COLS - INSET - 39) / _nbTabToDisplay;
                int tabheight = ((Bitmap)skins["tab_right"]).Height;
                absoluteLastTripPoint = new Point(absoluteX + INSET, absoluteY - ((Bitmap)skins["tab_right"]).Height - 6);
                absoluteLastTripSize = new Size(this._nbTabToDisplay*width, tabheight);
                NOEWidget.rescale(ref absoluteLastTripPoint, ref absoluteLastTripSize);
                accessibleBounds = new Rectangle(NOEManager.getStaticThis().PointToScreen(absoluteLastTripPoint), absoluteLastTripSize);
            }
            catch (Exception) { }

            return accessibleBounds;

        }
        /// <summary>
        /// Accessible children are the visible slots only, so GetChild indexes are slot positions,
        /// not tab indexes.
        /// </summary>
        public override int GetChildCount()
        {
            return _nbTabToDisplay;
        }

        /// <summary>
        /// Builds an accessible object for slot index with its scaled screen bounds and a
        /// description of the 1-based slot number, followed by " Active" when that slot holds the
        /// selected tab.
        /// </summary>
        public override AccessibleObject GetChild(int index)
        {
            NOETabItemAccessibleObject resultat = null;
            int width = (NOEWidget.COLUMN_SIZE * NOEWidget.COLS - INSET - 39) / _nbTabToDisplay;
            int tabheight = ((Bitmap)skins["tab_right"]).Height;
            string selected = "";
            if ((_viewIndex + index) == _active)
            {
                selected = " Active";
            }

            try
            {
                string label = (this.tabs[_viewIndex + index] as TabBoxItem).label;
                Point absoluteLastTripPoint = new Point(absoluteX + INSET + index * width, absoluteY - ((Bitmap)skins["tab_right"]).Height - 6);
                Size absoluteLastTripSize = new Size(width, tabheight);
                NOEWidget.rescale(ref absoluteLastTripPoint, ref absoluteLastTripSize);
                Rectangle accessibleBounds = new Rectangle(NOEManager.getStaticThis().PointToScreen(absoluteLastTripPoint), absoluteLastTripSize);
                resultat = new NOETabItemAccessibleObject(label, this, accessibleBounds, (index + 1).ToString() + selected);
            }
            catch (Exception e)
            {
                // On failure the error is logged and null is returned.
                log.Error("NOEListBox GetChild error + " + e.Message);
            }

            return resultat;
        }
    }
}
