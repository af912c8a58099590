/*
 * A Windows Forms panel for the override setting, made of an on/off switch, an hours entry with a
 * range label, and a four-digit PIN entry. The constructor builds the controls, then UIChange sets
 * text and input limits and enables fields from the switch state. Next, the part-type layout runs,
 * and the switch handler is attached last. Toggling the switch enables or disables the entry
 * fields and sets the static MenuIcon15_Settings.s_button_enable. F_DisplaySET_Override fills the
 * fields from SerialState service data, and F_ClaerSettingsOverride resets them.
 */
using System.Drawing;
using System.Windows.Forms;
using FenvoniaCommon.BaseControls;
using FenvoniaCommon.Utils;
using FenvoniaCommon;

namespace ZenvoTix.Panels
{
    public class SubSet_Override : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private O20_NamedOnOff on_Override;
        private K10_LabelWhite lbl_RangeTime;
        private J13_LabelText_White_B lblText_OverrideTime;
        private J13_LabelText_White_B lblText_PinCode;

        /// <summary>
        /// The setter writes the text, then moves keyboard focus to that field.
        /// </summary>
        internal string P_OverrideTime
        {
            get { return lblText_OverrideTime.P_InputText; }
            set { lblText_OverrideTime.P_InputText = value; lblText_OverrideTime.Focus(); }
        }

        internal string P_PinCode
        {
            get { return lblText_PinCode.P_InputText; }
            set { lblText_PinCode.P_InputText = value; lblText_PinCode.Focus(); }
        }

        public SubSet_Override()
        {
            InitializeComponent();
            UIChange();

            F_SET_PART_1_2_Override();

            on_Override.F_AddEventOnOffChanged(M_on_Override_OnOffChanged);
        }

        private void UIChange()
        {
            on_Override.F_SetNameWidth(285);
            F_ChangeLanguage_Set_Override();

            // The limits 1 to 2200 match the range text built in F_ChangeLanguage_Set_Override.
            lblText_OverrideTime.F_SetInputNumberOnly(1, 2200);
            lblText_PinCode.F_SetInputNumberOnly();
            lblText_PinCode.F_SetMaxLength(4);

            // P_ON still holds its designer value of false here, so the time fields start disabled
            // until the switch or loaded data turns it on.
            F_ActivateOverride(on_Override.P_ON);
        }

        internal void F_ChangeLanguage_Set_Override()
        {
            on_Override.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_S040_OVERRIDE));
            lblText_OverrideTime.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_S010_TIME));
            lblText_PinCode.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_S810_PIN_CODE));

            lbl_RangeTime.Text = _ALCO_FX.F_GetRangeString(1, 2200, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_S090_HOURS), "");
        }

        internal void F_SET_PART_1_2_Override()
        {
            // PART 별 화면 점검
            if (_DEF_VERSION.PART_TYPE == 1)
            {
                lblText_OverrideTime.Visible = lbl_RangeTime.Visible = on_Override.Visible = false;

                lblText_PinCode.P_Enabled = true;
                // The PIN entry is centred horizontally in the row the hidden time field used.
                // With a panel width of 800 and a field width of 500, x = 150 and y = 150.
                lblText_PinCode.Location = new Point((this.Width - lblText_PinCode.Width) / 2, lblText_OverrideTime.Top);
            }
            else
            {
                lblText_OverrideTime.Visible = lbl_RangeTime.Visible = on_Override.Visible = true; // Overiege 전체 Visible

                // yDiff is 150 - 80 = 70, so the PIN entry goes to 150 + 70 = 220, the same row
                // the designer gives it.
                int yDiff = lblText_OverrideTime.Top - on_Override.Top;

                // The PIN entry follows the switch, so it is editable only while override is on.
                lblText_PinCode.P_Enabled = on_Override.P_ON;
                lblText_PinCode.Location = new Point(lblText_OverrideTime.Left, lblText_OverrideTime.Top + yDiff);
            }
        }

        private void M_on_Override_OnOffChanged(object sender, OnOffEventArg e)
        {
            F_ActivateOverride(e.OnOff);          
        }

        private void F_ActivateOverride(bool _onOff)
        {
            // This static flag takes the switch state on every toggle and on the initial call from
            // UIChange.
            MenuIcon15_Settings.s_button_enable = _onOff;

            lblText_OverrideTime.P_Enabled = lbl_RangeTime.P_Enabled = _onOff;

            // Overrise On/Off 상관없이 PIN 설정 유지(On/Off)
            if (_DEF_VERSION.PART_TYPE != 1)
            {
                lblText_PinCode.P_Enabled = _onOff;
            }
        }

        internal void F_DisplaySET_Override()
        {
            // s_Te_Service_t.Override_fix_H
            lblText_OverrideTime.P_InputText = SerialState.s_Te_Service_t.Override_fix_H.ToString();
            // s_Te_Service_t.Pin_Code_X
            lblText_PinCode.P_InputText = SerialState.s_Te_Service_t.Pin_Code_1.ToString() + SerialState.s_Te_Service_t.Pin_Code_2.ToString() + SerialState.s_Te_Service_t.Pin_Code_3.ToString() + SerialState.s_Te_Service_t.Pin_Code_4.ToString();
            // s_Te_Service_t.Override_fix_H
            on_Override.P_ON = (SerialState.s_Te_Service_t.Override_fix_H > 0) ? true : false;
        }

        internal void F_ClaerSettingsOverride()
        {
            on_Override.P_ON = false;
            // Clearing writes the text "0" and "0000" directly into the entry fields.
            lblText_OverrideTime.P_InputText = "0";
            lblText_PinCode.P_InputText = "0000";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.on_Override = new O20_NamedOnOff();
            this.lbl_RangeTime = new K10_LabelWhite();
            this.lblText_OverrideTime = new J13_LabelText_White_B();
            this.lblText_PinCode = new J13_LabelText_White_B();
            this.SuspendLayout();
            // 
            // on_Override
            // 
            this.on_Override.Anchor = AnchorStyles.None;
            this.on_Override.Location = new Point(64, 80);
            this.on_Override.Name = "on_Override";
            this.on_Override.P_ON = false;
            this.on_Override.Size = new Size(600, 35);
            this.on_Override.TabIndex = 15;
            // 
            // lbl_RangeTime
            // 
            this.lbl_RangeTime.Anchor = AnchorStyles.None;
            this.lbl_RangeTime.AutoEllipsis = true;
            this.lbl_RangeTime.Font = new Font("굴림", 14.25F, FontStyle.Bold);
            this.lbl_RangeTime.ForeColor = Color.White;
            this.lbl_RangeTime.Location = new Point(580, 150);
            this.lbl_RangeTime.Name = "lbl_RangeTime";
            this.lbl_RangeTime.P_Enabled = true;
            this.lbl_RangeTime.Size = new Size(202, 38);
            this.lbl_RangeTime.TabIndex = 27;
            this.lbl_RangeTime.Text = "label1";
            this.lbl_RangeTime.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblText_OverrideTime
            // 
            this.lblText_OverrideTime.Anchor = AnchorStyles.None;
            this.lblText_OverrideTime.BackColor = Color.Transparent;
            this.lblText_OverrideTime.Location = new Point(64, 150);
            this.lblText_OverrideTime.Name = "lblText_OverrideTime";
            this.lblText_OverrideTime.P_Enabled = true;
            this.lblText_OverrideTime.P_InputText = "";
            this.lblText_OverrideTime.Size = new Size(500, 38);
            this.lblText_OverrideTime.TabIndex = 26;
            // 
            // lblText_PinCode
            // 
            this.lblText_PinCode.Anchor = AnchorStyles.None;
            this.lblText_PinCode.BackColor = Color.Transparent;
            this.lblText_PinCode.Location = new Point(64, 220);
            this.lblText_PinCode.Name = "lblText_PinCode";
            this.lblText_PinCode.P_Enabled = true;
            this.lblText_PinCode.P_InputText = "";
            this.lblText_PinCode.Size = new Size(500, 38);
            this.lblText_PinCode.TabIndex = 28;
            // 
            // SubSet_Override
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.lblText_PinCode);
            this.Controls.Add(this.lbl_RangeTime);
            this.Controls.Add(this.lblText_OverrideTime);
            this.Controls.Add(this.on_Override);
            this.DoubleBuffered = true;
            this.Name = "SubSet_Override";
            this.Size = new Size(800, 400);
            this.ResumeLayout(false);
        }
    }
}
