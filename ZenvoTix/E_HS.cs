namespace ZenvoTix
{
    // Packet ids of the login-type device frames (SerialManager): start byte, device replies and PC packets.
    public enum E_HS : byte
    {
        COMMAND_START = 0x02,
        COMMAND_FIRST = 0x20,
        COMMAND_21 = 0x21,
        COMMAND_22 = 0x22,
        COMMAND_PACKET = 0x42,
        COMMAND_OPTION_READ = 0x43,
        COMMAND_TE_INFO = 0x46,
        COMMAND_TE_ID = 0x47,
        COMMAND_G_SENSOR_READ = 0x49,
        COMMAND_CONFIG_WRITE = 0x51,
        COMMAND_SERVICE_WRITE = 0x56,
        COMMAND_DIAG_READ = 0x5E,
    }
}
