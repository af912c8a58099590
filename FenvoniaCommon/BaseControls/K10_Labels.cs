using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenvoniaCommon.BaseControls
{
    public class K10_LabelWhite : Label
    {
        public K10_LabelWhite() { ForeColor = Color.White; BackColor = Color.Transparent; }
        public bool P_Enabled { get => Enabled; set => Enabled = value; }
    }

    /// <summary>"Title: content" label.</summary>
    public class M10_NamedLabel_Base : Label
    {
        string m_title = "", m_content = "";

        public M10_NamedLabel_Base() { ForeColor = Color.White; BackColor = Color.Transparent; }

        public int P_SizeIdx { get; set; }
        public string P_TitleText => m_title;
        public string P_ContentText => m_content;
        public void SetTitle(string _title) { m_title = _title ?? ""; F_Update(); }
        public void SetContent(string _content) { m_content = _content ?? ""; F_Update(); }
        public void F_SetFont(Font _font) => Font = _font;
        void F_Update() => Text = m_title.Length == 0 ? m_content : m_title + ": " + m_content;
    }

    public class M11_NamedLabel_Sky : M10_NamedLabel_Base
    {
        public M11_NamedLabel_Sky() { ForeColor = _CTRL_FX.SKY; }
    }

    /// <summary>Name label and value label side by side.</summary>
    public class N10_NamedLabel : UserControl
    {
        readonly Label m_lblName = new Label { TextAlign = ContentAlignment.MiddleLeft, AutoEllipsis = true };
        readonly Label m_lblValue = new Label { TextAlign = ContentAlignment.MiddleLeft, AutoEllipsis = true };
        bool m_bHalf;

        public N10_NamedLabel()
        {
            Controls.Add(m_lblValue);
            Controls.Add(m_lblName);
            Size = new Size(400, 35);
        }

        public string P_InputText { get => m_lblValue.Text; set => m_lblValue.Text = value; }
        public void F_SetName(string _name) => m_lblName.Text = _name;

        /// <summary>Sets the size; with _bHalf the name takes exactly half the width.</summary>
        public void F_SetSize(Size _size, bool _bHalf) { m_bHalf = _bHalf; Size = _size; PerformLayout(); }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int nameW = m_bHalf ? Width / 2 : Width * 2 / 5;
            m_lblName.SetBounds(0, 0, nameW, Height);
            m_lblValue.SetBounds(nameW, 0, Width - nameW, Height);
        }
    }

    /// <summary>Picture with a name written on it (user or device ID).</summary>
    public class R11_PictureLabel_ID : PictureBox
    {
        string m_name = "";

        public R11_PictureLabel_ID() { ForeColor = Color.White; Font = new Font(FontFamily.GenericSansSerif, 11f, FontStyle.Bold); }

        public string P_Name { get => m_name; set { m_name = value ?? ""; Invalidate(); } }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            Rectangle r = new Rectangle(Height, 0, Math.Max(0, Width - Height - 4), Height);
            TextRenderer.DrawText(pe.Graphics, m_name, Font, r, ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }

    /// <summary>Progress bar drawn over the picture, value 0..100.</summary>
    public class S10_Progress_Pic : PictureBox
    {
        int m_value;

        public void F_SetValue(int _value) { m_value = Math.Max(0, Math.Min(100, _value)); Invalidate(); }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            using (SolidBrush b = new SolidBrush(_CTRL_FX.SKY))
                pe.Graphics.FillRectangle(b, 0, 0, Width * m_value / 100, Height);
            TextRenderer.DrawText(pe.Graphics, m_value + " %", Font, ClientRectangle, Color.White,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
