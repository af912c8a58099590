/*
 * Shows a device-information panel: a centred user or device name banner above a bordered card of
 * device detail rows, and a second card of result-summary rows that stays hidden until
 * EnableSummary shows it. Detail rows start as six untitled placeholders;
 * InitializeBasicInfoLabelTitles gives them language IDs, SetDeviceInformation fills their values
 * by matching label names, and ClearDeviceInfomation or ClearAll empty them again. SetLanguage
 * redraws every title from the stored language IDs and the shared static selection state.
 * DeviceInfoPanel_SizeChanged sizes the banner and shrinks row heights, padding and gaps step by
 * step until both cards fit above a bottom margin.
 */
namespace ZenvoTix.Panels;

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using ZenvoTix;
using ZenvoTix.Properties;
using ZenvoTix.Utils;
using FenvoniaCommon;
using FenvoniaCommon.BaseControls;
using FenvoniaCommon.FileHelpers;

public class SubPanelDeviceInfo : System.Windows.Forms.UserControl
{
    private const int InfoCardHorizontalMargin = 10;
    private const int InfoTopMargin = 24;
    private const int InfoBottomSafeMargin = 58;
    private const int DefaultInfoCardGap = 12;
    private const int DefaultSectionTitleHeight = 30;
    private const int DefaultBasicRowHeight = 28;
    private const int DefaultSummaryRowHeight = 26;

    private readonly R11_PictureLabel_ID PICLBL_UserOrDeviceID;

    private readonly RoundedInfoPanel DBP_DeviceInfo;

    private readonly RoundedInfoPanel DBP_SummaryInfo;

    /// <summary>
    /// Maps each detail row label to the language ID array of its title, or null while the row is
    /// still an unassigned placeholder; element 0 of the array forms the label name "LBL_" + ID[0].
    /// </summary>
    private readonly Dictionary<SplitToneNamedLabel, string[]> basicInfoLabelList = new();

    /// <summary>
    /// Maps each summary row label to the language ID array used to relocalize its title.
    /// </summary>
    private readonly Dictionary<SplitToneNamedLabel, string[]> summaryInfoLabelList = new();

    /// <summary>
    /// Rules searched by TryGetBuyerDisplayName; the first rule whose product and firmware match
    /// and which has a non-blank name wins.
    /// </summary>
    private static readonly List<BuyerDisplayRule> s_buyerDisplayRules = new();

    /// <summary>
    /// DateTime.MinValue marks "no calibration date received", which SetLanguage renders as empty
    /// content.
    /// </summary>
    private System.DateTime calibrationDate = System.DateTime.MinValue;

    private SplitToneNamedLabel LBL_Version;

    private M11_NamedLabel_Sky LBL_Information;

    /// <summary>
    /// Points to the most recently constructed panel, set in the constructor.
    /// </summary>
    internal static SubPanelDeviceInfo s_instance;

    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Label that draws "title:" and its content in two separate colours on one line, over the
    /// colour of the nearest opaque ancestor.
    /// </summary>
    private sealed class SplitToneNamedLabel : M11_NamedLabel_Sky
    {
        private static readonly Color TitleColor = Color.FromArgb(188, 196, 206);
        
        private static readonly Color ContentColor = Color.FromArgb(245, 247, 250);

        public SplitToneNamedLabel()
        {
            BackColor = Color.Transparent;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The control's own BackColor is transparent, so the background is filled with the
            // first opaque ancestor colour before any text is drawn.
            using (var bgBrush = new SolidBrush(GetEffectiveBackColor()))
            {
                e.Graphics.FillRectangle(bgBrush, ClientRectangle);
            }

            string title = P_TitleText;
            string content = P_ContentText;
            Rectangle bounds = ClientRectangle;
            Font font = Font;
            TextFormatFlags flags = TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter | TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.NoPadding;

            // With no title only the content is drawn, with no colon or gap.
            if (string.IsNullOrEmpty(title))
            {
                TextRenderer.DrawText(e.Graphics, content, font, bounds, ContentColor, flags);
                return;
            }

            string titleText = string.Concat(title, ":");

            // The width limit is int.MaxValue so the measure returns the full one-line width of
            // the title, not a width cut to the label.
            Size titleSize = TextRenderer.MeasureText(e.Graphics, titleText, font, new Size(int.MaxValue, bounds.Height), TextFormatFlags.SingleLine | TextFormatFlags.NoPadding);

            // The title box is clamped to the label width, so a title wider than the label ends in
            // an ellipsis.
            Rectangle titleBounds = new Rectangle(bounds.X, bounds.Y, Math.Min(bounds.Width, titleSize.Width), bounds.Height);

            TextRenderer.DrawText(e.Graphics, titleText, font, titleBounds, TitleColor, flags);

            // Content starts 6 px after the title; with a 300 px label and an 80 px title it gets
            // x + 86 and a width of 214, and if the title fills the label the content width falls
            // to 0.
            int contentX = Math.Min(bounds.Right, titleBounds.Right + 6);

            Rectangle contentBounds = new Rectangle(contentX, bounds.Y, Math.Max(0, bounds.Right - contentX), bounds.Height);

            TextRenderer.DrawText(e.Graphics, content, font, contentBounds, ContentColor, flags);
        }

        /// <summary>
        /// Walks up the parent chain and returns the first back colour with non-zero alpha, or a
        /// fixed fallback colour when every ancestor is transparent or there is no parent.
        /// </summary>
        private Color GetEffectiveBackColor()
        {
            for (System.Windows.Forms.Control parent = Parent; parent != null; parent = parent.Parent)
            {
                if (parent.BackColor.A > 0 && parent.BackColor != Color.Transparent)
                {
                    return parent.BackColor;
                }
            }

            return Color.FromArgb(34, 34, 34);
        }
    }

    /// <summary>
    /// Panel with 14 px padding by default that draws a one-pixel rounded border of radius 16 over
    /// whatever the base panel paints.
    /// </summary>
    private sealed class RoundedInfoPanel : DoubleBufferPanel
    {
        private static readonly Color BorderColor = Color.FromArgb(58, 68, 82);

        public RoundedInfoPanel()
        {
            BackColor = Color.Transparent;
            Padding = new System.Windows.Forms.Padding(14, 14, 14, 14);
            Margin = new System.Windows.Forms.Padding(0);
            // ResizeRedraw repaints the whole panel on each resize, so the border follows the new
            // size instead of leaving stale corners.
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            using GraphicsPath path = CreateRoundedRect(new Rectangle(0, 0, Width - 1, Height - 1), 16);
            using Pen pen = new Pen(BorderColor, 1f);
            e.Graphics.DrawPath(pen, path);
        }

        /// <summary>
        /// Builds the outline clockwise from four quarter arcs, moving one diameter-sized square to
        /// each corner in turn; CloseFigure and the joins between arcs give the straight sides.
        /// </summary>
        private static GraphicsPath CreateRoundedRect(Rectangle bounds, int radius)
        {
            GraphicsPath path = new GraphicsPath();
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
    }

    private sealed class BuyerDisplayRule
    {
        internal string ProductName = string.Empty;
        internal string FirmwareVersion = string.Empty;
        internal string DisplayNameEN = string.Empty;
        internal string DisplayNameKO = string.Empty;
        internal string DisplayNamePL = string.Empty;
    }

    /// <summary>
    /// Takes the Korean or Polish name only when the current language matches and that name is not
    /// blank, otherwise the English name, and returns empty when all of these are blank; the result
    /// is trimmed.
    /// </summary>
    private static string GetDisplayNameByLanguage(BuyerDisplayRule rule)
    {
        string languageCode = LanguageFile.s_currentLanguageCode ?? string.Empty;

        if (languageCode == "ko" && !string.IsNullOrWhiteSpace(rule.DisplayNameKO))
        {
            return rule.DisplayNameKO.Trim();
        }

        if (languageCode == "pl" && !string.IsNullOrWhiteSpace(rule.DisplayNamePL))
        {
            return rule.DisplayNamePL.Trim();
        }

        if (!string.IsNullOrWhiteSpace(rule.DisplayNameEN))
        {
            return rule.DisplayNameEN.Trim();
        }

        return string.Empty;
    }

    /// <summary>
    /// Matching needs a non-blank product name and a non-blank firmware version from
    /// BasicInfoPanel; both are trimmed and compared without case.
    /// </summary>
    private static bool TryGetBuyerDisplayName(string productName, out string displayName)
    {
        displayName = string.Empty;

        string firmware = BasicInfoPanel.s_sFirmwareVersion ?? string.Empty;
        if (string.IsNullOrWhiteSpace(productName) || string.IsNullOrWhiteSpace(firmware))
        {
            return false;
        }

        string productTrim = productName.Trim();
        string firmwareTrim = firmware.Trim();

        foreach (BuyerDisplayRule rule in s_buyerDisplayRules)
        {
            // A rule with a null ProductName gives Equals(null), which is false, so that rule is
            // skipped.
            if (!productTrim.Equals(rule.ProductName?.Trim(), StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }

            if (!firmwareTrim.Equals(rule.FirmwareVersion?.Trim(), StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }

            string localized = GetDisplayNameByLanguage(rule);
            // A matching rule whose localized name is blank does not stop the search; later rules
            // are still tried.
            if (!string.IsNullOrWhiteSpace(localized))
            {
                displayName = localized;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Resolves the name shown for a product: a buyer rule first, then the special display for
    /// "AF-50AD", which depends only on whether the language is Polish, and otherwise the product
    /// name as given.
    /// </summary>
    internal static string GetDisplayDeviceName(string productName)
    {
        if (TryGetBuyerDisplayName(productName, out string mappedName))
        {
            return mappedName;
        }

        if (productName == "AF-50AD")
        {
            return ((LanguageFile.s_currentLanguageCode == "pl") ? "Inspector" : "FENVONIA AF-50AD");
        }

        return productName;
    }

    public SubPanelDeviceInfo()
    {
        InitializeComponent();
        // The static reference is set before any child control exists, so other code can reach
        // this instance during the rest of construction.
        s_instance = this;
        PICLBL_UserOrDeviceID = new R11_PictureLabel_ID
        {
            Anchor = System.Windows.Forms.AnchorStyles.Top,
            Image = Resources.userID,
            Location = new System.Drawing.Point(50, 35),
            Name = "PICLBL_UserOrDeviceId",
            Size = new System.Drawing.Size(300, 50),
            SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage,
            TabIndex = 0,
            TabStop = false
        };
        DBP_DeviceInfo = new RoundedInfoPanel
        {
            Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right,
            BackColor = System.Drawing.Color.Transparent,
            Location = new System.Drawing.Point(InfoCardHorizontalMargin, 120),
            Name = "DBP_DeviceInfo",
            Size = new System.Drawing.Size(360, 230),
            TabIndex = 1
        };
        DBP_DeviceInfo.SuspendLayout();
        SuspendLayout();
        DBP_SummaryInfo = new RoundedInfoPanel
        {
            Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right,
            BackColor = System.Drawing.Color.Transparent,
            Name = "DBP_SummaryInfo",
            Size = new System.Drawing.Size(360, 200),
            TabIndex = 1
        };
        // This spot is temporary; DeviceInfoPanel_SizeChanged later places the summary card below
        // the detail card.
        DBP_SummaryInfo.Location = new System.Drawing.Point(20, DBP_DeviceInfo.Bottom + InfoCardHorizontalMargin);
        DBP_SummaryInfo.Visible = false;
        DBP_SummaryInfo.SuspendLayout();
        SuspendLayout();
        // Both cards must be filled here, because LBL_Version and LBL_Information are created
        // inside InitializeBasics and are used below and by SetLanguage.
        InitializeSummary();
        InitializeBasics();
        // InitializeComponent set Font scaling; None keeps the fixed pixel sizes used by the
        // layout code from being scaled again.
        base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        BackColor = System.Drawing.Color.Transparent;
        base.Controls.Add(PICLBL_UserOrDeviceID);
        base.Controls.Add(DBP_DeviceInfo);
        base.Controls.Add(DBP_SummaryInfo);
        DoubleBuffered = true;
        base.Size = new System.Drawing.Size(400, 600);
        base.SizeChanged += DeviceInfoPanel_SizeChanged;
        ((System.ComponentModel.ISupportInitialize)PICLBL_UserOrDeviceID).EndInit();
        DBP_DeviceInfo.ResumeLayout(false);
        DBP_SummaryInfo.ResumeLayout(false);
        ResumeLayout(false);
        // The software version is set once here; SetLanguage later changes only its title.
        LBL_Version.SetContent(AppVersionHelper.GetPcSoftwareVersion());
        SetLanguage();
    }

    /// <summary>
    /// Adds five summary rows, each keyed by its language ID, then the section header. With Dock =
    /// Top, the control added last docks first, so the header shows above the rows.
    /// </summary>
    private void InitializeSummary()
    {
        SplitToneNamedLabel sLBL_TestResultCount = CreateBodyLabel("LBL_TestResultCount", DefaultSummaryRowHeight, 10f, FontStyle.Regular, 0);
        sLBL_TestResultCount.SetTitle(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U420_RESULT));
        summaryInfoLabelList.Add(sLBL_TestResultCount, _DEF_LANG.ID_U420_RESULT);
        DBP_SummaryInfo.Controls.Add(sLBL_TestResultCount);
        SplitToneNamedLabel sLBL_TestModeCount = CreateBodyLabel("LBL_TestModeCount", DefaultSummaryRowHeight, 10f, FontStyle.Regular, 0);
        sLBL_TestModeCount.SetTitle(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U440_TEST_MODE));
        summaryInfoLabelList.Add(sLBL_TestModeCount, _DEF_LANG.ID_U440_TEST_MODE);
        DBP_SummaryInfo.Controls.Add(sLBL_TestModeCount);
        SplitToneNamedLabel sLBL_TestTypeCount = CreateBodyLabel("LBL_TestTypeCount", DefaultSummaryRowHeight, 10f, FontStyle.Regular, 0);
        sLBL_TestTypeCount.SetTitle(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U450_TEST_TYPE));
        summaryInfoLabelList.Add(sLBL_TestTypeCount, _DEF_LANG.ID_U450_TEST_TYPE);
        DBP_SummaryInfo.Controls.Add(sLBL_TestTypeCount);
        SplitToneNamedLabel sLBL_NumTestCount = CreateBodyLabel("LBL_TestNumberCount", DefaultSummaryRowHeight, 10f, FontStyle.Regular, 0);
        sLBL_NumTestCount.SetTitle(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U551_NUM_RESULTS));
        summaryInfoLabelList.Add(sLBL_NumTestCount, _DEF_LANG.ID_U551_NUM_RESULTS);
        DBP_SummaryInfo.Controls.Add(sLBL_NumTestCount);
        SplitToneNamedLabel sLBL_TestDateRange = CreateBodyLabel("LBL_TestDateRange", DefaultSummaryRowHeight, 10f, FontStyle.Regular, 0);
        sLBL_TestDateRange.SetTitle(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U431_TEST_DATE));
        summaryInfoLabelList.Add(sLBL_TestDateRange, _DEF_LANG.ID_U431_TEST_DATE);
        DBP_SummaryInfo.Controls.Add(sLBL_TestDateRange);
        M11_NamedLabel_Sky mLBL_SummaryInformation = CreateSectionHeader("LBL_SummaryInformation");
        mLBL_SummaryInformation.SetContent(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U435_RESULT_SUMMARY));
        DBP_SummaryInfo.Controls.Add(mLBL_SummaryInformation);
    }

    private void InitializeBasics()
    {
        // Six untitled placeholder rows with null IDs; TabIndex runs down from 9 to 4 in the order
        // they are added.
        for (int i = 0; i < 6; i++)
        {
            SplitToneNamedLabel label = CreateBodyLabel("", DefaultBasicRowHeight, 11.25f, FontStyle.Regular, 9 - i);
            basicInfoLabelList.Add(label, null);
            DBP_DeviceInfo.Controls.Add(label);
        }
        // The version row and then the header are added after the placeholders, so with top
        // docking the header is topmost, the version row is next, and the placeholders follow in
        // reverse order of adding.
        LBL_Version = CreateBodyLabel("LBL_Version", 28, 11.25f, System.Drawing.FontStyle.Regular, 3);
        DBP_DeviceInfo.Controls.Add(LBL_Version);
        LBL_Information = CreateSectionHeader("LBL_Information");
        LBL_Information.TabIndex = 2;
        DBP_DeviceInfo.Controls.Add(LBL_Information);
    }

    /// <summary>
    /// Body rows dock to the top and fill the card width; the 360 px width is only a start value,
    /// while the height given here is the row height before any layout shrinking.
    /// </summary>
    private SplitToneNamedLabel CreateBodyLabel(string name, int height, float fontSize, FontStyle fontStyle, int tabIndex = 0)
    {
        SplitToneNamedLabel label = new SplitToneNamedLabel
        {
            AutoEllipsis = true,
            BackColor = Color.Transparent,
            Dock = DockStyle.Top,
            ForeColor = Color.White,
            Name = name,
            Size = new Size(360, height),
            TabIndex = tabIndex,
            TextAlign = ContentAlignment.MiddleLeft
        };
        label.F_SetFont(new Font("Segoe UI", fontSize, fontStyle));
        return label;
    }

    private M11_NamedLabel_Sky CreateSectionHeader(string name)
    {
        M11_NamedLabel_Sky label = new M11_NamedLabel_Sky
        {
            AutoEllipsis = true,
            BackColor = Color.Transparent,
            Dock = DockStyle.Top,
            ForeColor = Color.FromArgb(39, 183, 215),
            Name = name,
            Size = new Size(360, 30),
            TextAlign = ContentAlignment.MiddleLeft
        };
        label.F_SetFont(new Font("Segoe UI", 11.25f, FontStyle.Bold));
        return label;
    }

    /// <summary>
    /// Layout runs only when the panel is visible and wider than 30 px. The banner width is the
    /// measured name text plus 90, held between 240 and Width - 30, and its height follows a 300:64
    /// ratio with a 58 px minimum. For Width 400 and text 200 px wide: 290 wide, 290*64/300 = 61
    /// high, Left (400-290)/2 = 55.
    /// </summary>
    private void DeviceInfoPanel_SizeChanged(object sender, System.EventArgs e)
    {
        if (!(Visible && Width > 30))
        {
            return;
        }

        string userText = PICLBL_UserOrDeviceID.P_Name ?? "";
        int preferredWidth;
        using (Font titleFont = new Font("Segoe UI", 14.25f, FontStyle.Bold))
        {
            preferredWidth = TextRenderer.MeasureText(userText, titleFont).Width + 90;
        }

        int imageWidth = Math.Max(240, Math.Min(Width - 30, preferredWidth));
        int imageHeight = Math.Max(58, imageWidth * 64 / 300);
        PICLBL_UserOrDeviceID.Size = new System.Drawing.Size(imageWidth, imageHeight);
        PICLBL_UserOrDeviceID.Top = InfoTopMargin;
        PICLBL_UserOrDeviceID.Left = (Width - imageWidth) / 2;
        int infoCardGap = DefaultInfoCardGap;
        int sectionTitleHeight = 30;
        int basicRowHeight = DefaultBasicRowHeight;
        int summaryRowHeight = 26;
        int cardPadding = 12;
        // The cards start 16 px below the banner; with a 61 px banner that is 24 + 61 + 16 = 101,
        // and for Height 600 the space left is 600 - 58 - 101 = 441.
        int infoStartY = PICLBL_UserOrDeviceID.Bottom + 16;
        int availableViewportHeight = Math.Max(0, Height - InfoBottomSafeMargin - infoStartY);

        // Each pass takes 1 from every value still above its floor (padding 8, title 26, row 22,
        // summary row 20, gap 6). With the summary shown, the start sizes need 250 + 12 + 184 =
        // 446 > 441; one pass gives 240 + 11 + 176 = 427 and stops. When every value is at its
        // floor, the loop ends even if the cards still do not fit.
        while (GetTotalInfoHeight(cardPadding, sectionTitleHeight, basicRowHeight, summaryRowHeight, infoCardGap) > availableViewportHeight
            && (cardPadding > 8 || sectionTitleHeight > 26 || basicRowHeight > 22 || summaryRowHeight > 20 || infoCardGap > 6))
        {
            if (cardPadding > 8)
            {
                cardPadding--;
            }
            if (sectionTitleHeight > 26)
            {
                sectionTitleHeight--;
            }
            if (basicRowHeight > 22)
            {
                basicRowHeight--;
            }
            if (summaryRowHeight > 20)
            {
                summaryRowHeight--;
            }
            if (infoCardGap > 6)
            {
                infoCardGap--;
            }
        }

        // Heights must be applied before the cards are sized, because each card height below is
        // the sum of its visible children's current heights.
        ApplyLayoutHeights(cardPadding, sectionTitleHeight, basicRowHeight, summaryRowHeight);

        DBP_DeviceInfo.Width = Width - 20;
        DBP_DeviceInfo.Left = (Width - DBP_DeviceInfo.Width) / 2;
        DBP_DeviceInfo.Top = infoStartY;
        // The padding is counted twice, top and bottom, through Padding.Vertical, which matches
        // the padding * 2 term in GetTotalInfoHeight.
        DBP_DeviceInfo.Height = DBP_DeviceInfo.Padding.Vertical + GetVisibleControlsHeight(DBP_DeviceInfo);
        DBP_SummaryInfo.Width = Width - 20;
        DBP_SummaryInfo.Left = (Width - DBP_SummaryInfo.Width) / 2;
        DBP_SummaryInfo.Height = DBP_SummaryInfo.Padding.Vertical + GetVisibleControlsHeight(DBP_SummaryInfo);
        // The summary card is placed last because its top depends on the final bottom edge of the
        // detail card.
        DBP_SummaryInfo.Location = new System.Drawing.Point(DBP_SummaryInfo.Left, DBP_DeviceInfo.Bottom + infoCardGap);
    }

    /// <summary>
    /// Estimates the height of both cards before layout: the detail card holds its rows plus one
    /// row for the version, and the summary card with the gap is added only while it is visible.
    /// </summary>
    private int GetTotalInfoHeight(int padding, int sectionHeight, int basicRowHeight, int summaryRowHeight, int cardGap)
    {
        int result = padding * 2 + sectionHeight + (basicInfoLabelList.Count + 1) * basicRowHeight;
        if (!DBP_SummaryInfo.Visible)
        {
            return result;
        }

        int summaryHeight = padding * 2 + sectionHeight + summaryInfoLabelList.Count * summaryRowHeight;
        return result + cardGap + summaryHeight;
    }

    /// <summary>
    /// Pushes the shrunk sizes onto the labels; only heights change, since the widths come from top
    /// docking.
    /// </summary>
    private void ApplyLayoutHeights(int cardPadding, int sectionTitleHeight, int basicRowHeight, int summaryRowHeight)
    {
        DBP_DeviceInfo.Padding = new System.Windows.Forms.Padding(cardPadding);
        DBP_SummaryInfo.Padding = new System.Windows.Forms.Padding(cardPadding);

        LBL_Information.Size = new System.Drawing.Size(LBL_Information.Width, sectionTitleHeight);
        LBL_Version.Size = new System.Drawing.Size(LBL_Version.Width, basicRowHeight);
        foreach (SplitToneNamedLabel label in basicInfoLabelList.Keys)
        {
            label.Size = new System.Drawing.Size(label.Width, basicRowHeight);
        }

        foreach (SplitToneNamedLabel label in summaryInfoLabelList.Keys)
        {
            label.Size = new System.Drawing.Size(label.Width, summaryRowHeight);
        }

        // The summary header is looked up by the name InitializeSummary gave it, because no field
        // holds it.
        System.Windows.Forms.Control sectionHeader = DBP_SummaryInfo.Controls["LBL_SummaryInformation"];
        if (sectionHeader != null)
        {
            sectionHeader.Size = new System.Drawing.Size(sectionHeader.Width, sectionTitleHeight);
        }
    }

    /// <summary>
    /// Adds the heights of the visible direct children only; hidden rows take no space in a card.
    /// </summary>
    private int GetVisibleControlsHeight(System.Windows.Forms.Control container)
    {
        return (from control in container.Controls.Cast<System.Windows.Forms.Control>()
                where control.Visible
                select control).Sum((System.Windows.Forms.Control control) => control.Height);
    }

    /// <summary>
    /// Rebuilds every visible text for the current language, including the banner, which shows the
    /// generic device text unless a device type is selected, and "login / device" when a login ID
    /// is set. Detail rows with a null ID get empty content.
    /// </summary>
    internal void SetLanguage()
    {
        if (!SubPanelMenu.P_bSelectedDeviceType)
        {
            PICLBL_UserOrDeviceID.P_Name = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_J010_DEVICE);
        }
        else if (!string.IsNullOrEmpty(AlcoMainForm.s_curSelectedProductName))
        {
            string displayDevice = GetDisplayDeviceName(AlcoMainForm.s_curSelectedProductName);
            if (!string.IsNullOrEmpty(AlcoMainForm.s_curLoginID))
            {
                PICLBL_UserOrDeviceID.P_Name = AlcoMainForm.s_curLoginID + " / " + displayDevice;
            }
            else
            {
                PICLBL_UserOrDeviceID.P_Name = displayDevice;
            }
        }
        LBL_Information.SetContent(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_J020_INFORMATION));
        LBL_Version.SetTitle(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_J040_PC_SOFTWARE_VERSION));
        foreach (var item in basicInfoLabelList)
        {
            SplitToneNamedLabel key = item.Key;
            if (item.Value != null)
            {
                key.SetTitle(_DEF_LANG.GET_TEXT(item.Value));
                // The calibration row adds the date format to its title and formats the stored
                // date with the English culture, so month names do not follow the UI language.
                if (key.Name.Equals("LBL_" + _DEF_LANG.ID_J090_CALIBRATION_DATE[0]))
                {
                    key.SetTitle(_DEF_LANG.GET_TEXT(item.Value) + " (" + _DEF_VERSION.F_GetLangFormat_DATE() + ")");
                    if (calibrationDate.Equals(System.DateTime.MinValue))
                    {
                        key.SetContent("");
                    }
                    else
                    {
                        key.SetContent(calibrationDate.ToString(_DEF_VERSION.F_GetLangFormat_DATE(), _DEF_LANG.CULTURE_EN));
                    }
                }
                else if (key.Name.Equals("LBL_" + _DEF_LANG.ID_J100_TOTAL_NUMBER_OF_TEST_PERFORMED[0]) && SerialState.s_Te_AD_Device_Info2_t.Total_Num_Test_Mouthpiece > 0)
                {
                    string sText1 = SerialState.s_Te_AD_Device_Info2_t.Total_Num_Test_Mouthpiece.ToString();
                    string sText2 = SerialState.s_Te_AD_Device_Info2_t.Total_Num_Test_Funnel.ToString();
                    string mouthpieceLabel = LanguageFile.s_currentLanguageCode == "pl" ? "UST" : "M.P.";
                    string funnelLabel = LanguageFile.s_currentLanguageCode == "pl" ? "LEJ" : "FUNNEL";
                    key.SetContent(mouthpieceLabel + " (" + sText1 + "), " + funnelLabel + " (" + sText2 + ")");
                }
            }
            else
            {
                key.SetContent("");
            }
        }

        foreach (var item in summaryInfoLabelList)
        {
            SplitToneNamedLabel key = item.Key;
            if (item.Value != null)
            {
                key.SetTitle(_DEF_LANG.GET_TEXT(item.Value));
            }
            else
            {
                key.SetContent("");
            }
        }

        foreach (System.Windows.Forms.Control control in DBP_SummaryInfo.Controls)
        {
            if (control is M11_NamedLabel_Sky && control.Name == "LBL_SummaryInformation")
            {
                ((M11_NamedLabel_Sky)control).SetContent(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U435_RESULT_SUMMARY));
                break;
            }
        }
    }

    /// <summary>
    /// Assigns the keys of p_infos in enumeration order to the null-valued placeholders, walked in
    /// reverse so the topmost placeholder gets the first key; it stops when the keys run out, and
    /// extra keys are ignored. Reverse buffers the entries first, so writing into
    /// basicInfoLabelList inside the loop does not break the walk.
    /// </summary>
    internal void InitializeBasicInfoLabelTitles(Dictionary<string[], object> p_infos)
    {
        int i = 0;
        foreach (var item in basicInfoLabelList.Reverse())
        {
            if (item.Value == null)
            {
                if (i >= p_infos.Count)
                {
                    break;
                }
                SplitToneNamedLabel key = item.Key;
                string[] array = p_infos.ElementAt(i).Key;
                // The label name set here is how SetDeviceInformation and SetLanguage find this
                // row later.
                key.Name = "LBL_" + array[0];
                key.SetTitle(_DEF_LANG.GET_TEXT(array));
                basicInfoLabelList[key] = array;
                i++;
            }
        }
    }

    /// <summary>
    /// An empty name clears the device-type flag and shows the generic device text. Otherwise the
    /// flag is set, and a "user / product" name has only its second part mapped: "a / b / c"
    /// becomes "a / " + GetDisplayDeviceName("b"), so any later parts are dropped.
    /// </summary>
    internal void SetUserIdOrDeviceName(string p_name = "")
    {
        if (p_name == "")
        {
            SubPanelMenu.P_bSelectedDeviceType = false;
            PICLBL_UserOrDeviceID.P_Name = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_J010_DEVICE);
            return;
        }

        SubPanelMenu.P_bSelectedDeviceType = true;
        string displayName = p_name;
        if (p_name.Contains(" / "))
        {
            string[] parts = p_name.Split(new string[] { " / " }, StringSplitOptions.None);
            if (parts.Length > 1)
            {
                displayName = parts[0] + " / " + GetDisplayDeviceName(parts[1]);
            }
        }
        else
        {
            displayName = GetDisplayDeviceName(p_name);
        }

        PICLBL_UserOrDeviceID.P_Name = displayName;
    }

    /// <summary>
    /// Empties row contents and the stored date but keeps titles, names and IDs, so the same rows
    /// can be filled again; the summary card is hidden.
    /// </summary>
    internal void ClearDeviceInfomation()
    {
        for (int i = 0; i < basicInfoLabelList.Count; i++)
        {
            basicInfoLabelList.Keys.ToList()[i].SetContent("");
        }
        calibrationDate = System.DateTime.MinValue;
        DBP_SummaryInfo.Visible = false;
    }

    /// <summary>
    /// Returns every detail row to an unnamed, untitled placeholder with a null ID, so
    /// InitializeBasicInfoLabelTitles can assign titles again, and resets the banner through
    /// SetUserIdOrDeviceName("").
    /// </summary>
    internal void ClearAll()
    {
        for (int i = 0; i < basicInfoLabelList.Count; i++)
        {
            SplitToneNamedLabel key = basicInfoLabelList.Keys.ToList()[i];
            key.Name = "";
            key.SetContent("");
            key.SetTitle("");
            basicInfoLabelList[key] = null;
        }
        calibrationDate = System.DateTime.MinValue;
        DBP_SummaryInfo.Visible = false;
        SetUserIdOrDeviceName("");
    }

    /// <summary>
    /// Nothing is stored while the panel is hidden, not even the calibration date. Calls from other
    /// threads are marshalled to the UI thread through Invoke. The row is found by its name "LBL_"
    /// + p_infoName.
    /// </summary>
    internal void SetDeviceInformation(string p_infoName, object p_infoData)
    {
        if (!Visible)
        {
            return;
        }

        if (InvokeRequired)
        {
            Invoke(new SetDeviceInformationCallback(SetDeviceInformation), p_infoName, p_infoData);
            return;
        }

        foreach (var item in basicInfoLabelList)
        {
            if (!item.Key.Name.Equals("LBL_" + p_infoName))
            {
                continue;
            }

            if (p_infoName.Equals(_DEF_LANG.ID_J090_CALIBRATION_DATE[0]))
            {
                item.Key.SetTitle(_DEF_LANG.GET_TEXT(item.Value) + " (" + _DEF_VERSION.F_GetLangFormat_DATE() + ")");
                // The calibration-date entry must carry a DateTime and every other entry a string,
                // because these casts fail on any other type.
                calibrationDate = (System.DateTime)p_infoData;
                item.Key.SetContent(calibrationDate.ToString(_DEF_VERSION.F_GetLangFormat_DATE(), _DEF_LANG.CULTURE_EN));
            }
            else
            {
                item.Key.SetContent((string)p_infoData);
            }
        }
    }

    /// <summary>
    /// Returns a new dictionary holding the same label objects and ID arrays, typed as the base
    /// label class.
    /// </summary>
    public Dictionary<M11_NamedLabel_Sky, string[]> GetSummaryLabelList()
    {
        return summaryInfoLabelList.ToDictionary<KeyValuePair<SplitToneNamedLabel, string[]>, M11_NamedLabel_Sky, string[]>((KeyValuePair<SplitToneNamedLabel, string[]> item) => item.Key, (KeyValuePair<SplitToneNamedLabel, string[]> item) => item.Value);
    }

    /// <summary>
    /// Layout runs again at once only after a handle exists; before that, the next SizeChanged
    /// places the card.
    /// </summary>
    public void EnableSummary(bool p_enable)
    {
        DBP_SummaryInfo.Visible = p_enable;
        if (IsHandleCreated)
        {
            DeviceInfoPanel_SizeChanged(this, System.EventArgs.Empty);
            DBP_SummaryInfo.Invalidate();
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    }

    /// <summary>
    /// Lets SetDeviceInformation call itself again on the UI thread.
    /// </summary>
    internal delegate void SetDeviceInformationCallback(string p_infoName, object p_infoData);
}
