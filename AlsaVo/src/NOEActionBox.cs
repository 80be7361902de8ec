/*
 * Displays an action box: a text label with an optional icon, drawn at the left or right edge of a
 * 320-pixel-wide screen. A key press, an encoder code or a click on the box sends an action-box
 * notification through UaLink, carrying the box's value as UTF-8. Before each key or code event,
 * the box finds the row its vertical centre falls in and derives from it the key codes and
 * character codes it answers to; the matching handler then sends the notification. Painting
 * shortens the label to fit, clears the old area through hide, and draws the text either with GDI
 * or, when the blind option was on at construction, by positioning a separate Label control. The
 * instances with the two fixed CS ids are also held in static fields from construction until
 * Dispose.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Text;

namespace AlsaVo {
    public class NOEActionBox : NOEWidget {

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        
        /// <summary>
        /// Set by the constructor to the instance whose id is CS_ACTIONBOX11250 (the next field
        /// likewise for CS_ACTIONBOX11260) and reset to null by Dispose; a later instance with the
        /// same id replaces the reference.
        /// </summary>
        public static NOEActionBox actionBox1250 = null;
        public static NOEActionBox actionBox1260 = null;
        
        /// <summary>
        /// Which screen edge the box answers for in getassociatedKey: the left key and code, the
        /// right ones, or both.
        /// </summary>
        protected const byte LEFT_SIDE = 0;
        protected const byte RIGHT_SIDE = 1;
        protected const byte BOTH_SIDE = 2;

        protected string _label;
        public Font _labelfont;
        protected string _value;
        public byte _ownership;

        public Label label1;

        /// <summary>
        /// Slots filled by getassociatedKey with two key codes and three character codes that
        /// onKeyEvent and onCodeEvent accept; for a one-sided box every slot of an array holds the
        /// same value unless the icon adds its extra code.
        /// </summary>
        protected int[] associatedKey = new int[2];
        protected char[] associatedCode = new char[3];

        /// <summary>
        /// Starts with an empty label and value, width 5 and height 1. A bold Label control is
        /// created and handed to the manager only when the manager's blind option is on; otherwise
        /// label1 stays null and paint draws the text itself.
        /// </summary>
        public NOEActionBox(ushort __objectid, ushort __anchorid) : base(__objectid, __anchorid) {
            painted = false;
            this.fontid = 0;
            this._labelfont = NOEManager.fontRegular;
            this._grid = 0;
            this._x = 0;
            this._w = 5;
            this._h = 1;
            this._cycling_time = 10;
            this.icon = 0;
            this._label = "";
            this._value = "";
            this._font = NOEManager.fontRegular;
            this._forceTopPosition = false;

            if(__objectid == NOEManager.CS_ACTIONBOX11250) {
                actionBox1250 = this;
            }
            if(__objectid == NOEManager.CS_ACTIONBOX11260) {
                actionBox1260 = this;
            }

            if(NOEManager.getStaticThis().blind_option) {
                label1 = new Label();
                label1.Width = 0;
                label1.BackColor = Color.Transparent;
                label1.ForeColor = Color.Black;
                // The Font built here belongs to this box and is disposed together with the label
                // in Dispose.
                label1.Font = new Font(NOEManager.fontBold, NOEManager.getStaticThis().Font.Style | FontStyle.Bold);
                NOEManager.getStaticThis().add_label(label1);
            }
        }
        public string label {
            get {
                return _label;
            }
            // Setting the label marks both the widget and its container as changed, then lets the
            // manager adjust the text and the label font by reference, so the stored label may
            // differ from the one assigned.
            set {
                _label = value;
                hasChanged = true;
                container.hasChanged = true;
                NOEManager.getLabelFont(ref _label, ref _labelfont);
            }
        }


        public string value {
            get {
                return _value;
            }
            set {
                _value = value;
                hasChanged = true;
            }
        }
        /// <summary>
        /// A stored 0 means unset, so the getter falls back to the context's ownership; the setter
        /// ignores anything other than 0, 1 or 2, and assigning 0 restores the fallback.
        /// </summary>
        public byte ownership {
            get {
                if (_ownership != 0) {
                    return _ownership;
                }
                return NOEManager.context.ownership;
            }
            set {
                if (value == 0 || value == 1 || value == 2) {
                    _ownership = value;
                }
            }
        }
        /// <summary>
        /// Recomputed on every key and code event so that the mapping follows the box's current
        /// position.
        /// </summary>
        public override void getassociatedKey()
        {
            int nbrow = 1;
            Int32 center = this.absoluteY + (this.absoluteHeight / 2);
            // The scan starts at index 1 and stops at the first index whose neighbours on either
            // side bracket the box's vertical centre; the decrement then makes it a zero-based
            // row. For example, a centre lying between entries 0 and 2 stops the scan at 1 and
            // gives row 0.
            while ((!(NOEWidget._rowMapType1[nbrow - 1] <= center && center <= NOEWidget._rowMapType1[nbrow + 1]))) {
                nbrow = (nbrow + 1);
            }
            nbrow = (nbrow - 1);

            byte taille;
            // Both sides are used only when the width and x fields are both 0; otherwise x 0 means
            // the left edge and any other x the right edge.
            if ((this._w == 0)
                        && (this._x == 0)) {
                taille = BOTH_SIDE;
            }
            else if ((this.x == 0)) {
                taille = LEFT_SIDE;
            }
            else {
                taille = RIGHT_SIDE;
            }

            if ((taille == RIGHT_SIDE)) {
                // Each row owns a pair of consecutive numbers, even for left and odd for right:
                // row 0 gives key 112 or 113 and code 57648 or 57649, and row 2 gives 116 or 117
                // and 57652 or 57653.
                this.associatedKey[0] = (113 + (2 * nbrow));
                this.associatedKey[1] = this.associatedKey[0];
                this.associatedCode[0] = ((char)((57649 + (2 * nbrow))));
                this.associatedCode[1] = this.associatedCode[0];
                this.associatedCode[2] = this.associatedCode[0];
            }
            else if ((taille == LEFT_SIDE)) {
                this.associatedKey[0] = (112 + (2 * nbrow));
                this.associatedKey[1] = this.associatedKey[0];
                this.associatedCode[0] = ((char)((57648 + (2 * nbrow))));
                this.associatedCode[1] = this.associatedCode[0];
                this.associatedCode[2] = this.associatedCode[0];

            }
            else {
                // A box spanning both sides answers to the left and the right key and code of its
                // row; the third code slot repeats the right code.
                this.associatedKey[0] = (112 + (2 * nbrow));
                this.associatedKey[1] = (113 + (2 * nbrow));

                this.associatedCode[0] = ((char)((57648 + (2 * nbrow))));
                this.associatedCode[1] = ((char)((57649 + (2 * nbrow))));
                this.associatedCode[2] = this.associatedCode[1];
            }

            //register associated keys
            clearKeyList();
            // Both lists are cleared first so that codes from an earlier position do not linger.
            // Only the first two slots of each array are registered, so a one-sided box passes the
            // same value twice.
            clearCodeList();

            for (byte i = 0; (i <= 1); i++) {
                addKey2List(((byte)(this.associatedKey[i])));
                addCode2List(this.associatedCode[i]);
            }
            

            //register specific encodercodes
            if(((this._icon == 33280) ||
                       (this._icon == 33276))) {
                // For these two icon values one extra encoder code is registered and stored in the
                // third slot, which onCodeEvent also checks; this overwrites the repeated code set
                // above.
                addCode2List('\uE110');
                this.associatedCode[2] = '\uE110';
            }

        }

        /// <summary>
        /// The mapping is refreshed before the base class handles the event, so a box moved or
        /// resized since the last event is matched against the row it now occupies.
        /// </summary>
        public override bool propagateKeyEvt(System.Windows.Forms.KeyEventArgs __key) {
            getassociatedKey();
            return base.propagateKeyEvt(__key);
        }
        /// <summary>
        /// Refreshed for the same reason as for key events.
        /// </summary>
        public override bool propagateCodeEvt(char __key) {
            getassociatedKey();
            return base.propagateCodeEvt(__key);
        }

        public override void onKeyEvent(System.Windows.Forms.KeyEventArgs key) {

            // KeyCode excludes modifier bits and is cut to a byte before it is compared with the
            // two stored keys.
            if ((((byte)(key.KeyCode)) == associatedKey[0] || ((byte)(key.KeyCode)) == associatedKey[1])) {
                // For the two PS ids the notification carries the fixed number 0x1250 or 0x1260
                // instead of the object id. Other boxes send their own id, cast to Int16, so ids
                // above 32767 come out negative.
                if (objectid == NOEManager.PS_ACTIONBOX1250 || objectid == NOEManager.PS_ACTIONBOX1260) {
                    ushort k = 0;

                    if (objectid == NOEManager.PS_ACTIONBOX1250) k = 0x1250;
                    else k = 0x1260;

                    // The payload is the current value as UTF-8, and the routing code comes from
                    // the ownership property, so an unset ownership routes by the context's.
                    bool OK = UaLink.sendNotifAndSetTickCount(
                                NOEManager.OPCODE_EVT_ACTIONBOX,
                                (Int16)k,
                                (sbyte)0x0,
                                Encoding.UTF8.GetBytes(value),
                                0x0,
                                NOEManager.context.getRoutingCode(ownership));

                }
                else {
                    bool OK = UaLink.sendNotifAndSetTickCount(
                                NOEManager.OPCODE_EVT_ACTIONBOX,
                                (Int16)objectid,
                                (sbyte)0x0,
                                Encoding.UTF8.GetBytes(value),
                                0x0,
                                NOEManager.context.getRoutingCode(ownership));
                }
                // Marks the box changed so that the next paint redraws it.
                hasChanged = true;
            }

        }
        public override  void onCodeEvent(char key) {

            // Matches any of the three code slots, including the extra icon-specific code when one
            // was stored.
            if ((key == associatedCode[0] || key == associatedCode[1] || key == associatedCode[2])) {
                if (objectid == NOEManager.PS_ACTIONBOX1250 || objectid == NOEManager.PS_ACTIONBOX1260) {
                    ushort k = 0;

                    if (objectid == NOEManager.PS_ACTIONBOX1250) k = 0x1250;
                    else k = 0x1260;

                    UaLink.sendNotifAndSetTickCount(
                                NOEManager.OPCODE_EVT_ACTIONBOX,
                                (Int16)k,
                                (sbyte)0x0,
                                Encoding.UTF8.GetBytes(value),
                                0x0,
                                NOEManager.context.getRoutingCode(ownership));

                }
                else {

                    bool OK = UaLink.sendNotifAndSetTickCount(
                                NOEManager.OPCODE_EVT_ACTIONBOX,
                                (Int16)objectid,
                                (sbyte)0x0,
                                Encoding.UTF8.GetBytes(value),
                                0x0,
                                NOEManager.context.getRoutingCode(ownership));
                }
                hasChanged = true;
            }
        }

        /// <summary>
        /// Sends the same notification as the key and code handlers on any click; the coordinates
        /// are not consulted and the box is not marked changed.
        /// </summary>
        public override void onMouseEvent(int x, int y) {
            if (objectid == NOEManager.PS_ACTIONBOX1250 || objectid == NOEManager.PS_ACTIONBOX1260) {
                ushort k = 0;

                if (objectid == NOEManager.PS_ACTIONBOX1250) k = 0x1250;
                else k = 0x1260;

                UaLink.sendNotifAndSetTickCount(
                            NOEManager.OPCODE_EVT_ACTIONBOX,
                            (Int16)k,
                            (sbyte)0x0,
                            Encoding.UTF8.GetBytes(value),
                            0x0,
                            NOEManager.context.getRoutingCode(ownership));

            }
            else {

                UaLink.sendNotifAndSetTickCount(
                            NOEManager.OPCODE_EVT_ACTIONBOX,
                            (Int16)objectid,
                            (sbyte)0x0,
                            Encoding.UTF8.GetBytes(value),
                            0x0,
                            NOEManager.context.getRoutingCode(ownership));

            }
        }

        public override void hide(Graphics g) {
            if (painted) {

                // For the boxes 0x1250 and 0x1260 only a 39x38 square at
                // the left or right screen edge is cleared. 281 + 39 reaches 320. When x is
                // neither 0 nor COLS-1, nothing is cleared, but the box is still marked unpainted.
                if (_objectid == NOEManager.CS_ACTIONBOX11250 ||
                    _objectid == NOEManager.CS_ACTIONBOX11260) {
                    // control display zone of left and right buttons
                    // no need to clear all
                    if (x == 0) { // left button
                        Rectangle clipArea = new Rectangle(
                            0,
                            _rowMapType1[2] - 44,
                            39,
                            38);

                        drawBackground(g, clipArea);
                        _hasChanged = true;
                    }
                    else if (x == (COLS - 1)) { // right button
                        Rectangle clipArea = new Rectangle(
                            281,
                            _rowMapType1[2] - 44,
                            39,
                            38);

                        drawBackground(g, clipArea);
                        _hasChanged = true;
                    }
                }
                else {

                    // Every other box clears its whole bounding rectangle.
                    Rectangle clipArea = new Rectangle(
                        (int)absoluteX,
                        (int)absoluteY,
                        (int)absoluteWidth,
                        (int)absoluteHeight);

                    drawBackground(g, clipArea);
                }
                // Whatever was cleared, the box is flagged as changed and unpainted so the next
                // paint draws it again.
                _hasChanged = true;
                painted = false;
            }
        }

        public override void paint(Graphics g) {
            // Boxes with either fixed CS id repaint on every call while visible, even when nothing
            // changed.
            if (_visible && (_hasChanged || this._redraw
                || this.objectid == NOEManager.CS_ACTIONBOX11250
                || this.objectid == NOEManager.CS_ACTIONBOX11260)) {

                if (_labelfont != null) _font = _labelfont;
                SizeF msize = g.MeasureString(_label, _font);

                // The available width is the box width, less the icon width when an icon is set. A
                // label at least that wide loses trailing characters while its measured width is W
                // or more; the last three remaining characters are then replaced by "...". The
                // shortening is written back into _label, so the full text is not kept.
                if ((msize.Width > 0) && (msize.Width >= ((icon == 0) ? absoluteWidth : absoluteWidth - iconBitmap.Width))) {
                    int W = ((icon == 0) ? absoluteWidth : absoluteWidth - iconBitmap.Width);
                    // remove one charactor at a time until it fits
                    while ((msize.ToSize().Width > 0) && (msize.ToSize().Width >= W)) {
                        _label = _label.Remove(_label.Length - 1, 1);
                        msize = g.MeasureString(_label, _font);
                    }

                    if (_label.Length >= 3) {
                        _label = _label.Remove(_label.Length - 3, 3);
                        _label = _label.Insert(_label.Length, "...");
                        msize = g.MeasureString(_label, _font);
                    }
                }

                // The previous drawing is cleared before the new one is made.
                hide(g);

                // A left box starts at pixel 0; any other box is right-aligned against the
                // 320-pixel edge, so a text 100 pixels wide starts at 220.
                int startDrawX = (x == 0) ? 0 : (int)(320 - msize.Width);
                int startTextX;

                startTextX = startDrawX;

                // With an icon, the text on a left box moves right by the icon width plus 2
                // pixels. On a right box it moves left by the same amount, and the icon sits flush
                // against pixel 320. The icon is centred on the box height and raised by 1 pixel.
                if (_icon != 0) {
                    if (x == 0) {
                        startTextX += (iconBitmap.Width + 2);
                    }
                    else {
                        startTextX -= (iconBitmap.Width + 2);
                        startDrawX = 320 - iconBitmap.Width;
                    }
                    NOEGraphics.drawImage(g, this.iconBitmap,
                        startDrawX,
                        absoluteY + (absoluteHeight / 2) - (iconBitmap.Height / 2) - 1,
                        false);
                }

                // Without the Label control the text is drawn directly, in black or with the
                // rainbow brush, and vertically centred in the box.
                if (label1 == null) {
                    SolidBrush brush = NOEManager.blackBrush;
                    if (NOEManager.is_rainbow_activated()) brush = NOEManager.rainbowBrush;

                    g.DrawString(_label, _font,
                                 brush,
                                 new RectangleF(startTextX,
                                                absoluteY + (absoluteHeight / 2) - (msize.ToSize().Height / 2),
                                                msize.ToSize().Width + 1,
                                                msize.ToSize().Height));
                }
                else {
                    // In blind mode the Label control is positioned instead, one pixel right of
                    // the text position and 5 pixels taller than the measured height. It is
                    // updated only when the text has a nonzero width, and its colour switches to
                    // white in rainbow or dark mode.
                    if (msize.ToSize().Width > 0) {
                        if (NOEManager.is_rainbow_activated() || NOEManager.is_dark_activated()) {
                            label1.ForeColor = Color.White;
                        }
                        NOEManager.getStaticThis().set_label_parameters(
                            label1,
                            startTextX + 1,
                            absoluteY + (absoluteHeight / 2) - (msize.ToSize().Height / 2),
                            msize.ToSize().Width + 1,
                            msize.ToSize().Height + 5,
                            _label
                            );
                    }
                }
                painted = true;
            }
            else if (!_visible && this.objectid == NOEManager.CS_ACTIONBOX11250) {
                // An invisible 0x1250 box is cleared when there is no Label control or the blind
                // option is on. Since label1 exists only when that option was on at construction,
                // base.paint runs here only if the option was turned off afterwards.
                if (label1 == null || NOEManager.getStaticThis().blind_option) {
                    hide(g);
                }
                else base.paint(g);
            }
            else base.paint(g);
        }

        /// <summary>
        /// Detaches the Label from the manager and disposes it along with the font the constructor
        /// made for it, then clears the static reference for the fixed ids before the base
        /// disposal.
        /// </summary>
        public override void Dispose() {
            if (label1 != null) {
                NOEManager.getStaticThis().remove_label(label1);
                Font labelFont = label1.Font;
                label1.Dispose();
                if (labelFont != null) labelFont.Dispose();
            }
            if (objectid == NOEManager.CS_ACTIONBOX11250) {
                actionBox1250 = null;
            }
            if (objectid == NOEManager.CS_ACTIONBOX11260) {
                actionBox1260 = null;
            }
            base.Dispose();
        }

        public override AccessibleRole getAccessiblityRole() {
            return AccessibleRole.PushButton;
        }

        /// <summary>
        /// Name and description both come from the icon, so the box is announced by its icon rather
        /// than by its label text.
        /// </summary>
        public override string getAccessiblityName() {
            return getIconDescription(icon);
        }

        public override string getAccessiblityDescription() {
            return getIconDescription(icon);
        }

        /// <summary>
        /// Reports the icon's area, placed as paint places it, rescaled and converted to screen
        /// coordinates; if any step throws, an empty rectangle is returned.
        /// </summary>
        public override System.Drawing.Rectangle getAccessiblityBounds() {
            Rectangle result = new Rectangle();

            Point loc = new Point(0, 0);
            Size s = new Size(0, 0);

            int startDrawX = 0;
            if (_icon != 0 && x != 0) {
                startDrawX = 320 - iconBitmap.Width;
            }

            try {
                loc = new Point(startDrawX, absoluteY + (absoluteHeight / 2) - (iconBitmap.Height / 2));
                s = new Size(iconBitmap.Width, iconBitmap.Height);
                rescale(ref loc, ref s);
                result = new Rectangle(NOEManager.getStaticThis().PointToScreen(loc),
                    s);
            }
            catch (System.Exception) {
            }
            return result;
        }
    }
}
