/*
 * Draws one icon bitmap inside the widget's absolute bounds, and erases it by repainting the
 * container background over the rectangle it last used. paint recomputes iconArea on every changed
 * or forced redraw, and hide relies on that stored rectangle, so the two methods share iconArea as
 * their only common state.
 */
using System.Drawing;
using System.Reflection;

namespace AlsaVo
{
    public class NOEIconBox : NOEWidget
    {
        // Variables
        #region PROPERTIES

        protected Rectangle iconArea;
        /// <summary>
        /// Erases only once something was painted; iconArea still holds the rectangle of the last
        /// drawn icon, so the container background restores exactly that area.
        /// </summary>
        public override void hide(Graphics g)
        {
            if (this.painted)
            {
                this.container.drawBackground(g, this.iconArea);
                base.hide(g);
            }
        }
        public override void paint(Graphics g)
        {
            if (this._visible)
            {
                if (this._hasChanged | this._redraw)
                {
                    ushort _icon = this._icon;
                    // Without an icon id or a loaded bitmap the widget goes through hide instead,
                    // clearing whatever icon was drawn before.
                    if (_icon != 0 & this.iconBitmap != null)
                    {
                        // Icon ids 32841 to 32844 on a widget starting left of x 120 are pinned
                        // 106 px right of absoluteX instead of being centred.
                        if ((int)_icon >= 32841 & (int)_icon <= 32844 & this.absoluteX < 120)
                        {
                            this.iconArea.X = 106 + this.absoluteX;
                        }
                        else
                        {
                            // Horizontal centring: absoluteX 10, absoluteWidth 40 and a 16 px
                            // bitmap give 10 + 20 - 8 = 22.
                            this.iconArea.X = this.absoluteX + (this.absoluteWidth / 2) - (this.iconBitmap.Width / 2);
                        }
                        // Vertical centring ignores the bottom 9 px and adds 1: absoluteY 0,
                        // absoluteHeight 25 and a 10 px bitmap give 1 + 8 - 5 = 4.
                        this.iconArea.Y = 1 + this.absoluteY + ((this.absoluteHeight - 9) / 2) - (this.iconBitmap.Height / 2);
                        this.iconArea.Width = this.iconBitmap.Width;
                        this.iconArea.Height = this.iconBitmap.Height;
                        if (this.container.objectid == NOEFrameBox.FRAME_HOME_BAR | this.container.objectid == 4128)
                        {
                            // In containers 4112 and 4128, a widget at column 4 is drawn 5 px to
                            // the right; iconArea records the shifted X.
                            if (this._x == 4)
                            {
                                this.iconArea.X += 5;
                                NOEGraphics.drawImage(g, this.iconBitmap, this.iconArea.X, this.iconArea.Y, false);
                            }
                            else
                            {
                                NOEGraphics.drawImage(g, this.iconBitmap, this.iconArea.X, this.iconArea.Y, false);
                            }
                        }
                        else
                        {
                            NOEGraphics.drawImage(g, this.iconBitmap, this.iconArea.X, this.iconArea.Y, false);
                        }
                        // base.paint runs only after a draw; the other path reaches base.hide, and
                        // only when something was painted before.
                        base.paint(g);
                    }
                    else
                    {
                        this.hide(g);
                    }
                }
            }
           
        }

        #endregion

        // Methods
        #region PUBLIC METHODS

        public NOEIconBox(ushort __objectid, ushort __anchorid):base(__objectid, __anchorid)
        {
            this.iconArea = new Rectangle(0, 0, 0, 0);
            this.fontid = 0; //by default sanofont 0
            this._grid = 0; //by default lcd
            this._x = 0;
            this._w = 0;
            this._h = 1; //by default 1 row
            this._cycling_time = 10;             //contains the cycling time of an object when it contains a "changing" property
        }

        #endregion

        private static log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
