using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenvoniaCommon.BaseForms
{
    // Button styles of BaseMessageForm; each value is the number of buttons (2: OK and Cancel).
    public enum EN_MSGF_Button { OK_CANCEL = 2 }
    public enum MessageButtons { OKCancel = 2 }
    public enum MessageButtonStyle { OKCancel = 2 }

    public class BaseMessageForm : Form
    {
        public enum MW_BUTTON_TYPE { BUTTON_2 = 2 }
        public enum BUTTON_TYPE { TYPE_OK_NOT = 2 }
        public enum MessageFrmType { YES_NO = 2 }

        public static Form s_parent = null;    // owner of every message box (the main form)

        public BaseMessageForm(string _text) : this(_text, 1) { }
        public BaseMessageForm(string _text, MW_BUTTON_TYPE _type) : this(_text, (int)_type) { }
        public BaseMessageForm(string _text, MessageFrmType _type) : this(_text, (int)_type) { }
        public BaseMessageForm(string _text, EN_MSGF_Button _type) : this(_text, (int)_type) { }
        public BaseMessageForm(string _text, MessageButtons _type) : this(_text, (int)_type) { }
        public BaseMessageForm(string _text, int _buttonCount)
        {
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = this.MaximizeBox = this.ShowInTaskbar = false;
            this.ClientSize = new Size(460, 200);

            Button btnOK = F_AddButton("BTN_OK", _DEF_LANG.GET_TEXT(_DEF_LANG.ID_D310_OK), DialogResult.OK);
            this.AcceptButton = this.CancelButton = btnOK;
            if (_buttonCount >= 2)
            {
                Button btnCancel = F_AddButton("BTN_Cancel", _DEF_LANG.GET_TEXT(_DEF_LANG.ID_D320_CANCEL), DialogResult.Cancel);
                this.CancelButton = btnCancel;
                btnOK.Left -= 65;
                btnCancel.Left += 65;
            }
            this.Controls.Add(new Label { Name = "LBL_Message", Text = _text, TextAlign = ContentAlignment.MiddleCenter,
                Bounds = new Rectangle(10, 10, 440, 130), Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right });
        }
        private Button F_AddButton(string _name, string _text, DialogResult _result)
        {
            Button btn = new Button { Name = _name, Text = _text, DialogResult = _result, Size = new Size(120, 36),
                Location = new Point((this.ClientSize.Width - 120) / 2, 150), Anchor = AnchorStyles.Bottom };
            this.Controls.Add(btn);
            return btn;
        }
        // Shown over the main form, on its thread (a worker's message waits for the answer there).
        public new DialogResult ShowDialog()
        {
            if (s_parent != null && !s_parent.IsDisposed && s_parent.Visible)
                return s_parent.InvokeRequired ? (DialogResult)s_parent.Invoke(new Func<DialogResult>(ShowDialog)) : base.ShowDialog(s_parent);
            this.StartPosition = FormStartPosition.CenterScreen;
            return base.ShowDialog();
        }
    }
}
