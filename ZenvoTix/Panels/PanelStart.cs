/*
 * Shows a start screen where the user picks a product name from a sorted drop-down and confirms it
 * with a Select button. A checkbox controls whether that choice is kept in the registry and
 * restored the next time the panel is built. On Select, a known name is routed one of three ways:
 * a supported device builds a Device whose capabilities configure the main form's panels, a login
 * product opens the login menu, and any other product gets a fixed BLE layout with discovery
 * started. After a known name is routed, it is shown on the main form, the logout icon is enabled,
 * the remember settings are saved and the name is recorded as the current selection. The
 * isProcessing flag keeps the click handler from running twice at once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using FenvoniaCommon;
using FenvoniaCommon.BaseControls;
using FenvoniaCommon.FileHelpers;
using FenvoniaCommon.BaseForms;
using FenvoniaCommon.Utils;
using ZenvoTix.Devices;
using ZenvoTix.Properties;

namespace ZenvoTix.Panels
{
    public class PanelStart : UserControl
    {
        /// <summary>
        /// Set by Lock and cleared by Release; while it is true, BTNSky_Select_MouseClick returns
        /// at once and ignores the click.
        /// </summary>
        private bool isProcessing;
        private IContainer components = null;
        private A12_Button_Sky BTNSky_Select;
        private DoubleBufferPanel DBP_Main;
        private G32_Combo_Sky CB_ProductNameList;
        /// <summary>
        /// Mirrors the checkbox so other classes can read it without the control; it starts true
        /// and is overwritten by the registry value in InitializeUI and by every checkbox change.
        /// </summary>
        internal static bool s_isRememberProductName = true;
        private D20_Check_SkyText CB_IsRememberProductName;

        public PanelStart()
        {
            InitializeComponent();
            InitializeUI();
        }

        private void InitializeUI()
        {
            SetLanguage();
            // The saved setting is applied before the handler is attached on the next line, so
            // this first assignment is not routed through CB_IsRememberProductName_CheckedChanged.
            CB_IsRememberProductName.P_Checked = s_isRememberProductName = RegistryUtil.GetRememberProductName();
            CB_IsRememberProductName.F_AddEventCheckedChanged(CB_IsRememberProductName_CheckedChanged);
            DBP_Main.BackColor = _DEF_COLOR.MAIN_FORM_BACKGROUND;
            // Widens the combo by 50 on each side so its centre does not move: the designer's Left
            // 80 and width 291 become Left 30 and width 391, and the centre stays at 225.5 inside
            // the 440-wide DBP_Main.
            int extraWidth = 50;  // 확장할 너비
            CB_ProductNameList.Left -= extraWidth;  // 좌측 이동
            CB_ProductNameList.F_SetWidth(CB_ProductNameList.Width + (extraWidth * 2));  // 좌우 확장
            // Sorting is enabled before the items are loaded, so the product names appear in
            // sorted order.
            CB_ProductNameList.F_SetSorted(true);
            CB_ProductNameList.F_SetItemsAll(DeviceTypeFile.s_dicProductNames.Keys.ToArray());
            if (CB_IsRememberProductName.P_Checked)
            {
                // The saved name is restored only while remembering is on, and only after the list
                // has been filled, so there is an item it can match.
                string productName = RegistryUtil.GetProductName();
                CB_ProductNameList.F_SelectItem(productName);
            }
        }

        internal void SetLanguage()
        {
            BTNSky_Select.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_F012_SELECT));
            CB_IsRememberProductName.F_SetText(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_F021_REMEMBER_TYPE));
            // The checkbox auto-sizes to its text, so it is re-centred after the text changes: on
            // the 960-wide panel, a 220-wide box goes to x = 370.
            CB_IsRememberProductName.Location = new Point((Width - CB_IsRememberProductName.Width) / 2, CB_IsRememberProductName.Top);
            CB_ProductNameList.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_H030_DEVICE_TYPE));
        }

        private void Lock() { isProcessing = true; }
        private void Release() { isProcessing = false; }

        /// <summary>
        /// Routes the chosen product name to the matching screen; every path through the try block
        /// reaches the finally that clears the lock.
        /// </summary>
        private void BTNSky_Select_MouseClick(object sender, MouseEventArgs e)
        {
            if (isProcessing)
            {
                return;
            }
            Lock();
            string device = CB_ProductNameList.F_GetText();
            // An empty selection is rejected before the try block, so Release is called here
            // directly.
            if (device == string.Empty)
            {
                BaseMessageForm msg = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_H540_SELECT_DEVICE));
                msg.ShowDialog();
                Release();
                return;
            }
            try
            {
                if (DeviceTypeFile.s_dicProductNames.ContainsKey(device))
                {
                    // Membership in the supported list is checked before _useLogin, so a name that
                    // qualifies for both takes the Device path.
                    if (DeviceHelper.s_supportedDevices.Contains(device))
                    {
                        Device thisDevice_ = DeviceHelper.GetDevice(device, true, _DEF_VERSION.DEBUG_SIMULATION_MODE);
                        // A null device shows an error and returns before the shared steps below,
                        // so nothing is saved or recorded for it.
                        if (thisDevice_ == null)
                        {
                            BaseMessageForm errMsg = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_S110_ERROR_VALUE));
                            errMsg.ShowDialog();
                            Release();
                            return;
                        }
                        // The device's own lists of info fields, log columns and interface shape
                        // the panels before the connection panel is brought to the front.
                        AlcoMainForm.s_instance.UC_DeviceInfoPanel.InitializeBasicInfoLabelTitles(thisDevice_.supportedBasicInfoTypes);
                        AlcoMainForm.s_instance.UC_DeviceConnectionPanel.ShowOnlySupportedInterfaceTab(thisDevice_.commInterface);
                        AlcoMainForm.s_instance.UC_TestLogsDisplayPanel.InitializeDataGridViewHeaders(thisDevice_.supportedTestLogTypes);
                        AlcoMainForm.s_instance.UC_TestLogsDisplayPanel.SetExtraCheckboxVisibility(false);
                        AlcoMainForm.s_instance.M_menu21_Config.UIPartialChange(false);
                        AlcoMainForm.s_instance.M_ctrl_information.Visible = false;
                        AlcoMainForm.s_instance.UC_DeviceInfoPanel.Visible = true;
                        AlcoMainForm.s_instance.ShowPanelOnTop(EN_KEY_MENU._MENU_03_CONNECTION, true);
                    }
                    else if (DeviceTypeFile.s_dicProductNames[device]._useLogin)
                    {
                        SubPanelMenu.P_bUseLoginRegister_50U = true;
                        // Shown again as at start (logout hides it): its device-id display feeds Diagnostic and Pairing.
                        AlcoMainForm.s_instance.M_ctrl_information.Visible = true;
                        AlcoMainForm.s_instance.ShowPanelOnTop(EN_KEY_MENU._MENU_02_LOGIN, true);
                    }
                    else
                    {
                        SubPanelMenu.P_bUseLoginRegister_50U = false;
                        // Other products get a fixed layout: six basic-info labels with no values,
                        // thirteen test-log columns and only the BLE tab, and discovery starts
                        // before the connection panel is shown.
                        PanelConnect.s_instance.SetSelectTabIndex(3);
                        AlcoMainForm.s_instance.UC_DeviceInfoPanel.InitializeBasicInfoLabelTitles(
                            new System.Collections.Generic.Dictionary<string[], object>
                        {
                            { _DEF_LANG.ID_J050_DEVICE_FIRMWARE_VERSION, null },
                            { _DEF_LANG.ID_J051_SERIAL_NUMBER, null },
                            { _DEF_LANG.ID_J090_CALIBRATION_DATE, null },
                            { _DEF_LANG.ID_J100_TOTAL_NUMBER_OF_TEST_PERFORMED, null },
                            { _DEF_LANG.ID_J110_MEASUREMENT_UNIT, null },
                            { _DEF_LANG.ID_J120_ALARM_LIMIT, null }
                        });
                        AlcoMainForm.s_instance.M_menu21_Config.UIPartialChange(true);
                        AlcoMainForm.s_instance.UC_TestLogsDisplayPanel.InitializeDataGridViewHeaders(
                            new System.Collections.Generic.List<string[]>
                        {
                            _DEF_LANG.ID_U410_TEST_NUMBER,
                            _DEF_LANG.ID_U431_TEST_DATE,
                            _DEF_LANG.ID_U433_TEST_TIME,
                            _DEF_LANG.ID_U450_TEST_TYPE,
                            _DEF_LANG.ID_U440_TEST_MODE,
                            _DEF_LANG.ID_U454_MA_RESULT,
                            _DEF_LANG.ID_U420_RESULT,
                            _DEF_LANG.ID_U425_DENSITY,
                            _DEF_LANG.ID_U750_ALARM_LIMIT,
                            _DEF_LANG.ID_S410_UNIT,
                            _DEF_LANG.ID_U470_CAL_DATE,
                            _DEF_LANG.ID_U480_SERIAL_NUMBER,
                            _DEF_LANG.ID_U500_FIRMWARE_VERSION
                        }
                        );
                        AlcoMainForm.s_instance.UC_DeviceConnectionPanel.ShowOnlySupportedInterfaceTab(CommInterface.BLE);
                        AlcoMainForm.s_instance.UC_TestLogsDisplayPanel.SetExtraCheckboxVisibility(true);
                        SubConnBLE.s_self.Discovery(false);
                        AlcoMainForm.s_instance.ShowPanelOnTop(EN_KEY_MENU._MENU_03_CONNECTION, true);
                    }

                    // These steps run for each of the three routes above, but never for an unknown
                    // name or a null device.
                    AlcoMainForm.s_instance.SetUserIdOrDeviceName(device);
                    SubPanelMenu.s_instance.ActivateMenuIcon(EN_KEY_MENU._ICON_18LOGOUT, true);
                    // The name is written only while the box is checked; when it is unchecked, the
                    // checkbox handler has already cleared the saved name.
                    RegistryUtil.SetRememberProductName(CB_IsRememberProductName.P_Checked);
                    if (CB_IsRememberProductName.P_Checked)
                    {
                        RegistryUtil.SetProductName(device);
                    }
                    AlcoMainForm.s_curSelectedProductName = device;
                }
                else
                {
                    BaseMessageForm errMsg = new BaseMessageForm(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_S110_ERROR_VALUE));
                    errMsg.ShowDialog();
                    Release();
                }
                // The finally block still runs after this return and clears the lock.
                return;
            }
            catch (Exception ex)
            {
                // Errors are only logged with their message and the user sees no dialog; the
                // finally block then releases the lock.
                _SYSTEM_LOG.F_ERROR("PanelStart/BTNSky_Select_MouseClick: " + ex.Message);
                return;
            }
            finally
            {
                Release();
            }
        }

        /// <summary>
        /// Writes each change to the registry at once. Checking the box saves the current combo
        /// text if it is not empty, and unchecking it stores an empty name.
        /// </summary>
        private void CB_IsRememberProductName_CheckedChanged(object sender, OnOffEventArg e)
        {
            s_isRememberProductName = CB_IsRememberProductName.P_Checked;
            RegistryUtil.SetRememberProductName(CB_IsRememberProductName.P_Checked);
            if (CB_IsRememberProductName.P_Checked)
            {
                string dtName = CB_ProductNameList.F_GetText();
                if (dtName != string.Empty)
                {
                    RegistryUtil.SetProductName(dtName);
                }
            }
            else
            {
                RegistryUtil.SetProductName(string.Empty);
            }
        }

        /// <summary>
        /// Disposes the designer's component container, if one was created, before the base control
        /// is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the panel at a size of 960 by 540. The combo sits inside DBP_Main, so its
        /// location is relative to that panel. The designer's P_Checked = true is later replaced by
        /// the registry value in InitializeUI.
        /// </summary>
        private void InitializeComponent()
        {
            this.BTNSky_Select = new FenvoniaCommon.BaseControls.A12_Button_Sky();
            this.DBP_Main = new FenvoniaCommon.BaseControls.DoubleBufferPanel();
            this.CB_ProductNameList = new FenvoniaCommon.BaseControls.G32_Combo_Sky();
            this.CB_IsRememberProductName = new FenvoniaCommon.BaseControls.D20_Check_SkyText();
            this.DBP_Main.SuspendLayout();
            this.SuspendLayout();
            // 
            // BTNSky_Select
            // 
            this.BTNSky_Select.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.BTNSky_Select.BackColor = System.Drawing.Color.Transparent;
            this.BTNSky_Select.Location = new System.Drawing.Point(360, 428);
            this.BTNSky_Select.Name = "BTNSky_Select";
            this.BTNSky_Select.P_Enabled = true;
            this.BTNSky_Select.Size = new System.Drawing.Size(246, 54);
            this.BTNSky_Select.TabIndex = 0;
            this.BTNSky_Select.MouseClick += new System.Windows.Forms.MouseEventHandler(this.BTNSky_Select_MouseClick);
            // 
            // DBP_Main
            // 
            this.DBP_Main.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.DBP_Main.BackColor = System.Drawing.Color.Transparent;
            this.DBP_Main.Controls.Add(this.CB_ProductNameList);
            this.DBP_Main.Location = new System.Drawing.Point(260, 180);
            this.DBP_Main.Name = "DBP_Main";
            this.DBP_Main.Size = new System.Drawing.Size(440, 220);
            this.DBP_Main.TabIndex = 9;
            // 
            // CB_ProductNameList
            // 
            this.CB_ProductNameList.Location = new System.Drawing.Point(80, 88);
            this.CB_ProductNameList.Name = "CB_ProductNameList";
            this.CB_ProductNameList.P_Enabled = true;
            this.CB_ProductNameList.P_SelectedIndex = -1;
            this.CB_ProductNameList.Size = new System.Drawing.Size(291, 50);
            this.CB_ProductNameList.TabIndex = 5;
            // 
            // CB_IsRememberProductName
            // 
            this.CB_IsRememberProductName.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.CB_IsRememberProductName.AutoSize = true;
            this.CB_IsRememberProductName.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CB_IsRememberProductName.BackColor = System.Drawing.Color.Transparent;
            this.CB_IsRememberProductName.Location = new System.Drawing.Point(260, 377);
            this.CB_IsRememberProductName.Name = "CB_IsRememberProductName";
            this.CB_IsRememberProductName.P_Checked = true;
            this.CB_IsRememberProductName.Size = new System.Drawing.Size(220, 37);
            this.CB_IsRememberProductName.TabIndex = 11;
            // 
            // PanelStart
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImage = global::ZenvoTix.Properties.Resources.login;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.Controls.Add(this.CB_IsRememberProductName);
            this.Controls.Add(this.BTNSky_Select);
            this.Controls.Add(this.DBP_Main);
            this.DoubleBuffered = true;
            this.Name = "PanelStart";
            this.Size = new System.Drawing.Size(960, 540);
            this.DBP_Main.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
