/*
 * Draws the shared clock as text over a background image, in the style chosen by the format
 * string. A repaint that is due rebuilds the text, picks a font size from the DPI setting, and
 * positions and clamps the text horizontally. The text then goes either to a WinForms Label, when
 * the blind option created one, or is drawn with a brush chosen by the display mode. Fonts created
 * for a DPI setting are disposed at the end of the paint.
 */
using System;
using System.Drawing;

namespace AlsaVo
{
	public class NOEDateBox : NOEWidget
	{
		protected string _format;
		public System.Windows.Forms.Label label1;

		public string format
		{
			get { return _format; }
			set { _format = value; hasChanged = true; }
		}

		public override void paint(System.Drawing.Graphics g)
		{
			if(_visible)
			{
				if (_hasChanged || _redraw)
				{
					// An empty format draws nothing, though base.paint still runs.
					if (format.Length != 0)
					{
						string displayed;
					
						// DS and DL show the today strings of the first and second date items;
						// they are tested before the letter checks.
						if(format.Equals("DS"))
						{
							displayed = NOEManager.date.items[0].today;
						}
						else if(format.Equals("DL"))
						{
							displayed = NOEManager.date.items[1].today;
						}
						else if(format.Contains("a"))
						{	
							displayed = "";
							// Hours above 12 drop by 12 and hour 0 becomes 12 AM, while noon stays
							// 12 PM; minutes are padded and hours are not. Example: h 0 and m 5
							// give "12:05" then a space and " AM", so two spaces, where the "A"
							// branch leaves one.
							int hh = NOEManager.date.h > 12 ? NOEManager.date.h-12 : NOEManager.date.h;
							String s = NOEManager.date.h >= 12 ? " PM" : " AM";
							if( s.CompareTo(" AM") == 0 && hh == 0)
								hh = 12;

							displayed = displayed.Insert(displayed.Length, hh.ToString().ToUpper() + ":" + (NOEManager.date.m<10?"0":"") + NOEManager.date.m.ToString().ToUpper() + " " + s);
						}
						else if(format.Contains("A"))
						{	
							displayed = "";
							int hh = NOEManager.date.h > 12 ? NOEManager.date.h-12 : NOEManager.date.h;
							String s = NOEManager.date.h >= 12 ? " PM" : " AM";
							if( s.CompareTo(" AM") == 0 && hh == 0)
								hh = 12;

							displayed = displayed.Insert(displayed.Length, hh.ToString().ToUpper() + ":" + (NOEManager.date.m<10?"0":"") + NOEManager.date.m.ToString().ToUpper() + s);
						}

						else
						{
							displayed = "";
							// Any other format gives zero-padded 24-hour time: h 9 and m 7 give
							// "09:07".
							displayed = displayed.Insert(displayed.Length, (NOEManager.date.h<10?"0":"") + NOEManager.date.h.ToString().ToUpper() + ":" + (NOEManager.date.m<10?"0":"") + NOEManager.date.m.ToString().ToUpper());
						}

						int posX = absoluteX;

						// Other DPI values keep the font already set.
						if(NOEManager.dpiValue == NOEManager.CUSTOM_DPI)
							_font = new System.Drawing.Font("Trebuchet MS", 6f, System.Drawing.FontStyle.Regular);
						else if(NOEManager.dpiValue == NOEManager.LARGER_DPI)
							_font = new System.Drawing.Font("Trebuchet MS", 8f, System.Drawing.FontStyle.Regular);
						else if(NOEManager.dpiValue == NOEManager.MEDIUM_DPI)
							_font = new System.Drawing.Font("Trebuchet MS", 9f, System.Drawing.FontStyle.Regular);

						SizeF textSize = g.MeasureString(displayed, _font);

						// halign 1 centres the text within the widget and 2 right-aligns it to x
						// 320; 0 keeps the widget's left edge.
						if (_halign == 1)
							posX = (int) (absoluteX + absoluteWidth/2 - textSize.Width/2);
						else if(_halign == 2)
							posX = (int) (320f - textSize.Width);

						// Clamped so the text starts at 1 or more and ends before 320: a 100 px
						// text placed at 250 moves to 218.
						if(posX <= 0) posX = 1;

						if(posX+textSize.Width >= 320f)
							posX = (int) (318f - textSize.Width);

						String s1 = "homebar";
						int sizeOffset = 0;
						int systemOffset = 0;

						if(NOEManager.dpiValue == NOEManager.CUSTOM_DPI)
						{
							sizeOffset = 4;
							systemOffset = 0;
						}
						else if(NOEManager.dpiValue == NOEManager.LARGER_DPI)
						{
							sizeOffset = 4;
							systemOffset = -10;
						}

						// The background starts 7 px left of the text and is 9 px wider, with the
						// height given by _rowMapType1[1].
						NOEGraphics.drawImage(
							g, 
							NOEGraphics.getImage(s1), 
							posX - 7, 
							absoluteY, 
							(int)textSize.Width + 9,
							(int)NOEWidget._rowMapType1[1], false);//size
						
						RectangleF _rect = new RectangleF(posX-sizeOffset, 1 + absoluteY + (absoluteHeight-6)/2-textSize.Height/2, textSize.Width-systemOffset, textSize.Height);
						
						// With the blind option a Label carries the text instead of drawing it,
						// and it is added to the host on each paint.
						if(label1 != null)
						{
							if(NOEManager.is_rainbow_activated() || NOEManager.is_dark_activated())
								label1.ForeColor = Color.FromArgb(128, 128, 128);

							NOEManager.getStaticThis().set_label_parameters(label1, posX-6, (int)(1 + absoluteY + (absoluteHeight-6)/2-textSize.Height/2), (int)(textSize.Width+20), (int)textSize.Height, displayed);
							NOEManager.getStaticThis().add_label(label1);
						}
						else if(NOEManager.is_malvoyant_activated() || NOEManager.is_dark_activated())
							g.DrawString(displayed, _font, NOEManager.customBrush1, _rect);
						else if(NOEManager.is_rainbow_activated())
							g.DrawString(displayed, _font, NOEManager.grayBrush, _rect);
						else
							g.DrawString(displayed, _font, NOEManager.whiteBrush, _rect);
						
						if(NOEManager.dpiValue == NOEManager.CUSTOM_DPI || NOEManager.dpiValue == NOEManager.LARGER_DPI || NOEManager.dpiValue == NOEManager.MEDIUM_DPI)
						{
							// Fonts made for these DPI settings are disposed and cleared, so each
							// paint creates a fresh one.
							_font.Dispose();
							_font = null;
							fontid = 0;
						}
					}
				}
			}

			base.paint(g);
		}

		public override void Dispose()
		{
			// The label is taken off the host before it is disposed.
			if(label1 != null)
			{
				NOEManager.getStaticThis().remove_label(label1);
				label1.Dispose();
			}

			base.Dispose();
		}
		
		public NOEDateBox(ushort ___OBJECTID, ushort __anchorid) : base(___OBJECTID, __anchorid)
		{
			_x = 0; _w=0; _h=1; _grid = 1;
			_cycling_time = 10; 
			_halign = 0;
			fontid = 0;
			_format = "";
			// label1 is created only with the blind option; otherwise it stays null and paint
			// draws the text directly.
			if(NOEManager.getStaticThis().blind_option)
			{
				label1 = new System.Windows.Forms.Label();
				label1.BackColor = System.Drawing.Color.Transparent;
				label1.ForeColor = System.Drawing.Color.White;
				label1.Font = new System.Drawing.Font(NOEManager.fontBold, NOEManager.getStaticThis().Font.Style | System.Drawing.FontStyle.Bold);
			}

		}
	}
}
