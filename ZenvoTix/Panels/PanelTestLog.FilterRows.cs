/*
 * Builds a printable receipt for one test-log grid row, clears the displayed table, and refilters
 * the grid in the background while totalling summary counts. BuildPrintTextFromRow reads the row's
 * cells and, where possible, the matching entry in m_dicAF50ADTestLogs, keyed by the row's test
 * number minus one. FilterWorker_DoWork runs on the filter worker's thread, walks every row in
 * m_dicFullTestLogs, and adds each row that passes the checked filters back to DGV_TestLog through
 * AddTestRowFilter, which marshals onto the UI thread. F_FilterCopyAll refills the grid with every
 * row in m_dicFullTestLogs, and F_ClearTableDisplay uses it to show the full log before asking to
 * clear it.
 */
using System;
using System.Text;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;
using System.Security.Policy;
using System.Collections.Generic;
using System.ComponentModel;

using FenvoniaCommon;
using FenvoniaCommon.Utils;
using FenvoniaCommon.BaseForms;
using FenvoniaCommon.BaseControls;

using ZenvoTix.Utils;

namespace ZenvoTix.Panels
{
    public partial class PanelTestLog : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Returns the receipt as lines of text, or an empty string when the row is null or any
        /// step throws. It prints in this order: a header, device information, the test result,
        /// date, time, test number and sampling modes, then subject fields with no values and two
        /// signature headings followed by empty lines. Values come from the matching AF50AD_TestLog
        /// when one is found, and otherwise from the row's own cells.
        /// </summary>
        private string BuildPrintTextFromRow(DataGridViewRow row)
        {
            if (row == null) return string.Empty;
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("--------------------------------");
                sb.AppendLine("           " + _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P001_FENVONIA));
                sb.AppendLine("--------------------------------");
                sb.AppendLine();
                // Each section heading is passed to CenterAlignPrintText with a width of 32 and
                // the characters '-' and '#'.
                sb.AppendLine(CenterAlignPrintText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_P002_DEVICE_INFORMATION), 32, '-', '#'));
                sb.AppendLine();
                // When no product is selected, a fixed default name is passed to
                // GetDisplayDeviceName in its place.
                string devModel = SubPanelDeviceInfo.GetDisplayDeviceName(AlcoMainForm.s_curSelectedProductName ?? "INSPECTOR");
                sb.AppendLine(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_P003_MODEL) + " : " + devModel);
                string serialNo = "";
                // The serial number bytes are decoded as ASCII. A null array decodes to an empty
                // string, and any decoding failure also leaves the serial number empty.
                try { serialNo = System.Text.Encoding.ASCII.GetString(SerialState.s_Te_AD_Device_Info1_t.Serial_Number ?? new byte[0]); } catch { serialNo = ""; }
                sb.AppendLine(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_P004_SERIAL_NUMBER) + " : " + serialNo);
                DateTime calDate;
                // The stored year is added to 2000. If the year, month and day do not form a valid
                // date, the constructor throws and BasicInfoPanel.s_sCalDate is used instead.
                try { calDate = new DateTime(2000 + SerialState.s_Te_AD_Device_Info1_t.CAL_Date_Year, (int)SerialState.s_Te_AD_Device_Info1_t.CAL_Date_Month, (int)SerialState.s_Te_AD_Device_Info1_t.CAL_Date_Day); } catch { calDate = BasicInfoPanel.s_sCalDate; }
                // The date is always printed as day-month-year with dashes, whatever the culture's
                // own date format is.
                sb.AppendLine(string.Format("{0} : {1:dd-MM-yyyy}", _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P005_LAST_CAL), calDate));
                // The unit index starts as the panel's combo selection. If a stored log exists, it
                // is replaced by the log's unit: always on version 13, and on version 11 only when
                // the log's unit is between 0 and 5.
                int unitFromPanelIndex = this.CB_Unit.SelectedIndex;
                int panelAlarmValue = 0;
                ushort rowTestNo = 0;
                if (this.DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U410_TEST_NUMBER[0]))
                {
                    // The key is the grid's test number minus one, so a cell value of 5 looks up
                    // key 4. A value that cannot be converted leaves the key at 0.
                    try { rowTestNo = (ushort)(Convert.ToInt32(row.Cells[_DEF_LANG.ID_U410_TEST_NUMBER[0]].Value ?? 0) - 1); } catch { }
                }
                AF50AD_TestLog partialLog = null;
                if (m_dicAF50ADTestLogs.ContainsKey(rowTestNo))
                {
                    partialLog = m_dicAF50ADTestLogs[rowTestNo];
                    if (SubConnBLE.F_IsVersion13()) unitFromPanelIndex = partialLog.Unit;
                    if (SubConnBLE.F_IsVersion11() && partialLog.Unit >= 0 && partialLog.Unit <= 5) unitFromPanelIndex = partialLog.Unit;
                }
                if (this.DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U750_ALARM_LIMIT[0]))
                {
                    // The alarm value is read from the hidden alarm-limit column and cast from a
                    // boxed int. Any other value type makes the cast throw, and the value becomes
                    // 0.
                    try { panelAlarmValue = (int)(row.Cells[hiddenColumnAlarmLimit].Value ?? 0); } catch { panelAlarmValue = 0; }
                }
                string almText;
                // A version 13 log brings its own decimal place count. Every other case uses the
                // formatter that takes only the unit and the value.
                if (SubConnBLE.F_IsVersion13() && partialLog != null)
                {
                    almText = GetAlarmLevelAsStringV13(unitFromPanelIndex, partialLog.DecimalPlace, panelAlarmValue, true);
                }
                else
                {
                    almText = GetAlarmLevelAsString(unitFromPanelIndex, panelAlarmValue, true);
                }
                // For unit index 1, the per-mille suffix is removed from the alarm text.
                if (unitFromPanelIndex == 1 && almText.Contains(" ‰")) almText = almText.Replace(" ‰", "");
                sb.AppendLine(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_P006_ALARM_LIMIT) + " : " + almText);
                sb.AppendLine();

                sb.AppendLine(CenterAlignPrintText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_P007_SUBJECTS_ANALYSIS), 32, '-', '#'));
                sb.AppendLine();

                // This repeats the key calculation above, so partialLogForAnalysis refers to the
                // same stored log as partialLog.
                ushort testNoForAnalysis = 0;
                if (this.DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U410_TEST_NUMBER[0]))
                {
                    try { testNoForAnalysis = (ushort)(Convert.ToInt32(row.Cells[_DEF_LANG.ID_U410_TEST_NUMBER[0]].Value ?? 0) - 1); } catch { }
                }
                AF50AD_TestLog partialLogForAnalysis = null;
                if (m_dicAF50ADTestLogs.ContainsKey(testNoForAnalysis))
                {
                    partialLogForAnalysis = m_dicAF50ADTestLogs[testNoForAnalysis];
                }

                // The BBR combo selection is used only when neither the version 13 branch nor the
                // version 11 branch can use the log's own values.
                int BBRValue = this.CB_BBR.SelectedIndex;

                if (partialLogForAnalysis != null)
                {
                    // The result line is chosen in this order: a log error wins first. Otherwise a
                    // blow type below DRUNK_TEST_START prints a converted value, a blow type up to
                    // DRUNK_TEST_LIMIT prints pass or fail, and anything above that prints the
                    // generic error text.
                    if (partialLogForAnalysis.Error != AF50AD_TestLog.ErrorCode.ERROR_NONE)
                    {
                        // This text is kept for any error code the switch does not list.
                        string errMsgBody = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P026_ETC_ERROR);
                        switch (partialLogForAnalysis.Error)
                        {
                            case AF50AD_TestLog.ErrorCode.ERROR_FLOW:
                                errMsgBody = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P021_BLOW_ERROR);
                                break;
                            case AF50AD_TestLog.ErrorCode.ERROR_BATT:
                                errMsgBody = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P022_LOW_BATTERY);
                                break;
                            case AF50AD_TestLog.ErrorCode.ERROR_FLICK:
                                errMsgBody = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P023_SALIVA_DET_ERROR);
                                break;
                            case AF50AD_TestLog.ErrorCode.ERROR_OFFSET:
                                errMsgBody = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P024_OFFSET_ERROR);
                                break;
                            case AF50AD_TestLog.ErrorCode.ERROR_SOL:
                                errMsgBody = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P025_SAMPLING_ERROR);
                                break;
                        }
                        sb.AppendLine(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_P008_TEST_RESULT) + " : " + errMsgBody);
                    }
                    else if (partialLogForAnalysis.BlowType < AF50AD_TestLog.BlowMode.DRUNK_TEST_START)
                    {
                        int unit = partialLogForAnalysis.Unit;
                        int bbr = partialLogForAnalysis.BBR;

                        if (SubConnBLE.F_IsVersion13())
                        {
                            // On version 13, the raw density is formatted with the log's decimal
                            // place count and the log's unit, and BBR is not used.
                            string val = FormatDeviceValueAsString(partialLogForAnalysis.Density, partialLogForAnalysis.DecimalPlace, unit, false);
                            sb.AppendLine(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_P008_TEST_RESULT) + " : " + val + " " + GetUnitSuffix(unit, false));
                        }
                        else
                        {
                            // On version 11, the log's own unit and BBR are used only when the
                            // unit is between 0 and 5. Otherwise the conversion falls back to the
                            // panel's unit index and the BBR combo.
                            if (SubConnBLE.F_IsVersion11() && unit >= 0 && unit <= 5)
                            {
                                string convertedResultStr = ConvertDensityAsString(unit, bbr, partialLogForAnalysis.Density, false);
                                string unitSuffix = GetUnitSuffix(unit, false);
                                sb.AppendLine(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_P008_TEST_RESULT) + " : " + convertedResultStr + " " + unitSuffix);
                            }
                            else
                            {
                                string convertedResultStr = ConvertDensityAsString(unitFromPanelIndex, BBRValue, partialLogForAnalysis.Density, false);
                                string unitSuffix = GetUnitSuffix(unitFromPanelIndex, false);
                                sb.AppendLine(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_P008_TEST_RESULT) + " : " + convertedResultStr + " " + unitSuffix);
                            }
                        }
                    }
                    else if (partialLogForAnalysis.BlowType <= AF50AD_TestLog.BlowMode.DRUNK_TEST_LIMIT)
                    {
                        bool applyLimitResult;
                        if (SubConnBLE.F_IsVersion13())
                        {
                            // On version 13, an alarm limit of 0 always passes.
                            // N_ALARM_LIMIT_ALWAYS_1FF passes only when the density is exactly
                            // zero. Any other limit passes when the density is strictly below it.
                            if (partialLogForAnalysis.AlarmLimit == 0)
                            {
                                applyLimitResult = true;
                            }
                            else if (partialLogForAnalysis.AlarmLimit == N_ALARM_LIMIT_ALWAYS_1FF)
                            {
                                applyLimitResult = partialLogForAnalysis.Density == 0;
                            }
                            else
                            {
                                applyLimitResult = partialLogForAnalysis.Density < partialLogForAnalysis.AlarmLimit;
                            }
                        }
                        else if (partialLogForAnalysis.AlarmLimit == 15)
                        {
                            applyLimitResult = partialLogForAnalysis.Density == 0;
                        }
                        else
                        {
                            // Other stored limits are scaled by 100 before the comparison. For
                            // example, a limit of 2 becomes 200, so a density of 150 passes and a
                            // density of 200 fails. A limit of 0 always passes.
                            int num3 = partialLogForAnalysis.AlarmLimit * 100;
                            applyLimitResult = (num3 == 0) || (partialLogForAnalysis.Density < num3);
                        }
                        string str = applyLimitResult ? _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U421_PASS) : _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U422_FAIL);
                        sb.AppendLine(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_P008_TEST_RESULT) + " : " + str);
                    }
                    else
                    {
                        sb.AppendLine(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_P008_TEST_RESULT) + " : " + _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P026_ETC_ERROR));
                    }
                }
                else
                {
                    // With no stored log, the density cell is printed as it stands unless it is
                    // empty, "HIGH" or "0". In those cases the result cell is printed instead, and
                    // if that is also empty, the NA text is printed.
                    string densityStr = "";
                    if (this.DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U425_DENSITY[0]))
                    {
                        densityStr = Convert.ToString(row.Cells[_DEF_LANG.ID_U425_DENSITY[0]].Value ?? "");
                    }
                    if (!string.IsNullOrEmpty(densityStr) && densityStr != "HIGH" && densityStr != "0")
                    {
                        sb.AppendLine(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_P008_TEST_RESULT) + " : " + densityStr);
                    }
                    else
                    {
                        string resultStr = "";
                        if (this.DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U420_RESULT[0]))
                        {
                            resultStr = Convert.ToString(row.Cells[_DEF_LANG.ID_U420_RESULT[0]].Value ?? "");
                        }
                        if (string.IsNullOrEmpty(resultStr)) resultStr = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U446_NA);
                        sb.AppendLine(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_P008_TEST_RESULT) + " : " + resultStr);
                    }
                }
                // The current time is only a last resort. A stored log's timestamp comes first,
                // then the row's date and time cells, joined and parsed with the current culture.
                // A parse failure silently keeps the current time.
                DateTime dt = DateTime.Now;
                if (partialLogForAnalysis != null)
                {
                    dt = partialLogForAnalysis.Datetime;
                }
                else if (this.DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U431_TEST_DATE[0]) && this.DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U433_TEST_TIME[0]))
                {
                    try
                    {
                        string datePart = Convert.ToString(row.Cells[_DEF_LANG.ID_U431_TEST_DATE[0]].Value ?? "");
                        string timePart = Convert.ToString(row.Cells[_DEF_LANG.ID_U433_TEST_TIME[0]].Value ?? "");
                        if (!string.IsNullOrEmpty(datePart) && !string.IsNullOrEmpty(timePart))
                        {
                            dt = DateTime.Parse(datePart + " " + timePart);
                        }
                    }
                    catch { }
                }
                sb.AppendLine(string.Format("{0} : {1:dd-MM-yyyy}", _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P009_TEST_DATE), dt));
                sb.AppendLine(string.Format("{0} : {1:HH:mm:ss}", _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P028_TEST_TIME), dt));
                if (partialLogForAnalysis != null)
                {
                    // A stored log prints its TestNumber padded to four digits, exactly as stored.
                    sb.AppendLine(string.Format("{0} : {1:D4}", _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P011_TEST_NO), partialLogForAnalysis.TestNumber));
                }
                else
                {
                    string testNoText = "";
                    if (this.DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U410_TEST_NUMBER[0]))
                    {
                        // Without a log, the grid number minus one is padded to four digits, so a
                        // cell value of 12 prints "0011". A value that cannot be converted prints
                        // "0000", and a missing column leaves the value empty.
                        try { testNoText = (Convert.ToInt32(row.Cells[_DEF_LANG.ID_U410_TEST_NUMBER[0]].Value ?? 0) - 1).ToString("D4"); } catch { testNoText = "0000"; }
                    }
                    sb.AppendLine(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_P011_TEST_NO) + " : " + testNoText);
                }
                if (partialLogForAnalysis != null)
                {
                    string mode1Text = "";
                    string mode2Text = "";
                    bool isMouthAlcoholTest = false;

                    // The first mode line shows the sampling accessory and the second shows the
                    // blow mode. EOB_MA_AUTO prints the "not" and "support" texts in their place,
                    // and unknown blow types leave both lines without values.
                    switch (partialLogForAnalysis.BlowType)
                    {
                        case AF50AD_TestLog.BlowMode.NORMAL_NORMAL_AUTO:
                            mode1Text = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P030_MOUTHPIECE);
                            mode2Text = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P031_NORMAL_AUTO);
                            break;
                        case AF50AD_TestLog.BlowMode.NORMAL_NORMAL_MANUAL:
                            mode1Text = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P030_MOUTHPIECE);
                            mode2Text = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P032_NORMAL_MANUAL);
                            break;
                        case AF50AD_TestLog.BlowMode.NORMAL_MA_AUTO:
                            mode1Text = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P030_MOUTHPIECE);
                            mode2Text = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P033_MOUTH_ALCOHOL);

                            // The mouth-alcohol line is printed only for this blow type.
                            isMouthAlcoholTest = true;
                            break;
                        case AF50AD_TestLog.BlowMode.EOB_NORMAL_AUTO:
                            mode1Text = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P030_MOUTHPIECE);
                            mode2Text = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P034_EOB_AUTO);
                            break;
                        case AF50AD_TestLog.BlowMode.EOB_NORMAL_MANUAL:
                            mode1Text = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P030_MOUTHPIECE);
                            mode2Text = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P035_EOB_MANUAL);
                            break;
                        case AF50AD_TestLog.BlowMode.EOB_MA_AUTO:
                            mode1Text = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P039_NOT);
                            mode2Text = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P040_SUPPORT);
                            break;
                        case AF50AD_TestLog.BlowMode.FUNNEL_AUTO:
                            mode1Text = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P036_FUNNEL);
                            mode2Text = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P037_AUTO);
                            break;
                        case AF50AD_TestLog.BlowMode.FUNNEL_MANUAL:
                            mode1Text = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P036_FUNNEL);
                            mode2Text = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P038_MANUAL);
                            break;
                        default:
                            mode1Text = "";
                            mode2Text = "";
                            break;
                    }
                    sb.AppendLine(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_P012_TEST1_MODE) + " : " + mode1Text);
                    sb.AppendLine(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_P013_TEST2_MODE) + " : " + mode2Text);

                    if (isMouthAlcoholTest)
                    {
                        string maFlagText = "";
                        switch (partialLogForAnalysis.MA)
                        {
                            case AF50AD_TestLog.MouthAlcohol.DETECTED:
                                maFlagText = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P050_MA_DETECTED);
                                break;
                            case AF50AD_TestLog.MouthAlcohol.SUSPECTED:
                                maFlagText = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P051_MA_SUSPECTED);
                                break;
                            case AF50AD_TestLog.MouthAlcohol.NO_MA:
                                maFlagText = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_P052_MA_NO);
                                break;
                            default:
                                maFlagText = "";
                                break;
                        }
                        // An unrecognised MA value prints no line at all, rather than an empty
                        // one.
                        if (!string.IsNullOrEmpty(maFlagText))
                        {
                            sb.AppendLine(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_P014_MA) + " : " + maFlagText);
                        }
                    }
                }
                else
                {
                    // The mode labels are still printed without a stored log, so the receipt keeps
                    // the same line layout.
                    sb.AppendLine(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_P012_TEST1_MODE) + " : ");
                    sb.AppendLine(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_P013_TEST2_MODE) + " : ");
                }
                sb.AppendLine();
                sb.AppendLine(CenterAlignPrintText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_P015_SUBJECTS_INFORMATION), 32, '-', '#'));
                sb.AppendLine();
                // The subject fields are printed with labels only, because no subject data is read
                // from the row or the log.
                sb.AppendLine(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_P016_FIRST_NAME) + " :");
                sb.AppendLine(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_P017_LAST_NAME) + " :");
                sb.AppendLine(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_P018_ID) + " :");
                sb.AppendLine();
                sb.AppendLine(CenterAlignPrintText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_P019_SUBJECTS_SIGNATURE), 32, '-', '#'));
                // These empty lines leave space beneath the subject's signature heading, and the
                // lines after the operator's heading do the same.
                sb.AppendLine();
                sb.AppendLine();
                sb.AppendLine();
                sb.AppendLine(CenterAlignPrintText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_P027_OPERATORS_SIGNATURE), 32, '-', '#'));
                sb.AppendLine();
                sb.AppendLine();
                sb.AppendLine();
                sb.AppendLine("--------------------------------");
                sb.AppendLine();
                sb.AppendLine();

                return sb.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Any exception is logged, and the table stays as it was.
        /// </summary>
        private void F_ClearTableDisplay()
        {
            try
            {
                // A row count that differs from the full log means a filter is hiding rows. All
                // rows are restored first, so the user sees the whole log before confirming the
                // clear.
                if (DGV_TestLog.RowCount != this.m_dicFullTestLogs.Count)
                {
                    F_FilterCopyAll();
                }

                if (this.m_dicFullTestLogs.Count > 0)
                {
                    BaseMessageForm bmf_clear = new BaseMessageForm(
                    _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U061_SURE_CLEAR_SCREEN), BaseMessageForm.MessageFrmType.YES_NO);

                    // Unless the dialog returns OK, nothing is cleared.
                    if (bmf_clear.ShowDialog() != DialogResult.OK)
                        return;

                    ClearTestLogs(false);
                }
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("PanelTestLog/ClearTableDisplay: " + ex.Message);
            }
        }

        /// <summary>
        /// Adds one filtered row to the grid on the UI thread. FilterWorker_DoWork calls this from
        /// its worker thread.
        /// </summary>
        private void AddTestRowFilter(DataGridViewRow _row)
        {
            if (this.InvokeRequired)
            {
                // The shared parameter array is reused on every call. Invoke blocks until the UI
                // thread has run the callback, so one row is handed over at a time.
                m_F_FilterAddRow_Params[0] = _row;
                this.Invoke(m_F_FilterAddRow_CB, m_F_FilterAddRow_Params);
            }
            else
            {
                // A row already in the grid is not added again. Column fill weights are
                // recalculated after every call either way.
                if (!DGV_TestLog.Rows.Contains(_row))
                {
                    DGV_TestLog.Rows.Add(_row);
                }
                RecalculateColumnFillWeights();
            }
        }

        /// <summary>
        /// Replaces the grid's contents with every row in m_dicFullTestLogs, in the dictionary's
        /// enumeration order, marshalling to the UI thread first when needed.
        /// </summary>
        private void F_FilterCopyAll()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new F_FilterCopyAll_CB(F_FilterCopyAll));
            }
            else
            {
                DGV_TestLog.Rows.Clear();
                if (this.m_dicFullTestLogs.Count > 0)
                {
                    DGV_TestLog.Rows.AddRange(this.m_dicFullTestLogs.Values.ToArray());
                }
                RecalculateColumnFillWeights();
            }

        }

        /// <summary>
        /// Runs the filter pass on the background worker. It rebuilds the summary counters and the
        /// first and last test dates from the rows that pass, feeds those rows to AddTestRowFilter,
        /// and calls ApplySummary at the end. It returns early with an empty or null log, and stops
        /// adding rows when cancellation is requested.
        /// </summary>
        private void FilterWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (this.m_dicFullTestLogs == null || this.m_dicFullTestLogs.Count == 0) return;

            ClearSummaryVariables();
            // The worker iterates over a snapshot array of the dictionary's values.
            DataGridViewRow[] fullLogArray = this.m_dicFullTestLogs.Values.ToArray();

            try
            {
                // Columns are looked up by name once, before the loop. The mode, result, date and
                // density columns are looked up without a null check.
                int date_column_no = DGV_TestLog.Columns[_DEF_LANG.ID_U431_TEST_DATE[0]].Index;
                int time_column_no = DGV_TestLog.Columns[_DEF_LANG.ID_U433_TEST_TIME[0]].Index;
                int testtype_column_no = DGV_TestLog.Columns[_DEF_LANG.ID_U450_TEST_TYPE[0]]?.Index ?? -1; // the AF-100X grid has no test-type or MA column
                int testmode_column_no = DGV_TestLog.Columns[_DEF_LANG.ID_U440_TEST_MODE[0]].Index;
                int testresult_column_no = DGV_TestLog.Columns[_DEF_LANG.ID_U420_RESULT[0]].Index;
                int concentration_column_no = DGV_TestLog.Columns[_DEF_LANG.ID_U425_DENSITY[0]].Index;
                int ma_column_no = DGV_TestLog.Columns[_DEF_LANG.ID_U454_MA_RESULT[0]]?.Index ?? -1;

                string strMouthpiece = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U451_MOUTHPIECE);
                string strFunnel = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U453_FUNNEL);

                string strNormal = S_DIC_SAMPLING_MODE_50AD[(byte)AF50AD_TestLog.SOL_MODE.NORMAL];
                // The label that counts as passive depends on m_isExtraVisibility, which picks one
                // of two sampling-mode entries.
                string strPassive = this.m_isExtraVisibility ? S_DIC_SAMPLING_MODE_50AD[(byte)AF50AD_TestLog.SOL_MODE.BLOW_SUCK] : S_DIC_SAMPLING_MODE_50AD[(byte)AF50AD_TestLog.SOL_MODE.BLOW_SUCK_3];

                string strPass = this.SA_TEST_RESULT_TXT_50AD[0];
                string strFail = this.SA_TEST_RESULT_TXT_50AD[1];
                // The error label is looked up in the sampling-mode dictionary using the
                // MouthAlcohol.ERROR value as its key.
                string strError = S_DIC_SAMPLING_MODE_50AD[(byte)AF50AD_TestLog.MouthAlcohol.ERROR];

                string strNA = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U446_NA);
                string strMaOff = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U459_MA_OFF);
                string strNoMA = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U456_NO_MA);
                string strMASusp = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U457_MA_SUSP);
                string strMADet = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U458_MA_DET);

                foreach (DataGridViewRow dgvr in fullLogArray)
                {
                    bool dataCondition = false;

                    // Cancellation is checked once per row, so rows already added stay in the
                    // grid, and ApplySummary still runs on the partial totals.
                    if (this.m_bgwFilterWorker.CancellationPending)
                    {
                        break;
                    }

                    if (dgvr.Cells.Count == 0)
                        continue;

                    // Each filter group applies only when at least one of its boxes is checked. A
                    // row passes a group when its cell text equals the label of a checked option,
                    // and a null cell always passes. A row that fails any group is skipped by
                    // continue.
                    if (this.CB_TestTypeMP.P_Checked || this.CB_TestTypeFunnel.P_Checked)
                    {
                        if (dgvr.Cells[testtype_column_no].Value == null)
                        {
                            dataCondition = true;
                        }
                        else
                        {
                            if (!(dgvr.Cells[testtype_column_no].Value.ToString().Equals(strMouthpiece) && this.CB_TestTypeMP.P_Checked)
                                && !(dgvr.Cells[testtype_column_no].Value.ToString().Equals(strFunnel) && this.CB_TestTypeFunnel.P_Checked))
                            {
                                continue;
                            }
                            dataCondition = true;
                        }
                    }
                    else
                    {
                        dataCondition = true;
                    }

                    if (this.CB_TestModeNormal.P_Checked || this.CB_TestModePassive.P_Checked)
                    {
                        if (dgvr.Cells[testmode_column_no].Value == null)
                        {
                            dataCondition = true;
                        }
                        else
                        {
                            if (!(dgvr.Cells[testmode_column_no].Value.ToString().Equals(strNormal) && this.CB_TestModeNormal.P_Checked)
                                && !(dgvr.Cells[testmode_column_no].Value.ToString().Equals(strPassive) && this.CB_TestModePassive.P_Checked))
                            {
                                continue;
                            }
                            dataCondition = true;
                        }
                    }
                    else
                    {
                        dataCondition = true;
                    }

                    if (this.CB_TestResultPass.P_Checked || this.CB_TestResultFail.P_Checked || this.CB_TestResultError.P_Checked)
                    {
                        if (dgvr.Cells[testresult_column_no].Value == null)
                        {
                            dataCondition = true;
                        }
                        else
                        {
                            if (!(dgvr.Cells[testresult_column_no].Value.ToString().Equals(strPass) && this.CB_TestResultPass.P_Checked)
                                && !(dgvr.Cells[testresult_column_no].Value.ToString().Equals(strFail) && this.CB_TestResultFail.P_Checked)
                                && !(dgvr.Cells[testresult_column_no].Value.ToString().Equals(strError) && this.CB_TestResultError.P_Checked))
                            {
                                continue;
                            }
                            dataCondition = true;
                        }
                    }
                    else
                    {
                        dataCondition = true;
                    }

                    // Every row's date cell must match the current UI date format exactly, even
                    // when the date filter is off. A mismatch throws into the catch below, which
                    // ends the whole pass without calling ApplySummary.
                    DateTime testDate = DateTime.ParseExact(dgvr.Cells[date_column_no].Value.ToString(), GetCurrentUiDateFormat(), CultureInfo.InvariantCulture);

                    if (this.CB_TestDate.P_Checked)
                    {
                        // Both picker values are cut down to their date part. Test dates on the
                        // begin day and the end day are therefore both included.
                        DateTime startDate = new DateTime(this.DTP_DateBegin.Value.Year, this.DTP_DateBegin.Value.Month, this.DTP_DateBegin.Value.Day);
                        DateTime endDate = new DateTime(this.DTP_DateEnd.Value.Year, this.DTP_DateEnd.Value.Month, this.DTP_DateEnd.Value.Day);

                        if (DateTime.Compare(testDate, startDate) < 0 || DateTime.Compare(testDate, endDate) > 0)
                        {
                            continue;
                        }
                        dataCondition = true;
                    }
                    else
                    {
                        dataCondition = true;
                    }

                    // Every row that is not skipped by continue reaches this point, so each one is
                    // counted and added to the grid.
                    if (dataCondition)
                    {
                        if (testtype_column_no >= 0 && dgvr.Cells[testtype_column_no].Value != null)
                        {
                            // Any test type other than the mouthpiece label is counted as funnel,
                            // and any mode other than the normal label is counted as passive.
                            if (dgvr.Cells[testtype_column_no].Value.ToString().Equals(strMouthpiece))
                            {
                                this.numMouthpiece++;
                            }
                            else
                            {
                                this.numFunnel++;
                            }
                        }

                        if (dgvr.Cells[testmode_column_no].Value != null)
                        {
                            if (dgvr.Cells[testmode_column_no].Value.ToString().Equals(strNormal))
                            {
                                this.numNormal++;
                            }
                            else
                            {
                                this.numPassive++;
                            }
                        }

                        // Only the date part is compared, so the first and last test dates are
                        // kept as whole days.
                        if (DateTime.Compare(testDate.Date, this.minTestDate) < 0)
                        {
                            this.minTestDate = testDate.Date;
                        }
                        if (DateTime.Compare(testDate.Date, this.maxTestDate) > 0)
                        {
                            this.maxTestDate = testDate.Date;
                        }

                        // Any result text other than the pass and fail labels is counted as an
                        // error. A null result is not counted at all.
                        if (dgvr.Cells[testresult_column_no].Value != null)
                        {
                            if (dgvr.Cells[testresult_column_no].Value.ToString().Equals(strPass))
                            {
                                this.numPasses++;
                            }
                            else if (dgvr.Cells[testresult_column_no].Value.ToString().Equals(strFail))
                            {
                                this.numFailures++;
                            }
                            else
                            {
                                this.numErrors++;
                            }
                        }

                        AddTestRowFilter(dgvr);
                    }
                }
                ApplySummary();
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("PanelTestLog/FilterWorker_DoWork: " + ex.Message);
            }
        }
    }
}
