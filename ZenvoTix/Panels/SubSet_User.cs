/*
 * Shows a settings panel of six combo boxes for a device's user options. Captions and item lists
 * come from _DEF_LANG, and selections are loaded from the SerialState snapshots. The unit combo
 * drives the blocking-limit combo: a unit change replaces the limit list and selects its first
 * entry. Each limit change writes the selected index to MenuIcon15_Settings.s_Alarm_Density_Sel.
 * F_DisplaySET_User turns raw device values into combo indices, F_ClaerSettingsUser sets every
 * combo back to index 0, and the internal index properties let other code read or write the
 * selections.
 */
using FenvoniaCommon;
using FenvoniaCommon.BaseControls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ZenvoTix.Panels
{
	public class SubSet_User : UserControl
	{
		private System.ComponentModel.IContainer components = null;

		private G33_Combo_White M_combo_Unit;
		private G33_Combo_White M_combo_BlockingLimit;
		private G33_Combo_White combo_DisplayMode;
		private G33_Combo_White combo_BlowLevel;
		private G33_Combo_White combo_TypeBlowing;
		private G33_Combo_White combo_GSensor;

		#region Combo-Index
		/// <summary>
		/// These properties pass straight through to the combos and do no range checking of their
		/// own.
		/// </summary>
		internal int P_Combo_Unit_Index
		{
			get => M_combo_Unit.P_SelectedIndex;
			set => M_combo_Unit.P_SelectedIndex = value;
		}
		internal int P_Combo_BlockingLimit_Index
		{
			get => M_combo_BlockingLimit.P_SelectedIndex;
			set => M_combo_BlockingLimit.P_SelectedIndex = value;
		}
		internal int P_Combo_DisplayMode_Index
		{
			get => combo_DisplayMode.P_SelectedIndex;
			set => combo_DisplayMode.P_SelectedIndex = value;
		}
		internal int P_Combo_BlowLevel_Index
		{
			get => combo_BlowLevel.P_SelectedIndex;
			set => combo_BlowLevel.P_SelectedIndex = value;
		}
		internal int P_Combo_TypeBlowing_Index
		{
			get => combo_TypeBlowing.P_SelectedIndex;
			set => combo_TypeBlowing.P_SelectedIndex = value;
		}
		internal int P_Combo_GSensor_Index
		{
			get => combo_GSensor.P_SelectedIndex;
			set => combo_GSensor.P_SelectedIndex = value;
		}
		#endregion

		public SubSet_User()
		{
			InitializeComponent();
			// Texts and item lists are applied before the two handlers are attached, so filling
			// the combos here cannot reach those handlers.
			F_ChangeLanguage_Set_User();

			M_combo_Unit.F_AddEventSelectedIndexChanged(M_combo_Unit_SelectedIndexChanged);
			M_combo_BlockingLimit.F_AddEventSelectedIndexChanged(M_combo_BlockingLimit_SelectedIndexChanged);
		}
		/// <summary>
		/// The blocking-limit combo gets only its caption here; its items come from the unit
		/// handler. Calling this again re-applies the current language and replaces the item lists.
		/// </summary>
		internal void F_ChangeLanguage_Set_User()
		{
			M_combo_Unit.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_S410_UNIT));
			M_combo_BlockingLimit.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_S420_BLOCKING_LIMIT));
			combo_DisplayMode.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_S430_DISPLAY_MODE));
			combo_BlowLevel.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_S440_BLOW_LEVEL));
			combo_TypeBlowing.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_S450_TYPE_OF_BLOWING));
			combo_GSensor.F_SetName(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_L340_G_SENSOR));

			M_combo_Unit.F_SetItemsAll(_DEF_LANG.COMBO_LIST_UNIT_50U.ToArray());
			combo_DisplayMode.F_SetItemsAll(_DEF_LANG.COMBO_LIST_DISPLAY_MODE.ToArray());
			combo_BlowLevel.F_SetItemsAll(_DEF_LANG.COMBO_LIST_BLOW_LEVEL.ToArray());
			combo_TypeBlowing.F_SetItemsAll(_DEF_LANG.COMBO_LIST_BLOWING_TYPE.ToArray());
			combo_GSensor.F_SetItemsAll(_DEF_LANG.COMBO_LIST_G_SENSOR.ToArray());
		}
		private void SubSet_User_Load(object sender, EventArgs e)
		{
			// Fills the limit list for the current unit before the user interacts; the handler
			// ignores its sender and arguments, so passing nulls is fine. If no unit index from 0
			// to 3 is selected, no branch matches and the list is left as it was.
			M_combo_Unit_SelectedIndexChanged(null, null);
		}

		private void M_combo_Unit_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (M_combo_Unit.P_SelectedIndex == 0)
			{
				M_combo_BlockingLimit.F_SetItemsAll(_DEF_LANG.UNIT_VALUES_50U_MG_L);
			}
			else if (M_combo_Unit.P_SelectedIndex == 1)
			{
				M_combo_BlockingLimit.F_SetItemsAll(_DEF_LANG.UNIT_VALUES_50U_G_L);
			}
			else if (M_combo_Unit.P_SelectedIndex == 2)
			{
				M_combo_BlockingLimit.F_SetItemsAll(_DEF_LANG.UNIT_VALUES_50U_BAC);
			}
			else if (M_combo_Unit.P_SelectedIndex == 3)
			{
				M_combo_BlockingLimit.F_SetItemsAll(_DEF_LANG.UNIT_VALUES_50U_MG_100ML);
			}
			// The new list starts at its first entry whichever unit was chosen.
			M_combo_BlockingLimit.P_SelectedIndex = 0;
		}
		private void M_combo_BlockingLimit_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Stores the selected index, not the limit value itself.
			MenuIcon15_Settings.s_Alarm_Density_Sel = (byte)M_combo_BlockingLimit.P_SelectedIndex;
		}
		/// <summary>
		/// The unit is reset before the limit, so the limit's reset applies to the list for the
		/// first unit.
		/// </summary>
		internal void F_ClaerSettingsUser()
		{
			M_combo_Unit.P_SelectedIndex = 0;
			M_combo_BlockingLimit.P_SelectedIndex = 0;
			combo_DisplayMode.P_SelectedIndex = 0;
			combo_BlowLevel.P_SelectedIndex = 0;
			combo_TypeBlowing.P_SelectedIndex = 0;
			combo_GSensor.P_SelectedIndex = 0;
		}

		/// <summary>
		/// Converts the device's unit code into the unit combo's order (mg/L, g/L, %, mg/100ml).
		/// For example, code 5 gives 3, and an unknown code such as 4 gives 0.
		/// </summary>
		private static int F_Get_Index_Test_Unit_50U(byte _nUnit)
		{
			int value = 0;

			switch (_nUnit)
			{
				case 3: { value = 0; break; }   //mg/L
				case 2: { value = 1; break; }   //g/L
				case 1: { value = 2; break; }   //%
				case 5: { value = 3; break; }   //mg/100ml
				default: { value = 0; break; }
			}
			return value;
		}
		/// <summary>
		/// Limits from 5 to 50 in steps of 5 map to limit/5 - 1, so 25 gives 4. Any other value,
		/// such as 0 or 12, also gives 4.
		/// </summary>
		private static int F_Get_Index_Alarm_Density(UInt16 _nAlarmLimit)
		{
			int value = 4;

			switch (_nAlarmLimit)
			{
				case 5: { value = 0; break; }
				case 10: { value = 1; break; }
				case 15: { value = 2; break; }
				case 20: { value = 3; break; }
				case 25: { value = 4; break; }
				case 30: { value = 5; break; }
				case 35: { value = 6; break; }
				case 40: { value = 7; break; }
				case 45: { value = 8; break; }
				case 50: { value = 9; break; }
				default: { value = 4; break; }
			}
			return value;
		}

		internal void F_DisplaySET_User()
		{
			// The limit is set after the unit, so any list change caused by the unit happens
			// before the limit index is written.
			this.M_combo_Unit.P_SelectedIndex = F_Get_Index_Test_Unit_50U(SerialState.s_Te_Option_t.test_unit);
			this.M_combo_BlockingLimit.P_SelectedIndex = F_Get_Index_Alarm_Density(SerialState.s_Te_Option_t.alarm_density);

			// A test_mode of 1 selects index 1; any other value selects 0.
			if (SerialState.s_Te_Option_t.test_mode == 1)
			{
				this.combo_DisplayMode.P_SelectedIndex = 1;
			}
			else
			{
				this.combo_DisplayMode.P_SelectedIndex = 0;
			}

			// Blow amounts 0 to 3 map to the same index, and anything else maps to 0.
			if (SerialState.s_Te_Option_t.blow_amount == 0)
			{
				this.combo_BlowLevel.P_SelectedIndex = 0;
			}
			else if (SerialState.s_Te_Option_t.blow_amount == 1)
			{
				this.combo_BlowLevel.P_SelectedIndex = 1;
			}
			else if (SerialState.s_Te_Option_t.blow_amount == 2)
			{
				this.combo_BlowLevel.P_SelectedIndex = 2;
			}
			else if (SerialState.s_Te_Option_t.blow_amount == 3)
			{
				this.combo_BlowLevel.P_SelectedIndex = 3;
			}
			else
			{
				this.combo_BlowLevel.P_SelectedIndex = 0;
			}

			// Circumvention modes 0 to 2 map to the same index, and anything else maps to 0.
			if (SerialState.s_Te_Config_Data_t.circumvention_mode == 0)
			{
				this.combo_TypeBlowing.P_SelectedIndex = 0;
			}
			else if (SerialState.s_Te_Config_Data_t.circumvention_mode == 1)
			{
				this.combo_TypeBlowing.P_SelectedIndex = 1;
			}
			else if (SerialState.s_Te_Config_Data_t.circumvention_mode == 2)
			{
				this.combo_TypeBlowing.P_SelectedIndex = 2;
			}
			else
			{
				this.combo_TypeBlowing.P_SelectedIndex = 0;
			}

			// The G-sensor combo is disabled only when whoami is 2, but its selection is still set
			// below.
			if (SerialState.s_Te_ID_t.whoami == 2)
			{
				this.combo_GSensor.P_Enabled = false;
			}
			else
			{
				this.combo_GSensor.P_Enabled = true;
			}

			// Sensitivities 0 to 3 map to the same index, and anything else maps to 0.
			if (SerialState.s_Te_G_Sensor_t.Sensitivity == 0) { this.combo_GSensor.P_SelectedIndex = 0; }
			else if (SerialState.s_Te_G_Sensor_t.Sensitivity == 1) { this.combo_GSensor.P_SelectedIndex = 1; }
			else if (SerialState.s_Te_G_Sensor_t.Sensitivity == 2) { this.combo_GSensor.P_SelectedIndex = 2; }
			else if (SerialState.s_Te_G_Sensor_t.Sensitivity == 3) { this.combo_GSensor.P_SelectedIndex = 3; }
			else { this.combo_GSensor.P_SelectedIndex = 0; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) components.Dispose();
			base.Dispose(disposing);
		}
		/// <summary>
		/// Stacks the six combos 60 pixels apart at x 120, each starting with no selection (-1),
		/// and hooks the Load handler.
		/// </summary>
		private void InitializeComponent()
		{
			this.M_combo_Unit = new FenvoniaCommon.BaseControls.G33_Combo_White();
			this.M_combo_BlockingLimit = new FenvoniaCommon.BaseControls.G33_Combo_White();
			this.combo_DisplayMode = new FenvoniaCommon.BaseControls.G33_Combo_White();
			this.combo_BlowLevel = new FenvoniaCommon.BaseControls.G33_Combo_White();
			this.combo_TypeBlowing = new FenvoniaCommon.BaseControls.G33_Combo_White();
			this.combo_GSensor = new FenvoniaCommon.BaseControls.G33_Combo_White();
			this.SuspendLayout();
			// 
			// combo_Unit
			// 
			this.M_combo_Unit.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.M_combo_Unit.Location = new System.Drawing.Point(120, 30);
			this.M_combo_Unit.Name = "combo_Unit";
			this.M_combo_Unit.P_Enabled = true;
			this.M_combo_Unit.P_SelectedIndex = -1;
			this.M_combo_Unit.Size = new System.Drawing.Size(560, 35);
			this.M_combo_Unit.TabIndex = 3;
            // 
            // combo_BlockingLimit
            // 
            this.M_combo_BlockingLimit.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.M_combo_BlockingLimit.Location = new System.Drawing.Point(120, 90);
			this.M_combo_BlockingLimit.Name = "combo_BlockingLimit";
			this.M_combo_BlockingLimit.P_Enabled = true;
			this.M_combo_BlockingLimit.P_SelectedIndex = -1;
			this.M_combo_BlockingLimit.Size = new System.Drawing.Size(560, 35);
			this.M_combo_BlockingLimit.TabIndex = 4;
            // 
            // combo_DisplayMode
            // 
            this.combo_DisplayMode.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.combo_DisplayMode.Location = new System.Drawing.Point(120, 150);
			this.combo_DisplayMode.Name = "combo_DisplayMode";
			this.combo_DisplayMode.P_Enabled = true;
			this.combo_DisplayMode.P_SelectedIndex = -1;
			this.combo_DisplayMode.Size = new System.Drawing.Size(560, 35);
			this.combo_DisplayMode.TabIndex = 5;
            // 
            // combo_BlowLevel
            // 
            this.combo_BlowLevel.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.combo_BlowLevel.Location = new System.Drawing.Point(120, 210);
			this.combo_BlowLevel.Name = "combo_BlowLevel";
			this.combo_BlowLevel.P_Enabled = true;
			this.combo_BlowLevel.P_SelectedIndex = -1;
			this.combo_BlowLevel.Size = new System.Drawing.Size(560, 35);
			this.combo_BlowLevel.TabIndex = 6;
            // 
            // combo_TypeBlowing
            // 
            this.combo_TypeBlowing.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.combo_TypeBlowing.Location = new System.Drawing.Point(120, 270);
			this.combo_TypeBlowing.Name = "combo_TypeBlowing";
			this.combo_TypeBlowing.P_Enabled = true;
			this.combo_TypeBlowing.P_SelectedIndex = -1;
			this.combo_TypeBlowing.Size = new System.Drawing.Size(560, 35);
			this.combo_TypeBlowing.TabIndex = 7;
            // 
            // combo_GSensor
            // 
            this.combo_GSensor.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.combo_GSensor.Location = new System.Drawing.Point(120, 330);
			this.combo_GSensor.Name = "combo_GSensor";
			this.combo_GSensor.P_Enabled = true;
			this.combo_GSensor.P_SelectedIndex = -1;
			this.combo_GSensor.Size = new System.Drawing.Size(560, 35);
			this.combo_GSensor.TabIndex = 8;
            // 
            // SubSet_User
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = Color.Transparent;
			this.Controls.Add(this.combo_GSensor);
			this.Controls.Add(this.combo_TypeBlowing);
			this.Controls.Add(this.combo_BlowLevel);
			this.Controls.Add(this.combo_DisplayMode);
			this.Controls.Add(this.M_combo_BlockingLimit);
			this.Controls.Add(this.M_combo_Unit);
			this.DoubleBuffered = true;
			this.Name = "SubSet_User";
			this.Size = new System.Drawing.Size(800, 400);
			this.Load += new System.EventHandler(this.SubSet_User_Load);
			this.ResumeLayout(false);
		}

	}
}
