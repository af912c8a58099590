// Stand-in for the serial/TCP breath-alcohol devices the program talks to: an AF-100X (raw commands,
// 8-byte records from a test-log file) or a login-type device (framed packets with the program's own
// E_HS ids and CRC, state kept in memory, event log from an event-log file).
//   mono DeviceSim.exe af100x <serial end> <test-log file>
//   mono DeviceSim.exe login <serial end|-> <tcp port|0> <part type> <event-log file>
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using FenvoniaCommon;
using ZenvoTix;

namespace DeviceSim
{
    // One line to the program: bytes in through Feed, bytes out one write at a time, spaced for the PC's reads.
    class Link
    {
        readonly BlockingCollection<byte[]> m_out = new BlockingCollection<byte[]>();
        internal Link(Stream s, int gapMs)
        {
            new Thread(() => { foreach (byte[] b in m_out.GetConsumingEnumerable()) { try { s.Write(b, 0, b.Length); s.Flush(); } catch { return; } Thread.Sleep(gapMs); } }) { IsBackground = true }.Start();
        }
        internal void Send(byte[] b) { m_out.Add(b); }
    }

    static class Program
    {
        static int Main(string[] args)
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            if (args.Length >= 3 && args[0] == "af100x")
            {
                var dev = new Af100x(args[2]);
                Serve(args[1], 20, dev.Feed);
            }
            else if (args.Length >= 5 && args[0] == "login")
            {
                var dev = new LoginDevice(byte.Parse(args[3]), args[4]);
                if (args[2] != "0")
                {
                    var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[2]));
                    listener.Start();
                    new Thread(() => { while (true) { TcpClient c = listener.AcceptTcpClient(); new Thread(() => Pump(c.GetStream(), c.GetStream(), 350, dev.Feed)) { IsBackground = true }.Start(); } }) { IsBackground = true }.Start();
                }
                if (args[1] != "-") Serve(args[1], 350, dev.Feed);
                else Thread.Sleep(Timeout.Infinite);
            }
            else { Console.Error.WriteLine("usage: DeviceSim af100x <serial> <testlog> | login <serial|-> <tcpport|0> <parttype> <eventlog>"); return 2; }
            return 0;
        }

        static void Serve(string path, int gapMs, Action<List<byte>, Link> feed)
        {
            using (var rd = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1))
            using (var wr = new FileStream(path, FileMode.Open, FileAccess.Write, FileShare.ReadWrite, 1))
                Pump(rd, wr, gapMs, feed);
        }

        static void Pump(Stream rd, Stream wr, int gapMs, Action<List<byte>, Link> feed)
        {
            var link = new Link(wr, gapMs);
            var buf = new List<byte>();
            var chunk = new byte[4096];
            int n;
            try { while ((n = rd.Read(chunk, 0, chunk.Length)) > 0) { buf.AddRange(chunk.Take(n)); feed(buf, link); } } catch (IOException) { }
        }

        internal static void Log(string s) { Console.Error.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff ") + s); }

        internal static IEnumerable<string[]> DataLines(string file)
        {
            return File.ReadAllLines(file).Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")).Select(l => l.Split(',').Select(f => f.Trim()).ToArray());
        }
    }

    // AF-100X: CF DF FF FF FF FF = calibration/identity block, EE FF = test count line,
    // CC DD y m d Y M D = records by date, CF DF sH sL eH eL = records by test number.
    class Af100x
    {
        readonly Dictionary<string, string> m_info = new Dictionary<string, string>();
        readonly List<string[]> m_tests = new List<string[]>();

        internal Af100x(string file)
        {
            foreach (string[] f in Program.DataLines(file))
            {
                int eq = f[0].IndexOf('=');
                if (f.Length == 1 && eq > 0) m_info[f[0].Substring(0, eq)] = f[0].Substring(eq + 1);
                else m_tests.Add(f);
            }
        }

        internal void Feed(List<byte> b, Link link)
        {
            while (b.Count >= 2)
            {
                if (b[0] == 0xEE && b[1] == 0xFF)
                {
                    b.RemoveRange(0, 2);
                    link.Send(Encoding.ASCII.GetBytes("EEFF\t" + m_tests.Count + "\n"));
                }
                else if (b[0] == 0xCF && b[1] == 0xDF && b.Count >= 6)
                {
                    byte[] c = b.GetRange(0, 6).ToArray(); b.RemoveRange(0, 6);
                    if (c[2] == 0xFF && c[3] == 0xFF && c[4] == 0xFF && c[5] == 0xFF) link.Send(InfoBlock());
                    else Records(link, i => i + 1 >= (c[2] << 8 | c[3]) && i + 1 <= (c[4] << 8 | c[5]), null);
                }
                else if (b[0] == 0xCC && b[1] == 0xDD && b.Count >= 8)
                {
                    byte[] c = b.GetRange(0, 8).ToArray(); b.RemoveRange(0, 8);
                    int from = c[2] * 10000 + c[3] * 100 + c[4], to = c[5] * 10000 + c[6] * 100 + c[7];
                    Records(link, null, d => { int k = (d.Year - 2000) * 10000 + d.Month * 100 + d.Day; return k >= from && k <= to; });
                }
                else if ((b[0] == 0xCF && b[1] == 0xDF) || (b[0] == 0xCC && b[1] == 0xDD)) return;
                else { Program.Log("AF100X: unknown byte " + b[0].ToString("X2")); b.RemoveAt(0); }
            }
        }

        byte[] InfoBlock()
        {
            DateTime cal = DateTime.ParseExact(m_info["calibration"], "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
            var r = new byte[22];
            r[0] = (byte)((cal.Year - 2000) & 0x1F | (cal.Month & 7) << 5);
            r[1] = (byte)((cal.Month >> 3) & 1 | (cal.Day & 0x1F) << 1);
            r[2] = (byte)(cal.Hour & 0x1F | (cal.Minute & 7) << 5);
            r[3] = (byte)((cal.Minute >> 3) & 7);
            Encoding.ASCII.GetBytes(m_info["firmware"].Replace(".", "").PadLeft(4, '0').Substring(0, 4)).CopyTo(r, 10);
            Encoding.ASCII.GetBytes(m_info["serial"].PadRight(8).Substring(0, 8)).CopyTo(r, 14);
            Program.Log("AF100X: info " + BitConverter.ToString(r));
            return r;
        }

        // Record line: yyyy-MM-dd HH:mm, density (1/1000), N|P, temperature raw, warn level, battery level.
        void Records(Link link, Func<int, bool> byIndex, Func<DateTime, bool> byDate)
        {
            var o = new List<byte>();
            for (int i = 0; i < m_tests.Count; i++)
            {
                string[] f = m_tests[i];
                DateTime d = DateTime.ParseExact(f[0], "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
                if ((byIndex != null && !byIndex(i)) || (byDate != null && !byDate(d))) continue;
                ulong v = (ulong)(uint)(i & 0xFFF) | (ulong)(uint)(int.Parse(f[1]) & 0x3FF) << 12 | (ulong)(uint)(int.Parse(f[3]) & 0x3FF) << 22
                    | (ulong)(uint)(f[2] == "P" ? 1 : 0) << 32 | (ulong)(uint)((d.Year - 2000) & 0x1F) << 33 | (ulong)(uint)(d.Month & 0xF) << 38
                    | (ulong)(uint)(d.Day & 0x1F) << 42 | (ulong)(uint)(d.Hour & 0x1F) << 47 | (ulong)(uint)(d.Minute & 0x3F) << 52
                    | (ulong)(uint)(int.Parse(f[4]) & 7) << 58 | (ulong)(uint)(int.Parse(f[5]) & 7) << 61;
                o.AddRange(BitConverter.GetBytes(v));
            }
            Program.Log("AF100X: " + o.Count / 8 + " records");
            if (o.Count > 0) link.Send(o.ToArray());
        }
    }

    // Login-type device: answers the PC's packet ids, keeps every setting written, plays calibration.
    class LoginDevice
    {
        const int EVENT_SIZE = 19;
        readonly object m_lock = new object();
        readonly byte m_partType;
        readonly string m_eventFile;
        byte[] m_id, m_info, m_option, m_config, m_service, m_gsensor;
        TimeSpan m_clock = TimeSpan.Zero;
        List<byte[]> m_events;
        volatile bool m_calStop;

        internal LoginDevice(byte partType, string eventFile)
        {
            m_partType = partType; m_eventFile = eventFile;
            Defaults(partType);
            m_events = Program.DataLines(eventFile).Select(EventRecord).ToList();
        }

        void Defaults(byte partType)
        {
            DateTime now = Now;
            m_id = new byte[19]; m_id[1] = partType; m_id[2] = 2;
            Encoding.ASCII.GetBytes("HS000001CB000001").CopyTo(m_id, 3);
            m_info = new byte[] { 1, 3, (byte)(now.Year - 2001), (byte)now.Month, (byte)now.Day, 9, 0, 0, 0 };
            m_option = new byte[] { 3, 0, 0, 20, 25, 1, 0x6D, 0x01, 60, 0 };
            // Settings within the PC's ranges (retest 10/60, start 3 <= restart 30, lock-out on, door trigger).
            m_config = new byte[] { 1, 10, 60, 10, 60, 5, 15, 7, 3, 0, 30, 0, 1, 14, 0, 0, 0, 0, 0x02 };
            // Last serviced at its last calibration (TE_INFO_T bytes 2-6).
            m_service = new byte[] { m_info[2], m_info[3], m_info[4], m_info[5], m_info[6], 0, 1, 24, 0, 1, 2, 3, 4 };
            m_gsensor = new byte[] { 3, 100, 0, 3, 10 };
        }

        DateTime Now { get { return DateTime.Now + m_clock; } }

        // Event line: yyyy-MM-dd HH:mm:ss, event id (EVENT_ID1_ENUM name or number), data1, data2[, lat, lon].
        static byte[] EventRecord(string[] f)
        {
            DateTime d = DateTime.ParseExact(f[0], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            float lat = f.Length > 5 ? float.Parse(f[4]) : 0f, lon = f.Length > 5 ? float.Parse(f[5]) : 0f;
            var r = new byte[EVENT_SIZE];
            new byte[] { (byte)(d.Year - 2000), (byte)d.Month, (byte)d.Day, (byte)d.Hour, (byte)d.Minute, (byte)d.Second, (byte)(lat < 0 ? 'S' : 'N'), (byte)(lon < 0 ? 'W' : 'E') }.CopyTo(r, 0);
            BitConverter.GetBytes(Math.Abs(lat)).CopyTo(r, 8);
            BitConverter.GetBytes(Math.Abs(lon)).CopyTo(r, 12);
            r[16] = (byte)(EVENT_ID1_ENUM)Enum.Parse(typeof(EVENT_ID1_ENUM), f[1]);
            r[17] = byte.Parse(f[2]); r[18] = byte.Parse(f[3]);
            return r;
        }

        static byte[] Frame(E_HS id, byte[] p)
        {
            var f = new byte[p.Length + 5];
            f[0] = (byte)E_HS.COMMAND_START; f[1] = (byte)id; f[2] = (byte)p.Length;
            p.CopyTo(f, 3);
            uint crc = _DEF_CRC.CRC16(f, p.Length + 3);
            f[p.Length + 3] = (byte)(crc >> 8); f[p.Length + 4] = (byte)crc;
            return f;
        }

        internal void Feed(List<byte> b, Link link)
        {
            while (b.Count > 0)
            {
                if (b[0] != (byte)E_HS.COMMAND_START) { b.RemoveAt(0); continue; }
                if (b.Count < 3 || b.Count < b[2] + 5) return;
                byte len = b[2];
                byte[] f = b.GetRange(0, len + 5).ToArray();
                if (!_DEF_CRC.CRC16_Check(f, len)) { b.RemoveAt(0); continue; }
                b.RemoveRange(0, len + 5);
                lock (m_lock) Handle(f[1], f.Skip(3).Take(len).ToArray(), link);
            }
        }

        static void Store(byte[] into, byte[] p) { if (p.Length == into.Length) p.CopyTo(into, 0); }

        void Handle(byte id, byte[] p, Link link)
        {
            Program.Log("login: PC id 0x" + id.ToString("X2") + " [" + BitConverter.ToString(p) + "]");
            switch (id)
            {
                case 0x40: link.Send(Frame(E_HS.COMMAND_TE_INFO, m_info)); break;
                case 0x42: link.Send(Frame(E_HS.COMMAND_PACKET, m_config)); break;
                case 0x43: link.Send(Frame(E_HS.COMMAND_OPTION_READ, m_option)); break;
                case 0x44: if (p.Length == 5) link.Send(LogSection(p[0])); break;
                case 0x45: link.Send(Frame(E_HS.COMMAND_SERVICE_WRITE, m_service)); break;
                case 0x46:
                case 0x47: link.Send(Frame(E_HS.COMMAND_TE_ID, m_id)); break;
                case 0x49: link.Send(Frame(E_HS.COMMAND_G_SENSOR_READ, m_gsensor)); break;
                case 0x50: m_events.Clear(); break;
                case (byte)E_HS.COMMAND_CONFIG_WRITE: Store(m_id, p); break;
                case 0x55: Store(m_config, p); break;
                case 0x56: Store(m_service, p); break;
                case 0x5A: if (p.Length == 6) m_clock = new DateTime(2000 + p[0], p[1], p[2], p[3], p[4], p[5]) - DateTime.Now; break;
                case 0x5B: Store(m_option, p); break;
                case 0x5C: Store(m_gsensor, p); break;
                case 0x5D: if (p.Length == 3) { m_calStop = false; byte mode = p[0]; int hPa = p[1] | p[2] << 8; new Thread(() => Calibrate(mode, hPa, link)) { IsBackground = true }.Start(); } break;
                case 0x5E: if (p.Length == 3) link.Send(Frame(E_HS.COMMAND_DIAG_READ, Diagnosis(p[1] != 0, p[2] != 0))); break;
                case 0x84: m_calStop = true; break;
                case (byte)EN_SLAVE_CMD.PACKET_TODO_SYSTEM_RESET: if (p.Length == 19) { Defaults(p[1]); m_clock = TimeSpan.Zero; } break;
            }
        }

        byte[] Diagnosis(bool buzzer, bool relay)
        {
            DateTime now = Now;
            int cbRaw = 63 - (buzzer ? 1 : 0) - (relay ? 1 : 0);   // CB volts x5, loads pull it down
            int memory = m_events.Count * EVENT_SIZE * 100 / 65536;
            var d = new List<byte> { m_id[2] };
            d.AddRange(BitConverter.GetBytes((ushort)cbRaw));
            d.AddRange(new[] { (byte)(now.Year - 2000), (byte)now.Month, (byte)now.Day, (byte)now.Hour, (byte)now.Minute, (byte)now.Second });
            d.AddRange(new byte[] { m_gsensor[1], m_gsensor[2], 1, 0, (byte)(relay ? 1 : 0) });
            d.AddRange(BitConverter.GetBytes((ushort)250));
            d.AddRange(BitConverter.GetBytes((ushort)1055));
            d.AddRange(new byte[] { Count(EVENT_ID1_ENUM.EVENT_WRONG_BLOW), Count(EVENT_ID1_ENUM.EVENT_TEST_TIMEOUT), Count(EVENT_ID1_ENUM.EVENT_SENSOR_ERROR), 0, Count(EVENT_ID1_ENUM.EVENT_BATT_LOW), (byte)memory });
            return d.ToArray();
        }

        byte Count(EVENT_ID1_ENUM id) { return (byte)m_events.Count(e => e[16] == (byte)id); }

        // Raw section: u32 length (LE) then the data; 0 = master test data, 1 = header, 2 = events.
        byte[] LogSection(byte sel)
        {
            var d = new List<byte>();
            if (sel == 1)
            {
                d.AddRange(m_id.Skip(3).Take(16));
                d.AddRange(m_service.Take(5));
                d.AddRange(m_option.Skip(8).Take(2));
            }
            else if (sel == 2) foreach (byte[] e in m_events) d.AddRange(e);
            Program.Log("login: log section " + sel + ", " + d.Count + " bytes");
            return BitConverter.GetBytes((uint)d.Count).Concat(d).ToArray();
        }

        // Cal_Mode bit0 = dry gas, bit1 = check; a dry gas reads in proportion to the pressure given.
        void Calibrate(byte mode, int hPa, Link link)
        {
            int reading = (mode & 1) != 0 ? (int)Math.Round(500.0 * hPa / 1013.0) : 500;
            int stages = (mode & 2) != 0 ? 1 : 3;
            for (int stage = 1; stage <= stages && !m_calStop; stage++)
            {
                foreach (byte ws in new byte[] { (byte)(stage == 1 ? 0 : 1), 2, 4, 8 })
                    link.Send(Frame(E_HS.COMMAND_FIRST, new byte[] { ws, 0, 0, 0, 0, 100, 25, 0, 0, 0, 1, 0, 0, 0 }));
                int v = stage == stages ? (stages == 1 ? reading : 500) : reading;
                link.Send(Frame(E_HS.COMMAND_22, new byte[] { (byte)(v >> 8), (byte)v, 0, (byte)stage, 0, 0 }));
                Thread.Sleep(2000);
            }
            if (stages == 3 && !m_calStop) { DateTime now = Now; m_info[2] = (byte)(now.Year - 2000); m_info[3] = (byte)now.Month; m_info[4] = (byte)now.Day; m_info[5] = (byte)now.Hour; m_info[6] = (byte)now.Minute; }
        }
    }
}
