/*
 * Connection panel that opens one shared serial port with the chosen port name and baud rate, and
 * exchanges 8-byte packets with a device. Bytes arrive on the port's DataReceived thread, are cut
 * into 8-byte packets and queued in s_queueBufReceive. A BackgroundWorker drains that queue,
 * decodes each packet into a test-log record, and writes commands that SendPacket or SendPacketNew
 * placed in s_queueBufSend. The port, both queues and s_self are static, so all instances share
 * them, and each queue is locked on itself wherever it is touched. Connect must succeed before
 * sending, because both send methods return early unless the port is open and
 * SerialState.s_HS_Connect is 1.
 */
using FenvoniaCommon;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using System.Threading;

namespace ZenvoTix.Panels
{
    public partial class SubConnSerial : UserControl
    {
        /// <summary>
        /// Refers to the most recently constructed instance; the constructor sets it.
        /// </summary>
        internal static SubConnSerial s_self = null;

        /// <summary>
        /// One port object shared by every instance; Connect reconfigures and opens it, and Reset
        /// closes it.
        /// </summary>
        internal static SerialPort s_serialPortInstance = new SerialPort();
        /// <summary>
        /// Holds whole received packets as arrays. The worker wired in the constructor casts each
        /// entry to byte[], and the text-line path queues string[] instead.
        /// </summary>
        internal static Queue s_queueBufReceive = new Queue();
        /// <summary>
        /// Holds outgoing frames built by the send methods; the worker writes at most one frame per
        /// loop pass.
        /// </summary>
        internal static Queue s_queueBufSend = new Queue();

        /// <summary>
        /// A single worker both decodes received packets and transmits queued commands. Every
        /// caller starts it only when IsBusy is false, so at most one loop runs at a time.
        /// </summary>
        private readonly BackgroundWorker _bgwDequeueWorker = new BackgroundWorker();

        /// <summary>
        /// Lets Reset marshal itself onto the UI thread.
        /// </summary>
        private delegate void ResetCallback();

        /// <summary>
        /// Set by Load, so VisibleChanged does not refresh the port list before the control has
        /// loaded.
        /// </summary>
        private bool _isLoaded = false;
        /// <summary>
        /// Re-entrancy guard for the receive handlers: while one read is in progress, further
        /// DataReceived events return at once and leave their bytes in the port buffer.
        /// </summary>
        private bool _dataReceiving = false;

        public SubConnSerial()
        {
            InitializeComponent();
            s_self = this;

            SetLanguage();

            // Fills the baud-rate choices before a default is selected below.
            combo_Baudrate.F_SetItemsAll(_DEF_CONST._BAUDRATE_ARRAY);

            // The chained assignment sets both timeouts to 2000 ms. A Read that gets no byte in
            // that time throws TimeoutException, which ends the 8-byte read loop in
            // DataReceivedCallbackNew.
            SubConnSerial.s_serialPortInstance.WriteTimeout =
                SubConnSerial.s_serialPortInstance.ReadTimeout = 2000;

            // SerialPort raises this event on a thread-pool thread, not the UI thread, once at
            // least ReceivedBytesThreshold bytes are buffered; Connect sets that threshold to 8.
            s_serialPortInstance.DataReceived += DataReceivedCallbackNew;

            // Allows CancelAsync to end the worker loop, which checks CancellationPending on every
            // pass.
            _bgwDequeueWorker.WorkerSupportsCancellation = true;
            _bgwDequeueWorker.DoWork += DequeueWorkerNew_DoWork;

            // Fills the port list once now; later refreshes happen on mouse-down and when the
            // panel becomes visible again.
            LoadPortList();
            combo_Port.F_AddEventComboMouseDown(ComboPort_MouseDown);

            // 115200 default
            combo_Baudrate.F_SelectItem(115200);

            // Preselects this port name as the initial choice.
            combo_Port.F_SelectItem("COM10");
        }

        private void SubConnSerial_Load(object sender, EventArgs e)
        {
            _isLoaded = true;
        }

        private void SubConnSerial_VisibleChanged(object sender, EventArgs e)
        {
            // Refreshes on each reshow, so ports plugged in while the panel was hidden appear.
            if (Visible && _isLoaded)
            {
                LoadPortList();
            }
        }

        /// <summary>
        /// Text-line receive path: reads one newline-terminated line and splits it on tabs into the
        /// fields that DecodeResponse expects.
        /// </summary>
        private void DataReceivedCallback(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                if (_dataReceiving)
                {
                    return;
                }

                _dataReceiving = true;

                if (s_serialPortInstance.BytesToRead > 0)
                {
                    // ReadLine blocks until a newline arrives or ReadTimeout expires.
                    var buf = s_serialPortInstance.ReadLine().Split('\t');

                    lock (s_queueBufReceive)
                    {
                        s_queueBufReceive.Enqueue(buf);
                    }

                    // Starts the consumer only if it is idle; a worker that is already running
                    // picks up the new entry on its next pass.
                    if (!_bgwDequeueWorker.IsBusy)
                    {
                        _bgwDequeueWorker.RunWorkerAsync();
                    }
                }

                _dataReceiving = false;
            }
            catch (Exception ex)
            {
                FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("SubConnSerial/TestLogReceivedCallback: " + ex.Message);
            }
        }

        /// <summary>
        /// Byte-packet receive path, the handler attached in the constructor. It reads exactly one
        /// 8-byte packet per event and queues it. Any further bytes wait for the next event or for
        /// the worker's idle check.
        /// </summary>
        private void DataReceivedCallbackNew(object sender, SerialDataReceivedEventArgs e)
        {
            // A fresh array per event, so each queued packet owns its buffer.
            byte[] payload = new byte[8];

            try
            {
                if (_dataReceiving)
                {
                    return;
                }

                _dataReceiving = true;

                // packet은 8바이트, 근데 PC입장에서 던저놓고 덜 들어옴
                // 8바이트 될때까지 기다려야함
                int bytesRead = 0;
                // Read may return fewer bytes than requested, so the loop accumulates until it has
                // 8. Example: if the first Read returns 5, the next asks for 3 at offset 5. If no
                // byte arrives within ReadTimeout, Read throws and the partial packet is dropped
                // in the catch.
                do
                {
                    bytesRead += s_serialPortInstance.Read(payload, bytesRead, 8 - bytesRead);
                }
                while (bytesRead < 8);

                lock (s_queueBufReceive)
                {
                    s_queueBufReceive.Enqueue(payload);
                }
                if (!_bgwDequeueWorker.IsBusy)
                {
                    _bgwDequeueWorker.RunWorkerAsync();
                }

                _dataReceiving = false;
            }
            catch (Exception ex)
            {
                // Cleared here as well, so a timeout or port error does not leave the guard set
                // and block every later event.
                _dataReceiving = false;
                FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("SubConnSerial/TestLogReceivedCallback: " + ex.Message);
            }
        }

        /// <summary>
        /// Text-line form of the worker loop. Timing and sending follow DequeueWorkerNew_DoWork,
        /// but it reads whole lines on idle, casts entries to string[] and decodes them with
        /// DecodeResponse.
        /// </summary>
        private void DequeueWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Starts 1000 ms ahead, so the first idle check comes 1.5 s after start.
                DateTime timeStart = DateTime.Now.AddMilliseconds(1000);

                while (!_bgwDequeueWorker.CancellationPending)
                {
                    string[] elem = null;
                    byte[] cmd = null;

                    if (timeStart.AddMilliseconds(500) < DateTime.Now)
                    {
                        if (s_serialPortInstance.BytesToRead > 0)
                        {
                            var buf = s_serialPortInstance.ReadLine().Split('\t');

                            lock (s_queueBufReceive)
                            {
                                s_queueBufReceive.Enqueue(buf);
                            }
                        }
                        else
                        {
                            // No line is waiting after the idle period, so the buffer is cleared,
                            // the read button is re-enabled and the loop ends.
                            s_serialPortInstance.DiscardInBuffer();
                            PanelTestLog.s_instance.EnableReadButton(true);
                            break;
                        }
                    }
                    Thread.Sleep(50);

                    lock (s_queueBufReceive)
                    {
                        if (s_queueBufReceive.Count > 0)
                        {
                            elem = (string[])s_queueBufReceive.Dequeue();
                            timeStart = DateTime.Now;
                        }
                    }

                    if (elem != null)
                    {
                        DecodeResponse(elem);

                        PanelTestLog.s_instance.m_progress.AddProgressCount();
                    }

                    lock (s_queueBufSend)
                    {
                        if (s_queueBufSend.Count > 0)
                        {
                            cmd = (byte[])s_queueBufSend.Dequeue();
                        }
                    }

                    if (s_serialPortInstance.IsOpen && cmd != null)
                    {
                        s_serialPortInstance.Write(cmd, 0, cmd.Length);
                    }
                }
            }
            catch (Exception ex)
            {
                FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("SubConnSerial/DequeueWorker_DoWork: " + ex.Message);
            }
        }

        /// <summary>
        /// Worker loop. Each pass dequeues at most one received packet, decodes it and advances the
        /// test-log progress, then writes at most one queued command. timeStart starts 1000 ms
        /// ahead and is reset on every dequeue, so the idle check first fires 1.5 s after start and
        /// afterwards 500 ms after the last decoded packet.
        /// </summary>
        private void DequeueWorkerNew_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                DateTime timeStart = DateTime.Now.AddMilliseconds(1000);

                while (!_bgwDequeueWorker.CancellationPending)
                {
                    byte[] elem = null;
                    byte[] cmd = null;

                    // 시간 초과 && 시리얼 포트에 데이터 남아있는 경우 
                    if (timeStart.AddMilliseconds(500) < DateTime.Now)
                    {
                        // 8바이트가 최소 단위이기 때문에, 8바이트 이상 남아있을 때만 읽음
                        if (s_serialPortInstance.BytesToRead >= 8)
                        {
                            // On idle, drains every complete packet still in the port buffer; for
                            // example, 20 waiting bytes give two packets and leave 4 bytes.
                            while (s_serialPortInstance.BytesToRead >= 8)
                            {
                                var buf = new byte[8];
                                int bytesRead = 0;
                                do
                                {
                                    bytesRead += s_serialPortInstance.Read(buf, bytesRead, 8 - bytesRead);
                                }
                                while (bytesRead < 8);

                                lock (s_queueBufReceive)
                                {
                                    s_queueBufReceive.Enqueue(buf);
                                }
                            }
                        }
                        else
                        {
                            // Fewer than 8 bytes remain after the idle period and cannot form a
                            // packet, so they are discarded, the read button is re-enabled and the
                            // loop exits, which ends the worker.
                            s_serialPortInstance.DiscardInBuffer();
                            PanelTestLog.s_instance.EnableReadButton(true);
                            break;
                        }
                    }

                    lock (s_queueBufReceive)
                    {
                        if (s_queueBufReceive.Count > 0)
                        {
                            elem = (byte[])s_queueBufReceive.Dequeue();
                            timeStart = DateTime.Now;
                        }
                        else
                        {
                            // When nothing is queued, the pass waits 50 ms before polling again.
                            Thread.Sleep(50);
                        }
                    }

                    if (elem != null)
                    {
                        DecodeResponseNew(elem);

                        // One progress step per decoded packet.
                        PanelTestLog.s_instance.m_progress.AddProgressCount();
                    }

                    lock (s_queueBufSend)
                    {
                        if (s_queueBufSend.Count > 0)
                        {
                            cmd = (byte[])s_queueBufSend.Dequeue();
                        }
                    }

                    // A dequeued command is written only while the port is open; otherwise it is
                    // dropped.
                    if (s_serialPortInstance.IsOpen && cmd != null)
                    {
                        s_serialPortInstance.Write(cmd, 0, cmd.Length);
                    }
                }
            }
            catch (Exception ex)
            {
                FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("SubConnSerial/DequeueWorker_DoWork: " + ex.Message);
            }
        }
        /// <summary>
        /// Parses one tab-split record and passes it to PanelTestLog as a one-row list. It needs
        /// exactly eight fields: field 0 is a 1-based test number stored 0-based, field 1 a
        /// bracketed timestamp, field 4 selects the type, field 5 gives the alarm limit and field 6
        /// the result. Any parse failure is logged and the row is skipped.
        /// </summary>
        private void DecodeResponse(string[] elem)
        {
            try
            {
                if (elem == null)
                {
                    return;
                }

                if (elem.Length != 8)
                {
                    return;
                }

                // Raw test numbers above 82 (above 81 once 0-based) are ignored.
                if ((int.Parse(elem[0]) - 1) > 81)
                {
                    return;
                }

                var list = new List<TE_AD_TEST_LOG_T>();

                var testLog = new TE_AD_TEST_LOG_T();

                testLog.Test_Number = (ushort)(int.Parse(elem[0]) - 1);

                // A field value of "7" maps to type 1; any other value maps to 3.
                if (elem[4].Equals("7"))
                {
                    testLog.Test_Type = 1;
                }
                else
                {
                    testLog.Test_Type = 3;
                }

                testLog.Test_Result = (ushort)int.Parse(elem[6]);

                var cultureKR = new System.Globalization.CultureInfo("ko-KR");
                // The format includes the square brackets, so field 1 must match
                // "[yy/MM/dd-HH:mm:ss]" exactly or ParseExact throws.
                DateTime dateTime = DateTime.ParseExact(elem[1], "[yy/MM/dd-HH:mm:ss]", System.Globalization.CultureInfo.InvariantCulture);

                // The year is stored as years after 2000 in one byte.
                testLog.Test_Date_Year = (byte)(dateTime.Year - 2000);
                testLog.Test_Date_Month = (byte)dateTime.Month;
                testLog.Test_Date_Day = (byte)dateTime.Day;
                testLog.Test_Date_Hour = (byte)dateTime.Hour;
                testLog.Test_Date_Minute = (byte)dateTime.Minute;
                testLog.Test_Date_Second = (byte)dateTime.Second;

                // Uses integer division: "250" gives 25, and "255" also gives 25.
                testLog.Alarm_Limit = (byte)(int.Parse(elem[5]) / 10);

                list.Add(testLog);

                PanelTestLog.s_instance.F_Add_TestRow(list);

                // Debug
                if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON == true      // Debug Mode
                    && DebugForm.isLoggingStopped == false)         // Debug Window Visble
                {
                    AlcoMainForm.s_instance.F_DebugShow();

                    string debugStr = "";
                    // Joins the raw fields with spaces for the debug window.
                    for (int i = 0; i < elem.Length; i++)
                    {
                        debugStr += elem[i] + " ";
                    }

                    AlcoMainForm.s_instance.F_DebugAddData(debugStr, false);
                }
            }
            catch (Exception ex)
            {
                FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("SubConnSerial/DecodeResponse: " + ex.Message);
            }
        }
        /// <summary>
        /// Unpacks one 8-byte packet whose fields are bit fields packed low bit first across byte
        /// boundaries. Null input or a length other than 8 returns without work. An impossible
        /// date, such as month 0, makes the DateTime constructor throw; that is logged and the
        /// packet is skipped.
        /// </summary>
        private void DecodeResponseNew(byte[] payload)
        {
            try
            {
                if (payload == null)
                {
                    return;
                }

                if (payload.Length != 8)
                {
                    return;
                }

                // Ten bits: all of byte 0 plus the low two bits of byte 1. For example, bytes 0x05
                // and 0x01 give 5 + 256 = 261.
                int elem1 = (payload[0] & 0xff) | ((payload[1] & 0x03) << 8);
                // Ten bits: byte 1 bits 3-7 form the low part and byte 2 bits 0-4 the high part;
                // byte 1 bit 2 is not read. Example: byte 1 = 0x18 and byte 2 = 0x01 give 3 + 32 =
                // 35, stored below as Density 350.
                int elem2 = ((payload[1] & 0xf8) >> 3) | ((payload[2] & 0x1f) << 5);
                // Ten bits: byte 2 bits 5-7, then byte 3 bits 0-6.
                int elem3 = ((payload[2] & 0xe0) >> 5) | ((payload[3] & 0x7f) << 3);
                // Byte 4 bit 0 is the flag; bits 1-5 give a year offset from 2000, in the range
                // 0-31.
                int elem5 = (payload[4] & 0x01);
                int elem6 = ((payload[4] & 0x3e) >> 1) + 2000;
                // Four bits (byte 4 bits 6-7, byte 5 bits 0-1) give the month; elem8 takes byte 5
                // bits 2-6 for the day.
                int elem7 = ((payload[4] & 0xc0) >> 6) | ((payload[5] & 0x03) << 2);
                int elem8 = ((payload[5] & 0x7c) >> 2);
                // Five bits (byte 5 bit 7, byte 6 bits 0-3) give the hour; elem10 takes six bits
                // (byte 6 bits 4-7, byte 7 bits 0-1) for the minute.
                int elem9 = ((payload[5] & 0x80) >> 7) | ((payload[6] & 0x0f) << 1);
                int elem10 = ((payload[6] & 0xf0) >> 4) | ((payload[7] & 0x03) << 4);
                // The top six bits of byte 7 hold two 3-bit values, each in the range 0-7.
                int elem11 = (payload[7] & 0x1c) >> 2;
                int elem12 = (payload[7] & 0xe0) >> 5;

                var list = new List<TE_100X_TEST_LOG_T>();

                // The packet carries no seconds, so seconds are set to 0.
                var testLog = new TE_100X_TEST_LOG_T()
                {
                    TestNumber = elem1,
                    Density = elem2 * 10,
                    Temperature = elem3,
                    IsPassive = elem5 == 1,
                    Datetime = new DateTime(elem6, elem7, elem8, elem9, elem10, 0),
                    WarnLevel = elem11,
                    BatteryLevel = elem12,
                };

                list.Add(testLog);

                // Debug
                if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON == true      // Debug Mode
                    && DebugForm.isLoggingStopped == false)         // Debug Window Visble
                {
                    AlcoMainForm.s_instance.F_DebugShow();

                    string debugStr = "";

                    // Writes the decoded fields comma-separated for the debug window.
                    debugStr += testLog.TestNumber.ToString() + ", ";
                    debugStr += testLog.Density.ToString() + ", ";
                    debugStr += testLog.Temperature.ToString() + ", ";
                    debugStr += testLog.IsPassive.ToString() + ", ";
                    debugStr += testLog.Datetime.ToString() + ", ";
                    debugStr += testLog.WarnLevel.ToString() + ", ";
                    debugStr += testLog.BatteryLevel.ToString();

                    AlcoMainForm.s_instance.F_DebugAddData(debugStr, false);
                }
            }
            catch (Exception ex)
            {
                FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("SubConnSerial/DecodeResponse: " + ex.Message);
            }
        }

        /// <summary>
        /// Sets the combo captions from the current language table.
        /// </summary>
        internal void SetLanguage()
        {
            combo_Port.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_H220_COM_PORT));
            combo_Baudrate.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_H230_BAUDRATE));
        }

        /// <summary>
        /// Returns the text currently shown in the port combo.
        /// </summary>
        internal string Port
        {
            get
            {
                return combo_Port.F_GetText();
            }
        }

        /// <summary>
        /// Returns the selected baud rate. It returns 0 when nothing is selected or when the item
        /// is not a boxed int, because the cast exception is swallowed.
        /// </summary>
        internal int Baudrate
        {
            get
            {
                int baudrate = 0;

                var _item = combo_Baudrate.F_GetSelectedItem();

                try
                {
                    if (_item != null)
                    {
                        baudrate = (int)_item;
                    }
                }
                catch { }

                return baudrate;
            }
        }


        /// <summary>
        /// Refreshes on a left-button press, so the list that opens reflects the ports present at
        /// that moment.
        /// </summary>
        private void ComboPort_MouseDown(object sender, MouseEventArgs e)
        {
            if (!combo_Port.P_Enabled || e.Button != MouseButtons.Left)
            {
                return;
            }

            LoadPortList();
        }

        /// <summary>
        /// Replaces the port combo items with the port names the system currently reports; if there
        /// are none, the items are set to null.
        /// </summary>
        private void LoadPortList()
        {
            // Get available comport list
            string[] newPorts = SerialPort.GetPortNames();

            if (newPorts != null && newPorts.Length > 0)
            {
                // Sorting by alphabet
                Array.Sort(newPorts);
                // The second sort orders by length, so "COM9" comes before "COM10", which
                // alphabetical order alone would reverse.
                Array.Sort(newPorts, (x, y) => x.Length.CompareTo(y.Length));

                combo_Port.F_SetItemsAll(newPorts.ToArray());
            }
            else
            {
                combo_Port.F_SetItemsAll(null);
            }
        }

        /// <summary>
        /// Opens the shared port with the given settings and returns true only when it ends up
        /// open. If the port is already open on the same name, it returns false and changes
        /// nothing; if it is open on another name, that port is closed first. Errors such as an
        /// unknown or busy port are logged and return false.
        /// </summary>
        internal bool Connect(string _port, int _baudrate)
        {
            try
            {
                if (s_serialPortInstance.IsOpen)
                {
                    if (s_serialPortInstance.PortName == _port)
                    {
                        return false;
                    }
                    else
                    {
                        s_serialPortInstance.Close();
                    }
                }

                s_serialPortInstance.PortName = _port;
                s_serialPortInstance.BaudRate = _baudrate;

                // Sets a 16384-byte driver buffer. The threshold of 8 makes DataReceived fire only
                // once a whole packet's worth of bytes has arrived.
                s_serialPortInstance.ReadBufferSize = 16384;
                s_serialPortInstance.ReceivedBytesThreshold = 8;

                SubConnSerial.s_serialPortInstance.Open();

                if (s_serialPortInstance.IsOpen)
                {
                    // Sets the handshake state that both send methods require.
                    SerialState.s_HS_Connect = 1;

                    if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON == true)
                    {
                        AlcoMainForm.s_instance.F_DebugShow();
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("SubConnSerial/Connect: " + ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Closes the shared port. When called off the UI thread, it reruns itself there through
        /// Invoke, which blocks the caller until it finishes.
        /// </summary>
        internal void Reset()
        {
            if (InvokeRequired)
            {
                this.Invoke(new ResetCallback(Reset));
                return;
            }

            try
            {
                if (s_serialPortInstance.IsOpen)
                {
                    s_serialPortInstance.Close();
                }
            }
            catch (Exception ex)
            {
                FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("SubConnSerial/Reset: " + ex.Message);
            }
        }

        /// <summary>
        /// Builds a frame of two command bytes followed by _data and queues it for the worker.
        /// Example: _cmds {0x10, 0x20} with _data {0x01} gives {0x10, 0x20, 0x01}, which the debug
        /// window shows as "10h 20h 01h ". Nothing is queued unless the port is open and
        /// s_HS_Connect is 1; a _cmds shorter than 2 throws and is logged.
        /// </summary>
        internal void SendPacket(byte[] _cmds, byte[] _data, bool hasResponse = true)
        {
            if (!s_serialPortInstance.IsOpen)
            {
                return;
            }

            try
            {
                int length = 0;

                if (SerialState.s_HS_Connect != 1)
                {
                    return;
                }

                if (_data != null)
                {
                    length = _data.Length;
                }

                byte[] buffer = new byte[2 + length];

                if (length > 0)
                {
                    Array.Copy(_data, 0, buffer, 2, length);
                }

                buffer[0] = _cmds[0];
                buffer[1] = _cmds[1];

                #region DEBUG
                if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON == true && DebugForm.isLoggingStopped == false)
                {
                    AlcoMainForm.s_instance.F_DebugShow();

                    string debugStr = "";
                    for (int i = 0; i < buffer.Length; i++)
                    {
                        debugStr += (buffer[i]).ToString("X2") + "h ";
                    }

                    AlcoMainForm.s_instance.F_DebugAddData(debugStr, true);
                }
                #endregion

                lock (s_queueBufSend)
                {
                    s_queueBufSend.Enqueue(buffer);
                }

                // With hasResponse false the worker is not started, so the frame stays queued
                // until another call starts the worker.
                if (hasResponse)
                {
                    if (!_bgwDequeueWorker.IsBusy)
                    {
                        _bgwDequeueWorker.RunWorkerAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("SubConnSerial/SendPacketAsync: " + ex.Message);
            }
        }
        /// <summary>
        /// Works like SendPacket but with an 8-byte command header; any _data follows from offset
        /// 8, so a null _data yields exactly one 8-byte frame.
        /// </summary>
        internal void SendPacketNew(byte[] _cmds, byte[] _data, bool hasResponse = true)
        {
            if (!s_serialPortInstance.IsOpen)
            {
                return;
            }

            try
            {
                int length = 0;

                if (SerialState.s_HS_Connect != 1)
                {
                    return;
                }

                if (_data != null)
                {
                    length = _data.Length;
                }

                byte[] buffer = new byte[8 + length];

                if (length > 0)
                {
                    Array.Copy(_data, 0, buffer, 8, length);
                }

                buffer[0] = _cmds[0];
                buffer[1] = _cmds[1];
                buffer[2] = _cmds[2];
                buffer[3] = _cmds[3];
                buffer[4] = _cmds[4];
                buffer[5] = _cmds[5];
                buffer[6] = _cmds[6];
                buffer[7] = _cmds[7];

                #region DEBUG
                if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON == true && DebugForm.isLoggingStopped == false)
                {
                    AlcoMainForm.s_instance.F_DebugShow();

                    string debugStr = "";
                    for (int i = 0; i < buffer.Length; i++)
                    {
                        debugStr += (buffer[i]).ToString("X2") + "h ";
                    }

                    AlcoMainForm.s_instance.F_DebugAddData(debugStr, true);
                }
                #endregion

                lock (s_queueBufSend)
                {
                    s_queueBufSend.Enqueue(buffer);
                }

                if (hasResponse)
                {
                    if (!_bgwDequeueWorker.IsBusy)
                    {
                        _bgwDequeueWorker.RunWorkerAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("SubConnSerial/SendPacketAsync: " + ex.Message);
            }
        }
    }
}
