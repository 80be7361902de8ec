using System;
using Microsoft.Win32;

namespace TALVARIAMainForm
{
    /// <summary>
    /// Reads string values from the registry (under Mono, its own file-based registry).
    /// </summary>
    public class RegistryWrapper
    {
        public enum ERegistryRoot { HKLM, HKCU }

        /// <summary>
        /// def when the key or the value is missing.
        /// </summary>
        public static string GetRegKeyString(ERegistryRoot root, string key, string name, string def)
        {
            RegistryKey baseKey = root == ERegistryRoot.HKLM ? Registry.LocalMachine : Registry.CurrentUser;
            using (RegistryKey k = baseKey.OpenSubKey(key.TrimEnd('\\')))
            {
                object value = k == null ? null : k.GetValue(name);
                return value == null ? def : value.ToString();
            }
        }
    }
}
