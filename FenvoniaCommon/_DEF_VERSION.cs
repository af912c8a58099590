using System.Collections.Generic;
using System.Collections.ObjectModel;
using FenvoniaCommon.FileHelpers;

namespace FenvoniaCommon
{
    // Build and feature switches. DEBUG_* are off, as a release ships them.
    public static class _DEF_VERSION
    {
        public static readonly bool DEBUG_PACKET_POPUP_ON = false;
        public static readonly bool DEBUG_SIMULATION_MODE = false;
        public static readonly bool DEBUG_SELECT_PART_ON = false;
        public static readonly bool DEBUG_50AD_CONFIG_UNIT_VISIBLE = false;
        public static readonly bool DEBUG_COORDINATE_ON = false;
        public static readonly bool DEBUG_ERROR_BASIC_INFO = false;
        public static readonly bool DEBUG_USE_AF50AD_TEST_LOG_DUMMY = false;
        public static readonly bool DEBUG_USE_BLE_UNPAIR = false;
        public static readonly bool DEBUG_USE_NOTIFY_EVENT = false;

        // Part type the PC expects of a login-type device (1 or 2); the login screen toggles it.
        public static byte PART_TYPE = 1;

        // One event record: yy mm dd hh mi ss, GPS (2 letters + 2 floats), event id, data1, data2.
        public const int EVENT_SIZE = 19;
        public static readonly bool LOG_SEC_USE = true;
        public static readonly bool GPS_DATA_SAVE = true;
        public static readonly bool LOG_READ_EVENT_ONLY = false;
        public static readonly bool LOG_READ_MASTER_TEST_MODE = false;
        public static readonly bool LOG_EVENT_USE_ENGINEON_NO_MOVE = true;
        public static readonly bool LOG_DATA_USE_HS_TEMP_ERR = true;
        public static readonly bool LOG_DATA_USE_HS_ERR_1_TEMPER = true;
        public static readonly bool LOG_DATA_USE_HS_ERR_1_PRESSURE = true;
        public static readonly bool LOG_DATA_USE_BATT_CONNECT = true;
        public static readonly bool LOG_DATA_USE_BATT_LOW = true;
        public static readonly bool SET_USE_DELETE_LOG_BTN = true;

        // No master code exists: both checks refuse every code.
        public static readonly ReadOnlyCollection<string> LIST_MASTER_CODE_REGISTER = new List<string>().AsReadOnly();
        public static readonly ReadOnlyCollection<string> LIST_MASTER_CODE_RESET = new List<string>().AsReadOnly();

        public static string F_GetLangFormat_DATE()
        {
            switch (LanguageFile.s_currentLanguageCode)
            {
                case "ko": return "yyyy-MM-dd";
                case "pl": return "dd.MM.yyyy";
                default: return "MM/dd/yyyy";
            }
        }

        public static string F_GetLangFormat_TIME()
        {
            return F_GetLangFormat_DATE() + " HH:mm:ss";
        }
    }
}
