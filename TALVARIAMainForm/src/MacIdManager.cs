/*
 * Wraps three native network lookups, copying each returned UTF-16 text into a managed string.
 */
using System;
using System.Runtime.InteropServices;

namespace TALVARIAMainForm
{
    class MacIdManager
    {
        [DllImport("MiscellaneousNativeLib.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GetMacID(int sharedmode);

        /// <summary>
        /// pbx goes to native code as a null-terminated UTF-16 string, and the result is a raw
        /// pointer that the wrappers below decode.
        /// </summary>
        [DllImport("MiscellaneousNativeLib.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GetLocalIpAddress([MarshalAs(UnmanagedType.LPWStr)] string pbx);

        [DllImport("MiscellaneousNativeLib.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr GetIpAddress([MarshalAs(UnmanagedType.LPWStr)] string pbx);

        public static string realIpAddress(string pbx)
        {
            // PtrToStringUni reads up to the first null character and gives null for a zero
            // pointer.
            return Marshal.PtrToStringUni(GetIpAddress(pbx));
        }

        public static string macId(int sharedmode)
        {
            return Marshal.PtrToStringUni(GetMacID(sharedmode));
        }

        public static string localIpAddress(string pbx)
        {
            return Marshal.PtrToStringUni(GetLocalIpAddress(pbx));
        }
    }
}
