/*
 * Provides the settings panel, which shows four sub-panels (time, user, optional features,
 * override) one at a time under a tab strip and turns their inputs into fields of the shared
 * SerialState structures. On OK, the validators run in a fixed order and each one writes its
 * fields as it passes. The first failure selects the offending tab, shows a message, resets the
 * field and stops, but fields written by earlier steps stay changed. When every check passes, a
 * background worker sends four structures as serial packets while OK, Cancel and the menu icon
 * stay disabled. Save and Load write and read a subset of the same fields in one fixed binary
 * order, and Load then refreshes the sub-panels from the structures.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using FenvoniaCommon;
using FenvoniaCommon.BaseControls;
using FenvoniaCommon.BaseForms;
using FenvoniaCommon.Utils;

namespace ZenvoTix.Panels
{
    //================================================================
    public class MenuIcon15_Settings : UserControl
    {
        /// <summary>
        /// Disposed in Dispose only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Its selection event decides which sub-panel is visible. The error helpers also set its
        /// index to jump to the tab that holds a bad field (0 is the time tab, 3 the override/pin
        /// tab).
        /// </summary>
        private V10_TabBody tab_setting;
        /// <summary>
        /// Holds the text fields for service date, retest, period and blocking time. Its Bottom is
        /// also used when the buttons are placed on resize.
        /// </summary>
        private SubSet_Time M_subSet_Time;
        private A12_Button_Sky btnSky_OK;
        private A12_Button_Sky btnSky_Cancel;
        private SubSet_User M_subSet_User;
        private SubSet_Optional M_subSet_Optional;
        private SubSet_Override M_subSet_Override;
        private A12_Button_Sky btnSky_Save;
        private A12_Button_Sky btnSky_Load;

        /// <summary>
        /// Indexed by tab index, so its order must match the tab order set up in the constructor.
        /// </summary>
        List<UserControl> m_tabBodyList = new List<UserControl>();
        /// <summary>
        /// Starts at -1 so that the first selection of any real tab is never skipped as a repeat.
        /// </summary>
        int m_nSelectedBodyIndex = -1;

        /// <summary>
        /// Runs the packet sends off the UI thread. IsBusy is checked before each start, so a click
        /// made during a send starts nothing.
        /// </summary>
        BackgroundWorker m_bgWorkSetOK = new BackgroundWorker();

        // Alarm Density Select
        internal static byte s_Alarm_Density_Sel;

        // Optional Feature       
        internal static bool s_Service_Date_On_Off_f;
        /// <summary>
        /// Read only when the service date flag is on, where it becomes lock_out 1 or 0.
        /// </summary>
        internal static bool s_Lock_Out_On_Off_f;
        /// <summary>
        /// When true, the override time is validated and stored. When false, Override_fix_H is
        /// written as 0 and the field is ignored.
        /// </summary>
        internal static bool s_button_enable;
        /// <summary>
        /// For each of these radio bytes, only the value 1 sets the matching bit in renbera_option.
        /// Any other value clears it.
        /// </summary>
        internal static byte s_Radio_Door_Trigger_Part2;
        internal static byte s_Radio_Alarm_Relay_Part2;
        internal static byte s_Radio_Motor_Cycle_Part2;
        internal static byte s_Radio_Driver_Change_Part2;
        internal static byte s_Radio_Override_Part2;

        //================================================================
        // Construction / Destruction
        //================================================================
        public MenuIcon15_Settings()
        {
            // Must run first, because every later step uses the controls it creates.
            InitializeComponent();

            // Tab index 4 has no body in m_tabBodyList, so SelectTabBody ignores it even if it
            // were selected.
            this.tab_setting.F_SetTabNameVisible(4, false, 0);

            // Both calls write the caption of tab 3 from PART_TYPE, so running them in either
            // order gives the same caption.
            F_ChangeLanguage_Settings();    // Language
            F_SET_PART_1_2_Settings();      // PART 1 & 2

            // Subscribed after setup, so the captions and visibility set above raise no body
            // switching.
            this.tab_setting.m_tabEvent.SelectedTabChanged += M_tabEvent_SelectedTabChanged;
            // Only M_subSet_Time starts visible (the designer hides the other three). This order
            // makes tab 0 show time, 1 user, 2 optional and 3 override.
            this.m_tabBodyList.AddRange(new UserControl[] { this.M_subSet_Time, this.M_subSet_User, this.M_subSet_Optional, this.M_subSet_Override });
           
            this.m_bgWorkSetOK.WorkerSupportsCancellation = true;
            // No completion handler is attached. The finally block in DoWork is what re-enables
            // the buttons.
            this.m_bgWorkSetOK.DoWork += M_bgWorkSetOK_DoWork;
        }  

        //================================================================
        internal void F_ChangeLanguage_Settings()
        {
            // Recomputes every text from _DEF_LANG on each call, so it can be called again at any
            // time to reapply all captions, including those inside the sub-panels.
            this.btnSky_OK.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_D310_OK));
            this.btnSky_Cancel.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_D320_CANCEL));
            this.btnSky_Save.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_D341_SAVE_FILE));
            this.btnSky_Load.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_D331_LOAD_FILE));

            this.tab_setting.F_SetName(0, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_S010_TIME));
            this.tab_setting.F_SetName(1, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_S020_USER));
            this.tab_setting.F_SetName(2, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_S030_OPTIONAL_FEATURE));
            // PART_TYPE 1 gives tab 3 the pin-code caption. Every other value gives it the
            // override caption.
            if (_DEF_VERSION.PART_TYPE == 1)
                this.tab_setting.F_SetName(3, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_S810_PIN_CODE));   // Part1 -> Pin code
            else
                this.tab_setting.F_SetName(3, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_S040_OVERRIDE));   // Part2 -> Override

            this.M_subSet_Optional.F_ChangeLanguage_Set_Optional();
            this.M_subSet_Override.F_ChangeLanguage_Set_Override();
            this.M_subSet_Time.F_ChangeLanguage_Set_Time();
            this.M_subSet_User.F_ChangeLanguage_Set_User();
        }

        //================================================================
        internal void F_SET_PART_1_2_Settings()
        {
            // PART_TYPE 1 hides the user tab (index 1) and every other value shows it. The tab 3
            // caption follows the same rule as in F_ChangeLanguage_Settings.
            if (_DEF_VERSION.PART_TYPE == 1)
            {
                this.tab_setting.F_SetTabNameVisible(1, false, 0);  // User Setting
                this.tab_setting.F_SetName(3, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_S810_PIN_CODE));
            }
            else
            {
                this.tab_setting.F_SetTabNameVisible(1, true, 0);   // User Setting
                this.tab_setting.F_SetName(3, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_S040_OVERRIDE));
            }

            // Passes the same part switch down to three sub-panels. M_subSet_User gets no call
            // here.
            this.M_subSet_Time.F_SET_PART_1_2_SetTime();
            this.M_subSet_Optional.F_SET_PART_1_2_Optional();
            this.M_subSet_Override.F_SET_PART_1_2_Override();
        }

        internal void F_ClaerSettings()
        {
            // Delegates clearing to each sub-panel. The SerialState structures are not touched
            // here.
            this.M_subSet_Time.F_ClaerSettingsTime();
            this.M_subSet_User.F_ClaerSettingsUser();
            this.M_subSet_Optional.F_ClaerSettingsTime();
            this.M_subSet_Override.F_ClaerSettingsOverride();
        }

        //================================================================
        private void M_tabEvent_SelectedTabChanged(object sender, TabEventArg e)
        {
            this.SelectTabBody(e.SelectedIndex);
        }

        //================================================================
        private void SelectTabBody(int idx)
        {
            // Reselecting the current tab does nothing, so visibility is not reapplied.
            if (m_nSelectedBodyIndex == idx) return;
            // An index past the four bodies, such as 4, leaves the current body shown and the
            // stored index unchanged.
            if (m_tabBodyList.Count <= idx) return;
            
            // Set selected body's visible
            m_tabBodyList[idx].Visible = true;            
            
            // Hide other body
            for (int i=0; i < m_tabBodyList.Count; i++)
            {
                // Compares references rather than indices. Each body is in the list once, so every
                // other body is hidden.
                if (m_tabBodyList[i] != m_tabBodyList[idx])
                {
                    m_tabBodyList[i].Visible = false;
                }
            }

            // Stored after the visibility change, so the repeat check at the top compares against
            // the body now shown.
            m_nSelectedBodyIndex = idx;
        }

        //================================================================
        private void Menu_Settings_SizeChanged(object sender, EventArgs e)
        {
            // Skips the layout when the panel is hidden or 480 pixels wide or less. The previous
            // size and position are kept.
            if (!this.Visible || this.Width <= 480) return;

            // The tab strip takes 1100 by 580 of a 1280 by 720 reference area, scaled to the
            // current size.
            int origWid = 1100;
            int origHei = 580;

            // Multiplying before dividing keeps integer precision. For example, 1920 by 1080 gives
            // nW 1650 and nH 870, and then Left 135 and Top 105, which centres the strip.
            int nW = this.Width * origWid / 1280;
            int nH = this.Height * origHei / 720;

            int Left = (this.Width - nW) / 2;
            int Top = (this.Height - nH) / 2;

            this.tab_setting.Size = new Size(nW, nH);
            this.tab_setting.Location = new Point(Left, Top);

            // Puts Save and Load halfway between the bottom of the tab strip and the bottom of the
            // time panel, less one button height, then raises them by 15 pixels.
            this.btnSky_Save.Top = this.btnSky_Load.Top = (this.tab_setting.Bottom + this.M_subSet_Time.Bottom - this.btnSky_OK.Height) / 2 - 15;
            // All four buttons share one Top, so they stay in a single row.
            this.btnSky_Cancel.Top = this.btnSky_OK.Top = this.btnSky_Save.Top;
        }

        //=====================================================================================
        delegate void F_DisplaySET_ALL_CB();
        /// <summary>
        /// Called from Load, which runs on the UI thread. Invoke covers calls from other threads
        /// and blocks until the refresh has run on the UI thread.
        /// </summary>
        internal void F_DisplaySET_ALL()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new F_DisplaySET_ALL_CB(F_DisplaySET_ALL));
            }
            else
            {
                // Each sub-panel rereads its own values from the SerialState structures.
                this.M_subSet_Time.F_DisplaySET_Time();
                this.M_subSet_User.F_DisplaySET_User();             
                this.M_subSet_Optional.F_DisplaySET_Optional();
                this.M_subSet_Override.F_DisplaySET_Override();
                // Save stays disabled until the next successful OK, which enables it again.
                this.btnSky_Save.P_Enabled = false;
            }
        }
        
        //=====================================================================================
        void ShowErrorMessageValue(int _tabIdx, string[] _keyID)
        {
            // The tab is switched before the modal message, so the field in question is on screen
            // while the message is shown.
            tab_setting.P_SelectedIndex = _tabIdx;
            // This overload takes an array of text IDs. The next one takes a single text, and both
            // use the value error format.
            BaseMessageForm Dlg = new BaseMessageForm(_DEF_LANG.F_ERROR_VALUE(_keyID));
            Dlg.ShowDialog();
        }

        void ShowErrorMessageValue(int _tabIdx, string _keyText)
        {
            tab_setting.P_SelectedIndex = _tabIdx;
            BaseMessageForm Dlg = new BaseMessageForm(_DEF_LANG.F_ERROR_VALUE(_keyText));
            Dlg.ShowDialog();
        }

        /// <summary>
        /// Uses the min/max error format for a minimum that is not below its maximum.
        /// </summary>
        void ShowErrorMessageMinMax(int _tabIdx, string[] _keyID)
        {
            tab_setting.P_SelectedIndex = _tabIdx;
            BaseMessageForm Dlg = new BaseMessageForm(_DEF_LANG.F_ERROR_MIN_MAX(_keyID));
            Dlg.ShowDialog();
        }

        //=====================================================================================
        private void M_btnSky_Cancel_MouseClick(object sender, MouseEventArgs e)
        {
            // Only brings the diagnostic panel to the top. The typed values stay in the
            // sub-panels, and no structure is written or sent.
            AlcoMainForm.s_instance.ShowPanelOnTop(EN_KEY_MENU._ICON_12_DIAGNOSTIC, true);
        }

        //=====================================================================================
        private void M_btnSky_OK_MouseClick(object sender, MouseEventArgs e)
        {
            // The order matters. IsValid_Multi_RetestTime reads the retest_min and retest_max that
            // IsValid_RetestTime has just written.
            if (!this.IsValid_ServiceDate())
                return;

            if (!this.IsValid_RetestTime())
                return;

            // The same exact-text test as in IsValid_RetestTime: when both fields are "0", retest
            // is off and multi retest is forced to 0 without checking its fields.
            if (this.M_subSet_Time.P_RetestTimeMin != "0" || this.M_subSet_Time.P_RetestTimeMax != "0")
            {
                if (!this.IsValid_Multi_RetestTime())
                    return;
            }
            else
            {
                SerialState.s_Te_Config_Data_t.multi_restest_min = 0;
                SerialState.s_Te_Config_Data_t.multi_restest_max = 0;
            }

            if (!this.IsValid_Start_Restart_Period())
                return;

            // The blocking time must be 1 to 60. For example, 75 shows the error, resets the field
            // to 5 and stops before anything is sent.
            int nFirstBlockingTime = _ALCO_FX.F_StringValueToInt(this.M_subSet_Time.P_BlockingTime);
            if (nFirstBlockingTime < 1 || nFirstBlockingTime > 60)
            {
                ShowErrorMessageValue(0, _DEF_LANG.ID_S260_BLOCKING_TIME);
                this.M_subSet_Time.P_BlockingTime = 5.ToString();
                return;
            }
            // Fits a byte because of the range check above.
            SerialState.s_Te_Config_Data_t.first_blocking_time = (byte)nFirstBlockingTime;

            // Runs last among the checks, so a bad pin code still leaves every earlier field
            // written in SerialState, with nothing sent.
            if (!this.IsValid_OverrideTime_PinCode())
                return;

            // User Setting
            this.F_Set_User_Settings();

            // Optional Feature
            this.F_Set_Optional_Feature();

            try
            {
                // When a send is already running, the click has still updated the structures but
                // starts no new send.
                if (!m_bgWorkSetOK.IsBusy)
                {
                    m_bgWorkSetOK.RunWorkerAsync();
                    // Save is enabled only after a send has started, so the values saved to file
                    // are the ones just sent.
                    this.btnSky_Save.P_Enabled = true;
                    // Disables OK, Cancel and the menu icon. DoWork's finally block re-enables
                    // them on every path.
                    F_EnableSetOKButton(false);
                }
            }
            catch
            { }
        }

        //=====================================================================================
        // Valid : Service Date
        private bool IsValid_ServiceDate()
        {
            // With the service date off, the typed service date and grace period are ignored, and
            // the three related fields are zeroed.
            if (s_Service_Date_On_Off_f == false)
            {
                SerialState.s_Te_Config_Data_t.lock_out = 0;
                SerialState.s_Te_Config_Data_t.lock_out_warning = 0;
                SerialState.s_Te_Option_t.service_fix_date = 0;
            }
            else
            {
                int nServDate = _ALCO_FX.F_StringValueToInt(this.M_subSet_Time.P_ServiceDate);
                // The service date must be 1 to 365 and the grace period 0 to 255. Both fit their
                // target fields, ushort and byte.
                if (nServDate < 1 || nServDate > 365)
                {
                    ShowErrorMessageValue(0, _DEF_LANG.ID_S210_SERVICE_DATE);
                    // A bad service date is reset to 1, and the grace period is not checked.
                    this.M_subSet_Time.P_ServiceDate = 1.ToString();
                    return false;
                }
                SerialState.s_Te_Option_t.service_fix_date = (ushort)nServDate;

                int nLockoutWarning = _ALCO_FX.F_StringValueToInt(this.M_subSet_Time.P_GracePeriod);
                if (nLockoutWarning < 0 || nLockoutWarning > byte.MaxValue)
                {
                    ShowErrorMessageValue(0, _DEF_LANG.ID_S220_GRACE_PERIOD);
                    // Unlike the service date, 0 is a valid grace period. Only values above 255 or
                    // below 0 fail, and the field is then reset to 1.
                    this.M_subSet_Time.P_GracePeriod = 1.ToString();
                    return false;
                }
                SerialState.s_Te_Config_Data_t.lock_out_warning = (byte)nLockoutWarning;

                // lock_out comes only from the flag, and only on this branch.
                SerialState.s_Te_Config_Data_t.lock_out = (s_Lock_Out_On_Off_f) ? (byte)1 : (byte)0;
            }
            return true;
        }

        // Valid : Retest Time (Min/Max)
        private bool IsValid_RetestTime()
        {
            // Both values stay 0 when both texts are exactly "0". Zero is then written as the
            // disabled state. Text such as "00" or an empty field goes through the range checks
            // instead.
            int nRetestMin = 0, nRetestMax = 0;
            if (this.M_subSet_Time.P_RetestTimeMin != "0" || this.M_subSet_Time.P_RetestTimeMax != "0")
            {
                nRetestMin = _ALCO_FX.F_StringValueToInt(this.M_subSet_Time.P_RetestTimeMin);
                // The minimum must be 1 to 60 and the maximum 60 to 90. A failing field is cleared
                // to empty, not to a default.
                if (nRetestMin <= 0 || nRetestMin > 60)
                {
                    ShowErrorMessageValue(0, _DEF_LANG.L_RETEST_TIME_MIN);
                    this.M_subSet_Time.P_RetestTimeMin = string.Empty;
                    return false;
                }

                nRetestMax = _ALCO_FX.F_StringValueToInt(this.M_subSet_Time.P_RetestTimeMax);
                if (nRetestMax < 60 || nRetestMax > 90)
                {
                    ShowErrorMessageValue(0, _DEF_LANG.L_RETEST_TIME_MAX);
                    this.M_subSet_Time.P_RetestTimeMax = string.Empty;
                    return false;
                }

                // The minimum must be strictly below the maximum. For example, 60 and 60 fail and
                // both fields are cleared.
                if (nRetestMin >= nRetestMax)
                {
                    ShowErrorMessageMinMax(0, _DEF_LANG.ID_S240_RETEST_TIME);
                    this.M_subSet_Time.P_RetestTimeMin = this.M_subSet_Time.P_RetestTimeMax = string.Empty;
                    return false;
                }
            }
            // Written on both paths, so the disabled case stores 0 and 0.
            SerialState.s_Te_Config_Data_t.retest_min = (byte)nRetestMin;
            SerialState.s_Te_Config_Data_t.retest_max = (byte)nRetestMax;
            return true;
        }

        // Valid : Multi Retest Time (Min/Max)
        private bool IsValid_Multi_RetestTime()
        {
            int nMultiRetestMin = 0, nMultiRetestMax = 0;
            // Applies the same exact-text "0" test and the same ranges as IsValid_RetestTime to
            // the multi retest fields.
            if (this.M_subSet_Time.P_MultiRetestTimeMin != "0" || this.M_subSet_Time.P_MultiRetestTimeMax != "0")
            {
                nMultiRetestMin = _ALCO_FX.F_StringValueToInt(this.M_subSet_Time.P_MultiRetestTimeMin);
                if (nMultiRetestMin <= 0 || nMultiRetestMin > 60)
                {
                    ShowErrorMessageValue(0, _DEF_LANG.L_MULTI_RETEST_TIME_MIN);
                    this.M_subSet_Time.P_MultiRetestTimeMin = string.Empty;
                    return false;
                }

                nMultiRetestMax = _ALCO_FX.F_StringValueToInt(this.M_subSet_Time.P_MultiRetestTimeMax);
                if (nMultiRetestMax < 60 || nMultiRetestMax > 90)
                {
                    ShowErrorMessageValue(0, _DEF_LANG.L_MULTI_RETEST_TIME_MAX);
                    this.M_subSet_Time.P_MultiRetestTimeMax = string.Empty;
                    return false;
                }

                if (nMultiRetestMin >= nMultiRetestMax)
                {
                    ShowErrorMessageMinMax(0, _DEF_LANG.ID_S241_MULTI_RETEST_TIME);
                    this.M_subSet_Time.P_MultiRetestTimeMin = this.M_subSet_Time.P_MultiRetestTimeMax = string.Empty;
                    return false;
                }
            }

            // Depends on retest_min and retest_max already written by IsValid_RetestTime. If both
            // are 0, multi retest is zeroed whatever was typed.
            if (SerialState.s_Te_Config_Data_t.retest_min == 0 && SerialState.s_Te_Config_Data_t.retest_max == 0)
            {
                SerialState.s_Te_Config_Data_t.multi_restest_min = 0;
                SerialState.s_Te_Config_Data_t.multi_restest_max = 0;
            }
            else
            {
                SerialState.s_Te_Config_Data_t.multi_restest_min = (byte)nMultiRetestMin;
                SerialState.s_Te_Config_Data_t.multi_restest_max = (byte)nMultiRetestMax;
            }
            return true;
        }
               
        // Valid : Start Period / Restart Period
        private bool IsValid_Start_Restart_Period()
        {
            // The start period must be 1 to 60, and a bad value is reset to 3.
            int nStartPeriod = _ALCO_FX.F_StringValueToInt(this.M_subSet_Time.P_StartPeriod);
            if (nStartPeriod < 1 || nStartPeriod > 60)
            {
                ShowErrorMessageValue(0, _DEF_LANG.ID_S250_START_PERIOD);
                this.M_subSet_Time.P_StartPeriod = "3";
                return false;
            }

            int nRestartPeriod = _ALCO_FX.F_StringValueToInt(this.M_subSet_Time.P_RestartPeriod);
            // The restart period must be 1 to 60, and a bad value is reset to 30.
            if (nRestartPeriod < 1 || nRestartPeriod > 60)
            {
                ShowErrorMessageValue(0, _DEF_LANG.ID_S251_RESTART_PERIOD);
                this.M_subSet_Time.P_RestartPeriod = "30";
                return false;
            }

            // Equal values pass. For example, start 10 and restart 5 fail, and both fields are
            // reset to their defaults of 3 and 30.
            if (nStartPeriod > nRestartPeriod)
            {
                this.tab_setting.P_SelectedIndex = 0;   // Time tab
                BaseMessageForm Dlg = new BaseMessageForm(_DEF_LANG.L_ERROR_START_PERIOD);
                Dlg.ShowDialog();

                this.M_subSet_Time.P_RestartPeriod = "30";
                this.M_subSet_Time.P_StartPeriod = "3";
                return false;
            }

            // Written only after all three checks pass, so a failure here leaves the previous
            // periods in the structure.
            SerialState.s_Te_Config_Data_t.start_period = (ushort)nStartPeriod;
            SerialState.s_Te_Config_Data_t.restart_period = (ushort)nRestartPeriod;
            return true;
        }

        //=====================================================================================
        // 1. User Setting
        private void F_Set_User_Settings()
        {
            // Combo index 0 to 3 maps to mg/L, g/L, BAC and mg/100mL (codes 3, 2, 1, 5), the order
            // SubSet_User reads them in. Any other index falls back to g/L.
            switch(this.M_subSet_User.P_Combo_Unit_Index)
            {
                case 0: SerialState.s_Te_Option_t.test_unit = (byte)_ENUM.TEST_UNIT.UNIT_MG_L; break;      // mg/L
                case 1: SerialState.s_Te_Option_t.test_unit = (byte)_ENUM.TEST_UNIT.UNIT_G_L; break;       // g/L
                case 2: SerialState.s_Te_Option_t.test_unit = (byte)_ENUM.TEST_UNIT.UNIT_BAC; break;       // BAC
                case 3: SerialState.s_Te_Option_t.test_unit = (byte)_ENUM.TEST_UNIT.UNIT_PERMILLLE; break; // mg/100mL (code 5)
                default: SerialState.s_Te_Option_t.test_unit = (byte)_ENUM.TEST_UNIT.UNIT_G_L; break;
            }
            // These combo indices are stored as the codes themselves, with no mapping as there is
            // for the unit.
            SerialState.s_Te_Option_t.test_mode = (byte)this.M_subSet_User.P_Combo_DisplayMode_Index;
            SerialState.s_Te_Option_t.blow_amount = (byte)this.M_subSet_User.P_Combo_BlowLevel_Index;
            // The selection maps in steps of 5: 0 gives 5, 1 gives 10 and 3 gives 20. In an
            // unchecked context, 51 gives 260, which is stored as 4.
            SerialState.s_Te_Option_t.alarm_density = (byte)(s_Alarm_Density_Sel * 5 + 5);
            SerialState.s_Te_Config_Data_t.circumvention_mode = (byte)this.M_subSet_User.P_Combo_TypeBlowing_Index;
            // Goes into its own structure, which DoWork sends in a separate packet.
            SerialState.s_Te_G_Sensor_t.Sensitivity = (byte)this.M_subSet_User.P_Combo_GSensor_Index;
        }

        // 2. Optional Feature
        private void F_Set_Optional_Feature()
        {
            // Each option bit is set or cleared on its own, so bits of renbera_option not handled
            // here keep their current value.
            if (s_Radio_Door_Trigger_Part2 == 1)
                SerialState.s_Te_Config_Data_t.renbera_option |= (byte)EN_TEST_OPTION_RADIO._DOOR_TRIGGER;
            else
                SerialState.s_Te_Config_Data_t.renbera_option = (byte)(SerialState.s_Te_Config_Data_t.renbera_option & (byte)~EN_TEST_OPTION_RADIO._DOOR_TRIGGER);
            if (s_Radio_Alarm_Relay_Part2 == 1)
                SerialState.s_Te_Config_Data_t.renbera_option |= (byte)EN_TEST_OPTION_RADIO._ALARM_RELAY;
            else
                SerialState.s_Te_Config_Data_t.renbera_option = (byte)(SerialState.s_Te_Config_Data_t.renbera_option & (byte)~EN_TEST_OPTION_RADIO._ALARM_RELAY);
            if (s_Radio_Motor_Cycle_Part2 == 1)
                SerialState.s_Te_Config_Data_t.renbera_option |= (byte)EN_TEST_OPTION_RADIO._MOTOR_CYCLE;
            else
                SerialState.s_Te_Config_Data_t.renbera_option = (byte)(SerialState.s_Te_Config_Data_t.renbera_option & (byte)~EN_TEST_OPTION_RADIO._MOTOR_CYCLE);
            if (s_Radio_Driver_Change_Part2 == 1)
                SerialState.s_Te_Config_Data_t.renbera_option |= (byte)EN_TEST_OPTION_RADIO._DRIVER_CHANGE;
            else
                SerialState.s_Te_Config_Data_t.renbera_option = (byte)(SerialState.s_Te_Config_Data_t.renbera_option & (byte)~EN_TEST_OPTION_RADIO._DRIVER_CHANGE);

            if (s_Radio_Override_Part2 == 1)
                SerialState.s_Te_Config_Data_t.renbera_option |= (byte)EN_TEST_OPTION_RADIO._OVERRIDE;
            else
                SerialState.s_Te_Config_Data_t.renbera_option = (byte)(SerialState.s_Te_Config_Data_t.renbera_option & (byte)~EN_TEST_OPTION_RADIO._OVERRIDE);
        }

        // 3. Override Time / Pincode
        private bool IsValid_OverrideTime_PinCode()
        {
            // The override time must be 1 to 2200, which fits Override_fix_H as a ushort. A bad
            // value selects tab 3 and resets the field to 1.
            if (s_button_enable)
            {
                int nOverrideTime = _ALCO_FX.F_StringValueToInt(this.M_subSet_Override.P_OverrideTime);
                if (nOverrideTime < 1 || nOverrideTime > 2200)
                {
                    ShowErrorMessageValue(3, _DEF_LANG.L_OVERRIDE_TIME);
                    this.M_subSet_Override.P_OverrideTime = 1.ToString();
                    return false;
                }
                SerialState.s_Te_Service_t.Override_fix_H = (ushort)nOverrideTime;
            }
            else
                SerialState.s_Te_Service_t.Override_fix_H = 0;


            // Checked whatever s_button_enable is: the pin must be exactly four characters and all
            // digits, or it is reset to "3333".
            if (this.M_subSet_Override.P_PinCode.Length != 4 || !_CommonFX.F_StringIsDigit(this.M_subSet_Override.P_PinCode))
            {
                ShowErrorMessageValue(3, _DEF_LANG.ID_S810_PIN_CODE);
                this.M_subSet_Override.P_PinCode = "3333";
                return false;
            }
            try
            {
                // Each digit character is parsed on its own into its value 0 to 9. For example,
                // "4071" gives 4, 0, 7 and 1.
                SerialState.s_Te_Service_t.Pin_Code_1 = Convert.ToByte(this.M_subSet_Override.P_PinCode[0].ToString());
                SerialState.s_Te_Service_t.Pin_Code_2 = Convert.ToByte(this.M_subSet_Override.P_PinCode[1].ToString());
                SerialState.s_Te_Service_t.Pin_Code_3 = Convert.ToByte(this.M_subSet_Override.P_PinCode[2].ToString());
                SerialState.s_Te_Service_t.Pin_Code_4 = Convert.ToByte(this.M_subSet_Override.P_PinCode[3].ToString());
            }
            catch
            { }                                        
            return true;
        }


        //=================================================================
        private void M_bgWorkSetOK_DoWork(object sender, DoWorkEventArgs e)
        {
            // Sends the config, option, G-sensor and service structures in that order, each under
            // its own packet ID. It waits 1000, 1000 and then 300 ms between sends.
            try
            {
                // 1. Service Date
                byte[] send_bytes = SerialState.F_StructureToByte(SerialState.s_Te_Config_Data_t);
                // A null conversion skips only that send. The pause after it still happens.
                if (send_bytes != null)
                    PanelConnect.s_serialManager.F_SendPacket(85, (byte)send_bytes.Length, send_bytes);
                System.Threading.Thread.Sleep(1000);

                // 2. User Setting
                send_bytes = SerialState.F_StructureToByte(SerialState.s_Te_Option_t);          // (Unit, Display Mode, Blowing Level, Alarm Density)
                if (send_bytes != null)
                    PanelConnect.s_serialManager.F_SendPacket(91, (byte)send_bytes.Length, send_bytes);
                System.Threading.Thread.Sleep(1000);
                send_bytes = SerialState.F_StructureToByte(SerialState.s_Te_G_Sensor_t);        // (Sensitivity)
                if (send_bytes != null)
                    PanelConnect.s_serialManager.F_SendPacket(92, (byte)send_bytes.Length, send_bytes);
                System.Threading.Thread.Sleep(300);

                // 3. Optional Feature / Override Time / Pincode
                send_bytes = SerialState.F_StructureToByte(SerialState.s_Te_Service_t);
                if (send_bytes != null)
                    PanelConnect.s_serialManager.F_SendPacket(86, (byte)send_bytes.Length, send_bytes);
            }
            catch (Exception x)
            {
                // Any exception stops the remaining sends. Only the message is logged, and no
                // dialog appears.
                _SYSTEM_LOG.F_ERROR("Menu_Settings/m_bgWorkSetOK_DoWork: " + x.Message);
            }
            finally
            {
                // Runs on the worker thread. F_EnableSetOKButton marshals the change back to the
                // UI thread.
                F_EnableSetOKButton(true);
            }
        }

        delegate void F_EnableSetOKButton_CB(bool _enabled);
        private void F_EnableSetOKButton(bool _enabled)
        {
            // Invoke blocks the worker until the UI thread has applied the change.
            if (this.InvokeRequired)
            {
                this.Invoke(new F_EnableSetOKButton_CB(F_EnableSetOKButton), _enabled);
                return;
            }

            // Save is left as it is here. It is enabled in the OK handler and disabled after a
            // successful save.
            this.btnSky_OK.P_Enabled = this.btnSky_Cancel.P_Enabled = _enabled;
            // Keeps the settings menu icon in step with OK and Cancel, so the panel cannot be left
            // while a send is running.
            SubPanelMenu.s_instance.ActivateMenuIcon(EN_KEY_MENU._ICON_15_SETTINGS, _enabled);
        }

        //=====================================================================================
        private void M_btnSky_Save_MouseClick(object sender, MouseEventArgs e)
        {
            // Writes 25 bytes in a fixed order: a 2-byte service date, 1 warning byte, 4 retest
            // bytes, 2 two-byte periods, 2 blocking bytes, 5 user bytes, 1 option byte, a 2-byte
            // override time and 4 pin bytes. lock_out and the G-sensor sensitivity are not in the
            // file. Load reads the same order, so any change must be made in both places.
            FileStream m_MyFile = null;
            try
            {
                SaveFileDialog SaveDlg = new SaveFileDialog();
                SaveDlg.Filter = @"*.cfg|*.cfg|All Files(*.*)|*.*";							                             
                if (SaveDlg.ShowDialog() != DialogResult.OK) return;				    
				
                // The extension test ignores case. "a.CFG" is kept as it is, while "a.txt" becomes
                // "a.txt.cfg".
                FileInfo fileInfo = new FileInfo(SaveDlg.FileName);				
                if (fileInfo.Extension.ToLower() != ".cfg")	
                    SaveDlg.FileName += ".cfg";

                // FileMode.Create overwrites an existing file of the same name.
                m_MyFile = new FileStream(SaveDlg.FileName, FileMode.Create, FileAccess.Write);
                byte[] iByte = null;

                // Service Date
                iByte = System.BitConverter.GetBytes(SerialState.s_Te_Option_t.service_fix_date); 
				// BitConverter uses the machine's byte order. Load also decodes with BitConverter,
				// so files move between machines with the same byte order.
				m_MyFile.Write(iByte, 0, iByte.Length);

                m_MyFile.WriteByte(SerialState.s_Te_Config_Data_t.lock_out_warning);

                // Retest Time
                m_MyFile.WriteByte(SerialState.s_Te_Config_Data_t.retest_min);
                m_MyFile.WriteByte(SerialState.s_Te_Config_Data_t.retest_max);
                m_MyFile.WriteByte(SerialState.s_Te_Config_Data_t.multi_restest_min);
                m_MyFile.WriteByte(SerialState.s_Te_Config_Data_t.multi_restest_max);

                // Start/Restart Period
                iByte = System.BitConverter.GetBytes(SerialState.s_Te_Config_Data_t.start_period);  
				m_MyFile.Write(iByte, 0, iByte.Length);
                iByte = System.BitConverter.GetBytes(SerialState.s_Te_Config_Data_t.restart_period); 
				m_MyFile.Write(iByte, 0, iByte.Length);

                // 1st Block/2nd Block
                m_MyFile.WriteByte(SerialState.s_Te_Config_Data_t.first_blocking_time);
                m_MyFile.WriteByte(SerialState.s_Te_Config_Data_t.second_blocking_time);

                // User Setting
                m_MyFile.WriteByte(SerialState.s_Te_Option_t.test_unit);
                m_MyFile.WriteByte(SerialState.s_Te_Option_t.alarm_density);
                m_MyFile.WriteByte(SerialState.s_Te_Option_t.test_mode);
                m_MyFile.WriteByte(SerialState.s_Te_Option_t.blow_amount);
                m_MyFile.WriteByte(SerialState.s_Te_Config_Data_t.circumvention_mode);

                // Optional Feature
                m_MyFile.WriteByte(SerialState.s_Te_Config_Data_t.renbera_option);

                // Override Time
                iByte = System.BitConverter.GetBytes(SerialState.s_Te_Service_t.Override_fix_H); 
				m_MyFile.Write(iByte, 0, iByte.Length);

                // Pincode
                m_MyFile.WriteByte(SerialState.s_Te_Service_t.Pin_Code_1);
                m_MyFile.WriteByte(SerialState.s_Te_Service_t.Pin_Code_2);
                m_MyFile.WriteByte(SerialState.s_Te_Service_t.Pin_Code_3);
                m_MyFile.WriteByte(SerialState.s_Te_Service_t.Pin_Code_4);

                BaseMessageForm Dlg = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_G340_SAVED_DONE));
                Dlg.ShowDialog();
                // Save is disabled after a successful write and stays so until the next OK.
                this.btnSky_Save.P_Enabled = false;
            }
            catch (Exception x)
            {
                // A failure only logs its message. The file stays as far as it was written, and
                // Save stays enabled.
                _SYSTEM_LOG.F_ERROR("Menu_Settings/btn_Save_MouseClick: " + x.Message);
            }
            finally
            {
                // Closing in finally also covers failed writes. The early return after a cancelled
                // dialog leaves m_MyFile null.
                if (m_MyFile != null) m_MyFile.Close();
            }                      
        }

        //=====================================================================================
        private void M_btnSky_Load_MouseClick(object sender, MouseEventArgs e)
        {
            FileStream m_MyFile = null;
            try
            {
                OpenFileDialog OpenFileDlg = new OpenFileDialog();
                OpenFileDlg.Filter = @"*.cfg|*.cfg|All Files(*.*)|*.*";							
                if (OpenFileDlg.ShowDialog() != DialogResult.OK) return;								

                // Opens for reading only. The fields are assigned straight into the SerialState
                // structures, with no range checks.
                m_MyFile = new FileStream(OpenFileDlg.FileName, FileMode.Open, FileAccess.Read);
                // One 2-byte buffer is reused for each ushort field, which is decoded from offset
                // 0 each time.
                byte[] iByte = new byte[2];
                m_MyFile.Read(iByte, 0, iByte.Length); 
				SerialState.s_Te_Option_t.service_fix_date = BitConverter.ToUInt16(iByte, 0);

                // At end of file ReadByte returns -1, which the byte cast turns into 255. A short
                // file therefore fills the remaining byte fields with 255 rather than throwing.
                SerialState.s_Te_Config_Data_t.lock_out_warning = (byte)m_MyFile.ReadByte();

                // Retest Time
                SerialState.s_Te_Config_Data_t.retest_min = (byte)m_MyFile.ReadByte();
                SerialState.s_Te_Config_Data_t.retest_max = (byte)m_MyFile.ReadByte();
                SerialState.s_Te_Config_Data_t.multi_restest_min = (byte)m_MyFile.ReadByte();
                SerialState.s_Te_Config_Data_t.multi_restest_max = (byte)m_MyFile.ReadByte();

                // Start/Restart Period
                m_MyFile.Read(iByte, 0, iByte.Length); 
				SerialState.s_Te_Config_Data_t.start_period = BitConverter.ToUInt16(iByte, 0);
                m_MyFile.Read(iByte, 0, iByte.Length); 
				SerialState.s_Te_Config_Data_t.restart_period = BitConverter.ToUInt16(iByte, 0);

                // 1st Block/2nd Block
                SerialState.s_Te_Config_Data_t.first_blocking_time = (byte)m_MyFile.ReadByte();
                SerialState.s_Te_Config_Data_t.second_blocking_time = (byte)m_MyFile.ReadByte();

                // User Setting
                SerialState.s_Te_Option_t.test_unit = (byte)m_MyFile.ReadByte();
                SerialState.s_Te_Option_t.alarm_density = (byte)m_MyFile.ReadByte();
                SerialState.s_Te_Option_t.test_mode = (byte)m_MyFile.ReadByte();
                SerialState.s_Te_Option_t.blow_amount = (byte)m_MyFile.ReadByte();
                SerialState.s_Te_Config_Data_t.circumvention_mode = (byte)m_MyFile.ReadByte();

                // Optional Feature
                SerialState.s_Te_Config_Data_t.renbera_option = (byte)m_MyFile.ReadByte();

                // Override Time
                m_MyFile.Read(iByte, 0, iByte.Length); 
				SerialState.s_Te_Service_t.Override_fix_H = BitConverter.ToUInt16(iByte, 0);

                // Pincode
                SerialState.s_Te_Service_t.Pin_Code_1 = (byte)m_MyFile.ReadByte();
                SerialState.s_Te_Service_t.Pin_Code_2 = (byte)m_MyFile.ReadByte();
                SerialState.s_Te_Service_t.Pin_Code_3 = (byte)m_MyFile.ReadByte();
                SerialState.s_Te_Service_t.Pin_Code_4 = (byte)m_MyFile.ReadByte();

                // Only updates the display and disables Save. Nothing is sent, and on the next OK
                // the structures are rebuilt from the sub-panel fields.
                this.F_DisplaySET_ALL();
            }
            catch (Exception x)
            {
                // Fields read before the failure keep their new values in the structures, but the
                // panels are not refreshed.
                _SYSTEM_LOG.F_ERROR("Menu_Settings/btn_Load_MouseClick: " + x.Message);
            }
            finally
            {
                if (m_MyFile != null) m_MyFile.Close();
            }            
        }

        //=====================================================================================
        protected override void Dispose(bool disposing)
        {
            // The base Dispose still runs when components is null.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //=====================================================================================
        private void InitializeComponent()
        {
            this.tab_setting = new FenvoniaCommon.BaseControls.V10_TabBody();
            this.M_subSet_Time = new ZenvoTix.Panels.SubSet_Time();
            this.btnSky_OK = new FenvoniaCommon.BaseControls.A12_Button_Sky();
            this.btnSky_Cancel = new FenvoniaCommon.BaseControls.A12_Button_Sky();
            this.M_subSet_User = new ZenvoTix.Panels.SubSet_User();
            this.M_subSet_Optional = new ZenvoTix.Panels.SubSet_Optional();
            this.M_subSet_Override = new ZenvoTix.Panels.SubSet_Override();
            this.btnSky_Save = new FenvoniaCommon.BaseControls.A12_Button_Sky();
            this.btnSky_Load = new FenvoniaCommon.BaseControls.A12_Button_Sky();
            this.SuspendLayout();
            // 
            // tab_setting
            // 
            this.tab_setting.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.tab_setting.Location = new System.Drawing.Point(130, 70);
            this.tab_setting.Name = "tab_setting";
            this.tab_setting.P_SelectedIndex = 0;
            this.tab_setting.Size = new System.Drawing.Size(700, 400);
            this.tab_setting.TabIndex = 10;
            // 
            // M_subSet_Time
            // 
            this.M_subSet_Time.Anchor = AnchorStyles.None;
            this.M_subSet_Time.BackColor = System.Drawing.Color.Transparent;
            this.M_subSet_Time.Location = new System.Drawing.Point(60, 70);
            this.M_subSet_Time.Name = "m_subSet_Time";
            this.M_subSet_Time.Size = new System.Drawing.Size(840, 400);
            this.M_subSet_Time.TabIndex = 11;
            // 
            // btnSky_OK
            // 
            this.btnSky_OK.Anchor = AnchorStyles.None;
            this.btnSky_OK.BackColor = System.Drawing.Color.Transparent;
            this.btnSky_OK.Location = new System.Drawing.Point(75, 460);
            this.btnSky_OK.Name = "btnSky_OK";
            this.btnSky_OK.P_Enabled = true;
            this.btnSky_OK.Size = new System.Drawing.Size(180, 40);
            this.btnSky_OK.TabIndex = 13;
            this.btnSky_OK.MouseClick += M_btnSky_OK_MouseClick;
            // 
            // btnSky_Cancel
            // 
            this.btnSky_Cancel.Anchor = AnchorStyles.None;
            this.btnSky_Cancel.BackColor = System.Drawing.Color.Transparent;
            this.btnSky_Cancel.Location = new System.Drawing.Point(285, 460);
            this.btnSky_Cancel.Name = "BTNSky_Cancel";
            this.btnSky_Cancel.P_Enabled = true;
            this.btnSky_Cancel.Size = new System.Drawing.Size(180, 40);
            this.btnSky_Cancel.TabIndex = 12;
            this.btnSky_Cancel.MouseClick += M_btnSky_Cancel_MouseClick;
            // 
            // M_subSet_User
            // 
            this.M_subSet_User.Anchor = AnchorStyles.None;
            this.M_subSet_User.BackColor = System.Drawing.Color.Transparent;
            this.M_subSet_User.Location = new System.Drawing.Point(80, 70);
            this.M_subSet_User.Name = "m_subSet_User";
            this.M_subSet_User.Size = new System.Drawing.Size(800, 400);
            this.M_subSet_User.TabIndex = 14;
            this.M_subSet_User.Visible = false;
            // 
            // M_subSet_Optional
            // 
            this.M_subSet_Optional.Anchor = AnchorStyles.None;
            this.M_subSet_Optional.BackColor = System.Drawing.Color.Transparent;
            this.M_subSet_Optional.Location = new System.Drawing.Point(80, 70);
            this.M_subSet_Optional.Name = "m_subSet_Optional";
            this.M_subSet_Optional.Size = new System.Drawing.Size(800, 400);
            this.M_subSet_Optional.TabIndex = 15;
            this.M_subSet_Optional.Visible = false;
            // 
            // M_subSet_Override
            // 
            this.M_subSet_Override.Anchor = AnchorStyles.None;
            this.M_subSet_Override.BackColor = System.Drawing.Color.Transparent;
            this.M_subSet_Override.Location = new System.Drawing.Point(80, 70);
            this.M_subSet_Override.Name = "m_subSet_Override";
            this.M_subSet_Override.Size = new System.Drawing.Size(800, 400);
            this.M_subSet_Override.TabIndex = 16;
            this.M_subSet_Override.Visible = false;
            // 
            // btnSky_Save
            // 
            this.btnSky_Save.Anchor = AnchorStyles.None;
            this.btnSky_Save.BackColor = System.Drawing.Color.Transparent;
            this.btnSky_Save.Location = new System.Drawing.Point(495, 460);
            this.btnSky_Save.Name = "btnSky_Save";
            this.btnSky_Save.P_Enabled = true;
            this.btnSky_Save.Size = new System.Drawing.Size(180, 40);
            this.btnSky_Save.TabIndex = 17;
            this.btnSky_Save.MouseClick += M_btnSky_Save_MouseClick;            
            // 
            // btnSky_Load
            // 
            this.btnSky_Load.Anchor = AnchorStyles.None;
            this.btnSky_Load.BackColor = System.Drawing.Color.Transparent;
            this.btnSky_Load.Location = new System.Drawing.Point(705, 460);
            this.btnSky_Load.Name = "btnSky_Load";
            this.btnSky_Load.P_Enabled = true;
            this.btnSky_Load.Size = new System.Drawing.Size(180, 40);
            this.btnSky_Load.TabIndex = 18;
            this.btnSky_Load.MouseClick += M_btnSky_Load_MouseClick;
            // 
            // Menu_Settings
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.btnSky_Load);
            this.Controls.Add(this.btnSky_Save);            
            this.Controls.Add(this.btnSky_Cancel);
            this.Controls.Add(this.btnSky_OK);
            this.Controls.Add(this.M_subSet_Time);
            this.Controls.Add(this.M_subSet_Override);
            this.Controls.Add(this.M_subSet_Optional);
            this.Controls.Add(this.M_subSet_User);            
            this.Controls.Add(this.tab_setting);
            this.DoubleBuffered = true;
            this.Name = "Menu_Settings";
            this.Size = new System.Drawing.Size(960, 540);
            this.SizeChanged += Menu_Settings_SizeChanged;
            this.ResumeLayout(false);

        }
    }
}
