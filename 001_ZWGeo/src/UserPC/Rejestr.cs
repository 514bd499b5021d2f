using System.Collections.Generic;
using Microsoft.Win32;

namespace UserPC
{
    public static class Rejestr
    {
        /// <summary>
        /// Reads a value of HKEY_CURRENT_USER\keyPath; throws when the key or the value is missing.
        /// </summary>
        public static string Read(string keyPath, string valueName)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyPath))
            {
                object value = key?.GetValue(valueName);
                if (value == null)
                    throw new KeyNotFoundException(@"HKEY_CURRENT_USER\" + keyPath + @"\" + valueName);
                return value.ToString();
            }
        }
    }
}
