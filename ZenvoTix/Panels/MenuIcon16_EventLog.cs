/*
 * Shows a device's event log in a grid and runs the read, delete, filter, export and debug-fill
 * jobs for it. Each job starts from a click handler on its own BackgroundWorker, and
 * F_EnableReadLogButton locks the buttons, menu icons and grid while a job runs and unlocks them
 * after. The read worker resets the shared SerialState counters, buffers and text log file, then
 * sends the read request. F_Add_EventRow adds one row and moves itself onto the UI thread when
 * needed. Filtering copies all rows into m_allRowsBackup once, then re-adds the rows whose hidden
 * event-code text is in the checked list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using FenvoniaCommon;
using FenvoniaCommon.BaseControls;
using FenvoniaCommon.BaseForms;
using FenvoniaCommon.FileHelpers;
using FenvoniaCommon.Utils;
using Image = System.Drawing.Image;

namespace ZenvoTix.Panels;

public class MenuIcon16_EventLog : UserControl
{
	/// <summary>
	/// These delegate types match methods that call themselves again through Control.Invoke when
	/// they are reached from a worker thread.
	/// </summary>
	private delegate void F_ADD_DEBUG_ARRAY_CB(ST_EVENT_LOG_VALUE[] _infoArr, int _count);

	private delegate void F_Add_EventRow_CB(DateTime _date, byte _eventCode, string _eventDiscript, float _latitude, float _longitude, Bitmap _image);

	private delegate void F_EnableReadLogButton_CB(bool _enabled);

	private delegate void F_FilterAddRow_CB(DataGridViewRow _row);

	private delegate void F_FilterCopyAll_CB();

	private delegate void F_SET_TEST_ENABLE_CB(bool _enabled);

	private delegate void F_SET_TEST_STOP_CB(bool _debugON);

	/// <summary>
	/// Set in the constructor, so it points at the most recently built instance.
	/// </summary>
	internal static MenuIcon16_EventLog s_self;

	/// <summary>
	/// Rebuilt by the read worker: a leading newline, the PC and firmware version lines, a blank
	/// line, then the five diagnosis flags, each ending in a newline.
	/// </summary>
	internal static string s_str_Save_Log = string.Empty;

	/// <summary>
	/// Row whose image pBox_Zoom is showing; -1 before the first hover. It lets the hover handler
	/// skip moving the box again while the pointer stays on the same image.
	/// </summary>
	private int m_nZoomedRowIdx = -1;

	/// <summary>
	/// Captured by F_FilterEvent so the filter worker can read cells of backed-up rows by index
	/// rather than by column name.
	/// </summary>
	private int m_nEventCodeColumnIdx = -1;

	/// <summary>
	/// When true, the filter worker restores every backed-up row instead of matching event codes.
	/// </summary>
	private bool m_bSelectedAll;

	/// <summary>
	/// Snapshot of every row, taken by the first filter after the grid is filled. Later filters
	/// work from this copy, so rows hidden by one filter can come back with another.
	/// F_ClaerEventLog drops it.
	/// </summary>
	private DataGridViewRow[] m_allRowsBackup;

	private F_FilterAddRow_CB m_F_FilterAddRow_CB;

	private F_Add_EventRow_CB m_F_Add_EventRow_CB;

	/// <summary>
	/// The click handlers check IsBusy on these workers, so clicking again while a job is running
	/// starts nothing.
	/// </summary>
	private BackgroundWorker m_bgwReadLog = new BackgroundWorker();

	private BackgroundWorker m_bgwDeleteLog = new BackgroundWorker();

	private BackgroundWorker m_bgwFilter = new BackgroundWorker();

	private BackgroundWorker m_bgwExcelSave = new BackgroundWorker();

	/// <summary>
	/// A row is kept only if its code text equals an entry here, so entries must use the grid's
	/// form: "0x" and two upper-case hex digits.
	/// </summary>
	private List<string> m_checkedList = new List<string>();

	/// <summary>
	/// Selection captured when a left press lands on the map cell of a row that is already
	/// selected. SelectionChanged selects these rows again, so the click that opens the map keeps a
	/// multi-row selection.
	/// </summary>
	private DataGridViewSelectedRowCollection m_selectedRows;

	/// <summary>
	/// Set while SelectionChanged is selecting rows itself, because each Selected assignment raises
	/// the event again.
	/// </summary>
	private bool m_bHoldChangeEvent;

	/// <summary>
	/// Base latitude and longitude for the made-up coordinates that F_Add_EventRow uses when
	/// DEBUG_COORDINATE_ON is set.
	/// </summary>
	private readonly float[] TEST_MARK = new float[2] { 37.521404f, 126.70738f };

	private readonly float TEST_ADD_VALUE = 0.5f;

	/// <summary>
	/// Grid steps for those made-up points: m_testAddY adds 0.5 to the longitude up to 9 times,
	/// then resets to 0, and m_testAddX takes 0.5 off the latitude.
	/// </summary>
	private byte m_testAddX;

	private byte m_testAddY;

	private readonly bool _ADD_IMAGE_FAKE_DATA;

	/// <summary>
	/// True while the debug fill runs. F_SET_DEBUG_STOP sets it, and F_Add_EventRow checks it to
	/// leave out the made-up coordinates.
	/// </summary>
	private bool m_bDebugRunning;

	private BackgroundWorker m_bgwDEBUG = new BackgroundWorker();

	private F_ADD_DEBUG_ARRAY_CB m_F_ADD_TEST_ARRAY_CB;

	/// <summary>
	/// Reused argument array for Invoke. Invoke waits until the UI call returns, so the calling
	/// thread refills it only after the previous row has been added.
	/// </summary>
	private object[] m_F_Add_EventRow_Params = new object[6];

	/// <summary>
	/// Path chosen in the save dialog, read later by the export worker.
	/// </summary>
	private string m_saveFileName = string.Empty;

	/// <summary>
	/// Progress form used only for exports of more than 2000 rows. It is also handed to
	/// ExcelFile.s_progress.
	/// </summary>
	private BaseProgressForm m_progress;

	private object[] m_F_FilterAddRow_Params = new object[1];

	private object[] m_F_ADD_DEBUG_ARRAY_Params = new object[2];

	private IContainer components;

	private DataGridView M_dgv_logEvent;

	private PictureBox pBox_Zoom;

	private A12_Button_Sky btnSky_ReadLog;

	private A12_Button_Sky btnSky_Download;

	private A12_Button_Sky btnSky_DelLog;

	private A13_Button_DarkA btnDark_Filter;

	private SubLog_FilterEvent M_subFilter;

	private A14_Button_DarkB btnDark_DebugEvent;

	private K10_LabelWhite lbl_Count;

	public MenuIcon16_EventLog()
	{
		// The designer controls must exist before UIChange adds columns and before M_subFilter is
		// given its back reference.
		InitializeComponent();
		s_self = this;
		UIChange();
		// Gives the filter sub-panel a reference back to this panel.
		M_subFilter.m_parent = this;
		BackgroundWorker bgwExcelSave = m_bgwExcelSave;
		BackgroundWorker bgwFilter = m_bgwFilter;
		bool workerSupportsCancellation;
		// The chained assignment turns on cancellation support for the read, delete, filter and
		// export workers alike.
		m_bgwDeleteLog.WorkerSupportsCancellation = (workerSupportsCancellation = m_bgwReadLog.WorkerSupportsCancellation = true);
		bgwFilter.WorkerSupportsCancellation = workerSupportsCancellation;
		bgwExcelSave.WorkerSupportsCancellation = workerSupportsCancellation;
		m_bgwReadLog.DoWork += M_bgwReadLog_DoWork;
		m_bgwDeleteLog.DoWork += M_bgwDeleteLog_DoWork;
		m_bgwFilter.DoWork += M_bgwFilter_DoWork;
		m_bgwExcelSave.DoWork += M_bgwExcelSave_DoWork;
		// Each callback delegate is created once here and reused for every cross-thread Invoke.
		m_F_FilterAddRow_CB = F_FilterAddRow;
		m_F_Add_EventRow_CB = F_Add_EventRow;
		m_bgwDEBUG.WorkerSupportsCancellation = true;
		m_bgwDEBUG.DoWork += M_bgwDEBUG_DoWork;
		m_F_ADD_TEST_ARRAY_CB = F_ADD_TEST_ARRAY;
	}

	private void UIChange()
	{
		pBox_Zoom.Size = _DEF_SIZE.SIZE_ZOOM_BOX;
		M_subFilter.BackColor = _DEF_COLOR.MAIN_FORM_BORDER;
		// The columns are not added yet at this point, so the Contains checks in
		// F_ChangeLanguage_EventLog skip every header on this first call. Only the button texts
		// and the filter panel are set.
		F_ChangeLanguage_EventLog();
		_SET_UI.F_SET_GRIDVIEW_UI(M_dgv_logEvent);
		pBox_Zoom.BringToFront();
		// Columns are named by the first element of each language ID array, so lookups by name
		// work whatever language the header shows.
		M_dgv_logEvent.Columns.Add(_DEF_LANG.ID_U320_EVENT_DATE[0], _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U320_EVENT_DATE));
		M_dgv_logEvent.Columns.Add(_DEF_LANG.ID_U332_EVENT_CODE[0], _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U332_EVENT_CODE));
		M_dgv_logEvent.Columns.Add(_DEF_LANG.ID_U330_TYPE_EVENT[0], _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U330_TYPE_EVENT));
		M_dgv_logEvent.Columns.Add(_DEF_LANG.ID_U340_COORDINATE[0], _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U340_COORDINATE));
		M_dgv_logEvent.Columns.Add(new DataGridViewImageColumn
		{
			Name = _DEF_LANG.ID_U350_IMAGE[0],
			HeaderText = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U350_IMAGE)
		});
		M_dgv_logEvent.Columns.Add(new DataGridViewImageColumn
		{
			Name = _DEF_LANG.ID_U360_MAP[0],
			HeaderText = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U360_MAP)
		});
		// Fill weights divide the width among the visible columns. The type column keeps the
		// default weight of 100.
		M_dgv_logEvent.Columns[_DEF_LANG.ID_U320_EVENT_DATE[0]].FillWeight = 37f;
		M_dgv_logEvent.Columns[_DEF_LANG.ID_U340_COORDINATE[0]].FillWeight = 37f;
		M_dgv_logEvent.Columns[_DEF_LANG.ID_U350_IMAGE[0]].FillWeight = 34f;
		M_dgv_logEvent.Columns[_DEF_LANG.ID_U360_MAP[0]].FillWeight = 20.3f;
		// The event code column is hidden but still holds the code text that filtering matches on.
		M_dgv_logEvent.Columns[_DEF_LANG.ID_U332_EVENT_CODE[0]].Visible = false;
		// Dates show a two-digit month, day and year, then 12-hour time with an AM/PM marker,
		// using the English culture whatever the system locale is.
		M_dgv_logEvent.Columns[_DEF_LANG.ID_U320_EVENT_DATE[0]].DefaultCellStyle.Format = "MM/dd/yy hh:mmtt";
		M_dgv_logEvent.Columns[_DEF_LANG.ID_U320_EVENT_DATE[0]].DefaultCellStyle.FormatProvider = _DEF_LANG.CULTURE_EN;
		((DataGridViewImageColumn)M_dgv_logEvent.Columns[_DEF_LANG.ID_U350_IMAGE[0]]).ImageLayout = DataGridViewImageCellLayout.Zoom;
		((DataGridViewImageColumn)M_dgv_logEvent.Columns[_DEF_LANG.ID_U360_MAP[0]]).ImageLayout = DataGridViewImageCellLayout.Zoom;
		((DataGridViewImageColumn)M_dgv_logEvent.Columns[_DEF_LANG.ID_U350_IMAGE[0]]).DefaultCellStyle.NullValue = null;
		((DataGridViewImageColumn)M_dgv_logEvent.Columns[_DEF_LANG.ID_U360_MAP[0]]).DefaultCellStyle.NullValue = null;
		// The mouse-down and selection-changed handlers work as a pair to keep a multi-row
		// selection when a map cell is clicked.
		M_dgv_logEvent.CellMouseDown += M_dgv_logEvent_CellMouseDown;
		M_dgv_logEvent.SelectionChanged += M_dgv_logEvent_SelectionChanged;
		btnDark_DebugEvent.F_SetTypeD();
		btnDark_DebugEvent.m_bTextImageUpside = false;
		btnDark_DebugEvent.F_SetText("TEST");
		btnDark_DebugEvent.F_SetFont(_DEF_FONT.S09_BASE);
		// The debug button is shown only when debug packet popups are on.
		if (!_DEF_VERSION.DEBUG_PACKET_POPUP_ON)
		{
			btnDark_DebugEvent.Visible = false;
		}
	}

	/// <summary>
	/// Re-applies the localized texts. Each column is looked up by name first, so a missing column
	/// is skipped rather than throwing.
	/// </summary>
	internal void F_ChangeLanguage_EventLog()
	{
		btnSky_ReadLog.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U010_READ_LOG));
		btnDark_Filter.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U040_FILTER));
		btnSky_DelLog.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U020_DELETE_LOG));
		btnSky_Download.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U030_DOWNLOAD));
		if (M_dgv_logEvent.Columns.Contains(_DEF_LANG.ID_U320_EVENT_DATE[0]))
		{
			M_dgv_logEvent.Columns[_DEF_LANG.ID_U320_EVENT_DATE[0]].HeaderText = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U320_EVENT_DATE);
		}
		if (M_dgv_logEvent.Columns.Contains(_DEF_LANG.ID_U332_EVENT_CODE[0]))
		{
			M_dgv_logEvent.Columns[_DEF_LANG.ID_U332_EVENT_CODE[0]].HeaderText = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U332_EVENT_CODE);
		}
		if (M_dgv_logEvent.Columns.Contains(_DEF_LANG.ID_U330_TYPE_EVENT[0]))
		{
			M_dgv_logEvent.Columns[_DEF_LANG.ID_U330_TYPE_EVENT[0]].HeaderText = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U330_TYPE_EVENT);
		}
		if (M_dgv_logEvent.Columns.Contains(_DEF_LANG.ID_U340_COORDINATE[0]))
		{
			M_dgv_logEvent.Columns[_DEF_LANG.ID_U340_COORDINATE[0]].HeaderText = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U340_COORDINATE);
		}
		if (M_dgv_logEvent.Columns.Contains(_DEF_LANG.ID_U350_IMAGE[0]))
		{
			M_dgv_logEvent.Columns[_DEF_LANG.ID_U350_IMAGE[0]].HeaderText = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U350_IMAGE);
		}
		if (M_dgv_logEvent.Columns.Contains(_DEF_LANG.ID_U360_MAP[0]))
		{
			M_dgv_logEvent.Columns[_DEF_LANG.ID_U360_MAP[0]].HeaderText = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U360_MAP);
		}
		M_subFilter.F_ChangeLanguage_EvLog_Filter();
	}

	/// <summary>
	/// Empties the filter panel, the grid and the row snapshot, so the next filter takes a fresh
	/// snapshot. Errors are only logged.
	/// </summary>
	internal void F_ClaerEventLog()
	{
		try
		{
			M_subFilter.F_ClaerEventLogFilter();
			M_dgv_logEvent.Rows.Clear();
			if (m_allRowsBackup != null)
			{
				Array.Clear(m_allRowsBackup, 0, m_allRowsBackup.Length);
				m_allRowsBackup = null;
			}
		}
		catch (Exception ex)
		{
			_SYSTEM_LOG.F_ERROR("Menu_EventLogRead/F_ClearEventLogRead: " + ex.Message);
		}
	}

	/// <summary>
	/// Adds one row at the end of the grid. Each cell is written only if its column exists. The
	/// event code is stored as text, for example code 10 becomes "0x0A", which is the form
	/// filtering compares against.
	/// </summary>
	internal void F_Add_EventRow(DateTime _date, byte _eventCode, string _eventDiscript, float _latitude, float _longitude, Bitmap _image)
	{
		if (InvokeRequired)
		{
			m_F_Add_EventRow_Params[0] = _date;
			m_F_Add_EventRow_Params[1] = _eventCode;
			m_F_Add_EventRow_Params[2] = _eventDiscript;
			m_F_Add_EventRow_Params[3] = _latitude;
			m_F_Add_EventRow_Params[4] = _longitude;
			m_F_Add_EventRow_Params[5] = _image;
			Invoke(m_F_Add_EventRow_CB, m_F_Add_EventRow_Params);
			return;
		}
		try
		{
			int num = M_dgv_logEvent.Rows.Add();
			if (M_dgv_logEvent.Columns.Contains(_DEF_LANG.ID_U320_EVENT_DATE[0]))
			{
				M_dgv_logEvent.Rows[num].Cells[_DEF_LANG.ID_U320_EVENT_DATE[0]].Value = _date;
			}
			if (M_dgv_logEvent.Columns.Contains(_DEF_LANG.ID_U332_EVENT_CODE[0]))
			{
				M_dgv_logEvent.Rows[num].Cells[_DEF_LANG.ID_U332_EVENT_CODE[0]].Value = "0x" + _eventCode.ToString("X2");
			}
			if (M_dgv_logEvent.Columns.Contains(_DEF_LANG.ID_U330_TYPE_EVENT[0]))
			{
				M_dgv_logEvent.Rows[num].Cells[_DEF_LANG.ID_U330_TYPE_EVENT[0]].Value = _eventDiscript;
			}
			if (M_dgv_logEvent.Columns.Contains(_DEF_LANG.ID_U340_COORDINATE[0]))
			{
				// When coordinate debugging is on, no debug fill is running, and the device gave
				// 0,0, made-up coordinates replace them. Rows where the index modulo 5 is 4 (rows
				// 4, 9, 14...) keep 0,0. The first replaced row gets the TEST_MARK point; after
				// ten replaced rows the latitude has dropped by 0.5.
				if (_DEF_VERSION.DEBUG_COORDINATE_ON && !m_bDebugRunning && _latitude == 0f && _longitude == 0f && num % 5 != 4)
				{
					_latitude = TEST_MARK[0] - TEST_ADD_VALUE * m_testAddX;
					_longitude = TEST_MARK[1] + TEST_ADD_VALUE * m_testAddY;
					m_testAddY++;
					if (m_testAddY >= 10)
					{
						m_testAddY = 0;
						m_testAddX++;
					}
				}
				// Stored as "lat, lon" text; the map click reads it back as that same text.
				M_dgv_logEvent.Rows[num].Cells[_DEF_LANG.ID_U340_COORDINATE[0]].Value = _latitude + ", " + _longitude;
			}
			// With no bitmap the image cell stays unset. Because the column's NullValue is null,
			// the cell shows nothing and the hover zoom stays hidden.
			if (_image != null && M_dgv_logEvent.Columns.Contains(_DEF_LANG.ID_U350_IMAGE[0]))
			{
				M_dgv_logEvent.Rows[num].Cells[_DEF_LANG.ID_U350_IMAGE[0]].Value = _image;
			}
			if (M_dgv_logEvent.Columns.Contains(_DEF_LANG.ID_U360_MAP[0]))
			{
				// Every row gets the map icon. The click handler treats any non-null map cell as a
				// link to the map.
				M_dgv_logEvent.Rows[num].Cells[_DEF_LANG.ID_U360_MAP[0]].Value = _DEF_IMAGE.GOOGLE_MAPS;
			}
		}
		catch (Exception ex)
		{
			_SYSTEM_LOG.F_ERROR("Menu_EventLogRead/F_Add_EventRow: " + ex.Message);
		}
	}

	/// <summary>
	/// Builds a bitmap from raw pixel rows, turns its palette into 256 grey levels, and rotates it
	/// 90 degrees clockwise, so a 160x120 input comes out 120x160. The grey palette fits 8-bit
	/// indexed formats.
	/// </summary>
	private Bitmap ByteArrayToBitmap(byte[] byteIn, int imwidth, int imheight, System.Drawing.Imaging.PixelFormat pixelformat)
	{
		Bitmap bitmap = new Bitmap(imwidth, imheight, pixelformat);
		System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(new Rectangle(0, 0, imwidth, imheight), System.Drawing.Imaging.ImageLockMode.WriteOnly, pixelformat);
		IntPtr scan = bitmapData.Scan0;
		// Copies Stride times height bytes, so the input must be at least that long and already
		// padded to the stride. For 160 wide at 8 bits the stride is 160, giving 19200 bytes for
		// 120 rows.
		int num = bitmapData.Stride * imheight;
		Marshal.Copy(byteIn, 0, scan, num);
		bitmap.UnlockBits(bitmapData);
		System.Drawing.Imaging.ColorPalette palette = bitmap.Palette;
		for (int i = 0; i < 256; i++)
		{
			palette.Entries[i] = Color.FromArgb(byte.MaxValue, i, i, i);
		}
		bitmap.Palette = palette;
		bitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
		return bitmap;
	}

	/// <summary>
	/// Shows a zoomed copy of an event image centred over the hovered image cell. Headers, other
	/// columns, empty image cells and any exception all hide it.
	/// </summary>
	private void M_dgv_logEvent_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
	{
		if (e.RowIndex < 0 || e.ColumnIndex < 0)
		{
			pBox_Zoom.Visible = false;
			return;
		}
		try
		{
			if (!M_dgv_logEvent.Columns.Contains(_DEF_LANG.ID_U350_IMAGE[0]))
			{
				return;
			}
			if (e.ColumnIndex == M_dgv_logEvent.Columns[_DEF_LANG.ID_U350_IMAGE[0]].Index)
			{
				if (M_dgv_logEvent.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null)
				{
					pBox_Zoom.Visible = false;
				}
				else if (!pBox_Zoom.Visible || m_nZoomedRowIdx != e.RowIndex)
				{
					m_nZoomedRowIdx = e.RowIndex;
					Rectangle cellDisplayRectangle = M_dgv_logEvent.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, cutOverflow: true);
					// Adding the grid's Top and Left turns the cell rectangle into panel
					// coordinates, so the box centre lands on the cell centre.
					int y = M_dgv_logEvent.Top + cellDisplayRectangle.Top + cellDisplayRectangle.Height / 2 - pBox_Zoom.Height / 2;
					int x = M_dgv_logEvent.Left + cellDisplayRectangle.Left + cellDisplayRectangle.Width / 2 - pBox_Zoom.Width / 2;
					pBox_Zoom.Location = new Point(x, y);
					pBox_Zoom.Image = (Image)M_dgv_logEvent.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
					pBox_Zoom.Visible = true;
				}
			}
			else
			{
				pBox_Zoom.Visible = false;
			}
		}
		catch
		{
			pBox_Zoom.Visible = false;
		}
	}

	private void M_pBox_Zoom_MouseLeave(object sender, EventArgs e)
	{
		pBox_Zoom.Visible = false;
	}

	/// <summary>
	/// Hides the zoom box once the pointer is more than 17 pixels above or below the box's vertical
	/// centre. With a height of 100, it hides for Y above 67 or below 33.
	/// </summary>
	private void M_pBox_Zoom_MouseMove(object sender, MouseEventArgs e)
	{
		int num = pBox_Zoom.Height / 2;
		if (e.Y > num && e.Y - num > 17)
		{
			pBox_Zoom.Visible = false;
		}
		else if (e.Y < num && num - e.Y > 17)
		{
			pBox_Zoom.Visible = false;
		}
	}

	/// <summary>
	/// Clears the captured selection on every press. It captures the selection again only for a
	/// left press on a map cell that is inside a selection of at most 1000 rows.
	/// </summary>
	private void M_dgv_logEvent_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
	{
		try
		{
			m_selectedRows = null;
			if (e.RowIndex < 0 || e.ColumnIndex < 0)
			{
				return;
			}
			if (e.Button != MouseButtons.Left)
			{
				return;
			}
			if (M_dgv_logEvent.Columns.Contains(_DEF_LANG.ID_U360_MAP[0]) && e.ColumnIndex == M_dgv_logEvent.Columns[_DEF_LANG.ID_U360_MAP[0]].Index && M_dgv_logEvent.SelectedRows.Count <= 1000 && M_dgv_logEvent.SelectedRows.Contains(M_dgv_logEvent.Rows[e.RowIndex]))
			{
				m_selectedRows = M_dgv_logEvent.SelectedRows;
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Runs after the grid has changed the selection for the press, and selects the captured rows
	/// again. The finally block always clears m_bHoldChangeEvent.
	/// </summary>
	private void M_dgv_logEvent_SelectionChanged(object sender, EventArgs e)
	{
		try
		{
			if (m_selectedRows != null && !m_bHoldChangeEvent)
			{
				m_bHoldChangeEvent = true;
				for (int i = 0; i < m_selectedRows.Count; i++)
				{
					m_selectedRows[i].Selected = true;
				}
			}
		}
		catch
		{
		}
		finally
		{
			m_bHoldChangeEvent = false;
		}
	}

	/// <summary>
	/// A left click on a map cell brings the map panel to the top and passes it the clicked row's
	/// date, type and coordinate text.
	/// </summary>
	private void M_dgv_logEvent_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
	{
		if (e.RowIndex < 0 || e.ColumnIndex < 0)
		{
			return;
		}
		if (e.Button != MouseButtons.Left)
		{
			return;
		}
		try
		{
			if (!M_dgv_logEvent.Columns.Contains(_DEF_LANG.ID_U360_MAP[0]))
			{
				return;
			}
			if (e.ColumnIndex == M_dgv_logEvent.Columns[_DEF_LANG.ID_U360_MAP[0]].Index && M_dgv_logEvent.Rows[e.RowIndex].Cells[e.ColumnIndex].Value != null)
			{
				AlcoMainForm.s_instance.ShowPanelOnTop(EN_KEY_MENU._SUB_GOOGLE_MAP, true);
				string text = string.Empty;
				string text2 = string.Empty;
				string text3 = string.Empty;
				if (M_dgv_logEvent.Rows[e.RowIndex].Cells[_DEF_LANG.ID_U320_EVENT_DATE[0]].Value != null)
				{
					text = M_dgv_logEvent.Rows[e.RowIndex].Cells[_DEF_LANG.ID_U320_EVENT_DATE[0]].Value.ToString();
				}
				if (M_dgv_logEvent.Rows[e.RowIndex].Cells[_DEF_LANG.ID_U330_TYPE_EVENT[0]].Value != null)
				{
					text2 = M_dgv_logEvent.Rows[e.RowIndex].Cells[_DEF_LANG.ID_U330_TYPE_EVENT[0]].Value.ToString();
				}
				if (M_dgv_logEvent.Rows[e.RowIndex].Cells[_DEF_LANG.ID_U340_COORDINATE[0]].Value != null)
				{
					text3 = M_dgv_logEvent.Rows[e.RowIndex].Cells[_DEF_LANG.ID_U340_COORDINATE[0]].Value.ToString();
				}
				// With several rows selected, the map marker list is rebuilt from their coordinate
				// texts, skipping duplicates. The coordinate passed on is then the last non-null
				// value met among the selected rows, not the clicked row's.
				if (M_dgv_logEvent.SelectedRows.Count > 1)
				{
					SubLog_Maps.s_multiMarkList.Clear();
					text3 = string.Empty;
					for (int i = 0; i < M_dgv_logEvent.SelectedRows.Count; i++)
					{
						if (M_dgv_logEvent.SelectedRows[i].Cells[_DEF_LANG.ID_U340_COORDINATE[0]].Value != null)
						{
							text3 = M_dgv_logEvent.SelectedRows[i].Cells[_DEF_LANG.ID_U340_COORDINATE[0]].Value.ToString();
						}
						if (text3 != string.Empty && !SubLog_Maps.s_multiMarkList.Contains(text3))
						{
							SubLog_Maps.s_multiMarkList.Add(text3);
						}
					}
				}
				AlcoMainForm.s_instance.F_SetLogInfoToMap(text, text2, text3);
			}
		}
		catch (Exception ex)
		{
			_SYSTEM_LOG.F_ERROR("Menu_EventLogRead/dgv_CellMouseClick: " + ex.Message);
		}
	}

	/// <summary>
	/// Left empty so grid data errors are handled here and the grid's default error dialog does not
	/// appear.
	/// </summary>
	private void M_dgv_logEvent_DataError(object sender, DataGridViewDataErrorEventArgs e)
	{
	}

	/// <summary>
	/// Scales the grid to 1000/1280 of the panel width and 480/720 of its height, centred and moved
	/// up 20 pixels. A 1280x720 panel gives a 1000x480 grid at (140, 100). Nothing happens while
	/// hidden or at widths up to 480.
	/// </summary>
	private void Ctrl_LogDown_SizeChanged(object sender, EventArgs e)
	{
		if (!base.Visible || base.Width <= 480)
		{
			return;
		}
		int num = 1000;
		int num2 = 480;
		int width = base.Width * num / 1280;
		int height = base.Height * num2 / 720;
		int left = (base.Width - width) / 2;
		int num3 = (base.Height - height) / 2 - 20;
		M_dgv_logEvent.Size = new Size(width, height);
		M_dgv_logEvent.Location = new Point(left, num3);
		btnSky_ReadLog.Top = btnSky_DelLog.Top = btnSky_Download.Top = M_dgv_logEvent.Bottom + 15;
		lbl_Count.Location = new Point(M_dgv_logEvent.Left, btnSky_ReadLog.Bottom);
		num = 78;
		num2 = 23;
		// The filter button scales from the main form's size, not from this panel's, at 78x23 per
		// 1280x720.
		width = AlcoMainForm.s_instance.Width * num / 1280;
		height = AlcoMainForm.s_instance.Height * num2 / 720;
		btnDark_Filter.Size = new Size(width, height);
		btnDark_Filter.Location = new Point(M_dgv_logEvent.Right - btnDark_Filter.Width, M_dgv_logEvent.Top - btnDark_Filter.Height - 5);
		if (M_subFilter.Visible)
		{
			SetFilterLocation();
		}
	}

	/// <summary>
	/// Only row headers are handled here (column index -1). The header width comes from
	/// N_GRID_ROW_HEAD_WIDTH by row index. Rows in the gaps between the listed ranges leave the
	/// width as it is. After default painting, the 1-based row number is drawn right-aligned inside
	/// a 2-pixel inset.
	/// </summary>
	private void M_dgv_logEvent_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
	{
		try
		{
			if (e.ColumnIndex >= 0 || e.RowIndex < 0)
			{
				return;
			}
			int num = 0;
			if (e.RowIndex < 50)
			{
				num = _DEF_CONST.N_GRID_ROW_HEAD_WIDTH[2];
			}
			else if (e.RowIndex > 100 && e.RowIndex < 950)
			{
				num = _DEF_CONST.N_GRID_ROW_HEAD_WIDTH[3];
			}
			else if (e.RowIndex > 1000 && e.RowIndex < 9950)
			{
				num = _DEF_CONST.N_GRID_ROW_HEAD_WIDTH[4];
			}
			else if (e.RowIndex > 10000 && e.RowIndex < 99950)
			{
				num = _DEF_CONST.N_GRID_ROW_HEAD_WIDTH[5];
			}
			else if (e.RowIndex > 100000)
			{
				num = _DEF_CONST.N_GRID_ROW_HEAD_WIDTH[6];
			}
			if (num != 0 && M_dgv_logEvent.RowHeadersWidth != num)
			{
				M_dgv_logEvent.RowHeadersWidth = num;
			}
			e.Paint(e.ClipBounds, DataGridViewPaintParts.All);
			Rectangle cellBounds = e.CellBounds;
			cellBounds.Inflate(-2, -2);
			TextRenderer.DrawText(e.Graphics, (e.RowIndex + 1).ToString(), e.CellStyle.Font, cellBounds, e.CellStyle.ForeColor, TextFormatFlags.Right | TextFormatFlags.VerticalCenter);
			e.Handled = true;
		}
		catch
		{
		}
	}

	/// <summary>
	/// Needs at least one row and a chosen .xlsx path. Controls are locked here and unlocked in the
	/// export worker's finally block.
	/// </summary>
	private void M_btnSky_Download_MouseClick(object sender, MouseEventArgs e)
	{
		if (M_dgv_logEvent.RowCount <= 0)
		{
			BaseMessageForm baseMessageForm = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U550_NO_ITEMS));
			baseMessageForm.ShowDialog();
			return;
		}
		SaveFileDialog saveFileDialog = new SaveFileDialog();
		saveFileDialog.Filter = "*.xlsx|*.xlsx";
		if (saveFileDialog.ShowDialog() != DialogResult.OK)
		{
			return;
		}
		try
		{
			if (m_bgwExcelSave.IsBusy)
			{
				return;
			}
			if (m_progress != null)
			{
				m_progress.Close();
				m_progress = null;
			}
			if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON)
			{
				F_SET_DEBUG_ENABLE(_enabled: false);
			}
			F_EnableReadLogButton(_enabled: false);
			// A progress form appears only above 2000 rows; any form left over from an earlier
			// export was closed just above.
			if (M_dgv_logEvent.RowCount > 2000)
			{
				ExcelFile.s_progress = m_progress = new BaseProgressForm();
				m_progress.Show();
			}
			m_saveFileName = saveFileDialog.FileName;
			m_bgwExcelSave.RunWorkerAsync();
		}
		catch
		{
		}
	}

	/// <summary>
	/// Runs on the export worker. It passes the grid and a list holding the map column's name to
	/// ExcelFile.Export, and turns the result into a success or failure message.
	/// </summary>
	private void M_bgwExcelSave_DoWork(object sender, DoWorkEventArgs e)
	{
		try
		{
			List<string> list = new List<string>();
			list.Add(_DEF_LANG.ID_U360_MAP[0]);
			bool num = ExcelFile.Export(m_saveFileName, M_dgv_logEvent, list, 0, "");
			FinishExport(_DEF_LANG.GET_TEXT(num ? _DEF_LANG.ID_G340_SAVED_DONE : _DEF_LANG.ID_U562_EXPORT_FAILED));
		}
		catch (Exception ex)
		{
			_SYSTEM_LOG.F_ERROR("Menu_EventLogRead/bgwExcelSave: " + ex.Message);
			FinishExport(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U562_EXPORT_FAILED) + ": " + ex.Message);
		}
		finally
		{
			// Runs after FinishExport has returned, so the buttons unlock only once the result
			// message has been closed.
			if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON)
			{
				F_SET_DEBUG_ENABLE(_enabled: true);
			}
			F_EnableReadLogButton(_enabled: true);
		}
	}

	/// <summary>
	/// Closes the progress form and shows the given message on the UI thread.
	/// </summary>
	private void FinishExport(string message)
	{
		if (InvokeRequired)
		{
			// Invoke waits until the modal message has been closed, so the worker is held here
			// until the user closes it.
			Invoke((MethodInvoker)delegate { FinishExport(message); });
			return;
		}
		if (m_progress != null)
		{
			m_progress.Close();
			m_progress = null;
		}
		new BaseMessageForm(message).ShowDialog();
	}

	/// <summary>
	/// Toggles the filter panel, placing it before showing it so it lines up with the current grid
	/// layout.
	/// </summary>
	private void M_btnDark_Filter_MouseClick(object sender, MouseEventArgs e)
	{
		if (!M_subFilter.Visible)
		{
			SetFilterLocation();
			M_subFilter.Visible = true;
		}
		else
		{
			M_subFilter.Visible = false;
		}
	}

	/// <summary>
	/// Places the filter panel just under the type column header, as wide as that column and 60
	/// percent of the grid height (288 for a 480-high grid). Column index 1 is used if the type
	/// column is missing.
	/// </summary>
	private void SetFilterLocation()
	{
		try
		{
			int index = 1;
			if (M_dgv_logEvent.Columns.Contains(_DEF_LANG.ID_U330_TYPE_EVENT[0]))
			{
				index = M_dgv_logEvent.Columns[_DEF_LANG.ID_U330_TYPE_EVENT[0]].Index;
			}
			Rectangle cellDisplayRectangle = M_dgv_logEvent.GetCellDisplayRectangle(index, -1, cutOverflow: true);
			int x = M_dgv_logEvent.Left + cellDisplayRectangle.Left;
			int y = M_dgv_logEvent.Top + cellDisplayRectangle.Bottom;
			M_subFilter.Location = new Point(x, y);
			M_subFilter.Size = new Size(cellDisplayRectangle.Width, M_dgv_logEvent.Height * 60 / 100);
		}
		catch (Exception ex)
		{
			_SYSTEM_LOG.F_ERROR("Menu_EventLogRead/SetFilterLocation: " + ex.Message);
		}
	}

	/// <summary>
	/// Stores the filter choice, takes the row snapshot if there is none yet, clears the grid and
	/// starts the filter worker. If the worker is busy, only the stored settings change.
	/// </summary>
	internal void F_FilterEvent(List<string> _checkedList, bool _bSelectedAll)
	{
		if (!M_dgv_logEvent.Columns.Contains(_DEF_LANG.ID_U332_EVENT_CODE[0]))
		{
			return;
		}
		m_nEventCodeColumnIdx = M_dgv_logEvent.Columns[_DEF_LANG.ID_U332_EVENT_CODE[0]].Index;
		m_checkedList = _checkedList;
		m_bSelectedAll = _bSelectedAll;
		try
		{
			if (m_allRowsBackup == null)
			{
				m_allRowsBackup = new DataGridViewRow[M_dgv_logEvent.RowCount];
				M_dgv_logEvent.Rows.CopyTo(m_allRowsBackup, 0);
			}
			if (!m_bgwFilter.IsBusy)
			{
				M_dgv_logEvent.Rows.Clear();
				m_bgwFilter.RunWorkerAsync();
			}
		}
		catch (Exception ex)
		{
			_SYSTEM_LOG.F_ERROR("Menu_EventLogRead/F_FilterEvent: " + ex.Message);
		}
	}

	private void M_bgwFilter_DoWork(object sender, DoWorkEventArgs e)
	{
		F_FilterBGW();
	}

	/// <summary>
	/// Adds a backed-up row on the UI thread, skipping it if the grid already holds that row.
	/// </summary>
	private void F_FilterAddRow(DataGridViewRow _row)
	{
		if (InvokeRequired)
		{
			m_F_FilterAddRow_Params[0] = _row;
			Invoke(m_F_FilterAddRow_CB, m_F_FilterAddRow_Params);
		}
		else if (!M_dgv_logEvent.Rows.Contains(_row))
		{
			M_dgv_logEvent.Rows.Add(_row);
		}
	}

	/// <summary>
	/// Restores every snapshotted row in one AddRange after clearing the grid.
	/// </summary>
	private void F_FilterCopyAll()
	{
		if (InvokeRequired)
		{
			Invoke(new F_FilterCopyAll_CB(F_FilterCopyAll));
			return;
		}
		M_dgv_logEvent.Rows.Clear();
		M_dgv_logEvent.Rows.AddRange(m_allRowsBackup);
	}

	/// <summary>
	/// Runs on the filter worker. It either restores all rows, or walks the snapshot in order and
	/// adds back each row whose code text is in the checked list, one Invoke per row, so the
	/// original order is kept. An empty checked list leaves the grid empty.
	/// </summary>
	private void F_FilterBGW()
	{
		try
		{
			if (m_allRowsBackup != null)
			{
				if (m_bSelectedAll)
				{
					F_FilterCopyAll();
				}
				else
				{
					string text = string.Empty;
					for (int i = 0; i < m_allRowsBackup.Length; i++)
					{
						text = string.Empty;
						if (m_allRowsBackup[i].Cells[m_nEventCodeColumnIdx].Value != null)
						{
							text = m_allRowsBackup[i].Cells[m_nEventCodeColumnIdx].Value.ToString();
						}
						if (text != string.Empty && m_checkedList.Contains(text))
						{
							F_FilterAddRow(m_allRowsBackup[i]);
						}
					}
				}
			}
		}
		catch (Exception ex)
		{
			_SYSTEM_LOG.F_ERROR("Menu_EventLogRead/F_FilterBGW: " + ex.Message);
		}
	}

	/// <summary>
	/// Starts the read worker, locks the controls only when a serial connection is reported, then
	/// clears the grid and the snapshot.
	/// </summary>
	private void M_btnSky_ReadLog_MouseClick(object sender, MouseEventArgs e)
	{
		try
		{
			if (!m_bgwReadLog.IsBusy)
			{
				m_bgwReadLog.RunWorkerAsync();
				if (_TEST_.P_CONNECTED_SERIAL)
				{
					F_EnableReadLogButton(_enabled: false);
				}
				F_ClaerEventLog();
			}
		}
		catch (Exception ex)
		{
			_SYSTEM_LOG.F_ERROR("Menu_EventLogRead/ReadLog_MouseClick: " + ex.Message);
		}
	}

	/// <summary>
	/// Asks for confirmation before starting the delete worker and locking the controls.
	/// </summary>
	private void M_btnSky_DelLog_MouseClick(object sender, MouseEventArgs e)
	{
		BaseMessageForm baseMessageForm = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U530_LOG_DEL_CONFIRM) + Environment.NewLine + _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U540_LOG_DEL_PRESS_OK), 2);
		if (baseMessageForm.ShowDialog() != DialogResult.OK)
		{
			return;
		}
		try
		{
			if (!m_bgwDeleteLog.IsBusy)
			{
				m_bgwDeleteLog.RunWorkerAsync();
				F_EnableReadLogButton(_enabled: false);
			}
		}
		catch (Exception ex)
		{
			_SYSTEM_LOG.F_ERROR("Menu_EventLogRead/DelLog_MouseClick: " + ex.Message);
		}
	}

	/// <summary>
	/// Sends command 80 with no payload, waits three seconds, sets s_Log_Delete_action_f, shows the
	/// done message if a serial connection is reported, then unlocks the controls.
	/// </summary>
	private void M_bgwDeleteLog_DoWork(object sender, DoWorkEventArgs e)
	{
		PanelConnect.s_serialManager.F_SendPacket(80, 0, null);
		Thread.Sleep(3000);
		SerialState.s_Log_Delete_action_f = true;
		if (_TEST_.P_CONNECTED_SERIAL)
		{
			BaseMessageForm baseMessageForm = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_G370_DELETED_DONE));
			baseMessageForm.ShowDialog();
		}
		F_EnableReadLogButton(_enabled: true);
	}

	/// <summary>
	/// Only starts the transfer; this worker adds no rows. It sends command 66, waits 500 ms, opens
	/// a new text log file and resets the receive state, builds s_str_Save_Log, then sends command
	/// 68 carrying the serialized LOG_READ_T.
	/// </summary>
	private void M_bgwReadLog_DoWork(object sender, DoWorkEventArgs e)
	{
		try
		{
			PanelConnect.s_serialManager.F_SendPacket(66, 0, null);
			Thread.Sleep(500);
			DateTime now = DateTime.Now;
			// The year is stored as a byte counted from 2000.
			SerialState.s_curr_t.year = (byte)(now.Year - 2000);
			SerialState.s_curr_t.month = (byte)now.Month;
			SerialState.s_curr_t.day = (byte)now.Day;
			SerialState.s_curr_t.hour = (byte)now.Hour;
			SerialState.s_curr_t.minute = (byte)now.Minute;
			SerialState.s_curr_t.second = (byte)now.Second;
			// The file name is yyMMdd-HHmmss_log.txt under DIR_EVENT_LOG, with two digits for each
			// part and a 24-hour clock.
			string text = _DEF_PATH.DIR_EVENT_LOG + SerialState.s_curr_t.year.ToString("00") + SerialState.s_curr_t.month.ToString("00") + SerialState.s_curr_t.day.ToString("00") + "-" + SerialState.s_curr_t.hour.ToString("00") + SerialState.s_curr_t.minute.ToString("00") + SerialState.s_curr_t.second.ToString("00") + "_log.txt";
			SerialState.s_str_log_file_name = text;
			try
			{
				if (!Directory.Exists(_DEF_PATH.DIR_EVENT_LOG))
				{
					Directory.CreateDirectory(_DEF_PATH.DIR_EVENT_LOG);
				}
				if (SerialState.s_log_file != null)
				{
					// A writer left open by an earlier read is closed before a new one is opened
					// in append mode.
					SerialState.s_log_file.Close();
				}
				SerialState.s_log_file = new StreamWriter(text, append: true);
			}
			catch
			{
				BaseMessageForm baseMessageForm = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_D810_FILE_CREATE_FAIL));
				baseMessageForm.ShowDialog();
				F_EnableReadLogButton(_enabled: true);
				return;
			}
			// Counters, buffers, the decoder's s_eprom_cnt and the read structures are all set
			// back to zero or default before the request goes out.
			SerialState.s_Log_Write_f = true;
			SerialState.s_Rx_length_size = 0u;
			SerialState.s_Rx_Size_Cnt = 0;
			SerialState.s_Rx_Decode_Cnt = 0;
			SerialState.s_Log_Write_Packet_Cnt = 0u;
			SerialState.s_Cal_Data_t = default(CAL_DATA_T);
			SerialState.s_Te_Log_Read_t = default(LOG_READ_T);
			SerialState.s_Rx_Decode_buff = new byte[_DEF_VERSION.EVENT_SIZE];
			Array.Clear(SerialState.s_length_buff, 0, SerialState.s_length_buff.Length);
			C_EventLogDecoder.s_eprom_cnt = 0;
			s_str_Save_Log = Environment.NewLine;
			string text2 = "PC Ver\t: " + 4 + "." + 2;
			string text3 = "FW Ver\t: " + SerialState.s_Te_Info_t.FW_Ver_1 + "." + SerialState.s_Te_Info_t.FW_Ver_2;
			string text4 = "StartWithoutApproved : " + SerialState.s_Diagnosis_Read_t.StartWithoutApproved;
			string text5 = "NoPower : " + SerialState.s_Diagnosis_Read_t.NoPower;
			string text6 = "Starter_Test_Fail : " + SerialState.s_Diagnosis_Read_t.Starter_Test_Fail;
			string text7 = "Retest_Refuse : " + SerialState.s_Diagnosis_Read_t.Retest_Refuse;
			string text8 = "Retest_Fail : " + SerialState.s_Diagnosis_Read_t.Retest_Fail;
			s_str_Save_Log += text2;
			s_str_Save_Log += Environment.NewLine;
			s_str_Save_Log += text3;
			s_str_Save_Log += Environment.NewLine;
			s_str_Save_Log += Environment.NewLine;
			s_str_Save_Log += text4;
			s_str_Save_Log += Environment.NewLine;
			s_str_Save_Log += text5;
			s_str_Save_Log += Environment.NewLine;
			s_str_Save_Log += text6;
			s_str_Save_Log += Environment.NewLine;
			s_str_Save_Log += text7;
			s_str_Save_Log += Environment.NewLine;
			s_str_Save_Log += text8;
			s_str_Save_Log += Environment.NewLine;
			s_str_Save_Log += Environment.NewLine;
			// Data_Sel is 2 when LOG_READ_EVENT_ONLY is set, otherwise 0 when
			// LOG_READ_MASTER_TEST_MODE is set, otherwise 1. The event-only flag wins if both are
			// set.
			if (_DEF_VERSION.LOG_READ_EVENT_ONLY)
			{
				SerialState.s_Te_Log_Read_t.Data_Sel = 2;
			}
			else if (_DEF_VERSION.LOG_READ_MASTER_TEST_MODE)
			{
				SerialState.s_Te_Log_Read_t.Data_Sel = 0;
			}
			else
			{
				SerialState.s_Te_Log_Read_t.Data_Sel = 1;
			}
			// The read starts at address 0, and s_Sweden_Log_cnt starts at 1.
			SerialState.s_Te_Log_Read_t.Start_addr = 0u;
			SerialState.s_Sweden_Log_cnt = 1u;
			byte[] array = SerialState.F_StructureToByte(SerialState.s_Te_Log_Read_t);
			// Nothing is sent if serialization gives null.
			if (array != null)
			{
				PanelConnect.s_serialManager.F_SendPacket(68, (byte)array.Length, array);
			}
		}
		catch (Exception ex)
		{
			_SYSTEM_LOG.F_ERROR("Menu_EventLogRead/m_bgwReadLog_DoWork: " + ex.Message);
		}
	}

	/// <summary>
	/// Locks or unlocks the panel around a job. It hides the filter panel, sets the read, delete,
	/// download and filter buttons, the menu icons and the grid, and clears the count label, which
	/// is shown only while locked.
	/// </summary>
	internal void F_EnableReadLogButton(bool _enabled)
	{
		if (InvokeRequired)
		{
			Invoke(new F_EnableReadLogButton_CB(F_EnableReadLogButton), _enabled);
			return;
		}
		M_subFilter.Visible = false;
		A13_Button_DarkA obj = btnDark_Filter;
		A12_Button_Sky obj2 = btnSky_ReadLog;
		bool flag;
		// The chained assignment gives all four buttons the same enabled state.
		btnSky_DelLog.P_Enabled = (flag = btnSky_Download.P_Enabled = _enabled);
		obj2.P_Enabled = flag;
		obj.P_Enabled = flag;
		SubPanelMenu.s_instance.ActivateMenuIconsAll(_enabled);
		lbl_Count.Text = string.Empty;
		lbl_Count.Visible = !_enabled;
		M_dgv_logEvent.Enabled = _enabled;
	}

	/// <summary>
	/// Works only when DEBUG_PACKET_POPUP_ON is set. When idle, it opens the debug dialog and, on
	/// OK, clears the grid and starts the fill. While the fill runs, it asks the worker to cancel,
	/// and F_DEBUG_DATA checks for that before each row.
	/// </summary>
	private void M_btnDark_DebugEvent_MouseClick(object sender, MouseEventArgs e)
	{
		try
		{
			if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON)
			{
				GC.Collect();
				if (!m_bDebugRunning)
				{
					C_DEBUG_LOG_EVENT debugLogEvent = new C_DEBUG_LOG_EVENT();
					if (debugLogEvent.ShowDialog() == DialogResult.OK && !m_bgwDEBUG.IsBusy)
					{
						F_ClaerEventLog();
						m_bgwDEBUG.RunWorkerAsync();
					}
				}
				else if (m_bgwDEBUG.IsBusy)
				{
					m_bgwDEBUG.CancelAsync();
				}
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Marks the fill as running (button reads STOP) and locks the controls, fills the grid, then
	/// marks it idle and unlocks.
	/// </summary>
	private void M_bgwDEBUG_DoWork(object sender, DoWorkEventArgs e)
	{
		F_SET_DEBUG_STOP(_debugON: false);
		F_EnableReadLogButton(_enabled: false);
		F_DEBUG_DATA(C_DEBUG_LOG_EVENT.s_count);
		F_SET_DEBUG_STOP(_debugON: true);
		F_EnableReadLogButton(_enabled: true);
	}

	private void F_SET_DEBUG_ENABLE(bool _enabled)
	{
		if (InvokeRequired)
		{
			Invoke(new F_SET_TEST_ENABLE_CB(F_SET_DEBUG_ENABLE), _enabled);
		}
		else
		{
			btnDark_DebugEvent.P_Enabled = _enabled;
		}
	}

	/// <summary>
	/// _debugON true means idle: the running flag is cleared and the button reads TEST in sky blue.
	/// False means running: the flag is set and the button reads STOP in red.
	/// </summary>
	private void F_SET_DEBUG_STOP(bool _debugON)
	{
		if (InvokeRequired)
		{
			Invoke(new F_SET_TEST_STOP_CB(F_SET_DEBUG_STOP), _debugON);
			return;
		}
		m_bDebugRunning = !_debugON;
		if (_debugON)
		{
			btnDark_DebugEvent.F_SetText("TEST");
			btnDark_DebugEvent.F_SetForeColor(_DEF_COLOR.TEXT_SKY);
		}
		else
		{
			btnDark_DebugEvent.F_SetText("STOP");
			btnDark_DebugEvent.F_SetForeColor(Color.Red);
		}
	}

	/// <summary>
	/// Builds _rowCount random rows on the worker and hands them to the UI in batches of 1000, with
	/// a shorter last batch; 2500 rows give 1000, 1000 and 500. Each row is one hour and one minute
	/// after the previous one, starting from now, with a random code from _TYPE_ALL_LIST.
	/// </summary>
	private void F_DEBUG_DATA(int _rowCount)
	{
		try
		{
			if (_rowCount <= 0)
			{
				return;
			}
			byte[] array = null;
			int num = 0;
			int num2 = 0;
			Random random = new Random();
			int num3 = _DEF_EVENT._TYPE_ALL_LIST.Length;
			int count = _TEST_.SAMPLE_IMAGE_RAW.Count;
			int num4 = 1000;
			ST_EVENT_LOG_VALUE[] array2 = new ST_EVENT_LOG_VALUE[num4];
			DateTime dateTime = DateTime.Now;
			for (int i = 0; i < _rowCount; i++)
			{
				if (m_bgwDEBUG.CancellationPending)
				{
					break;
				}
				array2[num2]._date = (dateTime = dateTime.AddHours(1.0).AddMinutes(1.0));
				array2[num2]._eventCode = _DEF_EVENT._TYPE_ALL_LIST[random.Next(num3)];
				array2[num2]._eventDiscript = _DEF_LANG.GET_EVENT_TEXT(array2[num2]._eventCode);
				// Every seventh row (index modulo 7 equal to 6) gets 0,0. Other rows get a
				// latitude from -90.0 to 89.9 and a longitude from -180.0 to 179.9, in steps of
				// 0.1.
				if (i % 7 == 6)
				{
					array2[num2]._longitude = (array2[num2]._latitude = 0f);
				}
				else
				{
					array2[num2]._latitude = (random.Next(1800) - 900) / 10f;
					array2[num2]._longitude = (random.Next(3600) - 1800) / 10f;
				}
				if (_ADD_IMAGE_FAKE_DATA)
				{
					// With image data on, every eleventh row takes the next sample file as a
					// 160x120 8-bit greyscale image, cycling through SAMPLE_IMAGE_RAW.
					if (i % 11 == 10 && num < count)
					{
						array = File.ReadAllBytes(_TEST_.SAMPLE_IMAGE_RAW[num++]);
						array2[num2]._image = ByteArrayToBitmap(array, 160, 120, System.Drawing.Imaging.PixelFormat.Format8bppIndexed);
						num %= count;
					}
					else
					{
						array2[num2]._image = null;
					}
				}
				else
				{
					array2[num2]._image = null;
				}
				num2++;
				// The batch array is refilled only after F_ADD_TEST_ARRAY returns, because Invoke
				// waits for the UI thread.
				if (num2 == num4 || i == _rowCount - 1)
				{
					F_ADD_TEST_ARRAY(array2, num2);
					num2 = 0;
				}
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(ex.Message, "테스트용");
		}
	}

	/// <summary>
	/// On the UI thread, adds the first _count entries through F_Add_EventRow, which runs directly
	/// here, and then shows the grid's total row count.
	/// </summary>
	private void F_ADD_TEST_ARRAY(ST_EVENT_LOG_VALUE[] _infoArr, int _count)
	{
		if (InvokeRequired)
		{
			m_F_ADD_DEBUG_ARRAY_Params[0] = _infoArr;
			m_F_ADD_DEBUG_ARRAY_Params[1] = _count;
			Invoke(m_F_ADD_TEST_ARRAY_CB, m_F_ADD_DEBUG_ARRAY_Params);
			return;
		}
		try
		{
			if (_infoArr != null)
			{
				for (int i = 0; i < _infoArr.Length && i < _count; i++)
				{
					F_Add_EventRow(_infoArr[i]._date, _infoArr[i]._eventCode, _infoArr[i]._eventDiscript, _infoArr[i]._latitude, _infoArr[i]._longitude, _infoArr[i]._image);
				}
				lbl_Count.Text = M_dgv_logEvent.RowCount.ToString();
			}
		}
		catch
		{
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

	/// <summary>
	/// Designer layout: a read-only grid with full-row selection, where users cannot add, delete or
	/// resize rows; a hidden zoom box; three bottom buttons; the filter button and panel; the debug
	/// button; and a hidden count label. SizeChanged rescales these later.
	/// </summary>
	private void InitializeComponent()
	{
		this.M_dgv_logEvent = new System.Windows.Forms.DataGridView();
		this.pBox_Zoom = new System.Windows.Forms.PictureBox();
		this.btnSky_ReadLog = new FenvoniaCommon.BaseControls.A12_Button_Sky();
		this.btnSky_Download = new FenvoniaCommon.BaseControls.A12_Button_Sky();
		this.btnSky_DelLog = new FenvoniaCommon.BaseControls.A12_Button_Sky();
		this.btnDark_Filter = new FenvoniaCommon.BaseControls.A13_Button_DarkA();
		this.M_subFilter = new ZenvoTix.Panels.SubLog_FilterEvent();
		this.btnDark_DebugEvent = new FenvoniaCommon.BaseControls.A14_Button_DarkB();
		this.lbl_Count = new FenvoniaCommon.BaseControls.K10_LabelWhite();
		((System.ComponentModel.ISupportInitialize)this.M_dgv_logEvent).BeginInit();
		((System.ComponentModel.ISupportInitialize)this.pBox_Zoom).BeginInit();
		base.SuspendLayout();
		this.M_dgv_logEvent.AllowUserToAddRows = false;
		this.M_dgv_logEvent.AllowUserToDeleteRows = false;
		this.M_dgv_logEvent.AllowUserToResizeRows = false;
		this.M_dgv_logEvent.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
		this.M_dgv_logEvent.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
		this.M_dgv_logEvent.Location = new System.Drawing.Point(110, 64);
		this.M_dgv_logEvent.Name = "dgv_logEvent";
		this.M_dgv_logEvent.ReadOnly = true;
		this.M_dgv_logEvent.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
		this.M_dgv_logEvent.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
		this.M_dgv_logEvent.Size = new System.Drawing.Size(740, 340);
		this.M_dgv_logEvent.TabIndex = 0;
		this.M_dgv_logEvent.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(M_dgv_logEvent_CellMouseClick);
		this.M_dgv_logEvent.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(M_dgv_logEvent_CellMouseEnter);
		this.M_dgv_logEvent.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(M_dgv_logEvent_CellPainting);
		this.M_dgv_logEvent.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(M_dgv_logEvent_DataError);
		this.pBox_Zoom.BackColor = System.Drawing.Color.Transparent;
		this.pBox_Zoom.Location = new System.Drawing.Point(3, 3);
		this.pBox_Zoom.Name = "pBox_Zoom";
		this.pBox_Zoom.Size = new System.Drawing.Size(100, 50);
		this.pBox_Zoom.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
		this.pBox_Zoom.TabIndex = 1;
		this.pBox_Zoom.TabStop = false;
		this.pBox_Zoom.Visible = false;
		this.pBox_Zoom.MouseLeave += new System.EventHandler(M_pBox_Zoom_MouseLeave);
		this.pBox_Zoom.MouseMove += new System.Windows.Forms.MouseEventHandler(M_pBox_Zoom_MouseMove);
		this.btnSky_ReadLog.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
		this.btnSky_ReadLog.BackColor = System.Drawing.Color.Transparent;
		this.btnSky_ReadLog.Location = new System.Drawing.Point(130, 410);
		this.btnSky_ReadLog.Name = "btnSky_ReadLog";
		this.btnSky_ReadLog.P_Enabled = true;
		this.btnSky_ReadLog.Size = new System.Drawing.Size(200, 45);
		this.btnSky_ReadLog.TabIndex = 2;
		this.btnSky_ReadLog.MouseClick += new System.Windows.Forms.MouseEventHandler(M_btnSky_ReadLog_MouseClick);
		this.btnSky_Download.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
		this.btnSky_Download.BackColor = System.Drawing.Color.Transparent;
		this.btnSky_Download.Location = new System.Drawing.Point(630, 410);
		this.btnSky_Download.Name = "btnSky_Download";
		this.btnSky_Download.P_Enabled = true;
		this.btnSky_Download.Size = new System.Drawing.Size(200, 45);
		this.btnSky_Download.TabIndex = 3;
		this.btnSky_Download.MouseClick += new System.Windows.Forms.MouseEventHandler(M_btnSky_Download_MouseClick);
		this.btnSky_DelLog.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
		this.btnSky_DelLog.BackColor = System.Drawing.Color.Transparent;
		this.btnSky_DelLog.Location = new System.Drawing.Point(380, 410);
		this.btnSky_DelLog.Name = "btnSky_DelLog";
		this.btnSky_DelLog.P_Enabled = true;
		this.btnSky_DelLog.Size = new System.Drawing.Size(200, 45);
		this.btnSky_DelLog.TabIndex = 4;
		this.btnSky_DelLog.MouseClick += new System.Windows.Forms.MouseEventHandler(M_btnSky_DelLog_MouseClick);
		this.btnDark_Filter.Anchor = System.Windows.Forms.AnchorStyles.Top;
		this.btnDark_Filter.BackColor = System.Drawing.Color.FromArgb(31, 31, 31);
		this.btnDark_Filter.Location = new System.Drawing.Point(743, 53);
		this.btnDark_Filter.Name = "btnDark_Filter";
		this.btnDark_Filter.P_Enabled = true;
		this.btnDark_Filter.Size = new System.Drawing.Size(117, 34);
		this.btnDark_Filter.TabIndex = 9;
		this.btnDark_Filter.MouseClick += new System.Windows.Forms.MouseEventHandler(M_btnDark_Filter_MouseClick);
		this.M_subFilter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.M_subFilter.Location = new System.Drawing.Point(133, 12);
		this.M_subFilter.Name = "m_subFilter";
		this.M_subFilter.Size = new System.Drawing.Size(400, 300);
		this.M_subFilter.TabIndex = 10;
		this.M_subFilter.Visible = false;
		this.btnDark_DebugEvent.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Bottom;
		this.btnDark_DebugEvent.BackColor = System.Drawing.Color.FromArgb(31, 31, 31);
		this.btnDark_DebugEvent.Location = new System.Drawing.Point(10, 490);
		this.btnDark_DebugEvent.Name = "btnDark_TestEvent";
		this.btnDark_DebugEvent.P_Enabled = true;
		this.btnDark_DebugEvent.P_UseTextImage = false;
		this.btnDark_DebugEvent.Size = new System.Drawing.Size(40, 40);
		this.btnDark_DebugEvent.TabIndex = 33;
		this.btnDark_DebugEvent.MouseClick += new System.Windows.Forms.MouseEventHandler(M_btnDark_DebugEvent_MouseClick);
		this.lbl_Count.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
		this.lbl_Count.AutoEllipsis = true;
		this.lbl_Count.Font = new System.Drawing.Font("굴림", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 129);
		this.lbl_Count.ForeColor = System.Drawing.Color.White;
		this.lbl_Count.Location = new System.Drawing.Point(3, 422);
		this.lbl_Count.Name = "lbl_Count";
		this.lbl_Count.P_Enabled = true;
		this.lbl_Count.Size = new System.Drawing.Size(75, 25);
		this.lbl_Count.TabIndex = 34;
		this.lbl_Count.Text = "label1";
		this.lbl_Count.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.lbl_Count.Visible = false;
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
		this.BackgroundImage = ZenvoTix.Properties.Resources.EmptyPanelWide;
		this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
		base.Controls.Add(this.lbl_Count);
		base.Controls.Add(this.btnDark_DebugEvent);
		base.Controls.Add(this.M_subFilter);
		base.Controls.Add(this.btnDark_Filter);
		base.Controls.Add(this.btnSky_DelLog);
		base.Controls.Add(this.btnSky_Download);
		base.Controls.Add(this.btnSky_ReadLog);
		base.Controls.Add(this.pBox_Zoom);
		base.Controls.Add(this.M_dgv_logEvent);
		this.DoubleBuffered = true;
		this.Font = new System.Drawing.Font("굴림", 11.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 129);
		base.Name = "Menu_EventLogRead";
		base.Size = new System.Drawing.Size(960, 540);
		base.SizeChanged += new System.EventHandler(Ctrl_LogDown_SizeChanged);
		((System.ComponentModel.ISupportInitialize)this.M_dgv_logEvent).EndInit();
		((System.ComponentModel.ISupportInitialize)this.pBox_Zoom).EndInit();
		base.ResumeLayout(false);
	}
}
