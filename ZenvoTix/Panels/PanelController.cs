namespace ZenvoTix.Panels
{
    internal static class PanelController
    {
        // Indices of SA_TEST_RESULT_TXT_50AD, as _DEF_LANG._DEF_TEST_RESULT.
        internal enum EN_TEST_RESULT : byte { Pass = 0, Fail = 1 }
    }
}
