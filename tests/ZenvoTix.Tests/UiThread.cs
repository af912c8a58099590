using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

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
            var ui = new Thread(() => { host = new Control(); host.CreateControl(); ready.Set(); Application.Run(); }) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            ready.WaitOne();
            return host;
        });
        static readonly Lazy<AlcoMainForm> s_mainForm = new Lazy<AlcoMainForm>(() => Get(() => { var form = new AlcoMainForm(); form.Show(); return form; }));

        internal static AlcoMainForm MainForm => s_mainForm.Value;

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
