using System.Windows.Forms;

namespace AlsaVo
{
    /// <summary>
    /// Base of the add-on module panel: a user control that scrolls its content.
    /// </summary>
    public class ScrollableControlWithScrollEvents : UserControl
    {
        public ScrollableControlWithScrollEvents()
        {
            AutoScroll = true;
        }
    }
}
