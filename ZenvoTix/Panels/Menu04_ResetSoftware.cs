/*
 * Shows a panel that asks for a master code and, on a match, sends a system reset packet over the
 * serial link. The uppercased input is checked against the reset code list, and the user must
 * confirm with OK before the packet is sent. The part type is copied into the shared ID structure
 * before that structure is serialized. After a send, and also on Cancel, one routine clears shared
 * serial flags and returns to the connection panel. Pressing Enter in the code field runs the same
 * check as the Reset button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FenvoniaCommon;
using FenvoniaCommon.BaseControls;
using FenvoniaCommon.BaseForms;

namespace ZenvoTix.Panels
{
    public class Menu04_ResetSoftware : UserControl
    {
        private System.ComponentModel.IContainer components;
        private A12_Button_Sky btnSky_Reset;
        private A12_Button_Sky btnSky_Cancel;
        private J13_LabelText_White_B lblText_MasterCode;
        private K10_LabelWhite lbl_ChangeSW;

        public Menu04_ResetSoftware()
        {
            InitializeComponent();

            UIChange();
        }

        #region Local Method

        /// <summary>
        /// Masks the code field and routes its key presses to the Enter handler.
        /// </summary>
        private void UIChange()
        {
            lblText_MasterCode.F_SetSize(_DEF_SIZE.SIZE_TEXT_WHITE_FIRMWARE);
            lblText_MasterCode.F_SetNameWidth(320);

            F_ChangeLanguage_ResetSoftware();

            lblText_MasterCode.F_SetUsePasswordChar(true);
            lblText_MasterCode.F_AddKeyPressEvent(M_txt_MasterCode_KeyPress);
        }

        internal void F_ChangeLanguage_ResetSoftware()
        {
            btnSky_Reset.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_M020_RESET));
            btnSky_Cancel.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_D320_CANCEL));

            lbl_ChangeSW.Text = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_H810_RESET_SOFTWARE);
            lblText_MasterCode.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_G030_MASTER_CODE));
        }

        internal void F_FocusInputText(bool _bClearText = true)
        {
            if(_bClearText)
            {
                lblText_MasterCode.P_InputText = string.Empty;
            }

            lblText_MasterCode.Focus();
        }

        #endregion Local Method

        #region Event

        private void M_btnSky_Reset_MouseClick(object sender, MouseEventArgs e)
        {
            // The input is uppercased before the lookup, so a typed "abc" matches a list entry
            // "ABC".
            if(_DEF_VERSION.LIST_MASTER_CODE_RESET.Contains(lblText_MasterCode.P_InputText.ToUpper()))
            {
                BaseMessageForm bmf = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_M310_SURE_RESET), (int)MessageButtonStyle.OKCancel);
                // Anything other than OK leaves the panel and the typed code unchanged.
                if (bmf.ShowDialog() != DialogResult.OK)
                    return;

                // Send Packet
                {
                    // The part type is set on the shared structure first, so the serialized bytes
                    // carry it.
                    SerialState.s_Te_ID_t.Part_type_f = _DEF_VERSION.PART_TYPE;
                    byte[] data = SerialState.F_StructureToByte(SerialState.s_Te_ID_t);
                    // When serialization yields null, no packet is sent, but the panel still
                    // returns through the cancel path.
                    if(data != null)
					{
                        PanelConnect.s_serialManager.F_SendPacket((byte)EN_SLAVE_CMD.PACKET_TODO_SYSTEM_RESET, (byte)data.Length, data);
                    }
                    // Reuses the Cancel handler to leave the panel; it ignores its null arguments.
                    M_btnSky_Cancel_MouseClick(null, null);
                }
            }
            else
            {
                BaseMessageForm bmf = new BaseMessageForm(_DEF_LANG.F_ERROR_VALUE(_DEF_LANG.ID_G030_MASTER_CODE));
                bmf.ShowDialog();

                // A wrong code is cleared and the field refocused so the user can retry at once.
                lblText_MasterCode.P_InputText = string.Empty;
                lblText_MasterCode.Focus();
            }
        }

        private void M_btnSky_Cancel_MouseClick(object sender, MouseEventArgs e)
        {
			// Clears the shared connection and log delete flags before switching panels.
			SerialState.s_HS_Connect = 0;
            SerialState.s_Log_Delete_action_f = false;

            // Returns to the connection panel and asks it to send the config packet.
            AlcoMainForm.s_instance.ShowPanelOnTop(EN_KEY_MENU._MENU_03_CONNECTION, _bSendPacketConfig: true);
            SubPanelMenu.s_instance.ActivateMenuIcon(EN_KEY_MENU._ICON_11_REGISTER, true);
        }

        private void M_txt_MasterCode_KeyPress(object sender, KeyPressEventArgs e)
        {
            if(e.KeyChar == (char)Keys.Enter)
            {
                // Enter runs the same validation as clicking Reset.
                M_btnSky_Reset_MouseClick(null, null);
            }
        }
		#endregion Event

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a 960x540 panel, and only the two buttons get click handlers here.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnSky_Reset = new A12_Button_Sky();
            this.btnSky_Cancel = new A12_Button_Sky();
            this.lblText_MasterCode = new J13_LabelText_White_B();
            this.lbl_ChangeSW = new K10_LabelWhite();
            this.SuspendLayout();
            // 
            // btnSky_Reset
            // 
            this.btnSky_Reset.Anchor = AnchorStyles.None;
            this.btnSky_Reset.BackColor = Color.Transparent;
            this.btnSky_Reset.Location = new Point(200, 437);
            this.btnSky_Reset.Name = "btnSky_Reset";
            this.btnSky_Reset.P_Enabled = true;
            this.btnSky_Reset.Size = new Size(246, 54);
            this.btnSky_Reset.TabIndex = 7;
            this.btnSky_Reset.MouseClick += new MouseEventHandler(this.M_btnSky_Reset_MouseClick);
            // 
            // btnSky_Cancel
            // 
            this.btnSky_Cancel.Anchor = AnchorStyles.None;
            this.btnSky_Cancel.BackColor = Color.Transparent;
            this.btnSky_Cancel.Location = new Point(514, 437);
            this.btnSky_Cancel.Name = "BTNSky_Cancel";
            this.btnSky_Cancel.P_Enabled = true;
            this.btnSky_Cancel.Size = new Size(246, 54);
            this.btnSky_Cancel.TabIndex = 6;
            this.btnSky_Cancel.MouseClick += new MouseEventHandler(this.M_btnSky_Cancel_MouseClick);
            // 
            // lblText_MasterCode
            // 
            this.lblText_MasterCode.Anchor = AnchorStyles.None;
            this.lblText_MasterCode.BackColor = Color.Transparent;
            this.lblText_MasterCode.Location = new Point(150, 250);
            this.lblText_MasterCode.Name = "lblText_MasterCode";
            this.lblText_MasterCode.P_Enabled = true;
            this.lblText_MasterCode.P_InputText = "";
            this.lblText_MasterCode.Size = new Size(500, 38);
            this.lblText_MasterCode.TabIndex = 16;
            // 
            // lbl_ChangeSW
            // 
            this.lbl_ChangeSW.Anchor = AnchorStyles.None;
            this.lbl_ChangeSW.AutoEllipsis = true;
            this.lbl_ChangeSW.Font = new Font("굴림", 14.25F, FontStyle.Bold);
            this.lbl_ChangeSW.ForeColor = Color.White;
            this.lbl_ChangeSW.Location = new Point(150, 100);
            this.lbl_ChangeSW.Name = "lbl_ChangeSW";
            this.lbl_ChangeSW.P_Enabled = true;
            this.lbl_ChangeSW.Size = new Size(650, 80);
            this.lbl_ChangeSW.TabIndex = 27;
            this.lbl_ChangeSW.Text = "label1";
            this.lbl_ChangeSW.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // Menu04_ResetSoftware
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackgroundImage = Properties.Resources.EmptyPanelWide;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.Controls.Add(this.lbl_ChangeSW);
            this.Controls.Add(this.lblText_MasterCode);
            this.Controls.Add(this.btnSky_Reset);
            this.Controls.Add(this.btnSky_Cancel);
            this.DoubleBuffered = true;
            this.Name = "Menu_ResetSoftware";
            this.Size = new Size(960, 540);
            this.ResumeLayout(false);
        }

        #endregion
	}
}
