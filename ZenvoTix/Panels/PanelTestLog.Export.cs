/*
 * Lays out the test-log filter cards, wraps over-long filter captions, and exports grid rows as
 * PDF reports or spreadsheet files. LayoutFilterCards positions the date-range and test-type
 * controls from fixed offsets and the card widths. It relies on GetWrappedFilterLabel, as
 * UpdateFilterActionButtonCaptions does, to break captions onto two lines when they do not fit.
 * The list export counts results for a PDF summary on the UI path, or stores the chosen file name
 * in m_saveFileName and starts m_bgwExportWorker, whose DoWork handler writes either the checked
 * rows or the whole grid. BTNSky_ExportTest_MouseClick builds a single-test PDF from one row.
 */
namespace ZenvoTix.Panels
{
    using ZenvoTix.Reports;
    using FenvoniaCommon;
    using FenvoniaCommon.BaseControls;
    using FenvoniaCommon.BaseForms;
    using FenvoniaCommon.FileHelpers;
    using FenvoniaCommon.Utils;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;

    public partial class PanelTestLog : UserControl
    {
        private void LayoutFilterCards()
        {
            // Both cards are read for their widths below, so layout is skipped until they exist.
            if (card_DateRange == null || card_TestTypes == null)
            {
                return;
            }

            int marginX = 18;
            int rowSpacing = 8;
            int separatorWidth = 20;
            // The inner width never drops below 286 px, so narrow cards still get usable date
            // boxes. For example, a 340 px card gives max(286, 340 - 36) = 304.
            int cardInnerWidth = Math.Max(286, card_DateRange.Width - marginX * 2);
            // Each date box gets half of what remains after the separator and two gaps, clamped to
            // 125–130 px. From 304: (304 - 20 - 16) / 2 = 134, clamped to 130, so separatorX = 18
            // + 130 + 8 = 156 and endDateX = 156 + 20 + 8 = 184.
            int dateBoxWidth = Math.Max(125, Math.Min(130, (cardInnerWidth - separatorWidth - rowSpacing * 2) / 2));
            int separatorX = marginX + dateBoxWidth + rowSpacing;
            int endDateX = separatorX + separatorWidth + rowSpacing;
            // Called before the quick-filter buttons are sized. Its own effect on the card is not
            // repeated here.
            LayoutDateRangeToggle();
            int quickButtonY = 85;
            int quickButtonHeight = 30;
            // Each quick button width is the space left to the card's 18 px right inset, clamped
            // to 52–75 px. With a 340 px card, 304, 222 and 140 px of space all clamp to 75. On a
            // very narrow card the 52 px floor can exceed the space actually left.
            int quickButtonWidth = Math.Max(52, Math.Min(75, card_DateRange.Width - 18 - 18));
            int weekButtonX = 100;
            int weekButtonWidth = Math.Max(52, Math.Min(75, card_DateRange.Width - weekButtonX - 18));
            int monthButtonX = 182;
            int monthButtonWidth = Math.Max(52, Math.Min(75, card_DateRange.Width - monthButtonX - 18));
            string todayText = GetWrappedFilterLabel(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U447_TODAY), _DEF_FONT.S09_B_BASE, quickButtonWidth, 18);
            string weekText = GetWrappedFilterLabel(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U448_WEEK), _DEF_FONT.S09_B_BASE, weekButtonWidth, 18);
            string monthText = GetWrappedFilterLabel(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U449_MONTH), _DEF_FONT.S09_B_BASE, monthButtonWidth, 18);
            // If any one caption had to be split, all three buttons get the 40 px height, so the
            // row stays even.
            if (todayText.Contains(Environment.NewLine) || weekText.Contains(Environment.NewLine) || monthText.Contains(Environment.NewLine))
            {
                quickButtonHeight = 40;
            }

            m_dateBoxBegin.Location = new Point(marginX, VK_DOWN);
            m_dateBoxBegin.Size = new Size(dateBoxWidth, 32);
            m_dateBoxEnd.Location = new Point(endDateX, VK_DOWN);
            m_dateBoxEnd.Size = new Size(dateBoxWidth, 32);
            // The date pickers share the boxes' top-left corners, so they sit on top of the drawn
            // boxes.
            DTP_DateBegin.Location = m_dateBoxBegin.Location;
            DTP_DateEnd.Location = m_dateBoxEnd.Location;
            label4.Location = new Point(separatorX, 48);

            BTNDark_FilterToday.F_SetText(todayText);
            BTNDark_FilterWeek.F_SetText(weekText);
            BTNDark_FilterMonth.F_SetText(monthText);

            BTNDark_FilterToday.Location = new Point(18, quickButtonY);
            BTNDark_FilterToday.Size = new Size(quickButtonWidth, quickButtonHeight);
            BTNDark_FilterWeek.Location = new Point(weekButtonX, quickButtonY);
            BTNDark_FilterWeek.Size = new Size(weekButtonWidth, quickButtonHeight);
            BTNDark_FilterMonth.Location = new Point(monthButtonX, quickButtonY);
            BTNDark_FilterMonth.Size = new Size(monthButtonWidth, quickButtonHeight);

            int typeRowY = 42;
            int resultRowY = 88;
            int firstCheckX = 18;
            int secondCheckX = 125;
            int thirdCheckX = 232;
            int fourthCheckX = 345;
            Size standardCheckSize = new Size(100, 22);

            CB_TestTypeMP.SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U452_MP));
            CB_TestTypeMP.Location = new Point(firstCheckX, typeRowY);
            CB_TestTypeMP.Size = standardCheckSize;
            CB_TestTypeFunnel.SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U453_FUNNEL));
            CB_TestTypeFunnel.Location = new Point(secondCheckX, typeRowY);
            CB_TestTypeFunnel.Size = standardCheckSize;
            CB_TestModeNormal.SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U441_NORMAL));
            CB_TestModeNormal.Location = new Point(thirdCheckX, typeRowY);
            CB_TestModeNormal.Size = standardCheckSize;
            CB_TestModePassive.SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U444_PASSIVE));
            CB_TestModePassive.Location = new Point(fourthCheckX, typeRowY);
            CB_TestModePassive.Size = standardCheckSize;

            // After placing the four type/mode checks on one row, any check whose right edge
            // passes the card's inner right edge moves to a second row at Y = 69. Overflowing
            // checks fill that row's slots from the left in order, and the index is clamped to the
            // last slot. For example, with a 400 px card, maxRight is 382: the fourth check (345 +
            // 100 = 445) moves to (18, 69), while the third (332) stays.
            int cardWidth = card_TestTypes.Width;
            int cardInset = 18;
            int maxRight = cardWidth - cardInset;
            bool wrap = false;
            int[] rowPositions = new int[] { firstCheckX, secondCheckX, thirdCheckX, fourthCheckX };
            D30_Check_Filter[] typeChecks = new D30_Check_Filter[] { CB_TestTypeMP, CB_TestTypeFunnel, CB_TestModeNormal, CB_TestModePassive };
            int nextRowIndex = 0;
            foreach (D30_Check_Filter control in typeChecks)
            {
                if (control.Right > maxRight)
                {
                    wrap = true;
                    control.Location = new Point(rowPositions[Math.Min(nextRowIndex, rowPositions.Length - 1)], 69);
                    nextRowIndex++;
                }
            }

            // When a second row was used, the divider and the result row move down, to 99 and 104,
            // so they clear it. The divider Y is kept in a field for the card's painting, and
            // Invalidate at the end triggers a redraw with it.
            m_testTypesDividerY = wrap ? 99 : 75;
            int resultY = wrap ? 104 : resultRowY;
            CB_TestResultPass.SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U421_PASS));
            CB_TestResultPass.Location = new Point(firstCheckX, resultY);
            CB_TestResultPass.Size = standardCheckSize;
            CB_TestResultFail.SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U422_FAIL));
            CB_TestResultFail.Location = new Point(secondCheckX, resultY);
            CB_TestResultFail.Size = standardCheckSize;
            CB_TestResultError.SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U424_ERROR));
            CB_TestResultError.Location = new Point(thirdCheckX, resultY);
            CB_TestResultError.Size = standardCheckSize;

            card_TestTypes.Invalidate();
        }

        private void UpdateFilterActionButtonCaptions()
        {
            if (BTN_ApplyFilter == null || BTN_ClearFilter == null)
            {
                return;
            }

            // Both buttons reserve 54 px of padding, so a caption wraps when it is wider than the
            // button width minus 54.
            BTN_ApplyFilter.Caption = GetWrappedFilterLabel(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U041_APPLY_FILTERS), BTN_ApplyFilter.Font, BTN_ApplyFilter.Width, 54);
            BTN_ClearFilter.Caption = GetWrappedFilterLabel(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U042_CLEAR_FILTERS), BTN_ClearFilter.Font, BTN_ClearFilter.Width, 54);
        }

        /// <summary>
        /// Returns the text unchanged if it fits, else a two-line version. Empty or whitespace
        /// text, or a non-positive width, comes back as given. The fit limit is never below 1 px,
        /// even when the padding is at least the width.
        /// </summary>
        private string GetWrappedFilterLabel(string text, Font font, int availableWidth, int horizontalPadding)
        {
            if (string.IsNullOrWhiteSpace(text) || availableWidth <= 0)
            {
                return text;
            }

            int textWidth = TextRenderer.MeasureText(text, font).Width;
            if (textWidth <= Math.Max(1, availableWidth - horizontalPadding))
            {
                return text;
            }

            // Multi-word text is split at the word midpoint, with the extra word going to the
            // first line. For example, three words give splitIndex (3 + 1) / 2 = 2, so "Apply all
            // filters" becomes "Apply all" and "filters". Runs of spaces are dropped by
            // RemoveEmptyEntries.
            var words = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 1)
            {
                int splitIndex = (words.Length + 1) / 2;
                return string.Join(" ", words.Take(splitIndex)) + Environment.NewLine + string.Join(" ", words.Skip(splitIndex));
            }

            // A single word under 4 characters is left on one line. Longer words are cut at Length
            // / 2, so a 10-character word splits 5 | 5 and a 9-character one splits 4 | 5.
            if (text.Length < 4)
            {
                return text;
            }

            int midpoint = text.Length / 2;
            return text.Substring(0, midpoint) + Environment.NewLine + text.Substring(midpoint);
        }

        private void BTNSky_ExportList_MouseClick(object sender, MouseEventArgs e)
        {
        if (!HasDgvTestLogRows())
        { return; }

            // The list export needs at least one row whose Select cell holds true. Non-bool
            // values, such as null on a fresh row, count as unchecked.
            bool isAnyRowChecked = false;

            foreach (DataGridViewRow row in DGV_TestLog.Rows)
            {
                object cellVal = row.Cells[_DEF_LANG.ID_U409_SELECT[0]].Value;

                if (cellVal is bool)
                {
                    bool bVal = (bool)cellVal;

                    if (bVal)
                    {
                    isAnyRowChecked = true;
                        break;
                    }
                }
            }

            if (!isAnyRowChecked)
            {
                BaseMessageForm msgForm = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U563_NO_ITEMS_SELECTED));
                msgForm.ShowDialog();
                return;
            }
            using (ExportDialogForm dialog = ExportDialogForm.CreateExportListDialog())
            {
                dialog.ShowDialog(this);
                if (dialog.Result == ExportDialogForm.ExportResult.Cancel || dialog.Result == ExportDialogForm.ExportResult.None)
                {
                return;
                }

                // Any dialog result other than SavePDF, Cancel or None is treated as an .xlsx
                // export.
                string ext = dialog.Result == ExportDialogForm.ExportResult.SavePDF ? ".pdf" : ".xlsx";
                string filterStr = ext == ".pdf" ? "PDF Files (*.pdf)|*.pdf" : "Excel Files (*.xlsx)|*.xlsx";
                string defaultFileName;
                if (ext == ".pdf")
                {
                    defaultFileName = "List_" + DateTime.Now.ToString("yyyyMMdd") + "_" + DateTime.Now.ToString("HHmm") + ".pdf";
                }
                else
                {
                    // Format: ProductName_DeviceSerial_Date.xlsx
                    string deviceSerial = Encoding.ASCII.GetString(SerialState.s_Te_AD_Device_Info1_t.Serial_Number);
                    // The device serial is used in the file name only if it is non-blank and every
                    // character is printable ASCII (32–126). Otherwise the name falls back to the
                    // product name plus the date.
                    if (string.IsNullOrEmpty(deviceSerial) || string.IsNullOrWhiteSpace(deviceSerial) || !deviceSerial.All(c => c >= 32 && c <= 126))
                    {
                        // No valid serial number from device (never connected or data corrupted), use product name + date
                        defaultFileName = AlcoMainForm.s_curSelectedProductName + "_" + DateTime.Now.ToString(_DEF_VERSION.F_GetLangFormat_DATE(), _DEF_LANG.CULTURE_EN) + ".xlsx";
                    }
                    else
                    {
                        defaultFileName = AlcoMainForm.s_curSelectedProductName + "_" + deviceSerial + "_" + DateTime.Now.ToString(_DEF_VERSION.F_GetLangFormat_DATE(), _DEF_LANG.CULTURE_EN) + ".xlsx";
                    }
                }

                var sfd = new SaveFileDialog
                {
                    Filter = filterStr,
                    FilterIndex = 1,
                    FileName = defaultFileName
                };
                if (sfd.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                // The PDF list report is built and written synchronously on this handler. Only the
                // .xlsx path goes through the background worker.
                if (dialog.Result == ExportDialogForm.ExportResult.SavePDF)
                {
                    try
                    {
                        ReportDeviceInfo info = BuildReportDeviceInfo(null);
                        List<ReportTestData> testDataList = BuildReportTestDataList();

                        string reportFromDate = DTP_DateBegin.Value.ToString("dd.MM.yyyy");
                        string reportToDate = DTP_DateEnd.Value.ToString("dd.MM.yyyy");

                        int passCount = 0;
                        int failCount = 0;
                        int errorCount = 0;
                        int mpCount = 0;
                        int funnelCount = 0;
                        string passResultText = SA_TEST_RESULT_TXT_50AD[0];
                        string failResultText = SA_TEST_RESULT_TXT_50AD[1];
                        string mouthpieceTypeText = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U451_MOUTHPIECE);
                        string funnelTypeText = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U453_FUNNEL);

                        // Totals are computed from the report data list, not the grid. A result is
                        // counted as pass if it matches the localized pass text or "Pass", as fail
                        // if it matches the localized fail text, "Fail" or "ALKOHOL", and as error
                        // otherwise. All comparisons ignore case. Rows with an empty result or
                        // test type add to none of the counters.
                        foreach (var t in testDataList)
                        {
                            if (!string.IsNullOrEmpty(t.Result))
                            {
                                if (t.Result.Equals(passResultText, StringComparison.OrdinalIgnoreCase) ||
                                    t.Result.Equals("Pass", StringComparison.OrdinalIgnoreCase) || t.Result.Equals("PASS", StringComparison.OrdinalIgnoreCase))
                                {
                                        passCount++;
                                }
                                else if (t.Result.Equals(failResultText, StringComparison.OrdinalIgnoreCase) ||
                                         t.Result.Equals("Fail", StringComparison.OrdinalIgnoreCase) || t.Result.Equals("ALKOHOL", StringComparison.OrdinalIgnoreCase))
                                {
                                            failCount++;
                                }
                                else
                                {
                                    errorCount++;
                            }
                            }

                            if (!string.IsNullOrEmpty(t.TestType))
                            {
                                if (t.TestType.Equals(mouthpieceTypeText, StringComparison.OrdinalIgnoreCase) ||
                                    t.TestType.Equals("Mouthpiece", StringComparison.OrdinalIgnoreCase))
                                {
                                    mpCount++;
                                }
                                else if (t.TestType.Equals(funnelTypeText, StringComparison.OrdinalIgnoreCase) ||
                                         t.TestType.Equals("Funnel", StringComparison.OrdinalIgnoreCase))
                                {
                                    funnelCount++;
                                }
                            }
                        }

                        // The type counts travel inside the device info, while the result counts
                        // are passed to Generate as separate arguments.
                        info.MPTests = mpCount;
                        info.FunnelTests = funnelCount;
                                    
                        ListReport.Generate(sfd.FileName, info, passCount, failCount, errorCount, reportFromDate, reportToDate, testDataList);

                        var msg = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_G340_SAVED_DONE));
                        msg.ShowDialog();
                    }
                    catch (Exception ex)
                    {
                        _SYSTEM_LOG.F_ERROR("ListReport: " + ex.Message);
                        var msg = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U562_EXPORT_FAILED) + ": " + ex.Message);
                        msg.ShowDialog();
                    }
                    return;
                }

                // XLSX path
                try
                {
                    // If an export is already running, the click does nothing and shows no
                    // message.
                    if (!m_bgwExportWorker.IsBusy)
                    {
                        // Any progress form left from a previous export is closed first, so only
                        // one is ever referenced by m_progress.
                        if (m_progress != null)
                        {
                            m_progress.Close();
                            m_progress = null;
                        }

                        // The debug popup and the read button are turned off here and turned back
                        // on in the worker's finally block.
                        if (FenvoniaCommon._DEF_VERSION.DEBUG_PACKET_POPUP_ON)
                        {
                            F_SET_DEBUG_ENABLE(false);
                        }

                        EnableReadButton(false);

                        // A progress form is only shown for grids of more than 2000 rows. It is
                        // handed to ExcelFile through its static s_progress field.
                        if (DGV_TestLog.RowCount > 2000)
                        {
                            m_progress = new BaseProgressForm();
                            ExcelFile.s_progress = m_progress;
                            m_progress.Show();
                        }
                        // The worker reads m_saveFileName, so it must be set before RunWorkerAsync
                        // starts the work.
                        m_saveFileName = sfd.FileName;
                        m_bgwExportWorker.RunWorkerAsync();
                    }
                }
                catch
                {
                }
            }
        }

        private void ExportWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            string ext;
            bool success;

            try
            {
                // Exclude the Map column and, if present, the Select column
                List<string> excludedHeaders = new List<string> { _DEF_LANG.ID_U461_MAP[0] };
                if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U409_SELECT[0]))
                {
                    excludedHeaders.Add(_DEF_LANG.ID_U409_SELECT[0]);
                }

                DataGridView dataGridView = DGV_TestLog;

                // Logic: "If at least one row is checked, export only the checked ones; if none are checked, export all"
                bool hasCheckedRows = false;
                List<int> checkedRowIndices = new List<int>();

                // Rows whose Select cell is exactly bool true are gathered by index. Without a
                // Select column, or with nothing checked, control falls through to the whole-grid
                // export below.
                if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U409_SELECT[0]))
                {
                    for (int i = 0; i < DGV_TestLog.Rows.Count; i++)
                    {
                        var row = DGV_TestLog.Rows[i];
                        if (row.Cells[_DEF_LANG.ID_U409_SELECT[0]].Value != null &&
                            row.Cells[_DEF_LANG.ID_U409_SELECT[0]].Value is bool &&
                            (bool)row.Cells[_DEF_LANG.ID_U409_SELECT[0]].Value)
                        {
                            hasCheckedRows = true;
                            checkedRowIndices.Add(i);
                        }
                    }

                    if (hasCheckedRows)
                    {
                        // The table takes the visible columns, plus the calibration-date,
                        // serial-number and firmware-version columns even when hidden, minus the
                        // excluded ones. The row loop below must use the same filter, because dstC
                        // counts only the kept columns and so has to line up with the table's
                        // column order.
                        DataTable dt = new DataTable();
                        foreach (DataGridViewColumn col in DGV_TestLog.Columns)
                        {
                            if (excludedHeaders == null || !excludedHeaders.Contains(col.Name))
                            {
                                if (col.Visible || col.Name == _DEF_LANG.ID_U470_CAL_DATE[0] || col.Name == _DEF_LANG.ID_U480_SERIAL_NUMBER[0] || col.Name == _DEF_LANG.ID_U500_FIRMWARE_VERSION[0])
                                {
                                    dt.Columns.Add(col.HeaderText, typeof(object));
                                }
                            }
                        }

                        foreach (int rowIndex in checkedRowIndices)
                        {
                            DataGridViewRow origRow = DGV_TestLog.Rows[rowIndex];
                            DataRow newRow = dt.NewRow();
                            int dstC = 0;

                            foreach (DataGridViewColumn col in DGV_TestLog.Columns)
                            {
                                if (excludedHeaders == null || !excludedHeaders.Contains(col.Name))
                                {
                                    if (col.Visible || col.Name == _DEF_LANG.ID_U470_CAL_DATE[0] || col.Name == _DEF_LANG.ID_U480_SERIAL_NUMBER[0] || col.Name == _DEF_LANG.ID_U500_FIRMWARE_VERSION[0])
                                    {
                                        // Null and DBNull cells are skipped, so those fields keep
                                        // the DataRow's default value.
                                        if (origRow.Cells[col.Index].Value != null &&
                                            origRow.Cells[col.Index].Value != DBNull.Value)
                                        {
                                            newRow[dstC] = origRow.Cells[col.Index].Value;
                                        }
                                        dstC++;
                                    }
                                }
                            }
                            dt.Rows.Add(newRow);
                        }

                        try
                        {
                            try
                            {
                                // The export format follows the extension of the saved file name:
                                // .pdf goes to ExportToPDF, and any other extension goes to
                                // Export.
                                ext = Path.GetExtension(m_saveFileName).ToLower();
                                if (ext == ".pdf")
                                {
                                    success = ExcelFile.ExportToPDF(m_saveFileName, dt);
                                }
                                else
                                {
                                    success = ExcelFile.Export(m_saveFileName, dt);
                                }
                                FinishExport(_DEF_LANG.GET_TEXT(success ? _DEF_LANG.ID_G340_SAVED_DONE : _DEF_LANG.ID_U562_EXPORT_FAILED));
                            }
                            catch (Exception ex)
                            {
                                _SYSTEM_LOG.F_ERROR("PanelTestLog/ExportWorker: " + ex.Message);
                                FinishExport(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U562_EXPORT_FAILED) + ": " + ex.Message);
                            }
                        }
                        finally
                        {
                            if (FenvoniaCommon._DEF_VERSION.DEBUG_PACKET_POPUP_ON)
                            {
                                F_SET_DEBUG_ENABLE(true);
                            }
                            EnableReadButton(true);
                        }
                        return;
                    }
                }

                // Whole-grid export: ExcelFile receives the grid itself and the excluded column
                // names, rather than a prepared table.
                ext = Path.GetExtension(m_saveFileName).ToLower();
                success = false;

                if (ext == ".pdf")
                {
                    success = ExcelFile.ExportToPDF(m_saveFileName, dataGridView, excludedHeaders);
                }
                else
                {
                    success = ExcelFile.Export(m_saveFileName, dataGridView, excludedHeaders, 0, "");
                }

                FinishExport(_DEF_LANG.GET_TEXT(success ? _DEF_LANG.ID_G340_SAVED_DONE : _DEF_LANG.ID_U562_EXPORT_FAILED));
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("PanelTestLog/ExportWorker: " + ex.Message);
                FinishExport(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U562_EXPORT_FAILED) + ": " + ex.Message);
            }
            finally
            {
                if (FenvoniaCommon._DEF_VERSION.DEBUG_PACKET_POPUP_ON)
                {
                    F_SET_DEBUG_ENABLE(true);
                }
                EnableReadButton(true);
            }
        }

        /// <summary>
        /// Closes the progress form and shows the given message, both on the UI thread.
        /// </summary>
        private void FinishExport(string message)
        {
            // Both the success path and the failure path of DoWork end here, so the progress form
            // is closed before the result message appears.
            F_CloseProgressForm();
            new BaseMessageForm(message).ShowDialog();
        }

        /// <summary>
        /// Export single selected row as PDF report
        /// </summary>
        private void BTNSky_ExportTest_MouseClick(object sender, MouseEventArgs e)
        {
            if (!HasDgvTestLogRows())
            { return; }

            // The export dialog is disposed before the row is chosen. Only the SavePDF result
            // continues.
            using (ExportDialogForm dialog = ExportDialogForm.CreateExportTestDialog())
        {
                dialog.ShowDialog(this);
                if (dialog.Result != ExportDialogForm.ExportResult.SavePDF)
                {
            return;
            }
        }

            DataGridViewRow selectedRow = null;

            // The first checked row wins. If none is checked, or the grid has no Select column,
            // the grid's current row is used instead. The "no items" message is shown only when
            // neither exists.
            if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U409_SELECT[0]))
            {
                for (int i = 0; i < DGV_TestLog.Rows.Count; i++)
                {
                    var row = DGV_TestLog.Rows[i];
                    if (row.Cells[_DEF_LANG.ID_U409_SELECT[0]].Value is bool && (bool)row.Cells[_DEF_LANG.ID_U409_SELECT[0]].Value == true)
                    {
                        selectedRow = row;
                        break;
                    }
                }
            }

            if (selectedRow == null)
            {
                selectedRow = DGV_TestLog.CurrentRow;
            }

            if (selectedRow == null)
            {
                var msg = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U550_NO_ITEMS));
                msg.ShowDialog();
                return;
            }

            string defaultFileName = "Single_" + DateTime.Now.ToString("yyyyMMdd") + "_" + DateTime.Now.ToString("HHmm") + ".pdf";

            var sfd = new SaveFileDialog
            {
                Filter = "PDF Files (*.pdf)|*.pdf",
                FileName = defaultFileName
            };

            if (sfd.ShowDialog() != DialogResult.OK) return;

            // Generation runs on this handler. Any exception is logged with its message and
            // reported in a dialog, so a failed report does not leave the panel in a changed
            // state.
            try
            {
                ReportDeviceInfo info = BuildReportDeviceInfo(selectedRow);
                ReportTestData testData = BuildReportTestData(selectedRow);

                SingleTestReport.Generate(sfd.FileName, info, testData);

                var msg = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_G340_SAVED_DONE));
                msg.ShowDialog();
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("SingleTestReport: " + ex.Message);
                var msg = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U562_EXPORT_FAILED) + ": " + ex.Message);
                msg.ShowDialog();
            }
        }

    }
}
