/*
 * Discovers Bluetooth LE devices whose names contain "ALCO" or "PRINTER", pairs with one of them,
 * and exchanges bytes with it over GATT characteristics. An advertisement watcher feeds
 * OnAdvertisementReceived, which fills the address list and the instance dictionary and raises
 * EventInstance. PairDevice then turns a dictionary entry into SelectedDeviceInstance. Every GATT
 * method works on that device, so the call order is scan, pair, then FindCharacteristics or
 * FindPrinterCharacteristics, and only then write or read. Most public methods catch their own
 * exceptions and report the outcome as a status string, a tuple message or LastPairResult rather
 * than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FenvoniaCommon.Utils;
using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.Advertisement;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using Windows.Devices.Enumeration;
using Windows.Foundation;
using Windows.Storage.Streams;

namespace TeldaRia
{
    public partial class WinRTBLE
    {
        /// <summary>
        /// Raw 64-bit addresses already handled by the advertisement handler; an address here is
        /// skipped on later advertisements, whether or not its name passed the filter.
        /// </summary>
        public List<UInt64> DeviceAddressesList = new List<UInt64>();
        /// <summary>
        /// Matching devices keyed by the "AA:BB:CC:DD:EE:FF" string from GetReadableAddress;
        /// PairDevice and UnpairIfPaired look devices up by this key.
        /// </summary>
        public Dictionary<string, BluetoothLEDevice> DeviceInstanceList;
        public BLEEvent EventInstance;
        /// <summary>
        /// Set to string.Empty here; Custom_PairingRequested accepts without reading it.
        /// </summary>
        public string RequestedPIN = string.Empty;
        /// <summary>
        /// Set only by PairDevice on success and cleared by ClearSelectedDevice; every GATT method
        /// returns early when it is null.
        /// </summary>
        public BluetoothLEDevice SelectedDeviceInstance;

        private BluetoothLEAdvertisementWatcher _bleWatcher;
        private List<BluetoothLEDevice> _deviceList;

        /// <summary>
        /// Readable-address key of SelectedDeviceInstance; StartBLEWatcher needs it non-empty
        /// before it re-adds the selected device.
        /// </summary>
        private string _selectedDeviceAddress = string.Empty;
        /// <summary>
        /// Raw address that StartBLEWatcher added by hand for a connected device; zero means none
        /// is pending.
        /// </summary>
        private UInt64 m_advertisedSelectedAddress;
        /// <summary>
        /// Guards the list updates in OnAdvertisementReceived, whose calls can overlap because the
        /// handler is async void.
        /// </summary>
        private readonly object m_listLock = new object();
        public bool IsPaired;
        public EN_PAIR_RESULT LastPairResult;

        /// <summary>
        /// Static, so one failed constructor marks the flag for every instance, and no code shown
        /// here sets it back to false.
        /// </summary>
        public static bool s_isInitFailed = false;

        /// <summary>
        /// Outcome of the last PairDevice call; NONE is the default until PairDevice first runs,
        /// because PairDevice sets FAILED at its start.
        /// </summary>
        public enum EN_PAIR_RESULT
        {
            NONE = 0,
            SUCCESS = 1,
            DEVICE_NOT_FOUND = 2,
            AUTH_FAILED = 3,
            BUSY = 4,
            FAILED = 5
        }

        /// <summary>
        /// Static status of the last ReadCharacteristic call, shared by all instances: a
        /// GattCommunicationStatus name, "Empty UUID" or an exception message.
        /// </summary>
        public static string s_sReadResult = "";

        /// <summary>
        /// If any allocation throws, the static s_isInitFailed flag is set and the fields that were
        /// not reached stay null.
        /// </summary>
        public WinRTBLE()
        {
            try
            {
                EventInstance = new BLEEvent();
                DeviceInstanceList = new Dictionary<string, BluetoothLEDevice>();
                _deviceList = new List<BluetoothLEDevice>();
            }
            catch
            {
                s_isInitFailed = true;
            }
        }

        // ==========================================
        //                BLE SCANNING
        // ==========================================
        //BLE
        async public void StartBLEWatcher()
        {
            // Each start first stops and drops any existing watcher and clears the lists, so a
            // fresh watcher is always built below.
            await StopBLEWatcher(false);

            if (_bleWatcher == null)
            {
                _bleWatcher = new BluetoothLEAdvertisementWatcher();
                _bleWatcher.ScanningMode = BluetoothLEScanningMode.Active; // important for paired devices

                // An advertisement counts as in range at -95 dBm or stronger, and a device counts
                // as out of range only after 5000 ms below -105 dBm; signal strength is sampled
                // every 2000 ms.
                _bleWatcher.SignalStrengthFilter.InRangeThresholdInDBm = -95;
                _bleWatcher.SignalStrengthFilter.OutOfRangeThresholdInDBm = -105;
                // The handler is attached once per new watcher, and StopBLEWatcher sets the field
                // to null, so the next start subscribes a fresh instance.
                _bleWatcher.Received += OnAdvertisementReceived;

                _bleWatcher.SignalStrengthFilter.OutOfRangeTimeout = TimeSpan.FromMilliseconds(5000);
                _bleWatcher.SignalStrengthFilter.SamplingInterval = TimeSpan.FromMilliseconds(2000);
            }

            //START WATCHER
            if (_bleWatcher != null)
            {
                // The status check avoids calling Start on a watcher that is already running.
                if (_bleWatcher.Status != BluetoothLEAdvertisementWatcherStatus.Started)
                    _bleWatcher.Start();

                //ADD SELECTED DEVICE     
                //IsPaired = true AND SAME INSTANCE >>> ADVERTISE ISN'T RECEIVED
                try
                {
                    // Only a device chosen by a successful PairDevice has both values set.
                    if (SelectedDeviceInstance != null && _selectedDeviceAddress != string.Empty)
                    {
                        // Check if the device is connected (paired and connected)
                        if (SelectedDeviceInstance.ConnectionStatus == BluetoothConnectionStatus.Connected)
                        {
                            // Check if device is not already in our discovered list
                            if (!DeviceAddressesList.Contains(SelectedDeviceInstance.BluetoothAddress))
                            {
                                // The mark lets OnAdvertisementReceived drop this hand-added entry
                                // if the device does advertise later, so the device then goes
                                // through the normal name filter and event path.
                                m_advertisedSelectedAddress = SelectedDeviceInstance.BluetoothAddress;
                                DeviceAddressesList.Add(SelectedDeviceInstance.BluetoothAddress);

                                if (DeviceInstanceList.ContainsKey(_selectedDeviceAddress) == false)
                                    DeviceInstanceList.Add(_selectedDeviceAddress, SelectedDeviceInstance);

                                // IMPORTANT: Fire the event so UI shows connected device
                                EventInstance.OnAdvertisementReceived();
                            }
                        }
                    }

                }
                catch { }
            }
        }

        /// <summary>
        /// Waits until the watcher reports it has stopped, then clears the lists; with _doUnpair it
        /// also unpairs and disposes the selected device. It returns an empty string, "UNPAIR &gt;
        /// ..." text or an exception message.
        /// </summary>
        async public Task<string> StopBLEWatcher(bool _doUnpair)
        {
            try
            {
                string sStatus = "";

                if (_bleWatcher != null)
                {
                    // Waiting for the Stopped state before the field is set to null keeps a new
                    // watcher from being created while the old one is still scanning.
                    await WaitWatcherStoppedAsync(_bleWatcher);
                    _bleWatcher = null;
                }

                ClearList();

                if (_doUnpair == true)
                {
                    if (SelectedDeviceInstance == null)
                    {
                        sStatus = "UNPAIR > selectedDevice NULL";
                    }
                    else
                    {
                        //Unpair Settings>Connected devices
                        var unpairResult = await SelectedDeviceInstance.DeviceInformation.Pairing.UnpairAsync();
                        sStatus = "UNPAIR > " + unpairResult.Status;
                        // The field still points to the disposed device afterwards; callers that
                        // keep using SelectedDeviceInstance must pair again first.
                        SelectedDeviceInstance.Dispose();
                    }
                }

                return sStatus;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Returns a task that completes once the watcher is stopped or aborted, whether that state
        /// was already reached or is announced later by the Stopped event.
        /// </summary>
        private Task WaitWatcherStoppedAsync(BluetoothLEAdvertisementWatcher p_watcher)
        {
            // RunContinuationsAsynchronously keeps the awaiting code from running inline on the
            // thread that raises the watcher's Stopped event.
            var stopCompletedTcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

            TypedEventHandler<BluetoothLEAdvertisementWatcher, BluetoothLEAdvertisementWatcherStoppedEventArgs> handler = null;

            handler = (sender, args) =>
            {
                stopCompletedTcs.TrySetResult(true);

            };

            // Subscribing before the status check means a Stopped event raised between the check
            // and Stop cannot be missed.
            p_watcher.Stopped += handler;
            // A watcher that is already stopped or aborted completes the task at once, so the
            // await does not depend on a new Stopped event.
            if (p_watcher.Status == BluetoothLEAdvertisementWatcherStatus.Aborted || p_watcher.Status == BluetoothLEAdvertisementWatcherStatus.Stopped)
                stopCompletedTcs.TrySetResult(true);
            p_watcher.Stop();

            return stopCompletedTcs.Task;
        }

        /// <summary>
        /// False when no watcher exists, for example right after StopBLEWatcher has set it to null.
        /// </summary>
        public bool IsWatcherStarted
        {
            get
            {
                if (_bleWatcher == null) return false;
                return _bleWatcher.Status == BluetoothLEAdvertisementWatcherStatus.Started;
            }
        }

        /// <summary>
        /// Looks at every BLE device the system knows, not just the scanned ones, and unpairs each
        /// one whose upper-cased name contains "ALCO".
        /// </summary>
        async public Task<string> UnpairFromHost()
        {
            try
            {
                string sHostName = "";
                var allDevices = await DeviceInformation.FindAllAsync(BluetoothLEDevice.GetDeviceSelector());
                foreach (var device in allDevices)
                {
                    // 1. Check Name (Case-insensitive "Contains")
                    // This handles "Fenvonia", "Fenvonia Pro", etc.
                    if (device.Name.ToUpper().Contains(_BLE_DEVICE_KEY_ALCO))
                    {
                        //UNPAIR
                        var result = await device.Pairing.UnpairAsync();
                        // Each match overwrites the text, so only the last unpair status is
                        // returned; the result is an empty string when no name matches.
                        sHostName = "UNPAIR FENVONIA > " + result.Status.ToString();
                    }
                }

                return sHostName;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }
        /// <summary>
        /// Checks in order for an empty key, a key missing from the dictionary, absent pairing info
        /// and a device that is not paired, and returns a distinct "UNPAIR &gt; ..." string for
        /// each.
        /// </summary>
        async public Task<string> UnpairIfPaired(string p_readableAddress)
        {
            try
            {
                if (p_readableAddress == string.Empty) return "UNPAIR > EMPTY MAC";

                if (DeviceInstanceList == null || !DeviceInstanceList.ContainsKey(p_readableAddress)) return "UNPAIR > DeviceNotFound";
                var _device = DeviceInstanceList[p_readableAddress];

                if (_device == null || _device.DeviceInformation == null || _device.DeviceInformation.Pairing == null) return "UNPAIR > Device NULL";

                if (!_device.DeviceInformation.Pairing.IsPaired) return "UNPAIR > AlreadyUnpaired";

                var unpairResult = await _device.DeviceInformation.Pairing.UnpairAsync();

                // The selection is cleared only when the unpaired device is the selected one,
                // compared by raw address.
                if (SelectedDeviceInstance != null && SelectedDeviceInstance.BluetoothAddress == _device.BluetoothAddress) ClearSelectedDevice();
                // IsPaired becomes false even when a device other than the selected one was
                // unpaired.
                IsPaired = false;

                return "UNPAIR > " + unpairResult.Status;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        // ==========================================
        //             BLE ADVERTISEMENT
        // ==========================================
        //ADVERTISEMENT HANDLER
        async void OnAdvertisementReceived(BluetoothLEAdvertisementWatcher watcher, BluetoothLEAdvertisementReceivedEventArgs eventArgs)
        {
            // Every advertisement, including repeats, resolves the device from its address before
            // the list check below; a failed lookup is logged and the advertisement is then
            // ignored.
            BluetoothLEDevice _device = null;
            try
            {
                _device = await BluetoothLEDevice.FromBluetoothAddressAsync(eventArgs.BluetoothAddress);
            }
            catch (Exception exDevice)
            {
                _SYSTEM_LOG.F_ERROR("WinRTBLE/OnAdvertisementReceived: " + exDevice.Message);
                _device = null;
            }

            //ADD TO THE LIST
            try
            {
                // The lock covers the whole if statement below, so the membership test and the add
                // act as one step for overlapping handler calls.
                lock (m_listLock)
                if (_device != null)
                {
                    //ALREADY CONNECTED >>> USED FOR CONNECTED DEVICES
                    if (_device.BluetoothAddress == m_advertisedSelectedAddress)
                    {
                        m_advertisedSelectedAddress = 0;
                        if (DeviceAddressesList.Contains(_device.BluetoothAddress)) DeviceAddressesList.Remove(_device.BluetoothAddress);
                    }

                    //ADD TO DEVICE ADDRESS LIST
                    if (DeviceAddressesList.Contains(_device.BluetoothAddress) == false)
                    {
                        // The address is recorded before the name filter, so a device whose name
                        // does not match is still skipped on all later advertisements.
                        DeviceAddressesList.Add(_device.BluetoothAddress);

                        string name = string.Empty;
                        string localName = string.Empty;


                        name = _device.DeviceInformation?.Name ?? string.Empty;
                        localName = _device.Name ?? string.Empty;


                        // The DeviceInformation name is preferred; the device's own Name is used
                        // only when that one is empty.
                        var finalName = name != string.Empty ? name : localName;
                        if (finalName == null) finalName = string.Empty;
                        // Invariant upper-casing makes the match case-insensitive, so "Alco-01"
                        // matches the key "ALCO".
                        var nameU = finalName.ToUpperInvariant();

                        //FILTER: NAME CONTAINS ALCO OR PRINTER
                        if (nameU.Contains(_BLE_DEVICE_KEY_ALCO) || nameU.Contains(_BLE_DEVICE_KEY_PRINTER))
                        {
                            //ADD TO DEVICE ADDRESS AND INSTANCE LISTS
                            string _readableAddress = GetReadableAddress(_device.BluetoothAddress);
                            // An address that cannot be formatted returns an empty key and is kept
                            // out of the dictionary, but the event below still fires.
                            if (_readableAddress != string.Empty && DeviceInstanceList.ContainsKey(_readableAddress) == false)
                            {
                                DeviceInstanceList.Add(_readableAddress, _device);
                            }

                            // EVENT: FIRE AND FORGET
                            EventInstance?.OnAdvertisementReceived();
                        }

                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Clears all three pieces of selection state together, so StartBLEWatcher's re-add step
        /// and the GATT methods see no selected device.
        /// </summary>
        private void ClearSelectedDevice()
        {
            SelectedDeviceInstance = null;
            _selectedDeviceAddress = string.Empty;
            m_advertisedSelectedAddress = 0;
        }
        /// <summary>
        /// Formats the address as six colon-separated hex bytes. For 0x0000112233445566, GetBytes
        /// on a little-endian host such as Windows gives 66..11,00,00; reversing and joining gives
        /// "00:00:11:22:33:44:55:66", and Substring(6) drops the first two bytes, leaving
        /// "11:22:33:44:55:66".
        /// </summary>
        private string GetReadableAddress(UInt64 p_bleAddress)
        {
            try
            {
                string sMac = string.Join(":", Enumerable.Reverse(BitConverter.GetBytes(p_bleAddress)).Select(b => b.ToString("X2")));
                return sMac.Substring(6);
            }
            catch
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Selects and pairs the dictionary device with this key, reporting true or false and
        /// putting the detailed outcome in LastPairResult and IsPaired.
        /// </summary>
        public async Task<bool> PairDevice(string p_readableAddress)
        {
            try
            {
                // FAILED is preset so that any early exit not covered below still leaves a failure
                // code.
                LastPairResult = EN_PAIR_RESULT.FAILED;

                // The previous selection is dropped first, so a failed attempt leaves no device
                // selected.
                ClearSelectedDevice();

                if (!DeviceInstanceList.ContainsKey(p_readableAddress))
                {
                    LastPairResult = EN_PAIR_RESULT.DEVICE_NOT_FOUND;
                    IsPaired = false;
                    return false;
                }

                var _device = DeviceInstanceList[p_readableAddress];
                if (_device == null || _device.DeviceInformation == null)
                {
                    LastPairResult = EN_PAIR_RESULT.DEVICE_NOT_FOUND;
                    IsPaired = false;
                    return false;
                }

                // A device that is already paired is selected at once, without a new pairing
                // request.
                if (_device.DeviceInformation.Pairing.IsPaired)
                {
                    SelectedDeviceInstance = _device;
                    _selectedDeviceAddress = p_readableAddress;
                    IsPaired = true;
                    LastPairResult = EN_PAIR_RESULT.SUCCESS;
                    return true;
                }

                // _deviceList records the devices whose PairingRequested handler is already
                // attached, so repeated PairDevice calls do not subscribe the same handler twice.
                if (_deviceList.Contains(_device) == false)
                {
                    _deviceList.Add(_device);
                    _device.DeviceInformation.Pairing.Custom.PairingRequested += Custom_PairingRequested;
                }

                // ConfirmOnly asks only for a yes/no confirmation, which Custom_PairingRequested
                // answers with Accept.
                var result = await _device.DeviceInformation.Pairing.Custom.PairAsync(DevicePairingKinds.ConfirmOnly);

                // AlreadyPaired counts as success, like Paired, and both select the device.
                if (result.Status == DevicePairingResultStatus.Paired ||
                    result.Status == DevicePairingResultStatus.AlreadyPaired)
                {
                    SelectedDeviceInstance = _device;
                    _selectedDeviceAddress = p_readableAddress;
                    IsPaired = true;
                    LastPairResult = EN_PAIR_RESULT.SUCCESS;
                    return true;
                }

                // Status values about authentication or the required protection level map to
                // AUTH_FAILED, OperationAlreadyInProgress maps to BUSY, and all others map to
                // FAILED.
                if (result.Status == DevicePairingResultStatus.AuthenticationFailure ||
                    result.Status == DevicePairingResultStatus.AuthenticationNotAllowed ||
                    result.Status == DevicePairingResultStatus.AuthenticationTimeout ||
                    result.Status == DevicePairingResultStatus.ProtectionLevelCouldNotBeMet)
                {
                    LastPairResult = EN_PAIR_RESULT.AUTH_FAILED;
                }
                else if (result.Status == DevicePairingResultStatus.OperationAlreadyInProgress)
                {
                    LastPairResult = EN_PAIR_RESULT.BUSY;
                }
                else
                {
                    LastPairResult = EN_PAIR_RESULT.FAILED;
                }

                IsPaired = false;
                return false;
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("WinRTBLE/PairDevice: " + ex.Message);
                LastPairResult = EN_PAIR_RESULT.FAILED;
                IsPaired = false;
                return false;
            }
        }
        /// <summary>
        /// Accepts every pairing request without a PIN; for the ConfirmOnly pairing started in
        /// PairDevice, Accept is the confirmation.
        /// </summary>
        private void Custom_PairingRequested(DeviceInformationCustomPairing sender, DevicePairingRequestedEventArgs args)
        {
            args.Accept();
        }
        /// <summary>
        /// Returns name, class and address of the selected device separated by blank lines, or an
        /// empty string when none is selected.
        /// </summary>
        public string GetSelectedDeviceInfo()
        {
            string sInfo = string.Empty;
            try
            {
                if (SelectedDeviceInstance != null)
                {
                    sInfo = $"NAME: {SelectedDeviceInstance.DeviceInformation.Name}{Environment.NewLine}{Environment.NewLine}";
                    // The minor class comes from building a class-of-device value out of the raw
                    // appearance value of the device.
                    sInfo += $"TYPE: (LE) {BluetoothClassOfDevice.FromRawValue(SelectedDeviceInstance.Appearance.RawValue).MinorClass}{Environment.NewLine}{Environment.NewLine}";
                    sInfo += $"ADDRESS: {GetReadableAddress(SelectedDeviceInstance.BluetoothAddress)}";
                }
            }
            catch
            {

            }

            // If a step above throws, the lines built up to that point are returned.
            return sInfo;
        }

        // ==========================================
        //             BLE GATT FUNCTIONS
        // ==========================================
        public Guid ServiceUUID = Guid.Empty;
        /// <summary>
        /// Command and log characteristic UUIDs, set by FindCharacteristics and checked by
        /// ReadCharacteristic.
        /// </summary>
        public Guid CommandCharUUID = Guid.Empty;
        public Guid LogCharUUID = Guid.Empty;

        /// <summary>
        /// Set only by FindPrinterCharacteristics, and WritePrinterData needs both to be non-empty.
        /// </summary>
        public Guid PrinterServiceUUID = Guid.Empty;
        public Guid PrinterCharUUID = Guid.Empty;

        /// <summary>
        /// Live characteristic handles used for the actual I/O; FindCharacteristics and
        /// FindPrinterCharacteristics reset them to null before each search.
        /// </summary>
        GattCharacteristic _commandCharInstance = null;
        GattCharacteristic _logCharInstance = null;
        GattCharacteristic _notifyCharInstance = null;

        GattCharacteristic _printerCharInstance = null;

        private const string _BLE_DEVICE_KEY_ALCO = "ALCO";
        private const string _BLE_DEVICE_KEY_PRINTER = "PRINTER";
        /// <summary>
        /// UUID keys are compared with "0x" plus characters 4-7 of Guid.ToString(); for
        /// "0000ffe0-0000-1000-8000-00805f9b34fb" that is "0xffe0".
        /// </summary>
        private const string _BLE_SERVICE_KEY_0xFFE0 = "0xffe0";
        private const string _BLE_CHARACTER1_CMD_0xAF01 = "0xaf01";
        private const string _BLE_CHARACTER2_LOG_0xAF02 = "0xaf02";
        private const string _BLE_CHARACTER0_NOTIFY_0xFFE1 = "0xffe1";

        /// <summary>
        /// The printer's first service key is the same 0xffe0 value as the main service key, and
        /// the printer's match is decided by the characteristic key.
        /// </summary>
        private const string _BLE_PRINTER_SERVICE_0xFFE0 = "0xffe0";
        private const string _BLE_PRINTER_CHAR_0xFFE1 = "0xffe1";

        private const string _BLE_PRINTER_SERVICE_0xFF00 = "0xff00";
        private const string _BLE_PRINTER_CHAR_0xFF02 = "0xff02";

        //WRITE KEYS
        private const string _BLE_CHAR_KEY_0xFFE1 = "0xffe1";

        //NOTIFY KEYS
        private const string _BLE_CHAR_KEY_0x2902 = "0x2902";



        // ----- FIND CHARACTERISTICS (FROM PAIRED DEVICE) -----
        async public Task<string> FindCharacteristics()
        {
            // Locates service 0xffe0 and, within it, the command (0xaf01), log (0xaf02) and notify
            // (0xffe1) characteristics of the selected device, returning a status string.
            try
            {
                if (SelectedDeviceInstance != null)
                {
                    string sUUID = string.Empty;
                    string sCharUUID;

                    // The reset means a failed search leaves nothing from an earlier device or
                    // connection behind.
                    ServiceUUID = Guid.Empty;
                    CommandCharUUID = Guid.Empty;
                    LogCharUUID = Guid.Empty;
                    _commandCharInstance = null;
                    _logCharInstance = null;
                    _notifyCharInstance = null;

                    // 1. Try to get the FRESH list first (New services might appear here)
                    var servicesResult = await SelectedDeviceInstance.GetGattServicesAsync(BluetoothCacheMode.Uncached);

                    // 2. If Uncached failed OR returned 0 services, fallback to Cached
                    // This handles cases where the device is busy or connection is flaky
                    if (servicesResult == null || servicesResult.Status != GattCommunicationStatus.Success || servicesResult.Services == null || servicesResult.Services.Count == 0)
                    {
                        // If Uncached says "0 services" but Cached might have them, trust the Cache.
                        servicesResult = await SelectedDeviceInstance.GetGattServicesAsync(BluetoothCacheMode.Cached);
                    }

                    // 3. Proceed with the services found
                    foreach (var service in servicesResult.Services)
                    {
                        // Guid.ToString() gives "0000ffe0-0000-1000-8000-00805f9b34fb", so
                        // characters 4-7 are "ffe0" and sUUID becomes "0xffe0".
                        sUUID = (service.Uuid.ToString().Length >= 8) ? ("0x" + service.Uuid.ToString().Substring(4, 4)) : service.Uuid.ToString();

                        if (sUUID.ToLower() == _BLE_SERVICE_KEY_0xFFE0)
                        {
                            ServiceUUID = service.Uuid;

                            // Get Characteristics (same fresh/fallback logic)
                            var characResult = await service.GetCharacteristicsAsync(BluetoothCacheMode.Uncached);

                            // Characteristics get the same fallback as services: a failed or empty
                            // uncached read is retried from the cache.
                            if (characResult.Status != GattCommunicationStatus.Success || characResult.Characteristics == null || characResult.Characteristics.Count == 0)
                            {
                                characResult = await service.GetCharacteristicsAsync(BluetoothCacheMode.Cached);
                            }

                            if (characResult.Status == GattCommunicationStatus.Success)
                            {
                                foreach (var charac in characResult.Characteristics)
                                {
                                    // The same 16-bit short form is used for characteristics, for
                                    // example "0000af01-..." becomes "0xaf01".
                                    sCharUUID = "0x" + charac.Uuid.ToString().Substring(4, 4);

                                    if (sCharUUID.ToLower() == _BLE_CHARACTER1_CMD_0xAF01)
                                    {
                                        CommandCharUUID = charac.Uuid;
                                        _commandCharInstance = charac;
                                    }
                                    else if (sCharUUID.ToLower() == _BLE_CHARACTER2_LOG_0xAF02)
                                    {
                                        LogCharUUID = charac.Uuid;
                                        _logCharInstance = charac;
                                    }
                                    else if (sCharUUID.ToLower() == _BLE_CHAR_KEY_0xFFE1)
                                    {
                                        // The notify handle is stored without a UUID field, and
                                        // the checks below do not require it;
                                        // SetNotifyCharacteristic reports when it is missing.
                                        _notifyCharInstance = charac;
                                    }
                                }
                            }
                        }
                    }

                    // The UUID fields are reset at the start of this method, so only values found
                    // on this device let these checks pass.
                    if (ServiceUUID == Guid.Empty)
                        return "Service UUID Not Found";

                    // The checks run in a fixed order, so a device lacking both characteristics
                    // reports only "CMD UUID Not Found".
                    if (CommandCharUUID == Guid.Empty)
                        return "CMD UUID Not Found";

                    if (LogCharUUID == Guid.Empty)
                        return "LOG UUID Not Found";

                    return "Found UUID";
                }
                else
                {
                    return "Device Not Selected";
                }
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("WinRTBLE/FindCharacteristics: " + ex.Message);
                return ex.Message;
            }
        }
        // ----- FIND PRINTER CHARACTERISTICS -----
        async public Task<(bool isSuccess, string message)> FindPrinterCharacteristics()
        {
            // Finds a printer write characteristic, trying pair 0xffe0/0xffe1 first and then
            // 0xff00/0xff02, and stops at the first match.
            try
            {
                if (SelectedDeviceInstance == null)
                    return (false, "Device Not Selected");

                string sUUID = string.Empty;
                string sCharUUID = string.Empty;

                PrinterServiceUUID = Guid.Empty;
                PrinterCharUUID = Guid.Empty;
                _printerCharInstance = null;

                // 1. ALWAYS PERFORM A FRESH DISCOVERY
                // We use 'Uncached' to ensure we see the latest capabilities
                var servicesResult = await SelectedDeviceInstance.GetGattServicesAsync(BluetoothCacheMode.Uncached);

                // If Uncached fails, DO NOT fallback to Cached for this specific operation
                if (servicesResult.Status != GattCommunicationStatus.Success || servicesResult.Services == null)
                {
                    // Unlike FindCharacteristics, a failed uncached service read ends the search
                    // here with no retry from the cache.
                    return (false, "Service Scan Failed");
                }

                // 2. Scan for Service 0xffe0
                foreach (var service in servicesResult.Services)
                {
                    sUUID = (service.Uuid.ToString().Length >= 8) ? ("0x" + service.Uuid.ToString().Substring(4, 4)) : service.Uuid.ToString();

                    if (sUUID.ToLower() == _BLE_PRINTER_SERVICE_0xFFE0)
                    {
                        // Get Characteristics FRESH
                        var characResult = await service.GetCharacteristicsAsync(BluetoothCacheMode.Uncached);

                        if (characResult.Status == GattCommunicationStatus.Success && characResult.Characteristics != null)
                        {
                            foreach (var charac in characResult.Characteristics)
                            {
                                sCharUUID = (charac.Uuid.ToString().Length >= 8) ? ("0x" + charac.Uuid.ToString().Substring(4, 4)) : charac.Uuid.ToString();

                                if (sCharUUID.ToLower() == _BLE_PRINTER_CHAR_0xFFE1)
                                {
                                    // The service and characteristic are stored together only on a
                                    // match, so an 0xffe0 service without 0xffe1 leaves the fields
                                    // empty and the second pass runs.
                                    PrinterServiceUUID = service.Uuid;
                                    PrinterCharUUID = charac.Uuid;
                                    _printerCharInstance = charac;

                                    // The returned message names the pair that matched, so callers
                                    // can tell which layout the printer uses.
                                    return (true, "Found FFE0/FFE1");
                                }
                            }
                        }
                    }
                }

                // 3. Fallback: Scan for Service 0xff00 (Older Models)
                foreach (var service in servicesResult.Services)
                {
                    sUUID = (service.Uuid.ToString().Length >= 8) ? ("0x" + service.Uuid.ToString().Substring(4, 4)) : service.Uuid.ToString();

                    if (sUUID.ToLower() == _BLE_PRINTER_SERVICE_0xFF00)
                    {
                        var characResult = await service.GetCharacteristicsAsync(BluetoothCacheMode.Uncached);

                        if (characResult.Status == GattCommunicationStatus.Success && characResult.Characteristics != null)
                        {
                            foreach (var charac in characResult.Characteristics)
                            {
                                sCharUUID = (charac.Uuid.ToString().Length >= 8) ? ("0x" + charac.Uuid.ToString().Substring(4, 4)) : charac.Uuid.ToString();

                                if (sCharUUID.ToLower() == _BLE_PRINTER_CHAR_0xFF02)
                                {
                                    PrinterServiceUUID = service.Uuid;
                                    PrinterCharUUID = charac.Uuid;
                                    _printerCharInstance = charac;

                                    return (true, "Found FF00/FF02");
                                }
                            }
                        }
                    }
                }

                // Reached when neither pair exists; the printer fields stay at the Guid.Empty and
                // null set at the start.
                return (false, "Printer Characteristic Not Found");
            }
            catch (Exception ex)
            {
                return (false, ex.Message);
            }
        }
        /// <summary>
        /// Needs FindCharacteristics to have found the 0xffe1 characteristic; it writes the Notify
        /// value to the client configuration descriptor.
        /// </summary>
        async public Task<string> SetNotifyCharacteristic()
        {
            try
            {
                if (_notifyCharInstance == null) return "Notify Char Null";

                var _status = await _notifyCharInstance.WriteClientCharacteristicConfigurationDescriptorAsync(GattClientCharacteristicConfigurationDescriptorValue.Notify);

                if (_status == GattCommunicationStatus.Success)
                {
                    // ValueChanged is subscribed only after the descriptor write succeeds, and the
                    // "Notify ValueChanged Event: Success" message tells the caller the
                    // subscription was made.
                    _notifyCharInstance.ValueChanged += Notify_ValueChanged;
                    return "Notify ValueChanged Event: " + _status.ToString();
                }

                return _status.ToString();
            }
            catch (Exception ex)
            {
                return "Notify: " + ex.Message;
            }
        }
        private void Notify_ValueChanged(GattCharacteristic sender, GattValueChangedEventArgs args)
        {
        }

        //WriteValueAsync CAN STOP
        public async Task<(bool isSuccess, string message)> WriteCharacteristic(byte[] p_dataBuf, bool p_isCommand)
        {
            // A null buffer is rejected before the try block, so IsPaired is left as it is.
            if (p_dataBuf == null) return (false, "Null DATA");
            string sMsg = "";

            try
            {
                if (SelectedDeviceInstance == null)
                {
                    IsPaired = false;
                    return (false, "Empty BluetoothLEDevice");
                }

                // Both handles must exist even though only one is written, so a device missing the
                // log characteristic also cannot receive commands.
                if (_commandCharInstance == null || _logCharInstance == null)
                {
                    IsPaired = false;
                    return (false, "Empty characteristics");
                }

                var _writer = new DataWriter();
                _writer.WriteBytes(p_dataBuf);

                // p_isCommand picks the command characteristic, otherwise the log characteristic.
                GattCharacteristic _gattCharac = p_isCommand ? _commandCharInstance : _logCharInstance;
                var writeTask = _gattCharac.WriteValueAsync(_writer.DetachBuffer()).AsTask();

                // The write gets 3000 ms; on timeout the exception below is caught and its message
                // returned as a failure, while the pending write task itself is not cancelled.
                var finished = await Task.WhenAny(writeTask, Task.Delay(3000));

                if (finished != writeTask)
                    throw new TimeoutException("WriteValueAsync timed out");

                var _writeResult = writeTask.Result;

                if (_writeResult == GattCommunicationStatus.Success) return (true, _writeResult.ToString());
                else return (false, _writeResult.ToString());
            }
            catch (Exception ex)
            {
                sMsg = ex.Message;
            }

            return (false, sMsg);
        }

        /// <summary>
        /// Sends the buffer to the printer characteristic in chunks of up to 20 bytes, stopping at
        /// the first timeout or failed status.
        /// </summary>
        public async Task<(bool isSuccess, string message)> WritePrinterData(byte[] p_dataBuf)
        {
            // A null buffer is rejected up front; an empty array skips the loop and returns
            // success with "Success".
            if (p_dataBuf == null) return (false, "Null DATA");

            try
            {
                if (SelectedDeviceInstance == null)
                {
                    IsPaired = false;
                    return (false, "Empty BluetoothLEDevice");
                }

                // All three printer values must be set, and only FindPrinterCharacteristics sets
                // them.
                if (PrinterServiceUUID == Guid.Empty || PrinterCharUUID == Guid.Empty || _printerCharInstance == null)
                {
                    return (false, "Printer Characteristic Not Found");
                }

                int offset = 0;
                GattCommunicationStatus lastStatus = GattCommunicationStatus.Success;

                // Chunk size limit to 20 bytes to prevent printer buffer overruns
                while (offset < p_dataBuf.Length)
                {
                    // Chunk size is the remaining length capped at 20; for 45 bytes the chunks are
                    // 20, 20 and 5 at offsets 0, 20 and 40.
                    int chunkSize = p_dataBuf.Length - offset;
                    if (chunkSize > 20) chunkSize = 20;

                    byte[] chunk = new byte[chunkSize];
                    Array.Copy(p_dataBuf, offset, chunk, 0, chunkSize);

                    var _writer = new DataWriter();
                    _writer.WriteBytes(chunk);

                    var writeTask = _printerCharInstance.WriteValueAsync(_writer.DetachBuffer()).AsTask();
                    // Each chunk gets its own 3000 ms limit, so a timeout returns right away with
                    // the bytes sent so far already on the device.
                    var finished = await Task.WhenAny(writeTask, Task.Delay(3000));

                    if (finished != writeTask)
                        return (false, "WriteValueAsync timed out");

                    lastStatus = writeTask.Result;

                    if (lastStatus != GattCommunicationStatus.Success)
                    {
                        // The offset is that of the failed chunk, for example "Write failed at
                        // offset 40" when the third chunk of a 45-byte buffer fails.
                        return (false, $"Write failed at offset {offset}: {lastStatus}");
                    }

                    offset += chunkSize;

                    // Wait a bit to give printer buffer time to clear
                    if (offset < p_dataBuf.Length)
                    {
                        // Simple delay.
                        await Task.Delay(10);
                    }
                }

                return (true, lastStatus.ToString());
            }
            catch (Exception ex)
            {
                return (false, ex.Message);
            }
        }

        /// <summary>
        /// Reads the command or log characteristic fresh from the device and returns its bytes, or
        /// null on any failure, with the reason left in s_sReadResult.
        /// </summary>
        public async Task<byte[]> ReadCharacteristic(bool p_isCommand)
        {
            try
            {
                // This checks the UUIDs, not the characteristic instances.
                if (SelectedDeviceInstance == null ||
                    ServiceUUID == Guid.Empty || CommandCharUUID == Guid.Empty || LogCharUUID == Guid.Empty)
                {
                    IsPaired = false;
                    s_sReadResult = $"Empty UUID";
                    return null;
                }

                var _gattCharac = p_isCommand ? _commandCharInstance : _logCharInstance;
                // Uncached mode asks the device for the current value rather than a value stored
                // by the system.
                var readValue = await _gattCharac.ReadValueAsync(BluetoothCacheMode.Uncached);

                // The status is stored before the success check, so a failed read leaves its
                // status name in s_sReadResult and the method returns null.
                s_sReadResult = readValue.Status.ToString();

                if (readValue.Status == GattCommunicationStatus.Success)
                {
                    DataReader rd = DataReader.FromBuffer(readValue.Value);

                    // The array is sized from the unconsumed length of the returned buffer, so it
                    // holds the whole value that was read.
                    byte[] _dataBuf = new byte[rd.UnconsumedBufferLength];
                    rd.ReadBytes(_dataBuf);

                    return _dataBuf;
                }
            }
            catch (Exception ex)
            {
                s_sReadResult = ex.Message;
                return null;
            }
            return null;
        }


    }
}
