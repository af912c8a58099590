using System.Drawing;
using System.Windows.Forms;

namespace FenvoniaCommon.BaseForms
{
    // Debug dialog: how many simulated log records to add (s_count, kept for the next time).
    public class C_DEBUG_LOG_EVENT : Form
    {
        public static int s_count = 100;

        public C_DEBUG_LOG_EVENT()
        {
            this.Text = "Debug log";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MinimizeBox = this.MaximizeBox = this.ShowInTaskbar = false;
            this.ClientSize = new Size(300, 110);
            NumericUpDown nudCount = new NumericUpDown { Name = "NUD_Count", Minimum = 1, Maximum = 100000, Value = s_count, Bounds = new Rectangle(140, 18, 140, 26) };
            Button btnOK = new Button { Name = "BTN_OK", Text = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_D310_OK), DialogResult = DialogResult.OK, Bounds = new Rectangle(40, 62, 100, 32) };
            Button btnCancel = new Button { Name = "BTN_Cancel", Text = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_D320_CANCEL), DialogResult = DialogResult.Cancel, Bounds = new Rectangle(160, 62, 100, 32) };
            btnOK.Click += (s, e) => s_count = (int)nudCount.Value;
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
            this.Controls.AddRange(new Control[] { new Label { Text = "Count", Bounds = new Rectangle(20, 20, 110, 24) }, nudCount, btnOK, btnCancel });
        }
    }
}
