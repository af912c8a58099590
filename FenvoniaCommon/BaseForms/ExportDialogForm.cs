using System.Drawing;
using System.Windows.Forms;

namespace FenvoniaCommon.BaseForms
{
    // Export chooser: PDF or Excel for the test list, PDF only for a single test.
    public class ExportDialogForm : Form
    {
        public enum ExportResult { None, Cancel, SavePDF, SaveExcel }
        public ExportResult Result { get; private set; } = ExportResult.None;

        public static ExportDialogForm CreateExportListDialog()
        {
            return new ExportDialogForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U556_EXPORT_LIST_BTN), true);
        }
        public static ExportDialogForm CreateExportTestDialog()
        {
            return new ExportDialogForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U557_EXPORT_TEST_BTN), false);
        }
        private ExportDialogForm(string _title, bool _withExcel)
        {
            this.Text = _title;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = this.MaximizeBox = this.ShowInTaskbar = false;
            this.ClientSize = new Size(_withExcel ? 400 : 270, 80);
            int x = 15;
            F_AddButton("BTN_PDF", "PDF", ExportResult.SavePDF, DialogResult.OK, ref x);
            if (_withExcel) F_AddButton("BTN_Excel", "Excel", ExportResult.SaveExcel, DialogResult.OK, ref x);
            this.CancelButton = F_AddButton("BTN_Cancel", _DEF_LANG.GET_TEXT(_DEF_LANG.ID_D320_CANCEL), ExportResult.Cancel, DialogResult.Cancel, ref x);
        }
        private Button F_AddButton(string _name, string _text, ExportResult _result, DialogResult _dialogResult, ref int _x)
        {
            Button btn = new Button { Name = _name, Text = _text, DialogResult = _dialogResult, Bounds = new Rectangle(_x, 22, 115, 36) };
            btn.Click += (s, e) => this.Result = _result;
            this.Controls.Add(btn);
            _x += 125;
            return btn;
        }
    }
}
