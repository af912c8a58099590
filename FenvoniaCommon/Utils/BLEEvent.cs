using System;

namespace FenvoniaCommon.Utils
{
    // Raised by the BLE layer when its advertisement watcher has found a new device.
    public class BLEEvent
    {
        public event EventHandler<BLEEventArg> AdvertisementReceived;

        public void OnAdvertisementReceived()
        {
            AdvertisementReceived?.Invoke(this, new BLEEventArg());
        }
    }
}
