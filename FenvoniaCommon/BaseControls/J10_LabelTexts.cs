using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace FenvoniaCommon.BaseControls
{
    /// <summary>
    /// Input rule of a text box. Edits by the user (typing, pasting) that break it are refused and the
    /// last accepted text comes back; text set through the control's property is taken as given.
    /// Numbers: digits only and, with a range, no value above the maximum except the extra (off) value.
    /// The lower bound is left to the caller's own check, since a value on its way up passes below it.
    /// </summary>
    internal sealed class C_InputRule
    {
        readonly TextBox m_txt;
        bool m_bNumber, m_bProgram;
        long m_max = long.MaxValue;
        long? m_extra;
        string m_allowed, m_lastText = "";

        internal C_InputRule(TextBox _txt)
        {
            m_txt = _txt;
            m_txt.TextChanged += (s, e) => F_Check();
        }

        internal void F_Number(int _max = int.MaxValue, int? _extra = null) { m_bNumber = true; m_allowed = null; m_max = _max; m_extra = _extra; }
        internal void F_Chars(string _allowed) { m_bNumber = false; m_allowed = _allowed; }

        internal string P_Text
        {
            get => m_txt.Text;
            set { m_bProgram = true; m_txt.Text = value ?? ""; m_lastText = m_txt.Text; m_bProgram = false; }
        }

        internal bool F_IsValid(string _text)
        {
            if (_text.Length == 0) return true;
            if (m_allowed != null) return _text.All(c => m_allowed.IndexOf(c) >= 0);
            if (!m_bNumber) return true;
            if (!_text.All(char.IsDigit) || !long.TryParse(_text, out long value)) return false;
            return value <= m_max || value == m_extra;
        }

        void F_Check()
        {
            if (m_bProgram) return;
            if (F_IsValid(m_txt.Text)) { m_lastText = m_txt.Text; return; }
            P_Text = m_lastText;
            m_txt.SelectionStart = m_txt.TextLength;
        }
    }

    /// <summary>Name label and input text box.</summary>
    public class J10_LabelText_Base : UserControl
    {
        public bool m_bKeepNameEnabled;
        protected readonly Label m_lblName = new Label { TextAlign = ContentAlignment.MiddleLeft, AutoEllipsis = true };
        protected readonly TextBox m_txtInput = new TextBox { BorderStyle = BorderStyle.FixedSingle, TextAlign = HorizontalAlignment.Center };
        readonly C_InputRule m_rule;
        int m_nameWidth = -1;

        public J10_LabelText_Base()
        {
            m_rule = new C_InputRule(m_txtInput);
            Controls.Add(m_txtInput);
            Controls.Add(m_lblName);
            Size = new Size(400, 35);
        }

        public string P_InputText { get => m_rule.P_Text; set => m_rule.P_Text = value; }
        public HorizontalAlignment P_InputTextAlign { get => m_txtInput.TextAlign; set => m_txtInput.TextAlign = value; }

        public bool P_Enabled
        {
            get => m_txtInput.Enabled;
            set { m_txtInput.Enabled = value; m_lblName.Enabled = value || m_bKeepNameEnabled; }
        }

        public void F_SetName(string _name) { m_lblName.Text = _name; F_Layout(); }
        public void F_SetNameWidth(int _width) { m_nameWidth = _width; F_Layout(); }
        public void F_SetSize(Size _size) => Size = _size;
        public void F_SetMaxLength(int _length) => m_txtInput.MaxLength = _length;
        public void F_SetUsePasswordChar(bool _bUse) => m_txtInput.UseSystemPasswordChar = _bUse;
        public void F_SetInputNumberOnly() => m_rule.F_Number();
        public void F_SetInputNumberOnly(int _min, int _max) => m_rule.F_Number(_max);
        public void F_SetInputNumberOnly(int _min, int _max, int _offValue) => m_rule.F_Number(_max, _offValue);
        public void F_SetInputStringOnly(string _allowedChars) => m_rule.F_Chars(_allowedChars);
        public void F_FocusInputText() { m_txtInput.Focus(); m_txtInput.SelectAll(); }
        public void F_AddKeyPressEvent(KeyPressEventHandler _handler) => m_txtInput.KeyPress += (s, e) => _handler(this, e);
        public void F_AddTextChangedEvent(EventHandler _handler) => m_txtInput.TextChanged += (s, e) => _handler(this, e);

        protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); m_txtInput.Focus(); }
        protected override void OnLayout(LayoutEventArgs e) { base.OnLayout(e); F_Layout(); }

        void F_Layout()
        {
            int nameW = string.IsNullOrEmpty(m_lblName.Text) ? 0 : m_nameWidth >= 0 ? Math.Min(m_nameWidth, Width) : Width * 2 / 5;
            m_lblName.SetBounds(0, 0, nameW, Height);
            m_txtInput.Width = Math.Max(20, Width - nameW);
            m_txtInput.Location = new Point(nameW, Math.Max(0, (Height - m_txtInput.Height) / 2));
        }
    }

    public class J11_LabelText_Dark : J10_LabelText_Base
    {
        public J11_LabelText_Dark()
        {
            m_lblName.ForeColor = Color.White;
            m_txtInput.BackColor = Color.FromArgb(52, 58, 70);
            m_txtInput.ForeColor = Color.White;
        }
    }

    public class J12_LabelText_White_A : J10_LabelText_Base
    {
        public J12_LabelText_White_A() { m_lblName.ForeColor = Color.White; m_txtInput.BackColor = Color.White; }
    }

    public class J13_LabelText_White_B : J10_LabelText_Base
    {
        public J13_LabelText_White_B() { m_lblName.ForeColor = Color.White; m_txtInput.BackColor = Color.White; }

        /// <summary>Type C look: a read-out field (file path) on a light grey face.</summary>
        public void F_SetTextImageTypeC()
        {
            m_txtInput.BackColor = Color.FromArgb(235, 238, 242);
            m_txtInput.BorderStyle = BorderStyle.None;
        }
    }

    /// <summary>Address field: digits and dots only.</summary>
    public class J40_LabelText_IP : J10_LabelText_Base
    {
        public J40_LabelText_IP()
        {
            m_lblName.ForeColor = Color.White;
            m_txtInput.BackColor = Color.White;
            F_SetInputStringOnly("0123456789.");
        }
    }

    /// <summary>Name label with a min and a max number box.</summary>
    public class J20_LabelText_MinMax : UserControl
    {
        readonly Label m_lblName = new Label { TextAlign = ContentAlignment.MiddleLeft, AutoEllipsis = true, ForeColor = Color.White };
        readonly Label m_lblMin = new Label { TextAlign = ContentAlignment.MiddleRight, ForeColor = Color.White };
        readonly Label m_lblMax = new Label { TextAlign = ContentAlignment.MiddleRight, ForeColor = Color.White };
        readonly TextBox m_txtMin = new TextBox { BorderStyle = BorderStyle.FixedSingle, TextAlign = HorizontalAlignment.Center };
        readonly TextBox m_txtMax = new TextBox { BorderStyle = BorderStyle.FixedSingle, TextAlign = HorizontalAlignment.Center };
        readonly C_InputRule m_ruleMin, m_ruleMax;

        public J20_LabelText_MinMax()
        {
            m_ruleMin = new C_InputRule(m_txtMin);
            m_ruleMax = new C_InputRule(m_txtMax);
            m_ruleMin.F_Number();
            m_ruleMax.F_Number();
            Controls.AddRange(new Control[] { m_lblName, m_lblMin, m_txtMin, m_lblMax, m_txtMax });
            Size = new Size(500, 38);
        }

        public string P_InputTextMin { get => m_ruleMin.P_Text; set => m_ruleMin.P_Text = value; }
        public string P_InputTextMax { get => m_ruleMax.P_Text; set => m_ruleMax.P_Text = value; }

        public bool P_Enabled
        {
            get => m_txtMin.Enabled;
            set { foreach (Control c in Controls) c.Enabled = value; }
        }

        public void F_SetName(string _name) => m_lblName.Text = _name;
        public void F_SetMinMaxName(string _min, string _max) { m_lblMin.Text = _min; m_lblMax.Text = _max; }
        public void F_SetInputNumberOnlyMIN(int _min, int _max, int _offValue) => m_ruleMin.F_Number(_max, _offValue);
        public void F_SetInputNumberOnlyMAX(int _min, int _max, int _offValue) => m_ruleMax.F_Number(_max, _offValue);
        public void F_FocusMin() { m_txtMin.Focus(); m_txtMin.SelectAll(); }
        public void F_FocusMax() { m_txtMax.Focus(); m_txtMax.SelectAll(); }

        public void F_AddTextChangedEventAll(EventHandler _handler)
        {
            m_txtMin.TextChanged += (s, e) => _handler(this, e);
            m_txtMax.TextChanged += (s, e) => _handler(this, e);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int nameW = Width * 2 / 5, part = (Width - nameW) / 2, lblW = part * 2 / 5;
            m_lblName.SetBounds(0, 0, nameW, Height);
            m_lblMin.SetBounds(nameW, 0, lblW, Height);
            m_txtMin.SetBounds(nameW + lblW + 2, (Height - m_txtMin.Height) / 2, part - lblW - 6, m_txtMin.Height);
            m_lblMax.SetBounds(nameW + part, 0, lblW, Height);
            m_txtMax.SetBounds(nameW + part + lblW + 2, (Height - m_txtMax.Height) / 2, part - lblW - 6, m_txtMax.Height);
        }
    }
}
