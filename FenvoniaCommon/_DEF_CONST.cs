namespace FenvoniaCommon
{
    public static class _DEF_CONST
    {
        // Boxed ints in the combo: SubConnSerial.Baudrate casts the selected item to int.
        public static readonly int[] _BAUDRATE_ARRAY = { 9600, 19200, 38400, 57600, 115200 };
        // Row-header width of a grid by the number of digits of the row number (index 2..6).
        public static readonly int[] N_GRID_ROW_HEAD_WIDTH = { 30, 30, 40, 48, 56, 64, 72 };
    }
}
