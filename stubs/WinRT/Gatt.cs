// Stand-in for the Windows BLE stack: Windows.Devices.Bluetooth.GenericAttributeProfile. Writes reach
// the device played behind the characteristic (Played.cs); reads and notifications return its replies.
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;
using Windows.Storage.Streams;
using Windows.Stub;

namespace Windows.Devices.Bluetooth.GenericAttributeProfile
{
    public class GattDeviceServicesResult
    {
        internal GattDeviceServicesResult(IReadOnlyList<GattDeviceService> _services) { Services = _services; }
        /// <summary>
        /// Always Success in this stub, unlike Windows, whose service query can also report
        /// Unreachable, ProtocolError or AccessDenied.
        /// </summary>
        public GattCommunicationStatus Status => GattCommunicationStatus.Success;
        public IReadOnlyList<GattDeviceService> Services { get; }
    }

    public class GattDeviceService
    {
        private readonly PlayedDevice m_device;
        private readonly ushort[] m_chars;
        internal GattDeviceService(PlayedDevice _device, ushort _uuid, ushort[] _chars) { m_device = _device; Uuid = PlayedDevice.Uuid(_uuid); m_chars = _chars; }

        public Guid Uuid { get; }

        public IAsyncOperation<GattCharacteristicsResult> GetCharacteristicsAsync(BluetoothCacheMode cacheMode)
            => AsyncOperation<GattCharacteristicsResult>.Done(new GattCharacteristicsResult(m_chars.Select(c => new GattCharacteristic(m_device, c)).ToList()));
    }

    public class GattCharacteristicsResult
    {
        internal GattCharacteristicsResult(IReadOnlyList<GattCharacteristic> _chars) { Characteristics = _chars; }
        public GattCommunicationStatus Status => GattCommunicationStatus.Success;
        public IReadOnlyList<GattCharacteristic> Characteristics { get; }
    }

    public class GattCharacteristic
    {
        private readonly PlayedDevice m_device;
        private readonly ushort m_uuid;
        internal GattCharacteristic(PlayedDevice _device, ushort _uuid) { m_device = _device; m_uuid = _uuid; Uuid = PlayedDevice.Uuid(_uuid); }

        public Guid Uuid { get; }

        public event TypedEventHandler<GattCharacteristic, GattValueChangedEventArgs> ValueChanged;

        public IAsyncOperation<GattCommunicationStatus> WriteValueAsync(IBuffer value)
            => AsyncOperation<GattCommunicationStatus>.Done(m_device.IsConnected && m_device.Write(m_uuid, ((ByteBuffer)value).m_data)
                ? GattCommunicationStatus.Success : GattCommunicationStatus.Unreachable);

        public IAsyncOperation<GattReadResult> ReadValueAsync(BluetoothCacheMode cacheMode)
            => AsyncOperation<GattReadResult>.Done(m_device.IsConnected
                ? new GattReadResult(GattCommunicationStatus.Success, new ByteBuffer(m_device.Read(m_uuid)))
                : new GattReadResult(GattCommunicationStatus.Unreachable, null));

        public IAsyncOperation<GattCommunicationStatus> WriteClientCharacteristicConfigurationDescriptorAsync(GattClientCharacteristicConfigurationDescriptorValue clientCharacteristicConfigurationDescriptorValue)
        {
            if (!m_device.IsConnected) return AsyncOperation<GattCommunicationStatus>.Done(GattCommunicationStatus.Unreachable);
            // Unlike Windows, the descriptor value is ignored and each call adds one more handler,
            // so calling twice raises ValueChanged twice per notification.
            m_device.Notified += c => { if (c == m_uuid) ValueChanged?.Invoke(this, new GattValueChangedEventArgs()); };
            return AsyncOperation<GattCommunicationStatus>.Done(GattCommunicationStatus.Success);
        }
    }

    public class GattReadResult
    {
        internal GattReadResult(GattCommunicationStatus _status, IBuffer _value) { Status = _status; Value = _value; }
        public GattCommunicationStatus Status { get; }
        public IBuffer Value { get; }
    }

    /// <summary>
    /// Empty in this stub, unlike Windows, whose event args carry CharacteristicValue and
    /// Timestamp; a handler must read the characteristic to get the value.
    /// </summary>
    public class GattValueChangedEventArgs
    {
    }

    public enum GattCommunicationStatus
    {
        Success = 0,
        Unreachable = 1
    }

    public enum GattClientCharacteristicConfigurationDescriptorValue
    {
        Notify = 1
    }
}
