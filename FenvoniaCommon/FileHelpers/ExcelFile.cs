/*
 * Every public export ends in F_Save. Grid exports first flatten the DataGridView into a DataTable
 * with F_GridTable. F_Save then copies the table row by row, advancing the one-shot s_progress
 * window and stopping if it is cancelled. Last, it writes an xlsx sheet through MiniExcel or a PDF
 * through F_SavePdf. Any failure is logged and reported as false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using FenvoniaCommon.BaseForms;
using FenvoniaCommon.Utils;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;
using MiniExcelLibs;

namespace FenvoniaCommon.FileHelpers
{
	// Writes a table, or the visible grid columns less the excluded ones, to .xlsx (MiniExcel) or .pdf (MigraDocCore).
	public static class ExcelFile
	{
		// Progress window advanced once per row by the next export (then released); the caller shows and closes it.
		public static BaseProgressForm s_progress;

		public static bool Export(string _path, DataTable _table)
		{
			return F_Save(_path, _table, false, "Sheet1");
		}

		public static bool Export(string _path, DataGridView _dgv, List<string> _excludedHeaders, int _startRow, string _sheetName)
		{
			// A null or empty sheet name falls back to "Sheet1".
			return F_Save(_path, F_GridTable(_dgv, _excludedHeaders, _startRow), false, string.IsNullOrEmpty(_sheetName) ? "Sheet1" : _sheetName);
		}

		public static bool ExportToPDF(string _path, DataTable _table)
		{
			return F_Save(_path, _table, true, null);
		}

		public static bool ExportToPDF(string _path, DataGridView _dgv, List<string> _excludedHeaders)
		{
			// The PDF grid export always starts from the first row.
			return F_Save(_path, F_GridTable(_dgv, _excludedHeaders, 0), true, null);
		}

		// Header = HeaderText of the visible columns whose Name is not excluded; rows from _startRow on.
		private static DataTable F_GridTable(DataGridView _dgv, List<string> _excludedHeaders, int _startRow)
		{
			var table = new DataTable();
			var cols = new List<DataGridViewColumn>();
			foreach (DataGridViewColumn col in _dgv.Columns)
			{
				if (!col.Visible || (_excludedHeaders != null && _excludedHeaders.Contains(col.Name))) continue;
				cols.Add(col);
				// DataTable column names must be unique, so two kept columns with the same header
				// text throw here. That happens before F_Save's error handling.
				table.Columns.Add(col.HeaderText, typeof(object));
			}
			// A negative start row is clamped to 0.
			for (int i = Math.Max(0, _startRow); i < _dgv.Rows.Count; i++)
			{
				// The grid's placeholder row for new entries is left out.
				if (_dgv.Rows[i].IsNewRow) continue;
				DataRow row = table.NewRow();
				// cols[c].Index maps table column c back to its grid column, and null cells become
				// DBNull.
				for (int c = 0; c < cols.Count; c++) row[c] = _dgv.Rows[i].Cells[cols[c].Index].Value ?? DBNull.Value;
				table.Rows.Add(row);
			}
			return table;
		}

		private static bool F_Save(string _path, DataTable _source, bool _pdf, string _sheetName)
		{
			// The static is taken and cleared before any work, so the window serves this export
			// only, even when it fails or is cancelled.
			BaseProgressForm progress = s_progress;
			s_progress = null;
			try
			{
				// Copy with progress; images and empty cells are written as empty.
				var table = new DataTable();
				foreach (DataColumn col in _source.Columns) table.Columns.Add(col.ColumnName, typeof(object));
				progress?.SetTotalCount(_source.Rows.Count);
				foreach (DataRow src in _source.Rows)
				{
					// Cancellation is checked before each row; it returns false and writes no
					// file.
					if (progress != null && progress._isCanceled) return false;
					DataRow row = table.NewRow();
					for (int c = 0; c < table.Columns.Count; c++) row[c] = src[c] is System.Drawing.Image ? DBNull.Value : src[c];
					table.Rows.Add(row);
					progress?.AddProgressCount();
				}
				if (_pdf) F_SavePdf(_path, table);
				else MiniExcel.SaveAs(_path, table, sheetName: _sheetName, overwriteFile: true);
				return true;
			}
			catch (Exception ex)
			{
				_SYSTEM_LOG.F_ERROR("ExcelFile: " + ex.Message);
				return false;
			}
		}

		// A4 landscape, one table of equal columns, heading row repeated on every page, page numbers in the footer.
		private static void F_SavePdf(string _path, DataTable _table)
		{
			// The resolver must be registered before rendering so that the fonts named below can
			// be found.
			PdfFontResolver.F_Register();
			var doc = new Document();
			// Korean text needs a font with Hangul glyphs; all other languages use Arial.
			doc.Styles["Normal"].Font.Name = LanguageFile.s_currentLanguageCode == "ko" ? "Malgun Gothic" : "Arial";
			Section section = doc.AddSection();
			section.PageSetup.PageFormat = PageFormat.A4;
			section.PageSetup.Orientation = MigraDocCore.DocumentObjectModel.Orientation.Landscape;
			section.PageSetup.TopMargin = section.PageSetup.BottomMargin = section.PageSetup.LeftMargin = section.PageSetup.RightMargin = Unit.FromCentimeter(1.5);
			Paragraph footer = section.Footers.Primary.AddParagraph();
			footer.Format.Alignment = ParagraphAlignment.Center;
			footer.AddPageField();
			footer.AddText("/");
			footer.AddNumPagesField();

			Table pdfTable = section.AddTable();
			pdfTable.Borders.Width = 0.5;
			pdfTable.Format.Font.Size = 7;
			// 26.7 cm is the A4 landscape width of 29.7 cm less the two 1.5 cm margins. With 10
			// columns each is 2.67 cm wide, and Math.Max keeps a table with no columns from
			// dividing by zero.
			foreach (DataColumn col in _table.Columns) pdfTable.AddColumn(Unit.FromCentimeter(26.7 / Math.Max(1, _table.Columns.Count)));
			Row header = pdfTable.AddRow();
			header.HeadingFormat = true;
			header.Format.Font.Bold = true;
			header.Shading.Color = new Color(230, 230, 230);
			for (int c = 0; c < _table.Columns.Count; c++) header.Cells[c].AddParagraph(_table.Columns[c].ColumnName);
			foreach (DataRow src in _table.Rows)
			{
				Row row = pdfTable.AddRow();
				// DBNull and null both convert to an empty string.
				for (int c = 0; c < _table.Columns.Count; c++) row.Cells[c].AddParagraph(Convert.ToString(src[c]));
			}
			var renderer = new PdfDocumentRenderer(true) { Document = doc };
			renderer.RenderDocument();
			renderer.PdfDocument.Save(_path);
		}
	}
}
