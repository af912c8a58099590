/*
 * Draws the control's rounded dark frames, builds the custom date input and bottom buttons,
 * handles the filter buttons, refreshes the summary labels, and fills grid rows from device test
 * logs. Rows are tracked in m_dicFullTestLogs, keyed by test number, so a log arriving twice
 * updates its existing row instead of adding one. AddTestRowAF100X increments the pass, fail, mode
 * and type counters and widens minTestDate and maxTestDate, and ApplySummary later turns those
 * fields into label text. The public setters, ApplySummary and AddTestRowAF100X re-enter
 * themselves through Invoke when called off the UI thread, so their bodies always run on the
 * thread that owns the controls.
 */
using FenvoniaCommon;
using FenvoniaCommon.BaseControls;
using FenvoniaCommon.BaseForms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using ZenvoTix.Devices;
using static ZenvoTix.Devices.AF100X;

namespace ZenvoTix.Panels
{
    public partial class PanelTestLog : UserControl
    {
        /// <summary>
        /// Paints the control's background card as a filled rounded rectangle with a 12 px corner
        /// radius and a one-pixel outline, both using the shared path builder below.
        /// </summary>
        private void PanelTestLog_Paint(object sender, PaintEventArgs e)
        {
            // Nothing is drawn until m_borderRect has been given a usable size, so an empty or
            // zero-width rectangle never reaches CreateRoundedRect.
            if (m_borderRect.IsEmpty || m_borderRect.Width < 1) return;
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            using (GraphicsPath path = CreateRoundedRect(m_borderRect, 12))
            {
                using (SolidBrush b = new SolidBrush(Color.FromArgb(30, 33, 40))) { g.FillPath(b, path); }
                using (Pen p = new Pen(Color.FromArgb(70, 80, 90), 1f)) { g.DrawPath(p, path); }
            }
        }

        /// <summary>
        /// Draws only an outline around whichever control raised the event, so the same handler can
        /// serve any panel; a sender that is not a Control is ignored.
        /// </summary>
        private void DBP_Filter_Paint(object sender, PaintEventArgs e)
        {
            Control ctrl = sender as Control;
            if (ctrl == null) return;
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // The rectangle is one pixel smaller than the client area so the right and bottom
            // edges of the 1 px pen stay inside the visible bounds instead of being clipped.
            Rectangle r = new Rectangle(0, 0, ctrl.Width - 1, ctrl.Height - 1);
            using (GraphicsPath path = CreateRoundedRect(r, 10))
            {
                using (Pen pen = new Pen(Color.FromArgb(70, 80, 90), 1f))
                {
                    g.DrawPath(pen, path);
                }
            }
        }

        /// <summary>
        /// Returns a detached toolbar button with fixed styling and a 220 px width; the caller must
        /// add it to a parent and attach its click handling.
        /// </summary>
        private A15_Button_Toolbar CreateBottomButton(string caption)
        {
            return new A15_Button_Toolbar()
            {
                Caption = caption,
                Style = A15_Button_Toolbar.EN_TB_STYLE.CIRCLE_FOCUS,
                CornerRadius = 20, OuterMarginH = 0, OuterMarginV = 0,
                Font = new Font("Segoe UI", 11f, FontStyle.Bold),
                Size = new Size(220, SELECT_COL_FIXED_WIDTH),
                P_Enabled = true
            };
        }
        /// <summary>
        /// Wraps a DateTimePicker in a painted panel holding an editable text box plus a calendar
        /// glyph strip on the right, and keeps the text and the picker's value in step in both
        /// directions; the picker remains the single source of the date.
        /// </summary>
        private Panel CreateDateBox(DateTimePicker dtp)
        {
            Panel box = new Panel();
            box.BackColor = Color.Transparent;
            // Width of the right-hand icon strip; the paint code, the text box width and the click
            // hit-test all use it, so the three stay aligned only while they share this value.
            int iconW = 31;

            // Each repaint fills and outlines the panel, draws the glyph centred in the icon
            // strip, and adds a vertical divider inset 4 px from the top and bottom.
            box.Paint += (s, ev) => {
                Graphics g = ev.Graphics;
                g.SmoothingMode = SmoothingMode.AntiAlias;
                Rectangle r = new Rectangle(0, 0, box.Width - 1, box.Height - 1);

                using (GraphicsPath path = CreateRoundedRect(r, 6))
                {
                    using (SolidBrush b = new SolidBrush(Color.FromArgb(22, 26, 37))) { g.FillPath(b, path); }
                    using (Pen p = new Pen(Color.FromArgb(70, 75, 85), 1f)) { g.DrawPath(p, path); }
                }

                int iconLeft = box.Width - iconW;
                Rectangle iconRect = new Rectangle(iconLeft, 0, iconW, box.Height);
                using (Font f = new Font("Segoe UI", 11f))
                {
                    TextRenderer.DrawText(g, "📅", f, iconRect, Color.FromArgb(160, 170, 180), TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
                using (Pen divPen = new Pen(Color.FromArgb(70, 75, 85), 1f))
                {
                    g.DrawLine(divPen, iconLeft, 4, iconLeft, box.Height - 4);
                }
            };

            TextBox tb = new TextBox();
            tb.BorderStyle = BorderStyle.None;
            tb.BackColor = Color.FromArgb(22, 26, 37);
            tb.ForeColor = Color.White;
            tb.Font = new Font("Segoe UI", 9.5f);
            tb.TextAlign = HorizontalAlignment.Center;
            // The box starts out showing the picker's current value, formatted the same way as on
            // every later update.
            tb.Text = FormatCurrentUiDate(dtp.Value);
            tb.Location = new Point(6, 7);
            // The text box sits 6 px from the left and leaves a 4 px gap before the icon strip (6
            // + 4 = 10). This width comes from the panel's size at creation time; the Resize
            // handler keeps it correct once the caller sizes the box.
            tb.Size = new Size(box.Width - iconW - 10, 18);
            box.Controls.Add(tb);
            tb.BringToFront();

            box.Resize += (s, ev) => { tb.Width = box.Width - iconW - 10; };

            // On leaving the box, text that parses is pushed into the picker; text that does not
            // parse is discarded, and the box then shows the picker's value again. For example,
            // typing nonsense and tabbing away restores the previous date.
            tb.Leave += (s, ev) => {
                if (TryParseCurrentUiDate(tb.Text, out DateTime parsed))
                    dtp.Value = parsed;
                tb.Text = FormatCurrentUiDate(dtp.Value);
            };

            // Return commits the text the same way leaving the box does, so pressing Enter applies
            // a typed date without moving focus.
            tb.KeyDown += (s, ev) => {
                if (ev.KeyCode == Keys.Return)
                {
                    if (TryParseCurrentUiDate(tb.Text, out DateTime parsed))
                        dtp.Value = parsed;
                    tb.Text = FormatCurrentUiDate(dtp.Value);
                    // Suppressing the key press keeps the Return character from reaching the
                    // single-line text box.
                    ev.SuppressKeyPress = true;
                }
            };

            // Any change to the picker, including those made by the parse handlers above or by the
            // clear button, rewrites the text and repaints the panel.
            dtp.ValueChanged += (s, ev) => {
                tb.Text = FormatCurrentUiDate(dtp.Value);
                box.Invalidate();
            };

            // Only a left click inside the icon strip (X at or beyond Width - iconW) reacts;
            // clicks elsewhere on the panel do nothing.
            box.MouseClick += (s, ev) => {
                if (ev.Button == MouseButtons.Left && ev.X >= box.Width - iconW)
                {
                    dtp.Focus();
                    // Sends the picker a system key-down for the Down arrow, the Alt+Down
                    // combination a date picker treats as a request to open its drop-down
                    // calendar; the picker needs focus first.
                    SendMessage(dtp.Handle, WM_SYSKEYDOWN, (IntPtr)VK_DOWN, IntPtr.Zero);
                }
            };

            return box;
        }
        /// <summary>
        /// Builds a closed path from four quarter-circle arcs, running clockwise from the top-left
        /// corner; the caller owns the returned path and must dispose it, which every caller here
        /// does with using.
        /// </summary>
        private GraphicsPath CreateRoundedRect(Rectangle bounds, int radius)
        {
            GraphicsPath path = new GraphicsPath();
            // Worked example: bounds (0,0,100,40) and radius 10 give a 20 px square arc box placed
            // at (0,0), (80,0), (80,20) and finally (0,20). The straight edges come from the gaps
            // between the arcs.
            int diameter = radius * 2;
            Rectangle arc = new Rectangle(bounds.Location, new Size(diameter, diameter));
            path.AddArc(arc, 180, 90);
            arc.X = bounds.Right - diameter;
            path.AddArc(arc, 270, 90);
            arc.Y = bounds.Bottom - diameter;
            path.AddArc(arc, 0, 90);
            arc.X = bounds.Left;
            path.AddArc(arc, 90, 90);
            path.CloseFigure();
            return path;
        }

        /// <summary>
        /// Draws a single horizontal divider at m_testTypesDividerY, inset 18 px from both sides of
        /// the sender.
        /// </summary>
        private void Card_TestTypes_Paint(object sender, PaintEventArgs e)
        {
            Control c = sender as Control;
            if (c == null) return;
            using (Pen pen = new Pen(Color.FromArgb(70, 70, 70), 1f))
            {
                e.Graphics.DrawLine(pen, 18, m_testTypesDividerY, c.Width - 18, m_testTypesDividerY);
            }
        }

        private void BTN_ApplyFilter_MouseClick(object sender, MouseEventArgs e)
        {
            // A null event argument is let through, so the handler can also be called from code;
            // real clicks act only for the left button.
            if (e != null && e.Button != MouseButtons.Left) return;
            ApplyFilter();
        }

        /// <summary>
        /// Resets every filter checkbox and both date pickers to today, then refreshes the
        /// date-range controls once.
        /// </summary>
        private void BTN_ClearFilter_MouseClick(object sender, MouseEventArgs e)
        {
            if (e != null && e.Button != MouseButtons.Left) return;
            // isCheckboxChanging is held true across the resets and lowered in the finally block
            // even if a setter throws, so anything that reads the flag sees one bulk change rather
            // than a string of individual edits.
            isCheckboxChanging = true;
            try
            {
                CB_TestDate.P_Checked = false;
                CB_TestTypeMP.P_Checked = false;
                CB_TestTypeFunnel.P_Checked = false;
                CB_TestModeNormal.P_Checked = false;
                CB_TestModePassive.P_Checked = false;
                CB_TestResultPass.P_Checked = false;
                CB_TestResultFail.P_Checked = false;
                CB_TestResultError.P_Checked = false;
                DTP_DateBegin.Value = DateTime.Today;
                DTP_DateEnd.Value = DateTime.Today;
            }
            finally
            {
                isCheckboxChanging = false;
            }
            // The date-range UI state is reapplied only after the flag is cleared, once for the
            // whole reset.
            ApplyDateRangeFilterUiState();
        }
        /// <summary>
        /// Starts the background filter pass. It does nothing when no logs have been loaded or when
        /// a pass is already running, so repeated clicks cannot overlap.
        /// </summary>
        private void ApplyFilter()
        {
            if (m_dicFullTestLogs.Count == 0) return;
            if (m_bgwFilterWorker.IsBusy) return;

            if (!m_bgwFilterWorker.IsBusy)
            {
                // The grid rows are cleared on the UI thread before the worker starts, so the grid
                // is empty while the pass runs.
                DGV_TestLog.Rows.Clear();
                m_bgwFilterWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Refreshes the device info panel's summary labels from the counters, date bounds and grid
        /// filled by AddTestRowAF100X, then enables the summary.
        /// </summary>
        private void ApplySummary()
        {
            // Invoke blocks until the UI thread has run ApplySummary, and the return stops the
            // off-thread call from touching controls itself.
            if (this.InvokeRequired)
            {
                this.Invoke(new ApplySummaryCallback(ApplySummary));
                return;
            }
            RecalculateColumnFillWeights();
            // Each label is paired with a string[] identifier. Equals on an array compares
            // references, so a label is matched only when the panel stored the very same _DEF_LANG
            // array instance.
            Dictionary<M11_NamedLabel_Sky, string[]> labelList = AlcoMainForm.s_instance.UC_DeviceInfoPanel.GetSummaryLabelList();
            foreach (KeyValuePair<M11_NamedLabel_Sky, string[]> item in labelList)
            {
                M11_NamedLabel_Sky resultLabel = item.Key;
                // With 3 passes, 1 failure and 0 errors, the label reads the localized pass text
                // followed by " (3)", then fail " (1)", then error " (0)", separated by commas.
                if (item.Value.Equals(_DEF_LANG.ID_U420_RESULT))
                {
                    resultLabel.SetContent(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U421_PASS) + " (" + numPasses + ")" + ", " + _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U422_FAIL) + " (" + numFailures + ")" + ", " + _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U424_ERROR) + " (" + numErrors + ")");
                }
                else if (item.Value.Equals(_DEF_LANG.ID_U450_TEST_TYPE))
                {
                    // The test type label is shown, with mouthpiece and funnel counts, only when
                    // m_isExtraVisibility is set; otherwise it is hidden and keeps its old text.
                    if (m_isExtraVisibility)
                    {
                        resultLabel.Visible = true;
                        resultLabel.SetContent(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U452_MP) + " (" + numMouthpiece + ")" + ", " + _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U453_FUNNEL) + " (" + numFunnel + ")");
                    }
                    else
                    {
                        resultLabel.Visible = false;
                    }
                }
                else if (item.Value.Equals(_DEF_LANG.ID_U440_TEST_MODE))
                {
                    // Both branches report numPassive; only the wording changes, using the manual
                    // label when the extra visibility mode is on and the passive label otherwise.
                    if (m_isExtraVisibility)
                    {
                        resultLabel.SetContent(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U441_NORMAL) + " (" + numNormal + ")" + ", " + _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U443_MANUAL) + " (" + numPassive + ")");
                    }
                    else
                    {
                        resultLabel.SetContent(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U441_NORMAL) + " (" + numNormal + ")" + ", " + _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U444_PASSIVE) + " (" + numPassive + ")");
                    }
                }
                else if (item.Value.Equals(_DEF_LANG.ID_U551_NUM_RESULTS))
                {
                    // The result count is the grid's current row count, so it reflects whatever
                    // rows the grid holds when the summary is built.
                    resultLabel.SetContent(DGV_TestLog.Rows.Count.ToString());
                }
                else if (item.Value.Equals(_DEF_LANG.ID_U431_TEST_DATE))
                {
                    // minTestDate still at DateTime.MaxValue means no row has lowered it, so no
                    // date range exists and "N/A" is shown instead.
                    if (minTestDate == DateTime.MaxValue)
                    {
                        resultLabel.SetContent("N/A");
                    }
                    else
                    {
                        resultLabel.SetContent(minTestDate.ToString(_DEF_VERSION.F_GetLangFormat_DATE(), _DEF_LANG.CULTURE_EN) + " - " + maxTestDate.ToString(_DEF_VERSION.F_GetLangFormat_DATE(), _DEF_LANG.CULTURE_EN));
                    }
                }
            }
            AlcoMainForm.s_instance.UC_DeviceInfoPanel.EnableSummary(true);
        }

        /// <summary>
        /// Selects a BBR combo entry on the UI thread. An index past the end falls back to entry 1
        /// rather than 0, so the combo needs at least two items for that fallback to be valid.
        /// </summary>
        public void SetBBR(int p_index = 0)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetBBRCB(SetBBR), p_index);
            }
            else
            {
                int index = p_index;
                if (index >= CB_BBR.Items.Count)
                {
                    index = 1;
                }
                CB_BBR.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Selects a measurement unit on the UI thread. An index past the end is ignored and the
        /// current selection stays.
        /// </summary>
        public void SetMeasurementUnit(int p_index = 0)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SetMeasurementUnitCB(SetMeasurementUnit), p_index);
            }
            else
            {
                int index = p_index;
                if (index >= CB_Unit.Items.Count)
                {
                    return;
                }
                CB_Unit.SelectedIndex = index;
                // Choosing the last unit also resets the BBR combo to its first entry through
                // SetBBR.
                if (index == CB_Unit.Items.Count - 1)
                {
                    SetBBR(0);
                }
            }
        }

        /// <summary>
        /// Writes one device test log into the grid, reusing the row already mapped to its test
        /// number or adding a new one, and updates the counters and date bounds that ApplySummary
        /// reads. Each column is filled only if the grid currently has it.
        /// </summary>
        internal void AddTestRowAF100X(object p_testLog)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new AddTestRowAF100XCallback(AddTestRowAF100X), p_testLog);
            }
            else
            {
                // A null log returns without changes; an object of any other type makes the cast
                // throw.
                TestLog testLog = (TestLog)p_testLog;
                if (testLog == null)
                {
                    return;
                }

                Dictionary<int, int> temperatureTable = TestLog.TemperatureTable;
                string[] batteryLevelTable = TestLog.BatteryLevelTable;
                DataGridViewRow row = null;
                int measurementUnitCBIndex = CB_Unit.SelectedIndex;
                int bacSelectCBIndex = CB_BBR.SelectedIndex;

                // Rows are keyed by the test number cast to ushort, so a repeated test number
                // overwrites its existing row instead of adding a duplicate.
                if (m_dicFullTestLogs.ContainsKey((ushort)testLog.TestNumber))
                {
                    row = m_dicFullTestLogs[(ushort)testLog.TestNumber];
                }
                else
                {
                    int rowIndex = DGV_TestLog.Rows.Add();
                    row = DGV_TestLog.Rows[rowIndex];
                    m_dicFullTestLogs.Add((ushort)testLog.TestNumber, row);
                }

                if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U409_SELECT[0]))
                {
                    row.Cells[_DEF_LANG.ID_U409_SELECT[0]].Value = true;
                }
                if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U410_TEST_NUMBER[0]))
                {
                    // Test numbers are stored from zero and shown from one: test 0 appears as 1.
                    row.Cells[_DEF_LANG.ID_U410_TEST_NUMBER[0]].Value = testLog.TestNumber + 1;
                }

                if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U440_TEST_MODE[0]))
                {
                    if (testLog.IsPassive)
                    {
                        row.Cells[_DEF_LANG.ID_U440_TEST_MODE[0]].Value = S_DIC_SAMPLING_MODE_50AD[(byte)AF100X.EN_SM.Passive];
                        numPassive++;
                    }
                    else
                    {
                        row.Cells[_DEF_LANG.ID_U440_TEST_MODE[0]].Value = S_DIC_SAMPLING_MODE_50AD[(byte)AF100X.EN_SM.Normal];
                        numNormal++;
                    }
                }

                if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U420_RESULT[0]))
                {
                    // A test passes when the warn level times 10 exceeds the density. Example:
                    // WarnLevel 20 with Density 150 gives 200 > 150, a pass; a density of exactly
                    // 200 fails.
                    if (testLog.WarnLevel * 10 > testLog.Density)
                    {
                        row.Cells[_DEF_LANG.ID_U420_RESULT[0]].Value = SA_TEST_RESULT_TXT_50AD[(byte)PanelController.EN_TEST_RESULT.Pass];
                        numPasses++;
                    }
                    else
                    {
                        row.Cells[_DEF_LANG.ID_U420_RESULT[0]].Value = SA_TEST_RESULT_TXT_50AD[(byte)PanelController.EN_TEST_RESULT.Fail];
                        numFailures++;
                    }
                }

                if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U425_DENSITY[0]))
                {
                    // The density column has three bands, and the hidden columns store a raw value
                    // plus a band code (0 N/A, 1 high, 2 numeric) next to the display text.
                    // Density 5 gives 0.005 and shows N/A; 150 gives 0.15 and shows HIGH; 50 gives
                    // 0.05 and is converted from 500.
                    float uiDensity = testLog.Density / 1000f;
                    if (uiDensity <= 0.01)
                    {
                        row.Cells[_DEF_LANG.ID_U425_DENSITY[0]].Value = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U446_NA);
                        row.Cells[hiddenColumnDensity].Value = 0;
                        row.Cells[hiddenColumnDensityType].Value = 0;
                    }
                    else if (uiDensity >= 0.1)
                    {
                        row.Cells[_DEF_LANG.ID_U425_DENSITY[0]].Value = "HIGH";
                        row.Cells[hiddenColumnDensity].Value = "HIGH";
                        row.Cells[hiddenColumnDensityType].Value = 1;
                    }
                    else
                    {
                        // Only the middle band depends on the selected unit and BBR combos, and it
                        // passes the density scaled by 10.
                        row.Cells[_DEF_LANG.ID_U425_DENSITY[0]].Value = ConvertDensityAsString(measurementUnitCBIndex, bacSelectCBIndex, testLog.Density * 10);
                        row.Cells[hiddenColumnDensity].Value = testLog.Density * 10;
                        row.Cells[hiddenColumnDensityType].Value = 2;
                    }
                }

                if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_S410_UNIT[0]))
                {
                    row.Cells[_DEF_LANG.ID_S410_UNIT[0]].Value = GetUnitSuffix(measurementUnitCBIndex, true);
                }
                if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U431_TEST_DATE[0]))
                {
                    row.Cells[_DEF_LANG.ID_U431_TEST_DATE[0]].Value = FormatCurrentUiDate(testLog.Datetime);
                    // Only the date part widens the bounds, so several tests on one day count as a
                    // single day in the summary range.
                    if (DateTime.Compare(testLog.Datetime.Date, minTestDate) < 0)
                    {
                        minTestDate = testLog.Datetime.Date;
                    }
                    if (DateTime.Compare(testLog.Datetime.Date, maxTestDate) > 0)
                    {
                        maxTestDate = testLog.Datetime.Date;
                    }
                }
                if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U433_TEST_TIME[0]))
                {
                    // The time is shown in 24-hour hours and minutes, so seconds are dropped.
                    row.Cells[_DEF_LANG.ID_U433_TEST_TIME[0]].Value = testLog.Datetime.ToString("HH:mm");
                }

                if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U750_ALARM_LIMIT[0]))
                {
                    // The display text follows the selected unit, while the hidden column keeps
                    // the raw warn level.
                    row.Cells[_DEF_LANG.ID_U750_ALARM_LIMIT[0]].Value = GetAlarmLevelAsString(measurementUnitCBIndex, testLog.WarnLevel);
                    row.Cells[hiddenColumnAlarmLimit].Value = testLog.WarnLevel;
                }

                if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U760_TEMPERATURE[0]))
                {
                    // Raw temperature readings found in the table map straight to Celsius; any
                    // other reading is interpolated from the nearest table key and its neighbour.
                    // The cell always shows Celsius, then " / ", then the Fahrenheit conversion.
                    if (temperatureTable.ContainsKey(testLog.Temperature))
                    {
                        int celsiusValue = temperatureTable[testLog.Temperature];
                        row.Cells[_DEF_LANG.ID_U760_TEMPERATURE[0]].Value = celsiusValue.ToString() + " / " + ConvertToFahrenheit(celsiusValue);
                    }
                    else
                    {
                        // The nearest key is chosen by absolute distance, and a tie goes to the
                        // key that comes first in the table's enumeration. With an empty table,
                        // FirstOrDefault yields key 0 and value 0, and every path below then
                        // returns 0 °C.
                        KeyValuePair<int, int> keyPair = temperatureTable.OrderBy(e => Math.Abs(e.Key - testLog.Temperature)).FirstOrDefault();
                        int celsiusValue = 0;
                        // Inside this branch the keys can only be equal in the empty-table case
                        // with a reading of 0.
                        if (keyPair.Key != testLog.Temperature)
                        {
                            // Neighbours are found by position in the Keys enumeration, so
                            // interpolation brackets the reading correctly only if the table
                            // enumerates its keys in ascending raw order.
                            List<int> temparray = new List<int>(temperatureTable.Keys);
                            int index = temparray.IndexOf(keyPair.Key);
                            if (testLog.Temperature - keyPair.Key > 0)
                            {
                                // A reading above the last key, or below the first key in the
                                // other branch, takes the end key's Celsius value unchanged
                                // instead of extrapolating.
                                int next = index + 1;
                                if (next > temparray.Count - 1)
                                {
                                    celsiusValue = keyPair.Value;
                                }
                                else
                                {
                                    // Above the nearest key: distance is raw units between keys,
                                    // keyShift is how much Celsius drops across them. Example:
                                    // keys 100→20 and 110→15 give ratio 10/5 = 2, so reading 104
                                    // yields 20 - round(4/2) = 18.
                                    int distance = temparray[next] - keyPair.Key;
                                    int keyShift = keyPair.Value - temperatureTable[temparray[next]];
                                    float _shiftRatio = ((float)distance / (float)keyShift);
                                    // Math.Round rounds halves to even, so a shift of 1.5 becomes
                                    // 2 and a shift of 2.5 also becomes 2. If both neighbours have
                                    // the same Celsius value, the ratio becomes infinite and the
                                    // shift comes out as 0.
                                    int _calcShift = (int)Math.Round((testLog.Temperature - keyPair.Key) / _shiftRatio);
                                    celsiusValue = keyPair.Value - _calcShift;
                                }
                            }
                            else
                            {
                                // Example: keys 100→20 and 110→15 with reading 107. The nearest
                                // key is 110, the ratio is 10/5 = 2, round(3/2) = 2, and the
                                // result is 15 + 2 = 17.
                                int minusShift = index - 1;
                                if (minusShift < 0)
                                {
                                    celsiusValue = keyPair.Value;
                                }
                                else
                                {
                                    // Below the nearest key: the same ratio is built against the
                                    // previous key and the shift is added.
                                    int distance = keyPair.Key - temparray[minusShift];
                                    int keyShift = temperatureTable[temparray[minusShift]] - keyPair.Value;
                                    float _shiftRatio = ((float)distance / (float)keyShift);
                                    int _calcShift = (int)Math.Round((keyPair.Key - testLog.Temperature) / _shiftRatio);
                                    celsiusValue = keyPair.Value + _calcShift;
                                }
                            }
                        }
                        else
                        {
                            celsiusValue = keyPair.Value;
                        }
                        row.Cells[_DEF_LANG.ID_U760_TEMPERATURE[0]].Value = celsiusValue.ToString() + " / " + ConvertToFahrenheit(celsiusValue);
                    }
                }

                if (DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U740_BATTERY_LEVEL[0]))
                {
                    // The battery reading is used directly as an index into the level text table,
                    // so it must fall within that table's bounds.
                    row.Cells[_DEF_LANG.ID_U740_BATTERY_LEVEL[0]].Value = batteryLevelTable[testLog.BatteryLevel];
                }

                // Progress is advanced once per processed log, and only when a progress tracker is
                // attached.
                m_progress?.AddProgressCount();
            }
        }
    }
}
