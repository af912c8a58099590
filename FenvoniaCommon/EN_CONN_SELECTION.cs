namespace FenvoniaCommon
{
    // Tab index of the connection page (as C_CONN_TAB_IDX).
    public enum EN_CONN_SELECTION
    {
        SERIAL = 0,
        TCPIP = 1,
        USB = 2,
        BLE = 3,
        SIMULATOR = 4,
    }
}
