/*
 * Builds PDF reports with MigraDoc and renders them to disk with PDFsharp. A caller creates a
 * document with CreateDocument, adds a portrait or landscape section, fills it with section
 * titles, key-value tables, a footer and a generated-date line, and finally calls RenderAndSave.
 * CreateDocument picks the body font once from the current language code in LanguageFile. Shared
 * size and color constants keep every part alike, labels come from a text dictionary through
 * GetTexts, and two plain data classes carry device and test values to the report code.
 */
using System;
using System.Collections.Generic;
using FenvoniaCommon.FileHelpers;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;

namespace ZenvoTix.Reports
{
    /// <summary>
    /// Shared helper for generating PDF reports using MigraDoc + PDFsharp.
    /// Provides consistent branding, fonts, and table styling.
    /// </summary>
    internal static class PdfReportHelper
    {
        /// <summary>
        /// Runs once, before the first method call or static field read on this class, so font
        /// registration happens before any document is built here; reading only the const fields
        /// does not trigger it, because constants are compiled into the calling code.
        /// </summary>
        static PdfReportHelper() => PdfFontResolver.F_Register();

        // English using Arial, Korean using Malgun Gothic
        internal const string FontFamily = "Arial";
        internal const string FontFamilyKO = "Malgun Gothic";
        /// <summary>
        /// Compared with LanguageFile.s_currentLanguageCode by exact, case-sensitive string
        /// equality.
        /// </summary>
        internal const string LangCodeKO = "ko";

        internal static string GetFontFamily()
        {
            // Only the exact value "ko" selects the Korean font; "KO", "ko-KR", an empty string or
            // null all fall back to Arial.
            return LanguageFile.s_currentLanguageCode == LangCodeKO ? FontFamilyKO : FontFamily;
        }
        /// <summary>
        /// Sizes are in points, because a double converts to a MigraDoc Unit in points; titles are
        /// 14 pt and footers 7 pt.
        /// </summary>
        internal const double FontSizeTitle = 14;
        internal const double FontSizeSection = 10;
        internal const double FontSizeBody = 8.5;
        internal const double FontSizeSmall = 7.5;
        internal const double FontSizeFooter = 7;

        /// <summary>
        /// Each color is given as red, green and blue components from 0 to 255.
        /// </summary>
        internal static readonly Color ClrHeader = new Color(20, 184, 190); // Cyan/Teal
        internal static readonly Color ClrLine = new Color(180, 180, 180);
        internal static readonly Color ClrTableHeader = new Color(30, 35, 45);
        internal static readonly Color ClrTableAlt = new Color(240, 242, 245);
        internal static readonly Color ClrText = Colors.Black;
        internal static readonly Color ClrGray = new Color(100, 100, 100);

        /// <summary>
        /// Create a new MigraDoc Document with default styles
        /// </summary>
        internal static Document CreateDocument()
        {
            var doc = new Document();
            doc.Info.Title = "FENVONIA Report";
            doc.Info.Author = "FENVONIA Management Software";

            // Default Style
            doc.Styles["Normal"].Font.Name = GetFontFamily();
            // The document has no section yet, so a caller must add one with AddPortraitSection or
            // AddLandscapeSection before adding any content; other styles based on Normal inherit
            // this font name.
            return doc;
        }

        /// <summary>
        /// Add a portrait section with standard margins (For Lists)
        /// </summary>
        internal static Section AddPortraitSection(Document doc)
        {
            // Each call appends a new section, which by default starts on a new page; A4 portrait
            // with 1.5 cm side margins leaves 21 - 3 = 18 cm of text width.
            var section = doc.AddSection();
            section.PageSetup.PageFormat = PageFormat.A4;
            section.PageSetup.Orientation = Orientation.Portrait;
            section.PageSetup.TopMargin = Unit.FromCentimeter(1.5);
            section.PageSetup.BottomMargin = Unit.FromCentimeter(2.0);
            section.PageSetup.LeftMargin = Unit.FromCentimeter(1.5);
            section.PageSetup.RightMargin = Unit.FromCentimeter(1.5);
            return section;
        }

        /// <summary>
        /// Add a landscape section with standard margins (For Single Result)
        /// </summary>
        internal static Section AddLandscapeSection(Document doc)
        {
            // Same margins as the portrait section, but the width of the A4 page is 29.7 cm here,
            // which leaves 29.7 - 3 = 26.7 cm for wider result tables.
            var section = doc.AddSection();
            section.PageSetup.PageFormat = PageFormat.A4;
            section.PageSetup.Orientation = Orientation.Landscape;
            section.PageSetup.TopMargin = Unit.FromCentimeter(1.5);
            section.PageSetup.BottomMargin = Unit.FromCentimeter(2.0);
            section.PageSetup.LeftMargin = Unit.FromCentimeter(1.5);
            section.PageSetup.RightMargin = Unit.FromCentimeter(1.5);
            return section;
        }

        /// <summary>
        /// Render the MigraDoc document to a PDF file on disk.
        /// </summary>
        internal static void RenderAndSave(Document doc, string filePath)
        {
            // Passing true selects Unicode text encoding, which non-Latin text such as the Korean
            // font output needs.
            var renderer = new PdfDocumentRenderer(true); // unicode = true
            renderer.Document = doc;
            // Layout happens here, and it must finish before Save, because PdfDocument only holds
            // pages once rendering is done.
            renderer.RenderDocument();
            renderer.PdfDocument.Save(filePath);
        }

        /// <summary>
        /// Add a section title line.
        /// </summary>
        internal static void AddSectionTitle(Section section, string title)
        {
            // The title takes the Normal font name and only overrides size, weight and color, so a
            // Korean document keeps its font here too.
            var para = section.AddParagraph(title);
            para.Format.Font.Size = FontSizeSection;
            para.Format.Font.Bold = true;
            para.Format.Font.Color = ClrHeader;
            para.Format.SpaceBefore = Unit.FromCentimeter(0.4);
            para.Format.SpaceAfter = Unit.FromCentimeter(0.15);

            // Bottom border line
            para.Format.Borders.Bottom.Width = 0.5;
            // The thin 0.5 pt gray rule under the paragraph visually separates the title from the
            // content that follows.
            para.Format.Borders.Bottom.Color = ClrLine;
        }

        /// <summary>
        /// Create a key-value table (two columns: Key | Value)
        /// </summary>
        internal static Table CreateKeyValueTable(Section section)
        {
            var table = section.AddTable();
            // Borders are hidden so the table reads as a plain label and value list rather than a
            // grid.
            table.Borders.Visible = false;
            table.Format.Font.Size = FontSizeBody;

            // The two columns total 5.5 + 12.0 = 17.5 cm, which fits inside the 18 cm text width
            // of a portrait section.
            var colKey = table.AddColumn(Unit.FromCentimeter(5.5));
            var colVal = table.AddColumn(Unit.FromCentimeter(12.0));
            return table;
        }

        /// <summary>
        /// Add a row to a key-value table
        /// </summary>
        internal static void AddKeyValueRow(Table table, string key, string value)
        {
            // The table must have at least two columns, as made by CreateKeyValueTable, because
            // the code below writes into Cells[1].
            var row = table.AddRow();
            var cellKey = row.Cells[0].AddParagraph(key);
            cellKey.Format.Font.Color = ClrGray;
            // A null value becomes an empty cell, while the key is written as given and shown in
            // gray.
            row.Cells[1].AddParagraph(value ?? "");
        }

        /// <summary>
        /// Add footer with page number
        /// </summary>
        internal static void AddFooter(Section section, string reportTitle, string pageLabel)
        {
            // The primary footer is printed on the pages of this section only, so each section
            // that needs one must call this method.
            var para = section.Footers.Primary.AddParagraph();
            para.Format.Font.Size = FontSizeFooter;
            para.Format.Font.Color = ClrGray;
            para.Format.Alignment = ParagraphAlignment.Center;
            para.AddText("FENVONIA • Management Software • " + reportTitle);
            para.AddLineBreak();
            para.AddText(pageLabel + " ");
            // The page and page-count fields are filled in at render time, so a label of "Page" on
            // the second of five pages prints "Page 2/5".
            para.AddPageField();
            para.AddText("/");
            para.AddNumPagesField();
        }

        /// <summary>
        /// Add generated date to report
        /// </summary>
        internal static void AddGeneratedDate(Section section, string label)
        {
            // Uses local time at the moment of the call, written as day.month.year followed by
            // 24-hour time.
            var para = section.AddParagraph(label + " " + DateTime.Now.ToString("dd.MM.yyyy HH:mm"));
            para.Format.Font.Size = FontSizeSmall;
            para.Format.Font.Color = ClrGray;
            para.Format.Alignment = ParagraphAlignment.Right;
            para.Format.SpaceBefore = Unit.FromCentimeter(0.1);
        }

        // ==============================================================
        // TEXT DICTIONARIES FOR TRANSLATIONS
        // ==============================================================
        private static readonly Dictionary<string, string> TextsEN = new Dictionary<string, string> {
            {"device_section", "DEVICE"},
            {"model", "Model"},
            {"serial", "Serial No."},
            {"cal_date", "Calibration date"},
            {"alarm_limit", "Alarm limit (current)"},
            
            {"sw_section", "SOFTWARE"},
            {"pc_version", "PC Software Version"},
            {"fw_version", "Firmware Version"},

            {"mp_tests", "Number of tests in mouthpiece mode"},
            {"funnel_tests", "Number of tests in funnel mode"},
            {"pass", "PASS"},
            {"fail", "FAIL"},
            {"error", "ERROR"},

            {"summary_section", "SUMMARY"},
            {"total_records", "Total records"},
            
            {"list_title", "Results list"},
            {"generated", "Generated"},
            {"footer_list", "Report: Results list"},
            {"page", "Page"},
            {"date_range", "Date range"},

            {"results_title", "Test results"},
            {"col_no", "NO"},
            {"col_date", "DATE"},
            {"col_time", "TIME"},
            {"col_test_type", "TEST TYPE"},
            {"col_mode", "MODE"},
            {"col_mouth_alcohol", "MOUTH ALCOHOL"},
            {"col_result", "RESULT"},
            {"col_density", "DENSITY"},
            {"col_unit", "UNIT"},
            {"col_alarm_limit", "ALARM LIMIT"},
            
            {"device_section_single", "DEVICE DETAILS"},
            {"last_cal", "Last Calibration"},
            {"alarm_level", "Alarm Level"},
            
            {"test_details", "TEST DETAILS"},
            {"test_date", "Date"},
            {"test_time", "Time"},
            {"test_type", "Test type"},
            {"test_mode", "Mode"},
            
            {"test_result_section", "TEST RESULT"},
            {"mouth_alcohol", "Mouth alcohol"},
            
            {"fill_section", "Data to be filled after printout"},
            {"tested_person", "Tested person data"},
            {"operator", "Operator"},
            {"test_place", "Test place"},
            {"notes", "Notes"},
            {"sign_tested", "Sign of tested person"},
            {"sign_operator", "Sign of operator"},
            {"footer_single", "Report: Single test result"},

            {"single_title", "Test result"},
            {"single_subtitle", "Single test result report • to print and archive"},
            {"mouthpiece", "Mouthpiece"},
            {"funnel", "Funnel"}
        };

        /// <summary>
        /// Returns the same shared English table for any lang value, including null, so every
        /// caller reads the same dictionary instance.
        /// </summary>
        internal static Dictionary<string, string> GetTexts(string lang)
        {
            return TextsEN;
        }
    }

    /// <summary>
    /// Aggregated device info for reports.
    /// </summary>
    internal class ReportDeviceInfo
    {
        /// <summary>
        /// The model defaults to a fixed name, and the other strings default to empty so that
        /// report cells print nothing instead of null; both test counts start at zero.
        /// </summary>
        public string Model { get; set; } = "FENVONIA AF-50AD";
        public string SerialNumber { get; set; } = "";
        public string CalibrationDate { get; set; } = "";
        public string AlarmLimit { get; set; } = "";
        public string PCVersion { get; set; } = "";
        public string FWVersion { get; set; } = "";
        public int MPTests { get; set; }
        public int FunnelTests { get; set; }
    }

    /// <summary>
    /// Test data for report rendering.
    /// </summary>
    internal class ReportTestData
    {
        public int TestNumber { get; set; }
        public string Date { get; set; } = "";
        public string Time { get; set; } = "";
        public string TestType { get; set; } = "";
        public string TestTypePL { get; set; } = "";
        public string Mode { get; set; } = "";
        public string ModePL { get; set; } = "";
        /// <summary>
        /// MouthAlcohol defaults to a dash, while every other string in this class defaults to
        /// empty, so a missing reading still shows a visible mark.
        /// </summary>
        public string MouthAlcohol { get; set; } = "-";
        public string Result { get; set; } = "";
        public string ResultPL { get; set; } = "";
        public string Density { get; set; } = "";
        public string Unit { get; set; } = "";
        public string AlarmLimit { get; set; } = "";
    }
}
