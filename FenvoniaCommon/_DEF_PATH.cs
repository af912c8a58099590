/*
 * Resolves the Data and EventLog folders under the application base directory and creates each one
 * when the class is first used.
 */
using System;
using System.IO;

namespace FenvoniaCommon
{
    public static class _DEF_PATH
    {
        public static readonly string DIR_DATA = F_Dir("Data");
        public static readonly string DIR_EVENT_LOG = F_Dir("EventLog");

        private static string F_Dir(string _name)
        {
            // Ends with a separator so callers can append a file name directly.
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _name) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
