using System;
using System.Runtime.InteropServices;

namespace AlsaVo
{
    #region structure
    [StructLayout(LayoutKind.Explicit)]
    public struct outbuf_t
    {
        /// <summary>
        /// Offsets assume a 4-byte buf pointer. off, len and max cap at 65535.
        /// </summary>
        [FieldOffset(0)]  public IntPtr buf;
        [FieldOffset(4)]  public UInt16 off;
        [FieldOffset(6)]  public UInt16 len;
        [FieldOffset(8)]  public UInt16 max;
    };
    #endregion
}
