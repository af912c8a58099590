/*
 * Runs the device code against a separate DeviceSim process reached over a socat pseudo-terminal
 * pair, and checks the test-log grid filled directly. SimOnPty starts socat and waits for its two
 * linked ends. It then launches the simulator under mono on one end and exposes the other end as
 * Port; disposing it kills both processes. The serial tests use Port through AF100X.Connect or
 * through the main form's shared SerialManager, then read what the handshake left in the static
 * SerialState fields. The last test skips the line and hands two framed replies in one buffer to
 * the private receive routine.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using FenvoniaCommon;
using Xunit;
using ZenvoTix.Devices;
using ZenvoTix.Panels;

namespace ZenvoTix.Tests
{
    // The serial device stand-in (stubs/DeviceSim) on a socat pty pair; the runner preloads stubs/ptyshim.
    sealed class SimOnPty : IDisposable
    {
        /// <summary>
        /// Climbs five directories from the test output folder to the DeviceSim project under
        /// stubs.
        /// </summary>
        static readonly string s_stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "stubs", "DeviceSim"));
        readonly Process m_socat, m_sim;
        internal readonly string Port;

        // Runs "DeviceSim <mode> <its pty end> <rest…>"; data files are named relative to stubs/DeviceSim.
        internal SimOnPty(string mode, params string[] rest)
        {
            // A fresh temp directory per instance keeps the pty links of separate instances apart.
            string dir = Path.Combine(Path.GetTempPath(), "zsim-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Port = Path.Combine(dir, "prog");
            // socat links one raw, echo-free pty end to Port for the program and the other to
            // dir/sim for the simulator.
            m_socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={Port} pty,raw,echo=0,link={dir}/sim") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            // Polls up to 50 times at 100 ms, about 5 s, for the sim link; the constructor
            // continues even if the link never appears.
            for (int i = 0; i < 50 && !File.Exists(dir + "/sim"); i++) Thread.Sleep(100);
            // Arguments ending in .txt become quoted paths under the DeviceSim folder and the
            // others pass as given, so ("login", "0", "login-events.txt") becomes exe, login,
            // dir/sim, 0 and the quoted file path.
            string args = string.Join(" ", new[] { $"\"{s_stubs}/bin/Debug/net48/DeviceSim.exe\"", mode, dir + "/sim" }.Concat(rest.Select(a => a.EndsWith(".txt") ? $"\"{s_stubs}/{a}\"" : a)));
            // Neither its output nor socat's is the runner's: a stand-in left behind must not hold the runner's pipe open.
            m_sim = Process.Start(new ProcessStartInfo("mono", args) { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
            // Read on threads of their own: the pool's readers would hold two of the program's pool threads.
            foreach (StreamReader output in new[] { m_sim.StandardOutput, m_sim.StandardError }) new Thread(() => output.ReadToEnd()) { IsBackground = true }.Start();
            // A fixed pause before returning gives the simulator time to open its end before the
            // caller connects.
            Thread.Sleep(1500);
        }

        public void Dispose()
        {
            // The simulator is killed before socat; a failed kill or wait, such as for a process
            // already gone, is ignored so that both are tried.
            foreach (Process p in new[] { m_sim, m_socat }) try { p.Kill(); p.WaitForExit(2000); } catch { }
        }
    }

    public class DeviceTests
    {
        [Fact]
        public void AF50ADRecordWithoutMouthAlcoholShowsNoMA()
        {
            UiThread.Run(() =>
            {
                // The panel as the main form holds it (its summary labels live on the main form).
                PanelTestLog panel = UiThread.MainForm.UC_TestLogsDisplayPanel;
                // Reading Handle creates the panel's window handle before its grid is set up and
                // filled.
                IntPtr handle = panel.Handle;
                // Column names are the first element of each language id array, and the cells
                // below are looked up by those same names.
                panel.InitializeDataGridViewHeaders(new List<string[]> { _DEF_LANG.ID_U410_TEST_NUMBER, _DEF_LANG.ID_U440_TEST_MODE, _DEF_LANG.ID_U454_MA_RESULT, _DEF_LANG.ID_U420_RESULT });
                panel.AddTestRowAF50AD(new List<AF50AD_TestLog>
                {
                    new AF50AD_TestLog { TestNumber = 0, MA = AF50AD_TestLog.MouthAlcohol.NO_MA, Error = AF50AD_TestLog.ErrorCode.NO_ERROR, Datetime = new DateTime(2024, 5, 1, 8, 0, 0) },
                    new AF50AD_TestLog { TestNumber = 1, MA = AF50AD_TestLog.MouthAlcohol.NONE, Error = AF50AD_TestLog.ErrorCode.ERROR_BATT, Datetime = new DateTime(2024, 5, 2, 8, 0, 0) },
                });
                // The grid is a field of the panel and is read by reflection.
                var grid = (DataGridView)typeof(PanelTestLog).GetField("DGV_TestLog", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(panel);
                // A NO_MA record shows the "no MA" text and a NONE record shows the "MA off" text;
                // the NO_ERROR row shows the pass text.
                Assert.Equal(new[] { _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U456_NO_MA), _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U459_MA_OFF) },
                    grid.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[_DEF_LANG.ID_U454_MA_RESULT[0]].Value)));
                Assert.Equal(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U421_PASS), grid.Rows[0].Cells[_DEF_LANG.ID_U420_RESULT[0]].Value);
            });
        }

        [Fact]
        public void AF100XConnectReadsSerialAndFirmwareFromStandIn()
        {
            using (var sim = new SimOnPty("af100x", "af100x-tests.txt"))
            {
                var device = new AF100X();
                var info = new Dictionary<string, object>();
                // Each basic-info item is stored under its key, which the asserts expect to be the
                // first element of the language id.
                device.ReceivedBasicInfo += (k, v) => info[k] = v;
                device.ReceivedTestLog += o => { };
                device.CompletedTestLog += b => { };
                // Connect must succeed on the pty at 115200 baud; the expected serial number,
                // firmware, calibration date and five logs come from af100x-tests.txt.
                Assert.True(device.Connect(sim.Port, 115200));
                device.GetBasicInformation();
                device.Disconnect();
                Assert.Equal("AF100123", info[_DEF_LANG.ID_J051_SERIAL_NUMBER[0]]);
                Assert.Equal("02.07", info[_DEF_LANG.ID_J050_DEVICE_FIRMWARE_VERSION[0]]);
                Assert.Equal(new DateTime(2024, 3, 15, 10, 30, 0), info[_DEF_LANG.ID_J090_CALIBRATION_DATE[0]]);
                Assert.Equal(5, device.NumTotalTestLogs);
            }
        }

        [Fact]
        public void LoginTypeHandshakePassesOverStandIn()
        {
            using (var sim = new SimOnPty("login", "0", _DEF_VERSION.PART_TYPE.ToString(), "login-events.txt"))
            {
                // The main form is built on the UI thread; only its side effect, the static
                // PanelConnect.s_serialManager, is used here.
                UiThread.Get(() => UiThread.MainForm);   // builds PanelConnect and its SerialManager
                PanelConnect.s_curConnType = EN_CONN_TYPE.SERIAL;
                SerialManager manager = PanelConnect.s_serialManager;
                manager.F_StartReceiveSerial(sim.Port, 115200);
                // Packet 0x40 with payload 1 and then 0x46 with no data start the handshake; 0x46
                // is answered with the info reply and then the TE_ID reply.
                manager.F_SendPacket(0x40, 1, new byte[] { 1 });
                manager.F_SendPacket(0x46, 0, null);
                // Polls every 100 ms for up to 10 s; the receive is stopped before the asserts, so
                // a failed handshake leaves no port open.
                for (DateTime end = DateTime.Now.AddSeconds(10); SerialState.s_HS_Connect == 0 && DateTime.Now < end; ) Thread.Sleep(100);
                manager.F_StopReceiveSerial();
                Assert.Equal(1, SerialState.s_HS_Connect);
                Assert.Equal(_DEF_VERSION.PART_TYPE, SerialState.s_Te_ID_t.Part_type_f);
                Assert.Equal((byte)'H', SerialState.s_Te_ID_t.HS_ID_1);
            }
        }

        // A late read takes the handshake's two replies (0x46 info, then 0x47 TE_ID) together.
        [Fact]
        public void TwoRepliesInOneReadAreBothDecoded()
        {
            // A frame is the start byte, command id, data length, the data, and then a CRC16 over
            // the first length+3 bytes stored high byte first. A 4-byte struct therefore gives a
            // 9-byte frame with the CRC at indexes 7 and 8.
            Func<E_HS, object, byte[]> frame = (id, data) =>
            {
                byte[] d = SerialState.F_StructureToByte(data), f = new byte[d.Length + 5];
                f[0] = (byte)E_HS.COMMAND_START; f[1] = (byte)id; f[2] = (byte)d.Length; d.CopyTo(f, 3);
                uint crc = _DEF_CRC.CRC16(f, d.Length + 3);
                f[d.Length + 3] = (byte)(crc >> 8); f[d.Length + 4] = (byte)crc;
                return f;
            };
            UiThread.Get(() => UiThread.MainForm);
            // Cleared so that the asserted 1 can only come from decoding this buffer.
            SerialState.s_HS_Connect = 0;
            byte[] read = frame(E_HS.COMMAND_TE_INFO, new TE_INFO_T { FW_Ver_1 = 7 }).Concat(frame(E_HS.COMMAND_TE_ID, new TE_ID_T { Part_type_f = _DEF_VERSION.PART_TYPE })).ToArray();
            try
            {
                // F_CommandReceive is private, so it is invoked by reflection with both frames in
                // one array, as a late read would deliver them.
                typeof(SerialManager).GetMethod("F_CommandReceive", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(PanelConnect.s_serialManager, new object[] { read });
                Assert.Equal(7, SerialState.s_Te_Info_t.FW_Ver_1);
                Assert.Equal(1, SerialState.s_HS_Connect);
            }
            finally { SerialState.s_HS_Connect = 0; }
        }
    }
}
