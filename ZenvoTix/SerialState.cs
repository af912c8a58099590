using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Timers;
using System.Windows.Forms;
using FenvoniaCommon;
using static ZenvoTix.ST_DFU_Demo;

namespace ZenvoTix
{
    // ---------- 상태화 용 SERIAL PROCESS ---------- //
    class SerialState
    {
        /// <summary>off_flag
        /// 모든기기 닫기 flag</summary>
        internal static byte s_all_close_f; // 1: close
        internal static byte s_Cal_State; // Factory Calibration 상태 체크

        /// <summary>로그파일 쓰기용 stream변수</summary>
        internal static StreamWriter s_log_file = null;   // log_file변수

        //구조체 변수
        internal static CAL_MODE_T s_Cal_Mode_t;       //Factory Calibration
        internal static RESPONSE_STATUS_T s_res_status_t; // 정상 동작/Calibration 복귀/그외 동작 모드 구분
        internal static TE_ID_T s_Te_ID_t;             // ID 변경
        internal static TE_OPTION_T s_Te_Option_t;     // 임계알콜 및 시간 Option
        internal static TE_CONFIG_DATA_T s_Te_Config_Data_t; // 공장 환경
        internal static TE_SERVICE_T s_Te_Service_t;   //서비스 정보 (FW PN, VER, CNT, ETC)
        internal static TE_INFO_T s_Te_Info_t;         // Calibration 정보
        internal static TE_AD_DEVICE_INFO1_T s_Te_AD_Device_Info1_t = new TE_AD_DEVICE_INFO1_T { Serial_Number = new byte[8] };  // Model Name 추가 정보1
        internal static TE_AD_DEVICE_INFO2_T s_Te_AD_Device_Info2_t = new TE_AD_DEVICE_INFO2_T { FW_Ver_1 = new byte[2], Model_Name = new byte[8] };  // Model Name 추가 정보2
        internal static TE_AD_CURRENT_DATE_TIME_T s_Te_AD_Current_Date_Time_t;  // DUT RTC 시간 추가 정보
        internal static TIME_T s_curr_t;               // 일반 시간 포맷
        internal static G_SENSOR_T s_Te_G_Sensor_t;    // G-SENSOR DATA 변환
        internal static LOG_READ_T s_Te_Log_Read_t;    //로그정보 읽어오기
        internal static LOG_HEADER_T s_Te_Log_Header_Read_t = new LOG_HEADER_T { HandSet_ID = new byte[8], Control_ID = new byte[8] }; // 로그 헤더 읽어오기
        internal static CAL_DATA_T s_Cal_Data_t;
        internal static EEPROM_DATA_T s_Eeprom_data_t;

        internal static DIAGNOSIS_ACT_T s_Diagnosis_Act_t;  //자가진단 명령 싸는 용도
        internal static DIAGNOSIS_READ_T s_Diagnosis_Read_t; //자가진단 응답 받는 용도
        internal static CMD_STATUS_T s_cmd_status_t;
        internal static CMD_VALUE_T s_cmd_value_t;

        internal static string s_str_Cal_First = string.Empty;   // 보정 체크 1
        internal static string s_str_Cal_Second = string.Empty;  // 보정 체크 2
        internal static string s_str_Cal_Check = string.Empty;   // 취합된 보정 결과

        internal static string s_str_log_file_name = string.Empty;   // log file name

        internal static bool s_Calibration_Check_f = false;

        internal static byte s_message_f = 0;  //검사 끝나면 한개씩 수신되므로 sorting용
        internal static ushort s_receive_tail = 0; //탭전용 End 값 1 : 로그 수신 완료, 탭 전용
        internal static bool s_Log_Write_f = false;
        internal static bool s_diag_receive_f = false;   //자가진단 데이터 수신

        internal static byte s_HS_Connect = 0;       // 핸드셋 연결시 처음에 읽히는거 먼저 읽고 버림
        internal static bool s_bUpdate_TE_ID = false; //TE ID READ UPDATE 1TYPE USE

        internal static ushort s_packet_cnt = 0; //FW_UPDATE CODE SIZE
        internal static uint s_Log_Write_Packet_Cnt = 0; // 로그 데이터 쓰기 편하게 용도
        internal static DLG_ENUM s_dlg_enum = DLG_ENUM.DLG_MAIN_PART1_ENUM;   // 화면전환용 결국에 열핏됨

        /// <summary>
        /// Decode buffer length is fixed by the event size constant; the receiving code must keep
        /// indexes below it.
        /// </summary>
        internal static byte[] s_Rx_Decode_buff = new byte[(int)_DEF_VERSION.EVENT_SIZE];
        internal static byte[] s_length_buff = new byte[4];      // 길이 측정

        internal static uint s_Rx_length_size = 0;
        internal static byte s_Rx_Size_Cnt = 0;
        internal static byte s_Rx_Decode_Cnt = 0;
        internal static uint s_Sweden_Log_cnt = 0;
        internal static bool s_fw_update_receive_start_mode_f = false;
        internal static bool s_Log_Delete_action_f = false;  //로그 다지울 때까지 기다리는 대기 상태 FW_UPDATE 용
        internal static bool s_DUT_Live_Check_f = false;  //DUT명령 수행중인지 체크

        internal static bool s_FW_Version_Check_f = false; //FW버전 체크

        internal static void F_fn_Cal_Status()
        {
            string _str = "";
            bool _ok_check_f = true;

            // Status codes are single-bit values except 0; a combined or unknown value matches no
            // branch, leaves the text empty and still counts as passed.
            if (s_cmd_status_t.working_status == 0) // 예열 중
            {
                _str = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_M120_PRE_HEAT);
            }
            else if (s_cmd_status_t.working_status == 1) //Warm Up
            {
                _str = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_M130_WARM_UP);
            }
            else if (s_cmd_status_t.working_status == 2) //Blow 대기 중
            {
                _str = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_M140_BLOW_WAIT);
            }
            else if (s_cmd_status_t.working_status == 4) //Blowing 중
            {
                _str = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_M150_BLOWING);
            }
            else if (s_cmd_status_t.working_status == 8) // Blow를 끝내고 결과 연산 중
            {
                _str = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_M160_CALCULATING);
            }
            else if (s_cmd_status_t.working_status == 0x10) // Lock Out
            {
                _str = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_M170_LOCK_OUT);
                // Only lockout and early-service statuses mark the check failed; every other
                // status passes.
                _ok_check_f = false;    //하나라도 실패하면 재검사 처리
            }
            else if (s_cmd_status_t.working_status == 0x80)
            {
                // Fuel Cell Error 시간 전에 음주 후 분석 카트리지 교체 요구
                _str = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_M180_EARLY_SERVICE);
                _ok_check_f = false;    //하나라도 실패하면 재검사 처리
            }

            // Only stages 0, 2 and 4 store the text; other stage values still refresh the display
            // with the result flag.
            if (s_Cal_State == 0)
                s_str_Cal_First = _str;
            else if (s_Cal_State == 2)
                s_str_Cal_Second = _str;
            else if (s_Cal_State == 4)
                s_str_Cal_Check = _str;

            // Relies on the calibration panel instance already existing; this runs whenever a
            // status arrives.
            Panels.MenuIcon13_Calibration.s_self.F_Display_CAL_STATUS(_ok_check_f);
        }

        internal static string F_Read_TE_HS_ID(TE_ID_T _te_id)
        {
            byte[] _by =
            {
                _te_id.HS_ID_1,
                _te_id.HS_ID_2,
                _te_id.HS_ID_3,
                _te_id.HS_ID_4,
                _te_id.HS_ID_5,
                _te_id.HS_ID_6,
                _te_id.HS_ID_7,
                _te_id.HS_ID_8
            };

            // Always decodes all 8 bytes, so zero padding stays in the string as NUL characters.
            return Encoding.ASCII.GetString(_by);
        }

        internal static string F_Read_TE_CB_ID(TE_ID_T _te_id)
        {
            byte[] _by =
            {
                _te_id.CB_ID_1,
                _te_id.CB_ID_2,
                _te_id.CB_ID_3,
                _te_id.CB_ID_4,
                _te_id.CB_ID_5,
                _te_id.CB_ID_6,
                _te_id.CB_ID_7,
                _te_id.CB_ID_8
            };

            return Encoding.ASCII.GetString(_by);
        }
        internal static void F_Write_TE_HS_ID(string _hs_id)
        {
            byte[] _by = Encoding.ASCII.GetBytes(_hs_id);

            // IDs must encode to exactly 8 ASCII bytes; any other length leaves the stored ID
            // unchanged with no error reported. Non-ASCII characters become '?' before the check.
            if (_by != null && _by.Length == 8)
            {
                s_Te_ID_t.HS_ID_1 = _by[0];
                s_Te_ID_t.HS_ID_2 = _by[1];
                s_Te_ID_t.HS_ID_3 = _by[2];
                s_Te_ID_t.HS_ID_4 = _by[3];
                s_Te_ID_t.HS_ID_5 = _by[4];
                s_Te_ID_t.HS_ID_6 = _by[5];
                s_Te_ID_t.HS_ID_7 = _by[6];
                s_Te_ID_t.HS_ID_8 = _by[7];
            }
        }
        internal static void F_Write_TE_CB_ID(string _cb_id)
        {
            byte[] _by = Encoding.ASCII.GetBytes(_cb_id);

            if (_by != null && _by.Length == 8)
            {
                s_Te_ID_t.CB_ID_1 = _by[0];
                s_Te_ID_t.CB_ID_2 = _by[1];
                s_Te_ID_t.CB_ID_3 = _by[2];
                s_Te_ID_t.CB_ID_4 = _by[3];
                s_Te_ID_t.CB_ID_5 = _by[4];
                s_Te_ID_t.CB_ID_6 = _by[5];
                s_Te_ID_t.CB_ID_7 = _by[6];
                s_Te_ID_t.CB_ID_8 = _by[7];
            }
        }

        internal static void F_Copy_TE_INFO_T(Byte[] _bufData, int _startIdx, int _copyLength)
        {
            // Returns without copying when the range is empty, negative or past the buffer end,
            // leaving the previous values in s_Te_Info_t.
            if (_startIdx < 0 || _copyLength <= 0 || _bufData == null || _bufData.Length < _startIdx + _copyLength)
                return;
            int _i = 0;
            // Each field is copied only while bytes remain, so a short length fills a prefix of
            // fields in this order and leaves the rest unchanged; lengths above 7 copy just the 7
            // fields.
            if (_i < _copyLength) s_Te_Info_t.FW_Ver_1 = _bufData[_startIdx + _i++];       // 펌웨어 버젼1
            if (_i < _copyLength) s_Te_Info_t.FW_Ver_2 = _bufData[_startIdx + _i++];       // 펌웨어 버젼2
            if (_i < _copyLength) s_Te_Info_t.CAL_Time_year = _bufData[_startIdx + _i++];
            if (_i < _copyLength) s_Te_Info_t.CAL_Time_month = _bufData[_startIdx + _i++];
            if (_i < _copyLength) s_Te_Info_t.CAL_Time_day = _bufData[_startIdx + _i++];
            if (_i < _copyLength) s_Te_Info_t.CAL_Time_hour = _bufData[_startIdx + _i++];
            if (_i < _copyLength) s_Te_Info_t.CAL_Time_minute = _bufData[_startIdx + _i++];
        }
        internal static object F_ByteToStructure(byte[] _bufData, int _startIdx, Type _objType, int _copyLength)
        {
            try
            {
                if (_startIdx < 0 || _copyLength <= 0 || _bufData == null || _bufData.Length < _startIdx + _copyLength)
                    return null;

                // Unmanaged buffer holds only _copyLength bytes; if the struct is larger,
                // PtrToStructure reads past it before the size check rejects the result.
                IntPtr buff = Marshal.AllocHGlobal(_copyLength);
                Marshal.Copy(_bufData, _startIdx, buff, _copyLength);
                object _stucType = Marshal.PtrToStructure(buff, _objType);
                // The buffer is freed only on the normal path; if PtrToStructure throws, the catch
                // returns null without freeing it.
                Marshal.FreeHGlobal(buff);
                // The size check runs after PtrToStructure, so a packet whose length differs from
                // the marshaled struct size is still decoded but then discarded with a log entry
                // and a null result. Callers must pass exactly Marshal.SizeOf of the target type.
                if (Marshal.SizeOf(_stucType) != _copyLength)
                {
                    FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("different size of " + _objType.Name + ": struct=" + Marshal.SizeOf(_stucType) + " / packet length=" + _copyLength);
                    return null;
                }

                return _stucType;
            }
            catch
            {
                return null;
            }
        }

        internal static byte[] F_StructureToByte(object obj)
        {
            try
            {
                if (obj == null)
                    return null;
                int _length = Marshal.SizeOf(obj);
                IntPtr _buff = Marshal.AllocHGlobal(_length);
                // fDeleteOld is false because the buffer is freshly allocated and holds no prior
                // structure whose references would need releasing.
                Marshal.StructureToPtr(obj, _buff, false);
                byte[] _bytes = new byte[_length];
                Marshal.Copy(_buff, _bytes, 0, _length);
                // As above, an exception from StructureToPtr or Copy leaves the unmanaged buffer
                // allocated; the caller only sees null.
                Marshal.FreeHGlobal(_buff);
                return _bytes;
            }
            catch
            {
                return null;
            }
        }
    }
    class _DEF_SERIAL
    {
        internal const byte DUT_ID_CHANGE = 1;
        internal const byte HANDSET_LOG_ONLY_DEL = 2;
        internal const byte LOG_ALL_DEL = 4;
    }

    class AF50AD_TestLog
    {
        internal enum MouthAlcohol
        {
            NO_MA = 0,
            SUSPECTED = 1,
            DETECTED = 2,
            NONE = 3,
            MA_NO_USED = NO_MA,
            ERROR = 10 // key of the error text in S_DIC_SAMPLING_MODE_50AD
        }
        internal enum BlowMode
        {
            NORMAL_NORMAL_AUTO = 0,
            NORMAL_NORMAL_MANUAL = 1,
            NORMAL_MA_AUTO = 2,
            EOB_NORMAL_AUTO = 3,
            EOB_NORMAL_MANUAL = 4,
            EOB_MA_AUTO = 5,
            FUNNEL_AUTO = 6,
            FUNNEL_MANUAL = 7,
            DRUNK_TEST_START = FUNNEL_AUTO, // funnel tests give pass/fail, no density
            DRUNK_TEST_LIMIT = FUNNEL_MANUAL
        }
        internal enum SOL_MODE : byte { NORMAL = 0, BLOW_SUCK = 2, BLOW_SUCK_3 = 3 } // keys of S_DIC_SAMPLING_MODE_50AD
        internal enum ErrorCode
        {
            NO_ERROR = 0,
            ERROR_NONE = NO_ERROR,
            ERROR_BATT = 1,
            ERROR_FLICK = 2,
            ERROR_TIMEOUT = 3,
            ERROR_OFFSET = 4,
            ERROR_FLOW = 5,
            ERROR_SOL = 6
        }
        internal int TestNumber;
        internal int Density;
        internal DateTime Datetime;
        internal int AlarmLimit;
        internal MouthAlcohol MA;
        internal BlowMode BlowType;
        internal int BBR;
        internal ErrorCode Error;
        internal byte Unit;
        internal byte DecimalPlace;
    }
    class ST_DFU_Demo : Win32Usb
    {
        public class MappingSector
        {
            public enum SectorType
            {
                InternalFLASH,
                OptionBytes,
                OTP,
                DeviceFeature,
                Other
            }
            public SectorType Type;
            public string Name;
            public uint dwStartAddress;
            public uint dwSectorIndex;
            public uint dwSectorSize;

            public MappingSector(string Name, SectorType SType, uint StartAddress, uint Size, ushort SectorIndex)
            {
                this.Name = Name;
                this.Type = SType;
                this.dwStartAddress = StartAddress;
                this.dwSectorSize = Size;
                this.dwSectorIndex = SectorIndex;
            }
        }
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct DFU_FunctionalDescriptor
        {
            public Byte bLength;                  // Size of this descriptor in bytes : 9
            public Byte bDescriptorType;          // Functional descriptor type
            public Byte bmAttributes;             //Attributes
            public UInt16 wDetachTimeOut;         // Time, in milliseconds, that the device will wait after receipt of the DETACH request
            public UInt16 wTransfertSize;         // Maximum number of bytes that the device can accept per control-write transaction
            public UInt16 bcdDFUVersion;          // DFU Specification Release number in BCD format
        };

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct DFU_Status
        {
            public Byte bStatus;                  //  Status
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public Byte[] bwPollTimeout;          // Minimum time, in milliseconds, that the host should wait before sending a subsequent GETSTATUS request
            public Byte bState;                   // State
            public Byte iString;                  // Index of status description in string table
        };

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct USB_DeviceDescriptor
        {
            public Byte bLength;
            public Byte bDescriptorType;
            public UInt16 bcdUSB;
            public Byte bDeviceClass;
            public Byte bDeviceSubClass;
            public Byte bDeviceProtocol;
            public Byte bMaxPacketSize0;
            public UInt16 idVendor;
            public UInt16 idProduct;
            public UInt16 bcdDevice;
            public Byte iManufacturer;
            public Byte iProduct;
            public Byte iSerialNumber;
            public Byte bNumConfigurations;
        };

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct USB_InterfaceDescriptor
        {
            public Byte bLength;
            public Byte bDescriptorType;
            public Byte bInterfaceNumber;
            public Byte bAlternateSetting;
            public Byte bNumEndpoints;
            public Byte bInterfaceClass;
            public Byte bInterfaceSubClass;
            public Byte bInterfaceProtocol;
            public Byte iInterface;
        };
        [DllImport("STDFU.dll", EntryPoint = "STDFU_Open", CharSet = CharSet.Ansi)]
        public static extern UInt32 STDFU_Open([MarshalAs(UnmanagedType.LPStr)] string szDevicePath, out IntPtr hDevice);
        [DllImport("STDFU.dll", EntryPoint = "STDFU_SelectCurrentConfiguration", CharSet = CharSet.Ansi)]
        public static extern UInt32 STDFU_SelectCurrentConfiguration(ref IntPtr hDevice, UInt32 ConfigIndex, UInt32 InterfaceIndex, UInt32 AlternateSetIndex);

        [DllImport("STDFU.dll", EntryPoint = "STDFU_GetDeviceDescriptor", CharSet = CharSet.Auto)]
        public static extern UInt32 STDFU_GetDeviceDescriptor(ref IntPtr handle, ref USB_DeviceDescriptor descriptor);

        [DllImport("STDFU.dll", EntryPoint = "STDFU_GetDFUDescriptor", CharSet = CharSet.Auto)]
        public static extern UInt32 STDFU_GetDFUDescriptor(ref IntPtr handle, ref UInt32 DFUInterfaceNum, ref UInt32 NBOfAlternates, ref DFU_FunctionalDescriptor dfuDescriptor);

        [DllImport("STDFU.dll", EntryPoint = "STDFU_GetInterfaceDescriptor", CharSet = CharSet.Auto)]
        public static extern UInt32 STDFU_GetInterfaceDescriptor(ref IntPtr handle, UInt32 ConfigIndex, UInt32 InterfaceIndex, UInt32 AlternateIndex, ref USB_InterfaceDescriptor usbDescriptor);

        [DllImport("STDFU.dll", EntryPoint = "STDFU_GetStringDescriptor", CharSet = CharSet.Auto)]
        public static extern UInt32 STDFU_GetStringDescriptor(ref IntPtr handle, UInt32 Index, IntPtr StringBuffer, UInt32 BufferSize);

        [DllImport("STDFU.dll", EntryPoint = "STDFU_Dnload", CharSet = CharSet.Ansi)]
        public static extern UInt32 STDFU_Dnload(ref IntPtr hDevice, [MarshalAs(UnmanagedType.LPArray)] Byte[] pBuffer, UInt32 nBytes, UInt16 nBlocks);

        [DllImport("STDFU.dll", EntryPoint = "STDFU_Upload", CharSet = CharSet.Ansi)]
        public static extern UInt32 STDFU_Upload(ref IntPtr hDevice, [MarshalAs(UnmanagedType.LPArray)] Byte[] pBuffer, UInt32 nBytes, UInt16 nBlocks);

        [DllImport("STDFU.dll", EntryPoint = "STDFU_Getstatus", CharSet = CharSet.Ansi)]
        public static extern UInt32 STDFU_GetStatus(ref IntPtr hDevice, ref DFU_Status dfuStatus);

        [DllImport("STDFU.dll", EntryPoint = "STDFU_Clrstatus", CharSet = CharSet.Ansi)]
        public static extern UInt32 STDFU_ClrStatus(ref IntPtr hDevice);

        private static readonly Guid GUID_DFU = new Guid(0x3FE809AB, 0xFB91, 0x4CB5, 0xA6, 0x43, 0x69, 0x67, 0x0D, 0x52, 0x36, 0x6E);
        private static readonly Guid GUID_APP = new Guid(0xCB979912, 0x5029, 0x420A, 0xAE, 0xB1, 0x34, 0xFC, 0x0A, 0x7D, 0x57, 0x26);

        /// <summary>
        /// STDFU return codes are offset by this base, so success equals the base itself rather
        /// than zero.
        /// </summary>
        private const UInt32 _STDFU_ERROR_OFFSET = 0x12340000;    // error messages returned by the STDFU DLL start at this value
        private const UInt32 _STDFU_NOERROR = (0 + _STDFU_ERROR_OFFSET);  // no error
        #region Variables

        //  Variables for methods that use the setupapi dll

        internal IntPtr m_DFU_hDevice = IntPtr.Zero;
        private DFU_Status m_DFU_Status = new DFU_Status();
        private Guid m_gHid = GUID_DFU;
        private string m_sDevicePath = string.Empty;
        private string m_sTempPath = string.Empty;
        private IntPtr m_hInfoSet = IntPtr.Zero;
        private SP_DEVINFO_DATA m_DevInfoData = new SP_DEVINFO_DATA();
        private DeviceInterfaceData m_oInterface = new DeviceInterfaceData();
        private IntPtr m_IntPtrBuffer = IntPtr.Zero;
        private uint m_RegType;
        private uint m_RequiredSize;
        private int m_nIndex;
        private const int _BUFFER_SIZE = 253;
        private const UInt16 _DOWN_BLOCK = 0;
        private const UInt16 _UP_BLOCK = 2;
        private Byte[] m_buf_UP = new byte[_UP_LENGTH];
        /// <summary>
        /// Declared after its use above, which is valid for a const; the upload buffer is 1024
        /// bytes, two of them the length header.
        /// </summary>
        private const int _UP_LENGTH = 1024;

        private int m_dataSize;

        private const byte STATE_IDLE = 0;  // Device is running its normal application.
        private const byte STATE_DETACH = 1;  // Device is running its normal application, has received the DFU_DETACH request, and is waiting for a USB reset
        private const byte STATE_DFU_IDLE = 2;  // mcu is operating in DFU mode and waiting for DFU commands
        private const byte STATE_DFU_DOWNLOAD_SYNC = 3;  // received a DFU_DNLOAD command; waiting for device_status request
        private const byte STATE_DFU_DOWNLOAD_BUS = 4;  // received DFU_DNLOAD request and device status request, waiting for USB reset
        private const byte STATE_DFU_DOWNLOAD_IDLE = 5;  // Device is processing a download operation; expecting DFU_DNLOAD requests
        private const byte STATE_DFU_MANIFEST_SYNC = 6;  // Device has received the final block of firmware from the host and is waiting for receipt of DFU_GETSTATUS to begin the Manifestation phase; or device has completed the Manifestation phase and is waiting for receipt of DFU_GETSTATUS.
        private const byte STATE_DFU_MANIFEST = 7;  // Device is in the Manifestation phase.
        private const byte STATE_DFU_MANIFEST_WAIT_RESET = 8; // Device has programmed its memories and is waiting for a USB reset or a power on reset.
        private const byte STATE_DFU_UPLOAD_IDLE = 9; //  DFU_UPLOAD sent
        private const byte STATE_DFU_ERROR = 10; // Device has detected an error including the receipt of an incorrect command or a corrupt file.
        /// <summary>
        /// Upload sync and busy values lie outside the 0–10 range of the other states.
        /// </summary>
        private const byte STATE_DFU_UPLOAD_SYNC = 145; // DFU_UPLOAD sent
        private const byte STATE_DFU_UPLOAD_BUSY = 146; // DFU_UPLOAD sent
        #endregion
        //*****************************************************************************
        //  Public Methods

        #region Public Methods

        public ST_DFU_Demo()
        {
            // SetupAPI rejects these structures unless cbSize is set to their own size before
            // first use.
            m_DevInfoData.cbSize = (uint)Marshal.SizeOf(m_DevInfoData);
            m_oInterface.Size = Marshal.SizeOf(m_oInterface);
        }

        //  Find USB devices

        internal bool F_FindDevice(ref string result)
        {
            result = m_sTempPath = string.Empty;
            m_gHid = GUID_DFU;
            m_IntPtrBuffer = IntPtr.Zero;

            try
            {
                m_hInfoSet = SetupDiGetClassDevs(ref m_gHid, null, IntPtr.Zero, DIGCF_PRESENT | DIGCF_INTERFACEDEVICE);

                //  Step through the available devices looking for the one we want.
                //  Quit if the SetupDiEnumDeviceInterfaces fails (no more devices found).

                m_RegType = m_RequiredSize = 0;
                m_nIndex = 0;

                // Enumeration stops at the first index where SetupDiEnumDeviceInterfaces fails;
                // the first device whose registry property read succeeds is chosen and the rest
                // are ignored.
                while (SetupDiEnumDeviceInterfaces(m_hInfoSet, 0, ref m_gHid, (uint)m_nIndex, ref m_oInterface))
                {
                    //  ok -  devices available


                    m_sTempPath = GetDevicePath(m_hInfoSet, ref m_oInterface);
                    //  lesen von DeviceInfo
                    if (SetupDiEnumDeviceInfo(m_hInfoSet, (uint)m_nIndex, ref m_DevInfoData))
                    {
                        //  DeviceInfo gefunden
                        m_IntPtrBuffer = Marshal.AllocHGlobal(_BUFFER_SIZE);

                        // Property 0 is read into a 253-byte buffer; the resulting string becomes
                        // the display name returned through result.
                        if (SetupDiGetDeviceRegistryProperty(m_hInfoSet, ref m_DevInfoData, 0, ref m_RegType, m_IntPtrBuffer, _BUFFER_SIZE, ref m_RequiredSize))
                        {
                            //  Alle Daten vorhanden

                            result = Marshal.PtrToStringAuto(m_IntPtrBuffer);
                            // The path is stored only on success; all other exits clear
                            // m_sDevicePath so F_ConnectDevice refuses to open anything.
                            m_sDevicePath = m_sTempPath;

                            return true;

                        }
                    }
                    m_nIndex++;
                }

            }
            catch (Exception e)
            {
                FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("ST_DFU_Demo/F_FindDevice: " + e.Message);
            }
            finally
            {
                // Runs on every exit, including the early return true, so the device info set is
                // never kept between calls.
                SetupDiDestroyDeviceInfoList(m_hInfoSet);

                // The buffer is allocated per matching device inside the loop, but only the last
                // allocation is freed here.
                if (m_IntPtrBuffer != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(m_IntPtrBuffer);
                }
            }

            //  Keine Devices vorhanden

            m_sDevicePath = string.Empty;
            return false;
        }

        internal bool F_ConnectDevice()
        {
            try
            {
                // STDFU calls report success as the offset value, not zero; the handle must also
                // be non-zero before the connection counts as open.
                if (m_sDevicePath != string.Empty && _STDFU_NOERROR == STDFU_Open(m_sDevicePath, out m_DFU_hDevice) && m_DFU_hDevice != IntPtr.Zero)
                    return true;
            }
            catch (Exception e)
            {
                FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("ST_DFU_Demo/F_ConnectDevice: " + e.Message);
            }
            // Any failure resets the handle so the send path's zero-handle guard skips transfers.
            m_DFU_hDevice = IntPtr.Zero;
            return false;
        }

        internal void F_DFU_SendData(Byte[] bufData)
        {
            try
            {
                // Only the send path guards against an unopened handle; the receive path calls the
                // DLL regardless.
                if (m_DFU_hDevice == IntPtr.Zero)
                    return;

                if (STDFU_GetStatus(ref m_DFU_hDevice, ref m_DFU_Status) != _STDFU_NOERROR)
                    return;

                // Exit Loop when expected state achieved
                while ((m_DFU_Status.bState != STATE_DFU_IDLE) && (m_DFU_Status.bState != STATE_DFU_DOWNLOAD_IDLE))
                {
                    if (STDFU_ClrStatus(ref m_DFU_hDevice) != _STDFU_NOERROR ||
                        STDFU_GetStatus(ref m_DFU_hDevice, ref m_DFU_Status) != _STDFU_NOERROR)
                        return;
                }
                // The return code of Dnload is not checked; a failed transfer is silent to the
                // caller.
                STDFU_Dnload(ref m_DFU_hDevice, bufData, (uint)bufData.Length, (ushort)_DOWN_BLOCK);
            }
            catch (Exception e)
            {
                FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("ST_DFU_Demo/F_DFU_SendData: " + e.Message);
            }
        }

        internal Byte[] F_DFU_ReceiveData()
        {
            try
            {
                // Clearing ensures stale bytes from a previous upload are never taken as a valid
                // length header.
                Array.Clear(m_buf_UP, 0, m_buf_UP.Length);
                if (STDFU_GetStatus(ref m_DFU_hDevice, ref m_DFU_Status) != _STDFU_NOERROR)
                    return null;

                // Exit Loop when expected state achieved
                while ((m_DFU_Status.bState != STATE_DFU_IDLE) && (m_DFU_Status.bState != STATE_DFU_UPLOAD_IDLE))
                {
                    if (STDFU_ClrStatus(ref m_DFU_hDevice) != _STDFU_NOERROR ||
                        STDFU_GetStatus(ref m_DFU_hDevice, ref m_DFU_Status) != _STDFU_NOERROR)
                        return null;
                }
                // Always requests the full 1024-byte buffer as block 2; the buffer was zeroed
                // first so a short reply yields a zero length prefix and a null result.
                STDFU_Upload(ref m_DFU_hDevice, m_buf_UP, (uint)m_buf_UP.Length, _UP_BLOCK);

                // Length prefix is read as high byte times 256 plus low byte. Example: header
                // bytes 0x01 0x02 give 258. A reply is returned only when 1 ≤
                // length ≤ 1022 (buffer size minus the two header bytes); otherwise the method
                // returns null.
                m_dataSize = m_buf_UP[0] * 256 + m_buf_UP[1];

                if (m_dataSize > 0 && m_dataSize <= m_buf_UP.Length - 2)
                {
                    byte[] _returnData = new byte[m_dataSize];
                    Array.Copy(m_buf_UP, 2, _returnData, 0, _returnData.Length);
                    return _returnData;
                }
            }
            catch (Exception e)
            {
                FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("ST_DFU_Demo/F_DFU_ReceiveData: " + e.Message);
            }

            return null;
        }
        #endregion

        //*****************************************************************************
        //  Private Methods

        #region Private Methods

        //  Get the device's pathname, needed for SetupDiGetDeviceInterfaceDetail to retrieve device information.
        //  Returns the pathname on success, null if no device is found.

        private string GetDevicePath(IntPtr hInfoSet,
                   ref DeviceInterfaceData oInterface)
        {
            Boolean bResult;

            uint nBytes = 0;

            //  To get the required size of the buffer, call SetupDiGetDeviceInterfaceDetail with
            //  DeviceInterfaceDetailData = IntPtr.Zero and DeviceInterfaceDetailSize = 0.
            //  This call will fail but it returns the required buffer size when DeviceInterfaceDetailSize = 0.

            //  After this call, nBytes contains the required buffer size.


            bResult = SetupDiGetDeviceInterfaceDetail(hInfoSet, ref oInterface, IntPtr.Zero, 0, ref nBytes, IntPtr.Zero);

            // The first call is expected to fail and only report the needed size in nBytes; a
            // success here means no size was obtained and null is returned.
            if (!bResult)
            {
                //  Create a PSP_DEVICE_INTERFACE_DETAIL_DATA structure with the size determined by pointer size.
                DeviceInterfaceDetailData oDetail = new DeviceInterfaceDetailData();
                //  Set cbSize in the PSP_DEVICE_INTERFACE_DETAIL_DATA structure.

                if (IntPtr.Size == 8)
                {
                    // cbSize must match the fixed part of the detail structure for the process
                    // bitness, not the full buffer size: 8 on 64-bit, 5 on 32-bit (4-byte DWORD
                    // plus one character).
                    oDetail.Size = 8; // pointers are 8 bytes
                }
                else if (IntPtr.Size == 4)
                {
                    oDetail.Size = 5; // pointers are 4 bytes
                }
                else
                {
                    //  The only other possibility for pointer is 2 bytes, but that's
                    //  not a valid possibility for a 64- or 32-bit Windows operating system.
                    throw new Exception("Operating system is neither 32 nor 64 bits!");
                }

                //  Fill in the data structure. The call now returns the path in DeviceInterfaceDetailData.

                bResult = SetupDiGetDeviceInterfaceDetail(hInfoSet,
                                                          ref oInterface,
                                                          ref oDetail,
                                                          nBytes,  //  The size from the first call.
                                                          ref nBytes,
                                                          IntPtr.Zero);

                if (bResult)
                {
                    return oDetail.DevicePath;
                }
            }
            //  Device not found

            return null;
        }

        #endregion
    }
}
