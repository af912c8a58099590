/*
 * A debug window that lists sent and received packet strings in two side-by-side single-column
 * grids, newest at the top. Callers on any thread use AddSentPacket and AddReceivedPacket, which
 * move the work to the UI thread, empty the grid once it holds over 10000 rows, and insert at the
 * top. A user close hides the form instead of disposing it, and the checkboxes set a static
 * display-stop flag and TopMost.
 */
using System;
using System.Windows.Forms;

namespace ZenvoTix {
    public partial class DebugForm : Form {
        /// <summary>
        /// Starts true and is set back to true whenever a user close hides the form; nothing here
        /// sets it false.
        /// </summary>
        internal bool isHidden = true;
        /// <summary>
        /// Static, so it is shared by every instance; only the STOP DISPLAY checkbox writes it
        /// here.
        /// </summary>
        internal static bool isLoggingStopped = false;

        public DebugForm() {
            InitializeComponent();
            // Changing Checked raises CheckedChanged, so the form starts TopMost.
            CB_BringToFront.Checked = true;
            this.Icon = Properties.Resources.MANAGEMENT;

            //col 생성
            DGV_SentPackets.Columns.Add("col_data", "Sent Packets");
            DGV_ReceivedPackets.Columns.Add("col_data", "Received Packets");

            // Fill replaces the designer's AllCells on the received grid, so each single column
            // stretches to its grid's width.
            DGV_SentPackets.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            DGV_ReceivedPackets.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
        }

        /// <summary>
        /// Cancelling a user close keeps the form and its rows alive, so callers
        /// can reshow the same instance; application exit or shutdown still closes it.
        /// </summary>
        private void DebugForm_FormClosing(object sender, FormClosingEventArgs e) {
            if(e.CloseReason != CloseReason.UserClosing) {
                return;
            }
            isHidden = true;
            this.Hide();
            e.Cancel = true;
        }





        private delegate void AddSentPacketDelegate(string _data);
        /// <summary>
        /// From another thread it re-enters itself through Invoke, blocking the caller until the UI
        /// thread has added the row.
        /// </summary>
        internal void AddSentPacket(string _data) {
            if(InvokeRequired) {
                Invoke(new AddSentPacketDelegate(AddSentPacket), new object[] { _data });
                return;
            }

            try {
                // Past 10000 rows the whole grid is emptied rather than trimmed.
                if(DGV_SentPackets.RowCount > 10000) {
                    DGV_SentPackets.Rows.Clear();
                }

                if(_data != "") {
                    DGV_SentPackets.Rows.Insert(0, _data);
                }

                DGV_SentPackets.ClearSelection();
                // Selects the newest row at index 0; with empty data on an empty grid this index
                // throws and the catch ends the call.
                DGV_SentPackets.Rows[0].Selected = true;
            }catch {

            }
        }


        private delegate void AddReceivedPacketDelegate(string _data);
        internal void AddReceivedPacket(string _data) {
            if(InvokeRequired) {
                Invoke(new AddReceivedPacketDelegate(AddReceivedPacket), new object[] { _data });
                return;
            }

            try {
                if(DGV_ReceivedPackets.RowCount > 10000) {
                    DGV_ReceivedPackets.Rows.Clear();
                }

                if(_data != "") {
                    DGV_ReceivedPackets.Rows.Insert(0, _data);
                }

                DGV_ReceivedPackets.ClearSelection();
                DGV_ReceivedPackets.Rows[0].Selected = true;
            }catch {

            }
        }





        private void DebugForm_SizeChanged(object sender, EventArgs e) {
            // Uses the outer form size, e.g. Width 600 and Height 400 give Left 305, both widths
            // 267 and both heights 312.
            DGV_ReceivedPackets.Left = this.Width / 2 + 5;

            DGV_SentPackets.Width = DGV_ReceivedPackets.Width = this.Width - 28 - DGV_ReceivedPackets.Left;
            DGV_SentPackets.Height = DGV_ReceivedPackets.Height = this.Height - 88;
        }

        private void CB_LoggingStopped_CheckedChanged(object sender, EventArgs e) {
            isLoggingStopped = CB_LoggingStopped.Checked;
        }

        internal void BTN_Clear_Click(object sender, EventArgs e) {
            DGV_SentPackets.Rows.Clear();
            DGV_ReceivedPackets.Rows.Clear();
        }

        private void CB_BringToFront_CheckedChanged(object sender, EventArgs e) {
            try {
                this.TopMost = CB_BringToFront.Checked;
            }catch {

            }
        }

        private void DGV_SentPackets_SizeChanged(object sender, EventArgs e) {
            try {
                if(DGV_SentPackets.ColumnCount > 0) {
                    DGV_SentPackets.Columns[0].Width = DGV_SentPackets.Width; //칼럼 너비 조정
                }
            }catch {

            }
        }

        private void DebugForm_Load(object sender, EventArgs e) {
            // Sizes the sent grid's column once at load; the handler ignores its arguments, so
            // nulls are fine.
            DGV_SentPackets_SizeChanged(null, null);
        }
    }
}
