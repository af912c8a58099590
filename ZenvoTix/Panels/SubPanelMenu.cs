/*
 * Provides the row of main menu buttons and sends each click to AlcoMainForm.ShowPanelOnTop. The
 * constructor builds the child controls. InitializeUI then fills two dictionaries that map menu
 * keys to buttons and back, sets images and tooltips, sizes the toolbar buttons from their
 * measured captions, and disables Logout. The most recently constructed instance is kept in a
 * static field, so the static register flag can show or hide the Register button on it. On Load,
 * every icon except Register and Logout is hidden. Both logout handlers hide them again and clear
 * the main form. When the register flag is off, Settings and Event Log open the config and
 * test-log panels instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FenvoniaCommon;
using FenvoniaCommon.BaseControls;

namespace ZenvoTix.Panels
{
    public class SubPanelMenu : UserControl
    {
        /// <summary>
        /// Set at the end of the constructor, so it points to the last instance built. It is null
        /// before that, and the register flag setter then only stores the value.
        /// </summary>
        internal static SubPanelMenu s_instance;
        /// <summary>
        /// Static and shared by all instances. Besides Register visibility, it decides click
        /// routing in BtnIcon_MouseClick and which icons SetMenuIconsVisible(true) shows.
        /// </summary>
        private static bool s_bUseRegister = false;
        private static bool s_bSelectedDeviceType = false;
        private bool m_bConnected = false;

        private IContainer components;
        private Panel pn_icons;
        private A11_Button_Icon btnIcon_Register;
        private A11_Button_Icon btnIcon_Diagnostic;
        private A11_Button_Icon btnIcon_Calibration;
        private A11_Button_Icon btnIcon_Pairing;
        private A15_Button_Toolbar btnIcon_Settings;
        private A15_Button_Toolbar btnIcon_EventLog;
        private A11_Button_Icon btnIcon_Firmware;
        private A15_Button_Toolbar btnIcon_Logout;

        /// <summary>
        /// Settings and Event Log each appear under two keys (their own plus _ICON_21_CONFIG or
        /// _ICON_22_TEST_LOG). Loops over this map therefore touch those two buttons twice.
        /// </summary>
        private Dictionary<EN_KEY_MENU, IMenuIconCommon> m_dicMenuIcon = new Dictionary<EN_KEY_MENU, IMenuIconCommon>();
        /// <summary>
        /// Holds one key per button, always the primary one. A Settings click always yields
        /// _ICON_15_SETTINGS, and BtnIcon_MouseClick maps it to the config key when needed.
        /// </summary>
        private Dictionary<IMenuIconCommon, EN_KEY_MENU> m_dicMenuKey = new Dictionary<IMenuIconCommon, EN_KEY_MENU>();

        #region Properties

        internal static bool P_bUseLoginRegister_50U
        {
            get { return s_bUseRegister; }
            set
            {
                // Acts only on a change. The Register button is hidden or shown at once, without
                // waiting for SetMenuIconsVisible.
                if (s_bUseRegister != value)
                {
                    s_bUseRegister = value;
                    if (s_instance != null)
                    {
                        if (s_instance.m_dicMenuIcon.ContainsKey(EN_KEY_MENU._ICON_11_REGISTER))
                            s_instance.m_dicMenuIcon[EN_KEY_MENU._ICON_11_REGISTER].Visible = s_bUseRegister;
                    }
                }
            }
        }

        internal static bool P_bSelectedDeviceType
        {
            get { return s_bSelectedDeviceType; }
            set { s_bSelectedDeviceType = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// InitializeComponent must run first because InitializeUI reads the button fields it
        /// creates.
        /// </summary>
        public SubPanelMenu()
        {
            InitializeComponent();
            InitializeUI();
            s_instance = this;
        }

        #endregion

        #region Private Methods

        private void InitializeUI()
        {
            BackColor = _DEF_COLOR.MAIN_FORM_BACKGROUND;
            // Replaces the designer's Dock Left with Right, so Logout sits at the far right of
            // pn_icons while the other buttons stay packed on the left.
            btnIcon_Logout.Dock = DockStyle.Right;

            // Must run before any width is set, since SetLanguage sets the captions that
            // ApplyToolbarButtonWidths measures.
            SetLanguage();

            m_dicMenuIcon.Add(EN_KEY_MENU._ICON_11_REGISTER, btnIcon_Register);
            m_dicMenuIcon.Add(EN_KEY_MENU._ICON_12_DIAGNOSTIC, btnIcon_Diagnostic);
            m_dicMenuIcon.Add(EN_KEY_MENU._ICON_13_CALIBRATION, btnIcon_Calibration);
            m_dicMenuIcon.Add(EN_KEY_MENU._ICON_14_PAIRING, btnIcon_Pairing);
            m_dicMenuIcon.Add(EN_KEY_MENU._ICON_15_SETTINGS, btnIcon_Settings);
            m_dicMenuIcon.Add(EN_KEY_MENU._ICON_16_EVENT_LOG, btnIcon_EventLog);
            m_dicMenuIcon.Add(EN_KEY_MENU._ICON_17_FIRMWARE, btnIcon_Firmware);
            m_dicMenuIcon.Add(EN_KEY_MENU._ICON_18LOGOUT, btnIcon_Logout);
            // These alias keys let ActivateMenuIcon and SetIconSelected reach the Settings and
            // Event Log buttons through the config and test-log keys.
            m_dicMenuIcon.Add(EN_KEY_MENU._ICON_21_CONFIG, btnIcon_Settings);
            m_dicMenuIcon.Add(EN_KEY_MENU._ICON_22_TEST_LOG, btnIcon_EventLog);

            m_dicMenuKey.Add(btnIcon_Register, EN_KEY_MENU._ICON_11_REGISTER);
            m_dicMenuKey.Add(btnIcon_Diagnostic, EN_KEY_MENU._ICON_12_DIAGNOSTIC);
            m_dicMenuKey.Add(btnIcon_Calibration, EN_KEY_MENU._ICON_13_CALIBRATION);
            m_dicMenuKey.Add(btnIcon_Pairing, EN_KEY_MENU._ICON_14_PAIRING);
            m_dicMenuKey.Add(btnIcon_Settings, EN_KEY_MENU._ICON_15_SETTINGS);
            m_dicMenuKey.Add(btnIcon_EventLog, EN_KEY_MENU._ICON_16_EVENT_LOG);
            m_dicMenuKey.Add(btnIcon_Firmware, EN_KEY_MENU._ICON_17_FIRMWARE);
            m_dicMenuKey.Add(btnIcon_Logout, EN_KEY_MENU._ICON_18LOGOUT);

            btnIcon_Register.F_SetImageNormal(_DEF_IMAGE.ICON_ADD_USER);
            btnIcon_Register.m_imgEnter = _DEF_IMAGE.ICON_ADD_USER_ENTER;
            btnIcon_Register.m_imgDisable = _DEF_IMAGE.ICON_ADD_USER_DISABLE;

            btnIcon_Diagnostic.F_SetImageNormal(_DEF_IMAGE.ICON_DIAGNOSTIC);
            btnIcon_Diagnostic.m_imgEnter = _DEF_IMAGE.ICON_DIAGNOSTIC_ENTER;
            btnIcon_Diagnostic.m_imgDisable = _DEF_IMAGE.ICON_DIAGNOSTIC_DISABLE;

            btnIcon_Calibration.F_SetImageNormal(_DEF_IMAGE.ICON_CALIBRATION);
            btnIcon_Calibration.m_imgEnter = _DEF_IMAGE.ICON_CALIBRATION_ENTER;
            btnIcon_Calibration.m_imgDisable = _DEF_IMAGE.ICON_CALIBRATION_DISABLE;

            btnIcon_Pairing.F_SetImageNormal(_DEF_IMAGE.ICON_PAIRING);
            btnIcon_Pairing.m_imgEnter = _DEF_IMAGE.ICON_PAIRING_ENTER;
            btnIcon_Pairing.m_imgDisable = _DEF_IMAGE.ICON_PAIRING_DISABLE;

            btnIcon_Settings.Icon = _DEF_IMAGE.ICON_SETTINGS;
            btnIcon_EventLog.Icon = _DEF_IMAGE.ICON_LOGDOWN;

            btnIcon_Firmware.F_SetImageNormal(_DEF_IMAGE.ICON_FIRMWARE);
            btnIcon_Firmware.m_imgEnter = _DEF_IMAGE.ICON_FIRMWARE_ENTER;
            btnIcon_Firmware.m_imgDisable = _DEF_IMAGE.ICON_FIRMWARE_DISABLE;

            btnIcon_Logout.Icon = _DEF_IMAGE.ICON_LOGOUT;

            // Logout starts disabled. M_btnIcon_LogoutMark_MouseClick checks P_Enabled, so it does
            // nothing until a caller enables the button.
            ActivateMenuIcon(EN_KEY_MENU._ICON_18LOGOUT, false);
            SetIconConnected(EN_CONN_STATE.DISCONNECTED);
        }

        /// <summary>
        /// Reloads every tooltip and caption, then re-fits the toolbar widths, because those widths
        /// depend on the caption text.
        /// </summary>
        internal void SetLanguage()
        {
            btnIcon_Register.F_SetToolTip(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_B010_REGISTER));
            btnIcon_Diagnostic.F_SetToolTip(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_B020_DIAGNOSTIC));
            btnIcon_Calibration.F_SetToolTip(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_B030_CALIBRATION));
            btnIcon_Pairing.F_SetToolTip(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_B040_PAIRING));
            btnIcon_Firmware.F_SetToolTip(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_B070_FIRMWARE));

            btnIcon_Settings.F_SetToolTip(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_B050_SETTINGS));
            btnIcon_EventLog.F_SetToolTip(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_B082_TEST_MANAGEMENT));
            btnIcon_Logout.F_SetToolTip(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_B081_DISCONNECT));

            btnIcon_Settings.Caption = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_B050_SETTINGS);
            btnIcon_EventLog.Caption = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_B082_TEST_MANAGEMENT);
            btnIcon_Logout.Caption = _DEF_LANG.GET_TEXT(_DEF_LANG.ID_B081_DISCONNECT);

            ApplyToolbarButtonWidths();
        }

        private void ApplyToolbarButtonWidths()
        {
            // Each button gets its own [min, max] range. Event Log allows the widest caption.
            ApplyToolbarButtonWidth(btnIcon_Settings, 118, 220);
            ApplyToolbarButtonWidth(btnIcon_EventLog, 150, 320);
            ApplyToolbarButtonWidth(btnIcon_Logout, 138, 220);
        }

        private void ApplyToolbarButtonWidth(A15_Button_Toolbar button, int minWidth, int maxWidth)
        {
            if (button == null)
                return;

            // Width is the single-line width of the upper-cased caption plus 78 px of fixed extra
            // (22+9+1+10+36). For example, text 60 px wide gives 138, exactly Logout's minimum.
            // Text 200 px wide gives 278, which Settings clamps to 220. A null caption is measured
            // as empty, giving 78, which is raised to minWidth.
            int desired = TextRenderer.MeasureText(
                (button.Caption ?? string.Empty).ToUpperInvariant(),
                button.Font,
                new Size(int.MaxValue, button.Height),
                TextFormatFlags.SingleLine | TextFormatFlags.NoPadding).Width
                + 22
                + 9
                + 1
                + 10
                + 36;

            if (desired < minWidth)
                desired = minWidth;
            if (desired > maxWidth)
                desired = maxWidth;

            button.Width = desired;
        }

        /// <summary>
        /// Runs on the Load event, so icons are hidden once the control is first shown, not in the
        /// constructor.
        /// </summary>
        private void OnLoaded(object sender, EventArgs e)
        {
            SetMenuIconsVisible(false);
        }

        internal void ActivateMenuIcon(EN_KEY_MENU _keyMenu, bool _bEnable)
        {
            // An unknown key or a null entry is silently ignored.
            if (!m_dicMenuIcon.ContainsKey(_keyMenu) || m_dicMenuIcon[_keyMenu] == null)
                return;

            m_dicMenuIcon[_keyMenu].P_Enabled = _bEnable;
        }

        internal void ActivateMenuIconsAll(bool _bEnable)
        {
            // Alias entries make Settings and Event Log receive the same value twice. Refresh then
            // repaints the row.
            foreach (var kv in m_dicMenuIcon)
            {
                if (kv.Value != null)
                    kv.Value.P_Enabled = _bEnable;
            }
            Refresh();
        }

        internal void SetMenuIconsVisible(bool _bVisible)
        {
            // Register follows the register flag regardless of _bVisible.
            if (m_dicMenuIcon.ContainsKey(EN_KEY_MENU._ICON_11_REGISTER))
                m_dicMenuIcon[EN_KEY_MENU._ICON_11_REGISTER].Visible = P_bUseLoginRegister_50U;

            foreach (var kv in m_dicMenuIcon)
            {
                // Logout is never shown or hidden here, and Register was handled above.
                if (kv.Key != EN_KEY_MENU._ICON_11_REGISTER &&
                    kv.Key != EN_KEY_MENU._ICON_18LOGOUT)
                {
                    if (kv.Value != null)
                    {
                        // With false, every remaining icon is hidden. With true, Event Log and
                        // Settings are shown, and the others (including the alias keys) are shown
                        // only when the register flag is set. Otherwise they keep their current
                        // visibility, so Diagnostic, Calibration, Pairing and Firmware stay hidden
                        // after a false call.
                        if (!_bVisible)
                        {
                            kv.Value.Visible = _bVisible;
                        }
                        else if (kv.Key == EN_KEY_MENU._ICON_16_EVENT_LOG)
                        {
                            kv.Value.Visible = true;
                        }
                        else if (kv.Key == EN_KEY_MENU._ICON_15_SETTINGS)
                        {
                            kv.Value.Visible = _bVisible;
                        }
                        else if (P_bUseLoginRegister_50U)
                        {
                            kv.Value.Visible = _bVisible;
                        }
                    }
                }
            }
            Refresh();
        }

        internal void SetIconSelected(EN_KEY_MENU _keyMenu)
        {
            // Keys without a button here do nothing, except the connection menu key, which clears
            // the selection mark through the static A11_Button_Icon.F_ClearSelected.
            if (!m_dicMenuIcon.ContainsKey(_keyMenu) || m_dicMenuIcon[_keyMenu] == null)
            {
                if (_keyMenu == EN_KEY_MENU._MENU_03_CONNECTION)
                    A11_Button_Icon.F_ClearSelected();
                return;
            }

            m_dicMenuIcon[_keyMenu].F_SetSelectedMark(true);
        }

        internal void SetIconConnected(EN_CONN_STATE _connState)
        {
            // Any state other than DISCONNECTED or CONNECTED leaves m_bConnected unchanged.
            if (_connState == EN_CONN_STATE.DISCONNECTED)
                m_bConnected = false;
            else if (_connState == EN_CONN_STATE.CONNECTED)
                m_bConnected = true;
        }

        private void BtnIcon_MouseClick(object sender, MouseEventArgs e)
        {
            // Handles only senders found in m_dicMenuKey. Logout is in that map but is wired to
            // its own handler in InitializeComponent.
            IMenuIconCommon conMenu = sender as IMenuIconCommon;
            if (conMenu != null && m_dicMenuKey.ContainsKey(conMenu))
            {
                EN_KEY_MENU eKey = m_dicMenuKey[conMenu];

                // Set before the routing below, so both Event Log destinations see the map reset
                // request.
                if (eKey == EN_KEY_MENU._ICON_16_EVENT_LOG)
                    SubLog_Maps.s_bResetMap = true;

                // Without the register flag, Settings and Event Log open the config and test-log
                // panels. In every other case the button's own key is passed through.
                if (!P_bUseLoginRegister_50U)
                {
                    if (eKey == EN_KEY_MENU._ICON_15_SETTINGS)
                    {
                        AlcoMainForm.s_instance.ShowPanelOnTop(EN_KEY_MENU._ICON_21_CONFIG, true);
                        return;
                    }
                    if (eKey == EN_KEY_MENU._ICON_16_EVENT_LOG)
                    {
                        AlcoMainForm.s_instance.ShowPanelOnTop(EN_KEY_MENU._ICON_22_TEST_LOG, true);
                        return;
                    }
                }

                AlcoMainForm.s_instance.ShowPanelOnTop(eKey, true);
            }
        }

        /// <summary>
        /// Hides the icons, brings up the target panel, marks the control disconnected, and finally
        /// calls ClearAll on the main form.
        /// </summary>
        private void F_Set_Logout_Disconnect(EN_KEY_MENU _state)
        {
            SetMenuIconsVisible(false);
            AlcoMainForm.s_instance.ShowPanelOnTop(_state, true);
            SetIconConnected(EN_CONN_STATE.DISCONNECTED);
            AlcoMainForm.s_instance.ClearAll();
        }

        private void M_btnIcon_Logout_MouseClick(object sender, MouseEventArgs e)
        {
            // Cleared first so the setter hides Register at once, and so SetMenuIconsVisible
            // inside F_Set_Logout_Disconnect also reads false.
            P_bUseLoginRegister_50U = false;
            F_Set_Logout_Disconnect(EN_KEY_MENU._MENU_01_START);
            AlcoMainForm.s_instance.SetUserIdOrDeviceName("");
        }

        private void M_btnIcon_LogoutMark_MouseClick(object sender, MouseEventArgs e)
        {
            // Works only for an enabled left click. It returns to the connection panel instead of
            // the start panel and keeps the register flag unchanged.
            if (btnIcon_Logout.P_Enabled && e.Button == MouseButtons.Left)
                F_Set_Logout_Disconnect(EN_KEY_MENU._MENU_03_CONNECTION);
        }

        #endregion

        #region Designer

        /// <summary>
        /// Disposes the designer container, if one exists, before the base control's own cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// All buttons are docked Left inside pn_icons. WinForms docks in reverse of add order, so
        /// Register, added last, sits leftmost. The Load event is hooked here to OnLoaded.
        /// </summary>
        private void InitializeComponent()
        {
            pn_icons = new Panel();
            btnIcon_Logout = new A15_Button_Toolbar();
            btnIcon_Firmware = new A11_Button_Icon();
            btnIcon_EventLog = new A15_Button_Toolbar();
            btnIcon_Settings = new A15_Button_Toolbar();
            btnIcon_Pairing = new A11_Button_Icon();
            btnIcon_Calibration = new A11_Button_Icon();
            btnIcon_Diagnostic = new A11_Button_Icon();
            btnIcon_Register = new A11_Button_Icon();
            pn_icons.SuspendLayout();
            SuspendLayout();

            pn_icons.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            pn_icons.Controls.Add(btnIcon_Logout);
            pn_icons.Controls.Add(btnIcon_Firmware);
            pn_icons.Controls.Add(btnIcon_EventLog);
            pn_icons.Controls.Add(btnIcon_Settings);
            pn_icons.Controls.Add(btnIcon_Pairing);
            pn_icons.Controls.Add(btnIcon_Calibration);
            pn_icons.Controls.Add(btnIcon_Diagnostic);
            pn_icons.Controls.Add(btnIcon_Register);
            pn_icons.Location = new Point(30, 25);
            pn_icons.Name = "pn_icons";
            pn_icons.Size = new Size(1060, 42);
            pn_icons.TabIndex = 0;

            btnIcon_Logout.BackColor = Color.Transparent;
            btnIcon_Logout.Dock = DockStyle.Left;
            btnIcon_Logout.Location = new Point(810, 0);
            btnIcon_Logout.Name = "btnIcon_Logout";
            btnIcon_Logout.P_Enabled = true;
            btnIcon_Logout.Size = new Size(170, 40);
            btnIcon_Logout.TabIndex = 7;
            btnIcon_Logout.Style = default(A15_Button_Toolbar.EN_TB_STYLE);
            btnIcon_Logout.MouseClick += new MouseEventHandler(M_btnIcon_Logout_MouseClick);

            btnIcon_Firmware.BackColor = Color.Transparent;
            btnIcon_Firmware.Dock = DockStyle.Left;
            btnIcon_Firmware.Location = new Point(540, 0);
            btnIcon_Firmware.Name = "btnIcon_Firmware";
            btnIcon_Firmware.P_Enabled = true;
            btnIcon_Firmware.Size = new Size(90, 42);
            btnIcon_Firmware.TabIndex = 6;
            btnIcon_Firmware.MouseClick += new MouseEventHandler(BtnIcon_MouseClick);

            btnIcon_EventLog.BackColor = Color.Transparent;
            btnIcon_EventLog.Dock = DockStyle.Left;
            btnIcon_EventLog.Location = new Point(540, 0);
            btnIcon_EventLog.Name = "btnIcon_LogDown";
            btnIcon_EventLog.P_Enabled = true;
            btnIcon_EventLog.Size = new Size(230, 40);
            btnIcon_EventLog.TabIndex = 5;
            btnIcon_EventLog.Style = default(A15_Button_Toolbar.EN_TB_STYLE);
            btnIcon_EventLog.MouseClick += new MouseEventHandler(BtnIcon_MouseClick);

            btnIcon_Settings.BackColor = Color.Transparent;
            btnIcon_Settings.Dock = DockStyle.Left;
            btnIcon_Settings.Location = new Point(360, 0);
            btnIcon_Settings.Name = "btnIcon_Settings";
            btnIcon_Settings.P_Enabled = true;
            btnIcon_Settings.Size = new Size(140, 40);
            btnIcon_Settings.TabIndex = 4;
            btnIcon_Settings.Style = default(A15_Button_Toolbar.EN_TB_STYLE);
            btnIcon_Settings.MouseClick += new MouseEventHandler(BtnIcon_MouseClick);

            btnIcon_Pairing.BackColor = Color.Transparent;
            btnIcon_Pairing.Dock = DockStyle.Left;
            btnIcon_Pairing.Location = new Point(270, 0);
            btnIcon_Pairing.Name = "btnIcon_Pairing";
            btnIcon_Pairing.P_Enabled = true;
            btnIcon_Pairing.Size = new Size(90, 42);
            btnIcon_Pairing.TabIndex = 3;
            btnIcon_Pairing.MouseClick += new MouseEventHandler(BtnIcon_MouseClick);

            btnIcon_Calibration.BackColor = Color.Transparent;
            btnIcon_Calibration.Dock = DockStyle.Left;
            btnIcon_Calibration.Location = new Point(180, 0);
            btnIcon_Calibration.Name = "btnIcon_Calibration";
            btnIcon_Calibration.P_Enabled = true;
            btnIcon_Calibration.Size = new Size(90, 42);
            btnIcon_Calibration.TabIndex = 2;
            btnIcon_Calibration.MouseClick += new MouseEventHandler(BtnIcon_MouseClick);

            btnIcon_Diagnostic.BackColor = Color.Transparent;
            btnIcon_Diagnostic.Dock = DockStyle.Left;
            btnIcon_Diagnostic.Location = new Point(90, 0);
            btnIcon_Diagnostic.Name = "btnIcon_Diagnostic";
            btnIcon_Diagnostic.P_Enabled = true;
            btnIcon_Diagnostic.Size = new Size(90, 42);
            btnIcon_Diagnostic.TabIndex = 1;
            btnIcon_Diagnostic.MouseClick += new MouseEventHandler(BtnIcon_MouseClick);

            btnIcon_Register.BackColor = Color.Transparent;
            btnIcon_Register.Dock = DockStyle.Left;
            btnIcon_Register.Location = new Point(0, 0);
            btnIcon_Register.Name = "btnIcon_Register";
            btnIcon_Register.P_Enabled = true;
            btnIcon_Register.Size = new Size(90, 42);
            btnIcon_Register.TabIndex = 0;
            btnIcon_Register.MouseClick += new MouseEventHandler(BtnIcon_MouseClick);

            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(pn_icons);
            DoubleBuffered = true;
            Name = "Ctrl_MenuIcons";
            Size = new Size(1120, 92);
            Load += new EventHandler(OnLoaded);
            pn_icons.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
