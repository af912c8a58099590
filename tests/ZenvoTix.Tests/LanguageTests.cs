/*
 * Checks that language and event-code files in the data directory are found, applied and then
 * undone. Each test writes a throwaway "zz" file, lets the loader pick it up and asserts the
 * lookup results. In its finally, each test deletes the file and applies English again, because
 * the applied language is process-wide static state that later tests read.
 */
using System.IO;
using FenvoniaCommon;
using FenvoniaCommon.FileHelpers;
using Xunit;

namespace ZenvoTix.Tests
{
    public class LanguageTests
    {
        [Fact]
        public void LanguageFile_AppliesSecondLanguageFromItsFile_AndEnglishAgain()
        {
            string path = _DEF_PATH.DIR_DATA + "Lang_zz.txt";
            // The file holds a literal backslash-n, which the assertion below expects to come back
            // as a real newline.
            File.WriteAllText(path, "LANGUAGE_NAME=Testish\nID_D320_CANCEL=Abbrechen\\njetzt\n");
            try
            {
                // Save writes Lang_en.txt and maps the zz file's LANGUAGE_NAME to the code "zz".
                LanguageFile.Save();
                Assert.True(File.Exists(_DEF_PATH.DIR_DATA + "Lang_en.txt"));
                Assert.Equal("zz", LanguageFile.s_dicNameCodePair["Testish"]);

                LanguageFile.Apply("zz");
                Assert.Equal("Abbrechen\njetzt", _DEF_LANG.GET_TEXT(_DEF_LANG.ID_D320_CANCEL));
                // Keys missing from the zz file still resolve, here to the English "OK".
                Assert.Equal("OK", _DEF_LANG.GET_TEXT(_DEF_LANG.ID_D310_OK));

                LanguageFile.Apply("en");
                Assert.Equal("Cancel", _DEF_LANG.GET_TEXT(_DEF_LANG.ID_D320_CANCEL));
            }
            finally { File.Delete(path); LanguageFile.Apply("en"); }
        }

        [Fact]
        public void EventText_LooksUpCodeAndDataValue_InCurrentLanguage()
        {
            string path = _DEF_PATH.DIR_DATA + "EventCode_zz.txt";
            File.WriteAllText(path, "0x12=Teststart\n");
            try
            {
                EventCodeFile.Save(true);
                EventCodeFile.Apply("en");
                Assert.Equal("Test start", _DEF_LANG.GET_EVENT_TEXT(0x12));
                Assert.Equal("Test unit set: mg/L", _DEF_LANG.GET_EVENT_TEXT(0x0B, 3));
                Assert.Equal("Sensor error 7", _DEF_LANG.GET_EVENT_TEXT(0x34, 7));
                // An unknown code gives an empty string rather than throwing.
                Assert.Equal(string.Empty, _DEF_LANG.GET_EVENT_TEXT(0xEE));

                EventCodeFile.Apply("zz");
                Assert.Equal("Teststart", _DEF_LANG.GET_EVENT_TEXT(0x12));
                Assert.Equal("Teststart", _DEF_LANG.DIC_EVENT_CODE["0x12"]);
                // 0x2D is not in the zz file, so its English text is still returned.
                Assert.Equal("Engine on", _DEF_LANG.GET_EVENT_TEXT(0x2D));
            }
            finally { File.Delete(path); EventCodeFile.Apply("en"); }
        }
    }
}
