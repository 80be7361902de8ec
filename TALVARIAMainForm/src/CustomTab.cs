using System;
using System.Windows.Forms;

namespace TALVARIAMainForm
{
    // Subclass Tab Control to get rid of border
    class CustomTab : TabControl
    {
        // Trap the message that draws the border and skip it.
        const int TCM_ADJUSTRECT = 0x1328;
        /// <summary>
        /// Answering TCM_ADJUSTRECT with 1 lets pages fill the whole control with no border; the
        /// designer still draws normally.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == TCM_ADJUSTRECT && !this.DesignMode)
                m.Result = (IntPtr)1;
            else
                base.WndProc(ref m);
        }
    }
}
