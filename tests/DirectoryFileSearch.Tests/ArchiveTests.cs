/*
 * Drives common_compress through Form1 and its settings form Form2 the way a user reaches it, and
 * checks jobs by the dialog text they raise and by listing the archive again through
 * get_file_data. Most tests make a folder with Ui.NewDir and delete it in a finally block, and
 * those that change the compression settings run inside Ui.KeepConf. Private handlers and fields
 * are named as strings to Ui.Call and Ui.Field, and nested types are built by reflection. Each
 * dialog is answered by a callback chosen from the start of its text. Two tests use common_cash on
 * its own, with no window, and one writes the stored trial run count and puts the earlier value
 * back afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SelbeZa;
using Xunit;

namespace DirectoryFileSearch.Tests
{
    /// <summary>
    /// common_compress as the main window drives it: zip listing, add / delete / rename inside a
    /// zip, a cab created, listed and extracted, and the DLL / extension settings read back.
    /// </summary>
    public class ArchiveTests
    {
        /// <summary>Runs one job through the main window's queue and returns its dialogs, result box last.</summary>
        static string RunJob(Form1 form, Func<bool> queue, Func<string, DialogResult> answer = null)
        {
            // The joined text is searched with Contains, so a word may come from any dialog of the
            // job, not only the final result box; the separator just keeps dialogs apart when an
            // assertion prints the text.
            return string.Join("\n----\n", Ui.RunJob(form, queue, answer));
        }

        /// <summary>
        /// Lists an archive as common_compress itself reads it: ERR rows fail the test, folder rows
        /// are dropped, and file names get '/' and ordinal order, so whole arrays can be compared
        /// whatever the archiver's order or separator.
        /// </summary>
        static List<string> List(string arc)
        {
            var files = new List<common_compress.File_Data>();
            // A false return fails the test with common_compress.err_msg as its message, so the
            // reader's own error text shows in the failure.
            Assert.True(common_compress.get_file_data(arc, files, common_compress.base_retry_level), common_compress.err_msg);
            // the file members, as names with "/" (folder rows differ with the archiver)
            Assert.DoesNotContain(files, f => f.kind == common_compress.File_Data.KIND.ERR);
            return files.Where(f => f.kind == common_compress.File_Data.KIND.FILE).Select(f => f.file_name.Replace('\\', '/')).OrderBy(s => s, StringComparer.Ordinal).ToList();
        }

        [Fact]
        public void ZipIsListedAndAddDeleteRenameChangeItThroughTheMainWindowQueue()
        {
            string dir = Ui.NewDir();
            try
            {
                string src = Path.Combine(dir, "src");
                Directory.CreateDirectory(Path.Combine(src, "sub"));
                File.WriteAllText(Path.Combine(src, "a.txt"), "aaa");
                File.WriteAllText(Path.Combine(src, "sub", "b.txt"), "bbb");
                string zip = Path.Combine(dir, "pack.zip");
                ZipFile.CreateFromDirectory(src, zip);
                string add = Path.Combine(dir, "add");
                Directory.CreateDirectory(add);
                Directory.CreateDirectory(Path.Combine(add, "x"));
                File.WriteAllText(Path.Combine(add, "x", "c.txt"), "ccc");
                // This b.txt holds 'new'; the later check that sub/d.txt still reads 'bbb' shows
                // the skipped duplicate never replaced the original.
                File.WriteAllText(Path.Combine(add, "b.txt"), "new");

                using (var form = Ui.Open())
                {
                    Assert.Equal(new[] { "a.txt", "sub/b.txt" }, List(zip));

                    // added under "sub"; b.txt is there already, and "重複を除く" (No) leaves it out; x/c.txt
                    // keeps the name it has beside b.txt, also through a result-list marker "add//x"
                    string err = string.Empty;
                    // If add is '/t/add' on Linux, this is '/t/add//x/c.txt': the doubled
                    // separator ends the part that is dropped, so 'x/c.txt' lands under 'sub' as
                    // 'sub/x/c.txt'.
                    string marked = add + Path.DirectorySeparatorChar + Path.DirectorySeparatorChar + Path.Combine("x", "c.txt");
                    string box = RunJob(form, () => form.comp_add_proc(zip, "sub", new List<string> { marked, Path.Combine(add, "b.txt") }, string.Empty, ref err),
                        t => t.StartsWith("追加確認") ? DialogResult.No : DialogResult.OK);
                    // The skipped duplicate is named in one of the job's dialogs by its path
                    // inside the archive, written with the platform separator.
                    Assert.Contains("sub" + Path.DirectorySeparatorChar + "b.txt", box);
                    Assert.True(box.Contains("完了"), box);
                    Assert.Equal(new[] { "a.txt", "sub/b.txt", "sub/x/c.txt" }, List(zip));

                    box = RunJob(form, () => (bool)Ui.Call(form, "comp_del_proc", zip, string.Empty, new List<string> { "a.txt" }, err));
                    Assert.True(box.Contains("完了"), box);
                    Assert.Equal(new[] { "sub/b.txt", "sub/x/c.txt" }, List(zip));

                    // The second argument is the folder inside the zip, so 'b.txt' in 'sub'
                    // becomes 'sub/d.txt' while 'sub/x/c.txt' stays where it is.
                    box = RunJob(form, () => (bool)Ui.Call(form, "comp_rename_proc", zip, "sub", "b.txt", "d.txt", err));
                    Assert.True(box.Contains("完了"), box);
                    Assert.Equal(new[] { "sub/d.txt", "sub/x/c.txt" }, List(zip));
                }
                // Read after the window is disposed: the renamed member keeps b.txt's own bytes
                // and the added file arrived intact.
                using (var z = ZipFile.OpenRead(zip))
                {
                    Assert.Equal("bbb", new StreamReader(z.GetEntry("sub/d.txt").Open()).ReadToEnd());
                    Assert.Equal("ccc", new StreamReader(z.GetEntry("sub/x/c.txt").Open()).ReadToEnd());
                }
            }
            finally { Directory.Delete(dir, true); }
        }

        [Fact]
        public void ZipFoldersAreRenamedAndDeletedWithTheirMembersAndMissingNamesAreRefused()
        {
            string dir = Ui.NewDir();
            try
            {
                string src = Path.Combine(dir, "src");
                Directory.CreateDirectory(Path.Combine(src, "sub", "in"));
                File.WriteAllText(Path.Combine(src, "a.txt"), "aaa");
                File.WriteAllText(Path.Combine(src, "sub", "b.txt"), "bbb");
                File.WriteAllText(Path.Combine(src, "sub", "in", "c.txt"), "ccc");
                string zip = Path.Combine(dir, "pack.zip");
                ZipFile.CreateFromDirectory(src, zip);
                // S is the platform separator, used both to build tree-style paths under the zip
                // and for the trailing separator that marks a folder in a delete.
                string S = Path.DirectorySeparatorChar.ToString();

                using (var form = Ui.Open())
                {
                    string err = string.Empty;
                    // a folder renamed as the tree's label edit names it (Form1.CompressModeEvents.cs)
                    string box = RunJob(form, () => (bool)Ui.Call(form, "comp_rename_proc", zip, string.Empty,
                        common_compress.get_arc_target_name(zip, zip + S + "sub"), common_compress.get_arc_target_name(zip, zip + S + "dir"), err));
                    Assert.True(box.Contains("完了"), box);
                    // The direct member and the one a level deeper both move, so a folder rename
                    // covers everything under it.
                    Assert.Equal(new[] { "a.txt", "dir/b.txt", "dir/in/c.txt" }, List(zip));

                    // a name that is not there: the job fails and names it
                    box = RunJob(form, () => (bool)Ui.Call(form, "comp_rename_proc", zip, string.Empty, "x.txt", "y.txt", err));
                    // The later listing that still shows 'a.txt' and 'dir/b.txt' confirms this
                    // refused rename left the zip unchanged.
                    Assert.True(box.Contains("失敗") && box.Contains("x.txt"), box);

                    // a folder deleted as the delete menu asks (trailing separator); the missing
                    // one is listed, and going on deletes the rest
                    box = RunJob(form, () => (bool)Ui.Call(form, "comp_del_proc", zip, string.Empty, new List<string> { "dir" + S + "in" + S, "z.txt" }, err),
                        t => DialogResult.OK);
                    // Answering OK to every dialog lets the job go past the missing 'z.txt', which
                    // the dialogs still name.
                    Assert.True(box.Contains("z.txt") && box.Contains("完了"), box);
                    // Only 'dir/in/c.txt' went: the trailing separator removed the folder's member
                    // and left its sibling 'dir/b.txt'.
                    Assert.Equal(new[] { "a.txt", "dir/b.txt" }, List(zip));
                }
            }
            finally { Directory.Delete(dir, true); }
        }

        [Fact]
        public void ACabNamedOnlyByItsVolumeNumberIsAFirstVolumeAndExtractsIntoAFolderOfThatName()
        {
            string dir = Ui.NewDir();
            using (Ui.KeepConf())
            {
                try
                {
                    string src = Path.Combine(dir, "src");
                    Directory.CreateDirectory(src);
                    File.WriteAllText(Path.Combine(src, "a.txt"), "aaa");
                    // CAB's volume names are "[num].cab": "12.cab" has nothing before its number
                    string cab = Path.Combine(dir, "12.cab");
                    string dest = Path.Combine(dir, "out");
                    Directory.CreateDirectory(dest);

                    using (var form = Ui.Open())
                    {
                        // The settings form is taken from Form1's private field Form2Obj, and its
                        // controls are set directly as a user would.
                        Form2 f2 = Ui.Field<Form2>(form, "Form2Obj");
                        // CAB starts turned off, as the next test shows, so it is turned on before
                        // '12.cab' can be made or read.
                        Ui.All(f2.panel1).OfType<CheckBox>().Single(c => c.Text == ".cab").Checked = true;
                        // 解凍先子ディレクトリ追加: the folder is named after the volume set
                        f2.radioButton17.Checked = true;
                        string err = string.Empty;
                        string box = RunJob(form, () => form.comp_proc(cab, new List<string> { "a.txt" }, src, false, ref err));
                        Assert.True(box.Contains("完了"), box);
                        // arc_first_file_check must accept '12.cab' as a first volume even though
                        // no name comes before the number.
                        Assert.True(common_compress.arc_first_file_check(cab, true));

                        box = RunJob(form, () => form.uncomp_proc(new List<string> { cab }, string.Empty, dest, false, ref err));
                        Assert.True(box.Contains("完了"), box);
                        // The extraction folder is '12', so the file must be at dest/12/a.txt with
                        // the text it was packed with.
                        Assert.Equal("aaa", File.ReadAllText(Path.Combine(dest, "12", "a.txt")));
                    }
                }
                finally { Directory.Delete(dir, true); }
            }
        }

        [Fact]
        public void CabIsCreatedListedAndExtractedOnceTurnedOnInTheSettings()
        {
            string dir = Ui.NewDir();
            using (Ui.KeepConf())
            {
                try
                {
                    string src = Path.Combine(dir, "src");
                    Directory.CreateDirectory(Path.Combine(src, "sub"));
                    File.WriteAllText(Path.Combine(src, "a.txt"), "aaa");
                    File.WriteAllText(Path.Combine(src, "sub", "b.txt"), "bbb");
                    string cab = Path.Combine(dir, "pack.cab");
                    string dest = Path.Combine(dir, "out");
                    Directory.CreateDirectory(dest);

                    using (var form = Ui.Open())
                    {
                        Form2 f2 = Ui.Field<Form2>(form, "Form2Obj");
                        // CAB starts turned off: not an output format, not an archive
                        Assert.DoesNotContain(".cab", f2.comboBox7.Items.Cast<object>().Select(o => o.ToString()));
                        CheckBox cab_box = Ui.All(f2.panel1).OfType<CheckBox>().Single(c => c.Text == ".cab");
                        Assert.False(cab_box.Checked);
                        cab_box.Checked = true;
                        // Ticking the box updates the output-format list at once; no save or
                        // reopen is needed before comboBox7 offers '.cab'.
                        Assert.Contains(".cab", f2.comboBox7.Items.Cast<object>().Select(o => o.ToString()));

                        string err = string.Empty;
                        // 'sub' is a folder under src, so its member comes out as 'sub/b.txt' in
                        // the listing.
                        string box = RunJob(form, () => form.comp_proc(cab, new List<string> { "a.txt", "sub" }, src, false, ref err));
                        Assert.True(box.Contains("完了"), box);
                        Assert.Equal(new[] { "a.txt", "sub/b.txt" }, List(cab));

                        box = RunJob(form, () => form.uncomp_proc(new List<string> { cab }, string.Empty, dest, false, ref err));
                        Assert.True(box.Contains("完了"), box);
                        string root = Ui.ExtractRoot(form, dest, cab);
                        Assert.Equal("aaa", File.ReadAllText(Path.Combine(root, "a.txt")));
                        // Both levels are checked, so the folder structure survives the round trip
                        // through the cab.
                        Assert.Equal("bbb", File.ReadAllText(Path.Combine(root, "sub", "b.txt")));

                        // the built-in CAB cannot be added to: the job fails and says why, the cab stays as it was
                        File.WriteAllText(Path.Combine(src, "e.txt"), "eee");
                        // e.txt is new under src, so the refusal comes from the format and not
                        // from a duplicate name.
                        box = RunJob(form, () => form.comp_add_proc(cab, string.Empty, new List<string> { "e.txt" }, src, ref err));
                        Assert.True(box.Contains("失敗") && box.Contains("追加はサポートしていません"), box);
                        // The listing is unchanged, so the failed add did not rewrite the cab.
                        Assert.Equal(new[] { "a.txt", "sub/b.txt" }, List(cab));
                    }
                }
                finally { Directory.Delete(dir, true); }
            }
        }

        [Fact]
        public void SettingsSavedByTheSettingsFormLoadBackToTheSameEntries()
        {
            using (Ui.KeepConf())
            {
                // The conf read back here is the one in the application's base directory.
                string conf = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DirectoryFileSearch.conf");
                List<string> saved;
                using (var form = Ui.Open())
                {
                    Form2 f2 = Ui.Field<Form2>(form, "Form2Obj");
                    // turning CAB on and choosing it as the output format saves the settings
                    Ui.All(f2.panel1).OfType<CheckBox>().Single(c => c.Text == ".cab").Checked = true;
                    f2.comboBox7.SelectedItem = ".cab";
                    saved = common_compress.get_setting_all();
                    // Three setting lines are expected from get_setting_all in this state.
                    Assert.Equal(3, saved.Count);
                    // After change_flg_proc(true, false) each COMPRESS_SETTING line, prefix
                    // removed, must equal get_setting_all's list in the same order.
                    f2.change_flg_proc(true, false);
                    var lines = File.ReadAllLines(conf).Where(l => l.StartsWith(ConfString.COMPRESS_SETTING)).Select(l => l.Substring(ConfString.COMPRESS_SETTING.Length));
                    Assert.Equal(saved, lines);
                }
                // A second window starts from the written file, so matching lists, a ticked '.cab'
                // box and '.cab' selected show the entries load back.
                using (var form = Ui.Open())
                {
                    Form2 f2 = Ui.Field<Form2>(form, "Form2Obj");
                    Assert.Equal(saved, common_compress.get_setting_all());
                    Assert.True(Ui.All(f2.panel1).OfType<CheckBox>().Single(c => c.Text == ".cab").Checked);
                    Assert.Equal(".cab", f2.comboBox7.SelectedItem);
                }

                // a broken saved line is reported at start-up; the other lines still load
                File.AppendAllLines(conf, new[] { ConfString.COMPRESS_SETTING + "broken" }, def.default_conf_encode);
                Form1 form3 = null;
                var boxes = Ui.Dialogs(() => form3 = Ui.Start(new string[0]));
                using (form3)
                {
                    // The assertion message lists every dialog text in brackets, so a failure
                    // shows what start-up reported.
                    Assert.True(boxes.Any(b => b.StartsWith("設定読み込みエラー") && b.Contains("broken")), "[" + string.Join("][", boxes) + "]");
                    // The broken line is left out and the three good entries still match.
                    Assert.Equal(saved, common_compress.get_setting_all());
                }
            }
        }

        [Fact]
        public void PasteIntoAZipInCompressModeAddsShowsAndCountsAndAtTheTrialLimitPasteAndDropAreRefused()
        {
            string dir = Ui.NewDir();
            // The current count is saved first and written back in finally, as '0' when nothing
            // was stored.
            string kept = TrialCount();
            try
            {
                string zip = Ui.MakeZip(Path.Combine(dir, "pack.zip"), ("m1.txt", "1"));
                File.WriteAllText(Path.Combine(dir, "p.txt"), "p");
                File.WriteAllText(Path.Combine(dir, "q.txt"), "q");
                // as at program start: no job has set the progress range yet
                typeof(common_compress).GetField("state_data", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new common_compress.State_Data());
                InCompressMode(dir, (f, texts) =>
                {
                    // p.txt is copied from the folder list before the zip is opened, so the paste
                    // below has something to put in.
                    CompressModeTests.Select(f, "p.txt");
                    Ui.Click(f, "CompModeCopyToolStripMenuItem_Click");
                    f.compress_mode_start(zip);
                    Ui.Until(() => CompressModeTests.Items(f).SequenceEqual(new[] { "m1.txt" }));
                    CompressModeTests.Select(f);
                    // Set to 5 just before the paste, so reading 6 afterwards shows the one paste
                    // counted as one run.
                    TrialCount("5");
                    Ui.Click(f, "CompModePasteToolStripMenuItem_Click");
                    // No dialog at all: pasting into an open zip neither asks nor reports.
                    Assert.Empty(texts);
                    Assert.Equal(new[] { "m1.txt", "p.txt" }, List(zip));
                    Ui.Until(() => CompressModeTests.Items(f).SequenceEqual(new[] { "m1.txt", "p.txt" }), 5000);
                    Assert.Equal("6", TrialCount());
                    // a drop onto the shown zip lists the new member at once
                    IDataObject q = new DataObject(DataFormats.FileDrop, new[] { Path.Combine(dir, "q.txt") });
                    // The handler is called directly with the list control as sender and Copy as
                    // both the allowed and the chosen effect.
                    Ui.Call(f, "listView2_DragDrop", CompressModeTests.List(f), new DragEventArgs(q, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
                    Ui.Until(() => CompressModeTests.Items(f).SequenceEqual(new[] { "m1.txt", "p.txt", "q.txt" }), 5000);

                    // at the limit, paste and drops onto the list and onto the zip's node are refused
                    TrialCount(Form1.un_auth_exec_max.ToString());
                    Ui.Click(f, "CompModePasteToolStripMenuItem_Click");
                    Ui.Call(f, "listView2_DragDrop", CompressModeTests.List(f), new DragEventArgs(q, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
                    TreeView tree = Ui.Field<TreeView>(f, "treeView1");
                    // DragEventArgs carries screen coordinates, so a point 2 pixels inside the
                    // selected node's bounds is converted with PointToScreen to put the drop on
                    // the zip's node.
                    Point at = tree.PointToScreen(tree.SelectedNode.Bounds.Location + new Size(2, 2));
                    Ui.Call(f, "treeView1_DragDrop", tree, new DragEventArgs(q, 0, at.X, at.Y, DragDropEffects.Copy, DragDropEffects.Copy));
                    // One trial-limit dialog per refused action: the paste, the list drop and the
                    // tree drop make three.
                    Assert.Equal(3, texts.Count(t => t.Contains("試用回数の上限")));
                    Assert.Equal(new[] { "m1.txt", "p.txt", "q.txt" }, List(zip));
                });
            }
            finally
            {
                TrialCount(kept ?? "0");
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void InCompressModeAnAddToAnExistingZipEndsDoneDeletingSeveralMembersDropsTheirRowsAndPropertiesLeaveTheWindowOpen()
        {
            string dir = Ui.NewDir();
            try
            {
                // Four members, so the later delete takes several rows at once.
                string zip = Ui.MakeZip(Path.Combine(dir, "a.zip"), ("m1.txt", "1"), ("m2.txt", "2"), ("m3.txt", "3"), ("m4.txt", "4"));
                File.WriteAllText(Path.Combine(dir, "a.txt"), "a");
                InCompressMode(dir, (f, texts) =>
                {
                    // ここで圧縮 of a.txt meets a.zip: 追加 (No) adds to it
                    CompressModeTests.Select(f, "a.txt");
                    Ui.Click(f, "CompModeCompHereToolStripMenuItem_Click");
                    // The job counts as ended once its result dialog, starting 圧縮・解凍結果, has been
                    // raised.
                    Ui.WaitJob(f, () => texts.Any(t => t.StartsWith("圧縮・解凍結果")));
                    // a.txt joins the four existing members instead of replacing the zip.
                    Assert.Equal(new[] { "a.txt", "m1.txt", "m2.txt", "m3.txt", "m4.txt" }, List(zip));
                    Assert.StartsWith("圧縮完了", Ui.Field<Label>(f, "label2").Text);

                    f.compress_mode_start(zip);
                    Ui.Until(() => CompressModeTests.Items(f).Length == 5);
                    CompressModeTests.Select(f, "m1.txt", "m2.txt", "m3.txt", "m4.txt");
                    Ui.Click(f, "CompModeDeleteToolStripMenuItem_Click");
                    // The delete is the second job, so two result dialogs have now been seen.
                    Ui.WaitJob(f, () => texts.Count(t => t.StartsWith("圧縮・解凍結果")) == 2);
                    Assert.Equal(new[] { "a.txt" }, List(zip));
                    Ui.Until(() => CompressModeTests.Items(f).SequenceEqual(new[] { "a.txt" }), 5000);
                    // undo of the delete lists the members again
                    Ui.Click(f, "CompModeUndoToolStripMenuItem_Click");
                    Ui.Until(() => CompressModeTests.Items(f).Length == 5, 5000);

                    // the shell's property sheet is not there under Mono: the window stays
                    CompressModeTests.Select(f, "a.txt");
                    Ui.Click(f, "CompModePropertyToolStripMenuItem_Click");
                    Assert.True(f.Visible);
                });
            }
            finally { Directory.Delete(dir, true); }
        }

        [Fact]
        public void TheArchiveCachePassesOverAnExpiredEntryThatIsStillProtected()
        {
            var cash = new common_cash(50, 100);
            cash.set_item("a", "A");
            // 'a' is taken with protection and never released, so it stays protected through the
            // 100 ms sleep.
            Assert.Equal("A", cash.get_data("a", true));
            cash.set_item("b", "B", 60000);
            System.Threading.Thread.Sleep(100);
            // The lookup runs on another task, so a stall on the protected 'a' fails the 5 s wait
            // instead of hanging the test run.
            var get = System.Threading.Tasks.Task.Run(() => cash.get_data("b"));
            Assert.True(get.Wait(5000));
            Assert.Equal("B", get.Result);
        }

        [Fact]
        public void TheArchiveCacheHandsAProtectedEntryToOneCallerAtATime()
        {
            // two callers that both find the entry free: only one gets it protected
            var cash = new common_cash(60000, 2000);
            cash.set_item("a", "A");
            // The test takes the private Items list and locks its first entry itself.
            var item = Ui.Field<List<common_cash.Item>>(cash, "Items")[0];
            var gets = new System.Threading.Tasks.Task<object>[2];
            // Both tasks start while the test holds the entry's lock for 500 ms, so they contend
            // when it is released, and exactly one protected get may return a value.
            lock (item)
            {
                for (int n = 0; n < 2; n++)
                {
                    // LongRunning gives each get its own thread, so both are running and neither
                    // waits for a pool thread.
                    gets[n] = System.Threading.Tasks.Task.Factory.StartNew(() => cash.get_data("a", true), System.Threading.Tasks.TaskCreationOptions.LongRunning);
                }
                System.Threading.Thread.Sleep(500);
            }
            Assert.True(System.Threading.Tasks.Task.WaitAll(gets, 10000));
            Assert.Single(gets, g => g.Result != null);

            // a caller that gave up waiting leaves no protection behind once the entry is released
            cash = new common_cash(60000, 100);
            cash.set_item("b", "B");
            Assert.Equal("B", cash.get_data("b", true));
            // A second protected get on 'b', still protected by the first, returns null.
            Assert.Null(cash.get_data("b", true));
            // After the release and a 200 ms sleep a plain get must find 'b' again, so the caller
            // that got null left no protection of its own.
            cash.protect_rel("b");
            System.Threading.Thread.Sleep(200);
            Assert.Equal("B", cash.get_data("b"));

            // entries set from two threads at once are all kept
            cash = new common_cash(60000, 100);
            // Each task writes 2000 keys with its own prefix, '0_' or '1_', giving 4000 distinct
            // keys; a lost insert under the concurrent writes would leave fewer.
            var sets = Enumerable.Range(0, 2).Select(t => System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                for (int n = 0; n < 2000; n++) cash.set_item(t + "_" + n, n);
            }, System.Threading.Tasks.TaskCreationOptions.LongRunning)).ToArray();
            Assert.True(System.Threading.Tasks.Task.WaitAll(sets, 60000));
            Assert.Equal(4000, Ui.Field<List<common_cash.Item>>(cash, "Items").Count);
        }

        [Fact]
        public void AZipFolderRenameRenamesOnlyTheLeadingFolderAndKeepsTheMembersTime()
        {
            string dir = Ui.NewDir();
            try
            {
                // The inner 'sub' under 'x' shares the folder's name, so a rename that replaced
                // every 'sub' rather than the leading one would show up.
                string zip = Ui.MakeZip(Path.Combine(dir, "pack.zip"), ("sub/b.txt", "bbb"), ("sub/x/sub/c.txt", "ccc"));
                // An even second count is used because zip entries keep DOS times, which store
                // seconds in steps of two, so the value reads back exactly.
                var time = new DateTime(2020, 1, 2, 3, 4, 6);
                using (var z = ZipFile.Open(zip, ZipArchiveMode.Update)) foreach (var e in z.Entries) e.LastWriteTime = time;
                string S = Path.DirectorySeparatorChar.ToString();
                using (var form = Ui.Open())
                {
                    string box = RunJob(form, () => (bool)Ui.Call(form, "comp_rename_proc", zip, string.Empty,
                        common_compress.get_arc_target_name(zip, zip + S + "sub"), common_compress.get_arc_target_name(zip, zip + S + "dir"), string.Empty));
                    Assert.True(box.Contains("完了"), box);
                    Assert.Equal(new[] { "dir/b.txt", "dir/x/sub/c.txt" }, List(zip));
                }
                // the renamed members keep their time
                using (var z = ZipFile.OpenRead(zip)) Assert.All(z.Entries, e => Assert.Equal(time, e.LastWriteTime.DateTime));
            }
            finally { Directory.Delete(dir, true); }
        }

        [Fact]
        public void AZipOrCabListingThatFailedIsNotTakenAsReadTheNextTime()
        {
            string dir = Ui.NewDir();
            try
            {
                var flags = BindingFlags.NonPublic | BindingFlags.Public;
                Type dll_data = typeof(common_compress).GetNestedType("Compress_Data", flags).GetNestedType("Dll_Data");
                foreach (string kind in new[] { "UnZip", "UnCab" })
                {
                    // The extension is the reader kind's name and the content is plain text, so
                    // neither reader can list the file.
                    string arc = Path.Combine(dir, "broken." + kind);
                    File.WriteAllText(arc, "not an archive");
                    var dll = Activator.CreateInstance(dll_data, 0, true, kind, "", "", false);
                    using (var reader = (IDisposable)Activator.CreateInstance(typeof(common_compress).GetNestedType(kind, flags), dll, common_compress.Comp_Kind.date_get, arc))
                    {
                        Assert.False((bool)Ui.Call(reader, "read"));
                        // The second read must fail again: a failed listing is not remembered as
                        // done.
                        Assert.False((bool)Ui.Call(reader, "read"));
                    }
                }
            }
            finally { Directory.Delete(dir, true); }
        }

        /// <summary>
        /// Starts Form1 with "-p dir" and waits for its list; runs the body with every dialog recorded and
        /// answered (追加 for an existing archive, OK otherwise), then closes the window.
        /// </summary>
        static void InCompressMode(string dir, Action<Form1, List<string>> body)
        {
            Form1 f = null;
            var texts = new List<string>();
            // Held for the whole run and disposed only after the window has been closed.
            IDisposable conf = Ui.KeepConf(fresh: true);
            try
            {
                Ui.Dialogs(() =>
                {
                    f = Ui.Start(new[] { "-p", dir });
                    f.Show();
                    Ui.Until(() => CompressModeTests.Items(f).Length > 0);
                });
                // Every dialog text is recorded; those starting 圧縮実行確認 get No, all others OK.
                Ui.Dialogs(() => body(f, texts), t => { texts.Add(t); return t.StartsWith("圧縮実行確認") ? DialogResult.No : DialogResult.OK; });
            }
            finally
            {
                // Close and Dispose also run inside Ui.Dialogs, and only when the window was made
                // and is not disposed yet.
                Ui.Dialogs(() => { if (f != null && !f.IsDisposed) { f.Close(); f.Dispose(); } });
                conf.Dispose();
            }
        }

        /// <summary>The trial run count under the program's own key; a value given is written first.</summary>
        static string TrialCount(string value = null)
        {
            // Falls back to Form1's assembly when GetEntryAssembly returns null.
            Assembly program = Assembly.GetEntryAssembly() ?? typeof(Form1).Assembly;
            string name = program.GetCustomAttribute<AssemblyProductAttribute>().Product;
            // The key uses the informational version when the assembly has one, else the assembly
            // version.
            string ver = program.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion ?? program.GetName().Version.ToString();
            if (value != null) common.set_setting_reg(name, ver, "un_auth_exec_count", value);
            string count = null;
            // count stays null when nothing is stored, which the caller restores as '0'.
            common.get_setting_reg(name, ver, "un_auth_exec_count", ref count);
            return count;
        }
    }
}
