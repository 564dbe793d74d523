/*
 * Hosts the real Form_main for tests on one shared STA thread that runs a message loop, and routes
 * every read or write of a control through Invoke so the test thread never touches controls
 * directly. The first FormHost starts that thread with a hidden pump control, and each instance
 * then creates its own Form_main through the pump and waits for it to be shown. The helpers find
 * controls by name, bring a control's tab forward before a click, poll a condition every 50 ms,
 * and read then close a modal message box, while the assembly attribute makes the tests run one at
 * a time.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TcpUdpRsServer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LedTests
{
    // Runs the real Form_main on its own UI thread (under Xvfb) and drives it through its controls.
    public sealed class FormHost : IDisposable
    {
        public Form_main Form;
        /// <summary>
        /// Invoke on this control is how each new form gets created on the UI thread; it is set
        /// once and never cleared.
        /// </summary>
        static Control pump;            // all forms of the test run live on one UI thread

        public FormHost()
        {
            if (pump == null)
            {
                ManualResetEvent ready = new ManualResetEvent(false);
                Thread ui = new Thread(() =>
                {
                    pump = new Control();
                    pump.CreateControl();
                    ready.Set();
                    Application.Run();
                });
                // WinForms controls need a single-threaded apartment, and as a background thread
                // the loop does not keep the test process alive.
                ui.SetApartmentState(ApartmentState.STA);
                ui.IsBackground = true;
                ui.Start();
                // Waiting here makes sure pump has a handle before Invoke is called on it below.
                ready.WaitOne();
            }
            ManualResetEvent shown = new ManualResetEvent(false);
            pump.Invoke(new MethodInvoker(() =>
            {
                Form = new Form_main();
                Form.Shown += (s, e) => shown.Set();
                Form.Show();
            }));
            Assert.True(shown.WaitOne(30000), "window did not open");
        }

        public T Do<T>(Func<T> f) { return (T)Form.Invoke(f); }
        public void Do(Action a) { Form.Invoke(a); }
        /// <summary>
        /// Find searches all nested controls; indexing [0] throws if nothing has that name and
        /// takes the first match if several do.
        /// </summary>
        public T C<T>(string name) where T : Control { return Do(() => (T)Form.Controls.Find(name, true)[0]); }
        public void Click(string button) { Button b = Show<Button>(button); Do(() => b.PerformClick()); }

        // PerformClick needs a visible button: select the tab that holds it first
        T Show<T>(string name) where T : Control
        {
            T c = C<T>(name);
            Do(() =>
            {
                // Climbs the parents to the nearest TabPage; a control on no tab reaches null here
                // and throws.
                Control p = c.Parent;
                while (!(p is TabPage)) p = p.Parent;
                ((TabControl)p.Parent).SelectedTab = (TabPage)p;
            });
            return c;
        }
        public void Set(string name, string text) { Control c = C<Control>(name); Do(() => { c.Text = text; }); }
        public void Check(string name, bool on) { CheckBox c = C<CheckBox>(name); Do(() => { c.Checked = on; }); }
        public string[] Items(string listBox) { ListBox l = C<ListBox>(listBox); return Do(() => l.Items.Cast<object>().Select(o => o.ToString()).ToArray()); }

        /// <summary>
        /// With the default 8000 ms this checks 160 times, 50 ms apart, then once more at the end;
        /// below 50 ms only that last check runs.
        /// </summary>
        public static bool WaitFor(Func<bool> cond, int ms = 8000)
        {
            for (int i = 0; i < ms / 50; i++)
            {
                if (cond()) return true;
                Thread.Sleep(50);
            }
            return cond();
        }

        public bool WaitLine(string listBox, string text, int ms = 8000)
        {
            return WaitFor(() => Items(listBox).Any(s => s.Contains(text)), ms);
        }

        // Clicks a button whose handler shows a modal message; closes the message and returns its text.
        public string ClickForMessage(string button)
        {
            Button b = Show<Button>(button);
            // BeginInvoke returns at once, whereas Invoke would wait until the modal box was
            // closed, and only CloseMessage closes it.
            Form.BeginInvoke(new MethodInvoker(() => b.PerformClick()));
            return CloseMessage();
        }

        public string CloseMessage()
        {
            Form box = null;
            // The box is any open form other than this host's form, looked for within the default
            // 8 seconds.
            WaitFor(() => (box = Do(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != Form))) != null);
            Assert.NotNull(box);
            // Mono's message box draws its text itself: read it from the box's own string fields
            string text = Do(() => string.Join(" ", box.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(box))));
            Do(() => box.Close());
            return text;
        }

        public void Dispose()
        {
            // The pump thread and its loop stay up for the next FormHost.
            if (!Form.IsDisposed)
                Do(() => Form.Close());
        }
    }
}
