namespace ZenvoTix.Panels
{
    partial class SubConn_USB
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.cBox_USB_Device = new FenvoniaCommon.BaseControls.G31_Combo_Dark();
            this.btnD_Search = new FenvoniaCommon.BaseControls.A13_Button_DarkA();
            this.pic_Loading = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pic_Loading)).BeginInit();
            this.SuspendLayout();
            // 
            // cBox_USB_Device
            // 
            this.cBox_USB_Device.Location = new System.Drawing.Point(25, 40);
            this.cBox_USB_Device.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.cBox_USB_Device.Name = "cBox_DFU_Device";
            this.cBox_USB_Device.P_Enabled = true;
            this.cBox_USB_Device.P_SelectedIndex = -1;
            this.cBox_USB_Device.Size = new System.Drawing.Size(450, 35);
            this.cBox_USB_Device.TabIndex = 3;
            // 
            // btnD_Search
            // 
            this.btnD_Search.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(31)))), ((int)(((byte)(31)))));
            this.btnD_Search.Location = new System.Drawing.Point(485, 40);
            this.btnD_Search.Name = "btnD_Search";
            this.btnD_Search.P_Enabled = true;
            this.btnD_Search.Size = new System.Drawing.Size(117, 35);
            this.btnD_Search.TabIndex = 10;
            this.btnD_Search.MouseClick += new System.Windows.Forms.MouseEventHandler(this.M_btnD_Search_MouseClick);
            // 
            // pic_Loading
            // 
            this.pic_Loading.Location = new System.Drawing.Point(610, 44);
            this.pic_Loading.Name = "pic_Loading";
            this.pic_Loading.Size = new System.Drawing.Size(25, 25);
            this.pic_Loading.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pic_Loading.TabIndex = 11;
            this.pic_Loading.TabStop = false;
            this.pic_Loading.Visible = false;
            // 
            // SubConn_USB
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.pic_Loading);
            this.Controls.Add(this.btnD_Search);
            this.Controls.Add(this.cBox_USB_Device);
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(4, 2, 4, 2);
            this.Name = "SubConn_USB";
            this.Size = new System.Drawing.Size(650, 200);
            this.Load += new System.EventHandler(this.SubConn_USB_Load);
            this.VisibleChanged += new System.EventHandler(this.SubConn_USB_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.pic_Loading)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        private FenvoniaCommon.BaseControls.G31_Combo_Dark cBox_USB_Device;
        private FenvoniaCommon.BaseControls.A13_Button_DarkA btnD_Search;
        private System.Windows.Forms.PictureBox pic_Loading;
    }
}
