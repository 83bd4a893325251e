using System;
using System.Collections.Generic;
using System.IO;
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
    /// window's jobs that use them; the folder tree (common_tree) and the Open With list
    /// (common_association).
    /// </summary>
    public class UiHelperTests
    {
        static string[] Names(ListView lv)
        {
            return lv.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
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
                using (var form = Ui.Open())
                {
                    var lv = Ui.Field<ListView>(form, "listView2");
                    // the list is also shown directly, the way the tree's AfterSelect shows it: under Mono
                    // the drive tree (Windows drives) need not reach the folder
                    Ui.Dialogs(() =>
                    {
                        form.compress_mode_start(dir);
                        form.list_item_disp(dir, string.Empty, false);
                        Ui.Until(() => lv.Items.Count == 4);
                    });

                    // size column: folders (no size) first, then by bytes, not by the shown text
                    Ui.Call(form, "listView2_ColumnClick", lv, new ColumnClickEventArgs(1));
                    Assert.Equal(new[] { "sub", "B.txt", "a.txt", "c.txt" }, Names(lv));
                    Ui.Call(form, "listView2_ColumnClick", lv, new ColumnClickEventArgs(1));
                    Assert.Equal(new[] { "c.txt", "a.txt", "B.txt", "sub" }, Names(lv));
                    // another column starts ascending again: folders first, names ignore case
                    Ui.Call(form, "listView2_ColumnClick", lv, new ColumnClickEventArgs(0));
                    Assert.Equal(new[] { "sub", "a.txt", "B.txt", "c.txt" }, Names(lv));
                    Ui.Call(form, "listView2_ColumnClick", lv, new ColumnClickEventArgs(0));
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
                using (var form = Ui.Open())
                {

                    // as Program.SendString sends it from a second start: the arguments joined by tabs
                    string str = string.Join("\t", new[] { target, missing });
                    var cds = new common_WM.COPYDATASTRUCT { dwData = IntPtr.Zero, lpData = str, cbData = (str.Length + 1) * 2 };
                    IntPtr ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(common_WM.COPYDATASTRUCT)));
                    List<string> texts;
                    try
                    {
                        Marshal.StructureToPtr(cds, ptr, false);
                        var m = Message.Create(form.Handle, common_WM.WM_COPYDATA, IntPtr.Zero, ptr);
                        texts = Ui.Dialogs(() =>
                        {
                            Ui.Call(form, "WndProc", m);
                            // WndProc hands the command line to a worker task; showing the folder is its last step
                            Ui.Until(() => !Ui.Field<bool>(form, "compress_mode_first_disp"));
                        });
                    }
                    finally
                    {
                        Marshal.DestroyStructure(ptr, typeof(common_WM.COPYDATASTRUCT));
                        Marshal.FreeHGlobal(ptr);
                    }
                    // the first existing path is shown in compress mode; the second is reported as not used
                    Assert.True(Ui.Field<bool>(form, "compress_mode"));
                    Assert.Equal(target, Ui.Field<string>(form, "now_comp_disp_path"));
                    Assert.Equal(new[] { "a.txt" }, Names(Ui.Field<ListView>(form, "listView2")));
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
                string zip = Ui.MakeZip(Path.Combine(dir, "pack.zip"), ("a.txt", "new a"), ("b.txt", "new b"));
                string dest = Path.Combine(dir, "out");
                Directory.CreateDirectory(dest);
                using (var form = Ui.Open())
                {
                    string root = Ui.ExtractRoot(form, dest, zip);
                    Directory.CreateDirectory(root);
                    string a = Path.Combine(root, "a.txt"), b = Path.Combine(root, "b.txt");
                    string err = string.Empty;

                    // スキップ for a.txt, 上書き for b.txt
                    File.WriteAllText(a, "old a");
                    File.WriteAllText(b, "old b");
                    var texts = Ui.RunJob(form, () => form.uncomp_proc(new List<string> { zip }, string.Empty, dest, false, ref err),
                        t => !t.StartsWith("上書き確認") ? DialogResult.OK : t.Contains(a) ? DialogResult.No : DialogResult.Retry);
                    Assert.Equal(2, texts.Count(t => t.StartsWith("上書き確認")));
                    Assert.Contains("完了", texts.First(t => t.Contains("圧縮・解凍結果")));
                    Assert.Equal("old a", File.ReadAllText(a));
                    Assert.Equal("new b", File.ReadAllText(b));

                    // 全て上書き: asked once per job, then both are overwritten
                    File.WriteAllText(a, "old a");
                    File.WriteAllText(b, "old b");
                    texts = Ui.RunJob(form, () => form.uncomp_proc(new List<string> { zip }, string.Empty, dest, false, ref err));
                    Assert.Equal(1, texts.Count(t => t.StartsWith("上書き確認")));
                    Assert.Equal("new a", File.ReadAllText(a));
                    Assert.Equal("new b", File.ReadAllText(b));
                }
            }
            finally { Directory.Delete(dir, true); }
        }

        [Fact]
        public void FolderTreeBuiltFromAFolderFindsItsNodesByPath()
        {
            string dir = Ui.NewDir();
            try
            {
                string b = Path.Combine(dir, "a", "b");
                Directory.CreateDirectory(b);
                using (var tv = new TreeView())
                {
                    common_tree.node_init_set(tv, dir, false, false);
                    Assert.Equal(dir, tv.Nodes[0].GetFullPath());
                    Assert.True(common_tree.node_select(tv, b));
                    Assert.Equal(b, common_tree.get_select_node_path(tv));
                }
            }
            finally { Directory.Delete(dir, true); }
        }

        [Fact]
        public void UnsettingOpenWithKeepsTheToolWhenItIsTheOnlyEntry()
        {
            string root = @"Software\DirectoryFileSearch.Tests";
            try
            {
                // the tool's letter "a" holds the program's product name, the only one in the list
                using (var rk = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(root + @"\FileExts\.dfst\OpenWithList"))
                {
                    rk.SetValue("a", typeof(common_association).Assembly.GetCustomAttribute<AssemblyProductAttribute>().Product);
                    rk.SetValue("MRUList", "a");
                }
                Assert.True(common_association.current_open_setting(root + @"\FileExts", ".dfst", false));
                using (var rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(root + @"\FileExts\.dfst\OpenWithList"))
                {
                    Assert.Equal("a", rk.GetValue("MRUList"));
                }
            }
            finally { Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(root, false); }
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
