/*
 * A container widget that paints a skinned background over its own area and either lays its
 * children out with spreadPaint or passes painting to the base container. It can also show one
 * child at a time on a timer. The public field n and the object id choose the background look, and
 * the home bar id draws the "homebar" image instead. Cycling keeps three pieces of state: a child
 * index, the _cycling flag and a WinForms timer whose interval comes from a child's cycling_time
 * in seconds. The skins table holds bitmaps fetched from NOEGraphics, filled in the constructor
 * and again by refreshSkins.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Collections;

using log4net;

namespace AlsaVo
{
    public class NOEFrameBox : NOEContainer 
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Created and wired to timerCycling_Tick in the constructor, and enabled only through
        /// startTimerCycling.
        /// </summary>
        private System.Windows.Forms.Timer timerCycling ;

        public bool _autoSpread;
        /// <summary>
        /// Index into _children of the child made visible at the next tick, set by the cycling
        /// setter and moved forward in treatCyclingTimerTick past children whose cycling_time is 0.
        /// </summary>
        private int _current_cycling_child_index;
        bool _cycling;

        protected Hashtable skins;

        /// <summary>
        /// The home bar frame, clickable, drawn from the skin background.
        /// </summary>
        public const ushort FRAME_HOME_BAR = 4112;
        /// <summary>
        /// Background look, see drawBackground.
        /// </summary>
        public int n;
        /// <summary>
        /// Timer callback that hands all work to treatCyclingTimerTick, which is public and can
        /// also run without a timer event.
        /// </summary>
        public void  timerCycling_Tick(System.Object sender, System.EventArgs e)
        {
            treatCyclingTimerTick();
        }
        

        /// <summary>
        /// Makes exactly one child visible, sets the timer interval from the child at the index,
        /// then forces a screen refresh.
        /// </summary>
        public void treatCyclingTimerTick()
        {
            int i;
            NOEWidget wdgt;
            // With no children there is nothing to show, and the modulo step below would divide by
            // zero.
            if  (_children.Count == 0)
                return;

            // Hides every child first, so that after this tick only the child at the current index
            // is visible.
            for  (i = 0; i < _children.Count; ++i )
            {
                wdgt = ( _children[i] as NOEWidget );
                wdgt.visible = false;
            }
            wdgt = (_children[_current_cycling_child_index] as NOEWidget );
            wdgt.visible = true;
            hasChanged = true;
            
            // Moves forward with wraparound past children whose cycling_time is 0. For example,
            // with times 0, 5, 0 and index 2, the index goes 2 to 0 to 1 and stops at 1. The loop
            // ends only if some child has a nonzero cycling_time.
            while( (_children[_current_cycling_child_index] as NOEWidget).cycling_time == 0 )
            {
                _current_cycling_child_index = (_current_cycling_child_index + 1) % _children.Count;
            }
            
            // cycling_time is in seconds while Timer.Interval is in milliseconds, so a time of 5
            // gives 5000.
            timerCycling.Interval = (_children[_current_cycling_child_index] as NOEWidget).cycling_time * 1000;
            
            NOEManager.screen.Refresh();
        }

        public void startTimerCycling()
        {
            timerCycling.Enabled = true;
        }

        public void stopTimerCycling()
        {
            timerCycling.Enabled = false;
        }

        /// <summary>
        /// The value is a byte, so only values above 9 are rejected. hasChanged is set even when
        /// the value is rejected.
        /// </summary>
        public override byte vsplit
        {
            set
            {
                if (value >= 0 && value <= 9) _vsplit = value;
                hasChanged = true;
            }
            get
            {
                return _vsplit; 
            }
        }


        public bool autospread
        {
            set
            {
                _autoSpread = value;
                hasChanged = true;
            }
            get
            {
                return _autoSpread;
            }
        }

        /// <summary>
        /// Acts only on a real change. Turning cycling on visits every child, and each child with a
        /// nonzero cycling_time sets the interval, becomes the current index and restarts the
        /// timer, so the last such child wins. If no child qualifies, the timer stays off. Turning
        /// cycling off stops the timer.
        /// </summary>
        public bool cycling
        {
            set
            {
                if  (_cycling != value)
                {
                    _cycling = value;
                    hasChanged = true;
                    if  (value)
                    {
                        int i;
                        NOEWidget wdgt;
                        for  (i = 0; i < _children.Count; ++i )
                        {
                            wdgt = (_children[i] as NOEWidget);
                            if (wdgt.cycling_time != 0)
                            {
                                timerCycling.Interval  = wdgt.cycling_time * 1000;
                                _current_cycling_child_index = i;
                                stopTimerCycling();
                                startTimerCycling();
                            }
                        }
                    }
                    else        
                    {
                        stopTimerCycling();
                    }
                }
            }
            get
            {
                return _cycling;
            }
             
        }

        /*************************************************/
        public override void onKeyEvent( KeyEventArgs key )
        {
            hasChanged = true;
        }

        public override void onCodeEvent( char key )
        {
            hasChanged = true;
        }

        /// <summary>
        /// Keeps the drawn area from starting above row _rowMapType1[2]. For example, absoluteY 20,
        /// absoluteHeight 100 and row 30 give absY 30 and absHeight 20+100-30 = 90.
        /// </summary>
        public void drawBackground(Graphics g)
        {
            int absY = ((absoluteY < _rowMapType1[2])? _rowMapType1[2] : absoluteY);
            int absHeight = (int) (((absoluteY < _rowMapType1[2])? ((uint)absoluteY + (uint)absoluteHeight - _rowMapType1[2]) : absoluteHeight));
            // Look 0 copies the shared background inset 2 pixels at each side, from source x 3.
            // Look 9 draws nothing. Look 10 copies the background at the same coordinates. Look 1
            // stretches the whole border1 skin from the row downward. Every other value copies the
            // skins background.
            switch(n)
            {
                case 0:
                    NOEManager.getStaticThis().hide_if_inside( absoluteX + 2, absY, absoluteWidth - 4, absHeight - Y_BOTTOM_OFFSET);
                    NOEManager.getStaticThis().hide_if_inside( 3, absY, absoluteWidth - 6, absHeight - Y_BOTTOM_OFFSET );
                    g.DrawImage( NOEGraphics.getImage("background") , new Rectangle(absoluteX + 2, absY, absoluteWidth - 4, absHeight - Y_BOTTOM_OFFSET), new Rectangle(3, absY, absoluteWidth - 6, absHeight - Y_BOTTOM_OFFSET), GraphicsUnit.Pixel);
                    break;                
                case 9:
                    break;
                case 10:
                    NOEManager.getStaticThis().hide_if_inside( absoluteX, absY, absoluteWidth, absHeight );
                    g.DrawImage( NOEGraphics.getImage("background")  , new Rectangle(absoluteX, absY, absoluteWidth, absHeight), new Rectangle(absoluteX, absY, absoluteWidth, absHeight), GraphicsUnit.Pixel);
					break;

                default:
                    NOEManager.getStaticThis().hide_if_inside( absoluteX + 2, absY, absoluteWidth - 4, absHeight - Y_BOTTOM_OFFSET);
                    NOEManager.getStaticThis().hide_if_inside( 3, absY, absoluteWidth - 6, absHeight - Y_BOTTOM_OFFSET );
                    if (n == 1)
                    {
                        g.DrawImage( (Bitmap) skins["border1"] , new Rectangle(absoluteX + 3, Convert.ToInt32 (_rowMapType1[2]), absoluteWidth - 6, absoluteHeight - Y_BOTTOM_OFFSET), new Rectangle(0, 0, ((Bitmap) skins["border1"]).Width, ((Bitmap) skins["border1"]).Height), GraphicsUnit.Pixel);                  
                    }
                    else
                    {
                        g.DrawImage( (Bitmap) skins["background"] , new Rectangle(absoluteX, absY, absoluteWidth, absHeight - Y_BOTTOM_OFFSET), new Rectangle(0, absY, absoluteWidth, absHeight - Y_BOTTOM_OFFSET), GraphicsUnit.Pixel);                  
                    }
                    break;
            }    
        }

        /// <summary>
        /// Repaints a sub-area using the same source and destination rectangle. The home bar id and
        /// 4128 use the skins background, looks 0, 9 and 10 use the shared background image, and
        /// other looks first adjust the area to the frame's edges.
        /// </summary>
        public override void drawBackground (Graphics g, Rectangle area)
        {
            if (objectid == FRAME_HOME_BAR || objectid == 4128)
            {
				NOEManager.getStaticThis().hide_if_inside(area.X,area.Y,area.Width, area.Height);
				g.DrawImage ((Bitmap) skins["background"], area, area, GraphicsUnit.Pixel);
            }
	    	else if (n == 0 || n == 9 || n == 10)
	    	{
				g.DrawImage(NOEGraphics.getImage("background"), area, area, GraphicsUnit.Pixel);
				NOEManager.getStaticThis().hide_if_inside( area.Left, area.Top, area.Width, area.Height );
			}
			else
			{
				int borderThickness = 0;
				// An area starting at the left edge is widened to the full frame width minus the
				// border. An area touching only the right edge is cut to end borderThickness
				// before that edge.
				if (area.Left == absoluteX)
				{
					if (area.Right == (absoluteX+absoluteWidth))
					{
						area.Width = absoluteWidth - (borderThickness *2);
					}
					else
					{							
						area.Width = absoluteWidth - borderThickness;
					}
					area.X = absoluteX + borderThickness;
				}
				else if (area.Right == (absoluteX+absoluteWidth))
				{
					area.Width = absoluteX + absoluteWidth - borderThickness - area.X;
				}

				// An area reaching the frame bottom loses Y_BOTTOM_OFFSET. For example, frame Y
				// 100, height 50, offset 4 and area Y 120 give a height of 150-4-120 = 26.
				if (area.Bottom == (absoluteY+absoluteHeight))
				{
					area.Height = absoluteY+absoluteHeight - Y_BOTTOM_OFFSET - area.Y;
				}

				g.DrawImage( (Bitmap) skins["background"] , area, area, GraphicsUnit.Pixel);
				NOEManager.getStaticThis().hide_if_inside(area.Left, area.Top, area.Width, area.Height);
			}
		}

        public void drawBottomBorder(Graphics g)
        {
        }

        /*************************************************/
        
		public override void paint(System.Drawing.Graphics g)
        {  
            if (_visible == true)
            {
                if (_hasChanged || _redraw)
                {                    
                    if (objectid == FRAME_HOME_BAR)
                    {
                        _forceTopPosition = false;
						NOEManager.getStaticThis().hide_if_inside(absoluteX, absoluteY, absoluteWidth, absoluteHeight);
						string bgImageName = "homebar";
						// On screen type 0 the homebar image is drawn from x 0 rather than from
						// the frame's x.
						if (NOEManager.screen.type == 0)
						{
							NOEGraphics.drawImage(g, NOEGraphics.getImage(bgImageName), 0, absoluteY, absoluteWidth, absoluteHeight, false);
						}
						else
						{
							NOEGraphics.drawImage(g, NOEGraphics.getImage(bgImageName), absoluteX, absoluteY, absoluteWidth, absoluteHeight, false);
						}

                    }
					else if( (n == 0) || (n == 9) || (n == 10) )
                    {
                        drawBackground(g);
                    }
                    else
                    {
                        // Sets Y_BOTTOM_OFFSET to 0 before drawBackground, so the bottom
                        // subtraction there is zero for this call.
                        Y_BOTTOM_OFFSET = 0;
                        
                        drawBackground(g);
                    }
                }
            }
            if(_autoSpread)   
            {
				spreadPaint(g);
			}
			else
			{
                base.paint(g);
            }
        }

        /// <summary>
        /// Stops the timer and removes its handler before disposing it. The skins entries are only
        /// removed from the table, because they are the cached bitmaps NOEGraphics returned.
        /// </summary>
        public override void Dispose ()
        {
            skins.Clear();
            stopTimerCycling();
            timerCycling.Tick -= new EventHandler(timerCycling_Tick);
            timerCycling.Dispose();
            base.Dispose ();
        }
        

        /// <summary>
        /// Clears the table first because Hashtable.Add throws on a key that already exists.
        /// </summary>
        public override void refreshSkins()
        {
            skins.Clear();
            skins.Add("background", NOEGraphics.getImage("background") );
            skins.Add("border1", NOEGraphics.getSkin("new_border1"));
        }

        /// <summary>
        /// Starts with look 8, which takes the default branch of drawBackground. The timer is
        /// created disabled and runs only once cycling or startTimerCycling turns it on.
        /// </summary>
        public NOEFrameBox(System.UInt16 ___OBJECTID, UInt16 __anchorid):base(___OBJECTID, __anchorid)
        {
            skins = new Hashtable();
            skins.Add("background", NOEGraphics.getImage("background") );
            skins.Add("border1", NOEGraphics.getSkin("new_border1"));
            n = 8;            
            _grid = 1;
            _vsplit = 0;
            _autoSpread = false;
            _x = 0;
            _y = 0;
            _h = 0;
            _w = 0;
            _forceTopPosition = false;
            _current_cycling_child_index = 0;
            timerCycling = new System.Windows.Forms.Timer();
            timerCycling.Tick +=new EventHandler(timerCycling_Tick);

        }

    };
}
