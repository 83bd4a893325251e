/*
 * Handles user input for the form's compressed-file mode: renaming in the folder tree and file
 * list, building the right-click menu, keyboard shortcuts, undo and redo, drag and drop, and the
 * compress and extract buttons. The handlers read the current location from get_node_path or the
 * clicked node, check it with common_drive and common_compress, and then pass the work to helpers
 * such as comp_rename_proc, common_undo and common_DD_and_CP. Paths inside an archive go a
 * separate way from plain files and folders. Cross-thread setters marshal label and progress
 * updates onto the UI thread. A timer and WndProc handle background upkeep, device changes and
 * messages from other processes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Security.Principal;
using System.Windows.Forms;
using SelbeZa;

namespace DirectoryFileSearch
{
    public partial class Form1 : Form
    {
        //重複部分

        private void CompModeSearchAddToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Adds each selected path to Form2Obj's search targets. Paths that exist as files go
            // through add_file and folders go through add_dir. A path that is neither is skipped
            // and gives no message.
            string path = get_node_path();
            if (String.IsNullOrEmpty(path))
            {
                return;
            }

            // When the list has focus and the node path itself exists as a file, the command is
            // refused before any path is added.
            if (list_forcus_flg && common_drive.Exists(path, false))
            {
                MessageBox.Show("圧縮ファイル内のファイルを検索対象とすることはできません。",
                    "圧縮ファイル操作エラー", MessageBoxButtons.OK);
                return;
            }

            List<string> paths = get_all_select_path();
            // add_file and add_dir both append their errors to this string through ref. One
            // message box then reports every failure after the loop, instead of one box per path.
            string msg = string.Empty;
            bool file_flg = true;
            bool dir_flg = true;
            foreach (string target in paths)
            {
                if (common_drive.Exists(target, false) == true)
                {
                    if (Form2Obj.add_file(target, null, ref msg) == false)
                    {
                        file_flg = false;
                    }
                }
                else if (common_drive.Exists(target, true) == true)
                {
                    if (Form2Obj.add_dir(target, ref msg) == false)
                    {
                        dir_flg = false;
                    }
                }
            }

            // The title shows which kinds failed. If only a folder failed, the title is the
            // directory part plus the error suffix. If both failed, the two parts are joined with
            // "・" before the suffix.
            if (msg != string.Empty)
            {
                string title;
                title = string.Empty;
                if (file_flg == false)
                {
                    title += "ファイル指定";
                }
                if (dir_flg == false)
                {
                    if (title != string.Empty)
                    {
                        title += "・";
                    }
                    title += "ディレクトリ指定";
                }
                title += "追加エラー";
                MessageBox.Show(msg, title, MessageBoxButtons.OK);
            }
        }

        //固有部分

        private void treeView1_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Root nodes can never be renamed. A node inside an archive can be renamed only if
            // exec_check allows a rename there. Any other node is left editable.
            if (e.Node.Parent == null)
            {
                e.CancelEdit = true;
                return;
            }
            string node_path = e.Node.GetFullPath();
            if (common_compress.arc_contents_check(node_path) == true)
            {
                if (common_compress.exec_check(common_compress.Comp_Kind.rename, node_path) == false)
                {
                    e.CancelEdit = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Commits a tree rename. An archive entry is renamed through comp_rename_proc. Anything
        /// else is renamed through common_undo.rename so the rename can be undone.
        /// </summary>
        private void treeView1_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            //キャンセルされていない場合
            if (e.Label != null)
            {
                //現在の選択ノードの親のNodesで反復処理
                if (e.Node.Parent != null)
                {
                    //新しく入力されたラベルが空の時は編集をキャンセル
                    if (string.IsNullOrEmpty(e.Label))
                    {
                        // An empty label cancels the edit, which keeps the old name.
                        e.CancelEdit = true;
                        return;
                    }
                    string old_path = e.Node.GetFullPath();
                    // The duplicate check compares sibling Text with ==, so it is exact and
                    // case-sensitive. The list view's check uses path_equals instead.
                    foreach (TreeNode n in e.Node.Parent.Nodes)
                    {
                        //編集したノードではなく、新しく入力されたラベルと同じ名前のノードが見つかった場合
                        if (n != e.Node && n.Text == e.Label)
                        {
                            //見つけたら処理は終わり
                            MessageBox.Show("同名のノードがすでにあります。",
                                "名前変更エラー", MessageBoxButtons.OK);
                            e.CancelEdit = true;
                            return;
                        }
                    }
                    // The new path is the old path's parent joined with the typed label. For
                    // example, parent C:\a with the label b2 gives C:\a\b2.
                    string new_path = common_path.common_dir_add(common_path.get_parent_path(old_path), e.Label);

                    // Inside an archive, the rename is done on the archive entry. Both paths are
                    // turned into names relative to the archive by get_arc_target_name.
                    if (common_compress.arc_contents_check(old_path) == true)
                    {
                        string arc_path;
                        arc_path = common_compress.get_arc_path(old_path, false);
                        if (arc_path != null)
                        {
                            string msg;
                            msg = string.Empty;
                            if (comp_rename_proc(arc_path, string.Empty,
                                                    common_compress.get_arc_target_name(arc_path, old_path),
                                                    common_compress.get_arc_target_name(arc_path, new_path), ref msg) == false)
                            {
                                MessageBox.Show(msg, "名前変更エラー", MessageBoxButtons.OK);
                            }
                        }
                        // The edit is cancelled whether or not the archive rename worked, and also
                        // when no archive path was found. So the node text is never changed by
                        // this edit itself.
                        e.CancelEdit = true;
                        return;
                    }
                    else
                    {
                        //AfterLabelEditはDeselect後に発生する為に
                        //e.Node.Select();しないで直接使う
                        if (common_undo.rename(old_path, new_path) == false)
                        {
                            // If the rename fails, the edit is cancelled so the node keeps showing
                            // the name that is still on disk. On success the typed label stays.
                            MessageBox.Show("名前変更に失敗", "名前変更エラー", MessageBoxButtons.OK);
                            e.CancelEdit = true;
                            return;
                        }
                    }
                }
            }
        }

        private void treeView1_KeyUp(object sender, KeyEventArgs e)
        {
            // F2 starts editing on key release, as the existing comment says. F5 reloads the whole
            // tree.
            TreeView treeView = ((TreeView)(sender));
            //KeyUpで動かさないとForm_KeyDownで編集完了の操作ができなくなる
            if (e.KeyCode == Keys.F2)
            {
                //選択ノードがあり、LabelEditプロパティがtrueとき
                if (treeView.SelectedNode != null && treeView.LabelEdit)
                {
                    //編集を開始する
                    treeView.SelectedNode.BeginEdit();
                }
            }
            else if (e.KeyCode == Keys.F5)
            {
                tree_reflesh();
            }
        }

        private void listView2_BeforeLabelEdit(object sender, LabelEditEventArgs e)
        {
            // The list shows the contents of the selected tree node, so that node's path is the
            // folder being edited. When it is an archive, a rename must pass exec_check. Unlike
            // the tree, this check uses arc_path_check on the folder and not arc_contents_check on
            // the item.
            string input = get_node_path();
            if (String.IsNullOrEmpty(input))
            {
                return;
            }
            if (common_compress.arc_path_check(input) == true)
            {
                if (common_compress.exec_check(common_compress.Comp_Kind.rename, input) == false)
                {
                    e.CancelEdit = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Commits a rename in the file list. The old and new full paths are built by joining the
        /// shown folder with the item's first column and with the typed label.
        /// </summary>
        private void listView2_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            //キャンセルされていない場合
            if (e.Label != null)
            {
                if (string.IsNullOrEmpty(e.Label))
                {
                    e.CancelEdit = true;
                    return;
                }

                ListView listView = ((ListView)(sender));
                string input = get_node_path();
                if (String.IsNullOrEmpty(input))
                {
                    return;
                }
                // SubItems[0] holds the current name of the edited item, read before the label
                // changes.
                string old_path = common_path.common_dir_add(input, listView.Items[e.Item].SubItems[0].Text);
                string new_path = common_path.common_dir_add(input, e.Label);

                // Any other item whose name matches the label, as path_equals compares them,
                // blocks the rename. The message names the kind of thing found by checking what
                // already exists at new_path.
                foreach (ListViewItem li in listView.Items)
                {
                    //同名のファイルがあったらメッセージ表示
                    if (li.Index != e.Item && common_path.path_equals(li.Text, e.Label))
                    {
                        string item_kind;
                        if (common_drive.Exists(new_path, false))
                        {
                            item_kind = "ファイル";
                        }
                        else if (common_drive.Exists(new_path, true))
                        {
                            item_kind = "フォルダー";
                        }
                        else if (common_compress.arc_contents_check(new_path) == true)
                        {
                            // If new_path is archive content, the loop ends with no message and
                            // the rename goes on to the archive branch below.
                            break;
                        }
                        else
                        {
                            // The name matches another item, but new_path is not a file, a folder
                            // or archive content, so the kind shows as "???".
                            item_kind = "???";
                        }
                        MessageBox.Show("同名の" + item_kind + "がすでにあります。",
                            "名前変更エラー", MessageBoxButtons.OK);
                        e.CancelEdit = true;
                        return;
                    }
                }

                string arc_path;
                // Whether old_path lies in an archive decides the path. A non-null arc_path means
                // the rename goes to the archive entry, and the edit is then always cancelled.
                // Otherwise the file system is renamed through common_undo.
                arc_path = common_compress.get_arc_path(old_path, false);
                if (arc_path != null)
                {
                    string msg;
                    msg = string.Empty;
                    if (comp_rename_proc(arc_path, string.Empty,
                                            common_compress.get_arc_target_name(arc_path, old_path),
                                            common_compress.get_arc_target_name(arc_path, new_path), ref msg) == false)
                    {
                        MessageBox.Show(msg, "名前変更エラー", MessageBoxButtons.OK);
                    }
                    e.CancelEdit = true;
                    return;
                }
                else
                {
                    if (common_undo.rename(old_path, new_path) == false)
                    {
                        // On failure the edit is cancelled. On success the label stays as typed.
                        MessageBox.Show("名前変更で失敗しました。", "名前変更エラー", MessageBoxButtons.OK);
                        e.CancelEdit = true;
                        return;
                    }
                }
            }
        }

        private void listView2_KeyUp(object sender, KeyEventArgs e)
        {
            // F2 edits the focused item, not every selected item. F5 reloads the list for
            // now_comp_disp_path and leaves the tree as it is.
            ListView listView = ((ListView)(sender));
            //KeyUpで動かさないとForm_KeyDownで編集完了の操作ができなくなる
            if (e.KeyCode == Keys.F2)
            {
                //選択ノードがあり、LabelEditプロパティがtrueとき
                if (listView.FocusedItem != null && listView.LabelEdit)
                {
                    //編集を開始する
                    listView.FocusedItem.BeginEdit();
                }
            }
            else if (e.KeyCode == Keys.F5)
            {
                list_reflesh(now_comp_disp_path);
            }
        }

        /// <summary>
        /// Works out which context menu entries apply to the right-clicked spot, then shows, hides,
        /// enables or disables them by name. Each flag starts false and is set only in the branch
        /// that fits the target.
        /// </summary>
        private void contextMenuStrip4_Opening(object sender, CancelEventArgs e)
        {
            ContextMenuStrip cms = (ContextMenuStrip)sender;
            string input = string.Empty;
            bool comp_flg = false;
            bool ucomp_flg = false;
            bool write_flg = false;
            bool oper_flg = false;
            bool file_flg = false;
            bool delete_flg = false;
            bool copy_flg = false;
            bool name_flg = false;
            bool paste_flg = false;
            bool format_flg = false;
            bool eject_flg = false;
            bool safe_flg = false;
            bool prop_flg = false;
            bool mount_flg = false;
            bool auto_run_flg = false;
            common_drive.Eject_Kind eject_kind = common_drive.Eject_Kind.not_support;

            // context_node is reset on each opening, so it holds only the node under the cursor
            // for this menu.
            context_node = null;
            Point point;
            point = Control.MousePosition;
            if (cms.SourceControl == treeView1)
            {
                // Control.MousePosition is in screen coordinates, so it is turned into tree
                // coordinates before the hit test. With no node under the cursor, the menu is
                // cancelled.
                context_node = treeView1.GetNodeAt(treeView1.PointToClient(point));
                if (context_node == null)
                {
                    e.Cancel = true;
                    return;
                }
                // The clicked node is selected, so commands run from the menu act on the node that
                // was right-clicked.
                treeView1.SelectedNode = context_node;
                input = context_node.GetFullPath();
                // A drive root gets drive entries: auto-run, eject, format, safe removal, and
                // paste only when it can be written to. Rename, delete and copy stay off.
                if (common_drive.is_drive_path(input))
                {
                    auto_run_flg = common_drive.auto_run_possible(input);
                    eject_kind = common_drive.eject_possible(input);
                    if (eject_kind != common_drive.Eject_Kind.not_support)
                    {
                        eject_flg = true;
                    }
                    write_flg = common_path.write_possible(input);
                    if (write_flg)
                    {
                        paste_flg = common_DD_and_CP.PasteCheck();
                    }
                    format_flg = common_drive.format_possible(input);
                    oper_flg = true;
                    safe_flg = common_drive.safe_possible(input);
                }
                else
                {
                    // An existing folder gets the normal file entries plus compress. Paste is
                    // offered only when the folder can be written to and PasteCheck agrees.
                    if (common_drive.Exists(input, true))
                    {
                        file_flg = true;
                        name_flg = true;
                        copy_flg = true;
                        delete_flg = true;
                        oper_flg = true;
                        comp_flg = true;
                        write_flg = common_path.write_possible(input);
                        if (write_flg)
                        {
                            paste_flg = common_DD_and_CP.PasteCheck();
                        }
                    }
                    else
                    {
                        string arc_path;
                        // For a path that is not a folder on disk, a non-empty archive path means
                        // it is either inside an archive or is the archive file itself. A path
                        // that is neither leaves every flag false, so only Properties and the
                        // always-on entries show.
                        if (String.IsNullOrEmpty(arc_path = common_compress.get_arc_path(input, false)) == false)
                        {
                            // Entries inside an archive allow delete, add (paste) and rename only
                            // where exec_check allows each one. Copy and compress are never
                            // offered for them.
                            if (common_compress.arc_contents_check(input) == true)
                            {
                                oper_flg = true;
                                file_flg = true;

                                if (common_compress.exec_check(common_compress.Comp_Kind.delete, input) == true)
                                {
                                    delete_flg = true;
                                }
                                if (common_compress.exec_check(common_compress.Comp_Kind.add, input) == true)
                                {
                                    paste_flg = common_DD_and_CP.PasteCheck();
                                }
                                if (common_compress.exec_check(common_compress.Comp_Kind.rename, input) == true)
                                {
                                    name_flg = true;
                                }
                            }
                            else
                            {
                                // The archive file itself gets compress, extract, and file
                                // entries. Paste depends on the archive allowing add, and mount is
                                // checked on the archive path.
                                comp_flg = true;
                                ucomp_flg = true;
                                file_flg = true;
                                delete_flg = true;
                                name_flg = true;
                                copy_flg = true;
                                oper_flg = true;
                                if (common_compress.exec_check(common_compress.Comp_Kind.add, input) == true)
                                {
                                    paste_flg = common_DD_and_CP.PasteCheck();
                                }
                                mount_flg = common_drive.mount_possible(arc_path);
                            }
                        }
                    }
                }
            }
            else if (cms.SourceControl == listView2)
            {
                // For the list, the target is the folder of the selected tree node, not the
                // clicked item. An empty path cancels the menu.
                input = get_node_path();
                if (String.IsNullOrEmpty(input))
                {
                    e.Cancel = true;
                    return;
                }
                if (common_drive.Exists(input, true))
                {
                    bool first_flg = true;
                    // Mount is checked only on the first selected path. Extract is offered as soon
                    // as any selected path has a compressed extension, and the loop stops at that
                    // path.
                    foreach (string list_path in get_all_select_path())
                    {
                        if (first_flg == true)
                        {
                            mount_flg = common_drive.mount_possible(list_path);
                            first_flg = false;
                        }
                        if (common_compress.check_comp_extension(list_path, false, false) == true)
                        {
                            ucomp_flg = true;
                            break;
                        }
                    }
                    //Listの当たり判定は文字の長さ依存
                    //何もないところでの右クリックもありなので分岐が必要
                    Point client_point = listView2.PointToClient(point);
                    ListViewItem li = listView2.GetItemAt(client_point.X, client_point.Y);
                    // A click on an item offers the full file entries. A click on empty space
                    // offers only paste, compress and the new-item entries.
                    if (li != null)
                    {
                        common_path.common_dir_add(input, li.SubItems[0].Text);
                        paste_flg = common_DD_and_CP.PasteCheck();
                        file_flg = true;
                        name_flg = true;
                        copy_flg = true;
                        oper_flg = true;
                        delete_flg = true;
                    }
                    else
                    {
                        paste_flg = common_DD_and_CP.PasteCheck();
                    }
                    comp_flg = true;
                    write_flg = common_path.write_possible(input);
                }
                else
                {
                    // When the list shows an archive's contents, extract is offered. Delete, paste
                    // and rename depend on what exec_check allows inside that archive.
                    if (common_compress.get_arc_path(input, false) != null)
                    {
                        ucomp_flg = true;
                        file_flg = true;
                        oper_flg = true;

                        if (common_compress.exec_check(common_compress.Comp_Kind.delete, input) == true)
                        {
                            delete_flg = true;
                        }
                        if (common_compress.exec_check(common_compress.Comp_Kind.add, input) == true)
                        {
                            paste_flg = common_DD_and_CP.PasteCheck();
                        }
                        if (common_compress.exec_check(common_compress.Comp_Kind.rename, input) == true)
                        {
                            name_flg = true;
                        }
                    }
                }
            }
            // Properties shows whenever any target path was found.
            prop_flg = !(String.IsNullOrEmpty(input));

            // Items whose names are not listed here keep their current state. For several items,
            // Visible and Enabled are set apart, so the item shows greyed out instead of hiding.
            foreach (ToolStripItem tsi in contextMenuStrip4.Items)
            {
                switch (tsi.Name)
                {
                    case "CompModeCompHereToolStripMenuItem":
                        tsi.Enabled = comp_flg;
                        // Both compress and both extract items show when either action applies, so
                        // the group keeps its shape. Each item is enabled only for its own action.
                        tsi.Visible = comp_flg | ucomp_flg;
                        break;
                    case "CompModeCompFileToolStripMenuItem":
                        tsi.Enabled = comp_flg;
                        tsi.Visible = comp_flg | ucomp_flg;
                        break;
                    case "CompModeUnCompHereToolStripMenuItem":
                        tsi.Enabled = ucomp_flg;
                        tsi.Visible = comp_flg | ucomp_flg;
                        break;
                    case "CompModeUnCompFileToolStripMenuItem":
                        tsi.Enabled = ucomp_flg;
                        tsi.Visible = comp_flg | ucomp_flg;
                        break;
                    case "toolStripSeparatorComp":
                        tsi.Visible = comp_flg | ucomp_flg;
                        break;
                    case "CompModeAutoExecToolStripMenuItem":
                        tsi.Visible = auto_run_flg;
                        break;
                    case "CompModeExecuteToolStripMenuItem":
                        tsi.Visible = oper_flg;
                        break;
                    case "CompModeDeleteToolStripMenuItem":
                        tsi.Visible = file_flg;
                        tsi.Enabled = delete_flg;
                        break;
                    case "CompModeNameChangeToolStripMenuItem":
                        tsi.Visible = file_flg;
                        tsi.Enabled = name_flg;
                        break;
                    case "CompModeSearchAddToolStripMenuItem":
                        tsi.Visible = file_flg;
                        break;
                    case "toolStripSeparatorFile":
                        tsi.Visible = file_flg | auto_run_flg;
                        break;
                    case "CompModeCopyToolStripMenuItem":
                        tsi.Visible = copy_flg;
                        break;
                    case "CompModeCutToolStripMenuItem":
                        tsi.Visible = copy_flg;
                        break;
                    case "CompModePasteToolStripMenuItem":
                        // Paste shows alongside copy or extract entries even when nothing can be
                        // pasted, and is then disabled.
                        tsi.Visible = paste_flg | copy_flg | ucomp_flg;
                        tsi.Enabled = paste_flg;
                        break;
                    case "toolStripSeparatorCopy":
                        tsi.Visible = paste_flg | copy_flg | ucomp_flg;
                        break;
                    case "CompModeNewDirToolStripMenuItem":
                        tsi.Visible = write_flg;
                        break;
                    case "CompModeNewFileToolStripMenuItem":
                        tsi.Visible = write_flg;
                        break;
                    case "toolStripSeparatorNew":
                        tsi.Visible = write_flg;
                        break;
                    case "CompModeUndoToolStripMenuItem":
                        // Undo and redo keep their visibility and are enabled from the undo
                        // history at each opening.
                        tsi.Enabled = common_undo.undo_executable();
                        break;
                    case "CompModeRedoToolStripMenuItem":
                        tsi.Enabled = common_undo.redo_executable();
                        break;
                    case "CompModeFormatToolStripMenuItem":
                        tsi.Visible = format_flg;
                        break;
                    case "CompModeEjectToolStripMenuItem":
                        tsi.Visible = eject_flg;
                        if (eject_flg)
                        {
                            // The eject text is chosen by using the eject kind's numeric value as
                            // an index into Eject_String.
                            tsi.Text = common_drive.Eject_String[(int)eject_kind];
                        }
                        break;
                    case "CompModeSafeToolStripMenuItem":
                        tsi.Visible = safe_flg;
                        break;
                    case "CompModeMountToolStripMenuItem":
                        tsi.Visible = mount_flg;
                        break;
                    case "CompModePropertyToolStripMenuItem":
                        tsi.Visible = prop_flg;
                        break;
                    case "toolStripSeparatorMedia":
                        tsi.Visible = format_flg | eject_flg | prop_flg | mount_flg;
                        break;

                    case "CompModeSearchToolStripMenuItem":
                        tsi.Enabled = true;
                        break;
                }
            }
        }

        private void contextMenuStrip4_Opened(object sender, EventArgs e)
        {
        }

        private void treeView1_KeyDown(object sender, KeyEventArgs e)
        {
            // Keyboard shortcuts for the tree go to the shared key_down_proc.
            key_down_proc(e);
        }

        private void key_down_proc(KeyEventArgs e)
        {
            // Return without Ctrl runs the selected item. Ctrl+X calls copy_or_cut_proc with true
            // and Ctrl+C calls it with false. Ctrl+V pastes.
            if (Keys.Return == e.KeyCode)
            {
                //編集開始させない
                if (!e.Control)
                {
                    execute_proc();
                }
            }
            else if (Keys.X == e.KeyCode)
            {
                if (e.Control)
                {
                    copy_or_cut_proc(true);
                }
            }
            else if (Keys.C == e.KeyCode)
            {
                if (e.Control)
                {
                    copy_or_cut_proc(false);
                }
            }
            else if (Keys.V == e.KeyCode)
            {
                if (e.Control)
                {
                    paste_proc();
                }
            }
            else if (Keys.A == e.KeyCode)
            {
                // Ctrl+A selects every list item, but only when the list has focus.
                if (e.Control && list_forcus_flg == true)
                {
                    common_ListView.SelectAllItems(listView2);
                }
            }
            else if (Keys.Delete == e.KeyCode)
            {
                if (e.Control)
                {
                    // Ctrl+Delete does nothing. Shift+Delete calls delete_proc with false, and
                    // plain Delete calls it with true.
                    return;
                }

                bool rb_flg = true;
                if (e.Shift)
                {
                    rb_flg = false;
                }
                delete_proc(rb_flg);
            }
        }

        private void undo_proc()
        {
            // Undo, then pass any restored paths to undo_res_reflect with true (redo_proc passes
            // false). The tree is refreshed either way.
            common_undo.undo();
            if (common_undo.restore_path.Count > 0)
            {
                undo_res_reflect(common_undo.restore_path, true);
            }
            tree_update();
        }

        private void redo_proc()
        {
            common_undo.redo();
            if (common_undo.restore_path.Count > 0)
            {
                undo_res_reflect(common_undo.restore_path, false);
            }
            tree_update();
        }

        private void Form1_MouseDown(object sender, MouseEventArgs e)
        {
            // In compressed mode only, the mouse back button (XButton1) runs undo_disp and the
            // forward button (XButton2) runs redo_disp.
            if (compress_mode == true)
            {
                if (e.Button == MouseButtons.XButton1)
                {
                    undo_disp();
                }
                else if (e.Button == MouseButtons.XButton2)
                {
                    redo_disp();
                }
            }
        }

        private void Form1_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+Z and Ctrl+Y run undo and redo only in compressed mode. Other keys are left to
            // the control handlers.
            if (compress_mode == true)
            {
                if (Keys.Z == e.KeyCode)
                {
                    if (e.Control)
                    {
                        undo_proc();
                    }
                }
                else if (Keys.Y == e.KeyCode)
                {
                    if (e.Control)
                    {
                        redo_proc();
                    }
                }
            }
        }

        private void listView2_DragDrop(object sender, DragEventArgs e)
        {
            // The drop target is the folder shown in the list. Without one, the drop is ignored.
            string input = get_node_path();
            if (String.IsNullOrEmpty(input))
            {
                return;
            }

            // A drop into an archive adds to it, so it passes the trial check first, as the other
            // archive jobs do.
            if (common_compress.arc_path_check(input) && !un_auth_exec_check())
            {
                return;
            }

            // DragDrop_for_FileDrop does the drop and sets drop_dest. After a successful drop, a
            // normal destination refreshes its tree branch.
            if (common_undo.DragDrop_for_FileDrop(sender, e, input))
            {
                if ((string.IsNullOrEmpty(common_DD_and_CP.drop_dest) == false) &&
                    (common_compress.arc_path_check(common_DD_and_CP.drop_dest) == false))
                {
                    tree_target_update(common_DD_and_CP.drop_dest);
                }
                // A drop into the archive that is shown shows it again, as a paste into it does.
                else if (common_path.path_equals(common_DD_and_CP.drop_dest, now_comp_disp_path))
                {
                    this.compress_mode_start(common_DD_and_CP.drop_dest);
                }
            }
        }

        /// <summary>
        /// DragEnter, DragLeave and QueryContinueDrag hand the event to the shared Explorer-style
        /// helpers. DragOver also gets the shown folder so the helper can pick an effect for it.
        /// </summary>
        private void listView2_DragEnter(object sender, DragEventArgs e)
        {
            common_DD_and_CP.DragEnter_for_Explorer(sender, e);
        }

        private void listView2_DragOver(object sender, DragEventArgs e)
        {
            string input = get_node_path();
            // With no selected node, the drag effect is left unchanged.
            if (String.IsNullOrEmpty(input))
            {
                return;
            }
            common_DD_and_CP.DragOver_for_Explorer(sender, e, input);
        }

        private void listView2_DragLeave(object sender, EventArgs e)
        {
            common_DD_and_CP.DragLeave_for_Explorer(sender, e);
        }

        private void listView2_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            common_DD_and_CP.QueryContinueDrag_for_Explorer(sender, e);
        }

        /// <summary>
        /// Tree drops find the target node from the drop point. DragEventArgs X and Y are screen
        /// coordinates, so they are turned into tree coordinates first.
        /// </summary>
        private void treeView1_DragDrop(object sender, DragEventArgs e)
        {
            // A drop onto an archive node adds to it, so it passes the trial check first, as the
            // other archive jobs do.
            TreeNode drop_node = treeView1.GetNodeAt(treeView1.PointToClient(new Point(e.X, e.Y)));
            if (drop_node != null && common_compress.arc_path_check(drop_node.GetFullPath()) && !un_auth_exec_check())
            {
                // A refused archive drop makes the same helper call as DragLeave before returning.
                common_DD_and_CP.DragLeave_for_Explorer(sender, e);
                return;
            }

            // The tree passes null as the destination, so DragDrop_for_FileDrop finds the target
            // itself. drop_dest then decides the refresh, as in the list handler.
            if (common_undo.DragDrop_for_FileDrop(sender, e, null))
            {
                if ((string.IsNullOrEmpty(common_DD_and_CP.drop_dest) == false) &&
                    (common_compress.arc_path_check(common_DD_and_CP.drop_dest) == false))
                {
                    tree_target_update(common_DD_and_CP.drop_dest);
                }
                // A drop into the archive that is shown shows it again, as a paste into it does.
                else if (common_path.path_equals(common_DD_and_CP.drop_dest, now_comp_disp_path))
                {
                    this.compress_mode_start(common_DD_and_CP.drop_dest);
                }
            }
        }

        private void treeView1_DragEnter(object sender, DragEventArgs e)
        {
            common_DD_and_CP.DragEnter_for_Explorer(sender, e);
        }

        private void treeView1_DragOver(object sender, DragEventArgs e)
        {
            string input = get_node_path();
            if (String.IsNullOrEmpty(input))
            {
                return;
            }
            common_DD_and_CP.DragOver_for_Explorer(sender, e, input);
        }

        private void treeView1_DragLeave(object sender, EventArgs e)
        {
            common_DD_and_CP.DragLeave_for_Explorer(sender, e);
        }

        private void treeView1_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            common_DD_and_CP.QueryContinueDrag_for_Explorer(sender, e);
        }

        private void listView2_MouseDown(object sender, MouseEventArgs e)
        {
            // Drag starts are detected through the shared MouseDown, MouseMove and MouseUp
            // helpers. The list passes the shown folder as the drag source, and the tree passes
            // null.
            common_DD_and_CP.MouseDown_for_Explorer(sender, e);
        }

        private void listView2_MouseMove(object sender, MouseEventArgs e)
        {
            string input = get_node_path();
            if (String.IsNullOrEmpty(input))
            {
                return;
            }
            common_DD_and_CP.MouseMove_for_Explorer(sender, e, input);
        }

        private void listView2_MouseUp(object sender, MouseEventArgs e)
        {
            common_DD_and_CP.MouseUp_for_Explorer(sender, e);
        }

        private void treeView1_MouseDown(object sender, MouseEventArgs e)
        {
            common_DD_and_CP.MouseDown_for_Explorer(sender, e);
        }

        private void treeView1_MouseMove(object sender, MouseEventArgs e)
        {
            common_DD_and_CP.MouseMove_for_Explorer(sender, e, null);
        }

        private void treeView1_MouseUp(object sender, MouseEventArgs e)
        {
            common_DD_and_CP.MouseUp_for_Explorer(sender, e);
        }

        /// <summary>
        /// Compresses the dropped paths, with null and an empty string as the other arguments.
        /// dialog_flg is false for button9 and true for button10. On failure the error text is
        /// shown under a heading line.
        /// </summary>
        private void comp_button_drop_proc(List<string> path_list,bool dialog_flg)
        {
            string err_msg = string.Empty;
            if (comp_proc(null, path_list, string.Empty, dialog_flg, ref err_msg) == false)
            {
                MessageBox.Show("圧縮失敗\n" + err_msg, "圧縮結果", MessageBoxButtons.OK);
            }
        }

        private void button9_DragDrop(object sender, DragEventArgs e)
        {
            comp_button_drop_proc(common_DD_and_CP.get_drag_item(e), false);
        }

        private void button10_DragDrop(object sender, DragEventArgs e)
        {
            comp_button_drop_proc(common_DD_and_CP.get_drag_item(e), true);
        }

        /// <summary>
        /// Any drag effect is accepted over the buttons that use these handlers, so every drop
        /// reaches their DragDrop.
        /// </summary>
        private void DragEnter_All(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.All;
        }

        private void DragOver_All(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.All;
        }

        /// <summary>
        /// Extracts the dropped paths. button11 passes false for dialog_flg and button12 passes
        /// true. Failures are shown as with compression.
        /// </summary>
        private void uncomp_button_drop_proc(List<string> path_list,bool dialog_flg)
        {
            string err_msg = string.Empty;
            if (uncomp_proc(path_list, string.Empty, null, dialog_flg, ref err_msg) == false)
            {
                MessageBox.Show("解凍失敗\n" + err_msg, "解凍結果", MessageBoxButtons.OK);
            }
        }

        private void button11_DragDrop(object sender, DragEventArgs e)
        {
            uncomp_button_drop_proc(common_DD_and_CP.get_drag_item(e), false);
        }

        private void button12_DragDrop(object sender, DragEventArgs e)
        {
            uncomp_button_drop_proc(common_DD_and_CP.get_drag_item(e), true);
        }

        /// <summary>
        /// Each password checkbox is mirrored onto Form2Obj's matching checkbox and into a
        /// common_compress flag. checkBox10 controls the extract flag and checkBox11 the compress
        /// flag.
        /// </summary>
        private void checkBox10_CheckedChanged(object sender, EventArgs e)
        {
            Form2Obj.checkBox19.Checked = checkBox10.Checked;
            common_compress.uncomp_password_flg = checkBox10.Checked;
        }

        private void checkBox11_CheckedChanged(object sender, EventArgs e)
        {
            Form2Obj.checkBox18.Checked = checkBox11.Checked;
            common_compress.comp_password_flg = checkBox11.Checked;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // min_count adds up elapsed milliseconds. Once it passes 60000, the existence and
            // archive data caches are expired and the count starts again. For example, with a 1000
            // ms interval this happens on the 61st tick, when min_count reaches 61000.
            min_count += timer1.Interval;
            if (min_count > 60000)
            {
                common_drive.exists_expire();
                common_compress.data_cash.expire_delete();
                min_count = 0;
            }

            bool temp_flg = false;
            try
            {
                // Finds watched processes that have exited. Each one's del_path is deleted if it
                // still exists, and the entry is removed.
                for (int i = 0; i < proc_watch_list.Count; i++)
                {
                    Process_Watch pw = proc_watch_list[i];

                    if (pw.proc.HasExited == true)
                    {
                        if (string.IsNullOrEmpty(pw.del_path) == false)
                        {
                            if (File.Exists(pw.del_path) || Directory.Exists(pw.del_path))
                            {
                                common_file.delete_proc(pw.del_path, false, false, false, false, false, false);
                                temp_flg = true;
                            }
                        }
                        // Removing an entry moves the next one into slot i. The i-- step makes the
                        // loop check that slot again. For example, with [A, B] where A has exited,
                        // A is removed, i goes to -1 and then 0, and B is checked.
                        proc_watch_list.Remove(pw);
                        //一件見つかったら戻す
                        i--;
                    }
                }
                // Empty folders under temporary_dir are cleared only when a file was actually
                // deleted in this tick.
                if (temp_flg)
                {
                    common_file.dir_delete_empty(temporary_dir, true, true);
                }
            }
            catch
            {
            }
        }

        private void copy_data_message(string str)
        {
            // The received text is split on tabs into an array for compress_mode_start. For
            // example, "a\tb" gives two entries.
            compress_mode_start(str.Split('\t'));
        }
        /// <summary>
        /// Sets the compression status label. Calls from other threads are re-sent through Invoke,
        /// which waits until the UI thread has run them.
        /// </summary>
        public void SetCompStateLabel(string text)
        {
            //InvokeRequiredは、自分が作成したスレッド以外から呼ばれたかを判定し、
            //もし別スレッドから呼ばれていたらtrueを返す。
            if (this.label2.InvokeRequired)
            {
                SetCompStateLabelDelegate msd = new SetCompStateLabelDelegate(SetCompStateLabel);
                this.Invoke(msd, new object[] { text });
            }
            else
            {
                label2.Text = text;
                // Update repaints the label at once, so the text shows even while the UI thread is
                // busy with long work.
                label2.Update();
            }
        }
        /// <summary>
        /// Applies progress values on the UI thread. A field of -1 leaves that bar property
        /// unchanged. Minimum and Maximum are set before Value, so the new value is checked against
        /// the new range.
        /// </summary>
        internal void SetCompProgressBar(common_compress.State_Data state_data)
        {
            if (this.InvokeRequired)
            {
                SetCompProgressBarDelegate prd = new SetCompProgressBarDelegate(SetCompProgressBar);
                this.Invoke(prd, new object[] { state_data });
            }
            else
            {
                if (state_data.Minimum != -1)
                {
                    toolStripProgressBar2.Minimum = state_data.Minimum;
                }
                if (state_data.Maximum != -1)
                {
                    toolStripProgressBar2.Maximum = state_data.Maximum;
                }
                if (state_data.Value != -1)
                {
                    toolStripProgressBar2.Value = state_data.Value;
                }
            }
        }

        //検索状態ラベル用Invoke制御
        public void SetSearchStateLabel(string text)
        {
            //InvokeRequiredは、自分が作成したスレッド以外から呼ばれたかを判定し、
            //もし別スレッドから呼ばれていたらtrueを返す。
            if (this.label4.InvokeRequired)
            {
                SetSearchStateLabelDelegate msd = new SetSearchStateLabelDelegate(SetSearchStateLabel);
                this.Invoke(msd, new object[] { text });
            }
            else
            {
                label4.Text = text;
                label4.Update();
            }
        }

        //検索状態ラベル用Invoke制御
        public string GetSearchStateLabel()
        {
            //InvokeRequiredは、自分が作成したスレッド以外から呼ばれたかを判定し、
            //もし別スレッドから呼ばれていたらtrueを返す。
            if (this.label4.InvokeRequired)
            {
                // Reading from another thread runs on the UI thread through Invoke. The object it
                // returns is the label text, cast back to string.
                GetSearchStateLabelDelegate msd = new GetSearchStateLabelDelegate(GetSearchStateLabel);
                return (string)(this.Invoke(msd, new object[] { }));
            }
            else
            {
                return label4.Text;
            }
        }

        protected override void WndProc(ref Message m)
        {
            //プロセス間通信クライアントからメッセージ受信
            switch (m.Msg)
            {
                case common_WM.WM_DEVICECHANGE:
                    // On WM_DEVICECHANGE the drive nodes may be rebuilt. Either way, every message
                    // still goes on to base.WndProc.
                    device_change_message(ref m);
                    break;
                case common_WM.WM_COPYDATA:
                    //WM_COPYDATAメッセージを受け取った
                    string copy_data = common_WM.ReceiveString(m);
                    // The string is read here, inside message handling, because WM_COPYDATA data
                    // is only valid while the message is being processed. compress_mode_start then
                    // runs after this message returns, on the UI thread, since it works the controls.
                    this.BeginInvoke((Action)(() =>
                    {
                        copy_data_message(copy_data);
                    }));
                    break;
            }

            //既存機能に渡す
            base.WndProc(ref m);
        }

        private void device_change_message(ref Message m)
        {
            // WParam holds the device event code. Only device arrival and removal-complete rebuild
            // the drive nodes, and only when the tree already has nodes.
            common_WM.DBT wp = (common_WM.DBT)(m.WParam.ToInt32());
            switch (wp)
            {
                case common_WM.DBT.DBT_DEVICEARRIVAL:
                case common_WM.DBT.DBT_DEVICEREMOVECOMPLETE:
                    if (treeView1.Nodes.Count > 0)
                    {
                        common_tree.node_drive_set(treeView1, imageList2);
                    }
                    break;
            }
        }

        private void toolStripStatusLabel4_DoubleClick(object sender, EventArgs e)
        {
            // Double-clicking the status label copies its text.
            common_DD_and_CP.CopyText(toolStripStatusLabel4.Text);
        }

        protected override void Dispose(bool disposing)
        {
            // Frees the designer components container when disposing, then lets the base form
            // release the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
