/*
 * Load empties s_dicProductNames and refills it from the file at s_path, one entry per line with a
 * non-blank name. If the file cannot be read, the error is logged and the dictionary stays empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FenvoniaCommon.Utils;

namespace FenvoniaCommon.FileHelpers
{
    // Product list of the start screen, in Data/DeviceType.txt: "name<TAB>useLogin" a line.
    public static class DeviceTypeFile
    {
        public class C_DEVICE_TYPE
        {
            public bool _useLogin;
        }

        public static string s_path = _DEF_PATH.DIR_DATA + "DeviceType.txt";
        public static Dictionary<string, C_DEVICE_TYPE> s_dicProductNames = new Dictionary<string, C_DEVICE_TYPE>();

        public static void Load()
        {
            s_dicProductNames.Clear();
            try
            {
                foreach (string line in File.ReadAllLines(s_path))
                {
                    string[] part = line.Split('\t');
                    if (part[0].Trim() == string.Empty)
                        continue;
                    // A later line with the same trimmed name replaces the earlier entry.
                    // _useLogin is true only when a second field parses as a bool that is true, in
                    // any letter case: "Pump\tTRUE" gives true, while "Pump" or "Pump\tyes" gives
                    // false.
                    s_dicProductNames[part[0].Trim()] = new C_DEVICE_TYPE { _useLogin = part.Length > 1 && bool.TryParse(part[1].Trim(), out bool b) && b };
                }
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("DeviceTypeFile/Load: " + ex.Message);
            }
        }
    }
}
