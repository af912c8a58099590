namespace ZenvoTix.Panels
{
    partial class MenuIcon13_Calibration
    {
        /// <summary>
        /// 필수 디자이너 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 사용 중인 모든 리소스를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 구성요소 디자이너에서 생성한 코드

        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다. 
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마세요.
        /// </summary>
        private void InitializeComponent()
        {
            this.t10_Radio2 = new FenvoniaCommon.BaseControls.T10_Radio();
            this.lblText_Altitude = new FenvoniaCommon.BaseControls.J13_LabelText_White_B();
            this.lbl_FirstCAL = new FenvoniaCommon.BaseControls.N10_NamedLabel();
            this.lbl_SecondCAL = new FenvoniaCommon.BaseControls.N10_NamedLabel();
            this.lbl_Time = new FenvoniaCommon.BaseControls.N10_NamedLabel();
            this.lbl_T_Calibration = new FenvoniaCommon.BaseControls.M11_NamedLabel_Sky();
            this.btnDark_StartCAL = new FenvoniaCommon.BaseControls.A14_Button_DarkB();
            this.lbl_T_CalCheck = new FenvoniaCommon.BaseControls.M11_NamedLabel_Sky();
            this.lbl_T_TimeReset = new FenvoniaCommon.BaseControls.M11_NamedLabel_Sky();
            this.btnDark_Reset = new FenvoniaCommon.BaseControls.A14_Button_DarkB();
            this.btnDark_CheckDry = new FenvoniaCommon.BaseControls.A14_Button_DarkB();
            this.btnDark_CheckWet = new FenvoniaCommon.BaseControls.A14_Button_DarkB();
            this.dpn_Calibration = new FenvoniaCommon.BaseControls.DoubleBufferPanel();
            this.lbl_CAL_Check = new FenvoniaCommon.BaseControls.N10_NamedLabel();
            this.dpn_Calibration.SuspendLayout();
            this.SuspendLayout();
            // 
            // t10_Radio2
            // 
            this.t10_Radio2.Location = new System.Drawing.Point(50, 50);
            this.t10_Radio2.Name = "t10_Radio2";
            this.t10_Radio2.Size = new System.Drawing.Size(600, 45);
            this.t10_Radio2.TabIndex = 1;
            // 
            // lblText_Altitude
            // 
            this.lblText_Altitude.BackColor = System.Drawing.Color.Transparent;
            this.lblText_Altitude.Location = new System.Drawing.Point(50, 110);
            this.lblText_Altitude.Name = "lblText_Altitude";
            this.lblText_Altitude.P_Enabled = true;
            this.lblText_Altitude.P_InputText = "";
            this.lblText_Altitude.Size = new System.Drawing.Size(500, 38);
            this.lblText_Altitude.TabIndex = 18;
            // 
            // lbl_FirstCAL
            // 
            this.lbl_FirstCAL.Location = new System.Drawing.Point(50, 155);
            this.lbl_FirstCAL.Name = "lbl_FirstCAL";
            this.lbl_FirstCAL.Size = new System.Drawing.Size(600, 35);
            this.lbl_FirstCAL.TabIndex = 19;
            // 
            // lbl_SecondCAL
            // 
            this.lbl_SecondCAL.Location = new System.Drawing.Point(50, 200);
            this.lbl_SecondCAL.Name = "lbl_SecondCAL";
            this.lbl_SecondCAL.Size = new System.Drawing.Size(600, 35);
            this.lbl_SecondCAL.TabIndex = 20;
            // 
            // lbl_Time
            // 
            this.lbl_Time.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lbl_Time.Location = new System.Drawing.Point(85, 467);
            this.lbl_Time.Name = "lbl_Time";
            this.lbl_Time.Size = new System.Drawing.Size(600, 35);
            this.lbl_Time.TabIndex = 21;
            // 
            // lbl_T_Calibration
            // 
            this.lbl_T_Calibration.AutoEllipsis = true;
            this.lbl_T_Calibration.BackColor = System.Drawing.Color.Transparent;
            this.lbl_T_Calibration.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbl_T_Calibration.Font = new System.Drawing.Font("굴림", 14.25F, System.Drawing.FontStyle.Bold);
            this.lbl_T_Calibration.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(183)))), ((int)(((byte)(215)))));
            this.lbl_T_Calibration.Location = new System.Drawing.Point(50, 0);
            this.lbl_T_Calibration.Name = "lbl_T_Calibration";
            this.lbl_T_Calibration.P_SizeIdx = 2;
            this.lbl_T_Calibration.Size = new System.Drawing.Size(790, 35);
            this.lbl_T_Calibration.TabIndex = 25;
            this.lbl_T_Calibration.Text = "";
            this.lbl_T_Calibration.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnDark_StartCAL
            // 
            this.btnDark_StartCAL.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(31)))), ((int)(((byte)(31)))));
            this.btnDark_StartCAL.Location = new System.Drawing.Point(720, 52);
            this.btnDark_StartCAL.Name = "btnDark_StartCAL";
            this.btnDark_StartCAL.P_Enabled = false;
            this.btnDark_StartCAL.P_UseTextImage = false;
            this.btnDark_StartCAL.Size = new System.Drawing.Size(120, 92);
            this.btnDark_StartCAL.TabIndex = 26;
            this.btnDark_StartCAL.MouseClick += new System.Windows.Forms.MouseEventHandler(this.M_btnDark_StartCAL_MouseClick);
            // 
            // lbl_T_CalCheck
            // 
            this.lbl_T_CalCheck.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lbl_T_CalCheck.AutoEllipsis = true;
            this.lbl_T_CalCheck.BackColor = System.Drawing.Color.Transparent;
            this.lbl_T_CalCheck.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbl_T_CalCheck.Font = new System.Drawing.Font("굴림", 14.25F, System.Drawing.FontStyle.Bold);
            this.lbl_T_CalCheck.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(183)))), ((int)(((byte)(215)))));
            this.lbl_T_CalCheck.Location = new System.Drawing.Point(85, 270);
            this.lbl_T_CalCheck.Name = "lbl_T_CalCheck";
            this.lbl_T_CalCheck.P_SizeIdx = 2;
            this.lbl_T_CalCheck.Size = new System.Drawing.Size(790, 35);
            this.lbl_T_CalCheck.TabIndex = 27;
            this.lbl_T_CalCheck.Text = "";
            this.lbl_T_CalCheck.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbl_T_TimeReset
            // 
            this.lbl_T_TimeReset.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lbl_T_TimeReset.AutoEllipsis = true;
            this.lbl_T_TimeReset.BackColor = System.Drawing.Color.Transparent;
            this.lbl_T_TimeReset.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbl_T_TimeReset.Font = new System.Drawing.Font("굴림", 14.25F, System.Drawing.FontStyle.Bold);
            this.lbl_T_TimeReset.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(183)))), ((int)(((byte)(215)))));
            this.lbl_T_TimeReset.Location = new System.Drawing.Point(85, 425);
            this.lbl_T_TimeReset.Name = "lbl_T_TimeReset";
            this.lbl_T_TimeReset.P_SizeIdx = 2;
            this.lbl_T_TimeReset.Size = new System.Drawing.Size(790, 35);
            this.lbl_T_TimeReset.TabIndex = 28;
            this.lbl_T_TimeReset.Text = "";
            this.lbl_T_TimeReset.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnDark_Reset
            // 
            this.btnDark_Reset.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnDark_Reset.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(31)))), ((int)(((byte)(31)))));
            this.btnDark_Reset.Location = new System.Drawing.Point(755, 470);
            this.btnDark_Reset.Name = "btnDark_Reset";
            this.btnDark_Reset.P_Enabled = true;
            this.btnDark_Reset.P_UseTextImage = false;
            this.btnDark_Reset.Size = new System.Drawing.Size(120, 62);
            this.btnDark_Reset.TabIndex = 29;
            this.btnDark_Reset.MouseClick += new System.Windows.Forms.MouseEventHandler(this.M_btnDark_Reset_MouseClick);
            // 
            // btnDark_CheckDry
            // 
            this.btnDark_CheckDry.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnDark_CheckDry.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(31)))), ((int)(((byte)(31)))));
            this.btnDark_CheckDry.Location = new System.Drawing.Point(85, 320);
            this.btnDark_CheckDry.Name = "btnDark_CheckDry";
            this.btnDark_CheckDry.P_Enabled = true;
            this.btnDark_CheckDry.P_UseTextImage = false;
            this.btnDark_CheckDry.Size = new System.Drawing.Size(300, 45);
            this.btnDark_CheckDry.TabIndex = 31;
            this.btnDark_CheckDry.MouseClick += new System.Windows.Forms.MouseEventHandler(this.M_btnDark_CheckDry_MouseClick);
            // 
            // btnDark_CheckWet
            // 
            this.btnDark_CheckWet.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnDark_CheckWet.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(31)))), ((int)(((byte)(31)))));
            this.btnDark_CheckWet.Location = new System.Drawing.Point(390, 320);
            this.btnDark_CheckWet.Name = "btnDark_CheckWet";
            this.btnDark_CheckWet.P_Enabled = true;
            this.btnDark_CheckWet.P_UseTextImage = false;
            this.btnDark_CheckWet.Size = new System.Drawing.Size(300, 45);
            this.btnDark_CheckWet.TabIndex = 32;
            this.btnDark_CheckWet.MouseClick += new System.Windows.Forms.MouseEventHandler(this.M_btnDark_CheckWet_MouseClick);
            // 
            // dpn_Calibration
            // 
            this.dpn_Calibration.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.dpn_Calibration.BackColor = System.Drawing.Color.Transparent;
            this.dpn_Calibration.Controls.Add(this.lbl_T_Calibration);
            this.dpn_Calibration.Controls.Add(this.t10_Radio2);
            this.dpn_Calibration.Controls.Add(this.lblText_Altitude);
            this.dpn_Calibration.Controls.Add(this.lbl_FirstCAL);
            this.dpn_Calibration.Controls.Add(this.lbl_SecondCAL);
            this.dpn_Calibration.Controls.Add(this.btnDark_StartCAL);
            this.dpn_Calibration.Location = new System.Drawing.Point(35, 15);
            this.dpn_Calibration.Name = "dpn_Calibration";
            this.dpn_Calibration.Size = new System.Drawing.Size(890, 250);
            this.dpn_Calibration.TabIndex = 33;
            // 
            // lbl_CAL_Check
            // 
            this.lbl_CAL_Check.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lbl_CAL_Check.Location = new System.Drawing.Point(85, 375);
            this.lbl_CAL_Check.Name = "lbl_CAL_Check";
            this.lbl_CAL_Check.Size = new System.Drawing.Size(600, 35);
            this.lbl_CAL_Check.TabIndex = 34;
            // 
            // Menu_Calibration
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::ZenvoTix.Properties.Resources.EmptyPanelWide;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.lbl_CAL_Check);
            this.Controls.Add(this.btnDark_CheckWet);
            this.Controls.Add(this.btnDark_CheckDry);
            this.Controls.Add(this.btnDark_Reset);
            this.Controls.Add(this.lbl_T_TimeReset);
            this.Controls.Add(this.lbl_T_CalCheck);
            this.Controls.Add(this.lbl_Time);
            this.Controls.Add(this.dpn_Calibration);
            this.DoubleBuffered = true;
            this.Name = "Menu_Calibration";
            this.Size = new System.Drawing.Size(960, 540);
            this.Load += new System.EventHandler(this.Menu_Calibration_Load);
            this.SizeChanged += new System.EventHandler(this.Menu_Calibration_SizeChanged);
            this.VisibleChanged += new System.EventHandler(this.Menu_Calibration_VisibleChanged);
            this.dpn_Calibration.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private FenvoniaCommon.BaseControls.T10_Radio t10_Radio2;
        private FenvoniaCommon.BaseControls.J13_LabelText_White_B lblText_Altitude;
        private FenvoniaCommon.BaseControls.N10_NamedLabel lbl_FirstCAL;
        private FenvoniaCommon.BaseControls.N10_NamedLabel lbl_SecondCAL;
        private FenvoniaCommon.BaseControls.N10_NamedLabel lbl_Time;
        private FenvoniaCommon.BaseControls.M11_NamedLabel_Sky lbl_T_Calibration;
        private FenvoniaCommon.BaseControls.A14_Button_DarkB btnDark_StartCAL;
        private FenvoniaCommon.BaseControls.M11_NamedLabel_Sky lbl_T_CalCheck; 
        private FenvoniaCommon.BaseControls.M11_NamedLabel_Sky lbl_T_TimeReset;
        private FenvoniaCommon.BaseControls.A14_Button_DarkB btnDark_Reset;
        private FenvoniaCommon.BaseControls.A14_Button_DarkB btnDark_CheckDry;
        private FenvoniaCommon.BaseControls.A14_Button_DarkB btnDark_CheckWet;
        private FenvoniaCommon.BaseControls.DoubleBufferPanel dpn_Calibration;
        private FenvoniaCommon.BaseControls.N10_NamedLabel lbl_CAL_Check;
    }
}
