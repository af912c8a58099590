/*
 * Drives the main form's event-log panel and its TCP connection panel against the DeviceSim login
 * mode, mostly by reflection on private fields and handlers. Records parses the same event data
 * file the simulator serves, so every expected value is derived from it. Tests either fill the
 * grid directly through ShownWithRecords, or connect over serial, run Read and check the grid, the
 * text log and the messages. Presetting UiThread.Answer to OK answers the confirmation dialogs,
 * and UiThread.Messages collects the texts shown. Shared static state is reset in finally blocks
 * so later tests start disconnected.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using FenvoniaCommon;
using MiniExcelLibs;
using Xunit;
using ZenvoTix.Panels;

namespace ZenvoTix.Tests
{
    // Event log (read, filter, Excel, delete, map) and the TCP link, against the login-type device stand-in.
    public class EventLogTests
    {
        /// <summary>
        /// Covers public and non-public instance members, since the tests reach into designer
        /// fields and event handlers.
        /// </summary>
        const BindingFlags ANY = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        /// <summary>
        /// This is the data file the simulator is started with, found five directories above the
        /// test output folder.
        /// </summary>
        static readonly string s_eventFile = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "stubs", "DeviceSim", "login-events.txt"));

        /// <summary>
        /// Walks up the base types because GetField with NonPublic does not return private fields
        /// declared on a base class. It throws MissingFieldException when no class in the chain has
        /// the name.
        /// </summary>
        static T Field<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
                if (t.GetField(name, ANY) is FieldInfo f) return (T)f.GetValue(o);
            throw new MissingFieldException(o.GetType().Name, name);
        }
        /// <summary>
        /// Invokes a method by name; with no arguments, two nulls fill an event handler's (sender,
        /// e) parameters.
        /// </summary>
        static void Call(object o, string name, params object[] args) => o.GetType().GetMethod(name, ANY).Invoke(o, args.Length == 0 ? new object[] { null, null } : args);
        /// <summary>
        /// The field is read on the UI thread through UiThread.Get.
        /// </summary>
        static MenuIcon16_EventLog Panel => UiThread.Get(() => Field<MenuIcon16_EventLog>(UiThread.MainForm, "M_menu16_EventLog"));
        static DataGridView Grid(MenuIcon16_EventLog p) => Field<DataGridView>(p, "M_dgv_logEvent");

        /// <summary>
        /// Polls every 100 ms and, once the limit passes, throws a TimeoutException named after
        /// what was awaited; a check that is true at once returns without sleeping.
        /// </summary>
        static void Wait(Func<bool> done, int seconds, string what)
        {
            for (DateTime end = DateTime.Now.AddSeconds(seconds); !done(); Thread.Sleep(100))
                if (DateTime.Now > end) throw new TimeoutException(what);
        }

        /// <summary>
        /// True when the text of that language id has been shown; the shared list is read under its
        /// lock.
        /// </summary>
        static bool Shown(string[] id) { lock (UiThread.Messages) return UiThread.Messages.Contains(_DEF_LANG.GET_TEXT(id)); }

        // The stand-in's event-log data file: date, event id, data1, data2, lat, lon.
        static List<(DateTime date, byte code, float lat, float lon)> Records() =>
            File.ReadAllLines(s_eventFile).Where(l => l.Trim().Length > 0 && !l.StartsWith("#")).Select(l => l.Split(',').Select(f => f.Trim()).ToArray())
                .Select(f => (DateTime.ParseExact(f[0], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), (byte)(EVENT_ID1_ENUM)Enum.Parse(typeof(EVENT_ID1_ENUM), f[1]),
                    float.Parse(f[4], CultureInfo.InvariantCulture), float.Parse(f[5], CultureInfo.InvariantCulture))).ToList();

        /// <summary>
        /// Cells are looked up by column name, the first element of the id, and an empty cell reads
        /// as an empty string.
        /// </summary>
        static List<string> Column(DataGridView g, string[] id) => g.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[id[0]].Value)).ToList();

        // The event-log panel on top with the grid as a read leaves it (the decoder's own row call).
        static MenuIcon16_EventLog ShownWithRecords()
        {
            // Panel is fetched before the UI call because Panel marshals to the UI thread itself.
            MenuIcon16_EventLog panel = Panel;
            UiThread.Run(() =>
            {
                UiThread.MainForm.ShowPanelOnTop(EN_KEY_MENU._ICON_16_EVENT_LOG, true);
                // The grid is cleared first so it holds exactly the file's records in file order,
                // each with its plain event text; the last argument is passed as null.
                panel.F_ClaerEventLog();
                foreach (var r in Records()) panel.F_Add_EventRow(r.date, r.code, _DEF_LANG.GET_EVENT_TEXT(r.code), r.lat, r.lon, null);
            });
            return panel;
        }

        // Login-type device on the serial line: handshake as the connection panel starts it.
        static void Connect(SimOnPty sim)
        {
            // Makes sure the main form exists, and with it PanelConnect.s_serialManager.
            UiThread.Get(() => UiThread.MainForm);
            PanelConnect.s_curConnType = EN_CONN_TYPE.SERIAL;
            PanelConnect.s_serialManager.F_StartReceiveSerial(sim.Port, 115200);
            // Packet 0x40 with payload 1 and then 0x46 with no data start the handshake;
            // s_HS_Connect reaching 1 within 10 s marks it complete.
            PanelConnect.s_serialManager.F_SendPacket(0x40, 1, new byte[] { 1 });
            PanelConnect.s_serialManager.F_SendPacket(0x46, 0, null);
            Wait(() => SerialState.s_HS_Connect == 1, 10, "handshake");
        }

        static void Disconnect()
        {
            // Stops the receive and resets the handshake flag and the preset dialog answer, so the
            // next test starts disconnected with no preset answer.
            PanelConnect.s_serialManager.F_StopReceiveSerial();
            SerialState.s_HS_Connect = 0;
            UiThread.Answer = null;
        }

        // Read button of the panel (it locks the buttons) once what opening the panel asks (67, then
        // 94 twice) is answered, as a user sees the panel settle first: replies still coming in would
        // land in the log read. A service read (69) queued behind them is answered last. Returns when
        // the read has given the buttons back.
        static DataGridView Read(MenuIcon16_EventLog panel)
        {
            // A fresh struct has service_start_year 0, so a non-zero year shows that the service
            // reply, sent last, has been decoded.
            SerialState.s_Te_Service_t = new TE_SERVICE_T();
            UiThread.Run(() =>
            {
                UiThread.MainForm.ShowPanelOnTop(EN_KEY_MENU._ICON_16_EVENT_LOG, true);
                // Sent right after the panel's opening requests are queued, so its reply arrives
                // after theirs.
                PanelConnect.s_serialManager.F_SendPacket(69, 0, null);
            });
            Wait(() => SerialState.s_Te_Service_t.service_start_year != 0, 10, "panel requests answered");
            UiThread.Run(() =>
            {
                // The assert runs in the same UI call, because the buttons are locked as soon as
                // the click handler returns.
                Call(panel, "M_btnSky_ReadLog_MouseClick");
                Assert.False(ReadEnabled(panel));
            });
            // The read is over when Read is enabled again, the log-write flag is off and the log
            // file reference is cleared.
            Wait(() => UiThread.Get(() => ReadEnabled(panel)) && !SerialState.s_Log_Write_f && SerialState.s_log_file == null, 10, "read end");
            return Grid(panel);
        }

        static bool ReadEnabled(MenuIcon16_EventLog p) => Field<FenvoniaCommon.BaseControls.A12_Button_Sky>(p, "btnSky_ReadLog").P_Enabled;

        [Fact]
        public void ReadFillsGridFromStandInAndWritesTextLog()
        {
            // Every confirmation asked during the read is answered OK.
            UiThread.Answer = DialogResult.OK;
            lock (UiThread.Messages) UiThread.Messages.Clear();
            using (var sim = new SimOnPty("login", "0", _DEF_VERSION.PART_TYPE.ToString(), "login-events.txt"))
                try
                {
                    Connect(sim);
                    // Results are expected in mg/L, so the unit option is set before reading.
                    SerialState.s_Te_Option_t.test_unit = (byte)TEST_UNIT_ENUM.MG_L;
                    MenuIcon16_EventLog panel = Panel;
                    DataGridView grid = Read(panel);
                    Assert.True(Shown(_DEF_LANG.ID_U510_LOG_READ_COMPLETE));
                    var recs = Records();
                    UiThread.Run(() =>
                    {
                        // Dates, codes and coordinates must follow the data file row by row; a
                        // code of 10 reads "0x0A", and coordinates read "lat, lon" using
                        // float.ToString.
                        Assert.Equal(recs.Select(r => r.date), grid.Rows.Cast<DataGridViewRow>().Select(r => (DateTime)r.Cells[_DEF_LANG.ID_U320_EVENT_DATE[0]].Value));
                        Assert.Equal(recs.Select(r => "0x" + r.code.ToString("X2")), Column(grid, _DEF_LANG.ID_U332_EVENT_CODE));
                        Assert.Equal(recs.Select(r => r.lat + ", " + r.lon), Column(grid, _DEF_LANG.ID_U340_COORDINATE));
                        // Test results in the unit set (mg/L: raw/20*10/1000), self test 450..550 or a failed check.
                        Func<EVENT_ID1_ENUM, string> text = id => _DEF_LANG.GET_EVENT_TEXT((byte)id);
                        // This is the type column per row. A raw value of 300 gives 300/20 = 15,
                        // times 10 = 150, divided by 1000 = 0.15 mg/L. The last row shows the
                        // calibration-failure text in place of an event text.
                        Assert.Equal(new[] { text(EVENT_ID1_ENUM.EVENT_ENGINE_ON), text(EVENT_ID1_ENUM.EVENT_TEST_NORMAL) + " 0.00 mg/L", text(EVENT_ID1_ENUM.EVENT_TEST_NORMAL) + " 0.15 mg/L",
                            text(EVENT_ID1_ENUM.EVENT_WRONG_BLOW), text(EVENT_ID1_ENUM.EVENT_SELF_TEST_GOOD) + " CAL OK / 0.25 mg/L", text(EVENT_ID1_ENUM.EVENT_BATT_LOW) + " 11",
                            _DEF_LANG.GET_TEXT(_DEF_LANG.ID_V010_CAL_FAIL) }, Column(grid, _DEF_LANG.ID_U330_TYPE_EVENT));
                        // Rows fit the body font, or Mono draws no text: its text cell takes a 1-pixel grid line and a 3-pixel inset off the row and draws whole lines only.
                        Assert.All(grid.Rows.Cast<DataGridViewRow>(), r => Assert.True(r.Height >= grid.DefaultCellStyle.Font.Height + 4));
                    });
                    // The read also writes a text log, whose path is kept in
                    // SerialState.s_str_log_file_name.
                    string log = File.ReadAllText(SerialState.s_str_log_file_name);
                    Assert.StartsWith(_DEF_PATH.DIR_EVENT_LOG, SerialState.s_str_log_file_name);
                    Assert.Contains("HANDSET S/N : HS000001", log);
                    Assert.Contains("CONTROLBOX S/N : CB000001", log);
                    // The log has one line containing " :\t " per record; each date is written
                    // with a two-digit year first, then a tab and the time.
                    Assert.Equal(recs.Count, log.Split('\n').Count(l => l.Contains(" :\t ")));
                    Assert.Contains("24/05/03 \t09:10:00", log);
                    File.Delete(SerialState.s_str_log_file_name);
                }
                finally { Disconnect(); }
        }

        [Fact]
        public void DeleteClearsTheDeviceLogAndANewReadGivesNone()
        {
            UiThread.Answer = DialogResult.OK;
            lock (UiThread.Messages) UiThread.Messages.Clear();
            using (var sim = new SimOnPty("login", "0", _DEF_VERSION.PART_TYPE.ToString(), "login-events.txt"))
                try
                {
                    Connect(sim);
                    // The grid is filled directly; the delete acts on the device's own log.
                    MenuIcon16_EventLog panel = ShownWithRecords();
                    UiThread.Run(() => Call(panel, "M_btnSky_DelLog_MouseClick"));
                    // Messages[0] is the delete confirmation, answered OK through UiThread.Answer;
                    // StartsWith allows text added after it.
                    lock (UiThread.Messages) Assert.StartsWith(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_U530_LOG_DEL_CONFIRM), UiThread.Messages[0]);
                    // The delete ends by giving the Read button back; a user presses it no earlier.
                    Wait(() => Shown(_DEF_LANG.ID_G370_DELETED_DONE) && UiThread.Get(() => ReadEnabled(panel)), 6, "deleted message");
                    // A new read, through the same flow as in the test above, must find no records
                    // on the device.
                    DataGridView grid = Read(panel);
                    Assert.Equal(0, UiThread.Get(() => grid.RowCount));
                    File.Delete(SerialState.s_str_log_file_name);
                }
                finally { Disconnect(); }
        }

        [Fact]
        public void FilterLeavesOnlyTheTickedTypeAndSelectAllRestoresAll()
        {
            // No device is needed, because the filter works on the rows already in the grid.
            MenuIcon16_EventLog panel = ShownWithRecords();
            UiThread.Run(() =>
            {
                // Opens the filter sub-panel; ticking one event text and pressing OK starts a
                // filter pass on the m_bgwFilter worker.
                Call(panel, "M_btnDark_Filter_MouseClick");
                SubLog_FilterEvent filter = Field<SubLog_FilterEvent>(panel, "M_subFilter");
                Assert.True(filter.Visible);
                var list = Field<CheckedListBox>(filter, "ckListBox_Filter");
                list.SetItemChecked(list.Items.IndexOf(_DEF_LANG.GET_EVENT_TEXT((byte)EVENT_ID1_ENUM.EVENT_TEST_NORMAL)), true);
                Call(filter, "M_btnDark_OK_MouseClick");
            });
            DataGridView grid = Grid(panel);
            string code = "0x" + ((byte)EVENT_ID1_ENUM.EVENT_TEST_NORMAL).ToString("X2");
            // The expected count is the number of file records with the TEST_NORMAL code.
            int expected = Records().Count(r => r.code == (byte)EVENT_ID1_ENUM.EVENT_TEST_NORMAL);
            // The pass has ended before the next OK, as a user's next filter comes seconds later; one still
            // running keeps the new choice but starts no pass for it.
            Wait(() => UiThread.Get(() => grid.RowCount == expected && !Field<System.ComponentModel.BackgroundWorker>(panel, "m_bgwFilter").IsBusy), 5, "filtered rows");
            UiThread.Run(() => Assert.Equal(Enumerable.Repeat(code, expected), Column(grid, _DEF_LANG.ID_U332_EVENT_CODE)));

            UiThread.Run(() =>
            {
                SubLog_FilterEvent filter = Field<SubLog_FilterEvent>(panel, "M_subFilter");
                // Checking the all box selects every type, so the next pass must bring back every
                // record in file order.
                Field<CheckBox>(filter, "ckBox_All").Checked = true;
                Call(filter, "M_btnDark_OK_MouseClick");
            });
            var all = Records();
            Wait(() => UiThread.Get(() => grid.RowCount) == all.Count, 5, "all rows");
            UiThread.Run(() => Assert.Equal(all.Select(r => "0x" + r.code.ToString("X2")), Column(grid, _DEF_LANG.ID_U332_EVENT_CODE)));
        }

        [Fact]
        public void DownloadWritesTheGridToXlsxWithoutTheMapColumn()
        {
            // A unique .xlsx name in the temp folder, deleted in the finally block.
            string path = Path.Combine(Path.GetTempPath(), "zev-" + Guid.NewGuid().ToString("N") + ".xlsx");
            UiThread.Answer = DialogResult.OK;
            lock (UiThread.Messages) UiThread.Messages.Clear();
            MenuIcon16_EventLog panel = Panel;
            try
            {
                // An empty grid is refused with the code's own message, before any dialog.
                UiThread.Run(() => { panel.F_ClaerEventLog(); Call(panel, "M_btnSky_Download_MouseClick"); });
                Assert.True(Shown(_DEF_LANG.ID_U550_NO_ITEMS));
                ShownWithRecords();
                UiThread.Run(() =>
                {
                    // Answers Mono's save dialog as a user would: file name typed, Save pressed.
                    var timer = new System.Windows.Forms.Timer { Interval = 200 };
                    // Every 200 ms the tick scans the visible forms. The one whose private owner
                    // field holds a SaveFileDialog is that dialog's window, and the timer stops
                    // before answering so it acts only once.
                    timer.Tick += (s, e) =>
                    {
                        foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
                        {
                            FieldInfo owner = f.GetType().GetField("owner", ANY);
                            if (!(owner?.GetValue(f) is SaveFileDialog dlg)) continue;
                            timer.Stop();
                            // fileNameComboBox and openSaveButton are private fields of the
                            // dialog; the full path is typed there and Save is clicked to close
                            // it.
                            Field<ComboBox>(dlg, "fileNameComboBox").Text = path;
                            Field<Button>(dlg, "openSaveButton").PerformClick();
                        }
                    };
                    timer.Start();
                    // The call blocks inside the dialog's modal loop, where the timer above still
                    // ticks; the timer is disposed once the call returns.
                    Call(panel, "M_btnSky_Download_MouseClick");
                    timer.Dispose();
                });
                // Waits up to 10 s for the saved message before reading the file back.
                Wait(() => Shown(_DEF_LANG.ID_G340_SAVED_DONE), 10, "saved message");
                // Each sheet row becomes the list of its cell values, and the first row holds the
                // headers.
                var rows = MiniExcel.Query(path).Cast<IDictionary<string, object>>().Select(r => r.Values.ToList()).ToList();
                // There are four headers, with no map column: date, type, coordinate and image.
                Assert.Equal(new object[] { _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U320_EVENT_DATE), _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U330_TYPE_EVENT), _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U340_COORDINATE), _DEF_LANG.GET_TEXT(_DEF_LANG.ID_U350_IMAGE) }, rows[0]);
                var recs = Records();
                // One header row plus one row per record.
                Assert.Equal(recs.Count + 1, rows.Count);
                for (int i = 0; i < recs.Count; i++)
                {
                    // Convert.ToDateTime accepts the cell whether it holds a DateTime or its text.
                    Assert.Equal(recs[i].date, Convert.ToDateTime(rows[i + 1][0]));
                    Assert.Equal(_DEF_LANG.GET_EVENT_TEXT(recs[i].code), rows[i + 1][1]);
                    Assert.Equal(recs[i].lat + ", " + recs[i].lon, rows[i + 1][2]);
                }
            }
            finally { UiThread.Answer = null; File.Delete(path); }
        }

        [Fact]
        public void MapCellHandsDateResultAndPositionToTheMapPanel()
        {
            MenuIcon16_EventLog panel = ShownWithRecords();
            // Grid row 2 is the file's third record, since ShownWithRecords adds the records in
            // order.
            var rec = Records()[2];
            UiThread.Run(() =>
            {
                DataGridView grid = Grid(panel);
                grid.ClearSelection();
                grid.Rows[2].Selected = true;
                // The map column is found by name; the click handler gets that column, row 2 and a
                // left click at (5,5).
                int map = grid.Columns[_DEF_LANG.ID_U360_MAP[0]].Index;
                Call(panel, "M_dgv_logEvent_CellMouseClick", grid, new DataGridViewCellMouseEventArgs(map, 2, 5, 5, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0)));
                // The map sub-panel is a field of the main form, not of the event-log panel.
                SubLog_Maps maps = Field<SubLog_Maps>(UiThread.MainForm, "M_subGoogleMap");
                Assert.True(maps.Visible);
                // The labels show the row's date through DateTime.ToString, its event text and the
                // "lat, lon" pair.
                Assert.Equal(rec.date.ToString(), Field<Label>(maps, "M_lbl_TestTime2").Text);
                Assert.Equal(_DEF_LANG.GET_EVENT_TEXT(rec.code), Field<Label>(maps, "M_lbl_Result2").Text);
                Assert.Equal(rec.lat + ", " + rec.lon, Field<Label>(maps, "M_lbl_GPS2").Text);
                // The point DocumentCompleted marks on the page.
                Assert.Equal(rec.lat.ToString(), Field<string>(maps, "m_latitude"));
                Assert.Equal(rec.lon.ToString(), Field<string>(maps, "m_longitude"));
                // Puts the event-log panel back on top for the tests that follow.
                UiThread.MainForm.ShowPanelOnTop(EN_KEY_MENU._ICON_16_EVENT_LOG, true);
            });
        }

        [Fact]
        public void TcpLinkToStandInPassesHandshakeAndRefusesAnEmptyPort()
        {
            // Binding port 0 lets the system pick a free loopback port; it is released at once so
            // the simulator can listen there.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            UiThread.Answer = DialogResult.OK;
            lock (UiThread.Messages) UiThread.Messages.Clear();
            // The port takes the place of the "0" the serial tests pass as the first argument
            // after the mode.
            using (var sim = new SimOnPty("login", port.ToString(), _DEF_VERSION.PART_TYPE.ToString(), "login-events.txt"))
            {
                // The connection sub-panel and its IP and port boxes are private fields, read on
                // the UI thread.
                SubConn_TCP_IP tcp = UiThread.Get(() => Field<SubConn_TCP_IP>(UiThread.MainForm.UC_DeviceConnectionPanel, "SubConnTCP"));
                var ip = UiThread.Get(() => Field<FenvoniaCommon.BaseControls.J40_LabelText_IP>(tcp, "txt_IP"));
                var portBox = UiThread.Get(() => Field<FenvoniaCommon.BaseControls.J11_LabelText_Dark>(tcp, "txt_Port"));
                try
                {
                    SerialState.s_HS_Connect = 0;
                    // Cleared so that HS_ID_1 reading 'H' can only come from this connection.
                    SerialState.s_Te_ID_t = default(TE_ID_T);
                    PanelConnect.s_curConnType = EN_CONN_TYPE.TCP;
                    UiThread.Run(() => { ip.P_InputText = "127.0.0.1"; portBox.P_InputText = ""; });
                    // With an empty port, the connect returns false and shows the port error
                    // message.
                    Assert.False(UiThread.Get(() => tcp.F_TCP_IP_Connect()));
                    Assert.True(Shown(_DEF_LANG.ID_H450_PORT_ERROR));
                    UiThread.Run(() => portBox.P_InputText = port.ToString());
                    Assert.True(UiThread.Get(() => tcp.F_TCP_IP_Connect()));
                    // Over TCP the wait is for s_HS_Connect to reach 2, where the serial tests
                    // wait for 1.
                    Wait(() => SerialState.s_HS_Connect == 2 && SerialState.s_Te_ID_t.HS_ID_1 == (byte)'H', 5, "TCP handshake");
                    Assert.Equal(_DEF_VERSION.PART_TYPE, SerialState.s_Te_ID_t.Part_type_f);
                }
                finally
                {
                    // Resets the TCP link on the UI thread and restores serial as the connection
                    // type, whatever the outcome.
                    UiThread.Run(() => tcp.F_TCP_IP_RESET_ALL());
                    PanelConnect.s_curConnType = EN_CONN_TYPE.SERIAL;
                    SerialState.s_HS_Connect = 0;
                    UiThread.Answer = null;
                }
            }
        }
    }
}
