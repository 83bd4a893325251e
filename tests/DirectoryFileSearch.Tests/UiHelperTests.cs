using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SelbeZa;
using Xunit;

namespace DirectoryFileSearch.Tests
{
    /// <summary>
    /// UI helpers (common_ListView, common_WM, Form_OverWriteCheck, Form_Password) through the main
    /// window's jobs that use them.
    /// </summary>
    public class UiHelperTests
    {
        static T Field<T>(object obj, string name)
        {
            return (T)obj.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(obj);
        }

        static object Call(object obj, string name, params object[] args)
        {
            return obj.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(obj, args);
        }

        static string[] Names(ListView lv)
        {
            return lv.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        /// <summary>A zip in dir holding a.txt, then b.txt, with the given texts.</summary>
        static string MakeZip(string dir, string name, string a, string b)
        {
            string zip = Path.Combine(dir, name);
            using (ZipArchive arc = ZipFile.Open(zip, ZipArchiveMode.Create))
            {
                foreach (var e in new[] { new { n = "a.txt", t = a }, new { n = "b.txt", t = b } })
                {
                    using (var w = new StreamWriter(arc.CreateEntry(e.n).Open()))
                    {
                        w.Write(e.t);
                    }
                }
            }
            return zip;
        }

        /// <summary>Where an extraction into dest puts the archive's entries (設定画面の解凍先子ディレクトリ追加).</summary>
        static string ExtractRoot(Form1 form, string dest, string zip)
        {
            return Field<Form2>(form, "Form2Obj").radioButton17.Checked ? Path.Combine(dest, Path.GetFileNameWithoutExtension(zip)) : dest;
        }

        /// <summary>
        /// Ui.Dialogs for jobs: the archive job shows its prompts from its worker thread, so each
        /// dialog is answered and closed on the thread that shows it.
        /// </summary>
        static List<string> AnswerOnOwnThread(Action action, Func<string, DialogResult> answer)
        {
            var texts = new List<string>();
            var done = new HashSet<Form>();
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (!f.Modal || !f.Visible || !done.Add(f)) continue;
                    string text = Ui.DialogText(f);
                    texts.Add(text);
                    DialogResult res = answer(text);
                    Action close = () => { f.DialogResult = res; f.Close(); };
                    if (f.InvokeRequired) f.BeginInvoke(close); else close();
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            return texts;
        }

        /// <summary>Runs what queues a compress job, answers every dialog and waits until the job has ended.</summary>
        static List<string> RunCompJob(Form1 form, Action queue, Func<string, DialogResult> answer)
        {
            var texts = new List<string>();
            AnswerOnOwnThread(() =>
            {
                queue();
                Ui.Until(() => texts.Any(t => t.Contains("圧縮・解凍結果")) && Field<object>(form, "comp_res") == null
                    && !Field<System.ComponentModel.BackgroundWorker>(form, "backgroundWorker3").IsBusy);
            }, t => { texts.Add(t); return answer(t); });
            return texts;
        }

        [Fact]
        public void CompressModeListSortsByColumnAndReversesOnTheSecondClick()
        {
            string dir = Ui.NewDir();
            try
            {
                Directory.CreateDirectory(Path.Combine(dir, "sub"));
                File.WriteAllBytes(Path.Combine(dir, "a.txt"), new byte[3000]);     // 2.93 KB
                File.WriteAllBytes(Path.Combine(dir, "B.txt"), new byte[900]);      // 900 B
                File.WriteAllBytes(Path.Combine(dir, "c.txt"), new byte[1100000]);  // 1.05 MB
                using (var form = Ui.Start(new string[0]))
                {
                    form.Show();
                    Application.DoEvents();
                    var lv = Field<ListView>(form, "listView2");
                    // the list is also shown directly, the way the tree's AfterSelect shows it: under Mono
                    // the drive tree (Windows drives) need not reach the folder
                    Ui.Dialogs(() =>
                    {
                        form.compress_mode_start(dir);
                        form.list_item_disp(dir, string.Empty, false);
                        Ui.Until(() => lv.Items.Count == 4);
                    });

                    // size column: folders (no size) first, then by bytes, not by the shown text
                    Call(form, "listView2_ColumnClick", lv, new ColumnClickEventArgs(1));
                    Assert.Equal(new[] { "sub", "B.txt", "a.txt", "c.txt" }, Names(lv));
                    Call(form, "listView2_ColumnClick", lv, new ColumnClickEventArgs(1));
                    Assert.Equal(new[] { "c.txt", "a.txt", "B.txt", "sub" }, Names(lv));
                    // another column starts ascending again: folders first, names ignore case
                    Call(form, "listView2_ColumnClick", lv, new ColumnClickEventArgs(0));
                    Assert.Equal(new[] { "sub", "a.txt", "B.txt", "c.txt" }, Names(lv));
                    Call(form, "listView2_ColumnClick", lv, new ColumnClickEventArgs(0));
                    Assert.Equal(new[] { "c.txt", "B.txt", "a.txt", "sub" }, Names(lv));
                }
            }
            finally { Directory.Delete(dir, true); }
        }

        [Fact]
        public void CommandLineForwardedByWmCopyDataIsShownInTheRunningWindow()
        {
            string dir = Ui.NewDir();
            try
            {
                // a space in the folder name: only the tab separates the forwarded arguments
                string target = Path.Combine(dir, "in box");
                Directory.CreateDirectory(target);
                File.WriteAllText(Path.Combine(target, "a.txt"), "a");
                string missing = Path.Combine(dir, "missing.txt");
                using (var form = Ui.Start(new string[0]))
                {
                    form.Show();
                    Application.DoEvents();

                    // as Program.SendString sends it from a second start: the arguments joined by tabs
                    string str = string.Join("\t", new[] { target, missing });
                    var cds = new common_WM.COPYDATASTRUCT { dwData = IntPtr.Zero, lpData = str, cbData = (str.Length + 1) * 2 };
                    IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(common_WM.COPYDATASTRUCT)));
                    List<string> texts;
                    try
                    {
                        Marshal.StructureToPtr(cds, ptr, false);
                        var m = Message.Create(form.Handle, common_WM.WM_COPYDATA, IntPtr.Zero, ptr);
                        texts = AnswerOnOwnThread(() =>
                        {
                            typeof(Form1).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { m });
                            // WndProc hands the command line to a worker task; showing the folder is its last step
                            Ui.Until(() => !Field<bool>(form, "compress_mode_first_disp"));
                        }, t => DialogResult.OK);
                    }
                    finally
                    {
                        Marshal.DestroyStructure(ptr, typeof(common_WM.COPYDATASTRUCT));
                        Marshal.FreeHGlobal(ptr);
                    }
                    // the first existing path is shown in compress mode; the second is reported as not used
                    Assert.True(Field<bool>(form, "compress_mode"));
                    Assert.Equal(target, Field<string>(form, "now_comp_disp_path"));
                    Assert.Equal(new[] { "a.txt" }, Names(Field<ListView>(form, "listView2")));
                    string info = texts.Single(t => t.StartsWith("コマンドライン引数情報"));
                    Assert.Contains("「" + target + "」を表示します", info);
                    Assert.Contains(missing, info);
                }
            }
            finally { Directory.Delete(dir, true); }
        }

        [Fact]
        public void ExtractingOverExistingFilesAsksAndFollowsTheAnswer()
        {
            string dir = Ui.NewDir();
            try
            {
                string zip = MakeZip(dir, "pack.zip", "new a", "new b");
                string dest = Path.Combine(dir, "out");
                Directory.CreateDirectory(dest);
                using (var form = Ui.Start(new string[0]))
                {
                    form.Show();
                    Application.DoEvents();
                    string root = ExtractRoot(form, dest, zip);
                    Directory.CreateDirectory(root);
                    string a = Path.Combine(root, "a.txt"), b = Path.Combine(root, "b.txt");
                    string err = string.Empty;

                    // スキップ for a.txt, 上書き for b.txt
                    File.WriteAllText(a, "old a");
                    File.WriteAllText(b, "old b");
                    var texts = RunCompJob(form, () => Assert.True(form.uncomp_proc(new List<string> { zip }, string.Empty, dest, false, ref err)),
                        t => !t.StartsWith("上書き確認") ? DialogResult.OK : t.Contains(a) ? DialogResult.No : DialogResult.Retry);
                    Assert.Equal(2, texts.Count(t => t.StartsWith("上書き確認")));
                    Assert.Contains("完了", texts.First(t => t.Contains("圧縮・解凍結果")));
                    Assert.Equal("old a", File.ReadAllText(a));
                    Assert.Equal("new b", File.ReadAllText(b));

                    // 全て上書き: asked once per job, then both are overwritten
                    File.WriteAllText(a, "old a");
                    File.WriteAllText(b, "old b");
                    texts = RunCompJob(form, () => Assert.True(form.uncomp_proc(new List<string> { zip }, string.Empty, dest, false, ref err)),
                        t => DialogResult.OK);
                    Assert.Equal(1, texts.Count(t => t.StartsWith("上書き確認")));
                    Assert.Equal("new a", File.ReadAllText(a));
                    Assert.Equal("new b", File.ReadAllText(b));
                }
            }
            finally { Directory.Delete(dir, true); }
        }

        static object CompStatic(string name, params object[] args)
        {
            var m = typeof(common_compress).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static, null, args.Select(a => a.GetType()).ToArray(), null);
            return m.Invoke(null, args);
        }

        static T CompField<T>(string name)
        {
            return (T)typeof(common_compress).GetField(name, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Public).GetValue(null);
        }

        /// <summary>Runs the action; the password dialog it opens is typed into and its OK button pressed. Returns the text it showed first.</summary>
        static string TypePassword(Action action, string password)
        {
            string shown = null;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (var f in Application.OpenForms.OfType<Form_Password>().Where(f => f.Modal && f.Visible).ToList())
                {
                    var box = Ui.All(f).OfType<TextBox>().Single();
                    shown = box.Text;
                    box.Text = password;
                    Ui.All(f).OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            return shown;
        }

        [Fact]
        public void PasswordIsAskedOncePerJobAndOnlyCancelStopsIt()
        {
            try
            {
                // cancelled: the job stops as cancelled
                CompStatic("exec_init", true);
                bool res = true;
                var texts = Ui.Dialogs(() => res = (bool)CompStatic("password_get_proc", true, string.Empty), t => DialogResult.Cancel);
                Assert.False(res);
                Assert.Single(texts);
                Assert.StartsWith("パスワード入力", texts[0]);
                Assert.True(CompField<bool>("canceled_flg"));
                Assert.Contains("キャンセル", CompField<string>("err_msg"));

                // OK: the typed password is kept; the dialog starts from the last one
                CompStatic("exec_init", true);
                common_compress.pass_set("old");
                string shown = TypePassword(() => Assert.True((bool)CompStatic("password_get_proc", true, string.Empty)), "secret");
                Assert.Equal("old", shown);
                Assert.Equal("secret", common_compress.passward_str);
                // asked only once per job
                Assert.Empty(Ui.Dialogs(() => Assert.True((bool)CompStatic("password_get_proc", true, string.Empty))));

                // new job: a command line without the password parameter fails without asking
                CompStatic("exec_init", true);
                Assert.Empty(Ui.Dialogs(() => Assert.False((bool)CompStatic("password_get_proc", true, "-x"))));
                Assert.Contains("パスワードを使用することができません", CompField<string>("err_msg"));
            }
            finally { common_compress.pass_set(string.Empty); CompStatic("exec_init", true); }
        }
    }
}
