/*
 * Finds a USB device by polling, shows its name in the device combo, connects to it and moves
 * packets between the app and the device on background threads. Once the control has loaded,
 * showing it starts a finding worker that calls F_USB_Search every 300 ms, and hiding it cancels
 * that worker. F_USB_Connect sends the opening packets through PanelConnect.s_serialManager.
 * F_USB_SendData queues outgoing buffers and starts the RX/TX worker. That worker alternates one
 * send with one receive and hands received buffers to SerialManager's shared receive queue.
 * F_USB_RESET_ALL clears the combo and cancels both workers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using FenvoniaCommon;
using FenvoniaCommon.Utils;

namespace ZenvoTix.Panels
{
    public partial class SubConn_USB : UserControl
    {
        /// Singleton: 그 자신을 가리키는 Pointer
        internal static SubConn_USB s_self;
        
        /// <summary>
        /// Set by Load; VisibleChanged ignores visibility changes until this is true.
        /// </summary>
        private bool m_bCtrlLoaded = false;
        
        private BackgroundWorker m_bgwFinding = new BackgroundWorker();
        private BackgroundWorker m_bgw_RX_TX = new BackgroundWorker();

        /// <summary>
        /// Shared between callers of F_USB_SendData and the RX/TX worker, so every access locks on
        /// the queue itself; it never holds more than 50 buffers.
        /// </summary>
        private Queue<byte[]> m_QueUSBSend = new Queue<byte[]>();

        // ST 코드를 랩핑한 인스턴스
        private ST_DFU_Demo m_DFU_demo = new ST_DFU_Demo();

        private string m_deviceName = string.Empty;
        /// <summary>
        /// One-element item list for the combo; an empty string means no device and makes
        /// F_USB_AddItems clear the combo.
        /// </summary>
        private string[] m_displayedName = new string[1];

        /// 생성자
        public SubConn_USB()
        {
            this.InitializeComponent();

            // Overwritten on each construction, so the most recently created instance is the one
            // reached through s_self.
            s_self = this;

            this.SetLanguage();

            this.m_displayedName[0] = string.Empty;
            // Cached so that calls from the finding worker can re-enter F_USB_AddItems on the UI
            // thread through Invoke.
            this.m_F_USB_AddItems_CB = new F_USB_AddItems_CB(this.F_USB_AddItems);

            this.m_bgw_RX_TX.WorkerSupportsCancellation =
                this.m_bgwFinding.WorkerSupportsCancellation = true;
            this.m_bgwFinding.DoWork += new DoWorkEventHandler(this.M_bgwFinding_DoWork);
            this.m_bgw_RX_TX.DoWork += new DoWorkEventHandler(this.M_bgw_RX_TX_DoWork);
        }

        internal void SetLanguage()
        {
            this.cBox_USB_Device.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_H320_DFU) + " " + _DEF_LANG.GET_TEXT(_DEF_LANG.ID_H031_DEVICE));//Device
            this.btnD_Search.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_H330_SEARCH));//Search
        }

        private void SubConn_USB_Load(object sender, EventArgs e)
        {
            this.m_bCtrlLoaded = true;
        }

        private void M_btnD_Search_MouseClick(object sender, MouseEventArgs e)
        {
            this.F_USB_Search();
        }

        delegate void F_USB_AddItems_CB();
        F_USB_AddItems_CB m_F_USB_AddItems_CB;

        private void F_USB_Search()
        {
            // Runs on the finding worker or on the UI thread after a Search click. The combo is
            // refilled only when the name changes: "" then "A" fills it, and a second "A" does
            // nothing.
            this.m_DFU_demo.F_FindDevice(ref this.m_deviceName);

            if (this.m_displayedName[0] != this.m_deviceName)
            {
                this.m_displayedName[0] = this.m_deviceName;
                this.F_USB_AddItems();
            }
        }

        private void F_USB_AddItems()
        {
            if (this.InvokeRequired)
            {
                // Invoke is synchronous, so the finding worker waits until the combo is updated.
                this.Invoke(this.m_F_USB_AddItems_CB);
                return;
            }

            if (this.m_displayedName[0] == string.Empty)
                this.cBox_USB_Device.F_SetItemsAll(null);
            else
                this.cBox_USB_Device.F_SetItemsAll(this.m_displayedName);
        }

        private void M_bgwFinding_DoWork(object sender, DoWorkEventArgs e)
        {
            // Each pass searches and then sleeps 300 ms, until CancelAsync is requested.
            while (!this.m_bgwFinding.CancellationPending)
            {
                this.F_USB_Search();

                // 0.3초에 한번씩 USB를 검색
                Thread.Sleep(300);
            }
        }

        internal void F_USB_Connect()
        {
            try
            {
                // The flags, packets and OnDeviceConnected run only on a successful connect; on
                // failure s_isConnecting is left unchanged, and exceptions are logged without
                // being rethrown.
                if (this.m_DFU_demo.F_ConnectDevice())
                {
                    SerialState.s_HS_Connect = 3; // USB로 붙었다는 표시
                    if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON)
                        AlcoMainForm.s_instance.F_DebugShow();

                    byte[] bufData = { 0x1 };
                    PanelConnect.s_serialManager.F_SendPacket(0x40, (byte)bufData.Length, bufData);  // 0x40 : Connect
                    PanelConnect.s_serialManager.F_SendPacket(0x46, 0, null);  // 0x46 : ReqDevInfo
                    PanelConnect.s_isConnecting = false;

                    AlcoMainForm.s_instance.OnDeviceConnected();
                }
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("SubConn_USB/F_DFU_Connect: " + ex.Message);
            }
        }

        delegate void F_USB_RESET_ALL_CB();
        /// <summary>
        /// Clearing m_displayedName means the next search that finds any name counts as a change
        /// and fills the combo again. CancelAsync only requests a stop: each worker exits at its
        /// next loop check.
        /// </summary>
        internal void F_USB_RESET_ALL()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new F_USB_RESET_ALL_CB(this.F_USB_RESET_ALL));
                return;
            }

            try
            {
                this.cBox_USB_Device.F_SetItemsAll(null);
                this.m_displayedName[0] = string.Empty;

                if (this.m_bgw_RX_TX.IsBusy)
                    this.m_bgw_RX_TX.CancelAsync();
                if (this.m_bgwFinding.IsBusy)
                    this.m_bgwFinding.CancelAsync();

            }
            catch { }
        }

        internal void F_USB_SendData(byte[] bufData)
        {
            try
            {
                if (bufData == null || bufData.Length == 0)
                    return;

                lock (this.m_QueUSBSend)
                {
                    // When 50 buffers are already waiting, the new buffer is dropped.
                    if (this.m_QueUSBSend.Count < 50)
                        this.m_QueUSBSend.Enqueue(bufData); // queue에 담고 처리.
                }

                try
                {
                    // RunWorkerAsync throws while the worker is busy, and the empty catch swallows
                    // that if the worker starts between the check and the call.
                    if (!this.m_bgw_RX_TX.IsBusy)
                        this.m_bgw_RX_TX.RunWorkerAsync();
                }
                catch { }

            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("SubConn_USB/F_USB_SendData: " + ex.Message);
            }
        }

        private void M_bgw_RX_TX_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Each pass sends at most one queued buffer, tries one receive and sleeps 10 ms,
                // so 50 queued buffers take at least 500 ms to drain.
                int i_ms = 10;
                byte[] bufData = null;

                while (!this.m_bgw_RX_TX.CancellationPending)
                {
                    // A zero device handle ends the worker; the next F_USB_SendData starts it
                    // again.
                    if(this.m_DFU_demo.m_DFU_hDevice == System.IntPtr.Zero)
                        break;

                    // 1. Send
                    bufData = null;
                    lock (this.m_QueUSBSend)
                    {
                        if (this.m_QueUSBSend.Count > 0)
                            bufData = this.m_QueUSBSend.Dequeue();
                    }

                    // The send runs outside the lock, so callers are not blocked while USB I/O is
                    // in progress.
                    if (bufData != null)
                        this.m_DFU_demo.F_DFU_SendData(bufData);

                    // 2. Receive
                    bufData = null;
                    bufData = this.m_DFU_demo.F_DFU_ReceiveData();
                    if (bufData != null)
                    {
                        if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON)
                            AlcoMainForm.s_instance.F_DebugShow();

                        // Received data joins the same receive queue as the serial path, and
                        // SerialManager's dequeue worker is started if it is idle so that the data
                        // gets parsed.
                        lock (SerialManager.s_QueBufReceive)
                        {
                            SerialManager.s_QueBufReceive.Enqueue(bufData);
                        }

                        bufData = null;

                        try
                        {
                            if (!SerialManager.s_self.m_bgW_deQ.IsBusy)
                                SerialManager.s_self.m_bgW_deQ.RunWorkerAsync();
                        }
                        catch { }
                    }
                    Thread.Sleep(i_ms); 
                }
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("SubConn_USB/m_bgw_RX_TX_DoWork: " + ex.Message);
            }
        }

        private void SubConn_USB_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                // When visible, polling starts if it is not already running; when hidden, a cancel
                // is requested.
                if (this.m_bCtrlLoaded)
                {
                    if (this.Visible)
                    {
                        if (!this.m_bgwFinding.IsBusy)
                            this.m_bgwFinding.RunWorkerAsync();
                    }
                    else
                    {
                        if (this.m_bgwFinding.IsBusy)
                            this.m_bgwFinding.CancelAsync();
                    }
                }
            }
            catch { }
        }
    }
}
