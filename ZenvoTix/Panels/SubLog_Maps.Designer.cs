namespace ZenvoTix.Panels
{
    partial class SubLog_Maps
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

        #region 구성 요소 디자이너에서 생성한 코드

        private void InitializeComponent()
        {
            this.web_google = new System.Windows.Forms.WebBrowser();
            this.btnSky_Back = new FenvoniaCommon.BaseControls.A12_Button_Sky();
            this.pn_LogInfo = new System.Windows.Forms.Panel();
            this.M_lbl_GPS2 = new System.Windows.Forms.Label();
            this.M_lbl_Result2 = new System.Windows.Forms.Label();
            this.M_lbl_TestTime2 = new System.Windows.Forms.Label();
            this.M_lbl_GPS1 = new System.Windows.Forms.Label();
            this.M_lbl_Result1 = new System.Windows.Forms.Label();
            this.M_lbl_TestTime1 = new System.Windows.Forms.Label();
            this.pn_LogInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // web_google
            // 
            this.web_google.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.web_google.Location = new System.Drawing.Point(100, 53);
            this.web_google.MinimumSize = new System.Drawing.Size(20, 20);
            this.web_google.Name = "web_google";
            this.web_google.Size = new System.Drawing.Size(20, 20);
            this.web_google.TabIndex = 0;
            this.web_google.Visible = false;
            this.web_google.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.M_web_google_DocumentCompleted);
            // 
            // btnSky_Back
            // 
            this.btnSky_Back.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnSky_Back.BackColor = System.Drawing.Color.Transparent;
            this.btnSky_Back.Location = new System.Drawing.Point(380, 445);
            this.btnSky_Back.Name = "btnSky_Back";
            this.btnSky_Back.P_Enabled = true;
            this.btnSky_Back.Size = new System.Drawing.Size(200, 45);
            this.btnSky_Back.TabIndex = 3;
            this.btnSky_Back.MouseClick += new System.Windows.Forms.MouseEventHandler(this.M_btnSky_Back_MouseClick);
            // 
            // pn_LogInfo
            // 
            this.pn_LogInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pn_LogInfo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pn_LogInfo.Controls.Add(this.M_lbl_GPS2);
            this.pn_LogInfo.Controls.Add(this.M_lbl_Result2);
            this.pn_LogInfo.Controls.Add(this.M_lbl_TestTime2);
            this.pn_LogInfo.Controls.Add(this.M_lbl_GPS1);
            this.pn_LogInfo.Controls.Add(this.M_lbl_Result1);
            this.pn_LogInfo.Controls.Add(this.M_lbl_TestTime1);
            this.pn_LogInfo.Location = new System.Drawing.Point(641, 352);
            this.pn_LogInfo.Name = "pn_LogInfo";
            this.pn_LogInfo.Size = new System.Drawing.Size(225, 81);
            this.pn_LogInfo.TabIndex = 4;
            this.pn_LogInfo.Visible = false;
            // 
            // M_lbl_GPS2
            // 
            this.M_lbl_GPS2.AutoSize = true;
            this.M_lbl_GPS2.Location = new System.Drawing.Point(93, 58);
            this.M_lbl_GPS2.Name = "M_lbl_GPS2";
            this.M_lbl_GPS2.Size = new System.Drawing.Size(11, 12);
            this.M_lbl_GPS2.TabIndex = 5;
            this.M_lbl_GPS2.Text = "_";
            // 
            // M_lbl_Result2
            // 
            this.M_lbl_Result2.AutoEllipsis = true;
            this.M_lbl_Result2.Location = new System.Drawing.Point(93, 35);
            this.M_lbl_Result2.Name = "M_lbl_Result2";
            this.M_lbl_Result2.Size = new System.Drawing.Size(11, 12);
            this.M_lbl_Result2.TabIndex = 4;
            this.M_lbl_Result2.Text = "_";
            // 
            // M_lbl_TestTime2
            // 
            this.M_lbl_TestTime2.AutoSize = true;
            this.M_lbl_TestTime2.Location = new System.Drawing.Point(93, 12);
            this.M_lbl_TestTime2.Name = "M_lbl_TestTime2";
            this.M_lbl_TestTime2.Size = new System.Drawing.Size(11, 12);
            this.M_lbl_TestTime2.TabIndex = 3;
            this.M_lbl_TestTime2.Text = "_";
            // 
            // M_lbl_GPS1
            // 
            this.M_lbl_GPS1.Location = new System.Drawing.Point(5, 58);
            this.M_lbl_GPS1.Name = "M_lbl_GPS1";
            this.M_lbl_GPS1.Size = new System.Drawing.Size(82, 12);
            this.M_lbl_GPS1.TabIndex = 2;
            this.M_lbl_GPS1.Text = "GPS:";
            this.M_lbl_GPS1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // M_lbl_Result1
            // 
            this.M_lbl_Result1.Location = new System.Drawing.Point(5, 35);
            this.M_lbl_Result1.Name = "M_lbl_Result1";
            this.M_lbl_Result1.Size = new System.Drawing.Size(82, 12);
            this.M_lbl_Result1.TabIndex = 1;
            this.M_lbl_Result1.Text = "RESULT:";
            this.M_lbl_Result1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // M_lbl_TestTime1
            // 
            this.M_lbl_TestTime1.Location = new System.Drawing.Point(5, 12);
            this.M_lbl_TestTime1.Name = "M_lbl_TestTime1";
            this.M_lbl_TestTime1.Size = new System.Drawing.Size(82, 12);
            this.M_lbl_TestTime1.TabIndex = 0;
            this.M_lbl_TestTime1.Text = "TEST DATE:";
            this.M_lbl_TestTime1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // SubLog_Maps
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::ZenvoTix.Properties.Resources.EmptyPanelWide;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.pn_LogInfo);
            this.Controls.Add(this.btnSky_Back);
            this.Controls.Add(this.web_google);
            this.DoubleBuffered = true;
            this.Name = "SubLog_Maps";
            this.Size = new System.Drawing.Size(960, 540);
            this.SizeChanged += new System.EventHandler(this.Ctrl_GoogleMaps_SizeChanged);
            this.VisibleChanged += new System.EventHandler(this.Ctrl_GoogleMaps_VisibleChanged);
            this.pn_LogInfo.ResumeLayout(false);
            this.pn_LogInfo.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.WebBrowser web_google;
        private FenvoniaCommon.BaseControls.A12_Button_Sky btnSky_Back;
        private System.Windows.Forms.Panel pn_LogInfo;
        private System.Windows.Forms.Label M_lbl_TestTime1;
        private System.Windows.Forms.Label M_lbl_GPS1;
        private System.Windows.Forms.Label M_lbl_Result1;
        private System.Windows.Forms.Label M_lbl_GPS2;
        private System.Windows.Forms.Label M_lbl_Result2;
        private System.Windows.Forms.Label M_lbl_TestTime2;
    }
}
