namespace FenvoniaCommon
{
    // CRC-16/MODBUS (poly 0x8005 reflected = 0xA001, init 0xFFFF). A frame carries it high byte
    // first right after START, ID, LEN and LEN payload bytes.
    public static class _DEF_CRC
    {
        public static uint CRC16(byte[] buf, int len)
        {
            uint crc = 0xFFFF;
            for (int i = 0; i < len; i++)
            {
                crc ^= buf[i];
                for (int b = 0; b < 8; b++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
            }
            return crc;
        }

        // len is the payload length of a received frame.
        public static bool CRC16_Check(byte[] buf, byte len)
        {
            if (buf == null || buf.Length < len + 5)
                return false;
            uint crc = CRC16(buf, len + 3);
            return buf[len + 3] == (byte)(crc >> 8) && buf[len + 4] == (byte)(crc & 0xFF);
        }
    }
}
