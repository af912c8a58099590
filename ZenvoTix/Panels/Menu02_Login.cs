/*
 * Login panel that checks a typed ID and password against the user dictionary held by
 * MenuIcon11_Register and, on a match, moves the main form to the connection panel. The
 * constructor builds the controls and then styles them, restores the saved "remember ID" state and
 * ID through RegistryUtil, and sets the localized texts. The login handler runs its checks in
 * order and stops at the first failure with a modal message. Login state is written to static
 * fields of AlcoMainForm. The part button switches the global PART_TYPE between 1 and 2 and asks
 * the main form to refresh every panel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FenvoniaCommon;
using FenvoniaCommon.BaseControls;
using FenvoniaCommon.BaseForms;
using FenvoniaCommon.Utils;
namespace ZenvoTix.Panels
{
    /// <summary>
    /// 사용자 로그인 화면입니다.
    /// </summary>
    public class Menu02_Login : UserControl
    {
        private System.ComponentModel.IContainer components;
        private A12_Button_Sky btnSky_Login;
        private TextBox txt_loginID;
        private TextBox txt_loginPW;
        private D20_Check_SkyText M_chk_saveID;
        private M10_NamedLabel_Base lbl_PartType;
        private A14_Button_DarkB btnDark_ChangePC;
        
        public Menu02_Login()
        {
            InitializeComponent();

            // Must run after InitializeComponent, since it styles and fills the controls created
            // there.
            UIChange();
        }

        void UIChange()
        {
            txt_loginPW.BackColor = txt_loginID.BackColor = _DEF_COLOR.MAIN_FORM_BACKGROUND;
            txt_loginPW.ForeColor = txt_loginID.ForeColor = _DEF_COLOR.TEXT_WHITE;
            txt_loginPW.Font = txt_loginID.Font = _DEF_FONT.S18_B_INPUT_TEXT_LOGIN;

            btnDark_ChangePC.F_SetTypeD();
            btnDark_ChangePC.m_bTextImageUpside = false;
            btnDark_ChangePC.P_UseTextImage = true;

            F_ChangeLanguage_Login();

            // The saved ID is filled in only when the remember flag was stored as set.
            M_chk_saveID.P_Checked = RegistryUtil.F_GetRememberUserID();
            if (M_chk_saveID.P_Checked)
            {
                txt_loginID.Text = RegistryUtil.F_GetUserName();
            }

            // Hooked only after the saved state is loaded, so the load itself does not reach
            // M_chk_saveID_CheckedChanged.
            M_chk_saveID.F_AddEventCheckedChanged(M_chk_saveID_CheckedChanged);

            // When this flag is false, the part label and the part switch button are hidden.
            if(_DEF_VERSION.DEBUG_SELECT_PART_ON == false)
            {
                btnDark_ChangePC.Visible = lbl_PartType.Visible = false;
            }
        }

        internal void F_ChangeLanguage_Login()
        {
            M_chk_saveID.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_F020_REMEMBER_ID));
            btnSky_Login.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_F010_SIGN_IN));

            lbl_PartType.SetTitle(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_F210_PC_PROGRAM));
            btnDark_ChangePC.F_SetToolTip(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_F211_CHANGE_PC_PROGRAM));

            // The part label is refreshed here too, so a language change also updates its content.
            F_SET_PART_1_2_Login();
        }

        internal void F_SET_PART_1_2_Login()
        {
            // PART_TYPE 1 shows L_PART_1, and any other value, including 2, shows L_PART_2.
            if (_DEF_VERSION.PART_TYPE == 1)
            {
                lbl_PartType.SetContent(_DEF_LANG.L_PART_1);
            }
            else
            {
                lbl_PartType.SetContent(_DEF_LANG.L_PART_2);
            }
        }

        /// <summary>
        /// With a restored ID the cursor goes straight to the password box.
        /// </summary>
        internal void F_FocusInputText()
        {
            if(txt_loginID.Text == string.Empty)
            {
                txt_loginID.Focus();
            }
            else
            {
                txt_loginPW.Focus();
            }
        }

        #region Event

        
        private void M_btnSky_Login_MouseClick(object sender, MouseEventArgs e)
        {
            // Trimmed text is written back so the checks and the stored ID see it; "  abc "
            // becomes "abc", and a password of only spaces counts as empty.
            txt_loginID.Text = txt_loginID.Text.Trim();
            txt_loginPW.Text = txt_loginPW.Text.Trim();

            if (txt_loginID.Text == string.Empty)
            {
                BaseMessageForm messageForm = new BaseMessageForm(
                    _DEF_LANG.GET_TEXT(_DEF_LANG.ID_G310_INPUT_USER_NAME));
                messageForm.ShowDialog();
                return;
            }
            if(txt_loginPW.Text == string.Empty)
            {
                BaseMessageForm messageForm = new BaseMessageForm(
                    _DEF_LANG.GET_TEXT(_DEF_LANG.ID_G320_INPUT_PASSWORD));
                messageForm.ShowDialog();
                return;
            }

            if (MenuIcon11_Register.s_UserInfoDic.ContainsKey(txt_loginID.Text) == false)
            {
                BaseMessageForm messageForm = new BaseMessageForm(
                   _DEF_LANG.GET_TEXT(_DEF_LANG.ID_F410_UNREGISTERED_USER));
                messageForm.ShowDialog();
                return;
            }

            // Plain ordinal string comparison, so case and every character must match the entry's
            // _PW.
            if (MenuIcon11_Register.s_UserInfoDic[txt_loginID.Text]._PW != txt_loginPW.Text)
            {
                BaseMessageForm messageForm = new BaseMessageForm(
                   _DEF_LANG.GET_TEXT(_DEF_LANG.ID_F420_PASSWORD_FAIL));
                messageForm.ShowDialog();
                return;
            }

            try
            {
                // If any step in this block throws, the error is only logged, the later steps are
                // skipped and the typed text stays.
                AlcoMainForm.s_instance.ShowPanelOnTop(EN_KEY_MENU._MENU_03_CONNECTION, true);

                AlcoMainForm.s_curLoginID = txt_loginID.Text;
                // Shows the login ID and the current product name joined by " / ".
                AlcoMainForm.s_instance.SetUserIdOrDeviceName(AlcoMainForm.s_curLoginID + " / " + AlcoMainForm.s_curSelectedProductName);

                // When the box is unchecked, only the ID box is cleared here; the password box is
                // always cleared after a successful login.
                RegistryUtil.F_SetRememberUserID(M_chk_saveID.P_Checked);
                if(M_chk_saveID.P_Checked)
                {
                    RegistryUtil.F_SetUserName(txt_loginID.Text);
                }
                else
                {
                    txt_loginID.Text = string.Empty;
                }
                txt_loginPW.Text = string.Empty;
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("Menu_Login/Login_MouseClick: " + ex.Message);
            }
        }
         
        private void M_chk_saveID_CheckedChanged(object sender, OnOffEventArg e)
        {
            // Saved at once, and unchecking also blanks the stored user name, so the next start
            // shows an empty ID.
            RegistryUtil.F_SetRememberUserID(M_chk_saveID.P_Checked);
            if(M_chk_saveID.P_Checked == false)
            {
                RegistryUtil.F_SetUserName(string.Empty);
            }
        }
        private void M_btnDark_ChangePC_MouseClick(object sender, MouseEventArgs e)
        {
            // Toggles 1 to 2, and any other value to 1.
            if(_DEF_VERSION.PART_TYPE == 1)
            {
                _DEF_VERSION.PART_TYPE = 2;
            }
            else
            {
                _DEF_VERSION.PART_TYPE = 1;
            }
            AlcoMainForm.s_instance.F_SET_PART_1_2_ALL();
        }

        private void M_txt_loginPW_KeyPress(object sender, KeyPressEventArgs e)
        {
            // '\r' is the Enter key; the login handler ignores its sender and arguments, so
            // passing null is accepted.
            if(e.KeyChar == '\r')
            {
                M_btnSky_Login_MouseClick(null, null);
            }            
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Positions are absolute for the fixed 960x540 size, and AutoScaleMode.None keeps them
        /// from being rescaled.
        /// </summary>
        private void InitializeComponent()
        {
            btnSky_Login = new A12_Button_Sky();
            txt_loginID = new TextBox();
            txt_loginPW = new TextBox();
            M_chk_saveID = new D20_Check_SkyText();
            lbl_PartType = new M10_NamedLabel_Base();
            btnDark_ChangePC = new A14_Button_DarkB();
            this.SuspendLayout();
            // 
            // btnSky_Login
            // 
            btnSky_Login.Anchor = AnchorStyles.None;
            btnSky_Login.BackColor = Color.Transparent;
            btnSky_Login.Location = new Point(360, 428);
            btnSky_Login.Name = "btnSky_Login";
            btnSky_Login.P_Enabled = true;
            btnSky_Login.Size = new Size(246, 54);
            btnSky_Login.TabIndex = 0;
            btnSky_Login.MouseClick += new MouseEventHandler(M_btnSky_Login_MouseClick);
            // 
            // txt_loginID
            // 
            txt_loginID.Anchor = AnchorStyles.None;
            txt_loginID.BorderStyle = BorderStyle.None;
            txt_loginID.Location = new Point(382, 227);
            txt_loginID.Name = "txt_loginID";
            txt_loginID.Size = new Size(250, 14);
            txt_loginID.TabIndex = 1;
            // 
            // txt_loginPW
            // 
            txt_loginPW.Anchor = AnchorStyles.None;
            txt_loginPW.BorderStyle = BorderStyle.None;
            txt_loginPW.Location = new Point(382, 322);
            txt_loginPW.Name = "txt_loginPW";
            txt_loginPW.Size = new Size(250, 14);
            txt_loginPW.TabIndex = 2;
            txt_loginPW.UseSystemPasswordChar = true;
            txt_loginPW.KeyPress += new KeyPressEventHandler(M_txt_loginPW_KeyPress);
            // 
            // M_chk_saveID
            // 
            M_chk_saveID.Anchor = AnchorStyles.None;
            M_chk_saveID.BackColor = Color.Transparent;
            M_chk_saveID.Location = new Point(283, 377);
            M_chk_saveID.Name = "chk_saveID";
            M_chk_saveID.P_Checked = true;
            M_chk_saveID.Size = new Size(400, 37);
            M_chk_saveID.TabIndex = 3;
            // 
            // lbl_PartType
            // 
            lbl_PartType.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lbl_PartType.AutoEllipsis = true;
            lbl_PartType.BackColor = Color.Transparent;
            lbl_PartType.Font = new Font("굴림", 11.25f);
            lbl_PartType.ForeColor = Color.White;
            lbl_PartType.Location = new Point(55, 485);
            lbl_PartType.Name = "lbl_PartType";
            lbl_PartType.P_SizeIdx = 0;
            lbl_PartType.Size = new Size(300, 50);
            lbl_PartType.TabIndex = 6;
            lbl_PartType.Text = "";
            lbl_PartType.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btnDark_ChangePC
            // 
            btnDark_ChangePC.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnDark_ChangePC.BackColor = Color.FromArgb(31, 31, 31);
            btnDark_ChangePC.Location = new Point(10, 490);
            btnDark_ChangePC.Name = "btnDark_ChangePC";
            btnDark_ChangePC.P_Enabled = true;
            btnDark_ChangePC.P_UseTextImage = false;
            btnDark_ChangePC.Size = new Size(40, 40);
            btnDark_ChangePC.TabIndex = 30;
            btnDark_ChangePC.MouseClick += new MouseEventHandler(M_btnDark_ChangePC_MouseClick);
            // 
            // Menu02_Login
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.Transparent;
            this.BackgroundImage = ZenvoTix.Properties.Resources.login;
            this.BackgroundImageLayout = ImageLayout.Center;
            this.Controls.Add(btnDark_ChangePC);
            this.Controls.Add(lbl_PartType);
            this.Controls.Add(M_chk_saveID);
            this.Controls.Add(txt_loginPW);
            this.Controls.Add(txt_loginID);
            this.Controls.Add(btnSky_Login);
            this.DoubleBuffered = true;
            this.Name = "Menu_Login";
            this.Size = new Size(960, 540);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}
