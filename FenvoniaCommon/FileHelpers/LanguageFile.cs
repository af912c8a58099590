using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using FenvoniaCommon.Utils;

namespace FenvoniaCommon.FileHelpers
{
    /// <summary>
    /// Language files "Lang_{code}.txt" in the data folder: UTF-8, one "key=value" per line ("\n" in a value is a
    /// line break, lines starting with '#' are skipped). LANGUAGE_NAME holds the name shown in the language list.
    /// </summary>
    public static class LanguageFile
    {
        internal const string CODE_EN = "en";
        const string KEY_NAME = "LANGUAGE_NAME";

        // Display name -> language code
        public static Dictionary<string, string> s_dicNameCodePair = new Dictionary<string, string>();
        public static string s_currentLanguageName = "English";
        public static string s_currentLanguageCode = CODE_EN;

        static string F_Path(string _code) => _DEF_PATH.DIR_DATA + "Lang_" + _code + ".txt";

        // Writes the built-in English texts and lists the languages whose files are in the data folder.
        public static void Save()
        {
            s_dicNameCodePair.Clear();
            s_dicNameCodePair.Add("English", CODE_EN);
            try
            {
                var pairs = new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>(KEY_NAME, "English") };
                foreach (string[] id in _DEF_LANG.s_listAll) pairs.Add(new KeyValuePair<string, string>(id[0], id[1]));
                F_WritePairs(F_Path(CODE_EN), pairs);

                string[] files = Directory.GetFiles(_DEF_PATH.DIR_DATA, "Lang_*.txt");
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string file in files)
                {
                    string code = Path.GetFileNameWithoutExtension(file).Substring("Lang_".Length), name;
                    if (code != CODE_EN && F_ReadPairs(file).TryGetValue(KEY_NAME, out name) && !s_dicNameCodePair.ContainsKey(name))
                        s_dicNameCodePair.Add(name, code);
                }
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("LanguageFile/Save: " + ex.Message);
            }
        }

        // Loads the texts of a language; keys its file lacks keep the built-in English text.
        public static void Apply(string _code)
        {
            _DEF_LANG.s_dicText = F_ReadPairs(F_Path(_code));
        }

        //=====================================================================================
        internal static Dictionary<string, string> F_ReadPairs(string _path)
        {
            var dic = new Dictionary<string, string>();
            try
            {
                if (!File.Exists(_path)) return dic;
                foreach (string line in File.ReadAllLines(_path, Encoding.UTF8))
                {
                    int pos = line.IndexOf('=');
                    if (pos > 0 && !line.StartsWith("#"))
                        dic[line.Substring(0, pos).Trim()] = line.Substring(pos + 1).Replace("\\n", "\n");
                }
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("LanguageFile/F_ReadPairs: " + ex.Message);
            }
            return dic;
        }

        internal static void F_WritePairs(string _path, IEnumerable<KeyValuePair<string, string>> _pairs)
        {
            var sb = new StringBuilder();
            foreach (var pair in _pairs) sb.Append(pair.Key).Append('=').Append(pair.Value.Replace("\n", "\\n")).AppendLine();
            File.WriteAllText(_path, sb.ToString(), new UTF8Encoding(false));
        }
    }
}
