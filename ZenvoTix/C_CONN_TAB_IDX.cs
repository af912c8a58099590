/*
 * Integer indexes 0 through 4, one per connection kind, for picking connection tabs.
 */
using System.Drawing.Printing;

namespace ZenvoTix
{
    internal class C_CONN_TAB_IDX
    {
        public const int _N_TAB_0_SERIAL = 0;
        public const int _N_TAB_1_TCP = 1;
        public const int _N_TAB_2_USB = 2;
        public const int _N_TAB_3_BLE = 3;
        public const int _N_TAB_4_COMBO = 4;
    }
}
