namespace FenvoniaCommon.Utils
{
    public static class _CommonFX
    {
        // True when the text is not empty and holds only the digits 0-9.
        public static bool F_StringIsDigit(string _str)
        {
            if (string.IsNullOrEmpty(_str))
                return false;
            foreach (char c in _str)
                if (c < '0' || c > '9')
                    return false;
            return true;
        }
    }
}
