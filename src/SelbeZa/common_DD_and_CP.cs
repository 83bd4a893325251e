/*
 * Gives TreeView and ListView controls Explorer-style FileDrop dragging and file cut/copy/paste
 * through the clipboard, sharing static state between event handlers. MouseDown arms drag_box and
 * drag_node, MouseMove starts DoDragDrop once the pointer leaves that box, and MouseUp disarms it.
 * DragEnter and DragOver choose the effect through get_effect, and get_drop_dest moves the
 * highlight onto the folder under the pointer. DragDrop and PasteFiles both end in
 * files_copy_or_move, which either adds the paths to an archive or copies or moves them one by one
 * with overwrite prompts. CopyFiles and CutFiles store the paths with a "Preferred DropEffect"
 * value, and PasteFiles reads that value back to decide between copy and move.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace SelbeZa
{
    /// <summary>
    /// エクスプローラー互換のドラッグ＆ドロップ（FileDrop形式）と、ファイルのクリップボード操作
    /// </summary>
    static class common_DD_and_CP
    {
        //最後にドロップされた場所
        public static string drop_dest = null;

        //クリップボードでのコピー・切り取りの区別用の形式
        const string preferred_drop_effect = "Preferred DropEffect";

        //ドラッグ開始判定用の範囲
        static Rectangle drag_box = Rectangle.Empty;
        //ツリーでマウスを押したノード
        static TreeNode drag_node = null;

        //ドラッグ中の強調表示
        static TreeNode highlight_node = null;
        static ListViewItem highlight_item = null;

        //------------------------------------------------------------------------------
        //ドロップされたファイル・フォルダをコピー・移動する
        //------------------------------------------------------------------------------
        public static bool DragDrop_for_Explorer(object sender, DragEventArgs e, string relative_dir_path, bool detail_flg, common_file.Success_Data s_data)
        {
            highlight_clear();

            // The destination is stored in the public field before any check, so callers can read
            // where the last drop landed even when this returns false.
            drop_dest = get_drop_dest(sender, e, relative_dir_path);
            List<string> path_list = get_drag_item(e);

            // Returns false without touching any file if there is no destination (a tree drop on
            // empty space gives null), no FileDrop paths, or an effect of None set in DragOver.
            if (string.IsNullOrEmpty(drop_dest) || path_list.Count == 0 || e.Effect == DragDropEffects.None)
            {
                return false;
            }

            // Moves only when the final effect is exactly Move; Copy or any combined value copies.
            return files_copy_or_move(path_list, drop_dest, (e.Effect == DragDropEffects.Move), detail_flg, s_data);
        }

        public static void DragEnter_for_Explorer(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // DragEnter passes a null destination, so get_effect skips the same-drive rule and
                // the self-drop check: the result is Copy unless Shift asks for Move. DragOver
                // refines it as the pointer moves.
                e.Effect = get_effect(e, get_drag_item(e), null);
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        //------------------------------------------------------------------------------
        //ドロップ先と修飾キーからドロップ効果を設定する
        //------------------------------------------------------------------------------
        public static void DragOver_for_Explorer(object sender, DragEventArgs e, string current_dir)
        {
            if (!e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.None;
                return;
            }

            // get_drop_dest also moves the highlight to the folder under the pointer, so the
            // highlight follows every DragOver.
            string dest = get_drop_dest(sender, e, current_dir);
            e.Effect = get_effect(e, get_drag_item(e), dest);
        }

        public static void DragLeave_for_Explorer(object sender, EventArgs e)
        {
            highlight_clear();
        }

        //------------------------------------------------------------------------------
        //Escキー、または左右両方のボタンでドラッグを中止する
        //------------------------------------------------------------------------------
        public static void QueryContinueDrag_for_Explorer(object sender, QueryContinueDragEventArgs e)
        {
            // In KeyState, bit 1 is the left button and bit 2 the right; with both held (value 3)
            // the drag is cancelled, the same as Esc.
            if (e.EscapePressed || ((e.KeyState & 3) == 3))
            {
                e.Action = DragAction.Cancel;
            }
        }

        //------------------------------------------------------------------------------
        //ドラッグ開始判定の範囲を記録する
        //------------------------------------------------------------------------------
        public static void MouseDown_for_Explorer(object sender, MouseEventArgs e)
        {
            // Reset on every press, so a box left over from an earlier press can never start a
            // drag.
            drag_box = Rectangle.Empty;
            drag_node = null;

            //リストはアイテムの上で押した場合のみ（空き場所は範囲選択）
            ListView lv = sender as ListView;
            // A press on an empty list area leaves drag_box empty, so MouseMove never drags and
            // the ListView keeps its own rubber-band selection.
            if ((e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
                && (lv == null || lv.GetItemAt(e.X, e.Y) != null))
            {
                Size drag_size = SystemInformation.DragSize;
                // The box is centred on the press point with the system drag size. For example, a
                // 4x4 DragSize pressed at (100,50) gives a box starting at (98,48), and the drag
                // starts only once the pointer leaves it.
                drag_box = new Rectangle(new Point(e.X - (drag_size.Width / 2), e.Y - (drag_size.Height / 2)), drag_size);

                TreeView tv = sender as TreeView;
                if (tv != null)
                {
                    // The node under the press is kept rather than the tree's selected node, and
                    // MouseMove drags that node.
                    drag_node = tv.GetNodeAt(e.X, e.Y);
                }
            }
        }

        //------------------------------------------------------------------------------
        //範囲外までマウスが動いたら、選択項目をFileDrop形式でドラッグする
        //ツリーは押したノード、リストは選択アイテム（dir内）
        //------------------------------------------------------------------------------
        public static void MouseMove_for_Explorer(object sender, MouseEventArgs e, string dir)
        {
            // Does nothing until a press has armed drag_box, the pointer has left the box, and the
            // left or right button is still held.
            if (drag_box == Rectangle.Empty || drag_box.Contains(e.X, e.Y)
                || (e.Button & (MouseButtons.Left | MouseButtons.Right)) == 0)
            {
                return;
            }
            // Disarmed at once, so one press starts at most one drag.
            drag_box = Rectangle.Empty;

            List<string> path_list = new List<string>();
            if (sender is TreeView)
            {
                if (drag_node != null)
                {
                    // Directory.GetParent returns null for a root path, which is what keeps drive
                    // nodes out; nodes whose path is not on disk are skipped as well.
                    string path = drag_node.GetFullPath();
                    //ドライブはドラッグしない
                    if (!string.IsNullOrEmpty(path) && (Directory.Exists(path) || File.Exists(path)) && Directory.GetParent(path) != null)
                    {
                        path_list.Add(path);
                    }
                }
            }
            else if (sender is ListView && !string.IsNullOrEmpty(dir))
            {
                foreach (ListViewItem item in ((ListView)sender).SelectedItems)
                {
                    //圧縮ファイル内のアイテムは対象外
                    string path = common_path.common_dir_add(dir, item.Text);
                    // This existence check is what excludes archive entries, because their joined
                    // path does not exist on disk.
                    if (File.Exists(path) || Directory.Exists(path))
                    {
                        path_list.Add(path);
                    }
                }
            }
            drag_node = null;

            if (path_list.Count > 0)
            {
                // The FileDrop data offers both Copy and Move, so the target window chooses which
                // one to do.
                DataObject data = new DataObject(DataFormats.FileDrop, path_list.ToArray());
                ((Control)sender).DoDragDrop(data, DragDropEffects.Copy | DragDropEffects.Move);
            }
        }

        public static void MouseUp_for_Explorer(object sender, MouseEventArgs e)
        {
            drag_box = Rectangle.Empty;
            drag_node = null;
        }

        //------------------------------------------------------------------------------
        //ドロップされたパスのリストを取得する
        //------------------------------------------------------------------------------
        public static List<string> get_drag_item(DragEventArgs e)
        {
            List<string> ret = new List<string>();
            // Returns an empty list, never null, when there is no FileDrop string array, so
            // callers can just test Count.
            string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (files != null)
            {
                ret.AddRange(files);
            }
            return ret;
        }

        //------------------------------------------------------------------------------
        //クリップボードにファイルをコピー・切り取りで登録する
        //------------------------------------------------------------------------------
        public static void CopyFiles(List<string> path_list)
        {
            set_clipboard(path_list, DragDropEffects.Copy);
        }

        public static void CutFiles(List<string> path_list)
        {
            set_clipboard(path_list, DragDropEffects.Move);
        }

        static void set_clipboard(List<string> path_list, DragDropEffects effect)
        {
            DataObject data = new DataObject();
            StringCollection files = new StringCollection();
            files.AddRange(path_list.ToArray());
            data.SetFileDropList(files);
            // The effect is written as a 4-byte integer in a stream, the format Explorer reads to
            // tell a cut from a copy: Copy (1) from CopyFiles, Move (2) from CutFiles.
            data.SetData(preferred_drop_effect, new MemoryStream(BitConverter.GetBytes((int)effect)));
            // Passing true keeps the data on the clipboard after the application exits.
            Clipboard.SetDataObject(data, true);
        }

        //------------------------------------------------------------------------------
        //貼り付け可能か（クリップボードにファイルがあるか）
        //------------------------------------------------------------------------------
        public static bool PasteCheck()
        {
            // Only the format is checked; the listed paths may no longer exist.
            return Clipboard.ContainsFileDropList();
        }

        //------------------------------------------------------------------------------
        //クリップボードのファイルをdest_dirに貼り付ける（切り取りなら移動）
        //------------------------------------------------------------------------------
        public static bool PasteFiles(string dest_dir, bool detail_flg, common_file.Success_Data s_data)
        {
            if (string.IsNullOrEmpty(dest_dir) || !Clipboard.ContainsFileDropList())
            {
                return false;
            }

            List<string> path_list = new List<string>();
            foreach (string path in Clipboard.GetFileDropList())
            {
                path_list.Add(path);
            }

            //切り取りかどうか
            bool move_flg = false;
            IDataObject data = Clipboard.GetDataObject();
            // Reads the effect written by set_clipboard or by another program. When it is missing
            // or shorter than 4 bytes, the paste is treated as a copy.
            MemoryStream ms = (data != null) ? data.GetData(preferred_drop_effect) as MemoryStream : null;
            if (ms != null && ms.Length >= 4)
            {
                byte[] buf = new byte[4];
                ms.Position = 0;
                ms.Read(buf, 0, 4);
                // Only the Move bit is tested, so a value of Copy|Move (3) also counts as a cut.
                move_flg = ((BitConverter.ToInt32(buf, 0) & (int)DragDropEffects.Move) != 0);
            }

            bool ret = files_copy_or_move(path_list, dest_dir, move_flg, detail_flg, s_data);

            //移動した場合は、元の場所が無くなるのでクリップボードを空にする
            if (ret && move_flg)
            {
                // The clipboard is cleared only when the whole paste succeeded; after any failure
                // the cut list stays in place.
                Clipboard.Clear();
            }
            return ret;
        }

        //------------------------------------------------------------------------------
        //文字列をクリップボードにコピーする
        //------------------------------------------------------------------------------
        public static void CopyText(string str)
        {
            //空文字はクリップボードに設定できない
            if (!string.IsNullOrEmpty(str))
            {
                Clipboard.SetText(str);
            }
        }

        //------------------------------------------------------------------------------
        //ファイル・フォルダをdest_dirにコピー・移動する（圧縮ファイル内なら追加）
        //------------------------------------------------------------------------------
        static bool files_copy_or_move(List<string> path_list, string dest_dir, bool move_flg, bool detail_flg, common_file.Success_Data s_data)
        {
            bool ret = true;

            // A non-empty archive path means dest_dir points inside an archive. In that case the
            // per-item loop below is skipped and the whole list is added in one call.
            string arc_path = common_compress.get_arc_path(dest_dir);
            if (!string.IsNullOrEmpty(arc_path))
            {
                //圧縮ファイルへの追加
                string arc_base = common_path.common_dir_delete(dest_dir, arc_path);
                // arc_base is dest_dir with the archive path removed, used as the folder inside
                // the archive; a null result is turned into an empty string before it is passed
                // on.
                if (arc_base == null)
                {
                    arc_base = string.Empty;
                }
                ret = common_compress.add_file(arc_path, arc_base, path_list, string.Empty, common_compress.base_retry_level, s_data);
                // On failure the archive error is shown and false is returned. On success with
                // move_flg, the sources are deleted next, and the result of that delete becomes
                // the return value.
                if (!ret)
                {
                    MessageBox.Show("圧縮ファイル「" + arc_path + "」への追加に失敗しました。\n" + common_compress.err_msg, "圧縮ファイル追加エラー", MessageBoxButtons.OK);
                }
                else if (move_flg)
                {
                    //移動の場合は元をごみ箱へ
                    ret = common_file.delete_proc(path_list, true, false, false, false, true, detail_flg, s_data);
                }
                return ret;
            }

            string err_msg = string.Empty;
            foreach (string src_path in path_list)
            {
                //同じ場所への移動は何もしない
                if (move_flg && common_path.path_equals(common_path.get_parent_path(src_path), dest_dir))
                {
                    // Moving an item into the folder that already holds it is skipped silently and
                    // does not count as a failure.
                    continue;
                }

                //既に存在する場合は上書きを確認する
                bool overwrite_flg = false;
                string dest_path = common_path.common_dir_add(dest_dir, common_path.get_file_name(src_path));
                // The prompt appears only when the target differs from the source and already
                // exists. Copying an item onto itself skips the prompt and goes to
                // all_copy_or_move with overwrite off.
                if (!common_path.path_equals(src_path, dest_path) && (File.Exists(dest_path) || Directory.Exists(dest_path)))
                {
                    common_form.ButtonTextCustomizableMessageBox mb = new common_form.ButtonTextCustomizableMessageBox();
                    mb.ButtonText.Yes = "上書き";
                    mb.ButtonText.No = "スキップ";
                    mb.ButtonText.Cancel = "キャンセル";
                    DialogResult res = mb.Show("「" + dest_path + "」は既に存在します。\n上書きしますか？", "上書き確認", MessageBoxButtons.YesNoCancel);
                    // Cancel stops the batch and returns false, leaving later items untouched
                    // while earlier ones stay done. Skip (No) goes to the next item and is not
                    // counted as a failure.
                    if (res == DialogResult.Cancel)
                    {
                        ret = false;
                        break;
                    }
                    if (res == DialogResult.No)
                    {
                        continue;
                    }
                    overwrite_flg = true;
                }

                if (!common_file.all_copy_or_move(src_path, dest_dir, move_flg, overwrite_flg, detail_flg, s_data))
                {
                    ret = false;
                    // Failed paths are collected so that one message after the loop lists every
                    // failure, instead of one box per item.
                    err_msg += "\n" + src_path;
                }
            }

            if (err_msg != string.Empty)
            {
                MessageBox.Show((move_flg ? "移動" : "コピー") + "に失敗しました。" + err_msg, "コピー・移動エラー", MessageBoxButtons.OK);
            }
            return ret;
        }

        //------------------------------------------------------------------------------
        //ドロップ先のフォルダーを取得し、強調表示する
        //ツリーはマウス位置のノード、リストはマウス位置のフォルダー（無ければcurrent_dir）
        //------------------------------------------------------------------------------
        static string get_drop_dest(object sender, DragEventArgs e, string current_dir)
        {
            // The default is current_dir, which is used for a drop on the list background.
            string ret = current_dir;

            TreeView tv = sender as TreeView;
            ListView lv = sender as ListView;
            if (tv != null)
            {
                TreeNode node = tv.GetNodeAt(tv.PointToClient(new Point(e.X, e.Y)));
                // Empty tree space gives null. DragDrop then refuses the drop, and get_effect
                // skips its destination checks.
                ret = (node != null) ? node.GetFullPath() : null;
                highlight_set(node, null);
            }
            else if (lv != null)
            {
                Point pt = lv.PointToClient(new Point(e.X, e.Y));
                ListViewItem item = lv.GetItemAt(pt.X, pt.Y);
                if (item != null && !string.IsNullOrEmpty(current_dir))
                {
                    string path = common_path.common_dir_add(current_dir, item.Text);
                    // An item that is a file rather than a folder leaves the drop on current_dir
                    // and is not highlighted.
                    if (Directory.Exists(path))
                    {
                        ret = path;
                    }
                    else
                    {
                        item = null;
                    }
                }
                highlight_set(null, item);
            }
            return ret;
        }

        //------------------------------------------------------------------------------
        //ドロップ効果を決める（Ctrl：コピー、Shift：移動、指定無し：同じドライブなら移動）
        //------------------------------------------------------------------------------
        static DragDropEffects get_effect(DragEventArgs e, List<string> path_list, string dest)
        {
            if (path_list.Count == 0)
            {
                return DragDropEffects.None;
            }

            DragDropEffects effect;
            // KeyState 8 is Ctrl and 4 is Shift; when both are held, Ctrl wins and the result is
            // Copy.
            if ((e.KeyState & 8) != 0)
            {
                effect = DragDropEffects.Copy;
            }
            else if ((e.KeyState & 4) != 0)
            {
                effect = DragDropEffects.Move;
            }
            else if (dest != null && !common_compress.arc_path_check(dest)
                && string.Equals(Path.GetPathRoot(path_list[0]), Path.GetPathRoot(dest), StringComparison.OrdinalIgnoreCase))
            {
                // With no modifier key, a drop onto the same root (compared case-insensitively)
                // moves, while another root or an archive destination copies. For example, C:\a
                // onto C:\b moves, but onto D:\ copies. Only the first path's root is compared.
                effect = DragDropEffects.Move;
            }
            else
            {
                effect = DragDropEffects.Copy;
            }

            // If the source does not allow the chosen effect, Copy is used when allowed, otherwise
            // Move masked by AllowedEffect, which is None when neither is allowed. For example,
            // with only Move allowed and Ctrl held, the result is Move.
            if ((e.AllowedEffect & effect) == 0)
            {
                effect = e.AllowedEffect & (((e.AllowedEffect & DragDropEffects.Copy) != 0) ? DragDropEffects.Copy : DragDropEffects.Move);
            }

            if (dest != null)
            {
                // A single offending path rejects the whole set of paths.
                foreach (string path in path_list)
                {
                    //自身・配下へのドロップ、同じ場所への移動は不可
                    if (common_path.sub_dir_member_check(path, dest)
                        || (effect == DragDropEffects.Move && common_path.path_equals(common_path.get_parent_path(path), dest)))
                    {
                        return DragDropEffects.None;
                    }
                }
            }
            return effect;
        }

        //------------------------------------------------------------------------------
        //ドロップ先の強調表示
        //------------------------------------------------------------------------------
        static void highlight_set(TreeNode node, ListViewItem item)
        {
            // Returns early while the same target stays under the pointer, so repeated DragOver
            // events do not repaint it.
            if (node == highlight_node && item == highlight_item)
            {
                return;
            }
            highlight_clear();

            if (node != null)
            {
                node.BackColor = SystemColors.Highlight;
                node.ForeColor = SystemColors.HighlightText;
                highlight_node = node;
            }
            if (item != null)
            {
                item.BackColor = SystemColors.Highlight;
                item.ForeColor = SystemColors.HighlightText;
                highlight_item = item;
            }
        }

        static void highlight_clear()
        {
            if (highlight_node != null)
            {
                // Color.Empty makes the node and the item fall back to the control's own colours.
                highlight_node.BackColor = Color.Empty;
                highlight_node.ForeColor = Color.Empty;
                highlight_node = null;
            }
            if (highlight_item != null)
            {
                highlight_item.BackColor = Color.Empty;
                highlight_item.ForeColor = Color.Empty;
                highlight_item = null;
            }
        }
    }
}
