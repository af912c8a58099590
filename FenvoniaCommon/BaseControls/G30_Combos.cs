using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace FenvoniaCommon.BaseControls
{
    /// <summary>Name label and drop-down list: fill, select, read and selection events.</summary>
    public abstract class G30_Combo_Base : UserControl
    {
        protected readonly Label m_lblName = new Label { TextAlign = ContentAlignment.MiddleLeft, AutoEllipsis = true };
        protected readonly ComboBox m_combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, FlatStyle = FlatStyle.Flat };
        int m_nameWidth = -1;

        protected G30_Combo_Base()
        {
            Controls.Add(m_combo);
            Controls.Add(m_lblName);
            Size = new Size(400, 35);
        }

        public bool P_Enabled { get => m_combo.Enabled; set => m_combo.Enabled = m_lblName.Enabled = value; }

        public int P_SelectedIndex
        {
            get => m_combo.SelectedIndex;
            set => m_combo.SelectedIndex = value >= 0 && value < m_combo.Items.Count ? value : -1;
        }

        public void F_SetName(string _name) { m_lblName.Text = _name; F_Layout(); }
        public void F_SetNameWidth(int _width) { m_nameWidth = _width; F_Layout(); }
        public void F_SetWidth(int _width) => Width = _width;
        public void F_SetSize(Size _size) => Size = _size;
        public void F_SetFontAll(Font _font) { Font = m_lblName.Font = m_combo.Font = _font; F_Layout(); }
        public void F_SetSorted(bool _bSorted) => m_combo.Sorted = _bSorted;

        public void F_SetItemsAll(IEnumerable _items)
        {
            m_combo.BeginUpdate();
            m_combo.Items.Clear();
            if (_items != null)
                foreach (object item in _items) m_combo.Items.Add(item);
            m_combo.EndUpdate();
        }

        public void F_InsertItem(object _item, int _index)
        {
            if (_index < 0 || _index > m_combo.Items.Count) m_combo.Items.Add(_item);
            else m_combo.Items.Insert(_index, _item);
        }

        public void F_RemoveItem(object _item) => m_combo.Items.Remove(_item);

        /// <summary>Selects the first item equal to the value or showing the same text; leaves the selection when none matches.</summary>
        public void F_SelectItem(object _item)
        {
            for (int i = 0; i < m_combo.Items.Count; i++)
            {
                object it = m_combo.Items[i];
                if (Equals(it, _item) || (it != null && _item != null && it.ToString() == _item.ToString()))
                {
                    m_combo.SelectedIndex = i;
                    return;
                }
            }
        }

        public string F_GetText() => m_combo.SelectedItem?.ToString() ?? string.Empty;
        public object F_GetSelectedItem() => m_combo.SelectedItem;
        public void F_AddEventSelectedIndexChanged(EventHandler _handler) => m_combo.SelectedIndexChanged += (s, e) => _handler(this, e);
        public void F_AddEventComboMouseDown(MouseEventHandler _handler) => m_combo.MouseDown += (s, e) => _handler(this, e);

        protected override void OnLayout(LayoutEventArgs e) { base.OnLayout(e); F_Layout(); }

        void F_Layout()
        {
            int nameW = string.IsNullOrEmpty(m_lblName.Text) ? 0 : m_nameWidth >= 0 ? Math.Min(m_nameWidth, Width) : Width * 2 / 5;
            m_lblName.SetBounds(0, 0, nameW, Height);
            m_lblName.Visible = nameW > 0;
            m_combo.Width = Math.Max(20, Width - nameW);
            m_combo.Location = new Point(nameW, Math.Max(0, (Height - m_combo.Height) / 2));
        }
    }

    public class G31_Combo_Dark : G30_Combo_Base
    {
        public G31_Combo_Dark()
        {
            m_lblName.ForeColor = Color.White;
            m_combo.BackColor = Color.FromArgb(52, 58, 70);
            m_combo.ForeColor = Color.White;
        }
    }

    public class G32_Combo_Sky : G30_Combo_Base
    {
        public G32_Combo_Sky()
        {
            m_lblName.ForeColor = _CTRL_FX.SKY;
            m_combo.BackColor = Color.White;
            m_combo.ForeColor = Color.Black;
        }
    }

    public class G33_Combo_White : G30_Combo_Base
    {
        public G33_Combo_White()
        {
            m_lblName.ForeColor = Color.White;
            m_combo.BackColor = Color.White;
            m_combo.ForeColor = Color.Black;
        }
    }
}
