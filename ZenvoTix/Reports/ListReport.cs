/*
 * Builds a PDF list of test records, saved to a file path, with a header, a box of device data and
 * counts, a results table and a page footer. Generate creates the document through
 * PdfReportHelper, hands everything to AddPage, then renders. AddPage looks up the label texts
 * once and passes that dictionary to each builder, so all headings come from the same language.
 * The builders append to the same Section in call order, so their order in AddPage is their order
 * on the page. Every table adds up to 18 cm of columns, which keeps their edges lined up.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using ZenvoTix.Properties;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;

namespace ZenvoTix.Reports
{
    /// <summary>
    /// Holds no mutable fields. The only things shared between calls are the readonly colors and
    /// the temp logo file written by AddTopHeader.
    /// </summary>
    internal static class ListReport
    {
        /// <summary>
        /// The total-records figure is taken from testRows.Count, while the pass, fail and error
        /// counts are printed as the caller gives them and are not compared with the rows. testRows
        /// and device must not be null. The language passed on is fixed to "en" here.
        /// </summary>
        internal static void Generate(
            string filePath,
            ReportDeviceInfo device,
            int passCount,
            int failCount,
            int errorCount,
            string dateRangeBegin,
            string dateRangeEnd,
            List<ReportTestData> testRows)
        {
            Document doc = PdfReportHelper.CreateDocument();

            int totalRecords = testRows.Count;

            AddPage(
                doc,
                "en",
                device,
                totalRecords,
                passCount,
                failCount,
                errorCount,
                dateRangeBegin,
                dateRangeEnd,
                testRows);

            // Rendering happens only after the whole document tree is built.
            PdfReportHelper.RenderAndSave(doc, filePath);
        }

        /// <summary>
        /// Lays out the single section top to bottom: header, separator rule, info boxes, a title
        /// line, the data table and the footer. Empty paragraphs with SpaceBefore act as vertical
        /// spacers between the blocks.
        /// </summary>
        private static void AddPage(
            Document doc,
            string lang,
            ReportDeviceInfo device,
            int totalRecords,
            int passCount,
            int failCount,
            int errorCount,
            string dateRangeBegin,
            string dateRangeEnd,
            List<ReportTestData> testRows)
        {
            // Each t[...] lookup below and in the builders throws KeyNotFoundException if the
            // dictionary returned for lang lacks that key.
            Dictionary<string, string> t = PdfReportHelper.GetTexts(lang);

            Section section = PdfReportHelper.AddPortraitSection(doc);

            AddTopHeader(section, t, dateRangeBegin, dateRangeEnd);

            // An empty paragraph whose 1.5 point bottom border draws the colored rule under the
            // header.
            var sep = section.AddParagraph("");
            sep.Format.Borders.Bottom.Width = 1.5;
            sep.Format.Borders.Bottom.Color = new MigraDocCore.DocumentObjectModel.Color(42, 169, 198);
            sep.Format.SpaceAfter = Unit.FromCentimeter(0.3);

            AddInfoBoxes(section, t, device, totalRecords, passCount, failCount, errorCount);

            section.AddParagraph("").Format.SpaceBefore = Unit.FromCentimeter(0.5);

            // This borderless two-column table puts the list title on the left and the generation
            // stamp on the right of the same line. Its 9 + 9 cm matches the 18 cm width of the
            // other tables.
            Table outerTbl = section.AddTable();
            outerTbl.Borders.Visible = false;
            outerTbl.AddColumn(Unit.FromCentimeter(9.0));
            outerTbl.AddColumn(Unit.FromCentimeter(9.0));
            Row outerRow = outerTbl.AddRow();
            var resultsTitle = outerRow.Cells[0].AddParagraph(t["list_title"]);
            resultsTitle.Format.Font.Size = 7;
            resultsTitle.Format.Font.Bold = true;
            resultsTitle.Format.Font.Color = ClrResultsTitle;

            // DateTime.Now is the local machine time, formatted as day.month.year with 24-hour
            // hours and minutes.
            var readSoftwareBy = outerRow.Cells[1].AddParagraph(
                t["generated"] + ": " + DateTime.Now.ToString("dd.MM.yyyy HH:mm"));
            readSoftwareBy.Format.Font.Size = 5.5;
            readSoftwareBy.Format.Font.Bold = true;
            readSoftwareBy.Format.Font.Color = ClrLabel;
            readSoftwareBy.Format.Alignment = ParagraphAlignment.Right;
            section.AddParagraph("").Format.SpaceBefore = Unit.FromCentimeter(0.2);

            AddDataTable(section, lang, t, testRows);

            // The footer goes into the section's primary footer, so it is printed on each page of
            // the section and not only once after the table.
            AddFooter(section, t);
        }

        /// <summary>
        /// The left cell stacks the date-range line above the larger title, and the right cell
        /// holds the logo. dateBegin and dateEnd are inserted exactly as given, without parsing or
        /// checking their order.
        /// </summary>
        private static void AddTopHeader(Section section, Dictionary<string, string> t,
            string dateBegin, string dateEnd)
        {
            Table tbl = section.AddTable();
            tbl.Borders.Visible = false;
            tbl.AddColumn(Unit.FromCentimeter(14.5));
            tbl.AddColumn(Unit.FromCentimeter(3.5));
            Row row = tbl.AddRow();

            Paragraph dateP = row.Cells[0].AddParagraph(
                t["date_range"] + ": " + dateBegin + " – " + dateEnd);
            dateP.Format.Font.Size = 6;
            dateP.Format.Font.Bold = true;
            dateP.Format.Font.Color = ClrTitle;

            Paragraph titleP = row.Cells[0].AddParagraph(t["results_title"]);
            titleP.Format.Font.Size = 11;
            titleP.Format.Font.Bold = true;
            titleP.Format.Font.Color = ClrTitle;
            titleP.Format.SpaceBefore = Unit.FromCentimeter(0.1);

            string logoPath = null;

            // When the resource is null, the right cell stays empty and no temp file is written.
            Bitmap logoBmp = Resources.FENVONIA_LOGO;

            if (logoBmp != null)
            {
                // The image source is read from a file, so the bitmap is written to a PNG in the
                // temp folder first. The name is fixed, so each report overwrites the same file.
                // ImageSource.FromFile reads the file at once.
                logoPath = Path.Combine(Path.GetTempPath(), "fenvonia_logo_tmp.png");
                logoBmp.Save(logoPath, ImageFormat.Png);

                // At 3.2 cm wide, the image fits inside the 3.5 cm column. The right alignment and
                // vertical centering place it level with the two text lines at the right edge.
                MigraDocCore.DocumentObjectModel.Shapes.Image img = row.Cells[1].AddImage(ImageSource.FromFile(logoPath));
                img.Width = Unit.FromCentimeter(3.2);
                img.Height = Unit.FromCentimeter(0.7);
                img.WrapFormat.Style = WrapStyle.None;
                row.Cells[1].Format.Alignment = ParagraphAlignment.Right;
                row.Cells[1].VerticalAlignment = MigraDocCore.DocumentObjectModel.Tables.VerticalAlignment.Center;
            }
        }

        /// <summary>
        /// Builds a grid with one shaded header row and four data rows, where each column is one
        /// box: device data, software data and the count summary. Row k fills all three columns
        /// from the k-th entry of each group. Adding a field to one box therefore means adding a
        /// row and filling or leaving empty the other two cells. device must not be null.
        /// </summary>
        private static void AddInfoBoxes(
            Section section,
            Dictionary<string, string> t,
            ReportDeviceInfo device,
            int totalRecords,
            int passCount,
            int failCount,
            int errorCount)
        {
            Table infoTbl = section.AddTable();
            infoTbl.Borders.Width = 0.5;
            infoTbl.Borders.Color = ClrBorder;
            infoTbl.Format.Font.Size = 6;

            infoTbl.AddColumn(Unit.FromCentimeter(6.0));
            infoTbl.AddColumn(Unit.FromCentimeter(7.5));
            infoTbl.AddColumn(Unit.FromCentimeter(4.5));

            Row headerRow = infoTbl.AddRow();
            headerRow.Shading.Color = ClrHeaderBg;
            headerRow.Height = Unit.FromCentimeter(0.4);
            headerRow.VerticalAlignment = MigraDocCore.DocumentObjectModel.Tables.VerticalAlignment.Center;

            Paragraph h1 = headerRow.Cells[0].AddParagraph(t["device_section"]);
            h1.Format.Font.Bold = true;
            h1.Format.Font.Size = 6;
            h1.Format.Font.Color = ClrSectionHeader;

            Paragraph h2 = headerRow.Cells[1].AddParagraph(t["sw_section"]);
            h2.Format.Font.Bold = true;
            h2.Format.Font.Size = 6;
            h2.Format.Font.Color = ClrSectionHeader;

            Paragraph h3 = headerRow.Cells[2].AddParagraph(t["summary_section"]);
            h3.Format.Font.Bold = true;
            h3.Format.Font.Size = 6;
            h3.Format.Font.Color = ClrSectionHeader;

            // These repeat the AddColumn widths above and feed AddInfoCell's tab stop. Changing a
            // column width without changing its copy here misplaces the right-aligned values.
            double c1 = 6.0;
            double c2 = 7.5;
            double c3 = 4.5;

            Row r1 = infoTbl.AddRow();
            r1.Height = Unit.FromCentimeter(0.45);
            r1.VerticalAlignment = MigraDocCore.DocumentObjectModel.Tables.VerticalAlignment.Center;

            AddInfoCell(r1.Cells[0], t["model"], device.Model, c1);
            AddInfoCell(r1.Cells[1], t["pc_version"], device.PCVersion, c2);
            AddInfoCell(r1.Cells[2], t["total_records"], totalRecords.ToString(), c3);

            Row r2 = infoTbl.AddRow();
            r2.Height = Unit.FromCentimeter(0.45);
            r2.VerticalAlignment = MigraDocCore.DocumentObjectModel.Tables.VerticalAlignment.Center;

            AddInfoCell(r2.Cells[0], t["serial"], device.SerialNumber, c1);
            AddInfoCell(r2.Cells[1], t["fw_version"], device.FWVersion, c2);
            AddInfoCell(r2.Cells[2], t["pass"], passCount.ToString(), c3);

            Row r3 = infoTbl.AddRow();
            r3.Height = Unit.FromCentimeter(0.45);
            r3.VerticalAlignment = MigraDocCore.DocumentObjectModel.Tables.VerticalAlignment.Center;

            AddInfoCell(r3.Cells[0], t["cal_date"], device.CalibrationDate, c1);
            // MPTests and FunnelTests are turned into text with ToString. The other device fields
            // are used as strings, and a null one prints as empty.
            AddInfoCell(r3.Cells[1], t["mp_tests"], device.MPTests.ToString(), c2);
            AddInfoCell(r3.Cells[2], t["fail"], failCount.ToString(), c3);

            Row r4 = infoTbl.AddRow();
            r4.Height = Unit.FromCentimeter(0.45);
            r4.VerticalAlignment = MigraDocCore.DocumentObjectModel.Tables.VerticalAlignment.Center;

            AddInfoCell(r4.Cells[0], t["alarm_limit"], device.AlarmLimit, c1);
            AddInfoCell(r4.Cells[1], t["funnel_tests"], device.FunnelTests.ToString(), c2);
            AddInfoCell(r4.Cells[2], t["error"], errorCount.ToString(), c3);
        }

        /// <summary>
        /// These are shared RGB colors. The pass, fail and error ones tint only the result cell in
        /// AddDataTable. The rest color labels, values, titles and borders, and shade the info
        /// header row.
        /// </summary>
        private static readonly MigraDocCore.DocumentObjectModel.Color ClrSectionHeader =
            new MigraDocCore.DocumentObjectModel.Color(171, 171, 171);

        private static readonly MigraDocCore.DocumentObjectModel.Color ClrLabel =
            new MigraDocCore.DocumentObjectModel.Color(75, 85, 99);

        private static readonly MigraDocCore.DocumentObjectModel.Color ClrValue =
            new MigraDocCore.DocumentObjectModel.Color(31, 35, 40);

        private static readonly MigraDocCore.DocumentObjectModel.Color ClrTitle =
            new MigraDocCore.DocumentObjectModel.Color(17, 17, 17);

        private static readonly MigraDocCore.DocumentObjectModel.Color ClrResultsTitle =
            new MigraDocCore.DocumentObjectModel.Color(15, 23, 42);

        private static readonly MigraDocCore.DocumentObjectModel.Color ClrBorder =
            new MigraDocCore.DocumentObjectModel.Color(210, 210, 210);

        private static readonly MigraDocCore.DocumentObjectModel.Color ClrHeaderBg =
            new MigraDocCore.DocumentObjectModel.Color(245, 245, 245);

        private static readonly MigraDocCore.DocumentObjectModel.Color ClrPassGreen =
            new MigraDocCore.DocumentObjectModel.Color(15, 81, 50);

        private static readonly MigraDocCore.DocumentObjectModel.Color ClrFailRed =
            new MigraDocCore.DocumentObjectModel.Color(180, 35, 24);

        private static readonly MigraDocCore.DocumentObjectModel.Color ClrErrorBrown =
            new MigraDocCore.DocumentObjectModel.Color(124, 45, 18);


        /// <summary>
        /// A substring test, used for error results. The empty check matters because IndexOf with
        /// an empty string returns 0, so a missing translation would otherwise mark every result as
        /// an error. resultText must not be null.
        /// </summary>
        private static bool ContainsResultText(string resultText, string langText)
        {
            return
                !string.IsNullOrEmpty(langText) &&
                resultText.IndexOf(langText, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// A whole-text, case-insensitive match, used for pass and fail. A null or empty
        /// translation never matches, so an empty result text is not colored as pass or fail
        /// through this helper.
        /// </summary>
        private static bool IsSameResultText(string resultText, string langText)
        {
            return
                !string.IsNullOrEmpty(langText) &&
                resultText.Equals(langText, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Puts the label at the left and the value at a right-aligned tab stop 0.3 cm inside the
        /// cell's right edge. For example, cellWidthCm 6.0 gives a stop at 5.7 cm, so the value's
        /// text ends there. A null value prints nothing after the tab.
        /// </summary>
        private static void AddInfoCell(Cell cell, string label, string value, double cellWidthCm)
        {
            Paragraph p = cell.AddParagraph();
            p.Format.Font.Size = 6;
            p.Format.Font.Bold = true;

            // Clearing first leaves the right-aligned stop as the only one in this paragraph, so
            // the single AddTab lands on it.
            p.Format.TabStops.ClearAll();
            p.Format.TabStops.AddTabStop(Unit.FromCentimeter(cellWidthCm - 0.3), TabAlignment.Right);

            p.AddFormattedText(label).Color = ClrLabel;
            p.AddTab();
            p.AddFormattedText(value ?? "").Color = ClrValue;
        }

        /// <summary>
        /// Builds ten columns totaling 18 cm, one header row and one row per record in list order.
        /// Only horizontal rules show. The table sets a border on all edges, then rows and cells
        /// hide left, right and top, which leaves a bottom line under each row. The cols array, the
        /// number of AddColumn calls and the ci &lt; 10 loop must stay the same length.
        /// </summary>
        private static void AddDataTable(Section section, string lang,
     Dictionary<string, string> t, List<ReportTestData> rows)
        {
            Table tbl = section.AddTable();
            tbl.Borders.Width = 0.3;
            tbl.Borders.Color = ClrBorder;
            tbl.Format.Font.Size = 5.5;

            tbl.AddColumn(Unit.FromCentimeter(0.9));
            tbl.AddColumn(Unit.FromCentimeter(2.0));
            tbl.AddColumn(Unit.FromCentimeter(1.2));
            tbl.AddColumn(Unit.FromCentimeter(2.0));
            tbl.AddColumn(Unit.FromCentimeter(3.0));
            tbl.AddColumn(Unit.FromCentimeter(2.5));
            tbl.AddColumn(Unit.FromCentimeter(1.8));
            tbl.AddColumn(Unit.FromCentimeter(1.5));
            tbl.AddColumn(Unit.FromCentimeter(1.6));
            tbl.AddColumn(Unit.FromCentimeter(1.5));

            Row header = tbl.AddRow();
            // This marks the row as a heading, so MigraDoc repeats it at the top of each page the
            // table runs onto.
            header.HeadingFormat = true;
            header.Height = Unit.FromCentimeter(0.6);
            header.VerticalAlignment = MigraDocCore.DocumentObjectModel.Tables.VerticalAlignment.Center;
            header.Borders.Bottom.Width = 0.8;
            header.Borders.Bottom.Color = ClrBorder;
            header.Borders.Top.Visible = false;
            header.Borders.Left.Visible = false;
            header.Borders.Right.Visible = false;

            string[] cols =
            {
        t["col_no"], t["col_date"], t["col_time"],
        t["col_test_type"], t["col_mode"], t["col_mouth_alcohol"],
        t["col_result"], t["col_density"], t["col_alarm_limit"], t["col_unit"]
    };

            for (int i = 0; i < cols.Length; i++)
            {
                Paragraph hp = header.Cells[i].AddParagraph(cols[i]);
                hp.Format.Font.Size = 5.5;
                hp.Format.Font.Bold = true;
                hp.Format.Font.Color = ClrSectionHeader;
                header.Cells[i].Borders.Left.Visible = false;
                header.Cells[i].Borders.Right.Visible = false;
                header.Cells[i].Borders.Top.Visible = false;
            }

            // These translated words are fetched once before the loop and compared with each row's
            // result text below.
            string langPass = FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U421_PASS);
            string langFail = FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U422_FAIL);
            string langError = FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_U445_ERROR);

            for (int ri = 0; ri < rows.Count; ri++)
            {
                var d = rows[ri];
                Row dataRow = tbl.AddRow();
                dataRow.Height = Unit.FromCentimeter(0.5);
                dataRow.VerticalAlignment = MigraDocCore.DocumentObjectModel.Tables.VerticalAlignment.Center;
                dataRow.Borders.Left.Visible = false;
                dataRow.Borders.Right.Visible = false;
                dataRow.Borders.Top.Visible = false;
                dataRow.Borders.Bottom.Width = 0.3;
                dataRow.Borders.Bottom.Color = ClrBorder;

                // The vertical edges are hidden at cell level as well as on the row, so no cell
                // draws them.
                for (int ci = 0; ci < 10; ci++)
                {
                    dataRow.Cells[ci].Borders.Left.Visible = false;
                    dataRow.Cells[ci].Borders.Right.Visible = false;
                }

                // This is the default text color for every cell in the row. The result cell may
                // override it below.
                dataRow.Format.Font.Color = ClrValue;

                dataRow.Cells[0].AddParagraph(d.TestNumber.ToString());
                dataRow.Cells[1].AddParagraph(d.Date);
                dataRow.Cells[2].AddParagraph(d.Time);
                // Only the exact value "pl" selects the PL fields. Any other lang value, including
                // "pl" in another case, gets the default fields.
                dataRow.Cells[3].AddParagraph(lang == "pl" ? d.TestTypePL : d.TestType);
                dataRow.Cells[4].AddParagraph(lang == "pl" ? d.ModePL : d.Mode);
                dataRow.Cells[5].AddParagraph(d.MouthAlcohol);

                string resultText = lang == "pl" ? d.ResultPL : d.Result;

                Paragraph resP = dataRow.Cells[6].AddParagraph(resultText);
                resP.Format.Font.Bold = true;

                // The checks run in the order pass, fail, error, and the first match wins. Pass
                // and fail need the whole text to match, ignoring case: "PASS" is green, but "PASS
                // 1" is not, unless it equals the translated pass or fail word. Error matches a
                // substring, so "Sensor error" turns brown. A result that matches none keeps the
                // row color.
                if (IsSameResultText(resultText, langPass) ||
                    resultText.Equals("PASS", StringComparison.OrdinalIgnoreCase) ||
                    resultText.Equals("OK", StringComparison.OrdinalIgnoreCase) ||
                    resultText.Equals("Pass", StringComparison.OrdinalIgnoreCase))
                {
                    resP.Format.Font.Color = ClrPassGreen;
                }
                else if (IsSameResultText(resultText, langFail) ||
                         resultText.Equals("ALKOHOL", StringComparison.OrdinalIgnoreCase) ||
                         resultText.Equals("Fail", StringComparison.OrdinalIgnoreCase))
                {
                    resP.Format.Font.Color = ClrFailRed;
                }
                else if (ContainsResultText(resultText, langError) ||
                         resultText.IndexOf("error", StringComparison.OrdinalIgnoreCase) >= 0 ||
                         resultText.IndexOf("błąd", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    resP.Format.Font.Color = ClrErrorBrown;
                }

                // Density, alarm limit and unit are written as given, with no formatting or unit
                // conversion.
                dataRow.Cells[7].AddParagraph(d.Density);
                dataRow.Cells[8].AddParagraph(d.AlarmLimit);
                dataRow.Cells[9].AddParagraph(d.Unit);
            }
        }

        /// <summary>
        /// The left cell holds fixed brand text plus the translated list label, and the right cell
        /// holds the page counter. The 14 + 4 cm matches the 18 cm body tables.
        /// </summary>
        private static void AddFooter(Section section, Dictionary<string, string> t)
        {
            Table footTbl = section.Footers.Primary.AddTable();
            footTbl.Borders.Visible = false;
            footTbl.AddColumn(Unit.FromCentimeter(14.0));
            footTbl.AddColumn(Unit.FromCentimeter(4.0));
            Row footRow = footTbl.AddRow();

            var brandP = footRow.Cells[0].AddParagraph("FENVONIA • Management Software • " + t["footer_list"]);
            brandP.Format.Font.Size = 6.6;
            brandP.Format.Font.Bold = true;
            brandP.Format.Font.Color = ClrLabel;

            var pageP = footRow.Cells[1].AddParagraph();
            pageP.Format.Font.Size = 6.6;
            pageP.Format.Font.Bold = true;
            pageP.Format.Font.Color = ClrLabel;
            pageP.Format.Alignment = ParagraphAlignment.Right;
            // Page and NumPages are fields filled in when the document is rendered. With t["page"]
            // set to "Page", the third of five pages reads "Page 3/5".
            pageP.AddText(t["page"] + " ");
            pageP.AddPageField();
            pageP.AddText("/");
            pageP.AddNumPagesField();
        }
    }
}
