using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using FenvoniaCommon.BaseForms;

namespace ZenvoTix.Tests
{
    // Every form and control of the tests lives on one UI thread, as in the program (Mono's WinForms
    // hangs when a second thread runs a message loop).
    static class UiThread
    {
        static readonly Lazy<Control> s_host = new Lazy<Control>(() =>
        {
            Control host = null;
            var ready = new ManualResetEvent(false);
            var ui = new Thread(() =>
            {
                host = new Control();
                host.CreateControl();
                var answer = new System.Windows.Forms.Timer { Interval = 100 };
                answer.Tick += (s, e) => AnswerMessages();
                answer.Start();
                ready.Set();
                Application.Run();
            }) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            ready.WaitOne();
            // Mono's shutdown aborts this thread, perhaps mid-paint; the half-made paint buffer then throws
            // in its finalizer and the run exits with an error after all tests passed. The loop ends first.
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { host.BeginInvoke(new Action(Application.ExitThread)); ui.Join(5000); };
            return host;
        });
        static readonly Lazy<AlcoMainForm> s_mainForm = new Lazy<AlcoMainForm>(() => Get(() => { var form = new AlcoMainForm(); form.Show(); return form; }));

        internal static AlcoMainForm MainForm => s_mainForm.Value;

        // When set, every message box the program shows is answered so (as a user would press the
        // button) and its text is kept in Messages; when null, message boxes are left to the test.
        internal static DialogResult? Answer;
        internal static readonly List<string> Messages = new List<string>();

        static void AnswerMessages()
        {
            if (Answer == null) return;
            foreach (BaseMessageForm box in Application.OpenForms.OfType<BaseMessageForm>().Where(f => f.Visible).ToList())
            {
                lock (Messages) Messages.Add(box.Controls["LBL_Message"].Text);
                box.DialogResult = Answer.Value;
            }
        }

        internal static T Get<T>(Func<T> _f)
        {
            T result = default(T);
            Run(() => result = _f());
            return result;
        }

        internal static void Run(Action _a)
        {
            Exception error = null;
            s_host.Value.Invoke(new Action(() => { try { _a(); } catch (Exception ex) { error = ex; } }));
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }
    }
}
