namespace ZenvoTix {
    partial class DebugForm {
        /// <summary>
        /// 필수 디자이너 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 사용 중인 모든 리소스를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 디자이너에서 생성한 코드

        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다. 
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
        /// </summary>
        private void InitializeComponent() {
            this.DGV_ReceivedPackets = new System.Windows.Forms.DataGridView();
            this.CB_LoggingStopped = new System.Windows.Forms.CheckBox();
            this.BTN_Clear = new System.Windows.Forms.Button();
            this.DGV_SentPackets = new System.Windows.Forms.DataGridView();
            this.CB_BringToFront = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.DGV_ReceivedPackets)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGV_SentPackets)).BeginInit();
            this.SuspendLayout();
            // 
            // dgv_Receive
            // 
            this.DGV_ReceivedPackets.AllowUserToAddRows = false;
            this.DGV_ReceivedPackets.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DGV_ReceivedPackets.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.DGV_ReceivedPackets.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGV_ReceivedPackets.Location = new System.Drawing.Point(305, 38);
            this.DGV_ReceivedPackets.Name = "dgv_Receive";
            this.DGV_ReceivedPackets.ReadOnly = true;
            this.DGV_ReceivedPackets.RowHeadersVisible = false;
            this.DGV_ReceivedPackets.RowTemplate.Height = 23;
            this.DGV_ReceivedPackets.Size = new System.Drawing.Size(267, 312);
            this.DGV_ReceivedPackets.TabIndex = 1;
            // 
            // CB_LoggingStopped
            // 
            this.CB_LoggingStopped.AutoSize = true;
            this.CB_LoggingStopped.Location = new System.Drawing.Point(93, 12);
            this.CB_LoggingStopped.Name = "CB_LoggingStopped";
            this.CB_LoggingStopped.Size = new System.Drawing.Size(111, 16);
            this.CB_LoggingStopped.TabIndex = 2;
            this.CB_LoggingStopped.Text = "STOP DISPLAY";
            this.CB_LoggingStopped.UseVisualStyleBackColor = true;
            this.CB_LoggingStopped.CheckedChanged += new System.EventHandler(this.CB_LoggingStopped_CheckedChanged);
            // 
            // BTN_Clear
            // 
            this.BTN_Clear.Location = new System.Drawing.Point(12, 8);
            this.BTN_Clear.Name = "BTN_Clear";
            this.BTN_Clear.Size = new System.Drawing.Size(75, 23);
            this.BTN_Clear.TabIndex = 3;
            this.BTN_Clear.Text = "CLEAR";
            this.BTN_Clear.UseVisualStyleBackColor = true;
            this.BTN_Clear.Click += new System.EventHandler(this.BTN_Clear_Click);
            // 
            // DGV_SentPackets
            // 
            this.DGV_SentPackets.AllowUserToAddRows = false;
            this.DGV_SentPackets.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.DGV_SentPackets.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGV_SentPackets.Location = new System.Drawing.Point(12, 38);
            this.DGV_SentPackets.Name = "DGV_SentPackets";
            this.DGV_SentPackets.ReadOnly = true;
            this.DGV_SentPackets.RowHeadersVisible = false;
            this.DGV_SentPackets.RowTemplate.Height = 23;
            this.DGV_SentPackets.Size = new System.Drawing.Size(267, 312);
            this.DGV_SentPackets.TabIndex = 4;
            this.DGV_SentPackets.SizeChanged += new System.EventHandler(this.DGV_SentPackets_SizeChanged);
            // 
            // CB_BringToFront
            // 
            this.CB_BringToFront.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CB_BringToFront.AutoSize = true;
            this.CB_BringToFront.Location = new System.Drawing.Point(496, 12);
            this.CB_BringToFront.MaximumSize = new System.Drawing.Size(720, 170);
            this.CB_BringToFront.Name = "CB_BringToFront";
            this.CB_BringToFront.Size = new System.Drawing.Size(76, 16);
            this.CB_BringToFront.TabIndex = 30;
            this.CB_BringToFront.Text = "창 최상위";
            this.CB_BringToFront.UseVisualStyleBackColor = true;
            this.CB_BringToFront.CheckedChanged += new System.EventHandler(this.CB_BringToFront_CheckedChanged);
            // 
            // DebugForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(584, 362);
            this.Controls.Add(this.CB_BringToFront);
            this.Controls.Add(this.DGV_SentPackets);
            this.Controls.Add(this.BTN_Clear);
            this.Controls.Add(this.CB_LoggingStopped);
            this.Controls.Add(this.DGV_ReceivedPackets);
            this.Name = "SerialDebugForm";
            this.Text = "DEBUG TEST";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DebugForm_FormClosing);
            this.Load += new System.EventHandler(this.DebugForm_Load);
            this.SizeChanged += new System.EventHandler(this.DebugForm_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.DGV_ReceivedPackets)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGV_SentPackets)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.DataGridView DGV_ReceivedPackets;
        private System.Windows.Forms.CheckBox CB_LoggingStopped;
        private System.Windows.Forms.Button BTN_Clear;
        private System.Windows.Forms.DataGridView DGV_SentPackets;
        private System.Windows.Forms.CheckBox CB_BringToFront;
    }
}
