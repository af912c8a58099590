using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FenvoniaCommon.FileHelpers;
using MiniExcelLibs;
using Xunit;

namespace ZenvoTix.Tests
{
    public class ReportTests
    {
        [Fact]
        public void ExcelExport_OfGrid_HasHeaderAndRowsLessExcludedColumn()
        {
            string path = Path.Combine(Path.GetTempPath(), "zt_grid.xlsx");
            // On the UI thread: a first control made on this thread would tie Mono's WinForms
            // synchronization context to it, and no worker started on the UI thread would complete.
            UiThread.Run(() =>
            {
                var dgv = new DataGridView();
                dgv.Columns.Add("c_no", "NO");
                dgv.Columns.Add("c_result", "RESULT");
                dgv.Columns.Add("c_map", "MAP");
                dgv.Rows.Add("1", "PASS", "m");
                dgv.Rows.Add("2", "FAIL", "m");
                Assert.True(ExcelFile.Export(path, dgv, new List<string> { "c_map" }, 0, ""));
            });
            var read = MiniExcel.Query(path).Cast<IDictionary<string, object>>().Select(r => string.Join("|", r.Values)).ToList();
            Assert.Equal(new[] { "NO|RESULT", "1|PASS", "2|FAIL" }, read);
        }
    }
}
