using System;
using System.Collections.Generic;
using System.IO;
using FenvoniaCommon.Utils;

namespace FenvoniaCommon.FileHelpers
{
    /// <summary>
    /// Combo-box lists "ComboList_{code}.txt" in the data folder, same format as the language files,
    /// items separated by '|': "COMBO_LIST_G_SENSOR=Off|Low|Middle|High".
    /// </summary>
    public static class ComboListFile
    {
        static string F_Path(string _code) => _DEF_PATH.DIR_DATA + "ComboList_" + _code + ".txt";

        // Writes the built-in English lists; an existing file is kept unless _overwrite.
        public static void Save(bool _overwrite)
        {
            try
            {
                string path = F_Path(LanguageFile.CODE_EN);
                if (!_overwrite && File.Exists(path)) return;
                var pairs = new List<KeyValuePair<string, string>>();
                foreach (var item in _DEF_LANG.s_dicComboEN) pairs.Add(new KeyValuePair<string, string>(item.Key, string.Join("|", item.Value)));
                LanguageFile.F_WritePairs(path, pairs);
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("ComboListFile/Save: " + ex.Message);
            }
        }

        // Refills every list from the language's file; a list the file lacks gets its English items.
        public static void Apply(string _code)
        {
            Dictionary<string, string> dic = LanguageFile.F_ReadPairs(F_Path(_code));
            foreach (var item in _DEF_LANG.s_dicCombo)
            {
                string line;
                item.Value.Clear();
                item.Value.AddRange(dic.TryGetValue(item.Key, out line) ? line.Split('|') : _DEF_LANG.s_dicComboEN[item.Key]);
            }
        }
    }
}
