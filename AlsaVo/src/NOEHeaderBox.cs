/*
 * A container widget that draws a tab-style header above its own top edge. A skinned bottom strip
 * sits directly above absoluteY, and above it a tab built from left, middle and right pieces
 * carries an optional icon and a label. When NOEManager's blind_option is on at construction, the
 * text goes into a WinForms Label placed with set_label_parameters and registered with add_label
 * instead of being drawn with DrawString. The bottom skin piece depends on whether rainbow or dark
 * mode is active. The accessibility overrides report the label, a page-tab role and the tab's
 * screen bounds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using log4net;

namespace AlsaVo
{
    public class NOEHeaderBox : NOEContainer
    {
		/// <summary>
		/// Its keys depend on the skin mode. paint reads "bottom" and the three "tab_sel_" pieces
		/// by name.
		/// </summary>
		private Hashtable skins;
        /// <summary>
        /// Created only when blind_option is on at construction and null otherwise, and every use
        /// checks for null.
        /// </summary>
        public Label label1;
        protected string _label;
        public Font _labelfont;
        
        /// <summary>
        /// Passes the text and _labelfont by reference to NOEManager.getLabelFont, so that call can
        /// replace either one.
        /// </summary>
        public string label
        {
            set
            {
                _label = value;
                hasChanged = true;
				NOEManager.getLabelFont( ref _label, ref _labelfont );
            }
            get
            {
                return _label;
            }
        }
        /// <summary>
        /// Clears the fixed 242x23 band at x 39, 27 pixels above row _rowMapType1[2], only after
        /// the header has been painted.
        /// </summary>
        public override void hide(Graphics g)
        {
            if (painted == true)
			{
	            NOEManager.getStaticThis().hide_if_inside(39, NOEWidget._rowMapType1[2] - 27, 242, 23);
			}

            base.hide(g);
        }

        /// <summary>
        /// Draws only when visible and changed or marked for redraw, while base.paint runs in every
        /// case. The bottom strip ends at absoluteY, and the tab's lower edge sits 6 pixels above
        /// absoluteY.
        /// </summary>
        public override void paint(Graphics g)
        {
            if(_visible == true)
            {
                if( _hasChanged || _redraw )
                {
					if ( _labelfont != null )
					{
						// A non-null _labelfont replaces the widget font for both measuring and
						// drawing.
						_font = _labelfont;
					}
                    Rectangle rect;

					NOEManager.getStaticThis().hide_if_inside(39, NOEWidget._rowMapType1[2] - 27, 242, 23);

					rect = new Rectangle(absoluteX, absoluteY - ((Bitmap) skins["bottom"]).Height, absoluteWidth, (skins["bottom"] as Bitmap).Height);
					drawBackground(g, rect);
					NOEGraphics.drawImage(g, (Bitmap) skins["bottom"], absoluteX, absoluteY - ((Bitmap) skins["bottom"]).Height, absoluteWidth, (skins["bottom"] as Bitmap).Height, false);

					int X_START_MIDDLE_TAB = ((Bitmap) skins["tab_sel_left"]).Width;
					Int32 areaHeight = ((Bitmap) skins["tab_sel_left"]).Height;
					Int32 areaY = absoluteY - areaHeight - 6;
					rect = new Rectangle(absoluteX, areaY, absoluteWidth, areaHeight);
					drawBackground(g, rect);

					NOEGraphics.drawImage(g, (Bitmap) skins["tab_sel_left"], absoluteX + 39, areaY, false);
					// The tab is inset 39 pixels at each side, and the middle piece overlaps each
					// end cap by one pixel. For example, width 320 with 10-pixel caps puts the
					// middle at x+48, 224 wide, with the right cap at x+271.
					NOEGraphics.drawImage(g, (Bitmap) skins["tab_sel_middle"], absoluteX + 39 + X_START_MIDDLE_TAB -1, areaY, absoluteWidth - 78 - 2 * X_START_MIDDLE_TAB + 2, areaHeight, false);
					NOEGraphics.drawImage(g, (Bitmap) skins["tab_sel_right"], absoluteX + absoluteWidth - 39 - X_START_MIDDLE_TAB, areaY, false);											

					SizeF labelSize = g.MeasureString(_label, _font);

					// With an icon and a label, the icon sits at the tab's left and the text
					// starts 3 pixels after it. With an icon and a null label, the icon is
					// centered in the tab. Without an icon, the text is centered on the full
					// width.
					if(_icon != 0)
					{
				        if (_label != null)
						{
							NOEGraphics.drawImage(g, iconBitmap , absoluteX + 39 + X_START_MIDDLE_TAB, areaY + areaHeight/2 - iconBitmap.Height/2, false);
							if (label1 == null)
							{
							g.DrawString( _label, _font, NOEManager.whiteBrush, absoluteX + 39 + X_START_MIDDLE_TAB + iconBitmap.Width + 3, areaY + areaHeight/2 - (int)labelSize.Height/2);
							}
							else
							{
								// In rainbow or dark mode the Label text turns white, matching the
								// white brush used by the DrawString path.
								if (NOEManager.is_rainbow_activated() || NOEManager.is_dark_activated())
								{
									label1.ForeColor = System.Drawing.Color.White;
								}
								NOEManager.getStaticThis().set_label_parameters(label1, 
													absoluteX + 39 + X_START_MIDDLE_TAB + iconBitmap.Width + 3,
													areaY + areaHeight/2 - (int)labelSize.Height/2,
													(int)(labelSize.Width + 3f),
													(int)(labelSize.Height + 5f),
													_label
													);
							}
						}
						else
						{
							NOEGraphics.drawImage(g, iconBitmap , absoluteX + 39 + X_START_MIDDLE_TAB + (absoluteWidth-78)/2 - iconBitmap.Width/2, areaY + areaHeight/2 - iconBitmap.Height/2, false);
						}
					}
					else if (label1 != null)
					{
						if (NOEManager.is_rainbow_activated() || NOEManager.is_dark_activated())
						{
							label1.ForeColor = System.Drawing.Color.White;
						}
						NOEManager.getStaticThis().set_label_parameters(label1, 
															absoluteX + absoluteWidth/2 - (int)labelSize.Width/2, 
															areaY + areaHeight/2 - (int)labelSize.Height/2,
															(int)(labelSize.Width + 3f),
															(int)(labelSize.Height + 5f),
															_label
															);
					}
					else
					{
						g.DrawString( _label, _font, NOEManager.whiteBrush, absoluteX + absoluteWidth/2 - (int)labelSize.Width/2, areaY + areaHeight/2 - (int)labelSize.Height/2 );
					}
					if ( label1 != null )
					{
						NOEManager.getStaticThis().add_label( label1 );
					}

					NOEManager.getStaticThis().redrawFixedActionBoxes (g);

                }  
            }    
            base.paint(g);
        }

		/// <summary>
		/// Removes label1 from NOEManager's labels before disposing it.
		/// </summary>
		public override void Dispose ()
        {
            if ( label1 != null ) 
            {
                NOEManager.getStaticThis().remove_label(label1);
                label1.Dispose();
                
            }
            base.Dispose ();
        }

		/// <summary>
		/// Clears first because Hashtable.Add throws on existing keys. The keys must match the
		/// constructor's, since paint reads them by name.
		/// </summary>
		public override void refreshSkins()
		{
			skins.Clear();
			skins.Add("tab_sel_left",  NOEGraphics.getSkin("new_cct_tab_sel_left"));
			skins.Add("tab_sel_right",  NOEGraphics.getSkin("new_cct_tab_sel_right"));
			skins.Add("tab_sel_middle",  NOEGraphics.getSkin("new_cct_tab_sel_middle"));
			if (NOEManager.is_rainbow_activated() || NOEManager.is_dark_activated())
			{
				skins.Add("bottom",  NOEGraphics.getSkin("new_cct_bottom3_middle"));
			}
			else
			{
				skins.Add("bottom",  NOEGraphics.getSkin("new_cct_bottom_empty"));
				skins.Add("bottom_sel_middle",  NOEGraphics.getSkin("new_cct_bottom_sel"));
				skins.Add("bottom_sel_left",  NOEGraphics.getSkin("new_cct_bottom_sel_left"));
				skins.Add("bottom_sel_right",  NOEGraphics.getSkin("new_cct_bottom_sel_right"));
			}
		}

        public NOEHeaderBox(System.UInt16 ___OBJECTID, UInt16 __anchorid):base(___OBJECTID, __anchorid)
        {
			_grid = 0;
            _x = 0;
            _w = 0;
            _h = 0;
            _y = 0;
            fontid = 0;
			_labelfont = NOEManager.fontRegular;

            _forceTopPosition = true;
             
            _icon = 0;
			_label = "";

			if (NOEManager.getStaticThis().blind_option )
			{
				label1 = new Label();
				label1.BackColor = System.Drawing.Color.Transparent;
				label1.ForeColor = System.Drawing.Color.Black;
				label1.Font = new System.Drawing.Font(NOEManager.fontBold, NOEManager.getStaticThis().Font.Style | System.Drawing.FontStyle.Bold);
			}
			skins = new Hashtable();
			skins.Add("tab_sel_left",  NOEGraphics.getSkin("new_cct_tab_sel_left"));
			skins.Add("tab_sel_right",  NOEGraphics.getSkin("new_cct_tab_sel_right"));
			skins.Add("tab_sel_middle",  NOEGraphics.getSkin("new_cct_tab_sel_middle"));
			if (NOEManager.is_rainbow_activated() || NOEManager.is_dark_activated())
			{
				skins.Add("bottom",  NOEGraphics.getSkin("new_cct_bottom3_middle"));
			}
			else
			{
				skins.Add("bottom",  NOEGraphics.getSkin("new_cct_bottom_empty"));
				skins.Add("bottom_sel_middle",  NOEGraphics.getSkin("new_cct_bottom_sel"));
				skins.Add("bottom_sel_left",  NOEGraphics.getSkin("new_cct_bottom_sel_left"));
				skins.Add("bottom_sel_right",  NOEGraphics.getSkin("new_cct_bottom_sel_right"));
			}
        }

		public override String getAccessiblityName()
		{
			String accessiblityName = label;
			return accessiblityName;
		}

		public override AccessibleRole getAccessiblityRole()
		{
            return AccessibleRole.PageTab;
		}

		public override string getAccessiblityDescription()
		{
			return "Header";
		}

		/// <summary>
		/// Returns the tab area inset 39 pixels per side, scaled by NOEWidget.rescale and converted
		/// to screen coordinates. Any exception leaves an empty rectangle.
		/// </summary>
		public override System.Drawing.Rectangle getAccessiblityBounds()
		{
			Rectangle  rect = new Rectangle();

			try
			{
				int containerWidth = absoluteWidth - 78;
				Int32 areaHeight = ((Bitmap) skins["tab_sel_left"]).Height;
				Int32 areaY = absoluteY - areaHeight - 6;
				Point destloc = new Point(absoluteX + 39 , areaY);
				Size destsize = new Size(containerWidth, areaHeight);
				NOEWidget.rescale(ref destloc, ref destsize);
				rect = new Rectangle(NOEManager.getStaticThis().PointToScreen(destloc), destsize);
			}
			catch(System.Exception){}

			return rect;
		}

    };
}
