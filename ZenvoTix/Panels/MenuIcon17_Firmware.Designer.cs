using FenvoniaCommon.BaseControls;
using System.Drawing;
using System.Windows.Forms;
namespace ZenvoTix.Panels
{
    partial class MenuIcon17_Firmware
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
            this.m_progressRate = new S10_Progress_Pic();
            this.btnSky_Cancel = new A12_Button_Sky();
            this.btnSky_SelectBinFile = new A12_Button_Sky();
            this.btnSky_AutoUpdate = new A12_Button_Sky();
            this.btnSky_StartUpdate = new A12_Button_Sky();
            this.lbl_Progress = new M10_NamedLabel_Base();
            this.lblText_HS_SN = new J13_LabelText_White_B();
            this.lblText_CB_SN = new J13_LabelText_White_B();
            this.btnDark_Change = new A14_Button_DarkB();
            this.lblText_binPath = new J13_LabelText_White_B();
            ((System.ComponentModel.ISupportInitialize)(this.m_progressRate)).BeginInit();
            this.SuspendLayout();
            // 
            // m_progressRate
            // 
            this.m_progressRate.Anchor = AnchorStyles.None;
            this.m_progressRate.BackColor = Color.Transparent;
            this.m_progressRate.Location = new Point(391, 172);
            this.m_progressRate.Name = "m_progressRate";
            this.m_progressRate.Size = new Size(177, 175);
            this.m_progressRate.SizeMode = PictureBoxSizeMode.Zoom;
            this.m_progressRate.TabIndex = 0;
            this.m_progressRate.TabStop = false;
            // 
            // btnSky_Cancel
            // 
            this.btnSky_Cancel.Anchor = AnchorStyles.None;
            this.btnSky_Cancel.BackColor = Color.Transparent;
            this.btnSky_Cancel.Location = new Point(490, 460);
            this.btnSky_Cancel.Name = "BTNSky_Cancel";
            this.btnSky_Cancel.P_Enabled = true;
            this.btnSky_Cancel.Size = new Size(180, 40);
            this.btnSky_Cancel.TabIndex = 12;
            this.btnSky_Cancel.MouseClick += new MouseEventHandler(this.M_btnSky_Cancel_MouseClick);
            // 
            // btnSky_SelectBinFile
            // 
            this.btnSky_SelectBinFile.Anchor = AnchorStyles.None;
            this.btnSky_SelectBinFile.BackColor = Color.Transparent;
            this.btnSky_SelectBinFile.Location = new Point(80, 460);
            this.btnSky_SelectBinFile.Name = "btnSky_SelectBinFile";
            this.btnSky_SelectBinFile.P_Enabled = true;
            this.btnSky_SelectBinFile.Size = new Size(180, 40);
            this.btnSky_SelectBinFile.TabIndex = 11;
            this.btnSky_SelectBinFile.MouseClick += new MouseEventHandler(this.M_btnSky_SelectBinFile_MouseClick);
            // 
            // btnSky_AutoUpdate
            // 
            this.btnSky_AutoUpdate.Anchor = AnchorStyles.None;
            this.btnSky_AutoUpdate.BackColor = Color.Transparent;
            this.btnSky_AutoUpdate.Location = new Point(700, 460);
            this.btnSky_AutoUpdate.Name = "btnSky_AutoUpdate";
            this.btnSky_AutoUpdate.P_Enabled = true;
            this.btnSky_AutoUpdate.Size = new Size(180, 40);
            this.btnSky_AutoUpdate.TabIndex = 10;
            this.btnSky_AutoUpdate.MouseClick += new MouseEventHandler(this.M_btnSky_AutoUpdate_MouseClick);
            // 
            // btnSky_StartUpdate
            // 
            this.btnSky_StartUpdate.Anchor = AnchorStyles.None;
            this.btnSky_StartUpdate.BackColor = Color.Transparent;
            this.btnSky_StartUpdate.Location = new Point(290, 460);
            this.btnSky_StartUpdate.Name = "btnSky_StartUpdate";
            this.btnSky_StartUpdate.P_Enabled = true;
            this.btnSky_StartUpdate.Size = new Size(180, 40);
            this.btnSky_StartUpdate.TabIndex = 13;
            this.btnSky_StartUpdate.MouseClick += new MouseEventHandler(this.M_btnSky_StartUpdate_MouseClick);
            // 
            // lbl_Progress
            // 
            this.lbl_Progress.Anchor = AnchorStyles.None;
            this.lbl_Progress.AutoEllipsis = true;
            this.lbl_Progress.BackColor = Color.Transparent;
            this.lbl_Progress.Font = new Font("굴림", 11.25F);
            this.lbl_Progress.ForeColor = Color.White;
            this.lbl_Progress.Location = new Point(330, 350);
            this.lbl_Progress.Name = "lbl_Progress";
            this.lbl_Progress.P_SizeIdx = 0;
            this.lbl_Progress.Size = new Size(300, 50);
            this.lbl_Progress.TabIndex = 14;
            this.lbl_Progress.Text = "";
            this.lbl_Progress.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lblText_HS_SN
            // 
            this.lblText_HS_SN.Anchor = AnchorStyles.None;
            this.lblText_HS_SN.BackColor = Color.Transparent;
            this.lblText_HS_SN.Location = new Point(60, 55);
            this.lblText_HS_SN.Name = "lblText_HS_SN";
            this.lblText_HS_SN.P_Enabled = true;
            this.lblText_HS_SN.P_InputText = "";
            this.lblText_HS_SN.Size = new Size(500, 38);
            this.lblText_HS_SN.TabIndex = 15;
            // 
            // lblText_CB_SN
            // 
            this.lblText_CB_SN.Anchor = AnchorStyles.None;
            this.lblText_CB_SN.BackColor = Color.Transparent;
            this.lblText_CB_SN.Location = new Point(60, 110);
            this.lblText_CB_SN.Name = "lblText_CB_SN";
            this.lblText_CB_SN.P_Enabled = true;
            this.lblText_CB_SN.P_InputText = "";
            this.lblText_CB_SN.Size = new Size(500, 38);
            this.lblText_CB_SN.TabIndex = 16;
            // 
            // btnDark_Change
            // 
            this.btnDark_Change.Anchor = AnchorStyles.None;
            this.btnDark_Change.BackColor = Color.FromArgb(31, 31, 31);
            this.btnDark_Change.Location = new Point(730, 60);
            this.btnDark_Change.Name = "btnDark_Change";
            this.btnDark_Change.P_Enabled = true;
            this.btnDark_Change.P_UseTextImage = false;
            this.btnDark_Change.Size = new Size(120, 92);
            this.btnDark_Change.TabIndex = 17;
            this.btnDark_Change.MouseClick += new MouseEventHandler(this.M_btnDark_Change_MouseClick);
            // 
            // lblText_binPath
            // 
            this.lblText_binPath.Anchor = AnchorStyles.None;
            this.lblText_binPath.BackColor = Color.Transparent;
            this.lblText_binPath.Location = new Point(70, 400);
            this.lblText_binPath.Name = "lblText_binPath";
            this.lblText_binPath.P_Enabled = true;
            this.lblText_binPath.P_InputText = "";
            this.lblText_binPath.Size = new Size(500, 38);
            this.lblText_binPath.TabIndex = 18;
            // 
            // MenuIcon17_Firmware
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackgroundImage = global::ZenvoTix.Properties.Resources.EmptyPanelWide;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.Controls.Add(this.lblText_binPath);
            this.Controls.Add(this.btnDark_Change);
            this.Controls.Add(this.lblText_CB_SN);
            this.Controls.Add(this.lblText_HS_SN);
            this.Controls.Add(this.lbl_Progress);
            this.Controls.Add(this.btnSky_StartUpdate);
            this.Controls.Add(this.btnSky_Cancel);
            this.Controls.Add(this.btnSky_SelectBinFile);
            this.Controls.Add(this.btnSky_AutoUpdate);
            this.Controls.Add(this.m_progressRate);
            this.DoubleBuffered = true;
            this.Name = "Menu_Firmware";
            this.Size = new Size(960, 540);
            this.SizeChanged += new System.EventHandler(this.Menu_Firmware_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.m_progressRate)).EndInit();
            this.ResumeLayout(false);

        }

        private S10_Progress_Pic m_progressRate;
        private A12_Button_Sky btnSky_Cancel;
        private A12_Button_Sky btnSky_SelectBinFile;
        private A12_Button_Sky btnSky_AutoUpdate;
        private A12_Button_Sky btnSky_StartUpdate;
        private M10_NamedLabel_Base lbl_Progress;
        private J13_LabelText_White_B lblText_HS_SN;
        private J13_LabelText_White_B lblText_CB_SN;
        private A14_Button_DarkB btnDark_Change;
        private J13_LabelText_White_B lblText_binPath;
    }
}
