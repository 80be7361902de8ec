using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlsaVo
{
    /// <summary>
    /// One key of the add-on module panel: an icon and a label. A click presses the key whose
    /// number is the item's row in the panel's layout table; a right click opens its setup.
    /// </summary>
    public class KeyboardItem : Button
    {
        public KeyboardItem()
        {
            TextImageRelation = TextImageRelation.ImageBeforeText;
            ImageAlign = ContentAlignment.MiddleLeft;
            Size = new Size(AomUserControl.width_aomel, 39);
        }

        public void setMainImage(Bitmap image)
        {
            Image = image;
        }

        public void setMainLabel(string label, bool hidden)
        {
            Text = hidden ? "" : label;
        }

        public void useTheme(guiThemes theme)
        {
            BackColor = theme == guiThemes.DARK ? Color.FromArgb(45, 45, 48) : Color.White;
            ForeColor = theme == guiThemes.DARK ? Color.White : Color.Black;
        }

        public void setFontSize(int fontsize)
        {
            Font = new Font(NOEManager.POLICE_NAME, fontsize == NOEManager.FONT_LARGE ? 12f : 9f);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            TableLayoutPanel table = Parent as TableLayoutPanel;
            if (table != null && AomUserControl.getStaticThis() != null)
                AomUserControl.getStaticThis().OnKeyPressed((UInt32)table.GetRow(this));
        }

        /// <summary>
        /// A right click opens the key's setup (Aom_setup): bind the key to a program.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            TableLayoutPanel table = Parent as TableLayoutPanel;
            if (e.Button == MouseButtons.Right && table != null && AomUserControl.getStaticThis() != null)
                AomUserControl.getStaticThis().OnkeyRightPress((UInt32)table.GetRow(this));
        }
    }
}
