namespace ZenvoTix.Panels
{
    partial class SubLog_FilterEvent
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
            this.btnDark_Cancel = new FenvoniaCommon.BaseControls.A13_Button_DarkA();
            this.btnDark_OK = new FenvoniaCommon.BaseControls.A13_Button_DarkA();
            this.ckListBox_Filter = new System.Windows.Forms.CheckedListBox();
            this.ckBox_All = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // btnDark_Cancel
            // 
            this.btnDark_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDark_Cancel.BackColor = System.Drawing.Color.FromArgb(31, 31, 31);
            this.btnDark_Cancel.Location = new System.Drawing.Point(258, 251);
            this.btnDark_Cancel.Name = "btnDark_Cancel";
            this.btnDark_Cancel.Size = new System.Drawing.Size(117, 34);
            this.btnDark_Cancel.TabIndex = 10;
            this.btnDark_Cancel.MouseClick += new System.Windows.Forms.MouseEventHandler(this.M_btnDark_Cancel_MouseClick);
            // 
            // btnDark_OK
            // 
            this.btnDark_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDark_OK.BackColor = System.Drawing.Color.FromArgb(31, 31, 31);
            this.btnDark_OK.Location = new System.Drawing.Point(125, 251);
            this.btnDark_OK.Name = "btnDark_OK";
            this.btnDark_OK.Size = new System.Drawing.Size(117, 34);
            this.btnDark_OK.TabIndex = 11;
            this.btnDark_OK.MouseClick += new System.Windows.Forms.MouseEventHandler(this.M_btnDark_OK_MouseClick);
            // 
            // ckListBox_Filter
            // 
            this.ckListBox_Filter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ckListBox_Filter.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ckListBox_Filter.CheckOnClick = true;
            this.ckListBox_Filter.FormattingEnabled = true;
            this.ckListBox_Filter.Location = new System.Drawing.Point(16, 32);
            this.ckListBox_Filter.Name = "ckListBox_Filter";
            this.ckListBox_Filter.Size = new System.Drawing.Size(367, 208);
            this.ckListBox_Filter.TabIndex = 12;
            // 
            // ckBox_All
            // 
            this.ckBox_All.AutoSize = true;
            this.ckBox_All.Location = new System.Drawing.Point(16, 10);
            this.ckBox_All.Name = "ckBox_All";
            this.ckBox_All.Size = new System.Drawing.Size(46, 16);
            this.ckBox_All.TabIndex = 13;
            this.ckBox_All.Text = "ALL";
            this.ckBox_All.UseVisualStyleBackColor = true;
            this.ckBox_All.CheckedChanged += new System.EventHandler(this.M_ckBox_All_CheckedChanged);
            // 
            // Sub_EventFilter
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.ckBox_All);
            this.Controls.Add(this.ckListBox_Filter);
            this.Controls.Add(this.btnDark_OK);
            this.Controls.Add(this.btnDark_Cancel);
            this.DoubleBuffered = true;
            this.Name = "Sub_EventFilter";
            this.Size = new System.Drawing.Size(398, 298);
            this.Load += new System.EventHandler(this.Sub_EventFilter_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private FenvoniaCommon.BaseControls.A13_Button_DarkA btnDark_Cancel;
        private FenvoniaCommon.BaseControls.A13_Button_DarkA btnDark_OK;
        private System.Windows.Forms.CheckedListBox ckListBox_Filter;
        private System.Windows.Forms.CheckBox ckBox_All;
    }
}
