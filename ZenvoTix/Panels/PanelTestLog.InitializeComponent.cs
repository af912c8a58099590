/*
 * Lays out a read-only log grid, a filter strip and action buttons, and wires their events to
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


using FenvoniaCommon;
using FenvoniaCommon.BaseControls;

namespace ZenvoTix.Panels
{
    public partial class PanelTestLog : UserControl
    {
        #region [Inner UI Setting]

        /// <summary>
        /// Grid init and layout stay suspended until every child is configured and added.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.DGV_TestLog = new System.Windows.Forms.DataGridView();
            this.DBP_Filter = new DoubleBufferPanel();
            this.card_DateRange = new Q10_Card_Panel();
            this.card_TestTypes = new Q10_Card_Panel();
            this.BTN_ApplyFilter = new A15_Button_Toolbar();
            this.BTN_ClearFilter = new A15_Button_Toolbar();
            this.CB_TestResultError = new D30_Check_Filter();
            this.CB_Test_MA_ON = new D20_Check_SkyText_B();
            this.LBL_Line4 = new System.Windows.Forms.Label();
            this.LBL_Line3 = new System.Windows.Forms.Label();
            this.LBL_Line2 = new System.Windows.Forms.Label();
            this.LBL_Line1 = new System.Windows.Forms.Label();
            this.CB_BBR = new System.Windows.Forms.ComboBox();
            this.LBL_BBR = new System.Windows.Forms.Label();
            this.CB_Unit = new System.Windows.Forms.ComboBox();
            this.LBL_Unit = new System.Windows.Forms.Label();
            this.CB_TimePM = new D20_Check_SkyText_B();
            this.CB_TimeAM = new D20_Check_SkyText_B();
            this.BTNDark_FilterMonth = new A14_Button_DarkB();
            this.BTNDark_FilterWeek = new A14_Button_DarkB();
            this.BTNDark_FilterToday = new A14_Button_DarkB();
            this.DTP_DateEnd = new System.Windows.Forms.DateTimePicker();
            this.label4 = new System.Windows.Forms.Label();
            this.DTP_DateBegin = new System.Windows.Forms.DateTimePicker();
            this.CB_TestDate = new D30_Check_Filter();
            this.label2 = new System.Windows.Forms.Label();
            this.CB_TestResultFail = new D30_Check_Filter();
            this.CB_TestResultPass = new D30_Check_Filter();
            this.CB_TestTypeFunnel = new D30_Check_Filter();
            this.CB_TestModePassive = new D30_Check_Filter();
            this.CB_TestModeNormal = new D30_Check_Filter();
            this.CB_TestTypeMP = new D30_Check_Filter();
            this.lbl_Count = new K10_LabelWhite();
            this.btnDark_DebugEvent = new A14_Button_DarkB();
            this.BTNSky_DelLog = new A12_Button_Sky();
            this.BTNSky_ReadLog = new A12_Button_Sky();
            ((System.ComponentModel.ISupportInitialize)(this.DGV_TestLog)).BeginInit();
            this.DBP_Filter.SuspendLayout();
            this.SuspendLayout();
            // 
            // DGV_TestLog
            // 
            this.DGV_TestLog.AllowUserToAddRows = false;
            this.DGV_TestLog.AllowUserToDeleteRows = false;
            this.DGV_TestLog.AllowUserToResizeColumns = false;
            this.DGV_TestLog.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DGV_TestLog.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.DGV_TestLog.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("굴림", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DGV_TestLog.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.DGV_TestLog.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("굴림", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGV_TestLog.DefaultCellStyle = dataGridViewCellStyle3;
            this.DGV_TestLog.EnableHeadersVisualStyles = false;
            this.DGV_TestLog.Location = new System.Drawing.Point(110, 140);
            this.DGV_TestLog.Name = "DGV_TestLog";
            this.DGV_TestLog.ReadOnly = true;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("굴림", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DGV_TestLog.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.DGV_TestLog.RowHeadersVisible = false;
            this.DGV_TestLog.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToDisplayedHeaders;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DGV_TestLog.RowsDefaultCellStyle = dataGridViewCellStyle5;
            this.DGV_TestLog.RowTemplate.DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DGV_TestLog.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGV_TestLog.Size = new System.Drawing.Size(740, 300);
            this.DGV_TestLog.TabIndex = 0;
            this.DGV_TestLog.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.M_DGV_TestLog_CellMouseClick);
            this.DGV_TestLog.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.M_DGV_TestLog_DataError);
            // 
            // DBP_Filter
            // 
            this.DBP_Filter.BackColor = System.Drawing.Color.Transparent;
            this.DBP_Filter.Controls.Add(this.card_DateRange);
            this.DBP_Filter.Controls.Add(this.card_TestTypes);
            this.DBP_Filter.Controls.Add(this.BTN_ApplyFilter);
            this.DBP_Filter.Controls.Add(this.BTN_ClearFilter);
            this.DBP_Filter.Controls.Add(this.CB_TestResultError);
            this.DBP_Filter.Controls.Add(this.CB_Test_MA_ON);
            this.DBP_Filter.Controls.Add(this.LBL_Line4);
            this.DBP_Filter.Controls.Add(this.LBL_Line3);
            this.DBP_Filter.Controls.Add(this.LBL_Line2);
            this.DBP_Filter.Controls.Add(this.LBL_Line1);
            this.DBP_Filter.Controls.Add(this.CB_BBR);
            this.DBP_Filter.Controls.Add(this.LBL_BBR);
            this.DBP_Filter.Controls.Add(this.CB_Unit);
            this.DBP_Filter.Controls.Add(this.LBL_Unit);
            this.DBP_Filter.Controls.Add(this.CB_TimePM);
            this.DBP_Filter.Controls.Add(this.CB_TimeAM);
            this.DBP_Filter.Controls.Add(this.BTNDark_FilterMonth);
            this.DBP_Filter.Controls.Add(this.BTNDark_FilterWeek);
            this.DBP_Filter.Controls.Add(this.BTNDark_FilterToday);
            this.DBP_Filter.Controls.Add(this.DTP_DateEnd);
            this.DBP_Filter.Controls.Add(this.label4);
            this.DBP_Filter.Controls.Add(this.DTP_DateBegin);
            this.DBP_Filter.Controls.Add(this.CB_TestDate);
            this.DBP_Filter.Controls.Add(this.label2);
            this.DBP_Filter.Controls.Add(this.CB_TestResultFail);
            this.DBP_Filter.Controls.Add(this.CB_TestResultPass);
            this.DBP_Filter.Controls.Add(this.CB_TestTypeFunnel);
            this.DBP_Filter.Controls.Add(this.CB_TestModePassive);
            this.DBP_Filter.Controls.Add(this.CB_TestModeNormal);
            this.DBP_Filter.Controls.Add(this.CB_TestTypeMP);
            this.DBP_Filter.Location = new System.Drawing.Point(30, 25);
            this.DBP_Filter.Name = "DBP_Filter";
            this.DBP_Filter.Size = new System.Drawing.Size(1080, 160);
            this.DBP_Filter.TabIndex = 39;
            // 
            // card_DateRange
            // 
            this.card_DateRange.BackColor = System.Drawing.Color.Transparent;
            this.card_DateRange.Caption = "DATE RANGE";
            this.card_DateRange.Location = new System.Drawing.Point(5, 0);
            this.card_DateRange.Name = "card_DateRange";
            this.card_DateRange.Size = new System.Drawing.Size(320, 130);
            this.card_DateRange.TabIndex = 100;
            // 
            // card_TestTypes
            // 
            this.card_TestTypes.BackColor = System.Drawing.Color.Transparent;
            this.card_TestTypes.Caption = "TEST TYPES";
            this.card_TestTypes.Location = new System.Drawing.Point(335, 0);
            this.card_TestTypes.Name = "card_TestTypes";
            this.card_TestTypes.Size = new System.Drawing.Size(480, 130);
            this.card_TestTypes.TabIndex = 101;
            // 
            // BTN_ApplyFilter
            // 
            this.BTN_ApplyFilter.BackColor = System.Drawing.Color.Transparent;
            this.BTN_ApplyFilter.Caption = "Apply filters";
            this.BTN_ApplyFilter.CornerRadius = 8;
            this.BTN_ApplyFilter.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Bold);
            this.BTN_ApplyFilter.ForeColor = System.Drawing.Color.White;
            this.BTN_ApplyFilter.LeftGlyph = A15_Button_Toolbar.EN_TB_GLYPH.Checkmark;
            this.BTN_ApplyFilter.Location = new System.Drawing.Point(830, 5);
            this.BTN_ApplyFilter.Name = "BTN_ApplyFilter";
            this.BTN_ApplyFilter.OuterMarginH = 2;
            this.BTN_ApplyFilter.Size = new System.Drawing.Size(220, 55);
            this.BTN_ApplyFilter.Style = A15_Button_Toolbar.EN_TB_STYLE.Primary;
            this.BTN_ApplyFilter.TabIndex = 102;
            this.BTN_ApplyFilter.MouseClick += new System.Windows.Forms.MouseEventHandler(this.BTN_ApplyFilter_MouseClick);
            // 
            // BTN_ClearFilter
            // 
            this.BTN_ClearFilter.BackColor = System.Drawing.Color.Transparent;
            this.BTN_ClearFilter.Caption = "Clear filters";
            this.BTN_ClearFilter.CornerRadius = 8;
            this.BTN_ClearFilter.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Bold);
            this.BTN_ClearFilter.ForeColor = System.Drawing.Color.White;
            this.BTN_ClearFilter.LeftGlyph = A15_Button_Toolbar.EN_TB_GLYPH.Clear;
            this.BTN_ClearFilter.Location = new System.Drawing.Point(830, 70);
            this.BTN_ClearFilter.Name = "BTN_ClearFilter";
            this.BTN_ClearFilter.OuterMarginH = 2;
            this.BTN_ClearFilter.Size = new System.Drawing.Size(220, 55);
            this.BTN_ClearFilter.TabIndex = 103;
            this.BTN_ClearFilter.MouseClick += new System.Windows.Forms.MouseEventHandler(this.BTN_ClearFilter_MouseClick);
            // 
            // CB_TestResultError
            // 
            this.CB_TestResultError.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CB_TestResultError.BackColor = System.Drawing.Color.Transparent;
            this.CB_TestResultError.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CB_TestResultError.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Bold);
            this.CB_TestResultError.ForeColor = System.Drawing.Color.White;
            this.CB_TestResultError.Location = new System.Drawing.Point(655, 55);
            this.CB_TestResultError.Name = "CB_TestResultError";
            this.CB_TestResultError.P_Checked = true;
            this.CB_TestResultError.Size = new System.Drawing.Size(29, 20);
            this.CB_TestResultError.TabIndex = 66;
            // 
            // CB_Test_MA_ON
            // 
            this.CB_Test_MA_ON.AutoSize = true;
            this.CB_Test_MA_ON.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CB_Test_MA_ON.BackColor = System.Drawing.Color.Transparent;
            this.CB_Test_MA_ON.Location = new System.Drawing.Point(525, 30);
            this.CB_Test_MA_ON.Name = "CB_Test_MA_ON";
            this.CB_Test_MA_ON.P_Checked = true;
            this.CB_Test_MA_ON.P_Enabled = true;
            this.CB_Test_MA_ON.Size = new System.Drawing.Size(29, 20);
            this.CB_Test_MA_ON.TabIndex = 65;
            // 
            // LBL_Line4
            // 
            this.LBL_Line4.BackColor = System.Drawing.Color.DarkCyan;
            this.LBL_Line4.Location = new System.Drawing.Point(437, 33);
            this.LBL_Line4.Name = "LBL_Line4";
            this.LBL_Line4.Size = new System.Drawing.Size(1, 15);
            this.LBL_Line4.TabIndex = 63;
            // 
            // LBL_Line3
            // 
            this.LBL_Line3.BackColor = System.Drawing.Color.DarkCyan;
            this.LBL_Line3.Location = new System.Drawing.Point(399, 33);
            this.LBL_Line3.Name = "LBL_Line3";
            this.LBL_Line3.Size = new System.Drawing.Size(1, 15);
            this.LBL_Line3.TabIndex = 62;
            // 
            // LBL_Line2
            // 
            this.LBL_Line2.BackColor = System.Drawing.Color.DarkCyan;
            this.LBL_Line2.Location = new System.Drawing.Point(420, 58);
            this.LBL_Line2.Name = "LBL_Line2";
            this.LBL_Line2.Size = new System.Drawing.Size(1, 15);
            this.LBL_Line2.TabIndex = 61;
            // 
            // LBL_Line1
            // 
            this.LBL_Line1.BackColor = System.Drawing.Color.DarkCyan;
            this.LBL_Line1.Location = new System.Drawing.Point(332, 58);
            this.LBL_Line1.Name = "LBL_Line1";
            this.LBL_Line1.Size = new System.Drawing.Size(1, 15);
            this.LBL_Line1.TabIndex = 60;
            // 
            // CB_BBR
            // 
            this.CB_BBR.Font = new System.Drawing.Font("굴림", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.CB_BBR.FormattingEnabled = true;
            this.CB_BBR.Items.AddRange(new object[] {
            "2000",
            "2100",
            "2200",
            "2300"});
            this.CB_BBR.Location = new System.Drawing.Point(750, 56);
            this.CB_BBR.Name = "CB_BBR";
            this.CB_BBR.Size = new System.Drawing.Size(60, 20);
            this.CB_BBR.TabIndex = 58;
            this.CB_BBR.Text = "UNIT";
            this.CB_BBR.SelectedIndexChanged += new System.EventHandler(this.CB_Unit_SelectedIndexChanged);
            // 
            // LBL_BBR
            // 
            this.LBL_BBR.Font = new System.Drawing.Font("굴림", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.LBL_BBR.ForeColor = System.Drawing.Color.White;
            this.LBL_BBR.Location = new System.Drawing.Point(706, 60);
            this.LBL_BBR.Name = "LBL_BBR";
            this.LBL_BBR.Size = new System.Drawing.Size(VK_DOWN, 12);
            this.LBL_BBR.TabIndex = 59;
            this.LBL_BBR.Text = "BBR:";
            this.LBL_BBR.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CB_Unit
            // 
            this.CB_Unit.Font = new System.Drawing.Font("굴림", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.CB_Unit.FormattingEnabled = true;
            this.CB_Unit.Items.AddRange(new object[] {
            "%BAC",
            "‰",
            "ug/L",
            "mg/L",
            "mg/100mL",
            "g/210L"});
            this.CB_Unit.Location = new System.Drawing.Point(750, 30);
            this.CB_Unit.Name = "CB_Unit";
            this.CB_Unit.Size = new System.Drawing.Size(60, 20);
            this.CB_Unit.TabIndex = 59;
            this.CB_Unit.Text = "UNIT";
            this.CB_Unit.Visible = false;
            this.CB_Unit.SelectedIndexChanged += new System.EventHandler(this.CB_Unit_SelectedIndexChanged);
            // 
            // LBL_Unit
            // 
            this.LBL_Unit.Font = new System.Drawing.Font("굴림", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.LBL_Unit.ForeColor = System.Drawing.Color.White;
            this.LBL_Unit.Location = new System.Drawing.Point(706, 34);
            this.LBL_Unit.Name = "LBL_Unit";
            this.LBL_Unit.Size = new System.Drawing.Size(VK_DOWN, 12);
            this.LBL_Unit.TabIndex = 58;
            this.LBL_Unit.Text = "UNIT:";
            this.LBL_Unit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LBL_Unit.Visible = false;
            // 
            // CB_TimePM
            // 
            this.CB_TimePM.AutoSize = true;
            this.CB_TimePM.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CB_TimePM.BackColor = System.Drawing.Color.Transparent;
            this.CB_TimePM.Location = new System.Drawing.Point(273, 55);
            this.CB_TimePM.Name = "CB_TimePM";
            this.CB_TimePM.P_Checked = true;
            this.CB_TimePM.P_Enabled = true;
            this.CB_TimePM.Size = new System.Drawing.Size(29, 20);
            this.CB_TimePM.TabIndex = 57;
            // 
            // CB_TimeAM
            // 
            this.CB_TimeAM.AutoSize = true;
            this.CB_TimeAM.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CB_TimeAM.BackColor = System.Drawing.Color.Transparent;
            this.CB_TimeAM.Location = new System.Drawing.Point(220, 55);
            this.CB_TimeAM.Name = "CB_TimeAM";
            this.CB_TimeAM.P_Checked = true;
            this.CB_TimeAM.P_Enabled = true;
            this.CB_TimeAM.Size = new System.Drawing.Size(29, 20);
            this.CB_TimeAM.TabIndex = 56;
            // 
            // BTNDark_FilterMonth
            // 
            this.BTNDark_FilterMonth.BackColor = System.Drawing.Color.Transparent;
            this.BTNDark_FilterMonth.Location = new System.Drawing.Point(140, 55);
            this.BTNDark_FilterMonth.Name = "BTNDark_FilterMonth";
            this.BTNDark_FilterMonth.P_Enabled = true;
            this.BTNDark_FilterMonth.P_UseTextImage = false;
            this.BTNDark_FilterMonth.Size = new System.Drawing.Size(60, 25);
            this.BTNDark_FilterMonth.TabIndex = 55;
            // 
            // BTNDark_FilterWeek
            // 
            this.BTNDark_FilterWeek.BackColor = System.Drawing.Color.Transparent;
            this.BTNDark_FilterWeek.Location = new System.Drawing.Point(75, 55);
            this.BTNDark_FilterWeek.Name = "BTNDark_FilterWeek";
            this.BTNDark_FilterWeek.P_Enabled = true;
            this.BTNDark_FilterWeek.P_UseTextImage = false;
            this.BTNDark_FilterWeek.Size = new System.Drawing.Size(60, 25);
            this.BTNDark_FilterWeek.TabIndex = 54;
            // 
            // BTNDark_FilterToday
            // 
            this.BTNDark_FilterToday.BackColor = System.Drawing.Color.Transparent;
            this.BTNDark_FilterToday.Location = new System.Drawing.Point(10, 55);
            this.BTNDark_FilterToday.Name = "BTNDark_FilterToday";
            this.BTNDark_FilterToday.P_Enabled = true;
            this.BTNDark_FilterToday.P_UseTextImage = false;
            this.BTNDark_FilterToday.Size = new System.Drawing.Size(60, 25);
            this.BTNDark_FilterToday.TabIndex = 53;
            // 
            // DTP_DateEnd
            // 
            this.DTP_DateEnd.CustomFormat = "yyyy-MM-dd";
            this.DTP_DateEnd.Font = new System.Drawing.Font("굴림", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.DTP_DateEnd.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.DTP_DateEnd.Location = new System.Drawing.Point(115, 30);
            this.DTP_DateEnd.Name = "DTP_DateEnd";
            this.DTP_DateEnd.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.DTP_DateEnd.Size = new System.Drawing.Size(85, 21);
            this.DTP_DateEnd.TabIndex = 52;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.label4.ForeColor = System.Drawing.Color.White;
            this.label4.Location = new System.Drawing.Point(95, 32);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(24, 16);
            this.label4.TabIndex = 51;
            this.label4.Text = "—";
            // 
            // DTP_DateBegin
            // 
            this.DTP_DateBegin.CustomFormat = "yyyy-MM-dd";
            this.DTP_DateBegin.Font = new System.Drawing.Font("굴림", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.DTP_DateBegin.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.DTP_DateBegin.Location = new System.Drawing.Point(10, 30);
            this.DTP_DateBegin.Name = "DTP_DateBegin";
            this.DTP_DateBegin.Size = new System.Drawing.Size(85, 21);
            this.DTP_DateBegin.TabIndex = 49;
            // 
            // CB_TestDate
            // 
            this.CB_TestDate.AutoSize = true;
            this.CB_TestDate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CB_TestDate.BackColor = System.Drawing.Color.Transparent;
            this.CB_TestDate.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CB_TestDate.Font = new System.Drawing.Font("Segoe UI", 8.5F, System.Drawing.FontStyle.Bold);
            this.CB_TestDate.ForeColor = System.Drawing.Color.White;
            this.CB_TestDate.Location = new System.Drawing.Point(5, 5);
            this.CB_TestDate.Name = "CB_TestDate";
            this.CB_TestDate.P_Checked = true;
            this.CB_TestDate.P_Enabled = true;
            this.CB_TestDate.Size = new System.Drawing.Size(29, 20);
            this.CB_TestDate.TabIndex = 48;
            // 
            // label2
            // 
            this.label2.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(440, -59);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(20, 16);
            this.label2.TabIndex = 46;
            this.label2.Text = "~";
            // 
            // CB_TestResultFail
            // 
            this.CB_TestResultFail.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CB_TestResultFail.BackColor = System.Drawing.Color.Transparent;
            this.CB_TestResultFail.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CB_TestResultFail.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Bold);
            this.CB_TestResultFail.ForeColor = System.Drawing.Color.White;
            this.CB_TestResultFail.Location = new System.Drawing.Point(620, 55);
            this.CB_TestResultFail.Name = "CB_TestResultFail";
            this.CB_TestResultFail.P_Checked = true;
            this.CB_TestResultFail.Size = new System.Drawing.Size(29, 20);
            this.CB_TestResultFail.TabIndex = 39;
            // 
            // CB_TestResultPass
            // 
            this.CB_TestResultPass.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CB_TestResultPass.BackColor = System.Drawing.Color.Transparent;
            this.CB_TestResultPass.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CB_TestResultPass.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Bold);
            this.CB_TestResultPass.ForeColor = System.Drawing.Color.White;
            this.CB_TestResultPass.Location = new System.Drawing.Point(540, 55);
            this.CB_TestResultPass.Name = "CB_TestResultPass";
            this.CB_TestResultPass.P_Checked = true;
            this.CB_TestResultPass.Size = new System.Drawing.Size(29, 20);
            this.CB_TestResultPass.TabIndex = 38;
            // 
            // CB_TestTypeFunnel
            // 
            this.CB_TestTypeFunnel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CB_TestTypeFunnel.BackColor = System.Drawing.Color.Transparent;
            this.CB_TestTypeFunnel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CB_TestTypeFunnel.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Bold);
            this.CB_TestTypeFunnel.ForeColor = System.Drawing.Color.White;
            this.CB_TestTypeFunnel.Location = new System.Drawing.Point(409, 30);
            this.CB_TestTypeFunnel.Name = "CB_TestTypeFunnel";
            this.CB_TestTypeFunnel.P_Checked = true;
            this.CB_TestTypeFunnel.Size = new System.Drawing.Size(29, 20);
            this.CB_TestTypeFunnel.TabIndex = 37;
            // 
            // CB_TestModePassive
            // 
            this.CB_TestModePassive.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CB_TestModePassive.BackColor = System.Drawing.Color.Transparent;
            this.CB_TestModePassive.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CB_TestModePassive.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Bold);
            this.CB_TestModePassive.ForeColor = System.Drawing.Color.White;
            this.CB_TestModePassive.Location = new System.Drawing.Point(450, 55);
            this.CB_TestModePassive.Name = "CB_TestModePassive";
            this.CB_TestModePassive.P_Checked = true;
            this.CB_TestModePassive.Size = new System.Drawing.Size(29, 20);
            this.CB_TestModePassive.TabIndex = 35;
            // 
            // CB_TestModeNormal
            // 
            this.CB_TestModeNormal.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CB_TestModeNormal.BackColor = System.Drawing.Color.Transparent;
            this.CB_TestModeNormal.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CB_TestModeNormal.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Bold);
            this.CB_TestModeNormal.ForeColor = System.Drawing.Color.White;
            this.CB_TestModeNormal.Location = new System.Drawing.Point(373, 55);
            this.CB_TestModeNormal.Name = "CB_TestModeNormal";
            this.CB_TestModeNormal.P_Checked = true;
            this.CB_TestModeNormal.Size = new System.Drawing.Size(29, 20);
            this.CB_TestModeNormal.TabIndex = 34;
            // 
            // CB_TestTypeMP
            // 
            this.CB_TestTypeMP.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CB_TestTypeMP.BackColor = System.Drawing.Color.Transparent;
            this.CB_TestTypeMP.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CB_TestTypeMP.Font = new System.Drawing.Font("Segoe UI", 9.5F, System.Drawing.FontStyle.Bold);
            this.CB_TestTypeMP.ForeColor = System.Drawing.Color.White;
            this.CB_TestTypeMP.Location = new System.Drawing.Point(343, 30);
            this.CB_TestTypeMP.Name = "CB_TestTypeMP";
            this.CB_TestTypeMP.P_Checked = true;
            this.CB_TestTypeMP.Size = new System.Drawing.Size(29, 20);
            this.CB_TestTypeMP.TabIndex = 33;
            // 
            // lbl_Count
            // 
            this.lbl_Count.Anchor = ((AnchorStyles)((AnchorStyles.Bottom)));
            this.lbl_Count.AutoEllipsis = true;
            this.lbl_Count.Font = new System.Drawing.Font("굴림", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbl_Count.ForeColor = System.Drawing.Color.White;
            this.lbl_Count.Location = new System.Drawing.Point(3, 422);
            this.lbl_Count.Name = "lbl_Count";
            this.lbl_Count.P_Enabled = true;
            this.lbl_Count.Size = new System.Drawing.Size(75, 25);
            this.lbl_Count.TabIndex = 34;
            this.lbl_Count.Text = "label1";
            this.lbl_Count.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbl_Count.Visible = false;
            // 
            // btnDark_DebugEvent
            // 
            this.btnDark_DebugEvent.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.btnDark_DebugEvent.BackColor = System.Drawing.Color.FromArgb(31, 31, 31);
            this.btnDark_DebugEvent.Location = new System.Drawing.Point(10, 490);
            this.btnDark_DebugEvent.Name = "btnDark_DebugEvent";
            this.btnDark_DebugEvent.P_Enabled = true;
            this.btnDark_DebugEvent.P_UseTextImage = false;
            this.btnDark_DebugEvent.Size = new System.Drawing.Size(VK_DOWN, VK_DOWN);
            this.btnDark_DebugEvent.TabIndex = 33;
            this.btnDark_DebugEvent.MouseClick += new System.Windows.Forms.MouseEventHandler(this.M_btnDark_DebugEvent_MouseClick);
            // 
            // BTNSky_DelLog
            // 
            this.BTNSky_DelLog.Anchor = ((AnchorStyles)((AnchorStyles.Bottom)));
            this.BTNSky_DelLog.BackColor = System.Drawing.Color.Transparent;
            this.BTNSky_DelLog.Location = new System.Drawing.Point(330, 455);
            this.BTNSky_DelLog.Name = "BTNSky_DelLog";
            this.BTNSky_DelLog.P_Enabled = true;
            this.BTNSky_DelLog.Size = new System.Drawing.Size(180, 45);
            this.BTNSky_DelLog.TabIndex = 4;
            this.BTNSky_DelLog.MouseClick += new System.Windows.Forms.MouseEventHandler(this.M_btnSky_DelLog_MouseClick);
            // 
            // BTNSky_ReadLog
            // 
            this.BTNSky_ReadLog.Anchor = ((AnchorStyles)((AnchorStyles.Bottom)));
            this.BTNSky_ReadLog.BackColor = System.Drawing.Color.Transparent;
            this.BTNSky_ReadLog.Location = new System.Drawing.Point(130, 455);
            this.BTNSky_ReadLog.Name = "BTNSky_ReadLog";
            this.BTNSky_ReadLog.P_Enabled = true;
            this.BTNSky_ReadLog.Size = new System.Drawing.Size(200, 45);
            this.BTNSky_ReadLog.TabIndex = 2;
            this.BTNSky_ReadLog.MouseClick += new System.Windows.Forms.MouseEventHandler(this.M_btnSky_ReadLog_MouseClick);
            // 
            // PanelTestLog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.DBP_Filter);
            this.Controls.Add(this.lbl_Count);
            this.Controls.Add(this.btnDark_DebugEvent);
            this.Controls.Add(this.BTNSky_DelLog);
            this.Controls.Add(this.BTNSky_ReadLog);
            this.Controls.Add(this.DGV_TestLog);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("굴림", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.Name = "PanelTestLog";
            this.Size = new System.Drawing.Size(960, 540);
            this.SizeChanged += new System.EventHandler(this.OnSizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.DGV_TestLog)).EndInit();
            this.DBP_Filter.ResumeLayout(false);
            this.DBP_Filter.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
