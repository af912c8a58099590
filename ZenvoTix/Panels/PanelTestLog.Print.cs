/*
 * Prints selected test-log rows to a BLE printer and turns grid rows and device state into report
 * objects. ExecuteBlePrint takes the checked rows, or the current row if none are checked. It
 * shows a progress form and connects the printer through SubConnBLE.s_self when that is set. It
 * then sends each row's text from BuildPrintTextFromRow to SubConnBLE.F_PrintToBLEPrinter and sums
 * the outcomes into one dialog. BuildReportDeviceInfo and BuildReportTestData both get alarm text
 * from F_GetRowAlarmLimitText, which reads m_dicAF50ADTestLogs and a hidden grid column.
 * BuildReportTestDataList picks checked rows, or all rows if none are checked, and
 * CenterAlignPrintText pads a label to a fixed width.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using FenvoniaCommon;
using FenvoniaCommon.Utils;

using System.Threading;
using ZenvoTix.Reports;
using ZenvoTix.Utils;

namespace ZenvoTix.Panels
{
    /*********************************************************************
     * Class
     *********************************************************************/
    public partial class PanelTestLog : UserControl
    {
        /// <summary>
        /// Runs the whole job on the UI thread, using Application.DoEvents with Thread.Sleep so the
        /// progress form keeps painting. Any exception inside the try is logged, closes the
        /// progress form and is shown in a dialog, so the caller never sees it thrown.
        /// </summary>
        private void ExecuteBlePrint()
        {
            // Execute BLE Print
            FenvoniaCommon.BaseForms.BaseProgressForm progressForm = null;

            try
            {
                // Collect selected rows
                List<DataGridViewRow> selectedRows = new List<DataGridViewRow>();

                // Checked rows count only if the select column exists; otherwise the list stays
                // empty and the current row is used below.
                if (DGV_TestLog.Columns.Contains(FenvoniaCommon._DEF_LANG.ID_U409_SELECT[0]))
                {
                    for (int i = 0; i < DGV_TestLog.Rows.Count; i++)
                    {
                        DataGridViewRow row = DGV_TestLog.Rows[i];
                        // A row is taken only when its select cell holds a boxed bool equal to
                        // true; null or a value of any other type is skipped.
                        if (row.Cells[FenvoniaCommon._DEF_LANG.ID_U409_SELECT[0]].Value != null &&
                            row.Cells[FenvoniaCommon._DEF_LANG.ID_U409_SELECT[0]].Value is bool &&
                            (bool)row.Cells[FenvoniaCommon._DEF_LANG.ID_U409_SELECT[0]].Value)
                        {
                            selectedRows.Add(row);
                        }
                    }
                }

                // If no selection, use current row
                if (selectedRows.Count == 0)
                {
                    // With nothing checked and no current row, the method shows a message and
                    // returns before the progress form exists, so there is nothing to close.
                    if (DGV_TestLog.CurrentRow == null)
                    {
                        FenvoniaCommon.BaseForms.BaseMessageForm noItemsMsgForm = new FenvoniaCommon.BaseForms.BaseMessageForm(FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U550_NO_ITEMS));
                        noItemsMsgForm.ShowDialog();
                        return;
                    }
                    selectedRows.Add(DGV_TestLog.CurrentRow);
                }

                // Show progress window
                progressForm = new FenvoniaCommon.BaseForms.BaseProgressForm();
                progressForm.Text = FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U035_PRINT);
                progressForm.HideBorderNTitle();
                progressForm.EnableCancelButton(false);  // Cancel button hidden (with full screen overlay)
                // The total equals the row count, and every loop pass calls AddProgressCount
                // exactly once, either in the empty-text branch or after printing, so the counter
                // ends at the total.
                progressForm.SetTotalCount(selectedRows.Count);
                progressForm.Show();
                progressForm.Refresh();
                // Pumping messages, pausing, then pumping again lets the borderless form paint
                // before the blocking work starts.
                Application.DoEvents();
                System.Threading.Thread.Sleep(200);
                Application.DoEvents();

                // After the loop successCount plus failCount equals the number of rows;
                // lastErrorMessage keeps only the most recent failure text.
                int successCount = 0;
                int failCount = 0;
                string lastErrorMessage = "";

                // Initial connection check with progress message (v2.22.3)
                if (SubConnBLE.s_self != null)
                {
                    // The connect step runs only when SubConnBLE.s_self is set; when it is null,
                    // printing goes straight to the static F_PrintToBLEPrinter.
                    progressForm.SetStatusMessage(FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_P110_PRINT_CONNECTING));
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(300);
                    Application.DoEvents();

                    // Task.Run moves the async FindAndConnectPrinter off the UI thread so the loop
                    // below can keep pumping messages while it works.
                    var connectTask = System.Threading.Tasks.Task.Run(async () =>
                    {
                        return await SubConnBLE.s_self.FindAndConnectPrinter();
                    });

                    // Polls at most 200 times at 50 ms, about 10 seconds, and exits early once the
                    // task completes.
                    for (int wait = 0; !connectTask.IsCompleted && wait < 200; wait++)
                    {
                        Application.DoEvents();
                        Thread.Sleep(50);
                    }

                    // If the task is still running after the wait, Result blocks the UI thread
                    // until it finishes. An exception inside the task surfaces here as an
                    // AggregateException and lands in the catch below.
                    var (connectResult, connectMessage) = connectTask.Result;
                    // On a failed connect the progress form is closed and its reference cleared,
                    // then connectMessage is shown as-is and no row is printed.
                    if (!connectResult)
                    {
                        // Connection failed - close progress form and show error
                        if (progressForm != null && !progressForm.IsDisposed)
                        {
                            progressForm.Hide();
                            progressForm.Close();
                            progressForm = null;
                        }
                        FenvoniaCommon.BaseForms.BaseMessageForm errorForm = new FenvoniaCommon.BaseForms.BaseMessageForm(connectMessage);
                        errorForm.ShowDialog();
                        return;
                    }
                }

                for (int i = 0; i < selectedRows.Count; i++)
                {
                    DataGridViewRow targetRow = selectedRows[i];

                    // Calculate progress percentage
                    int currentProgress = ((i + 1) * 100) / selectedRows.Count;

                    // Update progress message
                    string progressMessage = string.Format(
                        FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_P111_PRINT_PRINTING),
                        currentProgress
                    );
                    // The localized text is a format string whose {0} receives the percentage.
                    progressForm.SetStatusMessage(progressMessage);
                    Application.DoEvents();  // Force UI update

                    // Build print text from targetRow
                    string printText = BuildPrintTextFromRow(targetRow);

                    // Empty print text counts as a failure with the generic data-error text, and
                    // the progress count still advances so the totals match.
                    if (string.IsNullOrEmpty(printText))
                    {
                        failCount++;
                        lastErrorMessage = FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_P102_PRINT_DATA_ERROR);
                        progressForm.AddProgressCount();  // Increment progress count
                        continue;
                    }

                    // Execute printing
                    var (result, message) = SubConnBLE.F_PrintToBLEPrinter(printText);

                    // The printer's message is kept only on failure; success messages are
                    // discarded.
                    if (!result)
                    {
                        failCount++;
                        lastErrorMessage = message;
                    }
                    else
                    {
                        successCount++;
                    }

                    // Increment progress count after printing
                    progressForm.AddProgressCount();

                    // Add delay between prints (for consecutive printing)
                    if (selectedRows.Count > 1 && i < selectedRows.Count - 1)
                    {
                        // Pauses only between rows, never after the last one: 3 rows give two 500
                        // ms pauses.
                        Thread.Sleep(500);  // 500ms delay
                    }
                }

                // Show completion message
                Application.DoEvents();
                // Together with the sleep after the completion message, this holds the form open
                // for about one second after the last row.
                Thread.Sleep(500);  // Final screen display 500ms

                progressForm.SetStatusMessage(FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_P112_PRINT_COMPLETE));
                Application.DoEvents();  // Force UI update
                Thread.Sleep(500);  // Display completion message for 500ms

                // Aggregate results and show message
                string resultMessage = "";
                // With one row, successCount > 0 means that row printed. Otherwise the message is
                // the fail text plus the last error, which may be the data-error text from the
                // empty-text branch.
                if (selectedRows.Count == 1)
                {
                    // Single result - maintain existing behavior
                    if (successCount > 0)
                    {
                        resultMessage = FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_P100_PRINT_SEND_SUCCESS);
                    }
                    else
                    {
                        resultMessage = FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_P101_PRINT_SEND_FAIL) + ": " + lastErrorMessage;
                    }
                }
                else
                {
                    // Multiple results - show aggregate
                    resultMessage = string.Format(
                        "{0} {1} {2} {3} {4}",
                        FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_P106_PRINT_TOTAL),
                        selectedRows.Count,
                        FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_P107_PRINT_OF),
                        successCount,
                        FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_P104_PRINT_MULTI_SUCCESS)
                    );

                    // Example: 5 rows with 3 printed gives "<total> 5 <of> 3 <success>, 2 <fail>:
                    // <last error>". Only the last error text is appended, however many rows
                    // failed.
                    if (failCount > 0)
                    {
                        resultMessage += string.Format(", {0} {1}: ", failCount,
                            FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_P105_PRINT_MULTI_FAIL)) + lastErrorMessage;
                    }
                }

                // Close progress window and show result message
                if (progressForm != null && !progressForm.IsDisposed)
                {
                    progressForm.Hide();      // Hide first for faster response
                    progressForm.Close();     // Close after hiding
                    progressForm = null;      // Release reference
                }

                // The result dialog opens only after the progress form is closed, so it is modal
                // on its own.
                FenvoniaCommon.BaseForms.BaseMessageForm msgForm = new FenvoniaCommon.BaseForms.BaseMessageForm(resultMessage);
                msgForm.ShowDialog();
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("PanelTestLog/BTNSky_Print_MouseClick: " + ex.Message);

                // Close progress window in case of exception
                if (progressForm != null && !progressForm.IsDisposed)
                {
                    // The reference is not cleared here; nothing uses progressForm after this
                    // block.
                    progressForm.Hide();      // Hide first for faster response
                    progressForm.Close();     // Close after hiding
                }

                // Combines the localized error prefix with the raw exception message; for a failed
                // connect task this is the AggregateException's message.
                FenvoniaCommon.BaseForms.BaseMessageForm errorMsgForm = new FenvoniaCommon.BaseForms.BaseMessageForm(FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_P113_PRINT_ERROR_OCCURRED) + ": " + ex.Message);
                errorMsgForm.ShowDialog();
            }
        }
        /// <summary>
        /// Get alarm limit text for a specific row from AF50AD_TestLog Dictionary.
        /// </summary>
        private string F_GetRowAlarmLimitText(DataGridViewRow _row, bool _bWithUnit)
        {
            // The unit starts from the unit combo box and alarmLevel starts at 0, so when no
            // source applies the text is level 0 in the selected unit.
            int unit = CB_Unit.SelectedIndex;
            int alarmLevel = 0;

            try
            {
                // 1) Try Dictionary (AF50AD_TestLog) first — device memory data is authoritative per log entry
                ushort logIndex = 0;
                if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U410_TEST_NUMBER[0]))
                {
                    // The test-number column is 1-based and the dictionary key is 0-based, so test
                    // 1 maps to key 0. If the column is missing, logIndex stays 0 and entry 0 is
                    // looked up.
                    logIndex = (ushort)(Convert.ToInt32(_row.Cells[_DEF_LANG.ID_U410_TEST_NUMBER[0]].Value ?? 0) - 1);
                }
                if (m_dicAF50ADTestLogs.ContainsKey(logIndex))
                {
                    AF50AD_TestLog item = m_dicAF50ADTestLogs[logIndex];
                    // v13 branch: alarm limit with the log's own unit and decimal place
                    if (SubConnBLE.F_IsVersion13())
                    {
                        // For v13 the log entry's own unit, decimal place and limit are used and
                        // the method returns at once, never reading the hidden column.
                        return GetAlarmLevelAsStringV13(item.Unit, item.DecimalPlace, item.AlarmLimit, _bWithUnit);
                    }
                    // v1.1 branch: deal with unit
                    if (SubConnBLE.F_IsVersion11())
                    {
                        int logUnit = item.Unit;
                        // For v1.1 the log's unit replaces the combo-box unit only when it is in
                        // 0..5; the alarm value itself still comes from the hidden column below.
                        if (logUnit >= 0 && logUnit <= 5)
                            unit = logUnit;
                    }
                }

                // 2) Dictionary miss → fallback to hidden snapshot column (legacy logs)
                if (DGV_TestLog.Columns.Contains(hiddenColumnAlarmLimit) &&
                    _row.Cells[hiddenColumnAlarmLimit].Value != null)
                {
                    // Reached on every non-v13 path, whether the dictionary lookup hit or missed.
                    // alarmLevel stays 0 when the column or its value is absent.
                    alarmLevel = Convert.ToInt32(_row.Cells[hiddenColumnAlarmLimit].Value);
                }
            }
            catch (Exception ex)
            {
                // On an exception, unit and alarmLevel keep whatever was assigned before it, and
                // formatting below still runs.
                _SYSTEM_LOG.F_ERROR("PanelTestLog/F_GetRowAlarmLimitText: " + ex.Message);
            }

            return GetAlarmLevelAsString(unit, alarmLevel, _bWithUnit);
        }

        /// <summary>
        /// Build ReportDeviceInfo for report generation.
        /// </summary>
        private ReportDeviceInfo BuildReportDeviceInfo(DataGridViewRow _targetRow = null)
        {
            // Null-safe serial extraction
            string snSerial = "";
            try
            {
                // Decodes the device serial bytes as ASCII and trims NULs and spaces from both
                // ends; any exception leaves the serial empty.
                snSerial = System.Text.Encoding.ASCII.GetString(SerialState.s_Te_AD_Device_Info1_t.Serial_Number).Trim('\0', ' ');
            }
            catch { }
            // Blanks the serial if it contains any character outside printable ASCII 32..126, so
            // stray bytes never reach the report.
            if (string.IsNullOrWhiteSpace(snSerial) ||
                !snSerial.All(c => c >= 32 && c <= 126))
            {
                snSerial = "";
            }

            string calDate = "";
            try
            {
                // The stored year is an offset added to 2000. A month or day that DateTime
                // rejects, such as 0, throws, and calDate stays empty.
                DateTime calDateTime = new DateTime(
                    2000 + SerialState.s_Te_AD_Device_Info1_t.CAL_Date_Year,
                    SerialState.s_Te_AD_Device_Info1_t.CAL_Date_Month,
                    SerialState.s_Te_AD_Device_Info1_t.CAL_Date_Day);
                // Formats the date as two-digit day and month, then a four-digit year, joined by
                // dots.
                calDate = calDateTime.ToString("dd.MM.yyyy");
            }
            catch { }

            // Get device model name from product detection
            string modelName = SubPanelDeviceInfo.GetDisplayDeviceName(AlcoMainForm.s_curSelectedProductName);

            // The serial gets a '#' prefix only when non-empty. Without a target row, the alarm
            // limit comes from live device state, with its own v13 branch. The firmware version
            // falls back to "-" when empty or when it contains a NUL.
            return new ReportDeviceInfo
            {
                Model = modelName,
                SerialNumber = string.IsNullOrEmpty(snSerial) ? "" : "#" + snSerial,
                CalibrationDate = calDate,
                // Use row-based alarm limit if targetRow is provided
                AlarmLimit = (_targetRow != null)
                    ? F_GetRowAlarmLimitText(_targetRow, true)
                    : (SubConnBLE.F_IsVersion13()
                        ? GetAlarmLevelAsStringV13(SerialState.s_Te_AD_Device_Info2_t.Measurement_Unit,
                                                   SubConnBLE.F_GetDeviceDecimalPlace13(),
                                                   SubConnBLE.F_GetDeviceAlarmLimit13(),
                                                   true)
                        : GetAlarmLevelAsString(
                            SerialState.s_Te_AD_Device_Info2_t.Measurement_Unit,
                            SerialState.s_Te_AD_Device_Info2_t.Alarm_Limit,
                            true)),
                PCVersion = AppVersionHelper.GetPcSoftwareVersion(),
                FWVersion = (!string.IsNullOrEmpty(BasicInfoPanel.s_sFirmwareVersion) &&
                            !BasicInfoPanel.s_sFirmwareVersion.Contains("\0"))
                            ? BasicInfoPanel.s_sFirmwareVersion : "-",
                MPTests = SerialState.s_Te_AD_Device_Info2_t.Total_Num_Test_Mouthpiece,
                FunnelTests = SerialState.s_Te_AD_Device_Info2_t.Total_Num_Test_Funnel
            };
        }

        /// <summary>
        /// Build ReportTestData from DataGridView row.
        /// </summary>
        private ReportTestData BuildReportTestData(DataGridViewRow row)
        {
            // Returns "" when the column is missing or the cell is null, so every text field of
            // the report defaults to empty, never null.
            string getCell(string colId) =>
                DGV_TestLog.Columns.Contains(colId) && row.Cells[colId].Value != null
                    ? row.Cells[colId].Value.ToString()
                    : "";

            // Stored text only
            string testType = getCell(_DEF_LANG.ID_U450_TEST_TYPE[0]);
            // Like testType and result, this is the text shown in the grid; the plain and PL
            // fields below get the same string.
            string mode = getCell(_DEF_LANG.ID_U440_TEST_MODE[0]);
            string result = getCell(_DEF_LANG.ID_U420_RESULT[0]);

            int testNum = 0;
            if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U410_TEST_NUMBER[0]) &&
                row.Cells[_DEF_LANG.ID_U410_TEST_NUMBER[0]].Value != null)
            {
                // A failed parse sets testNum to 0 through the out parameter, the same value used
                // when the column or cell is missing.
                int.TryParse(row.Cells[_DEF_LANG.ID_U410_TEST_NUMBER[0]].Value.ToString(), out testNum);
            }

            // Unlike BuildReportDeviceInfo, the alarm limit here has no unit suffix because
            // _bWithUnit is false.
            return new ReportTestData
            {
                TestNumber = testNum,
                Date = getCell(_DEF_LANG.ID_U431_TEST_DATE[0]),
                Time = getCell(_DEF_LANG.ID_U433_TEST_TIME[0]),
                TestType = testType,
                TestTypePL = testType,
                Mode = mode,
                ModePL = mode,
                MouthAlcohol = getCell(_DEF_LANG.ID_U454_MA_RESULT[0]),
                Result = result,
                ResultPL = result,
                Density = getCell(_DEF_LANG.ID_U425_DENSITY[0]),
                Unit = getCell(_DEF_LANG.ID_S410_UNIT[0]),
                AlarmLimit = F_GetRowAlarmLimitText(row, false)
            };
        }

        /// <summary>
        /// Build list of ReportTestData from checked rows or all rows.
        /// </summary>
        private List<ReportTestData> BuildReportTestDataList()
        {
            // Rows are added in grid display order, first only checked rows, then all rows if none
            // were checked.
            List<ReportTestData> list = new List<ReportTestData>();

            // Get checked rows
            foreach (DataGridViewRow row in DGV_TestLog.Rows)
            {
                // Skips the grid's placeholder row for new entries, which holds no log data.
                if (row.IsNewRow) continue;

                // Without a select column every real row passes this filter, so the fallback below
                // runs only when the grid has no real rows.
                if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U409_SELECT[0]))
                {
                    // A row is kept only when its select cell holds a boxed true; null, false or
                    // any non-bool value drops it.
                    if (!(row.Cells[_DEF_LANG.ID_U409_SELECT[0]].Value is bool isChecked && isChecked))
                        continue;
                }

                list.Add(BuildReportTestData(row));
            }

            // If no checked rows, use all rows
            if (list.Count == 0)
            {
                // Unlike ExecuteBlePrint, which falls back to the current row only, this fallback
                // takes every row in the grid.
                foreach (DataGridViewRow row in DGV_TestLog.Rows)
                {
                    if (row.IsNewRow) continue;
                    list.Add(BuildReportTestData(row));
                }
            }

            // May be empty when the grid has no real rows.
            return list;
        }

        /// <summary>
        /// Center align print text with "# text #" format padded with dashes
        /// </summary>
        /// <param name="text">Text to center align</param>
        /// <param name="totalWidth">Total character width (default 32)</param>
        /// <param name="fillChar">Padding character (default '-')</param>
        /// <param name="bracketChar">Bracket character (default '#')</param>
        /// <returns>Center aligned text with format: ---- # TEXT #----</returns>
        private string CenterAlignPrintText(string text, int totalWidth = 32, char fillChar = '-', char bracketChar = '#')
        {
            // Null or empty text yields a line made only of fillChar, exactly totalWidth long.
            if (string.IsNullOrEmpty(text))
            {
                return new string(fillChar, totalWidth);
            }

            // Build format: "# TEXT #" = 4 extra characters
            int bracketOverhead = 4;
            // The two bracket characters and the two spaces take 4 columns. For non-empty text
            // totalWidth must be at least 4, or Substring below throws on a negative length.
            int availableWidth = totalWidth - bracketOverhead;

            // Ensure text fits in available width
            if (text.Length > availableWidth)
            {
                // With the default width of 32, text longer than 28 characters is cut to its first
                // 28.
                text = text.Substring(0, availableWidth);
            }

            // Calculate padding on left and right
            int leftPad = (availableWidth - text.Length) / 2;
            // An odd leftover puts the extra fill character on the right: "REPORT" (6 chars) at
            // width 32 leaves 22, split 11 and 11; a 5-char text leaves 23, split 11 and 12.
            int rightPad = availableWidth - text.Length - leftPad;

            // Both fill strings plus the 4 overhead columns and the text always sum to totalWidth
            // once truncation has run.
            string leftDash = new string(fillChar, leftPad);
            string rightDash = new string(fillChar, rightPad);

            // Build final format: "----# TEXT #----"
            return $"{leftDash}{bracketChar} {text} {bracketChar}{rightDash}";
        }
    }
}
