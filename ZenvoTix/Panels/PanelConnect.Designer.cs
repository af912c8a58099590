namespace ZenvoTix.Panels
{
    partial class PanelConnect
    {
        private System.ComponentModel.IContainer components = null;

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
            this.BTNSky_Cancel = new FenvoniaCommon.BaseControls.A12_Button_Sky();
            this.chk_keepConnect = new FenvoniaCommon.BaseControls.D20_Check_SkyText();
            this.BTNSky_Connect = new FenvoniaCommon.BaseControls.A12_Button_Sky();
            this.SubConnSerial = new SubConnSerial();
            this.SubConnTCP = new SubConn_TCP_IP();
            this.SubConnBLE = new SubConnBLE();
            this.TB_Main = new FenvoniaCommon.BaseControls.V10_TabBody();
            this.BTNDark_DebugConnection = new FenvoniaCommon.BaseControls.A14_Button_DarkB();
            this.LBL_DebugConnectionType = new FenvoniaCommon.BaseControls.M10_NamedLabel_Base();
            this.SubConnUSB = new SubConn_USB();
            this.SuspendLayout();
            // 
            // BTNSky_Cancel
            // 
            this.BTNSky_Cancel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.BTNSky_Cancel.BackColor = System.Drawing.Color.Transparent;
            this.BTNSky_Cancel.Location = new System.Drawing.Point(514, 459);
            this.BTNSky_Cancel.Name = "BTNSky_Cancel";
            this.BTNSky_Cancel.P_Enabled = true;
            this.BTNSky_Cancel.Size = new System.Drawing.Size(246, 54);
            this.BTNSky_Cancel.TabIndex = 3;
            this.BTNSky_Cancel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.BTNSky_Cancel_MouseClick);
            // 
            // chk_keepConnect
            // 
            this.chk_keepConnect.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.chk_keepConnect.BackColor = System.Drawing.Color.Transparent;
            this.chk_keepConnect.Location = new System.Drawing.Point(280, 380);
            this.chk_keepConnect.Name = "chk_keepConnect";
            this.chk_keepConnect.P_Checked = true;
            this.chk_keepConnect.Size = new System.Drawing.Size(400, 37);
            this.chk_keepConnect.TabIndex = 4;
            // 
            // BTNSky_Connect
            // 
            this.BTNSky_Connect.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.BTNSky_Connect.BackColor = System.Drawing.Color.Transparent;
            this.BTNSky_Connect.Location = new System.Drawing.Point(200, 459);
            this.BTNSky_Connect.Name = "BTNSky_Connect";
            this.BTNSky_Connect.P_Enabled = true;
            this.BTNSky_Connect.Size = new System.Drawing.Size(246, 54);
            this.BTNSky_Connect.TabIndex = 5;
            this.BTNSky_Connect.MouseClick += new System.Windows.Forms.MouseEventHandler(this.BTNSky_Connect_MouseClick);
            // 
            // SubConnSerial
            // 
            this.SubConnSerial.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.SubConnSerial.BackColor = System.Drawing.Color.Transparent;
            this.SubConnSerial.Location = new System.Drawing.Point(220, 120);
            this.SubConnSerial.Name = "SubConnSerial";
            this.SubConnSerial.Size = new System.Drawing.Size(500, 200);
            this.SubConnSerial.TabIndex = 6;
            // 
            // SubConnTCP
            // 
            this.SubConnTCP.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.SubConnTCP.BackColor = System.Drawing.Color.Transparent;
            this.SubConnTCP.Location = new System.Drawing.Point(220, 120);
            this.SubConnTCP.Name = "SubConnTCP";
            this.SubConnTCP.Size = new System.Drawing.Size(500, 200);
            this.SubConnTCP.TabIndex = 7;
            this.SubConnTCP.Visible = false;
            // 
            // SubConnBLE
            // 
            this.SubConnBLE.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.SubConnBLE.BackColor = System.Drawing.Color.Transparent;
            this.SubConnBLE.Location = new System.Drawing.Point(220, 120);
            this.SubConnBLE.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.SubConnBLE.Name = "SubConnBLE";
            this.SubConnBLE.Size = new System.Drawing.Size(650, 200);
            this.SubConnBLE.TabIndex = 8;
            this.SubConnBLE.Visible = false;
            // 
            // TB_Main
            // 
            this.TB_Main.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TB_Main.Location = new System.Drawing.Point(130, 70);
            this.TB_Main.Name = "TB_Main";
            this.TB_Main.P_SelectedIndex = 0;
            this.TB_Main.Size = new System.Drawing.Size(700, 400);
            this.TB_Main.TabIndex = 9;
            // 
            // BTNDark_DebugConnection
            // 
            this.BTNDark_DebugConnection.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BTNDark_DebugConnection.BackColor = System.Drawing.Color.FromArgb(31, 31, 31);
            this.BTNDark_DebugConnection.Location = new System.Drawing.Point(10, 490);
            this.BTNDark_DebugConnection.Name = "BTNDark_DebugConnection";
            this.BTNDark_DebugConnection.P_Enabled = true;
            this.BTNDark_DebugConnection.P_UseTextImage = false;
            this.BTNDark_DebugConnection.Size = new System.Drawing.Size(40, 40);
            this.BTNDark_DebugConnection.TabIndex = 32;
            this.BTNDark_DebugConnection.MouseClick += new System.Windows.Forms.MouseEventHandler(this.M_btnDark_TestView_MouseClick);
            // 
            // LBL_DebugConnectionType
            // 
            this.LBL_DebugConnectionType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.LBL_DebugConnectionType.AutoEllipsis = true;
            this.LBL_DebugConnectionType.BackColor = System.Drawing.Color.Transparent;
            this.LBL_DebugConnectionType.Font = new System.Drawing.Font("굴림", 11.25F);
            this.LBL_DebugConnectionType.ForeColor = System.Drawing.Color.White;
            this.LBL_DebugConnectionType.Location = new System.Drawing.Point(55, 485);
            this.LBL_DebugConnectionType.Name = "LBL_DebugConnectionType";
            this.LBL_DebugConnectionType.P_SizeIdx = 0;
            this.LBL_DebugConnectionType.Size = new System.Drawing.Size(300, 50);
            this.LBL_DebugConnectionType.TabIndex = 31;
            this.LBL_DebugConnectionType.Text = "";
            this.LBL_DebugConnectionType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SubConnUSB
            // 
            this.SubConnUSB.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.SubConnUSB.BackColor = System.Drawing.Color.Transparent;
            this.SubConnUSB.Location = new System.Drawing.Point(220, 120);
            this.SubConnUSB.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.SubConnUSB.Name = "SubConnUSB";
            this.SubConnUSB.Size = new System.Drawing.Size(650, 200);
            this.SubConnUSB.TabIndex = 33;
            this.SubConnUSB.Visible = false;
            // 
            // PanelConnect
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.SubConnUSB);
            this.Controls.Add(this.BTNDark_DebugConnection);
            this.Controls.Add(this.LBL_DebugConnectionType);
            this.Controls.Add(this.SubConnSerial);
            this.Controls.Add(this.SubConnBLE);
            this.Controls.Add(this.SubConnTCP);
            this.Controls.Add(this.BTNSky_Connect);
            this.Controls.Add(this.chk_keepConnect);
            this.Controls.Add(this.BTNSky_Cancel);
            this.Controls.Add(this.TB_Main);
            this.DoubleBuffered = true;
            this.Name = "Menu_Connection";
            this.Size = new System.Drawing.Size(960, 540);
            this.Load += new System.EventHandler(this.Menu_Connection_Load);
            this.SizeChanged += new System.EventHandler(this.Ctrl_Connection_SizeChanged);
            this.ResumeLayout(false);

        }

        private FenvoniaCommon.BaseControls.A12_Button_Sky BTNSky_Cancel;
        private FenvoniaCommon.BaseControls.D20_Check_SkyText chk_keepConnect;
        private FenvoniaCommon.BaseControls.A12_Button_Sky BTNSky_Connect;
        private SubConnSerial SubConnSerial;
        private SubConn_TCP_IP SubConnTCP;
        private SubConnBLE SubConnBLE;
        private FenvoniaCommon.BaseControls.V10_TabBody TB_Main;
        private FenvoniaCommon.BaseControls.A14_Button_DarkB BTNDark_DebugConnection;
        private FenvoniaCommon.BaseControls.M10_NamedLabel_Base LBL_DebugConnectionType;
        private SubConn_USB SubConnUSB;
    }
}
