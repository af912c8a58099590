/*
 * Formats, paints and handles input for the test log grid. Alarm limit and density cells are
 * rebuilt from hidden raw-value columns when the unit changes. Dates are shown, parsed and sorted
 * with one language-dependent format. The grid draws its own header text and rounded select
 * checkboxes, and lays a colour over hovered or selected rows after each row paints. Hover,
 * select-all and click-skip state live in shared fields that the mouse, click and paint handlers
 * both read and write.
 */
using FenvoniaCommon;
using FenvoniaCommon.BaseForms;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Windows.Forms;


namespace ZenvoTix.Panels
{
	public partial class PanelTestLog : UserControl
	{

		public string GetAlarmLevelAsStringV13(int unitIndex, int decimalPlace, int alarmLevel, bool withUnit = false)
        {
            // Level 0 means the alarm is disabled; any other level is passed to the formatter as
            // the value itself.
            if (alarmLevel == 0)
            {
                return "Off";
            }
            else
            {
                // N_ALARM_LIMIT_ALWAYS_1FF is shown as a zero value rather than as its own number.
                if( alarmLevel == N_ALARM_LIMIT_ALWAYS_1FF)
				{
                    return FormatDeviceValueAsString(0, decimalPlace, unitIndex, withUnit);
                }
                return FormatDeviceValueAsString(alarmLevel, decimalPlace, unitIndex, withUnit);
			}

        }
        public string GetAlarmLevelAsString(int unitIndex, int alarmLevelIndex, bool withUnit = false)
        {
            // Index 0 means the alarm is disabled; indexes are steps of 100 density units.
            if (alarmLevelIndex == 0)
            {
                return "Off";
            }
            else
            {
                // Index 15 is formatted as density 0 instead of 1500.
                if( alarmLevelIndex == 15)
				{
                    return ConvertDensityAsString(unitIndex, 0, 0, withUnit);
				}
				else
				{
                    // Example: index 3 becomes 300, which is converted with BBR index 0 whatever
                    // CB_BBR currently shows.
                    int value = alarmLevelIndex * 100;
                    return ConvertDensityAsString(unitIndex, 0, value, withUnit);
                }
            }
        }

        // Change unit: update Alarm Limit and Density columns in each row.
        private void CB_Unit_SelectedIndexChanged(object sender, EventArgs e)
        {
            // isCheckboxChanging stops re-entry if updating cells raises this event again; every
            // exit path must clear it, including the version 13 early return.
            if (isCheckboxChanging) return;
            isCheckboxChanging = true;
			if(SubConnBLE.F_IsVersion13())
			{
                isCheckboxChanging = false;
				return;
			}

            // Save units by temporary variable.
            int tempUnitIndex = CB_Unit.SelectedIndex;
            // Both combo indexes are read once, so every row is converted with the same unit pair.
            int tempBBRIndex = CB_BBR.SelectedIndex;

            //Loop each row on Test Log's data grid.
            foreach (DataGridViewRow row in DGV_TestLog.Rows)
            {
                // Rows without a raw density in the hidden column are skipped entirely, including
                // their alarm limit.
                int measureUnit;

                // The hidden columns hold raw ints, and the casts below throw if a cell holds any
                // other type.
                if (row.Cells[hiddenColumnDensity] != null && row.Cells[hiddenColumnDensity].Value != null)
                {
                    // Omit the case of users for Alarm limit.
                    if (DGV_TestLog.Columns.Contains(hiddenColumnAlarmLimit)
                          && row.Cells[hiddenColumnAlarmLimit].Value != null
                          && DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U750_ALARM_LIMIT[0]))
					{
                        // The alarm limit is stored as a level index and reconverted with the new
                        // unit.
                        int value = (int)row.Cells[hiddenColumnAlarmLimit].Value;
                        row.Cells[_DEF_LANG.ID_U750_ALARM_LIMIT[0]].Value = GetAlarmLevelAsString(tempUnitIndex, value, false);
                    }

                    if (row.Cells[hiddenColumnDensityType].Value != null)
                    {
                        // Remove the units of change only for normal measurements.
                        measureUnit = (int)row.Cells[hiddenColumnDensityType].Value;
                        // Density types 0 and 1 keep their text; only other types are reconverted,
                        // using both unit and BBR indexes.
                        if (measureUnit != 1 && measureUnit != 0)
                        {
                            int density = (int)row.Cells[hiddenColumnDensity].Value;
                            row.Cells[_DEF_LANG.ID_U425_DENSITY[0]].Value = ConvertDensityAsString(tempUnitIndex, tempBBRIndex, density, false);
                        }
                    }
                }
            }

            // 체크 이벤트 잠금 해제
            isCheckboxChanging = false;
        }

        private string GetCurrentUiDateFormat()
        {
            // Display, parsing and sorting all use this one format, so they stay consistent when
            // the language changes.
            return _DEF_VERSION.F_GetLangFormat_DATE();
        }

        private string FormatCurrentUiDate(DateTime value)
        {
            // InvariantCulture keeps separators and month names fixed, so text produced here can
            // be read back by TryParseCurrentUiDate.
            return value.ToString(GetCurrentUiDateFormat(), CultureInfo.InvariantCulture);
        }

        private bool TryParseCurrentUiDate(string value, out DateTime parsedDate)
        {
            // Exact parse with the same format and culture as FormatCurrentUiDate; any other
            // layout fails and returns false.
            return DateTime.TryParseExact(
                value,
                GetCurrentUiDateFormat(),
                CultureInfo.InvariantCulture,
                DateTimeStyles.None,
                out parsedDate);
        }

        private void RefreshDateBoxText(Panel dateBox, DateTimePicker datePicker)
        {
            if (dateBox == null || datePicker == null)
            {
                return;
            }

            // The panel's first TextBox child shows the picker's date; panels without one are left
            // unchanged.
            TextBox textBox = dateBox.Controls.OfType<TextBox>().FirstOrDefault();
            if (textBox == null)
            {
                return;
            }

            textBox.Text = FormatCurrentUiDate(datePicker.Value);
        }

		private void DGV_TestLog_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			// Negative column index is the row header cell, which keeps default painting.
			if (e.ColumnIndex < 0)
			{
				return;
			}

			bool isSelectColumn = DGV_TestLog.Columns[e.ColumnIndex].Name == _DEF_LANG.ID_U409_SELECT[0];

			// Column headers other than Select keep background and border but draw centred text
			// that ends in an ellipsis when it is too wide.
			if (e.RowIndex == -1 && !isSelectColumn)
			{
				e.Paint(e.CellBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border);

				TextFormatFlags flags = TextFormatFlags.EndEllipsis | TextFormatFlags.HorizontalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter;
				// The text area is inset 2 pixels on each side so it does not touch the borders.
				Rectangle textRect = new Rectangle(e.CellBounds.X + 2, e.CellBounds.Y, e.CellBounds.Width - 4, e.CellBounds.Height);
				TextRenderer.DrawText(e.Graphics, Convert.ToString(e.FormattedValue), e.CellStyle.Font, textRect, e.CellStyle.ForeColor, flags);

				// Handled stops the grid from drawing its default content over this.
				e.Handled = true;
				return;
			}

			if (!isSelectColumn) return;

			e.Paint(e.CellBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border);

			bool isChecked;

			if (e.RowIndex == -1)
			{
				// The header checkbox mirrors the select-all flag, not a cell value.
				isChecked = m_selectAllChecked;
			}
			else
			{
				// Null or non-bool values are drawn unchecked.
				isChecked = e.Value is bool b && b;
			}

			Graphics g = e.Graphics;
			// Anti-aliasing is switched on only for the rounded box and check mark; the finally
			// block restores the previous mode for later painting.
			SmoothingMode prevMode = g.SmoothingMode;
			g.SmoothingMode = SmoothingMode.AntiAlias;

			try
			{
				int boxSize = 18;
				// The 18-pixel box is centred; for example a cell 40 wide at X 100 gives boxX 111.
				int boxX = e.CellBounds.X + (e.CellBounds.Width - boxSize) / 2;
				int boxY = e.CellBounds.Y + (e.CellBounds.Height - boxSize) / 2;
				Rectangle boxRect = new Rectangle(boxX, boxY, boxSize, boxSize);

				using (GraphicsPath path = CreateRoundedRect(boxRect, 4))
				{
					if (isChecked)
					{
						using (SolidBrush brush = new SolidBrush(CLR_CHK_FILL))
						{
							g.FillPath(brush, path);
						}
					}

					// 체크박스 테두리
					using (Pen pen = new Pen(isChecked ? CLR_CHK_BORDER : CLR_CHK_UNCHECKED, 1.4f))
					{
						g.DrawPath(pen, path);
					}
				}

				// 체크 표시 (체크 마크)
				if (isChecked)
				{
					using (Pen checkPen = new Pen(Color.White, 2f))
					{
						checkPen.StartCap = LineCap.Round;
						checkPen.EndCap = LineCap.Round;

						// Three points relative to the box corner form the tick, drawn in white
						// over the filled box.
						g.DrawLines(checkPen, new[] {
							new Point(boxX + 4, boxY + 9),
							new Point(boxX + 7, boxY + 13),
							new Point(boxX + 14, boxY + 5)
						});
					}
				}
			}
			finally
			{
				g.SmoothingMode = prevMode;
			}

			e.Handled = true;
		}

		private void DGV_TestLog_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
		{
			// The index is checked against the row count before Rows is indexed.
			if (e.RowIndex < 0 || e.RowIndex >= DGV_TestLog.Rows.Count)
			{
				return;
			}

			// A row counts as selected if it is selected or holds the current cell.
			bool isSelectedRow = DGV_TestLog.Rows[e.RowIndex].Selected ||
				(DGV_TestLog.CurrentCell != null && DGV_TestLog.CurrentCell.RowIndex == e.RowIndex);
			bool isHoveredRow = m_hoveredRowIndex == e.RowIndex;

			if (!isSelectedRow && !isHoveredRow)
			{
				return;
			}

			Rectangle rowRect = DGV_TestLog.GetRowDisplayRectangle(e.RowIndex, false);
			if (rowRect.Width <= 0 || rowRect.Height <= 0)
			{
				return;
			}

			Color overlayColor;
			if (isSelectedRow)
			{
				// Selected and hovered together get a colour of their own, so hover stays visible
				// on selected rows.
				overlayColor = isHoveredRow ? CLR_ROW_SELECTION_HOVER_OVERLAY : CLR_ROW_SELECTION_OVERLAY;
			}
			else
			{
				overlayColor = CLR_ROW_HOVER_OVERLAY;
			}

			using (SolidBrush brush = new SolidBrush(overlayColor))
			{
				// The overlay is filled after the row's normal painting, so it covers the whole
				// visible row.
				e.Graphics.FillRectangle(brush, rowRect);
			}
		}

		private void DGV_TestLog_MouseMove(object sender, MouseEventArgs e)
		{
			DataGridView.HitTestInfo hit = DGV_TestLog.HitTest(e.X, e.Y);
			// Only cell hits count as hover; headers and empty space give -1.
			int newHoveredRowIndex = hit.Type == DataGridViewHitTestType.Cell ? hit.RowIndex : -1;

			if (m_hoveredRowIndex == newHoveredRowIndex)
			{
				return;
			}

			// The old row is invalidated before the index changes so its overlay is erased, then
			// the new row is repainted with one.
			InvalidateHighlightedRow(m_hoveredRowIndex);
			m_hoveredRowIndex = newHoveredRowIndex;
			InvalidateHighlightedRow(m_hoveredRowIndex);
		}

		private void DGV_TestLog_MouseLeave(object sender, EventArgs e)
		{
			if (m_hoveredRowIndex < 0)
			{
				return;
			}

			InvalidateHighlightedRow(m_hoveredRowIndex);
			// The row is invalidated while the index still points to it, and the index is then
			// cleared.
			m_hoveredRowIndex = -1;
		}

		private void DGV_TestLog_Scroll(object sender, ScrollEventArgs e)
		{
			// A burst of scroll events is merged into one posted repaint.
			if (m_pendingScrollRepaint)
			{
				return;
			}

			m_pendingScrollRepaint = true;
			DGV_TestLog.BeginInvoke(new Action(() =>
			{
				// The flag is cleared first so a later scroll can post another repaint.
				m_pendingScrollRepaint = false;

				if (DGV_TestLog.IsDisposed)
				{
					return;
				}

				if (m_hoveredRowIndex >= 0)
				{
					// The row under the pointer changes after a scroll, so hover is cleared until
					// the next mouse move.
					m_hoveredRowIndex = -1;
				}

				DGV_TestLog.Invalidate();
				// Update paints at once instead of waiting for the next paint message.
				DGV_TestLog.Update();
			}));
		}

		private void InvalidateHighlightedRow(int rowIndex)
		{
			if (rowIndex < 0 || rowIndex >= DGV_TestLog.Rows.Count)
			{
				return;
			}

			// Keep hover/selection highlight aligned with the explicit grid visuals.
			Rectangle rowRect = DGV_TestLog.GetRowDisplayRectangle(rowIndex, false);
			// Rows scrolled out of view have an empty rectangle and need no repaint.
			if (rowRect.Width <= 0 || rowRect.Height <= 0)
			{
				return;
			}

			DGV_TestLog.Invalidate(rowRect);
		}

		private void UpdateTestLogGridRegion()
		{
			// Grids under 2 pixels wide or high keep their current region.
			if (DGV_TestLog.Width < 2 || DGV_TestLog.Height < 2)
			{
				return;
			}

			Rectangle localRect = new Rectangle(0, 0, DGV_TestLog.Width, DGV_TestLog.Height);
			using (GraphicsPath path = CreateRoundedRect(localRect, GRID_RADIUS))
			{
				// The region clips the grid to rounded corners at its present size, so the clip
				// only matches while the size is unchanged.
				DGV_TestLog.Region = new Region(path);
			}
		}




		private void DGV_TestLog_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (e.ColumnIndex >= 0 && DGV_TestLog.Columns[e.ColumnIndex].Name == _DEF_LANG.ID_U409_SELECT[0])
			{
				// A header click flips select-all and writes it to each row; rows whose Select
				// value is null are left unchanged.
				m_selectAllChecked = !m_selectAllChecked;

				foreach (DataGridViewRow row in DGV_TestLog.Rows)
				{
					if (row.Cells[_DEF_LANG.ID_U409_SELECT[0]].Value != null)
					{
						row.Cells[_DEF_LANG.ID_U409_SELECT[0]].Value = m_selectAllChecked;
					}
				}

				DGV_TestLog.InvalidateColumn(e.ColumnIndex);
				DGV_TestLog.Refresh();
			}
		}

		private void DGV_TestLog_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && DGV_TestLog.Columns[e.ColumnIndex].Name == _DEF_LANG.ID_U409_SELECT[0])
			{
				// CellMouseDown has already toggled this cell, so the click that follows is
				// consumed instead of toggling it back.
				if (m_skipNextSelectCellClick &&
					m_skipNextSelectCellClickRow == e.RowIndex &&
					m_skipNextSelectCellClickColumn == e.ColumnIndex)
				{
					ResetSelectCellClickSkip();
					ClearPersistentRowFocus();
					return;
				}

				ResetSelectCellClickSkip();
				// A click with no recorded mouse-down on this cell toggles it here.
				ToggleSelectCell(e.RowIndex, e.ColumnIndex);
			}

			ClearPersistentRowFocus();
		}

		private void DGV_TestLog_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left || e.RowIndex < 0 || e.ColumnIndex < 0)
			{
				return;
			}

			if (DGV_TestLog.Columns[e.ColumnIndex].Name != _DEF_LANG.ID_U409_SELECT[0])
			{
				return;
			}

			// Toggling on mouse-down gives an immediate response; the recorded cell makes the next
			// CellClick skip its own toggle.
			ToggleSelectCell(e.RowIndex, e.ColumnIndex);
			m_skipNextSelectCellClick = true;
			m_skipNextSelectCellClickRow = e.RowIndex;
			m_skipNextSelectCellClickColumn = e.ColumnIndex;
			ClearPersistentRowFocus();
		}

		private void ResetSelectCellClickSkip()
		{
			m_skipNextSelectCellClick = false;
			m_skipNextSelectCellClickRow = -1;
			m_skipNextSelectCellClickColumn = -1;
		}

		private void ToggleSelectCell(int rowIndex, int columnIndex)
		{
			// Only checkbox cells toggle.
			if (!(DGV_TestLog.Rows[rowIndex].Cells[columnIndex] is DataGridViewCheckBoxCell cell))
			{
				return;
			}

			// A null value counts as unchecked, so the first toggle sets true.
			bool isChecked = cell.Value is bool b && b;
			cell.Value = !isChecked;

			// The header checkbox is recomputed after each row change.
			UpdateSelectAllHeaderState();
			DGV_TestLog.InvalidateCell(columnIndex, rowIndex);
			DGV_TestLog.InvalidateColumn(columnIndex);
		}

		private void DGV_TestLog_SelectionChanged(object sender, EventArgs e)
		{
			ClearPersistentRowFocus();
		}

		private void ClearPersistentRowFocus()
		{
			if (DGV_TestLog.IsDisposed)
			{
				return;
			}

			// Clearing the current cell and selection leaves no selection overlay behind. These
			// calls can raise SelectionChanged again, but that pass finds nothing left to clear
			// and stops.
			if (DGV_TestLog.CurrentCell != null)
			{
				DGV_TestLog.CurrentCell = null;
			}

			if (DGV_TestLog.SelectedCells.Count > 0 || DGV_TestLog.SelectedRows.Count > 0)
			{
				DGV_TestLog.ClearSelection();
			}
		}

		private void UpdateSelectAllHeaderState()
		{
			if (!DGV_TestLog.Columns.Contains(_DEF_LANG.ID_U409_SELECT[0]))
			{
				return;
			}

			int selectColumnIndex = DGV_TestLog.Columns[_DEF_LANG.ID_U409_SELECT[0]].Index;
			bool anyRow = DGV_TestLog.Rows.Count > 0;
			// An empty grid leaves select-all unchecked.
			bool allChecked = anyRow;

			foreach (DataGridViewRow row in DGV_TestLog.Rows)
			{
				object value = row.Cells[selectColumnIndex].Value;
				// The scan stops at the first row whose value is not a true bool.
				if (!(value is bool b) || !b)
				{
					allChecked = false;
					break;
				}
			}

			// The header column is repainted only when the flag actually changes.
			if (m_selectAllChecked != allChecked)
			{
				m_selectAllChecked = allChecked;
				DGV_TestLog.InvalidateColumn(selectColumnIndex);
			}
		}



		private void DGV_TestLog_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
		{
			// Only the test date column is compared as dates; other columns sort by default.
			if (e.Column.Name != _DEF_LANG.ID_U431_TEST_DATE[0]) return;

			DateTime date1;
			// If either value fails to parse, Handled stays false and the grid compares them by
			// default.
			if (DateTime.TryParseExact(e.CellValue1?.ToString(), GetCurrentUiDateFormat(), CultureInfo.InvariantCulture, DateTimeStyles.None, out date1))
			{
				DateTime date2;
				if (DateTime.TryParseExact(e.CellValue2?.ToString(), GetCurrentUiDateFormat(), CultureInfo.InvariantCulture, DateTimeStyles.None, out date2))
				{
					e.SortResult = DateTime.Compare(date1, date2);
					e.Handled = true;
				}
			}
		}

		private void DGV_TestLog_CurrentCellDirtyStateChanged(object sender, EventArgs e)
		{
			// Checkbox edits would otherwise be committed only when the cell leaves edit mode;
			// committing now makes the new value show and count at once.
			if (DGV_TestLog.IsCurrentCellDirty)
			{
				int columnIndex = DGV_TestLog.CurrentCellAddress.X;
				if (columnIndex >= 0 && DGV_TestLog.Columns[columnIndex].Name == _DEF_LANG.ID_U409_SELECT[0])
				{
					DGV_TestLog.CommitEdit(DataGridViewDataErrorContexts.Commit);
					DGV_TestLog.Refresh();
				}
			}
		}


		private bool HasDgvTestLogRows()
		{
			// With no rows, a modal message is shown and false returned so the caller can stop.
			if (DGV_TestLog.RowCount <= 0)
			{
				BaseMessageForm baseMessageForm = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U550_NO_ITEMS));
				baseMessageForm.ShowDialog();
				return false;
			}
			return true;
		}




		protected override void Dispose(bool disposing)
		{
			// Components are disposed only on explicit disposal, not from a finalizer.
			if (disposing && components != null) components.Dispose();

			base.Dispose(disposing);
		}
    }
}
