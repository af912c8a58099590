namespace ZenvoTix.Panels
{
    partial class SubConnSerial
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
            this.combo_Baudrate = new FenvoniaCommon.BaseControls.G31_Combo_Dark();
            this.combo_Port = new FenvoniaCommon.BaseControls.G31_Combo_Dark();
            this.SuspendLayout();
            // 
            // combo_Baudrate
            // 
            this.combo_Baudrate.Location = new System.Drawing.Point(25, 130);
            this.combo_Baudrate.Name = "combo_Baudrate";
            this.combo_Baudrate.Size = new System.Drawing.Size(450, 35);
            this.combo_Baudrate.TabIndex = 1;
            // 
            // combo_Port
            // 
            this.combo_Port.Location = new System.Drawing.Point(25, 40);
            this.combo_Port.Name = "combo_Port";
            this.combo_Port.Size = new System.Drawing.Size(450, 35);
            this.combo_Port.TabIndex = 2;
            // 
            // SubConnSerial
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.combo_Port);
            this.Controls.Add(this.combo_Baudrate);
            this.DoubleBuffered = true;
            this.Name = "SubConnSerial";
            this.Size = new System.Drawing.Size(500, 200);
            this.Load += new System.EventHandler(this.SubConnSerial_Load);
            this.VisibleChanged += new System.EventHandler(this.SubConnSerial_VisibleChanged);
            this.ResumeLayout(false);
        }

        private FenvoniaCommon.BaseControls.G31_Combo_Dark combo_Baudrate;
        private FenvoniaCommon.BaseControls.G31_Combo_Dark combo_Port;
    }
}
