/*
 * Runs the calibration screen: the operator picks dry or wet gas, enters an altitude for dry gas,
 * and starts a calibration or a calibration check, which sends a mode/pressure structure to the
 * device over PanelConnect.s_serialManager. Results arrive in shared SerialState strings and flags
 * that other code fills in; F_Display_CAL_STATUS copies them to the labels, and F_Cal_Message
 * starts a worker that shows a success or failure dialog once SerialState.s_message_f becomes
 * non-zero. SerialState.s_all_close_f marks a request in progress: F_CAL_CHECK sets it to 1, and
 * F_ClaerCalibration sends two closing packets and returns it to 0. A second worker runs the
 * service-time reset.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using FenvoniaCommon;
using FenvoniaCommon.Utils;
using FenvoniaCommon.BaseControls;
using FenvoniaCommon.BaseForms;

namespace ZenvoTix.Panels
{
    public partial class MenuIcon13_Calibration : UserControl
    {
        /// <summary>
        /// Set only by the Load handler, so hiding the control before it has loaded does not run
        /// the clear.
        /// </summary>
        private bool m_bCtrlLoaded;
        private BackgroundWorker m_bgWorkMessage = new System.ComponentModel.BackgroundWorker();                    // 보정값 체크시 메시지 대화 상자 출력
        private BackgroundWorker m_bgWorkReset = new System.ComponentModel.BackgroundWorker();                      // 시간 초기화시 시간 설정 및 체크를 위한 작업

        /// <summary>
        /// Points at the most recently constructed instance so code outside the class can reach it.
        /// </summary>
        internal static MenuIcon13_Calibration s_self;

        private string m_START_CAL_DRY_GAS = "";
        private string m_START_CAL_WET_GAS = "";
        private string m_sWaiting = string.Empty;                                                                   // 기다리는 동안 "." 을 차례로 표시

        /// <summary>
        /// True while the status labels show the generic wait text rather than device results;
        /// F_ChangeLanguage_Calibration rewrites those labels only while it is true.
        /// </summary>
        private bool m_bCalibResult_LangDefault = true;                                                             // 언어 변경시 보정값 결과 초기화
        /// <summary>
        /// Counts 200 ms polling ticks after a result flag appears; M_bgWorkMessage_DoWork uses it
        /// to delay the result dialog, and F_ClaerCalibration and the worker's finally block reset
        /// it.
        /// </summary>
        private byte m_cal_message_dlg_cnt;
        private const byte CAL_MESSAGE_TIME = 3;                                                                    // 메세지 대화 상자 타임 초 

        public MenuIcon13_Calibration()
        {
            InitializeComponent();
            s_self = this;

            UIChange();

            // Both workers are stopped by CancelAsync; the message worker checks
            // CancellationPending on every loop pass.
            m_bgWorkReset.WorkerSupportsCancellation = m_bgWorkMessage.WorkerSupportsCancellation = true;
            m_bgWorkMessage.DoWork += M_bgWorkMessage_DoWork;
            m_bgWorkReset.DoWork += M_bgWorkReset_DoWork;

            t10_Radio2.m_radioEvent.SelectedTabChanged += new TabEvent.SelectedTabChanged_DG(M_radioEvent_SelectedTabChanged);

            // The altitude handler is attached after UIChange has already set the text to "0", so
            // that first value does not raise it; F_ClaerCalibration sets the start button's state
            // directly instead.
            lblText_Altitude.F_SetInputNumberOnly();
            lblText_Altitude.F_AddTextChangedEvent(M_lblText_Altitude__TextChanged);
        }

        void UIChange()
        {
            btnDark_CheckDry.F_SetImageNormal(_DEF_IMAGE.BTN_DARK_C_NORMAL);
            btnDark_CheckDry.m_imgEnter = _DEF_IMAGE.BTN_DARK_C_ENTER;
            btnDark_CheckDry.m_imgDisable = _DEF_IMAGE.BTN_DARK_C_DISABLE;

            btnDark_CheckWet.F_SetImageNormal(_DEF_IMAGE.BTN_DARK_C_NORMAL);
            btnDark_CheckWet.m_imgEnter = _DEF_IMAGE.BTN_DARK_C_ENTER;
            btnDark_CheckWet.m_imgDisable = _DEF_IMAGE.BTN_DARK_C_DISABLE;

            lblText_Altitude.F_SetSize(_DEF_SIZE.SIZE_TEXT_WHITE_C_ALTITUDE);
            lblText_Altitude.F_SetNameWidth(300);
            lblText_Altitude.P_InputText = "0";

            btnDark_Reset.P_UseTextImage = true; 
            F_ChangeLanguage_Calibration();
            F_ClaerCalibration();
        }

        /// <summary>
        /// Can be called again when the language changes. Every caption is rebuilt, and status
        /// labels are reset to the wait text only if no results have been shown since the last
        /// clear.
        /// </summary>
        internal void F_ChangeLanguage_Calibration()
        {
            lbl_T_Calibration.SetContent(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_B030_CALIBRATION));
            lbl_T_CalCheck.SetContent(_DEF_LANG.L_CALIBRATION_CHECK);
            lbl_T_TimeReset.SetContent(_DEF_LANG.L_TIME_RESET);

            string l_start = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_M050_START_CALIBRATION);
            m_START_CAL_DRY_GAS = l_start + Environment.NewLine + "(" + _DEF_LANG.GET_TEXT(_DEF_LANG.ID_M030_DRY_GAS) + ")";
            m_START_CAL_WET_GAS = l_start + Environment.NewLine + "(" + _DEF_LANG.GET_TEXT(_DEF_LANG.ID_M040_WET_GAS) + ")";


            t10_Radio2.F_SetName(0, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_M030_DRY_GAS));
            t10_Radio2.F_SetName(1, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_M040_WET_GAS));

            btnDark_StartCAL.F_SetText(m_START_CAL_DRY_GAS);
            btnDark_CheckDry.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_M031_CHECK_DRY_GAS));
            btnDark_CheckWet.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_M041_CHECK_WET_GAS));

            lblText_Altitude.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_M060_ALTITUDE));

            lbl_FirstCAL.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_M070_STATUS_OF_FIRST_CAL));
            lbl_SecondCAL.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_M080_STATUS_OF_SECOND_CAL));
            lbl_CAL_Check.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_M090_STATUS_OF_CAL_CHECK));
            lbl_Time.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_S010_TIME));

            btnDark_Reset.F_SetText(Environment.NewLine + Environment.NewLine + _DEF_LANG.GET_TEXT(_DEF_LANG.ID_M020_RESET));

            // Keeps device results on screen across a language change; once F_Display_CAL_STATUS
            // has run, the flag is false until F_ClaerCalibration resets it.
            if (m_bCalibResult_LangDefault)
            {
                lbl_FirstCAL.P_InputText = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_M110_WAIT);
                lbl_SecondCAL.P_InputText = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_M110_WAIT);
                lbl_CAL_Check.P_InputText = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_M110_WAIT);
            }
        }

        private void Menu_Calibration_Load(object sender, EventArgs e)
        {
            m_bCtrlLoaded = true;
        }

        /// <summary>
        /// Returns the screen to its idle state: wait text in the labels, cleared result strings,
        /// enabled buttons, and a stopped result-dialog worker. It can be called from the UI
        /// thread, from the message worker or from the visibility handler.
        /// </summary>
        internal void F_ClaerCalibration()
        {
            try
            {
                // The message worker calls this from its background thread, so the call is moved
                // to the UI thread before any label is touched.
                if (InvokeRequired)
                {
                    Invoke(new F_ClaerCalibration_CB(F_ClaerCalibration));
                    return;
                }

                m_bCalibResult_LangDefault = true;
                lbl_FirstCAL.P_InputText = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_M110_WAIT);
                lbl_SecondCAL.P_InputText = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_M110_WAIT);
                lbl_CAL_Check.P_InputText = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_M110_WAIT);

                lbl_Time.P_InputText = string.Empty;
                btnDark_CheckDry.P_Enabled = btnDark_CheckWet.P_Enabled = true;
                // Start is enabled only when there is an altitude text; an empty altitude keeps it
                // disabled.
                btnDark_StartCAL.P_Enabled = lblText_Altitude.P_InputText != string.Empty;
                                
                SerialState.s_str_Cal_Check = string.Empty;
                SerialState.s_str_Cal_Second = string.Empty;
                SerialState.s_str_Cal_First = string.Empty;

                // A value of 1 means F_CAL_CHECK sent a request that has not been closed. Packet
                // 132 is then sent with no payload, followed by packet 64 with the single byte 1,
                // and the flag is returned to 0 so this runs only once per request.
                if (SerialState.s_all_close_f == 1)
                {
                    SerialState.s_all_close_f = 0;
                    SerialState.s_Calibration_Check_f = false;
                    PanelConnect.s_serialManager.F_SendPacket(132, 0, null);
                    byte[] bttt = new byte[] { 1 };
                    PanelConnect.s_serialManager.F_SendPacket(64, (byte)bttt.Length, bttt);
                }

                // When this runs from inside the message worker, the cancel is harmless because
                // the worker breaks out of its loop right after this call.
                try
                {
                    if (m_bgWorkMessage.IsBusy)
                    {
                        m_bgWorkMessage.CancelAsync();
                    }
                }
                catch { }

                SerialState.s_message_f = 0;
                m_cal_message_dlg_cnt = 0;
            }
            catch (Exception _ex)
            {
                _SYSTEM_LOG.F_ERROR("Menu_Calibration/F_ClaerCalibration: " + _ex.Message);
            }
        }

        /// <summary>
        /// Places the three sections around the vertical centre and scales their offsets from a
        /// 588-pixel reference height, with minimums of 255 and 145. For a height of 800, flogic =
        /// 800*230/588 = 312 and glogic = 170, so the panel top is 400-312 = 88, the time-reset
        /// title is at 400+170 = 570, and lim = (57-25)/2 = 16 moves the check title from 400 up to
        /// 384. At 588 or less both minimums apply and lim is 0.
        /// </summary>
        private void Menu_Calibration_SizeChanged(object sender, EventArgs e)
        {
            if (Visible && Width > 480)
            {
                int calibrationPanelHeight = 230;
                int gasCheckHeight = 125;

                int flogic = (Height * calibrationPanelHeight / 588);
                int glogic = (Height * gasCheckHeight / 588);

                int flim = 255;
                int glim = 145;

                if (flogic < flim)
                    flogic = flim;

                if (glogic < glim)
                    glogic = glim;

                dpn_Calibration.Top = Height / 2 - flogic;

                lbl_T_TimeReset.Top = (Height / 2) + glogic;
                btnDark_Reset.Top = lbl_T_TimeReset.Top + 45;
                lbl_Time.Top = lbl_T_TimeReset.Top + 57;

                lbl_T_CalCheck.Top = (Height / 2);

                // Moves the check section up by half of the extra space the top panel gained
                // beyond what the bottom section gained, so it stays roughly midway between the
                // two.
                int lim = (flogic - flim - (glogic - glim)) / 2;

                if (lim > 0)
                {
                    lbl_T_CalCheck.Top -= lim;
                }

                btnDark_CheckDry.Top = btnDark_CheckWet.Top = lbl_T_CalCheck.Top + 50;
                lbl_CAL_Check.Top = btnDark_CheckDry.Top + 55;
            }
        }

        /// <summary>
        /// Index 0 is dry gas, which needs an altitude; wet gas disables the altitude field and
        /// never requires it.
        /// </summary>
        private void M_radioEvent_SelectedTabChanged(object sender, TabEventArg e)
        {
            if (e.SelectedIndex == 0)
            {
                lblText_Altitude.P_Enabled = true;
                btnDark_StartCAL.F_SetText(m_START_CAL_DRY_GAS);

                // While a request is outstanding (s_all_close_f == 1), changing the tab must not
                // re-enable Start, because F_CAL_CHECK disabled it.
                if (SerialState.s_all_close_f != 1)
                    btnDark_StartCAL.P_Enabled = lblText_Altitude.P_InputText != string.Empty;
            }
            else
            {
                lblText_Altitude.P_Enabled = false;
                btnDark_StartCAL.F_SetText(m_START_CAL_WET_GAS);

                if (SerialState.s_all_close_f != 1)
                    btnDark_StartCAL.P_Enabled = true;
            }
        }

        /// <summary>
        /// Same rule as the tab handler: the text decides whether Start is enabled only when no
        /// request is in progress.
        /// </summary>
        private void M_lblText_Altitude__TextChanged(object sender, EventArgs e)
        {
            if (SerialState.s_all_close_f != 1)
            {
                btnDark_StartCAL.P_Enabled = lblText_Altitude.P_InputText != string.Empty;
            }
        }

        /// <summary>
        /// In dry mode the altitude is parsed and must lie between 0 and 9999 inclusive; in wet
        /// mode the altitude stays 0. Cal_Mode bit 0 marks dry gas, and s_Cal_State 0 marks a
        /// calibration rather than a check.
        /// </summary>
        private void M_btnDark_StartCAL_MouseClick(object sender, MouseEventArgs e)
        {
            double altitude = 0;

            if (t10_Radio2.m_selectedIndex == 0)
            {
                double dAltitude = _ALCO_FX.F_StringValueToDouble(lblText_Altitude.P_InputText);

                // An out-of-range value shows an error and clears the field; clearing it raises
                // the text handler, which disables Start.
                if (dAltitude < 0 || dAltitude > 9999)
                {
                    BaseMessageForm mForm = new BaseMessageForm(_DEF_LANG.F_ERROR_VALUE(_DEF_LANG.ID_M060_ALTITUDE));
                    mForm.ShowDialog();
                    lblText_Altitude.P_InputText = string.Empty;

                    return;
                }
                altitude = dAltitude;
            }

            // Cal_Mode is zeroed first so that no bits from an earlier check (bit 1) remain.
            SerialState.s_Cal_Mode_t.Cal_Mode = 0;
            if (t10_Radio2.m_selectedIndex == 0)
            {
                SerialState.s_Cal_Mode_t.Cal_Mode |= 1;  // 건조 가스 보정
            }
            else if (t10_Radio2.m_selectedIndex == 1)
            {
                SerialState.s_Cal_Mode_t.Cal_Mode |= 0;  // 습식  가스 보정
            }

            SerialState.s_Calibration_Check_f = false;
            SerialState.s_Cal_State = 0;
            F_CAL_CHECK(altitude);
        }

        /// <summary>
        /// Dry check sends Cal_Mode 3 (dry bit 1 plus check bit 2) with state 4 and altitude 0.
        /// </summary>
        private void M_btnDark_CheckDry_MouseClick(object sender, MouseEventArgs e)
        {
            SerialState.s_Cal_Mode_t.Cal_Mode = 1;       // 건조가스

            SerialState.s_Cal_Mode_t.Cal_Mode |= 2;     // 체크 
            SerialState.s_Calibration_Check_f = true;
            SerialState.s_Cal_State = 4;
            F_CAL_CHECK(0);
        }

        /// <summary>
        /// Wet check sends Cal_Mode 2 (check bit only) with state 4 and altitude 0.
        /// </summary>
        private void M_btnDark_CheckWet_MouseClick(object sender, MouseEventArgs e)
        {
            SerialState.s_Cal_Mode_t.Cal_Mode = 0;       // 습식 가스

            SerialState.s_Cal_Mode_t.Cal_Mode |= 2;     // 체크 
            SerialState.s_Calibration_Check_f = true;
            SerialState.s_Cal_State = 4;
            F_CAL_CHECK(0);
        }

        /// <summary>
        /// Shared by start and both checks. It disables all three action buttons, sends packet 66,
        /// then sends the serialized s_Cal_Mode_t as packet 93, and marks the request as in
        /// progress until F_ClaerCalibration closes it.
        /// </summary>
        private void F_CAL_CHECK(double _height)
        {
            btnDark_CheckDry.P_Enabled = btnDark_CheckWet.P_Enabled = btnDark_StartCAL.P_Enabled = false;

            PanelConnect.s_serialManager.F_SendPacket(66, 0, null);        // 기기 자가상태 보기 요청
            
            // Standard-atmosphere barometric formula from altitude in metres to pressure in hPa,
            // truncated by the ushort cast. An altitude of 0 gives 1013, and 1000 gives 1013.25 *
            // (1 - 1000/44331)^5.256 ≈ 898.7, stored as 898.
            SerialState.s_Cal_Mode_t.hpa = (ushort)(1013.25 * Math.Pow((1 - _height / 44331.0), 5.256f));

            // If serialization returns null, packet 93 is skipped, but the in-progress flag below
            // is still set.
            byte[] te = SerialState.F_StructureToByte(SerialState.s_Cal_Mode_t);
            if (te != null)
            {
                PanelConnect.s_serialManager.F_SendPacket(93, (byte)te.Length, te);    // 보정값 요청
            }

            SerialState.s_all_close_f = 1;
        }

        private delegate void F_ClaerCalibration_CB();
        /// <summary>
        /// Copies the device result strings into the three status labels. When _bWaiting is true,
        /// each non-empty label gets a trailing run of dots that grows by one on each call.
        /// </summary>
        internal void F_Display_CAL_STATUS(bool _bWaiting)
        {
            // Returns before the thread check, so updates that arrive while the screen is hidden
            // are dropped.
            if (!Visible)
                return;

            if (InvokeRequired)
            {
                Invoke(new F_Display_CAL_STATUS_CB(F_Display_CAL_STATUS), new object[] { _bWaiting });
                return;
            }
            m_bCalibResult_LangDefault = false;

            lbl_FirstCAL.P_InputText = SerialState.s_str_Cal_First;
            lbl_SecondCAL.P_InputText = SerialState.s_str_Cal_Second;
            lbl_CAL_Check.P_InputText = SerialState.s_str_Cal_Check;
            if (_bWaiting)
            {
                if (lbl_FirstCAL.P_InputText != string.Empty)
                    lbl_FirstCAL.P_InputText += m_sWaiting;
                if (lbl_SecondCAL.P_InputText != string.Empty)
                    lbl_SecondCAL.P_InputText += m_sWaiting;
                if (lbl_CAL_Check.P_InputText != string.Empty)
                    lbl_CAL_Check.P_InputText += m_sWaiting;

                // m_sWaiting cycles through "", ".", "..", "...": after "..." has been appended it
                // goes back to empty, so the dots animate over four calls.
                if (m_sWaiting.Length < 0 || m_sWaiting.Length >= 3)
                    m_sWaiting = string.Empty;
                else
                    m_sWaiting += ".";
            }
            else
            {
                m_sWaiting = string.Empty;
            }
        }
        private delegate void F_Display_CAL_STATUS_CB(bool _bWaiting);

        internal void F_DisplayServiceTime(string _date)
        {
            try
            {
                lbl_Time.P_InputText = _date;
            }
            catch (Exception _ex)
            {
                _SYSTEM_LOG.F_ERROR("Menu_Calibration/F_DisplayServiceTime: " + _ex.Message);
            }
        }

        /// <summary>
        /// The reset worker runs only after the user confirms and only when it is not already
        /// running; the button stays disabled until the worker's finally block enables it again.
        /// </summary>
        private void M_btnDark_Reset_MouseClick(object sender, MouseEventArgs e)
        {
            BaseMessageForm messageForm = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_M310_SURE_RESET), 2);

            if (messageForm.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    if (!m_bgWorkReset.IsBusy)
                    {
                        m_bgWorkReset.RunWorkerAsync();
                        F_EnableResetButton(false);
                    }
                }
                catch { }
            }
        }
        /// <summary>
        /// Writes the current local time to the device (packet 90), then the same time as the
        /// service start without seconds (packet 86), and finally, if the screen is still visible,
        /// sends packet 69. Each step waits one second before the next.
        /// </summary>
        private void M_bgWorkReset_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                DateTime dt_now = DateTime.Now;

                // Years are stored in a byte as an offset from 2000.
                SerialState.s_Te_Service_t.service_start_year =
                SerialState.s_curr_t.year = (byte)(dt_now.Year - 2000);

                SerialState.s_Te_Service_t.service_start_month =
                SerialState.s_curr_t.month = (byte)dt_now.Month;

                SerialState.s_Te_Service_t.service_start_day =
                SerialState.s_curr_t.day = (byte)dt_now.Day;

                SerialState.s_Te_Service_t.service_start_hour =
                SerialState.s_curr_t.hour = (byte)dt_now.Hour;

                SerialState.s_Te_Service_t.service_start_minute =
                SerialState.s_curr_t.minute = (byte)dt_now.Minute;

                SerialState.s_curr_t.second = (byte)dt_now.Second;

                byte[] ss = SerialState.F_StructureToByte(SerialState.s_curr_t);
                if (ss != null)
                {
                    PanelConnect.s_serialManager.F_SendPacket(90, (byte)ss.Length, ss);
                }

                System.Threading.Thread.Sleep(1000);

                ss = SerialState.F_StructureToByte(SerialState.s_Te_Service_t);
                if (ss != null)
                {
                    PanelConnect.s_serialManager.F_SendPacket(86, (byte)ss.Length, ss);
                }

                System.Threading.Thread.Sleep(1000);

                if (Visible)
                    PanelConnect.s_serialManager.F_SendPacket(69, 0, null);
            }
            catch (Exception _ex)
            {
                _SYSTEM_LOG.F_ERROR("Menu_Calibration/m_bgWorkReset_DoWork: " + _ex.Message);
            }
            finally
            {
                // Runs on the worker thread, so F_EnableResetButton moves the change to the UI
                // thread; this also runs when sending fails.
                F_EnableResetButton(true);
            }
        }

        private delegate void F_EnableResetButton_CB(bool _enabled);
        private void F_EnableResetButton(bool _enabled)
        {
            if (InvokeRequired)
            {
                Invoke(new F_EnableResetButton_CB(F_EnableResetButton), new object[] { _enabled });
                return;
            }
            btnDark_Reset.P_Enabled = _enabled;
        }


        /// <summary>
        /// Starts the result-dialog poller only when it is not already running, so repeated calls
        /// while it waits do not start a second one.
        /// </summary>
        internal void F_Cal_Message()
        {
            try
            {
                if (!m_bgWorkMessage.IsBusy)
                {
                    m_bgWorkMessage.RunWorkerAsync();
                }
            }
            catch { }
        }
        /// <summary>
        /// Polls every 200 ms until cancelled or the screen is hidden. After s_message_f becomes
        /// non-zero, the counter goes up once per tick, and the dialog appears on the tick after it
        /// passes 15, roughly 3.2 s later. A value of 1 shows the success text and any other
        /// non-zero value shows the failure text.
        /// </summary>
        private void M_bgWorkMessage_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                while (!m_bgWorkMessage.CancellationPending)
                {
                    if (!Visible)
                        break;

                    if (SerialState.s_message_f != 0)
                    {                                                                               // 보정값 체크시 메시지 대화 상자 출력
                        if (m_cal_message_dlg_cnt > 15)
                        {                        
                            string l_result_message = string.Empty;
                            if (SerialState.s_message_f == 1)
                            {
                                l_result_message = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_M320_CAL_MSG_SUCCESS);
                            }
                            else
                            {                                
                                l_result_message = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_M330_CAL_MSG_FAIL);
                            }
                            BaseMessageForm messageForm = new BaseMessageForm(l_result_message);

                            messageForm.ShowDialog();
                            // Clears the screen after the user closes the dialog; the next line
                            // leaves the loop, so the cancel request made inside the clear does
                            // not matter.
                            F_ClaerCalibration();
                            break;
                        }
                        m_cal_message_dlg_cnt++;
                    }

                    System.Threading.Thread.Sleep(200);
                }
            }
            catch (Exception _ex)
            {
                _SYSTEM_LOG.F_ERROR("Menu_Calibration/m_bgWorkMessage_DoWork: " + _ex.Message);
            }
            finally
            {
                // Always clears the result flag and the counter, so a result that is abandoned
                // because the screen was hidden or an error occurred is not shown later.
                SerialState.s_message_f = 0;
                m_cal_message_dlg_cnt = 0;
            }
        }

        /// <summary>
        /// Hiding the loaded screen clears any calibration in progress, which also closes an open
        /// device request and stops the result poller.
        /// </summary>
        private void Menu_Calibration_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                if (m_bCtrlLoaded && !Visible)
                {
                    F_ClaerCalibration();
                }
            }
            catch { }
        }
    }
}
