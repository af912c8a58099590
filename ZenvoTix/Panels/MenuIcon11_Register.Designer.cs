using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZenvoTix.Properties;
using FenvoniaCommon;
using FenvoniaCommon.BaseControls;
using FenvoniaCommon.BaseForms;
using FenvoniaCommon.FileHelpers;
using FenvoniaCommon.Utils;

namespace ZenvoTix.Panels
{
    public class MenuIcon11_Register : UserControl
    {
        private System.ComponentModel.IContainer components;
        private J12_LabelText_White_A txt_UserName;
        private A12_Button_Sky btnSky_Save;
        private A12_Button_Sky btnSky_Cancel;
        private DoubleBufferPanel dpn_register;
        private J12_LabelText_White_A txt_PW2;
        private J12_LabelText_White_A txt_PW1;
        private J12_LabelText_White_A txt_MasterCode;
        private A12_Button_Sky btnSky_Delete;
        private DataGridView dgv_Users;
        internal static Dictionary<string, C_USER_INFO> s_UserInfoDic = new Dictionary<string, C_USER_INFO>();

        public MenuIcon11_Register()
        {
            this.InitializeComponent();
            this.UIChange();
        }

        private void UIChange()
        {
            this.txt_PW1.F_SetUsePasswordChar(true);
            this.txt_PW2.F_SetUsePasswordChar(true);
            this.txt_MasterCode.F_SetUsePasswordChar(true);
            this.txt_MasterCode.F_AddKeyPressEvent(this.M_txt_MasterCode_KeyPress);

            this.txt_PW1.F_SetMaxLength(15);
            this.txt_PW2.F_SetMaxLength(15);
            this.txt_UserName.F_SetMaxLength(15);

            this.F_ChangeLanguage_Register();

            _SET_UI.F_SET_GRIDVIEW_UI(this.dgv_Users);
            this.dgv_Users.Columns.Add(_DEF_LANG.ID_G010_USER_NAME[0],
                _DEF_LANG.GET_TEXT(_DEF_LANG.ID_G010_USER_NAME));

            this.LoadUserInfo(true);
        }

        internal void F_ChangeLanguage_Register()
        {
            this.btnSky_Save.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_D340_SAVE));
            this.btnSky_Delete.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_D360_DELETE));
            this.btnSky_Cancel.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_D320_CANCEL));

            this.txt_UserName.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_G010_USER_NAME));
            this.txt_PW1.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_G020_PASSWORD));
            this.txt_PW2.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_G021_CONFIRM_PASSWORD));
            this.txt_MasterCode.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_G030_MASTER_CODE));

            if (this.dgv_Users.Columns.Contains(_DEF_LANG.ID_G010_USER_NAME[0]))
            {
                this.dgv_Users.Columns[_DEF_LANG.ID_G010_USER_NAME[0]].HeaderText
                    = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_G010_USER_NAME);
            }
        }

        internal void F_FocusInputText(bool _bClearText = true)
        {
            if (_bClearText)
            {
                this.txt_UserName.P_InputText = this.txt_PW1.P_InputText
                    = this.txt_PW2.P_InputText = this.txt_MasterCode.P_InputText = String.Empty;
            }
            this.txt_UserName.F_FocusInputText();
        }

        private void LoadUserInfo(bool _bLoadFromFile)
        {
            try
            {
                if (_bLoadFromFile)
                {
                    // 사용자 암호파일 읽기
                    if (s_UserInfoDic != null) s_UserInfoDic.Clear();
                    s_UserInfoDic = UserInfoFile.F_LoadUserInfoFile();
                }

                // 사용자 목록 보여주기
                this.dgv_Users.Rows.Clear();
                int i = 0;
                foreach (KeyValuePair<string, C_USER_INFO> s in s_UserInfoDic)
                {
                    this.dgv_Users.Rows.Add();
                    this.dgv_Users.Rows[i++].Cells[0].Value = s.Key;
                }
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("Menu_Register/LoadUserInfo: " + ex.Message);
            }
        }

        private void M_txt_MasterCode_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Enter)
            {
                this.M_btnSky_Save_MouseClick(null, null);
            }
        }

        private void M_btnSky_Save_MouseClick(object sender, MouseEventArgs e)
        {
            this.txt_UserName.P_InputText = this.txt_UserName.P_InputText.Trim();
            this.txt_PW1.P_InputText = this.txt_PW1.P_InputText.Trim();
            this.txt_PW2.P_InputText = this.txt_PW2.P_InputText.Trim();
            this.txt_UserName.P_InputText = this.txt_UserName.P_InputText.Replace(",", ".");

            if (this.txt_UserName.P_InputText == String.Empty)
            {
                BaseMessageForm form = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_G310_INPUT_USER_NAME));
                form.ShowDialog();
                this.txt_UserName.Focus();
                return;
            }
            else if (this.txt_PW1.P_InputText == String.Empty || this.txt_PW2.P_InputText == String.Empty)
            {
                BaseMessageForm form = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_G320_INPUT_PASSWORD));
                form.ShowDialog();
                if (this.txt_PW1.P_InputText == String.Empty)
                {
                    this.txt_PW1.Focus();
                }
                else
                {
                    this.txt_PW2.Focus();
                }
                return;
            }
            else if (this.txt_PW1.P_InputText != this.txt_PW2.P_InputText)
            {
                BaseMessageForm form = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_G330_CONFIRM_PASSWORD));
                form.ShowDialog();
                this.txt_PW2.Focus();
                return;
            }
            if (!_DEF_VERSION.LIST_MASTER_CODE_REGISTER.Contains(this.txt_MasterCode.P_InputText.ToUpper()))
            {
                BaseMessageForm form = new BaseMessageForm(_DEF_LANG.F_ERROR_VALUE(_DEF_LANG.ID_G030_MASTER_CODE));
                form.ShowDialog();
                this.txt_MasterCode.P_InputText = String.Empty;
                this.txt_MasterCode.Focus();
                return;
            }

            bool bExistUser = s_UserInfoDic.ContainsKey(this.txt_UserName.P_InputText);
            string sOldPW = bExistUser ? s_UserInfoDic[this.txt_UserName.P_InputText]._PW : null;

            try
            {
                if (s_UserInfoDic.ContainsKey(this.txt_UserName.P_InputText))
                {
                    s_UserInfoDic[this.txt_UserName.P_InputText]._PW = this.txt_PW1.P_InputText;

                    for (int i = 0; i < this.dgv_Users.RowCount; i++)
                    {
                        if (this.txt_UserName.P_InputText == this.dgv_Users.Rows[i].Cells[0].Value.ToString())
                        {
                            this.dgv_Users.ClearSelection();
                            this.dgv_Users.Rows[i].Selected = true;
                            this.dgv_Users.FirstDisplayedCell = this.dgv_Users.CurrentCell = this.dgv_Users.Rows[i].Cells[0];
                            break;
                        }
                    }
                }
                else
                {
                    if (s_UserInfoDic.Count >= 255)
                    {
                        BaseMessageForm form = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_G380_USER_MAX_EXCEEDED));
                        form.ShowDialog();
                        return;
                    }
                    else
                    {
                        C_USER_INFO info = new C_USER_INFO();
                        info._PW = this.txt_PW1.P_InputText;
                        s_UserInfoDic.Add(this.txt_UserName.P_InputText, info);

                        int i = this.dgv_Users.Rows.Add();
                        if (i < this.dgv_Users.RowCount)
                        {
                            this.dgv_Users.Rows[i].Cells[0].Value = this.txt_UserName.P_InputText;
                            this.dgv_Users.ClearSelection();
                            this.dgv_Users.Rows[i].Selected = true;
                            this.dgv_Users.FirstDisplayedCell = this.dgv_Users.CurrentCell = this.dgv_Users.Rows[i].Cells[0];
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("Menu_Register/Save_MouseClick: " + ex.Message);
            }

            if (UserInfoFile.F_SaveUserInfoFile(s_UserInfoDic))
            {
                BaseMessageForm form = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_G340_SAVED_DONE));
                form.ShowDialog();
            }
            else
            {
                if (bExistUser)
                {
                    s_UserInfoDic[this.txt_UserName.P_InputText]._PW = sOldPW;
                }
                else if (s_UserInfoDic.ContainsKey(this.txt_UserName.P_InputText))
                {
                    s_UserInfoDic.Remove(this.txt_UserName.P_InputText);
                    this.LoadUserInfo(false);
                }
                return;
            }
        }

        private void M_btnSky_Delete_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                if (this.dgv_Users.Rows.Count <= 0 || this.dgv_Users.SelectedRows.Count <= 0)
                {
                    BaseMessageForm form = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_G350_NO_SELECTED_ITEM));
                    form.ShowDialog();
                    return;
                }

                if (this.dgv_Users.SelectedRows.Count == 1
                    && AlcoMainForm.s_curLoginID == this.dgv_Users.SelectedRows[0].Cells[0].Value.ToString())
                {
                    BaseMessageForm form = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_G390_NO_DELETE_LOGIN_ID));
                    form.ShowDialog();
                    return;
                }

                if (_DEF_VERSION.LIST_MASTER_CODE_REGISTER.Contains(this.txt_MasterCode.P_InputText.ToUpper()))
                {
                    BaseMessageForm form = new BaseMessageForm(
                        _DEF_LANG.GET_TEXT(_DEF_LANG.ID_G360_SURE_DELETE), 2);
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        String sLoginID = String.Empty;
                        bool bCurIDDel = false;

                        for (int i = this.dgv_Users.SelectedRows.Count - 1; i >= 0; i--)
                        {
                            sLoginID = this.dgv_Users.SelectedRows[i].Cells[0].Value.ToString();
                            if (sLoginID == AlcoMainForm.s_curLoginID)
                            {
                                bCurIDDel = true;
                                continue;
                            }
                            else
                            {
                                if (s_UserInfoDic.ContainsKey(sLoginID))
                                {
                                    s_UserInfoDic.Remove(sLoginID);
                                }
                                this.dgv_Users.Rows.Remove(this.dgv_Users.SelectedRows[i]);
                            }
                        }

                        UserInfoFile.F_SaveUserInfoFile(s_UserInfoDic);

                        if (bCurIDDel)  // 현재 사용자 ID 삭제 방지
                        {
                            BaseMessageForm f = new BaseMessageForm(
                                _DEF_LANG.GET_TEXT(_DEF_LANG.ID_G370_DELETED_DONE)
                                    + Environment.NewLine + "(" + _DEF_LANG.GET_TEXT(_DEF_LANG.ID_G390_NO_DELETE_LOGIN_ID) + ")");
                            f.ShowDialog();
                        }
                        else
                        {
                            BaseMessageForm f = new BaseMessageForm(
                                _DEF_LANG.GET_TEXT(_DEF_LANG.ID_G370_DELETED_DONE));
                            f.ShowDialog();
                        }
                    }
                }
                else
                {
                    BaseMessageForm form = new BaseMessageForm(_DEF_LANG.F_ERROR_VALUE(_DEF_LANG.ID_G030_MASTER_CODE));
                    form.ShowDialog();
                    this.txt_MasterCode.P_InputText = String.Empty;
                    this.txt_MasterCode.Focus();
                }
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("Menu_Register/Delete_MouseClick: " + ex.Message);
            }
        }

        private void M_btnSky_Cancel_MouseClick(object sender, MouseEventArgs e)
        {
            AlcoMainForm.s_instance.ShowLastPanel();
        }

        private void M_dgv_Users_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            try
            {
                if (e.ColumnIndex < 0 && e.RowIndex >= 0)
                {
                    e.Paint(e.ClipBounds, DataGridViewPaintParts.All);

                    Rectangle rect = e.CellBounds;
                    rect.Inflate(-2, -2);

                    TextRenderer.DrawText(e.Graphics, (e.RowIndex + 1).ToString(),
                        e.CellStyle.Font, rect, e.CellStyle.ForeColor,
                        TextFormatFlags.Right | TextFormatFlags.VerticalCenter);

                    e.Handled = true;
                }
            }
            catch
            {
            }
        }

        private void M_dgv_Users_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }

            this.F_FocusInputText(true);
            this.txt_UserName.P_InputText = this.dgv_Users.Rows[e.RowIndex].Cells[0].Value.ToString();
            this.txt_PW1.Focus();
        }

        #region ::좌표계산::

        private void Menu_Register_SizeChanged(object sender, EventArgs e)
        {
            if (this.Visible && this.Width > 480)
            {
                int nDesignWidth = 1000;
                int nDesignHeight = 480;

                int nResultWidth = this.Width * nDesignWidth / 1280;
                int nResultHeight = this.Height * nDesignHeight / 720;

                int nTmpTop = (this.Width - nResultWidth) / 2;
                int nTmpLeft = (this.Height - nResultHeight) / 2 - 20;

                this.dpn_register.Size = new Size(nResultWidth, nResultHeight);
                this.dpn_register.Location = new Point(nTmpTop, nTmpLeft);

                // 내부 Button 조정
                this.btnSky_Cancel.Top = this.btnSky_Delete.Top = this.btnSky_Save.Top = this.dpn_register.Bottom + 15;
            }
        }

        #endregion ::좌표계산::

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
            this.txt_UserName = new J12_LabelText_White_A();
            this.btnSky_Save = new A12_Button_Sky();
            this.btnSky_Cancel = new A12_Button_Sky();
            this.dpn_register = new DoubleBufferPanel();
            this.dgv_Users = new DataGridView();
            this.txt_MasterCode = new J12_LabelText_White_A();
            this.txt_PW2 = new J12_LabelText_White_A();
            this.txt_PW1 = new J12_LabelText_White_A();
            this.btnSky_Delete = new A12_Button_Sky();
            this.dpn_register.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Users)).BeginInit();
            this.SuspendLayout();
            // 
            // txt_UserName
            // 
            this.txt_UserName.BackColor = Color.Transparent;
            this.txt_UserName.Location = new Point(20, 30);
            this.txt_UserName.Name = "txt_UserName";
            this.txt_UserName.P_Enabled = true;
            this.txt_UserName.P_InputText = "";
            this.txt_UserName.Size = new Size(388, 44);
            this.txt_UserName.TabIndex = 0;
            // 
            // btnSky_Save
            // 
            this.btnSky_Save.Anchor = AnchorStyles.None;
            this.btnSky_Save.BackColor = Color.Transparent;
            this.btnSky_Save.Location = new Point(130, 459);
            this.btnSky_Save.Name = "btnSky_Save";
            this.btnSky_Save.P_Enabled = true;
            this.btnSky_Save.Size = new Size(200, 45);
            this.btnSky_Save.TabIndex = 7;
            this.btnSky_Save.MouseClick += new MouseEventHandler(this.M_btnSky_Save_MouseClick);
            // 
            // btnSky_Cancel
            // 
            this.btnSky_Cancel.Anchor = AnchorStyles.None;
            this.btnSky_Cancel.BackColor = Color.Transparent;
            this.btnSky_Cancel.Location = new Point(630, 459);
            this.btnSky_Cancel.Name = "BTNSky_Cancel";
            this.btnSky_Cancel.P_Enabled = true;
            this.btnSky_Cancel.Size = new Size(200, 45);
            this.btnSky_Cancel.TabIndex = 6;
            this.btnSky_Cancel.MouseClick += new MouseEventHandler(this.M_btnSky_Cancel_MouseClick);
            // 
            // dpn_register
            // 
            this.dpn_register.Anchor = AnchorStyles.None;
            this.dpn_register.BackColor = Color.Transparent;
            this.dpn_register.Controls.Add(this.dgv_Users);
            this.dpn_register.Controls.Add(this.txt_MasterCode);
            this.dpn_register.Controls.Add(this.txt_PW2);
            this.dpn_register.Controls.Add(this.txt_PW1);
            this.dpn_register.Controls.Add(this.txt_UserName);
            this.dpn_register.Location = new Point(95, 56);
            this.dpn_register.Name = "dpn_register";
            this.dpn_register.Size = new Size(770, 348);
            this.dpn_register.TabIndex = 8;
            // 
            // dgv_Users
            // 
            this.dgv_Users.AllowUserToAddRows = false;
            this.dgv_Users.AllowUserToDeleteRows = false;
            this.dgv_Users.AllowUserToResizeRows = false;
            this.dgv_Users.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgv_Users.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgv_Users.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgv_Users.Location = new Point(480, 30);
            this.dgv_Users.Name = "dgv_Users";
            this.dgv_Users.ReadOnly = true;
            this.dgv_Users.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgv_Users.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgv_Users.Size = new Size(242, 252);
            this.dgv_Users.TabIndex = 10;
            this.dgv_Users.CellMouseDoubleClick += new DataGridViewCellMouseEventHandler(this.M_dgv_Users_CellMouseDoubleClick);
            this.dgv_Users.CellPainting += new DataGridViewCellPaintingEventHandler(this.M_dgv_Users_CellPainting);
            // 
            // txt_MasterCode
            // 
            this.txt_MasterCode.BackColor = Color.Transparent;
            this.txt_MasterCode.Location = new Point(20, 270);
            this.txt_MasterCode.Name = "txt_MasterCode";
            this.txt_MasterCode.P_Enabled = true;
            this.txt_MasterCode.P_InputText = "";
            this.txt_MasterCode.Size = new Size(388, 44);
            this.txt_MasterCode.TabIndex = 3;
            // 
            // txt_PW2
            // 
            this.txt_PW2.BackColor = Color.Transparent;
            this.txt_PW2.Location = new Point(20, 190);
            this.txt_PW2.Name = "txt_PW2";
            this.txt_PW2.P_Enabled = true;
            this.txt_PW2.P_InputText = "";
            this.txt_PW2.Size = new Size(388, 44);
            this.txt_PW2.TabIndex = 2;
            // 
            // txt_PW1
            // 
            this.txt_PW1.BackColor = Color.Transparent;
            this.txt_PW1.Location = new Point(20, 110);
            this.txt_PW1.Name = "txt_PW1";
            this.txt_PW1.P_Enabled = true;
            this.txt_PW1.P_InputText = "";
            this.txt_PW1.Size = new Size(388, 44);
            this.txt_PW1.TabIndex = 1;
            // 
            // btnSky_Delete
            // 
            this.btnSky_Delete.Anchor = AnchorStyles.None;
            this.btnSky_Delete.BackColor = Color.Transparent;
            this.btnSky_Delete.Location = new Point(380, 459);
            this.btnSky_Delete.Name = "btnSky_Delete";
            this.btnSky_Delete.P_Enabled = true;
            this.btnSky_Delete.Size = new Size(200, 45);
            this.btnSky_Delete.TabIndex = 9;
            this.btnSky_Delete.MouseClick += new MouseEventHandler(this.M_btnSky_Delete_MouseClick);
            // 
            // Menu_Register
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackgroundImage = Resources.EmptyPanelWide;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.Controls.Add(this.btnSky_Delete);
            this.Controls.Add(this.dpn_register);
            this.Controls.Add(this.btnSky_Save);
            this.Controls.Add(this.btnSky_Cancel);
            this.DoubleBuffered = true;
            this.Name = "Menu_Register";
            this.Size = new Size(960, 540);
            this.SizeChanged += new EventHandler(this.Menu_Register_SizeChanged);
            this.dpn_register.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_Users)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
