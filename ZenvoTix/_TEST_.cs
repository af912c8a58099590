/*
 * On first use of the class, collects data-folder paths containing "sample0"; also reports a
 * serial connection when the shared flag equals 1.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ZenvoTix
{
    internal class _TEST_
    {
        internal static List<string> SAMPLE_IMAGE_RAW = new List<string>();
        static _TEST_()
        {
            // Match runs on the full path GetFiles returns, not only the file name.
            string _textFilter = "sample0";
            string[] _getFiles = Directory.GetFiles(FenvoniaCommon._DEF_PATH.DIR_DATA);
            if (_getFiles != null)
                foreach (string _name in _getFiles)
                    if (_name.Contains(_textFilter))
                        SAMPLE_IMAGE_RAW.Add(_name);
        }
        internal static bool P_CONNECTED_SERIAL
        {
            get { return (SerialState.s_HS_Connect == 1); }
        }

    }
}
