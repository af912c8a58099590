namespace FenvoniaCommon.FileHelpers
{
    // A registered user; the user ID is the dictionary key.
    public class C_USER_INFO
    {
        public string _PW = string.Empty;
    }
}
