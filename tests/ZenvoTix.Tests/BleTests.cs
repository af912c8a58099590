/*
 * Drives the main form's own handlers by reflection and polls shared static state until each
 * asynchronous BLE step has finished. Field and Click reach non-public fields and handlers, Ui and
 * UiThread.Run carry that work through UiThread, and WaitFor polls every 50 ms until a timeout.
 * The form, the SubConnBLE instance and its panels are statics shared by every test. For that
 * reason both SelectModel and AnsweringOk log out, and WaitForBleLetGo holds each test until the
 * BLE workers are idle. Messages the program shows collect in UiThread.Messages, and tests check
 * them by draining that list with TakeMessages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using FenvoniaCommon;
using FenvoniaCommon.BaseControls;
using FenvoniaCommon.BaseForms;
using Xunit;
using ZenvoTix.Panels;

namespace ZenvoTix.Tests
{
    // The BLE testers (AF-50AD, DA-9100) as a user reaches them: start panel, connection panel, test-log
    // and config panels of the main form, through their own handlers, against the Windows BLE stand-in
    // (stubs/WinRT) and its ble_devices.txt, tester data files and printer file beside the tests.
    // Each test connects, answers the program's message boxes with OK, and logs out at its end.
    public class BleTests
    {
        /// <summary>
        /// Both public and non-public instance members, because the handlers and controls driven
        /// here are mostly private fields and methods.
        /// </summary>
        const BindingFlags ANY = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        /// <summary>
        /// The texts the scan combo must show for the two tester entries of ble_devices.txt;
        /// SelectModel waits until the combo text equals one of them.
        /// </summary>
        const string AF50AD = "C0:FF:EE:50:AD:01", DA9100 = "C0:FF:EE:91:00:03";
        static readonly string s_dir = AppDomain.CurrentDomain.BaseDirectory;
        static AlcoMainForm Form => UiThread.MainForm;
        static PanelTestLog TestLog => Form.UC_TestLogsDisplayPanel;
        static SubConnBLE Ble => SubConnBLE.s_self;

        /// <summary>
        /// Looks the field up on the runtime type only; a private field declared in a base class is
        /// not found, and an unknown name fails with NullReferenceException.
        /// </summary>
        static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, ANY).GetValue(o);
        /// <summary>
        /// Calls the handler synchronously with (sender, null), so a handler that reads its event
        /// args would fail here; exceptions come back wrapped in TargetInvocationException.
        /// </summary>
        static void Click(object target, string handler, object sender = null) => target.GetType().GetMethod(handler, ANY).Invoke(target, new[] { sender, null });
        static T Ui<T>(Func<T> f) => UiThread.Get(f);
        static void WaitFor(Func<bool> done, int seconds = 20)
        {
            // The condition is tested before the deadline on every pass, so a condition that turns
            // true on the last poll still passes; otherwise the test fails with "timed out".
            for (DateTime end = DateTime.Now.AddSeconds(seconds); !done(); Thread.Sleep(50))
                Assert.True(DateTime.Now < end, "timed out");
        }
        static string Text(string[] id) => _DEF_LANG.GET_TEXT(id);
        /// <summary>
        /// Returns the messages shown since the last call and empties the list, doing both steps
        /// under one lock on that list.
        /// </summary>
        static List<string> TakeMessages() { lock (UiThread.Messages) { var m = UiThread.Messages.ToList(); UiThread.Messages.Clear(); return m; } }

        static void AnsweringOk(Action test)
        {
            // Drops messages left over by earlier tests, so each test asserts only on its own.
            TakeMessages();
            UiThread.Answer = DialogResult.OK;
            // Logout runs even when the test fails, and Answer is reset even when Logout itself
            // throws, so a broken test does not leave later tests connected or answering OK.
            try { test(); }
            finally { try { Logout(); } finally { UiThread.Answer = null; } }
        }

        // The disconnect icon; then waits until the BLE layer has let go of the device and its workers.
        static void Logout()
        {
            Assert.NotNull(Form);   // built on first use, with the menu panel
            UiThread.Run(() => Click(SubPanelMenu.s_instance, "M_btnIcon_Logout_MouseClick"));
            WaitForBleLetGo();
        }

        /// <summary>
        /// Ready only when the WinRT instance field is null and none of the three workers is busy,
        /// so the next connect starts from an idle BLE layer.
        /// </summary>
        static void WaitForBleLetGo() => WaitFor(() => Ui(() => Field<object>(Ble, "_winRTBLEInstance") == null
            && new[] { "_bgwConnectWorker", "_bgwSendWorker", "_bgwReceiveWorker" }.All(w => !Field<BackgroundWorker>(Ble, w).IsBusy)));

        static G31_Combo_Dark Devices => Field<G31_Combo_Dark>(Ble, "CB_BLEDeviceAddresses");

        // The model on the start panel (which starts the scan), once the scan has found the device.
        static void SelectModel(string product, string address)
        {
            // Starts from a logged-out state, so a connection left over by an earlier test never
            // carries into this one.
            Logout();
            PanelTestLog.s_instance = TestLog;   // other tests build test-log panels of their own
            UiThread.Run(() =>
            {
                PanelStart start = Field<PanelStart>(Form, "UC_DeviceListPanel");
                Field<G32_Combo_Sky>(start, "CB_ProductNameList").F_SelectItem(product);
                Click(start, "BTNSky_Select_MouseClick");
            });
            // The item is selected again on every poll because the address appears only once the
            // scan has added it to the combo.
            WaitFor(() => Ui(() => { Devices.F_SelectItem(address); return Devices.F_GetText() == address; }));
        }

        // ... then Connect on the connection panel, until the config panel opens.
        static void Connect(string product, string address)
        {
            SelectModel(product, address);
            UiThread.Run(() => Click(Form.UC_DeviceConnectionPanel, "BTNSky_Connect_MouseClick"));
            // All three conditions are read in one poll; the state value 4 is the one the tests
            // take as connected.
            WaitFor(() => SerialState.s_HS_Connect == 4 && !PanelConnect.s_isConnecting && Ui(() => Form.M_menu21_Config.Visible));
        }

        /// <summary>
        /// Finds the label named "LBL_" plus the id's first element; Single fails if there are none
        /// or several.
        /// </summary>
        static string DeviceInfo(string[] id) => Ui(() => Form.UC_DeviceInfoPanel.Controls.Find("LBL_" + id[0], true)
            .OfType<M10_NamedLabel_Base>().Single().P_ContentText);

        [Fact]
        public void ConnectReadsTheChosenAF50ADAndOpensConfigCancelAndLogoutLetItGo()
        {
            AnsweringOk(() =>
            {
                SelectModel("AF-50AD", AF50AD);
                // Cancel before connecting must bring back the start panel and still release the
                // BLE layer, which is checked before the real connect below.
                UiThread.Run(() => Click(Form.UC_DeviceConnectionPanel, "BTNSky_Cancel_MouseClick"));
                Assert.True(Ui(() => Field<PanelStart>(Form, "UC_DeviceListPanel").Visible));
                WaitForBleLetGo();

                Connect("AF-50AD", AF50AD);
                // The device info arrives after the config panel opens, so the test waits for the
                // firmware label before reading any label.
                WaitFor(() => DeviceInfo(_DEF_LANG.ID_J050_DEVICE_FIRMWARE_VERSION) != "");
                // These three values must match the serial, firmware and calibration lines of the
                // AF-50AD data file.
                Assert.Equal("AD502401", DeviceInfo(_DEF_LANG.ID_J051_SERIAL_NUMBER));
                Assert.Equal("10.12", DeviceInfo(_DEF_LANG.ID_J050_DEVICE_FIRMWARE_VERSION));
                Assert.Equal(new DateTime(2025, 1, 15), DateTime.Parse(DeviceInfo(_DEF_LANG.ID_J090_CALIBRATION_DATE)).Date);
                Assert.Empty(TakeMessages());

                Logout();
                // After logout the connection state is back to 0 and the config menu is hidden
                // again.
                Assert.Equal(0, SerialState.s_HS_Connect);
                Assert.True(Ui(() => Field<PanelStart>(Form, "UC_DeviceListPanel").Visible && !Form.M_menu21_Config.Visible));
            });
        }

        [Fact]
        public void DA9100ChosenWhileTheDeviceReportsAF50ADWarnsOnceAndStillConnects()
        {
            AnsweringOk(() =>
            {
                Connect("DA-9100", AF50AD);
                // Exactly one mismatch message, while Connect has already waited for the
                // connection to complete.
                Assert.Equal(new[] { Text(_DEF_LANG.ID_H730_DEVICE_MODEL_MISMATCH) }, TakeMessages());
            });
        }

        // The tests of a tester's data file, each log (mouthpiece: blow mode 0-5, funnel) in file order.
        static List<(DateTime time, bool isMP)> DataFile(string name) => File.ReadAllLines(Path.Combine(s_dir, name))
            .Where(l => l.Length > 0 && char.IsDigit(l[0])).Select(l => l.Split(';'))
            .Select(f => (DateTime.ParseExact(f[0], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), int.Parse(f[1]) <= 5)).ToList();

        /// <summary>
        /// Built in the same form as GridRows: the program's date format, the time without seconds,
        /// and the test-type text.
        /// </summary>
        static string Row(DateTime time, bool isMP) => time.ToString(_DEF_VERSION.F_GetLangFormat_DATE(), CultureInfo.InvariantCulture)
            + " " + time.ToString("HH:mm") + " " + Text(isMP ? _DEF_LANG.ID_U451_MOUTHPIECE : _DEF_LANG.ID_U453_FUNNEL);

        /// <summary>
        /// Cells are looked up by the column name given by each id's first element, then joined
        /// with spaces.
        /// </summary>
        static List<string> GridRows() => Ui(() => Field<DataGridView>(TestLog, "DGV_TestLog").Rows.Cast<DataGridViewRow>()
            .Select(r => string.Join(" ", new[] { _DEF_LANG.ID_U431_TEST_DATE, _DEF_LANG.ID_U433_TEST_TIME, _DEF_LANG.ID_U450_TEST_TYPE }
                .Select(id => Convert.ToString(r.Cells[id[0]].Value)))).ToList());

        /// <summary>
        /// The menu handler is passed the event-log icon as sender, which makes it open the
        /// test-log panel.
        /// </summary>
        static void OpenTestLogPanel() => UiThread.Run(() => Click(SubPanelMenu.s_instance, "BtnIcon_MouseClick", Field<object>(SubPanelMenu.s_instance, "btnIcon_EventLog")));

        // Read on the test-log panel, the range chosen in its BaseScanLogForm, until the read ends.
        static List<string> ReadLogs(Action<Control.ControlCollection> choose)
        {
            // Queued with BeginInvoke so that Run returns before the handler starts; the handler
            // keeps running while its range dialog is open.
            UiThread.Run(() => TestLog.BeginInvoke(new Action(() => Click(TestLog, "M_btnSky_ReadLog_MouseClick"))));
            BaseScanLogForm form = null;
            WaitFor(() => (form = Ui(() => Application.OpenForms.OfType<BaseScanLogForm>().FirstOrDefault(f => f.Visible))) != null);
            // Setting DialogResult to OK closes the dialog, and the read handler then carries on
            // with the range chosen here.
            UiThread.Run(() => { choose(form.Controls); form.DialogResult = DialogResult.OK; });
            // The read counts as finished only when the Read button is enabled again and the scan
            // worker is idle.
            WaitFor(() => Ui(() => Field<A12_Button_Sky>(TestLog, "BTNSky_ReadLog").P_Enabled) && !Field<BackgroundWorker>(TestLog, "m_bgwScanWorker").IsBusy);
            return GridRows();
        }

        /// <summary>
        /// The dialog numbers tests from 1: a range of 2 to 3 reads mp[1] and mp[2], which is why
        /// the first case below expects Skip(1).Take(2).
        /// </summary>
        static void ByIndex(Control.ControlCollection c, int from, int to)
        {
            ((RadioButton)c["RB_ScanByIndex"]).Checked = true;
            ((NumericUpDown)c["NUD_IndexFrom"]).Value = from;
            ((NumericUpDown)c["NUD_IndexTo"]).Value = to;
        }

        [Fact]
        public void ReadLogFillsTheGridWithTheDevicesTestsInTheChosenRange()
        {
            AnsweringOk(() =>
            {
                Connect("AF-50AD", AF50AD);
                OpenTestLogPanel();
                var tests = DataFile("af50ad_testlog.txt");
                var mp = tests.Where(t => t.isMP).ToList();

                // Tests 2-3 of the mouthpiece log.
                Assert.Equal(mp.Skip(1).Take(2).Select(t => Row(t.time, true)),
                    ReadLogs(c => { ByIndex(c, 2, 3); ((CheckBox)c["CB_Funnel"]).Checked = false; }));

                // 4-6 March, both logs: the mouthpiece tests, then the funnel ones.
                DateTime from = new DateTime(2025, 3, 4), to = new DateTime(2025, 3, 6);
                Assert.Equal(tests.Where(t => t.time.Date >= from && t.time.Date <= to).OrderBy(t => !t.isMP).Select(t => Row(t.time, t.isMP)),
                    ReadLogs(c =>
                    {
                        ((RadioButton)c["RB_ScanByDate"]).Checked = true;
                        ((DateTimePicker)c["DTP_DateFrom"]).Value = from;
                        ((DateTimePicker)c["DTP_DateTo"]).Value = to;
                    }));
                Assert.Empty(TakeMessages());
            });
        }

        [Fact]
        public void PrintSendsTheSlipOfTheReadTestToTheBlePrinter()
        {
            AnsweringOk(() =>
            {
                Connect("AF-50AD", AF50AD);
                OpenTestLogPanel();
                // With nothing read yet the grid is empty, so printing shows only the no-items
                // message.
                UiThread.Run(() => Click(TestLog, "BTNSky_Print_MouseClick"));   // nothing read yet
                Assert.Equal(new[] { Text(_DEF_LANG.ID_U550_NO_ITEMS) }, TakeMessages());

                ReadLogs(c => { ByIndex(c, 1, 1); ((CheckBox)c["CB_Funnel"]).Checked = false; });
                DataGridView grid = Field<DataGridView>(TestLog, "DGV_TestLog");
                // The expected slip comes from the panel's own private builder, applied to the
                // single row read.
                string slip = Ui(() => (string)typeof(PanelTestLog).GetMethod("BuildPrintTextFromRow", ANY).Invoke(TestLog, new object[] { grid.Rows[0] }));
                string printerFile = Path.Combine(s_dir, "ble_printer_out.txt");
                // The played printer appends everything it receives, so only the bytes written
                // after this point are compared.
                long before = File.Exists(printerFile) ? new FileInfo(printerFile).Length : 0;

                UiThread.Run(() => Click(TestLog, "BTNSky_Print_MouseClick"));

                Assert.Equal(new[] { Text(_DEF_LANG.ID_P100_PRINT_SEND_SUCCESS) }, TakeMessages());
                byte[] all = File.ReadAllBytes(printerFile);
                // The slip must reach the printer as UTF-8 bytes for this comparison to hold.
                Assert.Equal(slip, System.Text.Encoding.UTF8.GetString(all, (int)before, all.Length - (int)before));
                Assert.Contains("AD502401", slip);
            });
        }

        [Fact]
        public void DeleteEmptiesTheLogsOfTheDevice()
        {
            AnsweringOk(() =>
            {
                // The DA-9100 of the stand-in, so that the AF-50AD keeps its tests for the other tests.
                Connect("DA-9100", DA9100);
                Assert.Empty(TakeMessages());   // the models agree
                // A non-zero count before deleting shows that the zero counts checked below come
                // from the delete.
                Assert.NotEqual(0, SerialState.s_Te_AD_Device_Info2_t.Total_Num_Test_Mouthpiece);
                OpenTestLogPanel();

                UiThread.Run(() => Click(TestLog, "M_btnSky_DelLog_MouseClick"));
                // Both logs are emptied by the delete; the confirmation it asks for is answered OK
                // through UiThread.Answer.
                WaitFor(() => SerialState.s_Te_AD_Device_Info2_t.Total_Num_Test_Mouthpiece == 0 && SerialState.s_Te_AD_Device_Info2_t.Total_Num_Test_Funnel == 0);

                // Clicked directly rather than through ReadLogs, because with both counts at 0 no
                // range dialog is expected, only a message.
                UiThread.Run(() => Click(TestLog, "M_btnSky_ReadLog_MouseClick"));   // nothing left to read
                // In order: the delete confirmation, whose two texts are joined by a newline, then
                // the no-items message from the read.
                Assert.Equal(new[] { Text(_DEF_LANG.ID_U530_LOG_DEL_CONFIRM) + Environment.NewLine + Text(_DEF_LANG.ID_U540_LOG_DEL_PRESS_OK), Text(_DEF_LANG.ID_U550_NO_ITEMS) },
                    TakeMessages());
            });
        }

        [Fact]
        public void ConfigSendSetsTheDeviceClockAndThePanelShowsIt()
        {
            // Fetched before connecting so that the checkbox can still be restored after the test.
            PanelConfig config = Form.M_menu21_Config;
            D20_Check_SkyText usePcTime = Field<D20_Check_SkyText>(config, "M_chk_timePC");
            AnsweringOk(() =>
            {
                Connect("AF-50AD", AF50AD);
                // A time far from now, so seeing it on the panel shows that the device clock was
                // set from the picker and not from the PC.
                DateTime sent = new DateTime(2031, 7, 8, 9, 10, 11);
                // The finally block checks "use PC time" again, so later tests send the PC clock.
                try
                {
                    UiThread.Run(() =>
                    {
                        // With "use PC time" unchecked, the picker value is what gets sent.
                        usePcTime.P_Checked = false;
                        Field<DateTimePicker>(config, "M_dTPickTimePC").Value = sent;
                        Click(config, "M_btnSky_SendTime_MouseClick");
                    });
                    // The reset confirmation is the only message shown.
                    Assert.Equal(new[] { Text(_DEF_LANG.ID_M310_SURE_RESET) }, TakeMessages());
                    // The device clock keeps running after it is set, so the shown time only has
                    // to be within 10 seconds of the time sent; it is parsed with the program's
                    // time format and English culture.
                    WaitFor(() => Ui(() => DateTime.TryParseExact(Field<N10_NamedLabel>(config, "M_lbl_TimeDev").P_InputText, _DEF_VERSION.F_GetLangFormat_TIME(),
                        _DEF_LANG.CULTURE_EN, DateTimeStyles.None, out DateTime shown) && Math.Abs((shown - sent).TotalSeconds) < 10));
                }
                finally { UiThread.Run(() => usePcTime.P_Checked = true); }
            });
        }
    }
}
