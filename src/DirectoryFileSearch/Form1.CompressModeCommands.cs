/*
 * Runs the archive-mode window: it lets the user drag a splitter label to resize the tree, opens
 * or runs what is selected (on disk or inside an archive), keeps the tree and list in step through
 * file system watchers, and carries out the archive-mode menu and button commands. Most commands
 * start from get_node_path and get_all_select_path. They then branch on tree_forcus_flg and
 * list_forcus_flg, which only the Enter handlers of treeView1 and listView2 set, so a command acts
 * on whichever control last took focus. Work inside archives goes through uncomp_proc, comp_proc
 * and comp_del_proc, while plain paths go to the common_file, common_undo and common_drive
 * helpers. The dir_watcher and parent_watcher fields hold the live watchers, and every watcher
 * event ends in tree_list_update.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using SelbeZa;
using static SelbeZa.common_form;

namespace DirectoryFileSearch
{
    public partial class Form1
    {
        #region サイズ変更

        #region イベント
        // size_label上でマウスの左ボタンが押されたときに発生する
        private void size_label_MouseDown(object sender, MouseEventArgs e)
        {
            //ドラッグ開始
            if (e.Button == MouseButtons.Left)
            {
                // The hand cursor marks the drag. The cursor's screen position and the label's
                // location are saved here so MouseMove can place the label from where the drag
                // began, not by adding up small moves.
                System.Windows.Forms.Cursor.Current = Cursors.Hand;
                //位置を保存する
                mouse_point_size_change = Cursor.Position;
                // Only X of this saved location changes later; Y is reused as is, so the label
                // moves only horizontally.
                label_point_size_change = this.size_label.Location;
                // ドラッグ中
                size_change_draging = true;
            }
        }

        // size_label上でマウスカーソルが動いているときに発生する
        private void size_label_MouseMove(object sender, MouseEventArgs e)
        {

            //ドラッグ中
            if (size_change_draging)
            {
                // The offset is measured in screen coordinates from where the press happened. For
                // example, a press at X=500 and a cursor now at 530 give pos_x = 30, so a label
                // that started at X=200 moves to 230.
                int pos_x =
                    Cursor.Position.X - mouse_point_size_change.X;
                size_label.Location =
                    new Point(label_point_size_change.X + pos_x, label_point_size_change.Y);

                // The tree's width follows the label: label X minus tree X. With the tree at X=10
                // and the label at 230, the tree becomes 220 wide, and its height stays the same.
                treeView1.Size =
                    new Size((size_label.Location.X - treeView1.Location.X), treeView1.Size.Height);
            }
        }

        // size_label上でマウスの左ボタンが離されたときに発生する
        private void size_label_MouseUp(object sender, MouseEventArgs e)
        {
            // Only a left-button release ends the drag, matching MouseDown, so releasing another
            // button leaves size_change_draging set.
            if (e.Button == MouseButtons.Left)
            {
                Cursor.Current = Cursors.Default;
                // Clearing the flag is what stops MouseMove from moving the label and resizing the
                // tree.
                size_change_draging = false;
            }
        }

        #endregion

        #endregion

        #region listView2上のダブルクリック・キー押下

        //ダブルクリック
        private void listView2_DoubleClick(object sender, System.EventArgs e)
        {
            // Double-clicking the list takes the same path as the menu's open command; the bool
            // that execute_proc returns is ignored here.
            this.execute_proc();
        }

        //キー押下
        private void listView2_KeyDown(object sender, KeyEventArgs e)
        {
            // All key handling for the list is passed to key_down_proc together with the original
            // event args.
            this.key_down_proc(e);
        }

        #endregion

        #region treeView1のダブルクリック

        /// <summary>
        /// Refreshes the double-clicked node's folder. Drive failure handling runs only when that
        /// refresh returned true, so a drive that tree_list_update already found gone and rebuilt
        /// is not reported a second time.
        /// </summary>
        private void treeView1_DoubleClick(object sender, System.EventArgs e)
        {
            string target_path = this.get_node_path();
            if (string.IsNullOrEmpty(target_path)) { return; }

            if (this.tree_list_update(target_path))
            {
                if (SelbeZa.common_drive.is_drive_path(target_path) &&
                    !SelbeZa.common_drive.Exists(target_path, true))
                {
                    SelbeZa.common_drive.drive_failure_proc(target_path);
                }
            }
        }

        #endregion

        #region フォルダーの通常実行

        /// <summary>
        /// Opens the current selection, and the result depends on which control has focus. It
        /// returns true when it expanded a collapsed tree node, when the list switched to another
        /// folder, or when the user cancelled one of its prompts. It returns false when it ran or
        /// extracted files, when nothing is selected, or when neither focus flag is set.
        /// </summary>
        private bool execute_proc()
        {
            string target_path = this.get_node_path();
            // comp_path receives the single selected path. That path is compared with the node
            // path to tell a click on a listed entry from the shown folder itself.
            string comp_path = string.Empty;
            bool proc_end_flg = false;
            // comp_arc_path receives get_arc_path's result, which is null when the path is not
            // inside an archive.
            string comp_arc_path = null;

            #region 未実行

            // With no node path there is nothing to open, and false is returned without touching
            // the dialogs.
            if (string.IsNullOrEmpty(target_path)) { return false; }

            #endregion

            // The tree branch and the list branch are exclusive. When neither flag is set (before
            // either control has taken focus), both are skipped and false is returned.
            if (this.tree_forcus_flg)
            {
                #region ツリー側

                // The node's folder is refreshed first; if the refresh finds its drive gone,
                // nothing else happens on the tree side.
                if (this.tree_list_update(target_path))
                {
                    // A node with children is expanded only when it is collapsed. An already
                    // expanded node is left as it is, and proc_end_flg stays false.
                    if (this.treeView1.SelectedNode.Nodes.Count > 0)
                    {
                        if (!this.treeView1.SelectedNode.IsExpanded)
                        {
                            this.treeView1.SelectedNode.Expand();

                            proc_end_flg = true;
                        }
                    }
                    else
                    {
                        // A childless node that is a drive path which can no longer be reached
                        // goes to drive failure handling instead of being expanded.
                        if (SelbeZa.common_drive.is_drive_path(target_path) &&
                            !SelbeZa.common_drive.Exists(target_path, true))
                        {
                            SelbeZa.common_drive.drive_failure_proc(target_path);
                        }
                    }
                }

                #endregion
            }
            else if (this.list_forcus_flg)
            {
                #region リスト側

                // When true, the list navigates into comp_path instead of running anything. This
                // covers a real folder or drive, or a folder inside an archive.
                bool sub_list_flg = false;

                #region 一つ上のディレクトリ選択の特殊動作の場合の一つ上のパスを取得

                //一つ上のディレクトリ選択フラグ
                comp_path = this.get_one_of_select_path(false);

                //一つ上のディレクトリ選択フラグ該当の場合
                if (!common_path.path_equals(target_path, comp_path))
                {
                    //ディレクトリ存在なら
                    if (SelbeZa.common_drive.Exists(comp_path, true))
                    {
                        // The selected entry is an existing drive or folder, so it is shown rather
                        // than executed.
                        sub_list_flg = true;
                    }
                    //圧縮ファイルパスなら
                    else if (null != (comp_arc_path = SelbeZa.common_compress.get_arc_path(comp_path, false)))
                    {
                        //書庫内操作許可
                        if (this.Form2Obj.checkBox12.Checked && this.Form2Obj.checkBox13.Checked)
                        {
                            //書庫ファイル名の取得
                            string compname = SelbeZa.common_compress.get_arc_target_name(
                                comp_arc_path, comp_path);

                            //書庫内にディレクトリパスがあるなら
                            if (SelbeZa.common_compress.dir_exists(
                                    comp_arc_path, compname, this.get_retry_level()))
                            {
                                // A folder inside an archive is navigated into only when both
                                // in-archive options on Form2Obj are checked. Otherwise control
                                // falls through to the execution path below.
                                sub_list_flg = true;
                            }
                        }
                    }
                }

                #endregion

                //サブ親リスト処理
                if (!sub_list_flg)
                {
                    // Every selected path is collected here. The code below sorts them into
                    // entries to run and archive entries to extract.
                    List<string> exec_path = this.get_all_select_path();

                    // exec_path_list collects the paths to launch. In the in-archive case, it
                    // holds their expected location after extraction to tmp_dir.
                    List<string> exec_path_list = new List<string>();
                    // comp_list collects archive paths (on disk) or archive-relative names (inside
                    // an archive) that must be extracted.
                    List<string> comp_list = new List<string>();

                    // sub_compsel_list holds exactly one item at a time, which is the nested
                    // archive or its extracted copy, for each uncomp_proc call.
                    List<string> sub_compsel_list = new List<string>();

                    // One message box instance is reused for every prompt; its button texts are
                    // set again before each Show.
                    ButtonTextCustomizableMessageBox mb = new ButtonTextCustomizableMessageBox();

                    // The finally block below empties the lists on every exit, including the early
                    // returns on Cancel.
                    try
                    {
                        //表示場所がドライブ・ディレクトリ

                        if (SelbeZa.common_drive.Exists(target_path, true))
                        {
                            #region ドライブ・ディレクトリ

                            // The shown location is a real drive or folder, so each selection is
                            // classified by arc_path_check, which splits the selection into
                            // archives and plain entries.
                            foreach (string path in exec_path)
                            {
                                //圧縮ファイルパスの場合
                                if (SelbeZa.common_compress.arc_path_check(path))
                                {
                                    // An archive path is not launched; it is held back for the
                                    // extract prompt.
                                    comp_list.Add(path);
                                }
                                //ドライブ・ディレクトリ
                                else
                                {
                                    // A plain path is cleaned with path_clean before being queued,
                                    // so the launcher receives normalised paths.
                                    exec_path_list.Add(
                                        SelbeZa.common_path.path_clean(path));
                                }
                            }

                            //圧縮ファイルパスがある場合
                            if (comp_list.Count > 0)
                            {
                                // The prompt depends on the mix. With plain entries present, Yes
                                // extracts the archives and runs the rest, and No runs only the
                                // plain entries. With archives only, No shows their contents
                                // instead.
                                string mes;
                                DialogResult comp_dr;

                                //ディレクトリがある場合
                                if (exec_path_list.Count > 0)
                                {
                                    mes = "圧縮ファイルが含まれます。解凍しますか？" + 
                                        "\n\n「通常実行」を押下した場合、解凍は行わず、通常ファイルの実行のみ行います。";
                                    mb.ButtonText.Yes = "解凍実行";
                                    mb.ButtonText.No = "通常実行";
                                    mb.ButtonText.Cancel = "キャンセル";
                                    comp_dr = mb.Show(mes, "圧縮ファイルの実行確認", MessageBoxButtons.YesNoCancel);

                                    if (comp_dr == DialogResult.No)
                                    {
                                        // The "normal run" answer drops the archives, so only
                                        // exec_path_list is executed below.
                                        comp_list.Clear();
                                    }
                                }
                                //圧縮ファイルパスのみの場合
                                else
                                {
                                    // This prompt appears only when the selection holds nothing
                                    // but archives.
                                    mes = "圧縮ファイルです。解凍しますか？内容を表示しますか？";
                                    mb.ButtonText.Yes = "解凍実行";
                                    mb.ButtonText.No = "内容表示";
                                    mb.ButtonText.Cancel = "キャンセル";
                                    comp_dr = mb.Show(mes, "圧縮ファイルの実行確認", MessageBoxButtons.YesNoCancel);

                                    if (comp_dr == DialogResult.No)
                                    {
                                        //内容表示のみ行い、解凍はしない
                                        sub_list_flg = true;
                                        // Setting sub_list_flg makes the list switch to comp_path
                                        // after the finally block. That is the one selected path,
                                        // so with several archives selected only that one is
                                        // shown.
                                        comp_list.Clear();
                                    }
                                }
                                // Cancel from either prompt returns true at once, so nothing is
                                // launched or extracted. The finally block still clears the lists.
                                if (comp_dr == DialogResult.Cancel) { return true; }
                            }

                            //ディレクトリ
                            if (exec_path_list.Count > 0)
                            {
                                // All plain entries are handed to common_file.execute_proc in one
                                // call, and this happens before any archive is extracted.
                                SelbeZa.common_file.execute_proc(exec_path_list);
                            }
                            //圧縮ファイルパスがある場合
                            if (comp_list.Count > 0)
                            {
                                string comp_proc_err_mes = string.Empty;
                                // Archives are extracted with no destination and no dialog. On
                                // failure, the error text comes back through the ref string and is
                                // shown to the user.
                                if (!uncomp_proc(comp_list, string.Empty, null, false, ref comp_proc_err_mes, false, null, false))
                                {
                                    MessageBox.Show("解凍失敗\n" + comp_proc_err_mes, "解凍結果", MessageBoxButtons.OK);
                                }
                            }

                            #endregion
                        }
                        else
                        {
                            #region 書庫

                            //終端圧縮ファイルパスなら
                            if (SelbeZa.common_compress.arc_path_check(target_path))
                            {
                                // This branch runs when the shown location is not on disk, which
                                // means the list shows an archive's contents. Plain entries are
                                // extracted under Form1.temporary_dir so that they can be run.
                                string tmp_dir = Form1.temporary_dir;
                                // The archive file is found from the shown path, and each selected
                                // path is then turned into its name inside that archive.
                                comp_arc_path = SelbeZa.common_compress.get_arc_path(target_path, false);
                                foreach (string name in exec_path)
                                {
                                    string compname = SelbeZa.common_compress.get_arc_target_name(comp_arc_path, name);

                                    // Selected names that are not files in the archive, such as
                                    // folders, are skipped without a message.
                                    if (SelbeZa.common_compress.file_exists(
                                        comp_arc_path, compname, get_retry_level()))
                                    {
                                        // The first check, with its last argument true, marks the
                                        // entry as an archive inside the archive. The second
                                        // check, with false, decides whether it can be extracted;
                                        // one that passes only the first check gets the "not
                                        // supported" message.
                                        if (SelbeZa.common_compress.check_comp_extension(compname, false, true))
                                        {
                                            string mes = "「" + compname + "」は圧縮ファイル内の圧縮ファイルです。\n";

                                            #region 対応拡張子チェック

                                            if (SelbeZa.common_compress.check_comp_extension(compname, false, false))
                                            {
                                                mes += "解凍を実行しますか？\n内容を表示しますか？" +
                                                    "\n\n※圧縮ファイルが一旦テンポラリーに解凍され、中の圧縮ファイルの解凍後に削除されます。";
                                                mb.ButtonText.Yes = "解凍実行";
                                                mb.ButtonText.No = "内容表示";
                                                mb.ButtonText.Cancel = "キャンセル";
                                                System.Windows.Forms.DialogResult dr = mb.Show(mes, "圧縮ファイル内の圧縮ファイルの扱い", MessageBoxButtons.YesNoCancel);

                                                // Cancel here abandons the remaining selected names
                                                // as well and returns true.
                                                if (dr == DialogResult.Cancel) { return true; }

                                                //書庫ファイル解凍
                                                sub_compsel_list.Clear();
                                                // The first extraction takes only this nested
                                                // archive, named as it is listed.
                                                sub_compsel_list.Add(name);
                                                string comp_proc_err_mes;

                                                //デフォルトテンポラリーではなく一時ディレクトリを作る
                                                int f_num = 0;
                                                string tmp_targetpath;
                                                do
                                                {
                                                    // f_num is incremented before its first use, so
                                                    // numbered folder names start at "1". If "1" and "2"
                                                    // already exist under temporary_dir, the loop
                                                    // settles on "3".
                                                    f_num++;
                                                    tmp_targetpath =
                                                        SelbeZa.common_path.common_dir_add(
                                                            Form1.temporary_dir, f_num.ToString());

                                                } while (Directory.Exists(tmp_targetpath));

                                                //解凍実行

                                                //解凍実行の場合
                                                if (dr == DialogResult.Yes)
                                                {
                                                    // Extract means two steps. First the nested archive
                                                    // is copied out to the numbered folder with no
                                                    // result display. Then that copy is extracted beside
                                                    // the outer archive.
                                                    common_compress.Exec_Setting exec_set =
                                                        new common_compress.Exec_Setting();
                                                    exec_set.res_disp_flg = false;

                                                    comp_proc_err_mes = string.Empty;
                                                    if (!uncomp_proc(
                                                            sub_compsel_list, string.Empty, tmp_targetpath,
                                                            false, ref comp_proc_err_mes, false, exec_set, false)
                                                        )
                                                    {
                                                        mes = "解凍失敗\n" + comp_proc_err_mes;
                                                        MessageBox.Show(mes, "解凍結果",
                                                            MessageBoxButtons.OK);
                                                        // On failure, the message is shown and the loop
                                                        // moves on to the next name. comp_que_exec below is
                                                        // skipped for this name.
                                                        continue;
                                                    }

                                                    // This is where the first step left the nested
                                                    // archive: the numbered folder joined with its name
                                                    // inside the outer archive.
                                                    string tmp_compname =
                                                        common_path.common_dir_add(tmp_targetpath, compname);
                                                    // The second step's destination is the folder that
                                                    // contains the outer archive file.
                                                    string org_parent_path = SelbeZa.common_path.get_parent_path(comp_arc_path);

                                                    sub_compsel_list.Clear();
                                                    sub_compsel_list.Add(tmp_compname);

                                                    // delete_path tells the second extraction to remove
                                                    // the numbered folder once it is done.
                                                    SelbeZa.common_compress.Exec_Setting exec_set2 = new common_compress.Exec_Setting();
                                                    // 解凍後に一時ディレクトリを削除する
                                                    exec_set2.delete_path = tmp_targetpath;

                                                    comp_proc_err_mes = string.Empty;
                                                    if (!uncomp_proc(
                                                            sub_compsel_list, string.Empty, org_parent_path,
                                                            false, ref comp_proc_err_mes, false, exec_set2, false)
                                                        )
                                                    {
                                                        mes = "解凍失敗\n" + comp_proc_err_mes;
                                                        MessageBox.Show(mes, "解凍結果",
                                                            MessageBoxButtons.OK);
                                                        continue;
                                                    }
                                                }
                                                else
                                                {
                                                    // Show contents extracts the nested archive only to
                                                    // the numbered folder and sets disp_path to the
                                                    // extracted copy's path.
                                                    string tmp_compname =
                                                        common_path.common_dir_add(tmp_targetpath, compname);

                                                    SelbeZa.common_compress.Exec_Setting exec_set = new common_compress.Exec_Setting();
                                                    // disp_path is the extracted copy inside the
                                                    // numbered folder, which the second extraction in
                                                    // the Yes branch takes as its source.
                                                    exec_set.disp_path = tmp_compname;
                                                    // リザルト表示を行わない
                                                    exec_set.res_disp_flg = false;

                                                    comp_proc_err_mes = string.Empty;
                                                    if (!uncomp_proc(
                                                            sub_compsel_list, string.Empty, tmp_targetpath,
                                                            false, ref comp_proc_err_mes, false, exec_set, false)
                                                        )
                                                    {
                                                        mes = "解凍失敗\n" + comp_proc_err_mes;
                                                        MessageBox.Show(mes, "解凍結果",
                                                            MessageBoxButtons.OK);
                                                    }

                                                    //終了時削除リストに追加
                                                    this.proc_end_delete_path.Add(tmp_targetpath);
                                                }
                                                // comp_que_exec runs once for each nested archive
                                                // that was handled, in both branches, but not after
                                                // a failure that hit continue.
                                                this.comp_que_exec();
                                            }

                                            #endregion

                                            else
                                            {
                                                // A nested archive of a kind that cannot be
                                                // extracted is only reported, and the loop goes on.
                                                mes = "現状、解凍対象ではありません。";
                                                MessageBox.Show(mes, "圧縮ファイル内の圧縮ファイルの扱い",
                                                    MessageBoxButtons.OK);
                                            }
                                        }
                                        //通常実行
                                        else
                                        {
                                            // A plain file is queued twice: by its archive name
                                            // for extraction, and by its path after extraction for
                                            // running. For example, "docs/a.txt" runs as tmp_dir
                                            // combined with "docs/a.txt".
                                            comp_list.Add(name);
                                            exec_path_list.Add(System.IO.Path.Combine(tmp_dir, compname));
                                        }
                                    }
                                }

                                #region ターゲットディレクトリ

                                //圧縮ファイル内のファイルを実行
                                if (comp_list.Count > 0)
                                {
                                    // One confirmation lists every plain file queued for
                                    // extraction; Cancel returns true and nothing is extracted.
                                    if (System.Windows.Forms.MessageBox.Show(
                                        "以下は圧縮ファイル内のファイルです。直接実行しますか？\n\n" +
                                        SelbeZa.common.listString_to_String(comp_list, "\n") +
                                        "\n※圧縮ファイルが一旦テンポラリーに解凍され、実行終了時に削除されます。",
                                        "圧縮ファイル内のファイル実行確認",
                                        System.Windows.Forms.MessageBoxButtons.OKCancel) ==
                                        System.Windows.Forms.DialogResult.Cancel)
                                    {
                                        return true;
                                    }

                                    // A single extraction goes into tmp_dir, and the paths to run
                                    // are attached through exec_path_list.
                                    SelbeZa.common_compress.Exec_Setting exec_set = new common_compress.Exec_Setting();
                                    // リザルト表示を行わない
                                    exec_set.res_disp_flg = false;
                                    exec_set.exec_path_list = exec_path_list;

                                    string comp_proc_err_mes = string.Empty;
                                    if (!uncomp_proc(comp_list, string.Empty, tmp_dir, false, ref comp_proc_err_mes, false, exec_set, false))
                                    {
                                        MessageBox.Show("解凍失敗\n" + comp_proc_err_mes, "解凍結果", MessageBoxButtons.OK);
                                    }
                                }

                                #endregion
                            }

                            #endregion
                        }
                    }
                    finally
                    {
                        // The lists are emptied here on every exit from the try block, including
                        // the Cancel returns.
                        exec_path.Clear(); exec_path = null;
                        exec_path_list.Clear(); exec_path_list = null;
                        comp_list.Clear(); comp_list = null;
                        sub_compsel_list.Clear(); sub_compsel_list = null;

                    }
                }

                //一つ上のディレクトリを選択された時の分岐
                if (sub_list_flg)
                {
                    //一つ上のリストを表示
                    this.specified_path_disp(comp_path, false);
                    // Navigating to comp_path is treated as handled, so true is returned.
                    proc_end_flg = true;
                }
                #endregion
            }

            return proc_end_flg;
        }

        #endregion

        #region 監視

        /// <summary>
        /// Events are switched off before Dispose so no handler runs for this watcher afterwards.
        /// The field is passed by ref so that it can be set to null. A null watcher is left alone.
        /// </summary>
        private void watcher_end(ref FileSystemWatcher watcher)
        {
            if (watcher != null)
            {
                watcher.EnableRaisingEvents = false;
                watcher.Dispose();
                watcher = null;
            }
        }

        /// <summary>
        /// An existing folder gets a recursive watcher and, unless it is a drive root, a
        /// non-recursive watcher on its parent; a drive root has no parent, so parent_watcher is
        /// stopped. A path that does not exist gets only the parent watcher, and dir_watcher is
        /// stopped.
        /// </summary>
        private void watcher_start(string path)
        {
            if (string.IsNullOrEmpty(path)) { return; }

            if (SelbeZa.common_drive.Exists(path, true))
            {
                // The recursive watcher comes first; the parent watcher is then set, or for a
                // drive root stopped.
                this.watcher_proc(path, false);

                if (!SelbeZa.common_drive.is_drive_path(path))
                {
                    this.watcher_proc(SelbeZa.common_path.get_parent_path(path), true);
                }
                else
                {
                    this.watcher_end(ref parent_watcher);
                }
            }
            else
            {
                // For a path that is not a drive or folder, only its parent is watched.
                this.watcher_proc(SelbeZa.common_path.get_parent_path(path), true);
                this.watcher_end(ref dir_watcher);
            }
        }

        /// <summary>
        /// The old watcher of the chosen kind is disposed before the new one takes its field, so
        /// each field holds at most one live watcher. Only the watcher in dir_watcher includes
        /// subfolders.
        /// </summary>
        private void watcher_proc(string watch_path, bool parent_flg)
        {
            System.IO.FileSystemWatcher watcher = new FileSystemWatcher();
            bool subdir_flg;

            if (parent_flg)
            {
                this.watcher_end(ref parent_watcher);
                this.parent_watcher = watcher;
                subdir_flg = false;
            }
            else
            {
                this.watcher_end(ref dir_watcher);
                this.dir_watcher = watcher;
                subdir_flg = true;
            }
            // The path is cleaned before use, and the Path setter needs a folder that exists.
            watcher.Path = SelbeZa.common_path.path_clean(watch_path);
            // An empty Filter makes FileSystemWatcher report every file in the folder.
            watcher.Filter = "";
            // With the form as SynchronizingObject, events are raised on the UI thread, so the
            // handlers can update the tree and list directly.
            watcher.SynchronizingObject = this;
            // Name, size and last-write changes are reported. Attribute and security changes are
            // not, so they cause no refresh.
            watcher.NotifyFilter = (System.IO.NotifyFilters.FileName | System.IO.NotifyFilters.DirectoryName | System.IO.NotifyFilters.Size | System.IO.NotifyFilters.LastWrite);

            // サブディレクトリまでの更新監視の場合
            watcher.IncludeSubdirectories = subdir_flg;

            // Add event handlers.
            watcher.Changed += new System.IO.FileSystemEventHandler(watcher_Changed);       // 更新
            // Created and Deleted share the Changed handler; only Renamed needs its own because it
            // carries the old path.
            watcher.Created += new System.IO.FileSystemEventHandler(watcher_Changed);       // 作成
            watcher.Deleted += new System.IO.FileSystemEventHandler(watcher_Changed);       // 削除
            watcher.Renamed += new System.IO.RenamedEventHandler(watcher_Renamed);          // リネーム

            // Begin watching. Under Mono a folder with a subfolder it may not read (such as "/",
            // which holds /proc) cannot be watched, and is then shown without watching.
            try
            {
                // If enabling fails, the watcher stays in its field without raising events, and a
                // later watcher_end still disposes it.
                watcher.EnableRaisingEvents = true;
            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// Changed, Created and Deleted events all arrive here, and an empty old path is passed on.
        /// </summary>
        private void watcher_Changed(object source, System.IO.FileSystemEventArgs e)
        {
            // Show that a file has been changed. 
            System.IO.FileSystemWatcher watcher = (System.IO.FileSystemWatcher)source;

            // source is always one of the watchers created in watcher_proc, so the cast holds.
            this.watcher_reflect(watcher, e.ChangeType, e.FullPath, string.Empty);
        }

        // Rename event handler.
        private void watcher_Renamed(object source, System.IO.RenamedEventArgs e)
        {
            System.IO.FileSystemWatcher watcher = (System.IO.FileSystemWatcher)source;

            // Renames pass the old full path so the folder the item left can also be refreshed.
            this.watcher_reflect(watcher, e.ChangeType, e.FullPath, e.OldFullPath);
        }

        //反映処理
        private void watcher_reflect(FileSystemWatcher watcher, System.IO.WatcherChangeTypes change_type,
            string change_path, string old_path)
        {
            // Refreshes the folder that holds the changed item; for a rename, it also refreshes
            // the folder the item moved into. For example, renaming C:\a\x.txt to C:\b\x.txt
            // refreshes C:\a and C:\b, while a rename within C:\a refreshes only C:\a.
            string parent_path;
            string new_parent_path = string.Empty;


            if (change_type == System.IO.WatcherChangeTypes.Renamed)
            {
                // For a rename, parent_path comes from the old path, so the folder the item left
                // is the one refreshed first.
                parent_path = SelbeZa.common_path.get_parent_path(old_path);
                string change_parent_path = SelbeZa.common_path.get_parent_path(change_path);
                if (!common_path.path_equals(parent_path, change_parent_path))
                {
                    // new_parent_path is set only when the new parent differs, so a rename inside
                    // one folder refreshes it just once.
                    new_parent_path = change_parent_path;
                }
            }
            else
            {
                // For other changes, the parent of the changed path is the folder to refresh.
                parent_path = SelbeZa.common_path.get_parent_path(change_path);
            }

            // list_disp_start pumps messages, so the next watcher event would run inside this
            // refresh, and so on while a job keeps writing. One refresh runs at a time; an event
            // raised during it gets no refresh of its own.
            if (!watcher_reflect_flg)
            {
                // The flag is set before the refresh and cleared in finally, so an exception
                // inside the refresh cannot block every later event.
                watcher_reflect_flg = true;
                try
                {
                    this.tree_list_update(parent_path);

                    if (new_parent_path != string.Empty)
                    {
                        // The second folder is refreshed within the same guarded block.
                        tree_list_update(new_parent_path);
                    }
                }
                finally
                {
                    watcher_reflect_flg = false;
                }
            }

            // This runs for every event, including those whose refresh was skipped because one was
            // already running.
            SelbeZa.common_compress.change_file_info(change_path);
        }

        /// <summary>
        /// Refreshes a folder and may be called from another thread. InvokeRequired is tested on
        /// textBox1, which belongs to the form's thread, and the call is then sent through Invoke
        /// so that its bool result comes back to the caller.
        /// </summary>
        private bool tree_list_update_callback(string dir_path)
        {
            if (textBox1.InvokeRequired)
            {
                SelbeZa.common_drive.Update_Callback update_callback = new SelbeZa.common_drive.Update_Callback(this.tree_list_update_callback);
                // Invoke blocks until the UI thread has run tree_list_update and returns its
                // result as an object, which is then cast back to bool.
                return (bool)this.Invoke(update_callback, dir_path);
            }
            else
            {
                return this.tree_list_update(dir_path);
            }
        }

        //ツリー・リスト更新
        private bool tree_list_update(string dir_path)
        {
            // Returns false only when dir_path is a drive node whose drive no longer exists. A
            // path that is not in the tree returns true and only gets the list check below.
            bool ret_flg = true;

            //ツリーを探す
            TreeNode node = SelbeZa.common_tree.get_node(this.treeView1.Nodes, dir_path);
            if (node != null)
            {
                //ツリーにある場合

                //ドライブでなくなった場合
                if (SelbeZa.common_drive.is_drive_path(dir_path) &&
                    !SelbeZa.common_drive.drive_exists(dir_path))
                {
                    //ドライブ設定
                    SelbeZa.common_tree.node_drive_set(this.treeView1, this.imageList2);
                    // The whole drive list was just rebuilt. False tells the double-click handlers
                    // not to report a drive failure as well.
                    ret_flg = false;
                }
                else if (node.IsExpanded)
                {
                    //ノード展開
                    SelbeZa.common_tree.node_BeforeExpand(node, false,
                        string.Empty, this.Form2Obj.checkBox12.Checked,
                        this.Form2Obj.checkBox13.Checked && this.Form2Obj.radioButton22.Checked,
                        this.Form2Obj.checkBox21.Checked, this.get_retry_level(),
                        this.Form2Obj.checkBox30.Checked,
                        this.Form2Obj.checkBox31.Checked,
                        this.imageList2, false);
                }
            }

            // This list check runs even after a missing drive caused the rebuild. The list is
            // redrawn only when the refreshed folder is the one it currently shows.
            if (SelbeZa.common_path.path_equals(dir_path, this.now_comp_disp_path))
            {
                // The list is redrawn from now_comp_disp_path with an empty second argument and
                // false.
                this.list_item_disp(this.now_comp_disp_path, string.Empty, false);
            }

            return ret_flg;
        }

        #endregion

        #region 検索のイベント関係

        // 書庫拡張子変更時
        private void comboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Mirrors this form's archive-type choice into Form2Obj; only this direction is
            // handled here.
            this.Form2Obj.comboBox7.SelectedItem = comboBox1.SelectedItem;
        }

        // 書庫モード参照変更：メイン検索窓 
        private void radioButton4_CheckedChanged(object sender, System.EventArgs e)
        {
            // Mirrors the search-box archive option into Form2Obj's matching radio button.
            Form2Obj.radioButton17.Checked = radioButton4.Checked;
        }

        // 書庫モード参照変更：書庫内検索窓 
        private void radioButton5_CheckedChanged(object sender, System.EventArgs e)
        {
            // Mirrors the in-archive search option in the same way.
            Form2Obj.radioButton18.Checked = radioButton5.Checked;
        }

        #endregion

        #region 圧縮解凍対象

        /// <summary>
        /// Compresses every selected path through comp_proc. dialog_flg is true for the commands
        /// that ask for an archive name and false for "compress here". A missing node path does
        /// nothing, and an empty selection shows a message instead.
        /// </summary>
        private void comp_mode_comp(bool dialog_flg)
        {
            string path = this.get_node_path();
            string error_msg = string.Empty;

            List<string> path_list = new List<string>();

            #region 未実行

            if (string.IsNullOrEmpty(path)) { return; }

            #endregion

            try
            {
                // The list created above is replaced by the selection, and the finally block
                // clears whichever list is held.
                path_list = this.get_all_select_path();

                if (path_list.Count > 0)
                {
                    //圧縮実行

                    if (comp_proc(null, path_list, string.Empty, dialog_flg, ref error_msg, false, null, false))
                    {
                        //正常
                    }
                    else
                    {
                        // The reason comes back through error_msg.
                        MessageBox.Show("圧縮失敗\n" + error_msg, "圧縮結果", MessageBoxButtons.OK);
                    }
                }
                else
                {
                    MessageBox.Show("有効なパスがありませんでした。", "圧縮結果", MessageBoxButtons.OK);
                }
            }
            finally
            {
                path_list.Clear(); path_list = null;

            }
        }

        /// <summary>
        /// The extract counterpart to comp_mode_comp: it uses the same checks and messages and
        /// calls uncomp_proc with no destination.
        /// </summary>
        private void comp_mode_uncomp(bool dialog_flg)
        {
            string path = this.get_node_path();
            string comp_error_msg = string.Empty;

            #region 未実行

            // The check runs before the list is created, so a missing node path allocates nothing.
            if (string.IsNullOrEmpty(path)) { return; }
            List<string> path_list = new List<string>();

            #endregion

            try
            {
                path_list = this.get_all_select_path();

                // An empty selection is reported rather than passing an empty list to uncomp_proc.
                if (path_list.Count > 0)
                {
                    //解凍実行

                    if (!uncomp_proc(path_list, string.Empty,
                            null, dialog_flg, ref comp_error_msg, false, null, false))
                    {
                        // comp_error_msg holds the reason uncomp_proc reported.
                        MessageBox.Show("解凍失敗\n" + comp_error_msg,
                            "解凍結果", MessageBoxButtons.OK);
                    }
                }
                else
                {
                    MessageBox.Show("有効なパスがありませんでした。", "解凍結果", MessageBoxButtons.OK);
                }
            }
            finally
            {
                path_list.Clear(); path_list = null;

            }
        }

        #endregion

        #region ボタン処理

        //圧縮ボタン
        private void button9_Click(object sender, System.EventArgs e)
        {
            //ダイアログ表示なし
            this.comp_mode_comp(false);
        }

        //圧縮書庫名指定ボタン押下
        private void button10_Click(object sender, EventArgs e)
        {
            //ダイアログを表示する
            comp_mode_comp(true);
        }

        //解凍ボタン
        private void button11_Click(object sender, System.EventArgs e)
        {
            //ダイアログ表示なし
            this.comp_mode_uncomp(false);
        }

        //解凍指定
        private void button12_Click(object sender, EventArgs e)
        {
            //ダイアログを表示する
            this.comp_mode_uncomp(true);
        }

        #endregion

        #region フォーカス処理

        /// <summary>
        /// The two focus flags are always set as a pair, so at most one is true. They decide
        /// whether later commands act on the tree or the list.
        /// </summary>
        private void treeView1_Enter(object sender, EventArgs e)
        {
            this.tree_forcus_flg = true;
            this.list_forcus_flg = false;

            // The status path is updated as soon as focus moves.
            this.comp_path_disp();
        }

        /// <summary>
        /// The list gets the same handling as the tree, with the flags reversed.
        /// </summary>
        private void listView2_Enter(object sender, EventArgs e)
        {
            this.tree_forcus_flg = false;
            this.list_forcus_flg = true;

            // The status path follows the list as well.
            this.comp_path_disp();
        }

        private void listView2_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the selection refreshes the path display while the list keeps focus.
            this.comp_path_disp();
        }

        /// <summary>
        /// Copies the selected path into textBox1 only when checkBox29 on Form2Obj is checked. The
        /// node path always goes to path_disp_proc with true, so the status bar changes only while
        /// compress_mode is on.
        /// </summary>
        private void comp_path_disp()
        {
            if (this.Form2Obj.checkBox29.Checked)
            {
                this.textBox1.Text = this.get_one_of_select_path(false);
            }

            this.path_disp_proc(get_node_path(), true);
        }

        /// <summary>
        /// 表示パスをステータスバーに展開
        /// </summary>
        /// <param name="path">表示するパス</param>
        /// <param name="comp_mode_flg">解凍パスならTrue</param>
        /// <returns>無し</returns>
        private void path_disp_proc(string path, bool comp_mode_flg)
        {
            //圧縮モードで解凍パスの場合
            if (this.compress_mode && comp_mode_flg)
            {
                // The label and path change only when the mode matches the flag. For example, when
                // compress_mode is false and the flag is true, the status bar keeps its text.
                toolStripStatusLabel3.Text = "　表示パス：";
                toolStripStatusLabel4.Text = path;
            }
            //検索モードで検索パスの場合
            else if (!this.compress_mode && !comp_mode_flg)
            {
                // Search mode writes the same labels under the search-path caption.
                toolStripStatusLabel3.Text = "　検索パス：";
                toolStripStatusLabel4.Text = path;
            }
        }

        #endregion

        #region リスト関係

        /// <summary>
        /// The shared sorter is attached on each click and told which column was clicked before
        /// Sort runs.
        /// </summary>
        private void listView2_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            // Attaching the sorter here means the list is unsorted until the first column click.
            this.listView2.ListViewItemSorter = listViewItemSorter;
            listViewItemSorter.Column = e.Column;
            this.listView2.Sort();
        }

        #endregion

        #region 右クリックメニュー操作
        //書庫モード：ここで圧縮（ダイアログ表示OFF）
        private void CompModeCompHereToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.comp_mode_comp(false);
        }

        //書庫モード：圧縮書庫名指定（ダイアログ表示ON）
        private void CompModeCompFileToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.comp_mode_comp(true);
        }

        //書庫モード：ここで解凍（ダイアログ表示OFF）
        private void CompModeUnCompHereToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.comp_mode_uncomp(false);
        }

        //書庫モード：解凍場所指定（ダイアログ表示ON）
        private void CompModeUnCompFileToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.comp_mode_uncomp(true);
        }

        /// <summary>
        /// Runs auto_run_exec for the node path without checking whether the path is empty.
        /// </summary>
        private void CompModeAutoExecToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            SelbeZa.common_drive.auto_run_exec(get_node_path());
        }

        //書庫モード：開く
        private void CompModeExecuteToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // The menu's open command shares execute_proc with the list double-click.
            this.execute_proc();
        }

        //書庫モード：削除
        private void CompModeDeleteToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Delete from the menu always passes true for recycler_flg.
            this.delete_proc(true);
        }

        /// <summary>
        /// Inside an archive, the deletion goes through comp_del_proc once the archive type is
        /// checked and the user confirms. Anywhere else, common_file.delete_proc removes the
        /// selection, the list reflects the results, and an undo entry is recorded.
        /// </summary>
        private void delete_proc(bool recycler_flg)
        {
            string path = this.get_node_path();
            if (string.IsNullOrEmpty(path)) { return; }

            List<string> path_list = this.get_all_select_path();

            SelbeZa.common_file.Success_Data success_data = new SelbeZa.common_file.Success_Data();
            try
            {
                // The archive route is taken when the node path lies inside an archive and either
                // the list has focus, or the tree has focus and arc_contents_check accepts the
                // path.
                string comp_arc_path = SelbeZa.common_compress.get_arc_path(path, false);
                if (null != comp_arc_path &&
                    (this.list_forcus_flg ||
                    (this.tree_forcus_flg && SelbeZa.common_compress.arc_contents_check(path))))
                {
                    //書庫ファイルなら

                    //削除対応書庫かチェック
                    string mes;
                    // An archive type that cannot delete entries stops here, before any
                    // confirmation is shown.
                    if (!SelbeZa.common_compress.exec_check(
                            SelbeZa.common_compress.Comp_Kind.delete, path))
                    {
                        mes = "圧縮ファイル「" + comp_arc_path + "」内のファイルを削除しようとしています。" +
                            "\nこの圧縮ファイルの種類は削除に対応しておりません。";
                        MessageBox.Show(mes, "圧縮ファイル内操作エラー", MessageBoxButtons.OK);
                        return;
                    }

                    mes = "圧縮ファイル「" + comp_arc_path + "」内のファイルを削除しようとしています。\n実行しますか？";

                    // Cancel returns before anything is deleted; the finally block still disposes
                    // success_data.
                    if (DialogResult.Cancel ==
                        MessageBox.Show(mes, "圧縮ファイル内操作確認", MessageBoxButtons.OKCancel))
                    {
                        return;
                    }

                    List<string> sub_path_list = new List<string>();

                    foreach (string p in path_list)
                    {
                        string comp_name = SelbeZa.common_compress.get_arc_target_name(
                        comp_arc_path, p);

                        // Each selection is turned into its name inside the archive and added with
                        // a flag saying whether it is a folder there.
                        common_path.add_path_list(comp_name,
                            SelbeZa.common_compress.dir_exists(
                                comp_arc_path, comp_name, get_retry_level()),
                            sub_path_list, true, false);
                    }
                    string err_msg = string.Empty;

                    // All names are removed from the archive in one comp_del_proc call.
                    bool ret_code = comp_del_proc(
                        comp_arc_path, string.Empty,
                        sub_path_list, ref err_msg, false, null, false);

                    // The name list is cleared whatever the result was.
                    sub_path_list.Clear(); sub_path_list = null;

                    if (!ret_code)
                    {
                        mes = "圧縮ファイル内のファイル削除に失敗しました。\n\n" + err_msg;
                        MessageBox.Show(mes, "削除エラー", MessageBoxButtons.OK);
                    }
                }
                else
                {
                    //通常ドライブ

                    SelbeZa.common_file.delete_proc(path_list, recycler_flg, false, false, false, true,
                        Form2Obj.checkBox17.Checked, success_data);

                    // success_data, filled by delete_proc, tells del_res_reflect which paths were
                    // actually removed.
                    this.del_res_reflect(success_data, path_list, false);

                    // The undo entry records the deletion under the folder common to all selected
                    // paths.
                    SelbeZa.common_undo.set_undo_data(SelbeZa.common_file.Ctrl_Kind.delete,
                        success_data, SelbeZa.common_path.get_common_dir(path_list, true));
                }
            }
            finally
            {
                // success_data is disposed on every exit, including the early returns in the
                // archive route.
                success_data.Dispose();
                path_list.Clear(); path_list = null;

            }
        }

        //書庫モード：コピー
        private void CompModeCopyToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Copy and cut share one routine; the flag chooses between them.
            this.copy_or_cut_proc(false);
        }

        //書庫モード：切り取り
        private void CompModeCutToolStripMenuItem_Click(object sender, System.EventArgs e)
        {

            // Cut passes true to the same routine that Copy uses.
            this.copy_or_cut_proc(true);
        }

        //書庫モード：貼り付け
        private void CompModePasteToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Paste from the menu goes straight to paste_proc.
            this.paste_proc();
        }

        //貼り付け処理
        private void paste_proc()
        {
            // Pastes the clipboard contents. When a file is selected, the shown location is the
            // destination; otherwise the selected item is. For example, with C:\d\a.txt selected,
            // the paste goes into the shown folder.
            string path = this.get_node_path();
            if (string.IsNullOrEmpty(path)) { return; }

            string select_path = this.get_one_of_select_path(true);

            // A paste into an archive adds to it: it passes the trial check first, as the other
            // archive jobs do, and on success the archive is shown again, as a queued add does.
            string arc_dest = System.IO.File.Exists(select_path) ? path : select_path;
            // Both tests must pass: the destination must be an archive path, and PasteCheck must
            // succeed. Otherwise the plain paste below is used.
            if (SelbeZa.common_compress.arc_path_check(arc_dest) && SelbeZa.common_DD_and_CP.PasteCheck())
            {
                // On success the archive is opened again in compress mode. The method returns here
                // whether or not the paste succeeded.
                if (un_auth_exec_check() && SelbeZa.common_undo.paste(arc_dest))
                {
                    this.compress_mode_start(arc_dest);
                }
                // This return means an archive destination that passed PasteCheck never reaches
                // the plain paste below.
                return;
            }

            //ファイル選択時は表示中の場所に貼り付け
            if (System.IO.File.Exists(select_path))
            {
                // The tree is refreshed only after a successful paste whose selection is not an
                // archive path.
                if (SelbeZa.common_undo.paste(path) &&
                    !SelbeZa.common_compress.arc_path_check(select_path))
                {
                    this.tree_target_update(path);
                }
            }
            else
            {
                // When a folder is selected, it is both the paste destination and the tree target
                // refreshed afterwards.
                if (SelbeZa.common_undo.paste(select_path) &&
                    !SelbeZa.common_compress.arc_path_check(select_path))
                {
                    this.tree_target_update(select_path);
                }
            }
        }

        //コピー・切り取り処理
        private void copy_or_cut_proc(bool cut_flg)
        {
            string path = this.get_node_path();
            if (string.IsNullOrEmpty(path)) { return; }

            // With list focus, an archive node path means the selection is inside an archive, and
            // copying or cutting is refused. Tree focus on such a path is not refused.
            if (this.list_forcus_flg && SelbeZa.common_compress.arc_path_check(path))
            {
                MessageBox.Show("圧縮ファイル内のファイルのコピー・切り取りは対応しておりません。",
                    "圧縮ファイル操作エラー", MessageBoxButtons.OK);
                return;
            }

            // The selection list is cleared only at the end of the normal path; the early returns
            // below skip that clear.
            List<string> path_list = this.get_all_select_path();

            if (path_list.Count > 0)
            {
                if (cut_flg)
                {
                    SelbeZa.common_DD_and_CP.CutFiles(path_list);
                }
                else
                {
                    SelbeZa.common_DD_and_CP.CopyFiles(path_list);
                }
            }
            else
            {
                // An empty selection is reported as no tree item being selected, whichever control
                // has focus.
                MessageBox.Show("ツリーが選択されていません。", "コピー・切り取りエラー", MessageBoxButtons.OK);
                return;
            }

            path_list.Clear(); path_list = null;
        }

        //書庫モード：新規フォルダー
        private void CompModeNewDirToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Creates a folder named after "新しいフォルダー" in the node's folder; new_file_path works
            // out the final name. Any exception is shown as a message.
            try
            {
                string path = this.get_node_path();
                if (string.IsNullOrEmpty(path)) { return; }

                // new_file_path is given the default name joined to the node path, with
                // file_name_rear as the kind of place to add to.
                string new_name = SelbeZa.common_file.new_file_path(
                    SelbeZa.common_path.common_dir_add(path, "新しいフォルダー"),
                    SelbeZa.common_file.Add_Place_Kind.file_name_rear, string.Empty);

                // The second argument is true here and false in the new-file handler below. The
                // node or list item is added only when create succeeds.
                if (SelbeZa.common_undo.create(new_name, true, true))
                {
                    //アンドゥデータ登録
                    if (tree_forcus_flg)
                    {
                        //ツリー状にディレクトリ追加
                        SelbeZa.common_tree.node_add(this.treeView1.Nodes, new_name, true, true, this.imageList2);

                        //ノード選択
                        SelbeZa.common_tree.node_select(this.treeView1, new_name);

                        //ノード編集
                        if (this.treeView1.SelectedNode != null)
                        {
                            // The new node is selected first and then put into label edit, so the
                            // user can rename it straight away.
                            this.treeView1.SelectedNode.BeginEdit();
                        }
                    }
                    else if (list_forcus_flg)
                    {
                        //リストに追加
                        comp_list_add(new System.IO.DirectoryInfo(new_name), -1);

                        // Update runs before the item is searched for in the file-name column, so
                        // the new item is drawn first.
                        this.listView2.Update();

                        //追加したアイテムを選択
                        SelbeZa.common_ListView.listView_select(this.listView2,
                            common_path.get_file_name(new_name), (int)def.comp_mode_columns.file_name, true);

                        // Label editing starts on the focused item, which the listView_select call
                        // above is expected to set; with no focused item, no edit starts.
                        if (this.listView2.FocusedItem != null)
                        {
                            this.listView2.FocusedItem.BeginEdit();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("フォルダーの生成に失敗しました。\n" + ex.Message, "フォルダー生成エラー", MessageBoxButtons.OK);
            }
        }

        //書庫モード：新規ファイル
        private void CompModeNewFileToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Creates a text file named after "新しいテキスト.txt" in the node's folder; any exception is
            // shown as a message.
            try
            {
                string path = this.get_node_path();
                if (string.IsNullOrEmpty(path)) { return; }
                string new_name =
                    SelbeZa.common_file.new_file_path(
                        SelbeZa.common_path.common_dir_add(path, "新しいテキスト.txt"),
                        SelbeZa.common_file.Add_Place_Kind.file_name_rear, string.Empty);

                // Unlike the folder case, the new file is always added to the list, whichever
                // control has focus.
                if (SelbeZa.common_undo.create(new_name, false, true))
                {
                    //アンドゥデータ登録
                    //リストに追加
                    comp_list_add(new System.IO.FileInfo(new_name), -1);

                    this.listView2.Update();

                    //追加したアイテムを選択
                    SelbeZa.common_ListView.listView_select(this.listView2,
                        common_path.get_file_name(new_name), (int)def.comp_mode_columns.file_name, true);
                    // Editing starts only when the select call left a focused item.
                    if (listView2.FocusedItem != null)
                    {
                        this.listView2.FocusedItem.BeginEdit();
                    }


                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("ファイルの生成に失敗しました。\n" + ex.Message, "ファイル生成エラー", MessageBoxButtons.OK);
            }
        }

        // 書庫モード：名前の変更
        private void CompModeNameChangeToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // With tree focus the selected node goes into label edit; with list focus, only the
            // first selected item does.
            if (this.tree_forcus_flg)
            {
                this.treeView1.SelectedNode.BeginEdit();
            }
            else if (list_forcus_flg && this.listView2.SelectedItems.Count > 0)
            {
                listView2.SelectedItems[0].BeginEdit();
            }
        }

        // 書庫モード：元に戻す
        private void CompModeUndoToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Undo and redo run through undo_proc and redo_proc, which this menu shares with the
            // rest of the form.
            this.undo_proc();
        }

        // 書庫モード：やり直し
        private void CompModeRedoToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.redo_proc();
        }

        //書庫モード：フォーマット
        private void CompModeFormatToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Formatting is offered only from the tree. Watchers are stopped first: parent_watcher
            // when it watches exactly the selected path, and dir_watcher when
            // check_parent_item_exists accepts its path against the selected one. Neither watcher
            // is restarted here.
            if (this.tree_forcus_flg)
            {
                //フォーカスがツリー側であることが良い（それ以外は今のところ未定なので無視）

                string select_path = SelbeZa.common_tree.get_select_node_path(this.treeView1);

                if (!string.IsNullOrEmpty(select_path))
                {
                    // format_possible must accept the path before any watcher is stopped.
                    if (SelbeZa.common_drive.format_possible(select_path))
                    {
                        if (this.parent_watcher != null &&
                            common_path.path_equals(parent_watcher.Path, select_path))
                        {
                            //最上位凍結
                            this.watcher_end(ref parent_watcher);
                        }
                        if (this.dir_watcher != null &&
                            common_path.check_parent_item_exists(dir_watcher.Path, select_path))
                        {
                            //親のディレクトリ監視凍結
                            this.watcher_end(ref dir_watcher);
                        }

                        //フォーマット
                        common_drive.format_drive(select_path);
                    }
                }
            }
        }

        //書庫モード：取り出し（リムーバブル）
        private void CompModeEjectToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // The menu item's own text is passed on, because eject_proc derives the eject kind
            // from it.
            this.eject_proc(this.CompModeEjectToolStripMenuItem.Text);
        }

        /// <summary>
        /// ドライブのイジェクト・ロード処理
        /// </summary>
        /// <param name="menu_text">メニュー名（イジェクト・ロード・取り出し）</param>
        /// <returns>無し</returns>
        private void eject_proc(string menu_text)
        {
            //ツリー表示時
            if (this.tree_forcus_flg)
            {

                // Uses the same watcher shutdown as the format command, but no format_possible
                // check is made first.
                string select_path = SelbeZa.common_tree.get_select_node_path(this.treeView1);

                if (!string.IsNullOrEmpty(select_path))
                {
                    if (this.parent_watcher != null &&
                        common_path.path_equals(parent_watcher.Path, select_path))
                    {
                        //最上位凍結
                        this.watcher_end(ref parent_watcher);
                    }
                    if (this.dir_watcher != null &&
                        common_path.check_parent_item_exists(dir_watcher.Path, select_path))
                    {
                        //親のディレクトリ監視凍結
                        this.watcher_end(ref dir_watcher);
                    }

                    // The kind is the position of the menu text in Eject_String, so the text must
                    // match one entry exactly; for example, the first entry gives kind 0.
                    SelbeZa.common_drive.Eject_Kind eject_kind =
                        (SelbeZa.common_drive.Eject_Kind)Array.IndexOf(
                        SelbeZa.common_drive.Eject_String, menu_text);

                    //実行
                    if (SelbeZa.common_drive.drive_eject_or_load(select_path, eject_kind))
                    {
                        //ツリー・リスト更新
                        this.tree_list_update(select_path);
                    }
                }
            }
        }

        private void CompModeSafeToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // The safe-removal item differs only by its text, which selects another Eject_Kind.
            this.eject_proc(this.CompModeSafeToolStripMenuItem.Text);
        }

        // マウント
        private void CompModeMountToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // Mounts the single selected path; an empty result from mount_proc means failure, and
            // err_msg gives the reason.
            string path = get_one_of_select_path(false);

            if (!string.IsNullOrEmpty(path))
            {
                string mount_result = SelbeZa.common_drive.mount_proc(path);
                if (string.IsNullOrEmpty(mount_result))
                {
                    MessageBox.Show("「" + path + "」のマウントに失敗しました。\n" + SelbeZa.common_drive.err_msg,
                        "マウントエラー", MessageBoxButtons.OK);
                    return;
                }
                // On success the drive nodes are rebuilt so the mounted drive appears in the tree.
                SelbeZa.common_tree.node_drive_set(this.treeView1, this.imageList2);
            }
        }

        // プロパティ
        private void CompModePropertyToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            // With tree focus, the node path is used. With list focus, the selected item is used,
            // or the node path if nothing is selected. With neither flag set, prop_path stays
            // empty and no dialog opens.
            string check_path = this.get_node_path();
            string prop_path = string.Empty;
            if (string.IsNullOrEmpty(check_path)) { return; }


            //ツリー表示時
            if (tree_forcus_flg)
            {
                prop_path = check_path;
            }
            else if (list_forcus_flg)
            {
                string path = get_one_of_select_path(false);
                if (string.IsNullOrEmpty(path))
                {
                    prop_path = check_path;
                }
                else
                {
                    prop_path = path;
                }
            }

            if (prop_path != string.Empty)
            {
                // The dialog opens only when one of the focus branches above chose a path.
                SelbeZa.common_drive.property_dialog(prop_path);
            }
        }

        #endregion


        private void CompModeSearchToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The search menu item leaves archive mode through compress_mode_end.
            compress_mode_end();
        }
    }
}
