using System.Linq.Expressions;

namespace ZenvoTix.Panels {
    partial class SubSet_Time {
        /// <summary>
        /// 필수 디자이너 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private FenvoniaCommon.BaseControls.J13_LabelText_White_B lblText_Start;
        private FenvoniaCommon.BaseControls.J13_LabelText_White_B lblText_Restart;        
        private FenvoniaCommon.BaseControls.J13_LabelText_White_B lblText_Blocking;
        private FenvoniaCommon.BaseControls.J13_LabelText_White_B lblText_ServiceDate;
        private FenvoniaCommon.BaseControls.O10_OnOff_Base on_ServiceDate;

        private FenvoniaCommon.BaseControls.K10_LabelWhite lbl_LockOut;
        private FenvoniaCommon.BaseControls.O10_OnOff_Base on_LockOut;
        
        private FenvoniaCommon.BaseControls.J13_LabelText_White_B lblText_GracePeriod;

        private FenvoniaCommon.BaseControls.K10_LabelWhite lbl_RangeGrace;
        private FenvoniaCommon.BaseControls.K10_LabelWhite lbl_RangeStart;        
        private FenvoniaCommon.BaseControls.K10_LabelWhite lbl_RangeRestart;
        private FenvoniaCommon.BaseControls.K10_LabelWhite lbl_RangeBlocking;

        private FenvoniaCommon.BaseControls.J20_LabelText_MinMax minMax_MultiRetest;

        private FenvoniaCommon.BaseControls.K10_LabelWhite lbl_RangeMultiRetest;

        private FenvoniaCommon.BaseControls.K10_LabelWhite lbl_RangeServiceDate;

        private FenvoniaCommon.BaseControls.K10_LabelWhite lbl_RangeRetest;
        private FenvoniaCommon.BaseControls.J20_LabelText_MinMax minMax_Retest;
        private FenvoniaCommon.BaseControls.DoubleBufferPanel dpn_TimePart2;

        internal  string P_ServiceDate {
            get => lblText_ServiceDate.P_InputText;
            set {
                lblText_ServiceDate.P_InputText = value;
                lblText_ServiceDate.Focus();
            }
        }

        internal string P_GracePeriod {
            get => lblText_GracePeriod.P_InputText;
            set {
                lblText_GracePeriod.P_InputText = value;
                lblText_GracePeriod.Focus();
            }
        }
        
        internal string P_RetestTimeMin {
            get => minMax_Retest.P_InputTextMin;
            set {
                minMax_Retest.P_InputTextMin = value;
                minMax_Retest.F_FocusMin();
            }
        }

        internal string P_RetestTimeMax {
            get => minMax_Retest.P_InputTextMax;
            set {
                minMax_Retest.P_InputTextMax = value;
                minMax_Retest.F_FocusMax();
            }
        }

        internal string P_MultiRetestTimeMin
        {
            get => minMax_MultiRetest.P_InputTextMin;
            set
            {
                minMax_MultiRetest.P_InputTextMin = value;
                minMax_MultiRetest.F_FocusMin();
            }
        }

        internal string P_MultiRetestTimeMax
        {
            get => minMax_MultiRetest.P_InputTextMax;
            set
            {
                minMax_MultiRetest.P_InputTextMax = value;
                minMax_MultiRetest.F_FocusMax();
            }
        }
        
        internal string P_StartPeriod {
            get => lblText_Start.P_InputText;
            set {
                lblText_Start.P_InputText = value;
                lblText_Start.Focus();
            }
        }
        internal string P_RestartPeriod
        {
            get => lblText_Restart.P_InputText;
            set
            {
                lblText_Restart.P_InputText = value;
                lblText_Restart.Focus();
            }
        }
        internal string P_BlockingTime
        {
            get => lblText_Blocking.P_InputText;
            set
            {
                lblText_Blocking.P_InputText = value;
                lblText_Blocking.Focus();
            }
        }
        /// <summary> 
        /// 사용 중인 모든 리소스를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// 디자이너 지원에 필요한 메서드입니다. 
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SubSet_Time));
            this.lblText_Start = new FenvoniaCommon.BaseControls.J13_LabelText_White_B();
            this.lblText_Restart = new FenvoniaCommon.BaseControls.J13_LabelText_White_B();
            this.lblText_Blocking = new FenvoniaCommon.BaseControls.J13_LabelText_White_B();
            this.lblText_ServiceDate = new FenvoniaCommon.BaseControls.J13_LabelText_White_B();
            this.on_ServiceDate = new FenvoniaCommon.BaseControls.O10_OnOff_Base();
            this.lbl_LockOut = new FenvoniaCommon.BaseControls.K10_LabelWhite();
            this.on_LockOut = new FenvoniaCommon.BaseControls.O10_OnOff_Base();
            this.lblText_GracePeriod = new FenvoniaCommon.BaseControls.J13_LabelText_White_B();
            this.lbl_RangeGrace = new FenvoniaCommon.BaseControls.K10_LabelWhite();
            this.lbl_RangeStart = new FenvoniaCommon.BaseControls.K10_LabelWhite();           
            this.lbl_RangeRestart = new FenvoniaCommon.BaseControls.K10_LabelWhite();
            this.lbl_RangeBlocking = new FenvoniaCommon.BaseControls.K10_LabelWhite();
            this.minMax_MultiRetest = new FenvoniaCommon.BaseControls.J20_LabelText_MinMax();
            this.lbl_RangeMultiRetest = new FenvoniaCommon.BaseControls.K10_LabelWhite();
            this.lbl_RangeServiceDate = new FenvoniaCommon.BaseControls.K10_LabelWhite();
            this.lbl_RangeRetest = new FenvoniaCommon.BaseControls.K10_LabelWhite();
            this.minMax_Retest = new FenvoniaCommon.BaseControls.J20_LabelText_MinMax();
            this.dpn_TimePart2 = new FenvoniaCommon.BaseControls.DoubleBufferPanel();
            this.dpn_TimePart2.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblText_Start
            // 
            this.lblText_Start.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblText_Start.BackColor = System.Drawing.Color.Transparent;
            this.lblText_Start.Location = new System.Drawing.Point(5, 105);
            this.lblText_Start.Name = "lblText_Start";
            this.lblText_Start.P_Enabled = true;
            this.lblText_Start.P_InputText = "";
            this.lblText_Start.Size = new System.Drawing.Size(500, 38);
            this.lblText_Start.TabIndex = 15;
            // 
            // lblText_Restart
            // 
            this.lblText_Restart.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblText_Restart.BackColor = System.Drawing.Color.Transparent;
            this.lblText_Restart.Location = new System.Drawing.Point(3, 155);
            this.lblText_Restart.Name = "lblText_Restart";
            this.lblText_Restart.P_Enabled = true;
            this.lblText_Restart.P_InputText = "";
            this.lblText_Restart.Size = new System.Drawing.Size(500, 38);
            this.lblText_Restart.TabIndex = 16;
            // 
            // lblText_Blocking
            // 
            this.lblText_Blocking.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblText_Blocking.BackColor = System.Drawing.Color.Transparent;
            this.lblText_Blocking.Location = new System.Drawing.Point(3, 205);
            this.lblText_Blocking.Name = "lblText_Blocking";
            this.lblText_Blocking.P_Enabled = true;
            this.lblText_Blocking.P_InputText = "";
            this.lblText_Blocking.Size = new System.Drawing.Size(500, 38);
            this.lblText_Blocking.TabIndex = 17;
            // 
            // lblText_ServiceDate
            // 
            this.lblText_ServiceDate.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblText_ServiceDate.BackColor = System.Drawing.Color.Transparent;
            this.lblText_ServiceDate.Location = new System.Drawing.Point(10, 25);
            this.lblText_ServiceDate.Name = "lblText_ServiceDate";
            this.lblText_ServiceDate.P_Enabled = true;
            this.lblText_ServiceDate.P_InputText = "";
            this.lblText_ServiceDate.Size = new System.Drawing.Size(500, 38);
            this.lblText_ServiceDate.TabIndex = 11;
            // 
            // on_ServiceDate
            // 
            this.on_ServiceDate.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.on_ServiceDate.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("on_ServiceDate.BackgroundImage")));
            this.on_ServiceDate.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.on_ServiceDate.Location = new System.Drawing.Point(175, 26);
            this.on_ServiceDate.Name = "on_ServiceDate";
            this.on_ServiceDate.P_ON = false;
            this.on_ServiceDate.Size = new System.Drawing.Size(80, 35);
            this.on_ServiceDate.TabIndex = 21;
            // 
            // lbl_LockOut
            // 
            this.lbl_LockOut.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lbl_LockOut.AutoEllipsis = true;
            this.lbl_LockOut.Font = new System.Drawing.Font("굴림", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbl_LockOut.ForeColor = System.Drawing.Color.White;
            this.lbl_LockOut.Location = new System.Drawing.Point(695, 25);
            this.lbl_LockOut.Name = "lbl_LockOut";
            this.lbl_LockOut.P_Enabled = true;
            this.lbl_LockOut.Size = new System.Drawing.Size(60, 38);
            this.lbl_LockOut.TabIndex = 24;
            this.lbl_LockOut.Text = "label1";
            this.lbl_LockOut.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // on_LockOut
            // 
            this.on_LockOut.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.on_LockOut.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("on_LockOut.BackgroundImage")));
            this.on_LockOut.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.on_LockOut.Location = new System.Drawing.Point(755, 28);
            this.on_LockOut.Name = "on_LockOut";
            this.on_LockOut.P_ON = false;
            this.on_LockOut.Size = new System.Drawing.Size(80, 35);
            this.on_LockOut.TabIndex = 22;
            // 
            // lblText_GracePeriod
            // 
            this.lblText_GracePeriod.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblText_GracePeriod.BackColor = System.Drawing.Color.Transparent;
            this.lblText_GracePeriod.Location = new System.Drawing.Point(10, 75);
            this.lblText_GracePeriod.Name = "lblText_GracePeriod";
            this.lblText_GracePeriod.P_Enabled = true;
            this.lblText_GracePeriod.P_InputText = "";
            this.lblText_GracePeriod.Size = new System.Drawing.Size(500, 38);
            this.lblText_GracePeriod.TabIndex = 12;
            // 
            // lbl_RangeGrace
            // 
            this.lbl_RangeGrace.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lbl_RangeGrace.AutoEllipsis = true;
            this.lbl_RangeGrace.Font = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbl_RangeGrace.ForeColor = System.Drawing.Color.White;
            this.lbl_RangeGrace.Location = new System.Drawing.Point(525, 75);
            this.lbl_RangeGrace.Name = "lbl_RangeGrace";
            this.lbl_RangeGrace.P_Enabled = true;
            this.lbl_RangeGrace.Size = new System.Drawing.Size(270, 38);
            this.lbl_RangeGrace.TabIndex = 25;
            this.lbl_RangeGrace.Text = "label1";
            this.lbl_RangeGrace.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbl_RangeStart
            // 
            this.lbl_RangeStart.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lbl_RangeStart.AutoEllipsis = true;
            this.lbl_RangeStart.Font = new System.Drawing.Font("굴림", 14.25F, System.Drawing.FontStyle.Bold);
            this.lbl_RangeStart.ForeColor = System.Drawing.Color.White;
            this.lbl_RangeStart.Location = new System.Drawing.Point(520, 105);
            this.lbl_RangeStart.Name = "lbl_RangeStart";
            this.lbl_RangeStart.P_Enabled = true;
            this.lbl_RangeStart.Size = new System.Drawing.Size(270, 38);
            this.lbl_RangeStart.TabIndex = 28;
            this.lbl_RangeStart.Text = "label1";
            this.lbl_RangeStart.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;            
            // 
            // lbl_RangeRestart
            // 
            this.lbl_RangeRestart.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lbl_RangeRestart.AutoEllipsis = true;
            this.lbl_RangeRestart.Font = new System.Drawing.Font("굴림", 14.25F, System.Drawing.FontStyle.Bold);
            this.lbl_RangeRestart.ForeColor = System.Drawing.Color.White;
            this.lbl_RangeRestart.Location = new System.Drawing.Point(520, 155);
            this.lbl_RangeRestart.Name = "lbl_RangeRestart";
            this.lbl_RangeRestart.P_Enabled = true;
            this.lbl_RangeRestart.Size = new System.Drawing.Size(270, 38);
            this.lbl_RangeRestart.TabIndex = 29;
            this.lbl_RangeRestart.Text = "label1";
            this.lbl_RangeRestart.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbl_RangeBlocking
            // 
            this.lbl_RangeBlocking.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lbl_RangeBlocking.AutoEllipsis = true;
            this.lbl_RangeBlocking.Font = new System.Drawing.Font("굴림", 14.25F, System.Drawing.FontStyle.Bold);
            this.lbl_RangeBlocking.ForeColor = System.Drawing.Color.White;
            this.lbl_RangeBlocking.Location = new System.Drawing.Point(520, 205);
            this.lbl_RangeBlocking.Name = "lbl_RangeBlocking";
            this.lbl_RangeBlocking.P_Enabled = true;
            this.lbl_RangeBlocking.Size = new System.Drawing.Size(270, 38);
            this.lbl_RangeBlocking.TabIndex = 30;
            this.lbl_RangeBlocking.Text = "label1";
            this.lbl_RangeBlocking.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // minMax_MultiRetest
            // 
            this.minMax_MultiRetest.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.minMax_MultiRetest.Location = new System.Drawing.Point(5, 55);
            this.minMax_MultiRetest.Name = "minMax_MultiRetest";
            this.minMax_MultiRetest.P_Enabled = true;
            this.minMax_MultiRetest.P_InputTextMax = "";
            this.minMax_MultiRetest.P_InputTextMin = "";
            this.minMax_MultiRetest.Size = new System.Drawing.Size(500, 38);
            this.minMax_MultiRetest.TabIndex = 14;
            // 
            // lbl_RangeMultiRetest
            // 
            this.lbl_RangeMultiRetest.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lbl_RangeMultiRetest.AutoEllipsis = true;
            this.lbl_RangeMultiRetest.Font = new System.Drawing.Font("굴림", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbl_RangeMultiRetest.ForeColor = System.Drawing.Color.White;
            this.lbl_RangeMultiRetest.Location = new System.Drawing.Point(520, 55);
            this.lbl_RangeMultiRetest.Name = "lbl_RangeMultiRetest";
            this.lbl_RangeMultiRetest.P_Enabled = true;
            this.lbl_RangeMultiRetest.Size = new System.Drawing.Size(270, 38);
            this.lbl_RangeMultiRetest.TabIndex = 27;
            this.lbl_RangeMultiRetest.Text = "label1";
            this.lbl_RangeMultiRetest.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbl_RangeServiceDate
            // 
            this.lbl_RangeServiceDate.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lbl_RangeServiceDate.AutoEllipsis = true;
            this.lbl_RangeServiceDate.Font = new System.Drawing.Font("굴림", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbl_RangeServiceDate.ForeColor = System.Drawing.Color.White;
            this.lbl_RangeServiceDate.Location = new System.Drawing.Point(525, 25);
            this.lbl_RangeServiceDate.Name = "lbl_RangeServiceDate";
            this.lbl_RangeServiceDate.P_Enabled = true;
            this.lbl_RangeServiceDate.Size = new System.Drawing.Size(165, 38);
            this.lbl_RangeServiceDate.TabIndex = 23;
            this.lbl_RangeServiceDate.Text = "label1";
            this.lbl_RangeServiceDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbl_RangeRetest
            // 
            this.lbl_RangeRetest.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lbl_RangeRetest.AutoEllipsis = true;
            this.lbl_RangeRetest.Font = new System.Drawing.Font("굴림", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lbl_RangeRetest.ForeColor = System.Drawing.Color.White;
            this.lbl_RangeRetest.Location = new System.Drawing.Point(520, 5);
            this.lbl_RangeRetest.Name = "lbl_RangeRetest";
            this.lbl_RangeRetest.P_Enabled = true;
            this.lbl_RangeRetest.Size = new System.Drawing.Size(270, 38);
            this.lbl_RangeRetest.TabIndex = 26;
            this.lbl_RangeRetest.Text = "label1";
            this.lbl_RangeRetest.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // minMax_Retest
            // 
            this.minMax_Retest.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.minMax_Retest.Location = new System.Drawing.Point(5, 5);
            this.minMax_Retest.Name = "minMax_Retest";
            this.minMax_Retest.P_Enabled = true;
            this.minMax_Retest.P_InputTextMax = "";
            this.minMax_Retest.P_InputTextMin = "";
            this.minMax_Retest.Size = new System.Drawing.Size(500, 38);
            this.minMax_Retest.TabIndex = 13;
            // 
            // dpn_TimePart2
            // 
            this.dpn_TimePart2.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.dpn_TimePart2.BackColor = System.Drawing.Color.Transparent;
            this.dpn_TimePart2.Controls.Add(this.lbl_RangeRetest);
            this.dpn_TimePart2.Controls.Add(this.lbl_RangeBlocking);
            this.dpn_TimePart2.Controls.Add(this.lbl_RangeMultiRetest);
            this.dpn_TimePart2.Controls.Add(this.lbl_RangeRestart);
            this.dpn_TimePart2.Controls.Add(this.minMax_Retest);
            this.dpn_TimePart2.Controls.Add(this.lbl_RangeStart);            
            this.dpn_TimePart2.Controls.Add(this.minMax_MultiRetest);
            this.dpn_TimePart2.Controls.Add(this.lblText_Start);
            this.dpn_TimePart2.Controls.Add(this.lblText_Restart);
            this.dpn_TimePart2.Controls.Add(this.lblText_Blocking);
            this.dpn_TimePart2.Location = new System.Drawing.Point(5, 120);
            this.dpn_TimePart2.Name = "dpn_TimePart2";
            this.dpn_TimePart2.Size = new System.Drawing.Size(795, 253);
            this.dpn_TimePart2.TabIndex = 31;
            // 
            // SubSet_Time
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lbl_RangeServiceDate);
            this.Controls.Add(this.lbl_RangeGrace);
            this.Controls.Add(this.lblText_GracePeriod);
            this.Controls.Add(this.on_LockOut);
            this.Controls.Add(this.lbl_LockOut);
            this.Controls.Add(this.on_ServiceDate);
            this.Controls.Add(this.lblText_ServiceDate);
            this.Controls.Add(this.dpn_TimePart2);            
            this.DoubleBuffered = true;
            this.Name = "SubSet_Time";
            this.Size = new System.Drawing.Size(840, 400);
            this.Load += new System.EventHandler(this.SubSet_Time_Load);
            this.VisibleChanged += new System.EventHandler(this.SubSet_Time_VisibleChanged);
            this.dpn_TimePart2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
