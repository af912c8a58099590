/*
 * Runs the test-log jobs on an AF-100X. One Af100xConnected fixture connects the simulated device
 * once for the whole class, and each test then reads, filters, recomputes or exports through the
 * Test Log panel. Results are checked against the simulator's own data file. Dialogs that handlers
 * open are answered from a WinForms timer on the UI thread, because the handlers block inside
 * modal loops. Tests share one grid and xunit does not fix their order, so tests that need every
 * record call ReadAll first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using FenvoniaCommon;
using FenvoniaCommon.BaseControls;
using FenvoniaCommon.BaseForms;
using MiniExcelLibs;
using Xunit;
using ZenvoTix.Devices;
using ZenvoTix.Panels;

namespace ZenvoTix.Tests
{
    // From the program's start: AF-100X chosen on the start panel, its port picked and the
    // Connection panel's Connect pressed, against the DeviceSim stand-in (af100x-tests.txt).
    public sealed class Af100xConnected : IDisposable
    {
        /// <summary>
        /// The simulator runs in af100x mode with the data file this class also parses, so the
        /// expectations and the device agree.
        /// </summary>
        internal readonly SimOnPty Sim = new SimOnPty("af100x", "af100x-tests.txt");

        public Af100xConnected()
        {
            try { Connect(); } catch { Dispose(); throw; }   // xunit disposes no fixture whose constructor failed
        }

        void Connect()
        {
            UiThread.Answer = DialogResult.OK;
            // The form is shared with the other test classes and may be on any panel.
            AlcoMainForm form = UiThread.MainForm;
            UiThread.Run(() =>
            {
                TestLogJobsTests.Call(PanelConnect.s_instance, "BTNSky_Cancel_MouseClick");   // back to the start panel
                PanelStart start = TestLogJobsTests.Field<PanelStart>(form, "UC_DeviceListPanel");
                TestLogJobsTests.Field<G32_Combo_Sky>(start, "CB_ProductNameList").F_SelectItem(AF100X.productName);
                TestLogJobsTests.Call(start, "BTNSky_Select_MouseClick");
                G31_Combo_Dark port = TestLogJobsTests.Field<G31_Combo_Dark>(TestLogJobsTests.Field<SubConnSerial>(PanelConnect.s_instance, "SubConnSerial"), "combo_Port");
                port.F_SetItemsAll(new[] { Sim.Port });
                port.F_SelectItem(Sim.Port);
                TestLogJobsTests.Call(PanelConnect.s_instance, "BTNSky_Connect_MouseClick");
            });
            // Connected once the Test Log panel is visible and the connect check is over, within
            // the 20 s default.
            TestLogJobsTests.WaitFor(() => UiThread.Get(() => form.UC_TestLogsDisplayPanel.Visible) && !PanelConnect.s_isConnecting);
        }

        public void Dispose()
        {
            // Cancel on the Connection panel ends the connection; the simulator and the automatic
            // answer are released even if that throws.
            try { UiThread.Run(() => TestLogJobsTests.Call(PanelConnect.s_instance, "BTNSky_Cancel_MouseClick")); }
            finally { Sim.Dispose(); UiThread.Answer = null; }
        }
    }

    /// <summary>
    /// The class fixture means one connection is shared by every test here.
    /// </summary>
    public class TestLogJobsTests : IClassFixture<Af100xConnected>
    {
        const BindingFlags ANY = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        /// <summary>
        /// Internal so the fixture can use the same reflection helpers.
        /// </summary>
        internal static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, ANY).GetValue(o);
        internal static void Call(object o, string handler) => o.GetType().GetMethod(handler, ANY).Invoke(o, new object[] { null, null });
        internal static void WaitFor(Func<bool> done, int seconds = 20)
        {
            for (DateTime end = DateTime.Now.AddSeconds(seconds); !done(); Thread.Sleep(100))
                Assert.True(DateTime.Now < end, "timed out");
        }

        static PanelTestLog Panel => UiThread.MainForm.UC_TestLogsDisplayPanel;
        static DataGridView Grid => Field<DataGridView>(Panel, "DGV_TestLog");

        // The stand-in's data file: header lines key=value, then one test a line.
        static readonly string[] s_lines = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "stubs", "DeviceSim", "af100x-tests.txt"))
            .Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")).ToArray();
        /// <summary>
        /// Header lines are the entries of s_lines (trimmed, blank and # lines dropped) that start
        /// with key=; Single fails if the key is missing or repeated.
        /// </summary>
        static string Header(string key) => s_lines.Single(l => l.StartsWith(key + "=")).Substring(key.Length + 1);
        /// <summary>
        /// Record lines are those without "=". Each gets a 1-based number by position and its date
        /// from field 0. It counts as Fail when field 4 × 10 ≤ field 1, e.g. field 1 = 40 and field
        /// 4 = 3 give 30 ≤ 40, so failed.
        /// </summary>
        static readonly List<(int No, DateTime Date, bool Fail)> s_records = s_lines.Where(l => !l.Contains("=")).Select(l => l.Split(','))
            .Select((f, i) => (i + 1, DateTime.ParseExact(f[0], "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture), int.Parse(f[4]) * 10 <= int.Parse(f[1]))).ToList();

        /// <summary>
        /// A cell is looked up by column name, the first entry of a language ID array.
        /// </summary>
        static string Cell(DataGridViewRow r, string[] id) => Convert.ToString(r.Cells[id[0]].Value);
        /// <summary>
        /// The grid's expected texts for a record: its number, its date in the language's date
        /// format with invariant culture, and its HH:mm time.
        /// </summary>
        static string[] Shown(int no) { var r = s_records[no - 1]; return new[] { no.ToString(), r.Date.ToString(_DEF_VERSION.F_GetLangFormat_DATE(), CultureInfo.InvariantCulture), r.Date.ToString("HH:mm") }; }
        static List<string[]> GridRows() => UiThread.Get(() => Grid.Rows.Cast<DataGridViewRow>()
            .Select(r => new[] { Cell(r, _DEF_LANG.ID_U410_TEST_NUMBER), Cell(r, _DEF_LANG.ID_U431_TEST_DATE), Cell(r, _DEF_LANG.ID_U433_TEST_TIME) }).ToList());
        /// <summary>
        /// Single fails if the number is missing or shown twice.
        /// </summary>
        static DataGridViewRow Row(int no) => Grid.Rows.Cast<DataGridViewRow>().Single(r => Cell(r, _DEF_LANG.ID_U410_TEST_NUMBER) == no.ToString());

        // Runs a panel handler on the UI thread while a timer answers, once each, the dialogs it opens.
        static void WithDialogs(string handler, params Func<Form, bool>[] answers)
        {
            // The whole handler runs on the UI thread; its dialogs run nested message loops in
            // which the timer still ticks.
            UiThread.Run(() =>
            {
                // Forms already answered are skipped, so a dialog that is still closing is not
                // answered a second time.
                var answered = new HashSet<Form>();
                using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
                {
                    timer.Tick += (s, e) =>
                    {
                        // Each visible form is offered to the answers in turn; the first that
                        // recognises it handles it.
                        foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !answered.Contains(f)).ToList())
                            if (answers.Any(a => a(f))) answered.Add(f);
                    };
                    timer.Start();
                    // Blocks while the handler's modal dialogs are open; the timer is disposed
                    // once the call returns.
                    Call(Panel, handler);
                }
            });
        }

        /// <summary>
        /// Recognises the scan-range dialog, lets the test set its controls, then presses OK.
        /// </summary>
        static Func<Form, bool> ScanRange(Action<BaseScanLogForm> choose) => f =>
        {
            if (!(f is BaseScanLogForm scan)) return false;
            choose(scan);
            ((Button)scan.Controls["BTN_OK"]).PerformClick();
            return true;
        };
        /// <summary>
        /// Presses the given format button on the export dialog.
        /// </summary>
        static Func<Form, bool> Export(string button) => f =>
        {
            if (!(f is ExportDialogForm)) return false;
            ((Button)f.Controls[button]).PerformClick();
            return true;
        };
        // Mono's save dialog is a managed form: the file name is typed and Save pressed.
        static Func<Form, bool> SaveAs(string path) => f =>
        {
            if (f.GetType().FullName != "System.Windows.Forms.CommonDialog+DialogForm") return false;
            // The exact-type check skips ComboBox subclasses in the dialog, leaving the editable
            // file-name box.
            f.Controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            f.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
            return true;
        };

        static void ReadLogs(Action<BaseScanLogForm> choose)
        {
            WithDialogs("M_btnSky_ReadLog_MouseClick", ScanRange(choose));
            WaitFor(() => UiThread.Get(() => Grid.Enabled));   // the read disables the grid until CompletedTestLog
        }
        static void ReadAll()
        {
            // Skips the read when the grid already holds every record; an earlier date or index
            // read may have left it narrowed.
            if (GridRows().Count != s_records.Count) ReadLogs(s => { });
        }
        static void Tick(params int[] numbers) => UiThread.Run(() =>
        {
            // Ticks exactly the listed rows and unticks the rest; Tick() with no numbers clears
            // every tick.
            foreach (DataGridViewRow r in Grid.Rows) r.Cells[_DEF_LANG.ID_U409_SELECT[0]].Value = numbers.Contains(int.Parse(Cell(r, _DEF_LANG.ID_U410_TEST_NUMBER)));
        });
        /// <summary>
        /// A unique temp path so each export writes a new file.
        /// </summary>
        static string TempFile(string ext) => Path.Combine(Path.GetTempPath(), "zt_" + Guid.NewGuid().ToString("N") + ext);
        static string PdfText(string path)
        {
            // pdftotext with -layout and "-" keeps the column layout and writes the text to
            // standard output.
            var p = Process.Start(new ProcessStartInfo("pdftotext", "-layout \"" + path + "\" -") { UseShellExecute = false, RedirectStandardOutput = true });
            string text = p.StandardOutput.ReadToEnd();
            // The output is read before waiting, so a full output pipe cannot stall the process.
            p.WaitForExit();
            return text;
        }
        /// <summary>
        /// Multiline pattern for a row line: number, escaped date and time separated by whitespace.
        /// The whitespace required after the number keeps 2 from matching 20.
        /// </summary>
        static string RowPattern(int no) { string[] s = Shown(no); return @"(?m)^\s*" + s[0] + @"\s+" + Regex.Escape(s[1]) + @"\s+" + s[2] + @"\s"; }

        [Fact]
        public void J8_ConnectAnAF100XFillsTheDeviceInfoAndOpensTheTestLogPanel()
        {
            // Finds the label named "LBL_" plus the ID's first entry anywhere inside the device
            // info panel.
            string Info(string[] id) => UiThread.Get(() => UiThread.MainForm.UC_DeviceInfoPanel.Controls.Find("LBL_" + id[0], true).OfType<M10_NamedLabel_Base>().Single().P_ContentText);
            Assert.Equal(Header("serial"), Info(_DEF_LANG.ID_J051_SERIAL_NUMBER));
            Assert.Equal(Header("firmware"), Info(_DEF_LANG.ID_J050_DEVICE_FIRMWARE_VERSION));
            // The total test count equals the number of records in the data file.
            Assert.Equal(s_records.Count.ToString(), Info(_DEF_LANG.ID_J101_TOTAL_TESTS_AFTER_CALIBRATION));
            Assert.True(UiThread.Get(() => Panel.Visible));
        }

        [Fact]
        public void J31_ReadByDateRangeAndByIndexRangeFillsTheGridWithThoseRecords()
        {
            // Runs from the third record's day to the last record's day, with times dropped.
            DateTime from = s_records[2].Date.Date, to = s_records[s_records.Count - 1].Date.Date;
            ReadLogs(s =>
            {
                ((RadioButton)s.Controls["RB_ScanByDate"]).Checked = true;
                ((DateTimePicker)s.Controls["DTP_DateFrom"]).Value = from;
                ((DateTimePicker)s.Controls["DTP_DateTo"]).Value = to;
            });
            // The date read must bring exactly the records within those days, in file order.
            Assert.Equal(s_records.Where(r => r.Date.Date >= from && r.Date.Date <= to).Select(r => Shown(r.No)), GridRows());

            ReadLogs(s =>
            {
                ((RadioButton)s.Controls["RB_ScanByIndex"]).Checked = true;
                ((NumericUpDown)s.Controls["NUD_IndexFrom"]).Value = 2;
                ((NumericUpDown)s.Controls["NUD_IndexTo"]).Value = 3;
            });
            // The index read of 2 to 3 then replaces the grid with those two records.
            Assert.Equal(new[] { Shown(2), Shown(3) }, GridRows());
        }

        [Fact]
        public void J32_FailOnlyFilterOnTheAF100XGridLeavesTheFailedTestsAndClearBringsAllBack()
        {
            ReadAll();
            // The filter runs on this worker, so each Apply waits for it to stop before the grid
            // is read.
            BackgroundWorker worker = Field<BackgroundWorker>(Panel, "m_bgwFilterWorker");
            void Apply() { UiThread.Run(() => Call(Panel, "BTN_ApplyFilter_MouseClick")); WaitFor(() => !worker.IsBusy); }

            UiThread.Run(() => Field<D30_Check_Filter>(Panel, "CB_TestResultFail").P_Checked = true);
            Apply();
            // Only the records the data file marks as Fail remain.
            Assert.Equal(s_records.Where(r => r.Fail).Select(r => Shown(r.No)), GridRows());

            // Clear followed by Apply must bring back every record.
            UiThread.Run(() => Call(Panel, "BTN_ClearFilter_MouseClick"));
            Apply();
            Assert.Equal(s_records.Select(r => Shown(r.No)), GridRows());
        }

        [Fact]
        public void J33_ChangingUnitAndBBRRecomputesDensityAndAlarmLimitCells()
        {
            ReadAll();
            const int no = 2;   // density 0.032, between the N/A and HIGH bands; alarm level 5
            (string, string) Cells() => UiThread.Get(() => (Cell(Row(no), _DEF_LANG.ID_U425_DENSITY), Cell(Row(no), _DEF_LANG.ID_U750_ALARM_LIMIT)));
            // Setting index 1 before 2 makes the unit change fire even if 2 was already selected;
            // BBR index 0 is the 2000 setting the next assertion expects.
            UiThread.Run(() => { var unit = Field<ComboBox>(Panel, "CB_Unit"); unit.SelectedIndex = 1; unit.SelectedIndex = 2; Field<ComboBox>(Panel, "CB_BBR").SelectedIndex = 0; });
            Assert.Equal(("160", "250"), Cells());   // ug/L at BBR 2000
            UiThread.Run(() => Field<ComboBox>(Panel, "CB_BBR").SelectedIndex = 3);
            Assert.Equal(("139", "250"), Cells());   // BBR 2300 (the alarm limit is kept at BBR 2000)
        }

        [Fact]
        public void J34_ExportListToPdfHoldsTheTickedRows()
        {
            ReadAll();
            // Rows 2 and 5 are ticked; only they should appear in the PDF.
            Tick(2, 5);
            string path = TempFile(".pdf");
            // The export dialog is answered with PDF, then the save dialog with the temp path.
            WithDialogs("BTNSky_ExportList_MouseClick", Export("BTN_PDF"), SaveAs(path));
            string text = PdfText(path);
            Assert.Matches(RowPattern(2), text);
            Assert.Matches(RowPattern(5), text);
            // Row 1 was not ticked.
            Assert.DoesNotMatch(RowPattern(1), text);
            // The list fits on one page, as the footer shows.
            Assert.Contains("Page 1/1", text);
        }

        [Fact]
        public void ExportListWithNoRowTickedIsRefusedWithTheCodesMessage()
        {
            ReadAll();
            // Clears every tick so the export has nothing to write.
            Tick();
            lock (UiThread.Messages) UiThread.Messages.Clear();
            WithDialogs("BTNSky_ExportList_MouseClick", Export("BTN_PDF"));
            // The refusal is the only message, and no save dialog is answered.
            Assert.Equal(new[] { _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U563_NO_ITEMS_SELECTED) }, UiThread.Messages);
        }

        [Fact]
        public void J35_ExportListToExcelHoldsTheTickedRows()
        {
            ReadAll();
            Tick(1, 3, 4);
            string path = TempFile(".xlsx");
            WithDialogs("BTNSky_ExportList_MouseClick", Export("BTN_Excel"), SaveAs(path));
            // The Excel export runs on a background worker, so the test waits for the worker to
            // stop and the file to exist.
            WaitFor(() => !Field<BackgroundWorker>(Panel, "m_bgwExportWorker").IsBusy && File.Exists(path));
            var rows = MiniExcel.Query(path).Cast<IDictionary<string, object>>().Select(r => r.Values.Select(Convert.ToString).ToList()).ToList();
            // The first row read holds the header texts, starting with the test number column.
            Assert.Equal(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U410_TEST_NUMBER), rows[0][0]);
            // The select column is not exported.
            Assert.DoesNotContain(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U409_SELECT), rows[0]);
            // The data rows are the ticked records 1, 3 and 4, compared on their first three
            // cells.
            Assert.Equal(new[] { Shown(1), Shown(3), Shown(4) }, rows.Skip(1).Select(r => r.Take(3).ToArray()));
        }

        [Fact]
        public void J36_ExportOneTestToPdfHoldsTheFirstTickedRow()
        {
            ReadAll();
            // The first failed record is chosen so the report's fail text can be checked.
            int no = s_records.First(r => r.Fail).No;
            Tick(no);
            string path = TempFile(".pdf");
            WithDialogs("BTNSky_ExportTest_MouseClick", Export("BTN_PDF"), SaveAs(path));
            string text = PdfText(path);
            // The report names the test by its number and shows its date and the fail text.
            Assert.Contains("Test result #" + no, text);
            Assert.Contains(Shown(no)[1], text);
            Assert.Contains(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U422_FAIL), text);
        }
    }
}
