/*
 * Groups Windows CE shell and window calls (coredll, aygshell) with a few desktop user32 ones.
 * These are used to hide or restore the HHTaskBar window, gray a control's system-menu close
 * entry, and read selected text through one shared TextSelectionReader.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Web.Script.Serialization;

using AlsaVo;

namespace AlsaVo
{
    public class Utility
    {
        /// <summary>
        /// Height used when SetFullScreen puts the taskbar back across the top of the screen.
        /// </summary>
        internal static int HHTASKBARHEIGHT = 26;
        /// <summary>
        /// State flags for SHFullScreen, combined by OR; each hide flag has a matching show flag.
        /// </summary>
        internal static int SHFS_HIDETASKBAR = 0x0002;
        internal static int SHFS_SHOWTASKBAR = 0x0001;
        /// <summary>
        /// uFlags value for SetWindowPos that keeps the current Z order.
        /// </summary>
        internal static int SWP_NOZORDER = 0x0004;

        internal static int SHFS_HIDESIPBUTTON = 0x0008;
        internal static int SHFS_SHOWSIPBUTTON = 0x0004;
        internal static int SHFS_HIDESTARTICON = 0x0020;
        internal static int SHFS_SHOWSTARTICON = 0x0010;

        [DllImport("coredll.dll", SetLastError = true)]
        internal static extern bool SetForegroundWindow(IntPtr hwnd);
        
        [DllImport("coredll.dll", SetLastError = true)]
        internal static extern bool MoveWindow(IntPtr hWnd, Int32 X, Int32 Y, Int32 nWidth, Int32 nHeight, bool bRepaint); 

        [DllImport("coredll.dll", EntryPoint = "FindWindowW")]
        internal static extern IntPtr FindWindow(string strClass, string strTitle);

        [DllImport("user32.dll", SetLastError = true)]
        internal static extern IntPtr GetForegroundWindow();

        [DllImport("coredll.dll", SetLastError = true)]
        internal static extern bool GetWindowRect(IntPtr hWnd, out Rectangle rect);

        [DllImport("aygshell.dll", SetLastError = true)]
        internal static extern bool SHFullScreen(IntPtr hwndRequester, Int32 dwState);

        [DllImport("coredll.dll", SetLastError = true)]
        internal static extern bool SetWindowPos(IntPtr hwnd, IntPtr hWndInsertAfter, Int32 X, Int32 Y, Int32 cx, Int32 cy, Int32 uFlags);

        [DllImport("coredll.dll")]
        internal static extern IntPtr GetCapture();

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern bool EnableMenuItem(IntPtr hMenu, uint uIDEnableItem, uint uEnable);
        /// <summary>
        /// SC_CLOSE is the system-menu close command; MF_BYCOMMAND makes EnableMenuItem treat it as
        /// a command id rather than a position, and MF_GRAYED disables it.
        /// </summary>
        const int SC_CLOSE = 0xF060;
        const int MF_BYCOMMAND = 0x0000;
        const int MF_GRAYED = 0x0001;
        const int MF_ENABLED = 0x0000;
        const int MF_BYPOSITION = 0x400;

        /// <summary>
        /// One shared reader for all getSelectedText calls.
        /// </summary>
        public static TextSelectionReader text_reader = new TextSelectionReader();

        /// <summary>
        /// When full screen, moves the window of class "HHTaskBar" to y = screen height with zero
        /// size, which places it below the visible area; otherwise restores it at the top.
        /// </summary>
        public static void SetFullScreen(bool isFullScreen)
        {
            // FindWindow is passed a null title, so the window is matched by class name alone.
            IntPtr hwndTaskbar = Utility.FindWindow("HHTaskBar", null);

            Rectangle screenBound = Screen.PrimaryScreen.Bounds;

            // Hiding moves the taskbar to y equal to the screen height with zero size and skips
            // the repaint; restoring gives it the full width and HHTASKBARHEIGHT and repaints.
            if (isFullScreen)
                Utility.MoveWindow(hwndTaskbar, 0, screenBound.Height, 0 ,0, false);
            else
                Utility.MoveWindow(hwndTaskbar, 0, 0, screenBound.Width, HHTASKBARHEIGHT, true);
        }
        /// <summary>
        /// Grays the close entry of the system menu by command. Any exception is
        /// swallowed, and the menu is left as it was.
        /// </summary>
        public static void DisableCloseButton(System.Windows.Forms.UserControl ctrl)
        {
            try
            {
                // Accessing Handle forces the control's native window to be created if it does not
                // exist yet.
                IntPtr hMenu = GetSystemMenu(ctrl.Handle, false);
                EnableMenuItem(hMenu, SC_CLOSE, MF_BYCOMMAND | MF_GRAYED);
            }catch(Exception e)
            {
            }
        }
    
		/// <summary>
		/// Returns whatever the shared reader finds for the active control; the initial empty
		/// string is always replaced by that result.
		/// </summary>
		public static String getSelectedText()
		{
			String result = "";
		    result = text_reader.TryGetSelectedTextFromActiveControl();
		    return result;
		}
    }
}
