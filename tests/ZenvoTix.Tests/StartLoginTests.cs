using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FenvoniaCommon;
using FenvoniaCommon.BaseControls;
using FenvoniaCommon.FileHelpers;
using FenvoniaCommon.Utils;
using Xunit;
using ZenvoTix.Devices;
using ZenvoTix.Panels;

namespace ZenvoTix.Tests
{
    // The start of the program and the jobs before a device is connected (jobs.md J1-J5, J12),
    // through the panels' own handlers on the one main form.
    public class StartLoginTests
    {
        const BindingFlags ANY = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
        static AlcoMainForm Form => UiThread.MainForm;

        static T Field<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, ANY | BindingFlags.DeclaredOnly);
                if (f != null) return (T)f.GetValue(o);
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }
        static void Click(object o, string handler) => o.GetType().GetMethod(handler, ANY).Invoke(o, new object[] { null, null });
        static Dictionary<EN_KEY_MENU, UserControl> Panels => Field<Dictionary<EN_KEY_MENU, UserControl>>(Form, "dicPanels");
        static T Panel<T>(EN_KEY_MENU key) => (T)(object)Panels[key];
        static bool OnTop(EN_KEY_MENU key) => UiThread.Get(() => Panels[key].Visible && Panels.Values.Count(p => p.Visible) == 1);
        static List<string> Items(G30_Combo_Base combo) => combo.Controls.OfType<ComboBox>().Single().Items.Cast<object>().Select(i => i.ToString()).ToList();

        // Runs UI actions with every message box answered OK; returns the messages shown.
        static List<string> Answering(Action action)
        {
            lock (UiThread.Messages) UiThread.Messages.Clear();
            UiThread.Answer = DialogResult.OK;
            try { UiThread.Run(action); }
            finally { UiThread.Answer = null; }
            lock (UiThread.Messages) return UiThread.Messages.ToList();
        }

        // A model picked in the start panel's list and its Select button pressed.
        static PanelStart PickModel(string model)
        {
            PanelStart start = Panel<PanelStart>(EN_KEY_MENU._MENU_01_START);
            UiThread.Run(() =>
            {
                Field<G32_Combo_Sky>(start, "CB_ProductNameList").F_SelectItem(model);
                Click(start, "BTNSky_Select_MouseClick");
            });
            return start;
        }

        // A user put into the user file, then read by the Register panel as at the program's start.
        static MenuIcon11_Register WithUserInFile(string id, string pw)
        {
            var users = UserInfoFile.F_LoadUserInfoFile();
            users[id] = new C_USER_INFO { _PW = pw };
            Assert.True(UserInfoFile.F_SaveUserInfoFile(users));
            var register = Panel<MenuIcon11_Register>(EN_KEY_MENU._ICON_11_REGISTER);
            UiThread.Run(() => typeof(MenuIcon11_Register).GetMethod("LoadUserInfo", ANY).Invoke(register, new object[] { true }));
            return register;
        }
        static void RemoveUserFromFile(string id)
        {
            var users = UserInfoFile.F_LoadUserInfoFile();
            users.Remove(id);
            if (users.Count > 0) UserInfoFile.F_SaveUserInfoFile(users);
            else File.Delete(UserInfoFile.s_path);   // no file means no users
            MenuIcon11_Register.s_UserInfoDic.Remove(id);
        }

        // Start: the static constructor's files come from the Data folder shipped beside the exe
        // (the device list fills the start panel, the Polish file joins the language list), and
        // every panel of the main form comes on top through ShowPanelOnTop.
        [Fact]
        public void Start_LoadsTheShippedDataFolder_AndShowsEveryPanel()
        {
            string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data") + Path.DirectorySeparatorChar;
            PanelStart start = Panel<PanelStart>(EN_KEY_MENU._MENU_01_START);
            Assert.Equal(data, _DEF_PATH.DIR_DATA);
            var models = File.ReadAllLines(data + "DeviceType.txt").Select(l => l.Split('\t')[0]).ToList();
            Assert.Equal(models, DeviceTypeFile.s_dicProductNames.Keys);
            Assert.Equal(models.OrderBy(m => m, StringComparer.Ordinal), UiThread.Get(() => Items(Field<G32_Combo_Sky>(start, "CB_ProductNameList"))));
            Assert.Equal("pl", LanguageFile.s_dicNameCodePair["Polski"]);
            Assert.All(new[] { "Lang_en.txt", "EventCode_en.txt", "ComboList_en.txt" }, f => Assert.True(File.Exists(data + f), f));

            try
            {
                foreach (EN_KEY_MENU key in Panels.Keys.ToList())
                {
                    UiThread.Run(() => Form.ShowPanelOnTop(key, false));
                    Assert.True(OnTop(key), key.ToString());
                }
            }
            finally { UiThread.Run(() => Form.ShowPanelOnTop(EN_KEY_MENU._MENU_01_START)); }
        }

        // J1: a login-type model opens the Login panel with the Register icon, and with "remember"
        // ticked the next start panel comes up with it selected.
        [Fact]
        public void LoginModelPicked_OpensLoginWithRegisterIcon_AndIsRememberedForTheNextStart()
        {
            PanelStart start = Panel<PanelStart>(EN_KEY_MENU._MENU_01_START);
            var check = Field<D20_Check_SkyText>(start, "CB_IsRememberProductName");
            bool wasRemembering = RegistryUtil.GetRememberProductName();
            string remembered = RegistryUtil.GetProductName();
            UiThread.Run(() => check.P_Checked = true);
            try
            {
                PickModel("AF-50U");
                Assert.True(OnTop(EN_KEY_MENU._MENU_02_LOGIN));
                Assert.True(UiThread.Get(() => Field<Control>(SubPanelMenu.s_instance, "btnIcon_Register").Visible));
                Assert.Equal("AF-50U", AlcoMainForm.s_curSelectedProductName);
                Assert.Equal("AF-50U", UiThread.Get(() => { using (var next = new PanelStart()) return Field<G32_Combo_Sky>(next, "CB_ProductNameList").F_GetText(); }));
            }
            finally
            {
                UiThread.Run(() => { Click(SubPanelMenu.s_instance, "M_btnIcon_Logout_MouseClick"); check.P_Checked = wasRemembering; });
                RegistryUtil.SetRememberProductName(wasRemembering);
                RegistryUtil.SetProductName(remembered);
            }
        }

        // J1 (device route) and J12: the AF-100X opens the Connection panel on its serial tab;
        // Cancel there drops the choice and returns to Start.
        [Fact]
        public void AF100XPicked_OpensConnectionOnTheSerialTab_CancelReturnsToStart()
        {
            PickModel("AF-100X");
            PanelConnect connect = Panel<PanelConnect>(EN_KEY_MENU._MENU_03_CONNECTION);
            Assert.True(OnTop(EN_KEY_MENU._MENU_03_CONNECTION));
            Assert.Equal((int)EN_CONN_SELECTION.SERIAL, UiThread.Get(() => Field<int>(connect, "m_selectedTabIndex")));
            Assert.Equal("AF-100X", AlcoMainForm.s_curSelectedProductName);

            UiThread.Run(() => Click(connect, "BTNSky_Cancel_MouseClick"));
            Assert.True(OnTop(EN_KEY_MENU._MENU_01_START));
            Assert.Equal("", AlcoMainForm.s_curSelectedProductName);
            Assert.False(SubPanelMenu.P_bUseLoginRegister_50U);
        }

        // J2: the language combo of the main form switches texts, combo lists and event texts to
        // the shipped Polish files, and back to English.
        [Fact]
        public void LanguageCombo_SwitchesTextsComboListsAndEventTexts_ToPolishAndBack()
        {
            var language = Field<G33_Combo_White>(Form, "CB_LanguageList");
            var select = Field<A12_Button_Sky>(Panel<PanelStart>(EN_KEY_MENU._MENU_01_START), "BTNSky_Select");
            var gSensor = Field<G30_Combo_Base>(Field<SubSet_User>(Panel<MenuIcon15_Settings>(EN_KEY_MENU._ICON_15_SETTINGS), "M_subSet_User"), "combo_GSensor");
            var filter = Field<CheckedListBox>(Field<SubLog_FilterEvent>(Panel<MenuIcon16_EventLog>(EN_KEY_MENU._ICON_16_EVENT_LOG), "M_subFilter"), "ckListBox_Filter");
            Func<(string, string, bool, bool)> shown = () => UiThread.Get(() => (select.Text, string.Join("|", Items(gSensor)),
                filter.Items.Contains(_DEF_LANG.GET_EVENT_TEXT(0x12)), filter.Items.Count == _DEF_LANG.DIC_EVENT_CODE.Values.Count));
            try
            {
                UiThread.Run(() => language.F_SelectItem("Polski"));
                Assert.Equal("pl", LanguageFile.s_currentLanguageCode);
                Assert.Equal(("Wybierz", "Wył.|Niski|Średni|Wysoki", true, true), shown());
                Assert.Equal("Start testu", _DEF_LANG.GET_EVENT_TEXT(0x12));
            }
            finally { UiThread.Run(() => language.F_SelectItem("English")); }
            Assert.Equal(("Select", "Off|Low|Middle|High", true, true), shown());
            Assert.Equal("Test start", _DEF_LANG.GET_EVENT_TEXT(0x12));
        }

        // J3: Save checks its entries (a confirmation that differs is refused with its message),
        // then refuses every master code, leaving the users as they were.
        [Fact]
        public void RegisterUser_ConfirmationMismatchAndEveryMasterCodeRefused()
        {
            var register = Panel<MenuIcon11_Register>(EN_KEY_MENU._ICON_11_REGISTER);
            UiThread.Run(() => Form.ShowPanelOnTop(EN_KEY_MENU._ICON_11_REGISTER));
            try
            {
                Action<string, string> save = (pw2, code) => UiThread.Run(() =>
                {
                    Field<J12_LabelText_White_A>(register, "txt_UserName").P_InputText = "newuser";
                    Field<J12_LabelText_White_A>(register, "txt_PW1").P_InputText = "pw1";
                    Field<J12_LabelText_White_A>(register, "txt_PW2").P_InputText = pw2;
                    Field<J12_LabelText_White_A>(register, "txt_MasterCode").P_InputText = code;
                    Click(register, "M_btnSky_Save_MouseClick");
                });
                Assert.Equal(new[] { _DEF_LANG.GET_TEXT(_DEF_LANG.ID_G330_CONFIRM_PASSWORD) }, Answering(() => save("pw2", "0000")));
                Assert.Equal(new[] { _DEF_LANG.F_ERROR_VALUE(_DEF_LANG.ID_G030_MASTER_CODE) }, Answering(() => save("pw1", "master")));
                Assert.False(MenuIcon11_Register.s_UserInfoDic.ContainsKey("newuser"));
                Assert.False(UserInfoFile.F_LoadUserInfoFile().ContainsKey("newuser"));
            }
            finally { UiThread.Run(() => Form.ShowPanelOnTop(EN_KEY_MENU._MENU_01_START)); }
        }

        // J4: Delete of a selected user is refused for every master code; the user stays.
        [Fact]
        public void DeleteUser_EveryMasterCodeRefused()
        {
            var register = WithUserInFile("deluser", "pw");
            try
            {
                UiThread.Run(() => Form.ShowPanelOnTop(EN_KEY_MENU._ICON_11_REGISTER));
                var messages = Answering(() =>
                {
                    DataGridView users = Field<DataGridView>(register, "dgv_Users");
                    users.ClearSelection();
                    users.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == "deluser").Selected = true;
                    Field<J12_LabelText_White_A>(register, "txt_MasterCode").P_InputText = "master";
                    Click(register, "M_btnSky_Delete_MouseClick");
                });
                Assert.Equal(new[] { _DEF_LANG.F_ERROR_VALUE(_DEF_LANG.ID_G030_MASTER_CODE) }, messages);
                Assert.True(MenuIcon11_Register.s_UserInfoDic.ContainsKey("deluser"));
                Assert.True(UserInfoFile.F_LoadUserInfoFile().ContainsKey("deluser"));
            }
            finally
            {
                RemoveUserFromFile("deluser");
                UiThread.Run(() => Form.ShowPanelOnTop(EN_KEY_MENU._MENU_01_START));
            }
        }

        // J5: a user of the user file logs in (a wrong password is refused with its message) and
        // reaches the Connection panel; the Disconnect icon logs out back to Start.
        [Fact]
        public void Login_WrongPasswordRefused_RightOneOpensConnection_LogoutReturnsToStart()
        {
            WithUserInFile("operator7", "secret7");
            string rememberedID = RegistryUtil.F_GetUserName();
            try
            {
                PickModel("AF-50U");
                var login = Panel<Menu02_Login>(EN_KEY_MENU._MENU_02_LOGIN);
                Func<string, List<string>> signIn = pw => Answering(() =>
                {
                    Field<TextBox>(login, "txt_loginID").Text = " operator7 ";
                    Field<TextBox>(login, "txt_loginPW").Text = pw;
                    Click(login, "M_btnSky_Login_MouseClick");
                });
                Assert.Equal(new[] { _DEF_LANG.GET_TEXT(_DEF_LANG.ID_F420_PASSWORD_FAIL) }, signIn("secret"));
                Assert.True(OnTop(EN_KEY_MENU._MENU_02_LOGIN));

                Assert.Empty(signIn("secret7"));
                Assert.True(OnTop(EN_KEY_MENU._MENU_03_CONNECTION));
                Assert.Equal("operator7", AlcoMainForm.s_curLoginID);
                Func<string> title = () => UiThread.Get(() => Field<R11_PictureLabel_ID>(Form.UC_DeviceInfoPanel, "PICLBL_UserOrDeviceID").P_Name);
                Assert.Equal("operator7 / AF-50U", title());

                UiThread.Run(() => Click(SubPanelMenu.s_instance, "M_btnIcon_Logout_MouseClick"));
                Assert.True(OnTop(EN_KEY_MENU._MENU_01_START));
                Assert.Equal("", AlcoMainForm.s_curLoginID);
                Assert.Equal(_DEF_LANG.GET_TEXT(_DEF_LANG.ID_J010_DEVICE), title());
                Assert.False(UiThread.Get(() => Field<Control>(SubPanelMenu.s_instance, "btnIcon_Register").Visible));
            }
            finally
            {
                RemoveUserFromFile("operator7");
                RegistryUtil.F_SetUserName(rememberedID);
            }
        }
    }
}
