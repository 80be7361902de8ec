using System.Windows.Forms;

namespace AlsaVo
{
    /// <summary>
    /// Keys of the PC keyboard (virtual-key codes) that the widgets register.
    /// </summary>
    public class CAPI2Keyboard
    {
        public enum Event : byte
        {
            VK_PREVIOUS = (byte)Keys.PageUp,
            VK_NEXT = (byte)Keys.PageDown,
            VK_LEFT = (byte)Keys.Left,
            VK_RIGHT = (byte)Keys.Right
        }
    }

    /// <summary>
    /// The same moves as NOE key codes (left and right arrows of the set).
    /// </summary>
    public class CAPI2SoftKeyboard
    {
        public enum Event : ushort
        {
            VK_PREVIOUS = 0xE111,
            VK_NEXT = 0xE112
        }
    }

    /// <summary>
    /// Window messages of the main window.
    /// </summary>
    public class CAPI2MMI_FRAG
    {
        public enum MSG : uint
        {
            XKEY_RIGHT_SHORT_PRESS = 0x49A
        }
    }

    /// <summary>
    /// Horizontal alignment of a widget, as NOEWidget.ALIGN_*.
    /// </summary>
    public enum HALIGN
    {
        LEFT = NOEWidget.ALIGN_LEFT,
        CENTER = NOEWidget.ALIGN_CENTER,
        RIGHT = NOEWidget.ALIGN_RIGHT
    }

    public class ResourceConstant
    {
        /// <summary>
        /// Routing code of a key event: the telephone (call server) or the navigation keys
        /// (personal services).
        /// </summary>
        public enum Source : byte
        {
            Telephony = NOEContext.NOE_DEVICE_ROUTING_CODE_CS,
            NavigationKeyboard = NOEContext.NOE_DEVICE_ROUTING_CODE_PS
        }
    }
}
