/*
 * Implements a popup panel that sits in a container, draws a framed white box, and hides, removes
 * itself or stays when it is dismissed or its timeout expires. Showing it through visible starts a
 * Windows Forms timer and hiding it stops the timer. The tick handler and the key and code
 * handlers all read _mode to choose the action. While visible and modal it returns true for every
 * key and code event and handles only its registered dismissal inputs. Each dismissal or timeout
 * sends a notification carrying the popup's id.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace AlsaVo
{
    public class NOEPopupBox : NOEContainer
    {
        /// <summary>
        /// Values for _mode that decide what a dismissal or a timeout does to the popup.
        /// </summary>
        public const byte DO_NOTHING = 0x00;
        public const byte CLOSE = 0x01;
        public const byte DELETE = 0x02;

        protected byte _mode;
        protected Boolean _modal;
        /// <summary>
        /// Seconds before the popup acts on its own; zero means initTimer never starts the timer.
        /// </summary>
        protected UInt32 _timeout;

        protected System.Windows.Forms.Timer _timer;



        public override Boolean visible
        {
            set
            {
                // The timer is started again on every show, even if the popup is already visible,
                // and stopped on every hide; the base setter runs only when the state really
                // changes.
                if (value == true)
                {
                    initTimer();
                }
                else
                {
                    stopTimer();
                }

                if (visible != value)
                    base.visible = value;
            }
            get
            {
                return _visible;
            }
        }

        /// <summary>
        /// Disposes the timer and nulls it; initTimer and stopTimer both check for null, so later
        /// calls to them do nothing.
        /// </summary>
        public override void Dispose()
        {
            _timer.Dispose();
            _timer = null;

            base.Dispose();
        }

        public Byte mode
        {
            get { return _mode; }
            set
            {
                // Values above DELETE are ignored and the previous mode is kept.
                if (value <= NOEPopupBox.DELETE)
                    _mode = value;
            }
        }

        public Boolean modal
        {
            get { return _modal; }
            set { _modal = value; }
        }

        public override Boolean propagateKeyEvt(KeyEventArgs __key)
        {
            // While shown and modal, every key returns true instead of going to the base class;
            // only keys registered in the constructor reach onKeyEvent.
            if (_visible && _modal)
            {
                if (isKeyOnList((Byte)__key.KeyCode) == true)
                    onKeyEvent(__key);
                return true;
            }
            return base.propagateKeyEvt(__key);
        }

        public override Boolean propagateCodeEvt(Char __key)
        {
            // Same capture rule as propagateKeyEvt, applied to character codes.
            if (_visible && _modal)
            {
                if (isCodeOnList(__key) == true)
                    onCodeEvent(__key);
                return true;
            }
            return base.propagateCodeEvt(__key);
        }

        public UInt32 timeout
        {
            get { return _timeout; }
            set { _timeout = value; }
        }

        public override void onKeyEvent(KeyEventArgs key)
        {
            // The id is read before any removal and is the one sent in the dismissal notification.
            UInt16 poid = objectid;
            Byte localkey = (Byte)key.KeyCode;

            // Only the two key codes registered in the constructor act here; with DO_NOTHING the
            // popup stays up, but the dismissal notification is still sent.
            if (localkey == 8 || localkey == 36)
            {                
                if (_mode == NOEPopupBox.CLOSE)
                {
                    visible = false;
                    container.redraw = true;
                }
                else if (_mode == NOEPopupBox.DELETE)
                {
                    NOEManager.removeObject(objectid);
                }
                UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_POPUPBOX_DISMISSED, (short)poid, 0, null, 0, NOEManager.context.getRoutingCode());  
                if (_mode == NOEPopupBox.CLOSE)
                    stopTimer();
            }
        }

        public override void onCodeEvent(Char key)
        {            
            UInt16 poid = objectid;

            // Same dismissal logic as onKeyEvent, triggered by the single code registered in the
            // constructor.
            if (key == '\xE115')
            {                
                if (_mode == NOEPopupBox.CLOSE)
                {
                    visible = false;
                    container.redraw = true;
                }
                else if (_mode == NOEPopupBox.DELETE)
                {
                    NOEManager.removeObject(objectid);
                }
                UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_POPUPBOX_DISMISSED, (short)poid, 0, null, 0, NOEManager.context.getRoutingCode());
                if (_mode == NOEPopupBox.CLOSE)
                    stopTimer();
            }
        }

        public override void paint(Graphics g)
        {            
            if (_visible)
            {
                // The frame is the widget's full absolute bounds; the light blue area is inset 2
                // px on each side. Example: bounds (10,20,100,50) give robj (12,22,96,46).
                Rectangle rbord = new Rectangle(absoluteX,
                    absoluteY, absoluteWidth,
                    absoluteHeight);
                Rectangle robj = new Rectangle(rbord.X + 2, rbord.Y + 2,
                    rbord.Width - 4, rbord.Height - 4);
                
                // Any input box whose native control overlaps the frame has that control hidden,
                // so the control does not cover the popup drawn below.
                foreach (NOEWidget obj in NOEWidget._widgetChildren)
                {
                    if (obj is NOEInputBox)
                    {
                        Rectangle rect = ((NOEInputBox)obj).inputBox.Bounds;
                        if (rbord.IntersectsWith(rect))
                        {
                            (((NOEInputBox)obj).inputBox).Visible = false;
                        }
                    }
                }
                g.FillRectangle(NOEManager.blueBrush, rbord);
                g.FillRectangle(NOEManager.lightblueBrush, robj);
                // The white area is inset one more pixel, e.g. (13,23,94,44); the manager then
                // hides native controls inside a region one pixel smaller still, (14,24,92,42).
                robj = new Rectangle(robj.X + 1, robj.Y + 1,
                    robj.Width - 2, robj.Height - 2);
                NOEManager.getStaticThis().hide_if_inside(robj.X + 1, robj.Y + 1, robj.Width - 2, robj.Height - 2);
                g.FillRectangle(NOEManager.whiteBrush, robj);
            }

            // Children are drawn after the frame so they sit on top; the base paint also runs when
            // the popup is hidden.
            base.paint(g);
        }

        public NOEPopupBox(UInt16 ___OBJECTID,
                            UInt16 __anchorid)
            : base(___OBJECTID, __anchorid)
        {
            // Defaults: no action on dismissal or timeout, and a grid position of x 2, width 8.
            _mode = NOEPopupBox.DO_NOTHING;
            _grid = 0;
            _x = 2;
            _w = 8;
            _h = 0;
            _y = 0;
            fontid = 0;
            _forceTopPosition = false;

            _timer = new System.Windows.Forms.Timer();
            _timer.Tick += new EventHandler(_timer_Tick);

            // Registers the dismissal keys and code, so isKeyOnList and isCodeOnList accept them
            // in the propagate methods.
            addKey2List(8);
            addKey2List(36);
            addCode2List('\xE115');                       
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            // The timeout follows the same mode rule as dismissal, but it marks the container as
            // changed instead of requesting a redraw.
            if (mode == NOEPopupBox.CLOSE)
            {
                visible = false;
                container.hasChanged = true;                
            }
            else if (mode == NOEPopupBox.DELETE)
            {
                container.hasChanged = true;
                // Dispose nulls _timer, so the stopTimer call below does nothing in this branch.
                Dispose();
            }
            // A Windows Forms timer keeps firing until it is disabled, so stopping it here makes
            // the timeout fire only once.
            stopTimer();
            UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_POPUPBOX_TIMEOUT, (short)objectid, 0, null, 0, NOEManager.context.getRoutingCode());
            NOEManager.screen.Refresh();
        }

        public void initTimer()
        {
            if (_timer != null && _timeout > 0)
            {
                // Converts seconds to milliseconds and adds half a second; for example, a timeout
                // of 3 gives an interval of 3500 ms.
                _timer.Interval = (int)_timeout * 1000 + 500;
                _timer.Enabled = true;
            }
        }

        public void stopTimer()
        {
            if(_timer!=null)
                _timer.Enabled = false;
        }


    }
}
