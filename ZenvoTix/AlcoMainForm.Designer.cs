using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Resources;
using System.Drawing;

using Devices = ZenvoTix.Devices.DeviceHelper;
using FenvoniaCommon;
using FenvoniaCommon.BaseControls;
using FenvoniaCommon.BaseForms;
using FenvoniaCommon.FileHelpers;
using FenvoniaCommon.Utils;
using ZenvoTix.Panels;
using static FenvoniaCommon.BaseControls.A11_Button_Icon;
using System.Threading;

using Bgw = System.ComponentModel.BackgroundWorker;
using Bgw_E = System.ComponentModel.DoWorkEventArgs;

namespace ZenvoTix
{
	public class AlcoMainForm : BaseMainForm
	{  
		//===================================================================================
		internal static AlcoMainForm s_instance = null;	//main form singletone
		public AlcoMainForm()
		{
			this.InitializeComponent();
			this.InitializeUI();

			s_instance = this;		// Singleton
			BaseMessageForm.s_parent = this;
			m_bgwSettings.WorkerSupportsCancellation = true;
			m_bgwSettings.DoWork += new DoWorkEventHandler(this.M_bgwSettings_DoWork);
		}
		public static AlcoMainForm Instance
		{
			get
			{
				return s_instance;
			}
		}
		static AlcoMainForm() // Automatic initialization of static member 
		{
			SettingFile.Load();
			DeviceTypeFile.Load();
			LanguageFile.Save();
			EventCodeFile.Save(false);
			ComboListFile.Save(false);

			_DEF_IMAGE.ICON_MANAGEMENT = ZenvoTix.Properties.Resources.MANAGEMENT;
		}

		//===================================================================================
		private System.ComponentModel.IContainer components = null;
		private DoubleBufferPanel DBP_TopMenu;
		private DoubleBufferPanel LBL_IconUnderBar;
		private DoubleBufferPanel DBP_LeftPanel;
		private System.Windows.Forms.Label LBL_InfoLine;
		private G33_Combo_White CB_LanguageList;

		internal static byte s_nWaitingSettings = 0;
		public SubPanelDeviceInfo UC_DeviceInfoPanel = new SubPanelDeviceInfo(); // ---------------	left top sub panel
		private SubPanelMenu UC_TopIconMenuPanel = new SubPanelMenu(); // ------------------------	top icons panel

		// Main panel
		public  BasicInfoPanel		  M_ctrl_information	= new BasicInfoPanel();  // 10 MY information
		private PanelStart			  UC_DeviceListPanel	= new PanelStart();  // 1
		private Menu02_Login		  M_menu02_Login		= new Menu02_Login();  // 2
		public  PanelConnect		  UC_DeviceConnectionPanel	= new PanelConnect();  // 3
		private Menu04_ResetSoftware  M_menu04_ResetSoftware	= new Menu04_ResetSoftware();  // 4
		// Menu
		private MenuIcon11_Register	  M_menu11_Register		= new MenuIcon11_Register();
		private MenuIcon12_Diagnostic M_menu12_Diagnostic	= new MenuIcon12_Diagnostic();  // 12
		private MenuIcon13_Calibration	M_menu13_Calibration	= new MenuIcon13_Calibration();  // 13
		private MenuIcon14_Pairing	  M_menu14_Pairing		= new MenuIcon14_Pairing();  // 14
		private MenuIcon15_Settings	  M_menu15_Settings		= new MenuIcon15_Settings();  // 15
		private MenuIcon17_Firmware	  M_menu17_Firmware		= new MenuIcon17_Firmware();  // 17
		private MenuIcon16_EventLog	  M_menu16_EventLog		= new MenuIcon16_EventLog();  // 16
		// sub panel
		private SubLog_Maps			  M_subGoogleMap		= new SubLog_Maps();  // 161
		public	PanelConfig			  M_menu21_Config		= new PanelConfig();  // 20 Config
		public	PanelTestLog		  UC_TestLogsDisplayPanel = new PanelTestLog();			// 22 Only A50/A70


		// Dictionary which maps a key (EN_KEY_MENU) to a UserControl object.
		private readonly System.Collections.Generic.Dictionary<EN_KEY_MENU, UserControl> dicPanels
			= new System.Collections.Generic.Dictionary<EN_KEY_MENU, UserControl>();
		private EN_KEY_MENU m_lastDisplayedKey = EN_KEY_MENU._MENU_02_LOGIN;

		private bool m_bFirstLoad = true;
		
		// The object is handed over to debugging to send/receive packets.
		internal DebugForm m_debugForm = new DebugForm();

		private Bgw m_bgwSettings = new Bgw();

		#region (protected methods)              ----- MainForm
		private void InitializeUI()
		{
			this.LBL_InfoLine.BackColor = this.LBL_IconUnderBar.BackColor = _DEF_COLOR.FORM_INNER_LINE; // 1f304f

			this.Size = _DEF_SIZE.FORM_SIZE_HD;
			this.SetLanguage();

			this.CB_LanguageList.F_SetFontAll(_DEF_FONT.S09_BASE);
			this.CB_LanguageList.F_SetSize(new Size(260, 25));
			this.CB_LanguageList.F_SetNameWidth(90);

			this.CB_LanguageList.F_SetItemsAll(LanguageFile.s_dicNameCodePair.Keys.ToArray());
			this.CB_LanguageList.F_SelectItem(LanguageFile.s_currentLanguageName);
			this.CB_LanguageList.F_AddEventSelectedIndexChanged(this.CB_LanguageList_SelectedIndexChanged);

			//--------------------------------------------------------------------------
			this.UC_TopIconMenuPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.DBP_TopMenu.Controls.Add(this.UC_TopIconMenuPanel);

			this.UC_DeviceInfoPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.DBP_LeftPanel.Controls.Add(this.UC_DeviceInfoPanel);

			//================================ information
			this.M_ctrl_information.Dock = System.Windows.Forms.DockStyle.Fill;
			this.DBP_LeftPanel.Controls.Add(this.M_ctrl_information);
			//================================																	
			dicPanels.Add(EN_KEY_MENU._MENU_01_START, UC_DeviceListPanel);
			dicPanels.Add(EN_KEY_MENU._MENU_02_LOGIN, M_menu02_Login);
			dicPanels.Add(EN_KEY_MENU._MENU_03_CONNECTION, UC_DeviceConnectionPanel);
			dicPanels.Add(EN_KEY_MENU._MENU_04_RESET_SOFTWARE, M_menu04_ResetSoftware);
			dicPanels.Add(EN_KEY_MENU._ICON_11_REGISTER, M_menu11_Register);
			dicPanels.Add(EN_KEY_MENU._ICON_12_DIAGNOSTIC, M_menu12_Diagnostic);
			dicPanels.Add(EN_KEY_MENU._ICON_13_CALIBRATION, M_menu13_Calibration);
			dicPanels.Add(EN_KEY_MENU._ICON_14_PAIRING, M_menu14_Pairing);
			dicPanels.Add(EN_KEY_MENU._ICON_15_SETTINGS, M_menu15_Settings);
			dicPanels.Add(EN_KEY_MENU._ICON_16_EVENT_LOG, M_menu16_EventLog);
			dicPanels.Add(EN_KEY_MENU._ICON_17_FIRMWARE, M_menu17_Firmware);

			dicPanels.Add(EN_KEY_MENU._SUB_GOOGLE_MAP, M_subGoogleMap);
			dicPanels.Add(EN_KEY_MENU._ICON_21_CONFIG, M_menu21_Config);
			dicPanels.Add(EN_KEY_MENU._ICON_22_TEST_LOG, UC_TestLogsDisplayPanel);

			foreach (KeyValuePair<EN_KEY_MENU, UserControl> pair in dicPanels)
			{
				pair.Value.Visible = false;
				pair.Value.Dock = DockStyle.Fill;
				this.Controls.Add(pair.Value);
				pair.Value.BringToFront();
			}
			if (_DEF_SET.s_infoDockRight)
			{
				this.DBP_LeftPanel.Dock = DockStyle.Right;
				this.LBL_InfoLine.Dock = DockStyle.Left;
			}
		}
		private void SetLanguage()
		{
			this.Text = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_A010_SW_NAME);  // Software name
			this.CB_LanguageList.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_J080_LANGUAGE));
		}
		private void OnLoaded(object sender, EventArgs e)
		{
			this.ShowPanelOnTop(EN_KEY_MENU._MENU_01_START);	// Start up panel

			if (_DEF_SET.s_useFullscreen) this.SetMaximize();	// FullScreen
			else this.OnSizeChanged(null, null);
		}
		private void OnSizeChanged(object sender, EventArgs e)
		{
			if (this.Visible && this.Height > 480)
			{
				this.DBP_TopMenu.Height = (this.Height / 12) + 2;
				this.DBP_LeftPanel.Width = (this.Width / 5) + 22;
			}
		}
		private void OnActivated(object sender, EventArgs e)
		{
			if(m_bFirstLoad)
			{
				m_bFirstLoad = false;
				this.M_menu02_Login.F_FocusInputText();
			}
		}
		private void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			if (SerialState.s_all_close_f == 1)
			{
				this.Hide();
				PanelConnect.s_serialManager.F_SendPacket(132, 0, null);
			}
			this.UC_DeviceConnectionPanel.DisconnectAllExceptOne(-1);
		}

		// (SubPanelMenu)
		internal void ActivateLanguageComboBox(bool _bEnable)
		{
			this.CB_LanguageList.P_Enabled = _bEnable;
			this.P_ButtonEnabled = this.P_ButtonEvent = _bEnable;
		}
		private void CB_LanguageList_SelectedIndexChanged(object sender, EventArgs e)
		{
			string selected = this.CB_LanguageList.F_GetText();
			if (LanguageFile.s_dicNameCodePair.ContainsKey(selected)
				&& LanguageFile.s_currentLanguageName != selected)
			{
				LanguageFile.s_currentLanguageName = selected;
				LanguageFile.s_currentLanguageCode = LanguageFile.s_dicNameCodePair[selected];
				LanguageFile.Apply(LanguageFile.s_dicNameCodePair[selected]);
				ComboListFile.Apply(LanguageFile.s_dicNameCodePair[selected]);
				EventCodeFile.Apply(LanguageFile.s_dicNameCodePair[selected]);

				// Language conversion message for all panels
				this.SetLanguage();
				this.M_ctrl_information.SetLanguage();
				this.UC_TopIconMenuPanel.SetLanguage();
				this.UC_DeviceInfoPanel.SetLanguage();

				//-------------------------------------------
				this.UC_DeviceListPanel.SetLanguage();
				this.M_menu02_Login.F_ChangeLanguage_Login();
				this.UC_DeviceConnectionPanel.SetLanguage();
				this.M_menu04_ResetSoftware.F_ChangeLanguage_ResetSoftware();
				this.M_menu11_Register.F_ChangeLanguage_Register();
				this.M_menu12_Diagnostic.F_ChangeLanguage_Diagnostic();
				this.M_menu13_Calibration.F_ChangeLanguage_Calibration();
				this.M_menu14_Pairing.F_ChangeLanguage_Pairing();
				this.M_menu15_Settings.F_ChangeLanguage_Settings();
				this.M_menu16_EventLog.F_ChangeLanguage_EventLog();
				this.M_menu17_Firmware.F_ChangeLanguage_Firmware();

				//-------------------------------------------
				this.M_menu21_Config.F_ChangeLanguage_Configuration();

				this.UC_TestLogsDisplayPanel.SetLanguage();
				this.M_subGoogleMap.F_ChangeLanguage_EvLog_Maps();
			}
		}

		//=====================================================================================
		private delegate void ShowPanelOnTopCallback(EN_KEY_MENU _keyMenu, bool _bSendPacketConfig);
		internal void ShowPanelOnTop(EN_KEY_MENU _keyMenu, bool _bSendPacketConfig = true)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new ShowPanelOnTopCallback(this.ShowPanelOnTop), new object[] { _keyMenu, _bSendPacketConfig });
				return;
			}

			if (!dicPanels.ContainsKey(_keyMenu) || dicPanels[_keyMenu] == null)
			{
				return;
			}
			else if ((_keyMenu == EN_KEY_MENU._ICON_15_SETTINGS) && _bSendPacketConfig)
			{
				if (s_nWaitingSettings != 0) return;
				else
				{
					s_nWaitingSettings++;
					this.M_menu12_Diagnostic.F_StopSend_Diagnostic();

					PanelConnect.s_serialManager.F_SendPacket(67, 0, null);
					PanelConnect.s_serialManager.F_SendPacket(66, 0, null);
					PanelConnect.s_serialManager.F_SendPacket(73, 0, null);
					PanelConnect.s_serialManager.F_SendPacket(69, 0, null);
				}
				try
				{
					if (!m_bgwSettings.IsBusy)
					{
						m_bgwSettings.RunWorkerAsync();
					}
				}
				catch
				{
					s_nWaitingSettings = 0;
				}
			}
			else 
			{
				if ( dicPanels[_keyMenu].Visible)
				{
					return;
				}
				dicPanels[_keyMenu].Visible = true;
				foreach (KeyValuePair<EN_KEY_MENU, UserControl> pair in dicPanels)
				{
					if (pair.Key != _keyMenu) pair.Value.Visible = false;
				}
				if (_keyMenu != EN_KEY_MENU._ICON_11_REGISTER)
					m_lastDisplayedKey = _keyMenu;
				else
				{
					this.M_menu11_Register.F_FocusInputText(true);
				}

				if (_keyMenu == EN_KEY_MENU._MENU_02_LOGIN)
				{
					F_ClearSelected();
					this.M_menu02_Login.F_FocusInputText();
				}
				else this.UC_TopIconMenuPanel.SetIconSelected(_keyMenu);

				// send a packet corresponding icon
				if (_keyMenu == EN_KEY_MENU._MENU_03_CONNECTION)
				{
					if (_DEF_VERSION.PART_TYPE == 1) SerialState.s_dlg_enum = DLG_ENUM.DLG_MAIN_PART1_ENUM;
					else SerialState.s_dlg_enum = DLG_ENUM.DLG_MAIN_PART2_ENUM;
				}
				else if (_keyMenu == EN_KEY_MENU._ICON_12_DIAGNOSTIC)
				{
					// DEBUG_PACKET_POPUP_ON
					if (_DEF_VERSION.DEBUG_PACKET_POPUP_ON)
					{
						this.F_DebugShow();
					}
				}
				else if (_keyMenu == EN_KEY_MENU._ICON_13_CALIBRATION)
				{
					this.M_menu13_Calibration.F_ClaerCalibration();
					PanelConnect.s_serialManager.F_SendPacket(69, 0, null);
				}
				else if (_keyMenu == EN_KEY_MENU._ICON_14_PAIRING)
				{
					this.M_menu14_Pairing.F_FocusInputText();
					PanelConnect.s_serialManager.F_SendPacket(71, 0, null);
				}
				else if (_keyMenu == EN_KEY_MENU._ICON_17_FIRMWARE)
				{
					this.M_menu17_Firmware.F_FocusInputText();
				}
				else if (_keyMenu == EN_KEY_MENU._MENU_04_RESET_SOFTWARE)
				{
					this.M_menu04_ResetSoftware.F_FocusInputText(true);
					this.UC_TopIconMenuPanel.ActivateMenuIcon(EN_KEY_MENU._ICON_11_REGISTER, false);
				}
				else if (_keyMenu == EN_KEY_MENU._ICON_16_EVENT_LOG)
				{
					// repair event log send packet  2020.09.24
					PanelConnect.s_serialManager.F_SendPacket(67, 0, null);

					SerialState.s_Diagnosis_Act_t.Enable = 0x01;
					byte[] t_RxTemp = SerialState.F_StructureToByte(SerialState.s_Diagnosis_Act_t);
					if (t_RxTemp != null)
					{
						PanelConnect.s_serialManager.F_SendPacket(94, (byte)t_RxTemp.Length, t_RxTemp);
					}

					SerialState.s_Diagnosis_Act_t.Enable = 0x00;
					t_RxTemp = SerialState.F_StructureToByte(SerialState.s_Diagnosis_Act_t);
					if (t_RxTemp != null)
					{
						PanelConnect.s_serialManager.F_SendPacket(94, (byte)t_RxTemp.Length, t_RxTemp);
					}

					// button enable
					this.M_menu16_EventLog.F_EnableReadLogButton(true);
				}
				else if (_keyMenu == EN_KEY_MENU._ICON_22_TEST_LOG)
				{
					// button enable
					this.UC_TestLogsDisplayPanel.EnableReadButton(true);
				}
			}

		}
		#region (TIMER)
		private void M_bgwSettings_DoWork(object sender, Bgw_E e)
		{
			try
			{
				for(int i = 0;i < 20;i++)
				{
					System.Threading.Thread.Sleep(100);
					if (s_nWaitingSettings >= 4)
					{
						System.Threading.Thread.Sleep(100);
						break;
					}
					// resend one more time
					if(i == 10)
					{
						PanelConnect.s_serialManager.F_SendPacket(67, 0, null);
					}
				}

				if (_TEST_.P_CONNECTED_SERIAL)
				{
					this.M_menu15_Settings.F_DisplaySET_ALL();
				}
				this.ShowPanelOnTop(EN_KEY_MENU._ICON_15_SETTINGS, false);
			}
			catch (Exception ex)
			{
				_SYSTEM_LOG.F_ERROR("AlcoMainForm/m_bgwSettings_DoWork: " + ex.Message);
			}
			finally
			{
				s_nWaitingSettings = 0;
			}
		}
		#endregion (TIMER)

		// (PanelConnect)
		internal void ShowLastPanel()
		{
			this.ShowPanelOnTop(this.m_lastDisplayedKey);
		}
		private delegate void OnDeviceConnectedCallback();
		internal void OnDeviceConnected()
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new OnDeviceConnectedCallback(this.OnDeviceConnected));
				return;
			}
			if (Devices.DeviceHelper.s_supportedDevices.Contains(AlcoMainForm.s_curSelectedProductName))
			{
				ShowPanelOnTop(EN_KEY_MENU._ICON_22_TEST_LOG);
				this.UC_TopIconMenuPanel.SetMenuIconsVisible(false);
			}
			else if (SubPanelMenu.P_bUseLoginRegister_50U)
			{
				this.ShowPanelOnTop(EN_KEY_MENU._ICON_12_DIAGNOSTIC);
				this.UC_TopIconMenuPanel.SetMenuIconsVisible(true);
			}
			else
			{
				this.ShowPanelOnTop(EN_KEY_MENU._ICON_21_CONFIG);
				this.UC_TopIconMenuPanel.SetMenuIconsVisible(true);
			}
			this.UC_TopIconMenuPanel.SetIconConnected(EN_CONN_STATE.CONNECTED);
		}
		internal static string s_curLoginID = string.Empty;
		internal static string s_curSelectedProductName = string.Empty;
		internal void SetUserIdOrDeviceName(string _id = "")
		{
			if (_id == "")
			{
				s_curSelectedProductName = s_curLoginID = string.Empty;
				this.UC_DeviceInfoPanel.ClearAll();
				this.M_ctrl_information.SetUserIdOrDeviceName("");
				this.UC_TopIconMenuPanel.ActivateMenuIcon(EN_KEY_MENU._ICON_18LOGOUT, false);
			}
			else
			{
				this.UC_DeviceInfoPanel.SetUserIdOrDeviceName(_id);
				this.M_ctrl_information.SetUserIdOrDeviceName(_id);
			}
		}
		// (total panel)
		internal void ClearAll()
		{
			SerialState.s_HS_Connect = 0;
			//--------(DeviceInfo)
			this.UC_DeviceInfoPanel.ClearDeviceInfomation();
			this.UC_DeviceInfoPanel.Visible = true;

			M_ctrl_information.F_ClaerInfo();
			M_ctrl_information.Visible = false;

			//--------(menu panel)
			this.M_menu12_Diagnostic.F_ClaerDiagnostic();
			this.M_menu13_Calibration.F_ClaerCalibration();
			this.M_menu14_Pairing.F_ClaerPairing();
			this.M_menu15_Settings.F_ClaerSettings();
			this.M_menu16_EventLog.F_ClaerEventLog();
			this.M_menu17_Firmware.F_ClaerFirmware();

			//--------(config panel)
			this.M_menu21_Config.F_ClaerConfig();

			//--------(test log panel)
			this.UC_TestLogsDisplayPanel.ClearTestLogs(true);
			this.UC_TestLogsDisplayPanel.F_ClearTestLogFilter();

			//--------(connection panel)
			this.UC_DeviceConnectionPanel.DisconnectAllExceptOne(-1);
		}
		private delegate void F_SET_PART_1_2_ALL_CB();
		internal void F_SET_PART_1_2_ALL()
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new F_SET_PART_1_2_ALL_CB(this.F_SET_PART_1_2_ALL));
				return;
			}
			this.M_ctrl_information.F_SET_PART_1_2_Information();
			this.M_menu02_Login.F_SET_PART_1_2_Login();
			this.M_menu12_Diagnostic.F_SET_PART_1_2_Diagnostic();
			this.M_menu14_Pairing.F_SET_PART_1_2_Pairing();
			this.M_menu15_Settings.F_SET_PART_1_2_Settings();
		}
		internal void F_SetLogInfoToMap(string _testTime, string _result, string _gps)
		{
			this.M_subGoogleMap.F_SetLogInfo(_testTime, _result, _gps);
		}
		#region (test method)
		private delegate void F_DebugShow_CB();
		internal void F_DebugShow()
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new F_DebugShow_CB(this.F_DebugShow));
				return;
			}
			if (this.m_debugForm.isHidden)
			{
				this.m_debugForm.isHidden = false;
				this.m_debugForm.BTN_Clear_Click(null, null);
				this.m_debugForm.Show();
			}
		}
		internal void F_DebugAddData(string _debugData, bool bSend)
		{
			if (m_debugForm.isHidden || DebugForm.isLoggingStopped) return;
			if (bSend) m_debugForm.AddSentPacket(_debugData);
			else m_debugForm.AddReceivedPacket(_debugData);
		}
		#endregion (test method)
		#endregion (protected methods)

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.DBP_TopMenu = new DoubleBufferPanel();
			this.LBL_IconUnderBar = new DoubleBufferPanel();
			this.DBP_LeftPanel = new DoubleBufferPanel();
			this.CB_LanguageList = new G33_Combo_White();
			this.LBL_InfoLine = new System.Windows.Forms.Label();
			this.DBP_TopMenu.SuspendLayout();
			this.DBP_LeftPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// DBP_TopMenu
			// 
			this.DBP_TopMenu.BackColor = System.Drawing.Color.Transparent;
			this.DBP_TopMenu.Controls.Add(this.LBL_IconUnderBar);
			this.DBP_TopMenu.Dock = System.Windows.Forms.DockStyle.Top;
			this.DBP_TopMenu.Location = new System.Drawing.Point(5, 65);
			this.DBP_TopMenu.Name = "DBP_TopMenu";
			this.DBP_TopMenu.Size = new System.Drawing.Size(1270, 62);
			this.DBP_TopMenu.TabIndex = 21;
			// 
			// LBL_IconUnderBar
			// 
			this.LBL_IconUnderBar.BackColor = System.Drawing.Color.Transparent;
			this.LBL_IconUnderBar.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.LBL_IconUnderBar.Location = new System.Drawing.Point(0, 60);
			this.LBL_IconUnderBar.Name = "LBL_IconUnderBar";
			this.LBL_IconUnderBar.Size = new System.Drawing.Size(1270, 2);
			this.LBL_IconUnderBar.TabIndex = 22;
			// 
			// DBP_LeftPanel
			// 
			this.DBP_LeftPanel.BackColor = System.Drawing.Color.Transparent;
			this.DBP_LeftPanel.Controls.Add(this.CB_LanguageList);
			this.DBP_LeftPanel.Controls.Add(this.LBL_InfoLine);
			this.DBP_LeftPanel.Dock = System.Windows.Forms.DockStyle.Left;
			this.DBP_LeftPanel.Location = new System.Drawing.Point(5, 127);
			this.DBP_LeftPanel.Name = "DBP_LeftPanel";
			this.DBP_LeftPanel.Size = new System.Drawing.Size(417, 588);
			this.DBP_LeftPanel.TabIndex = 22;
			// 
			// CB_LanguageList
			// 
			this.CB_LanguageList.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.CB_LanguageList.Location = new System.Drawing.Point(8, 555);
			this.CB_LanguageList.Name = "CB_LanguageList";
			this.CB_LanguageList.P_Enabled = true;
			this.CB_LanguageList.P_SelectedIndex = -1;
			this.CB_LanguageList.Size = new System.Drawing.Size(560, 35);
			this.CB_LanguageList.TabIndex = 24;
			// 
			// LBL_InfoLine
			// 
			this.LBL_InfoLine.Dock = System.Windows.Forms.DockStyle.Right;
			this.LBL_InfoLine.Location = new System.Drawing.Point(415, 0);
			this.LBL_InfoLine.Name = "LBL_InfoLine";
			this.LBL_InfoLine.Size = new System.Drawing.Size(2, 588);
			this.LBL_InfoLine.TabIndex = 23;
			// 
			// AlcoMainForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(1280, 720);
			this.Controls.Add(this.DBP_LeftPanel);
			this.Controls.Add(this.DBP_TopMenu);
			this.Name = "AlcoMainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.TitleHeight = 60;
			this.Activated += new System.EventHandler(this.OnActivated);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
			this.Load += new System.EventHandler(this.OnLoaded);
			this.SizeChanged += new System.EventHandler(this.OnSizeChanged);
			this.Controls.SetChildIndex(this.DBP_TopMenu, 0);
			this.Controls.SetChildIndex(this.DBP_LeftPanel, 0);
			this.DBP_TopMenu.ResumeLayout(false);
			this.DBP_LeftPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
