/*
 * Keeps at most one device instance in a static field and hands it out by product name. The
 * instance is reused while the name matches and p_isNew is false; otherwise it is disconnected
 * before a new one is built. Reset disconnects the instance and clears it.
 */
using System;

namespace ZenvoTix.Devices
{
    class DeviceHelper
    {
        /**************************************************************************
         *  Version / Supported Device
         **************************************************************************/

        internal static string s_version = "v0.0.1";
        /// <summary>
        /// Holds one name, so GetDevice returns null for any name other than [0].
        /// </summary>
        internal static string[] s_supportedDevices = new string[] { AF100X.productName };

        /**************************************************************************
         *  Current Connected Device
         **************************************************************************/
        internal static Device s_currentDevice = null;

        /**************************************************************************
         *  Devices functions
         **************************************************************************/

        internal static Device GetDevice(string p_productName, bool p_isNew = false, bool p_isSimulation = false)
        {
            // For example, if the current device is an AF100X and GetDevice is called with the
            // same name and p_isNew false, the existing instance is returned. A different name, or
            // p_isNew true, disconnects it first.
            if (s_currentDevice != null)
            {
                if (p_isNew || !s_currentDevice.ProductName.Equals(p_productName))
                {
                    s_currentDevice.Disconnect();
                    s_currentDevice = null;
                }
                else
                {
                    return s_currentDevice;
                }
            }

            // p_productName must not be null, because Equals is called on it here.
            if (p_productName.Equals(DeviceHelper.s_supportedDevices[0]))
            {
                s_currentDevice = new AF100X(p_isSimulation);
            }
            else if (DeviceHelper.s_supportedDevices.Length > 1 && p_productName.Equals(DeviceHelper.s_supportedDevices[1]))
            {
                s_currentDevice = new AF50AD();
            }

            // If no name matched, this returns null, even though any earlier device has already
            // been disconnected and dropped.
            return s_currentDevice;
        }

        internal static void Reset()
        {
            if (s_currentDevice != null)
            {
                s_currentDevice.Disconnect();
                s_currentDevice = null;
            }
        }
    }


}
