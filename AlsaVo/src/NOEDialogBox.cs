/*
 * Shows a label, with an optional icon, above selectable items placed two per row, and reports
 * choices through UaLink notifications. A choice can come from a function key, a code character or
 * a touch. getassociatedKey rebuilds the key and code lists from the item count before key and
 * code events are handled, and onMouseEvent also calls it. After a choice, a dismissal or the
 * timeout, mode decides whether the box is hidden (CLOSE), removed from its container and disposed
 * (DELETE), or left as it is. paint draws with WinForms controls on a panel when blind_option is
 * set and onto the shared Graphics otherwise; both paths first lay out item rows with
 * getDisplayedItemsPos and then grow h in calculateHeightOfLabel.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

namespace AlsaVo
{
	/// <summary>
	/// Uses the NOEWidget geometry fields (_x, _y, _w, _h and the absolute values derived from
	/// them), the base key and code lists, and the container. Items at even indexes sit in the left
	/// column and items at odd indexes in the right column.
	/// </summary>
	public class NOEDialogBox : NOEWidget
	{
		// label should use the new alphanumeric font
		protected string _label;
		/// <summary>
		/// Set by the label setter through NOEManager.getLabelFont and first set to fontRegular in
		/// the constructor.
		/// </summary>
		public Font _labelfont;
		protected int _count;

		/// <summary>
		/// Timeout in seconds. initTimer turns it into milliseconds, and zero means the timer is
		/// not started.
		/// </summary>
		protected uint _timeout;
		/// <summary>
		/// Holds DO_NOTHING, CLOSE or DELETE. Key, code, touch and timer handlers all read it after
		/// an event.
		/// </summary>
		protected byte _mode;
		protected byte _start;
		protected bool _circular;
		bool _showEvent;

		/// <summary>
		/// Sent as the last argument of every notification this box sends. The constructor sets it
		/// to 21.
		/// </summary>
		private byte _createcontext;
		bool _showActive;
		/// <summary>
		/// associatedKey and associatedCode are parallel lists, and index i in each stands for item
		/// i. getassociatedKey rebuilds both.
		/// </summary>
		protected ArrayList associatedKey = new ArrayList();
		protected ArrayList associatedCode = new ArrayList();
		public const byte DO_NOTHING = 0;
		public const byte CLOSE = 1;
		public const byte DELETE = 2;

		protected int _firstItemToDraw;
		protected int _nbLineToDisplay;
		/// <summary>
		/// Absolute y positions from getDisplayedItemsPos. Items i and i+1 (i even) share entry i/2
		/// as their vertical centre.
		/// </summary>
		protected ArrayList _ItemPos;
		protected bool _nbLinesMayHaveChanged;
		protected bool _redrawBckgr;

		protected ArrayList items; // should be a list but 100% compatible with VC code !!!!

		/// <summary>
		/// insertItem accepts only indexes below this value.
		/// </summary>
		public const byte MAX_ITEMS = 255;

		/// <summary>
		/// label1 and panel1 exist only when blind_option was on at construction; otherwise they
		/// stay null.
		/// </summary>
		public Label label1;
		public Panel panel1;
		/// <summary>
		/// A WinForms timer, so _timer_Tick runs on the UI thread.
		/// </summary>
		protected Timer _timer;
		/// <summary>
		/// Static, so every dialog box shares one custom-DPI font, created on the first paint that
		/// needs it.
		/// </summary>
		private static Font _customDpiFont;

		public  string label
		{
			get
			{
				return _label;
			}
			set
			{
				_label = value;// label should use the new alphanumeric font
				// Both arguments are passed by ref, so getLabelFont can replace the stored text as
				// well as the font.
				NOEManager.getLabelFont(ref _label, ref _labelfont);
			}
		}

		public int count
		{
			get
			{
				// Derived from items, so an assigned value has no effect.
				return items.Count;

			}

			set
			{
			}
		}

		public override void Dispose()
		{
			// The Tick handler is removed before disposal, and _timer is set to null, which
			// initTimer and stopTimer check before use.
			_timer.Tick -= new EventHandler(_timer_Tick);
			_timer.Enabled = false;
			_timer.Dispose();
			_timer = null;
			base.Dispose();
		}
		public override bool visible
		{
			get { return _visible; }
			set
			{
				// Every assignment of true restarts the timer, even when the dialog is already
				// visible, and false stops it. The panel starts at zero size and paint_blind gives
				// it its bounds.
				if (value)
				{
					this.initTimer();
					if (this.panel1 != null)
					{
						this.panel1.Visible = true;
						this.panel1.Width = 0;
						this.panel1.Height = 0;
						this.panel1.Focus();
						NOEManager.getStaticThis().Controls.AddRange(new Control[] { panel1 });
					}
				}

				// The base setter runs only on a real change, while the timer and panel steps
				// above and below run on every assignment.
				if (visible != value)
					base.visible = value;

				if (!value)
				{
					this.stopTimer();
					if (this.panel1 != null)
					{
						this.panel1.Visible = false;
						NOEManager.getStaticThis().Controls.Remove(panel1);
					}
				}

				container.redraw = true;
			}
		}//
		public uint timeout
		{
			get
			{
				return this._timeout;
			}
			set
			{
				this._timeout = value;
			}
		}

		public byte mode
		{
			get
			{
				return this._mode;
			}
			set
			{
				// Values above DELETE (2) are ignored and the previous mode is kept.
				if (value<=2)
					this._mode = value;
			}
		}

		public byte start
		{
			get
			{
				return this._start;
			}
			set
			{
				if ((value >= 0) && (value <= MAX_ITEMS))
					this._start = value;
			}
		}

		public bool circular
		{
			get
			{
				return this._circular;
			}
			set
			{
				this._circular = value;
			}
		}

		public bool showEvent
		{
			get
			{
				return this._showEvent;
			}
			set
			{
				this._showEvent = value;
			}
		}

		public byte createcontext
		{
			get
			{
				return this._createcontext;
			}
			set
			{
				this._createcontext = value;
			}
		}

		public bool showActive
		{
			get
			{
				return this._showActive;
			}
			set
			{
				this._showActive = value;
			}
		}

		/// <summary>
		/// The index must also be no greater than items.Count, or ArrayList.Insert throws. Later
		/// items shift down one index, and with them their key and code slots.
		/// </summary>
		public void insertItem(byte __index, ushort __icon, string __label, string __value)
		{
			if ((__index >= 0) && (__index < MAX_ITEMS))
			{
				items.Insert(__index, new DialogBoxItem(this, __icon, __label, __value));
				hasChanged = true;// fix dialogBox text set not redrawn
				_nbLinesMayHaveChanged = true;
			}
		}

		/// <summary>
		/// An index out of range is ignored. On success the container, not this box, is flagged as
		/// changed.
		/// </summary>
		public void deleteItem(int __index)
		{
			if ((__index >= 0) && (__index < items.Count))
			{
				items.RemoveAt(__index);
				_nbLinesMayHaveChanged = true;
				this.container.hasChanged = true;
			}
		}

		/// <summary>
		/// Only empties items. Unlike insertItem and deleteItem, it sets no change or line flag.
		/// </summary>
		public void clear()
		{
			items.Clear();
		}

		/// <summary>
		/// Maps the item count to function keys: 1 item gives F7 (118); 2 give F7 and F8; 3 give
		/// F5, F6 and F7; 4 give F5 to F8. Any other count leaves both lists empty. For example,
		/// with 3 items the base key list becomes F5, F6, F7, Back (8), Home (0x24).
		/// </summary>
		public override void getassociatedKey()
		{
			associatedKey.Clear();
			associatedCode.Clear();
			switch (items.Count)
			{
				case 1: associatedKey.Add((byte)118); associatedCode.Add('\uE136'); break;
				case 2: associatedKey.Add((byte)118); associatedKey.Add((byte)119);
					associatedCode.Add('\uE136'); associatedCode.Add('\uE137'); break;
				case 3: associatedKey.Add((byte)116); associatedKey.Add((byte)117); associatedKey.Add((byte)118);
					associatedCode.Add('\uE134'); associatedCode.Add('\uE135'); associatedCode.Add('\uE136');
					break;
				case 4: associatedKey.Add((byte)116); associatedKey.Add((byte)117); associatedKey.Add((byte)118); associatedKey.Add((byte)119);
					associatedCode.Add('\uE134'); associatedCode.Add('\uE135'); associatedCode.Add('\uE136');
					associatedCode.Add('\uE137');
					break;
			}
			clearKeyList();// Update Edit Box
			clearCodeList();
			for (byte i = 0; i < associatedKey.Count; i++)
			{
				addKey2List((byte)associatedKey[i]);
				addCode2List((char)associatedCode[i]);
			}
			// Back and Home are always added as dismiss keys, and the code list gets one dismiss
			// code, so the key list is one entry longer than the code list.
			addKey2List(8);
			addKey2List(0x24);
			addCode2List('\uE115');
		}

		public override bool propagateKeyEvt(KeyEventArgs __key)
		{
			// Refreshing first means the base class works with lists that match the current item
			// count.
			getassociatedKey();// Update Edit Box
			return base.propagateKeyEvt(__key);
		}

		public override bool propagateCodeEvt(char __key)
		{
			getassociatedKey();// Update Edit Box
			return base.propagateCodeEvt(__key);
		}

		/// <summary>
		/// The cast gives the WinForms Keys value: 8 is Back, 0x24 is Home and 0x70 to 0x79 are F1
		/// to F10.
		/// </summary>
		public override void onKeyEvent(KeyEventArgs key)
		{
			switch (((byte)key.KeyCode))
			{
				case 8:
				case 0x24:
					// In DELETE mode the box is removed and disposed before the dismissal
					// notification is sent.
					if (_mode == CLOSE)
					{
						visible = false;
						container.redraw = true;
					}
					else
						if (_mode == DELETE)
						{
							visible = false;
							container.deleteChild(this);
							container.redraw = true;
							Dispose();
						}

					// The dismissal notification is sent in every mode, including DO_NOTHING.
					UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_DIALOGBOX_DISMISSED, (short)objectid, 0, null, 0, createcontext);
					if (_mode == CLOSE)
						_timer.Enabled = false;
					break;
				case 0x70:
				case 0x71:
				case 0x72:
				case 0x73:
				case 0x74:
				case 0x75:
				case 0x76:
				case 0x77:
				case 0x78:
				case 0x79:
					// Only keys in associatedKey match, so with 3 items F6 is found at index 1 and
					// item 1's value is sent as UTF-8.
					for (int i = 0; i < associatedKey.Count; i++)
					{
						if (((byte)key.KeyCode) == ((byte)associatedKey[i]))
						{
							byte buttonPressed = (byte)i;
							UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_DIALOGBOX, (short)objectid, buttonPressed, System.Text.Encoding.UTF8.GetBytes((this.items[buttonPressed] as DialogBoxItem).value), 0, createcontext);
							if (_mode == CLOSE)
							{
								visible = false;
								container.hasChanged = true;
							}
							else
								if (_mode == DELETE)
								{
									visible = false;
									container.deleteChild(this);
									container.redraw = true;
									Dispose();
								}
							// Returning right away means nothing further runs after a possible
							// Dispose.
							return;
						}
					}
					break;
			}
		}
		public override void onCodeEvent(char key)
		{
			switch (key)
			{
				case '\uE115':
					if (_mode == CLOSE)
					{
						visible = false;
						container.redraw = true;
					}
					else
						if (_mode == DELETE)
						{
							visible = false;
							container.deleteChild(this);
							container.redraw = true;
							Dispose();
						}

					UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_DIALOGBOX_DISMISSED, (short)objectid, 0, null, 0, createcontext);
					if (_mode == CLOSE)
						_timer.Enabled = false;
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
					for (int i = 0; i < associatedCode.Count; i++)
					{
						if (key == ((char)associatedCode[i]))
						{
							byte buttonPressed = (byte)i;
							UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_DIALOGBOX, (short)objectid, buttonPressed, System.Text.Encoding.UTF8.GetBytes((this.items[buttonPressed] as DialogBoxItem).value), 0, createcontext);
							if (_mode == CLOSE)
							{
								visible = false;
								container.hasChanged = true;
							}
							else
							{
								if (_mode == DELETE)
								{
									container.redraw = true;
									container.deleteChild(this);
									Dispose();
								}
							}
							return;
						}
					}
					break;
			}
		}

		protected void getDisplayedItemsPos()// this function takes the new height and width declarations into account to draw the correct number of items a particular type of screen can display
		{
			// The starting row pos is 2 for screen type 0 and 3 otherwise, and it becomes _y. For
			// type 0 with 3 items, _ItemPos is row[2]+14, row[3]+14 and row[4], and _h is 3.
			int nbItems = items.Count;
			_ItemPos.Clear();
			int pos = 0;
			if (NOEManager.screen.type == 0) pos = 2;
			else pos = 3;

			// _y and _h are reset on every layout pass, so the growth calculateHeightOfLabel adds
			// to h never builds up across paints.
			_y = (byte)pos;

			switch (nbItems)
			{
				case 1:
				case 2: _ItemPos.Add(_rowMapType1[pos + 1] + 14);
					_ItemPos.Add((int)(_rowMapType1[pos + 2]));
					_h = 2;
					break;
				case 3:
				case 4: _ItemPos.Add(_rowMapType1[pos] + 14);
					_ItemPos.Add(_rowMapType1[pos + 1] + 14);
					_ItemPos.Add((int)(_rowMapType1[pos + 2]));
					_h = 3;
					break;
				// With no items or more than four, _h is 1 and one entry is added, so _ItemPos[0]
				// always exists for the label placement in the paint methods.
				default:
				_h = 1;
				_ItemPos.Add((int)(_rowMapType1[pos + 1]));
				break;
			}
		}

		public override void onMouseEvent(int x, int y)// Support the button grid type
		{
			// char2send is a Keys code built from the touch position and matched against
			// associatedKey, just as a key press would be.
			byte char2send = 0x00;
			byte buttonPressed = 0x00;
			getassociatedKey();// Update Edit Box

			// Two touch bands are checked. y must fall strictly between two row-map entries, so a
			// touch exactly on a boundary selects nothing.
			for (int i = 0; i < 2; i++)
			{
				// One touch band per button row that getDisplayedItemsPos draws: with 1-2 items
				// the row below pos gives 0x76 (Keys.F7); with 3-4 items the rows from pos give
				// 0x74 (Keys.F5), then 0x76. x > 160 adds one. Example: the first band with
				// x = 200 gives 0x77, which is item 1 when there are 2 items.
				int firstRow = ((NOEManager.screen.type == 0) ? 2 : 3) + (associatedKey.Count > 2 ? 0 : 1);
				if ((y > _rowMapType1[firstRow + i]) && (y < _rowMapType1[firstRow + 1 + i]))
				{
					char2send = (byte)((associatedKey.Count > 2 ? 0x74 : 0x76) + (i * 2));
					if (x > 160) char2send += 1;
		
						// Taps count only when _grid is 0. Any touch inside a band returns,
						// whether or not a button matched.
						if (_grid == 0)
						{
							// This reuses i, which is safe only because the method returns after
							// this loop and the outer loop never resumes.
							for (i = 0; i < associatedKey.Count; i++)
							{
								if (char2send == ((byte)associatedKey[i]))
								{
									buttonPressed = (byte)i;
									UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_DIALOGBOX, (short)objectid, buttonPressed, System.Text.Encoding.UTF8.GetBytes((this.items[buttonPressed] as DialogBoxItem).value), 0, createcontext);
									if (_mode == CLOSE)
									{
										visible = false;
										container.hasChanged = true;
									}
									else
										if (_mode == DELETE)
										{
											container.redraw = true;
											container.deleteChild(this);
											Dispose();
										}
									return;
								}
							}
						}
					return;
				}
			}
		}
		/// <summary>
		/// Width is 6 cells on screen type 0 and 8 otherwise. _h and _y stay 0 until the first
		/// layout in paint.
		/// </summary>
		public NOEDialogBox(ushort ___OBJECTID,ushort __anchorid) :
			base(___OBJECTID, __anchorid)
		{
			_mode = 0;
			_ItemPos = new ArrayList();
			_firstItemToDraw = 0;
			_nbLineToDisplay = 0;
			_redrawBckgr = false;
			_grid = 0;
			_x = 1;
			if (NOEManager.screen.type == 0)
			{
				_w = 6;
			}
			else
			{
				_w = 8;
			}
			this._h = 0;
			this._y = 0;
			this._createcontext = 21;
			this.fontid = 0;
			this._labelfont = NOEManager.fontRegular;
			// panel1 must exist before any item is inserted, because the DialogBoxItem constructor
			// adds its Label to it when blind_option is on.
			if (NOEManager.getStaticThis().blind_option)
			{
				label1 = new Label();
				label1.BackColor = Color.Transparent;
				label1.ForeColor = Color.Black;
				label1.Font = new Font(NOEManager.fontBold, (NOEManager.getStaticThis().Font.Style | FontStyle.Bold));
				panel1 = new Panel();
				panel1.Visible = false;
				panel1.Controls.AddRange(new Control[] { label1 });
			}
			items = new ArrayList();
			_forceTopPosition = false;

			// The timer is created disabled, and its interval is set only by initTimer.
			_timer = new System.Windows.Forms.Timer();
			_timer.Tick += new EventHandler(_timer_Tick);

		}//

		/// <summary>
		/// Fires once per start: stopTimer prevents a repeat. The timeout notification is sent in
		/// every mode. In DELETE mode the box is disposed only after the notification and refresh.
		/// </summary>
		private void _timer_Tick(object sender, EventArgs e)
		{
			if (mode == CLOSE)
			{
				// Setting visible to false also calls stopTimer and removes panel1 from the form.
				visible = false;
				container.hasChanged = true;
			}
			else
				if (mode == DELETE)
				{
					container.hasChanged = true;
				}
			this.stopTimer();
			UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_DIALOGBOX_TIMEOUT, (short)objectid, 0, null, 0, createcontext);
			NOEManager.screen.Refresh();
			if (mode == DELETE)
			{
				Dispose();
			}
			NOEManager.screen.Refresh();
		}//

		public void initTimer()
		{
			 if ((this._timer != null) && (_timeout > 0)) 
			{
				// For example, a timeout of 5 gives 5 * 1000 + 500 = 5500 ms.
				this._timer.Interval = ((int)(this._timeout)) * 1000 + 500;// take into account some delay for the item to be drawn
				this._timer.Enabled = true; 
			}
			if (NOEManager.getStaticThis().blind_option)
			{
				// Needs panel1, which exists whenever blind_option was on at construction.
				this.panel1.Focus();
			}//
		}//

		public void stopTimer()
		{
			// The null check lets this run after Dispose.
			if (this._timer != null)
			{
				this._timer.Enabled = false;
			}
		}//

		public int getNbItemsToDisplay()
		{
			int nbitems = this.items.Count;

			return (nbitems);

		}
		/// <summary>
		/// Returns null when blind_option is off, because only then is Label1 left uncreated.
		/// </summary>
		public Label getDialogBoxItemLabel(int i) {
			return (this.items[i] as DialogBoxItem).Label1;
        }

		public void paint_blind(Graphics g)
		{

			if (_visible)
			{

				// Unlike paint_noblind, the panel is rebuilt only when a change or redraw flag is
				// set.
				if (_hasChanged || _redraw)
				{
					if (!this.panel1.Focused)
						this.panel1.Focus();
					// Items are drawn into the panel's own Graphics, so their y values have
					// absoluteY subtracted and x is 0 for the left column or absoluteWidth for the
					// right.
					Graphics g2 = this.panel1.CreateGraphics();

					this.getDisplayedItemsPos();
					this.x = 1;
					if (NOEManager.screen.type == 0)
					{
						this.w = 6;
					}
					else
					{
						this.w = 8;
					}

					calculateHeightOfLabel(g);
					// This rectangle starts at the origin, not at the box position, when it is
					// tested against input-box bounds.
					Rectangle _dialogRect = new Rectangle(0, 0, absoluteWidth, absoluteHeight);
					Rectangle _dialogRect2 = new Rectangle(_dialogRect.X + 2, _dialogRect.Y + 2, _dialogRect.Width - 4, _dialogRect.Height - 4);
					foreach (NOEWidget widgetChild in NOEWidget._widgetChildren)
					{
						if (widgetChild is NOEInputBox)
						{
							Rectangle _inputBox = (widgetChild as NOEInputBox).inputBox.Bounds;
							if (_dialogRect.IntersectsWith(_inputBox))
							{
								(widgetChild as NOEInputBox).inputBox.Visible = false;
							}
						}
					}

					// Panel bounds are scaled with NOEScreen.SCALE_X and SCALE_Y, and 10 is added
					// to the height.
					panel1.SetBounds((int)(absoluteX * NOEScreen.SCALE_X),
						(int)(absoluteY * NOEScreen.SCALE_Y + 1),
						(int)(absoluteWidth * NOEScreen.SCALE_X),
						(int)(absoluteHeight * NOEScreen.SCALE_Y + 10));

					panel1.BackColor = Color.White;
					panel1.BringToFront();
					_dialogRect2 = new Rectangle(_dialogRect2.X + 1, _dialogRect2.Y + 1, _dialogRect2.Width - 2, _dialogRect2.Height - 2);

					for (int i = 0; i < items.Count; i++)
					{
						if (i % 2 == 0)
						{
							(items[i] as DialogBoxItem).paint(g2, 0, (int)_ItemPos[(i / 2)] - absoluteY, _font, true);
						}
						else
						{
							(items[i] as DialogBoxItem).paint(g2, absoluteWidth, (int)_ItemPos[(i / 2)] - absoluteY, _font, false);
						}
					}

					SizeF _sizeOfText;
					int _labelx;
					_sizeOfText = g.MeasureString(this.label, _font);
					_labelx = (int)(absoluteX + (absoluteWidth / 2) - _sizeOfText.Width / 2);

					int lx;
					lx = (int)((absoluteWidth / 2) - _sizeOfText.Width / 2);

					string[] tbl_labels = this._label.Split('\n');
					// Centres the label between the box top and the first item row, with a minimum
					// offset of 3. For example, absoluteY 40, _ItemPos[0] 80 and text height 16
					// give 20 - 8 = 12, so y_pos is 52.
					int y_pos = absoluteY + (((int)_ItemPos[0] - absoluteY) / 2 - (int)(_sizeOfText.Height / 2) < 0 ? 3
					: ((int)_ItemPos[0] - absoluteY) / 2 - (int)(_sizeOfText.Height / 2));


                    int y_pos2 = ((int)_ItemPos[0]) / 2 - (int)(_sizeOfText.Height / 2) < 0 ? 3
                       : ((int)_ItemPos[0]) / 2 - (int)(_sizeOfText.Height / 2);



                    Rectangle textRect = new Rectangle(_labelx, y_pos, (int)(_sizeOfText.Width) + 1, (int)(_sizeOfText.Height));

                    StringFormat centeringFormat = new StringFormat();
                    centeringFormat.Alignment = StringAlignment.Center;
					label1.BackColor = Color.Transparent;
					if (NOEManager.is_rainbow_activated())
					{
						label1.ForeColor = Color.FromArgb(0, 133, 202);
					}
					else
					{
						if (NOEManager.is_dark_activated())
						{
							label1.ForeColor = Color.FromArgb(38, 38, 38);
						}
						else
						{
							label1.ForeColor = Color.Black;
						}
					}
					// The old font is disposed only after label1 holds its replacement, because a
					// new Font is created on each rebuild.
					Font oldLabelFont = label1.Font;
					if (NOEManager.dpiValue == NOEManager.CUSTOM_DPI)
					{
						label1.Font = new Font("Trebuchet MS", 6, System.Drawing.FontStyle.Bold);
					}
					else
					{
						label1.Font = new Font(NOEManager.fontBold, System.Drawing.FontStyle.Bold);
					}
					oldLabelFont.Dispose();
					label1.AutoSize = false;
					label1.TextAlign = ContentAlignment.MiddleCenter;
					panel1.BorderStyle = BorderStyle.FixedSingle;
					// An empty label leaves label1 undocked, so it does not cover the panel.
					if (_label.Length != 0)
					{
						label1.Dock = DockStyle.Fill;
					}
					else
					{
						label1.Dock = DockStyle.None;
					}
                    // Detect Touch
                    NOEManager.getStaticThis().set_label_parameters(label1, lx - 2, y_pos - absoluteY, (int)(_sizeOfText.Width)+4, (int)(_sizeOfText.Height), _label);
                    
					
					if ((this._icon != 0) && (iconBitmap != null))
					{

						// The icon is centred horizontally and drawn just below the label text, in
						// panel coordinates.
						_labelx = absoluteWidth / 2 - iconBitmap.Width / 2;
						lx = absoluteWidth / 2 - iconBitmap.Width / 2;
						NOEGraphics.drawImage(g2, iconBitmap, (int)lx, y_pos + (int)_sizeOfText.Height - absoluteY, true);
					}
					g2.Dispose();
				}

			}

			// The base paint runs even when the box is hidden.
			base.paint(g);
		}
		/// <summary>
		/// Draws on every call, with no check of the change flags.
		/// </summary>
		public void paint_noblind(Graphics g)
		{
			if (_visible)
			{
				if (NOEManager.dpiValue == NOEManager.CUSTOM_DPI)
				{
					if (_customDpiFont == null) _customDpiFont = new Font("Trebuchet MS", 7f, System.Drawing.FontStyle.Regular);
					this._font = _customDpiFont;
				}
				this.getDisplayedItemsPos();// this function takes the new height and width declarations into account to draw the correct number of items a particular type of screen can display
				this.x = 1;
				if (NOEManager.screen.type == 0)
				{
					this.w = 6;
				}
				else
				{
					this.w = 8;
				}

				calculateHeightOfLabel(g);
				// The frame extends 6 px beyond the box on each side. For absoluteX 10 and width
				// 100, the blue rect is x 4 and width 112, the light blue rect x 6 and width 108,
				// and the white rect x 7 and width 106.
				Rectangle _dialogRect = new Rectangle(absoluteX - 6, absoluteY - 6, absoluteWidth + 12, absoluteHeight + 12);
				Rectangle _dialogRect2 = new Rectangle(_dialogRect.X + 2, _dialogRect.Y + 2, _dialogRect.Width - 4, _dialogRect.Height - 4);
				foreach (NOEWidget widgetChild in NOEWidget._widgetChildren)
				{
					if (widgetChild is NOEInputBox)
					{
						Rectangle _inputBox = (widgetChild as NOEInputBox).inputBox.Bounds;
						if (_dialogRect.IntersectsWith(_inputBox))
						{
							(widgetChild as NOEInputBox).inputBox.Visible = false;
						}
					}
				}
				g.FillRectangle(NOEManager.blueBrush, _dialogRect);
				g.FillRectangle(NOEManager.lightblueBrush, _dialogRect2);
				_dialogRect2 = new Rectangle(_dialogRect2.X + 1, _dialogRect2.Y + 1, _dialogRect2.Width - 2, _dialogRect2.Height - 2);
				g.FillRectangle(NOEManager.whiteBrush, _dialogRect2);

				// Even items get their icon on the left at absoluteX, and odd items are
				// right-aligned to the right edge.
				for (int i = 0; i < items.Count; i++)
				{
					if (i % 2 == 0)
					{// /2 because two items share a row
						(items[i] as DialogBoxItem).paint(g, absoluteX, (int)_ItemPos[(i / 2)], _font, true);// font param for custom size
					}
					else
					{
						(items[i] as DialogBoxItem).paint(g, absoluteX + absoluteWidth, (int)_ItemPos[(i / 2)], _font, false);
					}
				}

				SizeF _sizeOfText;
				int _labelx;
				_sizeOfText = g.MeasureString(this.label, _font);
				_labelx = (int)(absoluteX + (absoluteWidth / 2) - _sizeOfText.Width / 2);
				string[] tbl_labels = this._label.Split('\n');
				int y_pos = absoluteY + (((int)_ItemPos[0] - absoluteY) / 2 - (int)(_sizeOfText.Height / 2) < 0 ? 3
			: ((int)_ItemPos[0] - absoluteY) / 2 - (int)(_sizeOfText.Height / 2));
				Rectangle _textRect;
				// With no items, the label is centred in the whole white area instead of above the
				// rows.
				if (items.Count == 0)
				{ _textRect = _dialogRect2; }
				else
				{_textRect = new Rectangle(_labelx, y_pos, (int)(_sizeOfText.Width) + 1, (int)(_sizeOfText.Height));}
				StringFormat centeringFormat = new StringFormat();
				centeringFormat.Alignment = StringAlignment.Center;
				centeringFormat.LineAlignment = StringAlignment.Center;
			
				SolidBrush brush = NOEManager.blackBrush;
				g.DrawString(this._label, this._font, brush, _textRect, centeringFormat);

				if ((this._icon != 0) && (iconBitmap != null))
				{

					_labelx = absoluteX + absoluteWidth / 2 - iconBitmap.Width / 2;
					NOEGraphics.drawImage(g, iconBitmap, _labelx, y_pos + (int)(_sizeOfText.Height), true);
				}


			}
			base.paint(g);



		}//end

		public override void paint(Graphics g)
		{
			// When there is no label, no icon and no items, nothing is drawn, not even the base
			// paint.
			if ((label != "") || (icon != 0) || (count != 0))
			{
				if (NOEManager.getStaticThis().blind_option)
				{
					this.paint_blind(g); return;
				}
				paint_noblind(g);
			}
		}

		/// <summary>
		/// Wraps the label into lines no wider than the box, then adds rows to h until the text
		/// fits.
		/// </summary>
		private void calculateHeightOfLabel(Graphics g)
		{
			_label.Replace("\n", " ");
			SizeF sizeOfText = g.MeasureString(this.label, this._font);
			int labelWidth = 0;
			int availableWidth = absoluteWidth;
			int labelHeight = 0;

			if(sizeOfText.Width>availableWidth)
			{
					int numberOfCharacters=(int)sizeOfText.Width;
					int counter=0;
					string newStr="";
					int nbOfReturn=0;
					// On each pass, words that fit on the current line go to newStr, followed by
					// "\n", and the rest become the new label. For example, at width 100, with "aa
					// bb " fitting and "aa bb cc" measuring 120, newStr is "aa bb \n" and the
					// label is "cc ". The first word always moves, so the loop ends.
					while(numberOfCharacters>availableWidth)
					{
						string line="";
						nbOfReturn++;
						string[] words=this.label.Split(' ', '\t');	  
						int index=0;						
						label="";
						for(index=0; index < words.Length; index++)
						{
							sizeOfText = g.MeasureString(line+words[index], this._font);
							labelWidth = (int)sizeOfText.Width;
							if(label=="" && (line=="" || labelWidth<availableWidth))
							{
								newStr=newStr+words[index]+" ";
								line=line+words[index]+" ";
							}
							else
							{
								if(label=="")
									newStr = newStr + "\n";
								label =label+ words[index]+" ";
							} 
						}
						sizeOfText = g.MeasureString(this.label, this._font);
						numberOfCharacters = (int)sizeOfText.Width;
					}
					// Each assignment to label runs getLabelFont again.
					this.label=newStr+this.label;
			}

			sizeOfText = g.MeasureString(this.label, this._font);
			// The height covers the text plus 1, and the icon height plus 1 when an icon bitmap is
			// present.
			labelHeight = ((int)sizeOfText.Height)+1 +( icon != 0 && iconBitmap!= null ? iconBitmap.Height+1 : 0 );				
			// Adds one row to h at a time until the computed absoluteHeight is more than
			// labelHeight + 3.
			while(this.absoluteHeight <= labelHeight + 3)
			{
				this.h++;
			}
		}
	
		
		public override string getAccessiblityName()
		{
			string name = "Dialog: " + label;
			return name;
		}



		/// <summary>
		/// One selectable entry. It keeps its owner so property changes can flag the owner as
		/// changed and so text can be sized against the owner's width.
		/// </summary>
		protected class DialogBoxItem
		{
			private NOEDialogBox _owner;
			protected ushort _icon;
			public Bitmap iconBitmap;
			protected string _label;
			public Label Label1;
			public Font _labelfont;
            // label should use the new alphanumeric font
			protected string _value;// Support the button grid type

            public ushort icon
            {
                get
                {
                    return _icon;
                }
                set
                {
                    // Icon 0 clears the bitmap. Any other value loads one through
                    // NOEGraphics.getIcon.
                    if (value == 0)
                    {
                        iconBitmap = null;
                    }
                    else
                    {
                        iconBitmap = NOEGraphics.getIcon((ushort)value);
                    }
                    _icon = value;

                    _owner.hasChanged = true;
                }
            }

            public string label
            {
                get
                {
                    return _label;
                }
                set
                {
                    _label = value;
                    _owner.hasChanged = true;
                    NOEManager.getLabelFont(ref _label, ref _labelfont);
                }
            }

            /// <summary>
            /// Sent as the UTF-8 payload when this item is chosen by key, code or touch.
            /// </summary>
            public string value
            {
                get
                {
			        return _value;
		        }
                set
                {
                    _value = value;
				    _owner.hasChanged = true;
		        }
	        }

			// font parameter to use custom font
			public void paint(Graphics g,  int x, int y, Font _font, bool leftIcon)
			{
				// When _labelfont is set, it is used instead of the font passed in.
				if (_labelfont != null) _font = _labelfont;

                SizeF _sizeOfText = g.MeasureString(this._label, _font);
				int iconx, textx;
				// maxChar is a pixel width: half the owner's width, less the icon width when an
				// icon is set.
				int maxChar = _owner.absoluteWidth / 2;
				if (icon!=0) 
					maxChar -= iconBitmap.Width;
				// Trims the stored _label for good. Characters are removed until the text is
				// narrower than maxChar, then the last 3 become "...". For example, "Cancel now"
				// trimmed to "Cancel n" becomes "Cance...".
				if (_sizeOfText.ToSize().Width > 0)	 
					if (_sizeOfText.ToSize().Width >= maxChar)
					{
						_label = _label.Remove(_label.Length - 1, 1);
						_sizeOfText = g.MeasureString(this._label, _font);
						while ((_sizeOfText.ToSize().Width > 0) && (_sizeOfText.ToSize().Width >= maxChar))
						{
							_label = _label.Remove(_label.Length - 1, 1);
							_sizeOfText = g.MeasureString(this._label, _font);
						}
						
						if (this._label.Length >= 3)
						{
							_label = _label.Remove(this._label.Length - 3, 3);
							_label = _label.Insert(this._label.Length, "...");
							_sizeOfText = g.MeasureString(this._label, _font);
						}
					}

                // Left items put the icon 5 px inside x with the text 3 px after it. Right items
                // end the icon 5 px before x with the text 3 px before the icon.
                if (leftIcon)
                {
                    iconx = x + 5;
					textx = iconx;
					if (_icon == 0)
					{
						iconBitmap = NOEGraphics.getIcon((ushort)0x8085);
					}
					textx+=(iconBitmap.Width+3);
                }
                else
                {
                    iconx = x - 5;
					if (_icon == 0)
					{
						iconBitmap = NOEGraphics.getIcon((ushort)0x8071);
					}
					iconx-=(iconBitmap.Width);
					textx = iconx-_sizeOfText.ToSize().Width-3;
                }
                // The icon and text are both centred vertically on y.
                NOEGraphics.drawImage(g, iconBitmap, iconx, y - (iconBitmap.Height / 2), true);
				RectangleF _textRect = new RectangleF(textx, y - (_sizeOfText.ToSize().Height / 2), _sizeOfText.ToSize().Width + 1, _sizeOfText.ToSize().Height);
				// In blind mode the text is shown by positioning Label1, not drawn with
				// DrawString.
				if (NOEManager.getStaticThis().blind_option)
				{

					if (NOEManager.is_rainbow_activated())
					{
						this.Label1.ForeColor = Color.FromArgb(0, 133, 202);
					}
					else
					{
						if (NOEManager.is_dark_activated())
						{
							this.Label1.ForeColor = Color.FromArgb(38, 38, 38);
						}
					}
					
                    // Detect Touch
			        NOEManager.getStaticThis().set_label_parameters(Label1, textx, y - (_sizeOfText.ToSize().Height / 2), _sizeOfText.ToSize().Width + 1, _sizeOfText.ToSize().Height, _label);
			        
                }
				else
				{
					SolidBrush brush = NOEManager.blackBrush;
					if (NOEManager.is_rainbow_activated())
					{
						brush = NOEManager.blueBrush;
					}
					else
					{
						if (NOEManager.is_dark_activated())
						{
							brush = NOEManager.blackBrush;
						}
					}
					g.DrawString(_label, _font, brush, _textRect);
				}
			}
			public DialogBoxItem(NOEDialogBox __owner, ushort __icon, string __label, string __value)
			{
				_owner = __owner;
				// _owner must be set first, because the icon setter flags _owner.hasChanged.
				icon = __icon;
				if (NOEManager.dpiValue == NOEManager.CUSTOM_DPI)
				{
					this._labelfont = new Font("Trebuchet MS", 6, System.Drawing.FontStyle.Regular);
				}
				else
				{
					this._labelfont = NOEManager.fontRegular;
				}
				// Assigned after _labelfont is chosen, because getLabelFont receives that font by
				// ref and can replace it.
				label = __label;
				_value = __value;
				if (NOEManager.getStaticThis().blind_option)
				{
					Label1 = new Label();
					Label1.BackColor = Color.Transparent;
					Label1.ForeColor = Color.Black;
					Label1.Font = new Font(NOEManager.fontBold, (NOEManager.getStaticThis().Font.Style | FontStyle.Bold));
					this.Label1.MouseClick += new System.Windows.Forms.MouseEventHandler(NOEManager.getStaticThis().myLabelEvent_MouseEvent);
					// Needs the owner's panel1, which exists only if blind_option was on when the
					// owner was built.
					__owner.panel1.Controls.AddRange(new Control[] { Label1 });
				}
			}
		}
		
	}

	
}	
