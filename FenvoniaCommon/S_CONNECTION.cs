namespace FenvoniaCommon
{
    // Handshake state (SerialState.s_HS_Connect): 0 = not connected.
    public enum S_CONNECTION
    {
        S_DISCONNECT = 0,
    }
}
