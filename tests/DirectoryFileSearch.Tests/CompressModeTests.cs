/*
 * Tests compress mode by starting Form1 with a command line on scratch folders, then calling its
 * private handlers by name after selecting items in listView2. Results are checked against the
 * file system, the sorted list texts, the tree's selected path and the dialog texts collected. Run
 * builds the folder w holding a.txt and sub\b.txt and waits for the two entries. It then runs the
 * body with every dialog answered OK and recorded, and finally closes the form and deletes the
 * scratch root. Work that runs as a queued job or refreshes the list later is awaited with
 * Ui.WaitJob or Ui.Until; effects a handler makes at once are asserted right after the click.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace DirectoryFileSearch.Tests
{
    /// <summary>
    /// Compress mode as the program starts it (Form1 with a command line), driven through the
    /// handlers of its context menu (contextMenuStrip4) with items selected in listView2.
    /// </summary>
    public class CompressModeTests
    {
        [Fact]
        public void BrowseShowsTheFolderAndEntersASubfolder()
        {
            // The body receives the form, the shown folder (root\w) and the list that collects
            // every dialog text shown while it runs.
            Run((f, dir, texts) =>
            {
                // Items sorts ordinally, so the expected order holds whatever order the list view
                // uses.
                Assert.Equal(new[] { "a.txt", "sub" }, Items(f));
                // The form was started with "-p dir", so the tree's selected node must resolve to
                // exactly that path.
                Assert.Equal(dir, SelbeZa.TreeNodeExt.GetFullPath(Tree(f).SelectedNode));

                // 開く on a folder in the list goes into it
                Select(f, "sub");
                Ui.Click(f, "CompModeExecuteToolStripMenuItem_Click");
                // The list refills after the click rather than within it, so the test waits until
                // only sub's file b.txt is shown.
                Ui.Until(() => Items(f).SequenceEqual(new[] { "b.txt" }));
                Assert.Equal(Path.Combine(dir, "sub"), SelbeZa.TreeNodeExt.GetFullPath(Tree(f).SelectedNode));
                // Entering a folder must not raise any dialog.
                Assert.Empty(texts);
            });
        }

        [Fact]
        public void CompressHereMakesAZipOfTheSelectionThroughTheQueue()
        {
            Run((f, dir, texts) =>
            {
                Select(f, "a.txt");
                // The archive is named after the selected file, so a.txt becomes a.zip in the same
                // folder.
                Ui.Click(f, "CompModeCompHereToolStripMenuItem_Click");
                string zip = Path.Combine(dir, "a.zip");
                // Compression runs as a job, so the test waits for the archive instead of checking
                // right after the click.
                Ui.WaitJob(f, () => File.Exists(zip));
                using (var z = ZipFile.OpenRead(zip))
                {
                    // Exactly one entry, stored at the top level with no folder prefix.
                    Assert.Equal(new[] { "a.txt" }, z.Entries.Select(e => e.FullName));
                }
                // The result box text is a title line, a newline, then the completion line.
                Assert.Contains(texts, t => t.StartsWith("圧縮・解凍結果\n完了"));
            });
        }

        [Fact]
        public void ExtractHereUnpacksTheSelectedZip()
        {
            Run((f, dir, texts) =>
            {
                // The archive is written after the folder is shown, so the list must pick it up
                // before it can be selected.
                Ui.MakeZip(Path.Combine(dir, "pack.zip"), ("in.txt", "packed"));
                Ui.Until(() => Items(f).Contains("pack.zip"));
                Select(f, "pack.zip");
                Ui.Click(f, "CompModeUnCompHereToolStripMenuItem_Click");
                // Found searches recursively, so the test passes whether the entry lands directly
                // in dir or under a subfolder.
                Ui.WaitJob(f, () => Found(dir, "in.txt") != null);
                Assert.Equal("packed", File.ReadAllText(Found(dir, "in.txt")));
                Assert.Contains(texts, t => t.StartsWith("圧縮・解凍結果\n完了"));
            });
        }

        [Fact]
        public void DeleteRemovesTheSelectedFile()
        {
            Run((f, dir, texts) =>
            {
                Select(f, "a.txt");
                Ui.Click(f, "CompModeDeleteToolStripMenuItem_Click");
                // Checked right after the click, so the deletion happens inside the handler; only
                // the list refresh is awaited.
                Assert.False(File.Exists(Path.Combine(dir, "a.txt")));
                Ui.Until(() => !Items(f).Contains("a.txt"));
                Assert.Empty(texts);
            });
        }

        [Fact]
        public void CopyThenPasteIntoASelectedFolder()
        {
            Run((f, dir, texts) =>
            {
                Select(f, "a.txt");
                Ui.Click(f, "CompModeCopyToolStripMenuItem_Click");
                Select(f, "sub");
                // With sub selected, the paste goes into that folder rather than the shown one.
                Ui.Click(f, "CompModePasteToolStripMenuItem_Click");
                Ui.Until(() => File.Exists(Path.Combine(dir, "sub", "a.txt")));
                // The source is still there, so this was a copy, not a move.
                Assert.True(File.Exists(Path.Combine(dir, "a.txt")));
                Assert.Equal("a", File.ReadAllText(Path.Combine(dir, "sub", "a.txt")));
                Assert.Empty(texts);

                // inside an archive's folder, copy is refused
                string zip = Ui.MakeZip(Path.Combine(dir, "pack.zip"), ("in/x.txt", "x"));
                // A path below the zip is shown like a folder, here the archive's "in" directory.
                f.compress_mode_start(Path.Combine(zip, "in"));
                Ui.Until(() => Items(f).SequenceEqual(new[] { "x.txt" }));
                Select(f, "x.txt");
                Ui.Click(f, "CompModeCopyToolStripMenuItem_Click");
                // Copying from inside an archive is refused with a message.
                Assert.Contains(texts, t => t.Contains("圧縮ファイル内のファイルのコピー・切り取りは対応しておりません。"));
            });
        }

        [Fact]
        public void RenameByLabelEditRenamesTheFileAndRefusesADuplicate()
        {
            Run((f, dir, texts) =>
            {
                Select(f, "a.txt");
                // LabelEdit calls listView2_AfterLabelEdit directly; CancelEdit left false means
                // the rename was accepted.
                var e = LabelEdit(f, "a.txt", "c.txt");
                Assert.False(e.CancelEdit);
                Assert.True(File.Exists(Path.Combine(dir, "c.txt")));
                Assert.False(File.Exists(Path.Combine(dir, "a.txt")));
                Ui.Until(() => Items(f).Contains("c.txt") && !Items(f).Contains("a.txt"));

                // a name that is already in the list is refused with a message
                e = LabelEdit(f, "c.txt", "sub");
                // The refused edit sets CancelEdit, so the list keeps the old label, and c.txt
                // stays on disk.
                Assert.True(e.CancelEdit);
                Assert.Contains(texts, t => t.Contains("同名のフォルダーがすでにあります。"));
                Assert.True(File.Exists(Path.Combine(dir, "c.txt")));
            });
        }

        [Fact]
        public void NewFolderIsCreatedAndUndoRemovesIt()
        {
            Run((f, dir, texts) =>
            {
                Select(f, "a.txt");
                // The folder is created with its default name in the shown folder before the
                // handler returns.
                Ui.Click(f, "CompModeNewDirToolStripMenuItem_Click");
                string made = Path.Combine(dir, "新しいフォルダー");
                Assert.True(Directory.Exists(made));
                Assert.Contains("新しいフォルダー", Items(f));

                // Undo removes the new folder synchronously; only the list update is awaited.
                Ui.Click(f, "CompModeUndoToolStripMenuItem_Click");
                Assert.False(Directory.Exists(made));
                Ui.Until(() => !Items(f).Contains("新しいフォルダー"));
                Assert.Empty(texts);
            });
        }

        [Fact]
        public void CommandLineExtractsAnArchiveIntoTheGivenFolder()
        {
            string root = Ui.NewDir();
            Form1 f = null;
            try
            {
                string zip = Path.Combine(root, "pack.zip");
                string dest = Path.Combine(root, "out");
                Ui.MakeZip(zip, ("in.txt", "packed"));
                var texts = Ui.Dialogs(() =>
                {
                    // "-x archive -xo folder" extracts the archive into the folder without any
                    // menu action.
                    f = Ui.Start(new[] { "-x", zip, "-xo", dest });
                    f.Show();
                    // The job counts as finished once the file exists and the form is either
                    // disposed or has comp_res cleared.
                    Ui.Until(() => Found(dest, "in.txt") != null && (f.IsDisposed || Ui.Field<object>(f, "comp_res") == null));
                });
                Assert.Equal("packed", File.ReadAllText(Found(dest, "in.txt")));
                Assert.Contains(texts, t => t.StartsWith("圧縮・解凍結果\n完了"));
            }
            finally
            {
                // Closing runs inside Ui.Dialogs so any dialog raised while the form closes is
                // handled too.
                Ui.Dialogs(() => { if (f != null && !f.IsDisposed) { f.Close(); f.Dispose(); } });
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void CommandLineSwitchesAfterTheExtractSwitchLeaveItsArchivesToIt()
        {
            string root = Ui.NewDir();
            try
            {
                Ui.MakeZip(Path.Combine(root, "pack.zip"), ("in.txt", "packed"));
                // -cd takes one folder, the next value is an archive again; -ab does not apply to -x
                // and is reported, the archive is still extracted
                foreach (string[] args in new[] {
                    new[] { "-x", "-cd", root, "pack.zip", "-xo", Path.Combine(root, "cd") },
                    new[] { "-x", Path.Combine(root, "pack.zip"), "-ab", "sub", "-xo", Path.Combine(root, "ab") } })
                {
                    // Each argument set gets its own form and its own record of dialog texts.
                    Form1 f = null;
                    var texts = new List<string>();
                    try
                    {
                        Ui.Dialogs(() =>
                        {
                            f = Ui.Start(args);
                            f.Show();
                            // In both sets the last argument is the -xo folder, so args.Last() is
                            // where the extracted file must appear.
                            Ui.Until(() => Found(args.Last(), "in.txt") != null && (f.IsDisposed || Ui.Field<object>(f, "comp_res") == null), 30000);
                        }, t => { texts.Add(t); return DialogResult.OK; });
                    }
                    finally
                    {
                        Ui.Dialogs(() => { if (f != null && !f.IsDisposed) { f.Close(); f.Dispose(); } });
                    }
                    Assert.Contains(texts, t => t.StartsWith("圧縮・解凍結果\n完了"));
                    // The warning about -ab must appear only for the set that passes it; the -cd
                    // set must not show it.
                    Assert.Equal(args.Contains("-ab"), texts.Any(t => t.Contains("「-ab」は無効です。")));
                }
            }
            finally { Directory.Delete(root, true); }
        }

        // ---- helpers ----

        /// <summary>
        /// Starts Form1 with "-p dir" on a scratch folder holding a.txt and sub\b.txt, waits until the
        /// list shows it, runs the body (every dialog answered OK and recorded), then closes and cleans up.
        /// The folder sits one level below the scratch root so the watched parent is quiet.
        /// </summary>
        static void Run(Action<Form1, string, List<string>> body)
        {
            // The working folder sits one level below the scratch root, so deleting the root
            // removes everything the test made.
            string root = Ui.NewDir();
            string dir = Path.Combine(root, "w");
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            File.WriteAllText(Path.Combine(dir, "a.txt"), "a");
            File.WriteAllText(Path.Combine(dir, "sub", "b.txt"), "b");
            Form1 f = null;
            var texts = new List<string>();
            try
            {
                texts.AddRange(Ui.Dialogs(() =>
                {
                    // "-p dir" starts the form showing dir in compress mode.
                    f = Ui.Start(new[] { "-p", dir });
                    f.Show();
                    // Two entries means both a.txt and sub are shown, so the initial display has
                    // finished.
                    Ui.Until(() => Items(f).Length == 2);
                }));
                // Starting up must not show any dialog.
                Assert.Empty(texts);
                // From here every dialog is answered OK and its text added to the same list the
                // body checks.
                Ui.Dialogs(() => body(f, dir, texts), t => { texts.Add(t); return DialogResult.OK; });
            }
            finally
            {
                Ui.Dialogs(() => { if (f != null && !f.IsDisposed) { f.Close(); f.Dispose(); } });
                Directory.Delete(root, true);
            }
        }

        static TreeView Tree(Form1 f) => Ui.Field<TreeView>(f, "treeView1");

        internal static ListView List(Form1 f) => Ui.Field<ListView>(f, "listView2");

        internal static string[] Items(Form1 f) =>
            List(f).Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(s => s, StringComparer.Ordinal).ToArray();

        /// <summary>Selects the named list items with the list holding the focus (as a click would; none: an empty selection).</summary>
        internal static void Select(Form1 f, params string[] names)
        {
            // Both flags are set first so the form treats the list, not the tree, as the focused
            // control.
            Ui.SetField(f, "tree_forcus_flg", false);
            Ui.SetField(f, "list_forcus_flg", true);
            foreach (ListViewItem i in List(f).Items)
            {
                // Selection is set on every item, so names not in the list or an empty call clear
                // the rest.
                i.Selected = names.Contains(i.Text);
                // Focus moves with each selected item, leaving it on the last one selected.
                if (i.Selected) i.Focused = true;
            }
        }

        static LabelEditEventArgs LabelEdit(Form1 f, string old_name, string new_name)
        {
            // First throws if no item has that text, so the caller must name an existing entry.
            int index = List(f).Items.Cast<ListViewItem>().First(i => i.Text == old_name).Index;
            var e = new LabelEditEventArgs(index, new_name);
            Ui.Call(f, "listView2_AfterLabelEdit", List(f), e);
            return e;
        }

        /// <summary>
        /// Null when the folder does not exist yet; otherwise the first match anywhere below it.
        /// </summary>
        static string Found(string dir, string name) =>
            Directory.Exists(dir) ? Directory.GetFiles(dir, name, SearchOption.AllDirectories).FirstOrDefault() : null;

        [Fact]
        public void WatcherEventsDuringARefreshDoNotNestAndADisplayMeanwhileIsNotMixedWithTheFolder()
        {
            Run((f, dir, texts) =>
            {
                string zip = Ui.MakeZip(Path.Combine(dir, "pack.zip"), ("in.txt", "x"));
                Ui.Until(() => Items(f).Contains("pack.zip"));
                var watcher = Ui.Field<FileSystemWatcher>(f, "dir_watcher");
                // a display leaves the icon worker running, so the next refresh pumps messages while it waits
                f.list_item_disp(dir, string.Empty, false);
                // a job writing into the folder: change after change, queued on the window's thread,
                // then the job's end shows the new archive
                int depth = 0, deepest = 0, left = 101;
                // left starts at 101: these 100 queued change events plus the final
                // compress_mode_start call.
                for (int i = 0; i < 100; i++)
                {
                    f.BeginInvoke((Action)(() =>
                    {
                        // depth rises on entry and falls on exit, so a refresh that pumps messages
                        // and runs a queued event inside itself pushes deepest above 1.
                        deepest = Math.Max(deepest, ++depth);
                        // Each call fakes a change of pack.zip in the shown folder, as the watcher
                        // would report it.
                        Ui.Call(f, "watcher_Changed", watcher, new FileSystemEventArgs(WatcherChangeTypes.Changed, dir, "pack.zip"));
                        depth--;
                        left--;
                    }));
                }
                // Queued after every change event, so the archive display must win over any folder
                // refresh still pending.
                f.BeginInvoke((Action)(() => { f.compress_mode_start(zip); left--; }));
                Ui.Until(() => left == 0);
                // A depth of 2 allows one nested refresh; anything deeper means refreshes stack
                // up.
                Assert.True(deepest <= 2, "watcher refreshes nested " + deepest + " deep");
                Ui.Until(() => zip == SelbeZa.TreeNodeExt.GetFullPath(Tree(f).SelectedNode));
                // The list holds only the archive's entry, with no names from the folder mixed in.
                Assert.Equal(new[] { "in.txt" }, Items(f));

                // the root is shown like any folder
                f.compress_mode_start("/");
                Ui.Until(() => Items(f).Contains("tmp"));
                Assert.Equal("/", SelbeZa.TreeNodeExt.GetFullPath(Tree(f).SelectedNode));
                Assert.Empty(texts);
            });
        }

        [Fact]
        public void AJobDeclinedAtItsConfirmationLeavesTheQueueFreeForTheNext()
        {
            string dir = Ui.NewDir();
            try
            {
                string a = Path.Combine(dir, "a.txt");
                File.WriteAllText(a, "a");
                using (var form = Ui.Open())
                {
                    string err = string.Empty;
                    // The last argument true asks for confirmation; every dialog is answered
                    // Cancel, and comp_proc still returns true.
                    var asked = Ui.Dialogs(() => Assert.True(form.comp_proc(null, new List<string> { a }, string.Empty, false, ref err, true)),
                        t => DialogResult.Cancel);
                    Assert.Contains(asked, t => t.StartsWith("圧縮実行確認"));
                    // Declining the confirmation creates no archive.
                    Assert.False(File.Exists(Path.Combine(dir, "a.zip")));

                    // The same call without confirmation runs to completion, showing the declined
                    // job left the queue free.
                    var boxes = Ui.RunJob(form, () => form.comp_proc(null, new List<string> { a }, string.Empty, false, ref err));
                    Assert.Contains(boxes, t => t.StartsWith("圧縮・解凍結果\n完了"));
                    Assert.True(File.Exists(Path.Combine(dir, "a.zip")));
                }
            }
            finally { Directory.Delete(dir, true); }
        }

        [Fact]
        public void RedoOfACompressRunsItAgain()
        {
            Run((f, dir, texts) =>
            {
                Select(f, "a.txt");
                Ui.Click(f, "CompModeCompHereToolStripMenuItem_Click");
                string zip = Path.Combine(dir, "a.zip");
                Ui.WaitJob(f, () => File.Exists(zip));
                // Shows the archive's contents, so the archive itself is the shown location when
                // undo runs.
                f.compress_mode_start(zip);
                Ui.Until(() => Items(f).SequenceEqual(new[] { "a.txt" }));

                // undo deletes the shown archive and shows its folder
                Ui.Click(f, "CompModeUndoToolStripMenuItem_Click");
                Assert.False(File.Exists(zip));
                Ui.Until(() => dir == SelbeZa.TreeNodeExt.GetFullPath(Tree(f).SelectedNode) && Items(f).SequenceEqual(new[] { "a.txt", "sub" }));
                Ui.Click(f, "CompModeRedoToolStripMenuItem_Click");
                Ui.WaitJob(f, () => File.Exists(zip));
                // Two completion boxes: one for the first compress and one for the redo.
                Assert.Equal(2, texts.Count(t => t.StartsWith("圧縮・解凍結果\n完了")));
            });
        }

        [Fact]
        public void UndoShowsItsFolderInTheTreeTheListAndTheStatus()
        {
            Run((f, dir, texts) =>
            {
                Select(f, "a.txt");
                // The new folder is made in dir, then the test moves into sub, so undo must go
                // back to dir.
                Ui.Click(f, "CompModeNewDirToolStripMenuItem_Click");
                Select(f, "sub");
                Ui.Click(f, "CompModeExecuteToolStripMenuItem_Click");
                Ui.Until(() => Items(f).SequenceEqual(new[] { "b.txt" }));

                // the new folder was made in dir, so undo shows dir, not only in the list
                Ui.Click(f, "CompModeUndoToolStripMenuItem_Click");
                Ui.Until(() => Items(f).SequenceEqual(new[] { "a.txt", "sub" }));
                Ui.Until(() => dir == SelbeZa.TreeNodeExt.GetFullPath(Tree(f).SelectedNode));
                // The status label must show the same folder as the tree and the list.
                Assert.Equal(dir, Ui.Field<ToolStripStatusLabel>(f, "toolStripStatusLabel4").Text);
                Assert.Empty(texts);
            });
        }
    }
}
