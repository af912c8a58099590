/*
 * Keeps two on/off flags and two names as string values under one current-user registry key. Each
 * call reads or writes the registry directly, with no caching. On errors, reads return empty text
 * and writes do nothing; both are logged.
 */
using System;
using Microsoft.Win32;

namespace FenvoniaCommon.Utils
{
    // Remembered login ID and product name, kept under HKCU\Software\ZenvoTix.
    public static class RegistryUtil
    {
        private const string KEY = @"Software\ZenvoTix";

        /// <summary>
        /// Only the exact text "True", as bool.ToString writes it, reads as on. A missing or
        /// differently cased value reads as off.
        /// </summary>
        public static bool F_GetRememberUserID() { return F_Get("RememberUserID") == bool.TrueString; }
        public static void F_SetRememberUserID(bool _on) { F_Set("RememberUserID", _on.ToString()); }
        public static string F_GetUserName() { return F_Get("UserName"); }
        public static void F_SetUserName(string _name) { F_Set("UserName", _name); }
        public static bool GetRememberProductName() { return F_Get("RememberProductName") == bool.TrueString; }
        public static void SetRememberProductName(bool _on) { F_Set("RememberProductName", _on.ToString()); }
        public static string GetProductName() { return F_Get("ProductName"); }
        public static void SetProductName(string _name) { F_Set("ProductName", _name); }

        private static string F_Get(string _name)
        {
            try
            {
                // OpenSubKey gives null when the key does not exist yet, and 'as string' gives
                // null for a value that is not a string. Both cases end as an empty string.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KEY))
                    return key?.GetValue(_name) as string ?? string.Empty;
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("RegistryUtil/Get: " + ex.Message);
                return string.Empty;
            }
        }

        private static void F_Set(string _name, string _value)
        {
            try
            {
                // CreateSubKey opens the key for writing and creates it on first use. A null value
                // is stored as an empty string.
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KEY))
                    key.SetValue(_name, _value ?? string.Empty);
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("RegistryUtil/Set: " + ex.Message);
            }
        }
    }
}
