using System;
using Microsoft.Win32;

namespace ActionPoint.ActionServer.ConfigData
{
    /// <summary>
    /// The user's own switches (e.g. LogLiveEditorShutdown), kept as values under
    /// HKCU\Software\Lorvator\Connect.
    /// </summary>
    public class Settings
    {
        private const string KeyName = @"Software\Lorvator\Connect";
        private static Settings currentUser = new Settings(Registry.CurrentUser);
        private RegistryKey root;

        private Settings(RegistryKey root)
        {
            this.root = root;
        }

        public static Settings CurrentUser
        {
            get { return currentUser; }
        }

        /// <summary>A value of 1 or true (any case) is true; a missing value gives defaultValue.</summary>
        public bool GetBoolean(string name, bool defaultValue)
        {
            using (RegistryKey key = root.OpenSubKey(KeyName))
            {
                object value = key == null ? null : key.GetValue(name);
                if (value == null)
                    return defaultValue;
                string s = value.ToString();
                return s == "1" || string.Equals(s, "true", StringComparison.OrdinalIgnoreCase);
            }
        }
    }
}
