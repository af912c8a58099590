using System;
using System.Collections.Generic;
using System.IO;
using FenvoniaCommon.Utils;

namespace FenvoniaCommon.FileHelpers
{
    /// <summary>
    /// Event-code texts "EventCode_{code}.txt" in the data folder, same format as the language files:
    /// "0x12=Test start", and "0x0B.3=..." for the text of event 0x0B with data value 3.
    /// </summary>
    public static class EventCodeFile
    {
        static string F_Path(string _code) => _DEF_PATH.DIR_DATA + "EventCode_" + _code + ".txt";

        // Writes the built-in English texts; an existing file is kept unless _overwrite.
        public static void Save(bool _overwrite)
        {
            try
            {
                string path = F_Path(LanguageFile.CODE_EN);
                if (!_overwrite && File.Exists(path)) return;
                var pairs = new List<KeyValuePair<string, string>>();
                for (int i = 0; i < _DEF_LANG.EVENT_CODE_EN.GetLength(0); i++)
                    pairs.Add(new KeyValuePair<string, string>(_DEF_LANG.EVENT_CODE_EN[i, 0], _DEF_LANG.EVENT_CODE_EN[i, 1]));
                LanguageFile.F_WritePairs(path, pairs);
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("EventCodeFile/Save: " + ex.Message);
            }
        }

        public static void Apply(string _code)
        {
            _DEF_LANG.F_SetEventTexts(LanguageFile.F_ReadPairs(F_Path(_code)));
        }
    }
}
