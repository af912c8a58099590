using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using FenvoniaCommon;
using FenvoniaCommon.BaseControls;
using Xunit;
using ZenvoTix.Panels;

namespace ZenvoTix.Tests
{
    // BLE jobs through SubConnBLE as the program joins it, against the Windows BLE stand-in
    // (stubs/WinRT) with its ble_devices.txt, af50ad_testlog.txt and printer file beside the tests.
    public class BleTests
    {
        const BindingFlags ANY = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        const string AF50AD_ADDRESS = "C0:FF:EE:50:AD:01", PRINTER_ADDRESS = "C0:FF:EE:9B:00:02";
        static readonly string s_dir = AppDomain.CurrentDomain.BaseDirectory;
        static AlcoMainForm s_form;
        static SubConnBLE s_ble;
        static readonly Lazy<bool> s_connected = new Lazy<bool>(StartAndConnect);

        static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, ANY).GetValue(o);
        static T Ui<T>(Func<T> f) => UiThread.Get(f);
        static void WaitFor(Func<bool> done, int seconds = 30)
        {
            for (DateTime end = DateTime.Now.AddSeconds(seconds); !done(); Thread.Sleep(100))
                Assert.True(DateTime.Now < end, "timed out");
        }

        // "AF-50AD" is picked on the start panel of the main form (which lays out the panels and
        // starts the scan), then the first device found is connected.
        static bool StartAndConnect()
        {
            s_form = UiThread.MainForm;
            Ui(() =>
            {
                PanelStart start = Field<PanelStart>(s_form, "UC_DeviceListPanel");
                Field<G32_Combo_Sky>(start, "CB_ProductNameList").F_SelectItem("AF-50AD");
                typeof(PanelStart).GetMethod("BTNSky_Select_MouseClick", ANY).Invoke(start, new object[] { null, null });
                return s_ble = SubConnBLE.s_self;
            });
            WaitFor(() => Ui(() => s_ble.GetSelectedMACAddress()) != "");
            Ui(() => s_ble.ConnectSelectedDevice());
            WaitFor(() => SerialState.s_HS_Connect == 4);
            return true;
        }

        static string DeviceInfo(string[] id) => Ui(() => AlcoMainForm.s_instance.UC_DeviceInfoPanel.Controls.Find("LBL_" + id[0], true)
            .OfType<M10_NamedLabel_Base>().Single().P_ContentText);

        [Fact]
        public void ScanFindsTheStandInDevices()
        {
            Assert.True(s_connected.Value);
            Assert.Equal(AF50AD_ADDRESS, Ui(() => s_ble.GetSelectedMACAddress()));
            Assert.Contains(PRINTER_ADDRESS, Field<Dictionary<string, string>>(s_ble, "m_dicComboAddressName").Values);
        }

        [Fact]
        public void ConnectToAnAF50ADReadsItsSerialNumberAndFirmware()
        {
            Assert.True(s_connected.Value);
            WaitFor(() => DeviceInfo(_DEF_LANG.ID_J050_DEVICE_FIRMWARE_VERSION) != "");
            Assert.Equal("AD502401", DeviceInfo(_DEF_LANG.ID_J051_SERIAL_NUMBER));
            Assert.Equal("10.12", DeviceInfo(_DEF_LANG.ID_J050_DEVICE_FIRMWARE_VERSION));
        }

        // The records of the data file: date, and mouthpiece (blow mode 0-5) or funnel.
        static List<(DateTime, bool)> DataFileRecords() => File.ReadAllLines(Path.Combine(s_dir, "af50ad_testlog.txt"))
            .Where(l => l.Length > 0 && char.IsDigit(l[0])).Select(l => l.Split(';'))
            .Select(f => (DateTime.Parse(f[0]), int.Parse(f[1]) <= 5)).ToList();

        [Fact]
        public void ReadingItsLogsFillsTheGridWithTheRecordsOfTheDataFile()
        {
            Assert.True(s_connected.Value);
            var expected = DataFileRecords();
            int numMP = expected.Count(r => r.Item2);
            DataGridView grid = Field<DataGridView>(s_form.UC_TestLogsDisplayPanel, "DGV_TestLog");
            Ui(() => { s_form.UC_TestLogsDisplayPanel.ClearTestLogs(false); return 0; });
            // As the read-log worker asks: each log by index, funnel numbers after the mouthpiece ones.
            SubConnBLE.s_testNumberStartIndex = 0;
            s_ble.F_SendPacketReadLog(0, (ushort)numMP, true);
            WaitFor(() => Ui(() => grid.Rows.Count) == numMP);
            SubConnBLE.s_testNumberStartIndex = numMP;
            s_ble.F_SendPacketReadLog(0, (ushort)(expected.Count - numMP), false);
            WaitFor(() => Ui(() => grid.Rows.Count) == expected.Count);

            var rows = Ui(() => grid.Rows.Cast<DataGridViewRow>().Select(r => (
                Convert.ToString(r.Cells[_DEF_LANG.ID_U431_TEST_DATE[0]].Value) + " " + Convert.ToString(r.Cells[_DEF_LANG.ID_U433_TEST_TIME[0]].Value),
                Convert.ToString(r.Cells[_DEF_LANG.ID_U450_TEST_TYPE[0]].Value))).ToList());
            var inOrder = expected.Where(r => r.Item2).Concat(expected.Where(r => !r.Item2)).ToList();
            for (int i = 0; i < rows.Count; i++)
            {
                Assert.Equal(inOrder[i].Item1.ToString("yyyy-MM-dd HH:mm"), DateTime.Parse(rows[i].Item1).ToString("yyyy-MM-dd HH:mm"));
                Assert.Equal(_DEF_LANG.GET_TEXT(inOrder[i].Item2 ? _DEF_LANG.ID_U451_MOUTHPIECE : _DEF_LANG.ID_U453_FUNNEL), rows[i].Item2);
            }
        }

        [Fact]
        public void PrintOfOneRowReachesThePrinterFileWithTheSlip()
        {
            Assert.True(s_connected.Value);
            PanelTestLog panel = s_form.UC_TestLogsDisplayPanel;
            DataGridView grid = Field<DataGridView>(panel, "DGV_TestLog");
            if (Ui(() => grid.Rows.Count) == 0)
            {
                s_ble.F_SendPacketReadLog(0, 1, true);
                WaitFor(() => Ui(() => grid.Rows.Count) > 0);
            }
            string slip = Ui(() => (string)typeof(PanelTestLog).GetMethod("BuildPrintTextFromRow", ANY).Invoke(panel, new object[] { grid.Rows[0] }));
            string printerFile = Path.Combine(s_dir, "ble_printer_out.txt");
            long before = File.Exists(printerFile) ? new FileInfo(printerFile).Length : 0;

            Assert.Equal(Tuple.Create(true, "OK"), SubConnBLE.F_PrintToBLEPrinter(slip));

            byte[] all = File.ReadAllBytes(printerFile);
            Assert.Equal(slip, System.Text.Encoding.UTF8.GetString(all, (int)before, all.Length - (int)before));
        }

        [Fact]
        public void AnUnknownAddressFailsWithTheCodesOwnMessage()
        {
            Assert.True(s_connected.Value);
            var result = s_ble.ConnectPrinterDevice("00:11:22:33:44:55").Result;
            Assert.False(result.isSuccess);
            Assert.Equal(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_P121_PRINTER_DEVICE_NOT_FOUND), result.message);
        }
    }
}
