/*
 * Implements a Device that talks over Bluetooth LE. Connect(BluetoothLEDevice) runs synchronously
 * by blocking on async helpers in a fixed order. First UnpairAll removes the pairing of each known
 * device whose name contains the scan name. Then Pair pairs the given device and accepts its
 * request automatically, and GetCharacteristics finds the command and log characteristics under
 * the expected service. The device handle and both characteristics live in fields shared by these
 * steps, and commStatus becomes CONNECTED only when every step succeeds, while the other connect,
 * disconnect and log methods return false and Cancel is empty.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.IO.Ports;
using System.Linq;

using FenvoniaCommon;
using FenvoniaCommon.Utils;

using Windows.Foundation;
using Windows.Devices.Enumeration;
using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.GenericAttributeProfile;

namespace ZenvoTix.Devices
{
    class AF50AD : Device
    {
        internal const string productName = "AF-50AD";
        /// <summary>
        /// Fields for one test record; BlowMode uses the enum declared below.
        /// </summary>
        public class TestLog
        {
            public int TestNumber;
            public int Density;
            public int Temperature;
            public bool IsPassive;
            public DateTime Datetime;
            public int WarnLevel;
            public BlowMode BlowMode;
            public int BBR;
        }

        /// <summary>
        /// Members take the values 0 to 7 in declaration order, so FUNNEL_MANUAL is 7.
        /// </summary>
        public enum BlowMode
        {
            NORMAL_NORMAL_AUTO = 0,
            NORMAL_NORMAL_MANUAL,
            NORMAL_MA_AUTO,
            EOB_NORMAL_AUTO,
            EOB_NORMAL_MANUAL,
            EOB_MA_AUTO,
            FUNNEL_AUTO,
            FUNNEL_MANUAL
        }

        private BluetoothLEDevice currentDevice = null;
        /// <summary>
        /// Both stay null until GetCharacteristics finds them, and it clears them at the start of
        /// every call.
        /// </summary>
        private GattCharacteristic commandCharacteristic = null, logCharacteristic = null;

        /// <summary>
        /// UnpairAll upper-cases each device name and checks it with Contains against this value,
        /// so any name holding these letters in any case matches.
        /// </summary>
        private const string DEVICE_SCAN_NAME = "ALCO";
        /// <summary>
        /// The UUID constants are compared against the "0x" plus four upper-case hex digits that
        /// GetCharacteristics cuts from each Guid.
        /// </summary>
        private const string DEVICE_SERVICE_UUID = "0xFFE0";
        private const string DEVICE_CMD_CHAR_UUID = "0xAF01";
        private const string DEVICE_LOG_CHAR_UUID = "0xAF02";

        /// <summary>
        /// The keys of supportedBasicInfoTypes are string arrays, which a Dictionary compares by
        /// reference, so lookups succeed only with the same _DEF_LANG array instances. All values
        /// start null.
        /// </summary>
        internal AF50AD()
        {
            this.isUseLogin = false;
            this.commInterface = CommInterface.BLE;
            this.commStatus = CommStatus.DISCONNECTED;
            this.supportedBasicInfoTypes = new Dictionary<string[], object>()
            {
                { _DEF_LANG.ID_J050_DEVICE_FIRMWARE_VERSION, null },
                { _DEF_LANG.ID_J051_SERIAL_NUMBER, null },
                { _DEF_LANG.ID_J090_CALIBRATION_DATE, null },
                { _DEF_LANG.ID_J100_TOTAL_NUMBER_OF_TEST_PERFORMED, null },
                { _DEF_LANG.ID_J110_MEASUREMENT_UNIT, null },
                { _DEF_LANG.ID_J120_ALARM_LIMIT, null },
            };
            this.supportedTestLogTypes = new List<string[]>()
            {
                _DEF_LANG.ID_U410_TEST_NUMBER,
                _DEF_LANG.ID_U431_TEST_DATE,
                _DEF_LANG.ID_U433_TEST_TIME,
                _DEF_LANG.ID_U440_TEST_MODE,
                _DEF_LANG.ID_U420_RESULT,
                _DEF_LANG.ID_U425_DENSITY,
                _DEF_LANG.ID_U750_ALARM_LIMIT,
            };
        }

        internal override string ProductName
        {
            get
            {
                return AF50AD.productName;
            }
        }
        internal override CommInterface CommInterface
        {
            get
            {
                return this.commInterface;
            }
        }
        /// <summary>
        /// Returns the base field, which starts at -1 and is not changed anywhere in this class.
        /// </summary>
        internal override int NumTotalTestLogs
        {
            get
            {
                return this.numTotalTestLogs;
            }
        }

        internal override CommStatus CommStatus
        {
            get
            {
                return this.commStatus;
            }
        }

        internal override void Cancel()
        {
        }

        /// <summary>
        /// This device connects only through the BLE overload; the parameterless and serial
        /// overloads return false.
        /// </summary>
        internal override bool Connect()
        {
            return false;
        }

        internal override bool Connect(string p_portName, int p_baudRate)
        {
            return false;
        }

        /// <summary>
        /// Returns false for a null device, a failed pairing, missing characteristics or an
        /// exception. When only the characteristics are missing, the device stays paired and
        /// currentDevice stays set.
        /// </summary>
        internal override bool Connect(BluetoothLEDevice p_bleDevice)
        {
            if (p_bleDevice == null)
            {
                return false;
            }

            try
            {
                // Wait blocks the calling thread until every matching device is unpaired.
                // UnpairAll logs and swallows its own errors, so a failure there does not stop the
                // pairing step.
                this.UnpairAll().Wait();

                if (this.Pair(p_bleDevice).Result)
                {
                    if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON)
                    {
                        AlcoMainForm.s_instance.F_DebugShow();
                    }

                    // Assigned before GetCharacteristics runs, because that method reads this
                    // field and returns false while it is null.
                    this.currentDevice = p_bleDevice;

                    if (this.GetCharacteristics().Result)
                    {
                        // The static fields in SerialState and PanelConnect are set before
                        // commStatus, and only on this success path.
                        SerialState.s_HS_Connect = 4;
                        Panels.PanelConnect.s_isConnecting = false;

                        this.commStatus = CommStatus.CONNECTED;

                        return true;
                    }
                }
                else
                {
                    // In this class Disconnect returns false and changes no state.
                    this.Disconnect();
                }
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("AF50AD/Connect: " + ex.Message);
            }

            return false;
        }

        internal override bool Disconnect()
        {
            return false;
        }

        internal override bool GetBasicInformation()
        {
            return false;
        }

        internal override bool GetTestLogs(bool p_hasResponse = true)
        {
            return false;
        }

        internal override bool GetTestLogs(DateTime p_begin, DateTime p_end, bool p_hasResponse = true)
        {
            return false;
        }

        internal override bool GetTestLogs(int p_begin, int p_end, bool p_hasResponse = true)
        {
            return false;
        }

        // Disconnect
        private async Task Unpair(DeviceInformation p_deviceInformation = null)
        {
            // With no argument, the connected device's information is used; UnpairAll always
            // passes one.
            DeviceInformation tmpDevice =
                p_deviceInformation == null ? this.currentDevice.DeviceInformation : p_deviceInformation;
            if (tmpDevice == null)
            {
                return;
            }

            // The unpair status is only shown in the debug window and is not returned, so callers
            // cannot tell whether it failed.
            var result = await tmpDevice.Pairing.UnpairAsync();

            if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON && !DebugForm.isLoggingStopped)
            {
                AlcoMainForm.s_instance.F_DebugAddData("Unpairing.. (result: " + result.Status.ToString() + ")", true);
            }
        }

        // Disconnect All
        private async Task UnpairAll()
        {
            try
            {
                // Lists the devices matching the BLE selector; each one is checked by name and
                // unpaired one at a time.
                var devices = await DeviceInformation.FindAllAsync(BluetoothLEDevice.GetDeviceSelector());

                foreach (var device in devices)
                {
                    if (!device.Name.ToUpper().Contains(AF50AD.DEVICE_SCAN_NAME))
                    {
                        continue;
                    }

                    await this.Unpair(device);
                }
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("AF50AD/UnpairAll: " + ex.Message);
            }
        }

        /// <summary>
        /// Accepts every pairing request without asking the user, which completes the ConfirmOnly
        /// pairing that Pair requests.
        /// </summary>
        private void OnPairingRequested(DeviceInformationCustomPairing sender, DevicePairingRequestedEventArgs args)
        {
            args.Accept();
        }

        // Pairing
        private async Task<bool> Pair(BluetoothLEDevice p_bleDevice)
        {
            try
            {
                // The handler has to be attached before PairAsync, so that the request raised
                // during pairing gets answered.
                p_bleDevice.DeviceInformation.Pairing.Custom.PairingRequested += this.OnPairingRequested;
                var result = await p_bleDevice.DeviceInformation.Pairing.Custom.PairAsync(DevicePairingKinds.ConfirmOnly);

                // AlreadyPaired counts as success, so a device that is still paired can be
                // connected again. Any exception falls through to return false.
                if (result.Status == DevicePairingResultStatus.Paired ||
                    result.Status == DevicePairingResultStatus.AlreadyPaired)
                {
                    return true;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        // Connect
        private async Task<bool> GetCharacteristics()
        {
            try
            {
                if (this.currentDevice == null)
                {
                    return false;
                }

                // Cleared first so that characteristics from an earlier connection cannot satisfy
                // the final null check.
                this.commandCharacteristic = this.logCharacteristic = null;

                // Uncached asks the device itself instead of using the system's cached service
                // list.
                var services = await this.currentDevice.GetGattServicesAsync(BluetoothCacheMode.Uncached);
                if (services.Status == GattCommunicationStatus.Success)
                {
                    foreach (var service in services.Services)
                    {
                        string uuid = string.Empty;
                        // Guid.ToString gives the 36-character form, for example
                        // 0000ffe0-0000-1000-8000-00805f9b34fb. Substring(4, 4) takes ffe0, which
                        // gives 0xFFE0, the short 16-bit id inside a base-form UUID.
                        if (service.Uuid.ToString().Length >= 8)
                        {
                            uuid = "0x" + service.Uuid.ToString().Substring(4, 4).ToUpper();
                        }
                        else
                        {
                            uuid = "0x" + service.Uuid.ToString().ToUpper();
                        }

                        if (!uuid.Equals(AF50AD.DEVICE_SERVICE_UUID))
                        {
                            continue;
                        }

                        var characteristics = await service.GetCharacteristicsAsync(BluetoothCacheMode.Uncached);
                        if (characteristics.Status == GattCommunicationStatus.Success)
                        {
                            foreach (var characteristic in characteristics.Characteristics)
                            {
                                // Uses the same short-id extraction as for services. If two
                                // characteristics share an id, the later one wins.
                                string characteristicUUID = "0x" + characteristic.Uuid.ToString().Substring(4, 4).ToUpper();
                                if (characteristicUUID.Equals(AF50AD.DEVICE_CMD_CHAR_UUID))
                                {
                                    this.commandCharacteristic = characteristic;
                                }
                                else if (characteristicUUID.Equals(DEVICE_LOG_CHAR_UUID))
                                {
                                    this.logCharacteristic = characteristic;
                                }
                            }
                        }

                    }

                    // Both characteristics must be found; finding only one still returns false.
                    if (this.commandCharacteristic != null && this.logCharacteristic != null)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("AF50AD/GetCharacteristics: " + ex.Message);
            }

            return false;
        }
    }
}
