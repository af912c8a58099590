/*
 * Shows and edits a connected device's configuration: its serial number, its clock and, under a
 * debug flag, the measurement unit and the alarm limit. Each Send button asks for confirmation in
 * a modal dialog, packs its value into a small byte array and hands it to the BLE or serial
 * connection singleton. Device data comes back through F_Display_Config_DeviceInfo, which reads
 * the shared SerialState structures on the UI thread. A BackgroundWorker started on Load ticks
 * about once a second. While the control is visible, it refreshes the PC time picker and a device
 * clock computed from the offset captured when the device time last arrived.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;

using FenvoniaCommon;
using FenvoniaCommon.Utils;
using FenvoniaCommon.BaseForms;
using FenvoniaCommon.BaseControls;

namespace ZenvoTix.Panels
{
    public class PanelConfig : UserControl
    {
        #region ♣♣♣♣♣ Field Section ♣♣♣♣♣

        /// <summary>
        /// Cached delegate that F_DisplayTimePC passes to Invoke to re-enter itself on the UI
        /// thread when the background worker calls it.
        /// </summary>
        private CB_DisplayTimePC m_CB_displayTimePC;
        private delegate void CB_DisplayTimePC();

        /// <summary>
        /// Delegate type used to marshal F_Display_Config_DeviceInfo, with its byte selector, onto
        /// the UI thread.
        /// </summary>
        private delegate void CB_Display_DeviceInfo_Config(byte _nInfo_1sn_2unit_3time);

        /// <summary>
        /// Set at the end of Load; until then VisibleChanged is ignored, so the worker cannot draw
        /// before Load has run.
        /// </summary>
        private bool m_bCtrlLoaded;
        /// <summary>
        /// Written on the UI thread and read by the worker each tick; it stays false until a
        /// VisibleChanged event arrives after Load has set m_bCtrlLoaded.
        /// </summary>
        private bool m_bCtrlVisible; // 백그라운드 스레드가 일하는 조건.

        /// <summary>
        /// Overwritten by every constructed instance, so it refers to the most recent one.
        /// </summary>
        internal static PanelConfig s_self;

        private IContainer components;
        private V10_TabBody M_tab_Config;
        private J13_LabelText_White_B M_lblText_SN;
        private A12_Button_Sky M_btnSky_SendSN;
        private A12_Button_Sky M_btnSky_SendTime;
        private DateTimePicker M_dTPickTimePC;
        private D20_Check_SkyText M_chk_timePC;
        private N10_NamedLabel M_lbl_TimeDev;
        private G33_Combo_White M_combo_AlarmLimit;
        private G33_Combo_White M_combo_Unit;
        private A12_Button_Sky M_btnSky_SendUnit;
        private A12_Button_Sky M_btnSky_SendLimit;

        public PanelConfig()
        {
            // Must run before InitializeUI, which configures the child controls created here.
            InitializeComponent();

            s_self = this;
            InitializeUI();

            // Needed so CancellationPending can turn true; the DoWork loop ends only then. The
            // worker is only wired here and is started in Load.
            workerThread.WorkerSupportsCancellation = true;
            workerThread.DoWork += new DoWorkEventHandler(M_bgwTimePC_DoWork);

            //임시로 Pc시간 땡겨서 그리기 위해 델리게이트 추가.
            m_CB_displayTimePC = new CB_DisplayTimePC(F_DisplayTimePC);

        }

        #endregion

        #region ♤♤♤♤♤ Method Section ♤♤♤♤♤

        #region ♡ 클래스 초기화 ♡

        /// (프로세서-통신탭) 타입에 따라 UI 를 부분 변경합니다.
        public void UIPartialChange(bool p_isBLE)
        {
            // The serial-number Send button is hidden and disabled whatever p_isBLE is; the
            // serial-number field stays disabled as a display and, like the device time, is shown
            // only for BLE.
            M_btnSky_SendSN.Enabled = false;
            M_btnSky_SendSN.Visible = false;
            M_lblText_SN.Enabled = false;
            M_lblText_SN.Visible = p_isBLE;
            M_lbl_TimeDev.Visible = p_isBLE;
        }

        /// UI 항목의 간단하고 기본적인 초기화
        private void InitializeUI()
        {
            // Eight characters matches the fixed 8-byte payload built by the serial-number Send
            // handler.
            M_lblText_SN.F_SetMaxLength(8);
            M_lblText_SN.F_SetInputStringOnly("0123456789 _-");

            int userControlWidth = 600;
            M_lbl_TimeDev.F_SetSize(new Size(userControlWidth, 35), true);

            M_dTPickTimePC.MinDate = new DateTime(2000, 1, 1);
            M_dTPickTimePC.MaxDate = new DateTime(2099, 12, 31);
            // The picker starts at the midpoint of the 600-pixel device-time row, and both Send
            // buttons sit 30 pixels to its right.
            M_dTPickTimePC.Left = M_lbl_TimeDev.Left + userControlWidth / 2;
            M_chk_timePC.m_bAlignCenter = false;
            M_chk_timePC.F_AddEventCheckedChanged(M_chk_timePC_CheckedChanged);
            M_btnSky_SendSN.Left = M_btnSky_SendTime.Left = M_dTPickTimePC.Right + 30;

            F_ChangeLanguage_Configuration();

            // Hides tab names 1 to 4, leaving only tab 0, whose name
            // F_ChangeLanguage_Configuration sets.
            M_tab_Config.F_SetTabNameVisible(1, false, 4);
            M_tab_Config.F_SetTabNameVisible(2, false, 4);
            M_tab_Config.F_SetTabNameVisible(3, false, 4);
            M_tab_Config.F_SetTabNameVisible(4, false, 4);

            // Debug Mode
            if (_DEF_VERSION.DEBUG_50AD_CONFIG_UNIT_VISIBLE)
            {
                M_combo_Unit.F_SetNameWidth(300);
                M_combo_AlarmLimit.F_SetNameWidth(300);
                M_combo_Unit.F_SetWidth(userControlWidth);
                M_combo_AlarmLimit.F_SetWidth(userControlWidth);

                // Item order matters: the selected index itself is sent as the unit byte and used
                // as the unit argument when building alarm-limit labels.
                M_combo_Unit.F_SetItemsAll(BasicInfoPanel.S_DIC_UNIT_50AD.Values.ToArray());
                M_combo_Unit.F_AddEventSelectedIndexChanged(M_combo_Unit_SelectedIndexChanged);
                M_combo_Unit.P_SelectedIndex = 0;
            }
            else
            {
                M_combo_Unit.Visible = M_combo_AlarmLimit.Visible = M_btnSky_SendUnit.Visible = M_btnSky_SendLimit.Visible = false;
            }

            // A serial connection without the login-register option hides the serial-number
            // controls and the device time.
            if (PanelConnect.s_curConnType == EN_CONN_TYPE.SERIAL && SubPanelMenu.P_bUseLoginRegister_50U == false)
            {
                M_btnSky_SendSN.Visible = M_lblText_SN.Visible = M_lbl_TimeDev.Visible = false;
            }
        }

        /// UI 항목의 다국어 문구 재할당.
        internal void F_ChangeLanguage_Configuration()
        {
            M_btnSky_SendSN.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_S170_SEND));
            M_btnSky_SendTime.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_S170_SEND));
            M_lblText_SN.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U480_SERIAL_NUMBER));
            M_lbl_TimeDev.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_S160_DATE_TIME_DEVICE));
            M_chk_timePC.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_S161_DATE_TIME_PC));

            M_tab_Config.F_SetName(0, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_S150_CONFIGURATION));

            M_dTPickTimePC.Format = DateTimePickerFormat.Custom;
            M_dTPickTimePC.CustomFormat = _DEF_VERSION.F_GetLangFormat_TIME();

            // Debug Mode
            if (_DEF_VERSION.DEBUG_50AD_CONFIG_UNIT_VISIBLE)
            {
                M_combo_Unit.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_J110_MEASUREMENT_UNIT));
                M_combo_AlarmLimit.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_J120_ALARM_LIMIT));
                M_btnSky_SendUnit.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_S170_SEND));
                M_btnSky_SendLimit.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_S170_SEND));
            }
        }

        internal void F_ClaerConfig()
        {
            // Zero is the "no device time" marker, so clearing it stops the worker from redrawing
            // the device clock.
            m_deviceTimeInterval = TimeSpan.Zero;
            M_lblText_SN.P_InputText = M_lbl_TimeDev.P_InputText = "";
        }

        #region ★ Size
        /// <summary>
        /// Scales the tab body to 1100/1280 of the width and 580/720 of the height, then centres
        /// it. At 960x540 this gives 825x435 placed at (67, 52), with integer division truncating
        /// the half pixels.
        /// </summary>
        private void Ctrl_Connection_SizeChanged(object sender, EventArgs e)
        {
            // Nothing is resized while hidden or when the width is 480 or less.
            if (Visible && Width > 480)
            {
                int uiWidth = 1100, uiHeight = 580;

                int resize_w = this.Width * uiWidth / 1280;
                int resize_h = this.Height * uiHeight / 720;
                int start_x = (this.Width - resize_w) / 2;
                int start_y = (this.Height - resize_h) / 2;

                M_tab_Config.Size = new Size(resize_w, resize_h);
                M_tab_Config.Location = new Point(start_x, start_y);
            }
        }
        #endregion
        #endregion ♡ 클래스 초기화 ♡


        #region ♡ Event Section ♡

        #region ★ Mouse Click Event
        /// <summary>
        /// The serial number goes out over BLE as command 0x57/0x03, whatever the current
        /// connection type is.
        /// </summary>
        private void M_btnSky_SendSN_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                BaseMessageForm messageForm = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_M310_SURE_RESET), EN_MSGF_Button.OK_CANCEL);
                if (messageForm.ShowDialog() != DialogResult.OK)
                    return;

                // Non-ASCII characters become '?'. Up to 8 bytes are copied, so shorter input is
                // zero-padded and longer input is cut off.
                byte[] getAscii = Encoding.ASCII.GetBytes(M_lblText_SN.P_InputText);
                byte[] sendArray = new byte[8];
                if (getAscii != null)
                {
                    for (int index = 0; index < 8 && index < getAscii.Length; index++)
                        sendArray[index] = getAscii[index];
                }

                SubConnBLE.s_self.SendCommandPacket(0x57, 0x03, sendArray);
            }
            catch (Exception ex)
            {
                // Failures are only logged; the user sees no message.
                _SYSTEM_LOG.F_ERROR("Menu21_Config/SendSN_Click: " + ex.Message);
            }
        }

        private void M_btnSky_SendTime_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                BaseMessageForm messageForm = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_M310_SURE_RESET), EN_MSGF_Button.OK_CANCEL);
                if (messageForm.ShowDialog() != DialogResult.OK)
                    return;

                byte[] sendArray = new byte[6];
                // In PC-time mode the clock is moved half a second ahead before the seconds are
                // truncated. For example, hh:mm:00.700 becomes hh:mm:01.200 and sends second 1.
                DateTime targetDateTime = m_bCheckedTimePC ? DateTime.Now.AddMilliseconds(500) : M_dTPickTimePC.Value;
                int index = 0;
                // Year is sent as an offset from 2000 (2031 gives 31); the picker's 2000–2099
                // range keeps manual values in 0–99.
                sendArray[index++] = (byte)(targetDateTime.Year - 2000);
                sendArray[index++] = (byte)(targetDateTime.Month);
                sendArray[index++] = (byte)(targetDateTime.Day);
                sendArray[index++] = (byte)(targetDateTime.Hour);
                sendArray[index++] = (byte)(targetDateTime.Minute);
                sendArray[index++] = (byte)(targetDateTime.Second);

                // BLE sends the six bytes as command 0x57/0x04, serial sends them after the header
                // AA BB, and any other type throws into the catch below and is only logged.
                EN_CONN_TYPE connType = PanelConnect.s_curConnType;
                if (connType == EN_CONN_TYPE.BLE)
                {
                    SubConnBLE.s_self.SendCommandPacket(0x57, 0x04, sendArray);
                }
                else if (connType == EN_CONN_TYPE.SERIAL)
                {
                    byte[] cmdBuffer = new byte[2] { 0xAA, 0xBB };
                    SubConnSerial.s_self.SendPacket(cmdBuffer, sendArray, false);
                }
                else
                {
                    throw new InvalidOperationException("Invalid connection type!");
                }
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("Menu21_Config/SendTime_Click: " + ex.Message);
            }
        }

        private void M_btnSky_SendUnit_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                BaseMessageForm messageForm = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_M310_SURE_RESET), EN_MSGF_Button.OK_CANCEL);
                if (messageForm.ShowDialog() != DialogResult.OK)
                    return;

                // The one-byte payload is the unit combo index, sent as command 0x57/0x09.
                byte[] sendArray = new byte[1];
                sendArray[0] = (byte)M_combo_Unit.P_SelectedIndex;
                SubConnBLE.s_self.SendCommandPacket(0x57, 0x09, sendArray);
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("Menu21_Config/SendUnit_Click: " + ex.Message);
            }
        }

        private void M_btnSky_SendLimit_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                BaseMessageForm messageForm = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_M310_SURE_RESET), EN_MSGF_Button.OK_CANCEL);
                if (messageForm.ShowDialog() != DialogResult.OK)
                    return;

                byte[] sendArray = new byte[2];
                // Combo index i stands for a raw limit of i*100, sent little-endian: index 7 gives
                // 700 = 0x02BC, sent as {0xBC, 0x02}. The list built on unit change has 11
                // entries, so the maximum 1000 fits in a ushort.
                ushort inputLimit = (ushort)(M_combo_AlarmLimit.P_SelectedIndex * 100);
                sendArray[0] = (byte)(inputLimit);
                sendArray[1] = (byte)(inputLimit >> 8);
                SubConnBLE.s_self.SendCommandPacket(0x57, 0x08, sendArray);
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("Menu21_Config/SendLimit_Click: " + ex.Message);
            }
        }
        #endregion

        #region ★ Load, SelectedIndexChanged, CheckedChanged Event
        private void Menu_Configuration_Load(object sender, EventArgs e)
        {
            try
            {
                // Builds the alarm-limit list before anything can select from it.
                M_combo_Unit_SelectedIndexChanged(null, null);

                if (!workerThread.IsBusy)
                {
                    // The IsBusy check keeps a second Load from starting the worker again, since
                    // RunWorkerAsync throws while it is running.
                    workerThread.RunWorkerAsync();
                }

                m_bCtrlLoaded = true;

                if (M_lblText_SN.P_InputText == "")
                {
                    // Fills the field only when it is empty. If Serial_Number is null, GetString
                    // throws and the empty catch hides it.
                    M_lblText_SN.P_InputText = Encoding.ASCII.GetString(SerialState.s_Te_AD_Device_Info1_t.Serial_Number);
                }
            }
            catch { }
        }

        private void M_combo_Unit_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Keeps the current alarm selection across the rebuild, using 0 when nothing is
                // selected.
                int originalIndex = M_combo_AlarmLimit.P_SelectedIndex;

                if (originalIndex < 0)
                {
                    originalIndex = 0;
                }

                List<String> resultArray = new List<string>();

                // Eleven labels for the raw values 0, 100, …, 1000, formatted in the chosen unit;
                // this index-to-value mapping is what SendLimit and F_Display_Config_DeviceInfo
                // rely on.
                for (int item = 0; item <= 1000; item += 100)
                {
                    resultArray.Add(BasicInfoPanel.F_GET_VALUE_PER_UNIT((byte)(M_combo_Unit.P_SelectedIndex), (ushort)(item), true));
                }

                M_combo_AlarmLimit.F_SetItemsAll(resultArray.ToArray());
                M_combo_AlarmLimit.P_SelectedIndex = originalIndex;
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("Menu21_Config/Unit_Select_Changed: " + ex.Message);
            }
        }

        // 환경설정 시리얼넘버, 측정단위, 알림기준값 표시/적용(BLE)
        internal void F_Display_Config_DeviceInfo(byte _nInfo_1sn_2unit_3time)
        {
            // Invoke is synchronous, so a calling communication thread waits until the UI has been
            // updated.
            if (this.InvokeRequired)
            {
                this.Invoke(new CB_Display_DeviceInfo_Config(F_Display_Config_DeviceInfo), _nInfo_1sn_2unit_3time);
                return;
            }
            try
            {
                // The selector picks the block: 1 is the serial number, 2 is the unit and alarm
                // limit, 3 is the device clock.
                if (_nInfo_1sn_2unit_3time == 1 && SerialState.s_Te_AD_Device_Info1_t.Serial_Number != null)
                {
                    M_lblText_SN.P_InputText = Encoding.ASCII.GetString(SerialState.s_Te_AD_Device_Info1_t.Serial_Number);
                }

                if (_nInfo_1sn_2unit_3time == 2)
                {
                    M_combo_Unit.P_SelectedIndex = (int)(SerialState.s_Te_AD_Device_Info2_t.Measurement_Unit);
                    // Converts the raw limit back to a combo index by integer division, so 250
                    // selects index 2 (200).
                    M_combo_AlarmLimit.P_SelectedIndex = (int)(SerialState.s_Te_AD_Device_Info2_t.Alarm_Limit) / 100;
                }

                if (_nInfo_1sn_2unit_3time == 3)
                {
                    // Builds "20YY-MM-DD hh:mm:ss" from the device fields for parsing with the
                    // current culture.
                    string deviceDT =
                        $"20{SerialState.s_Te_AD_Current_Date_Time_t.Now_Date_Year.ToString("00")}-" +
                        $"{SerialState.s_Te_AD_Current_Date_Time_t.Now_Date_Month.ToString("00")}-" +
                        $"{SerialState.s_Te_AD_Current_Date_Time_t.Now_Date_Day.ToString("00")} " +
                        $"{SerialState.s_Te_AD_Current_Date_Time_t.Now_Date_Hour.ToString("00")}:" +
                        $"{SerialState.s_Te_AD_Current_Date_Time_t.Now_Date_Minute.ToString("00")}:" +
                        $"{SerialState.s_Te_AD_Current_Date_Time_t.Now_Date_Second.ToString("00")}";
                    DateTime resultDT;
                    if (DateTime.TryParse(deviceDT, out resultDT))
                    {
                        // Stores how far the device clock runs ahead of the PC; the worker then
                        // shows Now plus this offset.
                        m_deviceTimeInterval = resultDT - DateTime.Now;

                        //시간 값 오차범위 1~2sec 보정
                        if (m_deviceTimeInterval < TimeSpan.FromSeconds(1) && m_deviceTimeInterval > TimeSpan.FromSeconds(-1))
                            m_deviceTimeInterval = TimeSpan.FromSeconds(0.001);

                        M_lbl_TimeDev.P_InputText = resultDT.ToString(_DEF_VERSION.F_GetLangFormat_TIME(), _DEF_LANG.CULTURE_EN);
                    }
                    else
                    {
                        // An unparsable device time clears the offset, so the raw text stays shown
                        // and no longer ticks.
                        m_deviceTimeInterval = TimeSpan.Zero;
                        M_lbl_TimeDev.P_InputText = deviceDT;
                    }
                }
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("Menu21_Config/Display_DeviceInfo: " + ex.Message);
            }
        }

        /// <summary>
        /// Defaults to true to match the designer's checked box; read by the worker thread and by
        /// the time Send handler.
        /// </summary>
        bool m_bCheckedTimePC = true;
        private void M_chk_timePC_CheckedChanged(object sender, OnOffEventArg e)
        {
            m_bCheckedTimePC = M_chk_timePC.P_Checked;
            // The picker can be edited only in manual mode; in PC mode the worker overwrites it
            // each tick.
            M_dTPickTimePC.Enabled = !m_bCheckedTimePC;
        }
        #endregion ★ Load, SelectedIndexChanged, CheckedChanged Event

        #region ★ BackGround Worker
        BackgroundWorker workerThread = new BackgroundWorker();
        /// 사용자 컨트롤 과도기 때 에러 발생으로... 날짜/시간 과 로우EL 은 백그라운드에서 딴 식으로 Worker 로 해본다. (렉이 0수초간 발생하면 Exception)
        private void M_bgwTimePC_DoWork(object sender, DoWorkEventArgs e)
        {
            // Sleep sits outside the try, so the one-second cadence holds even when a refresh
            // throws; those exceptions are swallowed.
            while (!workerThread.CancellationPending)
            {
                try
                {
                    if (m_bCtrlVisible)
                    {
                        // Refreshes only when there is something to draw: the PC time in PC mode,
                        // or a device clock with a known offset.
                        if (m_bCheckedTimePC || m_deviceTimeInterval != TimeSpan.Zero)
                            F_DisplayTimePC();
                    }
                }
                catch { }
                System.Threading.Thread.Sleep(1000);
            }
        }

        TimeSpan m_deviceTimeInterval = TimeSpan.Zero;
        /// <summary>
        /// Called from the worker, InvokeRequired is true and the synchronous Invoke makes the
        /// worker wait for the UI thread.
        /// </summary>
        internal void F_DisplayTimePC()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(m_CB_displayTimePC);
                return;
            }
            try
            {
                if (m_bCheckedTimePC)
                {
                    // The picker throws if the value falls outside its MinDate/MaxDate range of
                    // 2000–2099.
                    M_dTPickTimePC.Value = DateTime.Now;
                }

                if (m_deviceTimeInterval != TimeSpan.Zero)
                {
                    // Formats with the English culture so the device clock matches the format used
                    // in F_Display_Config_DeviceInfo.
                    M_lbl_TimeDev.P_InputText = DateTime.Now.Add(m_deviceTimeInterval).ToString(_DEF_VERSION.F_GetLangFormat_TIME(), _DEF_LANG.CULTURE_EN);
                }
            }
            catch (Exception e)
            {
                _SYSTEM_LOG.F_ERROR("Menu_Configuration/F_DisplayTimePC: " + e.Message);
            }
        }

        private void Menu_Configuration_VisibleChanged(object sender, EventArgs e)
        {
            // Visibility changes before Load are ignored, so the worker starts drawing only after
            // the control has loaded.
            if (m_bCtrlLoaded)
            {
                m_bCtrlVisible = this.Visible;
            }
        }
        #endregion
        #endregion ♡ Event Section ♡

        #endregion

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
        /// Designer layout: it wires the four Send click handlers and the Load, SizeChanged and
        /// VisibleChanged events. The picker starts disabled and the checkbox checked, matching the
        /// default PC-time mode.
        /// </summary>
        private void InitializeComponent()
        {
            this.M_tab_Config = new V10_TabBody();
            this.M_lblText_SN = new J13_LabelText_White_B();
            this.M_btnSky_SendSN = new A12_Button_Sky();
            this.M_btnSky_SendTime = new A12_Button_Sky();
            this.M_dTPickTimePC = new DateTimePicker();
            this.M_chk_timePC = new D20_Check_SkyText();
            this.M_lbl_TimeDev = new N10_NamedLabel();
            this.M_combo_AlarmLimit = new G33_Combo_White();
            this.M_combo_Unit = new G33_Combo_White();
            this.M_btnSky_SendUnit = new A12_Button_Sky();
            this.M_btnSky_SendLimit = new A12_Button_Sky();
            this.SuspendLayout();
            // 
            // M_tab_Config
            // 
            this.M_tab_Config.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.M_tab_Config.Location = new Point(130, 70);
            this.M_tab_Config.Name = "M_tab_Config";
            this.M_tab_Config.P_SelectedIndex = 0;
            this.M_tab_Config.Size = new Size(700, 400);
            this.M_tab_Config.TabIndex = 9;
            // 
            // M_lblText_SN
            // 
            this.M_lblText_SN.Anchor = AnchorStyles.None;
            this.M_lblText_SN.BackColor = Color.Transparent;
            this.M_lblText_SN.Location = new Point(90, 110);
            this.M_lblText_SN.Name = "M_lblText_SN";
            this.M_lblText_SN.P_Enabled = true;
            this.M_lblText_SN.P_InputText = "";
            this.M_lblText_SN.Size = new Size(500, 38);
            this.M_lblText_SN.TabIndex = 17;
            // 
            // M_btnSky_SendSN
            // 
            this.M_btnSky_SendSN.Anchor = AnchorStyles.None;
            this.M_btnSky_SendSN.BackColor = Color.Transparent;
            this.M_btnSky_SendSN.Location = new Point(630, 110);
            this.M_btnSky_SendSN.Name = "M_btnSky_SendSN";
            this.M_btnSky_SendSN.P_Enabled = true;
            this.M_btnSky_SendSN.Size = new Size(180, 40);
            this.M_btnSky_SendSN.TabIndex = 19;
            this.M_btnSky_SendSN.MouseClick += new MouseEventHandler(this.M_btnSky_SendSN_MouseClick);
            // 
            // M_btnSky_SendTime
            // 
            this.M_btnSky_SendTime.Anchor = AnchorStyles.None;
            this.M_btnSky_SendTime.BackColor = Color.Transparent;
            this.M_btnSky_SendTime.Location = new Point(630, 250);
            this.M_btnSky_SendTime.Name = "M_btnSky_SendTime";
            this.M_btnSky_SendTime.P_Enabled = true;
            this.M_btnSky_SendTime.Size = new Size(180, 40);
            this.M_btnSky_SendTime.TabIndex = 20;
            this.M_btnSky_SendTime.MouseClick += new MouseEventHandler(this.M_btnSky_SendTime_MouseClick);
            // 
            // M_dTPickTimePC
            // 
            this.M_dTPickTimePC.Anchor = AnchorStyles.None;
            this.M_dTPickTimePC.Enabled = false;
            this.M_dTPickTimePC.Font = new Font("굴림", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(129)));
            this.M_dTPickTimePC.Format = DateTimePickerFormat.Custom;
            this.M_dTPickTimePC.Location = new Point(342, 254);
            this.M_dTPickTimePC.Name = "M_dTPickTimePC";
            this.M_dTPickTimePC.Size = new Size(245, 29);
            this.M_dTPickTimePC.TabIndex = 21;
            // 
            // M_chk_timePC
            // 
            this.M_chk_timePC.Anchor = AnchorStyles.None;
            this.M_chk_timePC.BackColor = Color.Transparent;
            this.M_chk_timePC.Location = new Point(90, 250);
            this.M_chk_timePC.Name = "M_chk_timePC";
            this.M_chk_timePC.P_Checked = true;
            this.M_chk_timePC.Size = new Size(240, 37);
            this.M_chk_timePC.TabIndex = 23;
            // 
            // M_lbl_TimeDev
            // 
            this.M_lbl_TimeDev.Anchor = AnchorStyles.None;
            this.M_lbl_TimeDev.Location = new Point(90, 180);
            this.M_lbl_TimeDev.Name = "M_lbl_TimeDev";
            this.M_lbl_TimeDev.P_InputText = "";
            this.M_lbl_TimeDev.Size = new Size(600, 35);
            this.M_lbl_TimeDev.TabIndex = 24;
            // 
            // M_combo_AlarmLimit
            // 
            this.M_combo_AlarmLimit.Anchor = AnchorStyles.None;
            this.M_combo_AlarmLimit.Location = new Point(90, 390);
            this.M_combo_AlarmLimit.Name = "M_combo_AlarmLimit";
            this.M_combo_AlarmLimit.P_Enabled = true;
            this.M_combo_AlarmLimit.P_SelectedIndex = -1;
            this.M_combo_AlarmLimit.Size = new Size(560, 35);
            this.M_combo_AlarmLimit.TabIndex = 26;
            // 
            // M_combo_Unit
            // 
            this.M_combo_Unit.Anchor = AnchorStyles.None;
            this.M_combo_Unit.Location = new Point(90, 320);
            this.M_combo_Unit.Name = "M_combo_Unit";
            this.M_combo_Unit.P_Enabled = true;
            this.M_combo_Unit.P_SelectedIndex = -1;
            this.M_combo_Unit.Size = new Size(560, 35);
            this.M_combo_Unit.TabIndex = 25;
            // 
            // M_btnSky_SendUnit
            // 
            this.M_btnSky_SendUnit.Anchor = AnchorStyles.None;
            this.M_btnSky_SendUnit.BackColor = Color.Transparent;
            this.M_btnSky_SendUnit.Location = new Point(630, 320);
            this.M_btnSky_SendUnit.Name = "M_btnSky_SendUnit";
            this.M_btnSky_SendUnit.P_Enabled = true;
            this.M_btnSky_SendUnit.Size = new Size(180, 40);
            this.M_btnSky_SendUnit.TabIndex = 27;
            this.M_btnSky_SendUnit.MouseClick += new MouseEventHandler(this.M_btnSky_SendUnit_MouseClick);
            // 
            // M_btnSky_SendLimit
            // 
            this.M_btnSky_SendLimit.Anchor = AnchorStyles.None;
            this.M_btnSky_SendLimit.BackColor = Color.Transparent;
            this.M_btnSky_SendLimit.Location = new Point(630, 390);
            this.M_btnSky_SendLimit.Name = "M_btnSky_SendLimit";
            this.M_btnSky_SendLimit.P_Enabled = true;
            this.M_btnSky_SendLimit.Size = new Size(180, 40);
            this.M_btnSky_SendLimit.TabIndex = 28;
            this.M_btnSky_SendLimit.MouseClick += new MouseEventHandler(this.M_btnSky_SendLimit_MouseClick);
            // 
            // PanelConfig
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.M_btnSky_SendLimit);
            this.Controls.Add(this.M_btnSky_SendUnit);
            this.Controls.Add(this.M_combo_AlarmLimit);
            this.Controls.Add(this.M_combo_Unit);
            this.Controls.Add(this.M_lbl_TimeDev);
            this.Controls.Add(this.M_chk_timePC);
            this.Controls.Add(this.M_dTPickTimePC);
            this.Controls.Add(this.M_btnSky_SendTime);
            this.Controls.Add(this.M_btnSky_SendSN);
            this.Controls.Add(this.M_lblText_SN);
            this.Controls.Add(this.M_tab_Config);
            this.DoubleBuffered = true;
            this.Name = "MenuIcon21_Configuration";
            this.Size = new Size(960, 540);
            this.Load += new EventHandler(this.Menu_Configuration_Load);
            this.SizeChanged += new EventHandler(this.Ctrl_Connection_SizeChanged);
            this.VisibleChanged += new EventHandler(this.Menu_Configuration_VisibleChanged);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
