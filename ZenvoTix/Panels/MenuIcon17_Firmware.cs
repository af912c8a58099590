/*
 * Provides the firmware panel: it shows the handset and control box serial numbers, lets the user
 * pick a .bin file, and starts or cancels an update. The constructor builds the designer controls,
 * publishes itself in s_self, then applies fonts, sizes and localized text. Start Update checks
 * the file, asks for confirmation, sets a SerialState flag and locks the controls through
 * F_EnableFirmwareButton. That method also unlocks them again. The enabled state of the Select
 * button is what Cancel reads to tell whether an update is running.
 */
using FenvoniaCommon;
using FenvoniaCommon.BaseControls;
using FenvoniaCommon.BaseForms;
using FenvoniaCommon.Utils;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
namespace ZenvoTix.Panels
{
    public partial class MenuIcon17_Firmware : UserControl
    {
        /// <summary>
        /// Holds the most recently constructed instance, so other code can reach this panel without
        /// a reference to it.
        /// </summary>
        internal static MenuIcon17_Firmware s_self;

        public MenuIcon17_Firmware()
        {
            InitializeComponent();

            // Assigned before UIChange, so s_self is already set while the rest of the
            // initialization runs.
            s_self = this;
            UIChange();
        }

        void UIChange()
        {
            btnSky_SelectBinFile.F_SetFont(_DEF_FONT.S11_B_BTN_SKY_SMALL);
            btnSky_StartUpdate.F_SetFont(_DEF_FONT.S11_B_BTN_SKY_SMALL);
            btnSky_Cancel.F_SetFont(_DEF_FONT.S11_B_BTN_SKY_SMALL);
            btnSky_AutoUpdate.F_SetFont(_DEF_FONT.S11_B_BTN_SKY_SMALL);
            lbl_Progress.TextAlign = ContentAlignment.MiddleCenter;
            lbl_Progress.F_SetFont(_DEF_FONT.S16_B_PROGRESS_LABEL);
            // Firmware
            lblText_HS_SN.F_SetSize(_DEF_SIZE.SIZE_TEXT_WHITE_FIRMWARE);
            lblText_CB_SN.F_SetSize(_DEF_SIZE.SIZE_TEXT_WHITE_FIRMWARE);
            lblText_binPath.F_SetSize(_DEF_SIZE.SIZE_TEXT_WHITE_BIN_PATH);

            lblText_HS_SN.F_SetNameWidth(320);
            lblText_CB_SN.F_SetNameWidth(320);
            lblText_binPath.F_SetNameWidth(200);
            lblText_binPath.P_InputTextAlign = HorizontalAlignment.Left;
            lblText_binPath.F_SetTextImageTypeC();

            lblText_HS_SN.m_bKeepNameEnabled = lblText_CB_SN.m_bKeepNameEnabled = true;
            // Both serial number inputs accept at most 8 characters.
            lblText_HS_SN.F_SetMaxLength(8);
            lblText_CB_SN.F_SetMaxLength(8);


            btnDark_Change.P_UseTextImage = true;

            F_ChangeLanguage_Firmware();

            m_progressRate.F_SetValue(100);
        }

        /// <summary>
        /// 다국어 뿌림
        /// </summary>
         internal void F_ChangeLanguage_Firmware()
        {
            // Firmware
            btnSky_SelectBinFile.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_W010_SELECT_BIN_FILE));
            btnSky_StartUpdate.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_W020_START_UPDATE));
            btnSky_Cancel.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_D320_CANCEL));
            btnSky_AutoUpdate.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_W030_AUTOMATIC_UPDATE));

            lbl_Progress.SetContent(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_W210_PROGRESS_RATE));
            lblText_HS_SN.F_SetName(_DEF_LANG.L_HANDSET_SERIAL_NUMBER);
            lblText_CB_SN.F_SetName(_DEF_LANG.L_CONTROL_BOX_SERIAL_NUMBER);
            lblText_binPath.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_W011_BIN_FILE_PATH));

            // The two leading line breaks push the caption down inside the 120x92 button, which
            // has P_UseTextImage switched on in UIChange.
            btnDark_Change.F_SetText(Environment.NewLine + Environment.NewLine + _DEF_LANG.GET_TEXT(_DEF_LANG.ID_W040_CHANGE));
        }
        internal void F_FocusInputText()
        {
            // When a serial connection is flagged, only the enabled fields are refreshed from the
            // device reads, trimmed; disabled fields keep their value. Focus then goes to the
            // handset field if it is enabled, otherwise to the control box field.
            if (_TEST_.P_CONNECTED_SERIAL)
            {
                if (lblText_HS_SN.P_Enabled)
                    lblText_HS_SN.P_InputText = SerialState.F_Read_TE_HS_ID(SerialState.s_Te_ID_t).Trim();
                if (lblText_CB_SN.P_Enabled)
                    lblText_CB_SN.P_InputText = SerialState.F_Read_TE_CB_ID(SerialState.s_Te_ID_t).Trim();
            }
            // 핸드셋 SN 입력이 가능하면 핸드셋 SN에 커서
            if (lblText_HS_SN.P_Enabled)
                lblText_HS_SN.F_FocusInputText();
            else
                lblText_CB_SN.F_FocusInputText();
        }
        /// <summary>
        /// Exactly one side stays editable: _isHS true enables the handset field and disables the
        /// control box field, and false does the reverse. A null argument throws on Trim and is
        /// only logged. A null _CB_SN leaves the handset text already assigned.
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
            catch(Exception _e)
            {
                _SYSTEM_LOG.F_ERROR("Menu_Firmware/F_DisplaySN: " + _e.Message);
            }
        }
        internal void F_ClaerFirmware()
        {
            // Undoes F_DisplaySN: both fields become empty and editable again.
            lblText_HS_SN.P_InputText = lblText_CB_SN.P_InputText = string.Empty;
            lblText_HS_SN.P_Enabled = lblText_CB_SN.P_Enabled = true;
        }
        private void M_btnDark_Change_MouseClick(object sender, MouseEventArgs e)
        {
            // Passes both serial fields to the pairing panel's static instance, so that panel must
            // already have been constructed.
            MenuIcon14_Pairing.s_self.F_CHANGE_SN(lblText_HS_SN, lblText_CB_SN);
        }

        private void Menu_Firmware_SizeChanged(object sender, EventArgs e)
        {
            // Example at Height 540: _p_imgHeight = 540*480/720 = 360, and newTop = (540-360)/2-20
            // = 70. That puts the handset field at 80, the control box field at 135, Change at 82,
            // the four buttons at 445 and the bin path at 385. Integer division truncates each
            // step.
            if (Visible && Width > 480)
            {
                int _remainWidth = 480;
                int _p_imgHeight = Height * _remainWidth / 720;
                int newTop = (Height - _p_imgHeight) / 2 - 20;

                lblText_HS_SN.Top = newTop + 10;
                lblText_CB_SN.Top = lblText_HS_SN.Top + 55;
                btnDark_Change.Top = lblText_HS_SN.Top + 2;

                btnSky_SelectBinFile.Top = btnSky_StartUpdate.Top = btnSky_Cancel.Top = btnSky_AutoUpdate.Top = newTop + _p_imgHeight + 15;
                lblText_binPath.Top = btnSky_SelectBinFile.Top - 60;
            }
        }



        private void M_btnSky_SelectBinFile_MouseClick(object sender, MouseEventArgs e)
        {
            F_OpenBinFile();
        }

        private bool F_OpenBinFile()
        {
            // The filter lists only .bin files. The method returns true only on OK, and a
            // cancelled dialog leaves the current path unchanged.
            OpenFileDialog _fileOpenDlg = new OpenFileDialog();
            _fileOpenDlg.Filter = "*.bin|*.bin";
            if (_fileOpenDlg.ShowDialog() != DialogResult.OK)
                return false;
            lblText_binPath.P_InputText = _fileOpenDlg.FileName;
            return true;
        }
        /// <summary>
        /// 바이너리 파일 전송을 시작함
        /// </summary>
        private void  M_btnSky_StartUpdate_MouseClick(object sender, MouseEventArgs e)
        {
            // With no path yet, the picker opens first, and cancelling it aborts the start.
            if (lblText_binPath.P_InputText == string.Empty)
                if (!F_OpenBinFile())
                    return;

            // A path to a missing file shows a message and puts focus back on the path field
            // instead of starting.
            if(!File.Exists(lblText_binPath.P_InputText))
            {
                using (BaseMessageForm _msg = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_W440_NOT_FOUND_BIN)))
                    _msg.ShowDialog();
                lblText_binPath.F_FocusInputText();
                return;
            }

            // The click does not send anything itself. On OK it only sets the SerialState
            // receive-start flag and locks the buttons and sub-menu icons. Any other dialog result
            // leaves everything as it was.
            using (BaseMessageForm _msg = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_W410_UPDATE_FIRMWARE) + Environment.NewLine + _DEF_LANG.GET_TEXT(_DEF_LANG.ID_W420_UPDATE_START), 2))
            {
                // 펌웨어 업데이트를 수행할 것 여부를 물어봄 (Y/N)
                if (_msg.ShowDialog() == DialogResult.OK)
                {
                    // 패킷 수신 시작 모드 설정
                    SerialState.s_fw_update_receive_start_mode_f = true;

                    // 상위 메뉴 비활성화
                    F_EnableFirmwareButton(false);
                }
            }
        }

        private void M_btnSky_Cancel_MouseClick(object sender, MouseEventArgs e)
        {
            // The Select button is enabled only while no update is locked in. In that case Cancel
            // switches to the diagnostic panel; otherwise it asks for confirmation and, on OK,
            // unlocks the controls.
            if(btnSky_SelectBinFile.P_Enabled)
                AlcoMainForm.s_instance.ShowPanelOnTop(EN_KEY_MENU._ICON_12_DIAGNOSTIC,true);
            else
            {
                // 패킷 송수신 중지 (Y/N)
                using (BaseMessageForm _msg = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_W430_CANCEL_UPDATE), 2))
                {
                    if (_msg.ShowDialog() == DialogResult.OK)
                        F_EnableFirmwareButton(true);
                } 
            }
        }

        private void M_btnSky_AutoUpdate_MouseClick(object sender, MouseEventArgs e)
        {
        }

        delegate void F_EnableFirmwareButton_CB(bool _enabled);
        /// <summary>
        /// A call from a non-UI thread is re-sent to the UI thread through Invoke, which blocks
        /// until done; the early return keeps the body from running twice. The three buttons and
        /// the sub-panel menu icons always change together.
        /// </summary>
        internal void F_EnableFirmwareButton(bool _enabled)
        {
            if (InvokeRequired)
            {
                Invoke(new F_EnableFirmwareButton_CB(F_EnableFirmwareButton), new object[] { _enabled });
                return;
            }


            btnSky_StartUpdate.P_Enabled = btnSky_AutoUpdate.P_Enabled = btnSky_SelectBinFile.P_Enabled = _enabled;
            // 서브 메뉴 비활성화
            SubPanelMenu.s_instance.ActivateMenuIconsAll(_enabled);
        }
    }
}
