namespace FenvoniaCommon
{
    // Link in use. TCP/TCP_IP and BLE/BLUETOOTH are two spellings of one link each.
    public enum EN_CONN_TYPE
    {
        SERIAL = 1,
        TCP_IP = 2,
        TCP = TCP_IP,
        USB = 3,
        BLE = 4,
        BLUETOOTH = BLE,
    }
}
