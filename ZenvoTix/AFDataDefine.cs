/*
 * Defines bit-flag and numbered enumerations for error, option, edition, calibration type, result
 * and step values, plus packed structs for calibration mode, calibration data and time. Each
 * struct uses sequential layout with Pack = 1, so its fields sit in declaration order with no
 * padding bytes. That fixes each struct's marshalled size and the offset of every field.
 */
namespace ZenvoTix
{
    /// <summary>
    /// Each value is a single bit, so several errors can be OR-ed into one value: TEMPER | PRESSURE
    /// = 0x02 | 0x08 = 0x0A. The enum has no Flags attribute, so ToString on such a combined value
    /// gives the number 10, not the names.
    /// </summary>
    internal enum CMD_ERR_D0_ENUM
    {
        CMD_ERROR_NONE = 0x00,
        CMD_ERROR_SOL = 0x01,
        CMD_ERROR_TEMPER = 0x02,
        CMD_ERROR_HEATER = 0x04,
        CMD_ERROR_PRESSURE = 0x08,
        CMD_ERROR_DATE = 0x10,
    };

    /// <summary>
    /// Six one-bit options from 0x01 to 0x20 can be combined the same way; the null option is 0,
    /// with no bits set.
    /// </summary>
    internal enum CMD_RENBERA_OPTION_ENUM
    {
        RENBERA_OPTION_NULL = 0x00,
        RENBERA_DRIVER_CHANGE = 0x01,
        RENBERA_DOOR_TRIGGER = 0x02,
        RENBERA_MOTOR_CYCLE = 0x04,
        RENBERA_PART1 = 0x08,
        RENBERA_ALRAM_RELAY = 0x10,
        RENBERA_ADD_OVERRIDE = 0x20,
    };

    internal enum CMD_OEM_VERSION_ENUM
    {
        OEM_EN_VERSION = 0x00,
        OEM_SWEDEN_VERSION = 0x01,
    };


    internal enum CAL_TYPE_ENUM
    {       
        ENUM_CAL_WET = 0,
        ENUM_CAL_DRY = 1,
        ENUM_CAL_CHECK = 2,
    };


    internal enum CAL_RESULT_ENUM
    {
        ENUM_CAL_NONE = 0,
        ENUM_CAL_SUCCESS = 1,
        ENUM_CAL_FAIL = 2,        
    };


    /// <summary>
    /// Numbered states alternate with the intervals between them from 0 to 4, and 5 marks the end.
    /// </summary>
    internal enum CAL_STATE_ENUM
    {
        CAL_FIRST_STATE_ENUM = 0,
        CAL_FIRST_SECOND_INTERVAL_ENUM = 1,
        CAL_SECOND_STATE_ENUM = 2,
        CAL_SECOND_THIRD_INTERVAL_ENUM = 3,
        CAL_THIRD_STATE_ENUM = 4,
        CAL_STATE_END_ENUM = 5,
    };


    /// <summary>
    /// Packing makes this struct 3 bytes: Cal_Mode at offset 0 and hpa at offset 1, with no
    /// alignment byte between them.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    internal struct CAL_MODE_T
    {
        internal byte Cal_Mode;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)]
        internal ushort hpa;

    };


    /// <summary>
    /// Packed size is 47 bytes: ten ushorts (20), one short (2), five bytes (5), two more ushorts
    /// (4) and four floats (16). Axis_70 therefore starts at the odd offset 27.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    internal struct CAL_DATA_T
    {
        /// <summary>
        /// A MarshalAs attribute applies only to the field right after it; the fields that follow
        /// use the default marshalling for their type.
        /// </summary>
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U2)]
        internal ushort low_80T_A;
        internal ushort high_80T_A;
        internal ushort low_90T_A;
        internal ushort high_90T_A;
        internal ushort pcb_temper;
        internal ushort tfc;
        internal ushort Peak;
        internal ushort Time_90T;
        internal ushort Time_80T;
        internal ushort Check_Density;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.I2)]
        internal short Margin_Center;
        internal byte Cal_year;
        internal byte Cal_month;
        internal byte Cal_day;
        internal byte Cal_hour;
        internal byte Cal_minute;
        internal ushort Axis_70;
        internal ushort Axis_25;
        [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.R4)]
        internal float High_X1;
        internal float High_X2;
        internal float Low_X1;
        internal float Low_X2;
    };


    /// <summary>
    /// Five one-byte fields make a 5-byte struct, so year holds 0 to 255 only.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Pack = 1)]
    internal struct CAL_SER_TIME_T
    {
        internal byte year;
        internal byte month;
        internal byte day;
        internal byte hour;
        internal byte min;
    };
}
