/*
 * A widget that counts seconds up or down with a one-second Windows Forms timer and shows the
 * count, optionally after a label, as text in its box. Setting state to START zeroes the count and
 * enables the timer. Each tick then steps elapsedSec, flags the widget and a NOETelephonicBox
 * container for redraw, and sends a timer-box event through UaLink when the count equals
 * value_notify. paint turns elapsedSec into text and either draws it with a brush picked from
 * NOEManager's theme flags or places it in a Label registered with NOEManager. Dispose unhooks the
 * timer and withdraws that Label.
 */
using System;
using System.Windows.Forms;
using System.Drawing;


namespace AlsaVo
{  
    public class NOETimerBox : NOEWidget
    {
        /*Format*/
        protected string              _format;

        /// <summary>
        /// Setting the format marks the widget changed so the next paint rebuilds the text; only an
        /// empty string or hh:mm:ss yields time text.
        /// </summary>
        public string format
        {
            get { return _format; }
            set { _format = value; this.hasChanged = true; }
        }


        /// <summary>
        /// Cleared only by the first paint that has a label1 to register with NOEManager; without
        /// label1 it stays true.
        /// </summary>
        public bool add_atfirst_paint;

        public override void paint(Graphics g)
        {
            if (_visible == true)
            {
                // The text is rebuilt only when something changed or a redraw is forced, but
                // base.paint still runs on every call.
                if ((this._hasChanged == true) || (this._redraw == true))
                {
                    if (format.Equals(""))
                    {
                        format = "hh:mm:ss";
                    }
                    string t = "";

                    // Example: elapsedSec 3725 gives 5 s, 2 min and 1 h, so t is "01:02:05"; at 65
                    // the hour part is dropped and t is "01:05". Any other format leaves t empty,
                    // so only the label shows.
                    if (format.Equals("hh:mm:ss"))
                    {
                        int second = elapsedSec % 60;
                        int minute = (elapsedSec / 60) % 60;
                        int hour = (elapsedSec / 3600);

                        if (hour > 0)
                        {
                            t = t.Insert(t.Length, ((hour < 10) ? "0" : "") + hour.ToString().ToUpper() + ":");
                        }
                        t = t.Insert(t.Length, ((minute < 10) ? "0" : "") + minute.ToString().ToUpper() + ":" + ((second < 10) ? "0" : "") + second.ToString().ToUpper());
                    }

                    // The label font replaces the widget font for both measuring and drawing.
                    if (_labelfont != null)
                    {
                        _font = _labelfont;
                    }
                                      
                    if (label != "")
                    {
                        t = label + " " + t;
                    }

                    /* Here we want to align right or center the text*/

                    int x = absoluteX;
                    SizeF s = g.MeasureString(t, _font);

                    // _halign 1 centres and 2 right-aligns inside the widget, and any other value
                    // keeps the left edge. Example: absoluteX 10, width 100 and text 40 wide give
                    // x 40 centred and 70 right-aligned.
                    if (_halign == 1)
                    {
                        x = (int)(absoluteX + (absoluteWidth / 2) - (s.Width) / 2);
                    }
                    else if (_halign == 2)
                    {
                        x = (int)(absoluteX + absoluteWidth - (s.Width));
                    }

                    //Security margin for 240 and 320 width
                    if (x == 0)
                    {
                        x += 5;
                    }
                    if (x + s.Width == 320)
                    {
                        x -= 5;
                    }

                    // The rectangle is centred vertically on the widget's middle.
                    RectangleF r = new RectangleF(
                                  x,
                                  (absoluteY + absoluteHeight / 2) - s.Height / 2 ,
                                  s.Width, s.Height);

                    // With a Label present, NOEManager positions that control to show the text
                    // instead of it being painted, and its width gets two extra pixels.
                    if (label1 != null)
                    {
                        if (NOEManager.is_rainbow_activated() || NOEManager.is_dark_activated())
                        {
                           label1.ForeColor = Color.White;
                        }


                        NOEManager.getStaticThis().set_label_parameters(label1, x, 
                                (int)(absoluteY + absoluteHeight / 2 - s.Height / 2),
                                (int)s.Width + 2, (int)s.Height, t);
                    }
                    else 
                    {
                        // Black is the default, and rainbow takes precedence over dark.
                        Brush brush_to_use = NOEManager.blackBrush;

                       if (NOEManager.is_rainbow_activated())
                       {
                            brush_to_use = NOEManager.rainbowBrush;
                       }
                       else if (NOEManager.is_dark_activated())
                       {
                            brush_to_use = NOEManager.whiteBrush;
                       }
                     
                       g.DrawString(t, _font, brush_to_use, r);
                    }

                    if (this.add_atfirst_paint == true)
                    {
                     	if (label1 != null)
                     	{
                      		NOEManager.getStaticThis().add_label(label1);
                       		add_atfirst_paint = false;
                     	}
                    }
                }
            }
            base.paint(g);
        }

        /************************/
        /* State Management */
        /************************/
        public const byte START = 0x00;
        public const byte STOP = 0x01;

        protected byte _state;
        /// <summary>
        /// Any value other than START stops the timer. Setting START also zeroes elapsedSec, so a
        /// countdown start given through value must be set after state.
        /// </summary>
        public byte state
        {
            get { return _state; }
            set
            {
                _state = value;
                if (value == START)
                {
                    initTimer();
                }
                else
                {
                    stopTimer();
                }
            }
        }

        /*Value Management*/
        protected int elapsedSec;
        /// <summary>
        /// Writes the count directly, without enabling the timer or forcing a redraw.
        /// </summary>
        public int value
        {
            get { return elapsedSec; }
            set { elapsedSec = value; }
        }

        /*INC or DEC*/
        public byte incdec;
        /// <summary>
        /// incdec is compared with INC only, so any other value, DEC included, makes each tick
        /// decrement.
        /// </summary>
        public const byte INC = 0x00;
        /*This is incrementing Timer*/
        public const byte DEC = 0x01;
        /*This is decrementing timer*/

        /*Value Notify Mgmt*/
        protected uint _value_notify;
        /// <summary>
        /// The tick handler converts it and elapsedSec to long for comparison, so a negative count
        /// never matches.
        /// </summary>
        public uint value_notify
        {
            get { return _value_notify; }
            set { _value_notify = value; }
        }

        /*Mode Management*/
        public const byte ONESHOT = 0x01;
        /// <summary>
        /// In AUTORELOAD mode the timer keeps running after the notification, and the count carries
        /// on from where it matched.
        /// </summary>
        public const byte AUTORELOAD = 0x00;

        protected byte _mode;
        public byte mode
        {
            get { return _mode; }
            set { _mode = value; }
        }

        /*Label Management*/
        protected string _label;

        public string label
        {
            get { return _label; }
            set 
            {
                // The container must be set before the label is assigned. _label and _labelfont
                // are passed by reference, so NOEManager can replace both.
                _label = value;
                this.container.hasChanged = true;
                NOEManager.getLabelFont(ref _label, ref _labelfont);
            }
        }

        public Font _labelfont;

        /*Context Management*/
        private byte _createcontext;
        /// <summary>
        /// Sent unchanged with each notification.
        /// </summary>
        public byte createcontext
        {
            get { return _createcontext; }
            set { _createcontext = value; }
        }

        public void initTimer()
        {
            elapsedSec = 0;
            if (_timer != null)
            {
                this._timer.Enabled = true;
            }
        }


        /// <summary>
        /// _state becomes STOP only when a timer exists, and elapsedSec is kept, so the last count
        /// stays on screen.
        /// </summary>
        public void stopTimer()
        {
            if (_timer != null)
            {
                this._timer.Enabled = false;
                this._state = STOP;
            }           
        }

        protected System.Windows.Forms.Timer _timer;

        /*New dispose management for the timerbox*/
        public override void Dispose()
        {
             // The timer is stopped and its handler detached before disposal, so no later tick
             // reaches this widget.
             _timer.Enabled = false;
             _timer.Tick -= new System.EventHandler(_timer_Tick);

             _timer.Dispose();
             _timer = null;

             // The Label is withdrawn from NOEManager before it is disposed.
             if (label1 != null)
             {
                 NOEManager.getStaticThis().remove_label(label1);
                 label1.Dispose();
             }
             base.Dispose();
        }

        /// <summary>
        /// The redraw flags let the next paint skip drawing, but the Label is a separate control
        /// and has to be hidden on its own.
        /// </summary>
        public void hide()
        {
            _visible = false;
            _hasChanged = true;
            _redraw = true;
            if (label1 != null)
            {
                label1.Hide();
            }
        }
        

        public Label label1;

        /*Constructor*/
        public NOETimerBox(UInt16 ___OBJECTID, UInt16 __anchorid)
            : base(___OBJECTID, __anchorid)
        {
            _x = 2; _w = 5;
            _h = 1; _y = 3;

            _grid = 1;
            _cycling_time = 10;

            _halign = 0;

            fontid = 0;
            _labelfont = NOEManager.fontRegular;
            _format = "";

            elapsedSec = 0;
            incdec = INC;
            _state = STOP;
            _value_notify = 0;

            // A Label is created only when NOEManager's blind option is on, and it then carries
            // the text instead of painting.
            if (NOEManager.getStaticThis().blind_option == true)
            {
                label1 = new Label();
                label1.BackColor = Color.Transparent;
                label1.ForeColor = Color.Black;
                label1.Font = new Font(NOEManager.fontBold, NOEManager.getStaticThis().Font.Style | FontStyle.Bold);
            }
            
            add_atfirst_paint = true;

            _label = "";
            _mode = ONESHOT;

            _createcontext = 21;

            // Ticks every 1000 ms and stays disabled until state is set to START.
            _timer = new System.Windows.Forms.Timer();
            _timer.Interval = 1000;
            _timer.Tick += new EventHandler(_timer_Tick);
            _timer.Enabled = false;

        }

        void _timer_Tick(object sender, EventArgs e)
        {
            // Counting happens only while state is START.
            if (state == START)
            {
                /* Take care of Countdown */
                if (incdec == INC)
                {
                    elapsedSec++;
                }
                else
                {
                    elapsedSec--;
                }

                if (this.visible == true)
                {
                    this.hasChanged = true;
                    // A NOETelephonicBox container is flagged too, so it repaints along with the
                    // timer.
                    if ((this.container != null) && (this.container is NOETelephonicBox))
                    {
                        (this.container as NOETelephonicBox).hasChanged = true;
                    }
                }

                // Example: DEC starting from 10 with value_notify 0 matches on the tenth tick. In
                // ONESHOT mode the timer is stopped first, then the event is sent with the object
                // id and createcontext.
                if (value_notify == elapsedSec)
                {
                    if (this.mode == ONESHOT)
                    {
                        stopTimer();
                    }
                    UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_TIMERBOX, (short)objectid, 0, null, 0, createcontext);
                }
            }
        }
    }
}
