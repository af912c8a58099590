/*
 * Drives the filter side of a test-log panel: it lays out the date-range and test-type filter
 * cards, localizes captions, grid headers and code-to-text dictionaries, and resets the log grid
 * and filters. InitializeFilterCardLayout moves the date pickers into a card, hides them behind
 * custom date boxes and creates the bottom buttons. SetLanguage and ApplyDateRangeFilterUiState
 * use those created controls and null-check them first. A shared isCheckboxChanging flag is raised
 * around checkbox changes made in code, so the CheckedChanged handlers return early instead of
 * reacting. The date-range checkbox decides whether the pickers, date boxes and preset buttons are
 * enabled, and SetDeviceInformation marshals itself onto the UI thread.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZenvoTix.Panels;
using FenvoniaCommon.BaseControls;
using FenvoniaCommon.Utils;

namespace ZenvoTix.Panels
{
    public partial class PanelTestLog : UserControl
    {
        /// <summary>
        /// Sets a seven-day window ending today: for today 10 March, begin is 3 March and end is 10
        /// March, both at midnight because DateTime.Today has no time part. The click is ignored
        /// while a checkbox change made in code is in progress.
        /// </summary>
        void BTNDark_FilterWeek_MouseClick(object sender, MouseEventArgs e)
        {
            if (isCheckboxChanging) return;

            DTP_DateEnd.Value = DateTime.Today;
            DTP_DateBegin.Value = DateTime.Today.AddDays(-7);
            // The flag makes CB_TestDate_CheckedChanged return early, so
            // ApplyDateRangeFilterUiState is not re-run here; ApplyDateRangeFilterUiState enables
            // these buttons only while CB_TestDate is checked.
            isCheckboxChanging = true;
            CB_TestDate.P_Checked = true;
            isCheckboxChanging = false;
        }
        /// <summary>
        /// Collapses the range to a single day: begin and end both get today's midnight value.
        /// </summary>
        void BTNDark_FilterToday_MouseClick(object sender, MouseEventArgs e)
        {
            if (isCheckboxChanging) return;

            DateTime today = DateTime.Today;
            // The chained assignment sets DTP_DateBegin first and then DTP_DateEnd to one captured
            // value, so both agree even if the call spans midnight.
            DTP_DateEnd.Value = DTP_DateBegin.Value = today;
            isCheckboxChanging = true;
            CB_TestDate.P_Checked = true;
            isCheckboxChanging = false;
        }
        void DTP_DateEnd_ValueChanged(object sender, EventArgs e)
        {

        }

        void DTP_DateBegin_ValueChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Pulls the user-visible texts from the language table: checkbox and button captions, grid
        /// headers and formats, the sampling-mode and error dictionaries, the pass/fail texts and
        /// the picker formats. It can run again after a language change because each dictionary is
        /// cleared before it is refilled.
        /// </summary>
        internal void SetLanguage()
        {
            CB_TestTypeMP.SetText(FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U452_MP));
            CB_TestTypeFunnel.SetText(FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U453_FUNNEL));
            UpdateFilterActionButtonCaptions();

            CB_TestModeNormal.SetText(FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U441_NORMAL));
            CB_TestModePassive.SetText(FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U444_PASSIVE));
            CB_Test_MA_ON.SetText(FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U455_MA_ON));

            CB_TestResultPass.SetText(FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U421_PASS));
            CB_TestResultFail.SetText(FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U422_FAIL));
            CB_TestResultError.SetText(FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U424_ERROR));

            // AM and PM captions are literal and do not change with the language.
            CB_TimeAM.SetText("AM");
            CB_TimePM.SetText("PM");

            // The date format string is appended in parentheses, so the user sees the expected
            // format next to the toggle.
            CB_TestDate.SetText(FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U431_TEST_DATE) + " (" + FenvoniaCommon._DEF_VERSION.F_GetLangFormat_DATE() + ")");
            // Re-positions the toggle after its caption changed, since the layout measures the
            // card caption and the toggle's own size.
            LayoutDateRangeToggle();

            BTNSky_ReadLog.F_SetText(FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U010_READ_LOG));
            BTNSky_DelLog.F_SetText(FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U020_DELETE_LOG));
            // The bottom buttons exist only after InitializeFilterCardLayout, which creates all
            // three together, so checking m_btnScanLog covers the other two.
            if (m_btnScanLog != null)
            {
                m_btnScanLog.Caption = FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U010_READ_LOG);
                m_btnExportList.Caption = FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U556_EXPORT_LIST_BTN);
                m_btnExportTest.Caption = FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U557_EXPORT_TEST_BTN);
            }
            if (m_btnPrint != null)
                m_btnPrint.Caption = FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U035_PRINT);

            // Table Language
            DGV_TestLog.Columns.Contains(FenvoniaCommon._DEF_LANG.ID_U409_SELECT[0]);
            // Each language ID is an array whose first element is the grid column name, while the
            // whole array goes to GET_TEXT. Columns the grid does not contain are skipped.
            if (DGV_TestLog.Columns.Contains(FenvoniaCommon._DEF_LANG.ID_U410_TEST_NUMBER[0]))
                DGV_TestLog.Columns[FenvoniaCommon._DEF_LANG.ID_U410_TEST_NUMBER[0]].HeaderText = FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U410_TEST_NUMBER);
            if (DGV_TestLog.Columns.Contains(FenvoniaCommon._DEF_LANG.ID_U420_RESULT[0]))
                DGV_TestLog.Columns[FenvoniaCommon._DEF_LANG.ID_U420_RESULT[0]].HeaderText = FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U420_RESULT);
            if (DGV_TestLog.Columns.Contains(FenvoniaCommon._DEF_LANG.ID_U425_DENSITY[0]))
                DGV_TestLog.Columns[FenvoniaCommon._DEF_LANG.ID_U425_DENSITY[0]].HeaderText = FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U425_DENSITY);

            if (DGV_TestLog.Columns.Contains(FenvoniaCommon._DEF_LANG.ID_U430_TEST_DATE_TIME[0]))
            {
                // This date-time column and the test date column below take the time format from
                // the version settings, while the calibration date column uses the date format.
                DGV_TestLog.Columns[FenvoniaCommon._DEF_LANG.ID_U430_TEST_DATE_TIME[0]].DefaultCellStyle.Format = FenvoniaCommon._DEF_VERSION.F_GetLangFormat_TIME();
                DGV_TestLog.Columns[FenvoniaCommon._DEF_LANG.ID_U430_TEST_DATE_TIME[0]].HeaderText = FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U430_TEST_DATE_TIME);
            }
            if (DGV_TestLog.Columns.Contains(FenvoniaCommon._DEF_LANG.ID_U431_TEST_DATE[0]))
            {
                DGV_TestLog.Columns[FenvoniaCommon._DEF_LANG.ID_U431_TEST_DATE[0]].DefaultCellStyle.Format = FenvoniaCommon._DEF_VERSION.F_GetLangFormat_TIME();
                DGV_TestLog.Columns[FenvoniaCommon._DEF_LANG.ID_U431_TEST_DATE[0]].HeaderText = FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U431_TEST_DATE);
            }
            if (DGV_TestLog.Columns.Contains(FenvoniaCommon._DEF_LANG.ID_U433_TEST_TIME[0]))
            {
                // "tt hh:mm" puts the AM/PM designator first on a 12-hour clock, so a test at
                // 14:05 shows as "PM 02:05" under an English culture. The width is fixed at 120
                // pixels.
                DGV_TestLog.Columns[FenvoniaCommon._DEF_LANG.ID_U433_TEST_TIME[0]].DefaultCellStyle.Format = "tt hh:mm";
                DGV_TestLog.Columns[FenvoniaCommon._DEF_LANG.ID_U433_TEST_TIME[0]].HeaderText = FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U433_TEST_TIME);
                DGV_TestLog.Columns[FenvoniaCommon._DEF_LANG.ID_U433_TEST_TIME[0]].Width = 120;
            }
            if (DGV_TestLog.Columns.Contains(FenvoniaCommon._DEF_LANG.ID_U450_TEST_TYPE[0]))
                DGV_TestLog.Columns[FenvoniaCommon._DEF_LANG.ID_U450_TEST_TYPE[0]].HeaderText = FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U450_TEST_TYPE);
            if (DGV_TestLog.Columns.Contains(FenvoniaCommon._DEF_LANG.ID_U454_MA_RESULT[0]))
                DGV_TestLog.Columns[FenvoniaCommon._DEF_LANG.ID_U454_MA_RESULT[0]].HeaderText = FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U454_MA_RESULT);
            if (DGV_TestLog.Columns.Contains(FenvoniaCommon._DEF_LANG.ID_U440_TEST_MODE[0]))
                DGV_TestLog.Columns[FenvoniaCommon._DEF_LANG.ID_U440_TEST_MODE[0]].HeaderText = FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U440_TEST_MODE);
            if (DGV_TestLog.Columns.Contains(FenvoniaCommon._DEF_LANG.ID_S410_UNIT[0]))
                DGV_TestLog.Columns[FenvoniaCommon._DEF_LANG.ID_S410_UNIT[0]].HeaderText = FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_S410_UNIT);
            // The temperature header gets a fixed suffix naming both Celsius and Fahrenheit.
            if (DGV_TestLog.Columns.Contains(FenvoniaCommon._DEF_LANG.ID_U760_TEMPERATURE[0]))
                DGV_TestLog.Columns[FenvoniaCommon._DEF_LANG.ID_U760_TEMPERATURE[0]].HeaderText = FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U760_TEMPERATURE) + " [°C / °F]";

            if (DGV_TestLog.Columns.Contains(FenvoniaCommon._DEF_LANG.ID_U470_CAL_DATE[0]))
            {
                DGV_TestLog.Columns[FenvoniaCommon._DEF_LANG.ID_U470_CAL_DATE[0]].DefaultCellStyle.Format = FenvoniaCommon._DEF_VERSION.F_GetLangFormat_DATE();
                DGV_TestLog.Columns[FenvoniaCommon._DEF_LANG.ID_U470_CAL_DATE[0]].HeaderText = FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U470_CAL_DATE);
            }
            if (DGV_TestLog.Columns.Contains(FenvoniaCommon._DEF_LANG.ID_U480_SERIAL_NUMBER[0]))
                DGV_TestLog.Columns[FenvoniaCommon._DEF_LANG.ID_U480_SERIAL_NUMBER[0]].HeaderText = FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U480_SERIAL_NUMBER);

            if (DGV_TestLog.Columns.Contains(FenvoniaCommon._DEF_LANG.ID_U490_UNIT_MODEL[0]))
                DGV_TestLog.Columns[FenvoniaCommon._DEF_LANG.ID_U490_UNIT_MODEL[0]].HeaderText = FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U490_UNIT_MODEL);
            // Runs after the unit model header is set, and may hide that column depending on the
            // device version check.
            ApplyUnitVisibilityByDensityMode();

            if (DGV_TestLog.Columns.Contains(FenvoniaCommon._DEF_LANG.ID_U500_FIRMWARE_VERSION[0]))
                DGV_TestLog.Columns[FenvoniaCommon._DEF_LANG.ID_U500_FIRMWARE_VERSION[0]].HeaderText = FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U500_FIRMWARE_VERSION);

            if (DGV_TestLog.Columns.Contains(FenvoniaCommon._DEF_LANG.ID_U740_BATTERY_LEVEL[0]))
            {
                DGV_TestLog.Columns[FenvoniaCommon._DEF_LANG.ID_U740_BATTERY_LEVEL[0]].HeaderText = FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U740_BATTERY_LEVEL);
                DGV_TestLog.Columns[FenvoniaCommon._DEF_LANG.ID_U740_BATTERY_LEVEL[0]].Width = 100;
            }
            if (DGV_TestLog.Columns.Contains(FenvoniaCommon._DEF_LANG.ID_U750_ALARM_LIMIT[0]))
                DGV_TestLog.Columns[FenvoniaCommon._DEF_LANG.ID_U750_ALARM_LIMIT[0]].HeaderText = FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U750_ALARM_LIMIT);

            // Cleared first because Dictionary.Add throws on a duplicate key when SetLanguage runs
            // a second time. The keys are sampling-mode codes 0 to 3 plus 10.
            S_DIC_SAMPLING_MODE_50AD.Clear();
            S_DIC_SAMPLING_MODE_50AD.Add(0, FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U441_NORMAL));
            S_DIC_SAMPLING_MODE_50AD.Add(1, FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U442_QUICK));
            S_DIC_SAMPLING_MODE_50AD.Add(2, FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U443_MANUAL));
            S_DIC_SAMPLING_MODE_50AD.Add(3, FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U444_PASSIVE));
            S_DIC_SAMPLING_MODE_50AD.Add(10, FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U445_ERROR));

            // Error codes 1 to 6 map to localized texts, but not in language-ID order: code 1
            // takes the battery-low text and code 5 the blow text.
            S_DIC_ERROR_50AD.Clear();
            S_DIC_ERROR_50AD.Add(1, FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U710_BATTERY_LOW_ERROR));
            S_DIC_ERROR_50AD.Add(2, FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U712_FLICK_ERROR));
            S_DIC_ERROR_50AD.Add(3, FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U713_TIMEOUT_ERROR));
            S_DIC_ERROR_50AD.Add(4, FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U714_OFFSET_ERROR));
            S_DIC_ERROR_50AD.Add(5, FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U711_BLOW_ERROR));
            S_DIC_ERROR_50AD.Add(6, FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U715_SOL_ERROR));

            // Only slots 0 (pass) and 1 (fail) are overwritten. A null array, or one with fewer
            // than two slots, is left untouched.
            if (SA_TEST_RESULT_TXT_50AD != null && SA_TEST_RESULT_TXT_50AD.Length > 1)
            {
                SA_TEST_RESULT_TXT_50AD[0] = FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U421_PASS);
                SA_TEST_RESULT_TXT_50AD[1] = FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U422_FAIL);
            }

            // The pickers sit hidden behind the custom date boxes, so after their format changes,
            // RefreshDateBoxText redraws the visible text.
            DTP_DateBegin.CustomFormat = FenvoniaCommon._DEF_VERSION.F_GetLangFormat_DATE();
            DTP_DateEnd.CustomFormat = FenvoniaCommon._DEF_VERSION.F_GetLangFormat_DATE();
            RefreshDateBoxText(m_dateBoxBegin, DTP_DateBegin);
            RefreshDateBoxText(m_dateBoxEnd, DTP_DateEnd);

            BTNDark_FilterToday.F_SetText(FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U447_TODAY));
            BTNDark_FilterWeek.F_SetText(FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U448_WEEK));
            BTNDark_FilterMonth.F_SetText(FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U449_MONTH));
            // Re-applies the enabled state and label colour after the texts were replaced.
            ApplyDateRangeFilterUiState();

            SetLanguageDataGridView();
        }

        internal void SetLanguageDataGridView()
        {
        }

        /// <summary>
        /// Empties the grid and the full-log dictionary, clears the select-all state and unchecks
        /// every filter checkbox. Any exception is written to the system log and swallowed, so the
        /// caller sees no failure.
        /// </summary>
        internal void ClearTestLogs(bool _bCheckAll)
        {
            try
            {
                DGV_TestLog.Rows.Clear();
                m_dicFullTestLogs.Clear();
                m_selectAllChecked = false;

                // The guard stops the CheckedChanged handlers from reacting to each uncheck.
                // Because CB_TestDate_CheckedChanged is skipped too, the date UI state is applied
                // explicitly afterwards, which disables the date controls.
                isCheckboxChanging = true;
                CB_TestTypeMP.P_Checked = CB_TestTypeFunnel.P_Checked = false;
                CB_TestResultPass.P_Checked = CB_TestResultFail.P_Checked = CB_TestResultError.P_Checked = false;
                CB_TestModeNormal.P_Checked = CB_TestModePassive.P_Checked = false;
                CB_TimeAM.P_Checked = CB_TimePM.P_Checked = false;
                CB_TestDate.P_Checked = false;
                CB_Test_MA_ON.P_Checked = false;
                isCheckboxChanging = false;
                ApplyDateRangeFilterUiState();
            }
            catch (Exception ex)
            {
                FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("PanelTestLog/ClaerTestLog: " + ex.Message);
            }
        }

        internal void F_ClearTestLogFilter()
        {
        }

        /// <summary>
        /// Receives one named device value. When called off the UI thread it re-enters itself
        /// through Invoke, which blocks until the UI thread has run it.
        /// </summary>
        internal void SetDeviceInformation(string p_infoName, object p_infoData)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetDeviceInformationCallback(SetDeviceInformation), new object[] { p_infoName, p_infoData });
                return;
            }

            // Both the total test count and the count since calibration write the same field, so
            // whichever arrives last wins. p_infoData must be a string holding an integer: a
            // non-string throws InvalidCastException and non-numeric text throws FormatException,
            // and neither is caught here.
            if (p_infoName.Equals(FenvoniaCommon._DEF_LANG.ID_J100_TOTAL_NUMBER_OF_TEST_PERFORMED[0]) ||
                p_infoName.Equals(FenvoniaCommon._DEF_LANG.ID_J101_TOTAL_TESTS_AFTER_CALIBRATION[0]))
            {
                totalNumTestLogs = (int)int.Parse((string)p_infoData);
            }
        }

        void CB_TestTypeMP_CheckedChanged(object sender, OnOffEventArg e)
        {
            if (isCheckboxChanging) return;
        }

        void CB_TestTypeFunnel_CheckedChanged(object sender, OnOffEventArg e)
        {
            if (isCheckboxChanging) return;
        }
        void CB_TestModeCommon_CheckedChanged(object sender, OnOffEventArg e)
        {
            if (isCheckboxChanging) return;

        }

        void CB_TestResultCommon_CheckedChanged(object sender, OnOffEventArg e)
        {
            if (isCheckboxChanging) return;
        }

        void CB_TimeCommon_CheckedChanged(object sender, OnOffEventArg e)
        {
            if (isCheckboxChanging) return;
        }

        /// <summary>
        /// Only user toggles reach ApplyDateRangeFilterUiState through this handler. Checkbox
        /// changes made in code must call it themselves, as ClearTestLogs does.
        /// </summary>
        void CB_TestDate_CheckedChanged(object sender, OnOffEventArg e)
        {
            if (isCheckboxChanging) return;

            ApplyDateRangeFilterUiState();
        }

        /// <summary>
        /// Enables or disables the whole date-range group from CB_TestDate. The custom boxes are
        /// invalidated so they repaint in the new state, and the label between them turns light
        /// grey when enabled and darker grey when disabled. The null checks let this run before the
        /// boxes are created.
        /// </summary>
        void ApplyDateRangeFilterUiState()
        {
            bool enabled = CB_TestDate.P_Checked;
            DTP_DateBegin.Enabled = enabled;
            DTP_DateEnd.Enabled = enabled;
            BTNDark_FilterToday.P_Enabled = enabled;
            BTNDark_FilterWeek.P_Enabled = enabled;
            BTNDark_FilterMonth.P_Enabled = enabled;

            if (m_dateBoxBegin != null)
            {
                m_dateBoxBegin.Enabled = enabled;
                m_dateBoxBegin.Invalidate();
            }
            if (m_dateBoxEnd != null)
            {
                m_dateBoxEnd.Enabled = enabled;
                m_dateBoxEnd.Invalidate();
            }
            if (label4 != null)
                label4.ForeColor = enabled ? Color.FromArgb(195, 201, 209) : Color.FromArgb(112, 118, 126);
        }

        /// <summary>
        /// Places the CB_TestDate toggle on the card's title band, just to the right of the title
        /// text.
        /// </summary>
        void LayoutDateRangeToggle()
        {
            if (CB_TestDate == null || card_DateRange == null)
                return;

            // Keep the toggle on the left side of the same "DATE RANGE" band.
            string title = string.IsNullOrWhiteSpace(card_DateRange.Caption)
                ? "DATE RANGE"
                : card_DateRange.Caption;

            int titleW;
            // The title is measured in bold Segoe UI 9.5 without padding, and 2 pixels are added.
            // The font is disposed once the measurement is done.
            using (Font titleFont = new Font("Segoe UI", 9.5f, FontStyle.Bold))
            {
                Size titleSize = TextRenderer.MeasureText(
                    title,
                    titleFont,
                    new Size(int.MaxValue, 20),
                    TextFormatFlags.NoPadding | TextFormatFlags.SingleLine);
                titleW = titleSize.Width + 2;
            }

            int leftMargin = 18;
            int gap = 12;
            // Example: a 90-pixel title gives titleW 92, so toggleX = 18 + 92 + 12 = 122.
            int toggleX = leftMargin + titleW + gap;

            // "Ag" covers both ascender and descender, so the result is the full line height of
            // the toggle's font.
            int lineH = TextRenderer.MeasureText(
                "Ag",
                CB_TestDate.Font,
                new Size(int.MaxValue, 20),
                TextFormatFlags.NoPadding | TextFormatFlags.SingleLine).Height;

            // toggleY first holds the padding above the text inside the toggle, clamped at 0. For
            // example, Height 22 and lineH 15 give 3.
            int toggleY = (CB_TestDate.Height - lineH) / 2;
            if (toggleY < 0) toggleY = 0;

            // Subtracting the padding from 10 shifts the control up so its text starts about 10
            // pixels from the card top: padding 3 gives y 7.
            toggleY = 10 - toggleY;

            int minX = leftMargin;
            // maxX keeps a 12-pixel right margin. minX is checked first, so on a card too narrow
            // for both limits, maxX wins and x can fall below 18.
            int maxX = card_DateRange.Width - CB_TestDate.Width - 12;
            if (toggleX < minX) toggleX = minX;
            if (toggleX > maxX) toggleX = maxX;
            // A large padding such as 7, which would give y 3, is raised to 4.
            if (toggleY < 4) toggleY = 4;

            CB_TestDate.Location = new Point(toggleX, toggleY);
        }

        /// <summary>
        /// Builds both filter cards and the bottom buttons in code. Each call adds another Paint
        /// handler and another set of bottom buttons, so running it twice duplicates them.
        /// </summary>
        void InitializeFilterCardLayout()
        {
            CB_TimeAM.Visible = CB_TimePM.Visible = false;
            CB_Unit.Visible = LBL_Unit.Visible = false;
            CB_BBR.Visible = LBL_BBR.Visible = false;
            CB_Test_MA_ON.Visible = false;
            LBL_Line1.Visible = LBL_Line2.Visible = LBL_Line3.Visible = LBL_Line4.Visible = false;
            label2.Visible = false;
            CB_TestDate.Visible = true;
            CB_TestDate.P_BoxSize = 17;
            CB_TestDate.P_BoxOffsetY = 1;
            CB_TestDate.P_TextOffsetY = 1;
            // Controls.Add moves each control out of its previous parent into the date-range card.
            card_DateRange.Controls.Add(CB_TestDate);
            card_DateRange.Controls.Add(DTP_DateBegin);
            card_DateRange.Controls.Add(DTP_DateEnd);
            card_DateRange.Controls.Add(BTNDark_FilterToday);
            card_DateRange.Controls.Add(BTNDark_FilterWeek);
            card_DateRange.Controls.Add(BTNDark_FilterMonth);

            // The user sees these custom boxes in place of the two pickers.
            m_dateBoxBegin = CreateDateBox(DTP_DateBegin);
            m_dateBoxEnd = CreateDateBox(DTP_DateEnd);

            int dateGap = 8;
            int leftX = 18;
            int dateBoxW = 125;
            int dash = 20;
            // With leftX 18, box width 125 and gap 8, the dash starts at 151 and the end box at
            // 151 + 20 + 8 = 179.
            int dashX = leftX + dateBoxW + dateGap;
            int endX = dashX + dash + dateGap;
            // Toggle placement does not depend on the date boxes, so it can run before they exist.
            LayoutDateRangeToggle();
            // VK_DOWN is the y coordinate for both boxes and both pickers, which keeps them on one
            // line.
            m_dateBoxBegin.Location = new Point(leftX, VK_DOWN);
            m_dateBoxBegin.Size = new Size(dateBoxW, 32);
            m_dateBoxEnd.Location = new Point(endX, VK_DOWN);
            m_dateBoxEnd.Size = new Size(dateBoxW, 32);
            card_DateRange.Controls.Add(m_dateBoxBegin);
            card_DateRange.Controls.Add(m_dateBoxEnd);
            card_DateRange.Controls.Add(label4);
            label4.Location = new Point(dashX, 48);
            label4.Visible = true;
            label4.BringToFront();

            // Keep original controls for existing logic; visible UI uses date boxes.
            DTP_DateBegin.Location = new Point(leftX, VK_DOWN);
            // The pickers shrink to 1x1 pixels at the same spots and end up behind the boxes
            // brought to the front, while their Value still holds the range.
            DTP_DateBegin.Size = new Size(1, 1);
            DTP_DateEnd.Location = new Point(endX, VK_DOWN);
            DTP_DateEnd.Size = new Size(1, 1);
            m_dateBoxBegin.BringToFront();
            m_dateBoxEnd.BringToFront();

            // Each preset button is 75 pixels wide, and the buttons step 82 pixels apart, leaving
            // a 7-pixel gap.
            BTNDark_FilterToday.Location = new Point(18, 85);
            BTNDark_FilterToday.Size = new Size(75, 30);
            BTNDark_FilterWeek.Location = new Point(100, 85);
            BTNDark_FilterWeek.Size = new Size(75, 30);
            BTNDark_FilterMonth.Location = new Point(182, 85);
            BTNDark_FilterMonth.Size = new Size(75, 30);

            // Runs after the date boxes exist so they pick up the toggle's enabled state.
            ApplyDateRangeFilterUiState();

            card_TestTypes.Controls.Add(CB_TestTypeMP);
            card_TestTypes.Controls.Add(CB_TestTypeFunnel);
            card_TestTypes.Controls.Add(CB_TestModeNormal);
            card_TestTypes.Controls.Add(CB_TestModePassive);
            card_TestTypes.Controls.Add(CB_TestResultPass);
            card_TestTypes.Controls.Add(CB_TestResultFail);
            card_TestTypes.Controls.Add(CB_TestResultError);

            // Two rows at y 42 and 88 across four columns: type and mode share the first row, and
            // the results take three columns of the second.
            const int row1 = 42;
            const int row2 = 88;
            const int x1 = 18;
            const int x2 = 125;
            const int x3 = 232;
            const int x4 = 345;
            Size cbSize = new Size(100, 22);
            CB_TestTypeMP.Size = cbSize; CB_TestTypeMP.Location = new Point(x1, row1); CB_TestTypeMP.Visible = true;
            CB_TestTypeFunnel.Size = cbSize; CB_TestTypeFunnel.Location = new Point(x2, row1); CB_TestTypeFunnel.Visible = true;
            // The mode checkboxes get a size and position, but unlike the type checkboxes their
            // Visible is not set here.
            CB_TestModeNormal.Size = cbSize; CB_TestModeNormal.Location = new Point(x3, row1);
            CB_TestModePassive.Size = cbSize; CB_TestModePassive.Location = new Point(x4, row1);

            CB_TestResultPass.Size = cbSize; CB_TestResultPass.Location = new Point(x1, row2);
            CB_TestResultFail.Size = cbSize; CB_TestResultFail.Location = new Point(x2, row2);
            CB_TestResultError.Size = cbSize; CB_TestResultError.Location = new Point(x3, row2);

            // The Normal mode caption is set here as well, before SetLanguage runs.
            CB_TestModeNormal.SetText(FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U441_NORMAL));

            card_TestTypes.Paint += new PaintEventHandler(Card_TestTypes_Paint);

            // Keep original event buttons hidden; use the Test Log bottom buttons instead.
            BTNSky_ReadLog.Visible = false;
            // The designer buttons are hidden and replaced by three bottom buttons whose clicks go
            // to the read-log handler and the two export handlers.
            BTNSky_DelLog.Visible = false;

            m_btnScanLog = CreateBottomButton(FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U010_READ_LOG));
            m_btnExportList = CreateBottomButton(FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U556_EXPORT_LIST_BTN));
            m_btnExportTest = CreateBottomButton(FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U557_EXPORT_TEST_BTN));

            m_btnScanLog.MouseClick += new MouseEventHandler(M_btnSky_ReadLog_MouseClick);
            m_btnExportList.MouseClick += new MouseEventHandler(BTNSky_ExportList_MouseClick);
            m_btnExportTest.MouseClick += new MouseEventHandler(BTNSky_ExportTest_MouseClick);

            // The buttons are added to the panel itself, not to a card.
            this.Controls.Add(m_btnScanLog);
            this.Controls.Add(m_btnExportList);
            this.Controls.Add(m_btnExportTest);
        }

        /// <summary>
        /// Hides the unit selector and its label unconditionally. The unit model column is shown
        /// only when SubConnBLE.F_IsVersion11 returns false.
        /// </summary>
        internal void ApplyUnitVisibilityByDensityMode()
        {
            bool isMgL = SubConnBLE.F_IsVersion11();
            CB_Unit.Visible = false;
            LBL_Unit.Visible = false;

            if (DGV_TestLog.Columns.Contains(FenvoniaCommon._DEF_LANG.ID_U490_UNIT_MODEL[0]))
            {
                DGV_TestLog.Columns[FenvoniaCommon._DEF_LANG.ID_U490_UNIT_MODEL[0]].Visible = !isMgL;
            }
        }
    }
}
