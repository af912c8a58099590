/*
 * Abstract base for the supported devices. It holds the state every device shares and declares the
 * properties and the connect, read, cancel and disconnect operations that each subclass
 * implements. It also exposes callbacks through which a subclass can hand back basic information,
 * test log records and a completion flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

using Windows.Foundation;
using Windows.Devices.Enumeration;
using Windows.Devices.Bluetooth;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using Windows.Storage.Streams;



namespace ZenvoTix.Devices
{
    abstract class Device
    {
        internal bool isUseLogin;
        internal CommInterface commInterface;
        internal CommStatus commStatus;

        internal Dictionary<string[], object> supportedBasicInfoTypes;
        internal List<string[]> supportedTestLogTypes;
        internal DateTime calibrationDate;

        internal bool isCanceled = false;
        internal bool isSimulation = false;

        /// <summary>
        /// Starts at -1, so a count of 0 can be told apart from no count yet.
        /// </summary>
        internal int numTotalTestLogs = -1;

        /// <summary>
        /// A non-generic Queue holds object items and is not thread-safe by itself, so using it
        /// from the BackgroundWorker and from other threads needs its own locking.
        /// </summary>
        protected Queue sendQueue = new Queue();
        protected Queue receiveQueue = new Queue();
        protected BackgroundWorker queueWorker = new BackgroundWorker();


        /**************************************************************************
         *  Receive event
         **************************************************************************/

        internal Action<string, object> ReceivedBasicInfo = null;
        /// <summary>
        /// The callbacks stay null until a caller assigns them, so each must be checked before it
        /// is invoked.
        /// </summary>
        internal Action<object> ReceivedTestLog = null;
        internal Action<bool> CompletedTestLog = null;

        /**************************************************************************
         *  Device Property
         **************************************************************************/

        internal abstract string ProductName { get; }
        internal abstract CommInterface CommInterface { get; }
        internal abstract CommStatus CommStatus { get; }
        internal abstract int NumTotalTestLogs { get; }

        /// <summary>
        /// Virtual get-only auto-properties return null and 0 unless a subclass overrides them.
        /// </summary>
        internal virtual string PortName { get; }
        internal virtual int BaudRate { get; }

        /**************************************************************************
         *  Device Functions
         **************************************************************************/

        internal abstract bool Connect();
        /// <summary>
        /// There is one overload per transport. A device returns false for the ones it does not
        /// use, as AF50AD does for the first two.
        /// </summary>
        internal abstract bool Connect(string p_portName, int p_baudRate);
        internal abstract bool Connect(BluetoothLEDevice p_bleDevice);

        internal abstract bool GetBasicInformation();
        /// <summary>
        /// Default argument values come from the type a call is made through, so calls made through
        /// a Device reference use these defaults, which are true here.
        /// </summary>
        internal abstract bool GetTestLogs(bool p_hasResponse = true);
        internal abstract bool GetTestLogs(DateTime p_begin, DateTime p_end, bool p_hasResponse = true);
        internal abstract bool GetTestLogs(int p_begin, int p_end, bool p_hasResponse = true);

        internal abstract void Cancel();
        internal abstract bool Disconnect();
    }
}
