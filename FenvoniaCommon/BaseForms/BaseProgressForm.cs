using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenvoniaCommon.BaseForms
{
    // Modeless progress window; its members may be called from worker threads.
    public class BaseProgressForm : Form
    {
        public bool _isCanceled = false;
        private readonly ProgressBar m_bar = new ProgressBar { Name = "PB_Progress", Bounds = new Rectangle(20, 50, 380, 26), Minimum = 0, Maximum = 100 };
        private readonly Label m_lblStatus = new Label { Name = "LBL_Status", Bounds = new Rectangle(20, 15, 380, 28), TextAlign = ContentAlignment.MiddleLeft };
        private readonly Label m_lblCount = new Label { Name = "LBL_Count", Bounds = new Rectangle(20, 85, 200, 24), TextAlign = ContentAlignment.MiddleLeft };
        private readonly Button m_btnCancel = new Button { Name = "BTN_Cancel", Bounds = new Rectangle(300, 82, 100, 30) };

        public BaseProgressForm()
        {
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = this.MaximizeBox = this.ShowInTaskbar = false;
            this.ControlBox = false;
            this.TopMost = true;
            this.ClientSize = new Size(420, 125);
            m_btnCancel.Text = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_D320_CANCEL);
            m_btnCancel.Click += (s, e) => { _isCanceled = true; m_btnCancel.Enabled = false; };
            this.Controls.AddRange(new Control[] { m_lblStatus, m_bar, m_lblCount, m_btnCancel });
        }
        private void F_UI(Action _action)
        {
            if (this.IsDisposed) return;
            if (this.InvokeRequired) this.Invoke(_action);
            else _action();
        }
        public void SetTotalCount(int _total)
        {
            F_UI(() => { m_bar.Maximum = Math.Max(0, _total); m_bar.Value = 0; F_ShowCount(); });
        }
        public void AddProgressCount()
        {
            F_UI(() => { if (m_bar.Value < m_bar.Maximum) m_bar.Value++; F_ShowCount(); });
        }
        private void F_ShowCount() { m_lblCount.Text = m_bar.Value + " / " + m_bar.Maximum; }
        public void SetStatusMessage(string _msg) { F_UI(() => m_lblStatus.Text = _msg); }
        public void EnableCancelButton(bool _enable) { F_UI(() => m_btnCancel.Visible = _enable); }
        public void HideBorderNTitle() { F_UI(() => this.FormBorderStyle = FormBorderStyle.None); }
        public new void Close() { F_UI(() => base.Close()); }
    }
}
