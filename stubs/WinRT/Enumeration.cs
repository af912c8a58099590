// Stand-in for the Windows BLE stack: Windows.Devices.Enumeration (device information and pairing)
// for the devices the stand-in plays (Played.cs).
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Windows.Foundation;
using Windows.Stub;

namespace Windows.Devices.Enumeration
{
    public class DeviceInformation
    {
        internal readonly PlayedDevice m_device;
        internal DeviceInformation(PlayedDevice _device) { m_device = _device; Pairing = new DeviceInformationPairing(_device); }

        public string Name => m_device.Name;
        public DeviceInformationPairing Pairing { get; }

        // The selector of BluetoothLEDevice.GetDeviceSelector() lists the paired LE devices.
        public static IAsyncOperation<DeviceInformationCollection> FindAllAsync(string aqsFilter)
            => AsyncOperation<DeviceInformationCollection>.Done(new DeviceInformationCollection(
                PlayedDevice.All.Where(d => d.IsPaired).Select(d => new DeviceInformation(d))));
    }

    public class DeviceInformationCollection : List<DeviceInformation>
    {
        internal DeviceInformationCollection(IEnumerable<DeviceInformation> _items) : base(_items) { }
    }

    public class DeviceInformationPairing
    {
        private readonly PlayedDevice m_device;
        internal DeviceInformationPairing(PlayedDevice _device) { m_device = _device; Custom = new DeviceInformationCustomPairing(_device); }

        public bool IsPaired => m_device.IsPaired;
        public DeviceInformationCustomPairing Custom { get; }

        // Completes at once: a scan started right after the unpair hears the device advertise again.
        public IAsyncOperation<DeviceUnpairingResult> UnpairAsync()
        {
            bool _wasPaired = m_device.IsPaired;
            m_device.IsPaired = m_device.IsConnected = false;
            return AsyncOperation<DeviceUnpairingResult>.Done(new DeviceUnpairingResult(_wasPaired ? DeviceUnpairingResultStatus.Unpaired : DeviceUnpairingResultStatus.AlreadyUnpaired));
        }
    }

    public class DeviceInformationCustomPairing
    {
        private readonly PlayedDevice m_device;
        internal DeviceInformationCustomPairing(PlayedDevice _device) { m_device = _device; }

        public event TypedEventHandler<DeviceInformationCustomPairing, DevicePairingRequestedEventArgs> PairingRequested;

        public IAsyncOperation<DevicePairingResult> PairAsync(DevicePairingKinds pairingKindsSupported) => AsyncOperation<DevicePairingResult>.Run(() =>
        {
            if (m_device.IsPaired) return new DevicePairingResult(DevicePairingResultStatus.AlreadyPaired);
            if (Interlocked.Exchange(ref m_device.m_pairing, 1) == 1) return new DevicePairingResult(DevicePairingResultStatus.OperationAlreadyInProgress);
            try
            {
                // Just Works: the host's handler has to accept the ConfirmOnly request.
                var _args = new DevicePairingRequestedEventArgs();
                if ((pairingKindsSupported & DevicePairingKinds.ConfirmOnly) != 0) PairingRequested?.Invoke(this, _args);
                m_device.IsPaired = _args.m_accepted;
                return new DevicePairingResult(_args.m_accepted ? DevicePairingResultStatus.Paired : DevicePairingResultStatus.AuthenticationFailure);
            }
            finally { m_device.m_pairing = 0; }
        });
    }

    public class DevicePairingRequestedEventArgs
    {
        internal bool m_accepted;
        public void Accept() { m_accepted = true; }
    }

    [System.Flags]
    public enum DevicePairingKinds : uint
    {
        ConfirmOnly = 1
    }

    public class DevicePairingResult
    {
        internal DevicePairingResult(DevicePairingResultStatus _status) { Status = _status; }
        public DevicePairingResultStatus Status { get; }
    }

    public enum DevicePairingResultStatus
    {
        Paired = 0,
        AlreadyPaired = 2,
        AuthenticationTimeout = 5,
        AuthenticationNotAllowed = 6,
        AuthenticationFailure = 7,
        OperationAlreadyInProgress = 11,
        ProtectionLevelCouldNotBeMet = 13
    }

    public class DeviceUnpairingResult
    {
        internal DeviceUnpairingResult(DeviceUnpairingResultStatus _status) { Status = _status; }
        public DeviceUnpairingResultStatus Status { get; }
    }

    public enum DeviceUnpairingResultStatus
    {
        Unpaired = 0,
        AlreadyUnpaired = 1
    }
}
