/*
 * Checks how the test log panel turns device records into grid rows and pass, fail and error
 * counts, and how its date column sorts. Each test runs its body on the shared UI thread through
 * UiThread.Run, builds a panel, forces its handle, sets up headers from a list of language ids and
 * then adds records. Grid cells and counters are read back through reflection on the panel's
 * non-public fields. Tests that change the static SerialState device info save it first and put it
 * back in a finally block, so later tests see the earlier values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FenvoniaCommon;
using Xunit;
using ZenvoTix.Devices;
using ZenvoTix.Panels;

namespace ZenvoTix.Tests
{
    public class TestLogPanelTests
    {
        const BindingFlags ANY = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        /// <summary>
        /// Looks up an instance field by name, public or not; if the name is misspelt, GetField
        /// returns null and the call throws a NullReferenceException.
        /// </summary>
        static T Get<T>(PanelTestLog p, string name) => (T)typeof(PanelTestLog).GetField(name, ANY).GetValue(p);

        /// <summary>
        /// The second date is the earliest, so an ascending sort has to move it to the front.
        /// </summary>
        static readonly DateTime[] dates = { new DateTime(2024, 3, 5, 9, 0, 0), new DateTime(2023, 12, 1, 10, 0, 0), new DateTime(2024, 1, 15, 11, 0, 0) };

        // Test numbers 0..2: pass (20 < 5*10), fail (80), pass (30); dates out of order.
        static PanelTestLog PanelWithRows(List<string[]> columns)
        {
            PanelTestLog panel = new PanelTestLog();
            // Reading Handle creates the panel's window handle before any headers or rows are
            // added.
            IntPtr handle = panel.Handle;
            panel.InitializeDataGridViewHeaders(columns);
            var densities = new[] { 20, 80, 30 };
            for (int i = 0; i < 3; i++)
                panel.AddTestRowAF100X(new AF100X.TestLog { TestNumber = i, Density = densities[i], WarnLevel = 5, Temperature = 503, BatteryLevel = 5, Datetime = dates[i] });
            return panel;
        }

        static List<string> Column(PanelTestLog p, string[] id) =>
            Get<DataGridView>(p, "DGV_TestLog").Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[id[0]].Value)).ToList();

        [Fact]
        public void AF100XRecordsFillTheGridAndTheSummaryCounts()
        {
            UiThread.Run(() =>
            {
                // The headers come from the AF100X device's list of supported log columns, so the
                // grid has every column the assertions below look up.
                PanelTestLog panel = PanelWithRows(DeviceHelper.GetDevice(AF100X.productName, true, false).supportedTestLogTypes);
                // Test numbers 0, 1 and 2 are shown one higher.
                Assert.Equal(new[] { "1", "2", "3" }, Column(panel, _DEF_LANG.ID_U410_TEST_NUMBER));
                string pass = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U421_PASS), fail = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U422_FAIL);
                Assert.Equal(new[] { pass, fail, pass }, Column(panel, _DEF_LANG.ID_U420_RESULT));
                Assert.Equal("25 / 77", Column(panel, _DEF_LANG.ID_U760_TEMPERATURE)[0]);
                // The counters follow the result of the three rows: two passes, one failure and no
                // errors.
                Assert.Equal(2, Get<int>(panel, "numPasses"));
                Assert.Equal(1, Get<int>(panel, "numFailures"));
                Assert.Equal(0, Get<int>(panel, "numErrors"));
                // Raw readings between two keys move toward the neighbour key's value:
                // 250 lies between 227 (60) and 264 (50), 520 between 503 (25) and 566 (20).
                panel.AddTestRowAF100X(new AF100X.TestLog { TestNumber = 3, Density = 20, WarnLevel = 5, Temperature = 250, BatteryLevel = 5, Datetime = dates[0] });
                panel.AddTestRowAF100X(new AF100X.TestLog { TestNumber = 4, Density = 20, WarnLevel = 5, Temperature = 520, BatteryLevel = 5, Datetime = dates[0] });
                // Skip(3) drops the three rows added by PanelWithRows, leaving only the two added
                // here.
                Assert.Equal(new[] { "54 / 129", "24 / 75" }, Column(panel, _DEF_LANG.ID_U760_TEMPERATURE).Skip(3));
            });
        }

        [Fact]
        public void DateSortOrdersRowsByDate()
        {
            UiThread.Run(() =>
            {
                PanelTestLog panel = PanelWithRows(DeviceHelper.GetDevice(AF100X.productName, true, false).supportedTestLogTypes);
                DataGridView grid = Get<DataGridView>(panel, "DGV_TestLog");
                grid.Sort(grid.Columns[_DEF_LANG.ID_U431_TEST_DATE[0]], ListSortDirection.Ascending);
                // The expected list is the test dates in ascending order, formatted with the
                // program's date format under the invariant culture, which gives the same strings
                // the column shows.
                var expected = dates.OrderBy(d => d).Select(d => d.ToString(_DEF_VERSION.F_GetLangFormat_DATE(), CultureInfo.InvariantCulture));
                Assert.Equal(expected, Column(panel, _DEF_LANG.ID_U431_TEST_DATE));
            });
        }

        // Records read while the device's calibration date is unset (month 0) are still all added.
        [Fact]
        public void AF50ADRecordsAreAllAddedWhileTheCalibrationDateIsUnset()
        {
            // The first read of MainForm creates and shows the main form on the UI thread, so it
            // exists before the batch reaches it.
            Assert.NotNull(UiThread.MainForm);   // the batch ends in the main form's summary labels
            // The device info is static and shared with other tests, so it is kept here and
            // restored in the finally block.
            var info1 = SerialState.s_Te_AD_Device_Info1_t;
            SerialState.s_Te_AD_Device_Info1_t.CAL_Date_Month = 0;
            try
            {
                UiThread.Run(() =>
                {
                    PanelTestLog panel = new PanelTestLog();
                    IntPtr handle = panel.Handle;
                    panel.InitializeDataGridViewHeaders(new List<string[]> { _DEF_LANG.ID_U410_TEST_NUMBER, _DEF_LANG.ID_U470_CAL_DATE });
                    // Only the first two dates are used, which gives test numbers 0 and 1, shown
                    // as "1" and "2".
                    panel.AddTestRowAF50AD(dates.Take(2).Select((d, i) => new AF50AD_TestLog { TestNumber = i, Density = 20, Datetime = d }).ToList());
                    Assert.Equal(new[] { "1", "2" }, Column(panel, _DEF_LANG.ID_U410_TEST_NUMBER));
                });
            }
            finally { SerialState.s_Te_AD_Device_Info1_t = info1; }
        }

        // A TE-protocol record in mg/L keeps the fraction of value / (BBR + 20): 500 / 210 = 2.38.
        [Fact]
        public void TERecordDensityInMgPerLitreKeepsItsFraction()
        {
            // The second info block holds the unit and BBR that the density conversion reads; it
            // is saved here and put back in the finally block.
            var info2 = SerialState.s_Te_AD_Device_Info2_t;
            SerialState.s_Te_AD_Device_Info2_t.Measurement_Unit = BasicInfoPanel.N_UNIT_03_MG_L;
            SerialState.s_Te_AD_Device_Info2_t.BBR = 190;
            try
            {
                UiThread.Run(() =>
                {
                    PanelTestLog panel = new PanelTestLog();
                    IntPtr handle = panel.Handle;
                    panel.InitializeDataGridViewHeaders(new List<string[]> { _DEF_LANG.ID_U410_TEST_NUMBER, _DEF_LANG.ID_U450_TEST_TYPE, _DEF_LANG.ID_U420_RESULT, _DEF_LANG.ID_U425_DENSITY });
                    panel.F_Add_TestRow(new List<TE_AD_TEST_LOG_T> { new TE_AD_TEST_LOG_T { Test_Type = 0, Test_Result = 500 } });
                    Assert.Equal(new[] { "2.38" }, Column(panel, _DEF_LANG.ID_U425_DENSITY));
                });
            }
            finally { SerialState.s_Te_AD_Device_Info2_t = info2; }
        }
    }
}
