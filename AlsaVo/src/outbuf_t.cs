using System;
using System.Runtime.InteropServices;

namespace AlsaVo
{
    #region structure
    [StructLayout(LayoutKind.Sequential)]
    public struct outbuf_t
    {
        /// <summary>
        /// off follows the buf pointer at 4 in a 32-bit process, at 8 with 8-byte pointers. off,
        /// len and max cap at 65535.
        /// </summary>
        public IntPtr buf;
        public UInt16 off;
        public UInt16 len;
        public UInt16 max;
    };
    #endregion
}
