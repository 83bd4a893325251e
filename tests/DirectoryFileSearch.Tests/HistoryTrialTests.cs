using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using SelbeZa;
using Xunit;

namespace DirectoryFileSearch.Tests
{
    /// <summary>
    /// The search history (history window and query submenu, with their caps) and the trial check
    /// in front of every search, driven through the main window's search button.
    /// </summary>
    public class HistoryTrialTests
    {
        const string CountReg = "un_auth_exec_count";
        const string DateReg = "un_auth_first_date";

        // Under Mono, with no entry assembly (the test runner), Application.ProductName and
        // ProductVersion describe the calling assembly: the program's key is the one its own
        // assembly names.
        static readonly Assembly Program = Assembly.GetEntryAssembly() ?? typeof(Form1).Assembly;
        static readonly string Name = Program.GetCustomAttribute<AssemblyProductAttribute>().Product;
        static readonly string Ver = Program.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion ?? Program.GetName().Version.ToString();

        /// <summary>
        /// Starts a search for the query in the folder (ad-hoc folder option); waits until it ends.
        /// Returns the dialogs shown (a refused search shows one and starts nothing).
        /// </summary>
        static string Search(Form1 form, string query, string dir)
        {
            form.textBox1.Text = query;
            form.textBox2.Text = dir;
            form.checkBox9.Checked = true;
            var worker = Ui.Field<BackgroundWorker>(form, "backgroundWorker2");
            var button = Ui.Field<Button>(form, "button1");
            var texts = Ui.Dialogs(() =>
            {
                form.button1_Click(form, EventArgs.Empty);
                Ui.Until(() => button.Enabled && !worker.IsBusy);
            });
            return string.Join("\n", texts);
        }

        static ListView Results(Form1 form)
        {
            return form.listView1;
        }

        static ToolStripItemCollection Submenu(Form1 form)
        {
            return Ui.Field<ToolStripMenuItem>(form, "searchStrHistoryMenuItem2").DropDownItems;
        }

        /// <summary>
        /// Keeps the stored trial values, the date-check switch and the settings file as they were
        /// (the whole test run shares one registry, and other tests search too).
        /// </summary>
        static void Keep(Action action)
        {
            string count = Get(CountReg), date = Get(DateReg);
            bool date_flg = Form1.un_auth_date_flg;
            using (Ui.KeepConf())
            {
                try { action(); }
                finally
                {
                    Form1.un_auth_date_flg = date_flg;
                    Put(CountReg, count);
                    Put(DateReg, date);
                }
            }
        }

        /// <summary>Writes a trial value; null removes it.</summary>
        static void Put(string reg, string value)
        {
            if (value != null)
            {
                common.set_setting_reg(Name, Ver, reg, value);
                return;
            }
            using (RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software\\JALSAZO\\" + Name + "\\" + Ver, true))
            {
                if (rk != null) rk.DeleteValue(reg, false);
            }
        }

        static string Get(string reg)
        {
            string value = null;
            common.get_setting_reg(Name, Ver, reg, ref value);
            return value;
        }

        /// <summary>A scratch folder with files named after the queries used.</summary>
        static string Files(params string[] names)
        {
            string dir = Ui.NewDir();
            foreach (string n in names) File.WriteAllText(Path.Combine(dir, n), n);
            return dir;
        }

        [Fact]
        public void TwoSearchesLeaveTheFirstInTheHistoryAndTheSubmenuEntryRefillsTheSearchBox()
        {
            string dir = Files("alpha1.txt", "alpha2.txt", "beta1.txt");
            Keep(() =>
            {
                try
                {
                    using (var form = Ui.Open())
                    {
                        DateTime before = DateTime.Now;
                        Assert.Equal("", Search(form, "alpha", dir));
                        DateTime after = DateTime.Now;
                        var first = Results(form).Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text).ToList();
                        Assert.Contains(first, p => p.EndsWith("alpha1.txt"));
                        System.Threading.Thread.Sleep(100);
                        Assert.Equal("", Search(form, "beta", dir));

                        // the history window holds the first search with its rows, at the time it ran
                        var history = form.Form3Obj.listBox1.Items.Cast<Form3.History_Data>().ToList();
                        Assert.Single(history);
                        Assert.Equal("alpha", history[0].find_str);
                        Assert.InRange(history[0].time, before, after);
                        Assert.Equal(first, history[0].items.Select(i => i.SubItems[1].Text));
                        form.Form3Obj.listBox1.SelectedIndex = 0;
                        Assert.Equal(first.Count, form.Form3Obj.listView1.Items.Count);

                        // the submenu lists it; choosing it puts the query back into the box
                        Assert.Equal(new[] { "alpha" }, Submenu(form).Cast<ToolStripItem>().Select(i => i.Text));
                        Submenu(form)[0].PerformClick();
                        Assert.Equal("alpha", form.textBox1.Text);

                        // searching it again moves it to the top once, newest first
                        Assert.Equal("", Search(form, "alpha", dir));
                        Assert.Equal("", Search(form, "beta", dir));
                        Assert.Equal(new[] { "alpha", "beta" }, Submenu(form).Cast<ToolStripItem>().Select(i => i.Text));
                        Assert.Equal(3, form.Form3Obj.listBox1.Items.Count);
                    }
                }
                finally { Directory.Delete(dir, true); }
            });
        }

        [Fact]
        public void AZipHitExtractsHereAndASubfolderHitOpensItsFolderInCompressMode()
        {
            string dir = Files();
            Ui.MakeZip(Path.Combine(dir, "pack.zip"), ("inner.txt", "packed"));
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            File.WriteAllText(Path.Combine(dir, "sub", "code.c"), "code");
            Keep(() =>
            {
                try
                {
                    using (var form = Ui.Open())
                    {
                        // ヒットファイル → ここで解凍 on the zip found by name (its note column is empty)
                        Assert.Equal("", Search(form, "pack", dir));
                        Results(form).Items[0].Selected = true;
                        var texts = Ui.RunJob(form, () => { Ui.Click(form, "HitUnCompThisToolStripMenuItem_Click"); return true; });
                        Assert.Contains(texts, t => t.StartsWith("圧縮・解凍結果\n完了"));
                        Assert.Equal("packed", File.ReadAllText(Path.Combine(Ui.ExtractRoot(form, dir, "pack.zip"), "inner.txt")));

                        // 圧縮・解凍モードで表示 on a hit in a subfolder (path ".../dir//sub/code.c") opens that folder
                        Assert.Equal("", Search(form, "code", dir));
                        Results(form).Items[0].Selected = true;
                        Ui.Click(form, "CompModeToolStripMenuItem_Click");
                        var tree = Ui.Field<TreeView>(form, "treeView1");
                        Ui.Until(() => tree.SelectedNode != null && TreeNodeExt.GetFullPath(tree.SelectedNode) == Path.Combine(dir, "sub"), 20000);
                    }
                }
                finally { Directory.Delete(dir, true); }
            });
        }

        [Fact]
        public void HistoryKeepsOnlyTheSetNumbersOfSearchesRowsAndQueries()
        {
            string dir = Files("q1.txt", "q2.txt", "q3a.txt", "q3b.txt", "q4a.txt", "q4b.txt");
            Keep(() =>
            {
                try
                {
                    using (var form = Ui.Open())
                    {
                        Form2 f2 = Ui.Field<Form2>(form, "Form2Obj");
                        f2.numericUpDown1.Value = 2;   // searches kept
                        f2.numericUpDown2.Value = 1;   // rows kept per search
                        f2.numericUpDown3.Value = 2;   // queries kept in the submenu
                        foreach (string q in new[] { "q1", "q2", "q3", "q4", "q1" })
                        {
                            Assert.Equal("", Search(form, q, dir));
                        }
                        var history = form.Form3Obj.listBox1.Items.Cast<Form3.History_Data>().ToList();
                        Assert.Equal(new[] { "q3", "q4" }, history.Select(h => h.find_str));
                        Assert.All(history, h => Assert.Single(h.items));
                        Assert.Equal(new[] { "q4", "q3" }, Submenu(form).Cast<ToolStripItem>().Select(i => i.Text));
                    }
                }
                finally { Directory.Delete(dir, true); }
            });
        }

        [Fact]
        public void RunsUpToTheCountLimitGoAheadAndTheNextIsRefused()
        {
            string dir = Files("trial.txt");
            Keep(() =>
            {
                try
                {
                    using (var form = Ui.Open())
                    {
                        Form1.un_auth_date_flg = false;
                        var label = Ui.Field<Label>(form, "label4");
                        var worker = Ui.Field<BackgroundWorker>(form, "backgroundWorker2");

                        // the last allowed run searches and uses up the count
                        Put(CountReg, (Form1.un_auth_exec_max - 1).ToString());
                        Assert.Equal("", Search(form, "trial", dir));
                        Assert.StartsWith("検索終了", label.Text);
                        Assert.Single(Results(form).Items);
                        Assert.Equal(Form1.un_auth_exec_max.ToString(), Get(CountReg));

                        // the next is refused: no search starts and the count stays
                        label.Text = string.Empty;
                        string box = Search(form, "trial", dir);
                        Assert.Contains("試用回数の上限（" + Form1.un_auth_exec_max + "回）", box);
                        Assert.Equal(string.Empty, label.Text);
                        Assert.Empty(Results(form).Items);
                        Assert.False(worker.IsBusy);
                        Assert.Equal(Form1.un_auth_exec_max.ToString(), Get(CountReg));

                        // a stored count that is not a number counts as used up
                        Put(CountReg, "x");
                        Assert.Contains("試用回数の上限", Search(form, "trial", dir));
                        Assert.Equal(string.Empty, label.Text);
                    }
                }
                finally { Directory.Delete(dir, true); }
            });
        }

        [Fact]
        public void WithTheDateCheckOnAFirstUseOlderThanTheLimitIsRefused()
        {
            string dir = Files("trial.txt");
            Keep(() =>
            {
                try
                {
                    using (var form = Ui.Open())
                    {
                        Form1.un_auth_date_flg = true;
                        Put(CountReg, "0");
                        var label = Ui.Field<Label>(form, "label4");
                        string today = DateTime.Today.ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture);

                        // the first use records today's date and searches
                        Put(DateReg, null);
                        Assert.Equal("", Search(form, "trial", dir));
                        Assert.StartsWith("検索終了", label.Text);
                        Assert.Equal(today, Get(DateReg));

                        // the last day inside the limit still searches
                        Put(DateReg, DateTime.Today.AddDays(1 - Form1.un_auth_days_max).ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture));
                        label.Text = string.Empty;
                        Assert.Equal("", Search(form, "trial", dir));
                        Assert.StartsWith("検索終了", label.Text);

                        // a first use at the limit is refused, without counting a run
                        Put(DateReg, DateTime.Today.AddDays(-Form1.un_auth_days_max).ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture));
                        label.Text = string.Empty;
                        string box = Search(form, "trial", dir);
                        Assert.Contains("試用期間の上限（" + Form1.un_auth_days_max + "日）", box);
                        Assert.Equal(string.Empty, label.Text);
                        Assert.Equal("2", Get(CountReg));
                    }
                }
                finally { Directory.Delete(dir, true); }
            });
        }
    }
}
