/*
 * Root container for the emulated display. It draws the background, holds screen-wide settings
 * such as contrast and timeouts, and performs the clear-screen operation. Setting clearscreen to
 * true disposes the children of the manager containers cs and ps, and of this screen except four
 * shared widgets, then writes a flag into a native screen structure reached through unsafe_item.
 * paint draws the background only when something changed or a redraw was requested, then lets the
 * base class draw the children. Refresh forwards to the UserControl passed to the first
 * constructor.
 */
using System;
using System.Windows.Forms;
using System.Drawing;


namespace AlsaVo
{
    public class NOEScreen : NOEContainer
    {
        /// <summary>
        /// Display type codes; of these, paint treats only PIXEL_B differently.
        /// </summary>
        public const byte PIXEL_B = 0x00;
        public const byte PIXEL_D = 0x01;
        public const byte CHARACTER = 0x02;
        public const byte PIXEL_8068 = 0x03;

        /// <summary>
        /// Colour depth codes; the first constructor always picks BPP12, and the second takes the
        /// value from its caller.
        /// </summary>
        public const byte BPP1 = 0x00;
        public const byte BPP2 = 0x01;
        public const byte BPP12 = 0x02;

        public const byte SMALL_WIDGET = 0x00;
        public const byte LARGE_WIDGET = 0x01;

        public const int SCREEN_WIDTH = 320;
        public const int SCREEN_HEIGHT = 240;

        public static float SCALE_X = 1.0f;
        public static float SCALE_Y = 1.0f;

        private Byte _type;
        private Byte _bpp;
        private Byte _contrast;

        /// <summary>
        /// Raw pointer to a native C_screen_t; clearscreen dereferences it, so it must be set
        /// before clearscreen is assigned true.
        /// </summary>
        public IntPtr unsafe_item;

        private UInt32 _backlight_timeout;
        private UInt32 _screensaver_timeout;

        private Byte _widgets_size;

        protected System.Windows.Forms.UserControl _mainWindows;

        public Byte type
        {
            get { return _type; }
        }

        public Byte bpp
        {
            get { return _bpp; }
        }

        public Byte contrast
        {
            get { return _contrast; }
            set
            {
                // Accepts 0 to 14; any other value is ignored and the current contrast is kept.
                if (value >= 0 && value < 15)
                {
                    _contrast = value;
                }
            }
        }

        public unsafe Boolean clearscreen
        {
            set
            {
                if (value == true)
                {
                    // Teardown order: the children of the two manager containers first, then the
                    // keyboard content reset, then this screen's own children.
                    NOEManager.cs.disposeChildren();
                    NOEManager.ps.disposeChildren();
                    AomUserControl.reset_aomKeyboardContent();
                    disposeChildren();
                    // Only the native clearscreen flag is written; since value is true here, it is
                    // set to false.
                    C_screen_t* __thisscreen = (C_screen_t*)unsafe_item.ToPointer();
                    __thisscreen->clearscreen = !value;
                }
                // Any assignment, true or false, marks the screen for repaint.
                hasChanged = true;
            }
        }

        public override void disposeChildren()
        {
            // Walks from the end, so the remaining indices stay valid if disposing a child removes
            // it from _children.
            for (int i = _children.Count - 1; i >= 0; i--)
            {
                // The manager containers cs and ps, the connect dialog and the telephonic popup
                // survive a clear; every other child is disposed.
                if ((_children[i] as NOEWidget) != NOEManager.cs
                    && (_children[i] as NOEWidget) != NOEManager.ps
                    && (_children[i] as NOEWidget) != NOEManager.ConnectDialogBox
                    && (_children[i] as NOEWidget) != NOEManager.telephonicBoxPopup)
                {
                    (_children[i] as NOEWidget).Dispose();
                }
            }
        }

        public UInt32 backlight_timeout
        {
            get { return _backlight_timeout; }
            set { _backlight_timeout = value; }
        }

        public UInt32 screensaver_timeout
        {
            get { return _screensaver_timeout; }
            set { _screensaver_timeout = value; }
        }

        public Byte widgets_size
        {
            get { return _widgets_size; }
            set { _widgets_size = value; hasChanged = true; }
        }

        public override void paint(Graphics g)
        {
            // Skips the background when neither flag is set; the children are still painted
            // through base.paint.
            if (_hasChanged || _redraw)
            {
                // Native controls inside the screen area, and inside the area covered by the
                // background image, are hidden before drawing.
                NOEManager.getStaticThis().hide_if_inside(absoluteX, absoluteY, absoluteWidth, absoluteHeight);
                string image_name = "background";
                NOEManager.getStaticThis().hide_if_inside(0, 0, NOEGraphics.getImage(image_name).Width, NOEGraphics.getImage(image_name).Height);
                // PIXEL_B copies the top-left screen-sized part of the image at 1:1; other types
                // scale the whole image into the screen rectangle.
                if (type == NOEScreen.PIXEL_B)
                {
                    g.DrawImage(NOEGraphics.getImage(image_name),
                        new Rectangle(absoluteX, absoluteY, absoluteWidth, absoluteHeight),
                        new Rectangle(0, 0, absoluteWidth, absoluteHeight), GraphicsUnit.Pixel);
                }
                else
                {
                    g.DrawImage(NOEGraphics.getImage(image_name),
                        new Rectangle(absoluteX, absoluteY, absoluteWidth, absoluteHeight),
                        new Rectangle(0, 0, NOEGraphics.getImage(image_name).Width, NOEGraphics.getImage(image_name).Height), GraphicsUnit.Pixel);
                }
            }
            base.paint(g);
        }

        public void Refresh()
        {
            _mainWindows.Refresh();
        }

        public NOEScreen(UInt16 ___OBJECTID, UInt16 __anchorid, UserControl _form, Byte _lcdType)
            : base(___OBJECTID, __anchorid)
        {
            _mainWindows = _form;

            _type = _lcdType;
            _bpp = NOEScreen.BPP12;
            _contrast = 9;
            _backlight_timeout = 10;
            _screensaver_timeout = 600;

            // _grid holds whatever the base constructor set; 0 picks the type 1 row count for the
            // height, anything else the type 2 count.
            if (_grid == 0)
            {
                _h = NOEWidget.TYPE1_ROWS;
            }
            else
            {
                _h = NOEWidget.TYPE2_ROWS;
            }

            _w = NOEWidget.COLS;
            // Static setting that, for every control in the process, turns off the check that
            // throws when a control is used from a thread other than the one that created it.
            Control.CheckForIllegalCrossThreadCalls = false; 
        }

        /// <summary>
        /// Takes the geometry explicitly and passes it to the base class; it sets the same contrast
        /// and timeout defaults but stores no host control.
        /// </summary>
        public NOEScreen(UInt16 ___OBJECTID,
                            UInt16 __anchorid,
                            Byte __grid,
                            Byte __x,
                            Byte __y,
                            Byte __w,
                            Byte __h,
                            Byte __halign,
                            Byte __valign,
                            Byte __fontid,
                            Byte __type,
                            Byte __bpp)
            : base(___OBJECTID, __anchorid, __grid, __x, __y, __w, __h, __halign, __valign, __fontid)
        {
            _type = __type;
            _bpp = __bpp;
            _contrast = 9;
            _backlight_timeout = 10;
            _screensaver_timeout = 600;
        }
    }
}
