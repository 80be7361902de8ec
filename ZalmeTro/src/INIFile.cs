/*
 * Wraps the Win32 private-profile functions so one INI file, fixed by the path given at
 * construction, can be read and written as strings, integers or whole sections. Every call passes
 * that stored path through to kernel32. Section reads return an unmanaged buffer that a caller can
 * pass to the section writer and must free itself. ExitSystem sits alongside: it enables the
 * shutdown privilege on the current process token before asking Windows to end the session.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

namespace ZalmeTro
{
    public class IniFile
    {
        /// <summary>
        /// Every read and write targets this path; it is public, so changing it redirects later
        /// calls to another file.
        /// </summary>
        public string path;
        [DllImport("kernel32", CharSet = CharSet.Ansi)]
        public static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32", CharSet = CharSet.Ansi)]
        public static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        [DllImport("kernel32", CharSet = CharSet.Ansi)]
        public static extern int GetPrivateProfileSection(string section, IntPtr retVal, int size, string filePath);

        [DllImport("kernel32", CharSet = CharSet.Ansi)]
        public static extern int WritePrivateProfileSection(string section, IntPtr retVal, string filePath);

        [DllImport("kernel32", CharSet = CharSet.Ansi)]
        public static extern int GetPrivateProfileInt(string section, string key, int def, string filePath);
      
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool LookupPrivilegeValue(string lpSystemName, string lpName,ref LUID pluid);

        [DllImport("KERNEL32.DLL")]
        public static extern int GetCurrentProcess();

        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool OpenProcessToken(int ProcessHandle, uint DesiredAccess, ref int Tokenhandle);

        [DllImport("advapi32.dll")]
        public static extern Int32 AdjustTokenPrivileges(Int32 TokenHandle, Int32 DisableAllPrivileges, [MarshalAs(UnmanagedType.Struct)]ref TOKEN_PRIVILEGES NewState, Int32 BufferLength, Int32 PreviousState, Int32 ReturnLength);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(int hObject);

        [DllImport("user32.dll", EntryPoint = "ExitWindowsEx")]
        public static extern bool ExitWindowsEx(int flg, int rea);

        public IniFile(string INIPath)
        {
            path = INIPath;
        }

        public void IniWriteValue(string Section, string Key, string Value)
        {
            WritePrivateProfileString(Section, Key, Value, path);
        }

        public string IniReadValue(string Section, string Key, string def = "")
        {
            // Capacity matches the 255 passed as the size below, so longer values come back cut
            // short.
            StringBuilder temp = new StringBuilder(255);
            GetPrivateProfileString(Section, Key, def, temp, 255, path);
            // An empty result with a non-empty default comes back as the default; for example, a
            // key stored as "Key=" and read with def "x" returns "x".
            if (temp.Length == 0 && def.Length > 0)
            {
                temp.Append(def);
            }

            return temp.ToString();
        }

        public int IniReadIntValue(string Section, string Key, int def = 0)
        {
            // Windows parses the value and returns def when the key is absent.
            return GetPrivateProfileInt(Section, Key, def, path);
        }

        public void IniWriteIntValue(string Section, string Key, int Value)
        {
            WritePrivateProfileString(Section, Key, Value.ToString(), path);
        }

        public IntPtr iniReadSection(string Section)
        {
            // The 2048-byte buffer receives the section as null-separated key=value pairs, and
            // larger sections are cut to fit.
            IntPtr retVal = System.Runtime.InteropServices.Marshal.AllocHGlobal(2048);
            // On success the caller owns the buffer and must release it with Marshal.FreeHGlobal;
            // a zero count frees it here and yields IntPtr.Zero.
            if (GetPrivateProfileSection(Section, retVal, 2048, path) > 0)
            {
                return retVal;
            }
            else
            {
                Marshal.FreeHGlobal(retVal);
                return IntPtr.Zero;
            }
        }

        public void iniWriteSection(string section, IntPtr value)
        {
            // IntPtr.Zero from a failed section read is skipped, so a read result can be passed
            // straight in; the buffer is not freed here.
            if (value != System.IntPtr.Zero)
            {
                WritePrivateProfileSection(section, value, path);
            }
        }

        public void ExitSystem(int EWX_VALUE)
        {
            TOKEN_PRIVILEGES tkp = new TOKEN_PRIVILEGES
            {
                PriviledgeCount = 0,
                Attributes = 0
            };
            LUID pluid = new LUID
            {
                LowPart = 0,
                HighPart = 0
            };
            // The steps run in order: look up the shutdown privilege's LUID, open the process
            // token, adjust the privilege on it, and only then call ExitWindowsEx.
            LookupPrivilegeValue(null, "SeShutdownPrivilege", ref pluid);
            int i = GetCurrentProcess();
            int token = 0;
            OpenProcessToken(i, 0x28, ref token);
            // A count of 1 matches the single LUID and Attributes pair that TOKEN_PRIVILEGES holds
            // inline here.
            tkp.PriviledgeCount = 1;
            tkp.Attributes = 2;
            tkp.Luid = pluid;
            int retval = 0;
            // The managed struct's marshaled size is passed as the buffer length of the new state.
            int tkpSize = Marshal.SizeOf(tkp);
            retval = AdjustTokenPrivileges(token, 0, ref tkp, tkpSize, 0, 0);
            ExitWindowsEx(EWX_VALUE, 0);
            // The handle is closed only if OpenProcessToken set the token to a non-zero value.
            if (token != 0)
            {
                CloseHandle(token);
            }
        }

        /// <summary>
        /// Two 32-bit halves in sequential order, so the struct marshals by reference into
        /// LookupPrivilegeValue.
        /// </summary>
        public struct LUID
        {
            public UInt32 LowPart;
            public UInt32 HighPart;
        }

        /// <summary>
        /// Holds exactly one privilege inline rather than an array, which is why ExitSystem sets
        /// the count to 1.
        /// </summary>
        public struct TOKEN_PRIVILEGES
        {
            public UInt32 PriviledgeCount;
            public LUID Luid;
            public UInt32 Attributes;
        }
    }
}
