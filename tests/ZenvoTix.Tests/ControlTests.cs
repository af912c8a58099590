/*
 * Exercises three shared base controls on the UI thread. An on/off switch is driven through its
 * protected mouse-click handler. A min/max number box is driven by typing into its inner text
 * boxes. Two combo boxes are filled, one with strings and one with ints. Each test records what
 * the control raises or shows and compares it with the expected sequence.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FenvoniaCommon.BaseControls;
using Xunit;

namespace ZenvoTix.Tests
{
    public class ControlTests
    {
        /// <summary>
        /// This subclass exists only to reach the protected OnMouseClick; Click sends one click at
        /// (10,10) with the given button.
        /// </summary>
        private class ClickableSwitch : O10_OnOff_Base
        {
            public void Click(MouseButtons _button) => OnMouseClick(new MouseEventArgs(_button, 1, 10, 10, 0));
        }

        [Fact]
        public void OnOffSwitch_ClickFlipsItAndRaisesTheNewState()
        {
            UiThread.Run(() =>
            {
                var sw = new ClickableSwitch();
                var states = new List<bool>();
                // Each raised state is appended to the list, so the list records the order of the
                // flips.
                sw.m_onOffEvent.OnOffChanged += (s, e) => states.Add(e.OnOff);
                sw.Click(MouseButtons.Left);
                sw.Click(MouseButtons.Left);
                // A disabled switch must ignore the next click, so only two states are expected,
                // and P_ON ends false after on then off.
                sw.F_SetEnabled(false);
                sw.Click(MouseButtons.Left);
                Assert.Equal(new[] { true, false }, states);
                Assert.False(sw.P_ON);
            });
        }

        [Fact]
        public void MinMaxBox_RefusesTypedValuesAboveItsRange_LowerBoundLeftToTheSettingsCheck()
        {
            UiThread.Run(() =>
            {
                // Ranges as SubSet_Time sets them: min 1..60, max 60..90, 0 = off.
                var box = new J20_LabelText_MinMax();
                box.F_SetInputNumberOnlyMIN(1, 60, 0);
                box.F_SetInputNumberOnlyMAX(60, 90, 0);
                TextBox[] inputs = box.Controls.OfType<TextBox>().ToArray();
                // "6" is typed and then "61"; 61 exceeds the maximum of 60, so the box keeps the
                // earlier "6".
                inputs[0].Text = "6"; inputs[0].Text = "61";
                Assert.Equal("6", box.P_InputTextMin);
                // An entry with a non-digit character is refused the same way, leaving "6".
                inputs[0].Text = "6a";
                Assert.Equal("6", box.P_InputTextMin);
                // "0" is kept because the box does not check the lower bound of 1 while typing.
                inputs[0].Text = "0";
                Assert.Equal("0", box.P_InputTextMin);
                // 95 exceeds this box's limit of 90, and the box started empty, so it stays empty.
                inputs[1].Text = "95";
                Assert.Equal("", box.P_InputTextMax);
                inputs[1].Text = "7";
                Assert.Equal("7", box.P_InputTextMax);   // below 60: MenuIcon15_Settings refuses it on OK
                box.P_InputTextMax = "120";              // values loaded by the program are shown as given
                Assert.Equal("120", box.P_InputTextMax);
            });
        }

        [Fact]
        public void Combo_FillsSelectsAndRaisesItsSelectionEvent()
        {
            UiThread.Run(() =>
            {
                var combo = new G33_Combo_White();
                combo.F_SetItemsAll(new[] { "mg/L", "g/L", "%BAC" });
                var seen = new List<string>();
                combo.F_AddEventSelectedIndexChanged((s, e) => seen.Add(((G33_Combo_White)s).F_GetText()));
                // Both the index setter and F_SelectItem raise the handler, which reads the new
                // text back through the sender.
                combo.P_SelectedIndex = 1;
                combo.F_SelectItem("%BAC");
                Assert.Equal(new[] { "g/L", "%BAC" }, seen);
                Assert.Equal(2, combo.P_SelectedIndex);

                // The items may be ints; the selected item comes back as the boxed int, which the
                // cast unboxes.
                var baud = new G31_Combo_Dark();
                baud.F_SetItemsAll(new[] { 9600, 115200 });
                baud.F_SelectItem(115200);
                Assert.Equal(115200, (int)baud.F_GetSelectedItem());   // SubConnSerial.Baudrate casts the item to int
            });
        }
    }
}
