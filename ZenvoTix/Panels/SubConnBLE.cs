/*
 * Connects a Windows Forms panel to a measuring device over Bluetooth LE, and separately to a BLE
 * printer, through WinRTBLE instances. Discovery fills the device combo from advertisements.
 * ConnectSelectedDevice then starts three background workers. The connect worker pairs, finds the
 * characteristics and queues the first status reads; the send worker takes one packet at a time
 * from the shared queue; the receive worker polls the matching characteristic until DecodeResponse
 * accepts a reply. DecodeResponse writes command replies into the shared SerialState structures
 * and panels and turns log replies into test-log rows. The _isSending and _isWaitingAck flags keep
 * at most one request outstanding, and Reset returns that state and every protocol counter to its
 * start values.
 */
using FenvoniaCommon;
using FenvoniaCommon.BaseControls;
using FenvoniaCommon.BaseForms;
using FenvoniaCommon.FileHelpers;
using FenvoniaCommon.Utils;
using TeldaRia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Windows.Devices.Bluetooth;
using Windows.Storage.Streams;

namespace ZenvoTix.Panels
{
    /// <summary>
    /// The constructor stores each new instance in s_self, so the static printing entry point works
    /// through the most recently constructed instance. The send queue, protocol counters and
    /// version flags are static and therefore shared by every instance.
    /// </summary>
    public class SubConnBLE : UserControl
    {
        /// <summary>
        /// Each delegate matches one UI helper below, so that helper can re-invoke itself through
        /// Control.Invoke when a background worker calls it; Invoke blocks the worker until the UI
        /// thread has run the call.
        /// </summary>
        private delegate void ComboBox_InsertAddressCallback(object _item, int _index);
        private delegate void ComboBox_RemoveAddressCallback(object _item);
        private delegate void SetLoadingStatusCallback(bool _bLoading);
        private delegate void SetStatusPairingCallback(bool _bShowMsg, string _msg, bool _bShowLoding);
        private delegate void DisplayPinCodeCallback(string _pinCode);
        private delegate bool ResetCallback(bool _bClose, bool _bOpenNew);

        /// <summary>
        /// Both paths are built against the executable folder once, on first use of the type; the
        /// static constructor sets s_isDLLExist only when both files are present.
        /// </summary>
        private static readonly string _BLE_FILE1 = Application.StartupPath + "\\BLE_WinRT.dll";
        private static readonly string _BLE_FILE2 = Application.StartupPath + "\\Windows.winmd";

        /// <summary>
        /// Maps the hexadecimal text of a device's numeric Bluetooth address to the key string
        /// shown in the device combo. A device that reappears under a different key therefore
        /// replaces its old combo entry instead of adding a second one.
        /// </summary>
        private Dictionary<string, string> m_dicComboAddressName = new Dictionary<string, string>();

        /// <summary>
        /// Device link created by Discovery and set back to null by Disconnect; every worker checks
        /// it, and a null value sends the connect worker back to discovery.
        /// </summary>
        private WinRTBLE _winRTBLEInstance = null;
        /// <summary>
        /// Key of the chosen device in the WinRT device list; ConnectSelectedDevice sets it from
        /// the combo, and the advertisement callback fills it with the first device seen while it
        /// is still empty.
        /// </summary>
        internal string s_deviceAddress = "";
        /// <summary>
        /// The connect, send and receive workers are started together by ConnectSelectedDevice and
        /// cancelled by Disconnect; the discovery-timeout worker runs on its own after each scan
        /// start.
        /// </summary>
        private readonly BackgroundWorker _bgwConnectWorker = new BackgroundWorker();
        private readonly BackgroundWorker _bgwSendWorker = new BackgroundWorker();
        private readonly BackgroundWorker _bgwReceiveWorker = new BackgroundWorker();
        private readonly BackgroundWorker _bgwDiscoveryTimeoutWorker = new BackgroundWorker();
        
        /// <summary>
        /// Separate WinRT instance for the printer, so printer scans and writes never touch the
        /// device link's watcher, device list or characteristics.
        /// </summary>
        private WinRTBLE _winRTBLEPrinterInstance = null;

        /// <summary>
        /// Static guard set by the connect worker before pairing and cleared at the end of Pair, so
        /// a second pair attempt cannot start while one is running.
        /// </summary>
        private static bool s_isPairing = false;
        /// <summary>
        /// Shared outgoing queue of byte[] packets; the enqueue helpers and the send worker lock on
        /// the queue object itself, and each entry is sent whole as one characteristic write.
        /// </summary>
        internal static Queue s_queueBufSend = new Queue();
        /// <summary>
        /// Seconds left in the discovery timeout: Discovery sets it to 5, the timeout worker counts
        /// it down, and the connect worker sets it to 0 once a device is chosen, which ends the
        /// timeout worker quietly.
        /// </summary>
        private byte _nDiscoveryWaitCount = 0;
        /// <summary>
        /// Set by ConnectSelectedDevice and consumed by the connect worker, so pairing happens once
        /// per user request and a lost pairing is not paired again until the user connects again.
        /// </summary>
        private bool _isPairRequestedByUser = false;
        /// <summary>
        /// Earliest time the next Pair call may start; set six seconds ahead after a timeout or a
        /// failed round of attempts, and reset to MinValue on success.
        /// </summary>
        private DateTime _nextPairAllowedAt = DateTime.MinValue;
        /// <summary>
        /// UTC time of the last watcher start; Pair rescans first when this is more than ten
        /// seconds old, and MinValue means no scan has started yet.
        /// </summary>
        private DateTime _lastDiscoveryStartUtc = DateTime.MinValue;
        private const int _PRE_PAIR_RESCAN_SECONDS_10 = 10;
        private const string _MODEL_AF_50AD = "AF-50AD";
        private const string _MODEL_DA_9100 = "DA-9100";
        /// <summary>
        /// Product chosen in the main form at connect time, compared with the model name in the
        /// status-2 reply; the three flags below make the model check and its dialog happen at most
        /// once per connect.
        /// </summary>
        private string _selectedProductNameForModelCheck = string.Empty;
        private bool _isDeviceModelValidated = false;
        private bool _isDeviceModelMismatch = false;
        private bool _isDeviceModelMismatchMessageShown = false;

        /// <summary>
        /// True once the command and log characteristics are found. All enqueue helpers drop
        /// packets while it is false, and the connect worker recalculates it every second from the
        /// pairing state and the three UUIDs.
        /// </summary>
        private bool _isCharacteristicFound = false;
        /// <summary>
        /// Counts sends since the last decoded reply: SendPacketAsync increments it, DecodeResponse
        /// resets it, and the connect worker treats a value above 5 as a lost link.
        /// </summary>
        private byte _nAckWaitCount = 0;
        /// <summary>
        /// Copies of the last reply and the last request; the receive worker compares each read
        /// with _lastReceivedPacket, so an unchanged characteristic value read again is not decoded
        /// twice.
        /// </summary>
        private byte[] _lastReceivedPacket = null;
        private byte[] _lastSentPacket = null;
        internal static bool s_isDLLExist = false;

        /// <summary>
        /// _isSending is true while a write is in flight, and _isWaitingAck is true from the end of
        /// a write until a reply is decoded; together they keep one request outstanding.
        /// _isLastSentTypeCommand chooses which characteristic the receive worker reads and how the
        /// reply is parsed.
        /// </summary>
        private bool _isSending = false;
        private bool _isWaitingAck = false;
        private bool _isLastSentTypeCommand = true;

        // ========= Test Log Offset
        private const int _N_DATA_SIZE_S01 = 16; //Data Size S01 = 16 ,  S02 = 24
        internal const byte _N_SLOW_DELAY_MS_50 = 50;
        internal const byte _N_FAST_DELAY_MS_10 = 10;

        // ========= Indexing
        private const byte _N_CMD_VERIFY_IDX_2 = 2;           // Verify byte index
        private const byte _N_RX_LENGTH_IDX_3 = 3;            // Length byte index
        // ========= Common Info Host Application Buffer Size  ==================
        // UUID
        // INFO 1 : 18 ( ! : 20)
        // INFO 2 : 22 ( ! : 34)
        // INFO 3 : 12 ( ! : 20)
        // INFO 5 : 8  ( ! : 12)
        // INFO 7 : 12 ( ! : 16)
        // ======================================================================
        const byte _N_LOG_PACKET_SIZE_9 = 9;
        const byte _N_LOG_PACKET_SIZE_10 = 10;

        /// <summary>
        /// In a log reply longer than 243 bytes, the byte at this index is checked for 1, which
        /// keeps the request open so the next block is read.
        /// </summary>
        private const int _N_CONTINUE_IDX_243 = 243; // Continuation byte index
        internal static ushort s_nLastReceiveLogIdx = 0; // Last Received Log Index
        internal static int s_expectedCount = 0; //Previous iteration expectedCount
        internal static bool s_continuationByte = true; // Continuation byte
        internal static int s_testNumberStartIndex = 0; // Start test number index
        
        #region SW Version (11, 13)
        // DisPlay Length 50 11.
        private static bool s_bIsVersion11 = false;
        /// <summary>
        /// DecodeResponse compares the status-2 FW_Ver_2 byte with this value; at or above it, the
        /// alarm-limit read and the 10-byte log layout with a 9-bit alarm limit are used.
        /// </summary>
        const byte _N_FW_VER2_STRUCT_13 = 19;
        private static bool s_bIsVersion13 = false;

        // Device Alarm Limit 13
        private static int s_nDeviceAlarmLimit13 = 0;
        // Device Decimal Place 13
        private static byte s_nDeviceDecimalPlace13 = 0;

        #endregion SW Version (11, 13)

        /// <summary>
        /// Written into byte 2 of each command packet and post-incremented, so it wraps from 255 to
        /// 0; Reset sets it back to 1.
        /// </summary>
        private static byte s_nVerifyId = 1; // Receive Verify Id starts from 1
        internal static SubConnBLE s_self = null;
        /// <summary>
        /// Identifier of the request in flight: the verify byte for command packets, or bytes 2 and
        /// 3 read little-endian for log requests. The receive worker matches short replies against
        /// it.
        /// </summary>
        private ushort _lastSentPacketId = 0;
        /// <summary>
        /// Counts 10 ms send-worker ticks spent waiting for a reply; 1000 ticks, about 10 seconds,
        /// end the wait.
        /// </summary>
        private int _nResentWaitCount = 0;
        internal const ushort _N_MAX_WAIT_MS_1000 = 1000;
        private byte _nSentStopCount = 0;

        /// <summary>
        /// These static accessors expose flags that DecodeResponse sets from the status-2 and
        /// alarm-limit replies; the connect worker clears all four before each new status read, so
        /// they hold defaults until those replies arrive.
        /// </summary>
        internal static bool F_IsVersion11()
        {
            return s_bIsVersion11;
        }
        
        internal static bool F_IsVersion13()
        {
            return s_bIsVersion13;
        }

        internal static int F_GetDeviceAlarmLimit13()
        {
            return s_nDeviceAlarmLimit13;
        }
        internal static byte F_GetDeviceDecimalPlace13()
        {
            return s_nDeviceDecimalPlace13;
        }

        //==================================Const Value==============
        const byte _READ_LOG_VERIFY_0xFE = 254; // Read Log Verify Id
        /// <summary>
        /// _CMD_READ or _CMD_WRITE goes into byte 0 of a command packet and one of the type numbers
        /// below into byte 1; DecodeResponse reads the type back from byte 1 of the reply.
        /// </summary>
        internal const byte _CMD_READ = 82;   // 0x52 : Read
        internal const byte _CMD_WRITE = 87;   // 0x57 : Write
        // Command Type
        internal const byte _CMD_01_R_STATUS_ALL_1 = 1;      // R : status + serial number + calibration date + model name(50AD)(26)
        internal const byte _CMD_02_R_STATUS_ALL_2 = 2;      // R : status + model name(13) + (26)
        internal const byte _CMD_03_RW_SERIAL_NUMBER = 3;    // R : serial number(12)            //W : serial number(12)
        internal const byte _CMD_04_RW_CURRENT_DATE_TIME = 4;// R : current date time(10)         //W : current date time(10)
        internal const byte _CMD_05_RW_TOTAL_COUNT = 5;      // R : total count(8)               //W : total count(6) (mouth + funnel)
        private const byte _CMD_06_R_CAL_DATE_TIME = 6;      // R : calibration date time 20(10)
        private const byte _CMD_07_R_MODEL_NAME = 7;         // R : model name 50AD(12)
        internal const byte _CMD_08_RW_ALARM_LIMIT = 8;      // R : alarm limit(6) (alarm + bbr)        //W : alarm limit(6) (alarm + bbr)
        internal const byte _CMD_09_RW_UNIT = 9;             // R : measurement unit(5)          //W :measurement unit(9,13)(5)
        private const byte _CMD_10_R_FW_VERSION = 10;

        // Read(1:status+serial)
        private const int _LEN_01_STATUS_ALL_1_18 = 18;
        // Read(2:status+model)
        private const int _LEN_02_STATUS_ALL_2_22 = 22;
        // Read(3)
        private const int _LEN_03_SERIAL_NUMBER_12 = 12;
        // Read(4)
        private const int _LEN_04_CURRENT_DATE_TIME_10 = 10;
        // Read(5)
        private const int _LEN_05_TOTAL_COUNT_8 = 8;
        // Read(6)
        private const int _LEN_06_CAL_DATE_TIME_10 = 10;
        // Read(7)
        private const int _LEN_07_MODEL_NAME_12 = 12;
        // Read(8) (Alarm-Limit+bbr(6))
        private const int _LEN_08_ALARM_LIMIT_6 = 6;
        // Read(8) (Alarm+bbr+?(7)) (13)
        private const int _LEN_08_ALARM_LIMIT_13_7 = 7;
        // Read(9)
        private const int _LEN_09_UNIT_5 = 5;
        // Read(10) (Version 13)
        private const int _LEN_10_FW_VERSION_7 = 7;

        /// <summary>
        /// Mirrors whether a status message is showing; SetLoadingStatus keeps the discovery button
        /// disabled while it is true.
        /// </summary>
        private bool _isMessageShowing = false;

        static SubConnBLE()
        {
            // Runs once per process, on first use of the type; the flag is never cleared, so files
            // removed later are not noticed.
            if (File.Exists(_BLE_FILE1) && File.Exists(_BLE_FILE2))
            {
                s_isDLLExist = true;
            }
        }

        public SubConnBLE()
        {
            // Creates the controls, publishes this instance through s_self and wires each worker's
            // DoWork handler; the workers only start later, from ConnectSelectedDevice and
            // Discovery. Both picture boxes share the loading animation image.
            InitializeComponent();
            s_self = this;
            SetLanguage();
            M_pic_Pairing.Image = M_pic_Loading.Image = _DEF_IMAGE.LOADING;

            _bgwConnectWorker.WorkerSupportsCancellation = true;
            _bgwConnectWorker.DoWork += ConnectWorker_DoWork;

            _bgwSendWorker.WorkerSupportsCancellation = true;
            _bgwSendWorker.DoWork += SendWorker_DoWork;
            
            _bgwReceiveWorker.WorkerSupportsCancellation = true;
            _bgwReceiveWorker.DoWork += ReceiveWorker_DoWork;
            
            _bgwDiscoveryTimeoutWorker.WorkerSupportsCancellation = true;
            _bgwDiscoveryTimeoutWorker.DoWork += DiscoveryTimeoutWorker_DoWork;
        }

        /// <summary>S30 설정() 표시글</summary>
        internal void SetLanguage()
        {
            // Reloads the combo caption, button text and default status label from the language
            // table.
            CB_BLEDeviceAddresses.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_H031_DEVICE));
            BTN_Discovery.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_H520_DISCOVERY));
            LBL_BLEStatus.Text = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_B040_PAIRING);
        }
        
        /// <summary>주변 단말기 찾기</summary>
        private void Button_Discovery_MouseClick(object sender, MouseEventArgs e)
        {
            // Uses the same entry point as the connect worker, with dialogs enabled, so a click
            // while scanning restarts the watcher and re-reads the device list already collected.
            Discovery(true);
        }

        public string GetSelectedMACAddress()
        {
            return CB_BLEDeviceAddresses.F_GetText();
        }

        // BLE Connect
        internal bool ConnectSelectedDevice()
        {
            try
            {
                // The combo text is used as the device key; an empty value shows a prompt, starts
                // discovery and returns false.
                string deviceAddress = CB_BLEDeviceAddresses.F_GetText();

                if (deviceAddress == string.Empty)
                {
                    BaseMessageForm msgForm = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_H540_SELECT_DEVICE));
                    msgForm.ShowDialog();
                    Discovery(true);
                    return false;
                }
                else if (!this._isCharacteristicFound)  // BLE에 연결되어 있지 않다면
                {
                    // Runs only while no characteristics are found; when already connected nothing
                    // restarts and the method still returns true.
                    SetStatusMessage(true, "Starting BLE...", true);
                    // The product selected in the main form is captured now and the model flags
                    // cleared, so this connection's status-2 reply is checked against this
                    // selection.
                    _selectedProductNameForModelCheck = (AlcoMainForm.s_curSelectedProductName ?? string.Empty);
                    _isDeviceModelValidated = false;
                    _isDeviceModelMismatch = false;
                    _isDeviceModelMismatchMessageShown = false;
                    s_deviceAddress = deviceAddress;
                    // Tells the connect worker to pair once on its next pass; the IsBusy checks
                    // below keep repeated clicks from starting duplicate workers.
                    _isPairRequestedByUser = true;
                    if (!_bgwConnectWorker.IsBusy)
                    {
                        _bgwConnectWorker.RunWorkerAsync();
                    }
                    if (!_bgwSendWorker.IsBusy)
                    {
                        _bgwSendWorker.RunWorkerAsync();
                    }
                    if (!_bgwReceiveWorker.IsBusy)
                    {
                        _bgwReceiveWorker.RunWorkerAsync();
                    }
                }
            }
            catch (Exception e) { _SYSTEM_LOG.F_ERROR("SubConn_BLE/ConnectSelectedDevice: " + e.Message); }

            // Also true when the device was already connected or when an exception was logged
            // above; only the empty-selection path returns false.
            return true;
        }

        #region Printer BLE Connection

        /// <summary>프린터 연결상태 확인</summary>
        private bool IsPrinterConnected()
        {
            // The printer counts as connected only when a device is selected, its WinRT status is
            // Connected, and both the service UUID and the characteristic UUID were found; any
            // exception reads as not connected.
            try
            {
                if (_winRTBLEPrinterInstance == null) return false;
                if (_winRTBLEPrinterInstance.SelectedDeviceInstance == null) return false;

                // 연결 상태 확인
                if (_winRTBLEPrinterInstance.SelectedDeviceInstance.ConnectionStatus !=
                    Windows.Devices.Bluetooth.BluetoothConnectionStatus.Connected) return false;

                // 특성 확인
                if (_winRTBLEPrinterInstance.PrinterServiceUUID == Guid.Empty ||
                    _winRTBLEPrinterInstance.PrinterCharUUID == Guid.Empty) return false;

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>프린터 장치 직접 연결 (BluetoothLEDevice 객체 사용)</summary>
        internal async Task<(bool isSuccess, string message)> ConnectPrinterDeviceDirect(BluetoothLEDevice p_printerDevice)
        {
            try
            {
                // Takes the device object found by the advertisement search, so no address lookup
                // is needed; each failure returns false with a localized message instead of
                // throwing.
                if (p_printerDevice == null)
                {
                    return (false, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P114_PRINTER_DEVICE_NULL));
                }

                // 프린터용 BLE 인스턴스 생성
                if (_winRTBLEPrinterInstance == null)
                {
                    try
                    {
                        // WinRTBLE reports setup failure through the static s_isInitFailed flag
                        // rather than an exception, so the flag is read right after construction
                        // and the instance dropped if it is set.
                        _winRTBLEPrinterInstance = new WinRTBLE();
                        if (WinRTBLE.s_isInitFailed)
                        {
                            _winRTBLEPrinterInstance = null;
                            return (false, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P115_BLE_INIT_FAILED));
                        }
                    }
                    catch (Exception ex)
                    {
                        _winRTBLEPrinterInstance = null;
                        return (false, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P116_BLE_INSTANCE_CREATE_FAILED) + ": " + ex.Message);
                    }
                }

                // DeviceInstanceList에 추가 (Readable address를 key로 사용)
                string readableAddress = GetReadableAddressFromDevice(p_printerDevice);
                // Registers the device under its formatted address so later lookups by key find
                // the same object; an entry already present is kept.
                if (!_winRTBLEPrinterInstance.DeviceInstanceList.ContainsKey(readableAddress))
                {
                    _winRTBLEPrinterInstance.DeviceInstanceList.Add(readableAddress, p_printerDevice);
                }

                // 프린터 페어링 (실제 필요한 경우)
                bool isAlreadyPaired = p_printerDevice.DeviceInformation.Pairing.IsPaired;
                // Pairing is tried only if Windows reports the printer unpaired. A failed pair
                // does not stop the connection attempt, and the pairing state is read again in
                // case it changed in the meantime.
                if (!isAlreadyPaired)
                {
                    bool pairingResult = await _winRTBLEPrinterInstance.PairDevice(readableAddress);
                    if (!pairingResult)
                    {
                        // 페어링 실패해도 연결 시도 (PIN 입력 필요할 수 있음)
                        try
                        {
                            if (p_printerDevice.DeviceInformation.Pairing.IsPaired)
                            {
                                isAlreadyPaired = true;
                            }
                            else
                            {
                                _SYSTEM_LOG.F_ERROR("SubConnBLE/ConnectPrinterDeviceDirect: Pairing failed but attempting connection");
                            }
                        }
                        catch (Exception ex)
                        {
                            _SYSTEM_LOG.F_ERROR("SubConnBLE/ConnectPrinterDeviceDirect: Error checking pairing status: " + ex.Message);
                        }
                    }
                }

                // 선택된 프린터 장치 설정
                _winRTBLEPrinterInstance.SelectedDeviceInstance = p_printerDevice;
                // Rereads the live pairing state, so a pairing that finished after the first check
                // still counts.
                _winRTBLEPrinterInstance.IsPaired = isAlreadyPaired || p_printerDevice.DeviceInformation.Pairing.IsPaired;

                // 프린터 특성 찾기
                var charResult = await _winRTBLEPrinterInstance.FindPrinterCharacteristics();
                if (!charResult.isSuccess)
                {
                    return (false, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P117_PRINTER_CHAR_FIND_FAILED) + ": " + charResult.message);
                }

                return (true, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P118_PRINTER_CONNECT_SUCCESS));
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("SubConnBLE/ConnectPrinterDeviceDirect: " + ex.Message);
                return (false, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P119_CONNECTION_ERROR) + ": " + ex.Message);
            }
        }

        /// <summary>Device 객체에서 알 수 있는 주소 문자열 얻기</summary>
        private string GetReadableAddressFromDevice(BluetoothLEDevice device)
        {
            try
            {
                // BitConverter gives the 64-bit address in little-endian order and the reverse
                // makes it big-endian; the two leading zero bytes are cut with their colons.
                // Example: 0x112233445566 becomes "00:00:11:22:33:44:55:66", and Substring(6)
                // leaves "11:22:33:44:55:66". Any exception returns an empty string.
                byte[] addressBytes = System.BitConverter.GetBytes(device.BluetoothAddress);
                System.Array.Reverse(addressBytes);
                return string.Join(":", addressBytes.Select(b => b.ToString("X2"))).Substring(6);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>프린터 장치 연결 (기존 방식: Discovery 필요)</summary>
        internal async Task<(bool isSuccess, string message)> ConnectPrinterDevice(string p_printerAddress)
        {
            try
            {
                // Unlike the direct path, this variant looks the printer up by address in the
                // printer instance's device list.
                if (string.IsNullOrEmpty(p_printerAddress))
                {
                    return (false, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P120_PRINTER_ADDRESS_EMPTY));
                }

                // 프린터용 BLE 인스턴스 생성
                if (_winRTBLEPrinterInstance == null)
                {
                    try
                    {
                        _winRTBLEPrinterInstance = new WinRTBLE();
                        if (WinRTBLE.s_isInitFailed)
                        {
                            _winRTBLEPrinterInstance = null;
                            return (false, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P115_BLE_INIT_FAILED));
                        }
                    }
                    catch (Exception ex)
                    {
                        _winRTBLEPrinterInstance = null;
                        return (false, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P116_BLE_INSTANCE_CREATE_FAILED) + ": " + ex.Message);
                    }
                }

                // DeviceInstanceList에 프린터가 있는지 확인
                if (!_winRTBLEPrinterInstance.DeviceInstanceList.ContainsKey(p_printerAddress))
                {
                    // Discovery에서 Advertisement가 처리될 때까지 대기 (더 긴 타임아웃)
                    for (int i = 0; i < 15; i++) // 최대 3초 대기
                    {
                        // This method starts no scan itself and only polls the dictionary, so the
                        // entry has to be added by a watcher already running on the printer
                        // instance.
                        await Task.Delay(200);
                        if (_winRTBLEPrinterInstance.DeviceInstanceList.ContainsKey(p_printerAddress))
                            break;
                    }

                    // 여전히 없으면 실패
                    if (!_winRTBLEPrinterInstance.DeviceInstanceList.ContainsKey(p_printerAddress))
                    {
                        // On failure the log lists every key collected so far, to compare with the
                        // format of the requested address.
                        string availableDevices = string.Join(", ", _winRTBLEPrinterInstance.DeviceInstanceList.Keys);
                        _SYSTEM_LOG.F_ERROR("SubConnBLE/ConnectPrinterDevice: Printer not found. Requested address: " + p_printerAddress + ", Available devices: " + availableDevices);
                        return (false, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P121_PRINTER_DEVICE_NOT_FOUND));
                    }
                }

                // 프린터 장치 선택
                var device = _winRTBLEPrinterInstance.DeviceInstanceList[p_printerAddress];

                // 프린터 페어링 (실제 필요한 경우)
                // 프린터는 페어링이 필요하지 않을 수 있으므로, 페어링 상태만 확인
                bool isAlreadyPaired = device.DeviceInformation.Pairing.IsPaired;
                // Same pairing rule as the direct path: a failed pair is logged and the connection
                // attempt continues.
                if (!isAlreadyPaired)
                {
                    bool pairingResult = await _winRTBLEPrinterInstance.PairDevice(p_printerAddress);
                    if (!pairingResult)
                    {
                        // 페어링 실패해도 연결 시도 (프린터는 페어링 없이 연결 가능할 수 있음)
                        try
                        {
                            if (device.DeviceInformation.Pairing.IsPaired)
                            {
                                isAlreadyPaired = true;
                            }
                            else
                            {
                                _SYSTEM_LOG.F_ERROR("SubConnBLE/ConnectPrinterDevice: Pairing failed but attempting connection");
                            }
                        }
                        catch (Exception ex)
                        {
                            _SYSTEM_LOG.F_ERROR("SubConnBLE/ConnectPrinterDevice: Error checking pairing status: " + ex.Message);
                        }
                    }
                }

                // 선택된 프린터 장치 설정 (BluetoothLEDevice 객체 재사용)
                _winRTBLEPrinterInstance.SelectedDeviceInstance = device;
                _winRTBLEPrinterInstance.IsPaired = isAlreadyPaired || device.DeviceInformation.Pairing.IsPaired;

                // 프린터 특성 찾기 (이미 선택된 장치를 사용)
                var charResult = await _winRTBLEPrinterInstance.FindPrinterCharacteristics();
                if (!charResult.isSuccess)
                {
                    return (false, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P117_PRINTER_CHAR_FIND_FAILED) + ": " + charResult.message);
                }

                return (true, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P118_PRINTER_CONNECT_SUCCESS));
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("SubConnBLE/ConnectPrinterDevice: " + ex.Message);
                return (false, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P119_CONNECTION_ERROR) + ": " + ex.Message);
            }
        }

        /// <summary>프린터 BLE 연결 해제</summary>
        internal async Task DisconnectPrinter()
        {
            try
            {
                if (_winRTBLEPrinterInstance != null)
                {
                    // Stops the printer watcher without unpairing and drops the instance, so the
                    // next print creates a new one and searches again.
                    await _winRTBLEPrinterInstance.StopBLEWatcher(false);
                    _winRTBLEPrinterInstance = null;
                }
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("SubConnBLE/DisconnectPrinter: " + ex.Message);
            }
        }

        /// <summary>
        /// Completed by the advertisement callback with the first printer found;
        /// FindAndConnectPrinter creates it before scanning and sets it back to null when the wait
        /// ends.
        /// </summary>
        private TaskCompletionSource<BluetoothLEDevice> _printerFoundTcs = null;

        /// <summary>프린터 Advertisement 수신 콜백</summary>
        private void PrinterAdvertisementReceivedCallback(object sender, BLEEventArg e)
        {
            // Ignores advertisements unless a search is waiting and not yet completed, so events
            // after a timeout or a find do nothing.
            if (_winRTBLEPrinterInstance != null && _printerFoundTcs != null && !_printerFoundTcs.Task.IsCompleted)
            {
                try
                {
                    // 프린터 장치 찾기 - PRINTER를 포함한 이름 찾기
                    foreach (var dev in _winRTBLEPrinterInstance.DeviceInstanceList)
                    {
                        // Uses the device-information name, then the device name, then an empty
                        // string. The match is a case-insensitive substring test for PRINTER, the
                        // first match in dictionary order wins, and TrySetResult ignores any later
                        // completion.
                        string devName = dev.Value.DeviceInformation.Name ?? dev.Value.Name ?? "";
                        if (devName.ToUpperInvariant().Contains("PRINTER"))
                        {
                            _printerFoundTcs.TrySetResult(dev.Value);
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    _SYSTEM_LOG.F_ERROR("SubConnBLE/PrinterAdvertisementReceivedCallback: " + ex.Message);
                }
            }
        }

        /// <summary>프린터 자동 검색 및 연결 (블루투스 검색 기능 개선)</summary>
        internal async Task<(bool isSuccess, string message)> FindAndConnectPrinter()
        {
            try
            {
                // BLE 인스턴스 초기화
                if (_winRTBLEPrinterInstance == null)
                {
                    try
                    {
                        // Same construction and s_isInitFailed check as the other printer methods.
                        _winRTBLEPrinterInstance = new WinRTBLE();
                        if (WinRTBLE.s_isInitFailed)
                        {
                            _winRTBLEPrinterInstance = null;
                            return (false, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P115_BLE_INIT_FAILED));
                        }
                    }
                    catch (Exception ex)
                    {
                        _winRTBLEPrinterInstance = null;
                        return (false, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P116_BLE_INSTANCE_CREATE_FAILED) + ": " + ex.Message);
                    }
                }

                // 이미 연결되어 있으면 성공 반환
                if (IsPrinterConnected())
                {
                    // An existing printer connection is reused without scanning.
                    return (true, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P125_ALREADY_CONNECTED));
                }

                // Advertisement 이벤트 핸들러 등록
                _winRTBLEPrinterInstance.EventInstance.AdvertisementReceived += PrinterAdvertisementReceivedCallback;

                // 프린터 검색을 위한 TaskCompletionSource 설정
                _printerFoundTcs = new TaskCompletionSource<BluetoothLEDevice>();

                // Discovery 시작 (WatcherStarting은 내부적으로 Discovery만 시작)
                _winRTBLEPrinterInstance.StartBLEWatcher();

                // Advertisement에서 프린터를 찾을 때까지 대기 (최대 10초)
                var foundPrinterDevice = (BluetoothLEDevice)null;
                try
                {
                    // Races the search against a 10-second delay; only a search that completed
                    // yields a device, and a timeout leaves foundPrinterDevice null.
                    var timeoutTask = Task.Delay(10000);
                    var foundTask = _printerFoundTcs.Task;
                    var completedTask = await Task.WhenAny(foundTask, timeoutTask);

                    if (completedTask == foundTask && foundTask.Status == TaskStatus.RanToCompletion)
                    {
                        foundPrinterDevice = foundTask.Result;
                    }
                }
                catch (Exception ex)
                {
                    _SYSTEM_LOG.F_ERROR("SubConnBLE/FindAndConnectPrinter/Wait: " + ex.Message);
                }
                finally
                {
                    // 이벤트 핸들러 해제
                    _winRTBLEPrinterInstance.EventInstance.AdvertisementReceived -= PrinterAdvertisementReceivedCallback;
                    // The finally block always unsubscribes, stops the watcher without unpairing
                    // and clears the completion source, so a later search starts clean even after
                    // a timeout or an exception.
                    await _winRTBLEPrinterInstance.StopBLEWatcher(false);
                    _printerFoundTcs = null;
                }

                // A device found here still goes through the full pairing and characteristic
                // search in ConnectPrinterDeviceDirect.
                if (foundPrinterDevice == null)
                {
                    return (false, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P122_PRINTER_NOT_FOUND_CHECK));
                }

                // 프린터 장치 연결 (발견된 장치 직접 사용)
                return await ConnectPrinterDeviceDirect(foundPrinterDevice);
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("SubConnBLE/FindAndConnectPrinter: " + ex.Message);
                return (false, ex.Message);
            }
        }


        /// <summary>BLE 프린터로 텍스트 인쇄</summary>
        internal static Tuple<bool, string> F_PrintToBLEPrinter(string p_text)
        {
            try
            {
                // Static entry that blocks its caller until connecting and writing finish; it
                // fails at once if no SubConnBLE has been constructed.
                if (s_self == null)
                {
                    return Tuple.Create(false, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P123_SUBCONN_BLE_NOT_INIT));
                }

                // 1. Printer 연결 상태를 명시적으로 확인
                if (!s_self.IsPrinterConnected())
                {
                    // 연결되지 않았으면 연결 시도
                    var findTask = Task.Run(async () => await s_self.FindAndConnectPrinter());
                    // Task.Run starts the async search on a pool thread without the caller's
                    // synchronization context, so blocking here with Wait does not need the
                    // calling thread to run the search's continuations.
                    findTask.Wait();
                    var findResult = findTask.Result;

                    if (!findResult.isSuccess)
                    {
                        return Tuple.Create(false, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P103_PRINT_CONNECT_FAIL) + ": " + findResult.message);
                    }
                }

                // 2. 텍스트를 UTF-8 바이트로 변환 (한글 지원)
                byte[] data = System.Text.Encoding.UTF8.GetBytes(p_text ?? string.Empty);

                // 3. Gatt.Client를 통해 BLE 프린터로 데이터 전송
                var writeTask = Task.Run(async () =>
                    await s_self._winRTBLEPrinterInstance.WritePrinterData(data));
                // The text, with null treated as empty, is encoded as UTF-8 and the whole byte
                // array is passed to a single WritePrinterData call, awaited the same blocking way
                // as the search.
                writeTask.Wait();
                var writeResult = writeTask.Result;

                if (!writeResult.isSuccess)
                {
                    return Tuple.Create(false, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P124_BLE_SEND_FAILED) + ": " + writeResult.message);
                }

                // Success returns the literal "OK"; failures carry a localized prefix plus the
                // underlying message.
                return Tuple.Create(true, "OK");
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("SubConnBLE/F_PrintToBLEPrinter: " + ex.Message);
                return Tuple.Create(false, ex.Message);
            }
        }

        #endregion Printer BLE Connection

        /// <summary>BLE 연결 해제</summary>
        internal async void Disconnect()
        {
            try
            {
                // 연결 해제 시 작업자 쓰레드 중지
                if (_bgwSendWorker.IsBusy) _bgwSendWorker.CancelAsync();
                if (_bgwReceiveWorker.IsBusy) _bgwReceiveWorker.CancelAsync();
                if (_bgwConnectWorker.IsBusy) _bgwConnectWorker.CancelAsync();
                Thread.Sleep(500);

                // The method is async void: when an instance exists, callers get control back at
                // this await, and the queue, ack flag and instance are cleared only after
                // StopBLEWatcher completes.
                if (_winRTBLEInstance != null)
                {
                    // DEBUG_USE_BLE_UNPAIR decides whether stopping the watcher also removes the
                    // pairing; a non-empty status goes to the debug window when packet popups are
                    // on.
                    string statusMessage = await _winRTBLEInstance.StopBLEWatcher(_DEF_VERSION.DEBUG_USE_BLE_UNPAIR);
                    if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON && statusMessage != "")
                    {
                        AlcoMainForm.s_instance.F_DebugShow();
                        AlcoMainForm.s_instance.F_DebugAddData(statusMessage, true);
                    }
                }
                // Clearing the queue under its lock and dropping the ack wait lets a later
                // connection start with no stale request.
                lock (s_queueBufSend) { s_queueBufSend.Clear(); }
                _isWaitingAck = false;
                _winRTBLEInstance = null;
                GC.Collect();
            }
            catch (Exception e) { _SYSTEM_LOG.F_ERROR("SubConn_BLE/Disconnect: " + e.Message); }
        }
        /// <summary>BLE 연결(Pair ~ Read/Write) 처리</summary>
        private void ConnectWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs once a second until cancelled and moves the link one step per pass: discover,
            // pair, find characteristics, then monitor. An exception adds a 2-second pause before
            // the next pass.
            while (!_bgwConnectWorker.CancellationPending)
            {
                try
                {
                    // BLE 연결
                    if (!this._isCharacteristicFound || _winRTBLEInstance == null || !_winRTBLEInstance.IsPaired)
                    {
                        // With no instance or no chosen device, a scan starts unless the watcher
                        // is already running; if Discovery fails the loop ends and this worker
                        // stops.
                        if (_winRTBLEInstance == null || s_deviceAddress == "")  // BLE 인스턴스가 생성되지 않았거나 디바이스가 선택되지 않았다면
                        {
                            if (_winRTBLEInstance == null || !_winRTBLEInstance.IsWatcherStarted)
                            {
                                SetStatusMessage(true, "Discovering...", true);
                                if (!Discovery(true)) break;
                            }
                        }
                        else if (_winRTBLEInstance != null)
                        {
                            // A device is chosen, so the discovery timeout is stopped by zeroing
                            // its counter.
                            _nDiscoveryWaitCount = 0;
                            if (!_winRTBLEInstance.IsPaired)       // pair 되어 있지 않다면
                            {
                                // 사용자 입력 재시도에서만 연결 쓰레드가 Pair 수행(자동 재연결 Pair 방지)
                                if (_isPairRequestedByUser && !s_isPairing)
                                {
                                    // The request flag is cleared before pairing, so a failed pair
                                    // is not retried until the user connects again; Wait blocks
                                    // this worker for the whole Pair call, including its retries
                                    // and delays.
                                    _isPairRequestedByUser = false;
                                    s_isPairing = true;
                                    Pair(s_deviceAddress).Wait();
                                }
                            }
                            else
                            {
                                if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON) AlcoMainForm.s_instance.F_DebugShow();
                                // Once paired, the characteristic search confirms the link; if it
                                // fails, the next pass tries again.
                                SetStatusMessage(true, "Is Paired", false);
                                // 연결확인: characteristic 찾기
                                if (FindCharacteristics().GetAwaiter().GetResult())
                                {
                                    if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON)
                                    {
                                        AlcoMainForm.s_instance.F_DebugAddData("Found service UUID: " + _winRTBLEInstance.ServiceUUID.ToString(), true);
                                    }
                                    _isCharacteristicFound = true;
                                    if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON)
                                    {
                                        AlcoMainForm.s_instance.F_DebugAddData("Found characteristic: 0xAF01 for COMMAND", true);
                                        AlcoMainForm.s_instance.F_DebugAddData("Found characteristic: 0xAF02 for LOG", true);
                                    }

                                    // Version flags and version-13 alarm values are cleared before
                                    // the first status read, so values from a previous device
                                    // cannot shape parsing for this one.
                                    s_bIsVersion11 = false;
                                    s_bIsVersion13 = false;
                                    s_nDeviceAlarmLimit13 = 0;
                                    s_nDeviceDecimalPlace13 = 0;
                                    // Three reads queue in order: status 1, status 2 and current
                                    // date-time. The send worker sends them one at a time, each
                                    // after the previous reply or timeout, and a version-13
                                    // status-2 reply adds an alarm-limit read.
                                    SendCommandPacket(_CMD_READ, _CMD_01_R_STATUS_ALL_1, null);
                                    SendCommandPacket(_CMD_READ, _CMD_02_R_STATUS_ALL_2, null);
                                    SendCommandPacket(_CMD_READ, _CMD_04_RW_CURRENT_DATE_TIME, null);
                                }
                            }
                        }
                    }
                    // 연결 상태 (Paired) 확인
                    if (_isCharacteristicFound)
                    {
                        // Connected 상태 갱신 (페어 상실/핵심 UUID 누락 자동 반영)
                        _isCharacteristicFound = (_winRTBLEInstance != null && _winRTBLEInstance.IsPaired &&
                            IsAllCoreUuidReady());

                        // The connected flag is first recalculated from pairing and UUIDs. More
                        // than five sends without a decoded reply, a counter of 6, marks the link
                        // lost: the instance is flagged unpaired, so later passes take the
                        // not-paired branch and wait for a new user request.
                        if (_nAckWaitCount > 5)
                        {
                            _nAckWaitCount = 0;
                            _isCharacteristicFound = false;
                            _winRTBLEInstance.IsPaired = false;
                            SetStatusMessage(true, "Disconnected.", false);
                        }
                    }
                }
                catch
                {
                    Thread.Sleep(2000);
                }
                // This one-second pause sets the pace of every step, including the lost-link
                // check.
                Thread.Sleep(1000);
            }
        }
        // Device Discovery
        internal bool Discovery(bool p_isShowMessage)
        {
            try
            {
                // The device instance is created and subscribed only on first use; later calls
                // reuse it and just restart scanning.
                if (_winRTBLEInstance == null)
                {
                    try
                    {
                        // An init failure reported through s_isInitFailed leaves the instance null
                        // and makes the method return false with no dialog; only a constructor
                        // exception shows the not-supported message, and only when p_isShowMessage
                        // is true.
                        _winRTBLEInstance = new WinRTBLE();
                        if (WinRTBLE.s_isInitFailed)
                        {
                            _winRTBLEInstance = null;
                        }
                    }
                    catch
                    {
                        WinRTBLE.s_isInitFailed = true;
                        _winRTBLEInstance = null;
                        if (p_isShowMessage)
                        {
                            BaseMessageForm msgForm = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_H560_BLE_NOT_SUPPORTED));
                            msgForm.ShowDialog();
                        }
                        return false;
                    }

                    // Unpair is async void, so it starts removing the host pairing and returns at
                    // its first await while the subscription and scan below go ahead.
                    Unpair();
                    if (_winRTBLEInstance != null)
                    {
                        _winRTBLEInstance.EventInstance.AdvertisementReceived += AdvertisementReceivedCallback;
                    }
                }
                if (_winRTBLEInstance != null)
                {
                    // Calling the handler directly with null arguments copies devices already in
                    // the list into the combo before new advertisements arrive.
                    AdvertisementReceivedCallback(null, null);
                    SetStatusMessage(true, "Start Discovery...", true);
                    // The start time feeds Pair's ten-second freshness check, and the init-failure
                    // flag is cleared because a watcher is now running.
                    _winRTBLEInstance.StartBLEWatcher();
                    _lastDiscoveryStartUtc = DateTime.UtcNow;
                    WinRTBLE.s_isInitFailed = false;

                    // Both the count and the start sit inside the IsBusy check, so a rescan while
                    // the timeout worker is still counting leaves its count unchanged.
                    if (!_bgwDiscoveryTimeoutWorker.IsBusy)
                    {
                        // 스캔 시간 늘림 (5초) — HUB2 등은 초반 Advertisement가 늦음
                        _nDiscoveryWaitCount = 5;
                        _bgwDiscoveryTimeoutWorker.RunWorkerAsync();
                    }
                    return true;
                }
                // Reached only when initialisation failed without an exception above.
                return false;
            }
            catch
            {
                WinRTBLE.s_isInitFailed = true;
                _winRTBLEInstance = null;
                return false;
            }
        }

        // 주변 단말기 검색 시간초과 처리
        private void DiscoveryTimeoutWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Counts down one step per second from the value Discovery set: 5 goes to 4, 3, 2
                // and 1 over four one-second sleeps, then at 1 the count is cleared and the status
                // call, whose first argument is false, hides the label and re-enables the
                // discovery button. A count of 0 ends the loop quietly.
                while (!_bgwDiscoveryTimeoutWorker.CancellationPending)
                {
                    if (_nDiscoveryWaitCount > 1)
                    {
                        _nDiscoveryWaitCount--;
                        Thread.Sleep(1000);
                    }
                    else if (_nDiscoveryWaitCount == 1)
                    {
                        _nDiscoveryWaitCount = 0;
                        SetStatusMessage(false, "Not Found.", false);
                        break;
                    }
                    else break;
                }
            }
            catch (Exception ex) { _SYSTEM_LOG.F_ERROR("SubConnBLE/DiscoveryTimeout: " + ex.Message); }
        }

        // 스캔 이벤트 처리
        private void AdvertisementReceivedCallback(object sender, BLEEventArg e)
        {
            // Walks the whole device list on every call, adding only keys not seen before; it is
            // called from Discovery and from advertisement events, so the combo helpers marshal to
            // the UI thread.
            if (_winRTBLEInstance != null)
            {
                try
                {
                    foreach (KeyValuePair<string, BluetoothLEDevice> readableAddress in _winRTBLEInstance.DeviceInstanceList)
                    {
                        // The numeric address is formatted as hex with no padding or separators,
                        // so 0x112233445566 gives "112233445566"; the value stored is the list's
                        // own key string.
                        string bleAddress = readableAddress.Value.BluetoothAddress.ToString("X");
                        if (!m_dicComboAddressName.ContainsKey(bleAddress))
                        {
                            m_dicComboAddressName.Add(bleAddress, readableAddress.Key);
                            ComboBox_InsertAddress(readableAddress.Key, -1);

                            // The first device seen becomes the chosen device when none was set;
                            // the status call hides the label because its first argument is false,
                            // and re-enables the discovery button.
                            if (s_deviceAddress == "")
                            {
                                s_deviceAddress = readableAddress.Key;
                                SetStatusMessage(false, "Found Device.", false);
                            }
                        }
                        else if (m_dicComboAddressName[bleAddress] != readableAddress.Key)
                        {
                            // Same device under a new key: the new key is added before the old one
                            // is removed, so the combo keeps an item selected in between.
                            string readableAddressPre = m_dicComboAddressName[bleAddress];

                            m_dicComboAddressName[bleAddress] = readableAddress.Key;
                            ComboBox_InsertAddress(readableAddress.Key, -1);
                            ComboBox_RemoveAddress(readableAddressPre);

                            if (s_deviceAddress == "")
                            {
                                s_deviceAddress = readableAddress.Key;
                                SetStatusMessage(false, "Found Device.", false);
                            }
                        }
                    }
                }
                catch (Exception ex) { _SYSTEM_LOG.F_ERROR("SubConnBLE/AdvertisementReceivedCallback: " + ex.Message); }
            }
        }

        /// <summary>장치 목록 콤보박스 삽입</summary>
        private void ComboBox_InsertAddress(object _item, int _index = -1)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new ComboBox_InsertAddressCallback(ComboBox_InsertAddress), new object[] { _item, _index });
            }
            else
            {
                try
                {
                    if (_item != null)
                    {
                        CB_BLEDeviceAddresses.F_InsertItem(_item, _index);
                        // Selects the first entry when nothing is selected, so a single discovered
                        // device is ready to connect without a choice by the user.
                        if (CB_BLEDeviceAddresses.P_SelectedIndex < 0) CB_BLEDeviceAddresses.P_SelectedIndex = 0;
                    }
                }
                catch (Exception ex) { _SYSTEM_LOG.F_ERROR("SubConnBLE/ComboBox_InsertAddress: " + ex.Message); }
            }
        }
        /// <summary>장치 목록 콤보박스 삭제</summary>
        private void ComboBox_RemoveAddress(object _item)
        {
            // Marshals to the UI thread like the insert helper; a null item is ignored.
            if (this.InvokeRequired)
            {
                this.Invoke(new ComboBox_RemoveAddressCallback(ComboBox_RemoveAddress), new object[] { _item });
            }
            else
            {
                try { if (_item != null) CB_BLEDeviceAddresses.F_RemoveItem(_item); }
                catch (Exception ex) { _SYSTEM_LOG.F_ERROR("SubConnBLE/ComboBox_RemoveAddress: " + ex.Message); }
            }
        }
        /// <summary>로딩 표시</summary>
        private void SetLoadingStatus(bool _bLoading)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetLoadingStatusCallback(SetLoadingStatus), new object[] { _bLoading });
            }
            else
            {
                // The button stays disabled while either the spinner runs or a status message is
                // showing.
                BTN_Discovery.P_Enabled = !_bLoading && !_isMessageShowing;
                M_pic_Loading.Visible = _bLoading;
            }
        }

        // 페어링 상태 표시
        private void SetStatusMessage(bool _bShowMsg, string _msg, bool _bShowLoding)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetStatusPairingCallback(SetStatusMessage), new object[] { _bShowMsg, _msg, _bShowLoding });
            }
            else
            {
                // While the panel is hidden, message and spinner are both forced off, so a
                // background status update cannot leave the discovery button disabled behind a
                // hidden message. The button is enabled exactly when no message is showing.
                if (this.Visible == false) _bShowMsg = _bShowLoding = false;
                _isMessageShowing = _bShowMsg;
                BTN_Discovery.P_Enabled = !_bShowMsg;
                LBL_BLEStatus.Visible = _bShowMsg;
                LBL_BLEStatus.Text = _msg;
                M_pic_Pairing.Visible = _bShowLoding;
            }
        }
        private void DisplayPinCode(string _pinCode)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new DisplayPinCodeCallback(DisplayPinCode), new object[] { _pinCode });
            }
            else
            {
                M_txt_PassCode.P_InputText = _pinCode;
            }
        }

        // 페어링
        private async Task Pair(string _deviceMAC)
        {
            try
            {
                // Runs on the connect worker, which blocks on it: it waits out any cooldown,
                // refreshes a stale scan, then makes up to three pair attempts, each limited to 5
                // seconds.
                if (_winRTBLEInstance != null)
                {
                    bool bSuccess = false;
                    DateTime requestAt = DateTime.UtcNow;
                    // 전역 페어 쿨다운(특히 HUB2 재연결 직후) 반영
                    if (_nextPairAllowedAt > requestAt)
                    {
                        // Example: a cooldown set six seconds ahead and a new request two seconds
                        // later waits about 4000 ms before the first attempt.
                        int waitMs = (int)(_nextPairAllowedAt - requestAt).TotalMilliseconds;
                        if (waitMs > 0)
                        {
                            await Task.Delay(waitMs);
                        }
                    }
                    // 오래된 Discovery 결과를 바탕으로 페어링하면 연결 지연/권한 문제가 생길 수 있어
                    // 최신 Advertisement를 다시 받았는지 확인
                    if (_lastDiscoveryStartUtc != DateTime.MinValue)
                    {
                        // A scan older than ten seconds is restarted first, because pairing uses
                        // the device list built from advertisements.
                        double discoveryAgeSec = (DateTime.UtcNow - _lastDiscoveryStartUtc).TotalSeconds;
                        if (discoveryAgeSec > _PRE_PAIR_RESCAN_SECONDS_10)
                        {
                            await RefreshDiscoveryForPairRetry();
                        }
                    }
                    // 페어 타임아웃을 늘린다: HUB2은 초반에 Advertisement 지연이 생길 수 있음
                    int tryIdx = 1;
                    // If every attempt times out and lands in the busy/timeout branch, the
                    // attempts take about 5.2+2+1, 5.2+2+1 and 5.2+2 seconds, roughly 23.6 seconds
                    // for one Pair call.
                    while (tryIdx <= 3)
                    {
                        SetStatusMessage(true, "Pairing... " + tryIdx + "/" + 3, true);
                        Task<bool> pairTask = _winRTBLEInstance.PairDevice(_deviceMAC);
                        // None 인증(allowAnyoneOnline) 1차 시에는 페어 WinRT 호출이 오래 걸릴 수 있어 타임아웃을 넉넉히 둠
                        Task completed = await Task.WhenAny(pairTask, Task.Delay(5000));
                        // A timeout does not cancel pairTask, so the WinRT call may still finish
                        // later; the cooldown set below delays the next Pair call.
                        bool isPairTimeout = (completed != pairTask);
                        if (!isPairTimeout)
                        {
                            bSuccess = await pairTask;
                        }
                        else
                        {
                            // 실패로 간주하고 3회 재시도
                            bSuccess = false;
                            // 타임아웃이면 네이티브 페어링이 완료되지 않았을 수 있으므로 다음 시도를 조금 늦춤
                            _nextPairAllowedAt = DateTime.UtcNow.AddSeconds(6);
                            await Task.Delay(200);
                        }

                        if (bSuccess)
                        {
                            // 성공된 페어링 쿨다운은 초기화
                            _nextPairAllowedAt = DateTime.MinValue;
                            break;
                        }

                        // LastPairResult chooses the retry step: device not found restarts the
                        // scan, an authentication failure removes any pairing and waits 1 second,
                        // busy or timeout waits 2 seconds. The checks run in this order, so a
                        // timeout with a not-found result rescans instead of waiting.
                        if (_winRTBLEInstance.LastPairResult == WinRTBLE.EN_PAIR_RESULT.DEVICE_NOT_FOUND)
                        {
                            await RefreshDiscoveryForPairRetry();
                        }
                        else if (_winRTBLEInstance.LastPairResult == WinRTBLE.EN_PAIR_RESULT.AUTH_FAILED)
                        {
                            await UnpairForAuthRetry(_deviceMAC);
                            await Task.Delay(1000);
                        }
                        else if (_winRTBLEInstance.LastPairResult == WinRTBLE.EN_PAIR_RESULT.BUSY || isPairTimeout)
                        {
                            // 페어링 진행 중/타임아웃: Unpair 없이 다음 재시도에서 재시도 윈도우를 조금 더 줌
                            await Task.Delay(2000);
                        }

                        // 다음 루프: 본인인증이 완료되기 전에 연속 호출하면 "진행 중 요청" 오류가 빈번해짐 -> 간격 확장
                        if (tryIdx < 3) await Task.Delay(1000);
                        tryIdx++;
                    }

                    if (!bSuccess)
                    {
                        // After three failures the cooldown delays the next round by six seconds;
                        // the failure message and the connect-timeout reset happen only if no
                        // characteristics were found meanwhile.
                        _nextPairAllowedAt = DateTime.UtcNow.AddSeconds(6);
                        if (!_isCharacteristicFound)
                        {
                            await Task.Delay(150);
                            SetStatusMessage(true, "Pairing failed.", false);
                            PanelConnect.s_bWaitConnectTimeout = false;
                        }
                    }
                }
            }
            catch (Exception ex) { _SYSTEM_LOG.F_ERROR("SubConnBLE/Pair: " + ex.Message); }
            // Outside the try, so the pairing guard is released even after a logged exception.
            s_isPairing = false;
        }

        private async Task RefreshDiscoveryForPairRetry()
        {
            try
            {
                // Without an instance this falls back to a silent Discovery; otherwise it restarts
                // the watcher without unpairing and records the new start time. Both paths wait
                // 500 ms for new advertisements, and any exception is ignored so the pair retry
                // continues.
                if (_winRTBLEInstance == null)
                {
                    Discovery(false);
                    await Task.Delay(500);
                    return;
                }

                await _winRTBLEInstance.StopBLEWatcher(false);
                _winRTBLEInstance.StartBLEWatcher();
                _lastDiscoveryStartUtc = DateTime.UtcNow;
                await Task.Delay(500);
            }
            catch
            {
            }
        }

        private async Task UnpairForAuthRetry(string _deviceMAC)
        {
            try
            {
                // An empty address or a missing instance skips the unpair; otherwise any existing
                // pairing is removed so the next attempt authenticates from scratch.
                if (_winRTBLEInstance == null || _deviceMAC == string.Empty) return;
                await _winRTBLEInstance.UnpairIfPaired(_deviceMAC);
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("SubConnBLE/UnpairForAuthRetry: " + ex.Message);
            }
        }

        private string GetDeviceModelNameFromInfo2()
        {
            try
            {
                // Reads the status-2 model name as ASCII, removes every NUL and trims spaces, so a
                // zero-padded field holding "AF-50AD" compares equal to the model constant. A null
                // field or any exception gives an empty string.
                byte[] modelNameBytes = SerialState.s_Te_AD_Device_Info2_t.Model_Name;
                if (modelNameBytes == null) return string.Empty;
                return System.Text.Encoding.ASCII.GetString(modelNameBytes)
                    .Replace("\0", "")
                    .Trim();
            }
            catch
            {
                return string.Empty;
            }
        }

        private bool ShouldStrictModelMatch()
        {
            // Only the two listed products need an exact model match; any other selection,
            // including an empty one, accepts every device.
            return _selectedProductNameForModelCheck == _MODEL_AF_50AD ||
                   _selectedProductNameForModelCheck == _MODEL_DA_9100;
        }

        private void MarkBleConnectedAfterModelValidation()
        {
            // Its body runs once per connection: the first call sets SerialState.s_HS_Connect to 4
            // and ends the connecting phase, and later status-2 replies change nothing.
            if (_isDeviceModelValidated) return;
            _isDeviceModelValidated = true;
            _isDeviceModelMismatch = false;
            SerialState.s_HS_Connect = 4;
            PanelConnect.s_isConnecting = false;
        }

        private void MarkBleConnectedForMismatchFlow()
        {
            // 불일치 상황에서도 연결 진행 중 상태로 남지 않도록 BLE 화면 전환 허용
            _isDeviceModelValidated = true;
            // Sets the same connect state as a validated match but leaves the mismatch flag set,
            // so the panel does not stay in the connecting phase.
            SerialState.s_HS_Connect = 4;
            PanelConnect.s_isConnecting = false;
        }

        private Task HandleModelMismatchAsync(string deviceModelName)
        {
            // A repeated mismatch only reapplies the connect state; the first one also logs both
            // names and shows the dialog once. The returned task is already complete, so the
            // blocking wait in DecodeResponse returns at once.
            if (_isDeviceModelMismatch)
            {
                MarkBleConnectedForMismatchFlow();
                return Task.CompletedTask;
            }
            _isDeviceModelMismatch = true;
            _isDeviceModelValidated = false;
            _SYSTEM_LOG.F_ERROR("SubConnBLE/ModelMismatch: selected=" + _selectedProductNameForModelCheck +
                ", device=" + deviceModelName);
            ShowModelMismatchMessageOnce();
            MarkBleConnectedForMismatchFlow();
            return Task.CompletedTask;
        }

        private void ShowModelMismatchMessageOnce()
        {
            // The shown flag is set before the disposed check, so a dialog skipped on a disposed
            // control is not tried again. From a worker thread the modal dialog runs through
            // Invoke, which blocks the receive worker until it closes; marshalling errors are
            // ignored.
            if (_isDeviceModelMismatchMessageShown) return;
            _isDeviceModelMismatchMessageShown = true;

            Action showModalAction = () =>
            {
                BaseMessageForm msgForm = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_H730_DEVICE_MODEL_MISMATCH));
                msgForm.ShowDialog();
            };

            if (this.IsDisposed) return;
            if (this.InvokeRequired)
            {
                try
                {
                    this.Invoke((MethodInvoker)delegate
                    {
                        showModalAction();
                    });
                }
                catch
                {
                }
            }
            else
            {
                showModalAction();
            }
        }

        private bool IsAllCoreUuidReady()
        {
            // The link counts as usable only when the service UUID and both the command and log
            // characteristic UUIDs are known.
            return _winRTBLEInstance != null &&
                   _winRTBLEInstance.ServiceUUID != Guid.Empty &&
                   _winRTBLEInstance.CommandCharUUID != Guid.Empty &&
                   _winRTBLEInstance.LogCharUUID != Guid.Empty;
        }
        
        // 연결
        public async Task<bool> FindCharacteristics()
        {
            try
            {
                // Tries the WinRT search up to three times, showing each status text and pausing
                // 300 ms between attempts but not after the last.
                if (_winRTBLEInstance == null) return false;

                string combinedStatus = string.Empty;
                // GATT discovery가 잠시 비어 있을 수 있으니 최대 3회(900ms) 재시도
                for (int tryIdx = 1; tryIdx <= 3; tryIdx++)
                {
                    combinedStatus = await _winRTBLEInstance.FindCharacteristics();
                    SetStatusMessage(true, combinedStatus, false);

                    if (IsAllCoreUuidReady()) break;
                    if (tryIdx < 3) await Task.Delay(300);
                }

                if (!IsAllCoreUuidReady())
                {
                    // 중간에 연결이 깨진 경우 UUID가 비어 있으면 Read/Write가 AccessDenied로 떨어지므로 즉시 중단
                    return false;
                }
                // Notification setup happens only when DEBUG_USE_NOTIFY_EVENT is set; without it,
                // replies come only from the receive worker's polling reads.
                if (_DEF_VERSION.DEBUG_USE_NOTIFY_EVENT)
                {
                    string notifyResult = await _winRTBLEInstance.SetNotifyCharacteristic();
                    if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON)
                    {
                        AlcoMainForm.s_instance.F_DebugShow();
                        AlcoMainForm.s_instance.F_DebugAddData(notifyResult, true);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("SubConnBLE/FindCharacteristics: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Always runs on the UI thread: from another thread it re-enters itself through Invoke and
        /// returns that call's result. _bClose and _bOpenNew are not read.
        /// </summary>
        internal bool Reset(bool _bClose, bool _bOpenNew = false)
        {
            if (this.InvokeRequired)
            {
                return (bool)this.Invoke(new ResetCallback(Reset), new object[] { _bClose, _bOpenNew });
            }

            try
            {
                SetStatusMessage(false, "", false);
                SetLoadingStatus(false);
                m_dicComboAddressName.Clear();
                CB_BLEDeviceAddresses.F_SetItemsAll(null);

                // Disconnect cancels the workers and sleeps 500 ms synchronously, then, if an
                // instance exists, returns here at its first await, so the resets below can run
                // before the watcher stop and the instance release finish.
                this.Disconnect();
                _isCharacteristicFound = false;
                s_deviceAddress = "";
                
                // Every protocol counter returns to its start value, with the verify id at 1, log
                // index and expected count at 0 and continuation true, so the next session numbers
                // packets and log rows from the beginning.
                s_queueBufSend.Clear();
                _lastSentPacketId = 0;
                if (_lastReceivedPacket != null) Array.Clear(_lastReceivedPacket, 0, _lastReceivedPacket.Length);
                if (_lastSentPacket != null) Array.Clear(_lastSentPacket, 0, _lastSentPacket.Length);

                _nDiscoveryWaitCount = 0;
                _isSending = false;
                _isWaitingAck = false;
                s_nVerifyId = 1;
                s_nLastReceiveLogIdx = 0;
                s_expectedCount = 0;
                s_continuationByte = true;
                s_testNumberStartIndex = 0;
                _nResentWaitCount = 0;
                _nSentStopCount = 0;

                _selectedProductNameForModelCheck = string.Empty;
                _isDeviceModelValidated = false;
                _isDeviceModelMismatch = false;
                _isDeviceModelMismatchMessageShown = false;

                return true;
            }
            catch
            {
                // Bluetooth Opp is off for win7
                BaseMessageForm msgForm = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_X040_NO_BLUETOOTH));
                msgForm.ShowDialog();
                return false;
            }
        }

        // 명령/응답 명령 버퍼 관리 (state: 0x00, CMD=0x52(Read)/0x57(Write))
        internal void SendCommandPacket(byte _state, byte _CMD, byte[] _bufData)
        {
            try
            {
                // Builds [read/write code, type, verify id, length, data...] and queues it; while
                // not connected the packet is dropped silently.
                if (!_isCharacteristicFound) return;

                int idx = 0;
                byte[] packetBuf = null;
                if (_bufData == null || _bufData.Length == 0)
                {
                    // Without data, the 4-byte header keeps 0 in its length byte. Example: a
                    // status-1 read with s_nVerifyId at 1 queues 52 01 01 00 and leaves the id at
                    // 2.
                    packetBuf = new byte[4];
                }
                else
                {
                    packetBuf = new byte[4 + _bufData.Length];
                }

                packetBuf[idx++] = _state;
                packetBuf[idx++] = _CMD;
                packetBuf[idx++] = s_nVerifyId++;

                if (packetBuf.Length > 4)
                {
                    // With data, byte 3 holds the data length and the data follows from index 4;
                    // one unit byte 02 written as type 9 with id 7 gives 57 09 07 01 02.
                    packetBuf[idx++] = (byte)_bufData.Length;
                    Array.Copy(_bufData, 0, packetBuf, 4, _bufData.Length);
                }

                // Only queued here; the send worker sends it once no other request is waiting.
                lock (s_queueBufSend) { s_queueBufSend.Enqueue(packetBuf); }
            }
            catch (Exception ex) { _SYSTEM_LOG.F_ERROR("SubConnBLE/SendCommandPacket: " + ex.Message); }
        }

        // 명령/응답 패킷로그 버퍼 관리 (Index)
        internal void F_SendPacketReadLog(ushort _testIndex, ushort _logCount, bool isMP)
        {
            try
            {
                // Log request by index: opcode 0x49, a flag byte that is 0 for isMP and 1
                // otherwise, then start index and count as little-endian 16-bit values. It carries
                // no verify id; SendPacketAsync uses bytes 2 and 3 as the request id.
                if (!_isCharacteristicFound) return;

                byte[] packetBuf = new byte[6];
                packetBuf[0] = 0x49;
                packetBuf[1] = isMP ? (byte)0 : (byte)1;
                // Example: start index 300 (0x012C) and count 20 give 49, the flag, 2C 01 14 00.
                packetBuf[2] = (byte)(_testIndex & 0xFF);
                packetBuf[3] = (byte)((_testIndex >> 8) & 0xFF);
                packetBuf[4] = (byte)(_logCount & 0xFF);
                packetBuf[5] = (byte)((_logCount >> 8) & 0xFF);

                lock (s_queueBufSend) { s_queueBufSend.Enqueue(packetBuf); }
            }
            catch (Exception ex) { _SYSTEM_LOG.F_ERROR("SubConn_BLE/SendPacketLog: " + ex.Message); }
        }

        // 명령/응답 패킷로그 버퍼 관리 (Date)
        internal void F_SendPacketReadLog(DateTime startDate, DateTime endDate, bool isMP)
        {
            try
            {
                // Log request by date range: opcode 0x44, the same flag byte, then start and end
                // dates as year offset from 2020, month and day, one byte each.
                if (!_isCharacteristicFound) return;

                byte[] packetBuf = new byte[8];
                packetBuf[0] = 0x44;
                packetBuf[1] = isMP ? (byte)0 : (byte)1;
                // The byte cast keeps only the low 8 bits of the year offset, so year 2020 + n is
                // sent as n for n from 0 to 255.
                packetBuf[2] = (byte)(startDate.Year - 2020);
                packetBuf[3] = (byte)startDate.Month;
                packetBuf[4] = (byte)startDate.Day;
                packetBuf[5] = (byte)(endDate.Year - 2020);
                packetBuf[6] = (byte)endDate.Month;
                packetBuf[7] = (byte)endDate.Day;

                lock (s_queueBufSend) { s_queueBufSend.Enqueue(packetBuf); }
            }
            catch (Exception ex) { _SYSTEM_LOG.F_ERROR("SubConn_BLE/SendPacketLog: " + ex.Message); }
        }
        private void SendWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Polls every 10 ms and sends at most one packet per reply: nothing while a write is
            // in flight, nothing new while a reply is pending, otherwise the next queued packet.
            while (!_bgwSendWorker.CancellationPending)
            {
                Thread.Sleep(10);

                try
                {
                    byte[] packetBuf = null;

                    if (_isSending) continue;

                    if (_isWaitingAck)
                    {
                        // Each waiting tick adds about 10 ms, so the test allows 1000 ticks, about
                        // 10 seconds, before the wait ends.
                        if (_nResentWaitCount * 10 < 10000)
                        {
                            _nResentWaitCount++;
                            continue;
                        }
                        else
                        {
                            if (_nSentStopCount < 0)
                            {
                                _nSentStopCount++;
                                packetBuf = _lastSentPacket;
                            }
                            else
                            {
                                // Giving up clears the queue, so no later request is sent to a
                                // device that stopped answering, drops the ack wait and shows a
                                // not-responding dialog; ShowDialog blocks this worker until it
                                // closes.
                                lock (s_queueBufSend) { s_queueBufSend.Clear(); }
                                _isWaitingAck = false;
                                BaseMessageForm msgForm = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_H570_BLE_NOT_RESPONDING));
                                msgForm.ShowDialog();
                                continue;
                            }
                        }
                    }
                    else
                    {
                        // With no reply pending, the next packet is taken under the queue lock; an
                        // empty queue goes straight to the next tick.
                        _nSentStopCount = 0;
                        lock (s_queueBufSend)
                        {
                            if (s_queueBufSend.Count > 0)
                            {
                                packetBuf = (byte[])s_queueBufSend.Dequeue();
                            }
                            else continue;
                        }
                    }

                    // Taking a new packet starts a fresh waiting period.
                    _nResentWaitCount = 0;

                    // Packets of three bytes or fewer are skipped; both enqueue formats are at
                    // least four bytes long.
                    if (packetBuf != null && packetBuf.Length > 3)
                    {
                        SendPacketAsync(packetBuf);
                    }
                }
                catch
                {
                    Thread.Sleep(2000);
                }
            }
            e.Cancel = true;
        }

        private async void SendPacketAsync(byte[] p_packetBuf)
        {
            try
            {
                // Set before the first await, so _isSending is already true when this async void
                // method returns control to the send worker, and it stays true until the finally
                // block after the write.
                _isSending = true;
                if (_winRTBLEInstance != null)
                {
                    // Counted even if the write later fails; only a decoded reply resets the
                    // counter.
                    _nAckWaitCount++;
                    _lastSentPacket = new byte[p_packetBuf.Length];
                    Array.Copy(p_packetBuf, _lastSentPacket, p_packetBuf.Length);

                    // A first byte of 0x49 or 0x44 marks a log request, written to the log
                    // characteristic; any other first byte is a command for the command
                    // characteristic.
                    bool isCommand = (p_packetBuf[0] == 0x49 ||
                                      p_packetBuf[0] == 0x44)
                        ? false
                        : true; // 0x49/0x44: log request packet

                    _isLastSentTypeCommand = isCommand;
                    if (isCommand)
                    {
                        _lastSentPacketId = p_packetBuf[_N_CMD_VERIFY_IDX_2]; // Verify Id
                    }
                    else
                    {
                        // For a 0x44 date request these bytes are the start-year offset and start
                        // month, combined the same way into the id.
                        _lastSentPacketId = (ushort)((p_packetBuf[3] << 8) + p_packetBuf[2]); // Start Index
                    }

                    if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON)
                    {
                        string temp = isCommand ? "AF01" : "AF02";

                        if (isCommand)
                            AlcoMainForm.s_instance.F_DebugAddData("> Sent > " + temp + " >  VerifyId: #" + _lastSentPacketId, true);
                        else
                            AlcoMainForm.s_instance.F_DebugAddData("> Sent > " + temp + " >  Log Start Index: #" + _lastSentPacketId, true);
                    }

                    var result = await _winRTBLEInstance.WriteCharacteristic(p_packetBuf, isCommand);
                    // The ack wait begins once the write completes, whether or not
                    // result.isSuccess was true; a decoded reply or the send worker's timeout ends
                    // it.
                    _isWaitingAck = true;

                    if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON && result.isSuccess)
                    {
                        string s = $"Send result: {result.message} > " + "#" + _lastSentPacketId + " > " + "HEX: ";
                        for (int i = 0; i < p_packetBuf.Length; i++) { s += p_packetBuf[i].ToString("X2") + " "; }
                        AlcoMainForm.s_instance.F_DebugAddData(s, true);
                    }
                }
            }
            catch (Exception ex) { _SYSTEM_LOG.F_ERROR("SubConnBLE/SendPacketAsync: " + ex.Message); }
            finally { _isSending = false; }
        }
        private void ReceiveWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Polls every 10 ms while a request is in flight or awaiting a reply and every 50 ms
            // otherwise, and stops when the static init-failure flag is set.
            ushort receivedPacketId = 0;
            bool bIsSame = false;
            while (!_bgwReceiveWorker.CancellationPending)
            {
                if (!_isWaitingAck && !_isSending) { Thread.Sleep(50); continue; }
                else Thread.Sleep(10);

                if (WinRTBLE.s_isInitFailed) return;

                try
                {
                    if (_isCharacteristicFound)
                    {
                        // Clearing the static result text first makes the debug line report this
                        // read's status, not an earlier one.
                        WinRTBLE.s_sReadResult = "";

                        // Reads the command or log characteristic according to the last request
                        // and blocks this worker until the read returns.
                        byte[] recvBuf = _winRTBLEInstance.ReadCharacteristic(_isLastSentTypeCommand).GetAwaiter().GetResult();

                        // ------ Long Log ------
                        if (recvBuf != null && recvBuf.Length > 8 && _isLastSentTypeCommand == false)
                        {
                            // Log replies longer than 8 bytes skip the id check and are decoded
                            // unless byte-for-byte equal to the previous reply, since polling can
                            // read the same value again before the device changes it.
                            bIsSame = true;
                            if (_lastReceivedPacket == null || _lastReceivedPacket.Length != recvBuf.Length) bIsSame = false;
                            else for (int i = 0; i < recvBuf.Length; i++)
                            {
                                if (_lastReceivedPacket[i] != recvBuf[i])
                                {
                                    bIsSame = false;
                                    break;
                                }
                            }
                            if (!bIsSame)
                            {
                                _lastReceivedPacket = new byte[recvBuf.Length];
                                Array.Copy(recvBuf, _lastReceivedPacket, recvBuf.Length);
                                if (DecodeResponse(recvBuf, _isLastSentTypeCommand))
                                {
                                    // Continuation byte
                                    if (recvBuf.Length > _N_CONTINUE_IDX_243)
                                    {
                                        // A continuation byte of 1 keeps the ack wait active and
                                        // loops back to read the next block, with
                                        // s_testNumberStartIndex taking the value of
                                        // s_nLastReceiveLogIdx for that block's rows. Any other
                                        // value, or a reply of 243 bytes or fewer, ends the wait
                                        // after decoding.
                                        if (recvBuf[_N_CONTINUE_IDX_243] == 0x01)
                                        {
                                            s_testNumberStartIndex = s_nLastReceiveLogIdx;
                                            s_continuationByte = true;
                                            continue;
                                        }
                                        else
                                        {
                                            s_continuationByte = false;
                                        }
                                    }
                                    _isWaitingAck = false;
                                }
                            }
                        }
                        // ------ Etc ------
                        else if (recvBuf != null && recvBuf.Length > 3 && recvBuf[_N_RX_LENGTH_IDX_3] != 0x00)
                        {
                            // Other replies need a non-zero length byte at index 3 and must carry
                            // the last request's id: the verify byte at index 2 for commands, or
                            // bytes 0 and 1 read little-endian for log requests.
                            receivedPacketId = _isLastSentTypeCommand
                                ? recvBuf[_N_CMD_VERIFY_IDX_2]
                                : (ushort)((recvBuf[1] << 8) + recvBuf[0]);

                            // A matching reply identical to the previous one is ignored; only a
                            // new reply that DecodeResponse accepts ends the wait.
                            if (_lastSentPacketId == receivedPacketId)
                            {
                                bIsSame = true;
                                if (_lastReceivedPacket == null || _lastReceivedPacket.Length != recvBuf.Length) bIsSame = false;
                                else
                                {
                                    for (int i = 0; i < recvBuf.Length; i++)
                                    {
                                        if (_lastReceivedPacket[i] != recvBuf[i])
                                        {
                                            bIsSame = false;
                                            break;
                                        }
                                    }
                                }
                        
                                if (!bIsSame)
                                {
                                    _lastReceivedPacket = new byte[recvBuf.Length];
                                    Array.Copy(recvBuf, _lastReceivedPacket, recvBuf.Length);
                                    if (DecodeResponse(recvBuf, _isLastSentTypeCommand))
                                    {
                                        _isWaitingAck = false;
                                    }
                                }
                            }
                        }
                        // Debug output runs after every read, including null and ignored replies.
                        if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON)
                        {
                            AlcoMainForm.s_instance.F_DebugShow();
                            var recvPacket = "> Received > " + WinRTBLE.s_sReadResult + " > "+ "HEX: ";
                            if (recvBuf != null)
                            {
                                for (int i = 0; i < recvBuf.Length; i++) { recvPacket += recvBuf[i].ToString("X2") + " "; }
                            }
                            else
                            {
                                recvPacket = "Recevied NULL";
                            }
                            AlcoMainForm.s_instance.F_DebugAddData(recvPacket, false);
                        }
                    }
                }
                catch (Exception ex)
                {
                    _SYSTEM_LOG.F_ERROR("SubConnBLE/ReceiveWorker_DoWork: " + ex.Message);
                    Thread.Sleep(2000);
                }
            }
            e.Cancel = true;
        }
        
        /// <summary>
        /// Returns true only when the reply was recognised and accepted; false leaves the caller
        /// waiting for another reply or the timeout.
        /// </summary>
        private bool DecodeResponse(byte[] p_buf, bool p_isCommand)
        {
            try
            {
                if (p_buf == null) return false;

                // Any non-null reply, recognised or not, resets the counter the connect worker
                // uses to detect a lost link.
                _nAckWaitCount = 0;

                bool isResult = false;
                object objData = null;

                // 명령 수신
                if (p_isCommand && p_buf.Length > 3)
                {
                    int bufferIdx = 0;
                    // Command replies mirror the request header: byte 0 read/write code, byte 1
                    // type, byte 2 verify id, byte 3 length, payload from index 4, which is where
                    // bufferIdx points after these reads.
                    byte command = p_buf[bufferIdx++];
                    byte type = p_buf[bufferIdx++];
                    byte verifyId = p_buf[bufferIdx++];
                    byte lengthData = p_buf[bufferIdx++];

                    if (type == _CMD_01_R_STATUS_ALL_1) // 1 info1 0.31, 50ad.11
                    {
                        if (p_buf.Length >= _LEN_01_STATUS_ALL_1_18)
                        {
                            isResult = true;
                            // The structure is filled from the 14 payload bytes at index 4; if
                            // conversion returns null the previous structure stays, and the
                            // display below shows its values.
                            objData = SerialState.F_ByteToStructure(p_buf, bufferIdx, typeof(TE_AD_DEVICE_INFO1_T), _LEN_01_STATUS_ALL_1_18 - bufferIdx);  // 0x14(20) trim to 18
                            if (objData != null)
                            {
                                SerialState.s_Te_AD_Device_Info1_t = (TE_AD_DEVICE_INFO1_T)objData;
                            }
                            
                            SubPanelDeviceInfo.s_instance.SetDeviceInformation(_DEF_LANG.ID_J051_SERIAL_NUMBER[0],
                                System.Text.Encoding.ASCII.GetString(SerialState.s_Te_AD_Device_Info1_t.Serial_Number));
                            // The calibration year byte is an offset from 2000; an invalid month
                            // or day throws, and the outer catch turns that into a false result.
                            SubPanelDeviceInfo.s_instance.SetDeviceInformation(_DEF_LANG.ID_J090_CALIBRATION_DATE[0],
                                new DateTime(2000 + SerialState.s_Te_AD_Device_Info1_t.CAL_Date_Year,
                                            SerialState.s_Te_AD_Device_Info1_t.CAL_Date_Month,
                                            SerialState.s_Te_AD_Device_Info1_t.CAL_Date_Day));

                            PanelConfig.s_self.F_Display_Config_DeviceInfo(1);
                        }
                    }
                    else if (type == _CMD_02_R_STATUS_ALL_2)// 2 info2 0.41, 50ad.23
                    {
                        if (p_buf.Length >= _LEN_02_STATUS_ALL_2_22)
                        {
                            isResult = true;
                            // Only the first 18 payload bytes, up to total length 22, are mapped
                            // onto the status-2 structure.
                            objData = SerialState.F_ByteToStructure(p_buf, bufferIdx, typeof(TE_AD_DEVICE_INFO2_T), _LEN_02_STATUS_ALL_2_22 - bufferIdx); // 0x22(34) trim to 22
                            if (objData != null)
                            {
                                SerialState.s_Te_AD_Device_Info2_t = (TE_AD_DEVICE_INFO2_T)objData;
                            }

                            // BLE 연결 단계 모델 검증 (AF-50AD/DA-9100)
                            string deviceModelName = GetDeviceModelNameFromInfo2();
                            // Three outcomes: a non-strict selection accepts any model, a strict
                            // selection accepts the reply only when the device model equals it,
                            // and anything else is a mismatch that still completes the connection
                            // but shows the mismatch dialog once.
                            bool strictMatch = ShouldStrictModelMatch();
                            bool isSupportedAlcoModel = (deviceModelName == _MODEL_AF_50AD) ||
                                                        (deviceModelName == _MODEL_DA_9100);

                            if (!strictMatch)
                            {
                                MarkBleConnectedAfterModelValidation();
                            }
                            else if (isSupportedAlcoModel && (_selectedProductNameForModelCheck == deviceModelName))
                            {
                                MarkBleConnectedAfterModelValidation();
                            }
                            else
                            {
                                HandleModelMismatchAsync(deviceModelName).GetAwaiter().GetResult();
                            }

                            // Version 13
                            s_bIsVersion13 = (SerialState.s_Te_AD_Device_Info2_t.FW_Ver_2 >= _N_FW_VER2_STRUCT_13);
                            // Version 11 // HUB.0.3 : visible;, HUB.0.11: invisible;
                            s_bIsVersion11 = ((SerialState.s_Te_AD_Device_Info2_t.Measurement_Unit & (byte)(0xF0)) == 0xF0);
                            // Version 13 is set when FW_Ver_2 reaches _N_FW_VER2_STRUCT_13;
                            // version 11 when the upper four bits of the unit byte are all set.
                            // Example: a unit byte 0xF2 marks version 11 and is stored as 0x02, so
                            // the unit lookups below see only the lower nibble. Either flag
                            // selects the 10-byte log layout later.
                            if (s_bIsVersion11)
                            {
                                // alarm limit 숨김값 제거
                                SerialState.s_Te_AD_Device_Info2_t.Measurement_Unit = (byte)(SerialState.s_Te_AD_Device_Info2_t.Measurement_Unit & 0x0F);
                            } // HUB.0.13 : visible. (0.3~13)
                            // 단위/표기 UI는 Info2(0.2) 처리 이후에 계산해야 한다.
                            if (PanelTestLog.s_instance != null)
                            {
                                try
                                {
                                    // BeginInvoke queues the unit-visibility update on the log
                                    // panel's UI thread without waiting, after the version flags
                                    // above are set; failures are ignored.
                                    PanelTestLog.s_instance.BeginInvoke((Action)(() =>
                                        PanelTestLog.s_instance.ApplyUnitVisibilityByDensityMode()));
                                }
                                catch { }
                            }

                            // The firmware text is the ASCII of FW_Ver_1, a dot, and FW_Ver_2 as
                            // two hex digits, so FW_Ver_2 = 0x0B shows as "0B".
                            SubPanelDeviceInfo.s_instance.SetDeviceInformation(_DEF_LANG.ID_J050_DEVICE_FIRMWARE_VERSION[0],
                                System.Text.Encoding.ASCII.GetString(SerialState.s_Te_AD_Device_Info2_t.FW_Ver_1) + "." + SerialState.s_Te_AD_Device_Info2_t.FW_Ver_2.ToString("X2"));

                            string mouthpieceTest = SerialState.s_Te_AD_Device_Info2_t.Total_Num_Test_Mouthpiece.ToString();
                            string funnelTest = SerialState.s_Te_AD_Device_Info2_t.Total_Num_Test_Funnel.ToString();
                            // The language code "pl" selects other abbreviations for the
                            // mouthpiece and funnel counts; every other language uses these.
                            string m_mouthPieceStr = LanguageFile.s_currentLanguageCode == "pl" ? "UST" : "M.P.";
                            string m_funnelStr = LanguageFile.s_currentLanguageCode == "pl" ? "LEJ" : "FUNNEL";
                            
                            SubPanelDeviceInfo.s_instance.SetDeviceInformation(_DEF_LANG.ID_J100_TOTAL_NUMBER_OF_TEST_PERFORMED[0],
                                $"{m_mouthPieceStr} ({mouthpieceTest}), {m_funnelStr} ({funnelTest})");
                            // Unit label, unit and BBR go to the display only when the unit code
                            // has an entry in the unit table; an unknown code leaves the previous
                            // values.
                            if (BasicInfoPanel.S_DIC_UNIT_50AD.ContainsKey(SerialState.s_Te_AD_Device_Info2_t.Measurement_Unit))
                            {
                                SubPanelDeviceInfo.s_instance.SetDeviceInformation(_DEF_LANG.ID_J110_MEASUREMENT_UNIT[0],
                                    BasicInfoPanel.S_DIC_UNIT_50AD[SerialState.s_Te_AD_Device_Info2_t.Measurement_Unit]);

                                AlcoMainForm.s_instance.UC_TestLogsDisplayPanel.SetMeasurementUnit(SerialState.s_Te_AD_Device_Info2_t.Measurement_Unit);
                                AlcoMainForm.s_instance.UC_TestLogsDisplayPanel.SetBBR(SerialState.s_Te_AD_Device_Info2_t.BBR);
                            }
                            // For version 13 the alarm text uses the values from the separate
                            // alarm-limit reply, which are still 0 from the connect worker's reset
                            // until that reply arrives and updates this row again.
                            string alarmLimitMain = s_bIsVersion13
                                ? AlcoMainForm.s_instance.UC_TestLogsDisplayPanel.GetAlarmLevelAsStringV13(SerialState.s_Te_AD_Device_Info2_t.Measurement_Unit, s_nDeviceDecimalPlace13, s_nDeviceAlarmLimit13, true)
                                : AlcoMainForm.s_instance.UC_TestLogsDisplayPanel.GetAlarmLevelAsString(SerialState.s_Te_AD_Device_Info2_t.Measurement_Unit, SerialState.s_Te_AD_Device_Info2_t.Alarm_Limit, true);
                            SubPanelDeviceInfo.s_instance.SetDeviceInformation(_DEF_LANG.ID_J120_ALARM_LIMIT[0],
                                alarmLimitMain);

                            PanelConfig.s_self.F_Display_Config_DeviceInfo(2);
                            // FW 함수 A.20 완료된 이후 진행해야 한다.
                            if (s_bIsVersion13)
                            {
                                // A.24 Alarm Limit, BBR (+decimalPlace)
                                SendCommandPacket(_CMD_READ, _CMD_08_RW_ALARM_LIMIT, null);
                            }
                        }
                    }
                    else if (type == _CMD_03_RW_SERIAL_NUMBER)  // 0.5
                    {
                        // Exactly 12 bytes: the 8 serial-number bytes at index 4 are copied into
                        // the existing Serial_Number array of the status-1 structure, then both
                        // panels redraw.
                        if(p_buf.Length == _LEN_03_SERIAL_NUMBER_12)
                        {
                            isResult = true;
                            
                            Array.Copy(p_buf, bufferIdx, SerialState.s_Te_AD_Device_Info1_t.Serial_Number, 0, 8);
                            BasicInfoPanel.s_self.F_Display_Config_DeviceInfo(1);
                            PanelConfig.s_self.F_Display_Config_DeviceInfo(1);
                        }
                    }
                    else if (type == _CMD_04_RW_CURRENT_DATE_TIME) // 0.6
                    {
                        if (p_buf.Length == _LEN_04_CURRENT_DATE_TIME_10)
                        {
                            isResult = true;
                            // Exactly 10 bytes: the 6 payload bytes from index 4 are mapped onto
                            // the date-time structure.
                            objData = SerialState.F_ByteToStructure(p_buf, bufferIdx, typeof(TE_AD_CURRENT_DATE_TIME_T), p_buf.Length - bufferIdx);
                            if (objData != null)
                            {
                                SerialState.s_Te_AD_Current_Date_Time_t = (TE_AD_CURRENT_DATE_TIME_T)objData;
                            }
                            PanelConfig.s_self.F_Display_Config_DeviceInfo(3);
                        }
                    }
                    else if (type == _CMD_05_RW_TOTAL_COUNT) // 0.7
                    {
                        if (p_buf.Length == _LEN_05_TOTAL_COUNT_8)
                        {
                            isResult = true;
                            // Exactly 8 bytes: two little-endian 16-bit counts, mouthpiece from
                            // bytes 4 and 5 and funnel from bytes 6 and 7; bytes 10 27 give 10000.
                            SerialState.s_Te_AD_Device_Info2_t.Total_Num_Test_Mouthpiece = (ushort)((p_buf[bufferIdx + 1] << 8) + p_buf[bufferIdx]);
                            SerialState.s_Te_AD_Device_Info2_t.Total_Num_Test_Funnel = (ushort)((p_buf[bufferIdx + 3] << 8) + p_buf[bufferIdx + 2]);

                            BasicInfoPanel.s_self.F_Display_Config_DeviceInfo(2);
                        }
                    }// 0.8
                    else if (type == _CMD_06_R_CAL_DATE_TIME)
                    {
                        if (p_buf.Length == _LEN_06_CAL_DATE_TIME_10)
                        {

                        }
                    }// 0.9
                    else if (type == _CMD_07_R_MODEL_NAME)
                    {
                        if (p_buf.Length == _LEN_07_MODEL_NAME_12)
                        {
                           
                        }
                    }
                    else if (type == _CMD_08_RW_ALARM_LIMIT)// 0.10
                    {
                        // 13 : 0.24
                        if (s_bIsVersion13 && p_buf.Length == _LEN_08_ALARM_LIMIT_13_7)
                        {
                            // Version 13 and exactly 7 bytes: the alarm limit is big-endian in
                            // bytes 4 and 5, unlike the little-endian counts, and byte 6 is the
                            // decimal place; bytes 01 2C give 300. Any other version-13 length
                            // falls through to the 6-byte check.
                            isResult = true;
                            // CMD: alarm, decimalPlace(5,1), BBR, len:7
                            s_nDeviceAlarmLimit13 = ((p_buf[bufferIdx] << 8) | (p_buf[bufferIdx+1]));
                            s_nDeviceDecimalPlace13 = p_buf[bufferIdx+2];

                            // 측정단위 갱신 및 디바이스 정보 재분석
                            if (SubPanelDeviceInfo.s_instance != null)
                            {
                                SubPanelDeviceInfo.s_instance.SetDeviceInformation(_DEF_LANG.ID_J120_ALARM_LIMIT[0],
                                    AlcoMainForm.s_instance.UC_TestLogsDisplayPanel.GetAlarmLevelAsStringV13(SerialState.s_Te_AD_Device_Info2_t.Measurement_Unit, s_nDeviceDecimalPlace13, s_nDeviceAlarmLimit13, true));
                            }
                            BasicInfoPanel.s_self.F_Display_Config_DeviceInfo(2);
                            PanelConfig.s_self.F_Display_Config_DeviceInfo(2);
                        }
                        else if (p_buf.Length == _LEN_08_ALARM_LIMIT_6)
                        {
                            isResult = true;
                            // Older layout, exactly 6 bytes: alarm limit in byte 4 and BBR in byte
                            // 5, stored in the status-2 structure.
                            SerialState.s_Te_AD_Device_Info2_t.Alarm_Limit = p_buf[bufferIdx];
                            SerialState.s_Te_AD_Device_Info2_t.BBR = p_buf[bufferIdx + 1];

                            BasicInfoPanel.s_self.F_Display_Config_DeviceInfo(2);
                            PanelConfig.s_self.F_Display_Config_DeviceInfo(2);
                        }
                    }
                    else if (type == _CMD_09_RW_UNIT) // 0.11
                    {
                        if (p_buf.Length == _LEN_09_UNIT_5)
                        {
                            isResult = true;
                            // Exactly 5 bytes: the unit code is byte 4, stored as received.
                            SerialState.s_Te_AD_Device_Info2_t.Measurement_Unit = p_buf[bufferIdx];

                            BasicInfoPanel.s_self.F_Display_Config_DeviceInfo(2);
                            PanelConfig.s_self.F_Display_Config_DeviceInfo(2);
                        }
                    }
                    else if (type == _CMD_10_R_FW_VERSION) // 0.19
                    {
                        if (p_buf.Length == _LEN_10_FW_VERSION_7)
                        {

                        }
                    }
                    else
                    {
                        // An unknown type is rejected, so it does not end the ack wait.
                        return false;
                    }
                }
                // LOG
                else if (!p_isCommand && p_buf.Length >= _N_LOG_PACKET_SIZE_9)
                {
                    // Any log reply of 9 bytes or more is accepted, even if no row parses, so the
                    // caller treats it as answered.
                    isResult = true;
                    List<AF50AD_TestLog> list_testLog = new List<AF50AD_TestLog>();

                    // Records are 10 bytes for version 11 or 13 and 9 bytes otherwise.
                    int packetSize = s_bIsVersion11 || s_bIsVersion13 ? _N_LOG_PACKET_SIZE_10 : _N_LOG_PACKET_SIZE_9;

                    if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON)
                    {
                        string temp = $"> Parsing Log Data from buffer [Size:{p_buf.Length}, PacketSize:{packetSize}]: ";
                        AlcoMainForm.s_instance.F_DebugAddData(temp, false);
                        temp = "> Received > Success > HEX: ";
                        if (p_buf != null)
                        {
                            for (int i = 0; i < p_buf.Length; i++) { temp += p_buf[i].ToString("X2") + " "; }
                        }
                        else { temp += "NULL"; }
                        AlcoMainForm.s_instance.F_DebugAddData(temp, false);
                    }

                    // Only whole records are read: a 244-byte reply yields 27 records of 9 bytes,
                    // the last ending at byte 242, or 24 of 10 bytes ending at byte 239, so the
                    // continuation byte at index 243 never falls inside a record.
                    for (int i = 0; (i + packetSize) <= p_buf.Length; i += packetSize)
                    {
                        byte[] data = new byte[packetSize];
                        AF50AD_TestLog testLog = new AF50AD_TestLog();
                    
                        Array.Copy(p_buf, i, data, 0, packetSize);

                        // Fields are packed little-endian across byte edges. The test number is
                        // the low 14 bits of bytes 0 and 1 plus the block's start index; bytes 05
                        // 40 give 5, because bit 6 of byte 1 belongs to the year.
                        testLog.TestNumber = (((data[1] & 0x3F) << 8) | (data[0])) + s_testNumberStartIndex;
                        // The year is 2020 plus a 5-bit field whose low two bits are the top of
                        // byte 1 and whose high three bits are the bottom of byte 2; the month is
                        // bits 3 to 6 of byte 2.
                        int testYear = 2020 + (((byte)(data[2] & 0x07) << 2) | (byte)((data[1] & 0xC0) >> 6));
                        int testMonth = (byte)((data[2] & 0x78) >> 3);
                        // Day joins bit 7 of byte 2 with the low nibble of byte 3; hour joins the
                        // high nibble of byte 3 with bit 0 of byte 4; minute is bits 1 to 6 of
                        // byte 4; second joins bit 7 of byte 4 with the low five bits of byte 5.
                        int testDay = ((data[3] & 0x0F) << 1) | (byte)((data[2] & 0x80) >> 7);
                        int testHour = ((data[4] & 0x01) << 4) | (byte)((data[3] & 0xF0) >> 4);
                        int testMinute = (byte)((data[4] & 0x7E) >> 1);
                        int testSecond = (((byte)(data[5] & 0x1F)) << 1) | ((byte)(data[4] &0x80) >> 7);
                        try
                        {
                            // A combination that is not a real date and time, such as month 0 or
                            // day 31 in a 30-day month, throws and the record is skipped.
                            testLog.Datetime = new DateTime(testYear, testMonth, testDay, testHour, testMinute, testSecond);
                        }
                        catch
                        {
                            continue;
                        }
                        // Density is 13 bits: the top three bits of byte 5, all of byte 6 and the
                        // low two bits of byte 7; bytes E0 01 00 give 7 + 8 = 15. The top two bits
                        // of byte 7 hold the mouth-alcohol code.
                        testLog.Density = ((data[7] & 0x03) << 11) | (data[6] << 3) | ((data[5] & 0xE0) >> 5);
                        testLog.MA = (AF50AD_TestLog.MouthAlcohol)((data[7] & 0xC0) >> 6);

                        // Version-13 records carry a 9-bit alarm limit, bits 2 to 5 of byte 7 as
                        // the high part and the top five bits of byte 9 as the low part, so byte 7
                        // = 0x04 and byte 9 = 0x18 give 32 + 3 = 35. Byte 8 holds blow type,
                        // decimal place and unit, and BBR is fixed at 0.
                        if (s_bIsVersion13 && packetSize == _N_LOG_PACKET_SIZE_10)
                        {
                            // 13 : (4bit+3bit:bit)
                            testLog.AlarmLimit = (((data[7] & 0x3C) >> 2) << 5) | ((data[9] & 0xF8) >> 3);
                            testLog.BlowType = (AF50AD_TestLog.BlowMode)(data[8] & 0x07);
                            testLog.DecimalPlace = (byte)((data[8] & 0x18) >> 3); // 2bit
                            testLog.Unit = (byte)((data[8] & 0xE0) >> 5); // 3bit
                            testLog.Error = (AF50AD_TestLog.ErrorCode)(data[9] & 0x07);
                            testLog.BBR = 0;
                        }
                        else if (s_bIsVersion11 && packetSize == _N_LOG_PACKET_SIZE_10)
                        {
                            // 11 : Unit 추가 (4bit+3bit:bit)
                            testLog.AlarmLimit = (byte)((data[7] & 0x3C) >> 2);
                            // Version-11 records keep the 4-bit alarm limit, use byte 8 for blow
                            // type, BBR and unit, and move the error code to byte 9.
                            testLog.BlowType = (AF50AD_TestLog.BlowMode)(data[8] & 0x07);
                            testLog.BBR = (byte)((data[8] & 0x18) >> 3);
                            testLog.Unit = (byte)((data[8] & 0xE0) >> 5);
                            testLog.Error = (AF50AD_TestLog.ErrorCode)(data[9] & 0x07);
                        }
                        else
                        {
                            // 0.3 (4or40bit+3bit+2=4bit:bit)
                            testLog.AlarmLimit = (byte)((data[7] & 0x3C) >> 2);
                            // 9-byte records carry no unit; the error code sits in the top three
                            // bits of byte 8.
                            testLog.BlowType = (AF50AD_TestLog.BlowMode)(data[8] & 0x07);
                            testLog.BBR = (byte)((data[8] & 0x18) >> 3);
                            testLog.Error = (AF50AD_TestLog.ErrorCode)((data[8] & 0xE0) >> 5);
                        }

                        list_testLog.Add(testLog);
                        if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON)
                        {
                            string temp = $"Log #{testLog.TestNumber} [Offset:{i}]: ";
                            for (int j = 0; j < packetSize; j++) { temp += p_buf[i + j].ToString("X2") + " "; }
                            AlcoMainForm.s_instance.F_DebugAddData(temp, false);
                        }
                    }
                    // All parsed rows go to the log panel in one call, including an empty list
                    // when every record was skipped.
                    PanelTestLog.s_instance.AddTestRowAF50AD(list_testLog);
                }
                else
                {
                    // Replies too short for their kind, a command of 3 bytes or fewer or a log
                    // under 9 bytes, are rejected.
                    return false;
                }

                return isResult;
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("SubConnBLE/DecodeResponse: " + ex.Message);
                return false;
            }
        }
        private string GetDateTimeFromString(byte[] _bufData, int _startIdx, bool _viewTime)
        {
            string timeString = "";
            if (_bufData != null && _bufData.Length >= _startIdx + 6)
            {
                timeString = timeString + "20" + _bufData[_startIdx++].ToString("00");
                timeString = timeString + "-" + _bufData[_startIdx++].ToString("00");
                timeString = timeString + "-" + _bufData[_startIdx++].ToString("00");
                if (_viewTime)
                {
                    timeString = timeString + " " + _bufData[_startIdx++].ToString("00");
                    timeString = timeString + ":" + _bufData[_startIdx++].ToString("00");
                    timeString = timeString + ":" + _bufData[_startIdx++].ToString("00");
                }
            }
            return timeString;
        }

        // Remove BT Pair
        private async void Unpair()
        {
            // Async void, so callers continue at the first await; a non-empty result from
            // UnpairFromHost is shown as a status message with the spinner.
            try
            {
                if (_winRTBLEInstance != null)
                {
                    string resultMsg = await _winRTBLEInstance.UnpairFromHost();
                    if (resultMsg != "") SetStatusMessage(true, resultMsg, true);
                }
            }
            catch (Exception e) { _SYSTEM_LOG.F_ERROR("SubConnBLE/Unpair: " + e.Message); }
        }

        protected override void Dispose(bool disposing)
        {
            // Releases only the designer container; the link itself is closed through Disconnect
            // or Reset.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the 650×200 panel: the device combo and discovery button on the top row with
        /// the loading spinner beside them, and on the lower row a hidden pass-code field, the
        /// pairing spinner and the status label. Every status element starts hidden, and the
        /// constructor supplies the spinner images.
        /// </summary>
        private void InitializeComponent()
        {
            CB_BLEDeviceAddresses = new G31_Combo_Dark();
            M_txt_PassCode = new J11_LabelText_Dark();
            BTN_Discovery = new A13_Button_DarkA();
            M_pic_Loading = new PictureBox();
            M_pic_Pairing = new PictureBox();
            LBL_BLEStatus = new K10_LabelWhite();
            ((System.ComponentModel.ISupportInitialize)M_pic_Loading).BeginInit();
            ((System.ComponentModel.ISupportInitialize)M_pic_Pairing).BeginInit();
            SuspendLayout();
            // 
            // CB_BLEDeviceAddresses
            // 
            this.CB_BLEDeviceAddresses.Location = new System.Drawing.Point(25, 40);
            this.CB_BLEDeviceAddresses.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.CB_BLEDeviceAddresses.Name = "CB_BLEDeviceAddresses";
            this.CB_BLEDeviceAddresses.P_Enabled = true;
            this.CB_BLEDeviceAddresses.P_SelectedIndex = -1;
            this.CB_BLEDeviceAddresses.Size = new System.Drawing.Size(450, 35);
            this.CB_BLEDeviceAddresses.TabIndex = 3;
            // 
            // M_txt_PassCode
            // 
            this.M_txt_PassCode.BackColor = System.Drawing.Color.Transparent;
            this.M_txt_PassCode.Location = new System.Drawing.Point(25, 130);
            this.M_txt_PassCode.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.M_txt_PassCode.Name = "M_txt_PassCode";
            this.M_txt_PassCode.P_Enabled = true;
            this.M_txt_PassCode.P_InputText = "";
            this.M_txt_PassCode.Size = new System.Drawing.Size(450, 35);
            this.M_txt_PassCode.TabIndex = 4;
            this.M_txt_PassCode.Visible = false;
            // 
            // BTN_Discovery
            // 
            this.BTN_Discovery.BackColor = System.Drawing.Color.FromArgb(31, 31, 31);
            this.BTN_Discovery.Location = new System.Drawing.Point(485, 40);
            this.BTN_Discovery.Name = "BTN_Discovery";
            this.BTN_Discovery.P_Enabled = true;
            this.BTN_Discovery.Size = new System.Drawing.Size(117, 35);
            this.BTN_Discovery.TabIndex = 10;
            this.BTN_Discovery.MouseClick += new System.Windows.Forms.MouseEventHandler(this.Button_Discovery_MouseClick);
            // 
            // M_pic_Loading
            // 
            this.M_pic_Loading.Location = new System.Drawing.Point(610, 44);
            this.M_pic_Loading.Name = "M_pic_Loading";
            this.M_pic_Loading.Size = new System.Drawing.Size(25, 25);
            this.M_pic_Loading.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.M_pic_Loading.TabIndex = 11;
            this.M_pic_Loading.TabStop = false;
            this.M_pic_Loading.Visible = false;
            // 
            // M_pic_Pairing
            // 
            this.M_pic_Pairing.Location = new System.Drawing.Point(610, 134);
            this.M_pic_Pairing.Name = "M_pic_Pairing";
            this.M_pic_Pairing.Size = new System.Drawing.Size(25, 25);
            this.M_pic_Pairing.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.M_pic_Pairing.TabIndex = 12;
            this.M_pic_Pairing.TabStop = false;
            this.M_pic_Pairing.Visible = false;
            // 
            // LBL_BLEStatus
            // 
            this.LBL_BLEStatus.Anchor = AnchorStyles.None;
            this.LBL_BLEStatus.AutoEllipsis = true;
            this.LBL_BLEStatus.Font = new Font("굴림", 11.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(129)));
            this.LBL_BLEStatus.ForeColor = System.Drawing.Color.White;
            this.LBL_BLEStatus.Location = new System.Drawing.Point(482, 130);
            this.LBL_BLEStatus.Name = "LBL_BLEStatus";
            this.LBL_BLEStatus.P_Enabled = true;
            this.LBL_BLEStatus.Size = new System.Drawing.Size(120, 35);
            this.LBL_BLEStatus.TabIndex = 27;
            this.LBL_BLEStatus.Text = "label1";
            this.LBL_BLEStatus.TextAlign = ContentAlignment.MiddleLeft;
            this.LBL_BLEStatus.Visible = false;
            // 
            // SubConn_BLE
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.LBL_BLEStatus);
            this.Controls.Add(this.M_pic_Pairing);
            this.Controls.Add(this.M_pic_Loading);
            this.Controls.Add(this.BTN_Discovery);
            this.Controls.Add(this.M_txt_PassCode);
            this.Controls.Add(this.CB_BLEDeviceAddresses);
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.Name = "SubConn_BLE";
            this.Size = new System.Drawing.Size(650, 200);
            ((System.ComponentModel.ISupportInitialize)M_pic_Loading).EndInit();
            ((System.ComponentModel.ISupportInitialize)M_pic_Pairing).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Designer container; nothing is added to it in InitializeComponent, so it stays null and
        /// Dispose skips it.
        /// </summary>
        private IContainer components = null;
        private G31_Combo_Dark CB_BLEDeviceAddresses;
        private J11_LabelText_Dark M_txt_PassCode;
        private A13_Button_DarkA BTN_Discovery;
        private PictureBox M_pic_Loading;
        private PictureBox M_pic_Pairing;
        private K10_LabelWhite LBL_BLEStatus;
    }
}
