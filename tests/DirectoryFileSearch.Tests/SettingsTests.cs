/*
 * Drives the main window and the settings window it owns through xUnit tests. Each test opens a
 * main window and takes the settings window from its Form2Obj field. It then sets controls or
 * calls handlers directly and checks the dialogs shown, the files written, and what a second Form2
 * built on the same main window reads back from DirectoryFileSearch.conf. xUnit builds a new
 * instance of the class for each test, so each test gets its own conf handle and its own list of
 * temporary folders, both released in Dispose. Search runs a query from the main window, and
 * FileDialogs answers the windows that compressing, extracting and DLL browsing raise.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SelbeZa;
using Xunit;
using Xunit.Abstractions;

namespace DirectoryFileSearch.Tests
{
    /// <summary>
    /// The settings window (Form2) as the main window uses it: search targets added, settings kept
    /// in DirectoryFileSearch.conf, the integration file built and searched, and the window opened
    /// at a page.
    /// </summary>
    public class SettingsTests : IDisposable
    {
        readonly ITestOutputHelper output;
        /// <summary>
        /// Every folder made through NewDir is recorded here so that Dispose can delete it
        /// recursively after the test, whether the test passed or failed.
        /// </summary>
        readonly List<string> dirs = new List<string>();
        /// <summary>
        /// Created with the instance, so it exists before any window is opened in the test, and
        /// disposed in Dispose before the folders are removed.
        /// </summary>
        readonly IDisposable conf = Ui.KeepConf(fresh: true);

        public SettingsTests(ITestOutputHelper output)
        {
            this.output = output;
        }

        public void Dispose()
        {
            // The conf handle goes first, then the folders. A folder already gone is skipped by
            // the Exists check, so Delete does not throw.
            conf.Dispose();
            foreach (string dir in dirs)
            {
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// Tests take their folders from here rather than from the raw call, so that every folder
        /// made is removed in Dispose.
        /// </summary>
        string NewDir()
        {
            string dir = Ui.NewDir();
            dirs.Add(dir);
            return dir;
        }

        /// <summary>Runs a search from the main window and returns its result rows (kind, path, remark).</summary>
        List<string[]> Search(Form1 form, string query)
        {
            // The query is typed and the search button's handler called directly. The wait ends
            // when the status label's text starts with the end marker. The collected texts must
            // then be empty, so any message box during the search fails the test.
            var texts = Ui.Dialogs(() =>
            {
                form.textBox1.Text = query;
                form.button1_Click(null, EventArgs.Empty);
                Ui.Until(() => Ui.Field<Label>(form, "label4").Text.StartsWith("検索終了"));
            });
            Assert.Empty(texts);
            // Each row keeps only sub-items 0, 1 and 4, so callers read r[1] for the hit text or
            // path and r[2] for the remark; the other columns are dropped.
            var rows = form.listView1.Items.Cast<ListViewItem>()
                .Select(i => new[] { i.SubItems[0].Text, i.SubItems[1].Text, i.SubItems[4].Text }).ToList();
            // Rows go to the test output so the results are visible when an assertion fails.
            foreach (var r in rows) output.WriteLine(string.Join(" | ", r));
            return rows;
        }

        [Fact]
        public void FolderAddedFromTheMainWindowIsSearched()
        {
            string dir = NewDir();
            File.WriteAllText(Path.Combine(dir, "needle_a.txt"), "x");
            File.WriteAllText(Path.Combine(dir, "other.txt"), "y");
            using (Form1 form = Ui.Open())
            {
                Form2 f2 = Ui.Field<Form2>(form, "Form2Obj");
                // Filling the main window's folder box and calling its add handler puts the folder
                // into the settings window's list, checked.
                form.textBox2.Text = dir;
                Assert.Empty(Ui.Dialogs(() => Ui.Click(form, "button7_Click")));
                Assert.Equal(new[] { dir }, f2.checkedListBox1.CheckedItems.Cast<object>().Select(o => o.ToString()));
                // the main window's own folder box searches too when filled: leave only the listed folder
                form.textBox2.Text = string.Empty;

                var rows = Search(form, "needle");
                // The expected path is joined with Info_File_Data.base_sep, as the result list
                // shows it. other.txt does not contain the query, so it must not appear.
                Assert.Equal(new[] { dir + Info_File_Data.base_sep + "needle_a.txt" }, rows.Select(r => r[1]));
            }
        }

        [Fact]
        public void InvalidOrRepeatedFolderIsRefusedWithItsMessage()
        {
            string dir = NewDir();
            string missing = Path.Combine(dir, "missing");
            using (Form1 form = Ui.Open())
            {
                Form2 f2 = Ui.Field<Form2>(form, "Form2Obj");
                // from the main window: the message box names the folder
                form.textBox2.Text = missing;
                var texts = Ui.Dialogs(() => Ui.Click(form, "button7_Click"));
                Assert.Equal(new[] { "ディレクトリ指定追加エラー\nディレクトリ「" + missing + "」が存在しません。\n" }, texts);

                string msg = string.Empty;
                // add_dir returns false on refusal and appends to msg, so msg builds up over the
                // calls. A null folder gives a message with an empty name.
                Assert.False(f2.add_dir(null, ref msg));
                Assert.True(f2.add_dir(dir, ref msg));
                // A trailing separator does not make a new entry. The folder is refused as already
                // listed, and the message names it as typed, with the separator.
                Assert.False(f2.add_dir(dir + Path.DirectorySeparatorChar, ref msg));
                Assert.Equal("ディレクトリ「」が存在しません。\nディレクトリ「" + dir + Path.DirectorySeparatorChar + "」はすでに登録されています。\n", msg);
                // Only the one valid add reached the list.
                Assert.Equal(1, f2.checkedListBox1.Items.Count);
            }
        }

        [Fact]
        public void SettingsChangedInTheWindowAreThereWhenANewWindowLoads()
        {
            string dir = NewDir();
            string sub = Path.Combine(dir, "sub");
            Directory.CreateDirectory(sub);
            string file = Path.Combine(dir, "a.txt");
            File.WriteAllText(file, "a");
            using (Form1 form = Ui.Open())
            {
                Form2 f2 = Ui.Field<Form2>(form, "Form2Obj");
                // The main window's settings button shows the same settings window object that
                // Form2Obj holds.
                Ui.Click(form, "button2_Click");
                Assert.True(f2.Visible);

                string msg = string.Empty;
                Assert.True(f2.add_dir(dir, ref msg));
                Assert.True(f2.add_dir(sub, ref msg));
                // Unchecking the second entry (sub) must be saved too: the new window below lists
                // both entries but has only dir checked.
                f2.checkedListBox1.SetItemChecked(1, false);
                // Encoding.Unicode is shown back as the label Unicode(UTF-16) in the file list's
                // second column.
                Assert.True(f2.add_file(file, Encoding.Unicode, ref msg));
                f2.textBox1.Text = ",;";
                f2.numericUpDown1.Value = 7;
                f2.comboBox2.SelectedIndex = 8;
                f2.checkBox1.Checked = true;
                f2.radioButton52.Checked = true;
                f2.textBox8.Text = "#";
                // button18 is clicked after textBox8 is filled, and the new window then lists "#"
                // in listBox2.
                Ui.Click(f2, "button18_Click");
                // Pumps pending messages so that work queued by the click runs before the new
                // window reads the conf.
                Application.DoEvents();

                // each change is saved at once, so a new window reads all of them while this one is open
                using (var f = new Form2(form))
                {
                    // Items keep the order of the add_dir calls.
                    Assert.Equal(new[] { dir, sub }, f.checkedListBox1.Items.Cast<object>().Select(o => o.ToString()));
                    Assert.Equal(new[] { dir }, f.checkedListBox1.CheckedItems.Cast<object>().Select(o => o.ToString()));
                    Assert.Equal(file, f.listView1.Items[0].Text);
                    Assert.Equal("Unicode(UTF-16)", f.listView1.Items[0].SubItems[1].Text);
                    Assert.Equal(",;", f.textBox1.Text);
                    Assert.Equal(7, f.numericUpDown1.Value);
                    Assert.Equal(8, f.comboBox2.SelectedIndex);
                    Assert.True(f.checkBox1.Checked);
                    Assert.True(f.radioButton52.Checked);
                    Assert.Equal(new[] { "#" }, f.listBox2.Items.Cast<object>());
                }

                // closing only hides the window, so the main window can show it again
                f2.Close();
                Application.DoEvents();
                Assert.False(f2.Visible);
                Assert.False(f2.IsDisposed);
            }
        }

        [Fact]
        public void IntegrationFileBuiltFromTwoFilesIsSearchable()
        {
            string dir = NewDir();
            string a = Path.Combine(dir, "a.txt");
            string b = Path.Combine(dir, "b.txt");
            // each file is read in its own encoding (AUTO), the output in the page's encoding
            File.WriteAllText(a, "日本語 alpha\nsecond line\n", Encoding.Unicode);
            File.WriteAllText(b, "beta line\nneedle here\n", Encoding.UTF8);
            string out_path = Path.Combine(dir, "all.txt");
            using (Form1 form = Ui.Open())
            {
                Form2 f2 = Ui.Field<Form2>(form, "Form2Obj");
                // the rows the page's add button makes: path, AUTO, size
                foreach (string path in new[] { a, b })
                {
                    // get_encode_str(null) gives the AUTO label, and the size is formatted with
                    // thousands separators. Rows are added directly, so no file dialog is needed.
                    f2.listView3.Items.Add(new ListViewItem(new[] { path, common_encode.get_encode_str(null), new FileInfo(path).Length.ToString("#,0") }));
                }
                f2.textBox14.Text = out_path;
                // The output encoding is picked by casting the enum value to the combo index, not
                // by matching the item text.
                f2.comboBox5.SelectedIndex = (int)common_encode.encode_index.utf8;
                var texts = Ui.Dialogs(() => Ui.Click(f2, "button15_Click"));
                Assert.Equal(new[] { "統合ファイル作成\n統合ファイル「" + out_path + "」を作成しました。" }, texts);
                // The UTF-16 line with non-ASCII text comes out intact in UTF-8. The lines of a
                // come before those of b, following the order of the rows.
                Assert.Equal(new[] { "日本語 alpha", "second line", "beta line", "needle here" }, File.ReadAllLines(out_path, Encoding.UTF8));

                // an existing file is kept when the overwrite is cancelled
                File.WriteAllText(out_path, "old");
                // Answering Cancel to the overwrite question stops the build: only that one text
                // is shown, and the file still reads "old".
                texts = Ui.Dialogs(() => Ui.Click(f2, "button15_Click"), t => DialogResult.Cancel);
                Assert.Equal(new[] { "統合ファイル作成確認\nファイル「" + out_path + "」は既に存在します。上書きしますか？" }, texts);
                Assert.Equal("old", File.ReadAllText(out_path));
                // Answered OK this time, the overwrite question comes first and is skipped, so the
                // remaining text is the completion message.
                Assert.Equal(new[] { "統合ファイル作成\n統合ファイル「" + out_path + "」を作成しました。" },
                    Ui.Dialogs(() => Ui.Click(f2, "button15_Click")).Skip(1));

                // searched as a listed file: the hit is the 4th line, from the second file
                string msg = string.Empty;
                // A null encoding is accepted when a file is listed.
                Assert.True(f2.add_file(out_path, null, ref msg));
                var rows = Search(form, "needle");
                Assert.Equal(new[] { "needle here" }, rows.Select(r => r[1]));
                // The remark starts with the file path followed by "<". The line tag reads 4
                // because a gives two lines and b's first line is third.
                Assert.StartsWith(out_path + "<", rows[0][2]);
                Assert.Contains("<行番号：4>", rows[0][2]);
            }
        }

        [Fact]
        public void SettingsWindowOpensAtThePageTheModeAllows()
        {
            using (Form1 form = Ui.Open())
            {
                Form2 f2 = Ui.Field<Form2>(form, "Form2Obj");
                // Each call opens the window asking for a page, with -1 asking for none, then
                // checks the page shown. The calls share one window, so each expectation depends
                // on the call before it.
                Action<int, int> open = (tab, expected) =>
                {
                    Ui.Call(form, "setting_window_disp", tab);
                    Application.DoEvents();
                    Assert.True(f2.Visible);
                    Assert.Equal(expected, f2.tabControl1.SelectedIndex);
                };
                // search mode: the last page among 0-3 comes back, other pages give 0
                open(2, 2);
                open(-1, 2);
                open(5, 5);
                // open(5, 5) showed page 5 as asked, but 5 is not a search page, so asking for
                // none now falls back to 0.
                open(-1, 0);
                // compress mode: the last page among 4-5, else 4
                Ui.SetField(form, "compress_mode", true);
                open(-1, 4);
                open(5, 5);
                open(-1, 5);
                // Page 1 is shown when asked for, but 1 is not among 4-5, so the next call asking
                // for none gives 4.
                open(1, 1);
                open(-1, 4);
                f2.Hide();
            }
        }

        /// <summary>
        /// Runs the action and answers its windows: a file dialog gets the next of the paths typed
        /// into its name box, a folder dialog keeps its folder, a message box is read and closed.
        /// The texts of the message boxes go to <paramref name="texts"/>.
        /// </summary>
        void FileDialogs(List<string> texts, Action action, params string[] paths)
        {
            // Paths are used in order, one per file dialog met. A file dialog beyond their count
            // makes Dequeue throw inside the tick.
            var queue = new Queue<string>(paths);
            // A Windows Forms timer ticks on the UI thread, so it still fires while the action
            // blocks in a modal dialog's message loop. It scans the open forms every 100 ms.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // OpenForms is copied first because closing a form inside the loop changes that
                // collection.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    // Only modal, visible forms are handled, so the main and settings windows are
                    // skipped.
                    if (!f.Modal || !f.Visible) continue;
                    var buttons = Ui.All(f).OfType<Button>().ToList();
                    // A form counts as a file dialog when it has a button captioned exactly Open
                    // or Save.
                    Button open = buttons.FirstOrDefault(c => c.Text == "Open" || c.Text == "Save");
                    if (open != null)
                    {
                        output.WriteLine("file dialog: " + f.Text);
                        // The name box is the one control of exact type ComboBox, not a subclass,
                        // with the editable DropDown style. Single throws if there is none or more
                        // than one.
                        Ui.All(f).OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = queue.Dequeue();
                        open.PerformClick();
                        continue;
                    }
                    // A form with a TreeView is taken as the folder dialog, and OK keeps its
                    // preselected folder.
                    if (Ui.All(f).OfType<TreeView>().Any())
                    {
                        output.WriteLine("folder dialog: " + Ui.DialogText(f));
                        buttons.Single(c => c.Text == "OK").PerformClick();
                        continue;
                    }
                    // Any other modal form is treated as a message box: its text is recorded and
                    // it is closed with OK.
                    texts.Add(Ui.DialogText(f));
                    f.DialogResult = DialogResult.OK;
                    f.Close();
                }
            };
            timer.Start();
            // The finally stops and disposes the timer even when the action throws, so no tick
            // reaches later code.
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
        }

        [Fact]
        public void CompressAndExtractButtonsRunTheJobsOnTheChosenFiles()
        {
            string dir = NewDir();
            string src = Path.Combine(dir, "src");
            Directory.CreateDirectory(src);
            File.WriteAllText(Path.Combine(src, "a.txt"), "aaa");
            string zip = Path.Combine(dir, "pack.zip");
            using (Form1 form = Ui.Open())
            {
                Form2 f2 = Ui.Field<Form2>(form, "Form2Obj");
                // The worker is read so the wait also requires the job to have finished, not only
                // its result message to have appeared.
                var worker = Ui.Field<System.ComponentModel.BackgroundWorker>(form, "backgroundWorker3");
                // compress: the files dialog, then the archive's name, then the job's result
                var texts = new List<string>();
                // Two paths are given: the first answers the dialog choosing the files to pack,
                // the second the save dialog naming the archive.
                FileDialogs(texts, () =>
                {
                    f2.button23_Click(null, EventArgs.Empty);
                    Ui.Until(() => texts.Any() && !worker.IsBusy);
                }, Path.Combine(src, "a.txt"), zip);
                // Single fails if any other message box came up. The text is passed as the
                // assertion message so it shows on failure.
                Assert.True(texts.Single().StartsWith("圧縮・解凍結果\n完了"), texts.Single());
                using (var z = System.IO.Compression.ZipFile.OpenRead(zip))
                {
                    // The entry is stored by its file name alone, without the src folder.
                    Assert.Equal(new[] { "a.txt" }, z.Entries.Select(en => en.FullName));
                }

                // extract: the archive dialog, then the folder dialog (it starts at the archive's folder)
                texts.Clear();
                // Only the archive path is given. The folder dialog that follows is answered with
                // OK through the TreeView branch.
                FileDialogs(texts, () =>
                {
                    f2.button11_Click(null, EventArgs.Empty);
                    Ui.Until(() => texts.Any() && !worker.IsBusy);
                }, zip);
                Assert.True(texts.Single().StartsWith("圧縮・解凍結果\n完了"), texts.Single());
                string root = Ui.ExtractRoot(form, dir, zip);
                Assert.Equal("aaa", File.ReadAllText(Path.Combine(root, "a.txt")));
            }
        }

        /// <summary>
        /// Resolved against the AppDomain base directory, where the tests expect the program's conf
        /// to be.
        /// </summary>
        string ConfPath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DirectoryFileSearch.conf");

        [Fact]
        public void CheckBoxesRadioButtonsTextsAndListsOfTheWindowAreSavedAsTheyChange()
        {
            using (Form1 form = Ui.Open())
            {
                Form2 f2 = Ui.Field<Form2>(form, "Form2Obj");
                // textBox18 is the archive password field. Every conf line is scanned for this
                // value below.
                f2.textBox18.Text = "pw123";
                f2.checkBox9.Checked = true;
                f2.checkBox28.Checked = false;
                f2.radioButton6.Checked = true;
                f2.radioButton13.Checked = true;
                f2.textBox12.Text = "[";
                f2.textBox5.Text = "editor.exe";
                f2.comboBox3.SelectedIndex = 8;
                f2.textBox6.Text = "node_modules";
                // button7 moves textBox6's text into listBox3, as the new window's check shows.
                Ui.Click(f2, "button7_Click");
                // Selecting .js and clicking button21 removes it: the expected list is the default
                // extensions without .js.
                f2.listBox1.SelectedItem = ".js";
                Ui.Click(f2, "button21_Click");

                // checkBox1-9 take ConfString's flag keys, the rest a key named after the control
                Assert.Contains(ConfString.CHECK9_TRUE, File.ReadAllLines(ConfPath));
                // the archive password is not kept
                Assert.DoesNotContain(File.ReadAllLines(ConfPath), l => l.Contains("pw123"));
                using (var f = new Form2(form))
                {
                    Assert.True(f.checkBox9.Checked);
                    Assert.False(f.checkBox28.Checked);
                    Assert.True(f.radioButton6.Checked);
                    // radioButton5 reads false, so choosing radioButton6 also saved its partner as
                    // unchecked.
                    Assert.False(f.radioButton5.Checked);
                    Assert.True(f.radioButton13.Checked);
                    Assert.Equal("[", f.textBox12.Text);
                    Assert.Equal("editor.exe", f.textBox5.Text);
                    Assert.Equal(8, f.comboBox3.SelectedIndex);
                    Assert.Equal(new[] { "node_modules" }, f.listBox3.Items.Cast<object>());
                    Assert.Equal(new[] { ".txt", ".c", ".h", ".cs", ".cpp", ".java" }, f.listBox1.Items.Cast<object>());
                }
            }
        }

        [Fact]
        public void CompressSettingsChangedInTheWindowAreSavedAndShownOnTheMainWindow()
        {
            using (Form1 form = Ui.Open())
            {
                Form2 f2 = Ui.Field<Form2>(form, "Form2Obj");
                try
                {
                    // The .cab check box in panel1 is ticked before .cab is chosen in comboBox7.
                    Ui.All(f2.panel1).OfType<CheckBox>().Single(c => c.Text == ".cab").Checked = true;
                    f2.comboBox7.SelectedItem = ".cab";
                    Assert.Equal(".cab", form.comboBox1.SelectedItem);
                    // the chosen format is saved by this change alone
                    Assert.Contains(File.ReadAllLines(ConfPath), l => l.StartsWith(ConfString.COMPRESS_SETTING) && l.Split('\t')[3] == ".cab" && l.Split('\t')[7] == "True");

                    // Each change on the settings window shows at once on the main window:
                    // radioButton18 maps to radioButton5, and checkBox18 and 19 map to checkBox11
                    // and 10.
                    f2.radioButton18.Checked = true;
                    Assert.True(form.radioButton5.Checked);
                    Assert.False(form.radioButton4.Checked);
                    f2.checkBox18.Checked = true;
                    f2.checkBox19.Checked = true;
                    Assert.True(form.checkBox11.Checked);
                    Assert.True(form.checkBox10.Checked);
                }
                finally
                {
                    // the password use is shared by every window of the process
                    f2.checkBox18.Checked = false;
                    f2.checkBox19.Checked = false;
                }
            }
        }

        [Fact]
        public void DllPanelAddsChoosesAndDeletesAnEntry()
        {
            string dir = NewDir();
            string dll = Path.Combine(dir, "foo32.dll");
            File.WriteAllText(dll, string.Empty);
            using (Form1 form = Ui.Open())
            {
                Form2 f2 = Ui.Field<Form2>(form, "Form2Obj");
                // comp_data is a private static field of common_compress, read by reflection so
                // its text boxes can be filled as a user would before clicking panel2's buttons.
                object comp_data = typeof(common_compress).GetField("comp_data", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
                Func<string, TextBox> box = name => Ui.Field<TextBox>(comp_data, name);
                // Buttons are found by their caption, and OnClick is called on them by name in
                // place of a mouse click.
                Action<string> click = text => Ui.Call(Ui.All(f2.panel2).OfType<Button>().Single(b => b.Text == text), "OnClick", EventArgs.Empty);
                Func<string[]> exts = () => Ui.All(f2.panel1).OfType<CheckBox>().Select(c => c.Text).ToArray();

                // 参照 puts the chosen DLL into the DLL name and path
                var texts = new List<string>();
                FileDialogs(texts, () => click("参照"), dll);
                Assert.Equal("foo32.dll", box("textBox_dll").Text);
                Assert.Equal(dll, box("textBox_dll_path").Text);

                box("textBox_func").Text = "Foo";
                box("textBox_ext").Text = ".foo";
                texts = Ui.Dialogs(() => click("追加・更新"));
                Assert.Contains("DLL「foo32.dll」情報に拡張子「.foo」情報を追加しました。", texts.Last());
                // The new extension is added after the three built-in ones.
                Assert.Equal(new[] { ".zip", ".cab", ".rar", ".foo" }, exts());
                // The conf line holds the key, DLL name, function, path and extension, tab
                // separated and in this order.
                Assert.Contains(File.ReadAllLines(ConfPath), l => l.StartsWith(ConfString.COMPRESS_SETTING + "foo32.dll\tFoo\t" + dll + "\t.foo\t"));

                // a refused entry shows why
                box("textBox_ext").Text = "a.b";
                texts = Ui.Dialogs(() => click("追加・更新"));
                // An extension with a dot inside is refused with a single message that names it.
                Assert.Equal(new[] { "DLL・拡張子情報追加エラー\n拡張子の「.」の位置が不適切です。\n拡張子：a.b" }, texts);

                box("textBox_ext").Text = ".foo";
                // Deleting matches the DLL name and extension and shows no message. The extension
                // and its conf line both go.
                Assert.Empty(Ui.Dialogs(() => click("削除")));
                Assert.Equal(new[] { ".zip", ".cab", ".rar" }, exts());
                Assert.DoesNotContain(File.ReadAllLines(ConfPath), l => l.Contains("foo32.dll"));

                // the built-in entries stay
                box("textBox_dll").Text = "固定機能：Zip";
                box("textBox_ext").Text = ".zip";
                // A built-in entry refuses deletion with one message, and the list is unchanged.
                Assert.Single(Ui.Dialogs(() => click("削除")));
                Assert.Equal(new[] { ".zip", ".cab", ".rar" }, exts());
            }
        }

        [Fact]
        public void CommandLineExtractsEachTargetGivenAsAFullArchivePath()
        {
            string dir = NewDir();
            // The archive has three entries, and only two are named as targets; x2.txt is left out
            // to show that only the targets are extracted.
            string zip = Ui.MakeZip(Path.Combine(dir, "a.zip"), ("x1.txt", "one"), ("sub/y.txt", "why"), ("x2.txt", "two"));
            Form1 f = null;
            try
            {
                var texts = new List<string>();
                Ui.Dialogs(() =>
                {
                    // Each target is the archive path joined with an entry path, as if the archive
                    // were a folder; the nested target keeps its sub folder.
                    f = Ui.Start(new[] { "-xs", Path.Combine(zip, "x1.txt"), Path.Combine(zip, "sub", "y.txt") });
                    f.Show();
                    Ui.WaitJob(f, () => texts.Any(t => t.StartsWith("圧縮・解凍結果")));
                }, t => { texts.Add(t); return DialogResult.OK; });
                Assert.Contains("【成功】", texts.Last());
                string root = Ui.ExtractRoot(f, dir, zip);
                Assert.Equal("one", File.ReadAllText(Path.Combine(root, "x1.txt")));
                Assert.Equal("why", File.ReadAllText(Path.Combine(root, "sub", "y.txt")));
                Assert.False(File.Exists(Path.Combine(root, "x2.txt")));
            }
            finally
            {
                // The close runs under the same dialog handling, so a message raised while closing
                // cannot block the test. The null and IsDisposed checks cover a start that failed.
                Ui.Dialogs(() => { if (f != null && !f.IsDisposed) { f.Close(); f.Dispose(); } });
            }
        }
    }
}
