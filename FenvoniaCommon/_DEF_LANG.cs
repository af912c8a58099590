/*
 * Builds the program's text tables once, on first use of the class. Each T call appends a { key,
 * English } pair to s_listAll, each C call registers a combo list, and the static constructor then
 * fills the event-code tables with English. GET_TEXT and GET_EVENT_TEXT check the current
 * language's table first and fall back to English, so no text comes back blank before a language
 * is loaded. C# runs static field initializers top to bottom and only then the static constructor
 * body. The shared collections must therefore stay declared above the fields whose initializers
 * add to them.
 */
using System.Collections.Generic;
using System.Globalization;

namespace FenvoniaCommon
{
    /// <summary>
    /// UI texts. Each ID_* / L_* entry is { key, built-in English text }; the key doubles as a grid column name.
    /// LanguageFile, EventCodeFile and ComboListFile load another language's texts into the tables below.
    /// </summary>
    public static class _DEF_LANG
    {
        /// <summary>
        /// Stored in a byte, with PASSED as 0 and FAILED as 1, since no values are assigned
        /// explicitly.
        /// </summary>
        public enum _DEF_TEST_RESULT : byte { PASSED, FAILED }

        /// <summary>
        /// GetCultureInfo returns a cached, read-only en-US culture. Formatting numbers or dates
        /// with it gives '.' decimals and English names, whatever the PC's regional settings are.
        /// </summary>
        public static readonly CultureInfo CULTURE_EN = CultureInfo.GetCultureInfo("en-US");

        /// <summary>
        /// Every pair T has made, in declaration order, public ID_* and private L_* alike. It has
        /// to stay above the first T call. If it were declared later, T would add to a null list,
        /// the type initializer would throw, and the whole class would be unusable.
        /// </summary>
        internal static readonly List<string[]> s_listAll = new List<string[]>();
        // Texts of the current language by key; a key not in it shows the built-in English text.
        internal static Dictionary<string, string> s_dicText = new Dictionary<string, string>();

        /// <summary>
        /// Returns the very array it stores, so the field, the s_listAll entry and every caller
        /// share one two-element array. Nothing checks for a key added before, so a repeated key
        /// would appear twice in s_listAll.
        /// </summary>
        static string[] T(string _key, string _en)
        {
            string[] id = { _key, _en };
            s_listAll.Add(id);
            return id;
        }

        /// <summary>
        /// Looks up _id[0] in s_dicText and returns the English _id[1] when the key is absent, so a
        /// language that leaves out a key shows English for just that text. For example,
        /// GET_TEXT(ID_D310_OK) gives "OK" until s_dicText holds "ID_D310_OK", and then the stored
        /// text. The lookup happens at each call, so a text fetched once keeps the old language
        /// after s_dicText changes.
        /// </summary>
        public static string GET_TEXT(string[] _id)
        {
            string text;
            return s_dicText.TryGetValue(_id[0], out text) ? text : _id[1];
        }

        /// <summary>
        /// Translates the field name first, then appends the invalid-value message. In English,
        /// F_ERROR_VALUE(ID_S410_UNIT) gives "Unit: Invalid value."
        /// </summary>
        public static string F_ERROR_VALUE(string[] _id) => F_ERROR_VALUE(GET_TEXT(_id));
        /// <summary>
        /// Takes a name the caller has already built or translated and uses it as given.
        /// </summary>
        public static string F_ERROR_VALUE(string _name) => _name + ": " + GET_TEXT(ID_S110_ERROR_VALUE);
        /// <summary>
        /// Joins three lookups into a range message. In English,
        /// F_ERROR_MIN_MAX(ID_S240_RETEST_TIME) gives "Retest time: Min &lt; Max".
        /// </summary>
        public static string F_ERROR_MIN_MAX(string[] _id) => GET_TEXT(_id) + ": " + GET_TEXT(ID_S050_MIN) + " < " + GET_TEXT(ID_S060_MAX);

        //=====================================================================================
        // Event codes: key "0x" + code (as the event grid shows it); "0xNN.D" keys are texts for data value D.
        internal static readonly string[,] EVENT_CODE_EN =
        {
            { "0x01", "Test timeout" },                 // EVENT_TEST_TIMEOUT
            { "0x02", "Test" },                         // EVENT_TEST_NORMAL
            { "0x03", "Test blow interrupted" },        // EVENT_TEST_BLOW_INTERRUPT
            { "0x04", "Fenvonia test" },                // EVENT_FENVONIA_TEST_NORMAL
            { "0x05", "Fenvonia test warm-up timeout" },// EVENT_FENVONIA_TEST_WARMING_TIMEOUT
            { "0x06", "Fenvonia test blow interrupted" },// EVENT_FENVONIA_TEST_BLOW_INTERRUPT
            { "0x07", "Fenvonia test timeout" },        // EVENT_FENVONIA_TEST_TIMEOUT
            { "0x08", "Option saved" },                 // EVENT_SET_OPTION_SAVE_OK
            { "0x09", "Option save failed" },           // EVENT_SET_OPTION_SAVE_FAIL
            { "0x0A", "Interface set" },                // EVENT_SET_INTERFACE
            { "0x0B", "Test unit set" },                // EVENT_SET_TEST_UNIT (data: test_unit code)
            { "0x0B.1", "Test unit set: %BAC" },
            { "0x0B.2", "Test unit set: g/L" },
            { "0x0B.3", "Test unit set: mg/L" },
            { "0x0B.5", "Test unit set: mg/100mL" },
            { "0x0C", "Test init (10 s)" },             // EVENT_TEST_INIT_10S
            { "0x0D", "Test start poll" },              // EVENT_TEST_START_POLL
            { "0x0E", "Test start poll (P)" },          // EVENT_TEST_START_POLL_P
            { "0x0F", "Test start poll (X)" },          // EVENT_TEST_START_POLL_X
            { "0x10", "Test warm-up" },                 // EVENT_TEST_WARM
            { "0x11", "More purge" },                   // EVENT_TEST_MORE_PURGE
            { "0x12", "Test start" },                   // EVENT_TEST_START
            { "0x13", "Blow start" },                   // EVENT_TEST_BLOW_START
            { "0x14", "Blow end" },                     // EVENT_TEST_BLOW_END
            { "0x15", "Medium blow" },                  // EVENT_TEST_MEDIUM_BLOW
            { "0x16", "Test end" },                     // EVENT_TEST_END
            { "0x17", "Clear back start" },             // EVENT_TEST_CLEAR_BACK_START
            { "0x18", "Clear back stable" },            // EVENT_TEST_CLEAR_BACK_STABLE
            { "0x19", "Test finish" },                  // EVENT_TEST_FINISH
            { "0x1A", "Test finish poll" },             // EVENT_TEST_FINISH_POLL
            { "0x1B", "Test finish poll (P)" },         // EVENT_TEST_FINISH_POLL_P
            { "0x1C", "Test finish poll (X)" },         // EVENT_TEST_FINISH_POLL_X
            { "0x1D", "Test finish breath" },           // EVENT_TEST_FINISH_BREATH
            { "0x1E", "Purge finish" },                 // EVENT_TEST_PURGE_FINISH
            { "0x1F", "Wrong blow" },                   // EVENT_WRONG_BLOW
            { "0x20", "Blow success" },                 // EVENT_BLOW_SUCCESS
            { "0x21", "Service time limit" },           // EVENT_SERVICE_LIMIT_TIME
            { "0x22", "Breath sensing on" },            // EVENT_BREATH_SENSING_ON
            { "0x23", "Breath sensing off" },           // EVENT_BREATH_SENSING_OFF
            { "0x24", "Service mode entry timeout" },   // EVENT_SERVICE_MODE_IN_TIMEOUT
            { "0x25", "SU mode entry timeout" },        // EVENT_SU_MODE_IN_TIMEOUT
            { "0x26", "SU mode operation timeout" },    // EVENT_SU_MODE_OPERATE_TIMEOUT
            { "0x27", "SU mode test timeout" },         // EVENT_SU_MODE_TEST_ON_TIMEOUT
            { "0x28", "HEMS test" },                    // EVENT_HEMS_ENABLE_TEST_NORMAL
            { "0x29", "HEMS test interrupted" },        // EVENT_HEMS_ENABLE_TEST_INTERRUPT
            { "0x2A", "HEMS SU mode entry timeout" },   // EVENT_HEMS_SU_MODE_IN_TIMEOUT
            { "0x2B", "HEMS SU on timeout" },           // EVENT_HEMS_SU_ON_TIMEOUT
            { "0x2C", "HEMS SU test timeout" },         // EVENT_HEMS_SU_TEST_TIMEOUT
            { "0x2D", "Engine on" },                    // EVENT_ENGINE_ON
            { "0x2E", "Idle" },                         // EVENT_IDLE
            { "0x2F", "Shutdown (power button)" },      // EVENT_LIVE_PB_SHUTDOWN
            { "0x30", "Reset (power button)" },         // EVENT_LIVE_PB_RESET
            { "0x31", "Fuel cell start" },              // EVENT_START_FUEL_CELL
            { "0x32", "Test data sent" },               // EVENT_SEND_TEST_DATA
            { "0x33", "Engine on, no movement" },       // EVENT_ENGINE_ON_NO_MOVE
            { "0x34", "Sensor error" },                 // EVENT_SENSOR_ERROR
            { "0x35", "Handset temperature error" },    // EVENT_HS_TEMP_ERR_DETECT
            { "0x36", "Handset environment error" },    // EVENT_HS_ENVIRO_ERR_DETECT
            { "0x37", "Fuel cell connection" },         // EVENT_FUEL_CELL_CONNECT (data: FUEL_CELL_RESULT_ENUM)
            { "0x37.0", "Fuel cell connection OK" },
            { "0x37.1", "Fuel cell connection error" },
            { "0x37.2", "Fuel cell connection start" },
            { "0x38", "Battery connected" },            // EVENT_BATT_CONNECT
            { "0x39", "Battery low" },                  // EVENT_BATT_LOW
            { "0x3A", "Handset I/O error" },            // EVENT_HS_ERROR_IO
            { "0x3B", "Self test good" },               // EVENT_SELF_TEST_GOOD
        };

        // Code key -> text of the current language (main codes only; the event filter lists them).
        public static readonly Dictionary<string, string> DIC_EVENT_CODE = new Dictionary<string, string>();
        /// <summary>
        /// Holds only the keys that contain a dot, kept apart from DIC_EVENT_CODE. Within this
        /// class, GET_EVENT_TEXT(code, data) is its only reader.
        /// </summary>
        internal static readonly Dictionary<string, string> s_dicEventData = new Dictionary<string, string>();

        /// <summary>
        /// Rebuilds both event tables from EVENT_CODE_EN. Each row takes the loaded text for its
        /// key when there is one, and its English otherwise. Loaded keys with no row in
        /// EVENT_CODE_EN are ignored, so the table fixes the set of keys and only the texts change.
        /// Both dictionaries are refilled in place, so code holding DIC_EVENT_CODE sees the new
        /// texts without fetching the field again.
        /// </summary>
        internal static void F_SetEventTexts(Dictionary<string, string> _dicLoaded)
        {
            DIC_EVENT_CODE.Clear();
            s_dicEventData.Clear();
            // GetLength(0) counts rows. In each row, column 0 is the key and column 1 the English
            // text.
            for (int i = 0; i < EVENT_CODE_EN.GetLength(0); i++)
            {
                string key = EVENT_CODE_EN[i, 0], text;
                // With an empty dictionary, as the static constructor passes, every row keeps its
                // English. For example, "0x37.1" gets "Fuel cell connection error" and, because it
                // contains a dot, goes to s_dicEventData.
                if (!_dicLoaded.TryGetValue(key, out text)) text = EVENT_CODE_EN[i, 1];
                (key.Contains(".") ? s_dicEventData : DIC_EVENT_CODE)[key] = text;
            }
        }

        /// <summary>
        /// Writes the code as two upper-case hex digits after "0x" to match the table keys. Code 11
        /// becomes "0x0B" and returns "Test unit set" in English. A code with no row, such as 0x00
        /// or 0x3C, returns an empty string.
        /// </summary>
        public static string GET_EVENT_TEXT(byte _code)
        {
            string text;
            return DIC_EVENT_CODE.TryGetValue("0x" + _code.ToString("X2"), out text) ? text : string.Empty;
        }

        /// <summary>
        /// Tries the data-specific key first: code 0x0B with data 2 looks up "0x0B.2" and returns
        /// "Test unit set: g/L". When no such row exists, it returns the code's main text, a space
        /// and the data number, so data 4 gives "Test unit set 4".
        /// </summary>
        public static string GET_EVENT_TEXT(byte _code, byte _data)
        {
            string text;
            // The data byte joins the key through its default ToString, in decimal. Data 10 would
            // look for "0x0B.10", never a hex form such as "0x0B.A".
            if (s_dicEventData.TryGetValue("0x" + _code.ToString("X2") + "." + _data, out text)) return text;
            return GET_EVENT_TEXT(_code) + " " + _data;
        }

        //=====================================================================================
        // Combo lists: key -> English items; the lists keep their identity when a language is applied.
        internal static readonly Dictionary<string, string[]> s_dicComboEN = new Dictionary<string, string[]>();
        /// <summary>
        /// C stores a copy of the English items here and hands the same List object to the public
        /// COMBO_LIST_* field. Replacing items of s_dicCombo[key] in place therefore changes what
        /// the field shows. s_dicComboEN keeps the English arrays unchanged for going back to
        /// English.
        /// </summary>
        internal static readonly Dictionary<string, List<string>> s_dicCombo = new Dictionary<string, List<string>>();

        /// <summary>
        /// Registers the list under _key in both dictionaries and returns the stored instance.
        /// Dictionary.Add throws on a repeated key, so two C calls with the same key would make the
        /// type initializer fail. Both dictionaries must be declared above the first C call, for
        /// the same reason s_listAll sits above the first T call.
        /// </summary>
        static List<string> C(string _key, params string[] _en)
        {
            s_dicComboEN.Add(_key, _en);
            s_dicCombo.Add(_key, new List<string>(_en));
            return s_dicCombo[_key];
        }

        // Index order follows SubSet_User / MenuIcon15_Settings.
        public static readonly List<string> COMBO_LIST_UNIT_50U = C("COMBO_LIST_UNIT_50U", "mg/L", "g/L", "%BAC", "mg/100mL");
        public static readonly List<string> COMBO_LIST_DISPLAY_MODE = C("COMBO_LIST_DISPLAY_MODE", "Pass / Fail", "Value");
        /// <summary>
        /// Level n sits at index n - 1, so index 0 is "Level 1".
        /// </summary>
        public static readonly List<string> COMBO_LIST_BLOW_LEVEL = C("COMBO_LIST_BLOW_LEVEL", "Level 1", "Level 2", "Level 3", "Level 4");
        /// <summary>
        /// Three choices at indexes 0 to 2, with plain "Blow" at 0.
        /// </summary>
        public static readonly List<string> COMBO_LIST_BLOWING_TYPE = C("COMBO_LIST_BLOWING_TYPE", "Blow", "Blow + hum", "Blow + suck");
        /// <summary>
        /// Four choices, from "Off" at index 0 to "High" at index 3.
        /// </summary>
        public static readonly List<string> COMBO_LIST_G_SENSOR = C("COMBO_LIST_G_SENSOR", "Off", "Low", "Middle", "High");

        // Blocking limits for alarm_density 5, 10, ... 50 in each unit of COMBO_LIST_UNIT_50U.
        public static readonly string[] UNIT_VALUES_50U_MG_L = { "0.025", "0.050", "0.075", "0.100", "0.125", "0.150", "0.175", "0.200", "0.225", "0.250" };
        /// <summary>
        /// Each value is twice the mg/L value at the same index: index 3 gives 0.20 g/L against
        /// 0.100 mg/L.
        /// </summary>
        public static readonly string[] UNIT_VALUES_50U_G_L = { "0.05", "0.10", "0.15", "0.20", "0.25", "0.30", "0.35", "0.40", "0.45", "0.50" };
        /// <summary>
        /// Each value is the g/L value divided by ten: index 3 gives 0.020 against 0.20 g/L.
        /// </summary>
        public static readonly string[] UNIT_VALUES_50U_BAC = { "0.005", "0.010", "0.015", "0.020", "0.025", "0.030", "0.035", "0.040", "0.045", "0.050" };
        /// <summary>
        /// Each value is the %BAC value times 1000 and equals alarm_density itself, so index 3
        /// gives 20. All four tables hold text rather than numbers, so each unit keeps its own
        /// fixed number of decimals when shown.
        /// </summary>
        public static readonly string[] UNIT_VALUES_50U_MG_100ML = { "5", "10", "15", "20", "25", "30", "35", "40", "45", "50" };

        //=====================================================================================
        static _DEF_LANG() { F_SetEventTexts(new Dictionary<string, string>()); }

        /// <summary>
        /// s_dicText is searched by the key string, not the field name, and a grid column is named
        /// after that key. By convention the key repeats the field name, but T does not enforce
        /// this, so changing a key string cuts the link to existing translations. Even the program
        /// name is a lookup, so a language can replace it.
        /// </summary>
        public static readonly string[] ID_A010_SW_NAME = T("ID_A010_SW_NAME", "ZenvoTix");
        public static readonly string[] ID_B010_REGISTER = T("ID_B010_REGISTER", "Register");
        public static readonly string[] ID_B020_DIAGNOSTIC = T("ID_B020_DIAGNOSTIC", "Diagnostic");
        public static readonly string[] ID_B030_CALIBRATION = T("ID_B030_CALIBRATION", "Calibration");
        public static readonly string[] ID_B040_PAIRING = T("ID_B040_PAIRING", "Pairing");
        public static readonly string[] ID_B050_SETTINGS = T("ID_B050_SETTINGS", "Settings");
        public static readonly string[] ID_B070_FIRMWARE = T("ID_B070_FIRMWARE", "Firmware");
        public static readonly string[] ID_B081_DISCONNECT = T("ID_B081_DISCONNECT", "Disconnect");
        public static readonly string[] ID_B082_TEST_MANAGEMENT = T("ID_B082_TEST_MANAGEMENT", "Test management");
        public static readonly string[] ID_D310_OK = T("ID_D310_OK", "OK");
        public static readonly string[] ID_D320_CANCEL = T("ID_D320_CANCEL", "Cancel");
        public static readonly string[] ID_D331_LOAD_FILE = T("ID_D331_LOAD_FILE", "Load file");
        public static readonly string[] ID_D340_SAVE = T("ID_D340_SAVE", "Save");
        public static readonly string[] ID_D341_SAVE_FILE = T("ID_D341_SAVE_FILE", "Save file");
        public static readonly string[] ID_D360_DELETE = T("ID_D360_DELETE", "Delete");
        public static readonly string[] ID_D370_BACK = T("ID_D370_BACK", "Back");
        /// <summary>
        /// The same English also sits under ID_J051_SERIAL_NUMBER, ID_P004_SERIAL_NUMBER and
        /// ID_U480_SERIAL_NUMBER. Each key is translated on its own, so editing one language entry
        /// changes only the places that use that key.
        /// </summary>
        public static readonly string[] ID_D610_SERIAL_NUMBER = T("ID_D610_SERIAL_NUMBER", "Serial number");
        public static readonly string[] ID_D622_HS = T("ID_D622_HS", "Handset");
        public static readonly string[] ID_D632_CB = T("ID_D632_CB", "Control box");
        /// <summary>
        /// Message texts end with a full stop and labels do not. GET_TEXT returns the stored text
        /// unchanged, so the punctuation has to be part of each translation.
        /// </summary>
        public static readonly string[] ID_D810_FILE_CREATE_FAIL = T("ID_D810_FILE_CREATE_FAIL", "The file could not be created.");
        public static readonly string[] ID_F010_SIGN_IN = T("ID_F010_SIGN_IN", "Sign in");
        /// <summary>
        /// ID_U409_SELECT has the same English under a separate key, so the two can be translated
        /// differently.
        /// </summary>
        public static readonly string[] ID_F012_SELECT = T("ID_F012_SELECT", "Select");
        public static readonly string[] ID_F020_REMEMBER_ID = T("ID_F020_REMEMBER_ID", "Remember ID");
        public static readonly string[] ID_F021_REMEMBER_TYPE = T("ID_F021_REMEMBER_TYPE", "Remember type");
        public static readonly string[] ID_F210_PC_PROGRAM = T("ID_F210_PC_PROGRAM", "PC program");
        public static readonly string[] ID_F211_CHANGE_PC_PROGRAM = T("ID_F211_CHANGE_PC_PROGRAM", "Change PC program");
        public static readonly string[] ID_F410_UNREGISTERED_USER = T("ID_F410_UNREGISTERED_USER", "Unregistered user.");
        public static readonly string[] ID_F420_PASSWORD_FAIL = T("ID_F420_PASSWORD_FAIL", "Wrong password.");
        public static readonly string[] ID_G010_USER_NAME = T("ID_G010_USER_NAME", "User name");
        public static readonly string[] ID_G020_PASSWORD = T("ID_G020_PASSWORD", "Password");
        public static readonly string[] ID_G021_CONFIRM_PASSWORD = T("ID_G021_CONFIRM_PASSWORD", "Confirm password");
        public static readonly string[] ID_G030_MASTER_CODE = T("ID_G030_MASTER_CODE", "Master code");
        public static readonly string[] ID_G310_INPUT_USER_NAME = T("ID_G310_INPUT_USER_NAME", "Please enter a user name.");
        public static readonly string[] ID_G320_INPUT_PASSWORD = T("ID_G320_INPUT_PASSWORD", "Please enter a password.");
        /// <summary>
        /// Despite the key, the English here is the mismatch message. The plain "Confirm password"
        /// text is ID_G021_CONFIRM_PASSWORD.
        /// </summary>
        public static readonly string[] ID_G330_CONFIRM_PASSWORD = T("ID_G330_CONFIRM_PASSWORD", "The passwords do not match.");
        public static readonly string[] ID_G340_SAVED_DONE = T("ID_G340_SAVED_DONE", "Saved.");
        public static readonly string[] ID_G350_NO_SELECTED_ITEM = T("ID_G350_NO_SELECTED_ITEM", "No item is selected.");
        public static readonly string[] ID_G360_SURE_DELETE = T("ID_G360_SURE_DELETE", "Are you sure you want to delete?");
        public static readonly string[] ID_G370_DELETED_DONE = T("ID_G370_DELETED_DONE", "Deleted.");
        public static readonly string[] ID_G380_USER_MAX_EXCEEDED = T("ID_G380_USER_MAX_EXCEEDED", "The maximum number of users has been reached.");
        public static readonly string[] ID_G390_NO_DELETE_LOGIN_ID = T("ID_G390_NO_DELETE_LOGIN_ID", "The signed-in user cannot be deleted.");
        public static readonly string[] ID_H010_CONNECT = T("ID_H010_CONNECT", "Connect");
        public static readonly string[] ID_H030_DEVICE_TYPE = T("ID_H030_DEVICE_TYPE", "Device type");
        public static readonly string[] ID_H031_DEVICE = T("ID_H031_DEVICE", "Device");
        public static readonly string[] ID_H210_SERIAL = T("ID_H210_SERIAL", "Serial");
        public static readonly string[] ID_H220_COM_PORT = T("ID_H220_COM_PORT", "COM port");
        public static readonly string[] ID_H230_BAUDRATE = T("ID_H230_BAUDRATE", "Baud rate");
        public static readonly string[] ID_H240_SELECT_COM_PORT = T("ID_H240_SELECT_COM_PORT", "Please select a COM port.");
        /// <summary>
        /// Interface names such as these and "Ethernet" and "BLE" below are lookups too. A language
        /// that leaves these keys out keeps the forms written here.
        /// </summary>
        public static readonly string[] ID_H310_USB = T("ID_H310_USB", "USB");
        public static readonly string[] ID_H320_DFU = T("ID_H320_DFU", "DFU");
        public static readonly string[] ID_H330_SEARCH = T("ID_H330_SEARCH", "Search");
        public static readonly string[] ID_H410_ETHERNET = T("ID_H410_ETHERNET", "Ethernet");
        public static readonly string[] ID_H420_IP = T("ID_H420_IP", "IP");
        public static readonly string[] ID_H430_PORT = T("ID_H430_PORT", "Port");
        public static readonly string[] ID_H440_IP_ERROR = T("ID_H440_IP_ERROR", "Invalid IP address.");
        public static readonly string[] ID_H450_PORT_ERROR = T("ID_H450_PORT_ERROR", "Invalid port number.");
        public static readonly string[] ID_H510_BLE = T("ID_H510_BLE", "BLE");
        public static readonly string[] ID_H520_DISCOVERY = T("ID_H520_DISCOVERY", "Discovery");
        public static readonly string[] ID_H540_SELECT_DEVICE = T("ID_H540_SELECT_DEVICE", "Please select a device.");
        public static readonly string[] ID_H560_BLE_NOT_SUPPORTED = T("ID_H560_BLE_NOT_SUPPORTED", "Bluetooth LE is not supported on this PC.");
        public static readonly string[] ID_H570_BLE_NOT_RESPONDING = T("ID_H570_BLE_NOT_RESPONDING", "The Bluetooth device is not responding.");
        public static readonly string[] ID_H710_CONNECTION_FAILED = T("ID_H710_CONNECTION_FAILED", "Connection failed.");
        public static readonly string[] ID_H730_DEVICE_MODEL_MISMATCH = T("ID_H730_DEVICE_MODEL_MISMATCH", "The connected device does not match the selected model.");
        public static readonly string[] ID_H810_RESET_SOFTWARE = T("ID_H810_RESET_SOFTWARE", "Reset software");
        /// <summary>
        /// Same English as ID_H031_DEVICE, under a different key.
        /// </summary>
        public static readonly string[] ID_J010_DEVICE = T("ID_J010_DEVICE", "Device");
        public static readonly string[] ID_J020_INFORMATION = T("ID_J020_INFORMATION", "Information");
        public static readonly string[] ID_J040_PC_SOFTWARE_VERSION = T("ID_J040_PC_SOFTWARE_VERSION", "PC software version");
        public static readonly string[] ID_J050_DEVICE_FIRMWARE_VERSION = T("ID_J050_DEVICE_FIRMWARE_VERSION", "Device firmware version");
        public static readonly string[] ID_J051_SERIAL_NUMBER = T("ID_J051_SERIAL_NUMBER", "Serial number");
        public static readonly string[] ID_J060_LATEST_TIME_CHECK = T("ID_J060_LATEST_TIME_CHECK", "Latest time check");
        public static readonly string[] ID_J070_PART_TYPE = T("ID_J070_PART_TYPE", "Part type");
        public static readonly string[] ID_J080_LANGUAGE = T("ID_J080_LANGUAGE", "Language");
        public static readonly string[] ID_J090_CALIBRATION_DATE = T("ID_J090_CALIBRATION_DATE", "Calibration date");
        public static readonly string[] ID_J100_TOTAL_NUMBER_OF_TEST_PERFORMED = T("ID_J100_TOTAL_NUMBER_OF_TEST_PERFORMED", "Total number of tests performed");
        public static readonly string[] ID_J101_TOTAL_TESTS_AFTER_CALIBRATION = T("ID_J101_TOTAL_TESTS_AFTER_CALIBRATION", "Total tests after calibration");
        public static readonly string[] ID_J110_MEASUREMENT_UNIT = T("ID_J110_MEASUREMENT_UNIT", "Measurement unit");
        /// <summary>
        /// The same English also appears as ID_P006_ALARM_LIMIT and ID_U750_ALARM_LIMIT, and each
        /// is translated independently.
        /// </summary>
        public static readonly string[] ID_J120_ALARM_LIMIT = T("ID_J120_ALARM_LIMIT", "Alarm limit");
        public static readonly string[] ID_L010_VIOLATION = T("ID_L010_VIOLATION", "Violation");
        public static readonly string[] ID_L020_BYPASS = T("ID_L020_BYPASS", "Bypass");
        public static readonly string[] ID_L030_NO_POWER = T("ID_L030_NO_POWER", "No power");
        public static readonly string[] ID_L040_RETEST_REFUSE = T("ID_L040_RETEST_REFUSE", "Retest refused");
        public static readonly string[] ID_L050_RETEST_FAIL = T("ID_L050_RETEST_FAIL", "Retest failed");
        public static readonly string[] ID_L060_START_FAIL = T("ID_L060_START_FAIL", "Start failed");
        public static readonly string[] ID_L320_RTC_DATE = T("ID_L320_RTC_DATE", "RTC date");
        public static readonly string[] ID_L340_G_SENSOR = T("ID_L340_G_SENSOR", "G-sensor");
        public static readonly string[] ID_M020_RESET = T("ID_M020_RESET", "Reset");
        public static readonly string[] ID_M030_DRY_GAS = T("ID_M030_DRY_GAS", "Dry gas");
        public static readonly string[] ID_M031_CHECK_DRY_GAS = T("ID_M031_CHECK_DRY_GAS", "Check (dry gas)");
        public static readonly string[] ID_M040_WET_GAS = T("ID_M040_WET_GAS", "Wet gas");
        public static readonly string[] ID_M041_CHECK_WET_GAS = T("ID_M041_CHECK_WET_GAS", "Check (wet gas)");
        public static readonly string[] ID_M050_START_CALIBRATION = T("ID_M050_START_CALIBRATION", "Start calibration");
        public static readonly string[] ID_M060_ALTITUDE = T("ID_M060_ALTITUDE", "Altitude");
        public static readonly string[] ID_M070_STATUS_OF_FIRST_CAL = T("ID_M070_STATUS_OF_FIRST_CAL", "Status of first calibration");
        public static readonly string[] ID_M080_STATUS_OF_SECOND_CAL = T("ID_M080_STATUS_OF_SECOND_CAL", "Status of second calibration");
        public static readonly string[] ID_M090_STATUS_OF_CAL_CHECK = T("ID_M090_STATUS_OF_CAL_CHECK", "Status of calibration check");
        /// <summary>
        /// Has the same English as ID_U422_FAIL, but translating one leaves the other as it is.
        /// </summary>
        public static readonly string[] ID_M100_FAIL = T("ID_M100_FAIL", "Fail");
        public static readonly string[] ID_M110_WAIT = T("ID_M110_WAIT", "Wait");
        public static readonly string[] ID_M120_PRE_HEAT = T("ID_M120_PRE_HEAT", "Pre-heating");
        public static readonly string[] ID_M130_WARM_UP = T("ID_M130_WARM_UP", "Warming up");
        public static readonly string[] ID_M140_BLOW_WAIT = T("ID_M140_BLOW_WAIT", "Waiting for blow");
        public static readonly string[] ID_M150_BLOWING = T("ID_M150_BLOWING", "Blowing");
        public static readonly string[] ID_M160_CALCULATING = T("ID_M160_CALCULATING", "Calculating");
        /// <summary>
        /// Same English as ID_S230_LOCK_OUT, but each key is looked up on its own.
        /// </summary>
        public static readonly string[] ID_M170_LOCK_OUT = T("ID_M170_LOCK_OUT", "Lock-out");
        public static readonly string[] ID_M180_EARLY_SERVICE = T("ID_M180_EARLY_SERVICE", "Early service");
        public static readonly string[] ID_M310_SURE_RESET = T("ID_M310_SURE_RESET", "Are you sure you want to reset?");
        public static readonly string[] ID_M320_CAL_MSG_SUCCESS = T("ID_M320_CAL_MSG_SUCCESS", "Calibration succeeded.");
        public static readonly string[] ID_M330_CAL_MSG_FAIL = T("ID_M330_CAL_MSG_FAIL", "Calibration failed.");
        public static readonly string[] ID_P001_FENVONIA = T("ID_P001_FENVONIA", "FENVONIA");
        public static readonly string[] ID_P002_DEVICE_INFORMATION = T("ID_P002_DEVICE_INFORMATION", "Device information");
        public static readonly string[] ID_P003_MODEL = T("ID_P003_MODEL", "Model");
        public static readonly string[] ID_P004_SERIAL_NUMBER = T("ID_P004_SERIAL_NUMBER", "Serial number");
        public static readonly string[] ID_P005_LAST_CAL = T("ID_P005_LAST_CAL", "Last calibration");
        public static readonly string[] ID_P006_ALARM_LIMIT = T("ID_P006_ALARM_LIMIT", "Alarm limit");
        public static readonly string[] ID_P007_SUBJECTS_ANALYSIS = T("ID_P007_SUBJECTS_ANALYSIS", "Subject's analysis");
        public static readonly string[] ID_P008_TEST_RESULT = T("ID_P008_TEST_RESULT", "Test result");
        public static readonly string[] ID_P009_TEST_DATE = T("ID_P009_TEST_DATE", "Test date");
        public static readonly string[] ID_P010_SOFTWARE = T("ID_P010_SOFTWARE", "Software");
        public static readonly string[] ID_P011_TEST_NO = T("ID_P011_TEST_NO", "Test no.");
        public static readonly string[] ID_P012_TEST1_MODE = T("ID_P012_TEST1_MODE", "Test mode 1");
        public static readonly string[] ID_P013_TEST2_MODE = T("ID_P013_TEST2_MODE", "Test mode 2");
        /// <summary>
        /// ID_P033_MOUTH_ALCOHOL carries the same English under another key.
        /// </summary>
        public static readonly string[] ID_P014_MA = T("ID_P014_MA", "Mouth alcohol");
        public static readonly string[] ID_P015_SUBJECTS_INFORMATION = T("ID_P015_SUBJECTS_INFORMATION", "Subject's information");
        public static readonly string[] ID_P016_FIRST_NAME = T("ID_P016_FIRST_NAME", "First name");
        public static readonly string[] ID_P017_LAST_NAME = T("ID_P017_LAST_NAME", "Last name");
        public static readonly string[] ID_P018_ID = T("ID_P018_ID", "ID");
        public static readonly string[] ID_P019_SUBJECTS_SIGNATURE = T("ID_P019_SUBJECTS_SIGNATURE", "Subject's signature");
        public static readonly string[] ID_P020_NEW_PAIR = T("ID_P020_NEW_PAIR", "New pairing");
        public static readonly string[] ID_P021_BLOW_ERROR = T("ID_P021_BLOW_ERROR", "Blow error");
        public static readonly string[] ID_P022_LOW_BATTERY = T("ID_P022_LOW_BATTERY", "Low battery");
        public static readonly string[] ID_P023_SALIVA_DET_ERROR = T("ID_P023_SALIVA_DET_ERROR", "Saliva detection error");
        public static readonly string[] ID_P024_OFFSET_ERROR = T("ID_P024_OFFSET_ERROR", "Offset error");
        public static readonly string[] ID_P025_SAMPLING_ERROR = T("ID_P025_SAMPLING_ERROR", "Sampling error");
        public static readonly string[] ID_P026_ETC_ERROR = T("ID_P026_ETC_ERROR", "Other error");
        public static readonly string[] ID_P027_OPERATORS_SIGNATURE = T("ID_P027_OPERATORS_SIGNATURE", "Operator's signature");
        public static readonly string[] ID_P028_TEST_TIME = T("ID_P028_TEST_TIME", "Test time");
        /// <summary>
        /// ID_U451_MOUTHPIECE has the same English.
        /// </summary>
        public static readonly string[] ID_P030_MOUTHPIECE = T("ID_P030_MOUTHPIECE", "Mouthpiece");
        public static readonly string[] ID_P031_NORMAL_AUTO = T("ID_P031_NORMAL_AUTO", "Normal auto");
        public static readonly string[] ID_P032_NORMAL_MANUAL = T("ID_P032_NORMAL_MANUAL", "Normal manual");
        public static readonly string[] ID_P033_MOUTH_ALCOHOL = T("ID_P033_MOUTH_ALCOHOL", "Mouth alcohol");
        public static readonly string[] ID_P034_EOB_AUTO = T("ID_P034_EOB_AUTO", "EOB auto");
        public static readonly string[] ID_P035_EOB_MANUAL = T("ID_P035_EOB_MANUAL", "EOB manual");
        /// <summary>
        /// ID_U453_FUNNEL has the same English.
        /// </summary>
        public static readonly string[] ID_P036_FUNNEL = T("ID_P036_FUNNEL", "Funnel");
        public static readonly string[] ID_P037_AUTO = T("ID_P037_AUTO", "Auto");
        public static readonly string[] ID_P038_MANUAL = T("ID_P038_MANUAL", "Manual");
        /// <summary>
        /// This entry and ID_P040_SUPPORT are bare words, and "supported" starts lower-case with no
        /// full stop, unlike the sentence texts. GET_TEXT returns either one exactly as stored.
        /// </summary>
        public static readonly string[] ID_P039_NOT = T("ID_P039_NOT", "Not");
        public static readonly string[] ID_P040_SUPPORT = T("ID_P040_SUPPORT", "supported");
        public static readonly string[] ID_P050_MA_DETECTED = T("ID_P050_MA_DETECTED", "Detected");
        public static readonly string[] ID_P051_MA_SUSPECTED = T("ID_P051_MA_SUSPECTED", "Suspected");
        public static readonly string[] ID_P052_MA_NO = T("ID_P052_MA_NO", "No");
        public static readonly string[] ID_P100_PRINT_SEND_SUCCESS = T("ID_P100_PRINT_SEND_SUCCESS", "Sent to the printer.");
        public static readonly string[] ID_P101_PRINT_SEND_FAIL = T("ID_P101_PRINT_SEND_FAIL", "Printing failed");
        public static readonly string[] ID_P102_PRINT_DATA_ERROR = T("ID_P102_PRINT_DATA_ERROR", "Print data error");
        public static readonly string[] ID_P103_PRINT_CONNECT_FAIL = T("ID_P103_PRINT_CONNECT_FAIL", "Printer connection failed");
        /// <summary>
        /// This entry and the next three are short fragments without a full stop. GET_TEXT adds no
        /// spacing or punctuation around them.
        /// </summary>
        public static readonly string[] ID_P104_PRINT_MULTI_SUCCESS = T("ID_P104_PRINT_MULTI_SUCCESS", "printed");
        public static readonly string[] ID_P105_PRINT_MULTI_FAIL = T("ID_P105_PRINT_MULTI_FAIL", "failed");
        public static readonly string[] ID_P106_PRINT_TOTAL = T("ID_P106_PRINT_TOTAL", "Total");
        public static readonly string[] ID_P107_PRINT_OF = T("ID_P107_PRINT_OF", "of which");
        public static readonly string[] ID_P110_PRINT_CONNECTING = T("ID_P110_PRINT_CONNECTING", "Connecting to the printer...");
        /// <summary>
        /// Holds the composite-format item {0}, so the text is meant for string.Format:
        /// string.Format(text, 40) gives "Printing... 40%". A translation has to keep {0} for the
        /// number to appear. One with {1} or an unmatched brace would make string.Format throw
        /// FormatException.
        /// </summary>
        public static readonly string[] ID_P111_PRINT_PRINTING = T("ID_P111_PRINT_PRINTING", "Printing... {0}%");
        public static readonly string[] ID_P112_PRINT_COMPLETE = T("ID_P112_PRINT_COMPLETE", "Printing complete.");
        public static readonly string[] ID_P113_PRINT_ERROR_OCCURRED = T("ID_P113_PRINT_ERROR_OCCURRED", "An error occurred while printing.");
        public static readonly string[] ID_P114_PRINTER_DEVICE_NULL = T("ID_P114_PRINTER_DEVICE_NULL", "No printer device.");
        public static readonly string[] ID_P115_BLE_INIT_FAILED = T("ID_P115_BLE_INIT_FAILED", "Bluetooth initialisation failed.");
        public static readonly string[] ID_P116_BLE_INSTANCE_CREATE_FAILED = T("ID_P116_BLE_INSTANCE_CREATE_FAILED", "Bluetooth could not be started");
        public static readonly string[] ID_P117_PRINTER_CHAR_FIND_FAILED = T("ID_P117_PRINTER_CHAR_FIND_FAILED", "Printer characteristic not found");
        public static readonly string[] ID_P118_PRINTER_CONNECT_SUCCESS = T("ID_P118_PRINTER_CONNECT_SUCCESS", "Printer connected.");
        public static readonly string[] ID_P119_CONNECTION_ERROR = T("ID_P119_CONNECTION_ERROR", "Connection error");
        public static readonly string[] ID_P120_PRINTER_ADDRESS_EMPTY = T("ID_P120_PRINTER_ADDRESS_EMPTY", "The printer address is empty.");
        public static readonly string[] ID_P121_PRINTER_DEVICE_NOT_FOUND = T("ID_P121_PRINTER_DEVICE_NOT_FOUND", "Printer device not found.");
        public static readonly string[] ID_P122_PRINTER_NOT_FOUND_CHECK = T("ID_P122_PRINTER_NOT_FOUND_CHECK", "Printer not found. Check that it is switched on.");
        public static readonly string[] ID_P123_SUBCONN_BLE_NOT_INIT = T("ID_P123_SUBCONN_BLE_NOT_INIT", "The Bluetooth connection is not initialised.");
        public static readonly string[] ID_P124_BLE_SEND_FAILED = T("ID_P124_BLE_SEND_FAILED", "Bluetooth send failed");
        public static readonly string[] ID_P125_ALREADY_CONNECTED = T("ID_P125_ALREADY_CONNECTED", "Already connected.");
        public static readonly string[] ID_P210_SOFTWARE_CHANGE_PART1 = T("ID_P210_SOFTWARE_CHANGE_PART1", "Software change (part 1)");
        public static readonly string[] ID_P220_NEW_PAIRING_ACTIVATE = T("ID_P220_NEW_PAIRING_ACTIVATE", "New pairing is activated.");
        public static readonly string[] ID_P230_DELETE_DATA_CB = T("ID_P230_DELETE_DATA_CB", "Delete the control box data");
        /// <summary>
        /// The 8 is part of the text itself and nothing here fills it in, so a translation has to
        /// state the same number.
        /// </summary>
        public static readonly string[] ID_P410_SN_LENGTH_ERROR = T("ID_P410_SN_LENGTH_ERROR", "The serial number must have 8 characters.");
        public static readonly string[] ID_S010_TIME = T("ID_S010_TIME", "Time");
        public static readonly string[] ID_S020_USER = T("ID_S020_USER", "User");
        public static readonly string[] ID_S030_OPTIONAL_FEATURE = T("ID_S030_OPTIONAL_FEATURE", "Optional features");
        public static readonly string[] ID_S040_OVERRIDE = T("ID_S040_OVERRIDE", "Override");
        /// <summary>
        /// F_ERROR_MIN_MAX joins this text and ID_S060_MAX into every range message, so their
        /// translations show up there too.
        /// </summary>
        public static readonly string[] ID_S050_MIN = T("ID_S050_MIN", "Min");
        public static readonly string[] ID_S060_MAX = T("ID_S060_MAX", "Max");
        /// <summary>
        /// This unit word and the next two are lower-case, unlike most labels.
        /// </summary>
        public static readonly string[] ID_S070_DAYS = T("ID_S070_DAYS", "days");
        public static readonly string[] ID_S080_MINS = T("ID_S080_MINS", "mins");
        public static readonly string[] ID_S090_HOURS = T("ID_S090_HOURS", "hours");
        /// <summary>
        /// Translating this key does not change the "Off" item of COMBO_LIST_G_SENSOR. Combo items
        /// are plain strings in their own lists, not looked up by key.
        /// </summary>
        public static readonly string[] ID_S100_OFF = T("ID_S100_OFF", "Off");
        /// <summary>
        /// F_ERROR_VALUE appends this text after every field name it reports, following a colon and
        /// a space.
        /// </summary>
        public static readonly string[] ID_S110_ERROR_VALUE = T("ID_S110_ERROR_VALUE", "Invalid value.");
        public static readonly string[] ID_S150_CONFIGURATION = T("ID_S150_CONFIGURATION", "Configuration");
        public static readonly string[] ID_S160_DATE_TIME_DEVICE = T("ID_S160_DATE_TIME_DEVICE", "Device date/time");
        public static readonly string[] ID_S161_DATE_TIME_PC = T("ID_S161_DATE_TIME_PC", "Use PC date/time");
        public static readonly string[] ID_S170_SEND = T("ID_S170_SEND", "Send");
        public static readonly string[] ID_S210_SERVICE_DATE = T("ID_S210_SERVICE_DATE", "Service date");
        public static readonly string[] ID_S220_GRACE_PERIOD = T("ID_S220_GRACE_PERIOD", "Grace period");
        public static readonly string[] ID_S230_LOCK_OUT = T("ID_S230_LOCK_OUT", "Lock-out");
        public static readonly string[] ID_S240_RETEST_TIME = T("ID_S240_RETEST_TIME", "Retest time");
        public static readonly string[] ID_S241_MULTI_RETEST_TIME = T("ID_S241_MULTI_RETEST_TIME", "Multi retest time");
        public static readonly string[] ID_S250_START_PERIOD = T("ID_S250_START_PERIOD", "Start period");
        public static readonly string[] ID_S251_RESTART_PERIOD = T("ID_S251_RESTART_PERIOD", "Restart period");
        public static readonly string[] ID_S260_BLOCKING_TIME = T("ID_S260_BLOCKING_TIME", "Blocking time");
        public static readonly string[] ID_S410_UNIT = T("ID_S410_UNIT", "Unit");
        public static readonly string[] ID_S420_BLOCKING_LIMIT = T("ID_S420_BLOCKING_LIMIT", "Blocking limit");
        public static readonly string[] ID_S430_DISPLAY_MODE = T("ID_S430_DISPLAY_MODE", "Display mode");
        public static readonly string[] ID_S440_BLOW_LEVEL = T("ID_S440_BLOW_LEVEL", "Blow level");
        public static readonly string[] ID_S450_TYPE_OF_BLOWING = T("ID_S450_TYPE_OF_BLOWING", "Type of blowing");
        public static readonly string[] ID_S610_DOOR_TRIGGER = T("ID_S610_DOOR_TRIGGER", "Door trigger");
        public static readonly string[] ID_S620_ALARM_RELAY = T("ID_S620_ALARM_RELAY", "Alarm relay");
        public static readonly string[] ID_S630_MOTORCYCLE = T("ID_S630_MOTORCYCLE", "Motorcycle");
        public static readonly string[] ID_S640_DRIVER_CHANGE = T("ID_S640_DRIVER_CHANGE", "Driver change");
        public static readonly string[] ID_S810_PIN_CODE = T("ID_S810_PIN_CODE", "PIN code");
        public static readonly string[] ID_U010_READ_LOG = T("ID_U010_READ_LOG", "Read log");
        public static readonly string[] ID_U020_DELETE_LOG = T("ID_U020_DELETE_LOG", "Delete log");
        public static readonly string[] ID_U030_DOWNLOAD = T("ID_U030_DOWNLOAD", "Download");
        public static readonly string[] ID_U035_PRINT = T("ID_U035_PRINT", "Print");
        public static readonly string[] ID_U040_FILTER = T("ID_U040_FILTER", "Filter");
        public static readonly string[] ID_U041_APPLY_FILTERS = T("ID_U041_APPLY_FILTERS", "Apply filters");
        public static readonly string[] ID_U042_CLEAR_FILTERS = T("ID_U042_CLEAR_FILTERS", "Clear filters");
        public static readonly string[] ID_U050_SELECT_ALL = T("ID_U050_SELECT_ALL", "Select all");
        public static readonly string[] ID_U061_SURE_CLEAR_SCREEN = T("ID_U061_SURE_CLEAR_SCREEN", "Are you sure you want to clear the screen?");
        public static readonly string[] ID_U320_EVENT_DATE = T("ID_U320_EVENT_DATE", "Event date");
        public static readonly string[] ID_U330_TYPE_EVENT = T("ID_U330_TYPE_EVENT", "Event type");
        public static readonly string[] ID_U332_EVENT_CODE = T("ID_U332_EVENT_CODE", "Event code");
        public static readonly string[] ID_U340_COORDINATE = T("ID_U340_COORDINATE", "Coordinates");
        public static readonly string[] ID_U350_IMAGE = T("ID_U350_IMAGE", "Image");
        public static readonly string[] ID_U360_MAP = T("ID_U360_MAP", "Map");
        public static readonly string[] ID_U409_SELECT = T("ID_U409_SELECT", "Select");
        public static readonly string[] ID_U410_TEST_NUMBER = T("ID_U410_TEST_NUMBER", "Test number");
        public static readonly string[] ID_U420_RESULT = T("ID_U420_RESULT", "Result");
        public static readonly string[] ID_U421_PASS = T("ID_U421_PASS", "Pass");
        public static readonly string[] ID_U422_FAIL = T("ID_U422_FAIL", "Fail");
        public static readonly string[] ID_U424_ERROR = T("ID_U424_ERROR", "Error");
        public static readonly string[] ID_U425_DENSITY = T("ID_U425_DENSITY", "Concentration");
        public static readonly string[] ID_U430_TEST_DATE_TIME = T("ID_U430_TEST_DATE_TIME", "Test date/time");
        public static readonly string[] ID_U431_TEST_DATE = T("ID_U431_TEST_DATE", "Test date");
        public static readonly string[] ID_U433_TEST_TIME = T("ID_U433_TEST_TIME", "Test time");
        public static readonly string[] ID_U435_RESULT_SUMMARY = T("ID_U435_RESULT_SUMMARY", "Result summary");
        public static readonly string[] ID_U440_TEST_MODE = T("ID_U440_TEST_MODE", "Test mode");
        public static readonly string[] ID_U441_NORMAL = T("ID_U441_NORMAL", "Normal");
        public static readonly string[] ID_U442_QUICK = T("ID_U442_QUICK", "Quick");
        public static readonly string[] ID_U443_MANUAL = T("ID_U443_MANUAL", "Manual");
        public static readonly string[] ID_U444_PASSIVE = T("ID_U444_PASSIVE", "Passive");
        /// <summary>
        /// Same English as ID_U424_ERROR, each under its own key.
        /// </summary>
        public static readonly string[] ID_U445_ERROR = T("ID_U445_ERROR", "Error");
        public static readonly string[] ID_U446_NA = T("ID_U446_NA", "N/A");
        public static readonly string[] ID_U447_TODAY = T("ID_U447_TODAY", "Today");
        public static readonly string[] ID_U448_WEEK = T("ID_U448_WEEK", "Week");
        public static readonly string[] ID_U449_MONTH = T("ID_U449_MONTH", "Month");
        public static readonly string[] ID_U450_TEST_TYPE = T("ID_U450_TEST_TYPE", "Test type");
        public static readonly string[] ID_U451_MOUTHPIECE = T("ID_U451_MOUTHPIECE", "Mouthpiece");
        public static readonly string[] ID_U452_MP = T("ID_U452_MP", "MP");
        public static readonly string[] ID_U453_FUNNEL = T("ID_U453_FUNNEL", "Funnel");
        public static readonly string[] ID_U454_MA_RESULT = T("ID_U454_MA_RESULT", "MA result");
        public static readonly string[] ID_U455_MA_ON = T("ID_U455_MA_ON", "MA on");
        public static readonly string[] ID_U456_NO_MA = T("ID_U456_NO_MA", "No MA");
        public static readonly string[] ID_U457_MA_SUSP = T("ID_U457_MA_SUSP", "MA susp.");
        public static readonly string[] ID_U458_MA_DET = T("ID_U458_MA_DET", "MA det.");
        public static readonly string[] ID_U459_MA_OFF = T("ID_U459_MA_OFF", "MA off");
        public static readonly string[] ID_U460_GPS = T("ID_U460_GPS", "GPS");
        /// <summary>
        /// ID_U360_MAP has the same English.
        /// </summary>
        public static readonly string[] ID_U461_MAP = T("ID_U461_MAP", "Map");
        public static readonly string[] ID_U470_CAL_DATE = T("ID_U470_CAL_DATE", "Cal. date");
        public static readonly string[] ID_U480_SERIAL_NUMBER = T("ID_U480_SERIAL_NUMBER", "Serial number");
        public static readonly string[] ID_U490_UNIT_MODEL = T("ID_U490_UNIT_MODEL", "Unit model");
        public static readonly string[] ID_U500_FIRMWARE_VERSION = T("ID_U500_FIRMWARE_VERSION", "Firmware version");
        public static readonly string[] ID_U510_LOG_READ_COMPLETE = T("ID_U510_LOG_READ_COMPLETE", "Log read complete.");
        public static readonly string[] ID_U520_LOG_READ_TIME_OUT = T("ID_U520_LOG_READ_TIME_OUT", "Log read timed out.");
        public static readonly string[] ID_U530_LOG_DEL_CONFIRM = T("ID_U530_LOG_DEL_CONFIRM", "All logs on the device will be deleted.");
        public static readonly string[] ID_U540_LOG_DEL_PRESS_OK = T("ID_U540_LOG_DEL_PRESS_OK", "Press OK to continue.");
        public static readonly string[] ID_U550_NO_ITEMS = T("ID_U550_NO_ITEMS", "No items.");
        public static readonly string[] ID_U551_NUM_RESULTS = T("ID_U551_NUM_RESULTS", "Number of results");
        public static readonly string[] ID_U556_EXPORT_LIST_BTN = T("ID_U556_EXPORT_LIST_BTN", "Export list");
        public static readonly string[] ID_U557_EXPORT_TEST_BTN = T("ID_U557_EXPORT_TEST_BTN", "Export test");
        public static readonly string[] ID_U562_EXPORT_FAILED = T("ID_U562_EXPORT_FAILED", "Export failed");
        public static readonly string[] ID_U563_NO_ITEMS_SELECTED = T("ID_U563_NO_ITEMS_SELECTED", "No items are selected.");
        public static readonly string[] ID_U710_BATTERY_LOW_ERROR = T("ID_U710_BATTERY_LOW_ERROR", "Battery low error");
        public static readonly string[] ID_U711_BLOW_ERROR = T("ID_U711_BLOW_ERROR", "Blow error");
        public static readonly string[] ID_U712_FLICK_ERROR = T("ID_U712_FLICK_ERROR", "Flick error");
        public static readonly string[] ID_U713_TIMEOUT_ERROR = T("ID_U713_TIMEOUT_ERROR", "Timeout error");
        public static readonly string[] ID_U714_OFFSET_ERROR = T("ID_U714_OFFSET_ERROR", "Offset error");
        public static readonly string[] ID_U715_SOL_ERROR = T("ID_U715_SOL_ERROR", "Solenoid error");
        public static readonly string[] ID_U740_BATTERY_LEVEL = T("ID_U740_BATTERY_LEVEL", "Battery level");
        public static readonly string[] ID_U750_ALARM_LIMIT = T("ID_U750_ALARM_LIMIT", "Alarm limit");
        public static readonly string[] ID_U760_TEMPERATURE = T("ID_U760_TEMPERATURE", "Temperature");
        public static readonly string[] ID_V010_CAL_FAIL = T("ID_V010_CAL_FAIL", "Calibration check failed");
        public static readonly string[] ID_V020_EXPECTED_VALUE = T("ID_V020_EXPECTED_VALUE", "Expected value");
        public static readonly string[] ID_V030_ACTUAL_VALUE = T("ID_V030_ACTUAL_VALUE", "Actual value");
        public static readonly string[] ID_W010_SELECT_BIN_FILE = T("ID_W010_SELECT_BIN_FILE", "Select BIN file");
        public static readonly string[] ID_W011_BIN_FILE_PATH = T("ID_W011_BIN_FILE_PATH", "BIN file path");
        public static readonly string[] ID_W020_START_UPDATE = T("ID_W020_START_UPDATE", "Start update");
        public static readonly string[] ID_W030_AUTOMATIC_UPDATE = T("ID_W030_AUTOMATIC_UPDATE", "Automatic update");
        public static readonly string[] ID_W040_CHANGE = T("ID_W040_CHANGE", "Change");
        public static readonly string[] ID_W210_PROGRESS_RATE = T("ID_W210_PROGRESS_RATE", "Progress");
        public static readonly string[] ID_W410_UPDATE_FIRMWARE = T("ID_W410_UPDATE_FIRMWARE", "The firmware will be updated.");
        public static readonly string[] ID_W420_UPDATE_START = T("ID_W420_UPDATE_START", "Do you want to start the update?");
        public static readonly string[] ID_W430_CANCEL_UPDATE = T("ID_W430_CANCEL_UPDATE", "Do you want to cancel the update?");
        public static readonly string[] ID_W440_NOT_FOUND_BIN = T("ID_W440_NOT_FOUND_BIN", "The BIN file was not found.");
        /// <summary>
        /// A new ID_* entry can go anywhere below the shared collections. Its position only decides
        /// where its pair lands in s_listAll.
        /// </summary>
        public static readonly string[] ID_X040_NO_BLUETOOTH = T("ID_X040_NO_BLUETOOTH", "No Bluetooth adapter was found.");

        //=====================================================================================
        static readonly string[] s_L_CALIBRATION_CHECK = T("L_CALIBRATION_CHECK", "Calibration check");
        static readonly string[] s_L_CB_SERIAL_NUMBER = T("L_CB_SERIAL_NUMBER", "CB serial number");
        static readonly string[] s_L_CB_SN = T("L_CB_SN", "CB S/N");
        static readonly string[] s_L_CB_VAT = T("L_CB_VAT", "CB battery");
        static readonly string[] s_L_CONTROL_BOX_SERIAL_NUMBER = T("L_CONTROL_BOX_SERIAL_NUMBER", "Control box serial number");
        static readonly string[] s_L_CONTROL_UNIT_RELAY = T("L_CONTROL_UNIT_RELAY", "Control unit relay");
        static readonly string[] s_L_CONTROL_UNIT_SOUND = T("L_CONTROL_UNIT_SOUND", "Control unit sound");
        static readonly string[] s_L_DATE_VALUE_ERROR = T("L_DATE_VALUE_ERROR", "Date value error");
        /// <summary>
        /// A complete sentence with a full stop, unlike the other L_* texts.
        /// </summary>
        static readonly string[] s_L_ERROR_START_PERIOD = T("L_ERROR_START_PERIOD", "The start period must not be longer than the restart period.");
        static readonly string[] s_L_HANDSET_SERIAL_NUMBER = T("L_HANDSET_SERIAL_NUMBER", "Handset serial number");
        static readonly string[] s_L_HS_SERIAL_NUMBER = T("L_HS_SERIAL_NUMBER", "HS serial number");
        static readonly string[] s_L_HS_SN = T("L_HS_SN", "HS S/N");
        static readonly string[] s_L_HS_VAT = T("L_HS_VAT", "HS battery");
        static readonly string[] s_L_MULTI_RETEST_TIME_MAX = T("L_MULTI_RETEST_TIME_MAX", "Multi retest time (max)");
        static readonly string[] s_L_MULTI_RETEST_TIME_MIN = T("L_MULTI_RETEST_TIME_MIN", "Multi retest time (min)");
        static readonly string[] s_L_OVERRIDE_ADDITIONAL_BUTTON = T("L_OVERRIDE_ADDITIONAL_BUTTON", "Override additional button");
        static readonly string[] s_L_OVERRIDE_TIME = T("L_OVERRIDE_TIME", "Override time");
        static readonly string[] s_L_PART_1 = T("L_PART_1", "Part 1");
        static readonly string[] s_L_PART_2 = T("L_PART_2", "Part 2");
        static readonly string[] s_L_RETEST_TIME_MAX = T("L_RETEST_TIME_MAX", "Retest time (max)");
        static readonly string[] s_L_RETEST_TIME_MIN = T("L_RETEST_TIME_MIN", "Retest time (min)");
        /// <summary>
        /// The first part of this pair is the public ID_P210_SOFTWARE_CHANGE_PART1. This second
        /// part is reached only through the L_SOFTWARE_CHANGE_PART2 property.
        /// </summary>
        static readonly string[] s_L_SOFTWARE_CHANGE_PART2 = T("L_SOFTWARE_CHANGE_PART2", "Software change (part 2)");
        static readonly string[] s_L_TIME_RESET = T("L_TIME_RESET", "Time reset");

        /// <summary>
        /// Each property calls GET_TEXT on every read and caches nothing, so it always returns the
        /// current language's text. A control given the text once keeps it until the property is
        /// read again.
        /// </summary>
        public static string L_CALIBRATION_CHECK => GET_TEXT(s_L_CALIBRATION_CHECK);
        public static string L_CB_SERIAL_NUMBER => GET_TEXT(s_L_CB_SERIAL_NUMBER);
        public static string L_CB_SN => GET_TEXT(s_L_CB_SN);
        public static string L_CB_VAT => GET_TEXT(s_L_CB_VAT);
        public static string L_CONTROL_BOX_SERIAL_NUMBER => GET_TEXT(s_L_CONTROL_BOX_SERIAL_NUMBER);
        public static string L_CONTROL_UNIT_RELAY => GET_TEXT(s_L_CONTROL_UNIT_RELAY);
        public static string L_CONTROL_UNIT_SOUND => GET_TEXT(s_L_CONTROL_UNIT_SOUND);
        public static string L_DATE_VALUE_ERROR => GET_TEXT(s_L_DATE_VALUE_ERROR);
        public static string L_ERROR_START_PERIOD => GET_TEXT(s_L_ERROR_START_PERIOD);
        public static string L_HANDSET_SERIAL_NUMBER => GET_TEXT(s_L_HANDSET_SERIAL_NUMBER);
        public static string L_HS_SERIAL_NUMBER => GET_TEXT(s_L_HS_SERIAL_NUMBER);
        public static string L_HS_SN => GET_TEXT(s_L_HS_SN);
        public static string L_HS_VAT => GET_TEXT(s_L_HS_VAT);
        public static string L_MULTI_RETEST_TIME_MAX => GET_TEXT(s_L_MULTI_RETEST_TIME_MAX);
        public static string L_MULTI_RETEST_TIME_MIN => GET_TEXT(s_L_MULTI_RETEST_TIME_MIN);
        public static string L_OVERRIDE_ADDITIONAL_BUTTON => GET_TEXT(s_L_OVERRIDE_ADDITIONAL_BUTTON);
        public static string L_OVERRIDE_TIME => GET_TEXT(s_L_OVERRIDE_TIME);
        public static string L_PART_1 => GET_TEXT(s_L_PART_1);
        public static string L_PART_2 => GET_TEXT(s_L_PART_2);
        public static string L_RETEST_TIME_MAX => GET_TEXT(s_L_RETEST_TIME_MAX);
        public static string L_RETEST_TIME_MIN => GET_TEXT(s_L_RETEST_TIME_MIN);
        public static string L_SOFTWARE_CHANGE_PART2 => GET_TEXT(s_L_SOFTWARE_CHANGE_PART2);
        /// <summary>
        /// Returns "Time reset" until s_dicText holds "L_TIME_RESET".
        /// </summary>
        public static string L_TIME_RESET => GET_TEXT(s_L_TIME_RESET);
    }
}
