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
        readonly Thread thread;
        volatile bool stop;
        public readonly List<string> Closed = new List<string>();

        public WindowCloser(params string[] names)
        {
            this.names = names;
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
                    if (names.Contains(f.GetType().Name) && f.IsHandleCreated && seen.Add(f))
                    {
                        lock (Closed) Closed.Add(f.GetType().Name);
                        f.BeginInvoke(new MethodInvoker(f.Close));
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
