/*
 * Drives the main form through reflection the way a user would for a login-type device. Each test
 * starts a simulated device on a pty, selects the product and port and presses Connect. It then
 * waits on the shared SerialState and on panel visibility, and finally logs out and stops the
 * serial receiver before the simulator is disposed. Private handlers are invoked by name with a
 * null sender and null args, so renaming a handler or field breaks these tests at run time rather
 * than at compile time. All control access goes through UiThread.Run or UiThread.Get because the
 * controls belong to the form's thread.
 */
using System;
using System.Collections.Generic;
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
    // Login-type ("50U") device jobs from the Connection panel's Connect button on, against the
    // device stand-in (stubs/DeviceSim, login mode) on a socat pty.
    public class LoginDeviceTests
    {
        /// <summary>
        /// Reaches private and public instance members, for the reflection helpers below.
        /// </summary>
        const BindingFlags ANY = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        static AlcoMainForm Form => UiThread.MainForm;

        /// <summary>
        /// Reads a field by name; a wrong name gives a null FieldInfo, and the call then throws and
        /// fails the test.
        /// </summary>
        static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, ANY).GetValue(o);
        /// <summary>
        /// Calls an event handler with null sender and arguments, so only handlers that ignore both
        /// can be driven this way.
        /// </summary>
        static void Click(object o, string handler) => o.GetType().GetMethod(handler, ANY).Invoke(o, new object[] { null, null });
        /// <summary>
        /// Reads P_InputText off whatever control type the label field holds, on the UI thread.
        /// </summary>
        static string Text(object panel, string label) => UiThread.Get(() => (string)Field<object>(panel, label).GetType().GetProperty("P_InputText").GetValue(Field<object>(panel, label)));
        static bool Shown(string panel) => UiThread.Get(() => Field<UserControl>(Form, panel).Visible);
        static void WaitFor(Func<bool> done, int seconds = 10)
        {
            // Polls every 100 ms; done is checked before each sleep, and the assertion fails the
            // test once the deadline has passed.
            for (DateTime end = DateTime.Now.AddSeconds(seconds); !done(); Thread.Sleep(100))
                Assert.True(DateTime.Now < end, "timed out");
        }

        static SubPanelMenu Menu => Field<SubPanelMenu>(Form, "UC_TopIconMenuPanel");
        static object Pairing => Field<object>(Form, "M_menu14_Pairing");
        static object Diagnostic => Field<object>(Form, "M_menu12_Diagnostic");

        // The stand-in with the given part type; "AF-50U" picked on the start panel (the login view
        // follows), the user logged in as the Login panel leaves it, the pty chosen on the serial
        // tab, then the Connect button.
        static SimOnPty ConnectedSim(int partType)
        {
            // The third argument is the part type the simulated device reports, which the
            // handshake compares with the PC's.
            var sim = new SimOnPty("login", "0", partType.ToString(), "login-events.txt");
            // Message boxes shown meanwhile are answered OK, so the connect flow never waits on
            // one.
            UiThread.Answer = DialogResult.OK;
            UiThread.Run(() =>
            {
                PanelStart start = Field<PanelStart>(Form, "UC_DeviceListPanel");
                Field<G32_Combo_Sky>(start, "CB_ProductNameList").F_SelectItem("AF-50U");
                Click(start, "BTNSky_Select_MouseClick");
                // Set by hand because the Login panel is skipped.
                AlcoMainForm.s_curLoginID = "tester";
                Form.ShowPanelOnTop(EN_KEY_MENU._MENU_03_CONNECTION, true);
                PanelConnect connect = Form.UC_DeviceConnectionPanel;
                // Tab 0 is the serial tab, whose port combo is then filled with only the pty.
                connect.SetSelectTabIndex(0);
                G31_Combo_Dark port = Field<G31_Combo_Dark>(Field<SubConnSerial>(connect, "SubConnSerial"), "combo_Port");
                port.F_SetItemsAll(new[] { sim.Port });
                port.F_SelectItem(sim.Port);
                Click(connect, "BTNSky_Connect_MouseClick");
            });
            // Returned for a using block; Disconnect runs in the test's finally, before the
            // simulator is disposed.
            return sim;
        }

        // The Disconnect (logout) icon once the connect check has ended; the program never closes
        // its serial port, the test does.
        static void Disconnect()
        {
            // Waits at most 120 × 100 ms = 12 s for the connect check to finish before logging
            // out.
            for (int i = 0; i < 120 && PanelConnect.s_isConnecting; i++) Thread.Sleep(100);
            UiThread.Run(() => Click(Menu, "M_btnIcon_Logout_MouseClick"));
            PanelConnect.s_serialManager.F_StopReceiveSerial();
            // Clears the automatic answer so later tests start without one.
            UiThread.Answer = null;
        }

        // A menu icon clicked as the user would.
        static void OpenIcon(EN_KEY_MENU key) => UiThread.Run(() =>
            Menu.GetType().GetMethod("BtnIcon_MouseClick", ANY).Invoke(Menu, new object[] { Field<Dictionary<EN_KEY_MENU, IMenuIconCommon>>(Menu, "m_dicMenuIcon")[key], new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) }));

        // The Pairing panel's own re-read (1 s, then 71); done when the device's TE_ID reply has been taken in.
        static TE_ID_T ReRead()
        {
            // Invoked directly, so the re-read runs on the test thread rather than in the
            // background worker.
            Pairing.GetType().GetMethod("M_bgWorkUpdate_DoWork", ANY).Invoke(Pairing, new object[] { null, null });
            // s_bUpdate_TE_ID clears once the TE_ID reply has been stored, so s_Te_ID_t is current
            // when returned.
            WaitFor(() => !SerialState.s_bUpdate_TE_ID);
            return SerialState.s_Te_ID_t;
        }

        [Fact]
        public void ConnectButtonHandshakesWithLoginDeviceAndOpensDiagnosticWithAllIcons()
        {
            using (ConnectedSim(_DEF_VERSION.PART_TYPE))
                try
                {
                    WaitFor(() => Shown("M_menu12_Diagnostic"));
                    Assert.Equal(1, SerialState.s_HS_Connect);
                    // Every top menu icon must be visible once a matching device is connected.
                    Assert.All(UiThread.Get(() => Field<Dictionary<EN_KEY_MENU, IMenuIconCommon>>(Menu, "m_dicMenuIcon").Values.Select(i => i.Visible).ToList()), Assert.True);
                    // The device's ids as the handshake displayed them.
                    Assert.Equal("HS000001", Text(Diagnostic, "lbl_HS_Serial"));
                }
                finally { Disconnect(); }
        }

        [Fact]
        public void PartTypeMismatchOpensResetSoftwarePanelWhoseResetRefusesAnyMasterCode()
        {
            // Picks 2 when the PC's part type is 1 and 1 otherwise, so the device never matches.
            using (ConnectedSim(_DEF_VERSION.PART_TYPE == 1 ? 2 : 1))
                try
                {
                    WaitFor(() => Shown("M_menu04_ResetSoftware"));
                    // Waits for the connect check to end so the reset panel's state is settled
                    // before it is used.
                    WaitFor(() => !PanelConnect.s_isConnecting);
                    Assert.False(Shown("M_menu12_Diagnostic"));
                    object reset = Field<object>(Form, "M_menu04_ResetSoftware");
                    UiThread.Run(() =>
                    {
                        Field<J13_LabelText_White_B>(reset, "lblText_MasterCode").P_InputText = "fenvonia1";
                        Click(reset, "M_btnSky_Reset_MouseClick");
                    });
                    // The master code lists are empty, so any code gets the value error for the
                    // master code field.
                    Assert.Equal(_DEF_LANG.F_ERROR_VALUE(_DEF_LANG.ID_G030_MASTER_CODE), UiThread.Messages.Last());
                    Assert.True(Shown("M_menu04_ResetSoftware"));
                    UiThread.Run(() => Click(reset, "M_btnSky_Cancel_MouseClick"));
                    Assert.True(Shown("UC_DeviceConnectionPanel"));
                    // Cancel drops the connection, leaving the handshake flag at 0.
                    Assert.Equal(0, SerialState.s_HS_Connect);
                }
                finally { Disconnect(); }
        }

        [Fact]
        public void DiagnosticPollShowsDeviceValuesAndCarriesBuzzerAndRelayTest()
        {
            using (ConnectedSim(_DEF_VERSION.PART_TYPE))
                try
                {
                    // The stand-in: CB 63/5 V less 0.2 V a load switched on, HS 1055/285 V, G-sensor level 100.
                    WaitFor(() => Text(Diagnostic, "lbl_CB_VAT") == "12.6V");
                    Assert.Equal("3.7V", Text(Diagnostic, "lbl_HS_VAT"));
                    Assert.Equal("100", Text(Diagnostic, "lbl_G_Sensor"));
                    // Switches buzzer and relay on together in one chained assignment; the device
                    // then reports the lower voltage of the added load.
                    UiThread.Run(() => Field<O20_NamedOnOff>(Diagnostic, "on_Sound").P_ON = Field<O20_NamedOnOff>(Diagnostic, "on_Relay").P_ON = true);
                    WaitFor(() => Text(Diagnostic, "lbl_CB_VAT") == "12.2V");
                    // Read_Em_Port is expected to read 1 once the relay is on.
                    Assert.Equal(1, SerialState.s_Diagnosis_Read_t.Read_Em_Port);
                }
                finally
                {
                    // Both outputs are switched off again before logging out, even when an
                    // assertion failed.
                    UiThread.Run(() => Field<O20_NamedOnOff>(Diagnostic, "on_Sound").P_ON = Field<O20_NamedOnOff>(Diagnostic, "on_Relay").P_ON = false);
                    Disconnect();
                }
        }

        [Fact]
        public void ChangedHandsetSerialNumberIsWrittenAndReadBackAndAWrongLengthIsRefused()
        {
            using (ConnectedSim(_DEF_VERSION.PART_TYPE))
                try
                {
                    WaitFor(() => Shown("M_menu12_Diagnostic"));
                    OpenIcon(EN_KEY_MENU._ICON_14_PAIRING);
                    J13_LabelText_White_B hs = Field<J13_LabelText_White_B>(Pairing, "lblText_HS_SN");
                    Assert.Equal("HS000001", UiThread.Get(() => hs.P_InputText));
                    // "HS12" has four characters against the eight of "HS000001", so it is refused
                    // without a write.
                    UiThread.Run(() => { hs.P_InputText = "HS12"; Click(Pairing, "M_btnDark_ChangeSN_MouseClick"); });
                    Assert.Equal(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_P410_SN_LENGTH_ERROR), UiThread.Messages.Last());
                    UiThread.Run(() => { hs.P_InputText = "HS765432"; Click(Pairing, "M_btnDark_ChangeSN_MouseClick"); });
                    // The program re-reads the ids after 1 s and shows the device's answer on the Diagnostic panel.
                    WaitFor(() => Text(Diagnostic, "lbl_HS_Serial") == "HS765432");
                    // The CB serial stays as it was after a handset serial change.
                    Assert.Equal("CB000001", Text(Diagnostic, "lbl_CB_Serial"));
                }
                finally { Disconnect(); }
        }

        [Fact]
        public void ChangeSoftwareWritesThePCPartTypeToAnUnassignedDevice()
        {
            // Part type 0 makes the device an unassigned one, as the test name says.
            using (ConnectedSim(0))
                try
                {
                    WaitFor(() => Shown("M_menu12_Diagnostic"));
                    OpenIcon(EN_KEY_MENU._ICON_14_PAIRING);
                    UiThread.Run(() => Click(Pairing, "M_btnDark_ChangeSW_MouseClick"));
                    // ReRead returns the TE_ID read after the write, whose part type must now be
                    // the PC's.
                    Assert.Equal(_DEF_VERSION.PART_TYPE, ReRead().Part_type_f);
                }
                finally { Disconnect(); }
        }

        [Fact]
        public void NewPairingSendsItsSetChangeValueToTheDevice()
        {
            using (ConnectedSim(_DEF_VERSION.PART_TYPE))
                try
                {
                    WaitFor(() => Shown("M_menu12_Diagnostic"));
                    OpenIcon(EN_KEY_MENU._ICON_14_PAIRING);
                    UiThread.Run(() => Click(Pairing, "M_btnDark_NewPairOK_MouseClick"));
                    // New pairing asks for confirmation first; the automatic OK answer confirms
                    // it.
                    Assert.Equal(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_M310_SURE_RESET), UiThread.Messages.Last());
                    // The expected value depends on the PC's part type: 1 for part type 1,
                    // otherwise 3.
                    Assert.Equal(_DEF_VERSION.PART_TYPE == 1 ? 1 : 3, ReRead().SET_Change);
                }
                finally { Disconnect(); }
        }
    }
}
