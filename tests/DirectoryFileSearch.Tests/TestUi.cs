using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// Windows Forms is single-threaded: every test runs on its own, one after the other.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DirectoryFileSearch.Tests
{
    /// <summary>
    /// What a test needs to drive the real windows: answering the modal dialogs the program opens
    /// (so that none stays open), pumping the message loop while background work finishes, and
    /// scratch folders.
    /// </summary>
    internal static class Ui
    {
        /// <summary>
        /// Creates the main window as Program.Main does. The test thread first gets the Windows Forms
        /// synchronization context (xunit installs its own), so that background workers report back
        /// on this thread, as they do on the program's UI thread.
        /// </summary>
        public static Form1 Start(params string[] args)
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            return new Form1(args);
        }

        /// <summary>
        /// Runs the action; every modal window it opens is read and answered, on the thread that
        /// shows it (archive jobs ask from their worker thread). Returns the texts read (a message
        /// box gives its message). <paramref name="answer"/> picks the button from the text.
        /// </summary>
        public static List<string> Dialogs(Action action, Func<string, DialogResult> answer = null)
        {
            var texts = new List<string>();
            var done = new HashSet<Form>();
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!f.Modal || !f.Visible || !done.Add(f)) continue;
                    string text = DialogText(f);
                    texts.Add(text);
                    DialogResult res = answer == null ? DialogResult.OK : answer(text);
                    Action close = () => { f.DialogResult = res; f.Close(); };
                    if (f.InvokeRequired) f.BeginInvoke(close); else close();
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            return texts;
        }

        /// <summary>The message of a message box, or the texts shown on any other dialog.</summary>
        public static string DialogText(Form f)
        {
            var field = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
            if (field != null) return f.Text + "\n" + field.GetValue(f);
            return f.Text + "\n" + string.Join("\n", All(f).Select(c => c.Text).Where(t => !string.IsNullOrEmpty(t)));
        }

        public static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control d in All(c)) yield return d;
            }
        }

        /// <summary>Pumps the message loop until the condition holds; fails after the time limit.</summary>
        public static void Until(Func<bool> condition, int milliseconds = 60000)
        {
            var end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out waiting");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>A new empty folder under the system temp folder.</summary>
        public static string NewDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "dfs_test_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
