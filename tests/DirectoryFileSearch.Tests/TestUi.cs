using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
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
            // Drawing objects left by the previous test are finalized now, while this thread waits:
            // Mono's libgdiplus is not safe to use from the finalizer thread and this one at once
            // (the heap was seen corrupted, and the run to crash, when they overlapped).
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Form1 form = new Form1(args);
            // The list's icon worker of a window that goes away is stopped with it: under Mono one
            // left running past the last test keeps the test domain from unloading.
            form.Disposed += (s, e) =>
            {
                var icons = Field<System.ComponentModel.BackgroundWorker>(form, "backgroundWorker4");
                icons.CancelAsync();
                for (var end = DateTime.Now.AddSeconds(10); icons.IsBusy && DateTime.Now < end; Thread.Sleep(10))
                {
                    Application.DoEvents();
                }
            };
            return form;
        }

        /// <summary>Start, then shows the window and lets it draw, as most tests need it.</summary>
        public static Form1 Open(params string[] args)
        {
            Form1 form = Start(args);
            form.Show();
            Application.DoEvents();
            return form;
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

        const BindingFlags Members = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;

        /// <summary>Reads a (private) field of the object.</summary>
        public static T Field<T>(object obj, string name)
        {
            return (T)obj.GetType().GetField(name, Members).GetValue(obj);
        }

        public static void SetField(object obj, string name, object value)
        {
            obj.GetType().GetField(name, Members).SetValue(obj, value);
        }

        /// <summary>
        /// Calls a (private) method of the object: the one of that name whose parameters take the
        /// arguments; optional parameters left off keep their defaults. A ref parameter gets the value.
        /// </summary>
        public static object Call(object obj, string name, params object[] args)
        {
            MethodInfo m = obj.GetType().GetMethods(Members).Single(x => x.Name == name && Takes(x.GetParameters(), args));
            var all = args.Concat(Enumerable.Repeat(Type.Missing, m.GetParameters().Length - args.Length)).ToArray();
            return m.Invoke(obj, BindingFlags.OptionalParamBinding, null, all, null);
        }

        static bool Takes(ParameterInfo[] ps, object[] args)
        {
            if (args.Length > ps.Length || ps.Skip(args.Length).Any(p => !p.IsOptional)) return false;
            return args.Zip(ps, (a, p) =>
            {
                Type t = p.ParameterType.IsByRef ? p.ParameterType.GetElementType() : p.ParameterType;
                return a == null ? !t.IsValueType : t.IsInstanceOfType(a);
            }).All(ok => ok);
        }

        /// <summary>Calls an event handler of the object as a click would (no sender, empty arguments).</summary>
        public static void Click(object obj, string handler)
        {
            Call(obj, handler, null, EventArgs.Empty);
        }

        /// <summary>
        /// Runs what queues a compress job of the main window (it must queue it), answers every dialog
        /// (OK unless <paramref name="answer"/> says otherwise) and waits for the job's result box and
        /// the end of the job. Returns the texts of all dialogs shown.
        /// </summary>
        public static List<string> RunJob(Form1 form, Func<bool> queue, Func<string, DialogResult> answer = null)
        {
            var texts = new List<string>();
            Dialogs(() =>
            {
                Assert.True(queue());
                WaitJob(form, () => texts.Any(t => t.StartsWith("圧縮・解凍結果")));
            }, t => { texts.Add(t); return answer == null ? DialogResult.OK : answer(t); });
            return texts;
        }

        /// <summary>Pumps until done holds and the compress queue of the main window has finished its job.</summary>
        public static void WaitJob(Form1 form, Func<bool> done)
        {
            var worker = Field<System.ComponentModel.BackgroundWorker>(form, "backgroundWorker3");
            Until(() => done() && !worker.IsBusy && Field<object>(form, "comp_res") == null);
        }

        /// <summary>Where an extraction into dest puts the archive's entries (設定画面の解凍先子ディレクトリ追加).</summary>
        public static string ExtractRoot(Form1 form, string dest, string archive)
        {
            return Field<Form2>(form, "Form2Obj").radioButton17.Checked ? Path.Combine(dest, Path.GetFileNameWithoutExtension(archive)) : dest;
        }

        /// <summary>A zip holding the given entries (name, text) in that order.</summary>
        public static string MakeZip(string zip, params (string name, string text)[] entries)
        {
            using (ZipArchive arc = ZipFile.Open(zip, ZipArchiveMode.Create))
            {
                foreach (var e in entries)
                {
                    using (var w = new StreamWriter(arc.CreateEntry(e.name).Open()))
                    {
                        w.Write(e.text);
                    }
                }
            }
            return zip;
        }

        /// <summary>
        /// Keeps the settings file and the folder-info file of the program folder: disposing puts them
        /// back as they were. With <paramref name="fresh"/> they are removed first, so the program
        /// starts from its defaults.
        /// </summary>
        public static IDisposable KeepConf(bool fresh = false)
        {
            string[] files = new[] { "DirectoryFileSearch.conf", "DirectoryFileSearch.info" }.Select(f => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, f)).ToArray();
            byte[][] kept = files.Select(f => File.Exists(f) ? File.ReadAllBytes(f) : null).ToArray();
            if (fresh) foreach (string f in files) File.Delete(f);
            return new Undo(() =>
            {
                for (int i = 0; i < files.Length; i++)
                {
                    if (kept[i] != null) File.WriteAllBytes(files[i], kept[i]);
                    else File.Delete(files[i]);
                }
            });
        }

        sealed class Undo : IDisposable
        {
            readonly Action undo;
            public Undo(Action undo) { this.undo = undo; }
            public void Dispose() { undo(); }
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
