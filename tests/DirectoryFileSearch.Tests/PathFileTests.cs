using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SelbeZa;
using Xunit;

namespace DirectoryFileSearch.Tests
{
    /// <summary>
    /// common_path and common_file: through the jobs that rest on them (zip round trip through the
    /// main window, undo of a rename and of a create) and the path rules their callers depend on;
    /// the text helpers (common, common_encode) and undo (common_undo).
    /// </summary>
    public class PathFileTests
    {
        static readonly char S = Path.DirectorySeparatorChar;
        static readonly string R = "C:" + Path.DirectorySeparatorChar;

        static string P(params string[] parts)
        {
            return string.Join(S.ToString(), parts);
        }

        [Fact]
        public void ZipCompressThenExtractThroughTheMainWindowGivesTheFilesBack()
        {
            string dir = Ui.NewDir();
            try
            {
                string src = Path.Combine(dir, "src");
                Directory.CreateDirectory(Path.Combine(src, "sub"));
                File.WriteAllText(Path.Combine(src, "a.txt"), "あいう abc");
                File.WriteAllText(Path.Combine(src, "sub", "b.txt"), "bbb");
                string zip = Path.Combine(dir, "pack.zip");
                string dest = Path.Combine(dir, "out");
                Directory.CreateDirectory(dest);

                using (var form = Ui.Open())
                {
                    string err = string.Empty;
                    var boxes = Ui.RunJob(form, () => form.comp_proc(zip, new List<string> { "a.txt", "sub" }, src, false, ref err));
                    Assert.True(File.Exists(zip), string.Join("\n", boxes) + err);
                    Assert.Contains("完了", boxes.First(t => t.Contains("圧縮・解凍結果")));

                    boxes = Ui.RunJob(form, () => form.uncomp_proc(new List<string> { zip }, string.Empty, dest, false, ref err));
                    Assert.Contains("完了", boxes.First(t => t.Contains("圧縮・解凍結果")));
                    // 解凍先子ディレクトリ追加（設定画面の既定）なら圧縮ファイル名のフォルダに展開される
                    string root = Ui.ExtractRoot(form, dest, zip);
                    Assert.Equal("あいう abc", File.ReadAllText(Path.Combine(root, "a.txt")));
                    Assert.Equal("bbb", File.ReadAllText(Path.Combine(root, "sub", "b.txt")));
                }
            }
            finally { Directory.Delete(dir, true); }
        }

        [Fact]
        public void UndoOfARenameBringsTheOldNameBackAndRedoRenamesAgain()
        {
            string dir = Ui.NewDir();
            try
            {
                string old_path = Path.Combine(dir, "old.txt");
                string new_path = Path.Combine(dir, "new.txt");
                File.WriteAllText(old_path, "x");
                using (var form = Ui.Start(new string[0]))
                {
                    var boxes = Ui.Dialogs(() =>
                    {
                        // as the tree's label edit does (Form1.CompressModeEvents.cs)
                        Assert.True(common_undo.rename(old_path, new_path));
                        Assert.True(File.Exists(new_path) && !File.Exists(old_path));
                        Assert.True(common_undo.undo());
                        Assert.True(File.Exists(old_path) && !File.Exists(new_path));
                        Assert.True(common_undo.redo());
                        Assert.True(File.Exists(new_path) && !File.Exists(old_path));
                    });
                    Assert.Empty(boxes);
                }
            }
            finally { Directory.Delete(dir, true); }
        }

        [Fact]
        public void StepsAreRecordedInCallOrderAndUndoWalksThemBack()
        {
            string dir = Ui.NewDir();
            try
            {
                // parent_dir_make records the folders it makes from the top down
                string deep = Path.Combine(dir, "x", "y", "z.txt");
                using (var s = new common_file.Success_Data())
                {
                    Assert.True(common_file.parent_dir_make(deep, s));
                    Assert.Equal(new[] { Path.Combine(dir, "x"), Path.Combine(dir, "x", "y") }, s.data.Select(d => d.dest_path));
                    Assert.All(s.data, d => Assert.True(d.kind == common_file.Ctrl_Kind.create && d.dir_flg));
                    Assert.True(common_file.parent_dir_make(deep, s));
                    Assert.Equal(2, s.data.Count);
                }
                Directory.Delete(Path.Combine(dir, "x"), true);

                // creating a file in missing folders is one step; its undo deletes the file first,
                // then the folders bottom up, with no error box
                using (var form = Ui.Start(new string[0]))
                {
                    var boxes = Ui.Dialogs(() =>
                    {
                        Assert.True(common_undo.create(deep, false, true));
                        Assert.True(File.Exists(deep));
                        Assert.True(common_undo.undo());
                    });
                    Assert.Empty(boxes);
                    Assert.False(Directory.Exists(Path.Combine(dir, "x")));
                }
            }
            finally { Directory.Delete(dir, true); }
        }

        [Fact]
        public void TextHelpersGiveTheirResultForPlainInput()
        {
            // a name followed by its serial number; none gives -1 (the caller's "err" kind)
            Assert.Equal(12, common.get_last_int("file12"));
            Assert.Equal(-1, common.get_last_int("file"));
            // a lone star or an empty pattern removes nothing (and must end)
            var run = System.Threading.Tasks.Task.Run(() => common.wild_str_change(new List<string> { "*", "" }, false, string.Empty, false, "abc"));
            Assert.True(run.Wait(5000), "wild_str_change did not end");
            Assert.Equal("abc", run.Result);
            // a leading "**" drops the whole match, as the single star does
            Assert.Equal(" yy", common.wild_str_change(new List<string> { "**ab" }, false, string.Empty, false, "xxab yy"));
            Assert.Equal(" yy", common.outsize_str_delete("xxab yy", new List<string> { "**ab" }, new[] { ' ' }, false, false, string.Empty, string.Empty));
            // empty text with half-width and lower-case conversion stays empty
            Assert.Equal(string.Empty, common.wild_str_change(new List<string> { "a" }, true, string.Empty, true, string.Empty));
            Assert.Equal(string.Empty, common.outsize_str_delete(string.Empty, new List<string> { "a" }, new[] { ' ' }, true, true, string.Empty, string.Empty));
            // a ratio with no short decimal form has no whole form
            Assert.False(common.ratio_double_to_int(1.0 / 3, 0.5, out int x, out int y));
            Assert.Equal(-1, x);
            Assert.Equal(-1, y);
            // an encoding name not in the list is refused when asked to
            Assert.Throws<ArgumentException>(() => common_encode.get_encode("no-such-code", true));
        }

        [Fact]
        public void UndoAndRedoOfAnExtractionFromAnArchiveFolderKeepItsBase()
        {
            string dir = Ui.NewDir();
            try
            {
                string zip = Ui.MakeZip(Path.Combine(dir, "pack.zip"), ("sub/a.txt", "a"));
                string dest = Path.Combine(dir, "out");
                Directory.CreateDirectory(dest);
                // the entry keeps its folder below the destination
                string a = Path.Combine(dest, "sub", "a.txt");
                using (var form = Ui.Start(new string[0]))
                {
                    string err = string.Empty;
                    var boxes = Ui.Dialogs(() =>
                    {
                        Assert.True(common_undo.uncomp(zip, new List<string> { "a.txt" }, "sub", dest, 0, ref err), err);
                        Assert.True(File.Exists(a));
                        Assert.True(common_undo.undo());
                        Assert.False(File.Exists(a));
                        Assert.True(common_undo.redo());
                        Assert.True(File.Exists(a));
                    });
                    Assert.Empty(boxes);
                }
            }
            finally { Directory.Delete(dir, true); }
        }

        [Fact]
        public void SavingThroughTheDialogReportsTheWrittenFile()
        {
            // the file goes into a folder that stays: Mono's file dialogs start in the last one used
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            string file = Path.Combine(dir, "list.txt");
            try
            {
                // the save dialog gets the file's name typed in and its Save button pressed
                var timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                    {
                        Button save = Ui.All(f).OfType<Button>().FirstOrDefault(b => b.Text == "Save");
                        if (save == null) continue;
                        Ui.All(f).OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                        save.PerformClick();
                    }
                };
                timer.Start();
                try { Assert.True(common_undo.save_file_for_dialog(dir, System.Text.Encoding.UTF8, "head", null, new List<string> { "a", "b" }, null)); }
                finally { timer.Stop(); timer.Dispose(); }
                Assert.Equal(new[] { "head", "a", "b" }, File.ReadAllLines(file));
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void DisplayHistoryWithoutALimitKeepsItsEntries()
        {
            int kept = common_undo.undo_count;
            try
            {
                // an undo_count of 0 means no limit
                common_undo.undo_count = 0;
                common_undo.add_history("a");
                common_undo.add_history("b");
                Assert.Equal("a", common_undo.undo_history());
                Assert.Equal("b", common_undo.redo_history());
            }
            finally { common_undo.undo_count = kept; }
        }

        [Fact]
        public void NullAndEmptyPathsAreHandledTheWayCallersExpect()
        {
            // path_equals is called with a possibly null before_file_path (Form1.SearchWalk.cs)
            Assert.True(common_path.path_equals(null, null));
            Assert.False(common_path.path_equals(null, P(R + "a")));
            Assert.False(common_path.path_equals(P(R + "a"), null));
            Assert.True(common_path.path_equals(P(R + "Dir", "A.txt"), P(R + "dir", "a.txt") + S));
            // an empty arc_base / path_base gives rel back unchanged
            Assert.Equal("a" + S + "b", common_path.common_dir_add(string.Empty, "a" + S + "b"));
            Assert.Equal("b", common_path.common_dir_add(null, "b"));
            Assert.Equal(P(R + "d", "b"), common_path.common_dir_add(R + "d" + S, S + "b"));
            Assert.Null(common_path.get_parent_path(null));
            Assert.Null(common_path.get_parent_path(string.Empty));
            Assert.Null(common_path.get_file_name(null));
            Assert.Null(common_path.get_file_name_out_ext(string.Empty));
            Assert.Null(common_path.path_match_str(null, R + "a"));
            Assert.False(common_path.sub_dir_member_check(null, R + "a"));
            Assert.Equal(string.Empty, common_path.path_clean(string.Empty));
        }

        [Fact]
        public void RootsAndRelativePathsKeepTheirShape()
        {
            // a root has no parent and no name; its children have the root (with separator) as parent
            Assert.Null(common_path.get_parent_path(R));
            Assert.Null(common_path.get_file_name(R));
            Assert.Equal(R, common_path.get_parent_path(R + "d"));
            Assert.Null(common_path.get_parent_path(S.ToString()));
            Assert.Equal(R, common_path.path_clean("C:"));
            // parents never end with a separator (Form1.CompressModeStart.cs cuts the name off after it)
            Assert.Equal(P(R + "d", "e"), common_path.get_parent_path(P(R + "d", "e", "f.txt")));
            Assert.Equal(P(R + "d"), common_path.get_parent_path(P(R + "d", "e") + S));
            // archive-internal and other relative names
            Assert.Equal("a", common_path.get_parent_path(P("a", "b.txt")));
            Assert.Equal(string.Empty, common_path.get_parent_path("b.txt"));
            Assert.Equal("a", common_path.get_parent_name(P("a", "b.txt")));
            Assert.Equal("b.tar", common_path.get_file_name_out_ext(P("a", "b.tar.gz")));
            // relative to a base: only below it, never a mere name prefix
            Assert.Equal(P("b", "c"), common_path.common_dir_delete(P(R + "a", "b", "c"), R + "a" + S));
            Assert.Equal(string.Empty, common_path.common_dir_delete(P(R + "ab", "c"), R + "a"));
            // command-line arguments resolve against the current (or base) folder
            Assert.Equal(P(R + "d", "x"), common_path.get_current_fullpath(P("..", "x"), P(R + "d", "e"), true));
            Assert.Equal(P(R + "b", "x"), common_path.get_base_or_current_fullpath(P(".", "x"), R + "b", P(R + "d"), true));
            Assert.Equal(P(R + "f"), common_path.get_current_fullpath(P(R + "f"), P(R + "d"), true));
        }

        [Fact]
        public void AncestorRulesBehindTargetListsAndTrees()
        {
            string a = P(R + "d", "a");
            string ab = P(a, "b");
            Assert.True(common_path.sub_dir_member_check(a, a.ToUpperInvariant()));
            Assert.True(common_path.sub_dir_member_check(a, P(ab, "c")));
            Assert.False(common_path.sub_dir_member_check(a, P(R + "d", "ab")));
            Assert.True(common_path.path_next_member(a, ab));
            Assert.False(common_path.path_next_member(a, P(ab, "c")));
            Assert.False(common_path.path_next_member(a, a));
            Assert.True(common_path.check_parent_item_exists(new List<string> { a }, ab));
            Assert.False(common_path.check_parent_item_exists(new List<string> { a }, a));
            // add_path_list: no duplicates; with the parent check a folder replaces what lies below it
            var list = new List<string>();
            common_path.add_path_list(ab, true, list, false, true);
            common_path.add_path_list(ab, true, list, false, true);
            Assert.Equal(new[] { ab }, list);
            common_path.add_path_list(a, true, list, false, true);
            common_path.add_path_list(P(ab, "x.txt"), false, list, false, true);
            Assert.Equal(new[] { a }, list);
            // one level deeper at a time, first component from ""
            Assert.Equal(ab, common_path.path_next_level(P(ab, "c"), a));
            Assert.Null(common_path.path_next_level(a, a));
            Assert.Null(common_path.path_next_level(P(R + "d", "ab", "c"), a));
            Assert.Equal("x", common_path.path_next_level(P("x", "y"), string.Empty));
            // common parent of the targets; other drives have none
            Assert.Equal(a, common_path.get_common_dir(new List<string> { P(ab, "1.txt"), P(a, "2.txt") }, true));
            Assert.Null(common_path.get_common_dir(new List<string> { P(ab, "1.txt"), P("D:" + S + "x", "2.txt") }, true));
            // a run of separators (the search-root marker "a//b") counts as one in both
            string marked = a + S + S + P("b", "1.txt");
            Assert.Equal("1.txt", common_path.common_dir_delete(marked, common_path.get_common_dir(new List<string> { marked }, true)));
            Assert.Equal(P(R + "d", "e"), common_path.path_match_str(P(R + "d", "e", "f"), P(R + "D", "E", "g")));
        }
    }
}
