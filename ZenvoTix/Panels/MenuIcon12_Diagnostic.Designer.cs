namespace ZenvoTix.Panels
{
    partial class MenuIcon12_Diagnostic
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
            this.dpn_Violation = new FenvoniaCommon.BaseControls.DoubleBufferPanel();
            this.lbl_ByPass = new FenvoniaCommon.BaseControls.N10_NamedLabel();
            this.lbl_StartFail = new FenvoniaCommon.BaseControls.N10_NamedLabel();
            this.lbl_RetestFail = new FenvoniaCommon.BaseControls.N10_NamedLabel();
            this.lbl_RetestRefuse = new FenvoniaCommon.BaseControls.N10_NamedLabel();
            this.lbl_NoPower = new FenvoniaCommon.BaseControls.N10_NamedLabel();
            this.lbl_Violation = new FenvoniaCommon.BaseControls.M11_NamedLabel_Sky();
            this.dpn_Diagnostic = new FenvoniaCommon.BaseControls.DoubleBufferPanel();
            this.on_Relay = new FenvoniaCommon.BaseControls.O20_NamedOnOff();
            this.on_Sound = new FenvoniaCommon.BaseControls.O20_NamedOnOff();
            this.lbl_HS_Serial = new FenvoniaCommon.BaseControls.N10_NamedLabel();
            this.lbl_CB_Serial = new FenvoniaCommon.BaseControls.N10_NamedLabel();
            this.lbl_Date = new FenvoniaCommon.BaseControls.N10_NamedLabel();
            this.lbl_G_Sensor = new FenvoniaCommon.BaseControls.N10_NamedLabel();
            this.lbl_HS_VAT = new FenvoniaCommon.BaseControls.N10_NamedLabel();
            this.lbl_CB_VAT = new FenvoniaCommon.BaseControls.N10_NamedLabel();
            this.lbl_Diagnostic = new FenvoniaCommon.BaseControls.M11_NamedLabel_Sky();
            this.dpn_Violation.SuspendLayout();
            this.dpn_Diagnostic.SuspendLayout();
            this.SuspendLayout();
            // 
            // dpn_Violation
            // 
            this.dpn_Violation.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.dpn_Violation.BackColor = System.Drawing.Color.Transparent;
            this.dpn_Violation.Controls.Add(this.lbl_ByPass);
            this.dpn_Violation.Controls.Add(this.lbl_StartFail);
            this.dpn_Violation.Controls.Add(this.lbl_RetestFail);
            this.dpn_Violation.Controls.Add(this.lbl_RetestRefuse);
            this.dpn_Violation.Controls.Add(this.lbl_NoPower);
            this.dpn_Violation.Controls.Add(this.lbl_Violation);
            this.dpn_Violation.Location = new System.Drawing.Point(100, 10);
            this.dpn_Violation.Name = "dpn_Violation";
            this.dpn_Violation.Size = new System.Drawing.Size(760, 210);
            this.dpn_Violation.TabIndex = 0;
            // 
            // lbl_ByPass
            // 
            this.lbl_ByPass.Location = new System.Drawing.Point(80, 35);
            this.lbl_ByPass.Name = "lbl_ByPass";
            this.lbl_ByPass.P_InputText = "";
            this.lbl_ByPass.Size = new System.Drawing.Size(600, 35);
            this.lbl_ByPass.TabIndex = 6;
            // 
            // lbl_StartFail
            // 
            this.lbl_StartFail.Font = new System.Drawing.Font("굴림", 12F);
            this.lbl_StartFail.ForeColor = System.Drawing.Color.White;
            this.lbl_StartFail.Location = new System.Drawing.Point(80, 175);
            this.lbl_StartFail.Name = "lbl_StartFail";
            this.lbl_StartFail.P_InputText = "";
            this.lbl_StartFail.Size = new System.Drawing.Size(600, 35);
            this.lbl_StartFail.TabIndex = 5;
            // 
            // lbl_RetestFail
            // 
            this.lbl_RetestFail.Font = new System.Drawing.Font("굴림", 12F);
            this.lbl_RetestFail.ForeColor = System.Drawing.Color.White;
            this.lbl_RetestFail.Location = new System.Drawing.Point(80, 140);
            this.lbl_RetestFail.Name = "lbl_RetestFail";
            this.lbl_RetestFail.P_InputText = "";
            this.lbl_RetestFail.Size = new System.Drawing.Size(600, 35);
            this.lbl_RetestFail.TabIndex = 4;
            // 
            // lbl_RetestRefuse
            // 
            this.lbl_RetestRefuse.Font = new System.Drawing.Font("굴림", 12F);
            this.lbl_RetestRefuse.ForeColor = System.Drawing.Color.White;
            this.lbl_RetestRefuse.Location = new System.Drawing.Point(80, 105);
            this.lbl_RetestRefuse.Name = "lbl_RetestRefuse";
            this.lbl_RetestRefuse.P_InputText = "";
            this.lbl_RetestRefuse.Size = new System.Drawing.Size(600, 35);
            this.lbl_RetestRefuse.TabIndex = 2;
            // 
            // lbl_NoPower
            // 
            this.lbl_NoPower.Font = new System.Drawing.Font("굴림", 12F);
            this.lbl_NoPower.ForeColor = System.Drawing.Color.White;
            this.lbl_NoPower.Location = new System.Drawing.Point(80, 70);
            this.lbl_NoPower.Name = "lbl_NoPower";
            this.lbl_NoPower.P_InputText = "";
            this.lbl_NoPower.Size = new System.Drawing.Size(600, 35);
            this.lbl_NoPower.TabIndex = 1;
            // 
            // lbl_Violation
            // 
            this.lbl_Violation.AutoEllipsis = true;
            this.lbl_Violation.BackColor = System.Drawing.Color.Transparent;
            this.lbl_Violation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbl_Violation.Font = new System.Drawing.Font("굴림", 14.25F, System.Drawing.FontStyle.Bold);
            this.lbl_Violation.ForeColor = System.Drawing.Color.FromArgb(39, 183, 215);
            this.lbl_Violation.Location = new System.Drawing.Point(80, 0);
            this.lbl_Violation.Name = "lbl_Violation";
            this.lbl_Violation.P_SizeIdx = 1;
            this.lbl_Violation.Size = new System.Drawing.Size(600, 35);
            this.lbl_Violation.TabIndex = 0;
            this.lbl_Violation.Text = "";
            this.lbl_Violation.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // dpn_Diagnostic
            // 
            this.dpn_Diagnostic.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.dpn_Diagnostic.BackColor = System.Drawing.Color.Transparent;
            this.dpn_Diagnostic.Controls.Add(this.on_Relay);
            this.dpn_Diagnostic.Controls.Add(this.on_Sound);
            this.dpn_Diagnostic.Controls.Add(this.lbl_HS_Serial);
            this.dpn_Diagnostic.Controls.Add(this.lbl_CB_Serial);
            this.dpn_Diagnostic.Controls.Add(this.lbl_Date);
            this.dpn_Diagnostic.Controls.Add(this.lbl_G_Sensor);
            this.dpn_Diagnostic.Controls.Add(this.lbl_HS_VAT);
            this.dpn_Diagnostic.Controls.Add(this.lbl_CB_VAT);
            this.dpn_Diagnostic.Controls.Add(this.lbl_Diagnostic);
            this.dpn_Diagnostic.Location = new System.Drawing.Point(100, 230);
            this.dpn_Diagnostic.Name = "dpn_Diagnostic";
            this.dpn_Diagnostic.Size = new System.Drawing.Size(760, 315);
            this.dpn_Diagnostic.TabIndex = 1;
            // 
            // on_Relay
            // 
            this.on_Relay.Location = new System.Drawing.Point(80, 280);
            this.on_Relay.Name = "on_Relay";
            this.on_Relay.P_ON = false;
            this.on_Relay.Size = new System.Drawing.Size(600, 35);
            this.on_Relay.TabIndex = 10;
            // 
            // on_Sound
            // 
            this.on_Sound.Location = new System.Drawing.Point(80, 245);
            this.on_Sound.Name = "on_Sound";
            this.on_Sound.P_ON = false;
            this.on_Sound.Size = new System.Drawing.Size(600, 35);
            this.on_Sound.TabIndex = 9;
            // 
            // lbl_HS_Serial
            // 
            this.lbl_HS_Serial.Font = new System.Drawing.Font("굴림", 12F);
            this.lbl_HS_Serial.ForeColor = System.Drawing.Color.White;
            this.lbl_HS_Serial.Location = new System.Drawing.Point(80, 175);
            this.lbl_HS_Serial.Name = "lbl_HS_Serial";
            this.lbl_HS_Serial.P_InputText = "";
            this.lbl_HS_Serial.Size = new System.Drawing.Size(600, 35);
            this.lbl_HS_Serial.TabIndex = 8;
            // 
            // lbl_CB_Serial
            // 
            this.lbl_CB_Serial.Font = new System.Drawing.Font("굴림", 12F);
            this.lbl_CB_Serial.ForeColor = System.Drawing.Color.White;
            this.lbl_CB_Serial.Location = new System.Drawing.Point(80, 210);
            this.lbl_CB_Serial.Name = "lbl_CB_Serial";
            this.lbl_CB_Serial.P_InputText = "";
            this.lbl_CB_Serial.Size = new System.Drawing.Size(600, 35);
            this.lbl_CB_Serial.TabIndex = 7;
            // 
            // lbl_Date
            // 
            this.lbl_Date.Location = new System.Drawing.Point(80, 35);
            this.lbl_Date.Name = "lbl_Date";
            this.lbl_Date.P_InputText = "";
            this.lbl_Date.Size = new System.Drawing.Size(600, 35);
            this.lbl_Date.TabIndex = 6;
            // 
            // lbl_G_Sensor
            // 
            this.lbl_G_Sensor.Font = new System.Drawing.Font("굴림", 12F);
            this.lbl_G_Sensor.ForeColor = System.Drawing.Color.White;
            this.lbl_G_Sensor.Location = new System.Drawing.Point(80, 140);
            this.lbl_G_Sensor.Name = "lbl_G_Sensor";
            this.lbl_G_Sensor.P_InputText = "";
            this.lbl_G_Sensor.Size = new System.Drawing.Size(600, 35);
            this.lbl_G_Sensor.TabIndex = 4;
            // 
            // lbl_HS_VAT
            // 
            this.lbl_HS_VAT.Font = new System.Drawing.Font("굴림", 12F);
            this.lbl_HS_VAT.ForeColor = System.Drawing.Color.White;
            this.lbl_HS_VAT.Location = new System.Drawing.Point(80, 105);
            this.lbl_HS_VAT.Name = "lbl_HS_VAT";
            this.lbl_HS_VAT.P_InputText = "";
            this.lbl_HS_VAT.Size = new System.Drawing.Size(600, 35);
            this.lbl_HS_VAT.TabIndex = 2;
            // 
            // lbl_CB_VAT
            // 
            this.lbl_CB_VAT.Font = new System.Drawing.Font("굴림", 12F);
            this.lbl_CB_VAT.ForeColor = System.Drawing.Color.White;
            this.lbl_CB_VAT.Location = new System.Drawing.Point(80, 70);
            this.lbl_CB_VAT.Name = "lbl_CB_VAT";
            this.lbl_CB_VAT.P_InputText = "";
            this.lbl_CB_VAT.Size = new System.Drawing.Size(600, 35);
            this.lbl_CB_VAT.TabIndex = 1;
            // 
            // lbl_Diagnostic
            // 
            this.lbl_Diagnostic.AutoEllipsis = true;
            this.lbl_Diagnostic.BackColor = System.Drawing.Color.Transparent;
            this.lbl_Diagnostic.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbl_Diagnostic.Font = new System.Drawing.Font("굴림", 14.25F, System.Drawing.FontStyle.Bold);
            this.lbl_Diagnostic.ForeColor = System.Drawing.Color.FromArgb(39, 183, 215);
            this.lbl_Diagnostic.Location = new System.Drawing.Point(80, 0);
            this.lbl_Diagnostic.Name = "lbl_Diagnostic";
            this.lbl_Diagnostic.P_SizeIdx = 1;
            this.lbl_Diagnostic.Size = new System.Drawing.Size(600, 35);
            this.lbl_Diagnostic.TabIndex = 0;
            this.lbl_Diagnostic.Text = "";
            this.lbl_Diagnostic.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Menu_Diagnostic
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackgroundImage = global::ZenvoTix.Properties.Resources.EmptyPanelWide;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.dpn_Diagnostic);
            this.Controls.Add(this.dpn_Violation);
            this.DoubleBuffered = true;
            this.Name = "Menu_Diagnostic";
            this.Size = new System.Drawing.Size(960, 560);
            this.Load += new System.EventHandler(this.Menu_Diagnostic_Load);
            this.SizeChanged += new System.EventHandler(this.Menu_Diagnostic_SizeChanged);
            this.VisibleChanged += new System.EventHandler(this.Menu_Diagnostic_VisibleChanged);
            this.dpn_Violation.ResumeLayout(false);
            this.dpn_Diagnostic.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private FenvoniaCommon.BaseControls.DoubleBufferPanel dpn_Violation;
        private FenvoniaCommon.BaseControls.N10_NamedLabel lbl_RetestRefuse;
        private FenvoniaCommon.BaseControls.N10_NamedLabel lbl_NoPower;
        private FenvoniaCommon.BaseControls.M11_NamedLabel_Sky lbl_Violation;
        private FenvoniaCommon.BaseControls.N10_NamedLabel lbl_StartFail;
        private FenvoniaCommon.BaseControls.N10_NamedLabel lbl_RetestFail;
        private FenvoniaCommon.BaseControls.N10_NamedLabel lbl_ByPass;
        private FenvoniaCommon.BaseControls.DoubleBufferPanel dpn_Diagnostic;
        private FenvoniaCommon.BaseControls.N10_NamedLabel lbl_Date;
        private FenvoniaCommon.BaseControls.N10_NamedLabel lbl_G_Sensor;
        private FenvoniaCommon.BaseControls.N10_NamedLabel lbl_HS_VAT;
        private FenvoniaCommon.BaseControls.N10_NamedLabel lbl_CB_VAT;
        private FenvoniaCommon.BaseControls.M11_NamedLabel_Sky lbl_Diagnostic;
        private FenvoniaCommon.BaseControls.N10_NamedLabel lbl_CB_Serial;
        private FenvoniaCommon.BaseControls.N10_NamedLabel lbl_HS_Serial;
        private FenvoniaCommon.BaseControls.O20_NamedOnOff on_Relay;
        private FenvoniaCommon.BaseControls.O20_NamedOnOff on_Sound;
    }
}
