/*
 * A Windows Forms panel of five named on/off switches for optional features: door trigger, alarm
 * relay, motorcycle, driver change and additional override. The constructor lays out the switches,
 * sets their text, adjusts the layout for the part type, and only then attaches handlers. Each
 * handler writes 1 or 0 into a static byte on MenuIcon15_Settings. F_DisplaySET_Optional loads the
 * switches from bits of the config data held in SerialState, and F_ClaerSettingsTime turns all
 * five off.
 */
using System.Drawing;
using System.Windows.Forms;
using FenvoniaCommon.BaseControls;
using FenvoniaCommon.Utils;
using FenvoniaCommon;

namespace ZenvoTix.Panels
{
    public class SubSet_Optional : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private O20_NamedOnOff on_Motorcycle;
        private O20_NamedOnOff on_AlarmRelay;
        private O20_NamedOnOff on_DriverChange;
        private O20_NamedOnOff on_OverrideAdditional;
        private O20_NamedOnOff on_DoorTrigger;

        /// <summary>
        /// Handlers are attached last, so the naming, width and layout calls before them run with
        /// no handler attached.
        /// </summary>
        public SubSet_Optional()
        {
            InitializeComponent();

            UIChange();

            F_SET_PART_1_2_Optional();

            on_DoorTrigger.F_AddEventOnOffChanged(M_on_DoorTrigger_OnOffChanged);
            on_AlarmRelay.F_AddEventOnOffChanged(M_on_AlarmRelay_OnOffChanged);
            on_Motorcycle.F_AddEventOnOffChanged(M_on_Motorcycle_OnOffChanged);
            on_DriverChange.F_AddEventOnOffChanged(M_on_DriverChange_OnOffChanged);
            on_OverrideAdditional.F_AddEventOnOffChanged(M_on_OverrideAdditional_OnOffChanged);
        }

        private void UIChange()
        {
            F_ChangeLanguage_Set_Optional();

            // All five switches get the same name width so their labels and toggles line up in one
            // column.
            int max_absolute_width = 400;
            on_DoorTrigger.F_SetNameWidth(max_absolute_width);
            on_AlarmRelay.F_SetNameWidth(max_absolute_width);
            on_Motorcycle.F_SetNameWidth(max_absolute_width);
            on_DriverChange.F_SetNameWidth(max_absolute_width);
            on_OverrideAdditional.F_SetNameWidth(max_absolute_width);
        }

        internal void F_ChangeLanguage_Set_Optional()
        {
            on_DoorTrigger.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_S610_DOOR_TRIGGER));
            on_AlarmRelay.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_S620_ALARM_RELAY));
            on_Motorcycle.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_S630_MOTORCYCLE));
            on_DriverChange.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_S640_DRIVER_CHANGE));
            on_OverrideAdditional.F_SetName(_DEF_LANG.L_OVERRIDE_ADDITIONAL_BUTTON);
        }

        /// <summary>
        /// Part type 1 hides driver change and moves the override switch up into its slot, at y
        /// 240. Any other part type shows driver change and places override one row step below it.
        /// With door trigger at 60 and alarm relay at 120, the step is 60, so override lands at 240
        /// + 60 = 300. Both branches compute from driver change and the row spacing, so calling
        /// this again gives the same layout.
        /// </summary>
        internal void F_SET_PART_1_2_Optional()
        {
            if (_DEF_VERSION.PART_TYPE == 1)
            {
                on_DriverChange.Visible = false;

                on_OverrideAdditional.Top = on_DriverChange.Top;
            }
            else
            {
                int diff_yAsis = on_AlarmRelay.Top - on_DoorTrigger.Top;

                on_DriverChange.Visible = true;

                on_OverrideAdditional.Top = on_DriverChange.Top + diff_yAsis;
            }
        }

        private void M_on_DoorTrigger_OnOffChanged(object sender, OnOffEventArg e)
        {
            // Every handler stores 1 for on and 0 for off.
            MenuIcon15_Settings.s_Radio_Door_Trigger_Part2 = (byte)(e.OnOff ? 1 : 0);
        }

        private void M_on_AlarmRelay_OnOffChanged(object sender, OnOffEventArg e)
        {
            MenuIcon15_Settings.s_Radio_Alarm_Relay_Part2 = (byte)(e.OnOff ? 1 : 0);
        }

        private void M_on_Motorcycle_OnOffChanged(object sender, OnOffEventArg e)
        {
            MenuIcon15_Settings.s_Radio_Motor_Cycle_Part2 = (byte)(e.OnOff ? 1 : 0);
        }

        private void M_on_DriverChange_OnOffChanged(object sender, OnOffEventArg e)
        {
            MenuIcon15_Settings.s_Radio_Driver_Change_Part2 = (byte)(e.OnOff ? 1 : 0);
        }

        private void M_on_OverrideAdditional_OnOffChanged(object sender, OnOffEventArg e)
        {
            MenuIcon15_Settings.s_Radio_Override_Part2 = (byte)(e.OnOff ? 1 : 0);
        }

        internal void F_DisplaySET_Optional()
        {
            // Bits of renbera_option: 0x01 driver change, 0x02 door trigger, 0x04 motorcycle, 0x10
            // alarm relay, 0x20 additional override. 0x08 is not read here.
            on_DoorTrigger.P_ON = ((SerialState.s_Te_Config_Data_t.renbera_option & 0x02) != 0) ? true : false;

            on_AlarmRelay.P_ON = ((SerialState.s_Te_Config_Data_t.renbera_option & 0x10) != 0) ? true : false;

            on_Motorcycle.P_ON = ((SerialState.s_Te_Config_Data_t.renbera_option & 0x04) != 0) ? true : false;

            on_DriverChange.P_ON = ((SerialState.s_Te_Config_Data_t.renbera_option & 0x01) != 0) ? true : false;

            // Override shows on only when its option bit is set and the override hours are above
            // zero. A set bit with Override_fix_H of 0 still shows off.
            on_OverrideAdditional.P_ON = ((SerialState.s_Te_Config_Data_t.renbera_option & 0x20) != 0 && SerialState.s_Te_Service_t.Override_fix_H > 0) ? true : false;
        }

        internal void F_ClaerSettingsTime()
        {
            // A chained assignment sets all five switches to false.
            on_DoorTrigger.P_ON = on_AlarmRelay.P_ON = on_Motorcycle.P_ON = on_DriverChange.P_ON = on_OverrideAdditional.P_ON = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The rows sit at y 60, 120, 180, 240 and 300, spaced 60 apart, in the order door trigger,
        /// alarm relay, motorcycle, driver change, override. F_SET_PART_1_2_Optional relies on this
        /// spacing.
        /// </summary>
        private void InitializeComponent()
        {
            this.on_Motorcycle = new O20_NamedOnOff();
            this.on_AlarmRelay = new O20_NamedOnOff();
            this.on_DriverChange = new O20_NamedOnOff();
            this.on_OverrideAdditional = new O20_NamedOnOff();
            this.on_DoorTrigger = new O20_NamedOnOff();
            this.SuspendLayout();
            // 
            // on_Motorcycle
            // 
            this.on_Motorcycle.Anchor = AnchorStyles.None;
            this.on_Motorcycle.Location = new Point(100, 180);
            this.on_Motorcycle.Name = "on_Motorcycle";
            this.on_Motorcycle.P_ON = false;
            this.on_Motorcycle.Size = new Size(600, 35);
            this.on_Motorcycle.TabIndex = 10;
            // 
            // on_AlarmRelay
            // 
            this.on_AlarmRelay.Anchor = AnchorStyles.None;
            this.on_AlarmRelay.Location = new Point(100, 120);
            this.on_AlarmRelay.Name = "on_AlarmRelay";
            this.on_AlarmRelay.P_ON = false;
            this.on_AlarmRelay.Size = new Size(600, 35);
            this.on_AlarmRelay.TabIndex = 11;
            // 
            // on_DriverChange
            // 
            this.on_DriverChange.Anchor = AnchorStyles.None;
            this.on_DriverChange.Location = new Point(100, 240);
            this.on_DriverChange.Name = "on_DriverChange";
            this.on_DriverChange.P_ON = false;
            this.on_DriverChange.Size = new Size(600, 35);
            this.on_DriverChange.TabIndex = 12;
            // 
            // on_OverrideAdditional
            // 
            this.on_OverrideAdditional.Anchor = AnchorStyles.None;
            this.on_OverrideAdditional.Location = new Point(100, 300);
            this.on_OverrideAdditional.Name = "on_OverrideAdditional";
            this.on_OverrideAdditional.P_ON = false;
            this.on_OverrideAdditional.Size = new Size(600, 35);
            this.on_OverrideAdditional.TabIndex = 13;
            // 
            // on_DoorTrigger
            // 
            this.on_DoorTrigger.Anchor = AnchorStyles.None;
            this.on_DoorTrigger.Location = new Point(100, 60);
            this.on_DoorTrigger.Name = "on_DoorTrigger";
            this.on_DoorTrigger.P_ON = false;
            this.on_DoorTrigger.Size = new Size(600, 35);
            this.on_DoorTrigger.TabIndex = 14;
            // 
            // SubSet_Optional
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.on_DoorTrigger);
            this.Controls.Add(this.on_OverrideAdditional);
            this.Controls.Add(this.on_DriverChange);
            this.Controls.Add(this.on_AlarmRelay);
            this.Controls.Add(this.on_Motorcycle);
            this.DoubleBuffered = true;
            this.Name = "SubSet_Optional";
            this.Size = new Size(800, 400);
            this.ResumeLayout(false);
        }
    }
}
