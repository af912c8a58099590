/*
 * Moves device frames between a serial port, or the TCP/IP and USB senders chosen on the connect
 * panel, and the shared state in SerialState. Raw reads go onto a receive queue and outgoing
 * frames onto a send queue; a single dequeue worker drains both, decoding each received frame in
 * F_CommandReceive and writing each queued frame out. Decoding updates SerialState and the panels
 * and often answers at once through F_SendPacket, so replies go back onto the same send queue.
 * Until an identity reply sets SerialState.s_HS_Connect, F_SendPacket drops every id except the
 * two pre-connect commands. While SerialState.s_Log_Write_f is set, frame checks are skipped and
 * raw bytes go to the event log decoder, with a separate worker watching for the log stream to
 * stop.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO.Ports;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace ZenvoTix
{
    internal class SerialManager
    {
        internal bool P_IsOpen => m_serial.IsOpen;

        /// <summary>
        /// Set to the newest instance by the constructor, so the static members and other classes
        /// reach the live manager through it.
        /// </summary>
        internal static SerialManager s_self = null;

        /// <summary>
        /// Both queues are static and hold byte arrays; every enqueue and dequeue locks the queue
        /// object itself, because the read, log and dequeue workers all touch them.
        /// </summary>
        internal static Queue s_QueBufReceive = new Queue();
        internal static Queue s_QueBufSend = new Queue();


        /// <summary>
        /// Calibration density taken from the two density bytes of the value reply, high byte
        /// first; m_density_H is derived from it as 1.95 times its value.
        /// </summary>
        private ushort m_density_L = 0;
        private ushort m_density_H = 0;
        private ushort m_density_temp = 0;

        /// <summary>
        /// Inclusive range, in m_density_L units, that the final calibration check must fall in to
        /// report OK; 500 passes, 551 fails.
        /// </summary>
        private const ushort DENSITY_LOW_LIMIT = 450;
        private const ushort DENSITY_HIGH_LIMIT = 550;

        /// <summary>
        /// The only packet ids F_SendPacket lets through while the handshake flag is still zero.
        /// </summary>
        private const byte PRE_CONNECT_CMD_1 = 0x40;
        private const byte PRE_CONNECT_CMD_2 = 0x46;
        /// <summary>
        /// Handled exactly like E_HS.COMMAND_TE_ID in the decoder.
        /// </summary>
        private const byte COMMAND_TE_ID_ALT = 0xBB;

        /// <summary>
        /// Set while a read is in progress so the receive worker and the log worker never read the
        /// port at the same time.
        /// </summary>
        private bool m_bSerialReceiving = false;
        private SerialPort m_serial = new SerialPort();
        internal BackgroundWorker m_bgW_deQ = new BackgroundWorker();
        /// <summary>
        /// Time of the last read taken in log mode; the log worker paces reads and detects the end
        /// of the log stream from it.
        /// </summary>
        private DateTime m_logReadTime = DateTime.Now.AddSeconds(-1);
        private BackgroundWorker m_bgwLogRead = new BackgroundWorker();

        private BackgroundWorker m_bgwSerialRead = new BackgroundWorker();

        C_EventLogDecoder m_eventDecoder = new C_EventLogDecoder();

        /// <summary>
        /// Wires the port events and workers together; the read and write timeouts are 2000 ms
        /// each.
        /// </summary>
        public SerialManager()
        {
            s_self = this;

            m_serial.WriteTimeout = m_serial.ReadTimeout = 2000;
            m_serial.DataReceived += M_serial_DataReceived2;
            // Mono never raises DataReceived; there a poll starts the same read when bytes are waiting.
            if (Type.GetType("Mono.Runtime") != null)
                new Thread(() => { while (true) { Thread.Sleep(50); try { if (m_serial.IsOpen && m_serial.BytesToRead > 0) M_serial_DataReceived2(null, null); } catch { } } }) { IsBackground = true }.Start();

            m_bgwLogRead.WorkerSupportsCancellation = m_bgW_deQ.WorkerSupportsCancellation = true;
            m_bgW_deQ.DoWork += M_bgW_deQ_DoWork;
            // A frame queued while the worker was finishing found it still busy; it runs again
            // for that frame once it is free.
            m_bgW_deQ.RunWorkerCompleted += (s, e) => { try { if (s_QueBufReceive.Count + s_QueBufSend.Count > 0 && !m_bgW_deQ.IsBusy) m_bgW_deQ.RunWorkerAsync(); } catch { } };
            m_bgwLogRead.DoWork += M_bgwLogRead_DoWork;

            m_bgwSerialRead.WorkerSupportsCancellation = true;
            m_bgwSerialRead.DoWork += M_bgwSerialRead_DoWork;
        }

        /// <summary>
        /// Opening the port that is already open at the same baud rate is a no-op, so the handshake
        /// is not reset; any other call closes the old port first and clears the handshake and
        /// log-delete flags before opening. Errors, such as a missing port, are only logged and
        /// leave the port closed.
        /// </summary>
        internal void F_StartReceiveSerial(string _portName, int _nBaudRate)
        {
            try
            {
                if (m_serial.IsOpen)
                {
                    if (m_serial.PortName == _portName && m_serial.BaudRate == _nBaudRate)
                        return;
                    m_serial.Close();
                }

                // With the handshake cleared, F_SendPacket drops all but the pre-connect commands
                // until the device identifies itself again.
                SerialState.s_HS_Connect = 0x0;
                SerialState.s_Log_Delete_action_f = false;

                m_serial.PortName = _portName;
                m_serial.BaudRate = _nBaudRate;
                m_serial.Open();
            }
            catch (Exception ex)
            {
                FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("SerialManager/F_StartReceiveSerial: " + ex.Message);
            }
        }

        internal void F_StopReceiveSerial()
        {
            try
            {
                if (m_serial.IsOpen)
                {
                    m_serial.Close();
                }
            }
            catch (Exception ex)
            {
                FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("SerialManager/F_StopReceiveSerial: " + ex.Message);

            }
        }

        /// <summary>
        /// Queues the finished frame and starts the dequeue worker if it is idle; if the worker is
        /// busy it picks the frame up on its next pass or is restarted by RunWorkerCompleted.
        /// Exceptions are swallowed.
        /// </summary>
        private void F_SendSerialData(byte[] _bufData)
        {
            try
            {

                lock (s_QueBufSend)

                {
                    s_QueBufSend.Enqueue(_bufData);
                }

                if (!m_bgW_deQ.IsBusy)
                    m_bgW_deQ.RunWorkerAsync();

            }
            catch
            {
            }
        }

        /// <summary>
        /// Port event handler; it hands the read to a background worker so the event thread is
        /// never blocked by the 150 ms settle wait in the read.
        /// </summary>
        private void M_serial_DataReceived2(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                if (!m_bgwSerialRead.IsBusy)
                    m_bgwSerialRead.RunWorkerAsync();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Keeps reading while bytes remain waiting, so data that arrived during one read is taken
        /// without waiting for another event; it stops when the port closes or another reader holds
        /// the flag.
        /// </summary>
        private void M_bgwSerialRead_DoWork(object sender, DoWorkEventArgs e)
        {
            do
            {
                M_serial_DataReceived(null, null);
            }
            while (m_serial.IsOpen && m_serial.BytesToRead > 0 && !m_bSerialReceiving);
        }

        private void M_serial_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // Only one read may run at a time because both the receive worker and the log
            // worker call this method; the flag is tested and set under a lock.
            lock (m_serial)
            {
                if (m_bSerialReceiving == true)// 중복수신 되면 빠져나가기
                    return;

                m_bSerialReceiving = true;
            }

            try
            {

                // In log mode each read stamps m_logReadTime and makes sure the log watcher is
                // running, since the device may stream log data without further events.
                if (SerialState.s_Log_Write_f == true)
                {
                    m_logReadTime = DateTime.Now;

                    try
                    {
                        if (!m_bgwLogRead.IsBusy)
                            m_bgwLogRead.RunWorkerAsync();
                    }
                    catch { }
                }

                // Waits 150 ms once for the rest of a burst, then takes the count of waiting
                // bytes; if none are waiting nCnt stays 0 and the read ends. The loop body runs
                // only once.
                int nCnt = 0;

                for (int i = 0; i < 1; ++i)
                {
                    Thread.Sleep(150);
                    if (nCnt == m_serial.BytesToRead)
                        break;
                    nCnt = m_serial.BytesToRead;
                }

                // This return is inside the try, so the finally still clears the receiving flag.
                if (nCnt <= 0)
                    return;

                byte[] bufTemp = new byte[nCnt];
                m_serial.Read(bufTemp, 0, nCnt);
                // Anything arriving after the count was taken stays buffered for the next read.

                lock (s_QueBufReceive)
                {
                    s_QueBufReceive.Enqueue(bufTemp);
                }

                // The raw read may hold part of a frame or several frames; splitting is left to
                // F_CommandReceive.
                if (!m_bgW_deQ.IsBusy)
                    m_bgW_deQ.RunWorkerAsync();


            }
            catch (Exception ex)
            {
                FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("SerialManager/m_serial_DataReceived: " + ex.Message);
            }
            finally
            {
                // Cleared on every exit path, including errors and the empty-read return, so a
                // failed read never blocks later ones.
                m_bSerialReceiving = false;
            }
        }

        /// <summary>
        /// Runs only while log mode is on, polling every 50 ms. Waiting bytes are read once 150 ms
        /// have passed since the last read; when nothing arrives for 2 seconds, log mode ends, the
        /// log file is closed, a timeout message is shown and the read-log button is enabled again.
        /// </summary>
        private void M_bgwLogRead_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                while (SerialState.s_Log_Write_f)
                {
                    Thread.Sleep(50);

                    if (m_serial.BytesToRead > 0)
                    {
                        if (m_logReadTime.AddMilliseconds(150) < DateTime.Now)
                        {
                            M_serial_DataReceived(null, null);
                        }
                    }
                    else
                    {
                        if (m_logReadTime.AddSeconds(2) < DateTime.Now)
                        {
                            // Clearing the flag ends this loop and returns the decoder to normal
                            // frame handling.
                            SerialState.s_Log_Write_f = false;
                            if (SerialState.s_log_file != null)
                            {
                                SerialState.s_log_file.Close();
                                SerialState.s_log_file = null;
                            }
                            new FenvoniaCommon.BaseForms.BaseMessageForm(FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U520_LOG_READ_TIME_OUT)).ShowDialog();
                            Panels.MenuIcon16_EventLog.s_self.F_EnableReadLogButton(true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("SerialManager/m_bgwLogRead_DoWork: " + ex.Message);
            }
        }

        /// <summary>
        /// Each pass takes at most one received frame and at most one outgoing frame, decodes the
        /// first and sends the second over the current connection type. Decoding happens before
        /// sending, so a reply queued during decoding can go out in the same pass. The loop ends
        /// once a pass finds both queues empty.
        /// </summary>
        private void M_bgW_deQ_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                bool bReceiveEmpty, bSendEmpty;
                byte[] bufTemp;
                // Local to each run and started 500 ms in the past so the first serial write of a
                // run is not delayed.
                DateTime m_sendTime = DateTime.Now.AddMilliseconds(-500);

                while (!m_bgW_deQ.CancellationPending)
                {
                    bufTemp = null;

                    lock (s_QueBufReceive)
                    {
                        // bReceiveEmpty is true when a frame was taken, not when the queue was
                        // empty; the same holds for bSendEmpty below.
                        if ((bReceiveEmpty = (s_QueBufReceive.Count > 0)))
                        {
                            bufTemp = (byte[])s_QueBufReceive.Dequeue();
                        }
                    }

                    // Called with null when nothing was taken; the decoder returns at once in that
                    // case.
                    F_CommandReceive(bufTemp);

                    bufTemp = null;
                    lock (s_QueBufSend)
                    {
                        if ((bSendEmpty = (s_QueBufSend.Count > 0)))
                        {
                            bufTemp = (byte[])s_QueBufSend.Dequeue();
                        }
                    }

                    if (Panels.PanelConnect.s_curConnType == FenvoniaCommon.EN_CONN_TYPE.SERIAL)
                    {
                        if (m_serial.IsOpen && bufTemp != null)
                        {
                            // Paces serial writes: while less than 300 ms have passed since the
                            // last write, it sleeps 100 ms, up to three times, so writes are
                            // spaced by roughly 300 ms at most.
                            for (int i = 0; i < 3; i++)
                            {
                                if (m_sendTime.AddMilliseconds(300) > DateTime.Now)
                                {
                                    Thread.Sleep(100);
                                }
                            }
                            m_serial.Write(bufTemp, 0, bufTemp.Length);
                            m_sendTime = DateTime.Now;
                        }
                    }
                    else if (Panels.PanelConnect.s_curConnType == FenvoniaCommon.EN_CONN_TYPE.TCP_IP)
                    {
                        // TCP/IP and USB frames are handed to the panel senders without pacing;
                        // with any other connection type the dequeued frame is dropped.
                        if (bufTemp != null)
                            Panels.SubConn_TCP_IP.s_self.F_TCP_SendData(bufTemp);
                    }
                    else if (Panels.PanelConnect.s_curConnType == FenvoniaCommon.EN_CONN_TYPE.USB)
                    {
                        if (bufTemp != null)
                            Panels.SubConn_USB.s_self.F_USB_SendData(bufTemp);
                    }

                    // Stops only after a pass in which neither queue had anything;
                    // RunWorkerCompleted restarts the worker for frames queued afterwards.
                    if (!bReceiveEmpty && !bSendEmpty)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("SerialManager/m_bgW_deQ_DoWork: " + ex.Message);
            }

        }

        /// <summary>
        /// Builds the frame [start, id, size, payload, CRC high, CRC low] and queues it. For a
        /// 2-byte payload the frame is 7 bytes and the CRC covers the first 5 bytes.
        /// </summary>
        internal void F_SendPacket(byte _id, byte _size, byte[] _data)
        {
            try
            {
                // Before the handshake only the pre-connect ids pass; other packets are dropped
                // silently.
                if (SerialState.s_HS_Connect == 0x00 && _id != PRE_CONNECT_CMD_1 && _id != PRE_CONNECT_CMD_2)
                    return;

                if (_size < 0)
                    return;

                byte[] bufTemp = new byte[(5 + _size)];

                // The payload is copied only when _data holds at least _size bytes; otherwise the
                // payload bytes stay zero but the frame is still sent with that size.
                if (_size > 0 && _data != null && _data.Length >= _size)
                {
                    Array.Copy(_data, 0, bufTemp, 3, _size);
                }

                bufTemp[0] = (byte)E_HS.COMMAND_START;
                bufTemp[1] = _id;
                bufTemp[2] = _size;

                // The CRC covers the three header bytes and the payload, that is size + 3 bytes,
                // and is stored high byte first.
                uint nCRC16 = FenvoniaCommon._DEF_CRC.CRC16(bufTemp, (bufTemp[2] + 3));

                bufTemp[3 + _size] = (byte)(nCRC16 >> 8);
                bufTemp[4 + _size] = (byte)(nCRC16 & 0xFF);


                // Debug mode shows the outgoing frame as space-separated hex bytes; the true flag
                // passed along marks it as sent.
                if (FenvoniaCommon._DEF_VERSION.DEBUG_PACKET_POPUP_ON && !DebugForm.isLoggingStopped)
                {
                    string str = "";
                    for (int i = 0; i < bufTemp.Length; i++)
                        str = str + bufTemp[i].ToString("X2") + " ";
                    AlcoMainForm.s_instance.F_DebugAddData(str, true);
                }
                    

                F_SendSerialData(bufTemp);
            }
            catch (Exception ex)
            {
                FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("SerialManager/F_SendPacket: " + ex.Message);
            }
        }

        /// <summary>
        /// Decodes one frame into SerialState and the panels, answering some commands at once
        /// through F_SendPacket. In log mode the bytes are not checked as frames but handed one by
        /// one to the event log decoder. Exceptions are logged and the frame is dropped.
        /// </summary>
        private void F_CommandReceive(byte[] _bufReceive)
        {
            try
            {
                if (_bufReceive == null)
                    return;

                // Replies that came in one read are decoded one frame at a time.
                if (!SerialState.s_Log_Write_f && _bufReceive.Length >= 5 && _bufReceive.Length > _bufReceive[2] + 5 && _bufReceive[_bufReceive[2] + 5] == (byte)E_HS.COMMAND_START)
                {
                    // Example: two frames with 2-byte payloads read together give 14 bytes; byte 2
                    // is 2, so the first frame ends at 7, byte 7 is the start byte, and bytes 0 to
                    // 6 and 7 to 13 are decoded in turn. The tail is split again the same way if
                    // it holds more frames.
                    F_CommandReceive(_bufReceive.Take(_bufReceive[2] + 5).ToArray());
                    F_CommandReceive(_bufReceive.Skip(_bufReceive[2] + 5).ToArray());
                    return;
                }

                // Same hex dump as for sent frames, flagged as received.
                if (FenvoniaCommon._DEF_VERSION.DEBUG_PACKET_POPUP_ON && !DebugForm.isLoggingStopped)
                {
                    String str = "";
                    for (int i = 0; i < _bufReceive.Length; i++)
                        str = str + _bufReceive[i].ToString("X2") + " ";

                    AlcoMainForm.s_instance.F_DebugAddData(str, false);
                }

                byte nDataLen = 0;

                if (!SerialState.s_Log_Write_f)/// WRITE LOG 동작때에는 넘어오는 데이터가 불규칙적이라 체크 하지 않음 
                {
                    if (_bufReceive.Length < 5)
                        return;

                    nDataLen = _bufReceive[2];

                    // A packet needs 3 header bytes, the payload and 2 CRC bytes, so a payload
                    // length of 10 requires at least 15 bytes; extra bytes that start no frame
                    // are ignored.
                    if (_bufReceive.Length < (nDataLen + 5))
                        return;
                }

                // In log mode this byte count drives the decoder loops below, one call per
                // received byte.
                SerialState.s_packet_cnt = (ushort)_bufReceive.Length;

                bool bError = false;
                object obj = null;
                string str1 = string.Empty;

                // Frames not beginning with the start byte are ignored outside log mode.
                if (_bufReceive[0] == (byte)E_HS.COMMAND_START && !SerialState.s_Log_Write_f)
                {
                    // A failed CRC sets bError, which nothing later in this method reads.
                    if (FenvoniaCommon._DEF_CRC.CRC16_Check(_bufReceive, nDataLen))
                    {
                        switch (_bufReceive[1])
                        {
                            /////////1st Command
                            case (byte)E_HS.COMMAND_FIRST:
                                // A status frame whose payload size differs from CMD_STATUS_T is
                                // ignored and gets no reply.
                                if (Marshal.SizeOf(typeof(CMD_STATUS_T)) != nDataLen)
                                    break;

                                obj = SerialState.F_ByteToStructure(_bufReceive, 3, typeof(CMD_STATUS_T), nDataLen);
                                if (obj != null)
                                    SerialState.s_cmd_status_t = (CMD_STATUS_T)obj;

                                // The reply carries the PC clock, with the year stored in one byte
                                // as an offset from 2000, and clears its status, error, approval
                                // and power fields.
                                DateTime time = DateTime.Now;
                                SerialState.s_res_status_t.working_status = 0x00;
                                SerialState.s_res_status_t.error = 0x00;
                                SerialState.s_res_status_t.year = (byte)(time.Year - 2000);
                                SerialState.s_res_status_t.month = (byte)time.Month;
                                SerialState.s_res_status_t.day = (byte)time.Day;
                                SerialState.s_res_status_t.hour = (byte)time.Hour;
                                SerialState.s_res_status_t.minute = (byte)time.Minute;
                                SerialState.s_res_status_t.second = (byte)time.Second;
                                SerialState.s_res_status_t.start_without_approved = 0x0;
								SerialState.s_res_status_t.no_power = 0x0;

                                SerialState.F_fn_Cal_Status();


								// Moves calibration from its first step to the second, and from
								// the third to the fourth, once the device reports working_status
								// 1.
								if (SerialState.s_Cal_State == 1 && SerialState.s_cmd_status_t.working_status == 1)
                                    SerialState.s_Cal_State = 2;
                                if (SerialState.s_Cal_State == 3 && SerialState.s_cmd_status_t.working_status == 1)
                                    SerialState.s_Cal_State = 4;

                                // Replies with COMMAND_21 carrying the filled response structure.
                                byte[] bufCmd = SerialState.F_StructureToByte(SerialState.s_res_status_t);
                                if (bufCmd != null)
                                    F_SendPacket((byte)E_HS.COMMAND_21, (byte)(bufCmd.Length), bufCmd);

                                break;

                            /////////2nd Command
                            case (byte)E_HS.COMMAND_22:

                                // Unlike the status frame, the payload size is not compared with
                                // the structure before conversion.
                                obj = SerialState.F_ByteToStructure(_bufReceive, 3, typeof(CMD_VALUE_T), nDataLen);
                                if (obj != null)
                                    SerialState.s_cmd_value_t = (CMD_VALUE_T)obj;

                                // Example: density bytes 0x01 and 0xF4 give 500, so m_density_H
                                // becomes 975.
                                m_density_L = (ushort)(SerialState.s_cmd_value_t.density_1 << 8 | SerialState.s_cmd_value_t.density_2);
                                m_density_H = (ushort)(m_density_L * 1.95f);

                                // Adds 2 to the use count before it is tested, so a count of 1
                                // becomes 3 and takes the final check branch.
                                if (SerialState.s_Calibration_Check_f == true)
                                    SerialState.s_cmd_value_t.use_count_2 += 2;

                                if (SerialState.s_cmd_value_t.use_count_2 == 1)
                                {
                                    SerialState.s_Cal_State = 1;

                                    // m_density_H is 1.95 times m_density_L truncated, which for
                                    // values of 40 and up stays inside 1.8 to 2.5 times; for 40, H
                                    // is 78 against limits 72 and 100. s_message_f is only set
                                    // when it is still 0, so the first result of a run is kept.
                                    if (m_density_L < 40 || m_density_H > (m_density_L * 2.5) || m_density_H < (m_density_L * 1.8))
                                    {
                                        SerialState.s_str_Cal_First = FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_M100_FAIL);
                                        if (SerialState.s_message_f == 0)
                                            SerialState.s_message_f = 2;
                                    }
                                    else
                                    {
                                        SerialState.s_str_Cal_First = FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_D310_OK);
                                    }
                                }
                                else if (SerialState.s_cmd_value_t.use_count_2 == 2)
                                {
                                    SerialState.s_Cal_State = 3;

                                    if (m_density_L < 40 || m_density_H > (m_density_L * 2.5) || m_density_H < (m_density_L * 1.8))
                                    {
                                        SerialState.s_str_Cal_Second = FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_M100_FAIL);
                                        if (SerialState.s_message_f == 0)
                                            SerialState.s_message_f = 2;
                                    }
                                    else
                                    {
                                        SerialState.s_str_Cal_Second = FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_D310_OK);
                                    }
                                }
                                else
                                {
                                    SerialState.s_Cal_State = 5;

                                    // Example for m_density_L = 500: m_density_temp is 50 by
                                    // integer division, shown as 0.05 in GLP, 0.5 in g/dL, 0.25 in
                                    // g/L and 0.5 in BPM; an unknown unit shows 500 / 1000 as
                                    // 0.50.
                                    m_density_temp = (ushort)(m_density_L / 10);

                                    byte unit_sel = SerialState.s_Te_Option_t.test_unit;
                                    switch (unit_sel)
                                    {
                                        case ZenvoTix.TE_OPTION_T.UNIT_GLP:
                                            str1= ((float)(m_density_temp / 1000.0f)).ToString("0.00");
                                            break;
                                        case ZenvoTix.TE_OPTION_T.UNIT_gdL:
                                            str1= ((float)(m_density_temp / 100.0f)).ToString("0.0");
                                            break;
                                        case ZenvoTix.TE_OPTION_T.UNIT_gL:
                                            str1 = ((float)(m_density_temp / 200.0f)).ToString("0.00");//보정계수200
                                            break;
                                        case ZenvoTix.TE_OPTION_T.UNIT_BPM:
                                            str1 = ((float)(m_density_temp / 100.0f)).ToString("0.0");
                                            break;
                                        default:
                                            str1 = ((float)(m_density_L / 1000.0f)).ToString("0.00");
                                            break;
                                    }

                                    // On failure the shown text is replaced by the raw density
                                    // value, for example "600 : FAIL".
                                    if (m_density_L >= DENSITY_LOW_LIMIT && m_density_L <= DENSITY_HIGH_LIMIT)
                                    {
                                        SerialState.s_str_Cal_Check = str1 + " : OK";
                                        if (SerialState.s_message_f == 0)
                                            SerialState.s_message_f = 1;
                                    }
                                    else
                                    {
                                        str1 = m_density_L.ToString();
                                        SerialState.s_str_Cal_Check = str1 + " : FAIL";
                                        if (SerialState.s_message_f == 0)
                                            SerialState.s_message_f = 2;
                                    }
                                }

                                // The message is raised only when a result flag was set, but the
                                // calibration status display is refreshed on every value frame.
                                if (SerialState.s_message_f != 0)
                                    Panels.MenuIcon13_Calibration.s_self.F_Cal_Message();

                                Panels.MenuIcon13_Calibration.s_self.F_Display_CAL_STATUS(false);

                                // Echoes the value structure back under the same command id,
                                // including the use count changed above.
                                byte[] bufTest = SerialState.F_StructureToByte(SerialState.s_cmd_value_t);
                                if (bufTest != null)
                                    F_SendPacket((byte)E_HS.COMMAND_22, (byte)(bufTest.Length), bufTest);

                                break;

                            /////////3rd Command
                            case (byte)E_HS.COMMAND_TE_ID:
                            case COMMAND_TE_ID_ALT:

                                obj = SerialState.F_ByteToStructure(_bufReceive, 3, typeof(TE_ID_T), nDataLen);
                                if (obj != null)
                                    SerialState.s_Te_ID_t = (TE_ID_T)obj;

                                // Runs only during the handshake. A part type of 0 gets the
                                // application's own part type written back; a different non-zero
                                // type opens the reset-software panel and ends here without
                                // updating the identity display.
                                if (SerialState.s_HS_Connect == 0x00)
                                {
                                    if (SerialState.s_Te_ID_t.Part_type_f == 0x00)///연결 초기에 단말 타입이 0일때, defferent 백앱 타입 write
                                    {
                                        SerialState.s_Te_ID_t.Part_type_f = FenvoniaCommon._DEF_VERSION.PART_TYPE;
                                        bufCmd = SerialState.F_StructureToByte(SerialState.s_Te_ID_t);
                                        if (bufCmd != null)
                                            F_SendPacket((byte)E_HS.COMMAND_CONFIG_WRITE, (byte)bufCmd.Length, bufCmd);//HS에 PartType 값 셋팅
                                    }
                                    else
                                    {
                                        if (SerialState.s_Te_ID_t.Part_type_f != FenvoniaCommon._DEF_VERSION.PART_TYPE)
                                        {
                                            SerialState.s_dlg_enum = DLG_ENUM.DLG_SOFTWARE_CHANGE_ENUM;
                                            AlcoMainForm.s_instance.ShowPanelOnTop(EN_KEY_MENU._MENU_04_RESET_SOFTWARE, true);
                                            // The handshake flag is still set here, so
                                            // F_SendPacket accepts further commands even though
                                            // the part types differ.
                                            SerialState.s_HS_Connect = 0x01;
                                            break;
                                        }
                                        //PartType 일치
                                        SerialState.s_bUpdate_TE_ID = true;
                                    }

                                    // Only the PART_NBPM part type selects the first main dialog;
                                    // every other part type selects the second.
                                    if (SerialState.s_Te_ID_t.Part_type_f == ((byte)TE_ID_T.PART_NBPM))
                                    {
                                        SerialState.s_dlg_enum = DLG_ENUM.DLG_MAIN_PART1_ENUM;
                                    }
                                    else
                                    {
                                        SerialState.s_dlg_enum = DLG_ENUM.DLG_MAIN_PART2_ENUM;
                                    }

                                    // From here on F_SendPacket stops dropping commands other than
                                    // the pre-connect ones.
                                    SerialState.s_HS_Connect = 0x01;//일치되서 화면 띄워줄때 1 setting 해줘야만 send_packet이 작동...
                                }

                                // The identity display is refreshed only when the flag was set;
                                // the flag is consumed so each update is shown once.
                                if (!SerialState.s_bUpdate_TE_ID)
                                    break;

                                SerialState.s_bUpdate_TE_ID = false;
                                Panels.BasicInfoPanel.s_self.F_Display_TE_ID_PART_SN();
                                break;

                            /////////4th Command
                            case (byte)E_HS.COMMAND_TE_INFO:
                                // A payload of the exact structure size is converted whole; any
                                // other size is copied partially by SerialState.
                                if (Marshal.SizeOf(typeof(TE_INFO_T)) == nDataLen)
                                {
                                    obj = SerialState.F_ByteToStructure(_bufReceive, 3, typeof(TE_INFO_T), nDataLen);
                                    if (obj != null)
                                        SerialState.s_Te_Info_t = (TE_INFO_T)obj;
                                }
                                else
                                {
                                    SerialState.F_Copy_TE_INFO_T(_bufReceive, 3, nDataLen);
                                }

                                Panels.BasicInfoPanel.s_self.F_Display_TE_INFO_FW_VER();

                                // A reply to a live check only consumes that flag; otherwise the
                                // reply marks the firmware version as checked.
                                if (SerialState.s_DUT_Live_Check_f)
                                {
                                    SerialState.s_DUT_Live_Check_f = false;
                                    break;
                                }

                                if (SerialState.s_FW_Version_Check_f)
                                    break;

                                SerialState.s_FW_Version_Check_f = true;

                                break;

                            /////////6th Command
                            case (byte)E_HS.COMMAND_OPTION_READ:

                                obj = SerialState.F_ByteToStructure(_bufReceive, 3, typeof(TE_OPTION_T), nDataLen);
                                if (obj != null)
                                    SerialState.s_Te_Option_t = (TE_OPTION_T)obj;

                                // s_nWaitingSettings counts settings replies only once a wait has
                                // been started, that is while it is non-zero; the same rule holds
                                // in the next three cases.
                                if (AlcoMainForm.s_nWaitingSettings == 0)
                                    break;

                                AlcoMainForm.s_nWaitingSettings++;

                                break;
                            /////////5th Command
                            case (byte)E_HS.COMMAND_PACKET:

                                obj = SerialState.F_ByteToStructure(_bufReceive, 3, typeof(TE_CONFIG_DATA_T), nDataLen);
                                if (obj != null)
                                    SerialState.s_Te_Config_Data_t = (TE_CONFIG_DATA_T)obj;

                                if (AlcoMainForm.s_nWaitingSettings == 0)
                                    break;

                                AlcoMainForm.s_nWaitingSettings++;

                                break;
                            /////////7th Command
                            case (byte)E_HS.COMMAND_SERVICE_WRITE:

                                obj = SerialState.F_ByteToStructure(_bufReceive, 3, typeof(TE_SERVICE_T), nDataLen);
                                if (obj != null)
                                    SerialState.s_Te_Service_t = (TE_SERVICE_T)obj;

                                Panels.BasicInfoPanel.s_self.F_Display_TE_SERVICE();

                                if (AlcoMainForm.s_nWaitingSettings == 0)
                                    break;

                                AlcoMainForm.s_nWaitingSettings++;
                                break;
                            case (byte)E_HS.COMMAND_G_SENSOR_READ:

                                obj = SerialState.F_ByteToStructure(_bufReceive, 3, typeof(G_SENSOR_T), nDataLen);
                                if (obj != null)
                                    SerialState.s_Te_G_Sensor_t = (G_SENSOR_T)obj;

                                if (AlcoMainForm.s_nWaitingSettings == 0)
                                    break;

                                AlcoMainForm.s_nWaitingSettings++;

                                break;

                            case (byte)E_HS.COMMAND_DIAG_READ:
                                // Set before conversion so the flag shows a diagnosis reply
                                // arrived even if the structure could not be read.
                                SerialState.s_diag_receive_f = true;

                                obj = SerialState.F_ByteToStructure(_bufReceive, 3, typeof(DIAGNOSIS_READ_T), nDataLen);
                                if (obj != null)
                                    SerialState.s_Diagnosis_Read_t = (DIAGNOSIS_READ_T)obj;

                                // The display is given the part type from the last identity reply.
                                Panels.MenuIcon12_Diagnostic.s_self.F_DisplayDiagnostic(SerialState.s_Te_ID_t.Part_type_f);
                                break;
                        }
                    }
                    else
                    {
                        bError = true;
                    }
                }
                else if (SerialState.s_Log_Write_f == true)
                {
                    // Data_Sel chooses the decoder: 0 for raw log data, 1 for headers, 2 for
                    // events. The same buffer is passed on each call while s_receive_tail counts
                    // up from 0, once per received byte.
                    if (SerialState.s_Te_Log_Read_t.Data_Sel == 0)
                    {
                        SerialState.s_receive_tail = 0;

                        while (SerialState.s_packet_cnt > 0)
                        {
                            m_eventDecoder.F_HS_Log(_bufReceive);

                            SerialState.s_packet_cnt--;
                            SerialState.s_receive_tail++;
                        }
                    }
                    else if (SerialState.s_Te_Log_Read_t.Data_Sel == 1)
                    {
                        SerialState.s_receive_tail = 0;

                        while (SerialState.s_packet_cnt > 0)
                        {
                            m_eventDecoder.F_Header_Decoder(_bufReceive);
                            SerialState.s_packet_cnt--;
                            SerialState.s_receive_tail++;
                        }
                    }
                    else if (SerialState.s_Te_Log_Read_t.Data_Sel == 2)
                    {
                        SerialState.s_receive_tail = 0;

                        while (SerialState.s_packet_cnt > 0)
                        {
                            m_eventDecoder.F_Event_Decoder(_bufReceive);
                            SerialState.s_packet_cnt--;
                            SerialState.s_receive_tail++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("SerialManager/DecodeResponse: " + ex.Message);
            }
        }

    }
}
