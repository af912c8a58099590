/*
 * Shows connected-device details in one of two overlapping panel layouts and keeps the serial
 * number, firmware version and calibration date in statics. Each F_Display_* handler drops the
 * call while the control is hidden and re-enters itself on the UI thread through Invoke. It then
 * reads the SerialState structures, writes labels and in several cases passes the same values to
 * other menus or the log panel. The constructor stores the instance in s_self and runs
 * SetLanguage, which also rebuilds the part type, calibration date and test counts from the
 * current state. The static helpers turn a raw device value into a unit string or float, with or
 * without BBR.
 */
using System;
using System.Windows.Forms;
using FenvoniaCommon;
using FenvoniaCommon.BaseControls;
using FenvoniaCommon.FileHelpers;
using FenvoniaCommon.Utils;

namespace ZenvoTix.Panels
{
        /// <summary>
        /// Device information panel with two layouts: M_dPn_Info1_Login shows type, part type,
        /// HS/CB serials, software, firmware and last service time; M_dPn_Info2_NoLogin shows
        /// software, firmware, serial, calibration date, test counts, unit and alarm limit.
        /// SubPanelMenu.P_bUseLoginRegister_50U picks which layout is shown.
        /// </summary>
        public class BasicInfoPanel : UserControl
        {
                #region 전역변수
                // LOGIN 버전의 기본 정보
                internal static BasicInfoPanel s_self = null;

                /// <summary>
                /// Default until Info1 arrives. F_ClaerInfo resets to this same date, so keep the
                /// two in step.
                /// </summary>
                internal static DateTime s_sCalDate = new DateTime(2000, 1, 1);
                /// <summary>
                /// Holds whichever serial was written last: the HS or CB serial from
                /// F_Display_TE_ID_PART_SN, or the ASCII Info1 serial from
                /// F_Display_Config_DeviceInfo. F_ClaerInfo empties it.
                /// </summary>
                internal static string s_sSerialNumber = "";
                /// <summary>
                /// Written in two formats: decimal "01.05" by F_Display_TE_INFO_FW_VER, and ASCII
                /// text plus two hex digits by F_Display_Config_DeviceInfo. Its form depends on
                /// which handler ran last.
                /// </summary>
                internal static string s_sFirmwareVersion = "";

                /// <summary>
                /// Argument 1 refreshes Info1 fields, 2 refreshes Info2 fields, 3 refreshes both.
                /// </summary>
                private delegate void CB_Display_DeviceInfo_Config(byte _nInfo_info1_info2_all3);
                #endregion
                #region 알코파인 프로 단위
        /// <summary>
        /// Each suffix starts with a space so it can be appended straight after a number, e.g.
        /// "0.12" + " ‰".
        /// </summary>
        private const string _S_UNIT_00_BAC = " %BAC";
        private const string _S_UNIT_01_PROMILE = " ‰";
        private const string _S_UNIT_02_UG_L = " ug/L";
        private const string _S_UNIT_03_MG_L = " mg/L";
        private const string _S_UNIT_04_MG_100ML = " mg/100mL";
        private const string _S_UNIT_05_G_210L = " g/210L";

        /// <summary>
        /// These codes key S_DIC_UNIT_50AD and select the branch in every formatting helper below.
        /// Measurement_Unit is compared against them.
        /// </summary>
        internal const byte N_UNIT_00_BAC = 0;
        internal const byte N_UNIT_01_PROMILE = 1;
        internal const byte N_UNIT_02_UG_L = 2;
        internal const byte N_UNIT_03_MG_L = 3;
        internal const byte N_UNIT_04_MG_100ML = 4;
        internal const byte N_UNIT_05_G_210L = 5;

        /// <summary>
        /// Not read in this file.
        /// </summary>
        internal const byte N_VALUE_TO_INDEX_100 = 100;


        /// <summary>
        /// Maps the device's unit byte (0 to 5) to the suffix shown in M_lbl27_MeasureUnit. A byte
        /// outside these keys leaves the unit label and the log panel's unit unchanged.
        /// </summary>
        internal static readonly System.Collections.Generic.Dictionary<byte, string> S_DIC_UNIT_50AD = new System.Collections.Generic.Dictionary<byte, string>()
        {
            { N_UNIT_00_BAC, _S_UNIT_00_BAC }, { N_UNIT_01_PROMILE, _S_UNIT_01_PROMILE}, { N_UNIT_02_UG_L, _S_UNIT_02_UG_L},
            { N_UNIT_03_MG_L, _S_UNIT_03_MG_L }, { N_UNIT_04_MG_100ML, _S_UNIT_04_MG_100ML}, { N_UNIT_05_G_210L, _S_UNIT_05_G_210L}
        };
        #endregion

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Shows either the localized device caption or the name passed to SetUserIdOrDeviceName.
        /// SizeChanged rescales it.
        /// </summary>
        private R11_PictureLabel_ID picLbl_UserID;
        private M11_NamedLabel_Sky M_lbl11_Info;
        private DoubleBufferPanel M_dPn_Info1_Login;
        private M10_NamedLabel_Base M_lbl16_Software;
        private M10_NamedLabel_Base M_lbl18_LatestTime;
        private M10_NamedLabel_Base M_lbl17_Firmware;
        private M10_NamedLabel_Base M_lbl12_Type;
        private M10_NamedLabel_Base M_lbl13_PartType;
        private M10_NamedLabel_Base M_lbl14_HS_ID;
        private M10_NamedLabel_Base M_lbl15_CB_ID;
        private DoubleBufferPanel M_dPn_Info2_NoLogin;
        private M10_NamedLabel_Base M_lbl28_AlarmLimit;
        private M10_NamedLabel_Base M_lbl27_MeasureUnit;
        private M10_NamedLabel_Base M_lbl26_TotalNum;
        private M10_NamedLabel_Base M_lbl25_CalibrationDate;
        private M10_NamedLabel_Base M_lbl24_SerialNumber;
        private M10_NamedLabel_Base M_lbl23_Firmware;
        private M10_NamedLabel_Base M_lbl22_Software;
        private M11_NamedLabel_Sky M_lbl21_Info;

        // 생성자 :
        public BasicInfoPanel()
        {
            // Creates every label used below, so it has to run before SetLanguage and the
            // SetContent calls.
            InitializeComponent();
            // Must run before anything calls through s_self. The software version is read locally,
            // so it is filled once here rather than on device notifications.
            s_self = this;
            // Besides setting titles, this hides the alarm limit and writes the default 2000-01-01
            // calibration date in the language format.
            SetLanguage();

            // Read once from the PC application. Both layouts get the same text because only one
            // of them is visible at a time.
            string strVer = Utils.AppVersionHelper.GetPcSoftwareVersion();
            M_lbl16_Software.SetContent(strVer);
            M_lbl22_Software.SetContent(strVer);
        }

        /// <summary>
        /// Applies the current language to every title and to both Info captions, then redraws the
        /// values whose text depends on language or shared state. It can be called again after a
        /// language change. Each call also resets the part type to _DEF_VERSION.PART_TYPE and
        /// redraws the stored s_sCalDate in the language format.
        /// </summary>
        internal void SetLanguage()
        {
            // Each layout carries its own caption, so both are set whichever one is visible.
            M_lbl11_Info.SetContent(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_J020_INFORMATION));
            M_lbl21_Info.SetContent(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_J020_INFORMATION));
            M_lbl12_Type.SetTitle(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_H030_DEVICE_TYPE));
            M_lbl13_PartType.SetTitle(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_J070_PART_TYPE));
            M_lbl15_CB_ID.SetTitle(_DEF_LANG.L_CB_SN);
            M_lbl14_HS_ID.SetTitle(_DEF_LANG.L_HS_SN);
            M_lbl16_Software.SetTitle(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_J040_PC_SOFTWARE_VERSION));
            M_lbl17_Firmware.SetTitle(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_J050_DEVICE_FIRMWARE_VERSION));
            M_lbl18_LatestTime.SetTitle(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_J060_LATEST_TIME_CHECK));
            M_lbl22_Software.SetTitle(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_J040_PC_SOFTWARE_VERSION));
            M_lbl23_Firmware.SetTitle(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_J050_DEVICE_FIRMWARE_VERSION));
            M_lbl24_SerialNumber.SetTitle(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_J051_SERIAL_NUMBER));
            M_lbl25_CalibrationDate.SetTitle(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_J090_CALIBRATION_DATE));
            M_lbl26_TotalNum.SetTitle(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_J100_TOTAL_NUMBER_OF_TEST_PERFORMED));
            M_lbl27_MeasureUnit.SetTitle(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_J110_MEASUREMENT_UNIT));
            M_lbl28_AlarmLimit.SetTitle(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_J120_ALARM_LIMIT));
            // The alarm limit stays hidden every time the language is applied, even if
            // F_SetInfoVisible(true) showed it before.
            M_lbl28_AlarmLimit.Visible = false;
            // Uses the language date format here, while the Info1 handler always writes
            // yyyy-MM-dd, so the label's format depends on which ran last.
            M_lbl25_CalibrationDate.SetContent(s_sCalDate.ToString(_DEF_VERSION.F_GetLangFormat_DATE(), _DEF_LANG.CULTURE_EN));
            // This overwrites any part type that F_Display_TE_ID_PART_SN took from the device,
            // until the next ID notification writes it again.
            F_SET_PART_1_2_Information();

            // When a device type is selected, the name set by SetUserIdOrDeviceName stays on the
            // picture label.
            if (SubPanelMenu.P_bSelectedDeviceType == false)
                picLbl_UserID.P_Name = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_J010_DEVICE);

            // Counts are rebuilt only when a mouthpiece count above zero has been received.
            // Otherwise the label keeps its current text after a language change.
            if (M_lbl26_TotalNum.Visible && SerialState.s_Te_AD_Device_Info2_t.Total_Num_Test_Mouthpiece > 0)
            {
                string mp = SerialState.s_Te_AD_Device_Info2_t.Total_Num_Test_Mouthpiece.ToString();
                string fn = SerialState.s_Te_AD_Device_Info2_t.Total_Num_Test_Funnel.ToString();
                // Polish gets its own short labels; every other language gets the English ones.
                string strMp = (LanguageFile.s_currentLanguageCode == "pl") ? "UST" : "M.P.";
                string strFn = (LanguageFile.s_currentLanguageCode == "pl") ? "LEJ" : "FUNNEL";
                // Example: mouthpiece 12 and funnel 3 give "M.P. (12), FUNNEL (3)", or "UST (12),
                // LEJ (3)" in Polish.
                M_lbl26_TotalNum.SetContent(strMp + " (" + mp + "), " + strFn + " (" + fn + ")");
            }
        }

        /// <summary>
        /// Called from SetLanguage. It shows the build's part type until F_Display_TE_ID_PART_SN
        /// writes the device's Part_type_f.
        /// </summary>
        internal void F_SET_PART_1_2_Information()
        {
            M_lbl13_PartType.SetContent(_DEF_VERSION.PART_TYPE.ToString());
        }

        /// <summary>
        /// Wired to Load in InitializeComponent, so it runs once before the control is first shown.
        /// </summary>
        private void Ctrl_Information_Load(object sender, EventArgs e)
        {
            // Device labels start hidden until data arrives. The panel choice does not depend on
            // the argument.
            F_SetInfoVisible(false);
        }

        // 사용자 ID 또는 기기 표시 -> QuickTest 설정 시 선택한 단위 기기 표시
        internal void SetUserIdOrDeviceName(string _id = "")
        {
            // An empty id means "no device type selected" and restores the localized default
            // caption.
            if (_id == "")
            {
                SubPanelMenu.P_bSelectedDeviceType = false;
                picLbl_UserID.P_Name = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_J010_DEVICE);
            }
            else
            {
                // With the flag true, later SetLanguage calls leave this name in place.
                SubPanelMenu.P_bSelectedDeviceType = true;
                picLbl_UserID.P_Name = _id;
            }
        }

        /// <summary>
        /// Panel visibility is set only here and in the designer. If the login setting changes
        /// later, the right panel appears only after another call.
        /// </summary>
        internal void F_SetInfoVisible(bool _bVisible)
        {
            M_dPn_Info1_Login.Visible = 
                SubPanelMenu.P_bUseLoginRegister_50U;
            M_dPn_Info2_NoLogin.Visible = !SubPanelMenu.P_bUseLoginRegister_50U;
            // The argument controls only the labels; which panel is visible depends on the login
            // setting alone.
            M_lbl12_Type.Visible = M_lbl13_PartType.Visible = M_lbl15_CB_ID.Visible = M_lbl14_HS_ID.Visible = 
            M_lbl17_Firmware.Visible = M_lbl18_LatestTime.Visible = _bVisible;

            // Passing true also shows the alarm limit, but the next SetLanguage hides it again.
            M_lbl27_MeasureUnit.Visible = M_lbl28_AlarmLimit.Visible =
            M_lbl23_Firmware.Visible = M_lbl24_SerialNumber.Visible = M_lbl25_CalibrationDate.Visible = M_lbl26_TotalNum.Visible = _bVisible;
            // Refresh repaints at once instead of waiting for the next paint message. The Visible
            // flag of M_lbl26_TotalNum set above decides whether SetLanguage rebuilds the counts.
            Refresh();
        }

        // L     1320U-02010201(Firmware Ver.): 펌웨어 버전 표기
        private delegate void F_Display_TE_INFO_FW_VER_CB();
        /// <summary>
        /// Builds the firmware string from s_Te_Info_t and stores it in s_sFirmwareVersion and in
        /// the firmware label of both layouts. Unlike the other handlers, it has no try block.
        /// </summary>
        internal void F_Display_TE_INFO_FW_VER()
        {
            // Notifications that arrive while the panel is hidden are dropped, not queued. The
            // labels show the new values only after the next notification.
            if (!this.Visible)
                return;

            // Device notifications can arrive on a non-UI thread. Invoke re-enters this method on
            // the UI thread and blocks until it finishes.
            if (this.InvokeRequired)
            {
                this.Invoke(new F_Display_TE_INFO_FW_VER_CB(F_Display_TE_INFO_FW_VER));
            }
            else
            {
                // L     2900C Notify Information 의 Info2 펌웨어 버전 ID추가(Info1, Info2 구분)
                s_sFirmwareVersion = SerialState.s_Te_Info_t.FW_Ver_1.ToString("00") + "." + SerialState.s_Te_Info_t.FW_Ver_2.ToString("00");
                // Two-digit decimal parts, e.g. FW_Ver_1 = 1 and FW_Ver_2 = 5 give "01.05".
                M_lbl17_Firmware.SetContent(s_sFirmwareVersion);
                // Writing both layouts means the version is shown whichever panel the login
                // setting chose.
                M_lbl23_Firmware.SetContent(s_sFirmwareVersion);
            }
        }

        // L     1420E-03010301(Service Reset) : 최근 점검 시간 업데이트
        internal void F_Display_TE_SERVICE()
        {
            // Fetches the service start date and shows it here and in the calibration menu.
            if (!this.Visible)
                return;

            if (this.InvokeRequired)
            {
                // F_Display_TE_SERVICE_CB is declared further down the class. C# allows a nested
                // delegate to be used before its declaration.
                this.Invoke(new F_Display_TE_SERVICE_CB(F_Display_TE_SERVICE));
            }
            else
            {
                try
                {
                    // The calibration menu gets the same value, so both screens show one service
                    // time. An exception is only logged and leaves both unchanged.
                    var ServiceDate = _ALCO_FX.F_GetServiceStartDate();
                    M_lbl18_LatestTime.SetContent(ServiceDate);

                    // 보정 메뉴의 서비스 시간 표시
                    MenuIcon13_Calibration.s_self.F_DisplayServiceTime(ServiceDate);
                }
                catch (Exception ex)
                {
                    // Any exception, from the date lookup or from the calibration menu call, ends
                    // here after logging. If the menu call throws, this panel's label has already
                    // been updated.
                    _SYSTEM_LOG.F_ERROR("Ctrl_Information/F_Display_TE_SERVICE: " + ex.Message);
                }
            }
        }

        // L     1420E-03010604(Serial Number Information) : 전체 패킷 조회
        // F 1330E-03010603(Device enumeration) : Prot Type으로 저장된 변수
        // F                        CB ID(Serial Number)
        // F                        Heated System ID(Serial Number)
        private delegate void F_Display_TE_ID_PART_SN_CB();
        /// <summary>
        /// Shows the part type, both serials and the device type, and picks one serial for the
        /// Info2 layout. It then passes the serials to the diagnostic, pairing and firmware menus
        /// in that order. Because the labels are written first, an exception in a menu call leaves
        /// them updated but skips the menus after it.
        /// </summary>
        internal void F_Display_TE_ID_PART_SN()
        {
            if (!this.Visible)
                return;

            if (this.InvokeRequired)
            {
                this.Invoke(new F_Display_TE_ID_PART_SN_CB(F_Display_TE_ID_PART_SN));
            }
            else
            {
                try
                {
                    // Replaces the build part type that SetLanguage wrote.
                    M_lbl13_PartType.SetContent((SerialState.s_Te_ID_t.Part_type_f).ToString());

                    // L     16300-03010604(Clean-Box 제어 모드) : Serial Number에 대한 문자 변환 (UTF-8 형태)
                    string HS_ID = SerialState.F_Read_TE_HS_ID(SerialState.s_Te_ID_t);
                    // Both serials are always shown in the Info1 layout, whatever whoami says.
                    string CB_ID =  SerialState.F_Read_TE_CB_ID(SerialState.s_Te_ID_t);

                    M_lbl14_HS_ID.SetContent(HS_ID);
                    M_lbl15_CB_ID.SetContent(CB_ID);

                    // Defaults to HS, so a whoami other than 1 or 2 is treated as HS and leaves
                    // the type label unchanged.
                    bool bHS = true;
                    {
                        if (SerialState.s_Te_ID_t.whoami == 2)
                        {
                            M_lbl12_Type.SetContent(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_D622_HS));
                        }
                        else if (SerialState.s_Te_ID_t.whoami == 1)
                        {
                            bHS = false;
                            M_lbl12_Type.SetContent(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_D632_CB));
                        }
                    }

                    // The CB serial is used only when the device reports whoami 1 and the HS
                    // serial is empty. If both are empty, the serial label keeps its previous
                    // text.
                    if (bHS || HS_ID != string.Empty)
                    {
                        // Traces: whoami 2 with an empty HS serial still takes this branch and
                        // clears the serial label. Whoami 1 with an empty HS serial and CB "A1"
                        // takes the next branch and shows "A1".
                        BasicInfoPanel.s_sSerialNumber = HS_ID;
                        M_lbl24_SerialNumber.SetContent(HS_ID);
                    }
                    else if (CB_ID != string.Empty)
                    {
                        BasicInfoPanel.s_sSerialNumber = CB_ID;
                        M_lbl24_SerialNumber.SetContent(CB_ID);
                    }

                    // L     1420E-03020703(Send Serial Number) : 메뉴의 ID 표시 수정
                    MenuIcon12_Diagnostic.s_self.F_DisplaySN(HS_ID, CB_ID);

                    // L     17200E-05010203(Device Serial Number 요청) : (bHS == true, HS, bHS == false, CB)
                    MenuIcon14_Pairing.s_self.F_DisplaySN(HS_ID, CB_ID, bHS);
                    // L     16000-09020202(Check Firmware History) : (bHS == true, HS, bHS == false, CB)
                    MenuIcon17_Firmware.s_self.F_DisplaySN(HS_ID, CB_ID, bHS);
                }
                catch (Exception ex)
                {
                    // The prefix names the control and the handler, so this log line can be told
                    // apart from the other handlers' logs.
                    _SYSTEM_LOG.F_ERROR("Ctrl_Information/F_Display_TE_ID: " + ex.Message);
                }
            }
        }

        private delegate void F_Display_TE_SERVICE_CB();

        /// <summary>
        /// Applies Info1 (serial, calibration date), Info2 (firmware, counts, unit, alarm limit) or
        /// both, depending on the byte. Any value other than 1, 2 or 3 changes nothing.
        /// </summary>
        internal void F_Display_Config_DeviceInfo(byte _nInfo_info1_info2_all3)
        {
            if (!this.Visible)
                return;

            if (this.InvokeRequired)
            {
                // The byte travels as Invoke's argument, so the UI-thread call takes the same
                // branches.
                this.Invoke(new CB_Display_DeviceInfo_Config(F_Display_Config_DeviceInfo), _nInfo_info1_info2_all3);
            }
            else
            {
                try
                {
                    // L     16400-03010304(Device Infomation(#1))
                    if (_nInfo_info1_info2_all3 == 1 || _nInfo_info1_info2_all3 == 3)
                    {
                        // Without a serial array the previous serial stays, but the calibration
                        // date is still rebuilt.
                        if (SerialState.s_Te_AD_Device_Info1_t.Serial_Number != null)
                        {
                            // Encoding.ASCII turns bytes above 127 into '?' and keeps zero bytes
                            // as characters, so the string is as long as the array.
                            s_sSerialNumber = System.Text.Encoding.ASCII.GetString(SerialState.s_Te_AD_Device_Info1_t.Serial_Number);
                            // Only the Info2 serial label changes. The HS and CB labels of Info1
                            // are left alone.
                            M_lbl24_SerialNumber.SetContent(s_sSerialNumber);
                        }

                        // The year byte is an offset from 2000, e.g. 24 gives 2024. An invalid
                        // month or day throws, and the date is then shown blank.
                        try
                        {
                            // Example: year 24, month 3 and day 15 give 2024-03-15. With month 0
                            // the assignment never happens, so s_sCalDate keeps its earlier date
                            // and a later SetLanguage shows that date again.
                            s_sCalDate = new DateTime(2000 + SerialState.s_Te_AD_Device_Info1_t.CAL_Date_Year, SerialState.s_Te_AD_Device_Info1_t.CAL_Date_Month, SerialState.s_Te_AD_Device_Info1_t.CAL_Date_Day);
                            M_lbl25_CalibrationDate.SetContent(s_sCalDate.ToString("yyyy-MM-dd", _DEF_LANG.CULTURE_EN));
                        }
                        catch (ArgumentOutOfRangeException)
                        {
                            // Only this exception is caught here. Any other one goes to the outer
                            // catch, which also skips the Info2 part when the argument is 3.
                            M_lbl25_CalibrationDate.SetContent(string.Empty);
                        }
                    }

                    // L     16500-03010305(Device Infomation(#2))
                    if ((_nInfo_info1_info2_all3 == 2) || (_nInfo_info1_info2_all3 == 3))
                    {
                        // The first part is ASCII text from the device and the second is two hex
                        // digits, e.g. 0x0A gives "0A". This differs from the decimal format in
                        // F_Display_TE_INFO_FW_VER.
                        s_sFirmwareVersion = System.Text.Encoding.ASCII.GetString(SerialState.s_Te_AD_Device_Info2_t.FW_Ver_1) + "." + SerialState.s_Te_AD_Device_Info2_t.FW_Ver_2.ToString("X2");
                        // Encoding.GetString throws on a null FW_Ver_1. The outer catch logs it
                        // before the counts, unit or alarm limit are written.
                        M_lbl23_Firmware.SetContent(s_sFirmwareVersion);
                        //L     2900C Notify Info. 의 Info2 펌웨어 버전 ID와 통일

                        string mp = SerialState.s_Te_AD_Device_Info2_t.Total_Num_Test_Mouthpiece.ToString();
                        // Unlike SetLanguage, this rebuild has no above-zero check, so zero counts
                        // show as "M.P. (0), FUNNEL (0)".
                        string fn = SerialState.s_Te_AD_Device_Info2_t.Total_Num_Test_Funnel.ToString();
                        string strMp = (LanguageFile.s_currentLanguageCode == "pl") ? "UST" : "M.P.";
                        string strFn = (LanguageFile.s_currentLanguageCode == "pl") ? "LEJ" : "FUNNEL";
                        M_lbl26_TotalNum.SetContent(strMp + " (" + mp + "), " + strFn + " (" + fn + ")");

                        // Unit and BBR are passed to the log panel only for a known unit; the
                        // alarm limit below is still formatted either way.
                        if (S_DIC_UNIT_50AD.ContainsKey(SerialState.s_Te_AD_Device_Info2_t.Measurement_Unit) == true)
                        {
                            M_lbl27_MeasureUnit.SetContent(S_DIC_UNIT_50AD[SerialState.s_Te_AD_Device_Info2_t.Measurement_Unit]);
                            // 측정 단위 세팅 -> 보정 Log 창에 단위 표시 관련 (0: %BAC, 1: ‰, 2: ug/L, 3: mg/L, 4: mg/100mL, 5: g/210L)
                            AlcoMainForm.s_instance.UC_TestLogsDisplayPanel.SetMeasurementUnit(SerialState.s_Te_AD_Device_Info2_t.Measurement_Unit);
                            // 측정 BBR 세팅 -> 검사 또는 보정 수행 후 결과 창에 노출 시 단위 환산 문구 표시 흐름 처리 진행
                            AlcoMainForm.s_instance.UC_TestLogsDisplayPanel.SetBBR(SerialState.s_Te_AD_Device_Info2_t.BBR);
                        }

                        // With bShowOff true, a zero limit shows "Off". An unknown unit gives an
                        // empty string.
                        string strAlarmLimit = F_GET_VALUE_PER_UNIT(SerialState.s_Te_AD_Device_Info2_t.Measurement_Unit, (UInt16)SerialState.s_Te_AD_Device_Info2_t.Alarm_Limit, (UInt16)SerialState.s_Te_AD_Device_Info2_t.BBR, true);

                        // Example: unit 3 (mg/L), Alarm_Limit 50 and BBR 2080 give bbr 2100. Then
                        // 5000 / 2100 = 2.381, times 10 and divided by 1000 gives 0.0238, shown as
                        // "0.02 mg/L".
                        M_lbl28_AlarmLimit.SetContent(strAlarmLimit);
                    }
                }
                catch (Exception e)
                {
                    // Labels written before the exception keep their new text. The rest keep their
                    // old text.
                    _SYSTEM_LOG.F_ERROR("Ctrl_Information/F_Display_ConfigInfo: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Formats a raw value without BBR. Each branch drops the last digit by integer division
        /// before scaling: 123 gives "0.12 ‰", "12.0 mg/100mL", "0.012 %BAC". In mg/L, 101/20 = 5,
        /// then *10/1000 gives "0.05 mg/L". In ug/L, 101/2 gives "50 ug/L". Unit 5 and unknown
        /// units return "".
        /// </summary>
        internal static string F_GET_VALUE_PER_UNIT(byte _nUnit, UInt16 _nValue, bool _bShowOff)
        {
            // sText stays "" for unit 5 and for any code above 5, and that is what is returned.
            string sText = "";

            try
            {
                // The zero test runs before any unit test, so a zero value with _bShowOff gives
                // "Off" even for an unknown unit.
                if (_bShowOff && _nValue == 0)
                    return "Off";

                // The UInt16 operand is promoted to int, so each "/ n" is integer division that
                // drops the remainder before the float step.
                if (_nUnit == N_UNIT_02_UG_L)
                    sText = ((_nValue) / 2).ToString() + _S_UNIT_02_UG_L;

                else if (_nUnit == N_UNIT_03_MG_L)
                    sText = (((_nValue) / 20) * 10 / 1000.0f).ToString("0.00") + _S_UNIT_03_MG_L;

                else if (_nUnit == N_UNIT_01_PROMILE)
                    sText = (((_nValue) / 10) * 10 / 1000.0f).ToString("0.00") + _S_UNIT_01_PROMILE;

                else if (_nUnit == N_UNIT_04_MG_100ML)
                    sText = (((_nValue) / 10) * 10 / 10.0f).ToString("0.0") + _S_UNIT_04_MG_100ML;

                else if (_nUnit == N_UNIT_00_BAC)
                    sText = (((_nValue) / 10) * 10 / 10000.0f).ToString("0.000") + _S_UNIT_00_BAC;
            }
            catch (Exception e)
            {
                _SYSTEM_LOG.F_ERROR("Ctrl_Information/GET_ALARM_LIMIT: " + e.Message);
            }

            return sText;
        }

        /// <summary>
        /// Turns a value into a density number using the ToString rounding of
        /// F_GET_DENSITY_PER_UNIT. Parsing back with the current culture matches the ToString call
        /// above it.
        /// </summary>
        internal static float F_GET_FLOAT_DENSITY_PER_UNIT(byte _nUnit, UInt16 _nValue, UInt16 _bbr)
        {
            // Every BBR formula adds 20 to the device value. The UInt16 cast wraps sums above
            // 65535, so inputs over 65515 become small.
            UInt16 bbr = (UInt16)(_bbr + 20);

            // Examples with value 248 and _bbr 2080 (bbr 2100): ug/L gives 248 / 210 = 1.18,
            // returned as 1; mg/L gives 248 / 2100 = 0.118, returned as 0.12; ‰ gives 0.248,
            // returned as 0.25; mg/100mL gives 24.8, returned as 25; %BAC and g/210L give 0.0248,
            // returned as 0.02. Only the two BBR units use bbr.
            if (_nUnit == N_UNIT_02_UG_L)
                return float.Parse((_nValue / (bbr / 10.0f)).ToString("0"));
            else if (_nUnit == N_UNIT_03_MG_L)
                return float.Parse((_nValue / (float)(bbr)).ToString("0.00"));
            else if (_nUnit == N_UNIT_01_PROMILE)
                return float.Parse((_nValue / 1000.0f).ToString("0.00"));
            else if (_nUnit == N_UNIT_04_MG_100ML)
                return float.Parse((_nValue / (10.0f)).ToString("0"));
            else if (_nUnit == N_UNIT_00_BAC)
                return float.Parse((_nValue / 10000.0f).ToString("0.00"));
            else if (_nUnit == N_UNIT_05_G_210L)
                return float.Parse((_nValue / 10000.0f).ToString("0.00"));

            // An unknown unit returns 0, the same as a genuine zero result.
            return 0.0f;
        }

        /// <summary>
        /// Float form of the four-argument F_GET_VALUE_PER_UNIT. It uses the same formulas, rounds
        /// them through ToString and parses them back, without the unit suffix or "Off".
        /// </summary>
        internal static float F_GET_FLOAT_VALUE_PER_UNIT(byte _nUnit, UInt16 _nValue, UInt16 _bbr)
        {
            // Zero returns early, so zero never reaches any divide-by-BBR path.
            if (_nValue == 0) return 0.0f;

            // Only the ug/L and mg/L branches use bbr. For the other units, value * 100 / 10 * 10
            // equals value * 100, because value * 100 is always a multiple of 10; e.g. 5 in ‰
            // gives 500 / 1000 = 0.50.
            UInt16 bbr = (UInt16)(_bbr + 20);

            // Example: value 1 and _bbr 2080 give (10000 + 2100) / 10 = 1210, times 10 = 12100,
            // divided by 210 = 57.6, returned as 58. Even 65535 * 10000 + 65535 fits in int, so
            // this numerator does not overflow.
            if (_nUnit == N_UNIT_02_UG_L)
                return float.Parse(((_nValue * 10000 + bbr) / 10 * 10.0f / (bbr / 10.0f)).ToString("0"));
            else if (_nUnit == N_UNIT_03_MG_L)
                return float.Parse((((float)(_nValue * 100) / (float)(bbr)) * 10.0f / 1000.0f).ToString("0.00"));
            else if (_nUnit == N_UNIT_01_PROMILE)
                return float.Parse((_nValue * 100 / 10 * 10 / 1000.0f).ToString("0.00"));
            else if (_nUnit == N_UNIT_04_MG_100ML)
                return float.Parse((_nValue * 100 / 10 * 10 / 10.0f).ToString("0"));
            else if (_nUnit == N_UNIT_00_BAC)
                return float.Parse((_nValue * 100 / 10 * 10 / 10000.0f).ToString("0.00"));
            else if (_nUnit == N_UNIT_05_G_210L)
                return float.Parse((_nValue * 100 / 10 * 10 / 10000.0f).ToString("0.00"));

            // Unit codes above 5 return 0, the same as a zero value.
            return 0.0f;
        }

        /// <summary>
        /// The inverse direction of the 4-argument F_GET_VALUE_PER_UNIT. Example: 248 ug/L with bbr
        /// 2100 gives 248/210 = 1.18, shown "1 ug/L". With bShowOff, zero returns "0", not "Off".
        /// </summary>
        internal static string F_GET_DENSITY_PER_UNIT(byte _nUnit, UInt16 _nValue, UInt16 _bbr, bool _bShowOff = false)
        {
            // Returned unchanged as "" for unit codes above 5.
            string sText = "";
            // E.g. _bbr 2080 becomes 2100, so ug/L divides by 210 and mg/L by 2100.
            UInt16 bbr = (UInt16)(_bbr + 20 );
            try
            {
                // With _bShowOff, a zero value returns "0" without a suffix. Without it, zero is
                // formatted normally, e.g. "0 ug/L".
                if (_bShowOff && _nValue == 0)
                    return "0";

                // These are the F_GET_FLOAT_DENSITY_PER_UNIT formulas with a unit suffix added,
                // but without the parse back to float.
                if (_nUnit == N_UNIT_02_UG_L)
                    sText = ((_nValue) / (bbr / 10.0f)).ToString("0") + _S_UNIT_02_UG_L;
                else if (_nUnit == N_UNIT_03_MG_L)
                    sText = (((_nValue)) / (float)(bbr)).ToString("0.00") + _S_UNIT_03_MG_L;
                else if (_nUnit == N_UNIT_01_PROMILE)
                    sText = (((_nValue)) / 1000.0f).ToString("0.00") + _S_UNIT_01_PROMILE;
                else if (_nUnit == N_UNIT_04_MG_100ML)
                    sText = (((_nValue) / 10.0f)).ToString("0") + _S_UNIT_04_MG_100ML;
                else if (_nUnit == N_UNIT_00_BAC)
                    sText = (((_nValue) / 10000.0f)).ToString("0.00") + _S_UNIT_00_BAC;
                else if (_nUnit == N_UNIT_05_G_210L)
                    sText = (((_nValue) / 10000.0f)).ToString("0.00") + _S_UNIT_05_G_210L;
            }
            catch (Exception e)
            {
                // All three string helpers log under the same tag, so the log line does not tell
                // which helper failed.
                _SYSTEM_LOG.F_ERROR("Ctrl_Information/GET_ALARM_LIMIT: " + e.Message);
            }

            return sText;
        }

        /// <summary>
        /// The string form of F_GET_FLOAT_VALUE_PER_UNIT with the same formulas, plus a unit
        /// suffix. Zero with bShowOff gives "Off". An unknown unit gives "".
        /// </summary>
        internal static string F_GET_VALUE_PER_UNIT(byte _nUnit, UInt16 _nValue, UInt16 _bbr, bool _bShowOff)
        {
            string sText = "";
            // Only the ug/L and mg/L branches below read bbr.
            UInt16 bbr = (UInt16)(_bbr + 20);
            try
            {
                // As in the three-argument overload, the zero test comes first, so an unknown unit
                // with zero still gives "Off".
                if (_bShowOff && _nValue == 0)
                    return "Off";

                // Example: value 1 with _bbr 2080 gives "58 ug/L", as in
                // F_GET_FLOAT_VALUE_PER_UNIT. For the non-BBR units this overload multiplies by
                // 100: 123 in ‰ gives "12.30 ‰" here but "0.12 ‰" in the three-argument overload.
                if (_nUnit == N_UNIT_02_UG_L)
                    sText = ((_nValue * 10000 + bbr) / 10 * 10.0f / (bbr / 10.0f)).ToString("0") + _S_UNIT_02_UG_L;
                else if (_nUnit == N_UNIT_03_MG_L)
                    sText = (((float)(_nValue * 100) / (float)(bbr)) * 10.0f / 1000.0f).ToString("0.00") + _S_UNIT_03_MG_L;
                else if (_nUnit == N_UNIT_01_PROMILE)
                    sText = (((_nValue) * 100 / 10 * 10) / 1000.0f).ToString("0.00") + _S_UNIT_01_PROMILE;
                else if (_nUnit == N_UNIT_04_MG_100ML)
                    sText = ((_nValue) * 100 / 10 * 10 / 10.0f).ToString("0") + _S_UNIT_04_MG_100ML;
                else if (_nUnit == N_UNIT_00_BAC)
                    sText = ((_nValue) * 100 / 10 * 10 / 10000.0f).ToString("0.00") + _S_UNIT_00_BAC;
                else if (_nUnit == N_UNIT_05_G_210L)
                    sText = ((_nValue) * 100 / 10 * 10 / 10000.0f).ToString("0.00") + _S_UNIT_05_G_210L;
            }
            catch (Exception e)
            {
                // Same log tag as the other two string helpers.
                _SYSTEM_LOG.F_ERROR("Ctrl_Information/GET_ALARM_LIMIT: " + e.Message);
            }

            return sText;
        }

        /// <summary>
        /// Resets the statics to their initial values along with the labels. Part type and software
        /// labels are left as they are.
        /// </summary>
        internal void F_ClaerInfo()
        {
            // Only the contents are cleared. Titles, panel visibility and the picture label stay
            // as they are.
            M_lbl12_Type.SetContent(string.Empty);
            M_lbl14_HS_ID.SetContent(string.Empty);
            M_lbl15_CB_ID.SetContent(string.Empty);

            M_lbl17_Firmware.SetContent(string.Empty);
            M_lbl18_LatestTime.SetContent(string.Empty);

            // The calibration label is emptied rather than set to this default date. The next
            // SetLanguage redraws it as 2000-01-01 in the language format.
            BasicInfoPanel.s_sCalDate = new DateTime(2000, 1, 1);
            BasicInfoPanel.s_sSerialNumber = "";
            s_sFirmwareVersion = "";
            M_lbl23_Firmware.SetContent(string.Empty);
            M_lbl24_SerialNumber.SetContent(string.Empty);
            M_lbl25_CalibrationDate.SetContent(string.Empty);
            M_lbl26_TotalNum.SetContent(string.Empty);
            M_lbl27_MeasureUnit.SetContent(string.Empty);
            M_lbl28_AlarmLimit.SetContent(string.Empty);
        }

        private void Ctrl_Information_SizeChanged(object sender, EventArgs e)
        {
            // A resize made while the control is hidden is not applied when it becomes visible.
            // Only the next size change rescales the picture.
            if (this.Visible == true && this.Width > 30)
            {
                // Keeps the picture at 3/4 of the width with the designer's 300:64 ratio. Width
                // 400 gives 300 x 64 at left 50, matching the designer layout. Widths of 30 or
                // less are ignored.
                int w = this.Width * 3 / 4;
                int h = w * 64 / 300;
                picLbl_UserID.Size = new System.Drawing.Size(w, h);
                // Centers the picture horizontally. Its top stays at the designer value of 35.
                picLbl_UserID.Left = (this.Width - w) / 2;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region 컴포넌트 디자이너에서 생성한 코드


        /// <summary>
        /// Both panels share location (20, 120) and size 360 x 410, so only their Visible flags
        /// decide which one is seen; Info2 starts hidden. The Load and SizeChanged handlers are
        /// wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.picLbl_UserID = new R11_PictureLabel_ID();
            this.M_lbl11_Info = new M11_NamedLabel_Sky();
            this.M_dPn_Info1_Login = new DoubleBufferPanel();
            this.M_lbl18_LatestTime = new M10_NamedLabel_Base();
            this.M_lbl17_Firmware = new M10_NamedLabel_Base();
            this.M_lbl16_Software = new M10_NamedLabel_Base();
            this.M_lbl15_CB_ID = new M10_NamedLabel_Base();
            this.M_lbl14_HS_ID = new M10_NamedLabel_Base();
            this.M_lbl13_PartType = new M10_NamedLabel_Base();
            this.M_lbl12_Type = new M10_NamedLabel_Base();
            this.M_dPn_Info2_NoLogin = new DoubleBufferPanel();
            this.M_lbl28_AlarmLimit = new M10_NamedLabel_Base();
            this.M_lbl27_MeasureUnit = new M10_NamedLabel_Base();
            this.M_lbl26_TotalNum = new M10_NamedLabel_Base();
            this.M_lbl25_CalibrationDate = new M10_NamedLabel_Base();
            this.M_lbl24_SerialNumber = new M10_NamedLabel_Base();
            this.M_lbl23_Firmware = new M10_NamedLabel_Base();
            this.M_lbl22_Software = new M10_NamedLabel_Base();
            this.M_lbl21_Info = new M11_NamedLabel_Sky();
            ((System.ComponentModel.ISupportInitialize)(this.picLbl_UserID)).BeginInit();
            this.M_dPn_Info1_Login.SuspendLayout();
            this.M_dPn_Info2_NoLogin.SuspendLayout();
            this.SuspendLayout();
            // 
            // picLbl_UserID
            // 
            this.picLbl_UserID.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.picLbl_UserID.Image = global::ZenvoTix.Properties.Resources.userID;
            this.picLbl_UserID.Location = new System.Drawing.Point(50, 35);
            this.picLbl_UserID.Name = "picLbl_UserID";
            this.picLbl_UserID.P_Name = "";
            this.picLbl_UserID.Size = new System.Drawing.Size(300, 64);
            this.picLbl_UserID.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picLbl_UserID.TabIndex = 0;
            this.picLbl_UserID.TabStop = false;
            // 
            // M_lbl11_Info
            // 
            this.M_lbl11_Info.AutoEllipsis = true;
            this.M_lbl11_Info.BackColor = System.Drawing.Color.Transparent;
            this.M_lbl11_Info.Dock = System.Windows.Forms.DockStyle.Top;
            this.M_lbl11_Info.Font = new System.Drawing.Font("굴림", 11.25F, System.Drawing.FontStyle.Bold);
            this.M_lbl11_Info.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(183)))), ((int)(((byte)(215)))));
            this.M_lbl11_Info.Location = new System.Drawing.Point(0, 0);
            this.M_lbl11_Info.Name = "M_lbl11_DeviceInfo";
            this.M_lbl11_Info.P_SizeIdx = 0;
            this.M_lbl11_Info.Size = new System.Drawing.Size(360, 50);
            this.M_lbl11_Info.TabIndex = 1;
            this.M_lbl11_Info.Text = "";
            this.M_lbl11_Info.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // M_dPn_Info1_Login
            // 
            this.M_dPn_Info1_Login.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.M_dPn_Info1_Login.BackColor = System.Drawing.Color.Transparent;
            this.M_dPn_Info1_Login.Controls.Add(this.M_lbl18_LatestTime);
            this.M_dPn_Info1_Login.Controls.Add(this.M_lbl17_Firmware);
            this.M_dPn_Info1_Login.Controls.Add(this.M_lbl16_Software);
            this.M_dPn_Info1_Login.Controls.Add(this.M_lbl15_CB_ID);
            this.M_dPn_Info1_Login.Controls.Add(this.M_lbl14_HS_ID);
            this.M_dPn_Info1_Login.Controls.Add(this.M_lbl13_PartType);
            this.M_dPn_Info1_Login.Controls.Add(this.M_lbl12_Type);
            this.M_dPn_Info1_Login.Controls.Add(this.M_lbl11_Info);
            this.M_dPn_Info1_Login.Location = new System.Drawing.Point(20, 120);
            this.M_dPn_Info1_Login.Name = "M_dPn_Info1_Login";
            this.M_dPn_Info1_Login.Size = new System.Drawing.Size(360, 410);
            this.M_dPn_Info1_Login.TabIndex = 2;
            // 
            // M_lbl18_LatestTime
            // 
            this.M_lbl18_LatestTime.AutoEllipsis = true;
            this.M_lbl18_LatestTime.BackColor = System.Drawing.Color.Transparent;
            this.M_lbl18_LatestTime.Dock = System.Windows.Forms.DockStyle.Top;
            this.M_lbl18_LatestTime.Font = new System.Drawing.Font("굴림", 11.25F);
            this.M_lbl18_LatestTime.ForeColor = System.Drawing.Color.White;
            this.M_lbl18_LatestTime.Location = new System.Drawing.Point(0, 350);
            this.M_lbl18_LatestTime.Name = "M_lbl18_LatestTime";
            this.M_lbl18_LatestTime.P_SizeIdx = 0;
            this.M_lbl18_LatestTime.Size = new System.Drawing.Size(360, 50);
            this.M_lbl18_LatestTime.TabIndex = 4;
            this.M_lbl18_LatestTime.Text = "";
            this.M_lbl18_LatestTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // M_lbl17_Firmware
            // 
            this.M_lbl17_Firmware.AutoEllipsis = true;
            this.M_lbl17_Firmware.BackColor = System.Drawing.Color.Transparent;
            this.M_lbl17_Firmware.Dock = System.Windows.Forms.DockStyle.Top;
            this.M_lbl17_Firmware.Font = new System.Drawing.Font("굴림", 11.25F);
            this.M_lbl17_Firmware.ForeColor = System.Drawing.Color.White;
            this.M_lbl17_Firmware.Location = new System.Drawing.Point(0, 300);
            this.M_lbl17_Firmware.Name = "M_lbl17_Firmware";
            this.M_lbl17_Firmware.P_SizeIdx = 0;
            this.M_lbl17_Firmware.Size = new System.Drawing.Size(360, 50);
            this.M_lbl17_Firmware.TabIndex = 3;
            this.M_lbl17_Firmware.Text = "";
            this.M_lbl17_Firmware.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // M_lbl16_Software
            // 
            this.M_lbl16_Software.AutoEllipsis = true;
            this.M_lbl16_Software.BackColor = System.Drawing.Color.Transparent;
            this.M_lbl16_Software.Dock = System.Windows.Forms.DockStyle.Top;
            this.M_lbl16_Software.Font = new System.Drawing.Font("굴림", 11.25F);
            this.M_lbl16_Software.ForeColor = System.Drawing.Color.White;
            this.M_lbl16_Software.Location = new System.Drawing.Point(0, 250);
            this.M_lbl16_Software.Name = "M_lbl16_Software";
            this.M_lbl16_Software.P_SizeIdx = 0;
            this.M_lbl16_Software.Size = new System.Drawing.Size(360, 50);
            this.M_lbl16_Software.TabIndex = 2;
            this.M_lbl16_Software.Text = "";
            this.M_lbl16_Software.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // M_lbl15_CB_ID
            // 
            this.M_lbl15_CB_ID.AutoEllipsis = true;
            this.M_lbl15_CB_ID.BackColor = System.Drawing.Color.Transparent;
            this.M_lbl15_CB_ID.Dock = System.Windows.Forms.DockStyle.Top;
            this.M_lbl15_CB_ID.Font = new System.Drawing.Font("굴림", 11.25F);
            this.M_lbl15_CB_ID.ForeColor = System.Drawing.Color.White;
            this.M_lbl15_CB_ID.Location = new System.Drawing.Point(0, 200);
            this.M_lbl15_CB_ID.Name = "M_lbl15_CB_ID";
            this.M_lbl15_CB_ID.P_SizeIdx = 0;
            this.M_lbl15_CB_ID.Size = new System.Drawing.Size(360, 50);
            this.M_lbl15_CB_ID.TabIndex = 8;
            this.M_lbl15_CB_ID.Text = "";
            this.M_lbl15_CB_ID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // M_lbl14_HS_ID
            // 
            this.M_lbl14_HS_ID.AutoEllipsis = true;
            this.M_lbl14_HS_ID.BackColor = System.Drawing.Color.Transparent;
            this.M_lbl14_HS_ID.Dock = System.Windows.Forms.DockStyle.Top;
            this.M_lbl14_HS_ID.Font = new System.Drawing.Font("굴림", 11.25F);
            this.M_lbl14_HS_ID.ForeColor = System.Drawing.Color.White;
            this.M_lbl14_HS_ID.Location = new System.Drawing.Point(0, 150);
            this.M_lbl14_HS_ID.Name = "M_lbl14_HS_ID";
            this.M_lbl14_HS_ID.P_SizeIdx = 0;
            this.M_lbl14_HS_ID.Size = new System.Drawing.Size(360, 50);
            this.M_lbl14_HS_ID.TabIndex = 7;
            this.M_lbl14_HS_ID.Text = "";
            this.M_lbl14_HS_ID.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // M_lbl13_PartType
            // 
            this.M_lbl13_PartType.AutoEllipsis = true;
            this.M_lbl13_PartType.BackColor = System.Drawing.Color.Transparent;
            this.M_lbl13_PartType.Dock = System.Windows.Forms.DockStyle.Top;
            this.M_lbl13_PartType.Font = new System.Drawing.Font("굴림", 11.25F);
            this.M_lbl13_PartType.ForeColor = System.Drawing.Color.White;
            this.M_lbl13_PartType.Location = new System.Drawing.Point(0, 100);
            this.M_lbl13_PartType.Name = "M_lbl13_PartType";
            this.M_lbl13_PartType.P_SizeIdx = 0;
            this.M_lbl13_PartType.Size = new System.Drawing.Size(360, 50);
            this.M_lbl13_PartType.TabIndex = 6;
            this.M_lbl13_PartType.Text = "";
            this.M_lbl13_PartType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // M_lbl12_Type
            // 
            this.M_lbl12_Type.AutoEllipsis = true;
            this.M_lbl12_Type.BackColor = System.Drawing.Color.Transparent;
            this.M_lbl12_Type.Dock = System.Windows.Forms.DockStyle.Top;
            this.M_lbl12_Type.Font = new System.Drawing.Font("굴림", 11.25F);
            this.M_lbl12_Type.ForeColor = System.Drawing.Color.White;
            this.M_lbl12_Type.Location = new System.Drawing.Point(0, 50);
            this.M_lbl12_Type.Name = "M_lbl12_Type";
            this.M_lbl12_Type.P_SizeIdx = 0;
            this.M_lbl12_Type.Size = new System.Drawing.Size(360, 50);
            this.M_lbl12_Type.TabIndex = 5;
            this.M_lbl12_Type.Text = "";
            this.M_lbl12_Type.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // M_dPn_Info2_NoLogin
            // 
            this.M_dPn_Info2_NoLogin.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.M_dPn_Info2_NoLogin.BackColor = System.Drawing.Color.Transparent;
            this.M_dPn_Info2_NoLogin.Controls.Add(this.M_lbl28_AlarmLimit);
            this.M_dPn_Info2_NoLogin.Controls.Add(this.M_lbl27_MeasureUnit);
            this.M_dPn_Info2_NoLogin.Controls.Add(this.M_lbl26_TotalNum);
            this.M_dPn_Info2_NoLogin.Controls.Add(this.M_lbl25_CalibrationDate);
            this.M_dPn_Info2_NoLogin.Controls.Add(this.M_lbl24_SerialNumber);
            this.M_dPn_Info2_NoLogin.Controls.Add(this.M_lbl23_Firmware);
            this.M_dPn_Info2_NoLogin.Controls.Add(this.M_lbl22_Software);
            this.M_dPn_Info2_NoLogin.Controls.Add(this.M_lbl21_Info);
            this.M_dPn_Info2_NoLogin.Location = new System.Drawing.Point(20, 120);
            this.M_dPn_Info2_NoLogin.Name = "M_dPn_Info2_NoLogin";
            this.M_dPn_Info2_NoLogin.Size = new System.Drawing.Size(360, 410);
            this.M_dPn_Info2_NoLogin.TabIndex = 3;
            this.M_dPn_Info2_NoLogin.Visible = false;
            // 
            // M_lbl28_AlarmLimit
            // 
            this.M_lbl28_AlarmLimit.AutoEllipsis = true;
            this.M_lbl28_AlarmLimit.BackColor = System.Drawing.Color.Transparent;
            this.M_lbl28_AlarmLimit.Dock = System.Windows.Forms.DockStyle.Top;
            this.M_lbl28_AlarmLimit.Font = new System.Drawing.Font("굴림", 11.25F);
            this.M_lbl28_AlarmLimit.ForeColor = System.Drawing.Color.White;
            this.M_lbl28_AlarmLimit.Location = new System.Drawing.Point(0, 350);
            this.M_lbl28_AlarmLimit.Name = "M_lbl28_AlarmLimit";
            this.M_lbl28_AlarmLimit.P_SizeIdx = 0;
            this.M_lbl28_AlarmLimit.Size = new System.Drawing.Size(360, 50);
            this.M_lbl28_AlarmLimit.TabIndex = 4;
            this.M_lbl28_AlarmLimit.Text = "";
            this.M_lbl28_AlarmLimit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // M_lbl27_MeasureUnit
            // 
            this.M_lbl27_MeasureUnit.AutoEllipsis = true;
            this.M_lbl27_MeasureUnit.BackColor = System.Drawing.Color.Transparent;
            this.M_lbl27_MeasureUnit.Dock = System.Windows.Forms.DockStyle.Top;
            this.M_lbl27_MeasureUnit.Font = new System.Drawing.Font("굴림", 11.25F);
            this.M_lbl27_MeasureUnit.ForeColor = System.Drawing.Color.White;
            this.M_lbl27_MeasureUnit.Location = new System.Drawing.Point(0, 300);
            this.M_lbl27_MeasureUnit.Name = "M_lbl27_MeasureUnit";
            this.M_lbl27_MeasureUnit.P_SizeIdx = 0;
            this.M_lbl27_MeasureUnit.Size = new System.Drawing.Size(360, 50);
            this.M_lbl27_MeasureUnit.TabIndex = 3;
            this.M_lbl27_MeasureUnit.Text = "";
            this.M_lbl27_MeasureUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // M_lbl26_TotalNum
            // 
            this.M_lbl26_TotalNum.AutoEllipsis = true;
            this.M_lbl26_TotalNum.BackColor = System.Drawing.Color.Transparent;
            this.M_lbl26_TotalNum.Dock = System.Windows.Forms.DockStyle.Top;
            this.M_lbl26_TotalNum.Font = new System.Drawing.Font("굴림", 11.25F);
            this.M_lbl26_TotalNum.ForeColor = System.Drawing.Color.White;
            this.M_lbl26_TotalNum.Location = new System.Drawing.Point(0, 250);
            this.M_lbl26_TotalNum.Name = "M_lbl26_TotalNum";
            this.M_lbl26_TotalNum.P_SizeIdx = 0;
            this.M_lbl26_TotalNum.Size = new System.Drawing.Size(360, 50);
            this.M_lbl26_TotalNum.TabIndex = 2;
            this.M_lbl26_TotalNum.Text = "";
            this.M_lbl26_TotalNum.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // M_lbl25_CalibrationDate
            // 
            this.M_lbl25_CalibrationDate.AutoEllipsis = true;
            this.M_lbl25_CalibrationDate.BackColor = System.Drawing.Color.Transparent;
            this.M_lbl25_CalibrationDate.Dock = System.Windows.Forms.DockStyle.Top;
            this.M_lbl25_CalibrationDate.Font = new System.Drawing.Font("굴림", 11.25F);
            this.M_lbl25_CalibrationDate.ForeColor = System.Drawing.Color.White;
            this.M_lbl25_CalibrationDate.Location = new System.Drawing.Point(0, 200);
            this.M_lbl25_CalibrationDate.Name = "M_lbl25_CalibDate";
            this.M_lbl25_CalibrationDate.P_SizeIdx = 0;
            this.M_lbl25_CalibrationDate.Size = new System.Drawing.Size(360, 50);
            this.M_lbl25_CalibrationDate.TabIndex = 8;
            this.M_lbl25_CalibrationDate.Text = "";
            this.M_lbl25_CalibrationDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // M_lbl24_SerialNumber
            // 
            this.M_lbl24_SerialNumber.AutoEllipsis = true;
            this.M_lbl24_SerialNumber.BackColor = System.Drawing.Color.Transparent;
            this.M_lbl24_SerialNumber.Dock = System.Windows.Forms.DockStyle.Top;
            this.M_lbl24_SerialNumber.Font = new System.Drawing.Font("굴림", 11.25F);
            this.M_lbl24_SerialNumber.ForeColor = System.Drawing.Color.White;
            this.M_lbl24_SerialNumber.Location = new System.Drawing.Point(0, 150);
            this.M_lbl24_SerialNumber.Name = "M_lbl24_SerialNumber";
            this.M_lbl24_SerialNumber.P_SizeIdx = 0;
            this.M_lbl24_SerialNumber.Size = new System.Drawing.Size(360, 50);
            this.M_lbl24_SerialNumber.TabIndex = 7;
            this.M_lbl24_SerialNumber.Text = "";
            this.M_lbl24_SerialNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // M_lbl23_Firmware
            // 
            this.M_lbl23_Firmware.AutoEllipsis = true;
            this.M_lbl23_Firmware.BackColor = System.Drawing.Color.Transparent;
            this.M_lbl23_Firmware.Dock = System.Windows.Forms.DockStyle.Top;
            this.M_lbl23_Firmware.Font = new System.Drawing.Font("굴림", 11.25F);
            this.M_lbl23_Firmware.ForeColor = System.Drawing.Color.White;
            this.M_lbl23_Firmware.Location = new System.Drawing.Point(0, 100);
            this.M_lbl23_Firmware.Name = "M_lbl23_Firmware";
            this.M_lbl23_Firmware.P_SizeIdx = 0;
            this.M_lbl23_Firmware.Size = new System.Drawing.Size(360, 50);
            this.M_lbl23_Firmware.TabIndex = 6;
            this.M_lbl23_Firmware.Text = "";
            this.M_lbl23_Firmware.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // M_lbl22_Software
            // 
            this.M_lbl22_Software.AutoEllipsis = true;
            this.M_lbl22_Software.BackColor = System.Drawing.Color.Transparent;
            this.M_lbl22_Software.Dock = System.Windows.Forms.DockStyle.Top;
            this.M_lbl22_Software.Font = new System.Drawing.Font("굴림", 11.25F);
            this.M_lbl22_Software.ForeColor = System.Drawing.Color.White;
            this.M_lbl22_Software.Location = new System.Drawing.Point(0, 50);
            this.M_lbl22_Software.Name = "M_lbl22_Software";
            this.M_lbl22_Software.P_SizeIdx = 0;
            this.M_lbl22_Software.Size = new System.Drawing.Size(360, 50);
            this.M_lbl22_Software.TabIndex = 5;
            this.M_lbl22_Software.Text = "";
            this.M_lbl22_Software.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // M_lbl21_Info
            // 
            this.M_lbl21_Info.AutoEllipsis = true;
            this.M_lbl21_Info.BackColor = System.Drawing.Color.Transparent;
            this.M_lbl21_Info.Dock = System.Windows.Forms.DockStyle.Top;
            this.M_lbl21_Info.Font = new System.Drawing.Font("굴림", 11.25F, System.Drawing.FontStyle.Bold);
            this.M_lbl21_Info.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(39)))), ((int)(((byte)(183)))), ((int)(((byte)(215)))));
            this.M_lbl21_Info.Location = new System.Drawing.Point(0, 0);
            this.M_lbl21_Info.Name = "M_lbl21_DeviceInfo";
            this.M_lbl21_Info.P_SizeIdx = 0;
            this.M_lbl21_Info.Size = new System.Drawing.Size(360, 50);
            this.M_lbl21_Info.TabIndex = 1;
            this.M_lbl21_Info.Text = "";
            this.M_lbl21_Info.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Ctrl_Information
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.picLbl_UserID);
            this.Controls.Add(this.M_dPn_Info2_NoLogin);
            this.Controls.Add(this.M_dPn_Info1_Login);
            this.DoubleBuffered = true;
            this.Name = "Ctrl_Information";
            this.Size = new System.Drawing.Size(400, 600);
            this.Load += new System.EventHandler(this.Ctrl_Information_Load);
            this.SizeChanged += new System.EventHandler(this.Ctrl_Information_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.picLbl_UserID)).EndInit();
            this.M_dPn_Info1_Login.ResumeLayout(false);
            this.M_dPn_Info2_NoLogin.ResumeLayout(false);
            this.ResumeLayout(false);

        }


        #endregion
    }
}
