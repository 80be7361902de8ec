/*
 * Wraps the Win32 private-profile (INI) functions around the single file path stored in path,
 * which every read and write below passes as its last argument. String, integer and whole-section
 * access call kernel32 directly. Section reads hand back unmanaged memory that the caller must
 * release. ExitSystem enables the shutdown privilege on the current process token before asking
 * Windows to exit.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace AlsaVo
{	
	public class IniFile
	{

		/// <summary>
		/// Target INI file for all reads and writes; set once by the constructor but public, so it
		/// can be changed between calls.
		/// </summary>
		public string path;

		[StructLayout(LayoutKind.Sequential)]
		public struct LUID
		{
			public uint LowPart;
			public uint HighPart; 
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct TOKEN_PRIVILEGES
		{
			/// <summary>
			/// Laid out sequentially so it matches the native TOKEN_PRIVILEGES with a single
			/// LUID_AND_ATTRIBUTES entry.
			/// </summary>
			public uint PriviledgeCount;
			public LUID Luid;
			public uint Attributes;
		}

		/* Windows API functions */
		[DllImport("kernel32")]
		public static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

		[DllImport("kernel32")]
		public static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

		[DllImport("kernel32")]
		public static extern int GetPrivateProfileSection(string section, IntPtr retVal, int size, string filePath);
		
		[DllImport("kernel32")]
		public static extern int WritePrivateProfileSection(string section, IntPtr retVal,  string filePath);

		[DllImport("kernel32")]
		public static extern int GetPrivateProfileInt(string section, string key, int def, string filePath);

		[DllImport("advapi32.dll")]
		public static extern bool LookupPrivilegeValue(string lpSystemName, string lpName, ref LUID pluid);

		[DllImport("KERNEL32.DLL")]
		public static extern int GetCurrentProcess();

		[DllImport("advapi32.dll")]
		public static extern bool OpenProcessToken(int ProcessHandle, uint DesiredAccess, ref int Tokenhandle);

		[DllImport("advapi32.dll")]
		public static extern int AdjustTokenPrivileges(int TokenHandle, int DisableAllPrivileges, [MarshalAs(UnmanagedType.Struct)] ref TOKEN_PRIVILEGES NewState, int BufferLength, int PreviousState, int ReturnLength);

		[DllImport("user32.dll")]
		public static extern bool ExitWindowsEx(int flg,int rea);

		[DllImport("kernel32.dll", SetLastError = true)]
		private static extern bool CloseHandle(int hObject);


		//contructor for setting the path of the Ini file
		public IniFile(string INIPath)
		{
			path = INIPath;
		}

		/*

		 Writing the value 

		 Section: application name
		 Key : Variable
		 Value: variable Value

		 */
		public void IniWriteValue(string Section,string Key,string Value)
		{
			WritePrivateProfileString(Section,Key,Value,this.path);
		}

		/*

		  Reading the value

		  Sections : application name
		  key : variable
		  default:

		*/

		public string IniReadValue(string Section,string Key, string def="")
		{
			StringBuilder temp = new StringBuilder(255);
			// The buffer holds at most 254 characters plus the terminator, so longer values come
			// back truncated; when the key is missing the API itself copies def into temp.
			int i = GetPrivateProfileString(Section,Key, def,temp, 255, this.path);
            // Fallback for an empty result with a non-empty default, e.g. a missing key with def
            // "abc" still yields "abc".
            if (temp.Length == 0 && def.Length > 0)
            {
                temp.Append(def);
            }
			return temp.ToString();
		}

		/*

		 Reading the value

		 Sections : application name
		 key : variable
		 default:


	   */

		public int IniReadIntValue(string Section,string Key,int def=0)
		{
			int i = GetPrivateProfileInt(Section,Key, def,this.path);
			return i;
		}

		/* writes interg value*/

		public void IniWriteIntValue(string Section,string Key,int Value)
		{
			WritePrivateProfileString(Section,Key,Value.ToString(),this.path);
		}

		/// <summary>
		/// Returns a 2048-byte HGlobal block of null-separated key=value pairs that the caller owns
		/// and must free with Marshal.FreeHGlobal, or IntPtr.Zero when the section is empty or
		/// absent.
		/// </summary>
		public IntPtr iniReadSection(string Section)
		{
			IntPtr mypcmsSectionPtr;
			// Get the pointer for AOMEL section infomation
			mypcmsSectionPtr = Marshal.AllocHGlobal(2048);
			
			int i = GetPrivateProfileSection(Section, mypcmsSectionPtr, 2048, this.path);

			// A count of zero means nothing was copied, so the block is released here rather than
			// handed out.
			if (i > 0) 
				// it is valid
				return mypcmsSectionPtr;

			Marshal.FreeHGlobal(mypcmsSectionPtr); 
			return (System.IntPtr.Zero);
		}

		public void iniWriteSection(string section, IntPtr value)
		{
			// Guards against IntPtr.Zero, so a failed iniReadSection result can be passed straight
			// back without writing anything.
			if (value != System.IntPtr.Zero)
				WritePrivateProfileSection(section, value, this.path); 
		}

		public void ExitSystem(int  EWX_VALUE)
		{
			IniFile.TOKEN_PRIVILEGES myTP = new IniFile.TOKEN_PRIVILEGES();
			IniFile.TOKEN_PRIVILEGES myPre = new IniFile.TOKEN_PRIVILEGES();
			IniFile.LUID myLuid = new IniFile.LUID();
			// Resolves the LUID of the shutdown privilege on the local system (null system name).
			LookupPrivilegeValue(null,"SeShutdownPrivilege",ref myLuid);
			int idprocess=GetCurrentProcess();	
			int j= 0;
			// 40 is 0x28, TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY; j receives the token handle and
			// stays 0 if opening fails.
			OpenProcessToken(idprocess,40,ref j);
			myTP.PriviledgeCount=1;
			// 2 is SE_PRIVILEGE_ENABLED, so the call below turns the privilege on rather than off.
			myTP.Attributes=2;
			myTP.Luid=myLuid;
			int i = Marshal.SizeOf(myTP);
			i = AdjustTokenPrivileges(j,0,ref myTP,i,0,0);
			ExitWindowsEx(EWX_VALUE,0);
			// The token handle is closed only after ExitWindowsEx has been issued, and only if one
			// was obtained.
			if (j != 0)
			{
				CloseHandle(j);
			}
		}

	}
}
