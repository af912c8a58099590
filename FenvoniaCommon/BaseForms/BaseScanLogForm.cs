using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenvoniaCommon.BaseForms
{
    // Range of test logs to read: all, by test number (1-based, inclusive) or by date; with two totals also the test type.
    public class BaseScanLogForm : Form
    {
        private readonly RadioButton m_rbAll, m_rbIndex, m_rbDate;
        private readonly NumericUpDown m_nudFrom, m_nudTo;
        private readonly DateTimePicker m_dtpFrom, m_dtpTo;
        private readonly CheckBox m_cbMP, m_cbFunnel;

        public int TotalNumMP { get; }
        public int TotalNumFunnel { get; }
        public bool IsScanAll => m_rbAll.Checked;
        public bool IsScanByIndex => m_rbIndex.Checked;
        public bool IsScanByDate => m_rbDate.Checked;
        public bool IsMouthpiece => m_cbMP.Checked;
        public bool IsFunnel => m_cbFunnel.Checked;
        public bool IsBoth => m_cbMP.Checked && m_cbFunnel.Checked;
        public ValueTuple<int, int> IndexRange =>
            ((int)Math.Min(m_nudFrom.Value, m_nudTo.Value), (int)Math.Max(m_nudFrom.Value, m_nudTo.Value));
        public ValueTuple<DateTime, DateTime> DateRange => m_dtpFrom.Value.Date <= m_dtpTo.Value.Date
            ? (m_dtpFrom.Value.Date, m_dtpTo.Value.Date) : (m_dtpTo.Value.Date, m_dtpFrom.Value.Date);

        public BaseScanLogForm(int _totalNumTestLogs) : this(_totalNumTestLogs, 0, false) { }
        public BaseScanLogForm(int _totalMP, int _totalFunnel) : this(_totalMP, _totalFunnel, true) { }
        private BaseScanLogForm(int _totalMP, int _totalFunnel, bool _showTestType)
        {
            TotalNumMP = _totalMP;
            TotalNumFunnel = _totalFunnel;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = this.MaximizeBox = this.ShowInTaskbar = false;
            this.ClientSize = new Size(420, _showTestType ? 230 : 190);
            int y = 15;
            if (_showTestType)
            {
                m_cbMP = new CheckBox { Name = "CB_Mouthpiece", Text = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U451_MOUTHPIECE), Checked = _totalMP > 0, Bounds = new Rectangle(20, y, 180, 26) };
                m_cbFunnel = new CheckBox { Name = "CB_Funnel", Text = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U453_FUNNEL), Checked = _totalFunnel > 0, Bounds = new Rectangle(210, y, 180, 26) };
                this.Controls.AddRange(new Control[] { m_cbMP, m_cbFunnel });
                y += 40;
            }
            else
            {
                m_cbMP = new CheckBox { Checked = true };
                m_cbFunnel = new CheckBox();
            }
            int max = Math.Max(1, Math.Max(_totalMP, _totalFunnel));
            m_rbAll = new RadioButton { Name = "RB_ScanAll", Text = "All", Checked = true, Bounds = new Rectangle(20, y, 380, 26) };
            m_rbIndex = new RadioButton { Name = "RB_ScanByIndex", Text = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U410_TEST_NUMBER), Bounds = new Rectangle(20, y + 35, 150, 26) };
            m_nudFrom = new NumericUpDown { Name = "NUD_IndexFrom", Minimum = 1, Maximum = max, Value = 1, Bounds = new Rectangle(175, y + 35, 100, 26) };
            m_nudTo = new NumericUpDown { Name = "NUD_IndexTo", Minimum = 1, Maximum = max, Value = max, Bounds = new Rectangle(290, y + 35, 100, 26) };
            m_rbDate = new RadioButton { Name = "RB_ScanByDate", Text = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U431_TEST_DATE), Bounds = new Rectangle(20, y + 70, 150, 26) };
            m_dtpFrom = new DateTimePicker { Name = "DTP_DateFrom", Format = DateTimePickerFormat.Short, Value = DateTime.Today.AddMonths(-1), Bounds = new Rectangle(175, y + 70, 100, 26) };
            m_dtpTo = new DateTimePicker { Name = "DTP_DateTo", Format = DateTimePickerFormat.Short, Value = DateTime.Today, Bounds = new Rectangle(290, y + 70, 100, 26) };
            Button btnOK = new Button { Name = "BTN_OK", Text = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_D310_OK), DialogResult = DialogResult.OK, Bounds = new Rectangle(90, y + 120, 110, 34) };
            Button btnCancel = new Button { Name = "BTN_Cancel", Text = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_D320_CANCEL), DialogResult = DialogResult.Cancel, Bounds = new Rectangle(220, y + 120, 110, 34) };
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
            this.Controls.AddRange(new Control[] { m_rbAll, m_rbIndex, m_nudFrom, m_nudTo, m_rbDate, m_dtpFrom, m_dtpTo, btnOK, btnCancel });

            EventHandler onChanged = (s, e) =>
            {
                m_nudFrom.Enabled = m_nudTo.Enabled = m_rbIndex.Checked;
                m_dtpFrom.Enabled = m_dtpTo.Enabled = m_rbDate.Checked;
                btnOK.Enabled = m_cbMP.Checked || m_cbFunnel.Checked;
            };
            m_rbAll.CheckedChanged += onChanged;
            m_rbIndex.CheckedChanged += onChanged;
            m_rbDate.CheckedChanged += onChanged;
            m_cbMP.CheckedChanged += onChanged;
            m_cbFunnel.CheckedChanged += onChanged;
            onChanged(null, null);
        }
    }
}
