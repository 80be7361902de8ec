/*
 * Hosts a WinForms text control in a widget: a TextBox when the constructor gets an empty mask,
 * otherwise a MaskedTextBox, and that choice is fixed for the object's life. paint lays out an
 * optional icon and a label, then sets the control's bounds, scale, caret and visibility. Text
 * arrives either as code events (propagateCodeEvt filters them, onCodeEvent edits the text) or
 * through the control's KeyUp, and _value follows inputBox.Text. Entries, focus loss and arrow
 * moves go out as UaLink notifications, and focus jumps between boxes of one container become
 * repeated up or down key presses based on the container's _lastInputBoxFocused.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace AlsaVo
{
    public class NOEInputBox : NOEWidget
    {
        // Variables
        #region CONSTANTS

        public const int MAX_INPUT_BOX = 250;

        #endregion

        #region PROPERTIES

        protected bool _focus;
        protected string _label;
        public Font _labelfont;
        protected string _value;

        protected bool _password;
        private byte _size;
        private bool _inputborder;
        private byte _count;
        private string _mask;
        private bool _enable;
        public TextBoxBase inputBox;
        private string chaine_complete = "";
        private string text_before_eventkey = "";

        /// <summary>
        /// The control is hidden before it is disposed, and detached from its parent afterwards.
        /// </summary>
        public override void Dispose()
        {
            this.inputBox.Visible = false;
            this.inputBox.Hide();
            this.inputBox.Dispose();
            this.inputBox.Parent = null;
            base.Dispose();
        }
        /// <summary>
        /// TextAlign is not defined on TextBoxBase, so each case casts to the concrete control; any
        /// value other than CENTER or RIGHT aligns left.
        /// </summary>
        public override byte halign
        {
            get { return this._halign; }
            set
            {
                base.halign = value;

                switch ((int)value)
                {
                    case (int)HALIGN.CENTER:
                        {
                            if (this.inputBox is TextBox)
                            {
                                ((TextBox)this.inputBox).TextAlign = HorizontalAlignment.Center;
                            }
                            else
                            {
                                ((MaskedTextBox)this.inputBox).TextAlign = HorizontalAlignment.Center;
                            }
                            break;
                        }
                    case (int)HALIGN.RIGHT:
                        {
                            if (this.inputBox is TextBox)
                            {
                                ((TextBox)this.inputBox).TextAlign = HorizontalAlignment.Right;
                            }
                            else
                            {
                                ((MaskedTextBox)this.inputBox).TextAlign = HorizontalAlignment.Right;
                            }
                            break;
                        }

                    default:
                        {
                            if (this.inputBox is TextBox)
                            {
                                ((TextBox)this.inputBox).TextAlign = HorizontalAlignment.Left;
                            }
                            else
                            {
                                ((MaskedTextBox)this.inputBox).TextAlign = HorizontalAlignment.Left;
                            }
                            break;
                        }

                }

            }
        }
        public override bool visible
        {
            get
            {
                return _visible;
            }
            // The control follows the widget's visibility, and the current text is copied into
            // chaine_complete on every set.
            set
            {
                base.visible = value;
                this.inputBox.Visible = value;
                this.chaine_complete = this.inputBox.Text;
                if (!this._visible)
                {
                    this.inputBox.Hide();
                }
            }
        }
        public bool focus
        {
            get { return this._focus; }
            // Acts only on a change. The FOCUS_LOST notice goes out with the padded value before
            // _focus flips, and _focus is set true before inputBox.Focus, so the GotFocus handler
            // sees _focus set and sends no arrow presses.
            set
            {
                if (value != this._focus)
                {
                    if (this._focus)
                    {
                        UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_INPUTBOX_FOCUS_LOST, (short)this.objectid, 0, Encoding.UTF8.GetBytes(this.value), 0, NOEManager.context.getRoutingCode());
                    }
                    this._focus = value;
                    if (this._focus)
                    {
                        this.inputBox.Focus();
                    }
                    this.hasChanged = true;
                }
            }
        }
        public string label
        { 
            get { return this._label; }
            // getLabelFont takes both fields by ref and may rewrite the label text and choose
            // _labelfont, which paint then uses as the drawing font.
            set
            {
                this._label = value;
                this.hasChanged = true;
                NOEManager.getLabelFont(ref this._label, ref this._labelfont);
            }
        }
        public string value
        { 
            // With a mask, one '_' is appended for each position by which the control's text falls
            // short of the mask: mask "--:--", text "12" and _value "12" give "12___".
            get
            {
                string returnvalue = this._value;
                if ((this._mask.Length > 0) && (this.inputBox.Text.Length < this._mask.Length))
                {
                    for (int i = 0; i < (this._mask.Length - this.inputBox.Text.Length); i++)
                    {
                        returnvalue += "_";
                    }
                }
                return returnvalue;
            }
            // Normalises before storing: with a mask, '*' becomes a space, then trailing spaces
            // and trailing '_' are removed, so "12:3_" is stored as "12:3". The exact value
            // "__:__" is kept untrimmed and clears the control's text instead.
            set
            { 
                this._value = value;
                if (this._mask.Length > 0)
                {
                    this._value = this._value.Replace('*', ' ');
                }
                this._value = this._value.TrimEnd(new char[] 
                {
                    ' '
                });
                if (this._value != "__:__")
                {
                    this._value = this._value.TrimEnd(new char[]
                    {
                        '_'
                    });
                }
                if (this._value == "__:__")
                {
                    this.inputBox.Text = "";
                }
                else
                {
                    this.inputBox.Text = this._value;
                }
            }
        }
        public bool password
        { 
            get { return this._password; }
            set
            {
                // UseSystemPasswordChar is set on the concrete control type, and every set also
                // forces a dark grey foreground colour.
                if (this.inputBox is TextBox)
                {
                    ((TextBox)this.inputBox).UseSystemPasswordChar = value;
                }
                else
                {
                    ((MaskedTextBox)this.inputBox).UseSystemPasswordChar = value;
                }
                this.inputBox.ForeColor = Color.FromArgb(38, 38, 38);
                this._password = value;
            }
        }
        public byte size
        { 
            get { return this._size; }
            set
            {
                // Values above 100 are ignored, but hasChanged is set either way, so the widget
                // repaints.
                if ((int)value >= 0 && (int)value <= 100)
                {
                    this._size = value;
                }
                this.hasChanged = true;
            }
        }
        public bool inputborder
        { 
            get { return this._inputborder; }
            set
            {
                this._inputborder = value;
                if (value)
                {
                    this.inputBox.BorderStyle = BorderStyle.FixedSingle;
                    return;
                }
                this.inputBox.BorderStyle = BorderStyle.None;
            }
        }
        public byte count
        { 
            get { return this._count; }
            set
            {
                this._count = value;
                // A count of 0 or an active mask leaves MaxLength alone; with a mask, the mask's
                // length governs.
                if (((int)this.count != 0) & this.mask == "")
                {
                    this.inputBox.MaxLength = (int)this.count;
                }
            }
        }
        public string mask
        { 
            get { return this._mask; }
            set
            {
                // A non-empty mask caps MaxLength at its length and builds the MaskedTextBox
                // pattern by writing each _value character over a '-' at the same index.
                this._mask = value;
                if ((value.Length > 0))
                {
                    this.inputBox.MaxLength = value.Length;
                    StringBuilder pattern = new StringBuilder(this._mask);
                    if (_value.Length >= 0)
                    {
                        int j = 0;
                        for (int i = 0; i < _value.Length; i++)
                        {
                            if (_mask[i] == '-')
                            {
                                pattern[j] = _value[i];
                                // 'a' and 'A' are MaskedTextBox mask elements, so a backslash is
                                // inserted to make them literal, and j runs one ahead of i per
                                // escape. For mask "--" and value "a1" the pattern becomes "\a1".
                                if (pattern[j] == 'a' || pattern[j] == 'A')
                                {
                                    pattern.Insert(j, '\\');
                                    j++;

                                }
                            }
                            j++;
                        }
                    }
                    // Only a MaskedTextBox receives the pattern; a TextBox built for an empty mask
                    // just gets the new MaxLength.
                    if (this.inputBox is MaskedTextBox)
                    {
                        ((MaskedTextBox)this.inputBox).Mask = pattern.ToString();
                    }
                }

            }
        }
        public bool enable
        { 
            get { return this._enable; }
            set
            {
                this._enable = value;
                this.inputBox.Enabled = this._enable;
            }
        }
        #endregion
        // Methods
        #region PUBLIC METHODS
        public override void hide(Graphics g)
        {
            // The control is hidden only after a paint, but base.hide always runs.
            if (this.painted)
            {
                this.inputBox.Visible = false;
                this.inputBox.Hide();
            }
            base.hide(g);
        }
        public override void paint(Graphics g)
        {
            // The label font chosen by getLabelFont replaces _font for both measuring and drawing
            // the label.
            if (this._labelfont != null)
                this._font = this._labelfont;
            text_before_eventkey = this.inputBox.Text;
            if (visible)
            {
                if (_hasChanged || _redraw)
                {
                    ushort operation_number = 0;
                    // Layout runs left to right: x starts at absoluteX, moves 35 px for a password
                    // box, then by the icon width, then past the label.
                    int x = absoluteX + operation_number;
                    if (password)
                    {
                        x = x + 35;
                    }
                    if (this._icon != 0)
                    {
                        NOEGraphics.drawImage(g, this.iconBitmap, this.absoluteX, this.absoluteY, true);
                        x = x + this.iconBitmap.Width;
                    }
                    SizeF size = g.MeasureString(_label, _font);
                    // The label is vertically centred on the widget, and its measured size gives
                    // the rectangle used for DrawString.
                    RectangleF labelArea = new RectangleF(x, absoluteY + (absoluteHeight / 2) - (size.ToSize().Height / 2), size.ToSize().Width + 1, size.ToSize().Height);
                    System.Drawing.SolidBrush brush = NOEManager.blackBrush;
                    if (NOEManager.is_rainbow_activated())
                    {
                        brush = NOEManager.rainbowBrush;
                    }
                    else if (NOEManager.is_dark_activated())
                    {
                        brush = NOEManager.blackBrush;
                    } 
                    g.DrawString(_label, _font, brush, labelArea);
                    // The control fills the space from the label's end to 5 px short of the right
                    // edge: absoluteX 10, width 200, a password box, no icon and a 40 px label
                    // give x = 85 and width 10 + 200 - 85 - 5 = 120.
                    x = x + size.ToSize().Width;               
                        int heightInputbox = absoluteHeight;
                        int rowSizeInputbox = 0;
                        // One text row is the gap between entries 2 and 3 of the row map for the
                        // grid.
                        switch (_grid)
                    {
                        case 0: //LCD
                            rowSizeInputbox = (int)_rowMapType1[3] - (int)_rowMapType1[2];
                            break;
                        case 1: //CCD
                            rowSizeInputbox = (int)_rowMapType2[3] - (int)_rowMapType2[2];
                            break;
                    }
                    // A box taller than one row, by h or by pixel height, turns a TextBox into a
                    // vertically scrolling multiline box; a MaskedTextBox is left as it is.
                    if (h > 1 || heightInputbox / rowSizeInputbox > 1)
                    {
                        if (this.inputBox is TextBox)
                        {
                            ((TextBox)this.inputBox).Multiline = true;
                            ((TextBox)this.inputBox).ScrollBars = ScrollBars.Vertical;
                        }
                    }


                    // The control's Y follows the label rectangle unless the label measures zero
                    // height.
                    this.inputBox.SetBounds(x, size.Height == 0 ? absoluteY : (int)labelArea.Y, absoluteX + absoluteWidth - x - 5, heightInputbox);

                    SizeF scale = new SizeF(NOEScreen.SCALE_X, NOEScreen.SCALE_Y);

                    // SetBounds resets the bounds before scaling on every paint, so the screen
                    // scale factors are applied once rather than compounding.
                    this.inputBox.Scale(scale);

                    if (this.focus)
                        this.inputBox.Focus();
                    this.inputBox.Visible = true;

                    // The selection is cleared, and for a TextBox only the caret moves to the end
                    // of the text; a MaskedTextBox keeps the caret at the start.
                    this.inputBox.SelectionStart = 0;
                    this.inputBox.SelectionLength = 0;
                    if ((!(this.inputBox is MaskedTextBox)))
                    {
                        this.inputBox.SelectionStart = this.inputBox.Text.Length;
                    }

                    this.inputBox.Show();

                }
            }
            base.paint(g);
            
        }
        public override bool propagateCodeEvt(char __key)
        {
            // Only a focused, visible box handles codes. The code list is rebuilt on each call
            // from characters below 0xE100 and 0xE110, plus 0xE111 to 0xE114 when the box has more
            // than one row, before base.propagateCodeEvt runs.
            if (this.focus && this.inputBox.Visible)
            {
                this.clearCodeList();

                if((int)__key < 0xE100)
                    this.addCode2List(__key);
                    else if ((int)__key == 0xE110)
                {
                    this.addCode2List(__key);
                }
                if (this.h > 1)
                {
                    switch ((int)__key)
                    {
                        case 0xE111:
                        case 0xE112:
                        case 0xE113:
                        case 0xE114:
                            this.addCode2List(__key);
                            break;
                    }
                }
                return base.propagateCodeEvt(__key);
            }
            return false;

        }

        public override void onKeyEvent(KeyEventArgs key)
        {
            // Appends the name of the key's KeyCode while the text is shorter than the mask, or
            // always when there is no mask, then asks the parent to refresh.
            if ((mask.Length > 0 && mask.Length > this.inputBox.Text.Length) || mask.Length == 0)
            {
                this.inputBox.Text = this.inputBox.Text + key.KeyCode.ToString();
                this._value = this.inputBox.Text;
                this.hasChanged = true;
                this.inputBox.Parent.Refresh();
            }
        }
            public override void onCodeEvent(char key)
        {
            // Characters below 0xE100 edit the text: printable ones are appended while the mask
            // has room, '\b' removes the last character, and '\r' sends the value when it is not
            // empty.
            if((int) key < 0xE100)
            {
                if (key != '\r' && key != '\b')
                {
                    // When _value is exactly "__:__", a printable key is not appended; _value
                    // becomes "11" and OPCODE_EVT_INPUTBOX is sent at once, while inputBox.Text
                    // stays unchanged.
                    if (this._value == "__:__")
                    {
                        this._value = "11";
                        UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_INPUTBOX, (short)this.objectid, 0, Encoding.UTF8.GetBytes(this.value), 0, NOEManager.context.getRoutingCode());
                    }
                    else if ((this.mask.Length > 0 && this.mask.Length > this.inputBox.Text.Length) || this.mask.Length == 0)
                    {
                        this.inputBox.Text += key;
                        this._value = this.inputBox.Text;
                    }
                }
                else if (key == '\b')
                {
                    if (this.inputBox.Text.Length > 0)
                    {
                        this.inputBox.Text = this.inputBox.Text.Remove(this.inputBox.Text.Length - 1);
                        this._value = this.inputBox.Text;
                    }
                }
                else if (key == '\r' && this.value.Length > 0)
                {
                    UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_INPUTBOX, (short)this.objectid, 0, Encoding.UTF8.GetBytes(this.value), 0, NOEManager.context.getRoutingCode());
                }
            }
                else if ((int)key == 0xE110 && this.value.Length > 0)
                {
                UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_INPUTBOX, (short)this.objectid, 0, Encoding.UTF8.GetBytes(this.value), 0, NOEManager.context.getRoutingCode());
            }
        }

        #endregion

        #region PRIVATE METHODS
        protected void onInputBoxKeyEvent(System.Object sender, KeyEventArgs e)
        {
                #region TRAITEMENT KEYUP
            // KeyUp from the control: keys other than Up and Down copy the text into _value, and
            // Return sends it when it is not empty.
            if (e.KeyCode != Keys.Up && e.KeyCode != Keys.Down)
            {
                this._value = this.inputBox.Text;
                if (e.KeyCode == Keys.Return && this.value.Length > 0)
                {
                    UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_INPUTBOX, (short)this.objectid, 0, Encoding.UTF8.GetBytes(this.value), 0, NOEManager.context.getRoutingCode());
                }
            }
                else if (this.h == 1)
                {

                byte source = (byte)ResourceConstant.Source.Telephony;
                if (NOEManager.context.ownership == (int)NOEManager.ACTIVE_OWNERSHIP.ACTIVE_NAVIGATION)
                {
                    source = (byte)ResourceConstant.Source.NavigationKeyboard;
                }

                switch (e.KeyCode)
                {
                    case Keys.Up:
                        UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_KEY_PRESS, (short)this.objectid, 0, Encoding.UTF8.GetBytes(((char)0xE114).ToString()), 0, source);
                        break;
                    case Keys.Down:
                        UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_KEY_PRESS, (short)this.objectid, 0, Encoding.UTF8.GetBytes(((char)0xE113).ToString()), 0, source);
                        break;
                    default:
                        break;
                }
            }
            #endregion
        }
        protected void onInputBoxGotFocus(System.Object sender, EventArgs e)
        {
            // Runs only when the control took focus without the focus property being set. The
            // number of rows moved is the Y distance from the last focused box divided by the box
            // height: last Y 40, new Y 100 and height 20 give three 0xE113 presses. A fractional
            // row is dropped, and an equal Y sends nothing.
            if (!this._focus)
            {
                 byte source = (byte)ResourceConstant.Source.Telephony;
                if (NOEManager.context.ownership == (int)NOEManager.ACTIVE_OWNERSHIP.ACTIVE_NAVIGATION)
                {
                    source = (byte)ResourceConstant.Source.NavigationKeyboard;
                }

                char down = (char)0xE113, up = (char)0xE114;
                int newPointerPlace = this.inputBox.Bounds.Y;
                int heightInputbox = this.inputBox.Bounds.Height;
                int max = Math.Abs((newPointerPlace - this.container._lastInputBoxFocused) / heightInputbox);
                if (newPointerPlace > this.container._lastInputBoxFocused)
                {
                    for (int i = 0; i < max; i++)
                    {
                        UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_KEY_PRESS, (short)this.objectid, 0, Encoding.UTF8.GetBytes(down.ToString()), 0, source);
                    }
                } else if (newPointerPlace < this.container._lastInputBoxFocused ) {
                    for (int i = 0; i < max; i++)
                    {
                        UaLink.sendNotifAndSetTickCount(NOEManager.OPCODE_EVT_KEY_PRESS, (short)this.objectid, 0, Encoding.UTF8.GetBytes(up.ToString()), 0, source);
                    }
                }
            }
        }
        protected void onInputBoxLostFocus(System.Object sender, EventArgs e)
        {
            // Assigning through the value setter normalises the text and writes it back to the
            // control; the Y stored on the container is the reference point for the next box's
            // GotFocus.
            this.value = this.inputBox.Text;
            int newPointerPlace = 0;
            newPointerPlace= this.inputBox.Bounds.Y;
            this.container._lastInputBoxFocused = newPointerPlace;
        }
        #endregion

        #region CONSTRUCTORS / DESTRUCTOR
        public NOEInputBox(ushort __objectid, ushort __anchorid, string __mask, string __value):base(__objectid, __anchorid)
        {
            NOEManager.trace.add_trace("Into NOEInputBox constructor");
            NOEManager.trace.add_trace("ObjectID = " + __objectid.ToString());
            NOEManager.trace.add_trace("anchorID = " + __anchorid.ToString());
            // The mask given here picks the control type, and setting mask later cannot switch it.
            this._mask = __mask;
            this._value = __value;
            this.fontid = 0;  
            this._labelfont = NOEManager.fontRegular; 
            this._password = false;
            this._grid = 0;
            this._w = 0;
            this._h = 1;
            this._x = 0;
            this._y = 3;
            this._size = 0;
            this._cycling_time = 10;             //contains the cycling time of an object when it contains a "changing" property
            this._label = "";
            this._inputborder = true;
            if (_mask.Length == 0)
                this.inputBox = new TextBox();
            else
            {
                this.inputBox = new MaskedTextBox();
                (this.inputBox as MaskedTextBox).ResetOnPrompt = false;
            }
            this.inputBox.Font = this._font;
            this.inputBox.Visible = false;
            this.inputBox.Hide();

            // KeyUp, LostFocus and GotFocus drive the handlers above. The mask setter is not
            // called here, so MaxLength stays 250 until mask or count is set.
            this.inputBox.KeyUp += new KeyEventHandler(this.onInputBoxKeyEvent);
            this.inputBox.LostFocus += new EventHandler(this.onInputBoxLostFocus);
            this.inputBox.GotFocus += new EventHandler(this.onInputBoxGotFocus);
            this._focus = false;
            this.inputBox.MaxLength = NOEInputBox.MAX_INPUT_BOX;
            this._forceTopPosition = false;
            this._font = NOEManager.fontRegular;
            NOEManager.trace.add_trace("Out from NOEInputBox constructor");
        }
        #endregion

        private static log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
