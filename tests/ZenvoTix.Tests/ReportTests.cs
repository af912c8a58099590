using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FenvoniaCommon.FileHelpers;
using MiniExcelLibs;
using Xunit;
using ZenvoTix.Reports;

namespace ZenvoTix.Tests
{
    public class ReportTests
    {
        private static string PdfText(string _path)
        {
            var p = Process.Start(new ProcessStartInfo("pdftotext", "-layout \"" + _path + "\" -") { UseShellExecute = false, RedirectStandardOutput = true });
            string text = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return text;
        }

        private static ReportTestData Row(int _no, string _result) =>
            new ReportTestData { TestNumber = _no, Date = "2024-05-0" + _no, Time = "10:1" + _no, TestType = "MP", Mode = "Normal", Result = _result, Density = "0.0" + _no, Unit = "mg/L" };

        [Fact]
        public void ListReport_ShowsItsRowsOnPageOneOfOne()
        {
            string path = Path.Combine(Path.GetTempPath(), "zt_list.pdf");
            var rows = new List<ReportTestData> { Row(1, "PASS"), Row(2, "FAIL"), Row(3, "PASS") };
            ListReport.Generate(path, new ReportDeviceInfo { SerialNumber = "SN-77" }, 2, 1, 0, "2024-05-01", "2024-05-03", rows);
            string text = PdfText(path);
            foreach (var r in rows)
                Assert.Matches(r.TestNumber + @"\s+" + r.Date + @"\s+" + r.Time + @"\s+MP\s+Normal\s+-\s+" + r.Result, text);
            Assert.Contains("SN-77", text);
            Assert.Contains("Page 1/1", text);
        }

        [Fact]
        public void SingleTestReport_ShowsItsResult()
        {
            string path = Path.Combine(Path.GetTempPath(), "zt_single.pdf");
            SingleTestReport.Generate(path, new ReportDeviceInfo(), Row(4, "FAIL"));
            string text = PdfText(path);
            Assert.Contains("Test result #4", text);
            Assert.Contains("FAIL", text);
        }

        [Fact]
        public void ExcelExport_OfGrid_HasHeaderAndRowsLessExcludedColumn()
        {
            string path = Path.Combine(Path.GetTempPath(), "zt_grid.xlsx");
            var dgv = new DataGridView();
            dgv.Columns.Add("c_no", "NO");
            dgv.Columns.Add("c_result", "RESULT");
            dgv.Columns.Add("c_map", "MAP");
            dgv.Rows.Add("1", "PASS", "m");
            dgv.Rows.Add("2", "FAIL", "m");
            Assert.True(ExcelFile.Export(path, dgv, new List<string> { "c_map" }, 0, ""));
            var read = MiniExcel.Query(path).Cast<IDictionary<string, object>>().Select(r => string.Join("|", r.Values)).ToList();
            Assert.Equal(new[] { "NO|RESULT", "1|PASS", "2|FAIL" }, read);
        }
    }
}
