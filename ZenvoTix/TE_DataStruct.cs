/*
 * Declares the fixed-layout records and code enums used to move device data between raw bytes and
 * named fields. Most structs use sequential layout with Pack = 1, so marshaling lays fields end to
 * end with no padding and each field sits at the sum of the sizes before it. Changing the order or
 * type of any field therefore shifts every later offset. Multi-byte fields marshal in the host's
 * native byte order. A few structs hold managed types such as DateTime, string or Bitmap and serve
 * as decoded in-memory values rather than byte images.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace ZenvoTix
{
    /// <summary>
    /// These code enums keep the default int underlying type, so casting a received byte to one
    /// succeeds even for a value with no named member.
    /// </summary>
    internal enum DUT_TYPE_ENUM { ENUM_DUT_NONE = 0, ENUM_DUT_CONTROLBOX = 1, ENUM_DUT_HANDSET = 2 }
    internal enum PART_TYPE_ENUM { ENUM_PART_NONE = 0, ENUM_PART_1 = 1, ENUM_PART_2 = 2 }
    internal enum DLG_ENUM
    {
        DLG_NONE_ENUM = 0,
        DLG_SOFTWARE_CHANGE_ENUM = 1,
        DLG_MAIN_PART1_ENUM = 2,
        DLG_MAIN_PART2_ENUM = 3,
        DLG_MASTER_VIEW_ENUM = 4
    }

    /* Diagnosis in 50U */
    [StructLayout(LayoutKind.Sequential, Pack = 1)] // align 1 byte
    unsafe struct TE_DATE_T
    {
        /// <summary>
        /// Six one-byte fields make this record 6 bytes, and it is embedded inline as bytes 3 to 8
        /// of DIAGNOSIS_READ_T.
        /// </summary>
        internal byte year;
        internal byte month;
        internal byte day;
        internal byte hour;
        internal byte minute;
        internal byte second;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)] // align 1 byte
    unsafe struct RESPONSE_STATUS_T
    {
        /// <summary>
        /// The record is 14 bytes in all, with the timestamp bytes year through second at offsets 2
        /// to 7.
        /// </summary>
        internal byte working_status;
        internal byte error;
        internal byte year;
        internal byte month;
        internal byte day;
        internal byte hour;
        internal byte minute;
        internal byte second;
        /// <summary>
        /// The value 3 is the combination 1 | 2, so this byte can be read as two bit flags.
        /// </summary>
        internal byte start_without_approved; //!< Start without approved deternmination information(0 = None, 1 = Capacitor voltage, 2 = GPS, 3 = both)
        internal byte no_power;
        internal byte vBat;
        internal byte g_sensor_data;
        internal byte memory_usage;
        internal byte Renbera_Option;
    }


    [StructLayout(LayoutKind.Sequential, Pack = 1)] // align 1 byte
    unsafe struct CMD_VALUE_T
    {
        /// <summary>
        /// The record is 6 bytes, and each field is one raw byte in the range 0 to 255.
        /// </summary>
        internal byte density_1;
        internal byte density_2;
        internal byte use_count_1;
        internal byte use_count_2;
        internal byte working_mode;
        internal byte alram_status;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)] // align 1 byte
    unsafe struct CMD_STATUS_T
    {
        /// <summary>
        /// The record is 14 bytes, and the three trailing empty_ bytes pad it out to that length,
        /// so the field order must be kept for every offset to stay correct.
        /// </summary>
        internal byte working_status;       //!< Work status.
        internal byte working_mode;         //!< Work mode.
        internal byte working_lock;         //!< Device lock, malfunction and warning status.
        internal byte control_command;      //!< Control operations such as ending operation.
        internal byte warning_alram;        //!< Density warning and alarm discrimination.
        internal byte bat_voltage;          //!< Battery level value.
        internal byte temper;               //!< CB-Temper. L : Low, H : High
        internal byte retest_refuse;        //!< Retest_Refuse information
        internal byte retest_fail;          //!< Retest Fail informatino:
        internal byte start_fail;           //!< Starter test fail information. 
        internal byte renbera_option;       //!< Renbera configuration (100 = On, 1 = Off)
        internal byte empty_D11;
        internal byte empty_D12;
        internal byte empty_D13;
    }
    /// <summary>
    /// Values run 0 to 3 in declaration order, so DISCONNECTED is also the default of an
    /// uninitialized field.
    /// </summary>
    internal enum EN_CONN_STATE
    {
        DISCONNECTED,
        CONNECTING,
        CONNECTED,
        DISCONNECTING
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)] // align 1 byte
    unsafe struct TE_INFO_T
    {
        /// <summary>
        /// The record is 9 bytes, and the calibration timestamp occupies offsets 2 to 6 with no
        /// seconds byte.
        /// </summary>
        internal byte FW_Ver_1;        //!< Minor version of Firmware. (0 ~ A)
        internal byte FW_Ver_2;        //!< Minor version of Firmware. (0 ~ 9)
        internal byte CAL_Time_year;
        internal byte CAL_Time_month;
        internal byte CAL_Time_day;
        internal byte CAL_Time_hour;
        internal byte CAL_Time_minute;
        internal byte empty_D7;
        internal byte empty_D8;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)] // align 1 byte
    unsafe struct TE_OPTION_T
    {
        /// <summary>
        /// The record is 10 bytes: six single-byte options at offsets 0 to 5, then cal_fix_date at
        /// 6 to 7 and service_fix_date at 8 to 9.
        /// </summary>
        internal byte test_unit;
        internal byte test_mode;
        internal byte data_sync;
        internal byte warning_density;  //!< BAC. 0.20 ~ 0.80
        internal byte alarm_density;    //!< BAC. 0.20 ~ 0.80
        internal byte blow_amount;
        [MarshalAs(UnmanagedType.U2)]
        internal UInt16 cal_fix_date;
        /// <summary>
        /// The MarshalAs on cal_fix_date applies only to that field, but this UInt16 still marshals
        /// as two bytes by default.
        /// </summary>
        internal UInt16 service_fix_date;
        /// <summary>
        /// Const members are compile-time values and take no space in the marshaled layout.
        /// </summary>
        internal const byte UNIT_GLP = 1, UNIT_gL = 3, UNIT_BPM = 4, UNIT_gdL = 5; // test_unit codes (EN_UNIT_50U)
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)] // align 1 byte
    unsafe struct TE_SERVICE_T
    {
        /// <summary>
        /// The record is 13 bytes. Override_fix_H lands at the odd offset 7, which Pack = 1
        /// permits, and the four PIN bytes follow at 9 to 12.
        /// </summary>
        internal byte service_start_year;
        internal byte service_start_month;
        internal byte service_start_day;
        internal byte service_start_hour;
        internal byte service_start_minute;
        internal byte Time_Set;
        internal byte On_Off;
        [MarshalAs(UnmanagedType.U2)]
        internal UInt16 Override_fix_H;    /* 80% */     /* 한도혈중알코올농도 */
        internal byte Pin_Code_1;
        internal byte Pin_Code_2;
        internal byte Pin_Code_3;
        internal byte Pin_Code_4;    // Pin code(Optional)
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)] // align 1 byte
    unsafe struct TE_ID_T
    {
        /// <summary>
        /// The record is 19 bytes: three header bytes, handset ID bytes at offsets 3 to 10 and
        /// control box ID bytes at 11 to 18. The const below adds nothing to that size.
        /// </summary>
        internal byte SET_Change;
        internal byte Part_type_f;
        internal byte whoami;
        internal byte HS_ID_1;
        internal byte HS_ID_2;
        internal byte HS_ID_3;
        internal byte HS_ID_4;
        internal byte HS_ID_5;
        internal byte HS_ID_6;
        internal byte HS_ID_7;
        internal byte HS_ID_8;
        internal byte CB_ID_1;
        internal byte CB_ID_2;
        internal byte CB_ID_3;
        internal byte CB_ID_4;
        internal byte CB_ID_5;
        internal byte CB_ID_6;
        internal byte CB_ID_7;
        internal byte CB_ID_8;
        internal const byte PART_NBPM = 1; // Part_type_f of part 1
    }
    internal enum EN_UNIT_50U
    {
        /// <summary>
        /// No member is declared for 4, so casting a received 4 yields an unnamed value.
        /// </summary>
        _01_BAC = 1,
        _02_G_L = 2,
        _03_MG_L = 3,
        _05_PERMIL = 5,
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)] // align 1 byte
    unsafe struct TE_CONFIG_DATA_T
    {
        /// <summary>
        /// The record is 19 bytes. The single-byte settings fill offsets 0 to 7, start_period and
        /// restart_period take 8 to 11, and the remaining single bytes run from 12 to 18, ending
        /// with renbera_option.
        /// </summary>
        internal byte data_storage; /* on / off */
        internal byte retest_min;
        internal byte retest_max;
        internal byte multi_restest_min;
        internal byte multi_restest_max;
        internal byte first_blocking_time; /* Miute */
        internal byte second_blocking_time;
        internal byte early_service_recall;
        [MarshalAs(UnmanagedType.U2)]
        internal UInt16 start_period; /* Day */
        /// <summary>
        /// Marshals as two bytes without its own attribute, like every unannotated UInt16 in these
        /// records.
        /// </summary>
        internal UInt16 restart_period;

        internal byte lock_out; /* 0 ~ 200*/
        internal byte lock_out_warning; /* 50 ~ 200 */

        internal byte circumvention_mode; /* on / off*/

        /* version 1.0.4 */
        internal byte set_change;

        /* version 1.0.6 */
        internal byte early_service_reset; // on / off

        internal byte OEM_Version; // 2022-09-20 Added.

        /* version 1.0.8 */
        internal byte renbera_option; // on / off
    }

    enum EN_UNIT_50AD
    {
        /// <summary>
        /// Codes run 0 to 4 without gaps, so 0 is both a named unit and the default value.
        /// </summary>
        _00_UG_L = 0, // 00
        _01_MG_L = 1, // 01
        _02_PROMILE_G_L = 2, // 02
        _03_MG_100ML = 3, // 03
        _04_BAC = 4, // 04
    }

    unsafe struct TE_100X_TEST_LOG_T
    {
        /// <summary>
        /// No StructLayout is given and the fields use int, bool and DateTime, so this holds one
        /// decoded test entry in memory rather than a fixed byte image.
        /// </summary>
        internal Int32 TestNumber;
        internal Int32 Density;
        internal Int32 Temperature;
        internal bool IsPassive;
        internal DateTime Datetime;
        internal Int32 WarnLevel;
        internal Int32 BatteryLevel;
    }

    /// <summary>
    /// Members take implicit values counted from 0, so the digits in the names are not the values:
    /// _MENU_04_RESET_SOFTWARE is 3, _ICON_11_REGISTER is 4, _ICON_18LOGOUT is 11 and
    /// _ICON_22_TEST_LOG is 14. Inserting a member renumbers every one after it.
    /// </summary>
    enum EN_KEY_MENU
    {
        /* Menu */
        _MENU_01_START,
        _MENU_02_LOGIN,
        _MENU_03_CONNECTION,
        _MENU_04_RESET_SOFTWARE,

        /* Icon */
        _ICON_11_REGISTER,
        _ICON_12_DIAGNOSTIC,
        _ICON_13_CALIBRATION,
        _ICON_14_PAIRING,
        _ICON_15_SETTINGS,
        _ICON_16_EVENT_LOG,
        _ICON_17_FIRMWARE,
        _ICON_18LOGOUT,

        /* Dialog Icon */
        _SUB_GOOGLE_MAP,
        _ICON_21_CONFIG,
        _ICON_22_TEST_LOG,
    }

    struct ST_EVENT_LOG_VALUE
    {
        /// <summary>
        /// The string and Bitmap fields are references, so copying this struct copies the
        /// references and not the text or image behind them.
        /// </summary>
        internal DateTime _date;
        internal byte _eventCode;
        internal string _eventDiscript;
        internal float _latitude;
        internal float _longitude;
        internal Bitmap _image;
    }


    [StructLayout(LayoutKind.Sequential, Pack = 1)] // align 1 byte
    unsafe struct TE_AD_TEST_LOG_T
    {
        /// <summary>
        /// The record is 21 bytes: test number at 0 to 1, date and time at 2 to 7, Test_Type at 8,
        /// Test_Result at 9 to 10, Alarm_Limit at 11 to 12, latitude at 13 to 16 and longitude at
        /// 17 to 20.
        /// </summary>
        [MarshalAs(UnmanagedType.U2)]
        internal UInt16 Test_Number;
        internal byte Test_Date_Year;
        internal byte Test_Date_Month;
        internal byte Test_Date_Day;
        internal byte Test_Date_Hour;
        internal byte Test_Date_Minute;
        internal byte Test_Date_Second;
        internal byte Test_Type;
        [MarshalAs(UnmanagedType.U2)]
        internal UInt16 Test_Result;
        [MarshalAs(UnmanagedType.U2)]
        internal UInt16 Alarm_Limit;

        [MarshalAs(UnmanagedType.R4)]
        internal float GPS1_latitude;
        /// <summary>
        /// Marshals as a 4-byte float by default, the same as the explicit R4 on latitude.
        /// </summary>
        internal float GPS2_longitude;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)] // align 1 byte
    unsafe struct TE_AD_CURRENT_DATE_TIME_T
    {
        /// <summary>
        /// This record has the same 6-byte shape as TE_DATE_T.
        /// </summary>
        internal byte Now_Date_Year;
        internal byte Now_Date_Month;
        internal byte Now_Date_Day;
        internal byte Now_Date_Hour;
        internal byte Now_Date_Minute;
        internal byte Now_Date_Second;
    }

    /* 반드시 8바이트 정렬이 요구됨! */
    [StructLayout(LayoutKind.Sequential, Pack = 1)] // align 1 byte
    unsafe struct TE_AD_DEVICE_INFO1_T
    {
        /// <summary>
        /// When marshaled, the array is copied inline as exactly 8 bytes, so the record is 14 bytes
        /// with the calibration date at offsets 8 to 13. The marshaler rejects an array whose
        /// length is not 8 when writing the record out.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        internal byte[] Serial_Number;
        internal byte CAL_Date_Year;
        internal byte CAL_Date_Month;
        internal byte CAL_Date_Day;
        internal byte CAL_Date_Hour;
        internal byte CAL_Date_Minute;
        internal byte CAL_Date_Second;
    }
    /* 반드시 12바이트 정렬이 요구됨! */
    [StructLayout(LayoutKind.Sequential, Pack = 1)] // align 1 byte
    unsafe struct TE_AD_DEVICE_INFO2_T
    {
        /// <summary>
        /// The record is 18 bytes: model name at 0 to 7, Alarm_Limit at 8, BBR at 9,
        /// Measurement_Unit at 10, the two-byte FW_Ver_1 array at 11 to 12, FW_Ver_2 at 13, and the
        /// two test counters at 14 to 15 and 16 to 17.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        internal byte[] Model_Name;
        internal byte Alarm_Limit;
        internal byte BBR;
        internal byte Measurement_Unit;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        internal byte[] FW_Ver_1;
        internal byte FW_Ver_2;
        [MarshalAs(UnmanagedType.U2)]
        internal UInt16 Total_Num_Test_Mouthpiece;
        [MarshalAs(UnmanagedType.U2)]
        internal UInt16 Total_Num_Test_Funnel;
    }

    /* internal structure */
    [StructLayout(LayoutKind.Sequential, Pack = 1)] // align 1 byte
    unsafe struct DIAGNOSIS_READ_T
    {
        /// <summary>
        /// The record is 24 bytes. Date_t is embedded by value as 6 bytes at offsets 3 to 8, so
        /// GSensorData starts at 9 and the six trailing counters occupy 18 to 23.
        /// </summary>
        internal byte WhoAmi;
        [MarshalAs(UnmanagedType.U2)]
        internal UInt16 CB_Vat;
        internal TE_DATE_T Date_t;
        internal UInt16 GSensorData;
        internal byte Read_ACC;
        internal byte Read_Tacho;
        internal byte Read_Em_Port;
        internal UInt16 CB_Temper;
        internal UInt16 HS_Vat;
        internal byte Retest_Refuse;    // Blocking count. 0 ~ 
        internal byte Retest_Fail;      // Fail count. 0 ~ 5
        internal byte Starter_Test_Fail;		/* Starter Test Fail Count */
        internal byte StartWithoutApproved;	/* Start without approved */
        internal byte NoPower;			        /* Motor off */
        internal byte Memory_Usage;		        /* Memory Usage */
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)] // align 1 byte
    unsafe struct G_SENSOR_T
    {
        /// <summary>
        /// The record is 5 bytes, with Level at offsets 1 to 2.
        /// </summary>
        internal byte Sensitivity;
        [MarshalAs(UnmanagedType.U2)]
        internal UInt16 Level;
        internal byte Check_Count;
        internal byte Check_Time;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    unsafe struct LOG_READ_T
    {
        /// <summary>
        /// The record is 5 bytes: a one-byte selector followed by a 4-byte start address at offsets
        /// 1 to 4, so addresses up to 4294967295 fit.
        /// </summary>
        internal byte Data_Sel;
        [MarshalAs(UnmanagedType.U4)]
        internal UInt32 Start_addr;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)] // align 1 byte
    unsafe struct LOG_HEADER_T
    {
        /// <summary>
        /// The two IDs take offsets 0 to 15. Ser_Time starts at 16 and Ser_Period follows it
        /// directly, so Ser_Period's offset depends on the size of CAL_SER_TIME_T.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        internal byte[] HandSet_ID;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        internal byte[] Control_ID;
        internal CAL_SER_TIME_T Ser_Time;
        [MarshalAs(UnmanagedType.U2)]
        internal UInt16 Ser_Period;
    }

    /// <summary>
    /// No StructLayout is given, but a C# struct defaults to sequential layout and six single bytes
    /// need no padding, so this record also spans 6 bytes.
    /// </summary>
    internal struct TIME_T
    {
        internal byte year;
        internal byte month;
        internal byte day;
        internal byte hour;
        internal byte minute;
        internal byte second;
    }
    
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    unsafe struct EEPROM_DATA_T
    {
        /// <summary>
        /// The record is 28 bytes: fourteen UInt16 values back to back, each at an even offset from
        /// 0 to 26.
        /// </summary>
        [MarshalAs(UnmanagedType.U2)]
        internal UInt16 test_Cnt;
        internal UInt16 before_ad6;           //ºÎÁ¤È®¼º Lock รบ·ù ÀüAD6°ª
        internal UInt16 A_80T;                //»ó¼öÄ«¿îÆ® 80%¼öÄ¡ EEPROMÀúÀåA
        internal UInt16 peak;                 //1st inteval Peakvalue
        internal UInt16 Time80T;              //80% ÀÌ»óÀ¯Áöµµ´Þ¼º½Ã°£
        internal UInt16 off1;                 //offset 1
        internal UInt16 off2;                 //offset 2
        /* 20130410 add */
        internal UInt16 Temper_Natural;       //temper val
        internal UInt16 Temper_Fuel_Cell;	    //temper val
        internal UInt16 Density_80T;          //»ó¼öÄ«¿îÆ® 80T
        internal UInt16 A_90T;                //»ó¼öÄ«¿îÆ® 90T ¼öÄ¡ EEPROMÀúÀåC
        internal UInt16 Density_90T;          //»ó¼öÄ«¿îÆ® 80T
        internal UInt16 blow_time;
        internal UInt16 blow_avg;
    }
}
