namespace FenvoniaCommon
{
    // Packet ids the PC sends to a login-type device that E_HS does not hold.
    public enum EN_SLAVE_CMD : byte
    {
        PACKET_TODO_SYSTEM_RESET = 0x58,
    }
}
