/*
 * Drives the main window Form1 end to end, the way a user would. Each test runs inside WithForm,
 * which supplies a scratch folder and a freshly opened form with the default settings. Search
 * fills the query and folder boxes and presses the search button. It then waits for the search
 * worker and reads back listView1. In the rows it returns, the first column is a kind code such as
 * E-F, D-D, E-S or INFO, and the fifth column is a note. Settings gives tests the Form2 whose
 * check boxes, lists and text boxes they change before searching. Tests of the fast search build
 * the folder-info file with button3_Click on backgroundWorker1 first and then search against it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using SelbeZa;
using Xunit;

namespace DirectoryFileSearch.Tests
{
    /// <summary>
    /// Searching from the main window as the program starts it (jobs A1-A8, A10), the search-box
    /// tools (B2/B3) and the result-list menus acting on the hits (group C).
    /// </summary>
    public class SearchTests
    {
        /// <summary>
        /// Returns the Form2 that Ui.Field finds on the main window under the name Form2Obj; tests
        /// switch search options through its controls, add_dir and add_file before calling Search.
        /// </summary>
        static Form2 Settings(Form1 form) { return Ui.Field<Form2>(form, "Form2Obj"); }

        /// <summary>
        /// Makes any missing parent folders first, so a test can name a file several levels deep in
        /// one call; the default text gives each file one character of content.
        /// </summary>
        static void Touch(string path, string text = "x")
        {
            // Directory.CreateDirectory does nothing for a folder that already exists, so repeated
            // Touch calls into the same folder are fine.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        /// <summary>
        /// Starts the main window and gives it a scratch folder. The settings and folder-info files of
        /// the program folder are set aside before and put back after, so every test starts from the
        /// defaults.
        /// </summary>
        static void WithForm(Action<Form1, string> test)
        {
            // The folder is made outside the KeepConf scope and deleted in the inner finally, so
            // it is removed even when the test throws, before the kept configuration is put back.
            string dir = Ui.NewDir();
            using (Ui.KeepConf(fresh: true))
            {
                try
                {
                    // The using disposes the window before the finally deletes the scratch folder,
                    // so the form is gone before its folder is removed.
                    using (var form = Ui.Open())
                    {
                        test(form, dir);
                    }
                }
                finally { Directory.Delete(dir, true); }
            }
        }

        /// <summary>Runs a search for the query (also over the textBox2 folder when given) until it ends; returns the rows as kind, path, size, date, note.</summary>
        static List<string[]> Search(Form1 form, string query, string folder, List<string> dialogs = null)
        {
            // When folder is null the folder box and checkBox9 keep whatever they held, so a test
            // that wants only configured folders clears textBox2 itself, as the fast-search tests
            // do.
            form.textBox1.Text = query;
            if (folder != null)
            {
                form.textBox2.Text = folder;
                // checkBox9 is ticked together with the folder and never unticked here, so it
                // stays on for later searches in the same test.
                form.checkBox9.Checked = true;
            }
            // The search is started by calling button1_Click directly, and the wait inside
            // Ui.Dialogs keeps any box raised during the run from blocking the test; the texts of
            // those boxes come back as the result.
            var texts = Ui.Dialogs(() =>
            {
                form.button1_Click(null, EventArgs.Empty);
                // Waiting on both the idle worker and the re-enabled button means the list is read
                // only after the whole run has ended.
                Ui.Until(() => !Ui.Field<System.ComponentModel.BackgroundWorker>(form, "backgroundWorker2").IsBusy && Ui.Field<Button>(form, "button1").Enabled);
            });
            // Box texts reach the caller only when a list is passed; a test that must prove no
            // error box appeared passes one and checks that it is empty.
            if (dialogs != null) dialogs.AddRange(texts);
            // Each row becomes its sub-item texts in column order; tests index r[0] for the kind,
            // r[1] for the path or matched line, r[2] for the size and r[4] for the note.
            return form.listView1.Items.Cast<ListViewItem>().Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray()).ToList();
        }

        static string Status(Form1 form) { return Ui.Field<Label>(form, "label4").Text; }

        /// <summary>
        /// The same three files sit in a registered folder and in a typed folder, with folder names
        /// searched as well, so that the D and E row prefixes can be told apart.
        /// </summary>
        [Fact]
        public void FileAndFolderNamesHitInATypedFolderAndInAConfiguredFolder()
        {
            WithForm((form, dir) =>
            {
                string conf = Path.Combine(dir, "conf"), typed = Path.Combine(dir, "typed");
                foreach (string d in new[] { conf, typed })
                {
                    Touch(Path.Combine(d, "alpha_dir", "inner.txt"));
                    Touch(Path.Combine(d, "sub", "alpha.txt"));
                    Touch(Path.Combine(d, "beta.txt"));
                }
                string msg = string.Empty;
                // add_dir puts conf in the settings' folder list; on failure msg carries the
                // reason, and it becomes the assert message.
                Assert.True(Settings(form).add_dir(conf, ref msg), msg);
                form.checkBox6.Checked = true;     // folder names as well as file names

                // Each folder gives three hits: alpha_dir itself, inner.txt below it and
                // sub/alpha.txt; beta.txt does not match. Two folders therefore make 6 rows.
                var rows = Search(form, "alpha", typed);
                // the path below the folder is searched, so a file in a hit folder hits as well
                Assert.Equal(6, rows.Count);
                Assert.Contains(rows, r => r[0] == "D-F" && r[1].EndsWith("alpha_dir" + Path.DirectorySeparatorChar + "inner.txt"));
                Assert.Contains(rows, r => r[0] == "D-D" && r[1].StartsWith(conf) && r[1].EndsWith("alpha_dir"));
                // r[2] is the size column, so a non-empty value shows that file rows carry a size.
                Assert.Contains(rows, r => r[0] == "D-F" && r[1].StartsWith(conf) && r[1].EndsWith("alpha.txt") && r[2] != "");
                Assert.Contains(rows, r => r[0] == "E-D" && r[1].StartsWith(typed) && r[1].EndsWith("alpha_dir"));
                Assert.Contains(rows, r => r[0] == "E-F" && r[1].StartsWith(typed) && r[1].EndsWith("alpha.txt"));
                Assert.Equal("検索終了　総ヒット数：6", Status(form));
            });
        }

        [Fact]
        public void LinesOfSpecifiedFilesAreSearchedWithLineAndColumn()
        {
            WithForm((form, dir) =>
            {
                Touch(Path.Combine(dir, "notes.log"), "first line\nxneedle here\n");
                Touch(Path.Combine(dir, "other.txt"), "a needle too\n");
                var set = Settings(form);
                // checkBox1 together with the *.log row, paired with the first listed encoding
                // name, has .log files searched line by line; other.txt holds needle too but
                // matches no listed pattern, so a single row is expected.
                set.checkBox1.Checked = true;
                set.listView2.Items.Add(new ListViewItem(new[] { "*.log", common_encode.encode_str_list[0] }));

                var rows = Search(form, "needle", dir);
                var row = Assert.Single(rows);
                Assert.Equal("E-S", row[0]);
                Assert.Equal("xneedle here", row[1]);
                Assert.Contains("notes.log", row[4]);
                Assert.Contains("<行番号：2>", row[4]);
                // In xneedle, needle starts after one character and the column mark is 1, so
                // columns count from zero, while the line mark 2 counts lines from one.
                Assert.Contains("<桁位置：1>", row[4]);
            });
        }

        [Fact]
        public void ZipMembersAreSearchedOnlyWithTheArchiveSettingOn()
        {
            WithForm((form, dir) =>
            {
                string src = Path.Combine(dir, "src");
                Touch(Path.Combine(src, "needle_member.txt"));
                Touch(Path.Combine(src, "inner.log"), "zero\na needle line\n");
                string zip = Path.Combine(dir, "data", "pack.zip");
                Directory.CreateDirectory(Path.GetDirectoryName(zip));
                // CreateFromDirectory puts needle_member.txt and inner.log at the archive root,
                // inside a folder that holds nothing else for the search to find.
                ZipFile.CreateFromDirectory(src, zip);
                var set = Settings(form);
                set.checkBox1.Checked = true;
                set.listView2.Items.Add(new ListViewItem(new[] { "*.log", common_encode.encode_str_list[0] }));
                string data = Path.GetDirectoryName(zip);

                // With the archive options off the zip is not looked into, so nothing hits, even
                // though one member's name and one member's line contain needle.
                Assert.Empty(Search(form, "needle", data));

                set.checkBox10.Checked = true;     // member names
                set.checkBox26.Checked = true;     // specified members' contents
                var rows = Search(form, "needle", data);
                // Rows for archive contents put an A between the place letter and the kind letter,
                // and the note names the archive the member came from.
                Assert.Contains(rows, r => r[0] == "E-A-F" && r[1].EndsWith("needle_member.txt") && r[4].Contains("pack.zip"));
                Assert.Contains(rows, r => r[0] == "E-A-S" && r[1] == "a needle line" && r[4].Contains("pack.zip") && r[4].Contains("<行番号：2>"));
            });
        }

        [Fact]
        public void AndOrAndExclusionTermsDecideTheHits()
        {
            WithForm((form, dir) =>
            {
                foreach (string n in new[] { "red_apple.txt", "red_berry.txt", "green_apple.txt", "red_apple_old.txt", "red_cherry.txt" })
                    Touch(Path.Combine(dir, n));
                form.checkBox4.Checked = true;     // AND/OR search

                // Read as red AND (apple OR berry) AND NOT old: red_apple and red_berry hit,
                // green_apple lacks red, red_cherry matches neither apple nor berry, and
                // red_apple_old is excluded.
                var rows = Search(form, "red (apple berry) -old", dir);
                Assert.Equal(new[] { "red_apple.txt", "red_berry.txt" }, rows.Select(r => Path.GetFileName(r[1])).OrderBy(s => s).ToArray());

                form.checkBox4.Checked = false;    // the whole text is one term
                // With the option off the literal text red -old is searched for, and no file name
                // contains it.
                Assert.Empty(Search(form, "red -old", dir));
            });
        }

        [Fact]
        public void FastSearchReadsTheFolderInfoFileBuiltBeforehand()
        {
            WithForm((form, dir) =>
            {
                Touch(Path.Combine(dir, "sub", "alpha.txt"));
                string msg = string.Empty;
                Assert.True(Settings(form).add_dir(dir, ref msg), msg);
                // The info file lives in the program folder and not in dir, so the test checks
                // that fixed path.
                string info = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DirectoryFileSearch.info");

                // Ticking 高速検索 without an info file offers to build it.
                var asked = Ui.Dialogs(() => form.checkBox5.Checked = true, t => DialogResult.No);
                // Answering No to the offer leaves the file unbuilt, which the next assert
                // confirms.
                Assert.Contains(asked, t => t.Contains("ディレクトリ情報ファイルが生成されておりません。"));
                Assert.False(File.Exists(info));

                var built = Ui.Dialogs(() =>
                {
                    // The wait needs both an idle backgroundWorker1 and an existing file before
                    // the test goes on to touch a new file.
                    Ui.Click(form, "button3_Click");
                    Ui.Until(() => !Ui.Field<System.ComponentModel.BackgroundWorker>(form, "backgroundWorker1").IsBusy && File.Exists(info));
                });
                Assert.Empty(built);

                // A file made after the info file is not found: the search reads the info file.
                Touch(Path.Combine(dir, "sub", "alpha_late.txt"));
                form.textBox2.Text = string.Empty;
                // With textBox2 cleared and null passed, only the registered folder is searched,
                // and it is searched through the info file.
                var rows = Search(form, "alpha", null);
                // The single row is alpha.txt from the build; alpha_late.txt, made after the
                // build, does not appear.
                var row = Assert.Single(rows);
                Assert.EndsWith("alpha.txt", row[1]);
                Assert.StartsWith(dir, row[1]);
            });
        }

        [Fact]
        public void QueryAndTargetErrorsAreReported()
        {
            WithForm((form, dir) =>
            {
                // AND/OR is on so that the brackets in the queries below are read as OR-group
                // marks.
                form.checkBox4.Checked = true;
                Func<string, string> run = q =>
                {
                    var d = new List<string>();
                    Search(form, q, null, d);
                    return string.Join("\n", d);
                };
                // An empty query stops before any search, with a box asking for a search string.
                Assert.Contains("検索文字列を入力してください。", run(""));
                // a close mark that does not end a term leaves the OR group open
                Assert.Contains("OR条件・囲み文字の開始と終了が対応しているかご確認ください。", run("(a b)c"));
                // an open mark with no close mark after it is plain text: the query passes and
                // the run stops for want of a target
                Assert.Contains("検索対象として有効なパスがありません。", run("(a b"));

                // Here the only target is a folder that does not exist, and no folder is
                // registered.
                string missing = Path.Combine(dir, "missing");
                var dialogs = new List<string>();
                var rows = Search(form, "a", missing, dialogs);
                Assert.Empty(dialogs);
                var row = Assert.Single(rows);
                Assert.Equal("INFO", row[0]);
                Assert.Equal("", row[1]);
                // The skip is reported as a single INFO row with an empty path and the notice in
                // the note column, and no box is raised.
                Assert.Equal("ディレクトリ指定検索対象「" + missing + "」がありません。スキップします。", row[4]);
            });
        }

        [Fact]
        public void HitMenusCopyPathsNamesAndNotesToTheClipboard()
        {
            WithForm((form, dir) =>
            {
                Touch(Path.Combine(dir, "sub", "alpha.txt"));
                Touch(Path.Combine(dir, "alpha.log"), "one alpha line\n");
                var set = Settings(form);
                set.checkBox1.Checked = true;
                set.listView2.Items.Add(new ListViewItem(new[] { "*.log", common_encode.encode_str_list[0] }));
                var rows = Search(form, "alpha", dir);
                // Rows are looked up by kind and name rather than by position, because the test
                // does not fix the order of the file hit and the line hit.
                int file = rows.FindIndex(r => r[0] == "E-F" && r[1].EndsWith("alpha.txt"));
                int line = rows.FindIndex(r => r[0] == "E-S");
                Assert.True(file >= 0 && line >= 0);

                // With only the file row selected, the name menu copies the last path part and the
                // folder menu copies the name of its parent.
                form.listView1.Items[file].Selected = true;
                Ui.Click(form, "HitFileNameCopyToolStripMenuItem_Click");
                Assert.Equal("alpha.txt", Clipboard.GetText());
                Ui.Click(form, "HitDirNameCopyToolStripMenuItem_Click");
                Assert.Equal("sub", Clipboard.GetText());

                // Selecting the line row adds it to the selection, so HitCopy copies the second
                // column of both rows joined by a newline in list order, which Math.Min and
                // Math.Max reproduce.
                form.listView1.Items[line].Selected = true;
                Ui.Click(form, "HitCopyMenuItem_Click");
                Assert.Equal(rows[Math.Min(file, line)][1] + Environment.NewLine + rows[Math.Max(file, line)][1], Clipboard.GetText());
                // Once the file row is deselected, only the line row stays selected, and the note
                // menu copies its fifth column.
                form.listView1.Items[file].Selected = false;
                Ui.Click(form, "BikouStrCopyMenuItem_Click");
                Assert.Equal(rows[line][4], Clipboard.GetText());
            });
        }

        [Fact]
        public void ResultListIsExportedToAFileWithTheQueryFirst()
        {
            WithForm((form, dir) =>
            {
                // Before any search the export menu shows a box saying there is nothing to output,
                // and no dialog for choosing a file.
                var empty = Ui.Dialogs(() => Ui.Click(form, "OutPutToolStripMenuItem_Click"));
                Assert.Contains(empty, t => t.Contains("出力できる結果がありません。"));

                Touch(Path.Combine(dir, "alpha.txt"));
                var rows = Search(form, "alpha", dir);
                string output = Path.Combine(dir, "out.txt");
                // SaveAs answers the box that opens by typing the output path into it.
                var texts = Ui.Dialogs(() => Ui.Click(form, "OutPutToolStripMenuItem_Click"), t => SaveAs(t, output));
                Assert.Contains(texts, t => t.StartsWith("保存先のファイルを選択してください"));
                // The output holds the query in square brackets, then each row's columns joined by
                // commas, so a single hit gives two lines.
                Assert.Equal(new[] { "[alpha]", string.Join(",", rows[0]) }, File.ReadAllLines(output));
            });
        }

        /// <summary>Answers the save dialog by typing the path into its file name box and pressing its save button.</summary>
        static DialogResult SaveAs(string text, string path)
        {
            // The target is the visible modal form; First throws if none is open, so SaveAs works
            // only while the save dialog is showing.
            Form dialog = Application.OpenForms.Cast<Form>().First(f => f.Modal && f.Visible);
            var all = Ui.All(dialog).ToList();
            // The file-name box is found by the default name 新しいファイル.txt that the dialog proposes;
            // if that default changes, this lookup fails.
            all.OfType<ComboBox>().First(c => c.Text == "新しいファイル.txt").Text = path;
            all.OfType<Button>().First(b => b.Text == "Save").PerformClick();
            return DialogResult.OK;
        }

        [Fact]
        public void DeletingAHitRemovesTheFileAndMarksItsRow()
        {
            WithForm((form, dir) =>
            {
                string target = Path.Combine(dir, "alpha.txt");
                Touch(target);
                Touch(Path.Combine(dir, "alpha_keep.txt"));
                var rows = Search(form, "alpha", dir);
                int i = rows.FindIndex(r => r[1].EndsWith("alpha.txt"));
                form.listView1.Items[i].Selected = true;
                var texts = Ui.Dialogs(() => Ui.Click(form, "HitDeleteMenuItem_Click"));
                Assert.Empty(texts);
                Assert.False(File.Exists(target));
                Assert.True(File.Exists(Path.Combine(dir, "alpha_keep.txt")));
                // The deleted file's row stays in the list and is marked red instead of being
                // removed.
                Assert.Equal(System.Drawing.Color.Red, form.listView1.Items[i].BackColor);
                // With two rows, 1 - i picks the other one; for example i = 0 gives row 1, the
                // kept file's row.
                Assert.NotEqual(System.Drawing.Color.Red, form.listView1.Items[1 - i].BackColor);
            });
        }

        [Fact]
        public void SpecifiedKindMenuSwitchesToSourceFilesAndOpensItsSettingsPage()
        {
            WithForm((form, dir) =>
            {
                Touch(Path.Combine(dir, "prog.cs"), "int x;\nint needle = 1;\n");
                Touch(Path.Combine(dir, "notes.txt"), "needle\n");
                var set = Settings(form);

                // The handler is called with sourceFileToolStripMenuItem as its sender, as a click
                // on that item would do, and the asserts below show that it turns on checkBox1 and
                // radioButton51 in the settings.
                Ui.Call(form, "specific_search_select_Click", Ui.Field<ToolStripMenuItem>(form, "sourceFileToolStripMenuItem"), EventArgs.Empty);
                Assert.True(set.checkBox1.Checked);
                Assert.True(set.radioButton51.Checked);
                var row = Assert.Single(Search(form, "needle", dir));
                Assert.Equal("E-S", row[0]);
                Assert.Equal("int needle = 1;", row[1]);
                Assert.Contains("prog.cs<行番号：2>", row[4]);

                // This menu opens the settings window on its first tab; the test hides it again
                // afterwards.
                Ui.Click(form, "speciticFileToolStripMenuItem_Click");
                Assert.True(set.Visible);
                Assert.Equal(0, set.tabControl1.SelectedIndex);
                set.Hide();
            });
        }

        [Fact]
        public void FolderInfoFileLeavesOutHiddenEntriesAndAStoppedBuildKeepsTheOldFile()
        {
            WithForm((form, dir) =>
            {
                Touch(Path.Combine(dir, "alpha.txt"));
                Touch(Path.Combine(dir, ".alpha_hidden.txt"));     // hidden under Mono
                for (int i = 0; i < 3000; i++) Directory.CreateDirectory(Path.Combine(dir, "d" + i));     // a walk long enough to stop in
                var set = Settings(form);
                string msg = string.Empty;
                Assert.True(set.add_dir(dir, ref msg), msg);
                set.checkBox2.Checked = true;      // 隠しファイル・フォルダを除外する
                string info = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DirectoryFileSearch.info");
                var worker = Ui.Field<System.ComponentModel.BackgroundWorker>(form, "backgroundWorker1");
                Action build = () => Assert.Empty(Ui.Dialogs(() =>
                {
                    Ui.Click(form, "button3_Click");
                    Ui.Until(() => !worker.IsBusy);
                }));

                // The first build runs to its end, and its file lists alpha.txt and leaves out the
                // dot file.
                build();
                string built = File.ReadAllText(info);
                Assert.Contains("alpha.txt", built);
                Assert.DoesNotContain(".alpha_hidden.txt", built);

                // キャンセル pressed while the only (so the last) folder is walked
                var progress = Ui.Field<Form_Progress>(form, "FormProcressObj");
                // The handler is added after the first build, so only the second build is
                // cancelled; it presses the progress window's button when a negative progress
                // value arrives.
                worker.ProgressChanged += (s, e) => { if (e.ProgressPercentage < 0) progress.button1.PerformClick(); };
                build();
                Assert.Equal("情報再生成はキャンセルされました。", progress.label1.Text);
                // After the cancel, the info file matches the first build exactly, and no copy is
                // left in Form1.temporary_dir.
                Assert.Equal(built, File.ReadAllText(info));
                Assert.False(File.Exists(Path.Combine(Form1.temporary_dir, "DirectoryFileSearch.info")));
            });
        }

        [Fact]
        public void SearchStartedInCompressModeIsCancelledByTheCancelButton()
        {
            WithForm((form, dir) =>
            {
                // 2000 files spread over 20 folders by i % 20 (f0 into d0, f19 into d19, f20 back
                // into d0) make a search long enough for the cancel to arrive while it is still
                // running.
                for (int i = 0; i < 2000; i++) Touch(Path.Combine(dir, "d" + i % 20, "f" + i + ".txt"));
                // Ui.Dialogs absorbs any box raised while compress mode starts; the next assert
                // confirms that the mode flag is set.
                Ui.Dialogs(() => form.compress_mode_start(dir));
                Assert.True(Ui.Field<bool>(form, "compress_mode"));
                var button5 = Ui.Field<Button>(form, "button5");
                form.textBox1.Text = "needle";
                form.textBox2.Text = dir;
                form.checkBox9.Checked = true;
                bool enabled = false;
                Ui.Dialogs(() =>
                {
                    form.button1_Click(null, EventArgs.Empty);
                    // button5 is read right after the start, while the search is running, and is
                    // then pressed to cancel it.
                    enabled = button5.Enabled;
                    button5.PerformClick();
                    Ui.Until(() => !Ui.Field<System.ComponentModel.BackgroundWorker>(form, "backgroundWorker2").IsBusy && Ui.Field<Button>(form, "button1").Enabled);
                });
                Assert.True(enabled);
                Assert.Equal("検索がキャンセルされました。", Status(form));
            });
        }

        [Fact]
        public void AddingAnEmptyOrInvalidFolderBoxIsRefusedAsMissing()
        {
            WithForm((form, dir) =>
            {
                foreach (string text in new[] { "", "   " })
                {
                    form.textBox2.Text = text;
                    var texts = Ui.Dialogs(() => Ui.Click(form, "button7_Click"));
                    // Both the empty box and the all-space box give exactly one error box, which
                    // quotes the text as typed with its spaces kept.
                    Assert.Equal(new[] { "ディレクトリ指定追加エラー\nディレクトリ「" + text + "」が存在しません。\n" }, texts);
                }
                // Neither attempt adds anything to the settings' folder list.
                Assert.Empty(Settings(form).checkedListBox1.Items);
            });
        }

        [Fact]
        public void SearchBoxMenuNormalisesTheQueryAndRestoresIt()
        {
            WithForm((form, dir) =>
            {
                form.checkBox4.Checked = true;
                form.textBox1.Text = "-old (x  y) red  red";
                Ui.Click(form, "searchStrChangeMenuItem_Click");
                // The change drops the repeated red and the doubled spaces and moves the exclusion
                // to the end: -old (x  y) red  red becomes red (x y) -old.
                Assert.Equal("red (x y) -old", form.textBox1.Text);
                Ui.Click(form, "searchStrBackMenuItem_Click");
                // Back restores the text exactly as it was before the change, doubled spaces
                // included.
                Assert.Equal("-old (x  y) red  red", form.textBox1.Text);
            });
        }

        [Fact]
        public void RightClickOnTheSearchBoxOpensTheProgramsMenu()
        {
            WithForm((form, dir) =>
            {
                var menu = Ui.Field<ContextMenuStrip>(form, "contextMenuStrip3");
                var box = form.textBox1;
                // the message a right click sends, at the middle of the box
                var pt = box.PointToScreen(new System.Drawing.Point(box.Width / 2, box.Height / 2));
                // The screen point is packed with Y in the high 16 bits and X in the low 16 bits;
                // for example (300, 200) gives 200 * 65536 + 300 = 13107500.
                var m = Message.Create(box.Handle, 0x007B, box.Handle, (IntPtr)((pt.Y << 16) | (pt.X & 0xFFFF)));
                // Mono's own TextBox menu (its field menu) runs a loop of its own until it is hidden: another
                // thread hides it, so that the test fails rather than waits
                const System.Reflection.BindingFlags inner = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                // Mono's private TextBox field named menu is read by reflection, and the
                // null-conditional lets the lookup come back empty without throwing.
                var own = typeof(TextBox).GetField("menu", inner)?.GetValue(box) as Menu;
                // After two seconds the helper thread hides that menu's window, which ends its
                // loop so the WndProc call below returns.
                new System.Threading.Thread(() =>
                {
                    System.Threading.Thread.Sleep(2000);
                    (typeof(Menu).GetField("Wnd", inner).GetValue(own) as Control)?.Hide();
                }) { IsBackground = true }.Start();
                Ui.Call(box, "WndProc", m);
                // The program's contextMenuStrip3, not the built-in one, must be showing, with the
                // search box as its source.
                Assert.True(menu.Visible);
                Assert.Same(box, menu.SourceControl);
                menu.Close();
            });
        }

        [Fact]
        public void RestartFromTheHistoryWhileSearchingIsRefusedAndTheRunningSearchEndsWhole()
        {
            WithForm((form, dir) =>
            {
                for (int i = 0; i < 20; i++) Touch(Path.Combine(dir, "alpha" + i + ".txt"));
                // The first search completes and leaves one entry in the Form3 history.
                Search(form, "alpha", dir);
                var texts = Ui.Dialogs(() =>
                {
                    form.button1_Click(null, EventArgs.Empty);
                    // the first search is in the history now; 再検索 it while the second runs
                    form.Form3Obj.listBox1.SelectedIndex = 0;
                    Ui.Click(form.Form3Obj, "searchToolStripMenuItem_Click");
                    Ui.Until(() => !Ui.Field<System.ComponentModel.BackgroundWorker>(form, "backgroundWorker2").IsBusy && Ui.Field<Button>(form, "button1").Enabled);
                });
                // The only box is the refusal of the restart; the history still holds one entry,
                // and the running search finishes with all 20 rows and the matching status.
                Assert.Equal(new[] { "検索エラー\nすでに検索を実行中のため、実施できません。" }, texts);
                Assert.Single(form.Form3Obj.listBox1.Items);
                Assert.Equal(20, form.listView1.Items.Count);
                Assert.Equal("検索終了　総ヒット数：20", Status(form));
            });
        }

        [Fact]
        public void FastSearchWithoutAnInfoFileBuildsItAndKeepsListedAndSpecifiedFiles()
        {
            WithForm((form, dir) =>
            {
                string conf = Path.Combine(dir, "conf");
                Touch(Path.Combine(conf, "alpha.txt"));
                Touch(Path.Combine(conf, "notes.log"), "an alpha line\n");
                string listed = Path.Combine(dir, "listed.txt");
                Touch(listed, "listed alpha\n");
                var set = Settings(form);
                string msg = string.Empty;
                Assert.True(set.add_dir(conf, ref msg), msg);
                // add_file adds listed.txt as a single file target, next to the registered folder.
                Assert.True(set.add_file(listed, null, ref msg), msg);
                set.checkBox1.Checked = true;
                set.listView2.Items.Add(new ListViewItem(new[] { "*.log", common_encode.encode_str_list[0] }));
                // Answering No to the offer leaves fast search ticked with no info file present.
                Ui.Dialogs(() => form.checkBox5.Checked = true, t => DialogResult.No);
                form.textBox2.Text = string.Empty;

                // the first search builds the info file, the second reads it: both give the same rows
                for (int run = 0; run < 2; run++)
                {
                    var rows = Search(form, "alpha", null);
                    Assert.Contains(rows, r => r[1] == "listed alpha");
                    Assert.Contains(rows, r => r[1] == "an alpha line");
                    Assert.Contains(rows, r => r[1].EndsWith("alpha.txt"));
                    // The status count must equal the number of rows on each of the two runs.
                    Assert.Equal("検索終了　総ヒット数：" + rows.Count, Status(form));
                }
            });
        }

        [Fact]
        public void FastSearchUnderAHitFolderKeepsEntriesOfAnArchiveWhoseNameOnlyStartsLikeIt()
        {
            WithForm((form, dir) =>
            {
                // a folder and an archive named like it, in four folders: in those whose listing
                // gives the folder first, its hit is the last one before the archive's lines
                string[] names = { "hita", "hitb", "hitc", "hitd" };
                foreach (string n in names)
                {
                    // n.Substring(3) is the letter after hit, so hita goes to a/hita, and
                    // a/hita2.zip holds the folder entry hita_dir/ and hita_dir/in.txt.
                    Directory.CreateDirectory(Path.Combine(dir, n.Substring(3), n));
                    Ui.MakeZip(Path.Combine(dir, n.Substring(3), n + "2.zip"), (n + "_dir/", ""), (n + "_dir/in.txt", "x"));
                }
                var set = Settings(form);
                set.checkBox10.Checked = true;     // archive members
                string msg = string.Empty;
                Assert.True(set.add_dir(dir, ref msg), msg);
                Ui.Dialogs(() => form.checkBox5.Checked = true, t => DialogResult.No);
                string info = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DirectoryFileSearch.info");
                Ui.Dialogs(() =>
                {
                    Ui.Click(form, "button3_Click");
                    Ui.Until(() => !Ui.Field<System.ComponentModel.BackgroundWorker>(form, "backgroundWorker1").IsBusy && File.Exists(info));
                });
                form.checkBox6.Checked = true;     // folder names only
                form.checkBox3.Checked = false;
                // From here only folder names count and radioButton2 is set, so each folder hit
                // brings its direct children into the list.
                form.radioButton2.Checked = true;  // a hit folder shows its direct children
                form.textBox2.Text = string.Empty;

                var rows = Search(form, "hit", null);
                // Each folder appears once as D-D, and each archive's folder entry appears once as
                // D-A-D under its name inside the archive, trailing slash kept; both lists are
                // sorted so that listing order does not matter.
                Assert.Equal(names, rows.Where(r => r[0] == "D-D").Select(r => Path.GetFileName(r[1])).OrderBy(x => x));
                Assert.Equal(names.Select(n => n + "_dir/"), rows.Where(r => r[0] == "D-A-D").Select(r => r[1]).OrderBy(x => x));
            });
        }

        [Fact]
        public void NoteFileOpensInTheEditorAsOneArgumentWithAnEmptyTemplate()
        {
            WithForm((form, dir) =>
            {
                string notes = Path.Combine(dir, "my notes.txt");
                Touch(notes, "an alpha line\n");
                string args = Path.Combine(dir, "args.out");
                string editor = Path.Combine(dir, "editor.sh");
                // The script writes each argument on a line of its own in args.out, so the number
                // of lines is the number of arguments.
                File.WriteAllText(editor, "#!/bin/sh\nprintf '%s\\n' \"$@\" > '" + args + "'\n");
                // chmod is waited on so that the script can be run before the menu is used.
                System.Diagnostics.Process.Start("chmod", "+x " + editor).WaitForExit();
                var set = Settings(form);
                set.checkBox1.Checked = true;
                set.listView2.Items.Add(new ListViewItem(new[] { "*.txt", common_encode.encode_str_list[0] }));
                set.radioButton44.Checked = true;  // open .txt notes with the editor
                set.textBox5.Text = editor;
                // textBox23 is emptied so that no template text is added to the editor's
                // arguments.
                set.textBox23.Text = string.Empty;
                var rows = Search(form, "alpha", dir);
                form.listView1.Items[rows.FindIndex(r => r[0] == "E-S")].Selected = true;

                Ui.Click(form, "BikoFileDispMenuItem_Click");
                // The editor runs on its own, so the test waits up to 10000 ms for args.out to
                // exist and end with a newline.
                Ui.Until(() => File.Exists(args) && File.ReadAllText(args).EndsWith("\n"), 10000);
                // one argument: the note path (it keeps the search root's double separator)
                Assert.Equal(notes, Path.GetFullPath(Assert.Single(File.ReadAllLines(args))));
            });
        }

        [Fact]
        public void TermsWithSpacesMatchTheTextTheyAreComparedWith()
        {
            WithForm((form, dir) =>
            {
                Touch(Path.Combine(dir, "notes.log"), "apple cherry\napple pie\npie apple\n");
                var set = Settings(form);
                set.checkBox1.Checked = true;
                set.listView2.Items.Add(new ListViewItem(new[] { "*.log", common_encode.encode_str_list[0] }));
                // the box shows the query rebuilt from its terms, with the spaces as typed
                set.radioButton10.Checked = true;

                // AND/OR off: the whole query is one term
                Assert.Equal(new[] { "apple cherry" }, Search(form, "apple cherry", dir).Select(r => r[1]));
                Assert.Equal("apple cherry", form.textBox1.Text);
                // AND/OR on: an enclosed phrase is one term
                form.checkBox4.Checked = true;
                Assert.Equal(new[] { "apple pie" }, Search(form, "\"apple pie\"", dir).Select(r => r[1]));
                Assert.Equal("\"apple pie\"", form.textBox1.Text);
                // open and close marks of different lengths
                set.textBox12.Text = "[";
                set.textBox13.Text = "]]";
                // With [ as the open mark and ]] as the close mark, the text between them is one
                // term, so apple pie hits and pie apple does not.
                Assert.Equal(new[] { "apple pie" }, Search(form, "[apple pie]]", dir).Select(r => r[1]));
            });
        }
    }
}
