/*
 * Builds a one-page PDF report for a single test with MigraDocCore and saves it to a given path.
 * Generate creates the document and fills one portrait section through AddPage, then hands the
 * document to PdfReportHelper for rendering, so the whole layout exists before anything is
 * written. AddPage appends the blocks in reading order: a title row with a logo, a horizontal
 * rule, a two-column table of device and test details, a boxed result, a form with blank lines and
 * signature spaces, and a footer with page numbers. Labels come from a text dictionary fetched
 * once per page and passed to each block builder that AddPage calls. Colours are static fields
 * that all of these builders share.
 */
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using ZenvoTix.Properties;

namespace ZenvoTix.Reports
{
    /// <summary>
    /// Holds no mutable fields of its own; the only fields are the readonly colours at the end.
    /// </summary>
    internal static class SingleTestReport
    {
        /// <summary>
        /// Renders the single-test report to a PDF file.
        /// </summary>
        internal static void Generate(string filePath, ReportDeviceInfo device, ReportTestData test)
        {
            Document doc = PdfReportHelper.CreateDocument();
            // AddPage takes the language as a parameter, but this caller always passes "en".
            AddPage(doc, "en", device, test);
            // Rendering runs only after every builder has returned, so an exception while building
            // stops the method before anything reaches filePath.
            PdfReportHelper.RenderAndSave(doc, filePath);
        }

        // ---------------------------------------------------------------
        //  Page layout
        // ---------------------------------------------------------------

        private static void AddPage(Document doc, string lang, ReportDeviceInfo device, ReportTestData test)
        {
            // Each builder reads labels through the indexer, so a key absent from the returned
            // dictionary throws KeyNotFoundException while the page is being built.
            Dictionary<string, string> t = PdfReportHelper.GetTexts(lang);

            Section section = PdfReportHelper.AddPortraitSection(doc);

            // Each block is appended to the section body in call order, which is its order on the
            // page; reordering these calls reorders the report.
            AddTopHeader(section, t, test.TestNumber);

            // An empty paragraph with only a 2-point bottom border draws a horizontal rule under
            // the header, followed by 0.4 cm of space.
            Paragraph sep = section.AddParagraph("");
            sep.Format.Borders.Bottom.Width = 2;
            sep.Format.Borders.Bottom.Color = ClrSeparator;
            sep.Format.SpaceAfter = Unit.FromCentimeter(0.4);

            AddInfoBoxes(section, t, device, test);
            AddTestResultBox(section, t, test);
            AddFillSection(section, t);
            // The footer goes into the section's primary footer rather than the body, so it
            // repeats on each page the section spans.
            AddFooter(section, t);
        }

        // ===============================================================
        //  TOP HEADER
        // ===============================================================

        private static void AddTopHeader(Section section, Dictionary<string, string> t, int testNumber)
        {
            // Two borderless columns of 14.5 + 3.5 = 18 cm keep the title on the left and the logo
            // on the right; every other table here also totals 18 cm.
            Table table = section.AddTable();
            table.Borders.Visible = false;
            table.AddColumn(Unit.FromCentimeter(14.5));
            table.AddColumn(Unit.FromCentimeter(3.5));

            Row row = table.AddRow();

            // The localised label is joined with the number, e.g. testNumber 42 gives
            // "<single_title> #42".
            Paragraph title = row.Cells[0].AddParagraph(t["single_title"] + " #" + testNumber);
            title.Format.Font.Size = 13.3;
            title.Format.Font.Bold = true;
            title.Format.Font.Color = ClrTitle;

            Paragraph subtitle = row.Cells[0].AddParagraph(t["single_subtitle"]);
            subtitle.Format.Font.Size = 8;
            subtitle.Format.Font.Bold = true;
            subtitle.Format.Font.Color = ClrTitle;
            subtitle.Format.SpaceBefore = Unit.FromCentimeter(0.05);

            // Any exception while reading, saving or placing the logo is caught and ignored, so
            // the report is still generated without the logo if it could not be added.
            try
            {
                System.Drawing.Bitmap logoResource = Resources.FENVONIA_LOGO;
                // A null resource skips the logo and leaves the right cell empty.
                if (logoResource != null)
                {
                    // The image source is read from a file, so the embedded bitmap is first
                    // written to disk. The path is fixed, so every run overwrites the same file.
                    // ImageSource.FromFile reads the file at once.
                    string logoTemp = Path.Combine(Path.GetTempPath(), "fenvonia_logo_tmp.png");
                    logoResource.Save(logoTemp, ImageFormat.Png);

                    Image logo = row.Cells[1].AddImage(ImageSource.FromFile(logoTemp));
                    // Both dimensions are set, fitting the image to a 3.2 × 0.7 cm box inside the
                    // 3.5 cm column.
                    logo.Width = Unit.FromCentimeter(3.2);
                    logo.Height = Unit.FromCentimeter(0.7);
                    logo.WrapFormat.Style = WrapStyle.TopBottom;

                    // Right alignment and vertical centring put the logo against the right edge,
                    // level with the two title lines.
                    row.Cells[1].Format.Alignment = ParagraphAlignment.Right;
                    row.Cells[1].VerticalAlignment = VerticalAlignment.Center;
                }
            }
            catch { }
        }

        // ===============================================================
        //  INFO BOXES
        // ===============================================================

        private static void AddInfoBoxes(Section section, Dictionary<string, string> t, ReportDeviceInfo device, ReportTestData test)
        {
            // Each row pairs a device field on the left with a test field on the right; both
            // columns are 9 cm, and AddInfoCell is given that width so its tab stop falls inside
            // the cell.
            Table infoTable = section.AddTable();
            infoTable.Borders.Width = 0.5;
            infoTable.Borders.Color = ClrBorder;
            infoTable.Format.Font.Size = 8;
            infoTable.AddColumn(Unit.FromCentimeter(9.0));
            infoTable.AddColumn(Unit.FromCentimeter(9.0));

            Row hdrRow = infoTable.AddRow();
            hdrRow.Height = Unit.FromCentimeter(0.45);
            hdrRow.VerticalAlignment = VerticalAlignment.Center;

            Paragraph leftHdr = hdrRow.Cells[0].AddParagraph(t["device_section_single"]);
            leftHdr.Format.Font.Bold = true;
            leftHdr.Format.Font.Size = 8;
            leftHdr.Format.Font.Color = ClrSectionHeader;

            Paragraph rightHdr = hdrRow.Cells[1].AddParagraph(t["test_details"]);
            rightHdr.Format.Font.Bold = true;
            rightHdr.Format.Font.Size = 8;
            rightHdr.Format.Font.Color = ClrSectionHeader;

            Row row1 = infoTable.AddRow();
            row1.Height = Unit.FromCentimeter(0.45);
            row1.VerticalAlignment = VerticalAlignment.Center;
            // A thinner 0.3 bottom border divides the data rows; row4 sets none and keeps the
            // table's 0.5 border.
            row1.Borders.Bottom.Width = 0.3;
            row1.Borders.Bottom.Color = ClrBorder;
            AddInfoCell(row1.Cells[0], t["model"], device.Model, 9.0);
            AddInfoCell(row1.Cells[1], t["test_date"], test.Date, 9.0);

            Row row2 = infoTable.AddRow();
            row2.Height = Unit.FromCentimeter(0.45);
            row2.VerticalAlignment = VerticalAlignment.Center;
            row2.Borders.Bottom.Width = 0.3;
            row2.Borders.Bottom.Color = ClrBorder;
            AddInfoCell(row2.Cells[0], t["serial"], device.SerialNumber, 9.0);
            AddInfoCell(row2.Cells[1], t["test_time"], test.Time, 9.0);

            Row row3 = infoTable.AddRow();
            row3.Height = Unit.FromCentimeter(0.45);
            row3.VerticalAlignment = VerticalAlignment.Center;
            row3.Borders.Bottom.Width = 0.3;
            row3.Borders.Bottom.Color = ClrBorder;
            AddInfoCell(row3.Cells[0], t["last_cal"], device.CalibrationDate, 9.0);
            AddInfoCell(row3.Cells[1], t["test_type"], test.TestType, 9.0);

            Row row4 = infoTable.AddRow();
            row4.Height = Unit.FromCentimeter(0.45);
            row4.VerticalAlignment = VerticalAlignment.Center;
            AddInfoCell(row4.Cells[0], t["alarm_level"], device.AlarmLimit, 9.0);
            AddInfoCell(row4.Cells[1], t["test_mode"], test.Mode, 9.0);

            // The empty paragraph adds 0.3 cm between this table and the result box, which would
            // otherwise follow directly.
            section.AddParagraph("").Format.SpaceBefore = Unit.FromCentimeter(0.3);
        }

        /// <summary>
        /// Writes label and value on one bold line: the label starts at the left, and a
        /// right-aligned tab stop 0.4 cm short of the cell width pushes the value to the right
        /// edge; for 9.0 the stop is at 8.6 cm.
        /// </summary>
        private static void AddInfoCell(Cell cell, string label, string value, double cellWidthCm)
        {
            Paragraph p = cell.AddParagraph();
            p.Format.Font.Size = 8;
            p.Format.Font.Bold = true;
            // Clearing any inherited tab stops makes the single AddTab jump to this stop and not
            // to an earlier one.
            p.Format.TabStops.ClearAll();
            p.Format.TabStops.AddTabStop(Unit.FromCentimeter(cellWidthCm - 0.4), TabAlignment.Right);

            p.AddFormattedText(label).Color = ClrLabel;
            p.AddTab();
            // A null value prints as empty, so a missing field leaves just the label.
            p.AddFormattedText(value ?? "").Color = ClrValue;
        }

        // ===============================================================
        //  TEST RESULT BOX
        // ===============================================================

        private static void AddTestResultBox(Section section, Dictionary<string, string> t, ReportTestData test)
        {
            // Two rows form one visual box: the borders between the cells and between the rows are
            // hidden, leaving only the outer frame.
            Table resultTable = section.AddTable();
            resultTable.Borders.Width = 0.5;
            resultTable.Borders.Color = ClrBorder;
            resultTable.AddColumn(Unit.FromCentimeter(9.0));
            resultTable.AddColumn(Unit.FromCentimeter(9.0));

            Row resHeaderRow = resultTable.AddRow();
            resHeaderRow.Height = Unit.FromCentimeter(0.45);
            resHeaderRow.VerticalAlignment = VerticalAlignment.Center;
            resHeaderRow.Borders.Bottom.Visible = false;
            resHeaderRow.Cells[0].Borders.Right.Visible = false;
            resHeaderRow.Cells[1].Borders.Left.Visible = false;

            Paragraph resWord = resHeaderRow.Cells[0].AddParagraph(t["test_result_section"]);
            resWord.Format.Font.Size = 7.96;
            resWord.Format.Font.Bold = true;
            resWord.Format.Font.Color = ClrLabel;
            resHeaderRow.Cells[1].AddParagraph("");

            Row resRow = resultTable.AddRow();
            // The 1.6 cm height leaves room for the 22.57-point value plus the mouth-alcohol line
            // below it.
            resRow.Height = Unit.FromCentimeter(1.6);
            resRow.Borders.Top.Visible = false;
            resRow.Cells[0].Borders.Right.Visible = false;
            resRow.Cells[1].Borders.Left.Visible = false;

            Cell leftCell = resRow.Cells[0];
            leftCell.VerticalAlignment = VerticalAlignment.Top;

            Paragraph valPara = leftCell.AddParagraph();
            FormattedText valFt = valPara.AddFormattedText(test.Density);
            valFt.Font.Size = 22.57;
            valFt.Font.Bold = true;
            valFt.Color = ClrResultTitle;

            // The unit follows the value only for a non-error test with a unit that has visible
            // characters; e.g. Density "0.25" with Unit "mg/L" prints "0.25 mg/L", but with Result
            // "Error" only "0.25".
            if (!IsErrorTest(test) && !string.IsNullOrWhiteSpace(test.Unit))
            {
                valPara.AddText(" ");
                FormattedText unitFt = valPara.AddFormattedText(test.Unit);
                unitFt.Font.Size = 9.29;
                unitFt.Font.Bold = true;
                unitFt.Color = ClrLabel;
            }

            // Label and value are concatenated into plain text, e.g. "<mouth_alcohol>: No"; a null
            // MouthAlcohol concatenates as empty.
            Paragraph mouthPara = leftCell.AddParagraph(t["mouth_alcohol"] + ": " + test.MouthAlcohol);
            mouthPara.Format.Font.Size = 7.96;
            mouthPara.Format.Font.Bold = true;
            mouthPara.Format.Font.Color = ClrLabel;
            mouthPara.Format.SpaceBefore = Unit.FromCentimeter(0.05);

            Cell rightCell = resRow.Cells[1];
            rightCell.VerticalAlignment = VerticalAlignment.Center;
            // The 1 cm right indent keeps the right-aligned status text away from the box's right
            // border.
            rightCell.Format.RightIndent = Unit.FromCentimeter(1.0);

            Paragraph statusPara = rightCell.AddParagraph(test.Result);
            statusPara.Format.Font.Size = 7.96;
            statusPara.Format.Font.Bold = true;
            statusPara.Format.Font.Color = ClrSectionHeader;
            statusPara.Format.Alignment = ParagraphAlignment.Right;

            section.AddParagraph("").Format.SpaceBefore = Unit.FromCentimeter(0.3);
        }

        // "Error" tests should not display a result unit.
        private static bool IsErrorTest(ReportTestData test)
        {
            // Either field is enough: Mode "Error" with Result "Pass" counts, and so does Result
            // "Sensor error"; a null field counts as no match.
            return ContainsIgnoreCase(test.Mode, "Error") || ContainsIgnoreCase(test.Result, "Error");
        }

        private static bool ContainsIgnoreCase(string value, string keyword)
        {
            // Ordinal case-insensitive search, so "ERROR", "error" and "Error" match anywhere in
            // the value; null or empty values return false before IndexOf is reached.
            return !string.IsNullOrEmpty(value) && value.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        // ===============================================================
        //  FILL SECTION
        // ===============================================================

        private static void AddFillSection(Section section, Dictionary<string, string> t)
        {
            // Four columns of 4 + 5 + 4.5 + 4.5 = 18 cm let rows merge cells differently: the
            // header spans all four, each fill row has a 4 cm label beside a 14 cm line, and the
            // signature row splits into two 9 cm halves.
            Table fillTable = section.AddTable();
            fillTable.Borders.Width = 0.5;
            fillTable.Borders.Color = ClrBorder;
            fillTable.AddColumn(Unit.FromCentimeter(4.0));
            fillTable.AddColumn(Unit.FromCentimeter(5.0));
            fillTable.AddColumn(Unit.FromCentimeter(4.5));
            fillTable.AddColumn(Unit.FromCentimeter(4.5));

            Row hdr = fillTable.AddRow();
            hdr.Height = Unit.FromCentimeter(0.7);
            hdr.VerticalAlignment = VerticalAlignment.Center;
            // MergeRight = 3 joins column 0 with the three columns to its right.
            hdr.Cells[0].MergeRight = 3;
            hdr.Borders.Bottom.Width = 0.3;
            hdr.Borders.Bottom.Color = ClrFillLineBg;

            Paragraph hP = hdr.Cells[0].AddParagraph(t["fill_section"]);
            hP.Format.Font.Size = 10.6;
            hP.Format.Font.Bold = true;
            hP.Format.Font.Color = ClrResultTitle;

            AddFillRow(fillTable, t["tested_person"]);
            AddFillRow(fillTable, t["operator"]);
            AddFillRow(fillTable, t["test_place"]);
            AddFillRow(fillTable, t["notes"]);

            // The spacer spans the full width and hides its bottom border, leaving a gap above the
            // signature areas.
            Row spacer = fillTable.AddRow();
            spacer.Height = Unit.FromCentimeter(0.4);
            spacer.Cells[0].MergeRight = 3;
            spacer.Borders.Bottom.Visible = false;

            Row sigRow = fillTable.AddRow();
            sigRow.Height = Unit.FromCentimeter(2.0);
            sigRow.VerticalAlignment = VerticalAlignment.Top;
            // Cells 0–1 and 2–3 are merged into two halves; the right border of the left half
            // draws the divider between the two signature areas.
            sigRow.Cells[0].MergeRight = 1;
            sigRow.Cells[0].Borders.Right.Width = 0.5;
            sigRow.Cells[0].Borders.Right.Color = ClrBorder;

            Paragraph sig1 = sigRow.Cells[0].AddParagraph(t["sign_tested"]);
            sig1.Format.Font.Size = 8;
            sig1.Format.Font.Bold = true;
            sig1.Format.Font.Color = ClrLabel;
            sig1.Format.SpaceBefore = Unit.FromCentimeter(0.15);

            // An empty paragraph with a bottom border and 1 cm of space above it forms the line to
            // sign on, below the label.
            Paragraph sigLine1 = sigRow.Cells[0].AddParagraph("");
            sigLine1.Format.Borders.Bottom.Width = 0.5;
            sigLine1.Format.Borders.Bottom.Color = ClrFillLine;
            sigLine1.Format.SpaceBefore = Unit.FromCentimeter(1.0);

            // The merge starts at cell 2 because cells 0 and 1 are already joined.
            sigRow.Cells[2].MergeRight = 1;

            Paragraph sig2 = sigRow.Cells[2].AddParagraph(t["sign_operator"]);
            sig2.Format.Font.Size = 8;
            sig2.Format.Font.Bold = true;
            sig2.Format.Font.Color = ClrLabel;
            sig2.Format.SpaceBefore = Unit.FromCentimeter(0.15);

            Paragraph sigLine2 = sigRow.Cells[2].AddParagraph("");
            sigLine2.Format.Borders.Bottom.Width = 0.5;
            sigLine2.Format.Borders.Bottom.Color = ClrFillLine;
            sigLine2.Format.SpaceBefore = Unit.FromCentimeter(1.0);
        }

        /// <summary>
        /// Adds one labelled blank line: the label sits in column 0, and columns 1–3 merge into a
        /// 14 cm area. The borders between the two parts and below the row are hidden, so only the
        /// drawn underline shows.
        /// </summary>
        private static void AddFillRow(Table table, string label)
        {
            Row row = table.AddRow();
            row.Height = Unit.FromCentimeter(0.8);
            // Bottom alignment puts both the label and the underline at the foot of the 0.8 cm
            // row, so the label sits level with the line.
            row.VerticalAlignment = VerticalAlignment.Bottom;
            row.Borders.Bottom.Visible = false;

            Paragraph lp = row.Cells[0].AddParagraph(label);
            lp.Format.Font.Size = 8;
            lp.Format.Font.Bold = true;
            lp.Format.Font.Color = ClrLabel;
            row.Cells[0].Borders.Right.Visible = false;

            row.Cells[1].MergeRight = 2;
            row.Cells[1].Borders.Left.Visible = false;

            Paragraph line = row.Cells[1].AddParagraph("");
            line.Format.Borders.Bottom.Width = 0.5;
            line.Format.Borders.Bottom.Color = ClrFillLine;
        }

        // ===============================================================
        //  FOOTER
        // ===============================================================

        private static void AddFooter(Section section, Dictionary<string, string> t)
        {
            // A borderless 14 + 4 = 18 cm table puts the product line on the left and the page
            // counter on the right.
            Table footerTable = section.Footers.Primary.AddTable();
            footerTable.Borders.Visible = false;
            footerTable.AddColumn(Unit.FromCentimeter(14.0));
            footerTable.AddColumn(Unit.FromCentimeter(4.0));

            Row footerRow = footerTable.AddRow();

            Paragraph footerLeft = footerRow.Cells[0].AddParagraph("FENVONIA • Management Software • " + t["footer_single"]);
            footerLeft.Format.Font.Size = 6.6;
            footerLeft.Format.Font.Bold = true;
            footerLeft.Format.Font.Color = ClrLabel;

            Paragraph footerRight = footerRow.Cells[1].AddParagraph();
            footerRight.Format.Font.Size = 6.6;
            footerRight.Format.Font.Bold = true;
            footerRight.Format.Font.Color = ClrLabel;
            footerRight.Format.Alignment = ParagraphAlignment.Right;
            footerRight.AddText(t["page"] + " ");
            // Page and total-page fields are resolved during rendering, so a one-page report reads
            // e.g. "<page> 1/1".
            footerRight.AddPageField();
            footerRight.AddText("/");
            footerRight.AddNumPagesField();
        }

        // ---------------------------------------------------------------
        //  Colours
        // ---------------------------------------------------------------
        private static readonly Color ClrSectionHeader = new Color(171, 171, 171);
        private static readonly Color ClrLabel = new Color(75, 85, 99);
        private static readonly Color ClrValue = new Color(31, 35, 40);
        private static readonly Color ClrTitle = new Color(17, 17, 17);
        private static readonly Color ClrResultTitle = new Color(15, 23, 42);
        private static readonly Color ClrSeparator = new Color(42, 169, 198);
        private static readonly Color ClrBorder = new Color(210, 210, 210);
        /// <summary>
        /// ClrFillLine colours the fill and signature underlines, while ClrFillLineBg colours the
        /// fill header's bottom rule.
        /// </summary>
        private static readonly Color ClrFillLine = new Color(17, 24, 39);
        private static readonly Color ClrFillLineBg = new Color(229, 231, 235);
    }
}
