namespace FenvoniaCommon
{
    public static class _ENUM
    {
        // test_unit codes of a login-type device (as EN_UNIT_50U).
        public enum TEST_UNIT : byte
        {
            UNIT_BAC = 1,
            UNIT_G_L = 2,
            UNIT_MG_L = 3,
            UNIT_PERMILLLE = 5,
        }
    }
}
