/*
 * Wraps three cdecl exports of a native library that check a password, encrypt and save one, and
 * return the saved one. Each static wrapper logs its step, then converts the native result to a
 * managed value.
 */
using System;
using System.Runtime.InteropServices;

namespace TALVARIAMainForm
{
    class GlobalSettingsPasswordManager
    {
        public static log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        [DllImport("MiscellaneousNativeLib.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 CheckPassword([MarshalAs(UnmanagedType.LPWStr)] string password);

        [DllImport("MiscellaneousNativeLib.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr ReadSavedPassword();

        [DllImport("MiscellaneousNativeLib.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern Int32 EncryptPassword([MarshalAs(UnmanagedType.LPWStr)] string password);

        public static string readSavedPassword()
        {
            log.Info("readSavedPassord");
            // Reads the pointer as a null-terminated UTF-16 string; a zero pointer yields null.
            return Marshal.PtrToStringUni(ReadSavedPassword());
        }

        public static bool checkPassword(string password)
        {
            log.Info("CheckPassword");
            // Any nonzero result, such as 1 or -1, gives true; only 0 gives false, as in
            // encryptAndSavePassword.
            return Convert.ToBoolean(CheckPassword(password));
        }

        public static bool encryptAndSavePassword(string password)
        {
            log.Info("EncryptAndSavePassword");
            return Convert.ToBoolean(EncryptPassword(password));
        }
    }
}
