using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ItemDownloader.Tests
{
    // The tests that show windows run one at a time.
    [CollectionDefinition("ui")]
    public class UiCollection { }

    static class Ui
    {
        // Runs a test's windows on a thread of their own: WinForms timers that earlier tests left
        // armed (update check, trial reminder) belong to the test runner's thread and would
        // otherwise fire inside these dialogs' message loops. The thread gets its message queue
        // first: Mono hands timers of a thread without one to the next thread that activates a
        // window, so the timers a test arms end with its thread.
        public static void OwnThread(Action test)
        {
            Exception failure = null;
            var thread = new Thread(() => { try { Application.DoEvents(); test(); } catch (Exception e) { failure = e; } });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (failure != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
        }

        // Mono's WinForms context hands every posted call to one control, made on the thread that
        // made the process's first control: often an earlier test's thread, no longer pumping. A test
        // that waits for a posted answer makes that control on its own thread.
        public static void PostsHere()
        {
            var control = new Control();
            control.CreateControl();
            typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, control);
        }

        // Shows the dialog and, once it is on screen, does what a user would do in it.
        public static DialogResult Drive(Form form, Action user)
        {
            form.Shown += delegate { form.BeginInvoke(new MethodInvoker(user)); };
            return form.ShowDialog();
        }

        public static void Click(Form form, string button)
        {
            ((Button)form.Controls[button]).PerformClick();
        }
    }

    // Closes each window of the named classes as soon as it opens, on any thread, and records it:
    // the message boxes and the browser check that the listing worker opens.
    sealed class WindowCloser : IDisposable
    {
        readonly string[] names;
        readonly Dictionary<string, Action<Form>> actions;
        readonly Thread thread;
        volatile bool stop;
        public readonly List<string> Closed = new List<string>();

        public WindowCloser(params string[] names) : this(new Dictionary<string, Action<Form>>(), names) { }

        // A window named in actions gets its action instead of being closed.
        public WindowCloser(Dictionary<string, Action<Form>> actions, params string[] names)
        {
            this.actions = actions;
            this.names = names.Concat(actions.Keys).ToArray();
            thread = new Thread(Run) { IsBackground = true };
            thread.Start();
        }

        void Run()
        {
            var seen = new HashSet<Form>();
            while (!stop)
            {
                Thread.Sleep(100);
                Form[] open;
                try { open = Application.OpenForms.Cast<Form>().ToArray(); }
                catch (InvalidOperationException) { continue; }
                foreach (Form f in open)
                    if (names.Contains(f.GetType().Name) && f.IsHandleCreated && f.Visible && seen.Add(f))
                    {
                        lock (Closed) Closed.Add(f.GetType().Name);
                        Action<Form> act;
                        if (!actions.TryGetValue(f.GetType().Name, out act)) act = x => x.Close();
                        f.BeginInvoke(new MethodInvoker(() => act(f)));
                    }
            }
        }

        public void Dispose()
        {
            stop = true;
            thread.Join();
        }
    }
}
