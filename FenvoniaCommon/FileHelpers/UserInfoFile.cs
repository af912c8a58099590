/*
 * Loads and saves the user table as tab-separated text. The loader returns a new dictionary keyed
 * by user ID, with the second column in _PW. The saver writes one line per entry and replaces the
 * whole file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenvoniaCommon.Utils;

namespace FenvoniaCommon.FileHelpers
{
    // Users in Data/UserInfo.txt, one "ID<TAB>password" a line. No file means no users.
    public static class UserInfoFile
    {
        public static string s_path = _DEF_PATH.DIR_DATA + "UserInfo.txt";

        public static Dictionary<string, C_USER_INFO> F_LoadUserInfoFile()
        {
            Dictionary<string, C_USER_INFO> dic = new Dictionary<string, C_USER_INFO>();
            try
            {
                if (!File.Exists(s_path))
                    return dic;
                foreach (string line in File.ReadAllLines(s_path))
                {
                    string[] part = line.Split('\t');
                    // A line is skipped if it has no tab, has a second tab, or has an empty ID. If
                    // an ID appears twice, the later line wins.
                    if (part.Length == 2 && part[0] != string.Empty)
                        dic[part[0]] = new C_USER_INFO { _PW = part[1] };
                }
            }
            catch (Exception ex)
            {
                // Users read before the failure stay in the returned dictionary.
                _SYSTEM_LOG.F_ERROR("UserInfoFile/F_LoadUserInfoFile: " + ex.Message);
            }
            return dic;
        }

        public static bool F_SaveUserInfoFile(Dictionary<string, C_USER_INFO> _dic)
        {
            try
            {
                // WriteAllLines overwrites the file. An empty dictionary leaves an empty file,
                // which loads again as no users.
                File.WriteAllLines(s_path, _dic.Select(s => s.Key + "\t" + s.Value._PW));
                return true;
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("UserInfoFile/F_SaveUserInfoFile: " + ex.Message);
                return false;
            }
        }
    }
}
