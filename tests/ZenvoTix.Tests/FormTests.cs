/*
 * Shows two shared base forms modally on the UI thread and presses their controls from inside the
 * modal loop. Each test then checks the DialogResult and the values the form exposes afterwards.
 * ShowAndDo is the common path: it queues the action for after the form is shown and returns what
 * ShowDialog returns.
 */
using System;
using System.Windows.Forms;
using FenvoniaCommon.BaseForms;
using Xunit;

namespace ZenvoTix.Tests
{
    public class FormTests
    {
        // Shows the form modally and runs _act once it is on screen (as a user would press its buttons).
        private static DialogResult ShowAndDo(Form _form, Action<Func<string, Control>> _act)
        {
            // BeginInvoke from Shown lets the form finish showing before the action runs inside
            // ShowDialog's loop. Controls are found by name anywhere in the control tree, and a
            // missing name throws at the [0].
            _form.Shown += (s, e) => _form.BeginInvoke(new Action(() => _act(name => _form.Controls.Find(name, true)[0])));
            return _form.ShowDialog();
        }

        [Fact]
        public void MessageForm_ReturnsTheButtonPressed()
        {
            UiThread.Run(() =>
            {
                using (var ask = new BaseMessageForm("Delete?", MessageButtons.OKCancel))
                    Assert.Equal(DialogResult.OK, ShowAndDo(ask, c => ((Button)c("BTN_OK")).PerformClick()));
                // This form is built with 2 instead of a MessageButtons value, and it still has a
                // BTN_Cancel to press.
                using (var ask = new BaseMessageForm("Reset?", 2))
                    Assert.Equal(DialogResult.Cancel, ShowAndDo(ask, c => ((Button)c("BTN_Cancel")).PerformClick()));
            });
        }

        [Fact]
        public void ScanLogForm_ReturnsTheRangeChosenByIndexOrDate()
        {
            UiThread.Run(() =>
            {
                // The first argument becomes TotalNumMP, as the assert below shows.
                var byIndex = new BaseScanLogForm(50, 20);
                Assert.Equal(DialogResult.OK, ShowAndDo(byIndex, c =>
                {
                    ((RadioButton)c("RB_ScanByIndex")).Checked = true;
                    ((NumericUpDown)c("NUD_IndexFrom")).Value = 5;
                    ((NumericUpDown)c("NUD_IndexTo")).Value = 12;
                    ((CheckBox)c("CB_Funnel")).Checked = false;
                    ((Button)c("BTN_OK")).PerformClick();
                }));
                // With the funnel unticked, only the mouthpiece is set: IsMouthpiece is true, and
                // IsFunnel and IsBoth are false.
                Assert.True(byIndex.IsScanByIndex && byIndex.IsMouthpiece && !byIndex.IsFunnel && !byIndex.IsBoth);
                // IndexRange is the (from, to) pair entered, here (5, 12).
                Assert.Equal((5, 12), byIndex.IndexRange);
                Assert.Equal(50, byIndex.TotalNumMP);

                var byDate = new BaseScanLogForm(100);
                Assert.Equal(DialogResult.OK, ShowAndDo(byDate, c =>
                {
                    ((RadioButton)c("RB_ScanByDate")).Checked = true;
                    ((DateTimePicker)c("DTP_DateFrom")).Value = new DateTime(2025, 3, 1, 10, 30, 0);
                    ((DateTimePicker)c("DTP_DateTo")).Value = new DateTime(2025, 3, 5);
                    ((Button)c("BTN_OK")).PerformClick();
                }));
                Assert.True(byDate.IsScanByDate && !byDate.IsScanByIndex && !byDate.IsScanAll);
                // DateRange keeps only the dates, so the 10:30 start comes back as midnight of the
                // same day.
                Assert.Equal((new DateTime(2025, 3, 1), new DateTime(2025, 3, 5)), byDate.DateRange);
            });
        }
    }
}
