namespace FenvoniaCommon
{
    // UI settings, read from the setting file by SettingFile.Load().
    public static class _DEF_SET
    {
        public static bool s_infoDockRight = false;
        public static bool s_useFullscreen = false;
    }
}
