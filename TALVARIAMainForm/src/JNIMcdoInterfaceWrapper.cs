/*
 * Exposes functions of a native library to managed code through P/Invoke, all with the Cdecl
 * calling convention and with string arguments passed as UTF-16 pointers. Natives that return text
 * hand back a pointer, which the public wrappers copy into a managed string with
 * Marshal.PtrToStringUni. Natives that return an int are passed through unchanged.
 * checkjava32Installed looks up a Java runtime folder in the registry and puts it at the front of
 * the process PATH, so that Windows library loading, which searches PATH, can reach it.
 */
namespace TALVARIAMainForm
{
    using System;
    using System.Runtime.InteropServices;

    internal class JNIMcdoInterfaceWrapper
    {
        /// <summary>
        /// These public externs have no managed wrapper; callers get the native int result
        /// directly.
        /// </summary>
        [DllImport("JniMcdoInterface.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int getConnectionNodeNb();
        [DllImport("JniMcdoInterface.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int attach();
        [DllImport("JniMcdoInterface.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int InitializeJVM();

        /// <summary>
        /// The private externs return a pointer to a wide string from the native side, and the
        /// matching public wrapper below turns it into a managed string.
        /// </summary>
        [DllImport("JniMcdoInterface.dll", EntryPoint = "getUserMacAddressForMarshalling", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern IntPtr getUserMacAddressForMarshalling([MarshalAs(UnmanagedType.LPWStr)] String extentionNumber, [MarshalAs(UnmanagedType.LPWStr)] String pin);

        [DllImport("JniMcdoInterface.dll", EntryPoint = "getUserDirectoryNameForMarshalling", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern IntPtr getUserDirectoryNameForMarshalling([MarshalAs(UnmanagedType.LPWStr)] String extentionNumber, [MarshalAs(UnmanagedType.LPWStr)] String pin);

        [DllImport("JniMcdoInterface.dll", EntryPoint = "getUserDirectoryFirstNameForMarshalling", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern IntPtr getUserDirectoryFirstNameForMarshalling([MarshalAs(UnmanagedType.LPWStr)] String extentionNumber, [MarshalAs(UnmanagedType.LPWStr)] String pin);

        [DllImport("JniMcdoInterface.dll", EntryPoint = "connectToPbxForMarshalling", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern int connectToPbxForMarshalling([MarshalAs(UnmanagedType.LPWStr)] String pbx);

        [DllImport("JniMcdoInterface.dll", EntryPoint = "setUserMacAddressForMarshalling", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern int setUserMacAddressForMarshalling([MarshalAs(UnmanagedType.LPWStr)] String extentionNumber, [MarshalAs(UnmanagedType.LPWStr)] String newMacAddress, [MarshalAs(UnmanagedType.LPWStr)] String pin);

        [DllImport("JniMcdoInterface.dll", EntryPoint = "getDirectoryNbFromMacForMarshalling", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern IntPtr getDirectoryNbFromMacForMarshalling([MarshalAs(UnmanagedType.LPWStr)] String mymac);

        [DllImport("JniMcdoInterface.dll", EntryPoint = "getExtentionNodeNbForMarshalling", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private static extern int getExtentionNodeNbForMarshalling([MarshalAs(UnmanagedType.LPWStr)] String extentionNumber);

        [DllImport("JniMcdoInterface.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern void releaseConnection();

        [DllImport("JniMcdoInterface.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int destroyJVM();

        [DllImport("JniMcdoInterface.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public static extern int detach();

        /// <summary>
        /// The logger is named after the declaring type, found through reflection when the static
        /// field is initialized.
        /// </summary>
        public static log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Tries the JRE registry key first and the JDK key second. It returns false when neither
        /// gives an existing folder, and on success it prepends the chosen folder to PATH.
        /// </summary>
        public static bool checkjava32Installed()
        {
            string r = @"Software\JavaSoft\Java Runtime Environment\";
            // An empty string is passed as the default, and an empty result is treated as having
            // no JRE entry.
            String ver = RegistryWrapper.GetRegKeyString(RegistryWrapper.ERegistryRoot.HKLM, r, "CurrentVersion", "");
            //java not already installed
            if(ver.Length == 0)
            {
                r = @"Software\JavaSoft\Java Development Kit\";
                ver = RegistryWrapper.GetRegKeyString(RegistryWrapper.ERegistryRoot.HKLM, r, "CurrentVersion", "");
                if (ver.Length == 0)
                {
                    log.Error("InitializeJVM checkJava32Installed  java uninstalled");
                    return false;
                }
                else
                {
                    // Appending the version gives the per-version subkey, such as
                    // Software\JavaSoft\Java Development Kit\<version>.
                    r = r + ver;
                    ver = RegistryWrapper.GetRegKeyString(RegistryWrapper.ERegistryRoot.HKLM, r, "JavaHome", "") + @"\jre\bin\client\";
                    if (!System.IO.Directory.Exists(ver))
                    {
                        ver = RegistryWrapper.GetRegKeyString(RegistryWrapper.ERegistryRoot.HKLM, r, "JavaHome", "") + @"\jre\bin\server\";
                        if (!System.IO.Directory.Exists(ver))
                        {
                            log.Error("InitializeJVM checkJava32Installed  java uninstalled");
                            return false;
                        }
                    }
                }
            }
            else
            {
                r = r + ver;
                // RuntimeLib holds the full path of the JVM library file. If that file is missing,
                // the code moves up from its folder and tries the sibling server folder. For
                // example, "...\bin\client\jvm.dll" gives "...\bin\client", then its parent
                // "...\bin", then "...\bin\server\".
                ver = RegistryWrapper.GetRegKeyString(RegistryWrapper.ERegistryRoot.HKLM, r, "RuntimeLib", "");
                if (!System.IO.File.Exists(ver))
                {
                    ver = System.IO.Directory.GetParent(System.IO.Path.GetDirectoryName(ver)).FullName + @"\server\";
                    if (!System.IO.Directory.Exists(ver))
                    {
                        log.Error("InitializeJVM checkJava32Installed  java uninstalled");
                        return false;
                    }
                }
            }

            // ver is either an existing library file path or a folder path ending in a backslash.
            // In both cases GetDirectoryName yields the folder to add to PATH.
            string new_path_env = System.IO.Path.GetDirectoryName(ver);
            string env_path = System.Environment.GetEnvironmentVariable("PATH");
            new_path_env = new_path_env + ";" + env_path;
            // The folder is prepended, so it is searched before existing PATH entries. Only this
            // process's environment changes.
            System.Environment.SetEnvironmentVariable("PATH", new_path_env);
            
            return true;
        }

        
        /// <summary>
        /// PtrToStringUni reads characters up to the first null character. It returns null if the
        /// native side returns a zero pointer.
        /// </summary>
        public static string getUserMacAddress(String extentionNumber, String pin)
        {
            var ptr = getUserMacAddressForMarshalling(extentionNumber, pin);
            return Marshal.PtrToStringUni(ptr);
        }

        public static string getUserDirectoryName(String extentionNumber, String pin)
        {
            var ptr = getUserDirectoryNameForMarshalling(extentionNumber, pin);
            return Marshal.PtrToStringUni(ptr);
        }

        public static string getUserDirectoryFirstName(String extentionNumber, String pin)
        {
            var ptr = getUserDirectoryFirstNameForMarshalling(extentionNumber, pin);
            return Marshal.PtrToStringUni(ptr);
        }

        /// <summary>
        /// The int result is the native status, returned unchanged.
        /// </summary>
        public static int connectToPbx(String pbx)
        {
            return connectToPbxForMarshalling(pbx);
        }

        /// <summary>
        /// The three strings are passed in the order extension, new MAC address, PIN, which matches
        /// the native signature.
        /// </summary>
        public static int setUserMacAddress(String extentionNumber, String newMacAddress, String pin)
        {
            return setUserMacAddressForMarshalling(extentionNumber, newMacAddress, pin);
        }

        /// <summary>
        /// This is a reverse lookup that sends a MAC address string and returns a directory number
        /// string.
        /// </summary>
        public static string getDirectoryNbFromMac(String mymac)
        {
            var ptr = getDirectoryNbFromMacForMarshalling(mymac);
            return Marshal.PtrToStringUni(ptr);
        }

        /// <summary>
        /// The public name is spelled Extension, while the native entry point keeps the spelling
        /// Extention.
        /// </summary>
        public static int getExtensionNodeNb(String extentionNumber)
        {
            return getExtentionNodeNbForMarshalling(extentionNumber);
        }

    }
}
