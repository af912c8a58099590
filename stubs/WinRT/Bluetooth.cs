// Stand-in for the Windows BLE stack: Windows.Devices.Bluetooth and its advertisement watcher, over
// the devices the stand-in plays (Played.cs). A device that is connected sends no advertisements.
using System;
using System.Linq;
using System.Threading.Tasks;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using Windows.Devices.Enumeration;
using Windows.Foundation;
using Windows.Stub;

namespace Windows.Devices.Bluetooth
{
    public class BluetoothLEDevice : IDisposable
    {
        private readonly PlayedDevice m_device;
        private BluetoothLEDevice(PlayedDevice _device) { m_device = _device; DeviceInformation = new DeviceInformation(_device); }

        public ulong BluetoothAddress => m_device.Address;
        public string Name => m_device.Name;
        public DeviceInformation DeviceInformation { get; }
        public BluetoothLEAppearance Appearance { get; } = new BluetoothLEAppearance();
        public BluetoothConnectionStatus ConnectionStatus => m_device.IsConnected ? BluetoothConnectionStatus.Connected : BluetoothConnectionStatus.Disconnected;

        // Null when no played device has this address, as Windows answers for a device out of reach.
        public static IAsyncOperation<BluetoothLEDevice> FromBluetoothAddressAsync(ulong bluetoothAddress)
        {
            PlayedDevice _device = PlayedDevice.All.FirstOrDefault(d => d.Address == bluetoothAddress);
            return AsyncOperation<BluetoothLEDevice>.Done(_device == null ? null : new BluetoothLEDevice(_device));
        }

        public static string GetDeviceSelector() => "System.Devices.Aep.ProtocolId:=\"{bb7bb05e-5972-42b5-94fc-76eaa7084d49}\"";

        public IAsyncOperation<GattDeviceServicesResult> GetGattServicesAsync(BluetoothCacheMode cacheMode)
        {
            m_device.IsConnected = true;
            return AsyncOperation<GattDeviceServicesResult>.Done(new GattDeviceServicesResult(
                m_device.Services.Select(s => new GattDeviceService(m_device, s.Key, s.Value)).ToList()));
        }

        public void Dispose() { m_device.IsConnected = false; }
    }

    public enum BluetoothConnectionStatus
    {
        Disconnected = 0,
        Connected = 1
    }

    public enum BluetoothCacheMode
    {
        Cached = 0,
        Uncached = 1
    }

    public class BluetoothLEAppearance
    {
        public ushort RawValue => 0;
    }

    public class BluetoothClassOfDevice
    {
        private BluetoothClassOfDevice(uint _raw) { MinorClass = (BluetoothMinorClass)((_raw >> 2) & 0x3F); }
        public static BluetoothClassOfDevice FromRawValue(uint rawValue) => new BluetoothClassOfDevice(rawValue);
        public BluetoothMinorClass MinorClass { get; }
    }

    public enum BluetoothMinorClass
    {
        Uncategorized = 0
    }

    public class BluetoothSignalStrengthFilter
    {
        public short? InRangeThresholdInDBm { get; set; }
        public short? OutOfRangeThresholdInDBm { get; set; }
        public TimeSpan? OutOfRangeTimeout { get; set; }
        public TimeSpan? SamplingInterval { get; set; }
    }
}

namespace Windows.Devices.Bluetooth.Advertisement
{
    public class BluetoothLEAdvertisementWatcher
    {
        public BluetoothLEScanningMode ScanningMode { get; set; }
        public BluetoothSignalStrengthFilter SignalStrengthFilter { get; } = new BluetoothSignalStrengthFilter();
        public BluetoothLEAdvertisementWatcherStatus Status { get; private set; } = BluetoothLEAdvertisementWatcherStatus.Created;

        public event TypedEventHandler<BluetoothLEAdvertisementWatcher, BluetoothLEAdvertisementReceivedEventArgs> Received;
        public event TypedEventHandler<BluetoothLEAdvertisementWatcher, BluetoothLEAdvertisementWatcherStoppedEventArgs> Stopped;

        public void Start()
        {
            Status = BluetoothLEAdvertisementWatcherStatus.Started;
            Task.Run(() =>
            {
                foreach (PlayedDevice _device in PlayedDevice.All.Where(d => !d.IsConnected))
                    if (Status == BluetoothLEAdvertisementWatcherStatus.Started)
                        Received?.Invoke(this, new BluetoothLEAdvertisementReceivedEventArgs(_device.Address));
            });
        }

        public void Stop()
        {
            Status = BluetoothLEAdvertisementWatcherStatus.Stopped;
            Task.Run(() => Stopped?.Invoke(this, new BluetoothLEAdvertisementWatcherStoppedEventArgs()));
        }
    }

    public enum BluetoothLEScanningMode
    {
        Active = 1
    }

    public enum BluetoothLEAdvertisementWatcherStatus
    {
        Created = 0,
        Started = 1,
        Stopped = 3,
        Aborted = 4
    }

    public class BluetoothLEAdvertisementReceivedEventArgs
    {
        internal BluetoothLEAdvertisementReceivedEventArgs(ulong _address) { BluetoothAddress = _address; }
        public ulong BluetoothAddress { get; }
    }

    public class BluetoothLEAdvertisementWatcherStoppedEventArgs
    {
    }
}
