/*
 * Drives the compressed-file browsing mode of the main form: a tree of drives, folders and
 * archives on the left and a list of their contents on the right. Going to a path stores a target
 * in expand_tree_path and expand_disp_file, then opens the tree one level at a time through the
 * BeforeExpand and AfterExpand handlers, with next_expand_node as the next step, until
 * node_expand_end_proc selects the target node. Selecting a node fills the list through
 * list_item_disp, which merges a folder's or archive's entries into the rows already shown and
 * records the shown path in now_comp_disp_path. A background worker then adds icons to rows on the
 * UI thread. The rest keeps the tree and list sized to the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Management;
using System.Windows.Forms;

namespace DirectoryFileSearch
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// 選択されているアイテムのパスのリストを取得する。
        /// </summary>
        /// <returns></returns>
        private List<string> get_all_select_path()
        {
            // The list stays empty when there is no current node path, or when neither the tree
            // nor the list has focus.
            List<string> out_path_l = new List<string>();

            string dir_path = get_node_path();
            if (string.IsNullOrEmpty(dir_path))
            {
                return out_path_l;
            }

            // With the tree focused the folder itself is the selection; with the list focused each
            // selected row's name is joined to that folder, giving one path per selected row.
            if (this.tree_forcus_flg)
            {
                out_path_l.Add(dir_path);
            }
            else if (list_forcus_flg)
            {
                if (listView2.SelectedItems.Count > 0)
                {
                    foreach (ListViewItem item in listView2.SelectedItems)
                    {
                        if (dir_path != string.Empty)
                        {
                            out_path_l.Add(SelbeZa.common_path.common_dir_add(dir_path, item.SubItems[(int)def.comp_mode_columns.file_name].Text));
                        }
                    }
                }
            }

            return out_path_l;
        }



        /// <summary>
        /// 指定パスを表示する。
        /// </summary>
        /// <param name="path"></param>
        private void specified_path_disp(string path, bool focus_flg)
        {
            // An empty path only returns focus to whichever pane last had it, so nothing is
            // expanded or reloaded.
            if (string.IsNullOrEmpty(path))
            {
                if (tree_forcus_flg)
                {
                    treeView1.Focus();
                }
                else
                {
                    listView2.Focus();
                }
                return;
            }

            // Each branch below sets expand_tree_path, the node the tree must open to, and
            // expand_disp_file, the row to select in the list afterwards; an empty file name means
            // the target node itself is shown.
            string arc_path = string.Empty;
            expand_focus_flg = focus_flg;

            // A path that passes common_drive.Exists with true opens as a node itself, with no row
            // to select.
            if (SelbeZa.common_drive.Exists(path, true))
            {
                expand_tree_path = path;
                expand_disp_file = string.Empty;
            }
            else if ((arc_path = SelbeZa.common_compress.get_arc_path(path)) != null)
            {
                // When checkBox12 is on the archive is opened in the tree. An inner path that the
                // archive holds as a folder, with the checkBox13 and radioButton22 options on,
                // becomes the node; otherwise its parent is the node and its name the row. In any
                // other case the archive is the node and the inner name is the row.
                if (Form2Obj.checkBox12.Checked)
                {
                    string target_name = SelbeZa.common_compress.get_arc_target_name(arc_path, path);
                    if (!string.IsNullOrEmpty(target_name) && Form2Obj.checkBox13.Checked && Form2Obj.radioButton22.Checked)
                    {
                        if (SelbeZa.common_compress.dir_exists(arc_path, target_name, get_retry_level()))
                        {
                            expand_tree_path = path;
                            expand_disp_file = string.Empty;
                        }
                        else
                        {
                            expand_tree_path = SelbeZa.common_path.get_parent_path(path);
                            expand_disp_file = SelbeZa.common_path.get_file_name(path);
                        }
                    }
                    else
                    {
                        expand_tree_path = arc_path;
                        expand_disp_file = target_name;
                    }
                }
                else
                {
                    // With checkBox12 off the archive stays a plain file, so its folder opens and
                    // the archive's own row is selected.
                    expand_tree_path = SelbeZa.common_path.get_parent_path(arc_path);
                    expand_disp_file = SelbeZa.common_path.get_file_name(arc_path);

                }
            }
            else if (SelbeZa.common_drive.Exists(path, false))
            {
                // A path that passes only the check with false opens its parent folder and selects
                // its own row.
                expand_tree_path = SelbeZa.common_path.get_parent_path(path);
                expand_disp_file = SelbeZa.common_path.get_file_name(path);
            }
            else
            {
                // A path that matches none of the checks is still used as the target; the
                // expansion chain stops at the deepest node it can find.
                expand_tree_path = path;
                expand_disp_file = string.Empty;
            }

            // Expansion always starts from the drive node, so the chain walks down from the root
            // to the target.
            string drive_path = System.IO.Path.GetPathRoot(expand_tree_path);
            TreeNode drive_node = SelbeZa.common_tree.get_node(treeView1.Nodes,drive_path);

            if (drive_node != null)
            {
                // An already expanded drive raises no BeforeExpand, so the first step is computed
                // here with the same arguments the event handler uses.
                if (drive_node.IsExpanded)
                {
                    next_expand_node = SelbeZa.common_tree.node_BeforeExpand(drive_node, false, expand_tree_path,
                            this.Form2Obj.checkBox12.Checked, this.Form2Obj.checkBox13.Checked && this.Form2Obj.radioButton22.Checked,
                            Form2Obj.checkBox21.Checked, get_retry_level(),
                            Form2Obj.checkBox30.Checked, Form2Obj.checkBox31.Checked, imageList2,true);

                    // Reads as null, or (the next node is the target and has no children); in
                    // either case there is nothing left to open and the chain finishes at once.
                    if (next_expand_node == null || (SelbeZa.common_path.path_equals(SelbeZa.TreeNodeExt.GetFullPath(next_expand_node), expand_tree_path)) && next_expand_node.Nodes.Count == 0)
                    {
                        this.node_expand_end_proc();
                    }
                    else
                    {
                        next_expand_node.Expand();
                    }
                }
                else
                {
                    // Expanding a collapsed drive raises treeView1_BeforeExpand, which carries the
                    // chain on from there.
                    drive_node.Expand();
                }
            }
            this.compress_mode_first_disp = false;
        }

        /// <summary>
        /// ツリーを更新する
        /// </summary>
        public void tree_update()
        {

            // With no selected node nothing is refreshed.
            if (treeView1.SelectedNode != null)
            {
                // The selected node's path is placed in the shared expand_tree_path only so that
                // node_BeforeExpand refreshes the nodes on the way to it; the field is cleared
                // again at the end, which drops any target stored there before the call.
                expand_tree_path = SelbeZa.TreeNodeExt.GetFullPath(treeView1.SelectedNode);

                string drive_path = System.IO.Path.GetPathRoot(expand_tree_path);
                TreeNode drive_node = SelbeZa.common_tree.get_node(treeView1.Nodes, drive_path);
                if (drive_node != null)
                {
                    // Unlike the expansion chain this passes false as the last argument and
                    // ignores the returned node, so no further Expand call follows.
                    SelbeZa.common_tree.node_BeforeExpand(drive_node, false, expand_tree_path,
                            this.Form2Obj.checkBox12.Checked, this.Form2Obj.checkBox13.Checked && this.Form2Obj.radioButton22.Checked,
                            Form2Obj.checkBox21.Checked, get_retry_level(),
                            Form2Obj.checkBox30.Checked, Form2Obj.checkBox31.Checked, imageList2, false);
                }
                expand_tree_path = string.Empty;
            }
        }

        /// <summary>
        /// 指定パスのツリーを更新する
        /// </summary>
        /// <param name="path"></param>
        public string tree_target_update(string path)
        {
            // Returns the path of the tree node that stands for the given path, or null when none
            // can be found; the node is refreshed only if it exists and is already expanded.
            string tree_path = null;
            if (string.IsNullOrEmpty(path))
            {
                return tree_path;
            }

            string arc_path = null;
            // A real folder stands for itself.
            if (System.IO.Directory.Exists(path))
            {
                tree_path = path;
            }
            else if ((arc_path = SelbeZa.common_compress.get_arc_path(path)) != null)
            {
                // For a path inside an existing archive, the loop climbs from the path toward the
                // archive and stops at the first level the archive holds. For D:\a.zip\x\y.txt
                // where the archive holds x but not x\y.txt, the first pass checks x\y.txt and
                // fails, the second checks x and returns D:\a.zip\x.
                if (System.IO.File.Exists(arc_path))
                {
                    for (string parent_dir = path; !SelbeZa.common_path.path_equals(arc_path, parent_dir); parent_dir = SelbeZa.common_path.get_parent_path(parent_dir))
                    {
                        string target_name = SelbeZa.common_compress.get_arc_target_name(arc_path, parent_dir);
                        if (SelbeZa.common_compress.exists(arc_path, target_name, get_retry_level()))
                        {
                            tree_path = parent_dir;
                            break;
                        }
                    }

                    // When no inner level is found the archive's own node stands for the path.
                    if (tree_path == null)
                    {
                        tree_path = arc_path;
                    }
                }
                else
                {
                    // A missing archive file falls back to the folder it would sit in.
                    tree_path = SelbeZa.common_path.get_parent_path(arc_path);
                }
            }
            else if (System.IO.Directory.Exists(SelbeZa.common_path.get_parent_path(path)))
            {
                // Any other path falls back to its parent folder, but only if that folder exists;
                // otherwise the result stays null.
                tree_path = SelbeZa.common_path.get_parent_path(path);
            }

            if (tree_path != null)
            {
                TreeNode expand_node = SelbeZa.common_tree.get_node(treeView1.Nodes, tree_path);
                if (expand_node != null && expand_node.IsExpanded)
                {
                    SelbeZa.common_tree.node_BeforeExpand(expand_node, false, null,
                        Form2Obj.checkBox12.Checked, Form2Obj.checkBox13.Checked && Form2Obj.radioButton22.Checked,
                        Form2Obj.checkBox21.Checked, get_retry_level(),
                        Form2Obj.checkBox30.Checked, Form2Obj.checkBox31.Checked, imageList2, false);
                }
            }

            return tree_path;
        }

        /// <summary>
        /// ツリーを再表示する。
        /// </summary>
        public void tree_reflesh()
        {
            // Does nothing outside compress mode.
            if (compress_mode)
            {
                SetCompStateLabel("ツリーの再表示中");
                // Called with null arguments only to lay out the tree and list before they are
                // rebuilt.
                treeView1_SizeChanged(null, null);
                // The image list is cleared together with the nodes because node image indexes
                // point into imageList2.
                treeView1.Nodes.Clear();
                imageList2.Images.Clear();

                // The archive cache is cleared before the drives are rebuilt, so archives are read
                // again during the rebuild.
                SelbeZa.common_compress.cash_all_delete();
                SelbeZa.common_tree.node_drive_set(treeView1, imageList2);
                // Returns to the path the list was showing, without moving focus.
                specified_path_disp(now_comp_disp_path, false);
                SetCompStateLabel("ツリーの再表示完了");
            }
        }
        /// <summary>
        /// 指定パスのツリーを展開する。
        /// </summary>
        /// <param name="e"></param>
        private void treeView1_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // Fills the node being expanded and returns the next node on the way to
            // expand_tree_path, or null when there is none; with an empty target the node is only
            // filled.
            next_expand_node = SelbeZa.common_tree.node_BeforeExpand(e.Node, false, expand_tree_path,
                        this.Form2Obj.checkBox12.Checked, this.Form2Obj.checkBox13.Checked && this.Form2Obj.radioButton22.Checked,
                        Form2Obj.checkBox21.Checked, get_retry_level(),
                        Form2Obj.checkBox30.Checked, Form2Obj.checkBox31.Checked, imageList2, true);

            // Repaints the tree so each newly filled level shows while the chain is still running.
            treeView1.Update();

            // When nothing is left to open and the node has no children, the chain finishes here.
            // node_expand_end_proc clears expand_tree_path on success, so a later call from
            // AfterExpand finds it empty and does nothing.
            if (next_expand_node == null && e.Node.Nodes.Count <= 0)
            {
                this.node_expand_end_proc();
            }
        }

        private void treeView1_AfterExpand(object sender, TreeViewEventArgs e)
        {
            // Carries the chain one level deeper; that Expand raises BeforeExpand again, which
            // sets a new next_expand_node. A next node with no children means the target level is
            // reached.
            if (next_expand_node != null && next_expand_node.Nodes.Count > 0)
            {
                next_expand_node.Expand();
            }
            else
            {
                this.node_expand_end_proc();
            }
        }


        
        private void node_expand_end_proc()
        {

            // An empty expand_tree_path means no navigation is pending, as when the user opens a
            // node by hand.
            if (expand_tree_path != string.Empty)
            {
                TreeNode select_node = SelbeZa.common_tree.get_node(treeView1.Nodes,expand_tree_path);
                if (select_node != null)
                {
                    // The node found must be open, or be the target itself with no children;
                    // otherwise the chain has not arrived yet and the state is kept for a later
                    // call.
                    if (select_node.IsExpanded || (SelbeZa.common_path.path_equals( SelbeZa.TreeNodeExt.GetFullPath(select_node) , expand_tree_path) && select_node.Nodes.Count == 0))
                    {
                        // Setting SelectedNode raises treeView1_AfterSelect, which reads
                        // expand_disp_file to choose the row; when the node is already selected no
                        // event fires, so the list is filled directly here.
                        if (treeView1.SelectedNode != select_node)
                        {
                            treeView1.SelectedNode = select_node;
                        }
                        else
                        {
                            this.list_item_disp(expand_tree_path, expand_disp_file, false);
                        }

                        // The list gets focus when a row was chosen, and the tree gets it when the
                        // folder itself was the target.
                        if (this.expand_focus_flg)
                        {
                            if (expand_disp_file != string.Empty)
                            {
                                listView2.Focus();
                            }
                            else
                            {
                                treeView1.Focus();
                            }
                        }
                        // The three fields are cleared only now, after AfterSelect has read
                        // expand_disp_file; clearing them earlier would lose the row selection.
                        expand_tree_path = string.Empty;
                        expand_disp_file = string.Empty;
                        expand_focus_flg = false;
                    }
                }
            }
        }


        /// <summary>
        /// ツリーフォルダー選択時、ファイルリストを表示する。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Refreshes the nodes down to the new selection before the list is filled.
            this.tree_update();

            string node_path;
            try
            {
                // If the node's path cannot be read, the current node path from get_node_path is
                // used instead.
                node_path = SelbeZa.TreeNodeExt.GetFullPath(e.Node);
            }
            catch
            {
                node_path = get_node_path();
            }

            // expand_disp_file is non-empty only while a navigation from specified_path_disp is
            // finishing; for a user click it is empty and no row is selected.
            this.list_item_disp(node_path, expand_disp_file, false);
        }

        /// <summary>
        /// ファイルリストを更新する
        /// </summary>
        public void list_update(string node_path = null)
        {

            // Without a path the current node is used, and nothing happens if there is none.
            if (string.IsNullOrEmpty(node_path))
            {
                node_path = get_node_path();

                if (string.IsNullOrEmpty(node_path))
                {
                    return;
                }
            }
            // A null file name leaves the selection alone, and clear_flg false keeps the rows that
            // are already shown and updates them in place.
            this.list_item_disp(node_path, null, false);
        }


        /// <summary>
        /// ファイルリストを再表示する
        /// </summary>
        public void list_reflesh(string node_path)
        {
            string str = "「" + node_path + "」のリストの再表示";
            SetCompStateLabel(str + "中");
            treeView1_SizeChanged(null, null);
            // clear_flg true empties the list and the archive cache, so every entry is read again.
            list_item_disp(node_path, string.Empty, true);
            SetCompStateLabel(str + "完了");
        }

        /// <summary>
        /// リストに表示を行う
        /// </summary>
        /// <param name="path"></param>
        /// <param name="select_file_name"></param>
        /// <param name="clear_flg"></param>
        public void list_item_disp(string path, string select_file_name, bool clear_flg)
        {
            // The path is cleaned first so the comparison with now_comp_disp_path and the value
            // stored later share one form.
            string now_path = SelbeZa.common_path.path_clean(path);
            string drag_path = string.Empty;

            string arc_path;

            //同じパスでなければ、リストの表示をクリアする
            bool item_add = false;
            // A new path, or a forced refresh, starts from an empty list and only adds rows
            // (item_add true); the same path merges into the existing rows and then deletes rows
            // that no longer match.
            if ((clear_flg == true) || !SelbeZa.common_path.path_equals(now_path, now_comp_disp_path))
            {
                this.list_item_clear();
                item_add = true;
                if (clear_flg == true)
                {
                    SelbeZa.common_compress.cash_all_delete();
                }

            }
            else if (listView2.Items.Count == 0)
            {
                // The same path with an empty list has nothing to merge, so it is filled like a
                // new path.
                item_add = true;
            }

            //ＩＮＤＥＸ
            int index = -1;
            // The shown path is saved before list_disp_start, which can pump messages and run
            // another display pass.
            string before_disp_path = now_comp_disp_path;

            if (!this.list_disp_start())
            {
                System.Windows.Forms.MessageBox.Show("前のアイコンの表示で停止しています。ツールを再起動して下さい。", "リスト表示エラー", System.Windows.Forms.MessageBoxButtons.OK);
                return;       //処理を中止して戻る
            }
            // list_disp_start may pump messages, and a display run there (such as the one after a
            // job's result box) is the newer one. This one then stops rather than add its rows to
            // that list.
            if (before_disp_path != now_comp_disp_path)
            {
                // list_disp_end ends the BeginUpdate that list_disp_start has just made, before
                // this pass stops.
                this.list_disp_end();
                return;
            }

            try
            {
                // A real folder: subfolders are listed first, then files, so folders stay at the
                // top for a new path.
                if (SelbeZa.common_drive.Exists(now_path, true))
                {
                    drag_path = now_path;

                    System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(now_path);
                    // The enumerations are stored and enumerated again in the deletion pass below.
                    IEnumerable<System.IO.DirectoryInfo> di_e = di.EnumerateDirectories();
                    foreach (System.IO.DirectoryInfo d_list in di_e)
                    {
                        bool find_flg = false;
                        ListViewItem find_item = null;

                        // System items are skipped when checkBox31 is on and hidden items when
                        // checkBox30 is on; the deletion pass removes rows of such items that are
                        // already shown.
                        if (((d_list.Attributes & System.IO.FileAttributes.System) == System.IO.FileAttributes.System) && this.Form2Obj.checkBox31.Checked)
                        {
                            continue;
                        }

                        if (((d_list.Attributes & System.IO.FileAttributes.Hidden) == System.IO.FileAttributes.Hidden) && this.Form2Obj.checkBox30.Checked)
                        {
                            continue;
                        }

                        // Rows are searched by name only when merging; after a clear every entry
                        // is added.
                        if (item_add == false)
                        {
                            foreach (ListViewItem item in listView2.Items)
                            {
                                if (item.SubItems[(int)def.comp_mode_columns.file_name].Text == d_list.Name)
                                {
                                    find_flg = true;
                                    find_item = item;
                                    index = item.Index;
                                    break;
                                }
                            }
                        }

                        if (find_flg == true)
                        {
                            // Folder rows are given a size of -1 and the DIR kind, so only their
                            // write time is compared and updated.
                            comp_list_update(find_item, -1, d_list.LastWriteTime, SelbeZa.common_compress.File_Data.KIND.DIR);
                        }
                        else
                        {
                            // Pre-incrementing puts the new row just after the last row found, or
                            // at 0 when none has been found yet.
                            comp_list_add(d_list, ++index);
                        }
                    }


                    IEnumerable<System.IO.FileInfo> fi_e = di.EnumerateFiles();
                    foreach (System.IO.FileInfo f_list in fi_e)
                    {
                        ListViewItem find_item = null;

                        if (((f_list.Attributes & System.IO.FileAttributes.System) == System.IO.FileAttributes.System) && this.Form2Obj.checkBox31.Checked)
                        {
                            continue;
                        }

                        if (((f_list.Attributes & System.IO.FileAttributes.Hidden) == System.IO.FileAttributes.Hidden) && this.Form2Obj.checkBox30.Checked)
                        {
                            continue;
                        }

                        if (item_add == false)
                        {
                            foreach (ListViewItem item in listView2.Items)
                            {
                                if (item.SubItems[(int)def.comp_mode_columns.file_name].Text == f_list.Name)
                                {
                                    find_item = item;
                                    index = item.Index;
                                    break;
                                }
                            }
                        }

                        if (find_item != null)
                        {
                            comp_list_update(find_item, f_list.Length, f_list.LastWriteTime, SelbeZa.common_compress.File_Data.KIND.FILE);
                        }
                        else
                        {
                            comp_list_add(f_list, ++index);
                        }
                    }

                    //リスト削除
                    if (item_add == false)
                    {
                        // After a delete the inner for breaks and the while starts it again at the
                        // same n; because the next row has moved into slot n it is checked next,
                        // so rows are never skipped. The loop ends when a full pass deletes
                        // nothing.
                        int select_item_index = -1;
                        bool del_flg = true;
                        int n = 0;
                        while (del_flg)
                        {
                            del_flg = false;

                            for (;n < listView2.Items.Count; n++)
                            {
                                ListViewItem item = listView2.Items[n];

                                bool find_flg = false;

                                foreach (System.IO.DirectoryInfo d_list in di_e)
                                {
                                    if (item.SubItems[(int)def.comp_mode_columns.file_name].Text == d_list.Name)
                                    {
                                        // A row that is still present is deleted anyway if its
                                        // item now falls under the system or hidden filter.
                                        if (((d_list.Attributes & System.IO.FileAttributes.System) ==
                                            System.IO.FileAttributes.System) && this.Form2Obj.checkBox31.Checked)
                                        {
                                            del_flg = true;
                                        }


                                        if ((d_list.Attributes & System.IO.FileAttributes.Hidden) == System.IO.FileAttributes.Hidden
                                            && this.Form2Obj.checkBox30.Checked)
                                        {
                                            del_flg = true;
                                        }

                                        find_flg = true;
                                        break;
                                    }
                                }

                                // Rows that match no folder are checked against the files.
                                if(del_flg == false)
                                {
                                    if (find_flg == true)
                                    {
                                        continue;
                                    }

                                    foreach (System.IO.FileInfo f_list in fi_e)
                                    {
                                        if (item.SubItems[(int)def.comp_mode_columns.file_name].Text == f_list.Name)
                                        {
                                            if (((f_list.Attributes & System.IO.FileAttributes.System) ==
                                                System.IO.FileAttributes.System) && this.Form2Obj.checkBox31.Checked)
                                            {
                                                del_flg = true;
                                            }
                                            if ((f_list.Attributes & System.IO.FileAttributes.Hidden) == System.IO.FileAttributes.Hidden
                                                && this.Form2Obj.checkBox30.Checked)
                                            {
                                                del_flg = true;
                                            }

                                            find_flg = true;
                                            break;
                                        }
                                    }
                                }

                                // A row kept by no check reaches this point with del_flg true and
                                // is deleted.
                                if(del_flg == false)
                                {

                                    if (find_flg == true)
                                    {
                                        continue;
                                    }
                                    del_flg = true;
                                }

                                // The position of a deleted row that was selected is kept, so the
                                // selection can move to the row that takes its place.
                                if (item.Selected == true)
                                {
                                    select_item_index = item.Index;
                                }

                                comp_list_delete(item);
                                del_flg = true;
                                break;
                            }
                        }

                        // Selects the row now at the saved position, or the last row when the list
                        // has become shorter. With 5 rows left and a saved index of 7, row 4 is
                        // selected.
                        if (select_item_index != -1 && listView2.Items.Count > 0)
                        {
                            if (listView2.Items.Count > select_item_index)
                            {
                                listView2.Items[select_item_index].Selected = true;
                            }
                            else if (listView2.Items.Count <= select_item_index)
                            {
                                listView2.Items[listView2.Items.Count - 1].Selected = true;
                            }
                        }
                    }

                    di = null;
                    di_e = null;
                    fi_e = null;
                }
                else if ((arc_path = SelbeZa.common_compress.get_arc_path(now_path)) != null)
                {
                    drag_path = arc_path;
                    // Archive contents are listed only when both checkBox12 and checkBox13 are on;
                    // otherwise the list keeps whatever the earlier steps left in it.
                    if (Form2Obj.checkBox12.Checked && Form2Obj.checkBox13.Checked)
                    {
                        List<SelbeZa.common_compress.File_Data> file_l = new List<SelbeZa.common_compress.File_Data>();

                        // get_file_data fills file_l and returns false when reading fails; entries
                        // it read before the failure stay in the list.
                        bool get_ret = SelbeZa.common_compress.get_file_data(arc_path, file_l, get_retry_level());
                        // Any entries read are shown even if reading failed; the error message
                        // follows after them.
                        if (file_l.Count > 0 | get_ret == true)
                        {
                            //通常表示
                            if (this.Form2Obj.radioButton21.Checked)
                            {
                                // Above 1000 entries the user chooses to continue, to switch to
                                // radioButton22, or to cancel. Both early returns pass through
                                // finally, which ends the list update and starts the icon worker.
                                if (file_l.Count > 1000)
                                {
                                    string str = "表示するアイテムが " + file_l.Count + "個あります。" + "\n" + "そのまま、継続しますか？階層表示に切り替えますか？";
                                    str += "\n" + "\n" + "表示する場合、表示完了まで時間がかかり、メモリーを圧迫します。" + "\n" + "階層表示に変更することを推奨します。";

                                    var msg = new SelbeZa.common_form.ButtonTextCustomizableMessageBox
                                    {
                                        ButtonText = { Yes = "継続", No = "階層表示", Cancel = "キャンセル" }
                                    };

                                    DialogResult result_dialog = msg.Show(str, "表示確認", MessageBoxButtons.YesNoCancel);

                                    if (result_dialog == DialogResult.No)
                                    {
                                        Form2Obj.radioButton22.Checked = true;
                                        return;
                                    }
                                    else if (result_dialog == DialogResult.Cancel)
                                    {
                                        return;
                                    }
                                }


                                foreach (SelbeZa.common_compress.File_Data f_name in file_l)
                                {
                                    ListViewItem find_item = null;
                                    if (item_add == false)
                                    {
                                        foreach (ListViewItem item in listView2.Items)
                                        {
                                            if (item.SubItems[(int)def.comp_mode_columns.file_name].Text == f_name.file_name)
                                            {
                                                find_item = item;
                                                index = item.Index;
                                                break;
                                            }

                                        }
                                    }

                                    if (find_item != null)
                                    {
                                        comp_list_update(find_item, f_name.file_size, f_name.last_write_time, f_name.kind);
                                    }
                                    else
                                    {
                                        comp_list_add(f_name, ++index);
                                    }
                                }
                                if (item_add == false)
                                {
                                    // The rows are copied to a separate list first, so removing
                                    // rows does not change the collection being iterated.
                                    foreach (ListViewItem item in listView2.Items.Cast<ListViewItem>().ToList())
                                    {
                                        bool find = false;
                                        foreach (SelbeZa.common_compress.File_Data f_name in file_l)
                                        {
                                            if (item.SubItems[(int)def.comp_mode_columns.file_name].Text == f_name.file_name)
                                            {
                                                find = true;
                                                break;
                                            }
                                        }
                                        if (find == false)
                                        {
                                            comp_list_delete(item);
                                        }
                                    }
                                }

                            }
                            //階層表示
                            else if (this.Form2Obj.radioButton22.Checked)
                            {
                                string target_dir;

                                // target_dir is the path inside the archive: empty at the archive
                                // root, and for archive D:\a.zip and path D:\a.zip\sub\x it is
                                // sub\x.
                                if (SelbeZa.common_path.path_equals(arc_path, now_path))
                                {
                                    target_dir = string.Empty;
                                }
                                else
                                {
                                    target_dir = now_path.Replace(arc_path + System.IO.Path.DirectorySeparatorChar, "");
                                }

                                List<SelbeZa.common_compress.Level_File_Data> file_l_level = SelbeZa.common_compress.get_level_files(target_dir, file_l);

                                foreach (SelbeZa.common_compress.Level_File_Data f_name in file_l_level)
                                {
                                    ListViewItem find_item = null;
                                    if (item_add == false)
                                    {
                                        foreach (ListViewItem item in listView2.Items)
                                        {
                                            if (item.SubItems[(int)def.comp_mode_columns.file_name].Text == f_name.level_file_name)
                                            {
                                                find_item = item;
                                                index = item.Index;
                                                break;
                                            }
                                        }
                                    }

                                    if (find_item != null)
                                    {
                                        // Existing rows are updated only for files or entries
                                        // whose info_flg is set, since other entries have no size
                                        // or time.
                                        if (f_name.kind == SelbeZa.common_compress.File_Data.KIND.FILE
                                            || f_name.info_flg == true)
                                        {
                                            comp_list_update(find_item, f_name.file_data.file_size, f_name.file_data.last_write_time, f_name.kind);
                                        }
                                    }
                                    else
                                    {
                                        comp_list_add(f_name, ++index);
                                    }
                                }

                                if (item_add == false)
                                {
                                    foreach (ListViewItem item in listView2.Items.Cast<ListViewItem>().ToList())
                                    {
                                        bool find = false;
                                        foreach (SelbeZa.common_compress.Level_File_Data f_name in file_l_level)
                                        {
                                            if (item.SubItems[(int)def.comp_mode_columns.file_name].Text == f_name.level_file_name)
                                            {
                                                find = true;
                                                break;
                                            }
                                        }
                                        if (find == false)
                                        {
                                            comp_list_delete(item);
                                        }
                                    }
                                }
                                file_l_level.Clear();
                                file_l_level = null;
                            }

                            // After a partial read the message goes on top of the rows already
                            // listed. It is held back while backgroundWorker3 is busy unless
                            // checkBox35 is on.
                            if (get_ret == false)
                            {
                                if ((this.backgroundWorker3.IsBusy == false) || this.Form2Obj.checkBox35.Checked)
                                {
                                    System.Windows.Forms.MessageBox.Show("圧縮ファイル「" + arc_path + "」の参照に失敗しました。\n\n" +
                                        "【取得できたデータのみ表示しています。】" + "\n\n" + SelbeZa.common_compress.err_msg
                                        , "圧縮ファイルエラー", System.Windows.Forms.MessageBoxButtons.OK);
                                }
                            }

                        }
                        else
                        {
                            //履歴作成中は表示しない
                            if ((this.backgroundWorker3.IsBusy == false) || this.Form2Obj.checkBox35.Checked)
                            {
                                System.Windows.Forms.MessageBox.Show("圧縮ファイル「" + arc_path + "」の参照に失敗しました。\n" + SelbeZa.common_compress.err_msg, "圧縮ファイルエラー", System.Windows.Forms.MessageBoxButtons.OK);
                            }
                        }

                        file_l.Clear();
                        file_l = null;
                    }

                }
                else
                {
                    // A path that is neither a folder nor an archive empties the list.
                    list_item_clear();
                }

                // The requested row is selected only after all rows are in place.
                if (!String.IsNullOrEmpty(select_file_name))
                {
                    SelbeZa.common_ListView.listView_select(listView2, select_file_name, 0);
                }
                // now_comp_disp_path is set only after the list is built. The icon worker and the
                // next display pass compare against it, so it must name what the list really
                // holds.
                comp_path_disp();
                watcher_start(drag_path);
                now_comp_disp_path = now_path;
                //戻る・進む用の履歴に入れる
                this.add_disp_history(now_path);
            }
            catch (UnauthorizedAccessException)
            {
                // On an exception the path is neither stored nor added to history, and the rows
                // added so far stay in the list.
                MessageBox.Show("「" + path + "」へのアクセス権がありません。", "アクセスエラー", System.Windows.Forms.MessageBoxButtons.OK);
            }
            catch (Exception ex)
            {
                MessageBox.Show("「" + path + "」を表示時、エラーが発生しました。"  + "\n" +  ex.Message, "表示エラー", System.Windows.Forms.MessageBoxButtons.OK);
            }
            finally
            {
                // Runs on every exit from the try, including the early returns, so the list update
                // always ends and the icon pass always starts.
                this.list_disp_end();
                this.icon_disp(now_path);
            }
        }


        /// <summary>
        /// アイコンをバックグラウンド処理で表示する。
        /// </summary>
        private void icon_disp(string path)
        {
            // Starts a background pass that fills in icons for the rows just shown. It runs from
            // list_item_disp's finally, after list_disp_start has waited for the previous pass to
            // end; RunWorkerAsync throws while the worker is still busy.
            backgroundWorker4.WorkerReportsProgress = true;
            backgroundWorker4.WorkerSupportsCancellation = true;

            Icon_Disp_Para para_cl = new Icon_Disp_Para();
            para_cl.dir_path = path;
            // The rows are copied into a separate list, so the worker does not iterate
            // listView2.Items while the UI thread changes it.
            para_cl.l_items = new List<ListViewItem>();
            foreach (ListViewItem item in listView2.Items)
            {
                para_cl.l_items.Add(item);
            }


            this.backgroundWorker4.RunWorkerAsync(para_cl);
        }

        private void backgroundWorker4_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker)sender;
            Icon_Disp_Para para_cl = (Icon_Disp_Para)e.Argument;           

            foreach (ListViewItem item in para_cl.l_items)
            {
                // The pass stops when cancelled by list_disp_start, or as soon as the list shows
                // another path, so icons are never looked up for the wrong folder.
                if (worker.CancellationPending == true)
                {
                    break;
                }

                //パスが違ったらキャンセル
                if (SelbeZa.common_path.path_equals(now_comp_disp_path, para_cl.dir_path) == false)
                {
                    break;
                }

                // Only rows without an image get one, which covers folder rows added before
                // dir_icon_bitmap existed.
                if (item.ImageIndex == -1)
                {
                    this.SetListViewIcon(item, para_cl.dir_path);
                    // The short delay between rows gives the UI thread time for other messages,
                    // since each icon is added there.
                    SelbeZa.common.Delay(1);
                }
            }
            para_cl.l_items.Clear();
        }

        /// <summary>
        /// アイコン列にアイコンを表示する。
        /// </summary>
        /// <param name="item"></param>
        /// <param name="dir_path"></param>
        private void SetListViewIcon(ListViewItem item, string dir_path)
        {
            try
            {
                // Called from the icon worker thread. The work is moved to the UI thread, because
                // icons are added to the list and its image list there. The call goes through the
                // control that was checked: under Mono the form itself reports no InvokeRequired
                // while Form1_Load runs and would call this method again on the worker thread.
                if (listView1.InvokeRequired)
                {
                    SetListViewIconCallback callback = new SetListViewIconCallback(SetListViewIcon);
                    // Invoke blocks the worker until the UI thread has run the call. While waiting
                    // for the worker, list_disp_start pumps messages with DoEvents, which lets
                    // such a pending call finish.
                    listView1.Invoke(callback, new object[] { item, dir_path });
                }
                else
                {
                    Bitmap icon = null;

                    string file_name = item.SubItems[(int)def.comp_mode_columns.file_name].Text;
                    string target_path = System.IO.Path.Combine(dir_path, file_name);

                    string arc_path = null;
                    if (System.IO.Directory.Exists(dir_path))
                    {
                        // Files in a real folder get the icon the system associates with them; the
                        // Bitmap and Icon are disposed after icon_add.
                        if (System.IO.File.Exists(target_path))
                        {
                            System.Drawing.Icon to_icon = System.Drawing.Icon.ExtractAssociatedIcon(target_path);
                            if (to_icon != null)
                            {
                                icon = to_icon.ToBitmap();
                                if (icon != null)
                                {
                                    SelbeZa.common_ListView.icon_add(listView2, imageList1, icon, file_name);
                                    icon.Dispose();
                                    icon = null;
                                }

                                if (to_icon != null)
                                {
                                    to_icon.Dispose();
                                    to_icon = null;
                                }
                            }
                        }
                        else if (System.IO.Directory.Exists(target_path))
                        {
                            // The folder icon is read from the first folder shown and reused for
                            // all folders; it is not disposed here because comp_list_add also uses
                            // it.
                            if (this.dir_icon_bitmap == null)
                            {
                                dir_icon_bitmap = SelbeZa.common_file.get_file_icon(target_path, true);
                            }


                            SelbeZa.common_ListView.icon_add(listView2, imageList1, dir_icon_bitmap, file_name);
                        }
                    }
                    else if ((arc_path = SelbeZa.common_compress.get_arc_path(dir_path)) != null)
                    {
                        // Inside an archive, the entries are read again to learn whether the name
                        // is a folder; the icon is looked up for a path made from a fixed folder
                        // and the entry name, with that folder flag.
                        var file_data_l = new List<SelbeZa.common_compress.File_Data>();
                           
                        if (SelbeZa.common_compress.get_file_data(arc_path, file_data_l, get_retry_level()))
                        {
                            string target_name = SelbeZa.common_compress.get_arc_target_name(arc_path, target_path);

                            icon = SelbeZa.common_file.get_file_icon(
                                SelbeZa.common_path.common_dir_add("c:\\temp", target_name)
                                , SelbeZa.common_compress.dir_exists(file_data_l, target_name));

                            if (icon != null)
                            {
                                SelbeZa.common_ListView.icon_add(listView2, imageList1, icon, file_name);
                                icon.Dispose();
                                icon = null;
                            }
                            file_data_l.Clear();
                        }
                    }
                }
            }
            catch
            {
            }
        }



        /// <summary>
        /// リストビューを一時停止するカウント
        /// </summary>
        private void list_disp_count()
        {            
            // Counts changes to the list. After 101 changes the update is ended, which repaints
            // the list and resets the count, and is begun again, so a long fill shows progress
            // every 101 rows.
            disp_wait_count ++;
            if(disp_wait_count > 100)
            {

                list_disp_end();
                SelbeZa.common.Delay(10);
                listView2.BeginUpdate();
            }
        }

        /// <summary>
        /// リストビュー表示停止、開始
        /// </summary>
        /// <returns></returns>
        private bool list_disp_start()
        {

            //アイコン表示処理を止める
            if (backgroundWorker4.IsBusy == true)
            {
                backgroundWorker4.CancelAsync();

                int d_count = 0;
                while (backgroundWorker4.IsBusy)
                {
                    Application.DoEvents();
                    SelbeZa.common.Delay(100);
                    d_count++;

                    // The wait gives up on the 11th pass, each pass with a 100 ms delay, and
                    // returns false without calling BeginUpdate, so the caller must not call
                    // list_disp_end.
                    if (d_count > 10)
                    {
                        return false;
                    }
                }
            }

          
            // Resets the batch count and starts suppressing redraws; list_disp_end must follow
            // every true result.
            disp_wait_count = 0;
            listView2.BeginUpdate();
            return true;
        }

        private void list_disp_end()
        {
            // Also zeroes disp_wait_count, which list_disp_count relies on to begin a new batch.
            listView2.EndUpdate();
            listView2.Update();
            disp_wait_count = 0;
        }

        /// <summary>
        /// リストをクリアする
        /// </summary>
        private void list_item_clear()
        {
            // The image list is cleared with the rows, so image indexes start again at 0 for the
            // next fill.
            listView2.Items.Clear();
            imageList1.Images.Clear();
            // Clearing now_comp_disp_path makes the next list_item_disp treat any path as new.
            now_comp_disp_path = String.Empty;
            // The sorter is removed so rows stay in their insertion order.
            listView2.ListViewItemSorter = null;
            listView2.Update();
        }

        /// <summary>
        /// 表示の履歴に入れる
        /// </summary>
        /// <param name="path"></param>
        private void add_disp_history(string path)
        {
            //戻る・進む用の履歴に入れる（ツリー更新）
            SelbeZa.common_undo.add_history(path);
        }

        /// <summary>
        /// 戻る
        /// </summary>
        private void undo_disp()
        {
            // Nothing happens when undo_history returns null; otherwise the node for that path is
            // selected in the tree.
            string path = (string)SelbeZa.common_undo.undo_history();

            if (path != null)
            {
                SelbeZa.common_tree.node_select(treeView1,path);
            }
        }

        /// <summary>
        /// 進む
        /// </summary>
        private void redo_disp()
        {
            // Mirrors undo_disp with the forward history.
            string path = (string)SelbeZa.common_undo.redo_history();

            if (path != null)
            {
                SelbeZa.common_tree.node_select(treeView1, path);
            }
        }

        /// <summary>
        /// リストビューから、データを削除する。
        /// </summary>
        /// <param name="item"></param>
        private void comp_list_delete(ListViewItem item)
        {
            // Each removal counts toward the batch that list_disp_count repaints.
            listView2.Items.Remove(item);
            list_disp_count();
        }

        /// <summary>
        /// リストビューのデータを更新する。
        /// </summary>
        /// <param name="item"></param>
        /// <param name="size"></param>
        /// <param name="last_write_time"></param>
        /// <param name="kind"></param>
        private void comp_list_update(ListViewItem item, long size, DateTime last_write_time, SelbeZa.common_compress.File_Data.KIND kind)
        {
            bool update_flg = false;

            //ファイルのサイズ
            if (kind == SelbeZa.common_compress.File_Data.KIND.FILE)
            {

                string size_str;
                if (Form2Obj.checkBox15.Checked)
                {
                    size_str = SelbeZa.common_file.filesize_unit_str(size);
                }
                else
                {
                    size_str = size.ToString("#,0");
                }

                if (item.SubItems[(int)def.comp_mode_columns.file_size].Text != size_str)
                {

                    update_flg = true;

                    // A negative size leaves the size column empty.
                    if (size >= 0)
                    {
                        item.SubItems[(int)def.comp_mode_columns.file_size].Text = size_str;
                    }
                    else
                    {
                        item.SubItems[(int)def.comp_mode_columns.file_size].Text = string.Empty;
                    }
                }
            }

            //最終更新日
            if (item.SubItems[(int)def.comp_mode_columns.write_time].Text != last_write_time.ToString())
            {
                update_flg = true;

                if (last_write_time > DateTime.MinValue)
                {
                    item.SubItems[(int)def.comp_mode_columns.write_time].Text = last_write_time.ToString();
                }
                else
                {
                    item.SubItems[(int)def.comp_mode_columns.write_time].Text = string.Empty;
                }
            }

            // Only rows that changed count toward the repaint batch.
            if (update_flg == true)
            {
                list_disp_count();
            }
        }

        /// <summary>
        /// リストビューにアイテムを追加する
        /// </summary>
        /// <param name="ic"></param>
        /// <param name="path"></param>
        /// <param name="size"></param>
        /// <param name="last_write_time"></param>
        /// <param name="biko_str"></param>
        private void comp_list_add_proc(int index, Bitmap icon_bitmap, string path, long size, DateTime last_write_time, string biko_str,SelbeZa.common_compress.File_Data.KIND kind)
        {
            //ファイルのサイズ
            string size_str;
            // Folders and other kinds get no size, and a negative size, used for entries without
            // data, is shown as empty.
            if (kind == SelbeZa.common_compress.File_Data.KIND.FILE)
            {
                if(size >= 0)
                {
                    // checkBox15 chooses the unit form of filesize_unit_str; otherwise the byte
                    // count is shown with group separators, such as 1,234,567.
                    if (Form2Obj.checkBox15.Checked)
                    {
                        size_str = SelbeZa.common_file.filesize_unit_str(size);
                    }
                    else
                    {
                        size_str = size.ToString("#,0");
                    }
                }
                else
                {
                    size_str = String.Empty;
                }
            }
            else
            {
                size_str = String.Empty;
            }

            //最終更新日
            string last_write_time_str;
            if (last_write_time > DateTime.MinValue)
            {
                last_write_time_str = last_write_time.ToString();
            }
            else
            {
                last_write_time_str = String.Empty;
            }

            ListViewItem add_item;
            // A given icon is appended to imageList1 and the row points at the last image; without
            // one the row keeps ImageIndex -1, which the icon worker fills later.
            if (icon_bitmap != null)
            {
                imageList1.Images.Add(icon_bitmap);
                add_item = new ListViewItem(new string[] { path, size_str ,last_write_time_str 
                    ,biko_str }, imageList1.Images.Count - 1);
            }
            else
            {
                add_item = new ListViewItem(new string[] { path, size_str ,last_write_time_str
                    ,biko_str });
            }

            // A negative index appends the row; otherwise it is inserted at that position, which
            // may equal the row count.
            if (index >= 0)
            {
                listView2.Items.Insert(index, add_item);
            }
            else
            {
                listView2.Items.Add(add_item);
            }
            list_disp_count();
        }

        /// <summary>
        /// リストビューにアイテムを追加する
        /// </summary>
        /// <param name="info"></param>
        /// <param name="index"></param>
        private void comp_list_add(System.IO.FileInfo info, int index)
        {
            // File rows get no icon here; backgroundWorker4 adds one later.
            comp_list_add_proc(index, null, info.Name, info.Length, info.LastWriteTime, string.Empty, SelbeZa.common_compress.File_Data.KIND.FILE);
        }

        /// <summary>
        /// リストビューにアイテムを追加する
        /// </summary>
        /// <param name="info"></param>
        /// <param name="index"></param>
        private void comp_list_add(System.IO.DirectoryInfo info, int index)
        {
            // Folder rows reuse dir_icon_bitmap, which is null until the icon worker has met its
            // first folder; until then the row has no image.
            comp_list_add_proc(index, dir_icon_bitmap, info.Name, 0, info.LastWriteTime, string.Empty, SelbeZa.common_compress.File_Data.KIND.DIR);
        }

        /// <summary>
        /// リストビューにアイテムを追加する
        /// </summary>
        /// <param name="data"></param>
        /// <param name="index"></param>
        private void comp_list_add(SelbeZa.common_compress.File_Data data, int index)
        {
            // Entries of the ERR kind show only their name, with no size, time or remarks.
            if (data.kind == SelbeZa.common_compress.File_Data.KIND.ERR)
            {
                comp_list_add_proc(index, null, data.file_name, -1, DateTime.MinValue, string.Empty,data.kind);
                return;
            }

            comp_list_add_proc(index, null, data.file_name, data.file_size, data.last_write_time, biko_str_make(data) ,data.kind);
        }

        /// <summary>
        /// リストビューにアイテムを追加する
        /// </summary>
        /// <param name="data"></param>
        /// <param name="index"></param>
        private void comp_list_add(SelbeZa.common_compress.Level_File_Data level_data, int index)
        {
            if (level_data.kind == SelbeZa.common_compress.File_Data.KIND.ERR)
            {
                comp_list_add_proc(index, null, level_data.level_file_name, -1, DateTime.MinValue, string.Empty, level_data.kind);
                return;
            }

            // icon_bitmap stays null in this method, so the row gets no image here and the icon
            // worker handles it.
            Bitmap icon_bitmap = null;

            // Without info_flg an entry shows only its name; with it, its size, time and remarks
            // come from file_data.
            if (level_data.info_flg)
            {
                comp_list_add_proc(index, icon_bitmap, level_data.level_file_name, level_data.file_data.file_size, level_data.file_data.last_write_time, 
                    biko_str_make(level_data.file_data), level_data.kind);
            }
            else
            {
                comp_list_add_proc(index, icon_bitmap, level_data.level_file_name, -1, DateTime.MinValue, string.Empty, level_data.kind);
            }

            if(icon_bitmap != null)
            {
                icon_bitmap.Dispose();
                icon_bitmap = null;
            }

        }

        /// <summary>
        /// 備考文字を作成する
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private string biko_str_make(SelbeZa.common_compress.File_Data data)
        {
            // Only file entries get remarks; a null entry or any other kind returns an empty
            // string.
            string biko = string.Empty;

            if (data != null)
            {
                if (data.kind == SelbeZa.common_compress.File_Data.KIND.FILE)
                {
                    biko += "圧縮率：";

                    // A ratio other than -1 or 0 is divided by 10 before the percent sign.
                    // Otherwise the ratio is worked out from pack_size over file_size, such as 250
                    // over 1000 giving about 25 percent; with neither, it is shown as unknown.
                    if (data.ratio != -1 && data.ratio != 0)
                    {
                        biko += (data.ratio / 10) + "%";
                    }
                    else if (data.file_size != -1 && data.file_size != 0 && data.pack_size != -1 && data.pack_size != 0)
                    {
                        biko += ((float)data.pack_size / (float)data.file_size).ToString("P0");
                    }
                    else
                    {
                        biko += "不明";
                    }

                    biko += "、　圧縮サイズ：";

                    // A pack size of -1 or 0 is shown as unknown; otherwise it uses the same unit
                    // choice as the size column.
                    if (data.pack_size != -1 && data.pack_size != 0)
                    {
                        if (Form2Obj.checkBox15.Checked)
                        {
                            biko += SelbeZa.common_file.filesize_unit_str(data.pack_size);
                        }
                        else
                        {
                            biko += data.pack_size.ToString("#,0");
                        }
                    }
                    else
                    {
                        biko += "不明";
                    }
                }
            }
            return biko;
        }

        private void Form1_SizeChanged(object sender, EventArgs e)
        {
            // Minimized windows are skipped because their size does not describe the layout.
            if (WindowState == FormWindowState.Minimized)
            {
                return;
            }

            // Until the user has dragged the tree width, the tree keeps its starting share of the
            // form. With a starting form width of 800, a starting tree width of 200 and a form now
            // 1000 wide, the ratio is 1.25 and the tree becomes 250.
            if (tree_manual_size_change == false)
            {
                float ratio = (float)this.Width / (float)this.init_form_width;
                int change_width = (int)(this.init_tree_width * ratio);

                if (change_width != treeView1.Width)
                {
                    // The flag tells treeView1_SizeChanged that this width change comes from
                    // scaling, not from the user.
                    this.tree_auto_size_change = true;
                    treeView1.Width = change_width;
                }
            }
            else
            {
                // After a manual resize the tree width is kept and only heights and the list are
                // laid out again.
                this.treeView1_SizeChanged(sender, e);
            }

        }



        private void treeView1_SizeChanged(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Minimized)
            {
                return;
            }

            // While init_flg is set, width changes are not sorted into automatic or manual.
            if (!this.init_flg)
            {
                // An automatic change moves size_label to the tree's right edge and clears the
                // flag; any other width change marks the tree as sized by hand, which stops the
                // scaling in Form1_SizeChanged.
                if (this.tree_auto_size_change == true)
                {
                    this.tree_auto_size_change = false;
                    size_label.Location = new Point(treeView1.Location.X + treeView1.Width, size_label.Location.Y);
                }
                else if (before_tree_size.Width != treeView1.Width)
                {
                    this.tree_manual_size_change = true;
                }
            }

            // The tree fills the form's height from its top, less a 64-pixel margin.
            int set_height = this.Height - (treeView1.Location.Y) - 64;

            if (set_height != treeView1.Height)
            {
                treeView1.Height = set_height;
            }

            // The list is repositioned only when the tree width changed since the last call, as
            // recorded in before_tree_size.
            if (before_tree_size.Width != treeView1.Width)
            {
                //リストビューの表示を最大に
                Point point = new Point(treeView1.Location.X + treeView1.Width + 6, listView2.Location.Y);
                // The list starts 6 pixels right of the tree and reaches to 28 pixels short of the
                // form's width.
                listView2.Location = point;
                listView2.Width = this.Width - listView2.Location.X - 28;

                // The last column takes the width left after the other three, but never less than
                // 50. With a 700-pixel client width and columns of 200, 100 and 150, it gets 250.
                int clmn_width = columnHeader6.Width + columnHeader7.Width + columnHeader8.Width;
                if (listView2.Width > clmn_width)
                {
                    if ((listView2.Width - clmn_width) < 50)
                    {
                        columnHeader9.Width = 50;
                    }
                    else
                    {
                        columnHeader9.Width = listView2.ClientSize.Width - clmn_width;
                    }
                }
            }

            // The list and the label always take the tree's height.
            listView2.Height = treeView1.Height;
            size_label.Height = treeView1.Height;
            before_tree_size = treeView1.Size;
        }



        private void size_label_MouseEnter(object sender, EventArgs e)
        {
            size_label.Cursor = Cursors.SizeWE;
        }

        private void size_label_MouseLeave(object sender, EventArgs e)
        {
            size_label.Cursor = Cursors.Default;
        }
    }
}
