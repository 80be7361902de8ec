/*
 * A toggleable check box whose state flips on a mouse event or on either of the key codes and
 * character codes tied to its screen row and side. The key pair is recomputed from the widget's
 * position on every propagated key or code event, so the constructor's registration of the full
 * 112–121 and 57648–57657 ranges is narrowed on first use. paint picks the checked or unchecked
 * icon when no icon is set, shortens the label to fit beside the icon, and places icon and text on
 * the left or the right depending on the layout.
 */
namespace AlsaVo
{
	public class NOECheckBox : NOEWidget
	{
		/// <summary>
		/// Two entries so a widget spanning both sides can answer to a left and a right key; for a
		/// single side both entries hold the same value.
		/// </summary>
		protected int[] associatedKey = new int[2];
		protected char[] associatedCode = new char[2];

		protected const byte LEFT_SIDE = 0;
		protected const byte RIGHT_SIDE = 1;
		protected const byte BOTH_SIDE = 2;
		
		protected string _label;
		public System.Drawing.Font _labelfont;
		protected string _value;
		public byte _ownership;
		protected bool _enable;

		protected bool _state;

		public string label
		{
			get { return _label; }
			set
			{
				_label = value; 
				hasChanged = true;
				// Both are passed by reference, so the manager can replace the label text and the
				// font it will be drawn with.
				NOEManager.getLabelFont(ref _label, ref _labelfont);
			}
		}

		public string value
		{
			get { return _value; }
			set { _value = value; hasChanged = true; }
		}

		/// <summary>
		/// A stored 0 defers to NOEManager.context.ownership; the setter accepts only 0, 1 or 2 and
		/// leaves the field unchanged for anything else.
		/// </summary>
		public byte ownership
		{
			get
			{
				if( _ownership == 0 ) return NOEManager.context.ownership;
				else return _ownership;
			}

			set
			{
				if (value == LEFT_SIDE || value == RIGHT_SIDE || value == BOTH_SIDE) _ownership = value;
			}
		}

		public bool enable
		{
			get { return _enable; }
			set { _enable = value; }
		}

		public bool state
		{
			get { return _state; }
			set { _state = value; }		
		}

		public override void getassociatedKey()
		{
			byte ownership;
			byte j = 1;
			int mid = absoluteY + absoluteHeight/2;
			// The side comes from the layout, not from the ownership property: width 0 or 10 spans
			// both sides, otherwise column 0 is left and any other column is right.
			if ( (_w == 0) || (_w == 10) ) ownership = 2; // BOTH SIDE
			else
			{
				if (_x == 0) ownership = 0;	// LEFT SIDE
				else ownership = 1;	// RIGHT SIDE
			}					

			while( !(NOEWidget._rowMapType1[j-1] <= mid && mid <= NOEWidget._rowMapType1[j+1]) ) j++;
			// The loop stops at the first j whose neighbours _rowMapType1[j-1] and [j+1] bracket
			// the vertical midpoint, and j is then stepped back one; the search has no upper
			// bound, so mid must lie within the map. Example: a bracket found at j=3 leaves j=2.
			j--;

			// Right uses odd offsets and left even ones: with j=2 the right key is 117 and code
			// 57653, the left key 116 and code 57652; a both-sides widget takes the pair.
			if(ownership == 1)
			{
				associatedKey[0] = 113 + (2*j);
				associatedKey[1] = associatedKey[0];
				associatedCode[0] = (char)(57649 + (2*j));
				associatedCode[1] = associatedCode[0];
			}
			else if(ownership == 0)
			{
				associatedKey[0] = 112 + (2*j);
				associatedKey[1] = associatedKey[0];
				associatedCode[0] = (char)(57648 + (2*j));
				associatedCode[1] = associatedCode[0];
			}
			else
			{
				associatedKey[0] = 112 + (2*j);
				associatedKey[1] = 113 + (2*j);
				associatedCode[0] = (char)(57648 + (2*j));
				associatedCode[1] = (char)(57649 + (2*j));
			}
			// The lists are cleared and refilled so only this pair stays registered; for one side
			// the same key and code are added twice.
			clearKeyList();
			clearCodeList();
			for (byte i = 0; i <= 1; i++)
			{
				addKey2List((byte)associatedKey[i]);
				addCode2List(associatedCode[i]);
			}
		}

		public override bool propagateKeyEvt(System.Windows.Forms.KeyEventArgs __key)
		{
			// Recomputing first means a move or resize since the last event is reflected before
			// the base class handles this one.
			getassociatedKey();
			return base.propagateKeyEvt(__key);
		}

		public override bool propagateCodeEvt(char __key)
		{
			getassociatedKey();
			return base.propagateCodeEvt(__key);
		}

		public override void onKeyEvent(System.Windows.Forms.KeyEventArgs key)
		{
			if(_enable)
			{
				// KeyCode is truncated to a byte before the test; checking both entries also
				// covers the single-side case where they are equal.
				if ((byte)key.KeyCode == associatedKey[0] || (byte)key.KeyCode == associatedKey[1])
				{
					hasChanged = true;
					_state = !_state;
				}
			}
		}
		public override void onCodeEvent(char key)
		{
			if(_enable)
			{
				if (key == associatedCode[0] || key == associatedCode[1])
				{
					hasChanged = true;
					_state = !_state;
				}
			}
		}

		/// <summary>
		/// Toggles on any mouse event that reaches it, without testing the coordinates.
		/// </summary>
		public override void onMouseEvent(int x, int y)
		{
			if(_enable)
			{
				hasChanged = true;
				_state = !_state;
			}
		}
		public override void paint(System.Drawing.Graphics g)
		{
			if(_visible)
			{
				if (_hasChanged || _redraw)
				{	
					// Only an icon id of 0 picks the bitmap from the state; with any other id
					// iconBitmap is left unchanged here.
					if (icon == 0)
					{
						if (_state)
							iconBitmap = NOEGraphics.getIcon(0x804E);
						else
							iconBitmap = NOEGraphics.getIcon(0x804D);
					}

					if (_labelfont != null)
						_font = _labelfont;

					drawBackground(g, new System.Drawing.Rectangle(absoluteX, absoluteY, absoluteWidth, absoluteHeight));

					System.Drawing.SizeF textSize = g.MeasureString(_label, _font);
					string shownLabel = _label;

					int imageX, textX;
					// Width left for text once the icon is taken out; the label is trimmed against
					// this.
					int textboxLength = absoluteWidth - iconBitmap.Width;
			
					if( textSize.ToSize().Width > 0 )
					{
						if(textSize.ToSize().Width >= textboxLength)
						{
							// Trims one character at a time until the text fits, then swaps the
							// last three for "...". Only the shown copy is trimmed, so _label keeps
							// the full text and a wider box will show it again.
							while( textSize.ToSize().Width > 0 && textSize.ToSize().Width >= textboxLength )
							{
								shownLabel = shownLabel.Remove(shownLabel.Length-1, 1);
								textSize = g.MeasureString(shownLabel, _font);
							}

							// Example: if trimming leaves "Settin", it becomes "Set..."; the
							// result is measured again but not re-checked against the box.
							if(shownLabel.Length >= 3)
							{
								shownLabel = shownLabel.Remove(shownLabel.Length-3, 3);
								shownLabel = shownLabel.Insert(shownLabel.Length, "...");
								textSize = g.MeasureString(shownLabel, _font);
							}
						}
					}

					// Column 0 with a non-zero width puts the icon 5 px in from the widget's left
					// and the text 2 px after it; otherwise the icon's right edge sits at x 315
					// and the text ends 2 px before the icon. Example: a 16 px icon lands at 299,
					// and a 50 px label starts at 247.
					if (_x == 0 && _w != 0)
					{
						imageX = absoluteX + 5;
						textX = imageX;
						textX += (iconBitmap.Width+2);
					}
					else
					{
						imageX = 315;
						imageX -= iconBitmap.Width;
						textX = imageX - textSize.ToSize().Width - 2; 
					}

					NOEGraphics.drawImage(g, iconBitmap, imageX, absoluteY+absoluteHeight/2-iconBitmap.Height/2, true);
					System.Drawing.RectangleF _rect = new System.Drawing.RectangleF(textX, absoluteY+absoluteHeight/2-textSize.ToSize().Height/2, textSize.ToSize().Width+1, textSize.ToSize().Height);
					System.Drawing.SolidBrush sb = NOEManager.blackBrush;
					// Black is kept in rainbow mode and when no mode is active; only dark mode
					// switches to white.
					if(NOEManager.is_rainbow_activated()) sb = NOEManager.blackBrush;
					else if(NOEManager.is_dark_activated()) sb =  NOEManager.whiteBrush;

					g.DrawString(shownLabel, _font, sb, _rect);
				}
			}

			// Runs even when the widget is hidden or nothing changed.
			base.paint(g);
		}

		public NOECheckBox(ushort ___OBJECTID, ushort __anchorid) : base(___OBJECTID, __anchorid)
		{
			fontid = 0;
			_labelfont = NOEManager.fontRegular;
			_grid = 0;
			_x = 0;
			_w = 0;
			_h = 1;
			_cycling_time = 10;
			icon = 0;
			_label = "";
			_font = NOEManager.fontRegular;
			_forceTopPosition = false;
			_enable = true;
			_state = false;
			// At first every key 112–121 and code 57648–57657 is registered; getassociatedKey
			// narrows this to the widget's own pair on the first propagated event.
			for (byte i = 112; i <= 121; i++) addKey2List(i);
			for (char byt = (char)57648; byt <= (char)57657; byt++) addCode2List(byt);
		}
	}
}
