/*
 * Implements a horizontal slider widget: a label row, and under it a decrement icon, a bar filled
 * in proportion to value between min and max, and an increment icon. Key, code and mouse input
 * first rebuild the widget's accepted key and code lists from its row y. They then step value by
 * incdec within min and max and, only if value changed, send the new value through UaLink. When
 * the manager's blind_option is on, a WinForms Label is placed over the widget instead of drawing
 * the label text. A static helper reads the chosen output device's volume as a level from 0 to 10.
 */
using System.Drawing;

namespace AlsaVo
{
    using System.Windows.Forms;
    using System;
    using System.Collections;
    using log4net;
    using System.Reflection;
    using NAudio.CoreAudioApi;
    using NAudio;
    using System.Linq;

    public class NOESliderBox : NOEWidget
    {
        /// <summary>
        /// Step size for each decrement or increment.
        /// </summary>
        protected Byte _incdec;
        protected UInt32 _min;
        protected UInt32 _max;
        protected UInt32 _value;
        protected Byte _border;
        /// <summary>
        /// Parallel lists, rebuilt by getassociatedKey: entry i of associatedKey and entry i of
        /// associatedCode belong to the same button.
        /// </summary>
        protected ArrayList associatedKey = new ArrayList();
        protected ArrayList associatedCode = new ArrayList();
        protected String _label;
        /// <summary>
        /// Font used for the label; the label setter may replace it through
        /// NOEManager.getLabelFont.
        /// </summary>
        public Font _labelfont;
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Returns the volume level 0 to 10 of the active render device whose friendly name starts
        /// with the stored device name, or -1 when no name is stored, no device matches, or any
        /// exception is thrown.
        /// </summary>
        public static int getVolumeDeviceFromSystem()
        {
            try
            {
                MMDevice selMMdevice;
                MMDeviceEnumerator deviceEnu = new MMDeviceEnumerator();
                MMDeviceCollection mc = deviceEnu.EnumerateAudioEndPoints(DataFlow.Render, DeviceState.Active);
                // The ini path is the INI_LOCATION environment variable with the file name
                // appended directly, so that variable must end with a separator.
                IniFile iniFile = new IniFile(Environment.GetEnvironmentVariable("INI_LOCATION") + "MyPhoneIPDesktop.ini");
                String currVoiceDevice;
                Boolean handsfreeSet = NOEManager.getStaticThis().getHandsfreeSet();
                // The device name comes from the hands-free key when hands-free is set, otherwise
                // from the normal output key.
                if (!handsfreeSet)
                {
                    currVoiceDevice = iniFile.IniReadValue("AudioVideoSettings", "OutVoiceDeviceName", "");
                }
                else
                {
                    currVoiceDevice = iniFile.IniReadValue("AudioVideoSettings", "FreeHandOutVoiceDeviceName", "");
                }                
                int deviceCount = mc.Count;
                for (int i = 0; i < mc.Count; i++)
                {
                    MMDevice ware = mc.ElementAt(i);
                    // An empty stored name matches nothing, so the method falls through to -1.
                    if (currVoiceDevice.Length != 0 && ware.FriendlyName.StartsWith(currVoiceDevice))
                    {
                        selMMdevice = mc.ElementAt(i);
                        float currVolVal = selMMdevice.AudioEndpointVolume.MasterVolumeLevelScalar;
                        // Buckets of width 0.1, with the upper edge included: 0.35 gives 4,
                        // exactly 0.1 gives 1, and 0 gives 0.
                        if (currVolVal == 0)
                        {
                            return 0;
                        }
                        else if ((currVolVal > 0) && (currVolVal <= 0.1))
                        {
                            return 1;
                        }
                        else if ((currVolVal > 0.1) && (currVolVal <= 0.2))
                        {
                            return 2;
                        }
                        else if ((currVolVal > 0.2) && (currVolVal <= 0.3))
                        {
                            return 3;
                        }
                        else if ((currVolVal > 0.3) && (currVolVal <= 0.4))
                        {
                            return 4;
                        }
                        else if ((currVolVal > 0.4) && (currVolVal <= 0.5))
                        {
                            return 5;
                        }
                        else if ((currVolVal > 0.5) && (currVolVal <= 0.6))
                        {
                            return 6;
                        }
                        else if ((currVolVal > 0.6) && (currVolVal <= 0.7))
                        {
                            return 7;
                        }
                        else if ((currVolVal > 0.7) && (currVolVal <= 0.8))
                        {
                            return 8;
                        }
                        else if ((currVolVal > 0.8) && (currVolVal <= 0.9))
                        {
                            return 9;
                        }
                        else if ((currVolVal > 0.9) && (currVolVal <= 1.0))
                        {
                            return 10;
                        }
                    }
                }
            }
            catch (NAudio.MmException)
            {
            }
            catch (System.InvalidOperationException)
            {
            }
            catch (System.Exception)
            {
            }
            return -1;
        }

        public override void paint(System.Drawing.Graphics g)
        {            
            // Nothing is drawn while hidden, but base.paint still runs.
            if (_visible)
            {
                // The label font, when set, replaces _font for measuring and drawing.
                if (_labelfont != null)
                    _font = _labelfont;
                SizeF _labelsize = g.MeasureString(label, _font);
                // Centres the label on the widget. Example: absoluteX 0, absoluteWidth 320 and a
                // label 40 px wide give left = 160 - 20 = 140.
                int left = (int)(absoluteX + absoluteWidth / 2 - _labelsize.Width / 2);
                // The label is centred vertically around the row-y entry of _rowMapType1 plus 14;
                // the icons and the bar use row y + 1 the same way.
                int top = NOEWidget._rowMapType1[y] + 14 - (int)_labelsize.Height / 2;
                Rectangle _area = new Rectangle(left, top,
                   (int)_labelsize.Width + 1,
                   (int)_labelsize.Height);
                StringFormat _stringFormat = new StringFormat();
                _stringFormat.Alignment = StringAlignment.Center;

                if (label1 != null)
                {
                    // Under the rainbow or dark themes the accessibility label is drawn in white.
                    if (NOEManager.is_rainbow_activated() || NOEManager.is_dark_activated())
                    {
                        label1.ForeColor = Color.White;
                    }
                    // With the accessibility label present, the text is shown by positioning that
                    // control instead of drawing it.
                    NOEManager.getStaticThis().set_label_parameters(label1, left, top, (int)_labelsize.Width + 3, (int)_labelsize.Height, _label);
                    NOEManager.getStaticThis().add_label(label1);
                }
                else
                {
                    // Drawn label text is black, or white under the rainbow theme; unlike the
                    // Label branch, the dark theme keeps it black.
                    SolidBrush labelBrush = NOEManager.blackBrush;
                    if (NOEManager.is_rainbow_activated())
                        labelBrush = NOEManager.whiteBrush;
                    g.DrawString(_label, _font, labelBrush, _area, _stringFormat);
                }

                // The decrement icon sits 5 px from the widget's left edge.
                int blockx = absoluteX + 5;
                Bitmap blockDec;
                blockDec = NOEGraphics.getIcon(32869);
                NOEGraphics.drawImage(g, blockDec, blockx, NOEWidget._rowMapType1[y + 1] + 14 - blockDec.Height / 2, true);

                // The increment icon's right edge sits 5 px before absoluteWidth.
                blockx = absoluteWidth - 5;
                Bitmap blockInc = NOEGraphics.getIcon(32870);
                blockx -= blockInc.Width;
                NOEGraphics.drawImage(g, blockInc, blockx, NOEWidget._rowMapType1[y + 1] + 14 - blockInc.Height / 2, true);

                Color color = Color.FromArgb(195, 225, 255);
                SolidBrush brush = new SolidBrush(color);
                SolidBrush brush1 = new SolidBrush(Color.White);

                float precent;
                int _x, _width;
                // Fraction of the bar to fill. Example: value 5, min 0, max 10 give 0.5.
                precent = (float)(value - min) / (float)(max - min);
                // The bar starts 5 px after the increment icon's width past the left inset.
                // Example: absoluteX 0, absoluteWidth 320 and a 20 px icon give _x 30 and _width
                // 320 - 5 - 20 - 5 - 30 = 260.
                _x = absoluteX + 5 + blockInc.Width + 5;
                _width = absoluteWidth - 5 - blockInc.Width - 5 - _x;
                Rectangle rect = new Rectangle(_x, NOEWidget._rowMapType1[y + 1] + 14 - 4, _width, 8);
                Rectangle rect1 = new Rectangle(_x, NOEWidget._rowMapType1[y + 1] + 14 - 4, _width, 8);
                // The full bar is filled white, then its left part is filled light blue: 130 px of
                // 260 at 0.5. The border uses the unshrunk copy rect1.
                g.FillRectangle(brush1, rect);
                rect.Width = (int)(rect.Width * precent);

                g.FillRectangle(brush, rect);
                Draw3DBorder(g, rect1);
                brush.Dispose();
                brush1.Dispose();
                _stringFormat.Dispose();
            }

            base.paint(g);
        }

        /// <summary>
        /// Draws dark top and left edges and white bottom and right edges, which gives a sunken
        /// look; the far edges are pulled in by the pen width.
        /// </summary>
        private void Draw3DBorder(Graphics g, Rectangle rect)
        {                      
            //draw top border line
            int outlineWidth = (int)Pens.White.Width;
            g.DrawLine(Pens.DarkGray,
                   new Point(rect.Left, rect.Top),
                   new Point(rect.Right - outlineWidth, rect.Top));

            //draw left border line
            g.DrawLine(Pens.DarkGray,
                   new Point(rect.Left, rect.Top),
                   new Point(rect.Left, rect.Bottom - outlineWidth));

            //draw bottom border line
            g.DrawLine(Pens.White,
                   new Point(rect.Left, rect.Bottom - outlineWidth),
                   new Point(rect.Right - outlineWidth, rect.Bottom - outlineWidth));

            //draw right border line
            g.DrawLine(Pens.White,
                   new Point(rect.Right - outlineWidth, rect.Top),
                   new Point(rect.Right - outlineWidth, rect.Bottom - outlineWidth));
        }

        public override void getassociatedKey()
        {
            // Rebuilds both lists from the current row on every call, so the accepted inputs
            // follow y even if it changes.
            associatedKey.Clear();
            associatedCode.Clear();
            // Rows 1 to 4 each get two keys and two codes, the even code first; any other row gets
            // none, leaving only the two generic codes.
            switch (y)
            {
                case 1:
                    associatedKey.Add((byte)114);
                    associatedKey.Add((byte)115);
                    associatedCode.Add('\xE132');
                    associatedCode.Add('\xE133');
                    break;
                case 2:
                    associatedKey.Add((byte)116);
                    associatedKey.Add((byte)117);
                    associatedCode.Add('\xE134');
                    associatedCode.Add('\xE135');
                    break;
                case 3:
                    associatedKey.Add((byte)118);
                    associatedKey.Add((byte)119);
                    associatedCode.Add('\xE136');
                    associatedCode.Add('\xE137');
                    break;
                case 4:
                    associatedKey.Add((byte)120);
                    associatedKey.Add((byte)121);
                    associatedCode.Add('\xE138');
                    associatedCode.Add('\xE139');
                    break;
            }
            clearKeyList();
            clearCodeList();
            // Registers pairs in matching order, so the key and code for the same button share an
            // index.
            for (byte i = 0; i < associatedKey.Count; i++)
            {
                addKey2List((byte)associatedKey[i]);
                addCode2List((char)associatedCode[i]);
            }
            // The two generic codes are always accepted, whatever the row.
            addCode2List('\xe105');
            addCode2List('\xe106');
        }

        public override Boolean propagateKeyEvt(KeyEventArgs __key)
        {
            // The lists are refreshed before the base class checks whether the widget accepts this
            // key.
            getassociatedKey();
            return base.propagateKeyEvt(__key);
        }

        public override Boolean propagateCodeEvt(Char __key)
        {
            getassociatedKey();
            return base.propagateCodeEvt(__key);
        }

        /// <summary>
        /// Both directions are bounded. A decrement needs value of at least incdec and a result of
        /// at least min; an increment needs a result of at most max. Example: min 0, max 10, incdec
        /// 3, value 9: the increment is refused and value stays 9 instead of being clamped to 10.
        /// </summary>
        public override void onCodeEvent(char key)
        {            
            NOEManager.trace.add_trace("onCodeEvent , value=" + value.ToString());
            UInt32 oldvalue = value;

            switch (key)
            {
                case '\xe105':
                    // Generic decrement code.
                    if ((value > 0) && (value >= incdec) && ((value - incdec) >= min))
                    {
                        value -= (UInt32)incdec;
                    }
                    hasChanged = true;
                    break;
                // Generic increment code.
                case '\xe106':
                    if ((value + incdec) <= max)
                    {
                        value += (UInt32)incdec;
                    }
                    hasChanged = true;
                    break;
                default:
                    // Row codes: the even code of each pair decrements and the odd code
                    // increments, matching the order set in getassociatedKey.
                    if (key % 2 == 0)
                    {
                        if ((value > 0) && (value >= incdec) && ((value - incdec) >= min))
                        {
                            value -= (UInt32)incdec;
                        }
                        // hasChanged is set even when the step is refused, so the widget repaints
                        // anyway.
                        hasChanged = true;
                    }
                    else
                    {
                        if ((value + incdec) <= max)
                        {
                            value += (UInt32)incdec;
                        }
                        hasChanged = true;
                    }
                    break;
            }
            NOEManager.trace.add_trace("onCodeEvent , after value=" + value.ToString());
            if (value < 0)
                value = 0;
            // The notification carries the new value and is sent only when the value actually
            // changed.
            if (value != oldvalue)
                UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_SLIDERBAR, (short)objectid, 0, null, value, NOEManager.context.getRoutingCode());
        }

        /// <summary>
        /// The parameter y is the click position and hides the widget's y row property inside this
        /// method.
        /// </summary>
        public override void onMouseEvent(int x, int y)
        {
            getassociatedKey();
            char updown = '\0';
            UInt32 oldvalue = value;
            NOEManager.trace.add_trace("onMouseEvent , value=" + value.ToString());
            // Screen rows 2 to 5 map to code pairs starting at 0xE132, two codes apart per row; a
            // click right of x 160 takes the odd (increment) code. Example: a click in row 3 at x
            // 200 gives 0xE135.
            for (int i = 2; i < 6; i++)
            {
                if ((y > NOEWidget._rowMapType1[i]) && (y < NOEWidget._rowMapType1[i + 1]))
                {
                    updown = (char)(0xE132 + (i - 2) * 2);
                    if (x > 160)
                        updown++;
                    // The click counts only if its code is in this slider's pair, which is the
                    // case for row y + 1, where the bar is drawn.
                    for (int j = 0; j < associatedCode.Count; j++)
                        if (updown == (char)associatedCode[j])
                        {
                            if (updown % 2 == 0)
                            {
                                if ((value > 0) && (value >= incdec) && ((value - incdec) >= min))
                                {
                                    value -= (UInt32)incdec;
                                }
                                hasChanged = true;
                            }
                            else
                            {
                                if ((value + incdec) <= max)
                                {
                                    value += (UInt32)incdec;
                                }
                                hasChanged = true;
                            }
                            NOEManager.trace.add_trace("onMouseEvent , after value=" + value.ToString());
                            if (value < 0)
                                value = 0;
                            // oldvalue is taken once before the loop, so the comparison is against
                            // the value at the start of the click.
                            if (value != oldvalue)
                                UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_SLIDERBAR, (short)objectid, 0, null, value, NOEManager.context.getRoutingCode());
                        }
                }
            }
        }
        public Byte incdec
        {
            get { return _incdec; }
            set { _incdec = value; }
        }

        public UInt32 min
        {
            get { return _min; }
            set { _min = value; }
        }

        public UInt32 max
        {
            get { return _max; }
            set { _max = value; }
        }

        public UInt32 value
        {
            get { return _value; }
            set { _value = value; }
        }

        public Byte border
        {
            get { return _border; }
            set { _border = value; }
        }

        public String label
        {
            get { return _label; }
            // Needs a non-null container. The stored text and the label font may both be rewritten
            // by getLabelFont, which takes them by reference.
            set
            {
                _label = value;
                container.hasChanged = true;
                NOEManager.getLabelFont(ref _label, ref _labelfont);
            }
        }

        /// <summary>
        /// Accessibility label, created only when blind_option is on; paint positions it and
        /// Dispose removes it from the manager.
        /// </summary>
        public System.Windows.Forms.Label label1 = null;
        public override void Dispose()
        {
            // The label is removed from the manager before it is disposed, and both happen before
            // the base cleanup.
            if (label1 != null)
            {
                NOEManager.getStaticThis().remove_label(label1);
                label1.Dispose();
            }

            base.Dispose();
        }

        public NOESliderBox(ushort ___OBJECTID,
                            ushort __anchorid)
            : base(___OBJECTID, __anchorid)
        {
            _x = 0;
            _w = 0;
            _h = 0;
            _y = 0;
            _grid = 0;
            // Defaults: position and size are zero until the caller sets them, the step is 1, the
            // value is 0, and the border is 4.
            _cycling_time = 10;
            fontid = 0;
            _labelfont = NOEManager.fontRegular;
            incdec = 1;
            _icon = 0;
            _value = 0;
            _border = 4;
            _label = "";

            // The generic codes are registered so events reach the widget before the first
            // getassociatedKey call.
            addCode2List('\xe105');
            addCode2List('\xe106');

            if (NOEManager.getStaticThis().blind_option)
            {
                // A transparent, black, bold Label, used in place of the drawn label text.
                label1 = new System.Windows.Forms.Label();
                label1.BackColor = Color.Transparent;
                label1.ForeColor = System.Drawing.Color.Black;
                label1.Font = new System.Drawing.Font(NOEManager.fontBold, NOEManager.getStaticThis().Font.Style | System.Drawing.FontStyle.Bold);
            }
        }
    }
}
