/*
 * Defines device link codes, whose nonzero values are distinct bits, a two-state connection
 * status, and a three-byte diagnosis action record.
 */
namespace ZenvoTix.Devices
{
    public enum CommInterface
    {
        UNKNOWN = 0,
        TCPIP = 1,
        USB = 2,
        SERIAL = 4,
        BLE = 8,
    }
    public enum CommStatus
    {
        DISCONNECTED,
        CONNECTED
    }
}

namespace ZenvoTix
{
    /* Diagnosis in 50U */
    unsafe struct DIAGNOSIS_ACT_T
    {
        internal byte Enable;
        internal byte CB_Buzzer;
        internal byte CB_Relay;
    }
}
