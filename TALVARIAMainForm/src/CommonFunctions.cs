/*
 * Converts text between managed strings and zero-terminated native buffers for interop. One helper
 * encodes a string into a newly allocated UTF-8 buffer with a trailing zero byte. The other three
 * read a native pointer up to its terminator and decode the bytes as UTF-8, ASCII or UTF-16. A
 * null string gives IntPtr.Zero, and IntPtr.Zero gives an empty string. The helpers are static and
 * share no state.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace TALVARIAMainForm 
{
    public class CommonFunctions
    {
        public static IntPtr NativeUtf8FromString(string managedString)
        {
            if (managedString == null)
            {
                return IntPtr.Zero;
            }
            else
            {
                int len = Encoding.UTF8.GetByteCount(managedString);
                // The extra byte stays 0 and ends the native string; "é" encodes to 2 bytes, so
                // the buffer is 3.
                byte[] buffer = new byte[len + 1];
                Encoding.UTF8.GetBytes(managedString, 0, managedString.Length, buffer, 0);
                // The block is unmanaged and is not freed here, so the caller must release it with
                // Marshal.FreeHGlobal.
                IntPtr nativeUtf8 = Marshal.AllocHGlobal(buffer.Length);
                Marshal.Copy(buffer, 0, nativeUtf8, buffer.Length);
                return nativeUtf8;
            }
        }

        /// <summary>
        /// Convert a native UFT-8 string to a managed string
        /// </summary>       
        /// <returns>The managed string </returns>
        public static string StringFromNativeUtf8(IntPtr nativeUtf8)
        {
            if (nativeUtf8 == IntPtr.Zero)
            {
                return "";
            }
            else
            { 
                int len = 0;
                // Counts bytes before the first zero byte, so the terminator is left out of the
                // copy and the decoded text.
                while (Marshal.ReadByte(nativeUtf8, len) != 0)
                { len++; }
                byte[] buffer = new byte[len];
                Marshal.Copy(nativeUtf8, buffer, 0, buffer.Length);

                return Encoding.UTF8.GetString(buffer);
            }
        }

        public static string StringFromNativeAscii(IntPtr nativeAscii)
        {
            if (nativeAscii == IntPtr.Zero)
            {
                return "";
            }
            else
            {
                int len = 0;
                while (Marshal.ReadByte(nativeAscii, len) != 0)
                { len++; }
                byte[] buffer = new byte[len];
                Marshal.Copy(nativeAscii, buffer, 0, buffer.Length);

                return Encoding.ASCII.GetString(buffer);
            }
        }

        public static string StringFromNativeUnicode(IntPtr nativeUnicode)
        {
            if (nativeUnicode == IntPtr.Zero)
            {
                return "";
            }
            else
            {
                int len = 0;
                // Steps through 16-bit units, so the byte offset is len * 2; the loop stops at the
                // first zero unit, not at a zero byte.
                while (Marshal.ReadInt16(nativeUnicode, len * 2) != 0)
                { len++; }
                byte[] buffer = new byte[len * 2];
                Marshal.Copy(nativeUnicode, buffer, 0, buffer.Length);

                return Encoding.Unicode.GetString(buffer);
            }
        }
    }
}
