using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using FenvoniaCommon;
using FenvoniaCommon.BaseControls;
using FenvoniaCommon.BaseForms;
using FenvoniaCommon.Utils;

namespace ZenvoTix.Panels
{
    public partial class PanelTestLog : UserControl
    {
        private const int N_ALARM_LIMIT_ALWAYS_1FF = 0x1FF;
        private const int GRID_RADIUS = 10;
        private const int SELECT_COL_FIXED_WIDTH = 48;
        private const int VK_DOWN = 0x28;
        private const int WM_SYSKEYDOWN = 0x104;
        private const string hiddenColumnAlarmLimit = "HIDDEN_ALARM_LIMIT";
        private const string hiddenColumnDensity = "HIDDEN_DENSITY";
        private const string hiddenColumnDensityType = "HIDDEN_DENSITY_TYPE";

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        private IContainer components = null;
        private DataGridView DGV_TestLog;
        private DoubleBufferPanel DBP_Filter;
        private Q10_Card_Panel card_DateRange, card_TestTypes;
        private A15_Button_Toolbar BTN_ApplyFilter, BTN_ClearFilter;
        private D30_Check_Filter CB_TestDate, CB_TestTypeMP, CB_TestTypeFunnel, CB_TestModeNormal, CB_TestModePassive, CB_TestResultPass, CB_TestResultFail, CB_TestResultError;
        private D20_Check_SkyText_B CB_Test_MA_ON, CB_TimeAM, CB_TimePM;
        private A14_Button_DarkB BTNDark_FilterToday, BTNDark_FilterWeek, BTNDark_FilterMonth, btnDark_DebugEvent;
        private A12_Button_Sky BTNSky_ReadLog, BTNSky_DelLog;
        private K10_LabelWhite lbl_Count;
        private ComboBox CB_Unit, CB_BBR;
        private Label LBL_Unit, LBL_BBR, LBL_Line1, LBL_Line2, LBL_Line3, LBL_Line4, label2, label4;
        private DateTimePicker DTP_DateBegin, DTP_DateEnd;

        private A15_Button_Toolbar m_btnScanLog, m_btnExportList, m_btnExportTest, m_btnPrint;
        private Panel m_dateBoxBegin, m_dateBoxEnd;
        private Rectangle m_borderRect;
        private int m_testTypesDividerY = 75;

        internal BaseProgressForm m_progress;
        private BaseScanLogForm formBaseScanLog;
        private string m_saveFileName = string.Empty;
        private readonly Dictionary<ushort, DataGridViewRow> m_dicFullTestLogs = new Dictionary<ushort, DataGridViewRow>();
        private readonly Dictionary<ushort, AF50AD_TestLog> m_dicAF50ADTestLogs = new Dictionary<ushort, AF50AD_TestLog>();
        private readonly string[] SA_TEST_RESULT_TXT_50AD = new string[2];

        private readonly BackgroundWorker m_bgwScanWorker = new BackgroundWorker();
        private readonly BackgroundWorker m_bgwFilterWorker = new BackgroundWorker();
        private readonly BackgroundWorker m_bgwExportWorker = new BackgroundWorker();
        private readonly BackgroundWorker m_bgwDeleteWorker = new BackgroundWorker();
        private readonly BackgroundWorker debugWorker = new BackgroundWorker();
        private bool m_bDebugRunning;

        private F_Add_TestRow_CB m_F_Add_TestRow_CB;
        private F_FilterAddRow_CB m_F_FilterAddRow_CB;
        private CB_ADD_DEBUG_ARRAY m_CB_ADD_DEBUG_ARRAY;
        private readonly object[] m_F_Add_TestRow_Params = new object[1];
        private readonly object[] m_F_FilterAddRow_Params = new object[1];
        private readonly object[] m_fADD_DEBUG_ARRAY_Params = new object[1];

        private bool isCheckboxChanging;
        private bool m_isExtraVisibility;
        private bool m_selectAllChecked;
        private bool m_pendingScrollRepaint;
        private int m_hoveredRowIndex = -1;
        private bool m_skipNextSelectCellClick;
        private int m_skipNextSelectCellClickRow = -1;
        private int m_skipNextSelectCellClickColumn = -1;

        private int totalNumTestLogs;
        private int numPasses, numFailures, numErrors, numNormal, numPassive, numMouthpiece, numFunnel;
        private DateTime minTestDate = DateTime.MaxValue;
        private DateTime maxTestDate = DateTime.MinValue;

        public PanelTestLog()
        {
            InitializeComponent();
            s_instance = this;
            InitializeFilterCardLayout();

            m_btnPrint = CreateBottomButton(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U035_PRINT));
            m_btnPrint.MouseClick += BTNSky_Print_MouseClick;
            Controls.Add(m_btnPrint);
            SizeChanged += LayoutPrintButton;

            foreach (BackgroundWorker bgw in new[] { m_bgwScanWorker, m_bgwFilterWorker, m_bgwExportWorker, m_bgwDeleteWorker, debugWorker })
                bgw.WorkerSupportsCancellation = true;
            m_bgwScanWorker.DoWork += ScanWorker_DoWork;
            m_bgwFilterWorker.DoWork += FilterWorker_DoWork;
            m_bgwExportWorker.DoWork += ExportWorker_DoWork;
            m_bgwDeleteWorker.DoWork += DeleteWorker_DoWork;
            debugWorker.DoWork += DebugWorker_DoWork;
            m_F_Add_TestRow_CB = F_Add_TestRow;
            m_F_FilterAddRow_CB = AddTestRowFilter;
            m_CB_ADD_DEBUG_ARRAY = F_ADD_DEBUG_ARRAY;

            DGV_TestLog.GridColor = CLR_GRID_BORDER;
            DGV_TestLog.CellPainting += DGV_TestLog_CellPainting;
            DGV_TestLog.RowPostPaint += DGV_TestLog_RowPostPaint;
            DGV_TestLog.MouseMove += DGV_TestLog_MouseMove;
            DGV_TestLog.MouseLeave += DGV_TestLog_MouseLeave;
            DGV_TestLog.Scroll += DGV_TestLog_Scroll;
            DGV_TestLog.ColumnHeaderMouseClick += DGV_TestLog_ColumnHeaderMouseClick;
            DGV_TestLog.CellClick += DGV_TestLog_CellClick;
            DGV_TestLog.CellMouseDown += DGV_TestLog_CellMouseDown;
            DGV_TestLog.SelectionChanged += DGV_TestLog_SelectionChanged;
            DGV_TestLog.SortCompare += DGV_TestLog_SortCompare;
            DGV_TestLog.Sorted += DGV_TestLog_Sorted;
            DGV_TestLog.CurrentCellDirtyStateChanged += DGV_TestLog_CurrentCellDirtyStateChanged;
            Paint += PanelTestLog_Paint;
            DBP_Filter.Paint += DBP_Filter_Paint;

            CB_TestTypeMP.F_AddEventCheckedChanged(CB_TestTypeMP_CheckedChanged);
            CB_TestTypeFunnel.F_AddEventCheckedChanged(CB_TestTypeFunnel_CheckedChanged);
            CB_TestModeNormal.F_AddEventCheckedChanged(CB_TestModeCommon_CheckedChanged);
            CB_TestModePassive.F_AddEventCheckedChanged(CB_TestModeCommon_CheckedChanged);
            CB_TestResultPass.F_AddEventCheckedChanged(CB_TestResultCommon_CheckedChanged);
            CB_TestResultFail.F_AddEventCheckedChanged(CB_TestResultCommon_CheckedChanged);
            CB_TestResultError.F_AddEventCheckedChanged(CB_TestResultCommon_CheckedChanged);
            CB_TimeAM.F_AddEventCheckedChanged(CB_TimeCommon_CheckedChanged);
            CB_TimePM.F_AddEventCheckedChanged(CB_TimeCommon_CheckedChanged);
            CB_TestDate.F_AddEventCheckedChanged(CB_TestDate_CheckedChanged);
            DTP_DateBegin.ValueChanged += DTP_DateBegin_ValueChanged;
            DTP_DateEnd.ValueChanged += DTP_DateEnd_ValueChanged;
            BTNDark_FilterToday.MouseClick += BTNDark_FilterToday_MouseClick;
            BTNDark_FilterWeek.MouseClick += BTNDark_FilterWeek_MouseClick;
            BTNDark_FilterMonth.MouseClick += BTNDark_FilterMonth_MouseClick;

            // As in the event-log panel, the debug button is only shown in debug builds.
            btnDark_DebugEvent.F_SetText("TEST");
            btnDark_DebugEvent.Visible = _DEF_VERSION.DEBUG_PACKET_POPUP_ON;
        }

        void BTNDark_FilterMonth_MouseClick(object sender, MouseEventArgs e)
        {
            if (isCheckboxChanging) return;

            DTP_DateEnd.Value = DateTime.Today;
            DTP_DateBegin.Value = DateTime.Today.AddMonths(-1);
            isCheckboxChanging = true;
            CB_TestDate.P_Checked = true;
            isCheckboxChanging = false;
        }

        private void BTNSky_Print_MouseClick(object sender, MouseEventArgs e)
        {
            ExecuteBlePrint();
        }

        /// <summary>
        /// Mono sorts grid rows by their text and never raises SortCompare, so there the rows are
        /// put again in the order DGV_TestLog_SortCompare gives, whenever it handles the column.
        /// </summary>
        private void DGV_TestLog_Sorted(object sender, EventArgs e)
        {
            DataGridViewColumn col = DGV_TestLog.SortedColumn;
            if (Type.GetType("Mono.Runtime") == null || col == null) return;
            int dir = DGV_TestLog.SortOrder == SortOrder.Descending ? -1 : 1;
            bool handled = false;
            List<DataGridViewRow> rows = DGV_TestLog.Rows.Cast<DataGridViewRow>().ToList();
            rows.Sort((r1, r2) =>
            {
                var args = new DataGridViewSortCompareEventArgs(col, r1.Cells[col.Index].Value, r2.Cells[col.Index].Value, r1.Index, r2.Index);
                DGV_TestLog_SortCompare(DGV_TestLog, args);
                handled |= args.Handled;
                return args.Handled ? args.SortResult * dir : r1.Index - r2.Index;
            });
            if (!handled) return;
            DGV_TestLog.Rows.Clear();
            DGV_TestLog.Rows.AddRange(rows.ToArray());
        }

        /// <summary>
        /// Runs after OnSizeChanged and centres the print button with the other three bottom
        /// buttons in one row, narrowing them all when the panel is too small for four.
        /// </summary>
        private void LayoutPrintButton(object sender, EventArgs e)
        {
            if (m_btnScanLog == null || !Visible || Width <= 480) return;
            const int gap = 20;
            int panelW = m_borderRect.Width - 24;
            int w = Math.Min(m_btnScanLog.Width, (panelW - gap * 3) / 4);
            int x = m_borderRect.Left + 12 + (panelW - (w * 4 + gap * 3)) / 2;
            foreach (A15_Button_Toolbar btn in new[] { m_btnScanLog, m_btnExportList, m_btnExportTest, m_btnPrint })
            {
                btn.Bounds = new Rectangle(x, m_btnScanLog.Top, w, m_btnScanLog.Height);
                x += w + gap;
            }
        }

        /// <summary>
        /// Rebuilds the grid columns for a device: the Select check-box column first, then one
        /// column per language ID (named by its first element), then the hidden raw-value columns.
        /// </summary>
        internal void InitializeDataGridViewHeaders(List<string[]> p_testLogTypes)
        {
            DGV_TestLog.Rows.Clear();
            DGV_TestLog.Columns.Clear();
            m_dicFullTestLogs.Clear();
            m_dicAF50ADTestLogs.Clear();

            DGV_TestLog.Columns.Add(new DataGridViewCheckBoxColumn
            {
                Name = _DEF_LANG.ID_U409_SELECT[0],
                HeaderText = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U409_SELECT),
                AutoSizeMode = DataGridViewAutoSizeColumnMode.None,
                Width = SELECT_COL_FIXED_WIDTH
            });
            foreach (string[] id in p_testLogTypes)
            {
                DGV_TestLog.Columns.Add(id[0], _DEF_LANG.GET_TEXT(id));
            }
            foreach (string name in new[] { hiddenColumnAlarmLimit, hiddenColumnDensity, hiddenColumnDensityType })
            {
                DGV_TestLog.Columns.Add(name, name);
                DGV_TestLog.Columns[name].Visible = false;
            }
            SetLanguage();
            RecalculateColumnFillWeights();
        }

        /// <summary>
        /// The test-type filter and its summary line exist only for devices that log the test
        /// type (the BLE models).
        /// </summary>
        internal void SetExtraCheckboxVisibility(bool p_visible)
        {
            m_isExtraVisibility = p_visible;
            CB_TestTypeMP.Visible = CB_TestTypeFunnel.Visible = p_visible;
        }

        /// <summary>
        /// Shares the grid width among the visible columns in proportion to their header text,
        /// keeping the Select column at its fixed width.
        /// </summary>
        private void RecalculateColumnFillWeights()
        {
            Font font = DGV_TestLog.ColumnHeadersDefaultCellStyle.Font ?? DGV_TestLog.Font;
            foreach (DataGridViewColumn col in DGV_TestLog.Columns)
            {
                if (!col.Visible || col.AutoSizeMode == DataGridViewAutoSizeColumnMode.None) continue;
                col.FillWeight = Math.Max(40, TextRenderer.MeasureText(col.HeaderText ?? string.Empty, font).Width);
            }
        }

        private void ClearSummaryVariables()
        {
            numPasses = numFailures = numErrors = 0;
            numNormal = numPassive = numMouthpiece = numFunnel = 0;
            minTestDate = DateTime.MaxValue;
            maxTestDate = DateTime.MinValue;
        }
    }
}
