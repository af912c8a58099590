// Stand-in for the Windows BLE stack: the devices it plays. The scan reports the devices listed in the
// file named by ZENVOTIX_BLE_DEVICES, or ble_devices.txt beside the exe: one "name;address;file" a line.
// A name with PRINTER is a receipt printer appending what it receives to its file; any other is a
// tester (AF-50AD or DA-9100, the model its data file names) answering from its test-log data file
// (format in af50ad_testlog.txt).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Windows.Stub
{
    /// <summary>
    /// Simulates the BLE devices listed in the device-list file for the Windows BLE stub, with the
    /// list read once into the static All list when the type is first used; a missing list file
    /// gives no devices. Printer devices append each write to their file under a lock and read back
    /// as empty. Testers answer a write of at least four bytes on AF01 by storing a reply that a
    /// Read of AF01 returns. A write of at least six bytes on AF02 queues 244-byte log chunks, and
    /// each Read of AF02 takes one chunk, or an empty array once the queue is drained. Both kinds
    /// of tester write then raise Notified for FFE1 outside the lock.
    /// </summary>
    internal abstract class PlayedDevice
    {
        internal string Name;
        internal ulong Address;
        internal volatile bool IsPaired, IsConnected;
        internal int m_pairing;
        internal event Action<ushort> Notified;

        internal abstract Dictionary<ushort, ushort[]> Services { get; }
        internal abstract bool Write(ushort _char, byte[] _data);
        internal abstract byte[] Read(ushort _char);
        protected void Notify(ushort _char) { Notified?.Invoke(_char); }

        internal static Guid Uuid(ushort _short) => new Guid("0000" + _short.ToString("x4") + "-0000-1000-8000-00805f9b34fb");

        internal static readonly List<PlayedDevice> All = Load();

        private static List<PlayedDevice> Load()
        {
            string _list = Environment.GetEnvironmentVariable("ZENVOTIX_BLE_DEVICES");
            if (string.IsNullOrEmpty(_list)) _list = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ble_devices.txt");
            var _devices = new List<PlayedDevice>();
            if (!File.Exists(_list)) return _devices;
            foreach (string _line in File.ReadAllLines(_list).Select(l => l.Trim()).Where(l => l != "" && !l.StartsWith("#")))
            {
                string[] _f = _line.Split(';');
                string _file = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(_list)), _f[2].Trim());
                PlayedDevice _device = _f[0].ToUpperInvariant().Contains("PRINTER") ? (PlayedDevice)new PrinterPlayed(_file) : new AF50ADPlayed(_file);
                _device.Name = _f[0].Trim();
                _device.Address = Convert.ToUInt64(_f[1].Trim().Replace(":", ""), 16);
                _devices.Add(_device);
            }
            return _devices;
        }
    }

    internal class PrinterPlayed : PlayedDevice
    {
        private readonly string m_outFile;
        internal PrinterPlayed(string _outFile) { m_outFile = _outFile; }

        internal override Dictionary<ushort, ushort[]> Services { get; } = new Dictionary<ushort, ushort[]> { { 0xFFE0, new ushort[] { 0xFFE1 } } };

        internal override bool Write(ushort _char, byte[] _data)
        {
            lock (this)
                using (var _fs = new FileStream(m_outFile, FileMode.Append, FileAccess.Write)) _fs.Write(_data, 0, _data.Length);
            return true;
        }

        internal override byte[] Read(ushort _char) => new byte[0];
    }

    internal class AF50ADPlayed : PlayedDevice
    {
        private class Rec { internal DateTime T; internal int Blow, Density, Alarm, MA, Bbr, Error, Unit; }

        private const int _CONTINUE_IDX_243 = 243;
        private byte[] m_serial = new byte[8], m_model = new byte[8], m_fw1 = new byte[2];
        private byte m_fw2, m_bbr, m_unit, m_decimal;
        private int m_alarm;
        private DateTime m_calDate;
        private TimeSpan m_clockOffset = TimeSpan.Zero;
        private List<Rec> m_records = new List<Rec>();
        private byte[] m_cmdValue = new byte[0];
        private readonly Queue<byte[]> m_logChunks = new Queue<byte[]>();

        internal override Dictionary<ushort, ushort[]> Services { get; } = new Dictionary<ushort, ushort[]> { { 0xFFE0, new ushort[] { 0xAF01, 0xAF02, 0xFFE1 } } };

        private bool IsV13 => m_fw2 >= 0x13;
        private bool IsV11 => (m_unit & 0xF0) == 0xF0;
        private int RecSize => IsV11 || IsV13 ? 10 : 9;

        internal AF50ADPlayed(string _dataFile)
        {
            foreach (string _line in File.ReadAllLines(_dataFile).Select(l => l.Trim()).Where(l => l != "" && !l.StartsWith("#")))
            {
                int _eq = _line.IndexOf('=');
                if (_eq < 0) { m_records.Add(ParseRecord(_line.Split(';'))); continue; }
                string _value = _line.Substring(_eq + 1).Trim();
                switch (_line.Substring(0, _eq).Trim())
                {
                    case "serial": m_serial = Fixed(_value, 8); break;
                    case "model": m_model = Fixed(_value, 8); break;
                    case "firmware": m_fw1 = Fixed(_value.Split('.')[0], 2); m_fw2 = Convert.ToByte(_value.Split('.')[1], 16); break;
                    case "calibration": m_calDate = DateTime.Parse(_value, CultureInfo.InvariantCulture); break;
                    case "alarm": m_alarm = int.Parse(_value); break;
                    case "bbr": m_bbr = Num(_value); break;
                    case "unit": m_unit = Num(_value); break;
                    case "decimal": m_decimal = Num(_value); break;
                }
            }
        }

        private static byte Num(string _s) => _s.StartsWith("0x") ? Convert.ToByte(_s.Substring(2), 16) : byte.Parse(_s);
        private static byte[] Fixed(string _s, int _len) { var _b = new byte[_len]; System.Text.Encoding.ASCII.GetBytes(_s, 0, Math.Min(_s.Length, _len), _b, 0); return _b; }

        private static Rec ParseRecord(string[] _f) => new Rec
        {
            T = DateTime.ParseExact(_f[0].Trim(), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture),
            Blow = int.Parse(_f[1]), Density = int.Parse(_f[2]), Alarm = int.Parse(_f[3]), MA = int.Parse(_f[4]),
            Bbr = int.Parse(_f[5]), Error = int.Parse(_f[6]), Unit = _f.Length > 7 ? int.Parse(_f[7]) : 0
        };

        // Mouthpiece log: blow modes 0-5; funnel log: 6-7. Each log is in file order.
        private List<Rec> Log(bool _isMP) => m_records.Where(r => (r.Blow <= 5) == _isMP).ToList();

        internal override byte[] Read(ushort _char)
        {
            lock (this)
            {
                if (_char == 0xAF01) return m_cmdValue;
                if (_char == 0xAF02) return m_logChunks.Count > 0 ? m_logChunks.Dequeue() : new byte[0];
                return new byte[0];
            }
        }

        internal override bool Write(ushort _char, byte[] _data)
        {
            lock (this)
            {
                try
                {
                    if (_char == 0xAF01 && _data.Length >= 4) m_cmdValue = Answer(_data) ?? m_cmdValue;
                    else if (_char == 0xAF02 && _data.Length >= 6) ReadLogs(_data);
                    else return true;
                }
                catch (ArgumentException) { return true; }  // an impossible date in the request gets no reply
            }
            Notify(0xFFE1);
            return true;
        }

        // Command [0x52 R | 0x57 W, type, verifyId, len, payload] → reply [cmd, type, verifyId, len, payload].
        private byte[] Answer(byte[] _q)
        {
            bool _isWrite = _q[0] == 0x57;
            byte[] _p = _q.Skip(4).ToArray();
            var _mp = Log(true); var _fn = Log(false);
            byte[] _payload;
            switch (_q[1])
            {
                case 1:
                    _payload = m_serial.Concat(DateBytes(m_calDate)).Concat(new byte[2]).ToArray();
                    break;
                case 2:
                    _payload = m_model.Concat(new[] { (byte)m_alarm, m_bbr, m_unit }).Concat(m_fw1).Concat(new[] { m_fw2 })
                        .Concat(U16(_mp.Count)).Concat(U16(_fn.Count)).Concat(new byte[12]).ToArray();
                    break;
                case 3:
                    if (_isWrite) m_serial = _p.Concat(new byte[8]).Take(8).ToArray();
                    _payload = m_serial;
                    break;
                case 4:
                    if (_isWrite) m_clockOffset = new DateTime(2000 + _p[0], _p[1], _p[2], _p[3], _p[4], _p[5]) - DateTime.Now;
                    _payload = DateBytes(DateTime.Now + m_clockOffset);
                    break;
                case 5:
                    // Writing a total count (u16) keeps that many tests of each log: 00 00 deletes them all.
                    if (_isWrite) m_records = _mp.Take(_p[0] | _p[1] << 8).Concat(_fn.Take(_p[0] | _p[1] << 8)).ToList();
                    _payload = U16(Log(true).Count).Concat(U16(Log(false).Count)).ToArray();
                    break;
                case 8:
                    // v13: alarm limit big-endian and decimal place; before: alarm limit and BBR.
                    if (_isWrite && IsV13) { m_alarm = _p[0] << 8 | _p[1]; m_decimal = _p.Length > 2 ? _p[2] : m_decimal; }
                    else if (_isWrite) { m_alarm = _p[0]; m_bbr = _p.Length > 1 ? _p[1] : m_bbr; }
                    _payload = IsV13 ? new[] { (byte)(m_alarm >> 8), (byte)m_alarm, m_decimal } : new[] { (byte)m_alarm, m_bbr };
                    break;
                case 9:
                    if (_isWrite) m_unit = (byte)((m_unit & 0xF0) | (_p[0] & 0x0F));
                    _payload = new[] { (byte)(m_unit & 0x0F) };
                    break;
                default:
                    return null;
            }
            return new[] { _q[0], _q[1], _q[2], (byte)_payload.Length }.Concat(_payload).ToArray();
        }

        private static byte[] DateBytes(DateTime _t) => new[] { (byte)(_t.Year - 2000), (byte)_t.Month, (byte)_t.Day, (byte)_t.Hour, (byte)_t.Minute, (byte)_t.Second };
        private static byte[] U16(int _n) => new[] { (byte)_n, (byte)(_n >> 8) };

        // By index: 49 sel iL iH cL cH, records numbered by their index in the log.
        // By date: 44 sel y-2020 m d Y-2020 M D, records numbered from 0 in each chunk.
        // Each chunk is 244 bytes: records from offset 0, zero padding, [243] = 01 when more chunks follow.
        private void ReadLogs(byte[] _q)
        {
            var _log = Log(_q[1] == 0);
            List<KeyValuePair<Rec, int>> _sel;
            bool _byIndex = _q[0] == 0x49;
            if (_byIndex)
            {
                int _start = _q[2] | _q[3] << 8;
                _sel = _log.Skip(_start).Take(_q[4] | _q[5] << 8).Select((r, i) => new KeyValuePair<Rec, int>(r, _start + i)).ToList();
            }
            else if (_q[0] == 0x44 && _q.Length >= 8)
            {
                DateTime _from = new DateTime(2020 + _q[2], _q[3], _q[4]), _to = new DateTime(2020 + _q[5], _q[6], _q[7]).AddDays(1);
                _sel = _log.Where(r => r.T >= _from && r.T < _to).Select(r => new KeyValuePair<Rec, int>(r, 0)).ToList();
            }
            else return;

            m_logChunks.Clear();
            int _perChunk = _CONTINUE_IDX_243 / RecSize;
            for (int c = 0; c == 0 || c * _perChunk < _sel.Count; c++)
            {
                byte[] _chunk = new byte[_CONTINUE_IDX_243 + 1];
                var _part = _sel.Skip(c * _perChunk).Take(_perChunk).ToList();
                for (int i = 0; i < _part.Count; i++)
                    Encode(_part[i].Key, _byIndex ? _part[i].Value : i).CopyTo(_chunk, i * RecSize);
                _chunk[_CONTINUE_IDX_243] = (byte)((c + 1) * _perChunk < _sel.Count ? 1 : 0);
                m_logChunks.Enqueue(_chunk);
            }
        }

        // Little-endian bit field: number 0-13, year-2020 14-18, month 19-22, day 23-27, hour 28-32,
        // minute 33-38, second 39-44, density 45-57, alarm 58-61, mouth alcohol 62-63; byte 8: blow mode,
        // BBR (v13: decimal place), then error (9-byte records) or unit (10-byte); byte 9: error, v13 alarm low 5 bits.
        private byte[] Encode(Rec _r, int _n)
        {
            ulong _bits = (ulong)(_n & 0x3FFF) | (ulong)((_r.T.Year - 2020) & 0x1F) << 14 | (ulong)_r.T.Month << 19
                | (ulong)_r.T.Day << 23 | (ulong)_r.T.Hour << 28 | (ulong)_r.T.Minute << 33 | (ulong)_r.T.Second << 39
                | (ulong)(_r.Density & 0x1FFF) << 45 | (ulong)((IsV13 ? _r.Alarm >> 5 : _r.Alarm) & 0x0F) << 58 | (ulong)(_r.MA & 3) << 62;
            byte[] _rec = new byte[RecSize];
            for (int i = 0; i < 8; i++) _rec[i] = (byte)(_bits >> (8 * i));
            _rec[8] = (byte)((_r.Blow & 7) | (_r.Bbr & 3) << 3 | ((RecSize == 10 ? _r.Unit : _r.Error) & 7) << 5);
            if (RecSize == 10) _rec[9] = (byte)((_r.Error & 7) | (IsV13 ? (_r.Alarm & 0x1F) << 3 : 0));
            return _rec;
        }
    }
}
