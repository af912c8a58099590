/*
 * Covers reading, writing, saving and loading device settings and running calibrations, all
 * against one shared main form. Device connects a simulated login-type device by opening the
 * serial port and sending the connect packets directly, not through the Connection panel. It then
 * waits until the handshake and service read have filled SerialState. Tests clear
 * UiThread.Messages first and compare it at the end, so each asserted list is exactly the dialogs
 * the flow showed. Because SerialState fields are static, tests reset the parts they check before
 * a read, so a stale value cannot pass an assertion.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using FenvoniaCommon;
using FenvoniaCommon.BaseControls;
using Xunit;
using ZenvoTix.Panels;

namespace ZenvoTix.Tests
{
    // Settings (jobs.md J21-J24) and calibration (J15-J17) of a login-type device, through the
    // Settings and Calibration panels of the one main form, against the DeviceSim stand-in on a pty.
    public class SettingsCalibrationTests
    {
        /// <summary>
        /// Reaches private and public instance members, for the reflection helpers below.
        /// </summary>
        const BindingFlags ANY = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        static AlcoMainForm Form => UiThread.MainForm;
        /// <summary>
        /// Panels are looked up by field name on each use, so they always follow the form's current
        /// instances.
        /// </summary>
        static MenuIcon15_Settings Settings => Field<MenuIcon15_Settings>(Form, "M_menu15_Settings");
        static MenuIcon13_Calibration Calibration => Field<MenuIcon13_Calibration>(Form, "M_menu13_Calibration");
        static SubSet_Time Time => Field<SubSet_Time>(Settings, "M_subSet_Time");
        static SubSet_User User => Field<SubSet_User>(Settings, "M_subSet_User");
        static SubSet_Override Override => Field<SubSet_Override>(Settings, "M_subSet_Override");

        static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, ANY).GetValue(o);
        /// <summary>
        /// Calls a handler with null sender and args on the calling thread; Click wraps the same
        /// call in UiThread.Run.
        /// </summary>
        static void Invoke(object o, string handler) => o.GetType().GetMethod(handler, ANY).Invoke(o, new object[] { null, null });
        static void Click(object o, string handler) => UiThread.Run(() => Invoke(o, handler));
        /// <summary>
        /// Reads P_InputText of an N10_NamedLabel field on the UI thread.
        /// </summary>
        static string Text(object panel, string label) => UiThread.Get(() => Field<N10_NamedLabel>(panel, label).P_InputText);
        /// <summary>
        /// Polls every 100 ms and fails the test with "timed out" once the default 15 s or the
        /// given time has passed.
        /// </summary>
        static void WaitFor(Func<bool> done, int seconds = 15)
        {
            for (DateTime end = DateTime.Now.AddSeconds(seconds); !done(); Thread.Sleep(100))
                Assert.True(DateTime.Now < end, "timed out");
        }
        /// <summary>
        /// UiThread.Messages is appended from the UI thread, so it is copied under its lock before
        /// being compared.
        /// </summary>
        static string[] Messages() { lock (UiThread.Messages) return UiThread.Messages.ToArray(); }

        // The stand-in on a pty, joined as the program joins a login-type device: "AF-50U" picked on
        // the start panel, the port opened by SerialManager, "Connect" (64) and "ReqDevInfo" (70),
        // the TE_ID handshake, then the service read (69) PanelConnect sends once connected.
        // Message boxes are answered OK meanwhile; Dispose logs out with the Logout icon.
        sealed class Device : IDisposable
        {
            /// <summary>
            /// Reports the PC's own part type, so the handshake accepts the device.
            /// </summary>
            readonly SimOnPty m_sim = new SimOnPty("login", "0", _DEF_VERSION.PART_TYPE.ToString(), "login-events.txt");
            internal Device()
            {
                // If connecting throws, the object never reaches the using block, so port and
                // simulator are released here before rethrowing.
                try { Connect(); } catch { Dispose(); throw; }
            }
            void Connect()
            {
                // Cleared before connecting so each test's message assertions count only its own
                // dialogs.
                lock (UiThread.Messages) UiThread.Messages.Clear();
                UiThread.Answer = DialogResult.OK;
                UiThread.Run(() =>
                {
                    PanelStart start = Field<PanelStart>(Form, "UC_DeviceListPanel");
                    Field<G32_Combo_Sky>(start, "CB_ProductNameList").F_SelectItem("AF-50U");
                    // Selecting the product sets the program up for a login-type device; the
                    // Connection panel itself is not used.
                    Invoke(start, "BTNSky_Select_MouseClick");
                });
                // Reset so that the wait below passes only on a fresh service reply, not on one
                // left by an earlier test.
                SerialState.s_Te_Service_t = new TE_SERVICE_T();
                PanelConnect.s_curConnType = EN_CONN_TYPE.SERIAL;
                // 115200 is the baud rate handed to the serial manager.
                PanelConnect.s_serialManager.F_StartReceiveSerial(m_sim.Port, 115200);
                PanelConnect.s_serialManager.F_SendPacket(64, 1, new byte[] { 1 });
                PanelConnect.s_serialManager.F_SendPacket(70, 0, null);
                // s_HS_Connect turns 1 once the TE_ID handshake reply is in; this waits at most 10
                // s.
                WaitFor(() => SerialState.s_HS_Connect == 1, 10);
                PanelConnect.s_serialManager.F_SendPacket(69, 0, null);
                // A nonzero service start year marks the reply to packet 69 as stored.
                WaitFor(() => SerialState.s_Te_Service_t.service_start_year != 0);
            }
            public void Dispose()
            {
                // Logout runs in try so the serial receiver, the automatic answer and the
                // simulator are released even if it throws.
                try { UiThread.Run(() => Invoke(Field<SubPanelMenu>(Form, "UC_TopIconMenuPanel"), "M_btnIcon_Logout_MouseClick")); }
                finally { PanelConnect.s_serialManager.F_StopReceiveSerial(); UiThread.Answer = null; m_sim.Dispose(); }
            }
        }

        // Opens the Settings panel as its icon does and waits for the panel it shows once the
        // replies are in; what the PC held of the three settings it counts is dropped first.
        static void ReadSettings()
        {
            // The three replies are cleared so the wait and the assertions see only values from
            // this read.
            SerialState.s_Te_Option_t = new TE_OPTION_T();
            SerialState.s_Te_Config_Data_t = new TE_CONFIG_DATA_T();
            SerialState.s_Te_G_Sensor_t = new G_SENSOR_T();
            // F_ClaerSettings empties the panel's fields before it is shown, so old text cannot
            // satisfy the checks.
            UiThread.Run(() => { Settings.F_ClaerSettings(); Form.ShowPanelOnTop(EN_KEY_MENU._ICON_15_SETTINGS); });
            // s_nWaitingSettings counts replies still expected; the read is done once it reaches 0
            // and the panel is visible.
            WaitFor(() => AlcoMainForm.s_nWaitingSettings == 0 && UiThread.Get(() => Settings.Visible));
        }

        [Fact]
        public void OpeningSettingsReadsAndShowsTheDevicesSettings()
        {
            using (new Device())
            {
                ReadSettings();
                UiThread.Run(() =>
                {
                    // The expected values are those the simulated device holds, read back from the
                    // Time sub-panel's properties.
                    Assert.Equal(new[] { "60", "14", "10", "60", "3", "30", "5" }, new[] { Time.P_ServiceDate, Time.P_GracePeriod, Time.P_RetestTimeMin, Time.P_RetestTimeMax, Time.P_StartPeriod, Time.P_RestartPeriod, Time.P_BlockingTime });
                    Assert.Equal(new[] { 0, 4, 3 }, new[] { User.P_Combo_Unit_Index, User.P_Combo_BlockingLimit_Index, User.P_Combo_GSensor_Index });   // mg/L, limit 25, sensitivity 3
                    // The door trigger option read from the device must be on.
                    Assert.True(Field<O20_NamedOnOff>(Field<SubSet_Optional>(Settings, "M_subSet_Optional"), "on_DoorTrigger").P_ON);
                    Assert.Equal(new[] { "24", "1234" }, new[] { Override.P_OverrideTime, Override.P_PinCode });
                });
            }
        }

        [Fact]
        public void OkWritesAChangedSettingWhichTheDeviceReturnsOnTheNextRead()
        {
            using (new Device())
            {
                ReadSettings();
                // Only the service date changes; everything else must come back unchanged on the
                // next read.
                UiThread.Run(() => Time.P_ServiceDate = "90");
                Click(Settings, "M_btnSky_OK_MouseClick");
                // The OK button is disabled while the write runs, so its re-enabling marks the
                // write as finished.
                WaitFor(() => UiThread.Get(() => Field<A12_Button_Sky>(Settings, "btnSky_OK").P_Enabled));
                ReadSettings();
                UiThread.Run(() =>
                {
                    Assert.Equal(new[] { "90", "14", "10", "60" }, new[] { Time.P_ServiceDate, Time.P_GracePeriod, Time.P_RetestTimeMin, Time.P_RetestTimeMax });
                    Assert.Equal(0, User.P_Combo_Unit_Index);   // the unit written back is the one read
                    Assert.Equal("1234", Override.P_PinCode);
                });
                // A successful write shows no message box.
                Assert.Empty(Messages());
            }
        }

        // Answers the file dialog the action opens as a user would: the path typed, then Open/Save.
        static void Choosing(string path, Action action)
        {
            // Created on the UI thread so its Tick runs there, including while the action's modal
            // dialog loop is running.
            var timer = UiThread.Get(() => new System.Windows.Forms.Timer { Interval = 100 });
            timer.Tick += (s, e) =>
            {
                // Matches visible forms whose type is nested in CommonDialog, which is how the
                // file dialog's window appears in Application.OpenForms.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().DeclaringType == typeof(CommonDialog)).ToList())
                {
                    // The dialog window's private owner field leads back to the FileDialog whose
                    // file-name box and Open/Save handler are set and called below.
                    var dialog = Field<FileDialog>(f, "owner");
                    ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", ANY).GetValue(dialog)).Text = path;
                    typeof(FileDialog).GetMethod("OnClickOpenSaveButton", ANY).Invoke(dialog, new object[] { null, EventArgs.Empty });
                }
            };
            // The timer keeps ticking for as long as the action runs and is disposed afterwards on
            // the UI thread, even if the action throws.
            UiThread.Run(timer.Start);
            try { action(); }
            finally { UiThread.Run(timer.Dispose); }
        }

        [Fact]
        public void SettingsSavedToACfgFileLoadBackIntoThePanel()
        {
            // A unique temp name keeps repeated runs from sharing a file.
            string file = Path.Combine(Path.GetTempPath(), "zsettings-" + Guid.NewGuid().ToString("N") + ".cfg");
            lock (UiThread.Messages) UiThread.Messages.Clear();
            UiThread.Answer = DialogResult.OK;
            try
            {
                // Settings as a read leaves them (mg/100mL, 30, value mode, level 3, blow + hum, three options on), then OK, which enables Save.
                SerialState.s_Te_Option_t = new TE_OPTION_T { service_fix_date = 300, test_unit = 5, alarm_density = 30, test_mode = 1, blow_amount = 2 };
                SerialState.s_Te_Config_Data_t = new TE_CONFIG_DATA_T { lock_out = 1, lock_out_warning = 7, retest_min = 12, retest_max = 70, multi_restest_min = 15, multi_restest_max = 80, start_period = 5, restart_period = 40, first_blocking_time = 6, second_blocking_time = 20, circumvention_mode = 1, renbera_option = 0x15 };
                SerialState.s_Te_Service_t = new TE_SERVICE_T { Override_fix_H = 2100, Pin_Code_1 = 9, Pin_Code_2 = 8, Pin_Code_3 = 7, Pin_Code_4 = 6 };
                // The panel is filled from these SerialState values as a read would fill it, with
                // no device connected.
                UiThread.Run(() => { Settings.F_ClaerSettings(); Settings.F_DisplaySET_ALL(); });
                Click(Settings, "M_btnSky_OK_MouseClick");
                // Save must be enabled before it can be pressed.
                Assert.True(UiThread.Get(() => Field<A12_Button_Sky>(Settings, "btnSky_Save").P_Enabled));
                Choosing(file, () => Click(Settings, "M_btnSky_Save_MouseClick"));
                // The file holds the raw setting bytes. 300 is stored as 0x2C, 0x01, low byte
                // first, followed by single bytes such as 7, 12 and 70 and two-byte 5 and 40. The
                // unit 5 and limit 30, then 0x15 for renbera_option and 2100 as 0x34, 0x08 come
                // next, and the four PIN digits end the file.
                Assert.Equal(new byte[] { 0x2C, 0x01, 7, 12, 70, 15, 80, 5, 0, 40, 0, 6, 20, 5, 30, 1, 2, 1, 0x15, 0x34, 0x08, 9, 8, 7, 6 }, File.ReadAllBytes(file));

                // SerialState and the panel are emptied so that only the loaded file can put the
                // values back.
                SerialState.s_Te_Option_t = new TE_OPTION_T();
                SerialState.s_Te_Config_Data_t = new TE_CONFIG_DATA_T();
                SerialState.s_Te_Service_t = new TE_SERVICE_T();
                UiThread.Run(Settings.F_ClaerSettings);
                Choosing(file, () => Click(Settings, "M_btnSky_Load_MouseClick"));
                UiThread.Run(() =>
                {
                    // The grace period shows lock_out_warning 7 and the blocking time
                    // first_blocking_time 6, both taken from the file.
                    Assert.Equal(new[] { "300", "7", "12", "70", "5", "40", "6" }, new[] { Time.P_ServiceDate, Time.P_GracePeriod, Time.P_RetestTimeMin, Time.P_RetestTimeMax, Time.P_StartPeriod, Time.P_RestartPeriod, Time.P_BlockingTime });
                    Assert.Equal(new[] { 3, 5, 1 }, new[] { User.P_Combo_Unit_Index, User.P_Combo_BlockingLimit_Index, User.P_Combo_TypeBlowing_Index });
                    // The PIN shows as its four digits 9, 8, 7 and 6 joined.
                    Assert.Equal(new[] { "2100", "9876" }, new[] { Override.P_OverrideTime, Override.P_PinCode });
                });
                // Only the save confirmation appears; loading adds no message.
                Assert.Equal(new[] { _DEF_LANG.GET_TEXT(_DEF_LANG.ID_G340_SAVED_DONE) }, Messages());
                // Waits for the OK worker to stop so it is not still running when the next test
                // starts.
                WaitFor(() => !Field<BackgroundWorker>(Settings, "m_bgWorkSetOK").IsBusy);
            }
            finally { UiThread.Answer = null; File.Delete(file); }
        }

        // Starts a calibration or check with one of the panel's buttons and waits for its result:
        // the stage texts at the final value frame, then the dialog about 3 s later.
        static string[] Calibrate(string button, string altitude = null)
        {
            // Opens the Calibration panel as its icon would.
            UiThread.Run(() => Form.ShowPanelOnTop(EN_KEY_MENU._ICON_13_CALIBRATION));
            // An altitude is typed only for runs that use one.
            if (altitude != null) UiThread.Run(() => Field<J13_LabelText_White_B>(Calibration, "lblText_Altitude").P_InputText = altitude);
            Click(Calibration, button);
            string[] stages = null;
            // stages is reassigned on each poll, so it holds the texts seen at the moment the
            // third text gains " : "; the wait allows up to 20 s.
            WaitFor(() => (stages = new[] { Text(Calibration, "lbl_FirstCAL"), Text(Calibration, "lbl_SecondCAL"), Text(Calibration, "lbl_CAL_Check") })[2].Contains(" : "), 20);
            WaitFor(() => Messages().Length > 0 && SerialState.s_all_close_f == 0);   // dialog answered, panel cleared (132, 64)
            return stages;
        }

        [Fact]
        public void DryGasCalibrationAtAnAltitudeRunsThreeStagesToSuccess()
        {
            using (new Device())
            {
                // Starts a dry calibration at 500 m.
                string[] stages = Calibrate("M_btnDark_StartCAL_MouseClick", "500");
                // Both calibration stages show the OK text before the check stage.
                Assert.Equal(new[] { _DEF_LANG.GET_TEXT(_DEF_LANG.ID_D310_OK), _DEF_LANG.GET_TEXT(_DEF_LANG.ID_D310_OK) }, stages.Take(2));
                Assert.EndsWith(" : OK", stages[2]);
                Assert.Equal(new[] { _DEF_LANG.GET_TEXT(_DEF_LANG.ID_M320_CAL_MSG_SUCCESS) }, Messages());
                Assert.Equal(954, SerialState.s_Cal_Mode_t.hpa);   // dry (bit 0) with the pressure at 500 m
                Assert.Equal(1, SerialState.s_Cal_Mode_t.Cal_Mode);
            }
        }

        [Fact]
        public void WetGasCheckGoesStraightToTheFinalStage()
        {
            using (new Device())
            {
                string[] stages = Calibrate("M_btnDark_CheckWet_MouseClick");
                // A wet check skips both calibration stages, which stay empty.
                Assert.Equal(new[] { "", "" }, stages.Take(2));
                Assert.EndsWith(" : OK", stages[2]);
                Assert.Equal(new[] { _DEF_LANG.GET_TEXT(_DEF_LANG.ID_M320_CAL_MSG_SUCCESS) }, Messages());
            }
        }

        [Fact]
        public void TimeResetSetsTheClockAndServiceStartAndShowsTheNewServiceDate()
        {
            using (new Device())
            {
                // 69: the last service; its reply is in before Reset is pressed, or it would carry the old date back.
                SerialState.s_Te_Service_t = new TE_SERVICE_T();
                UiThread.Run(() => Form.ShowPanelOnTop(EN_KEY_MENU._ICON_13_CALIBRATION));
                string before = null;
                // Waits for the service reply and for the time label to show it, keeping that text
                // so the change can be detected.
                WaitFor(() => SerialState.s_Te_Service_t.service_start_year != 0 && (before = Text(Calibration, "lbl_Time")) != "");
                Click(Calibration, "M_btnDark_Reset_MouseClick");   // confirmed
                // Taken after Reset so the minute shown can be compared with it.
                DateTime now = DateTime.Now;
                WaitFor(() => Text(Calibration, "lbl_Time") != before);
                // Either minute is accepted in case the clock rolls over between Reset and this
                // read, e.g. 10:59 at the click and 11:00 on the label.
                Assert.Contains(Text(Calibration, "lbl_Time"), new[] { now.ToString("yy-MM-dd HH:mm"), now.AddMinutes(1).ToString("yy-MM-dd HH:mm") });
                // The only message is the reset confirmation, answered OK.
                Assert.Equal(new[] { _DEF_LANG.GET_TEXT(_DEF_LANG.ID_M310_SURE_RESET) }, Messages());
            }
        }

        [Fact]
        public void OutOfRangeSettingsAndAltitudeAreRefusedWithTheCodesMessageAndNothingSent()
        {
            // Runs with no device; every value must be refused before anything is sent.
            lock (UiThread.Messages) UiThread.Messages.Clear();
            UiThread.Answer = DialogResult.OK;
            try
            {
                // The service date switch is turned on so the date is checked; 400 is out of
                // range.
                UiThread.Run(() => { Field<O10_OnOff_Base>(Time, "on_ServiceDate").P_ON = true; Time.P_ServiceDate = "400"; });
                Click(Settings, "M_btnSky_OK_MouseClick");
                Assert.Equal("1", UiThread.Get(() => Time.P_ServiceDate));   // reset to the lowest value allowed
                UiThread.Run(() => Time.P_GracePeriod = "300");   // more than the device's byte holds
                Click(Settings, "M_btnSky_OK_MouseClick");
                Assert.Equal("1", UiThread.Get(() => Time.P_GracePeriod));
                // Equal retest minimum and maximum give the min-max message, the third in the list
                // asserted at the end.
                UiThread.Run(() => { Time.P_ServiceDate = "60"; Time.P_GracePeriod = "0"; Time.P_RetestTimeMin = Time.P_RetestTimeMax = "60"; });
                Click(Settings, "M_btnSky_OK_MouseClick");
                // A busy worker would mean a write had started.
                Assert.False(Field<BackgroundWorker>(Settings, "m_bgWorkSetOK").IsBusy);   // nothing sent

                // 10000 m is refused: the field is cleared and no calibration begins.
                UiThread.Run(() => Field<J13_LabelText_White_B>(Calibration, "lblText_Altitude").P_InputText = "10000");
                Click(Calibration, "M_btnDark_StartCAL_MouseClick");
                Assert.Equal("", UiThread.Get(() => Field<J13_LabelText_White_B>(Calibration, "lblText_Altitude").P_InputText));
                Assert.Equal(0, SerialState.s_all_close_f);   // no calibration started

                // Each refusal shows exactly one message, in this order.
                Assert.Equal(new[] { _DEF_LANG.F_ERROR_VALUE(_DEF_LANG.ID_S210_SERVICE_DATE), _DEF_LANG.F_ERROR_VALUE(_DEF_LANG.ID_S220_GRACE_PERIOD), _DEF_LANG.F_ERROR_MIN_MAX(_DEF_LANG.ID_S240_RETEST_TIME), _DEF_LANG.F_ERROR_VALUE(_DEF_LANG.ID_M060_ALTITUDE) }, Messages());
            }
            finally { UiThread.Answer = null; }
        }
    }
}
