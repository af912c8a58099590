/*
 * Talks to a serial-connected tester. Connect opens the port, and GetBasicInformation reads the
 * calibration date and test count through blocking request/reply exchanges. The GetTestLogs
 * overloads queue a range command for a background queue worker. That worker shares sendQueue and
 * receiveQueue with the serial DataReceived handler and the simulation worker: it decodes each
 * 8-byte record into a TestLog raised through ReceivedTestLog, then writes at most one pending
 * command per pass. It stops after about half a second without new records, on Cancel or on an I/O
 * error, and then raises CompletedTestLog. Firmware version and serial number are never requested
 * separately; they are cached while the calibration-date reply is decoded.
 */
using FenvoniaCommon;
using FenvoniaCommon.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Windows.Devices.Bluetooth;
using System.IO.Ports;
using System.Threading;

namespace ZenvoTix.Devices
{
  /// <summary>
  /// Each instance owns at most one SerialPort at a time; Disconnect drops it to null, so the next
  /// Connect builds a fresh one from its own arguments.
  /// </summary>
  internal class AF100X : Device
  {
    internal const string productName = "AF-100X";

    internal enum EN_SM : byte { Normal = 0, Passive = 3 } // test-mode keys of S_DIC_SAMPLING_MODE_50AD

    /// <summary>
    /// Every test-log record is exactly this many bytes; the same value is the DataReceived
    /// threshold and the read size used by the callback and the queue worker.
    /// </summary>
    private const int testLogResponseLength = 8;

    /// <summary>
    /// Size of the calibration-date reply: DecodeCalibrationDatePacket takes the date from bytes
    /// 0–3, the firmware digits from 10–13 and the serial number from 14–21.
    /// </summary>
    private const int calibrationDateResponseLength = 22;

    /// <summary>
    /// 해당 디바이스와 연결을 담당하는 핸들 지시자. SerialPort를 기본 datatype으로 사용.
    /// </summary>
    private SerialPort serialPort;

    /// <summary>
    /// 데이터 수신 동작에 대한 재진입을 방지하는 flag
    /// </summary>
    private bool isReceivingData = false;

    /// <summary>
    /// 시뮬레이션 모드 용 worker
    /// </summary>
    private BackgroundWorker simWorker;

    /// <summary>
    /// 시리얼 통신 연결 시 수신된 port 명을 저장
    /// </summary>
    private string portName = string.Empty;

    /// <summary>
    /// 시리얼 통신 연결 시 수신된 baud rate를 저장
    /// </summary>
    private int baudRate = -1;

    /// <summary>
    /// 현재 연결된 테스터로부터 수신한 펌웨어 버전
    /// </summary>
    private string currentDeviceFirmwareVersion = string.Empty;

    /// <summary>
    /// 현재 연결된 테스터로부터 수신한 시리얼넘버
    /// </summary>
    private string currentDeviceSerialNumber = string.Empty;

    /// <summary>
    /// AF-100X 조작을 위한 생성자
    /// </summary>
    /// <param name="p_isSimulation">시뮬레이션 여부 - 개발 목적으로 사용됨</param>
    internal AF100X(bool p_isSimulation = false)
    {
      this.isUseLogin = false;

      this.commInterface = CommInterface.SERIAL;
      this.commStatus = CommStatus.DISCONNECTED;

      this.numTotalTestLogs = 0;

      // GetBasicInformation walks these entries by index and overwrites each null with what it
      // reads; the firmware and serial entries only copy the cached fields, so they stay empty
      // until a calibration-date reply has been decoded.
      this.supportedBasicInfoTypes = new Dictionary<string[], object>
      {
        { _DEF_LANG.ID_J090_CALIBRATION_DATE,        null },
        { _DEF_LANG.ID_J101_TOTAL_TESTS_AFTER_CALIBRATION, null },
        { _DEF_LANG.ID_J051_SERIAL_NUMBER,           null },
        { _DEF_LANG.ID_J050_DEVICE_FIRMWARE_VERSION, null },
      };

      this.supportedTestLogTypes = new List<string[]>
      {
        _DEF_LANG.ID_U410_TEST_NUMBER, // sequence ID
        _DEF_LANG.ID_U431_TEST_DATE, // test date
        _DEF_LANG.ID_U433_TEST_TIME, // test time
        _DEF_LANG.ID_U440_TEST_MODE, // passive or active test
        _DEF_LANG.ID_U420_RESULT, // alcohol detect result
        _DEF_LANG.ID_U425_DENSITY, // reading density of breath
        _DEF_LANG.ID_U750_ALARM_LIMIT, // warn level of alarm
        _DEF_LANG.ID_U760_TEMPERATURE, // device temperature during test logging
        _DEF_LANG.ID_U740_BATTERY_LEVEL, // battery level after testing
      };

      // queueWorker comes from the base class; cancellation must be enabled because Cancel calls
      // CancelAsync, which throws InvalidOperationException otherwise.
      this.queueWorker.WorkerSupportsCancellation = true;
      this.queueWorker.DoWork += QueueWorker_DoWork;

      // simWorker exists only in simulation mode, and the GetTestLogs overloads touch it only when
      // isSimulation is true.
      if (p_isSimulation)
      {
        this.simWorker = new BackgroundWorker();
        this.simWorker.DoWork += SimWorker_DoWork;
      }

      this.isSimulation = p_isSimulation;
    }


    internal override string ProductName
    {
      get { return AF100X.productName; }
    }

    internal override string PortName
    {
      get { return this.portName; }
    }

    internal override int BaudRate
    {
      get { return this.baudRate; }
    }

    internal override CommInterface CommInterface
    {
      get { return this.commInterface; }
    }

    internal override CommStatus CommStatus
    {
      get { return this.commStatus; }
    }

    internal override int NumTotalTestLogs
    {
      get { return this.numTotalTestLogs; }
    }

    #region Connection

    internal override bool Connect() { return false; }

    internal override bool Connect(BluetoothLEDevice p_bleDevice) { return false; }

    internal override bool Connect(string p_portName, int p_baudRate)
    {
      // Simulation opens no port and just reports connected.
      if (this.isSimulation)
      {
        this.commStatus = CommStatus.CONNECTED;
        if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON)
        {
          AlcoMainForm.s_instance.F_DebugShow();
        }
        return true;
      }

      try
      {
        // An existing port object is reused as is, so p_portName and p_baudRate only take effect,
        // and are only recorded, when no port exists yet.
        if (this.serialPort == null)
        {
          this.serialPort = new SerialPort(p_portName, p_baudRate)
          {
            ReadBufferSize = 16384,

            WriteTimeout = 1000,
            ReadTimeout = 2000,
          };
          // With the threshold at 8, DataReceived is raised once a full log record can be waiting
          // rather than on every byte.
          if (Type.GetType("Mono.Runtime") == null) // Mono's SerialPort does not implement it
            this.serialPort.ReceivedBytesThreshold = testLogResponseLength;

          this.portName = p_portName;
          this.baudRate = p_baudRate;
        }

        // Closing first lets a repeated Connect reopen an already open port, since Open on an open
        // port throws.
        if (this.serialPort.IsOpen)
        {
          this.serialPort.Close();
        }

        this.serialPort.Open();

        if (this.serialPort.IsOpen)
        {
          serialPort.DataReceived += TestLogReceivedCallback;

          this.commStatus = CommStatus.CONNECTED;

          if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON)
          {
            AlcoMainForm.s_instance.F_DebugShow();
          }

          return true;
        }
        else
        {
          // If Open returned without the port being open, Disconnect releases the port object and
          // Connect falls through to false.
          this.Disconnect();
        }
      }
      catch (Exception ex)
      {
        // Open failures such as a missing or busy port are logged here and make Connect return
        // false.
        FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("AF100X/Connect: " + ex.Message);
      }

      return false;
    }
    #endregion Connection

    #region Request
    internal override bool GetBasicInformation()
    {
      bool res = true;

      // Each ElementAt call starts a fresh enumeration, so the value writes inside the loop do not
      // invalidate an enumerator held across iterations.
      for (int i = 0; i < this.supportedBasicInfoTypes.Count; ++i)
      {
        var item = this.supportedBasicInfoTypes.ElementAt(i);
        string[] key = item.Key;
        var type = key[0];

        object response;

        // Firmware and serial number come from the cached fields, not from the device; see
        // DecodeCalibrationDatePacket.
        if (type.Equals(_DEF_LANG.ID_J050_DEVICE_FIRMWARE_VERSION[0]))
        {
          object currentFirmwareVersion = this.supportedBasicInfoTypes[key] = this.currentDeviceFirmwareVersion;

          response = currentFirmwareVersion;

          if (ReceivedBasicInfo.GetInvocationList().Length > 0)
          {
            this.ReceivedBasicInfo(type, response);
          }
        }
        else if (type.Equals(_DEF_LANG.ID_J051_SERIAL_NUMBER[0]))
        {
          object serialNumber = this.supportedBasicInfoTypes[key] = this.currentDeviceSerialNumber;

          response = serialNumber;

          if (ReceivedBasicInfo.GetInvocationList().Length > 0)
          {
            this.ReceivedBasicInfo(type, response);
          }
        }
        else
        {
          // Total-test count and calibration date need a blocking exchange with the device; null
          // means no open port, a timeout, a bad reply or a decode failure.
          response = this.GetResponseDirectlyFromDevice(type);

          if (response == null)
          {
            // A failed read makes the overall result false only when DEBUG_ERROR_BASIC_INFO is
            // set; either way the loop goes on and still raises ReceivedBasicInfo with the null.
            if (_DEF_VERSION.DEBUG_ERROR_BASIC_INFO)
            {
              res = false;
            }
          }
          else if (type.Equals(_DEF_LANG.ID_J101_TOTAL_TESTS_AFTER_CALIBRATION[0]))
          {
            // The count arrives as text, e.g. "2431" becomes 2431 in both numTotalTestLogs and the
            // dictionary; int.Parse throws on non-numeric text, and nothing here catches it.
            this.supportedBasicInfoTypes[key] = this.numTotalTestLogs = int.Parse((string)response);
          }
          else if (type.Equals(_DEF_LANG.ID_J090_CALIBRATION_DATE[0]))
          {
            this.supportedBasicInfoTypes[key] = this.calibrationDate = (DateTime)response;
          }
          else
          {
            // Reached only for a key outside the four listed in the constructor.
            throw new ArgumentOutOfRangeException("Invalid argument");
          }

          if (ReceivedBasicInfo.GetInvocationList().Length > 0)
          {
            this.ReceivedBasicInfo(type, response);
          }
        }
      }

      return res;
    }
    #endregion Request

    #region Response
    #endregion Response

    /// <summary>
    /// Returns true in every path, including after a logged exception.
    /// </summary>
    internal override bool Disconnect()
    {
      if (this.isSimulation)
      {
        this.commStatus = CommStatus.DISCONNECTED;
        this.ClearCallbacks();
        return true;
      }

      if (this.serialPort == null)
      {
        return true;
      }

      try
      {
        if (this.serialPort.IsOpen)
        {
          this.serialPort.Close();
        }
        // Dropping the reference makes the next Connect build a new SerialPort with the arguments
        // it is given.
        this.serialPort = null;

        this.commStatus = CommStatus.DISCONNECTED;
        // Removes every subscriber of the three events, so a later connection starts without this
        // one's handlers.
        this.ClearCallbacks();

        return true;
      }
      catch (Exception ex)
      {
        FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("AF100X/Disconnect: " + ex.Message);
      }

      return true;
    }

    internal override bool GetTestLogs(bool p_hasResponse = true)
    {
      if (!this.isSimulation)
      {
        if (!this.serialPort.IsOpen)
        {
          throw new InvalidOperationException("SerialPort is not opened");
        }

        // Same 8-byte layout as the date-range overload: two header bytes, then three start bytes
        // of zero and three end bytes of 0xFF.
        var cmdGetLogsRange = new byte[8] { 0xCC, 0xDD, 0x00, 0x00, 0x00, 0xFF, 0xFF, 0xFF };

        // sendQueue is also drained by the queue worker thread, so every access takes its lock.
        lock (this.sendQueue)
        {
          this.sendQueue.Enqueue(cmdGetLogsRange);
        }
      }

      // With p_hasResponse false the command only sits in sendQueue until a later call starts the
      // worker, the only place queued commands are written.
      if (p_hasResponse && !this.queueWorker.IsBusy)
      {
        this.queueWorker.RunWorkerAsync();
      }

      if (this.isSimulation && !this.simWorker.IsBusy)
      {
        this.simWorker.RunWorkerAsync();
      }

      return true;
    }

    internal override bool GetTestLogs(DateTime p_begin, DateTime p_end, bool p_hasResponse = true)
    {
      if (!this.isSimulation)
      {
        if (!this.serialPort.IsOpen)
        {
          throw new InvalidOperationException("SerialPort is not opened");
        }

        // Each date becomes one byte per field, with the year as an offset from 2000; for example
        // day 9 of month 3 in year 2000+21 gives 21, 3, 9. The byte cast keeps only the low 8
        // bits, so a year before 2000 wraps.
        byte fromYear = (byte)(p_begin.Year - 2000);
        byte fromMonth = (byte)p_begin.Month;
        byte fromDay = (byte)p_begin.Day;
        byte toYear = (byte)(p_end.Year - 2000);
        byte toMonth = (byte)p_end.Month;
        byte toDay = (byte)p_end.Day;
        var cmdGetLogsRange = new byte[8] { 0xCC, 0xDD, fromYear, fromMonth, fromDay, toYear, toMonth, toDay };

        lock (this.sendQueue)
        {
          this.sendQueue.Enqueue(cmdGetLogsRange);
        }
      }

      if (p_hasResponse && !this.queueWorker.IsBusy)
      {
        this.queueWorker.RunWorkerAsync();
      }

      if (this.isSimulation && !this.simWorker.IsBusy)
      {
        this.simWorker.RunWorkerAsync();
      }

      return true;
    }

    internal override bool GetTestLogs(int p_begin, int p_end, bool p_hasResponse = true)
    {
      if (!this.isSimulation)
      {
        if (!this.serialPort.IsOpen)
        {
          throw new InvalidOperationException("SerialPort is not opened");
        }

        // Counts go out big-endian in 16 bits: p_begin 300 (0x012C) gives high 0x01 and low 0x2C;
        // bits above 16 are dropped.
        byte fromCntHigh = (byte)((p_begin & 0xFF00) >> 8);
        byte fromCntLow = (byte)(p_begin & 0xFF);
        byte toCntHigh = (byte)((p_end & 0xFF00) >> 8);
        byte toCntLow = (byte)(p_end & 0xFF);
        var cmdGetLogsRange = new byte[6] { 0xCF, 0xDF, fromCntHigh, fromCntLow, toCntHigh, toCntLow };

        lock (this.sendQueue)
        {
          this.sendQueue.Enqueue(cmdGetLogsRange);
        }
      }

      if (p_hasResponse && !this.queueWorker.IsBusy)
      {
        this.queueWorker.RunWorkerAsync();
      }

      if (this.isSimulation && !this.simWorker.IsBusy)
      {
        this.simWorker.RunWorkerAsync();
      }

      return true;
    }

    /// <summary>
    /// Only requests cancellation: the worker sees CancellationPending at the top of its next pass,
    /// leaves the loop and still raises CompletedTestLog(true). isCanceled is set only if
    /// CancelAsync did not throw.
    /// </summary>
    internal override void Cancel()
    {
      try
      {
        this.queueWorker.CancelAsync();
        this.isCanceled = true;
      }
      catch (Exception ex)
      {
        FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("AF100X/Cancel: " + ex.Message);
      }
    }

    private void ClearCallbacks()
    {
      // Each delegate in the invocation list is removed one at a time; Cast gives it the event's
      // delegate type so the -= matches.
      foreach (var eachInvocation in this.ReceivedBasicInfo.GetInvocationList().Cast<Action<string, object>>())
      {
        this.ReceivedBasicInfo -= eachInvocation;
      }

      foreach (var eachInvocation in this.ReceivedTestLog.GetInvocationList().Cast<Action<object>>())
      {
        this.ReceivedTestLog -= eachInvocation;
      }

      foreach (var eachInvocation in this.CompletedTestLog.GetInvocationList().Cast<Action<bool>>())
      {
        this.CompletedTestLog -= eachInvocation;
      }
    }

    /// <summary>
    /// Packs random field values into numTotalTestLogs 8-byte records and queues each as if it had
    /// been read from the port. numTotalTestLogs stays 0 until GetBasicInformation sets it, and
    /// then no records are made.
    /// </summary>
    private void SimWorker_DoWork(object sender, DoWorkEventArgs e)
    {
      Random rand = new Random();

      for (int i = 0; i < this.numTotalTestLogs;)
      {
        int density = rand.Next(0, 600);
        int temperature = rand.Next(227, 930);
        int isPassive = rand.Next(1);
        int year = 2000 + rand.Next(0, 31);
        int month = rand.Next(1, 12);
        int day = rand.Next(1, 28);
        int hour = rand.Next(0, 12);
        int minute = rand.Next(0, 60);
        int battLvl = rand.Next(0, 7);
        int warnLvl = rand.Next(0, 5);

        byte[] bytes = new byte[]
        {
          (byte)((i & 0xFF)/*testNumLow */),
          (byte)(((density & 0xF) << 4) | (i & 0xF00) >> 8),
          (byte)(((temperature & 0x3) << 6) | (density & 0x3F0) >> 4),
          (byte)((temperature & 0x3FC) >> 2 /*starts at bit-2 */),
          (byte)(((month & 0x3) << 6) | ((year & 0x1F) << 1) | (isPassive & 0x1)),
          (byte)(((hour & 0x1) << 7) | (day << 2) | (month & 0xC) >> 2),
          (byte)((minute & 0xF) >> 4 | (hour & 0x1E) >> 1),
          (byte)(((warnLvl & 0x7) << 5) | ((battLvl & 0x7) << 3) | (minute & 0x30) >> 4),
        };

        lock (this.receiveQueue)
        {
          this.receiveQueue.Enqueue(bytes);
        }

        ++i;

        // The 50 ms pause lets the queue worker take records gradually.
        System.Threading.Thread.Sleep(50);

        // The worker may have ended after its idle timeout, so it is restarted when not running.
        if (!this.queueWorker.IsBusy)
        {
          this.queueWorker.RunWorkerAsync();
        }
      }
    }


    /// <summary>
    /// Runs on the serial port's event thread: reads one 8-byte record, queues it for the worker
    /// and starts the worker if needed.
    /// </summary>
    private void TestLogReceivedCallback(object sender, SerialDataReceivedEventArgs e)
    {
      if (!this.isReceivingData)
      {
        return;
      }

      this.isReceivingData = true;

      byte[] readBytes = new byte[8];
      int numReadBytes = 0;

      try
      {
        // SerialPort.Read can return fewer bytes than asked, so reading goes on at the filled
        // offset until all 8 are in; no data within ReadTimeout (2 s) throws and is logged.
        do
        {
          numReadBytes += this.serialPort.Read(readBytes, numReadBytes, 8 - numReadBytes);
        } while (numReadBytes < 8);
      }
      catch (Exception ex)
      {
        FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("AF100X/TestLogReceivedCallback: " + ex.Message);
        this.isReceivingData = false;
        return;
      }

      lock (this.receiveQueue)
      {
        this.receiveQueue.Enqueue(readBytes);
      }

      if (!this.queueWorker.IsBusy)
      {
        this.queueWorker.RunWorkerAsync();
      }

      this.isReceivingData = false;
    }

    private void QueueWorker_DoWork(object sender, DoWorkEventArgs e)
    {
      // Outside simulation the worker ends at once when there is no open port.
      if (!this.isSimulation)
      {
        if (this.serialPort == null || !this.serialPort.IsOpen)
        {
          return;
        }
      }

      try
      {
        // Starting one second ahead means the idle check below cannot fire during the first 1.5 s,
        // which gives the device time to start answering.
        var lastReceivedTime = DateTime.Now.AddMilliseconds(1000);

        while (!this.queueWorker.CancellationPending)
        {
          byte[] resPacket = null;

          // Once 500 ms pass without a dequeued record, every whole record already buffered by the
          // port is moved into receiveQueue; if none is found the loop ends, which is how a
          // transfer finishes. In simulation the inner read is skipped, so the loop ends once the
          // simulator stops queuing for that long.
          if (lastReceivedTime.AddMilliseconds(500) < DateTime.Now)
          {
            bool found = false;

            // Only whole records are read; a partial record stays in the port buffer.
            while (!this.isSimulation && this.serialPort.BytesToRead >= testLogResponseLength)
            {
              var bytes = new byte[testLogResponseLength];
              int numReadBytes = 0;

              do
              {
                numReadBytes += this.serialPort.Read(bytes, numReadBytes, 8 - numReadBytes);
              } while (numReadBytes < 8);

              lock (this.receiveQueue)
              {
                this.receiveQueue.Enqueue(bytes);
              }

              found = true;
            }

            if (!found)
            {
              break;
            }
          }

          // prior: response data
          lock (this.receiveQueue)
          {
            // One record per pass; lastReceivedTime is refreshed only when a record is taken, and
            // that drives the idle timeout above.
            if (this.receiveQueue.Count > 0)
            {
              resPacket = (byte[])this.receiveQueue.Dequeue();
              lastReceivedTime = DateTime.Now;
            }
            else
            {
              resPacket = null;
            }
          }

          if (resPacket != null)
          {
            // log data received
            try
            {
              // A malformed record, e.g. a month field of 0 that DateTime rejects, is dropped and
              // the loop carries on.
              this.DecodeTestLogPacket(resPacket);
            }
            catch (Exception)
            {
              resPacket = null;
            }
          }
          else
          {
            // Sleeping when idle keeps the loop from spinning.
            System.Threading.Thread.Sleep(50);
          }

          // after: command data
          lock (sendQueue)
          {
            // Commands are sent after received data is handled, at most one per pass.
            if (this.sendQueue.Count > 0)
            {
              resPacket = (byte[])this.sendQueue.Dequeue();
            }
            else
            {
              resPacket = null;
            }
          }

          if (resPacket != null)
          {
            if (this.serialPort.IsOpen)
            {
              this.serialPort.Write(resPacket, 0, resPacket.Length);

              if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON && !DebugForm.isLoggingStopped)
              {
                AlcoMainForm.s_instance.F_DebugShow();

                string bytes = "";
                for (int i = 0; i < resPacket.Length; ++i)
                {
                  bytes += resPacket[i].ToString("X2") + " ";
                }

                AlcoMainForm.s_instance.F_DebugAddData(bytes, true);
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        // A read or write failure ends the loop; CompletedTestLog(true) follows both normal and
        // failed exits.
        FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("AF100X/QueueWorker_DoWork: " + ex.Message);
      }
      this.CompletedTestLog(true);
    }

    /// <summary>
    /// Record layout from bit 0 of byte 0 upward: 12-bit test number, 10-bit density, 10-bit
    /// temperature, passive bit, 5-bit year offset, 4-bit month, 5-bit day, 5-bit hour, 6-bit
    /// minute, 3-bit warn level, 3-bit battery level, 64 bits in all.
    /// </summary>
    private void DecodeTestLogPacket(byte[] packet)
    {
      if (packet == null)
      {
        return;
      }

      // A record of any other length is ignored without notice.
      if (packet.Length != testLogResponseLength)
      {
        return;
      }

      // Example: bytes 34 12 05 give TestNumber 0x34 | 0x2<<8 = 564 and Density 0x1 | 0x05<<4 =
      // 81. Month 10 (0b1010) is split, low bits 0b10 in bits 6–7 of byte 4 and high bits 0b10 in
      // bits 0–1 of byte 5. Seconds are always 0.
      TestLog log = new TestLog()
      {
        TestNumber = (packet[0] & 0xFF) | (packet[1] & 0x0F) << 8,
        Density = ((packet[1] & 0xF0) >> 4) | (packet[2] & 0x3F) << 4,
        Temperature = ((packet[2] & 0xC0) >> 6) | (packet[3] & 0xFF) << 2,
        IsPassive = (packet[4] & 0b00000001) == 1,
        Datetime = new DateTime(2000 + ((packet[4] & 0x3E) >> 1),
                                  ((packet[4] & 0xC0) >> 6) | ((packet[5] & 0x03) << 2),
                                  ((packet[5] & 0x7C) >> 2),
                                  ((packet[5] & 0x80) >> 7) | ((packet[6] & 0x0F) << 1),
                                  ((packet[6] & 0xF0) >> 4) | ((packet[7] & 0x03) << 4), 0),
        WarnLevel = ((packet[7] & 0x1C) >> 2),
        BatteryLevel = ((packet[7] & 0xE0) >> 5),
      };

      // Raised on the queue worker thread.
      this.ReceivedTestLog(log);

      if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON && !DebugForm.isLoggingStopped)
      {
        AlcoMainForm.s_instance.F_DebugShow();

        string bytes = "";
        for (int i = 0; i < testLogResponseLength; ++i)
        {
          bytes += packet[i].ToString("X2") + " ";
        }

        AlcoMainForm.s_instance.F_DebugAddData(bytes, false);
      }
    }

    /// <summary>
    /// Decodes the 22-byte calibration reply and, as a side effect, caches the firmware version and
    /// serial number that GetBasicInformation reports.
    /// </summary>
    private DateTime DecodeCalibrationDatePacket(byte[] p_response)
    {
      if (p_response == null)
      {
        // With no reply in simulation, fixed firmware and serial strings are cached and a random
        // date within the past year is returned; outside simulation a null reply gives the current
        // time.
        if (this.isSimulation)
        {
          Random rand = new Random();
          this.currentDeviceFirmwareVersion = "SIM_1.1";
          this.currentDeviceSerialNumber = "SIMULATION";
          return DateTime.Now.AddDays(-rand.Next(365));
        }
        return DateTime.Now;
      }

      // Example: byte 0 = 0x55 (0b010_10101) gives year 2000+21 and month low bits 0b010; with bit
      // 0 of byte 1 set, month = 2 | 8 = 10.
      int year = 2000 + (p_response[0] & 0b00011111);
      int month = ((p_response[0] & 0b11100000) >> 5) | ((p_response[1] & 0b00000001) << 3);
      int day = ((p_response[1] & 0b00111110) >> 1);
      int hour = p_response[2] & 0b00011111;
      int minute = ((p_response[2] & 0b11100000) >> 5) | ((p_response[3] & 0b00000111) << 3);

      // Firmware text is two ASCII bytes, a dot, then two more, e.g. "12" and "05" become "12.05".
      var firmwareBytes = new byte[5];
      firmwareBytes[2] = 0x2e; // '.' char
      Array.Copy(p_response, 10, firmwareBytes, 0, 2);
      Array.Copy(p_response, 12, firmwareBytes, 3, 2);
      this.currentDeviceFirmwareVersion = Encoding.ASCII.GetString(firmwareBytes);

      var serialNumberBytes = new byte[8];
      Array.Copy(p_response, 14, serialNumberBytes, 0, 8);
      this.currentDeviceSerialNumber = Encoding.ASCII.GetString(serialNumberBytes);

      // An out-of-range field makes the DateTime constructor throw, and the caller turns that into
      // null.
      return new DateTime(year, month, day, hour, minute, 0);
    }

    /// <summary>
    /// Blocking request/reply for basic info: returns the count as a string or the calibration date
    /// as a DateTime, null on failure; an unknown key throws.
    /// </summary>
    private object GetResponseDirectlyFromDevice(string key)
    {
      if (string.IsNullOrEmpty(key))
      {
        return null;
      }

      if (this.isSimulation)
      {
        Random rand = new Random();

        if (key == _DEF_LANG.ID_J101_TOTAL_TESTS_AFTER_CALIBRATION[0])
        {
          // The simulated count is a string of 2000–2999, so the caller parses it the same way as
          // a device reply.
          return rand.Next(2000, 3000).ToString("D");
        }
        else if (key == _DEF_LANG.ID_J090_CALIBRATION_DATE[0])
        {
          return this.DecodeCalibrationDatePacket(p_response: null);
        }
        else
        {
          throw new ArgumentOutOfRangeException("Invalid request");
        }
      }

      // A closed port yields null rather than an exception.
      if (!this.serialPort.IsOpen)
      {
        return null;
      }

      byte[] req = null;

      if (key == _DEF_LANG.ID_J101_TOTAL_TESTS_AFTER_CALIBRATION[0])
      {
        req = new byte[2] { 0xEE, 0xFF, };
      }
      else if (key == _DEF_LANG.ID_J090_CALIBRATION_DATE[0])
      {
        req = new byte[6] { 0xCF, 0xDF, 0xFF, 0xFF, 0xFF, 0xFF, };
      }
      else
      {
        throw new ArgumentOutOfRangeException("Invalid request");
      }

      try
      {
        // Written directly rather than through sendQueue, and the reply is read on this same
        // thread.
        this.serialPort.Write(req, 0, req.Length);
        this.AddDebugInBytes(req);

        if (key == _DEF_LANG.ID_J101_TOTAL_TESTS_AFTER_CALIBRATION[0])
        {
          string[] data = null;

          // The count reply is a text line whose tab-separated first field must echo "EEFF", e.g.
          // "EEFF\t2431" returns "2431". A line without a tab throws IndexOutOfRangeException,
          // which the outer catch logs before returning null.
          data = this.serialPort.ReadLine().Split('\t');
          this.AddDebugInString(data, false);

          if (!data[0].Equals("EEFF"))
          {
            return null;
          }

          return data[1];
        }
        else if (key == _DEF_LANG.ID_J090_CALIBRATION_DATE[0])
        {
          var data = new byte[calibrationDateResponseLength];
          int numReadBytes = 0;

          // Loops because Read may return a partial chunk; each pass asks only for the bytes still
          // missing.
          do
          {
            numReadBytes += this.serialPort.Read(data, numReadBytes, calibrationDateResponseLength - numReadBytes);
          } while (numReadBytes < calibrationDateResponseLength);

          this.AddDebugInBytes(data, false);

          try
          {
            return this.DecodeCalibrationDatePacket(data);
          }
          catch
          {
            return null;
          }
        }
        else
        {
          throw new ArgumentOutOfRangeException("Invalid request");
        }
      }
      catch (Exception ex)
      {
        // Timeouts and I/O errors from either exchange are logged and give null.
        FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("AF100X/GetResponseDirectlyFromDevice: " + ex.Message);
      }

      return null;
    }

    /// <summary>
    /// Shows a packet in the debug window as space-separated hex, e.g. {0xEE, 0xFF} becomes "EE FF
    /// "; p_isSend tells the window which way the bytes went.
    /// </summary>
    private void AddDebugInBytes(byte[] p_packet, bool p_isSend = true)
    {
      if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON && !DebugForm.isLoggingStopped)
      {
        AlcoMainForm.s_instance.F_DebugShow();

        string str = "";

        foreach (byte dataByte in p_packet)
        {
          str += dataByte.ToString("X2") + " ";
        }

        AlcoMainForm.s_instance.F_DebugAddData(str, p_isSend);
      }
    }

    /// <summary>
    /// Works like AddDebugInBytes but for text fields, appending a single space after each.
    /// </summary>
    private void AddDebugInString(string[] p_packet, bool p_isSend = true)
    {
      if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON && !DebugForm.isLoggingStopped)
      {
        AlcoMainForm.s_instance.F_DebugShow();

        string str = "";

        foreach (string dataStr in p_packet)
        {
          str += dataStr + " ";
        }

        AlcoMainForm.s_instance.F_DebugAddData(str, p_isSend);
      }
    }

    #region Internal Class Dependency
    /// <summary>
    /// One decoded 8-byte record; DecodeTestLogPacket stores the raw unpacked field values without
    /// converting them.
    /// </summary>
    public class TestLog
    {
      public int TestNumber;
      public int Density;
      public int Temperature;
      public DateTime Datetime;
      public bool IsPassive;
      public int WarnLevel;
      public int BatteryLevel;

      /// <summary>
      /// Keys ascend from 227 to 930, the same span the simulator draws raw temperatures from; a
      /// dictionary lookup finds only exact listed keys.
      /// </summary>
      public static readonly Dictionary<int, int> TemperatureTable = new Dictionary<int, int>()
      {
        { 227,  60 },
        { 264,  50 },
        { 307,  45 },
        { 332,  43 },
        { 357,  40 },
        { 393,  35 },
        { 451,  30 },
        { 503,  25 },
        { 566,  20 },
        { 580,  18 },
        { 608,  15 },
        { 635,  13 },
        { 663,  10 },
        { 700,   7 },
        { 725,   5 },
        { 755,   3 },
        { 773,   0 },
        { 804,  -5 },
        { 835, -10 },
        { 882, -13 },
        { 930, -15 },
      };

      /// <summary>
      /// Six entries, index 0 to 5, each with one more filled block than the last.
      /// </summary>
      public static readonly string[] BatteryLevelTable = new string[]
      {
        "▯▯▯▯▯",
        "▮▯▯▯▯",
        "▮▮▯▯▯",
        "▮▮▮▯▯",
        "▮▮▮▮▯",
        "▮▮▮▮▮",
      };
    }
    #endregion Internal Class Dependency
  }
}
