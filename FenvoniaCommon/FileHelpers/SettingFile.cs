/*
 * Reads true/false switches from the settings file into _DEF_SET. A missing file leaves every
 * switch at its default, and a read failure is logged rather than thrown.
 */
using System;
using System.IO;
using FenvoniaCommon.Utils;

namespace FenvoniaCommon.FileHelpers
{
    // Program settings in Data/Setting.txt, "name=true|false" a line, into _DEF_SET.
    public static class SettingFile
    {
        public static string s_path = _DEF_PATH.DIR_DATA + "Setting.txt";

        public static void Load()
        {
            try
            {
                if (!File.Exists(s_path))
                    return;
                foreach (string line in File.ReadAllLines(s_path))
                {
                    string[] part = line.Split('=');
                    // A value that holds a second '=' splits into three parts and is skipped.
                    // bool.TryParse ignores case, so "TRUE" also counts.
                    if (part.Length != 2 || !bool.TryParse(part[1].Trim(), out bool value))
                        continue;
                    // Names match case-sensitively after trimming, and any other name is ignored.
                    // If a name appears twice, the later line wins.
                    switch (part[0].Trim())
                    {
                        case "useFullscreen": _DEF_SET.s_useFullscreen = value; break;
                        case "infoDockRight": _DEF_SET.s_infoDockRight = value; break;
                    }
                }
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("SettingFile/Load: " + ex.Message);
            }
        }
    }
}
