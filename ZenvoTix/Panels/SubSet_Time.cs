/*
 * Runs a settings panel for time options: service date and grace period in days, start, restart
 * and blocking periods in minutes, and retest and multi-retest min/max ranges, plus on/off
 * switches for service date and lock-out. The constructor sets input limits and localized labels,
 * lays the panel out for the current part type, and then hooks the switch and retest events.
 * F_DisplaySET_Time fills the fields from the stored SerialState configuration, and
 * F_ClaerSettingsTime resets them all to "0". Switch changes are copied into static flags on
 * MenuIcon15_Settings, and callers read field values back through the string properties declared
 * with the designer fields.
 */
using System;
using System.Windows.Forms;
using FenvoniaCommon;
using FenvoniaCommon.Utils;
using FenvoniaCommon.BaseControls;

namespace ZenvoTix.Panels {
    public partial class SubSet_Time : UserControl {
        #region [PROC]
        #region -VAR
        bool m_bLoaded;
        #endregion -VAR

        #region +PROPERTY
        #endregion +PROPERTY

        #region +CONSTRUCTOR, DESTRUCTOR
        public SubSet_Time() {
            InitializeComponent();
            // UIChange configures controls that InitializeComponent creates, so it must run after
            // it. Its call to F_ActivateServiceDate sets the enabled states first, so the layout
            // step below can then override them for part type 1.
            UIChange();

            F_SET_PART_1_2_SetTime();

            // The handlers are attached only after the initial setup, so the first enable sync in
            // UIChange is made by a direct call rather than through these events.
            on_ServiceDate.m_onOffEvent.OnOffChanged += M_on_ServiceDate_OnOffChanged;
            on_LockOut.m_onOffEvent.OnOffChanged += M_on_LockOut_OnOffChanged;

            // Only changes to the retest fields are watched, because they decide whether the
            // multi-retest row can be edited.
            minMax_Retest.F_AddTextChangedEventAll(M_minMax_Retest_TextChanged);
        }
        #endregion +CONSTRUCTOR, DESTRUCTOR

        #region +METHOD

        void UIChange() {
            lblText_ServiceDate.m_bKeepNameEnabled = true;

            F_ChangeLanguage_Set_Time();
            
            // The service date and start, restart and blocking fields take plain ranges. The grace
            // field gets an extra third argument of 0, which matches its range label showing 0 as
            // the off value.
            lblText_ServiceDate.F_SetInputNumberOnly(1, 365);
            lblText_GracePeriod.F_SetInputNumberOnly(1, 365, 0);

            lblText_Start.F_SetInputNumberOnly(1, 60);
            lblText_Restart.F_SetInputNumberOnly(1, 60);
            lblText_Blocking.F_SetInputNumberOnly(1, 60);
            
            // For both min/max controls, min accepts 1–60 and max accepts 60–90. Each also gets a
            // 0 argument, which matches the range text at 479 listing 0/0 as off.
            minMax_Retest.F_SetInputNumberOnlyMIN(1, 60, 0);
            minMax_Retest.F_SetInputNumberOnlyMAX(60, 90, 0);

            minMax_MultiRetest.F_SetInputNumberOnlyMIN(1, 60, 0);
            minMax_MultiRetest.F_SetInputNumberOnlyMAX(60, 90, 0);

            // The designer starts the switch at false, so the lock-out and service-date controls
            // begin disabled unless part type 1 re-enables the rows.
            F_ActivateServiceDate(on_ServiceDate.P_ON);
        }

        /// <summary>
        /// This method is internal so it can be re-run to relabel the panel after a language change
        /// without rebuilding it.
        /// </summary>
        internal void F_ChangeLanguage_Set_Time() {
            lbl_LockOut.Text = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_S230_LOCK_OUT);
            lbl_RangeServiceDate.Text = _ALCO_FX.F_GetRangeString(1, 365, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_S070_DAYS), "");
            lbl_RangeGrace.Text = _ALCO_FX.F_GetRangeString(1, 365, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_S070_DAYS), "") + " (" + _DEF_LANG.GET_TEXT(_DEF_LANG.ID_S100_OFF) + ": 0)";

            lbl_RangeStart.Text = lbl_RangeRestart.Text = _ALCO_FX.F_GetRangeString(1, 60, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_S080_MINS), "");
            lbl_RangeBlocking.Text = _ALCO_FX.F_GetRangeString(1, 60, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_S080_MINS), "");

            lblText_ServiceDate.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_S210_SERVICE_DATE));
            lblText_GracePeriod.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_S220_GRACE_PERIOD));

            minMax_Retest.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_S240_RETEST_TIME));
            minMax_MultiRetest.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_S241_MULTI_RETEST_TIME));

            minMax_Retest.F_SetMinMaxName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_S050_MIN), _DEF_LANG.GET_TEXT(_DEF_LANG.ID_S060_MAX));
            minMax_MultiRetest.F_SetMinMaxName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_S050_MIN), _DEF_LANG.GET_TEXT(_DEF_LANG.ID_S060_MAX));

            // The text has the form "(MIN: 1~60 MINS / MAX: 60~90 MINS) (OFF: MIN 0 / MAX 0)",
            // with each capitalized word taken from the language table. It repeats the limits set
            // in UIChange, so the two must be kept in sync.
            string str = "(" + _DEF_LANG.GET_TEXT(_DEF_LANG.ID_S050_MIN) + ": " + 1 + "~" + 60 + " " + _DEF_LANG.GET_TEXT(_DEF_LANG.ID_S080_MINS) + " / " + _DEF_LANG.GET_TEXT(_DEF_LANG.ID_S060_MAX) + ": " + 60 + "~" + 90 + " "+ _DEF_LANG.GET_TEXT(_DEF_LANG.ID_S080_MINS)+  ") (" + _DEF_LANG.GET_TEXT(_DEF_LANG.ID_S100_OFF) + ": "  + _DEF_LANG.GET_TEXT(_DEF_LANG.ID_S050_MIN) + " 0 / " + _DEF_LANG.GET_TEXT(_DEF_LANG.ID_S060_MAX) + " 0)";
            lbl_RangeRetest.Text = lbl_RangeMultiRetest.Text = str;

            lblText_Start.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_S250_START_PERIOD));
            lblText_Restart.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_S251_RESTART_PERIOD));
            lblText_Blocking.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_S260_BLOCKING_TIME));


        }

        /// <summary>
        /// For part type 1, the second panel and both switches are hidden. The service-date and
        /// grace rows move to dpn_TimePart2.Top + 30 and keep their gap: with the designer values,
        /// gap = 75 − 25 = 50, so the rows land at 150 and 200. Both rows are then always enabled.
        /// For other part types the rows align with lbl_LockOut (25 and 75), and whether they are
        /// enabled follows the service-date switch.
        /// </summary>
        internal void F_SET_PART_1_2_SetTime() {
            if (_DEF_VERSION.PART_TYPE == 1) {
                dpn_TimePart2.Visible = false;

                lbl_LockOut.Visible = on_LockOut.Visible = on_ServiceDate.Visible = false;

                int nk_Top = lblText_GracePeriod.Top - lblText_ServiceDate.Top;
                lbl_RangeServiceDate.Top = lblText_ServiceDate.Top = dpn_TimePart2.Top + 30;
                lbl_RangeGrace.Top = lblText_GracePeriod.Top = lblText_ServiceDate.Top + nk_Top;

                lblText_ServiceDate.P_Enabled = lblText_GracePeriod.P_Enabled = lbl_RangeServiceDate.P_Enabled = lbl_RangeGrace.P_Enabled = true;
            }
            else {
                dpn_TimePart2.Visible = true;

                lbl_LockOut.Visible = on_LockOut.Visible = on_ServiceDate.Visible = true;

                int nk_Top = lblText_GracePeriod.Top - lblText_ServiceDate.Top;
                lbl_RangeServiceDate.Top = lblText_ServiceDate.Top = lbl_LockOut.Top;
                lbl_RangeGrace.Top = lblText_GracePeriod.Top = lblText_ServiceDate.Top + nk_Top;

                lblText_ServiceDate.P_Enabled = lblText_GracePeriod.P_Enabled = lbl_RangeServiceDate.P_Enabled = lbl_RangeGrace.P_Enabled = on_ServiceDate.P_ON;
            }
        }
        #endregion +METHOD

        #region =EVENT
        private void SubSet_Time_Load(object sender, EventArgs e) {
            m_bLoaded = true;
        }

        private void SubSet_Time_VisibleChanged(object sender, EventArgs e) {
        }

        private void M_on_ServiceDate_OnOffChanged(object sender, OnOffEventArg e) {
            F_ActivateServiceDate(e.OnOff);
        }

        /// <summary>
        /// This publishes the switch state to a static flag, and the lock-out label and switch
        /// always follow it. The service-date and grace rows follow it only when the part type is
        /// not 1, because part type 1 keeps them permanently enabled.
        /// </summary>
        void F_ActivateServiceDate(bool _onOff) {
            MenuIcon15_Settings.s_Service_Date_On_Off_f = _onOff;

            lbl_LockOut.P_Enabled = _onOff;
            on_LockOut.F_SetEnabled(_onOff);

            
            if (_DEF_VERSION.PART_TYPE != 1) {
                lbl_RangeServiceDate.P_Enabled =
                lbl_RangeGrace.P_Enabled =

                lblText_ServiceDate.P_Enabled =
                lblText_GracePeriod.P_Enabled = _onOff;
            }
        }

        /// <summary>
        /// The lock-out switch changes no controls; it only records its state in the static flag.
        /// </summary>
        private void M_on_LockOut_OnOffChanged(object sender, OnOffEventArg e) {
            MenuIcon15_Settings.s_Lock_Out_On_Off_f = e.OnOff;
        }

        void M_minMax_Retest_TextChanged(object sender, EventArgs e) {
            // Multi-retest is enabled when either retest bound is neither empty nor exactly "0".
            // For example, min "0" with max "75" enables it, while both "0", or both empty,
            // disables it.
            if ((minMax_Retest.P_InputTextMin != string.Empty && minMax_Retest.P_InputTextMin != "0")
                || (minMax_Retest.P_InputTextMax != string.Empty && minMax_Retest.P_InputTextMax != "0")
                ) {
                minMax_MultiRetest.P_Enabled
                    = lbl_RangeMultiRetest.P_Enabled = true;

                return;
            }

            minMax_MultiRetest.P_Enabled
                = lbl_RangeMultiRetest.P_Enabled = false;
        }

        #endregion =EVENT

        #region =DISPLAY DATA ON LOAD
        internal void F_DisplaySET_Time() {
            // The service-date switch is on for any nonzero stored date. Lock-out is on only when
            // its stored value is exactly 1.
            on_ServiceDate.P_ON = SerialState.s_Te_Option_t.service_fix_date != 0;
            on_LockOut.P_ON = SerialState.s_Te_Config_Data_t.lock_out== 1;

            lblText_ServiceDate.P_InputText = SerialState.s_Te_Option_t.service_fix_date.ToString();
            lblText_GracePeriod.P_InputText = SerialState.s_Te_Config_Data_t.lock_out_warning.ToString();

            minMax_Retest.P_InputTextMin = SerialState.s_Te_Config_Data_t.retest_min.ToString();
            minMax_Retest.P_InputTextMax = SerialState.s_Te_Config_Data_t.retest_max.ToString();

            minMax_MultiRetest.P_InputTextMin = SerialState.s_Te_Config_Data_t.multi_restest_min.ToString();
            minMax_MultiRetest.P_InputTextMax = SerialState.s_Te_Config_Data_t.multi_restest_max.ToString();


            lblText_Start.P_InputText = SerialState.s_Te_Config_Data_t.start_period.ToString();
            lblText_Restart.P_InputText = SerialState.s_Te_Config_Data_t.restart_period.ToString();
            lblText_Blocking.P_InputText = SerialState.s_Te_Config_Data_t.first_blocking_time.ToString();
        }
        internal void F_ClaerSettingsTime() {

            // This turns both switches off and sets every text field to "0", the value the range
            // labels list as off.
            on_ServiceDate.P_ON = on_LockOut.P_ON = false;

            lblText_ServiceDate.P_InputText 
                = lblText_GracePeriod.P_InputText

                = minMax_Retest.P_InputTextMin
                = minMax_Retest.P_InputTextMax

                = minMax_MultiRetest.P_InputTextMin
                = minMax_MultiRetest.P_InputTextMax

                = lblText_Start.P_InputText
                = lblText_Restart.P_InputText
                = lblText_Blocking.P_InputText

                = "0";
        }
        #endregion =DISPLAY DATA ON LOAD
        #endregion [PROC]
    }
}
