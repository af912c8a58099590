/*
 * Lets the user view and change two 8-character serial numbers, one for the handset and one for
 * the control box, and send software-change and new-pairing requests over the serial link. All
 * three actions stamp the current part type into the shared SerialState.s_Te_ID_t structure,
 * serialize it and send it as packet 81. Changing a serial number also starts a background worker,
 * which waits one second and then sends packet 71. Other code calls F_DisplaySN and F_ClaerPairing
 * to fill the fields and choose which ones can be edited. On resize, the sections are laid out
 * again around the software header.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using FenvoniaCommon;
using FenvoniaCommon.BaseControls;
using FenvoniaCommon.BaseForms;

namespace ZenvoTix.Panels
{
    public class MenuIcon14_Pairing : UserControl
    {
        /// <summary>
        /// Set by the constructor, so it holds the most recently built instance, for code that has
        /// no direct reference to the panel.
        /// </summary>
        internal static MenuIcon14_Pairing s_self;
        private System.ComponentModel.IContainer components;
        private A14_Button_DarkB btnDark_ChangeSN;
        private J13_LabelText_White_B lblText_CB_SN;
        private J13_LabelText_White_B lblText_HS_SN;
        private M11_NamedLabel_Sky lbl_T_SerialNumber;
        private M11_NamedLabel_Sky lbl_T_Software;
        private M11_NamedLabel_Sky lbl_T_NewPair;
        private K10_LabelWhite lbl_ChangeSW;
        private A14_Button_DarkB btnDark_ChangeSW;
        private D20_Check_SkyText chk_deleteCB;
        private K10_LabelWhite lbl_ActivePair;
        private A14_Button_DarkB btnDark_NewPairOK;
        /// <summary>
        /// Runs M_bgWorkUpdate_DoWork off the UI thread so the one-second delay after a
        /// serial-number write does not block the panel.
        /// </summary>
        System.ComponentModel.BackgroundWorker m_bgWorkUpdate = new System.ComponentModel.BackgroundWorker();

        /// <summary>
        /// InitializeComponent must run first, because UIChange and the language calls below use
        /// the controls it creates.
        /// </summary>
        public MenuIcon14_Pairing()
        {
            this.InitializeComponent();
            s_self = this;
            this.UIChange();
            m_bgWorkUpdate.WorkerSupportsCancellation = true;
            m_bgWorkUpdate.DoWork += new System.ComponentModel.DoWorkEventHandler(this.M_bgWorkUpdate_DoWork);
        }     

        /// <summary>
        /// The 8-character input limit matches the exact-length check in F_CHANGE_SN. The last step
        /// fills in all localized texts, and that also triggers the first layout.
        /// </summary>
        private void UIChange()
        {
            lblText_HS_SN.F_SetSize(FenvoniaCommon._DEF_SIZE.SIZE_TEXT_WHITE_FIRMWARE);
            lblText_CB_SN.F_SetSize(FenvoniaCommon._DEF_SIZE.SIZE_TEXT_WHITE_FIRMWARE);
            lblText_HS_SN.F_SetNameWidth(320);
            lblText_CB_SN.F_SetNameWidth(320);
            lblText_HS_SN.m_bKeepNameEnabled = lblText_CB_SN.m_bKeepNameEnabled = true;
            lblText_HS_SN.F_SetMaxLength(8);
            lblText_CB_SN.F_SetMaxLength(8);
            btnDark_ChangeSN.P_UseTextImage = btnDark_ChangeSW.P_UseTextImage = true;
            chk_deleteCB.m_bAlignCenter = false;
            F_ChangeLanguage_Pairing();
        }
        
        
        /// <summary>
        /// Can be called again after a language switch. Placing two line breaks before the change
        /// caption moves that text down inside the button.
        /// </summary>
        internal void F_ChangeLanguage_Pairing()
        {
            lbl_T_SerialNumber.SetContent(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_D610_SERIAL_NUMBER));
            lbl_T_Software.SetContent(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_P010_SOFTWARE));
            lbl_T_NewPair.SetContent(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_P020_NEW_PAIR));
            lblText_HS_SN.F_SetName(_DEF_LANG.L_HANDSET_SERIAL_NUMBER);
            lblText_CB_SN.F_SetName(_DEF_LANG.L_CONTROL_BOX_SERIAL_NUMBER);
            btnDark_ChangeSN.F_SetText(Environment.NewLine + Environment.NewLine + _DEF_LANG.GET_TEXT(_DEF_LANG.ID_W040_CHANGE));
            btnDark_ChangeSW.F_SetText(Environment.NewLine + Environment.NewLine + _DEF_LANG.GET_TEXT(_DEF_LANG.ID_W040_CHANGE));
            btnDark_NewPairOK.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_D310_OK));
            lbl_ActivePair.Text = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P220_NEW_PAIRING_ACTIVATE);
            chk_deleteCB.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_P230_DELETE_DATA_CB));
            F_SET_PART_1_2_Pairing();
        }

        /// <summary>
        /// A PART_TYPE of 1 hides the delete checkbox and uses the part-1 wording, and any other
        /// value shows the checkbox. Relayout is then forced with a null sender, because where
        /// lbl_ActivePair goes depends on whether the checkbox is visible.
        /// </summary>
        internal void F_SET_PART_1_2_Pairing()
        {
            if (FenvoniaCommon._DEF_VERSION.PART_TYPE == 1)
            {
                this.chk_deleteCB.Visible = false;
                this.lbl_ChangeSW.Text = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P210_SOFTWARE_CHANGE_PART1);
            }
            else
            {
                this.chk_deleteCB.Visible = true;
                this.lbl_ChangeSW.Text = _DEF_LANG.L_SOFTWARE_CHANGE_PART2;
            }
            Menu_Pairing_SizeChanged(null,null);
        }

        /// <summary>
        /// While the serial link is connected, each enabled field is first reloaded from the shared
        /// structure. Focus then goes to the handset field if it is enabled, and to the control-box
        /// field otherwise.
        /// </summary>
        internal void F_FocusInputText()
        {
            if (_TEST_.P_CONNECTED_SERIAL)
            {
                if (lblText_HS_SN.P_Enabled)
                {
                    lblText_HS_SN.P_InputText = SerialState.F_Read_TE_HS_ID(SerialState.s_Te_ID_t).Trim();
                }
                if (lblText_CB_SN.P_Enabled)
                {
                    lblText_CB_SN.P_InputText = SerialState.F_Read_TE_CB_ID(SerialState.s_Te_ID_t).Trim();
                }
            }
            if (lblText_HS_SN.P_Enabled)
            {
                lblText_HS_SN.F_FocusInputText();
            }
            else
            {
                lblText_CB_SN.F_FocusInputText();
            }
        }

        /// <summary>
        /// A null sender forces the layout. Otherwise it runs only when the panel is visible and
        /// wider than 480. lbl_T_Software stays at its designer position, and the serial-number
        /// section goes a distance of space above it while the new-pair section goes the same
        /// distance below it.
        /// </summary>
        private void Menu_Pairing_SizeChanged(object sender, EventArgs e)
        {
            if (sender == null || (this.Visible && this.Width > 480))
            {
                const int MIN_BORDERER_H = 160;
                const int HEIGHT = 588;
                const int MIN_SIZE = 180;
                // The spacing scales with height, and the multiplication comes first so integer
                // division truncates only once. For example, a height of 588 gives 160, which is
                // raised to the 180 minimum. A height of 700 gives 112000/588, which is 190.
                int space = (int)this.Height * MIN_BORDERER_H / HEIGHT;
                if (space < MIN_SIZE)
                {
                    space = MIN_SIZE;
                }
                lbl_T_SerialNumber.Top = lbl_T_Software.Top - space;
                lblText_HS_SN.Top = lbl_T_SerialNumber.Top + 55;
                btnDark_ChangeSN.Top = lbl_T_SerialNumber.Top + 57;
                lblText_CB_SN.Top = lbl_T_SerialNumber.Top + 110;

                lbl_T_NewPair.Top = lbl_T_Software.Top + space;
                // The OK button and the checkbox share one row. The activation text sits 110 below
                // the header when the checkbox is shown, and 85 below when it is hidden.
                btnDark_NewPairOK.Top = chk_deleteCB.Top = lbl_T_NewPair.Top + 55;
                if (chk_deleteCB.Visible)
                    lbl_ActivePair.Top = lbl_T_NewPair.Top + 110;
                else
                    lbl_ActivePair.Top = lbl_T_NewPair.Top + 85;
            }
        }

        /// <summary>
        /// Exactly one field is left editable, chosen by _isHS. If _HS_SN is null, nothing changes.
        /// If only _CB_SN is null, the handset text is set and the enabled states stay as they
        /// were. In both cases the exception is only logged.
        /// </summary>
        internal void F_DisplaySN(string _HS_SN, string _CB_SN, bool _isHS)
        {
            try
            {
                lblText_HS_SN.P_InputText = _HS_SN.Trim();
                lblText_CB_SN.P_InputText = _CB_SN.Trim();
                lblText_HS_SN.P_Enabled = _isHS;
                lblText_CB_SN.P_Enabled = !_isHS;
            }
            catch (Exception ex)
            {
                FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("Menu_Pairing/F_DisplaySN: " + ex.Message);
            }
        }

        /// <summary>
        /// Empties both fields and makes both editable.
        /// </summary>
        internal void F_ClaerPairing()
        {
            lblText_HS_SN.P_InputText = lblText_CB_SN.P_InputText = string.Empty;
            lblText_HS_SN.P_Enabled = lblText_CB_SN.P_Enabled = true;
        }

        void M_btnDark_ChangeSN_MouseClick(object sender, MouseEventArgs e)
        {
            F_CHANGE_SN(lblText_HS_SN, lblText_CB_SN);
        }

        /// <summary>
        /// Each enabled field must hold exactly 8 characters, or an error dialog is shown and
        /// nothing is sent. If both fields are enabled, only the handset value is written, because
        /// the control-box write is in the else branch.
        /// </summary>
        internal void F_CHANGE_SN(J13_LabelText_White_B _lbl_HS, J13_LabelText_White_B _lbl_CB)
        {
            try
            {
                if ((_lbl_HS.P_Enabled && _lbl_HS.P_InputText.Length != 8) ||
                    (_lbl_CB.P_Enabled && _lbl_CB.P_InputText.Length != 8))
                {
                    BaseMessageForm frmMessage =
                        new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_P410_SN_LENGTH_ERROR));
                    frmMessage.ShowDialog();
                    return;
                }
                if (_lbl_HS.P_Enabled)
                {
                    SerialState.F_Write_TE_HS_ID(_lbl_HS.P_InputText);
                }
                else
                {
                    SerialState.F_Write_TE_CB_ID(_lbl_CB.P_InputText);
                }
                // The part type is stamped before serializing, so the bytes that are sent carry
                // the current value.
                SerialState.s_Te_ID_t.Part_type_f = FenvoniaCommon._DEF_VERSION.PART_TYPE;
                byte[] _temp_2Byte = SerialState.F_StructureToByte(SerialState.s_Te_ID_t);
                if (_temp_2Byte != null)
                {
                    // The payload length is sent as a single byte, so the serialized structure
                    // must fit in 255 bytes.
                    PanelConnect.s_serialManager.F_SendPacket(81,
                        (byte)_temp_2Byte.Length, _temp_2Byte);
                }
                // The worker is started only when it is idle. A click made while a run is pending
                // adds no second delayed request.
                try
                {
                    if (!m_bgWorkUpdate.IsBusy)
                    {
                        m_bgWorkUpdate.RunWorkerAsync();
                    }
                }
                catch
                {
                    // ignored
                }
            }
            catch (Exception ex)
            {
                FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("Menu_Pairing/ChangeSN_MouseClick: " + ex.Message);
            }
        }

        /// <summary>
        /// This runs on the worker thread. It waits 1000 ms after packet 81 was sent, sets
        /// s_bUpdate_TE_ID, and then sends packet 71, which has no payload.
        /// </summary>
        void M_bgWorkUpdate_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                Thread.Sleep(1000);
                SerialState.s_bUpdate_TE_ID = true;
                PanelConnect.s_serialManager.F_SendPacket(71, 0, null);
            }
            catch (Exception ex)
            {
                FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("Menu_Pairing/m_bgWorkUpdate_DoWork: " + ex.Message);
            }
        }

        /// <summary>
        /// Sends the shared structure as it stands, updating only the part type. There is no length
        /// check and no delayed packet-71 request.
        /// </summary>
        void M_btnDark_ChangeSW_MouseClick(object sender, MouseEventArgs e)
        {
            SerialState.s_Te_ID_t.Part_type_f = FenvoniaCommon._DEF_VERSION.PART_TYPE;

            byte[] _temp_2Byte = SerialState.F_StructureToByte(SerialState.s_Te_ID_t);
            if (_temp_2Byte != null)
            {
                PanelConnect.s_serialManager.F_SendPacket(81,
                    (byte)_temp_2Byte.Length, _temp_2Byte);
            }
        }

        /// <summary>
        /// Nothing is sent unless the user confirms with OK. For part type 1, SET_Change becomes 1.
        /// For any other part type it becomes 5 when the delete box is checked and 3 when it is
        /// not. The structure is then sent as packet 81.
        /// </summary>
        void M_btnDark_NewPairOK_MouseClick(object sender, MouseEventArgs e)
        {
            BaseMessageForm frmMessage =
                new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_M310_SURE_RESET), (int)BaseMessageForm.BUTTON_TYPE.TYPE_OK_NOT);
            if (frmMessage.ShowDialog() != DialogResult.OK)
                return;
            if (FenvoniaCommon._DEF_VERSION.PART_TYPE == 1)
            {
                SerialState.s_Te_ID_t.SET_Change = 1;
            }
            else
            {
                if (chk_deleteCB.P_Checked)
                    SerialState.s_Te_ID_t.SET_Change = 5;
                else
                    SerialState.s_Te_ID_t.SET_Change = 3;
            }
            
            SerialState.s_Te_ID_t.Part_type_f = FenvoniaCommon._DEF_VERSION.PART_TYPE;
            byte[] _temp_2Byte = SerialState.F_StructureToByte(SerialState.s_Te_ID_t);
            if (_temp_2Byte != null)
            {
                PanelConnect.s_serialManager.F_SendPacket(81, (byte)_temp_2Byte.Length, _temp_2Byte);
            }
        }

        /// <summary>
        /// Disposes the designer component container when present, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls at their design positions on a 960x540 panel and connects the three
        /// button clicks and SizeChanged. The control's Name is "Menu_Pairing", the same prefix
        /// used in this class's log messages.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnDark_ChangeSN = new A14_Button_DarkB();
            this.lblText_CB_SN = new J13_LabelText_White_B();
            this.lblText_HS_SN = new J13_LabelText_White_B();
            this.lbl_T_SerialNumber = new M11_NamedLabel_Sky();
            this.lbl_T_Software = new M11_NamedLabel_Sky();
            this.lbl_T_NewPair = new M11_NamedLabel_Sky();
            this.lbl_ChangeSW = new K10_LabelWhite();
            this.btnDark_ChangeSW = new A14_Button_DarkB();
            this.chk_deleteCB = new D20_Check_SkyText();
            this.lbl_ActivePair = new K10_LabelWhite();
            this.btnDark_NewPairOK = new A14_Button_DarkB();
            this.SuspendLayout();
            // 
            // btnDark_ChangeSN
            // 
            this.btnDark_ChangeSN.Anchor = AnchorStyles.None;
            this.btnDark_ChangeSN.BackColor = Color.FromArgb(31, 31, 31);
            this.btnDark_ChangeSN.Location = new Point(755, 72);
            this.btnDark_ChangeSN.Name = "btnDark_ChangeSN";
            this.btnDark_ChangeSN.P_Enabled = true;
            this.btnDark_ChangeSN.P_UseTextImage = false;
            this.btnDark_ChangeSN.Size = new Size(120, 92);
            this.btnDark_ChangeSN.TabIndex = 20;
            this.btnDark_ChangeSN.MouseClick += new MouseEventHandler(this.M_btnDark_ChangeSN_MouseClick);
            // 
            // lblText_CB_SN
            // 
            this.lblText_CB_SN.Anchor = AnchorStyles.None;
            this.lblText_CB_SN.BackColor = Color.Transparent;
            this.lblText_CB_SN.Location = new Point(85, 125);
            this.lblText_CB_SN.Name = "lblText_CB_SN";
            this.lblText_CB_SN.P_Enabled = true;
            this.lblText_CB_SN.P_InputText = "";
            this.lblText_CB_SN.Size = new Size(500, 38);
            this.lblText_CB_SN.TabIndex = 19;
            // 
            // lblText_HS_SN
            // 
            this.lblText_HS_SN.Anchor = AnchorStyles.None;
            this.lblText_HS_SN.BackColor = Color.Transparent;
            this.lblText_HS_SN.Location = new Point(85, 70);
            this.lblText_HS_SN.Name = "lblText_HS_SN";
            this.lblText_HS_SN.P_Enabled = true;
            this.lblText_HS_SN.P_InputText = "";
            this.lblText_HS_SN.Size = new Size(500, 38);
            this.lblText_HS_SN.TabIndex = 18;
            // 
            // lbl_T_SerialNumber
            // 
            this.lbl_T_SerialNumber.Anchor = AnchorStyles.None;
            this.lbl_T_SerialNumber.AutoEllipsis = true;
            this.lbl_T_SerialNumber.BackColor = Color.Transparent;
            this.lbl_T_SerialNumber.BorderStyle = BorderStyle.FixedSingle;
            this.lbl_T_SerialNumber.Font = new Font("굴림", 14.25f, FontStyle.Bold);
            this.lbl_T_SerialNumber.ForeColor = Color.FromArgb(39, 183, 215);
            this.lbl_T_SerialNumber.Location = new Point(85, 15);
            this.lbl_T_SerialNumber.Name = "lbl_T_SerialNumber";
            this.lbl_T_SerialNumber.P_SizeIdx = 2;
            this.lbl_T_SerialNumber.Size = new Size(790, 35);
            this.lbl_T_SerialNumber.TabIndex = 21;
            this.lbl_T_SerialNumber.Text = "";
            this.lbl_T_SerialNumber.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lbl_T_Software
            // 
            this.lbl_T_Software.Anchor = AnchorStyles.None;
            this.lbl_T_Software.AutoEllipsis = true;
            this.lbl_T_Software.BackColor = Color.Transparent;
            this.lbl_T_Software.BorderStyle = BorderStyle.FixedSingle;
            this.lbl_T_Software.Font = new Font("굴림", 14.25f, FontStyle.Bold);
            this.lbl_T_Software.ForeColor = Color.FromArgb(39, 183, 215);
            this.lbl_T_Software.Location = new Point(85, 195);
            this.lbl_T_Software.Name = "lbl_T_Software";
            this.lbl_T_Software.P_SizeIdx = 2;
            this.lbl_T_Software.Size = new Size(790, 35);
            this.lbl_T_Software.TabIndex = 22;
            this.lbl_T_Software.Text = "";
            this.lbl_T_Software.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lbl_T_NewPair
            // 
            this.lbl_T_NewPair.Anchor = AnchorStyles.None;
            this.lbl_T_NewPair.AutoEllipsis = true;
            this.lbl_T_NewPair.BackColor = Color.Transparent;
            this.lbl_T_NewPair.BorderStyle = BorderStyle.FixedSingle;
            this.lbl_T_NewPair.Font = new Font("굴림", 14.25f, FontStyle.Bold);
            this.lbl_T_NewPair.ForeColor = Color.FromArgb(39, 183, 215);
            this.lbl_T_NewPair.Location = new Point(85, 375);
            this.lbl_T_NewPair.Name = "lbl_T_NewPair";
            this.lbl_T_NewPair.P_SizeIdx = 2;
            this.lbl_T_NewPair.Size = new Size(790, 35);
            this.lbl_T_NewPair.TabIndex = 23;
            this.lbl_T_NewPair.Text = "";
            this.lbl_T_NewPair.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lbl_ChangeSW
            // 
            this.lbl_ChangeSW.Anchor = AnchorStyles.None;
            this.lbl_ChangeSW.AutoEllipsis = true;
            this.lbl_ChangeSW.Font = new Font("굴림", 14.25f, FontStyle.Bold);
            this.lbl_ChangeSW.ForeColor = Color.White;
            this.lbl_ChangeSW.Location = new Point(85, 275);
            this.lbl_ChangeSW.Name = "lbl_ChangeSW";
            this.lbl_ChangeSW.Size = new Size(650, 38);
            this.lbl_ChangeSW.TabIndex = 26;
            this.lbl_ChangeSW.Text = "label1";
            this.lbl_ChangeSW.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btnDark_ChangeSW
            // 
            this.btnDark_ChangeSW.Anchor = AnchorStyles.None;
            this.btnDark_ChangeSW.BackColor = Color.FromArgb(31, 31, 31);
            this.btnDark_ChangeSW.Location = new Point(755, 248);
            this.btnDark_ChangeSW.Name = "btnDark_ChangeSW";
            this.btnDark_ChangeSW.P_Enabled = true;
            this.btnDark_ChangeSW.P_UseTextImage = false;
            this.btnDark_ChangeSW.Size = new Size(120, 92);
            this.btnDark_ChangeSW.TabIndex = 27;
            this.btnDark_ChangeSW.MouseClick += new MouseEventHandler(this.M_btnDark_ChangeSW_MouseClick);
            // 
            // chk_deleteCB
            // 
            this.chk_deleteCB.Anchor = AnchorStyles.None;
            this.chk_deleteCB.BackColor = Color.Transparent;
            this.chk_deleteCB.Location = new Point(85, 430);
            this.chk_deleteCB.Name = "chk_deleteCB";
            this.chk_deleteCB.Size = new Size(650, 37);
            this.chk_deleteCB.TabIndex = 28;
            // 
            // lbl_ActivePair
            // 
            this.lbl_ActivePair.Anchor = AnchorStyles.None;
            this.lbl_ActivePair.AutoEllipsis = true;
            this.lbl_ActivePair.Font = new Font("굴림", 14.25f, FontStyle.Bold);
            this.lbl_ActivePair.ForeColor = Color.White;
            this.lbl_ActivePair.Location = new Point(85, 485);
            this.lbl_ActivePair.Name = "lbl_ActivePair";
            this.lbl_ActivePair.Size = new Size(650, 38);
            this.lbl_ActivePair.TabIndex = 29;
            this.lbl_ActivePair.Text = "label1";
            this.lbl_ActivePair.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btnDark_NewPairOK
            // 
            this.btnDark_NewPairOK.Anchor = AnchorStyles.None;
            this.btnDark_NewPairOK.BackColor = Color.FromArgb(31, 31, 31);
            this.btnDark_NewPairOK.Location = new Point(755, 430);
            this.btnDark_NewPairOK.Name = "btnDark_NewPairOK";
            this.btnDark_NewPairOK.P_Enabled = true;
            this.btnDark_NewPairOK.P_UseTextImage = false;
            this.btnDark_NewPairOK.Size = new Size(120, 92);
            this.btnDark_NewPairOK.TabIndex = 30;
            this.btnDark_NewPairOK.MouseClick += new MouseEventHandler(this.M_btnDark_NewPairOK_MouseClick);
            // 
            // MenuIcon14_Pairing
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackgroundImage = ZenvoTix.Properties.Resources.EmptyPanelWide;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.Controls.Add(this.btnDark_NewPairOK);
            this.Controls.Add(this.lbl_ActivePair);
            this.Controls.Add(this.chk_deleteCB);
            this.Controls.Add(this.btnDark_ChangeSW);
            this.Controls.Add(this.lbl_ChangeSW);
            this.Controls.Add(this.lbl_T_NewPair);
            this.Controls.Add(this.lbl_T_Software);
            this.Controls.Add(this.lbl_T_SerialNumber);
            this.Controls.Add(this.btnDark_ChangeSN);
            this.Controls.Add(this.lblText_CB_SN);
            this.Controls.Add(this.lblText_HS_SN);
            this.DoubleBuffered = true;
            this.Name = "Menu_Pairing";
            this.Size = new Size(960, 540);
            this.SizeChanged += new EventHandler(this.Menu_Pairing_SizeChanged);
            this.ResumeLayout(false);
        }
    }
}
