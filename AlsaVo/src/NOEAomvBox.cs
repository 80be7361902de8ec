/*
 * Draws a two-column, paged list of the items held in NOEManager.aomv, with a scroll bar that
 * shows the current page, and turns function keys, private-use codes and mouse clicks into item
 * selections. On each repaint, paint recomputes the row positions through getDisplayedItemsPos,
 * draws a left and a right item per row starting at start, and then draws the scroll bar. Key and
 * code events first rebuild the key-to-slot mapping in getassociatedKey and then pass through the
 * base class; onKeyEvent and onCodeEvent move start by a page or step the highlighted item. A
 * selection sends the item's value through UaLink. One static WinForms timer, shared by every box,
 * forwards ticks to aomv.treatIconsTimerTick.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Text;
using log4net;
using System.Windows.Forms;
using System.Reflection;
using System.Resources;
using System.Threading;

namespace AlsaVo
{
	/// <summary>
	/// Two-column list box displaying the AOMV items.
	/// </summary>
	public class NOEAomvBox : NOEWidget
	{
		#region attributes
		/// <summary>
		/// Pixel size of the arrow zones at the top and bottom of the scroll bar, used both for
		/// mouse hit tests and for scroll bar offsets.
		/// </summary>
		private const int ARROW_BG_SIZE = 20;

		public const byte TWO_COLUMNS = 1;

		int arrowBgSize = ARROW_BG_SIZE;
		/// <summary>
		/// 1-based page number last drawn by drawCursor and reported by getAccessiblityDescription;
		/// it stays 1 while everything fits on one page.
		/// </summary>
		int pageNb = 1;

		/// <summary>
		/// Scroll bar bitmaps keyed by short names, filled by the constructor and refreshSkins and
		/// read by drawCursor.
		/// </summary>
		protected Hashtable skins;
		/// <summary>
		/// Index into NOEManager.aomv.items of the highlighted or last selected item.
		/// </summary>
		protected byte _active;
		/// <summary>
		/// Paging and highlight moves step by 1 + _mode items per row; the constructor sets 1, so
		/// each row holds two items.
		/// </summary>
		protected byte _mode;
		protected byte _page_active;
		/// <summary>
		/// Index of the first item on the current page; slot i of the page shows item start + i.
		/// </summary>
		protected byte _start;
		private bool _showActive;
		/// <summary>
		/// Item offset moved by paging and highlight steps; getassociatedKey caps the number of
		/// mapped slots at count - _firstItemToDraw.
		/// </summary>
		protected int _firstItemToDraw;
		/// <summary>
		/// Row count taken from _ItemPos.Count by getDisplayedItemsPos; it is zero until the first
		/// paint.
		/// </summary>
		protected int _nbLineToDisplay;
		/// <summary>
		/// Vertical centre of each displayed row, one entry per row of two items.
		/// </summary>
		protected ArrayList _ItemPos;
		/// <summary>
		/// Key codes in slot order: position i selects item start + i. associatedCode holds the
		/// matching private-use codes.
		/// </summary>
		protected ArrayList associatedKey = new ArrayList();
		protected ArrayList associatedCode = new ArrayList();
		protected bool _nbLinesMayHaveChanged;
		protected bool _redrawBckgr;

		private static ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		/// <summary>
		/// Static, so every instance shares one timer; the constructor sets its interval to 500 ms.
		/// </summary>
		private static System.Windows.Forms.Timer timerIcon = new System.Windows.Forms.Timer();
		/// <summary>
		/// When true, each new box starts the shared icon timer.
		/// </summary>
		public static bool _iconTimerChanged = false;
		/// <summary>
		/// A single static delegate, so the constructor's remove-then-add leaves at most one
		/// subscription however many boxes exist.
		/// </summary>
		public static EventHandler tickhandler = new EventHandler(timerIcon_Tick);
		#endregion

		#region properties
		/// <summary>
		/// Values outside 0..aomv.count-1 are ignored, but _hasChanged is still set. A step past
		/// the last item therefore leaves _active unchanged and still asks for a repaint.
		/// </summary>
		public byte active
		{
			set
			{
				if ((value >= 0) && (value < NOEManager.aomv.count))
				{
					_active = value;
				}
				_hasChanged = true;
			}
			get
			{
				return _active;
			}
		}
		/// <summary>
		/// Number of list items displayed per page depending upon screen type:
		/// - 4 for B&W
		/// - 8 otherwise
		/// </summary>
		public int count
		{
			get
			{
                if(NOEManager.screen.type == 0) return 4;
                else return 8;
            }
			// Assignments are discarded; count comes only from the screen type.
			set
			{

			}
		}
		/// <summary>
		/// Read fresh from the shared item list on every access; assignments are discarded.
		/// </summary>
		public byte realcount
		{
			set
			{

			}
			get
			{
				return (byte) NOEManager.aomv.count;
			}
		}

		public byte mode
		{
			set
			{
				_mode = value;
			}
			get
			{
				return _mode;
			}
		}
		/// <summary>
		/// Setting a page also moves start to page * count. For example, page 2 with count 8 gives
		/// start 16.
		/// </summary>
		public byte page_active
		{
			set
			{
				_page_active = value;
				start = (byte) (value*count);
			}
			get
			{
				return _page_active;
			}
		}
		public byte start
		{
			set
			{
				if ((value >= 0) && (value <= 255))
				{
					_start = value;
				}
			}
			get
			{
				return _start;
			}
		}
		/// <summary>
		/// Besides storing the flag, the setter removes keys 37, 39 and 13 (Left, Right and Enter
		/// in the Keys enumeration) and three private-use codes from this widget's key and code
		/// lists.
		/// </summary>
		public bool showActive
		{
			set
			{
				_showActive = value;
				deleteKey2List(37);
				deleteKey2List(39);
				deleteKey2List(13);
				deleteCode2List('\uE111');
                deleteCode2List('\uE112');
                deleteCode2List('\uE110');
            }
			get
			{
				return _showActive;
			}
		}

		#region SoftLabels
		/// <summary>
		/// Returns the item's soft label, which is null when none was attached; paintItem then
		/// draws plain text instead.
		/// </summary>
		public Label getAomvBoxItemLabel(int i)
		{
			return (NOEManager.aomv.items[i] as NOEAomv.AomvItem).label1;
		}
		#endregion
		#endregion

		/// <summary>
		/// Geometry starts at zero and is filled in later; the first paint computes the rows.
		/// </summary>
		public NOEAomvBox(ushort __objectid, ushort __anchorid):base(__objectid,__anchorid)
		{
			
			_ItemPos = new ArrayList();
			_firstItemToDraw = 0;
			_nbLineToDisplay = 0;
			_redrawBckgr = false;
			
			
			// Grid 0 selects the _rowMapType1 layout and enables selection by function key, code
			// and mouse.
			_grid = 0;
			_x = 0;
			_w = 0;
			_h = 0;
			_y = 0;
			mode = 1;
			fontid = 0;
			_active = 0;
            _forceTopPosition = false;
            // Goes through the property so that the arrow and Enter keys are removed from the
            // lists at creation.
            showActive = false;
		
			skins = new Hashtable();
			
			// Registration lets Dispose ask whether any box remains before stopping the shared
			// timer.
			NOEManager.aomv.addAomvBox(this);
			

			timerIcon.Interval = 500;
			// Every instance runs this against the static timer. Removing before adding keeps
			// exactly one subscription; removing a handler that is not subscribed does nothing.
			// The catch falls back to a plain add.
			try
			{
				timerIcon.Tick -= tickhandler;
				timerIcon.Tick += tickhandler;
			}
			catch (Exception)	
			{
				timerIcon.Tick += tickhandler;
			}

            // The timer is started here only when the flag is set; otherwise its state is left as
            // it was.
            if (_iconTimerChanged)
            {
				startTimerIcons();
            }
			// Keys differ from the skin names they load (for example, "new_sbar_bg" loads
			// "new_sbar_big_bg_middle"); drawCursor reads the short keys.
			skins.Add("new_sbar_bg_bottom", NOEGraphics.getSkin("new_sbar_big_bg_bottom"));
			skins.Add("new_sbar_bg_top", NOEGraphics.getSkin("new_sbar_big_bg_top"));
			skins.Add("new_sbar_bg", NOEGraphics.getSkin("new_sbar_big_bg_middle"));
			skins.Add("new_sbar_lift_bottom", NOEGraphics.getSkin("new_sbar_big_lift_bottom"));
			skins.Add("new_sbar_lift_top", NOEGraphics.getSkin("new_sbar_big_lift_top"));
			skins.Add("new_sbar_lift", NOEGraphics.getSkin("new_sbar_big_lift_middle"));
			skins.Add("new_sbar_button_top", NOEGraphics.getSkin("new_sbar_button_top"));
			skins.Add("new_sbar_button_bottom", NOEGraphics.getSkin("new_sbar_button_bottom"));
		}

		/// <summary>
		/// A System.Windows.Forms.Timer raises Tick on the UI thread. The tick goes once to the
		/// shared aomv object, not to each box.
		/// </summary>
		private static void timerIcon_Tick(object sender, System.EventArgs e)
		{
			NOEManager.aomv.treatIconsTimerTick();
		}
	
		/// <summary>
		/// Static: starting or stopping affects every box at once.
		/// </summary>
		public static void startTimerIcons()
		{
			timerIcon.Enabled = true;
		}

		public static void stopTimerIcons()
		{
			timerIcon.Enabled = false;
		}


		/// <summary>
		/// Joins the labels of the items in the displayed rows with "|", in the order paint draws
		/// them. For example, with 3 rows, start 8 and realcount 12, only items 8 to 11 exist,
		/// giving "a|b|c|d". TrimEnd then removes every trailing "|".
		/// </summary>
		public override string getAccessiblityName()
		{
			string aomvBoxContent = "";

			for (int i = 0; i < _ItemPos.Count * 2; i += 2)
			{
				if (i + start < realcount)
				{
					aomvBoxContent = aomvBoxContent + (NOEManager.aomv.items[i + start] as NOEAomv.AomvItem).label + "|";
				}
				if (i + start + 1 < realcount)
				{
					aomvBoxContent = aomvBoxContent + (NOEManager.aomv.items[i + start + 1] as NOEAomv.AomvItem).label + "|";
				}
			}
			aomvBoxContent = aomvBoxContent.TrimEnd('|');

			return aomvBoxContent;
		}
		public override AccessibleRole getAccessiblityRole()
		{
			return AccessibleRole.List;
		}

		/// <summary>
		/// Always two slots per row, even when the last rows have fewer items left.
		/// </summary>
		public override int GetChildCount()
		{
			return _ItemPos.Count * 2;
		}

		/// <summary>
		/// An even index is the left column, starting at absoluteX; an odd index is right-aligned
		/// against absoluteX + absoluteWidth. Row index / 2 gives the vertical centre, so index 5
		/// is row 2, right column. The child's name is the 1-based index. Any exception is logged
		/// and null is returned, as it also is when no rows exist.
		/// </summary>
		public override AccessibleObject GetChild(int index)
		{
			NOEListItemAccessibleObject obj = null;
			
			string text = null;

			Point firstPoint = new Point(0, 0);
			Size size = new Size(0, 0);
			Rectangle rct = new Rectangle();

			SizeF size2;

			try
			{
				// The label is read before the range check below, so an index past the list is
				// handled by the catch.
				text = (NOEManager.aomv.items[index + start] as NOEAomv.AomvItem).label;
				size2 = NOEManager.getStaticThis().buffGraphics.MeasureString(text, _font);
                if (index + start < realcount)
				{
					if (index % 2 == 0)
						firstPoint = new Point(absoluteX, (int)_ItemPos[index/2] - (int) size2.Height / 2);
					else
						firstPoint = new Point(absoluteX + absoluteWidth - (int) size2.Width, (int)_ItemPos[index / 2] - (int) size2.Height / 2);

					size = new Size((int) size2.Width, (int) size2.Height);
				}


				if(_ItemPos.Count > 0)
				{
					NOEWidget.rescale(ref firstPoint, ref size);
					rct = new Rectangle(NOEManager.getStaticThis().PointToScreen(firstPoint), size);

					obj = new NOEListItemAccessibleObject(text, this, rct, (index + 1).ToString());
				}			
			}
			catch (Exception e)
			{
				log.Error("NOEAomvBox GetChild error: " + e.Message);
			}
			return obj;
		}
		/// <summary>
		/// Builds "&lt;PAGE_NB text&gt;&lt;pageNb&gt;, &lt;CLICKABLE_LIST text&gt;" from the
		/// AlsaVo.Dic.Messages resources for the current UI culture.
		/// </summary>
		public override string getAccessiblityDescription()
		{
			ResourceManager rm = new ResourceManager("AlsaVo.Dic.Messages", Assembly.GetExecutingAssembly());

			string pageNbWord = rm.GetString("PAGE_NB", Thread.CurrentThread.CurrentUICulture) + pageNb.ToString();

			pageNbWord += ", ";

            pageNbWord += rm.GetString("CLICKABLE_LIST", Thread.CurrentThread.CurrentUICulture);

            return pageNbWord;
		}
		/// <summary>
		/// Rescales the box and converts it to screen coordinates; any failure yields an empty
		/// rectangle.
		/// </summary>
		public override Rectangle getAccessiblityBounds()
		{
			Rectangle rct = new Rectangle();

			Point firstPoint = new Point(0, 0);
			Size size = new Size(0, 0);
			try
			{
				firstPoint = new Point(absoluteX, absoluteY);
				size = new Size(absoluteWidth, absoluteHeight);
				NOEWidget.rescale(ref firstPoint, ref size);
				rct = new Rectangle(NOEManager.getStaticThis().PointToScreen(firstPoint), size);
			}
			catch (Exception)
			{}

			return rct;
		}

        public override void getassociatedKey()
        {
            byte i = 1;
            int valeur = absoluteY + 14;
            associatedKey.Clear();
            associatedCode.Clear();
            while (true)
            {
                if ((NOEWidget._rowMapType1[i - 1] <= valeur) && (valeur <= NOEWidget._rowMapType1[i + 1]))
                    break;
                i++;
            }
            i--;
            NOEManager.trace.add_trace("Position of the first softKey is: " + i.ToString());
            NOEManager.trace.add_trace("_nbLineToDisplay(getassociatedKey) = " + _nbLineToDisplay.ToString());  
            NOEManager.trace.add_trace("The first item to draw is := " + _firstItemToDraw.ToString());
            for (int j = i; j < i + _nbLineToDisplay; j++)
            {
                if (associatedKey.Count < (count - _firstItemToDraw))
                    associatedKey.Add((byte)(112 + 2 * j));
                if(associatedKey.Count < (count - _firstItemToDraw))
                    associatedKey.Add((byte)(113 + 2 * j));
                if (associatedCode.Count < (count - _firstItemToDraw))
                    associatedCode.Add((char) ('\uE130' + 2 * j));
                if (associatedCode.Count < (count - _firstItemToDraw))
                    associatedCode.Add((char) ('\uE131' + 2 * j));
            }
            // The lists are rebuilt from scratch, so only the Up and Down keys (38, 40), the two
            // paging codes and the slot keys and codes are routed here.
            clearKeyList();
            clearCodeList();
            addKey2List(38);
			addKey2List(40);
            addCode2List('\uE114');
            addCode2List('\uE113');

            NOEManager.trace.add_trace("Number of associated SoftKey = " + this.associatedKey.Count.ToString());
            for (byte j = 0; j < associatedKey.Count; j++)
            {
                addKey2List((byte)associatedKey[j]);
                // Key 112 is F1 in the Keys enumeration, so key k is logged as F(k - 111).
                NOEManager.trace.add_trace("F" + (1 + (byte)associatedKey[j] - 112).ToString() + " is an Associated Key");
            }
            for (byte j = 0; j < associatedCode.Count; j++)
            {
                addCode2List((char)associatedCode[j]);
                NOEManager.trace.add_trace((1 + (char)associatedCode[j] - '\uE130').ToString() + " is an Associated Code");
            }
        }

        /// <summary>
        /// The mapping is rebuilt before every key and code event, so it follows the current rows
        /// and offsets.
        /// </summary>
        public override bool propagateKeyEvt(KeyEventArgs __key)
        {
            NOEManager.trace.add_trace("Enter into NOEAomvBox::getassociatedKey method");
            this.getassociatedKey();
            NOEManager.trace.add_trace("Exit from NOEAomvBox::getassociatedKey method");
            return base.propagateKeyEvt(__key);
        }

        public override bool propagateCodeEvt(char __key)
        {
            NOEManager.trace.add_trace("Enter into NOEAomvBox::getassociatedKey method");
            this.getassociatedKey();
            NOEManager.trace.add_trace("Exit from NOEAomvBox::getassociatedKey method");
            return base.propagateCodeEvt(__key);
        }

		public override void onKeyEvent(KeyEventArgs key)
		{
			switch ((byte) key.KeyCode)
			{
				// Up (38): start moves back one page and wraps. With realcount 20 and count 8,
				// start goes 0 → 12 → 4 → 16. The C# remainder of a negative number is negative,
				// so realcount is added before the second modulo: (4 - 8) % 20 = -4, and (-4 + 20)
				// % 20 = 16.
				case 38:
					
					if(start == 0)
					{
						start = (byte) (realcount - count);
					}
					else
					{
						start = (byte) (((start - count) % realcount + realcount) % realcount);
					}

					// Without a highlight, _firstItemToDraw steps back one page of rows * (1 +
					// _mode) items and wraps from 0 to the last page start. With count 8 and 3
					// rows of 2, a page is 6 items: from 0, 8 % 6 ≠ 0 gives 8 / 6 * 6 = 6; from 6,
					// 6 > 3 gives 0.
					if(!_showActive)
					{
						if(_firstItemToDraw > _nbLineToDisplay)
						{
							_firstItemToDraw -= _nbLineToDisplay * (1 + _mode);
						}
						else
						{
							if(_firstItemToDraw == 0)
							{
								if(count % (_nbLineToDisplay * (1 + _mode)) == 0)
								{
									_firstItemToDraw = count - _nbLineToDisplay * (1 + _mode);
								}
								else
								{
									_firstItemToDraw = count / (_nbLineToDisplay * (1 + _mode)) * _nbLineToDisplay * (1 + _mode);
								}
                            }
							else
							{
								_firstItemToDraw = 0;
							}
						}
					}
					else
					{
						// With a highlight, it moves up one row, unless it is already in the first
						// row; the view scrolls back one row when the highlight is in its top row.
						if(_active > _mode)
						{
							if(_active  <= (_firstItemToDraw + _mode))
							{
								_firstItemToDraw -= (1 + _mode);
							}
							_active = (byte) (_active - (1 + _mode));
						}
					}

					_hasChanged = true;
					_redrawBckgr = true;
					break;

				// Down (40).
				case 40:
					
					// Pages wrap modulo realcount: with 20 items and count 8, start goes 0, 8, 16,
					// 4. An empty list stays at 0.
					start = (byte) (realcount == 0 ? 0 : (start + count) % realcount);
					
					if(!_showActive)
					{
						// Without a highlight, the left side multiplies _firstItemToDraw by (1 +
						// _mode). With count 8, 3 rows and _mode 1, the last page start is 6. From
						// 0: 0 + 6 < 6 fails, 0 ≠ 6, and 8 % 6 ≠ 0, so the result is 6. From 6: it
						// equals 6, so the result is 0.
						if(_firstItemToDraw * (1 + _mode) + _nbLineToDisplay * (1 + _mode) < count / (_nbLineToDisplay*(1 + _mode)) * _nbLineToDisplay * (1 + _mode))
						{
							_firstItemToDraw += _nbLineToDisplay * (1 + _mode);
						}
						else
						{
							if(_firstItemToDraw == count / (_nbLineToDisplay * (1 + _mode)) * _nbLineToDisplay * (1 + _mode))
							{
								_firstItemToDraw = 0;
							}
							else
							{
                                if (count % (_nbLineToDisplay * (1 + _mode)) == 0)
								{
									_firstItemToDraw = 0;
								}
								else
								{
									_firstItemToDraw = count / (_nbLineToDisplay * (1 + _mode)) * _nbLineToDisplay * (1 + _mode);
								}
                            }

						}
					}
					else
					{
						// Uses the property, so a step past the last item is ignored; the view
						// scrolls down one row when the highlight leaves the displayed rows.
						active = (byte) (_active + (1 + _mode));

						if(_active  >=  (_firstItemToDraw + (_nbLineToDisplay * (1 + _mode))))
						{
							_firstItemToDraw += (1 + _mode);
						}
					}
					_hasChanged = true;
					_redrawBckgr = true;
					break;
				case 39:
				
					// Right (39) moves the highlight to the odd, right-hand slot of its row: 4 →
					// 5, and 5 stays 5.
					if((showActive == true) && (_active < (count - 1)))
					{						
						// Correction bogue item3 aomv box
						_active = (byte)((_active/2) * 2 + 1);
						_hasChanged = true;
						_redrawBckgr = true;
					}
					break;
				case 37:

					// Left (37) moves the highlight to the even, left-hand slot of its row: 5 → 4.
					if(showActive == true)
					{
						_active = (byte)((_active/2) * 2);						
						_hasChanged = true;
						_redrawBckgr = true;
					}
					break;

				default:

				// F1 to F10 (112–121) select the slot whose position in associatedKey matches the
				// key. The item at start + position becomes active, and its index and UTF-8 value
				// are sent with the box's object id and the current routing code.
				if(((byte) key.KeyCode >= 112) && ((byte) key.KeyCode <= 121) && (_grid == 0))
				{
					for(int i = 0; i < associatedKey.Count; i++)
					{
						if((byte) key.KeyCode == (byte) associatedKey[i])
						{
							_active = (byte) (start + i);
							UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_AOMVBOX, (short)objectid, active, Encoding.UTF8.GetBytes((NOEManager.aomv.items[active] as NOEAomv.AomvItem).value), 0, NOEManager.context.getRoutingCode());
							break;
						}
					}
				}
				break;
			}
		}


        public override void onCodeEvent(char key)
        {
            switch (key)
            {
                case '\uE114':
                    if (start == 0)
                    {
                        start = (byte)(realcount - count);
                    }
                    else
                    {
                        start = (byte)(((start - count) % realcount + realcount) % realcount);
                    }

                    if (!_showActive)
                    {
                        if (_firstItemToDraw > _nbLineToDisplay)
                        {
                            _firstItemToDraw -= _nbLineToDisplay * (1 + _mode);
                        }
                        else
                        {
                            if (_firstItemToDraw == 0)
                            {
                                if (count % (_nbLineToDisplay * (1 + _mode)) == 0)
                                {
                                    _firstItemToDraw = count - _nbLineToDisplay * (1 + _mode);
                                }
                                else
                                {
                                    _firstItemToDraw = count / (_nbLineToDisplay * (1 + _mode)) * _nbLineToDisplay * (1 + _mode);
                                }
                            }
                            else
                            {
                                _firstItemToDraw = 0;
                            }
                        }
                    }
                    else
                    {
                        if (_active > _mode)
                        {
                            if (_active <= (_firstItemToDraw + _mode))
                            {
                                _firstItemToDraw -= (1 + _mode);
                            }
                            _active = (byte)(_active - (1 + _mode));
                        }
                    }

                    _hasChanged = true;
                    _redrawBckgr = true;
                    break;

                case '\uE113':
                    start = (byte)(realcount == 0 ? 0 : (start + count) % realcount);

                    if (!_showActive)
                    {
                        if (_firstItemToDraw * (1 + _mode) + _nbLineToDisplay * (1 + _mode) < count / (_nbLineToDisplay * (1 + _mode)) * _nbLineToDisplay * (1 + _mode))
                        {
                            _firstItemToDraw += _nbLineToDisplay * (1 + _mode);
                        }
                        else
                        {
                            if (_firstItemToDraw == count / (_nbLineToDisplay * (1 + _mode)) * _nbLineToDisplay * (1 + _mode))
                            {
                                _firstItemToDraw = 0;
                            }
                            else
                            {
                                if (count % (_nbLineToDisplay * (1 + _mode)) == 0)
                                {
                                    _firstItemToDraw = 0;
                                }
                                else
                                {
                                    _firstItemToDraw = count / (_nbLineToDisplay * (1 + _mode)) * _nbLineToDisplay * (1 + _mode);
                                }
                            }

                        }
                    }
                    else
                    {
                        active = (byte)(_active + (1 + _mode));

                        if (_active >= (_firstItemToDraw + (_nbLineToDisplay * (1 + _mode))))
                        {
                            _firstItemToDraw += (1 + _mode);
                        }
                    }
                    _hasChanged = true;
                    _redrawBckgr = true;
                    break;
                case '\uE112':

                    if ((showActive == true) && (_active < (count - 1)))
                    {
                        // Correction bogue item3 aomv box
                        _active = (byte)((_active / 2) * 2 + 1);
                        _hasChanged = true;
                        _redrawBckgr = true;
                    }
                    break;
                case '\uE111':
                    if (showActive == true)
                    {
                        _active = (byte)((_active / 2) * 2);
                        _hasChanged = true;
                        _redrawBckgr = true;
                    }
                    break;
                
                case '\uE130':
                case '\uE131':
                case '\uE132':
                case '\uE133':
                case '\uE134':
                case '\uE135':
                case '\uE136':
                case '\uE137':
                case '\uE138':
                case '\uE139':
                    if (_grid == 0)
                    {
                        for (int i = 0; i < associatedCode.Count; i++)
                        {
                            if (key == (char)associatedCode[i])
                            {
                                _active = (byte)(start + i);
                                UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_AOMVBOX, (short)objectid, active, Encoding.UTF8.GetBytes((NOEManager.aomv.items[active] as NOEAomv.AomvItem).value), 0, NOEManager.context.getRoutingCode());
                                break;
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Clicks outside the strip within arrowBgSize / 2 of x = 160 select an item. The first of
        /// five rows between _rowMapType1[1 + i] and [2 + i] gives key 112 + 2i, plus 1 when x &gt;
        /// 160. For example, x = 200 in row 2 gives key 117, which is then matched like a function
        /// key. Inside the strip, the top arrow zone pages back and the zone just above y = 240
        /// pages forward, both through the manager's key handling.
        /// </summary>
        public override void onMouseEvent(int x, int y)
		{
            getassociatedKey();
            byte key = 0;

            if((x < 160 - arrowBgSize / 2) || (x > 160 + arrowBgSize / 2))
            {
                for(int i = 0; i < 5; i++)
                {
                    if((y > NOEWidget._rowMapType1[1 + i]) && (y  < NOEWidget._rowMapType1[2 + i]))
                    {
                        key = (byte) (112 + i*2);
                        if(x > 160)
                        {
                            key ++;
                        }

                        if(_grid == 0)
                        {
                            // The row loop's counter is reused for the slot search; the method
                            // returns right after, so the outer loop does not continue.
                            i = 0;
                            for(; i < associatedKey.Count; i++)
                            {
                                if (key == (byte) associatedKey[i])
                                {
                                    _active = (byte) (start + i);
                                    UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_AOMVBOX, (short) objectid, active, Encoding.UTF8.GetBytes((NOEManager.aomv.items[active] as NOEAomv.AomvItem).value), 0, NOEManager.context.getRoutingCode());
                                    break;
                                }
                            }
                        }
                        return;
                    }
                }

                return;
            }

            if((y > absoluteY) && (y < absoluteY + arrowBgSize))
            {
                NOEManager.getStaticThis().OnKeyPressed('\uE114');

                return;
            }

            if((y > 240 - arrowBgSize) && (y < 240))
            {
                NOEManager.getStaticThis().OnKeyPressed('\uE113');
            }
        }

        /// <summary>
        /// Grid 0: walks the row map from index 2, skips entries above absoluteY and stops at the
        /// first entry at or beyond absoluteHeight below it, adding entry + 16 for each. For
        /// example, entries 40, 70, 100, 140 with absoluteY 40 and height 100 give 56, 86 and 116.
        /// Other grids place rows every 13 pixels between a top and bottom that are adjusted when
        /// the box edges meet the _rowMapType2 bounds.
        /// </summary>
        protected void getDisplayedItemsPos()
		{
			NOEManager.trace.add_trace("Into NOEAomvBox.getDisplayedItemPos method");
			
			int spacing;

			int index = 0;

			_ItemPos.Clear();

            if(_grid == 0)
			{
                spacing = 16;

                while(NOEWidget._rowMapType1[index + 2] - absoluteY < absoluteHeight)
                {
                    if(NOEWidget._rowMapType1[index + 2] - absoluteY >= 0)
                    {
                        _ItemPos.Add(NOEWidget._rowMapType1[index + 2] + spacing);
                    }
                    index++;
                }
			}
			else
			{
				spacing = 13; 

				int firstYPos = ((NOEWidget._rowMapType2[2]) == absoluteY) ? absoluteY + spacing / 2 + 4 : absoluteY + spacing;
					
				int endYposition = ((NOEWidget._rowMapType2[(int) NOEWidget.COLS]) == (absoluteY + absoluteHeight)) ? absoluteY + absoluteHeight - Y_BOTTOM_OFFSET : absoluteY + absoluteHeight;

				while(firstYPos + (spacing*_ItemPos.Count) < endYposition)
				{
                    _ItemPos.Add(firstYPos + (spacing * _ItemPos.Count));
				}
			}
            
            // Paging and drawCursor divide by _nbLineToDisplay, so they need at least one row from
            // a previous paint.
            _nbLineToDisplay = _ItemPos.Count;
            _nbLinesMayHaveChanged = false;
            NOEManager.trace.add_trace("_nbLineToDisplay(getDisplayedItemsPos) = " + _nbLineToDisplay.ToString());
            NOEManager.trace.add_trace("Out from NOEAomvBox.getDisplayedItemPos method");
		}

		/// <summary>
		/// pageCount is realcount / count rounded up, so 20 items with count 8 give 3 pages. cPage
		/// is start / count, so start 16 is page 2 and a wrapped start of 4 is page 0.
		/// </summary>
		protected void drawCursor(Graphics g)
		{
            int barsize;
			int pageCount = 1;
			int cPage = 0;

            Bitmap track_Top_Image;
            Bitmap track_Middle_Image;
            Bitmap track_Bottom_Image;
            Bitmap track_Top_Image_Selected;
            Bitmap track_Middle_Image_Selected;
            Bitmap track_Bottom_Image_Selected;
            Bitmap cursor_Top_Image;
            double factor;

            NOEManager.trace.add_trace("NOEAomvBox drawCursor Start");

			if(count > 0)
			{
				pageCount = (int) realcount / count;
			
				if(realcount % count != 0)
				{
					pageCount ++;
				}

				cPage = start / count;
				NOEManager.trace.add_trace("drawCursor 1");
			}

			int xOffset = absoluteX + absoluteWidth / 2;
            
            track_Top_Image = skins["new_sbar_button_top"] as Bitmap;
            track_Middle_Image = skins["new_sbar_bg"] as Bitmap;
            track_Bottom_Image = skins["new_sbar_button_bottom"] as Bitmap;
            track_Top_Image_Selected = skins["new_sbar_lift_top"] as Bitmap;
            track_Middle_Image_Selected = skins["new_sbar_lift"] as Bitmap;
            track_Bottom_Image_Selected = skins["new_sbar_lift_bottom"] as Bitmap;
            cursor_Top_Image = skins["new_sbar_bg_top"] as Bitmap;

            // factor is pixels per row. With count 8 and absoluteHeight 164 it is 160 / 4 = 40,
            // and with 4 rows barsize is 160 - 2 * 20 = 120. Otherwise the divisor rounds the
            // half-count down to whole row groups and adds a group: count 8 with 3 rows gives 3 +
            // 3 = 6.
            if(_showActive || count % (_nbLineToDisplay * 2) == 0)
			{               
                factor = 1d * (absoluteHeight - 4) / (count / 2 + count % 2);
			}
			else
			{
                factor = 1d * (absoluteHeight - 4) / (count / 2 / _nbLineToDisplay * _nbLineToDisplay + _nbLineToDisplay);
			}

            barsize = (int)Math.Round(_nbLineToDisplay * factor) - 2 * arrowBgSize;

            NOEGraphics.drawImage(g, track_Middle_Image, xOffset - track_Middle_Image.Width / 2, absoluteY + arrowBgSize + cursor_Top_Image.Height, track_Middle_Image.Width, barsize - 2 * cursor_Top_Image.Height - 4, true);

            // The end buttons, the lift and the published page number appear only with more than
            // one page. The lift's top sits at barsize * cPage / pageCount below the top arrow, so
            // page 2 of 3 with barsize 120 is 80 pixels down.
            if (pageCount > 1)
			{
                NOEManager.trace.add_trace("drawCursor 2");
                NOEGraphics.drawImage(g, track_Top_Image, xOffset - track_Top_Image.Width / 2, absoluteY, true);
                NOEGraphics.drawImage(g, track_Top_Image_Selected, xOffset - track_Top_Image_Selected.Width / 2, absoluteY + arrowBgSize + barsize * cPage / pageCount, true);
                NOEGraphics.drawImage(g, track_Middle_Image_Selected, xOffset - track_Middle_Image_Selected.Width / 2, absoluteY + arrowBgSize + barsize * cPage / pageCount + track_Top_Image_Selected.Height, track_Middle_Image_Selected.Width, (absoluteHeight - 4) / pageCount - 2 * track_Top_Image_Selected.Height, false);
                NOEGraphics.drawImage(g, track_Bottom_Image_Selected, xOffset - track_Bottom_Image_Selected.Width / 2, absoluteY + arrowBgSize + barsize * cPage / pageCount + (absoluteHeight - 4) / pageCount - track_Bottom_Image_Selected.Height, true);
                NOEGraphics.drawImage(g, track_Bottom_Image, xOffset - track_Bottom_Image.Width / 2, absoluteY + arrowBgSize + barsize, true);
                NOEManager.getStaticThis().setPageNb(cPage + 1);
                pageNb = cPage + 1;
            }
            NOEManager.trace.add_trace("NOEAomvBox drawCursor end.");
		}


		/// <summary>
		/// Row positions are recomputed on every repaint, before the items are drawn. For row r,
		/// item start + 2r is drawn left-aligned at absoluteX and item start + 2r + 1 right-aligned
		/// at the right edge. base.paint runs even when the box is hidden or unchanged.
		/// </summary>
		public override void paint(Graphics g)
		{
            NOEManager.trace.add_trace("\nNOEAomvBox paint:");
            NOEManager.trace.add_trace("this._visible: " + this._visible.ToString());
            NOEManager.trace.add_trace("this._hasChanged: " + this._hasChanged.ToString());
            NOEManager.trace.add_trace("this._redraw: " + this._redraw.ToString());
			
			if(_visible == true)
			{
				if((_hasChanged == true) || (_redraw == true))
				{
                    NOEManager.trace.add_trace("NOEAomvBox paint:inside 1.");
                    getDisplayedItemsPos();

                    NOEManager.trace.add_trace("NOEAomvBox paint:inside 2.");

                    drawBackground(g, new Rectangle(absoluteX, absoluteY, absoluteWidth, absoluteHeight));

                    NOEManager.getStaticThis().hide_if_inside(absoluteX, absoluteY, absoluteWidth, absoluteHeight);

                    NOEManager.trace.add_trace("NOEAomvBox paint:inside 3.");
					for(int i = 0; i < _ItemPos.Count * 2; i+=2)
					{
						// Paint left item 
						if(i + start < realcount)
						{
							paintItem(g, i + start , absoluteX, (int) _ItemPos[i/2], _font, true) ;
						}
						// Paint right item
						if(i + start + 1 < realcount)
						{
							paintItem(g, i + start + 1, absoluteX + absoluteWidth, (int) _ItemPos[i/2], _font, false);
						}
					}
                    
                    NOEManager.trace.add_trace("NOEAomvBox paint:call drawCursor.");
                    drawCursor(g);
				}
			}			

			base.paint(g);
		}

        /// <summary>
        /// The item's own font, when set, replaces the passed font.
        /// </summary>
        public void paintItem(Graphics g, int itemIndex, int x, int y, Font _font, bool leftIcon)
		{
            // On recupere la reference de l'objet label associé éventuel
            Label label = null;

            // On change la taille de police si besoin
            if ((NOEManager.aomv.items[itemIndex] as NOEAomv.AomvItem)._labelfont != null)
			{
				_font = (NOEManager.aomv.items[itemIndex] as NOEAomv.AomvItem)._labelfont;
			}

			// On recupere le libellé et l'icone associés à l'objet en question
			string text = (NOEManager.aomv.items[itemIndex] as NOEAomv.AomvItem).label;	
			ushort icon = (NOEManager.aomv.items[itemIndex] as NOEAomv.AomvItem).icon;

			// Gestion du label soft associé
            if ((NOEManager.aomv.items[itemIndex] as NOEAomv.AomvItem).label1 != null)
			{
				// The soft label is detached from the manager here and re-added or shown again
				// below.
				NOEManager.getStaticThis().remove_label((NOEManager.aomv.items[itemIndex] as NOEAomv.AomvItem).label1);
				label = (NOEManager.aomv.items[itemIndex] as NOEAomv.AomvItem).label1;
			}

			Bitmap iconBitmap = (NOEManager.aomv.items[itemIndex] as NOEAomv.AomvItem).iconBitmap;

			SizeF stringSize = g.MeasureString(text, _font);

			int icon_x;

			int text_x;

            // The text may use half the box width minus 7 pixels, and less the icon width when the
            // item has an icon.
            int largestAllowedSpace = absoluteWidth/2 - 7;

			largestAllowedSpace = (icon != 0) ? largestAllowedSpace - iconBitmap.Width : largestAllowedSpace;

			if (stringSize.Width > 0)
			{
				// Drops characters until the text fits, then swaps its last three for "...". For
				// example, if "Conference" is too wide and "Confere" fits, the result is
				// "Conf...".
				if (stringSize.Width >= largestAllowedSpace)
				{
					while ((stringSize.Width > 0) && (stringSize.Width >= (largestAllowedSpace)))
					{
						text = text.Remove(text.Length - 1, 1);
						stringSize = g.MeasureString(text, _font);
					}

					if (text.Length >= 3)
					{
						text = text.Remove(text.Length - 3, 3);
						text = text.Insert(text.Length, "...");

						stringSize = g.MeasureString(text, _font);
					}
				}
			}

				// On repère le côté
			if(leftIcon)
			{	  
                icon_x = x + 5;

                text_x = icon_x;

                if (icon != 0)
                {
                    text_x += iconBitmap.Width + 2;
                }
			}
			else
			{
                icon_x = x - 5;

                if (icon != 0)
                {
                    icon_x -= iconBitmap.Width;
                }

                text_x = (int) (icon_x - stringSize.Width - 2f);
            }
			
			if(icon != 0)
			{
                NOEGraphics.drawImage(g, iconBitmap, icon_x, y - iconBitmap.Height / 2, false);
			}

			// Si label non précisé avec Tag par le serveur, on affiche normalement le texte
			if(label == null)
			{
                // Text is black by default, uses the rainbow brush in rainbow mode and white in
                // dark mode.
                Brush brush = NOEManager.blackBrush;

                if (NOEManager.is_rainbow_activated())
                {
                    brush = NOEManager.rainbowBrush;
                }
                else if (NOEManager.is_dark_activated())
                {
                    brush = NOEManager.whiteBrush;
                }

                g.DrawString(text, _font, brush, new RectangleF(text_x, y - stringSize.Height / 2, stringSize.Width + 1, stringSize.Height));
			}
			else // On a associé un label soft alors on le met en place
			{
				// The label is re-added to the manager only when its text changed; otherwise it is
				// just made visible again. Exceptions are traced with the item index.
				string oldValue = label.Text;

				try
				{
                    if ((NOEManager.is_rainbow_activated()) || (NOEManager.is_dark_activated()))
                    {
                        label.ForeColor = System.Drawing.Color.White;
                    }

                    NOEManager.getStaticThis().set_label_parameters(label, text_x, (int) (y - stringSize.Height / 2), (int) (stringSize.Width + 3), (int) stringSize.Height, text);

					if (oldValue != label.Text)
					{
						NOEManager.getStaticThis().add_label(label);
					}
					else
					{
						label.Visible = true;
					}
				}
				catch (Exception)
				{
					NOEManager.trace.add_trace("NOEAomvBox paintItem exception:" + itemIndex.ToString());
				}
			}
		}

        /// <summary>
        /// The shared icon timer is stopped only when no registered box remains.
        /// </summary>
        public override void Dispose()
		{
			base.Dispose();
			NOEManager.aomv.removeAomvBox(this);

			if(NOEManager.aomv.isaomvBoxListEmpty())
			{
				stopTimerIcons();
			}
		}


		/// <summary>
		/// The table is cleared first because Hashtable.Add throws on a key already present. The
		/// names loaded are the same as in the constructor.
		/// </summary>
		public override void refreshSkins()
		{
			skins.Clear();

            skins.Add("new_sbar_bg_bottom", NOEGraphics.getSkin("new_sbar_big_bg_bottom"));
            skins.Add("new_sbar_bg_top", NOEGraphics.getSkin("new_sbar_big_bg_top"));
            skins.Add("new_sbar_bg", NOEGraphics.getSkin("new_sbar_big_bg_middle"));
            skins.Add("new_sbar_lift_bottom", NOEGraphics.getSkin("new_sbar_big_lift_bottom"));
            skins.Add("new_sbar_lift_top", NOEGraphics.getSkin("new_sbar_big_lift_top"));
            skins.Add("new_sbar_lift", NOEGraphics.getSkin("new_sbar_big_lift_middle"));
            skins.Add("new_sbar_button_top", NOEGraphics.getSkin("new_sbar_button_top"));
            skins.Add("new_sbar_button_bottom", NOEGraphics.getSkin("new_sbar_button_bottom"));
		}
	}
}
