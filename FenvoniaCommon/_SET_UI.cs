using System.Windows.Forms;

namespace FenvoniaCommon
{
    public static class _SET_UI
    {
        // The common dark grid look: no user edits, full-row selection, themed header and body.
        public static void F_SET_GRIDVIEW_UI(DataGridView _dgv)
        {
            _dgv.AllowUserToAddRows = _dgv.AllowUserToDeleteRows = _dgv.AllowUserToResizeRows = false;
            _dgv.ReadOnly = true;
            _dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _dgv.BorderStyle = BorderStyle.None;
            _dgv.BackgroundColor = _DEF_COLOR.MAIN_FORM_BACKGROUND;
            _dgv.GridColor = _DEF_COLOR.FORM_INNER_LINE;
            _dgv.EnableHeadersVisualStyles = false;
            _dgv.ColumnHeadersDefaultCellStyle.BackColor = _DEF_COLOR.MAIN_FORM_BORDER;
            _dgv.ColumnHeadersDefaultCellStyle.ForeColor = _DEF_COLOR.TEXT_SKY;
            _dgv.ColumnHeadersDefaultCellStyle.Font = _DEF_FONT.S11_B_GRIDVIEW_HEAD;
            _dgv.RowHeadersDefaultCellStyle.BackColor = _DEF_COLOR.MAIN_FORM_BORDER;
            _dgv.RowHeadersDefaultCellStyle.ForeColor = _DEF_COLOR.TEXT_WHITE;
            _dgv.DefaultCellStyle.BackColor = _DEF_COLOR.MAIN_FORM_BACKGROUND;
            _dgv.DefaultCellStyle.ForeColor = _DEF_COLOR.TEXT_WHITE;
            _dgv.DefaultCellStyle.SelectionBackColor = _DEF_COLOR.FORM_INNER_LINE;
            _dgv.DefaultCellStyle.SelectionForeColor = _DEF_COLOR.TEXT_SKY;
            _dgv.DefaultCellStyle.Font = _DEF_FONT.S12_GRIDVIEW_BODY;
            // Rows fit the body font: a cell whose text is taller than its row shows no text under Mono.
            _dgv.RowTemplate.Height = _DEF_FONT.S12_GRIDVIEW_BODY.Height + 6;
        }
    }
}
