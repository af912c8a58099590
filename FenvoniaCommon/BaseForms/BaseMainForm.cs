using System.Drawing;
using System.Windows.Forms;

namespace FenvoniaCommon.BaseForms
{
    // Borderless main window with its own title bar (caption, minimise, maximise and close buttons, drag to move).
    public class BaseMainForm : Form
    {
        private readonly Panel m_title = new Panel { Name = "DBP_Title", Dock = DockStyle.Top, Height = 32, BackColor = Color.FromArgb(32, 36, 44) };
        private readonly Label m_lblTitle = new Label { Dock = DockStyle.Fill, ForeColor = Color.White, TextAlign = ContentAlignment.MiddleLeft, Padding = new Padding(10, 0, 0, 0) };
        private readonly Button[] m_buttons;
        private bool m_bButtonEvent = true;
        private Point m_dragStart;

        public BaseMainForm()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            m_buttons = new[] { F_TitleButton("BTN_Close", "X", () => this.Close()),
                F_TitleButton("BTN_Maximize", "[ ]", () => this.WindowState = this.WindowState == FormWindowState.Maximized ? FormWindowState.Normal : FormWindowState.Maximized),
                F_TitleButton("BTN_Minimize", "_", () => this.WindowState = FormWindowState.Minimized) };
            m_title.Controls.Add(m_lblTitle);
            m_lblTitle.SendToBack();
            m_lblTitle.MouseDown += (s, e) => m_dragStart = e.Location;
            m_lblTitle.MouseMove += (s, e) =>
            {
                if (e.Button == MouseButtons.Left && this.WindowState == FormWindowState.Normal)
                    this.Location = new Point(this.Left + e.X - m_dragStart.X, this.Top + e.Y - m_dragStart.Y);
            };
            m_lblTitle.DoubleClick += (s, e) => m_buttons[1].PerformClick();
            this.TextChanged += (s, e) => m_lblTitle.Text = this.Text;
            this.Controls.Add(m_title);
        }
        private Button F_TitleButton(string _name, string _text, System.Action _action)
        {
            Button btn = new Button { Name = _name, Text = _text, Dock = DockStyle.Right, Width = 46, FlatStyle = FlatStyle.Flat, ForeColor = Color.White, TabStop = false };
            btn.FlatAppearance.BorderSize = 0;
            btn.Click += (s, e) => { if (m_bButtonEvent) _action(); };
            m_title.Controls.Add(btn);
            return btn;
        }
        public int TitleHeight
        {
            get { return m_title.Height; }
            set { m_title.Height = value; }
        }
        public bool P_ButtonEnabled
        {
            get { return m_buttons[0].Enabled; }
            set { foreach (Button btn in m_buttons) btn.Enabled = value; }
        }
        public bool P_ButtonEvent
        {
            get { return m_bButtonEvent; }
            set { m_bButtonEvent = value; }
        }
        public void SetMaximize()
        {
            Rectangle area = Screen.FromControl(this).WorkingArea;
            this.MaximizedBounds = area;
            this.WindowState = FormWindowState.Maximized;
            if (this.WindowState != FormWindowState.Maximized) this.Bounds = area;    // no window manager (e.g. Xvfb)
        }
    }
}
