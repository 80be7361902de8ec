/*
 * Shows a text label, which may span several lines and scroll, inside the NOE widget framework,
 * and offers a context menu to copy it. Setting the label marks the container as changed. The next
 * paint splits the text on newlines, wraps the lines to the widget width and draws the visible
 * lines, either with GDI+ or, when the blind option is on, through WinForms Label controls handed
 * to NOEManager. In VERTICAL mode the propagate methods register the scroll keys and codes, the
 * event handlers move the first visible line and set the change flags, and paint then redraws the
 * text with a skinned scroll cursor. Mouse taps map triangle zones to key codes or open an
 * owner-drawn ImageMenuItem that copies the label.
 */
using log4net;
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace AlsaVo
{
    public class NOETextBox : NOEWidget
    {
        /// <summary>
        /// Raw label text. It is split into lines and wrapped again on every repaint that paint
        /// decides to do.
        /// </summary>
        protected string _label;
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Label control that exists only when the blind option was on at construction. paint
        /// checks it for null to choose between drawing text directly and positioning this control.
        /// </summary>
        public System.Windows.Forms.Label label1;
        /// <summary>
        /// Font chosen for the current label. When it is set, paint copies it into _font at the
        /// start of each call, which undoes any underline font swapped in during the previous
        /// paint.
        /// </summary>
        public Font _labelfont;
        /// <summary>
        /// Underline fonts shared by every instance. They are swapped into _font for lines marked
        /// "\U" when the blind option is on at larger or medium DPI.
        /// </summary>
        private static readonly Font underlineFontLarger = new Font("Trebuchet MS", 7, FontStyle.Underline);
        private static readonly Font underlineFontMedium = new Font("Trebuchet MS", 9, FontStyle.Underline);
        /// <summary>
        /// Values 1, 2 and 3 shift single-line text left by two pixels per character in paint, and
        /// enable the tap zones checked in onMouseEvent. Other values leave the text centred and
        /// make a tap open the copy menu.
        /// </summary>
        public byte triangleIcon;

        public string label
        {
            get { return _label; }
            set
            {
                // Sets both change flags before the lookup. getLabelFont takes the text and the
                // font by reference, so it may replace either one. The next paint then rebuilds
                // the lines from whatever the label holds afterwards.
                _label = value;
                container.hasChanged = true;
                NOEManager.getLabelFont(ref _label, ref _labelfont);
            }
        }

        private string _append;
        public string append
        {
            get { return _append; }
            set { _append = value; }
        }

        /// <summary>
        /// Scroll modes stored in _mode. In this class only VERTICAL changes behaviour: it enables
        /// the scroll keys, the scroll codes and the drawn cursor.
        /// </summary>
        public const byte DISABLED = 0;
        public const byte LEFT_TO_RIGHT = 1;
        public const byte RIGHT_TO_LEFT = 2;
        public const byte BOUNCE = 3;
        public const byte VERTICAL = 4;

        protected byte _mode;


        public byte mode
        {
            get { return _mode; }
            // Values outside 0 to 4 fall to the default case and leave the previous mode
            // unchanged. Any accepted value is stored as is.
            set
            {
                switch (value)
                {
                    case DISABLED:
                        _mode = value;
                        break;
                    case LEFT_TO_RIGHT:
                        _mode = value;
                        break;
                    case RIGHT_TO_LEFT:
                        _mode = value;
                        break;
                    case BOUNCE:
                        _mode = value;
                        break;
                    case VERTICAL:
                        _mode = value;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Display lines produced by getLines and adaptLinesWidth. They are cleared and rebuilt on
        /// each repaint, and the scroll handlers read Count to limit _firstLineToDraw.
        /// </summary>
        protected ArrayList lines;

        protected int _firstLinetoDraw;

        /* Buffer containing all pictures required to draw the scroll bar */
        protected Hashtable skins;

        /// <summary>
        /// Index into lines of the first line painted at the top of the widget. The key and code
        /// handlers keep it between 0 and lines.Count - 1.
        /// </summary>
        protected int _firstLineToDraw;

        /// <summary>
        /// Draws the scroll cursor in a column 10 pixels left of the right edge. The track height
        /// is divided evenly among all lines. The lift starts at the first visible line and is long
        /// enough for this.h lines. Example: absoluteHeight 100, 20 lines, this.h 5,
        /// _firstLineToDraw 4 gives step 5, y 20 and a lift height of 25 pixels.
        /// </summary>
        protected void drawCursor(Graphics g)
        {
            int x = absoluteX + absoluteWidth - 10;
            double step = (1.0 * absoluteHeight) / lines.Count;
            int y = (int)Math.Round(_firstLineToDraw * step);
            // The lift length is this.h lines scaled by the same step, so lift length over track
            // length matches this.h over lines.Count; with fewer lines it fills the track.
            int height = (int)Math.Round(Math.Min(this.h, lines.Count) * step);

            // The lift is drawn as a top cap at y and a middle piece stretched to the lift height
            // minus two cap heights. Each piece is centred on the column x.
            NOEGraphics.drawImage(g, skins["sbar_lift_top"] as Bitmap, (int)(x - (skins["sbar_lift_top"] as Bitmap).Width / 2), (int)absoluteY + y, true);
            NOEGraphics.drawImage(g, skins["sbar_lift"] as Bitmap, (int)(x - (skins["sbar_lift"] as Bitmap).Width / 2), (int)absoluteY + y + (skins["sbar_lift_top"] as Bitmap).Height, (skins["sbar_lift"] as Bitmap).Width, height - 2 * (skins["sbar_lift_top"] as Bitmap).Height, false);

            // The bottom cap is drawn with GDI+ directly so that its bottom-left pixel colour can
            // act as a transparency key. The cap is placed so that it ends one top-cap height
            // above y plus height.
            ImageAttributes imgAttrib = new ImageAttributes();
            Color transparentColor = (skins["sbar_lift_bottom"] as Bitmap).GetPixel(0, (skins["sbar_lift_bottom"] as Bitmap).Height - 1);
            imgAttrib.SetColorKey(transparentColor, transparentColor);
            g.DrawImage(skins["sbar_lift_bottom"] as Bitmap, new Rectangle(x - (skins["sbar_lift_bottom"] as Bitmap).Width / 2, (int)absoluteY + height + y - (skins["sbar_lift_top"] as Bitmap).Height, (skins["sbar_lift_bottom"] as Bitmap).Width, (skins["sbar_lift_bottom"] as Bitmap).Height), 0, 0, (skins["sbar_lift_bottom"] as Bitmap).Width, (skins["sbar_lift_bottom"] as Bitmap).Height, GraphicsUnit.Pixel, imgAttrib);

            // The track below the lift is drawn only if the lift ends more than 4 pixels above the
            // bottom. The middle piece is stretched over the remaining space, minus that 4-pixel
            // margin and the two cap heights.
            if (height + y < (absoluteHeight - 4))
            {
                NOEGraphics.drawImage(g, skins["sbar_bg_top"] as Bitmap, (int)(x - (skins["sbar_bg_top"] as Bitmap).Width / 2), (int)absoluteY + height + y, true);
                NOEGraphics.drawImage(g, skins["sbar_bg"] as Bitmap, (int)(x - (skins["sbar_bg"] as Bitmap).Width / 2), (int)absoluteY + height + y + (skins["sbar_bg_top"] as Bitmap).Height, (skins["sbar_bg"] as Bitmap).Width, (int)absoluteHeight - y - height - 4 - (2 * (skins["sbar_bg_top"] as Bitmap).Height), true);
                NOEGraphics.drawImage(g, skins["sbar_bg_bottom"] as Bitmap, (int)(x - (skins["sbar_bg_bottom"] as Bitmap).Width / 2), (int)absoluteY + (int)absoluteHeight - 4 - (skins["sbar_bg_bottom"] as Bitmap).Height, true);
            }

            // The track above the lift is drawn only when the view is scrolled. Its bottom cap
            // ends exactly where the lift starts.
            if (y > 0)
            {
                NOEGraphics.drawImage(g, skins["sbar_bg_top"] as Bitmap, (int)(x - (skins["sbar_bg_top"] as Bitmap).Width / 2), (int)absoluteY, true);
                NOEGraphics.drawImage(g, skins["sbar_bg"] as Bitmap, (int)(x - (skins["sbar_bg"] as Bitmap).Width / 2), (int)absoluteY + (skins["sbar_bg_top"] as Bitmap).Height, (skins["sbar_bg"] as Bitmap).Width, y - (2 * (skins["sbar_bg_top"] as Bitmap).Height), true);
                NOEGraphics.drawImage(g, skins["sbar_bg_bottom"] as Bitmap, (int)(x - (skins["sbar_bg_bottom"] as Bitmap).Width / 2), (int)absoluteY + y - (skins["sbar_bg_bottom"] as Bitmap).Height, true);
            }
        }

        /// <summary>
        /// Rebuilds lines from label by cutting at each '\n'. A final segment is added only if it
        /// is non-empty, so "a\nb\n" gives two lines while "a\n\nb" keeps the empty middle line and
        /// gives three. It then wraps the lines to the widget width.
        /// </summary>
        protected void getLines(Graphics g)
        {
            lines.Clear();
            string labelBuffer = label;
            string bufferLine = "";
            int indexCarriage = 0;
            while (indexCarriage >= 0)
            {
                indexCarriage = labelBuffer.IndexOf('\n');

                if (indexCarriage >= 0)
                {
                    // Remove with the tail length keeps only the text before the newline. The next
                    // statement then drops that text together with the newline from the buffer.
                    bufferLine = labelBuffer.Remove(indexCarriage, (labelBuffer.Length - indexCarriage));
                    labelBuffer = labelBuffer.Remove(0, indexCarriage + 1);
                    lines.Add(bufferLine);
                    log.Info("newline: " + bufferLine);
                }
                else
                {
                    if (labelBuffer.Length > 0)
                    {
                        lines.Add(labelBuffer);
                    }
                    break;
                }
            }
            adaptLinesWidth(g);
        }

        /// <summary>
        /// Wraps each line greedily at spaces so that it fits in absoluteWidth - 13 pixels, the
        /// width minus the 10-pixel cursor column and a 3-pixel margin. A too-wide line with no
        /// usable space (none, or only at index 0) is left as it is. The pieces replace the line in
        /// place, and the outer index then skips over them.
        /// </summary>
        private void adaptLinesWidth(Graphics g)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i] as string;
                string bufferString = "";
                int width = 0;
                SizeF area_size;
                area_size = g.MeasureString(line, _font);
                width = 0;
                int decrement = 0;
                // Each pass splits off one head piece that fits and keeps measuring the remainder.
                // Example: if "aaa bbb ccc" overflows at the second 'c', the head becomes "aaa
                // bbb" and the remainder "ccc" is measured again.
                while (area_size.Width > (absoluteWidth - 10 - 3))
                {
                    int latestSpacePos = 0;
                    width = 0;
                    bufferString = "";
                    SizeF resultSize;
                    resultSize = g.MeasureString(bufferString, _font);
                    // Characters are added one at a time while the buffer still fits.
                    // latestSpacePos records the last space seen, which becomes the break point
                    // once the buffer reaches the limit.
                    while (resultSize.Width < (absoluteWidth - 10 - 3) && width <= line.Length)
                    {
                        if (line[width] == ' ') latestSpacePos = width;
                        bufferString += line[width];
                        resultSize = g.MeasureString(bufferString, _font);
                        if (resultSize.Width >= (absoluteWidth - 10 - 3))
                        {
                            if (latestSpacePos == 0)
                            {
                                break;
                            }
                            else
                            {
                                // The remainder starts after the space and the head ends before
                                // it, so the space at the break is dropped from both pieces.
                                width = latestSpacePos + 1;
                                bufferString = bufferString.Substring(0, latestSpacePos);
                                break;
                            }
                        }
                        width++;
                    }
                    // A zero break position means no space was found to split on. The line is kept
                    // whole and the loop stops rather than retrying forever.
                    if (latestSpacePos == 0)
                    {
                        break;
                    }
                    // decrement counts the pieces already inserted for this source line, so i +
                    // decrement always addresses the piece that is currently being split.
                    lines.RemoveAt(i + decrement);
                    lines.Insert(i + decrement, bufferString);
                    line = line.Remove(0, width);
                    lines.Insert(i + decrement + 1, line);
                    area_size = g.MeasureString(line, _font);
                    decrement++;
                }
                // Moves i past the inserted pieces. The loop's own increment then moves on to the
                // next original line.
                i += decrement;
            }
        }

        public override void paint(Graphics g)
        {
            if (_labelfont != null)
            {
                this._font = _labelfont;
            }

            // A width of zero means none was set. The widget then takes the container's width
            // before any layout is computed.
            if (_w == 0)
                _w = this.container.w;

            // A visible popup container forces the redraw path on every paint, even if nothing has
            // changed.
            if (this.container is NOEPopupBox && this.container.visible)
                _redraw = true;

            if (_visible)
            {
                // Lines are rebuilt and drawn only when something has changed or a redraw is
                // forced. base.paint still runs on every call, even when nothing is visible.
                if (_hasChanged || _redraw)
                {
                    getLines(g);

                    NOEManager.trace.add_trace("There are " + lines.Count.ToString() + " lines:");
                    for (int j = 0; j < lines.Count; j++)
                    {
                        NOEManager.trace.add_trace("lines[" + j.ToString() + "]=" + lines[j]);
                    }

                    // The icon is centred horizontally at absoluteX + absoluteWidth / 2, and its
                    // vertical position is set from half the bitmap height.
                    if (_icon != 0)
                    {
                        int x = (absoluteX + absoluteWidth / 2);
                        NOEGraphics.drawImage(g, iconBitmap, x, absoluteY + iconBitmap.Height / 2, false);
                    }

                    SizeF size;
                    int sizeBlindOption = 0;
                    // Draws from _firstLineToDraw to the end of the list. The vertical offset uses
                    // i, counted from the first visible line, so the scrolled-to line sits at
                    // absoluteY.
                    for (int i = 0; i < (lines.Count - _firstLineToDraw); i++)
                    {
                        // With the blind option on, a line containing the "\U" marker switches
                        // _font to an underline font and sets a width reduction, 13 at larger DPI
                        // or 7 at medium DPI. The switch persists for the later lines of this
                        // paint, and sizeBlindOption is applied only in the multi-line blind
                        // branch.
                        if (NOEManager.dpiValue >= NOEManager.LARGER_DPI)
                        {
                            if (NOEManager.getStaticThis().blind_option == true)
                            {
                                bool containChevron = (lines[i + _firstLineToDraw] as string).Contains("\\U");
                                if (containChevron == true)
                                {
                                    _font = underlineFontLarger;
                                    sizeBlindOption = 13;
                                }
                            }
                        }
                        if (NOEManager.dpiValue == NOEManager.MEDIUM_DPI)
                        {
                            if (NOEManager.getStaticThis().blind_option == true)
                            {
                                bool containChevron = (lines[i + _firstLineToDraw] as string).Contains("\\U");
                                if (containChevron == true)
                                {
                                    _font = underlineFontMedium;
                                    sizeBlindOption = 7;
                                }
                            }
                        }
                        size = g.MeasureString(lines[i + _firstLineToDraw] as string, _font);
                        // A single line is centred by its measured width. With label1 it is shown
                        // as a control, and without it the text is drawn directly. Lines
                        // containing "\U" keep the marker here because only the multi-line
                        // branches strip it.
                        if (lines.Count == 1)
                        {

                            StringFormat drawFormat = new StringFormat();
                            switch (halign)
                            {
                                case 0:
                                    drawFormat.Alignment = StringAlignment.Near;
                                    break;
                                case 1:
                                    drawFormat.Alignment = StringAlignment.Center;
                                    break;
                                case 2:
                                    drawFormat.Alignment = StringAlignment.Far;
                                    break;
                            }
                            // Triangle icons 1 to 3 shift the text left by two pixels per
                            // character. Example: a 10-character line moves 20 pixels left of
                            // centre, matching the length-based hit zones in onMouseEvent.
                            int lengthLine = (lines[i + _firstLineToDraw] as string).Length;

                            if (label1 == null)
                            {
                                SolidBrush trainBrush;
                                // Brush selection: rainbow takes precedence over dark, otherwise
                                // black is used. Frame home-bar anchors use white instead of this
                                // brush where the ternary appears.
                                trainBrush = NOEManager.blackBrush;
                                if (NOEManager.is_rainbow_activated() == true)
                                {
                                    trainBrush = NOEManager.rainbowBrush;
                                }
                                else if (NOEManager.is_dark_activated() == true)
                                {
                                    trainBrush = NOEManager.whiteBrush;
                                }

                                if (triangleIcon == 1 || triangleIcon == 2 || triangleIcon == 3)
                                {
                                    g.DrawString(lines[i + _firstLineToDraw] as string,
                                        _font,
                                        _anchorid == NOEFrameBox.FRAME_HOME_BAR ? NOEManager.whiteBrush : trainBrush,
                                        new RectangleF(absoluteX + absoluteWidth / 2 - (size.Width / 2) - lengthLine * 2, absoluteY + i * size.Height, size.Width, size.Height), drawFormat);
                                }
                                else if (NOEManager.is_malvoyant_activated() == true)
                                {
                                    g.DrawString(lines[i + _firstLineToDraw] as string, _font,
                                        NOEManager.blackBrush,
                                        new RectangleF(absoluteX + absoluteWidth / 2 - (size.Width / 2), absoluteY + i * size.Height, size.Width, size.Height));
                                }
                                else if (NOEManager.is_rainbow_activated() == true)
                                {
                                    // Only the widget whose objectid is 0x101A gets the gray brush
                                    // in rainbow mode. At the smaller DPI a new bold font replaces
                                    // _font for it.
                                    if (this.objectid == 0x101A)
                                    {
                                        if (NOEManager.dpiValue == NOEManager.SMALLER_DPI)
                                        {
                                            _font = new Font("Trebuchet MS", 11, FontStyle.Bold);
                                        }
                                        g.DrawString(lines[i + _firstLineToDraw] as string, _font,
                                        NOEManager.grayBrush,
                                        new RectangleF(absoluteX + absoluteWidth / 2 - (size.Width / 2), absoluteY + i * size.Height, size.Width, size.Height));
                                    }
                                    else
                                    {
                                        g.DrawString(lines[i + _firstLineToDraw] as string, _font,
                                        _anchorid == NOEFrameBox.FRAME_HOME_BAR ? NOEManager.whiteBrush : trainBrush,
                                        new RectangleF(absoluteX + absoluteWidth / 2 - (size.Width / 2), absoluteY + i * size.Height, size.Width, size.Height));
                                    }
                                }
                                else
                                {
                                    g.DrawString(lines[i + _firstLineToDraw] as string, _font,
                                        _anchorid == NOEFrameBox.FRAME_HOME_BAR ? NOEManager.whiteBrush : trainBrush,
                                        new RectangleF(absoluteX + absoluteWidth / 2 - (size.Width / 2), absoluteY + i * size.Height, size.Width, size.Height));

                                }
                            }
                            else
                            {
                                // In blind mode the label colour depends on the anchor and the
                                // theme. The rainbow or dark check that follows runs last, so
                                // those themes always end up with white text.
                                if (NOEManager.getStaticThis().blind_option == true)
                                {
                                    if (_anchorid == NOEFrameBox.FRAME_HOME_BAR)
                                    {
                                        NOEManager.trace.add_trace("_anchorid == 0x1010");
                                        label1.ForeColor = Color.White;
                                    }
                                    else
                                    {
                                        NOEManager.trace.add_trace("_anchorid != 0x1010");
                                        if (NOEManager.is_rainbow_activated() == true)
                                        {
                                            label1.ForeColor = Color.FromArgb(0, 133, 202);
                                        }
                                        else
                                        {
                                            label1.ForeColor = Color.Black;
                                        }

                                    }
                                }
                                if (NOEManager.is_rainbow_activated() == true || NOEManager.is_dark_activated() == true)
                                {
                                    label1.ForeColor = Color.White;
                                }

                                if (triangleIcon == 1 || triangleIcon == 2 || triangleIcon == 3)
                                {
                                    // The control is given the same left shift and position as the
                                    // direct-draw branch, plus 4 pixels of width. It is then
                                    // handed to NOEManager through add_label.
                                    NOEManager.getStaticThis().set_label_parameters(label1,
                                                                    (int)(absoluteX + absoluteWidth / 2 - size.Width / 2 - lengthLine * 2),
                                                                    (int)(absoluteY + i * size.Height),
                                                                    (int)(size.Width + 4),
                                                                    (int)size.Height,
                                                                    lines[i + _firstLineToDraw] as string);
                                }
                                else
                                {
                                    NOEManager.getStaticThis().set_label_parameters(label1,
                                                                                 (int)(absoluteX + absoluteWidth / 2 - size.Width / 2),
                                                                                 (int)(absoluteY + i * size.Height),
                                                                                 (int)(size.Width + 4),
                                                                                 (int)size.Height,
                                                                                 lines[i + _firstLineToDraw] as string);
                                }
                                NOEManager.getStaticThis().add_label(label1);
                            }
                        }
                        else if (i * size.Height <= absoluteHeight)
                        {
                            // Blind mode creates a new transparent Label for each visible line on
                            // each redraw. The control is positioned 1 pixel inside the left edge
                            // and added through NOEManager.
                            if (NOEManager.getStaticThis().blind_option == true)
                            {
                                Label labelBlind = new Label();
                                labelBlind.BackColor = Color.Transparent;
                                if (NOEManager.is_rainbow_activated() == true)
                                {
                                    labelBlind.ForeColor = Color.White;
                                }
                                else
                                {
                                    labelBlind.ForeColor = Color.Black;
                                }
                                string temp = lines[i + _firstLineToDraw] as string;
                                // The "\U" marker selects bold underline and is removed before
                                // display. The label width is reduced by sizeBlindOption to make
                                // up for the wider underline font used in the measurement.
                                if (temp.Contains("\\U"))
                                {
                                    labelBlind.Font = new Font(NOEManager.fontBold, NOEManager.getStaticThis().Font.Style | FontStyle.Bold | FontStyle.Underline);
                                    temp = temp.Replace("\\U", "");
                                    NOEManager.getStaticThis().set_label_parameters(labelBlind,
                                                                                        absoluteX + 1,
                                                                                        (int)(absoluteY + i * size.Height),
                                                                                        (int)(size.Width + 5 - sizeBlindOption),
                                                                                        (int)size.Height,
                                                                                        temp);
                                }
                                else
                                {
                                    labelBlind.Font = new Font(NOEManager.fontBold, NOEManager.getStaticThis().Font.Style | FontStyle.Bold);
                                    NOEManager.getStaticThis().set_label_parameters(labelBlind,
                                                                                        absoluteX + 1,
                                                                                        (int)(absoluteY + i * size.Height),
                                                                                        (int)(size.Width + 5),
                                                                                        (int)size.Height,
                                                                                        lines[i + _firstLineToDraw] as string);
                                }

                                NOEManager.getStaticThis().add_label(labelBlind);
                            }
                            else
                            {
                                // Without the blind option, each line is drawn across the full
                                // widget width using the halign value: 0 is near, 1 is centre and
                                // 2 is far.
                                StringFormat drawFormat = new StringFormat();
                                switch (halign)
                                {
                                    case 0:
                                        drawFormat.Alignment = StringAlignment.Near;
                                        break;
                                    case 1:
                                        drawFormat.Alignment = StringAlignment.Center;
                                        break;
                                    case 2:
                                        drawFormat.Alignment = StringAlignment.Far;
                                        break;
                                }
                                SolidBrush trainBrush;
                                trainBrush = NOEManager.blackBrush;

                                if (NOEManager.is_rainbow_activated() == true)
                                {
                                    trainBrush = NOEManager.rainbowBrush;
                                }
                                else if (NOEManager.is_dark_activated() == true)
                                {
                                    trainBrush = NOEManager.whiteBrush;
                                }
                                if ((lines[i + _firstLineToDraw] as string).Contains("\\U"))
                                {
                                    // The underline font is created for this one line and disposed
                                    // right after drawing, so _font is left unchanged.
                                    Font f = new Font(_font, FontStyle.Underline);
                                    string temp = lines[i + _firstLineToDraw] as string;
                                    temp = temp.Replace("\\U", "");
                                    g.DrawString(temp, f, _anchorid == NOEFrameBox.FRAME_HOME_BAR ? NOEManager.whiteBrush : trainBrush, new RectangleF((float)absoluteX, absoluteY + i * size.Height, (float)absoluteWidth, size.Height), drawFormat);
                                    f.Dispose(); f = null;
                                }
                                else
                                {
                                    g.DrawString(lines[i + _firstLineToDraw] as string, _font,
                                    _anchorid == NOEFrameBox.FRAME_HOME_BAR ? NOEManager.whiteBrush : trainBrush,
                                    new RectangleF((float)absoluteX, absoluteY + i * size.Height, (float)absoluteWidth, size.Height), drawFormat);
                                }
                            }
                        }
                    }

                    // The scroll cursor is drawn after the text and only in VERTICAL mode, so it
                    // appears on top of the line ends inside the right-hand 10-pixel column.
                    if (mode == NOETextBox.VERTICAL)
                    {
                        drawCursor(g);
                    }
                }
            }
            base.paint(g);
        }
        /// <summary>
        /// Rebuilds the key list on every call before delegating to the base class. Up and Down are
        /// registered only in VERTICAL mode, and in other modes the list is left cleared.
        /// </summary>
        public override bool propagateKeyEvt(KeyEventArgs __key)
        {
            NOEManager.trace.add_trace("Enter into NOEListBox::propagateKeyEvt method");
            this.clearKeyList();

            if (this.mode == NOETextBox.VERTICAL)
            {
                this.addKey2List((int)Keys.Up);
                this.addKey2List((int)Keys.Down);
            }
            NOEManager.trace.add_trace("Exit from NOEListBox::propagateKeyEvt method");
            return base.propagateKeyEvt(__key);
        }

        /// <summary>
        /// Same pattern for character codes. It registers the two codes that onCodeEvent uses for
        /// scrolling, only in VERTICAL mode.
        /// </summary>
        public override bool propagateCodeEvt(char __key)
        {
            NOEManager.trace.add_trace("Enter into NOEListBox::propagateCodeEvt method");
            this.clearCodeList();

            if (this.mode == NOETextBox.VERTICAL)
            {
                this.addCode2List('\uE114');
                this.addCode2List('\uE113');
            }
            NOEManager.trace.add_trace("Exit from NOEListBox::propagateCodeEvt method");
            return base.propagateCodeEvt(__key);
        }
        /// <summary>
        /// Scrolls by one line. Up stops at 0 and Down stops at the last line, so the view can be
        /// scrolled until only the final line is shown. Both change flags are set so that the next
        /// paint rebuilds and redraws.
        /// </summary>
        public override void onKeyEvent(KeyEventArgs key)
        {

            // 38 and 40 are the values of Keys.Up and Keys.Down.
            switch ((byte)key.KeyCode)
            {
                case 38: /* UP */
                    if (_firstLineToDraw != 0)
                    {
                        _firstLineToDraw--;
                        _hasChanged = true;
                        this.container.hasChanged = true;
                    }
                    break;

                case 40: /* DOWN */
                    if (_firstLineToDraw < (lines.Count - 1))
                    {
                        _firstLineToDraw++;
                        _hasChanged = true;
                        this.container.hasChanged = true;
                    }
                    break;
                default:
                    break;
            }
        }
        public override void onCodeEvent(char key)
        {
            switch (key)
            {
                case '\uE113':
                    if (_firstLineToDraw < (lines.Count - 1))
                    {
                        _firstLineToDraw++;
                        _hasChanged = true;
                        this.container.hasChanged = true;
                    }
                    break;

                case '\uE114':
                    if (_firstLineToDraw != 0)
                    {
                        _firstLineToDraw--;
                        _hasChanged = true;
                        this.container.hasChanged = true;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// With triangle icons 1 to 3, a tap left or right of the centred text is turned into key
        /// code 0xE111 or 0xE112 and passed to OnKeyPressed. Any other tap opens a context menu
        /// that copies the label.
        /// </summary>
        public override void onMouseEvent(int x, int y)
        {
            if (this.triangleIcon == 1 || this.triangleIcon == 2 || this.triangleIcon == 3)
            {
                int key = 0;
                int sizeOfLabel = 0;
                bool consume_event = false;

                // The zone edges scale with the label length at two pixels per character, matching
                // the text shift in paint. A null label counts as length zero.
                if (_label != null)
                {
                    sizeOfLabel = _label.Length;
                }

                if (NOEManager.getStaticThis().blind_option == true)
                {
                    // Blind mode uses slightly different offsets from the non-blind table below.
                    // Example for icon 1 with absoluteX 0, width 200 and a 10-character label: the
                    // left zone is x < 100 - 20 - 23 = 57.
                    switch (this.triangleIcon)
                    {
                        case 1:
                            if (x < absoluteX + absoluteWidth / 2 - sizeOfLabel * 2 - 23)
                            {
                                key = 0xE111;
                                consume_event = true;
                            }
                            break;
                        case 2:
                            if (x >= absoluteX + absoluteWidth / 2 + sizeOfLabel - 3)
                            {
                                key = 0xE112;
                                consume_event = true;
                            }
                            break;
                        case 3:
                            int sizeOfLabelTemp2 = 0;
                            // At absoluteX 0 the left zone for icon 3 is fixed at 64 pixels
                            // instead of depending on the label length.
                            if (absoluteX == 0)
                            {
                                sizeOfLabelTemp2 = 64;
                            }
                            else
                            {
                                sizeOfLabelTemp2 = sizeOfLabel * 2;
                            }
                            if (x >= absoluteX + absoluteWidth / 2 + sizeOfLabel * 2 - 16)
                            {
                                key = 0xE112;
                                consume_event = true;
                            }
                            else
                            {
                                if (x < sizeOfLabelTemp2 + absoluteX + 2)
                                {
                                    key = 0xE111;
                                    consume_event = true;
                                }
                            }
                            break;
                    }
                }
                else
                {
                    switch (this.triangleIcon)
                    {
                        // Example with absoluteX 0, width 200 and a 10-character label. Icon 1
                        // reacts to x < 58. Icon 2 reacts to x >= 110. Icon 3 reacts to x >= 113
                        // on the right and to x < 68 on the left.
                        case 1:
                            if (x < absoluteX + absoluteWidth / 2 - sizeOfLabel * 2 - 22)
                            {
                                key = 0xE111;
                                consume_event = true;
                            }
                            break;
                        case 2:
                            if (x >= absoluteX + absoluteWidth / 2 + sizeOfLabel)
                            {
                                key = 0xE112;
                                consume_event = true;
                            }
                            break;
                        case 3:
                            int sizeOfLabelTemp = 0;
                            if (absoluteX == 0)
                            {
                                sizeOfLabelTemp = 64;
                            }
                            else
                            {
                                sizeOfLabelTemp = sizeOfLabel * 2;
                            }
                            if (x >= absoluteX + absoluteWidth / 2 + sizeOfLabel * 2 - 7)
                            {
                                key = 0xE112;
                                consume_event = true;
                            }
                            else
                            {
                                if (x < sizeOfLabelTemp + absoluteX + 4)
                                {
                                    key = 0xE111;
                                    consume_event = true;
                                }
                            }
                            break;
                    }
                }
                // Taps outside every zone produce no key, and the event is dropped.
                if (consume_event)
                {
                    NOEManager.staticThis.OnKeyPressed((char)key);
                }
            }
            else
            {
                // A single-item menu holds the label text as it is when the menu is built, with
                // icon "400". Its Click handler copies that text.
                Image _icon = NOEGraphics.getIcon("400");
                var items = new[]
                {
                    new ImageMenuItem(label, _icon)
                };

                var menu = new System.Windows.Forms.ContextMenu(items);
                items[0].Click += NOETextBox_Click;
                menu.Show(NOEManager.staticThis, new System.Drawing.Point(x, y));
                // Released after the pending menu command has been handled.
                NOEManager.staticThis.BeginInvoke((MethodInvoker)delegate
                {
                    menu.Dispose();
                    items[0].Font.Dispose();
                });
            }

        }

        /// <summary>
        /// Copies the text of the clicked menu item, not the current label, to the clipboard.
        /// </summary>
        private void NOETextBox_Click(object sender, EventArgs e)
        {
            string labelToCopy = ((MenuItem)sender).Text;
            Clipboard.SetDataObject(labelToCopy);
        }


        /// <summary>
        /// label1 is first removed from NOEManager and only then disposed, so the manager no longer
        /// holds a disposed control.
        /// </summary>
        public override void Dispose()
        {
            if(label1 != null)
            {
                NOEManager.getStaticThis().remove_label(label1);
                label1.Dispose();
            }
            base.Dispose();
        }        
        /// <summary>
        /// Sets the change flags so the next paint takes the visible check, which now skips all
        /// drawing. label1 is a separate control that paint does not clear, so it is hidden here.
        /// </summary>
        public void hide()
        {
            this._visible = false;
            this._hasChanged = true;
            this._redraw = true;
            if (this.label1 != null)
            {
                this.label1.Hide();
            }
        }
        /// <summary>
        /// Clears the table before reloading because Hashtable.Add throws on a duplicate key. The
        /// six keys must stay the ones drawCursor looks up.
        /// </summary>
        public override void refreshSkins()
        {
            skins.Clear();
            skins.Add("sbar_bg_bottom", NOEGraphics.getSkin("new_sbar_small_bg_bottom"));
            skins.Add("sbar_bg_top", NOEGraphics.getSkin("new_sbar_small_bg_top"));
            skins.Add("sbar_bg", NOEGraphics.getSkin("new_sbar_small_bg_middle"));
            skins.Add("sbar_lift_bottom", NOEGraphics.getSkin("new_sbar_small_lift_bottom"));
            skins.Add("sbar_lift_top", NOEGraphics.getSkin("new_sbar_small_lift_top"));
            skins.Add("sbar_lift", NOEGraphics.getSkin("new_sbar_small_lift_middle"));
        }
        #region Constructor/Destructor
        /// <summary>
        /// Whether label1 exists is decided once, here, from the blind option in effect at
        /// construction. paint tests label1 for null and does not check the option again.
        /// </summary>
        public NOETextBox(ushort ___objectid, ushort __anchorid)
            : base(___objectid, __anchorid)
        {
            this._cycling_time = 10;
            this.fontid = 0;
            this._labelfont = NOEManager.fontRegular;
            lines = new ArrayList();
            _firstLinetoDraw = 0;
            if (NOEManager.getStaticThis().blind_option == true)
            {
                label1 = new System.Windows.Forms.Label();
                label1.BackColor = Color.Transparent;
                label1.ForeColor = Color.Black;
                label1.Font = new Font(NOEManager.fontBold, NOEManager.getStaticThis().Font.Style | FontStyle.Bold);
            }
            // Loads the same six scroll-bar skins as refreshSkins, so drawCursor finds every key
            // it reads.
            skins = new Hashtable();
            skins.Add("sbar_bg_bottom", NOEGraphics.getSkin("new_sbar_small_bg_bottom"));
            skins.Add("sbar_bg_top", NOEGraphics.getSkin("new_sbar_small_bg_top"));
            skins.Add("sbar_bg", NOEGraphics.getSkin("new_sbar_small_bg_middle"));
            skins.Add("sbar_lift_bottom", NOEGraphics.getSkin("new_sbar_small_lift_bottom"));
            skins.Add("sbar_lift_top", NOEGraphics.getSkin("new_sbar_small_lift_top"));
            skins.Add("sbar_lift", NOEGraphics.getSkin("new_sbar_small_lift_middle"));
        }
        #endregion
        /// <summary>
        /// Reports the raw label as the accessible name, including any "\U" markers.
        /// </summary>
        public override string getAccessiblityName()
        {
            return label;
        }
        public override AccessibleRole getAccessiblityRole()
        {
            return AccessibleRole.StaticText;
        }

    }
    /// <summary>
    /// Owner-drawn menu item that draws an image at the left and the text 25 pixels in, using its
    /// own font and colour.
    /// </summary>
    public class ImageMenuItem : System.Windows.Forms.MenuItem
    {
        private Font font;
        private Color foreColor;
        private Image image;

        public Font Font
        {
            get { return this.font; }
            set { this.font = value; }
        }
        public Image Image
        {
            get { return this.image; }
            set { this.image = value; }
        }
        public Color ForeColor
        {
            get { return this.foreColor; }
            set { this.foreColor = value; }
        }
        /// <summary>
        /// Stores the caller's font without copying it. The two-argument constructor instead
        /// creates a font of its own, which onMouseEvent disposes once the menu is released.
        /// </summary>
        public ImageMenuItem(string text, Font font, Image image, Color foreColor)
            : base(text)
        {
            this.Font = font;
            this.Image = image;
            this.ForeColor = foreColor;
            base.OwnerDraw = true;
        }
        public ImageMenuItem(string text, Image image)
            : base(text)
        {
            this.Font = new Font("Trebuchet MS", 8, FontStyle.Regular);
            this.Image = image;
            this.ForeColor = SystemColors.MenuText;
            base.OwnerDraw = true;
        }

        /// <summary>
        /// Example: text measuring 60 by 14 gives an item 90 wide and 19 high. The extra 30 pixels
        /// hold the image at left + 3 and the text at left + 25.
        /// </summary>
        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            base.OnMeasureItem(e);
            e.ItemHeight = (int)e.Graphics.MeasureString(this.Text, this.Font).Height + 5;
            e.ItemWidth = (int)e.Graphics.MeasureString(this.Text, this.Font).Width + 30;
        }

        /// <summary>
        /// A disabled item gets gray text and a grayed image, and no background is drawn for it. An
        /// enabled item draws its background and uses highlight text when selected, otherwise
        /// ForeColor.
        /// </summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);

            Color colorToUse;

            if (!base.Enabled)
            {
                colorToUse = SystemColors.GrayText;
            }
            else
            {
                e.DrawBackground();

                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    colorToUse = SystemColors.HighlightText;
                }
                else
                {
                    colorToUse = this.ForeColor;
                }
            }

            if (this.Image != null)
            {
                if (!base.Enabled)
                {
                    ControlPaint.DrawImageDisabled(e.Graphics, this.Image,
                                                   e.Bounds.Left + 3, e.Bounds.Top + 2, SystemColors.Menu);
                }
                else
                {
                    e.Graphics.DrawImage(this.Image, e.Bounds.Left + 3, e.Bounds.Top + 2);
                }
            }
            // The brush is created for each draw and disposed at once. The text sits 3 pixels
            // below the top of the item bounds.
            using (SolidBrush textBrush = new SolidBrush(colorToUse))
            {
                e.Graphics.DrawString(this.Text, this.Font, textBrush,
                                      e.Bounds.Left + 25, e.Bounds.Top + 3);
            }
        }
    }
}
