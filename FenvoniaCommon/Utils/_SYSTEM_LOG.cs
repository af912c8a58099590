using System;
using System.IO;

namespace FenvoniaCommon.Utils
{
    // Error log: one dated line per call in SystemLog.txt beside the exe.
    public static class _SYSTEM_LOG
    {
        public static readonly string s_path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SystemLog.txt");
        private static readonly object s_lock = new object();

        public static void F_ERROR(string _msg)
        {
            try
            {
                lock (s_lock)
                    File.AppendAllText(s_path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + _msg + Environment.NewLine);
            }
            catch { }
        }
    }
}
