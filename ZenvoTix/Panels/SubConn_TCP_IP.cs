/*
 * Provides the IP and port inputs for a TCP link and carries packet bytes over that socket.
 * F_TCP_IP_Connect checks the inputs, resets a live link whose target changed, and starts an
 * asynchronous connect. Its callback, Remote_Tcp_Connected, opens the stream, starts the receive
 * worker and sends two startup packets through PanelConnect.s_serialManager. Outgoing frames go
 * through F_TCP_SendData into a bounded queue that the TX worker drains onto the stream, while the
 * RX worker polls that stream and hands received bytes to SerialManager.s_QueBufReceive.
 * F_TCP_IP_RESET_ALL cancels both workers and closes the stream and client so the next connect
 * starts fresh.
 */
using FenvoniaCommon;
using FenvoniaCommon.BaseControls;
using FenvoniaCommon.BaseForms;
using FenvoniaCommon.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;


namespace ZenvoTix.Panels
{
    public class SubConn_TCP_IP : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Port of the current target. 0, like an empty m_sRemoteIP, means no target has been set;
        /// F_TCP_IP_RESET_ALL restores both values and F_TCP_IP_Connect compares against them.
        /// </summary>
        private int m_nRemotePort;
        /// <summary>
        /// Rebuilt on every connect attempt and set to null when the attempt fails; BeginConnect
        /// itself takes the address and port directly.
        /// </summary>
        private System.Net.IPEndPoint m_RemoteEP;
        private System.Net.Sockets.TcpClient m_tcpClient;
        private System.AsyncCallback m_tcpSend_Callback;
        /// <summary>
        /// Shared by both workers. A null value makes each worker loop stop.
        /// </summary>
        private System.Net.Sockets.NetworkStream m_tcp_TX_Stream;
        /// <summary>
        /// Assigned in the constructor, so it refers to the most recently constructed instance.
        /// </summary>
        internal static ZenvoTix.Panels.SubConn_TCP_IP s_self;
        private System.ComponentModel.IContainer components;
        private FenvoniaCommon.BaseControls.J11_LabelText_Dark txt_Port;
        private FenvoniaCommon.BaseControls.J40_LabelText_IP txt_IP;
        private string m_sRemoteIP;
        /// <summary>
        /// Guarded by locking on itself when frames are added or taken. It holds at most 50 frames.
        /// </summary>
        private System.Collections.Generic.Queue<byte[]> m_QueTCPSend;
        private System.ComponentModel.BackgroundWorker m_bgwTCP_SendTX;
        private System.ComponentModel.BackgroundWorker m_bgwTCP_SendRX;
        public SubConn_TCP_IP()
        {
            this.m_sRemoteIP = string.Empty;
            this.m_QueTCPSend = new System.Collections.Generic.Queue<byte[]>();
            this.m_bgwTCP_SendTX = new System.ComponentModel.BackgroundWorker();
            this.m_bgwTCP_SendRX = new System.ComponentModel.BackgroundWorker();
            this.InitializeComponent();
            ZenvoTix.Panels.SubConn_TCP_IP.s_self = this;
            this.UIChange();
            // Both workers accept cancellation so F_TCP_IP_RESET_ALL can ask them to stop.
            this.m_bgwTCP_SendTX.WorkerSupportsCancellation = (this.m_bgwTCP_SendRX.WorkerSupportsCancellation = true);
            this.m_bgwTCP_SendRX.DoWork += new System.ComponentModel.DoWorkEventHandler(this.M_tcpSend_RX_BGWork_DoWork);
            this.m_bgwTCP_SendTX.DoWork += new System.ComponentModel.DoWorkEventHandler(this.M_tcpSend_TX_BGWork_DoWork);
            // A frame queued while the worker was finishing found it still busy; it runs again
            // for that frame once it is free.
            this.m_bgwTCP_SendTX.RunWorkerCompleted += (s, e) => { try { if (this.m_QueTCPSend.Count > 0 && !this.m_bgwTCP_SendTX.IsBusy) this.m_bgwTCP_SendTX.RunWorkerAsync(); } catch { } };
            // Likewise, a connect that completed while a reset's cancelled RX worker was finishing
            // found it still busy; it runs again for the new stream once it is free.
            this.m_bgwTCP_SendRX.RunWorkerCompleted += (s, e) => { try { if (this.m_bgwTCP_SendRX.CancellationPending && this.m_tcp_TX_Stream != null && !this.m_bgwTCP_SendRX.IsBusy) this.m_bgwTCP_SendRX.RunWorkerAsync(); } catch { } };
        }
        private void UIChange()
        {
            this.SetLanguage();
            ((FenvoniaCommon.BaseControls.J10_LabelText_Base)this.txt_Port).F_SetInputNumberOnly();
            ((FenvoniaCommon.BaseControls.J10_LabelText_Base)this.txt_Port).F_SetMaxLength(5);
        }
        internal void SetLanguage()
        {
            this.txt_IP.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_H420_IP));
            ((FenvoniaCommon.BaseControls.J10_LabelText_Base)this.txt_Port).F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_H430_PORT));
        }
        internal void F_FocusInputText()
        {
            this.txt_IP.Focus();
        }
        internal bool F_TCP_IP_Connect()
        {
            try
            {

                System.Net.IPAddress iPAddress;
                // A field that does not parse as an address shows an error dialog and stops before
                // any state changes.
                if (!System.Net.IPAddress.TryParse(this.txt_IP.P_InputText, out iPAddress))
                {
                    new FenvoniaCommon.BaseForms.BaseMessageForm(FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_H440_IP_ERROR)).ShowDialog();
                    return false;
                }
                int nRemotePort = 0;
                try
                {
                    // An empty field makes Convert.ToInt32 throw. The catch turns that into 0, so
                    // the check below rejects it just like an entered 0.
                    nRemotePort = System.Convert.ToInt32(this.txt_Port.P_InputText);
                }
                catch
                {
                    nRemotePort = 0;
                }
                if (nRemotePort <= 0)
                {
                    new FenvoniaCommon.BaseForms.BaseMessageForm(FenvoniaCommon._DEF_LANG.GET_TEXT(FenvoniaCommon._DEF_LANG.ID_H450_PORT_ERROR)).ShowDialog();
                    return false;
                }
                if ((this.m_sRemoteIP != System.String.Empty && this.m_sRemoteIP != this.txt_IP.P_InputText) || (this.m_nRemotePort != 0 && this.m_nRemotePort != nRemotePort))
                {
                    if (this.m_tcpClient != null && this.m_tcpClient.Connected)
                    {
                        this.F_TCP_IP_RESET_ALL();
                    }
                }
                // The target is stored before connecting, so a failed attempt still leaves it as
                // the last target for the next comparison.
                this.m_sRemoteIP = this.txt_IP.P_InputText;
                this.m_nRemotePort = nRemotePort;
                // A connected client with an unchanged target is reused. No new socket is made;
                // only the two startup packets are sent again.
                if (this.m_tcpClient == null || !this.m_tcpClient.Connected)
                {
                    this.m_tcpClient = new System.Net.Sockets.TcpClient();
                    this.m_tcpSend_Callback = new System.AsyncCallback(this.Remote_Tcp_Connected);
                    // A port above 65535 makes this constructor throw. For example, 99999 passes
                    // the check above, then the outer catch logs the error and the method returns
                    // false.
                    this.m_RemoteEP = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(this.m_sRemoteIP), this.m_nRemotePort);
                    // BeginConnect returns at once and the outcome arrives in Remote_Tcp_Connected
                    // on another thread. A true result therefore means the attempt started, not
                    // that it succeeded.
                    this.m_tcpClient.BeginConnect(System.Net.IPAddress.Parse(this.m_sRemoteIP), this.m_nRemotePort, this.m_tcpSend_Callback, null);
                }
                else
                {
                    if (FenvoniaCommon._DEF_VERSION.DEBUG_PACKET_POPUP_ON)
                    {
                        AlcoMainForm.s_instance.F_DebugShow();
                    }
                    byte[] value = new byte[]
                    {1};
                    // Same packet pair that Remote_Tcp_Connected sends after a fresh connect.
                    PanelConnect.s_serialManager.F_SendPacket(64, 1, value);
                    PanelConnect.s_serialManager.F_SendPacket(70, 0, null);
                }
                return true;
            }
            catch (System.Exception value2)
            {
                FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("SubConn_TCP_IP/F_TCP_IP_Connect: " + value2.Message);
                return false;
            }
        }
        private void Remote_Tcp_Connected(System.IAsyncResult asyn)
        {
            try
            {
                // After a failed connect the client is not connected. Queued frames are dropped
                // because no stream exists to write them to.
                if (this.m_tcpClient == null || this.m_tcpClient.Client == null || !this.m_tcpClient.Connected)
                {
                    lock (this.m_QueTCPSend)
                    {
                        if (this.m_QueTCPSend.Count > 0)
                        {
                            this.m_QueTCPSend.Clear();
                        }
                    }
                    this.m_RemoteEP = null;
                }
                else
                {
                    // Any exception from EndConnect reaches the empty catch below, and the finally
                    // block still runs.
                    this.m_tcpClient.EndConnect(asyn);
                    this.m_tcp_TX_Stream = this.m_tcpClient.GetStream();
                    // Both timeouts are 3000 ms. A write that stalls that long throws inside the
                    // TX worker.
                    this.m_tcp_TX_Stream.ReadTimeout = (this.m_tcp_TX_Stream.WriteTimeout = 3000);
                    try
                    {
                        if (!this.m_bgwTCP_SendRX.IsBusy)
                        {
                            this.m_bgwTCP_SendRX.RunWorkerAsync();
                        }
                    }
                    catch
                    {
                    }
                    // Set only after the stream is open and the RX worker has been started.
                    SerialState.s_HS_Connect = 2;
                    if (FenvoniaCommon._DEF_VERSION.DEBUG_PACKET_POPUP_ON)
                    {
                        AlcoMainForm.s_instance.F_DebugShow();
                    }
                    byte[] value = new byte[]
                    {1};
                    PanelConnect.s_serialManager.F_SendPacket(64, 1, value);
                    PanelConnect.s_serialManager.F_SendPacket(70, 0, null);
                }
            }
            catch
            {
            }
            finally
            {

                // Cleared on every path, including failures swallowed by the catch, so a new
                // connect attempt is not blocked.
                PanelConnect.s_isConnecting = false;

            }
        }
        internal void F_TCP_SendData(byte[] bufData)
        {
            try
            {
                // Null or empty buffers are ignored and nothing is queued.
                if (bufData == null || bufData.Length == 0)
                {
                    return;
                }
                lock (this.m_QueTCPSend)
                {
                    // With 50 frames already waiting, a new frame is dropped without notice.
                    if (this.m_QueTCPSend.Count < 50)
                    {
                        this.m_QueTCPSend.Enqueue(bufData);
                    }
                }
                try
                {
                    // A worker that is already running picks up the new frame on its next loop
                    // pass.
                    if (!this.m_bgwTCP_SendTX.IsBusy)
                    {
                        this.m_bgwTCP_SendTX.RunWorkerAsync();
                    }
                }
                catch
                {
                }
            }
            catch (System.Exception value)
            {
                FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("SubConn_TCP_IP/F_TCP_SendData: " + value.Message);
            }
        }
        internal void F_TCP_IP_RESET_ALL()
        {
            try
            {
                // Clearing the target makes the next F_TCP_IP_Connect skip its change check and
                // open a new client.
                this.m_sRemoteIP = System.String.Empty;
                this.m_nRemotePort = 0;
                try
                {
                    // CancelAsync only sets a flag that each worker checks at the top of its loop.
                    // A worker busy writing or sleeping finishes that step first.
                    if (this.m_bgwTCP_SendTX.IsBusy)
                    {
                        this.m_bgwTCP_SendTX.CancelAsync();
                    }
                }
                catch
                {
                }
                try
                {
                    if (this.m_bgwTCP_SendRX.IsBusy)
                    {
                        this.m_bgwTCP_SendRX.CancelAsync();
                    }
                }
                catch
                {
                }
                this.m_QueTCPSend.Clear();
                if (this.m_tcp_TX_Stream != null)
                {
                    // The stream is closed before the client. A worker still reading or writing
                    // then fails, logs the error and ends.
                    this.m_tcp_TX_Stream.Close();
                    this.m_tcp_TX_Stream = null;
                }
                if (this.m_tcpClient != null)
                {
                    this.m_tcpClient.Close();
                    this.m_tcpClient = null;
                }
            }
            catch (System.Exception value)
            {
                FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("SubConn_TCP_IP/F_TCP_IP_RESET_ALL: " + value.Message);
            }
        }
        private void M_tcpSend_TX_BGWork_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                byte[] array = null;
                // Runs until cancelled, until the queue is empty, or until no stream is open.
                while (!this.m_bgwTCP_SendTX.CancellationPending)
                {
                    lock (this.m_QueTCPSend)
                    {
                        if (this.m_QueTCPSend.Count <= 0)
                        {
                            break;
                        }
                        // The frame is taken under the lock and written outside it, so
                        // F_TCP_SendData can keep queuing during a slow write.
                        array = this.m_QueTCPSend.Dequeue();
                    }
                    if (this.m_tcp_TX_Stream == null)
                    {
                        // A frame already dequeued when the stream is gone is discarded.
                        break;
                    }
                    // A failed or timed-out write ends the worker through the catch. Frames still
                    // queued stay there for the next run.
                    this.m_tcp_TX_Stream.Write(array, 0, array.Length);
                }
            }
            catch (System.Exception value)
            {
                FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("SubConn_TCP_IP/tcpSend_TX_BGWork_DoWork: " + value.Message);
            }
        }
        private void M_tcpSend_RX_BGWork_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                // Collects bytes until the stream has nothing more available.
                System.Collections.Generic.List<byte> list = new System.Collections.Generic.List<byte>();
                int num = 0;
                int millisecondsTimeout = 200;
                while (!this.m_bgwTCP_SendRX.CancellationPending)
                {
                    if (this.m_tcp_TX_Stream == null)
                    {
                        break;
                    }
                    // Bytes are read one at a time while data is available. A batch ends when the
                    // stream runs dry, so it holds whatever arrived together and need not match
                    // one packet.
                    if (this.m_tcp_TX_Stream.DataAvailable)
                    {
                        num = this.m_tcp_TX_Stream.ReadByte();
                        // ReadByte returns -1 at end of stream; that value is not stored.
                        if (num >= 0)
                        {
                            list.Add((byte)num);
                        }
                    }
                    else
                    {
                        if (list.Count > 0)
                        {
                            if (FenvoniaCommon._DEF_VERSION.DEBUG_PACKET_POPUP_ON)
                            {
                                AlcoMainForm.s_instance.F_DebugShow();
                            }
                            lock (SerialManager.s_QueBufReceive)
                            {
                                // The batch is copied into the shared receive queue under its
                                // lock. The SerialManager dequeue worker is then started if it is
                                // idle.
                                SerialManager.s_QueBufReceive.Enqueue(list.ToArray());
                            }
                            list.Clear();
                            try
                            {
                                if (!SerialManager.s_self.m_bgW_deQ.IsBusy)
                                {
                                    SerialManager.s_self.m_bgW_deQ.RunWorkerAsync();
                                }
                            }
                            catch
                            {
                            }
                        }
                        // The worker waits 200 ms whenever nothing is available. A quiet link uses
                        // little CPU, but received bytes can wait up to about 200 ms before the
                        // next poll.
                        System.Threading.Thread.Sleep(millisecondsTimeout);
                    }
                }
            }
            catch (System.Exception value)
            {
                FenvoniaCommon.Utils._SYSTEM_LOG.F_ERROR("SubConn_TCP_IP/tcpSend_RX_BGWork_DoWork: " + value.Message);
            }
        }
        /// <summary>
        /// Disposes the designer container, if one exists, and then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Lays out the IP field above the port field in a 500 by 200 panel. The tab order goes
        /// from IP to port.
        /// </summary>
        private void InitializeComponent()
        {
            this.txt_Port = new FenvoniaCommon.BaseControls.J11_LabelText_Dark();
            this.txt_IP = new FenvoniaCommon.BaseControls.J40_LabelText_IP();
            base.SuspendLayout();
            this.txt_Port.BackColor = System.Drawing.Color.Transparent;
            this.txt_Port.Location = new System.Drawing.Point(25, 130);
            this.txt_Port.Name = "txt_Port";
            this.txt_Port.P_Enabled = true;
            this.txt_Port.P_InputText = "";
            this.txt_Port.Size = new System.Drawing.Size(450, 35);
            this.txt_Port.TabIndex = 3;
            this.txt_IP.Location = new System.Drawing.Point(25, 40);
            this.txt_IP.Name = "txt_IP";
            this.txt_IP.P_InputText = "...";
            this.txt_IP.Size = new System.Drawing.Size(450, 35);
            this.txt_IP.TabIndex = 2;
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            base.Controls.Add(this.txt_IP);
            base.Controls.Add(this.txt_Port);
            base.DoubleBuffered = true;
            base.Name = "SubConn_TCP_IP";
            base.Size = new System.Drawing.Size(500, 200);
            base.ResumeLayout(false);
        }
    }
}
