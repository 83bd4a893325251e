/*
 * Builds and refreshes a WinForms folder tree whose nodes are keyed by path. Each node's Name
 * holds one path segment, and the root's Name holds the whole drive or start path; the TreeNodeExt
 * helpers rebuild a node's full path from those names, so get_node, node_select and the merge
 * loops can match nodes against file-system paths. Folders whose children are not yet listed get
 * an empty-text placeholder child so they show an expand glyph, and node_BeforeExpand later
 * replaces it with real entries. node_drive_set and node_BeforeExpand merge in place: existing
 * nodes are found by path and kept, new ones are inserted after the last match, and nodes with no
 * counterpart are removed. node_add creates missing ancestors on the way to a path,
 * node_select_or_add combines that with selection, and one folder bitmap is cached across calls in
 * dir_icon_image.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;

namespace SelbeZa
{
    /// <summary>
    /// Path helpers for TreeNode that rebuild a node's path from its Name values rather than its
    /// Text, so display text such as a volume label never enters the path.
    /// </summary>
    public static class TreeNodeExt
    {
        public static string GetFullPath(this TreeNode node)
        {
            // The separator is the platform's directory separator (on Windows the same as the
            // TreeView default "\\"), so a root named "/" joins as "/tmp" under Mono too.
            string path = node == null ? null : node.GetFullPath(Path.DirectorySeparatorChar.ToString());
            // Only a non-null path goes through path_clean; a null node yields null unchanged.
            if (path != null)
            {
                path = common_path.path_clean(path);
            }
            return path;
        }

        /// <summary>
        /// Recurses up to the root: the root contributes its Name unchanged, and each lower level
        /// trims trailing separators off its parent's path before appending the separator and its
        /// own Name.
        /// </summary>
        public static string GetFullPath(this TreeNode node, string pathSeparator)
        {
            if (node == null)
                return null;

            if (node.Parent == null)
                return node.Name;

            // Example with separator \: a root Name "C:" and a child "Users" give C:\Users, and a
            // root named C:\ also gives C:\Users because its trailing backslash is trimmed first.
            return node.Parent.GetFullPath(pathSeparator).TrimEnd(pathSeparator.ToCharArray()) + pathSeparator + node.Name;
        }
    }

    /// <summary>
    /// Static helpers that fill and update a TreeView of folders and archives; state between calls
    /// lives in the TreeView itself, apart from the shared folder icon cache.
    /// </summary>
    class common_tree
    {
        //フォルダ用アイコンキャッシュ
        static System.Drawing.Bitmap dir_icon_image;

        //------------------------------------------------------------------------------
        //ツリーノード初期指定
        //------------------------------------------------------------------------------
        public static void node_init_set(TreeView t_view,string path,bool system_omit,bool hidden_omit)
        {
            // Replaces the whole tree with one root for path and fills it eagerly: child_node_set
            // walks every subfolder recursively, so the cost grows with the whole subtree, not
            // just one level.
            t_view.Nodes.Clear();

            TreeNode set_node = new TreeNode(path);//カレントディスクを設定する
            // GetFullPath builds from Name: the root holds the whole path, its children their
            // folder names.
            set_node.Name = path;
            set_node.Nodes.Add(new TreeNode());
            t_view.Nodes.Add(set_node);
            child_node_set(set_node,path,system_omit,hidden_omit);
        }

        //------------------------------------------------------------------------------
        //ドライバノード設定
        //------------------------------------------------------------------------------
        public static void node_drive_set(TreeView t_view,ImageList img_list)
        {
            // Synchronises the root level with the current logical drives in two passes: each
            // missing drive is inserted next to the drives already present, then root nodes that
            // match no drive entry are removed. Existing drive nodes are kept as they are, so
            // their expanded children survive a refresh.
            try
            {
                string[] dris = System.Environment.GetLogicalDrives();//論理ドライブ一覧を取得

                //現在のディスクと追加されるディスクの接続
                int set_index = -1;
                for (int d = 0; d < dris.Length; d++)
                {
                    // GetLogicalDrives gives entries such as "C:\" (Mono on Linux: "/", "/mnt/x").
                    // The entry without its trailing separator, e.g. "C:", becomes the node Name
                    // ("/" stays "/"), and the volume label goes only into Text.
                    string dri_name = dris[d].Length > 1 ? dris[d].TrimEnd(Path.DirectorySeparatorChar) : dris[d];//ドライブ文字取得
                    bool add_flg = false;//表追加確認フラグ

                    foreach (TreeNode node in t_view.Nodes)
                    {
                        if (common_path.path_equals(dri_name, node.GetFullPath()))
                        {
                            add_flg = true;
                            // set_index remembers where an existing drive sits, so the next
                            // missing drive lands right after it.
                            set_index = node.Index;
                            break;
                        }
                    }
                    if (!add_flg)
                    {
                        //ドライブ名取得
                        string add_name = dri_name;
                        string setumei = common_drive.get_volume_label(dri_name);
                        if (!string.IsNullOrEmpty(setumei))
                        {
                            add_name = setumei + " (" + add_name + ")";

                        }
                        // Example: roots [C:] and drives A:\, C:\, D:\ give A: inserted at 0
                        // (set_index goes from -1 to 0), C: found at index 1, then D: inserted at
                        // 2, so the root order follows GetLogicalDrives. A label such as "Data"
                        // makes the text "Data (C:)" while Name stays "C:"; the node gets a
                        // placeholder and the folder icon flag.
                        node_add_proc(t_view.Nodes, ++set_index, add_name, dri_name, true,false,dri_name,img_list);
                    }
                }
                //配列と項目が違うのであれば削除

                int chk_dri = 0;//ツリーノードのドライブチェックインデックス
                bool del_flg;

                do
                {
                    del_flg = false;
                    // chk_dri is not reset between passes: after a removal the break skips the
                    // increment, and the next pass checks the same index again, which now holds
                    // the node that followed the removed one.
                    for (; chk_dri < t_view.Nodes.Count; chk_dri++)
                    {
                        TreeNode node = t_view.Nodes[chk_dri];
                        bool set_chk_flg = false;
                        for (int d = 0; d < dris.Length; d++)
                        {
                            // A root survives only if path_equals judges its rebuilt path equal to
                            // one of the raw drive entries, which still carry their trailing
                            // separator.
                            if (common_path.path_equals(node.GetFullPath(), dris[d]))
                            {
                                set_chk_flg = true;
                                break;
                            }
                        }
                        if (!set_chk_flg)
                        {
                            t_view.Nodes.Remove(node);
                            del_flg = true;
                            break;
                        }
                    }
                } while (del_flg);
                dris = null;
                t_view.Update();

            }
            catch (Exception e)
            {
                // A failure, for example from GetLogicalDrives or a label lookup, stops the
                // refresh where it is and is shown in a message box titled as a disk access error.
                System.Windows.Forms.MessageBox.Show(e.Message, "ディスクアクセスエラー",
                        MessageBoxButtons.OK);
            }
        }
        

        //------------------------------------------------------------------------------
        //指定フォルダより下層のノードをツリー表示
        //------------------------------------------------------------------------------
        public static void child_node_set(TreeNode node, string path,bool system_omit,bool hidden_omit)
        {
            //子要素を削除する
            node.Nodes.Clear();

            // The children were cleared before this try, so on failure the node is left empty
            // rather than with stale entries. Every subfolder is listed down to full depth; each
            // child first gets a placeholder, which its own recursive call clears again, so
            // finished leaves end with no children. With system_omit or hidden_omit set, a System
            // or Hidden folder is skipped together with its whole subtree.
            try
            {
                //フォルダ存在確認
                if (common_drive.Exists(path, true))
                {

                    DirectoryInfo dir_info = new DirectoryInfo(path);
                    DirectoryInfo[] dir_list = dir_info.GetDirectories();

                    foreach (DirectoryInfo dir in dir_list)
                    {
                        //特殊属性フォルダは表示しない
                        if (system_omit && ((dir.Attributes & FileAttributes.System) == FileAttributes.System))
                        {
                            continue;
                        }
                        //非表示フォルダは表示しない
                        if (hidden_omit && ((dir.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden))
                        {
                            continue;
                        }

                        
                        TreeNode set_node = new TreeNode(dir.Name);
                        set_node.Name = dir.Name;
                        //子要素を追加
                        set_node.Nodes.Add(new TreeNode());
                        node.Nodes.Add(set_node);
                        //再起呼出し
                        child_node_set(set_node, dir.FullName,system_omit,hidden_omit);
                    }

                }
            }
            catch (UnauthorizedAccessException) 
            {
                // Access denied ends this folder's listing without a message; each recursive call
                // has its own handler, so a denied subfolder loses only its own children and its
                // siblings are still listed.
                return;
                //例外はスルー
            }
            catch (Exception e)
            {
                // Other errors show a message box for this folder, and the loop over its remaining
                // subfolders does not resume.
                System.Windows.Forms.MessageBox.Show(e.Message, "ディスクアクセスエラー",
                        MessageBoxButtons.OK);
            }
        }



        //------------------------------------------------------------------------------
        //指定位置にノードを追加する
        //------------------------------------------------------------------------------
        public static bool node_add(TreeNodeCollection nodes, string path)
        {
            // Shorthand that adds a bare node: no placeholder child, no folder icon and no image
            // list. node_add uses it for missing ancestors, and node_select_or_add uses it for its
            // target.
            return node_add(nodes, path, false, false, null);
            
        }


        //------------------------------------------------------------------------------
        //指定位置にノードを追加する
        //------------------------------------------------------------------------------
        public static bool node_add(TreeNodeCollection nodes, string path,bool child_add_flg,bool dir_flg,ImageList img_list)
        {
            // Returns true at once if a node for path already exists, so repeated calls add
            // nothing.
            if (get_node(nodes, path) != null)
            {
                return true;//すでにノードあり
            }

            //ルートディレクトリかどうか(ドライブの表示でも使用している)
            if (common_path.path_equals(Path.GetPathRoot(path), path))
            {
                // A root path such as C:\ is never created here; roots come only from
                // node_drive_set or node_init_set, so adding below a drive that has no root node
                // fails.
                return false;
            }
            

            string parent_path = common_path.get_parent_path(path);
            TreeNode pare_node = get_node(nodes, parent_path);
            if (pare_node == null)
            {
                //親ディレクトリ位置に追加。

                //ノード取得
                node_add(nodes,parent_path);
                pare_node = get_node(nodes, parent_path);
                if (pare_node == null)
                {
                    // If the ancestor still cannot be found, for example because its root is
                    // absent, nothing is added.
                    return false;//裏ルート追加失敗
                }

            }

            string name = common_path.get_file_name(path);
            // The new node's Name is only the last segment, so GetFullPath can rebuild the full
            // path through the parent chain; the node is appended at the end of the parent's
            // children.
            node_add_proc(pare_node.Nodes, -1, name, name, child_add_flg, dir_flg, path, img_list);
            return true;
        }



        //------------------------------------------------------------------------------
        //ノードを追加する
        //------------------------------------------------------------------------------
        static TreeNode node_add_proc(TreeNodeCollection nodes,int insert_index,string add_text,string add_name,bool child_add_flg,
            bool dir_icon_flg,string img_get_path,ImageList img_list)
        {
            // Creates a node with text add_text and Name add_name, inserts it at insert_index or
            // appends it when the index is -1, and returns it; any exception during creation or
            // insertion makes it return null.
            TreeNode add_node;
            try
            {

                if (img_list != null)
                {
                    System.Drawing.Bitmap img = null;
                    // Folder nodes reuse the cached bitmap once one exists, so only the first
                    // folder icon is read through get_file_icon. Other nodes read their own icon
                    // from img_get_path, and a null icon just leaves the node without an image.
                    if (dir_icon_flg && dir_icon_image != null)
                    {
                        img = dir_icon_image;
                    }
                    else if (!string.IsNullOrEmpty(img_get_path))
                    {
                        //アイコン取得(失敗でもnullなだけで処理を流す)
                        img = common_file.get_file_icon(img_get_path, dir_icon_flg, false);
                    }
                    

                    if(img != null)
                    {
                        img_list.Images.Add(img);

                        // The node's normal and selected image index both point at the entry just
                        // appended. Every node with an icon appends a new entry, including the
                        // cached folder bitmap, so the list grows by one per such node.
                        add_node =
                            new TreeNode(add_text, img_list.Images.Count - 1, img_list.Images.Count - 1);
                        add_node.Name = add_name;

                        if (dir_icon_flg)
                        {
                            // The folder bitmap is kept and not disposed, because later calls add
                            // it to the list again.
                            dir_icon_image = img;
                        }
                        else
                        {
                            // A per-file bitmap is disposed right after being added, since nothing
                            // else keeps a reference to it.
                            img.Dispose();
                            img = null;
                        }
                    }
                    else
                    {
                        add_node = new TreeNode(add_text);
                        add_node.Name = add_name;
                    }

                }
                else
                {
                    add_node = new TreeNode(add_text);
                    add_node.Name = add_name;
                }

                if (child_add_flg)
                {
                    // This empty-text child is the placeholder that empty_child_node_delete and
                    // get_node recognise by its empty Text.
                    add_node.Nodes.Add(new TreeNode());
                }

                if (insert_index == -1)
                {
                    nodes.Add(add_node);
                }
                else
                {
                    nodes.Insert(insert_index, add_node);
                }

            }
            catch (Exception)
            {
                add_node = null;
            }
            return add_node;
        }

        //------------------------------------------------------------------------------
        //指定したパスのノードを返す
        //------------------------------------------------------------------------------
        public static TreeNode get_node(TreeNodeCollection nodes, string path)
        {
            // Depth-first search: a node whose rebuilt path equals path is returned. Otherwise the
            // search descends only into nodes that path_match_str shows as leading toward path,
            // and placeholders are skipped by their empty Text. An empty collection or no match
            // gives null.
            TreeNode ret_val = null;
            foreach (TreeNode node in nodes)
            {
                string node_path = node.GetFullPath();
                if (common_path.path_equals(node_path, path))
                {
                    ret_val = node;
                    break;
                }
                else if (node.Text != string.Empty)
                {
                    string path_match = common_path.path_match_str(node_path, path);
                    if ((path_match != null) && (common_path.path_equals(path_match, node_path)))
                    {
                        // A failed descent leaves ret_val null and the loop moves on to the next
                        // sibling; only a hit stops the search.
                        if ((ret_val = get_node(node.Nodes, path)) != null)
                        {
                            break;
                        }
                    }
                }

            }
            return ret_val;
        }

        //------------------------------------------------------------------------------
        //選択されているノードのパスを返す
        //------------------------------------------------------------------------------
        public static string get_select_node_path(TreeView t_view)
        {
            // Returns null when nothing is selected; otherwise the selected node's rebuilt path,
            // cleaned a second time by path_clean.
            string ret_val = null;
            if (t_view.SelectedNode != null)
            {
                ret_val = common_path.path_clean(t_view.SelectedNode.GetFullPath());//選択位置のフルパス表示
            }
            return ret_val;
        }

        //------------------------------------------------------------------------------
        //1番下に表示されているノードを返す
        //------------------------------------------------------------------------------
        public static TreeNode get_bottom_node(TreeView t_view)
        {
            // Counts how many whole rows fit in the client area and walks that count minus one
            // down the visible nodes from TopNode. Example: height 200 and ItemHeight 16 give 12
            // rows, so at most 11 steps, stopping early at the last visible node. The tree needs a
            // TopNode, since it is dereferenced without a check.
            Int32 lines = t_view.ClientSize.Height / t_view.ItemHeight;
            TreeNode ret_val = t_view.TopNode;
            for (int spc = 0; spc < lines - 1; spc++)
            {
                if (ret_val.NextVisibleNode == null)
                {
                    break;
                }
                ret_val = ret_val.NextVisibleNode;
            }
            return ret_val;
        }

        //------------------------------------------------------------------------------
        //特定のパスのノードを選択する
        //------------------------------------------------------------------------------
        public static bool node_select(TreeView t_view, string path)
        {
            // Selects the node for path and scrolls it into view; when get_node finds none, it
            // returns false and the selection is unchanged.
            TreeNode set_node = get_node(t_view.Nodes, path);
            if (set_node == null)
            {
                //設定できないのであればそのまま終了
                return false;
            }
            t_view.SelectedNode = set_node;
            set_node.EnsureVisible();

            return true;
        }

        //------------------------------------------------------------------------------
        //ノードの選択。指定したノードがない場合は作成して選択する。
        //------------------------------------------------------------------------------
        public static bool node_select_or_add(TreeView t_view, string path,bool expand_flg)
        {
            // Selection is tried first. Only when it fails is the path added with node_add's short
            // form, the whole tree optionally expanded with ExpandAll, and selection tried again.
            // It returns false when node_add refuses, such as for a root path, or when the new
            // node still cannot be found.
            if (!node_select(t_view, path))
            {
                //ノード作成してもダメだったら失敗
                if (node_add(t_view.Nodes, path))
                {
                    //再表示必要時。
                    if (expand_flg)
                    {
                        t_view.ExpandAll();
                    }
                }
                else
                {
                    return false;
                }

                if (!node_select(t_view, path))
                {
                    return false;
                }
            }
            return true;
        }

        //------------------------------------------------------------------------------
        //empty項目だけだったら終了
        //------------------------------------------------------------------------------
        public static void empty_child_node_delete(TreeNode node)
        {
            // Clears only the case of exactly one child with empty Text, which is the placeholder
            // left by node_add_proc; a node with real children is left untouched.
            if (node.Nodes.Count == 1 && node.Nodes[0].Text == string.Empty)
            {
                node.Nodes.Clear();
            }
        }


        //------------------------------------------------------------------------------
        //BeforeExpand
        //------------------------------------------------------------------------------
        public static TreeNode node_BeforeExpand(TreeNode node, bool sub_exec_flg, string target_path,
                    bool comp_disp_flg, bool system_omit, bool hidden_omit)
        {
            // Defaults for the short form: no level display inside archives, no first-file
            // restriction, retry level 0, no icons, and drive failures reported through
            // drive_failure_proc.
            return node_BeforeExpand(node, sub_exec_flg, target_path,
                        comp_disp_flg, false,false,
                        0,system_omit, hidden_omit, null,true);
        }
        //------------------------------------------------------------------------------
        //BeforeExpand
        //node         	        展開予定のTreeNode
        //sub_exec_flg		    下層実行フラグ
        //target_path           指定パスのみの実行（指定がある場合は上位は展開ノード単位で展開しない）
        //comp_disp_flg		    アーカイブ展開フラグ
        //comp_level_disp       圧縮ファイル階層表示
        //system_omit           システムフォルダ非表示フラグ
        //hidden_omit           隠しフォルダ非表示フラグ
        //fail_disp_flg         失敗時も表示
        //ret_val		        展開用Nodes
        //------------------------------------------------------------------------------
        public static TreeNode node_BeforeExpand(TreeNode node, bool sub_exec_flg, string target_path,
            bool comp_disp_flg,bool comp_level_disp,bool comp_first_onry,int comp_retry_level,bool system_omit,bool hidden_omit,ImageList img_list,bool fail_disp_flg)
        {
            // Refreshes node's children from what fullpath now denotes, checked in this order: an
            // existing folder, then an archive path from get_arc_path, then an unavailable drive,
            // and otherwise the node is removed from its parent. Because Exists is tried first, a
            // real folder is never treated as an archive. The result is the node the caller should
            // expand next, or null; when several children qualify, the last one set wins.
            string fullpath = node.GetFullPath();
            string arc_path = string.Empty;

            TreeNode ret_val = null;
            try
            {
                if (common_drive.Exists(fullpath, true))
                {
                    //フォルダ
                    //空の子ノードを削除する
                    empty_child_node_delete(node);


                    // The placeholder has just been removed, so the merge below sees only real
                    // children.
                    DirectoryInfo d_info = new DirectoryInfo(fullpath);
                    //子ノードを追加する
                    int insert_index = -1;
                    // insert_index is shared by the folder loop and the archive loop below, so
                    // archive nodes are placed after the folders that were matched or added.
                    IEnumerable<DirectoryInfo> sub_dir = d_info.EnumerateDirectories();
                    IEnumerable<FileInfo> sub_file = null;

                    foreach (DirectoryInfo dir in sub_dir)
                    {
                        //特殊属性フォルダは表示しない
                        if (system_omit && ((dir.Attributes & FileAttributes.System) == FileAttributes.System))
                        {
                            continue;
                        }

                        //非表示フォルダは表示しない
                        if (hidden_omit && ((dir.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden))
                        {
                            continue;
                        }

                        TreeNode sub_node = null;
                        bool add_flg = false;

                        // An existing child is found by its rebuilt path and kept as it is, with
                        // its own children and expansion; its index becomes the anchor after which
                        // the next new entry is inserted. Example: children [a, c] and folders a,
                        // b, c give a found at 0, b inserted at 1, and c found at 2.
                        foreach (TreeNode sel_node in node.Nodes)
                        {
                            if (common_path.path_equals(sel_node.GetFullPath(), dir.FullName))
                            {
                                add_flg = true;
                                insert_index = sel_node.Index;
                                sub_node = sel_node;
                                break;
                            }
                        }

                        if (!add_flg)
                        {
                            // New folder nodes get a placeholder child and the folder icon.
                            sub_node = node_add_proc(node.Nodes, ++insert_index, dir.Name, dir.Name, true, true, dir.FullName, img_list);
                        }


                        bool exec_continue = false;

                        // With a target_path, a child that path_match_str shows to lie on the way
                        // to target_path is followed even when sub_exec_flg is off, so only that
                        // branch is opened.
                        if (!string.IsNullOrEmpty(target_path))
                        {
                            //指定したものの場合処理が続けていいかどうかを示す。
                            string path_match = common_path.path_match_str(sub_node.GetFullPath(), target_path);
                            if (common_path.path_equals(path_match, sub_node.GetFullPath()))
                            {
                                exec_continue = true;
                            }
                        }

                        if (sub_exec_flg | exec_continue)
                        {
                            // A collapsed child that has children is handed back to the caller
                            // instead of being refreshed here; this includes every node just added
                            // with its placeholder. Expanded or childless children are refreshed
                            // at once by recursion.
                            if (sub_node.Nodes.Count > 0 && !sub_node.IsExpanded)
                            {
                                ret_val = sub_node;
                            }
                            else
                            {
                                ret_val = node_BeforeExpand(sub_node, sub_exec_flg, target_path,
                                            comp_disp_flg, comp_level_disp, comp_first_onry, comp_retry_level, system_omit, hidden_omit, img_list, fail_disp_flg);
                                
                            }
                        }
                    }

                    //圧縮フォルダの設定
                    if(comp_disp_flg)
                    {
                        // sub_file is enumerated only in this mode, and the deletion pass below
                        // reads it only under the same flag.
                        sub_file = d_info.EnumerateFiles();

                        foreach (FileInfo f in sub_file)
                        {
                            //拡張子確認
                            if (!common_compress.check_comp_extension(f.FullName, false, false))
                            {
                                continue;
                            }
                            //特殊属性フォルダは表示しない
                            if (system_omit && ((f.Attributes & FileAttributes.System) == FileAttributes.System))
                            {
                                continue;
                            }
                            //非表示フォルダは表示しない
                            if (hidden_omit && ((f.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden))
                            {
                                continue;
                            }

                            //先頭ファイル判定
                            if(!common_compress.arc_first_file_check(f.FullName,comp_first_onry))
                            {
                                // Files that arc_first_file_check rejects under comp_first_onry
                                // get no node.
                                continue;
                            }

                            TreeNode sub_node = null;
                            bool add_flg = false;

                            foreach (TreeNode sel_node in node.Nodes)
                            {
                                if (common_path.path_equals(sel_node.GetFullPath(), f.FullName))
                                {
                                    add_flg = true;
                                    insert_index = sel_node.Index;
                                    sub_node = sel_node;
                                    break;
                                }
                            }

                            if (!add_flg)
                            {
                                // Archive nodes get a placeholder so they can be expanded, and
                                // their own file icon rather than the folder one.
                                sub_node = node_add_proc(node.Nodes, ++insert_index, f.Name, f.Name, true, false, f.FullName, img_list);
                            }


                            bool exec_continue = false;
                            if (!string.IsNullOrEmpty(target_path))
                            {
                                //指定したものの場合処理が続けていいかどうかを示す。
                                string path_match = common_path.path_match_str(sub_node.GetFullPath(), target_path);
                                if (common_path.path_equals(path_match, sub_node.GetFullPath()))
                                {
                                    exec_continue = true;
                                }
                            }

                            if (sub_exec_flg | exec_continue)
                            {
                                if (sub_node.Nodes.Count > 0 && !sub_node.IsExpanded)
                                {
                                    ret_val = sub_node;
                                }
                                else
                                {
                                    ret_val = node_BeforeExpand(sub_node, sub_exec_flg, target_path,
                                                comp_disp_flg,comp_level_disp, comp_first_onry, comp_retry_level, system_omit, hidden_omit, img_list, fail_disp_flg);
                                    
                                }
                            }

                        }

                    }

                    //フォルダが存在しているためスルーする。
                    //配列と項目が違うのであれば削除

                    bool del_flg;//削除判定

                    // Deletion pass with the same resume-at-index scheme as in node_drive_set. A
                    // child is kept if it matches a listed subfolder or, in archive mode, an
                    // accepted file. The subfolder check here is not filtered by system_omit or
                    // hidden_omit, so such folders already in the tree stay.
                    int chk_dri = 0;//ディレクトリの存在チェックインデックス
                    do
                    {
                        del_flg = false;
                        for (; chk_dri < node.Nodes.Count; chk_dri++)
                        {
                            TreeNode chk_node = node.Nodes[chk_dri];
                            bool set_chk_flg = false;
                            string chk_path = chk_node.GetFullPath();
                            if (chk_node != null)
                            {
                                //フォルダチェック
                                foreach (DirectoryInfo chk_dir in sub_dir)
                                {
                                    if (common_path.path_equals(chk_path, chk_dir.FullName))
                                    {
                                        set_chk_flg = true;
                                        break;
                                    }
                                }

                                if (!set_chk_flg)
                                {
                                    //ツリーが圧縮フォルダ対応であった場合
                                    if (comp_disp_flg)
                                    {
                                        foreach (FileInfo chk_file in sub_file)
                                        {
                                            if (common_path.path_equals(chk_path, chk_file.FullName))
                                            {
                                                // A matching file keeps its node only when
                                                // arc_first_file_check accepts it, the same test
                                                // used when adding.
                                                if (!common_compress.arc_first_file_check(chk_path, comp_first_onry))
                                                {
                                                    break;
                                                }
                                                else if (!common_compress.arc_first_file_check(chk_path, comp_first_onry))
                                                {
                                                    //拡張子ファイルが存在してても、2次圧縮していた場合2重表示になることがある
                                                    break;
                                                }
                                                else
                                                {
                                                   
                                                    set_chk_flg = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }


                                    
                                    //存在してない場合はtreenodeから除外する。
                                    if (!set_chk_flg)
                                    {
                                        node.Nodes.Remove(chk_node);
                                        del_flg = true;
                                        break;
                                    }
                                }
                            }
                        }
                    } while (del_flg);

                    sub_dir = null;
                    sub_file = null;
                    d_info = null;
                }
                else if ((arc_path = common_compress.get_arc_path(fullpath, false)) != null)
                {
                    //圧縮ファイル
                    //空の子ノードを削除する
                    empty_child_node_delete(node);
                    //展開表示モードの場合のみファイル一覧表示。ファイル一覧表示を行うことで、アーカイブの中の
                    if (comp_disp_flg)
                    {
                        // Archive contents appear only when both comp_disp_flg and comp_level_disp
                        // are set; in every other case the archive node is left with no children.
                        if (comp_level_disp)
                        {
                            string set_name = common_compress.get_arc_target_name(arc_path, fullpath);
                            List<common_compress.File_Data> file_lst = new List<common_compress.File_Data>();
                            common_compress.get_file_data(arc_path, file_lst, comp_retry_level);
                            // The archive's entry list is read with comp_retry_level, and
                            // get_level_files picks the entries for set_name, which
                            // get_arc_target_name derives from arc_path and fullpath.
                            List<common_compress.Level_File_Data> level_lst = common_compress.get_level_files(set_name, file_lst);
                            int insert_index = -1;//挿入場所。

                            foreach (common_compress.Level_File_Data level_file in level_lst)
                            {
                                // Only folder entries inside the archive become nodes.
                                if (level_file.kind == common_compress.File_Data.KIND.DIR)
                                {
                                    TreeNode sub_node = null;
                                    bool add_flg = false;

                                    foreach (TreeNode sel_node in node.Nodes)
                                    {
                                        // Inside an archive, children are matched by their Text
                                        // against the entry name rather than by rebuilt path.
                                        if (common_path.path_equals(sel_node.Text, level_file.level_file_name))
                                        {
                                            insert_index = sel_node.Index;
                                            add_flg = true;
                                            sub_node = sel_node;
                                            break;
                                        }
                                    }

                                    if (!add_flg)
                                    {
                                        sub_node = node_add_proc(node.Nodes, ++insert_index, level_file.level_file_name, level_file.level_file_name, true, true, @"c:\temp" + level_file.level_file_name, img_list);
                                    }

                                    bool exec_continue = false;
                                    if (!string.IsNullOrEmpty(target_path))
                                    {
                                        //指定したものの場合処理が続けていいかどうかを示す。
                                        string path_match = common_path.path_match_str(sub_node.GetFullPath(), target_path);
                                        if (common_path.path_equals(path_match, sub_node.GetFullPath()))
                                        {
                                            exec_continue = true;
                                        }
                                    }

                                    if (sub_exec_flg | exec_continue)
                                    {
                                        if (sub_node.Nodes.Count > 0 && !sub_node.IsExpanded)
                                        {
                                            ret_val = sub_node;
                                        }
                                        else
                                        {
                                            ret_val = node_BeforeExpand(sub_node, sub_exec_flg, target_path,
                                                        comp_disp_flg,comp_level_disp, comp_first_onry, comp_retry_level, system_omit, hidden_omit, img_list, fail_disp_flg);
                                            
                                        }
                                    }

                                }
                            }

                            //配列と項目が違うのであれば削除

                            bool del_flg;//削除判定

                            // This deletion pass compares each child's Text against every entry of
                            // the level, not just the folder entries, using the same
                            // resume-at-index loop.
                            int chk_dri = 0;//ディレクトリの存在チェックインデックス
                            do
                            {
                                del_flg = false;
                                for (; chk_dri < node.Nodes.Count; chk_dri++)
                                {
                                    TreeNode chk_node = node.Nodes[chk_dri];
                                    bool set_chk_flg = false;
                                    foreach (common_compress.Level_File_Data level_file in level_lst)
                                    {
                                        if (common_path.path_equals(chk_node.Text, level_file.level_file_name))
                                        {
                                            set_chk_flg = true;
                                            break;
                                        }
                                    }

                                    //存在してない場合はtreenodeから除外する。
                                    if (!set_chk_flg)
                                    {
                                        node.Nodes.Remove(chk_node);
                                        del_flg = true;
                                        break;
                                    }
                                }
                            } while (del_flg);

                            level_lst.Clear();
                            level_lst = null;
                            file_lst.Clear();
                            file_lst = null;

                        }
                        else
                        {
                            node.Nodes.Clear();
                        }
                    }
                    else
                    {
                        node.Nodes.Clear();
                    }
                    
                }
                else if (common_drive.is_drive_path(fullpath))
                {
                    // An unavailable drive keeps its node but loses its children;
                    // drive_failure_proc runs only when fail_disp_flg is set.
                    node.Nodes.Clear();

                    if (fail_disp_flg)
                    {
                        common_drive.drive_failure_proc(fullpath);
                    }
                }
                else
                {
                    //存在しない場合ツリーから削除する。

                    TreeNode pare = node.Parent;
                    // A vanished path is removed from its parent; a root node has no parent and so
                    // is left in place.
                    if(pare != null)
                    {
                        pare.Nodes.Remove(node);
                    }
                }


            }
            catch (UnauthorizedAccessException)
            {
                // Access denied discards any node found so far and returns null, with no message.
                return null;
                //例外はスルーする。
            }
            catch (Exception e)
            {
                // Other errors are shown in a message box, and whatever ret_val held before the
                // failure is still returned.
                System.Windows.Forms.MessageBox.Show(e.Message, "ディスクアクセスエラー",
                    MessageBoxButtons.OK);
            }
            return ret_val;//展開ノードを戻す
        }


    }
}
