/*
 * Lets the user pick a connection interface from tabs and connect to the device, then confirms the
 * link before handing control to the main form. A Connect click picks a path: a product listed in
 * DeviceHelper.s_supportedDevices is connected through its Device object and that device's own
 * interface, and any other product is connected through the sub panel of the selected tab.
 * Synchronous paths call AlcoMainForm.OnDeviceConnected directly. Asynchronous ones start a
 * BackgroundWorker that polls device status or the serial handshake state. The static flags
 * s_isConnecting, s_curConnType and s_bWaitConnectTimeout are shared by the click handlers, the
 * worker and DisconnectAllExceptOne, so clearing s_bWaitConnectTimeout from Cancel cuts the
 * worker's wait short.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using ZenvoTix.Devices;
using FenvoniaCommon;
using FenvoniaCommon.BaseForms;
using FenvoniaCommon.Utils;
using FenvoniaCommon.BaseControls;

namespace ZenvoTix.Panels
{
    public partial class PanelConnect : UserControl
    {
        /// <summary>
        /// Set at the end of the constructor, so it holds the most recently constructed panel;
        /// GetInstance returns it.
        /// </summary>
        internal static PanelConnect s_instance = null;
        /// <summary>
        /// TB_Main_SelectedTabChanged uses a position in this list as a tab index, so the order
        /// added in the constructor must match the tab order of TB_Main.
        /// </summary>
        private List<UserControl> m_listTabs = new List<UserControl>();

        /// <summary>
        /// Re-entry guard for Connect. It is set when a click starts and cleared on every early
        /// return, on synchronous success, and in the worker's finally block.
        /// </summary>
        internal static bool s_isConnecting = false;
        /// <summary>
        /// Runs BGW_DoWork off the UI thread; the Connect handler checks IsBusy so only one check
        /// runs at a time.
        /// </summary>
        private readonly BackgroundWorker m_bgwConnectionCheck = new BackgroundWorker();
        internal static SerialManager s_serialManager = new SerialManager();
        /// <summary>
        /// Starts at 0, matching the designer's P_SelectedIndex, so the first change event for tab
        /// 0 returns early.
        /// </summary>
        private int m_selectedTabIndex;

        internal static EN_CONN_TYPE s_curConnType = EN_CONN_TYPE.SERIAL;    // Serial Debug = 1. TCP/IP Debug = 2. USB Debug = 3. BLE Debug = 4.
        /// <summary>
        /// Set true just before the worker starts. DisconnectAllExceptOne(-1) clears it, which
        /// breaks the worker's wait loop and suppresses its failure dialogs.
        /// </summary>
        internal static bool s_bWaitConnectTimeout = false;

        public PanelConnect()
        {
            InitializeComponent();

            // Must follow InitializeComponent, because it configures the controls that call
            // creates.
            InitializeUI();
            TB_Main.m_tabEvent.SelectedTabChanged += TB_Main_SelectedTabChanged;

            // Serial, TCP, USB, BLE: this order is the index order the tab-change handler relies
            // on.
            m_listTabs.AddRange(new UserControl[] { SubConnSerial, SubConnTCP, SubConnUSB, SubConnBLE });

            m_bgwConnectionCheck.WorkerSupportsCancellation = true;
            m_bgwConnectionCheck.DoWork += BGW_DoWork;

            s_instance = this;
        }
        internal PanelConnect GetInstance()
        {
            return s_instance;
        }

        /// <summary>
        /// Leaves only the Serial and BLE tab names visible. It also hides the test-view button and
        /// its label unless DEBUG_PACKET_POPUP_ON is set.
        /// </summary>
        private void InitializeUI()
        {
            BTNDark_DebugConnection.F_SetTypeD();
            BTNDark_DebugConnection.m_bTextImageUpside = false;
            BTNDark_DebugConnection.F_SetText("OK");
            LBL_DebugConnectionType.SetTitle("TEST VIEW");
            chk_keepConnect.Visible = false;

            SetLanguage();
            TB_Main.F_SetTabNameVisible((int)EN_CONN_SELECTION.SIMULATOR, false);
            TB_Main.F_SetTabNameVisible((int)EN_CONN_SELECTION.TCPIP, false);
            TB_Main.F_SetTabNameVisible((int)EN_CONN_SELECTION.USB, false);

            if (!_DEF_VERSION.DEBUG_PACKET_POPUP_ON)
            {
                BTNDark_DebugConnection.Visible = LBL_DebugConnectionType.Visible = false;
            }
        }
        /// <summary>
        /// Rewrites every caption from the current language table, then forwards the call to each
        /// of the four sub panels. The debug label is reset to the serial name whatever tab is
        /// selected.
        /// </summary>
        internal void SetLanguage()
        {
            BTNSky_Connect.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_H010_CONNECT));
            BTNSky_Cancel.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_D320_CANCEL));

            TB_Main.F_SetName((int)EN_CONN_SELECTION.SERIAL, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_H210_SERIAL));
            TB_Main.F_SetName((int)EN_CONN_SELECTION.TCPIP, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_H410_ETHERNET));
            TB_Main.F_SetName((int)EN_CONN_SELECTION.USB, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_H310_USB));
            TB_Main.F_SetName((int)EN_CONN_SELECTION.BLE, _DEF_LANG.GET_TEXT(_DEF_LANG.ID_H510_BLE));

            LBL_DebugConnectionType.SetContent(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_H210_SERIAL));
            SubConnBLE.SetLanguage();
            SubConnSerial.SetLanguage();
            SubConnTCP.SetLanguage();
            SubConnUSB.SetLanguage();
        }
        private void Menu_Connection_Load(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Only SERIAL and BLE are accepted; any other index leaves the selection unchanged. A USB
        /// or TCPIP request from ShowOnlySupportedInterfaceTab therefore changes nothing.
        /// </summary>
        internal void SetSelectTabIndex(int _idx)
        {
            if (_idx == (int)EN_CONN_SELECTION.SERIAL ||
                _idx == (int)EN_CONN_SELECTION.BLE)  //Menu_Connection_User
            {
                this.TB_Main.P_SelectedIndex = _idx;
            }
        }
        /// <summary>
        /// Shows exactly one sub panel, the one whose list position equals the new tab index, then
        /// updates the debug label to that interface's name.
        /// </summary>
        private void TB_Main_SelectedTabChanged(object sender, TabEventArg e)
        {
            int index = e.SelectedIndex;
            if (m_selectedTabIndex == index)
                return;
            // An index past the four sub panels is ignored, and the current panel stays shown.
            if (m_listTabs.Count <= index)
                return;

            for (int i = 0; i < m_listTabs.Count; ++i)
            {
                if (i == index)
                    m_listTabs[i].Visible = true;
                else
                    m_listTabs[i].Visible = false;
            }

            m_selectedTabIndex = index;

            if (m_selectedTabIndex == (int)EN_CONN_SELECTION.TCPIP)
            {
                // Puts the caret in the TCP input so the user can type an address right away.
                SubConnTCP.F_FocusInputText();
            }
            if (index == (int)EN_CONN_SELECTION.SERIAL)
            {
                LBL_DebugConnectionType.SetContent(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_H210_SERIAL));
            }
            else if (index == (int)EN_CONN_SELECTION.TCPIP)
            {
                LBL_DebugConnectionType.SetContent(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_H410_ETHERNET));
            }
            else if (index == (int)EN_CONN_SELECTION.USB)
            {
                LBL_DebugConnectionType.SetContent(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_H310_USB));
            }
            else if (index == (int)EN_CONN_SELECTION.BLE)
            {
                LBL_DebugConnectionType.SetContent(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_H510_BLE));
            }
        }
        /// <summary>
        /// For BLE and SERIAL, swaps which of the two tab names is visible before selecting it. USB
        /// and TCPIP only compute a tab, and any other interface value returns without changes.
        /// </summary>
        internal void ShowOnlySupportedInterfaceTab(CommInterface p_commInterfaceType)
        {
            int tab;

            if (p_commInterfaceType == CommInterface.USB)
            {
                tab = (int)EN_CONN_SELECTION.USB;
            }
            else if (p_commInterfaceType == CommInterface.BLE)
            {
                TB_Main.F_SetTabNameVisible((int)EN_CONN_SELECTION.BLE, true);
                TB_Main.F_SetTabNameVisible((int)EN_CONN_SELECTION.SERIAL, false);
                tab = (int)EN_CONN_SELECTION.BLE;
            }
            else if (p_commInterfaceType == CommInterface.SERIAL)
            {
                TB_Main.F_SetTabNameVisible((int)EN_CONN_SELECTION.BLE, false);
                TB_Main.F_SetTabNameVisible((int)EN_CONN_SELECTION.SERIAL, true);
                tab = (int)EN_CONN_SELECTION.SERIAL;
            }
            else if (p_commInterfaceType == CommInterface.TCPIP)
            {
                tab = (int)EN_CONN_SELECTION.TCPIP;
            }
            else  // Irregular device
                return;

            SetSelectTabIndex(tab);
        }
        /// <summary>
        /// Starts a connection for the current product. Whether the worker then runs depends on
        /// s_isConnecting and isAsync as left by the chosen path.
        /// </summary>
        private void BTNSky_Connect_MouseClick(object sender, MouseEventArgs e)
        {
            if (s_isConnecting == true)
                return;
            s_isConnecting = true;

            bool isAsync = false;
            string curSelectedDeviceName = AlcoMainForm.s_curSelectedProductName;

            // Supported products choose the path by the device's commInterface, not by the
            // selected tab.
            if (ZenvoTix.Devices.DeviceHelper.s_supportedDevices.Contains(curSelectedDeviceName))
            {
                Device curSelectedDevice = ZenvoTix.Devices.DeviceHelper.GetDevice(curSelectedDeviceName, false);

                if (curSelectedDevice.commInterface == CommInterface.SERIAL)
                {
                    // In simulation mode an empty port is accepted, so the connect proceeds
                    // without a chosen COM port.
                    if ((_DEF_VERSION.DEBUG_SIMULATION_MODE == false) && SubConnSerial.Port == "")
                    {
                        BaseMessageForm form = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_H240_SELECT_COM_PORT));
                        form.ShowDialog();
                        s_isConnecting = false;
                        return;
                    }

                    s_curConnType = EN_CONN_TYPE.SERIAL;
                    // These handlers are attached on each serial connect attempt before Connect
                    // runs, so data received during connection reaches the info and log panels.
                    curSelectedDevice.ReceivedBasicInfo += AlcoMainForm.s_instance.UC_DeviceInfoPanel.SetDeviceInformation;
                    curSelectedDevice.ReceivedBasicInfo += AlcoMainForm.s_instance.UC_TestLogsDisplayPanel.SetDeviceInformation;
                    curSelectedDevice.ReceivedTestLog += AlcoMainForm.s_instance.UC_TestLogsDisplayPanel.AddTestRowAF100X;
                    curSelectedDevice.CompletedTestLog += AlcoMainForm.s_instance.UC_TestLogsDisplayPanel.OnScanLogCompleted;
                    // s_isConnecting stays true here, so the worker runs afterwards and reads the
                    // device's CommStatus.
                    curSelectedDevice.Connect(SubConnSerial.Port, SubConnSerial.Baudrate);
                }
                else if (curSelectedDevice.commInterface == CommInterface.BLE)
                {
                    string curSelectedMacAddress = SubConnBLE.GetSelectedMACAddress();
                    if (curSelectedMacAddress == "")
                    {
                        BaseMessageForm form = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_H540_SELECT_DEVICE));
                        form.ShowDialog();
                        s_isConnecting = false;
                        return;
                    }

                    s_curConnType = EN_CONN_TYPE.BLE;
                    curSelectedDevice.Connect();
                }
            }
            else
            {
                // Products not listed in DeviceHelper use the tab the user selected.
                if (m_selectedTabIndex == (int)EN_CONN_SELECTION.SERIAL)
                {
                    s_curConnType = EN_CONN_TYPE.SERIAL;
                    if (SubConnSerial.Port == "")
                    {
                        BaseMessageForm form = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_H240_SELECT_COM_PORT));
                        form.ShowDialog();
                        s_isConnecting = false;
                        return;
                    }

                    if(SubPanelMenu.P_bUseLoginRegister_50U)
                    {
                        // In login-register mode, reception starts first and then command 64 (one
                        // byte of value 1) and command 70 (no payload) are sent. Success is left
                        // to the worker, which watches SerialState.s_HS_Connect.
                        s_serialManager.F_StartReceiveSerial(SubConnSerial.Port, SubConnSerial.Baudrate);

                        byte[] m_bytes = { (byte)1 };
                        s_serialManager.F_SendPacket(64, (byte)m_bytes.Length, m_bytes);
                        s_serialManager.F_SendPacket(70, 0x00, null);
                    }
                    else
                    {
                        // On synchronous success the flag is cleared, so no worker starts. On
                        // failure the flag stays true, so the worker still waits for a handshake.
                        if (SubConnSerial.Connect(SubConnSerial.Port, SubConnSerial.Baudrate))
                        {
                            s_isConnecting = false;
                            AlcoMainForm.s_instance.OnDeviceConnected();
                        }
                    }

                }
                // TCP
                else if (m_selectedTabIndex == (int)EN_CONN_SELECTION.TCPIP)
                {
                    s_curConnType = EN_CONN_TYPE.TCP;
                    // Both flags take the result: true starts the worker, false leaves nothing
                    // running and the flag cleared.
                    isAsync = s_isConnecting = SubConnTCP.F_TCP_IP_Connect();
                }
                // USB
                else if (m_selectedTabIndex == (int)EN_CONN_SELECTION.USB)
                {
                    s_curConnType = EN_CONN_TYPE.USB;
                    SubConnUSB.F_USB_Connect();
                    // USB finishes here with no background check.
                    s_isConnecting = false;
                }
                // BLE
                else if (m_selectedTabIndex == (int)EN_CONN_SELECTION.BLE)
                {
                    s_curConnType = EN_CONN_TYPE.BLE;
                    // A true result keeps the flag set, so the worker waits for the BLE handshake.
                    s_isConnecting = SubConnBLE.ConnectSelectedDevice();
                }
            }

            // Other connection in Menu_Connection closes
            DisconnectAllExceptOne(m_selectedTabIndex);

            // Runs after DisconnectAllExceptOne has closed the other interfaces. Uses
            // m_selectedTabIndex even on the supported-device path.
            try
            {
                if ((s_isConnecting | isAsync) && !m_bgwConnectionCheck.IsBusy)
                {
                    s_bWaitConnectTimeout = true;
                    m_bgwConnectionCheck.RunWorkerAsync();
                }
            }
            catch (Exception)
            {
                // Clears the guard if starting the worker throws, so Connect can be clicked again.
                s_isConnecting = false;
            }
        }

        /// <summary>
        /// Runs on a worker thread, and its message dialogs are shown from that thread.
        /// </summary>
        private void BGW_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                string curSelectedDeviceName = AlcoMainForm.s_curSelectedProductName;

                if (ZenvoTix.Devices.DeviceHelper.s_supportedDevices.Contains(curSelectedDeviceName))
                {
                    Device curSelectedDevice = ZenvoTix.Devices.DeviceHelper.GetDevice(curSelectedDeviceName, false);

                    // For supported devices the status is read once, with no wait loop. A failure
                    // dialog appears only if the wait was not cancelled.
                    if (curSelectedDevice.CommStatus != CommStatus.CONNECTED)
                    {
                        if (s_bWaitConnectTimeout)
                        {
                            BaseMessageForm messageForm = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_H710_CONNECTION_FAILED));
                            messageForm.ShowDialog();
                        }
                        return;
                    }

                    if (!curSelectedDevice.GetBasicInformation())
                    {
                        // Resets every interface, which also clears s_bWaitConnectTimeout.
                        DisconnectAllExceptOne(-1);
                        BaseMessageForm form = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_H710_CONNECTION_FAILED));
                        form.ShowDialog();
                        AlcoMainForm.s_instance.UC_DeviceInfoPanel.ClearDeviceInfomation();
                        return;
                    }

                    AlcoMainForm.s_instance.OnDeviceConnected();
                }
                else
                {
                    // Each try sleeps 100 ms: 100 tries is about 10 s, and 300 for BLE is about 30
                    // s. The loop ends early on a handshake or a cancel.
                    int _nMaxRetryCount = 100;
                    if (s_curConnType == EN_CONN_TYPE.BLE)   //Delay 30 seconds to transfer BLE table.
                    {
                        _nMaxRetryCount = 300;
                    }

                    for (int k = 0; k < _nMaxRetryCount; k++)    // Wait for maximum 10 seconds.
                    {
                        Thread.Sleep(100);
                        if (SerialState.s_HS_Connect >= 1 || s_bWaitConnectTimeout == false)
                        {
                            break;
                        }
                    }

                    bool bContinueTestView = true;
                    // A zero handshake state after the loop means no handshake arrived or the wait
                    // was cancelled.
                    if (SerialState.s_HS_Connect == 0)
                    {
                        if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON)
                        {
                            // With the debug flag set, a timeout asks whether to continue anyway;
                            // a cancel skips the question and stops.
                            if (s_bWaitConnectTimeout)
                            {
                                BaseMessageForm messageForm = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_H710_CONNECTION_FAILED) + " Continue for test?", BaseMessageForm.MW_BUTTON_TYPE.BUTTON_2);
                                bContinueTestView = (messageForm.ShowDialog() == DialogResult.OK);
                            }
                            else
                                bContinueTestView = false;
                        }    //Just test mode...
                        else
                        {
                            if (s_bWaitConnectTimeout)
                            {
                                BaseMessageForm messageForm = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_H710_CONNECTION_FAILED));
                                messageForm.ShowDialog();
                            }
                            return;
                        }
                    }

                    if (bContinueTestView)
                    {
                        // During a software change the main form is not notified, and the worker
                        // just ends.
                        if (SerialState.s_dlg_enum != DLG_ENUM.DLG_SOFTWARE_CHANGE_ENUM)        // OTA
                        {
                            // Pauses 300 ms before command 69 is sent on serial links, then
                            // notifies the main form.
                            Thread.Sleep(300);

                            if (s_curConnType == EN_CONN_TYPE.SERIAL)
                            {
                                s_serialManager.F_SendPacket(69, 0x00, null);
                            }
                            AlcoMainForm.s_instance.OnDeviceConnected();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _SYSTEM_LOG.F_ERROR("Menu_Connection/m_bgwConnected_DoWork: " + ex.Message);
            }
            finally
            {
                // Runs on every exit, including early returns, so Connect is unlocked once the
                // worker ends.
                s_isConnecting = false;
            }
        }

        /// <summary>
        /// Clears serial state flags and login-register mode, and restores the info panels. It then
        /// closes every interface and returns to the start menu.
        /// </summary>
        private void BTNSky_Cancel_MouseClick(object sender, MouseEventArgs e)
        {
            SerialState.s_HS_Connect = (int)S_CONNECTION.S_DISCONNECT;          // Avoid wrong connection state initializing
            SerialState.s_Log_Delete_action_f = false;
            SubPanelMenu.P_bUseLoginRegister_50U = false;

            AlcoMainForm.s_instance.M_ctrl_information.Visible = false;
            AlcoMainForm.s_instance.UC_DeviceInfoPanel.Visible = true;
            AlcoMainForm.s_instance.SetUserIdOrDeviceName("");

            DisconnectAllExceptOne(-1);
            AlcoMainForm.s_instance.ShowPanelOnTop(EN_KEY_MENU._MENU_01_START, true);
        }

        /// <summary>
        /// Closes every interface except the one at _nUseIndex. The serial sub panel is not touched
        /// here. Passing -1 closes all and clears s_bWaitConnectTimeout. For example, BLE with a
        /// supported product keeps DeviceHelper and BLE and resets TCP and USB. SERIAL keeps
        /// DeviceHelper and resets TCP, USB and BLE.
        /// </summary>
        internal void DisconnectAllExceptOne(int _nUseIndex)
        {
            // A supported device is kept while the serial tab is in use, or while the BLE tab is
            // in use for a supported product.
            if (_nUseIndex != (int)EN_CONN_SELECTION.SERIAL &&
                !(_nUseIndex == (int)EN_CONN_SELECTION.BLE && DeviceHelper.s_supportedDevices.Contains(AlcoMainForm.s_curSelectedProductName)))
                DeviceHelper.Reset();

            // Each branch resets one interface unless it is the kept one.
            if (_nUseIndex != (int)EN_CONN_SELECTION.TCPIP)
            {
                SubConnTCP.F_TCP_IP_RESET_ALL();
            }
            if (_nUseIndex != (int)EN_CONN_SELECTION.USB)
            {
                SubConnUSB.F_USB_RESET_ALL();
            }
            if (_nUseIndex != (int)EN_CONN_SELECTION.BLE)
            {
                SubConnBLE.Reset(true);
            }
            if (_nUseIndex == -1)
                s_bWaitConnectTimeout = false;
        }
        /// <summary>
        /// Only when the panel is visible and wider than 480 px, it scales and centres TB_Main. At
        /// 960x540: w = 960*1100/1280 = 825, h = 540*580/720 = 435, x = (960-825)/2 = 67, y =
        /// (540-435)/2 = 52.
        /// </summary>
        private void Ctrl_Connection_SizeChanged(object sender, EventArgs e)
        {
            if (this.Visible == true)
            {
                if (this.Width > 480)
                {
                    int nOrgW = 1100;      // BTNSky_LogTransfer.Right 측정과 비율계산 결과
                    int nOrgH = 580;       // TB_Main.Bottom 측정과 비율계산 결과

                    int w = this.Width * nOrgW / 1280;
                    int h = this.Height * nOrgH / 720;

                    //정중앙좌표잡아주기
                    int x = (this.Width - w) / 2;
                    int y = (this.Height - h) / 2;

                    TB_Main.Size = new Size(w, h);
                    TB_Main.Location = new System.Drawing.Point(x, y);

                    // With the designer's checkbox at y 380 and height 37, both buttons move to
                    // top 437.
                    BTNSky_Connect.Top = BTNSky_Cancel.Top = chk_keepConnect.Bottom + 20;
                }
            }
        }

        /// <summary>
        /// Sets the connection type from the selected tab. In debug builds, after confirmation, it
        /// reports the device as connected without any link being made.
        /// </summary>
        private void M_btnDark_TestView_MouseClick(object sender, MouseEventArgs e)
        {
            if (m_selectedTabIndex == (int)EN_CONN_SELECTION.SERIAL)
            {
                s_curConnType = EN_CONN_TYPE.SERIAL;
            }
            else if (m_selectedTabIndex == (int)EN_CONN_SELECTION.TCPIP)
            {
                s_curConnType = EN_CONN_TYPE.TCP;
            }
            else if (m_selectedTabIndex == (int)EN_CONN_SELECTION.USB)
            {
                s_curConnType = EN_CONN_TYPE.USB;
            }
            else if (m_selectedTabIndex == (int)EN_CONN_SELECTION.BLE)
            {
                s_curConnType = EN_CONN_TYPE.BLE;
            }

            if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON)
            {
                BaseMessageForm messageForm = new BaseMessageForm("Continue for test?", BaseMessageForm.MW_BUTTON_TYPE.BUTTON_2);
                if (messageForm.ShowDialog() == DialogResult.OK)
                {
                    AlcoMainForm.s_instance.OnDeviceConnected();
                }
            }
        }
    }
}
