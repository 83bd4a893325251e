/*
 * Implements the search result list's actions (open, copy, show folder, export), the search-text
 * box's editing menu and the option checkboxes that keep each other consistent. Most list actions
 * are split into an event handler that passes the current selection through item_list_make and an
 * internal _proc method that takes a List<ListViewItem>, so the same logic can be driven by other
 * callers. Each row is read through three columns: kind (mapped by get_disp_kind to a
 * def.disp_kind), path, and bikou (parsed into Biko_Data). A switch on that kind then decides
 * whether and how the row can be opened. Rows that cannot be handled are gathered into one
 * message, with OK/Cancel when other rows can still proceed. Settings are read live from the
 * controls of Form2Obj, which must be set before these handlers run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

//SELBEZA
using SelbeZa;

namespace DirectoryFileSearch
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Settings window whose controls are read directly at the moment of use: editor path and
        /// parameter template, the extension list, output encoding, OR-group bracket texts, the
        /// exclusion prefix, and the compress-mode checkbox.
        /// </summary>
        private Form2 Form2Obj;

        public CheckBox checkBox3;
        public CheckBox checkBox5;
        private ContextMenuStrip contextMenuStrip1;
        public CheckBox checkBox8;
        public CheckBox checkBox9;
        public TextBox textBox2;
        public CheckBox checkBox6;
        public TextBox textBox1;
        private ToolStripMenuItem HitToolStripMenuItem;
        private ToolStripMenuItem HitAllCopyToolStripMenuItem;
        private ToolStripMenuItem HitExecToolStripMenuItem;
        private ToolStripMenuItem HitDeleteToolStripMenuItem;
        private ToolStripMenuItem HitFileNameCopyToolStripMenuItem;
        private ToolStripMenuItem HitDirDispToolStripMenuItem1;
        private ToolStripMenuItem BikoToolStripMenuItem;
        private ToolStripMenuItem BikoAllStrCopyToolStripMenuItem1;
        private ToolStripMenuItem BikoFileNameCopyToolStripMenuItem;
        private ToolStripMenuItem BikoDirDispToolStripMenuItem;
        private ToolStripMenuItem OutPutToolStripMenuItem;
        private ToolStripMenuItem HitDirNameCopyToolStripMenuItem;
        /// <summary>
        /// Result list. Every handler reads its cells by def.column_index (kind, path, bikou), so
        /// the column order here and those indices must stay in step.
        /// </summary>
        public ListView listView1;
        public GroupBox groupBox7;
        private ToolStripMenuItem HitCompressToolStripMenuItem;
        private ToolStripMenuItem BikoCompressToolStripMenuItem;
        private ToolStripMenuItem CompModeToolStripMenuItem;
        public CheckBox checkBox11;

        //検索パラメータ
        private Search_Exec_Param search_param;
        /// <summary>
        /// While true, textBox2_TextChanged ignores text changes, so values filled in during
        /// loading do not flip checkBox9.
        /// </summary>
        private bool init_flg = true;

        //エディタパラメータ
        private string[] editor_param_str;

        //検索文字列
        public string sreach_org_str = string.Empty;

        //プログラムルート
        public static string root_path;

        // 検索結果リスト一覧表示ダブルクリック
        private void listView1_DoubleClick(object sender, EventArgs e)
        {
            // Routing the selection through item_list_make lets listView1_DoubleClick_proc work on
            // any list of rows, not just the live selection.
            listView1_DoubleClick_proc(item_list_make(listView1.SelectedItems));
        }

        /// <summary>
        /// Builds two parallel lists from the rows and hands them to common_file.execute_proc: a
        /// path, and at the same index the way to open it. File-type kinds are opened by shell
        /// association and directory-type kinds in Explorer. Rows inside an archive cannot be
        /// opened, so they are only reported. For example, selecting one filesrc row and one
        /// under_arc_easy row gives one path with INSIDE_SHELL_EXEC plus a message for the archive
        /// row; pressing OK then opens just the first.
        /// </summary>
        internal void listView1_DoubleClick_proc(List<ListViewItem> items)
        {
            def.disp_kind disp_kind;
            string disp_file_path = string.Empty;
            List<string> disp_path_list = new List<string>();
            List<int> execute_technique_list = new List<int>();

            try
            {
                //表示
                string no_exec_msg = string.Empty;          // 実行できないファイルメッセージ
                foreach (ListViewItem item in items)
                {
                    // 表示種別
                    disp_kind = get_disp_kind(item.SubItems[(int)def.column_index.kind].Text);

                    // ファイルパスの取得
                    disp_file_path = SelbeZa.common_path.path_clean(item.SubItems[(int)def.column_index.path].Text);

                    // その他の取得
                    Biko_Data bk_data = new Biko_Data(item.SubItems[(int)def.column_index.bikou].Text);

                    // Kinds here are grouped by how they are opened, not by search type; a new
                    // def.disp_kind value must be added to one group or it falls to the default
                    // message.
                    switch (disp_kind)
                    {
                        //ファイル名・中身絞込みの場合
                        case def.disp_kind.filesrc:
                        case def.disp_kind.specsrc_nomal:
                        case def.disp_kind.specsrc_easy:
                        case def.disp_kind.specsrc_nomal_arc:
                        case def.disp_kind.specsrc_easy_arc:
                        case def.disp_kind.filesrc_easy:
                        case def.disp_kind.filesrc_easy_arc:
                            // ファイルを関連付けて開く
                            execute_technique_list.Add((int)def.execute_technique.INSIDE_SHELL_EXEC);
                            // Both lists grow together so index i in each always describes the
                            // same row; adding to only one would misalign every later entry.
                            disp_path_list.Add(disp_file_path);
                            break;

                        //ディレクトリ名絞込みの場合
                        case def.disp_kind.dirsrc_dir:
                        case def.disp_kind.dirsrc_file:
                        case def.disp_kind.dirsrc_info:
                        case def.disp_kind.easysrc_dir:
                        case def.disp_kind.easysrc_file:
                        case def.disp_kind.under_nomal:
                        case def.disp_kind.under_easy:
                            // エクスプローラでディレクトリを開く
                            execute_technique_list.Add((int)def.execute_technique.INSIDE_EXPLORER_EXEC);
                            disp_path_list.Add(disp_file_path);
                            break;

                        // 圧縮ファイル内の場合
                        case def.disp_kind.dirsrc_arc_file:
                        case def.disp_kind.easysrc_arc_file:
                        case def.disp_kind.dirsrc_arc_dir:
                        case def.disp_kind.easysrc_arc_dir:
                        case def.disp_kind.under_arc_nomal:
                        case def.disp_kind.under_arc_easy:
                            // Each unopenable row adds one line showing the listed path in 「」 and
                            // the Biko_Data path in （）, so the user can see which archive entry
                            // was meant.
                            no_exec_msg = no_exec_msg + "「" + disp_file_path + "」" + "（" + bk_data.path + "）\n";
                            break;

                        // 情報
                        case def.disp_kind.infomation:
                            // Information rows carry nothing to open and are skipped without any
                            // message.
                            break;

                        default:
                            // An unexpected kind shows a message for that row, but the loop
                            // carries on with the remaining rows.
                            MessageBox.Show("ロジックエラー：表示種別");
                            break;
                    }
                }

                // Outcomes: archive rows plus openable rows ask OK/Cancel and Cancel opens
                // nothing; archive rows only give an information box and stop; no archive rows and
                // nothing openable (for example, only information rows) stops silently.
                if(!(string.IsNullOrEmpty(no_exec_msg)))
                {
                    // 表示対象がある場合
                    if(disp_path_list.Count > 0)
                    {
                        string msg = "以下は圧縮ファイル内のファイルのため、実行・表示できません。" + "\n" + "その他について実行・表示を継続しますか？" + "\n" + "\n" + no_exec_msg;
                        if(DialogResult.Cancel == MessageBox.Show(msg, "実行・表示エラー", MessageBoxButtons.OKCancel))
                        {
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("以下は圧縮ファイル内のファイルのため、実行・表示できません。" + "\n" + "その他に対象はありません。" + "\n" + "\n" + no_exec_msg, "実行・表示エラー", MessageBoxButtons.OK);
                        return;
                    }
                }
                // 表示対象がない場合
                else if (disp_path_list.Count == 0)
                {
                    return;
                }

                // Runs every collected path with the technique at the same index in one call.
                SelbeZa.common_file.execute_proc(disp_path_list, execute_technique_list, true);
            }
            finally
            {
                // The finally block runs on every early return as well; the lists are local, so
                // clearing and nulling them only drops references.
                disp_path_list.Clear();
                disp_path_list = null;
                execute_technique_list.Clear();
                execute_technique_list = null;
            }
        }

        /// <summary>
        /// Keyboard shortcuts on the result list. Enter opens the selection like a double-click,
        /// Delete removes rows, and Ctrl+C copies hit paths.
        /// </summary>
        private void listView1_KeyDown(object sender, KeyEventArgs e)
        {
            // Return is tested through KeyCode, so modifiers held with Enter still trigger
            // opening.
            if (Keys.Return == e.KeyCode)
            {
                // 選択なし
                if (0 == listView1.SelectedItems.Count)
                {
                    return;
                }
                // The KeyEventArgs is passed on as EventArgs; the double-click handler ignores
                // both arguments and rereads the selection.
                listView1_DoubleClick(sender, e);
            }
            else if(Keys.Delete == e.KeyCode)
            {
                list_delete_proc();
            }

            // ctrl + c
            else if (e.KeyData == (System.Windows.Forms.Keys.C | System.Windows.Forms.Keys.Control))
            {
                HitCopyMenuItem_Click(sender, e);
            }
        }

        private void HitCopyMenuItem_Click(object sender, EventArgs e)
        {
            HitCopyMenuItem_proc(item_list_make(listView1.SelectedItems));
        }

        /// <summary>
        /// Joins the path column of every row whose path is non-empty, with Environment.NewLine
        /// between entries. first_flg keeps a separator from coming before the first entry. For
        /// example, paths "A", "" and "B" give "A", newline, "B". If every path is empty, an empty
        /// string is still put on the clipboard.
        /// </summary>
        internal void HitCopyMenuItem_proc(List<ListViewItem> items)
        {
            bool first_flg = true;
            string copy_str = string.Empty;

            // An empty list returns before the clipboard is touched, so earlier clipboard contents
            // survive.
            if (0 == items.Count)
            {
                return;
            }
            for (int j = 0; j < items.Count; j++)
            {
                if (string.Empty != items[j].SubItems[(int)def.column_index.path].Text)
                {
                    if (!first_flg)
                    {
                        copy_str = copy_str + Environment.NewLine;
                    }
                    else
                    {
                        first_flg = false;
                    }
                    copy_str = copy_str + items[j].SubItems[(int)def.column_index.path].Text;
                }
            }
            // Passing true to SetDataObject keeps the text on the clipboard after the application
            // exits.
            Clipboard.SetDataObject(copy_str, true);
        }

        private void HitFileNameCopyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            HitFileNameCopyToolStripMenuItem_proc(item_list_make(listView1.SelectedItems));
        }

        /// <summary>
        /// Copies a name derived from the path of the first row only; any other selected rows are
        /// ignored.
        /// </summary>
        internal void HitFileNameCopyToolStripMenuItem_proc(List<ListViewItem> items)
        {
            if (0 == items.Count)
            {
                return;
            }
            string file_name = items[0].SubItems[(int)def.column_index.path].Text;
            // An empty path returns early, so get_file_name is never called with empty text.
            if (string.IsNullOrEmpty(file_name))
            {
                return;
            }
            file_name = SelbeZa.common_path.get_file_name(file_name);
            // A null result from get_file_name leaves the clipboard unchanged.
            if (null != file_name)
            {
                Clipboard.SetDataObject(file_name, true);
            }
        }

        private void HitDirNameCopyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            HitDirNameCopyToolStripMenuItem_proc(item_list_make(listView1.SelectedItems));
        }

        /// <summary>
        /// Same shape as the file-name copy, but copies what common_path.get_parent_name returns
        /// for the first row's path. A null or empty result leaves the clipboard unchanged.
        /// </summary>
        internal void HitDirNameCopyToolStripMenuItem_proc(List<ListViewItem> items)
        {
            if (0 == items.Count)
            {
                return;
            }

            string parent_path = items[0].SubItems[(int)def.column_index.path].Text;
            if (parent_path.Equals(string.Empty))
            {
                return;
            }
            parent_path = SelbeZa.common_path.get_parent_name(parent_path);
            if (!(string.IsNullOrEmpty(parent_path)))
            {
                Clipboard.SetDataObject(parent_path, true);
            }
        }

        private void HitExecMenuItem_Click(object sender, EventArgs e)
        {
            // Checking the selection here avoids running the open logic, and its messages, on
            // nothing.
            if (0 == listView1.SelectedItems.Count)
            {
                return;
            }
            listView1_DoubleClick(sender, e);
        }

        private void HitDirDispToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            HitDirDispToolStripMenuItem1_proc(item_list_make(listView1.SelectedItems));
        }

        /// <summary>
        /// Opens the folder for each row. Ordinary rows use the parent of the path column, which
        /// must exist as a directory. Rows inside an archive use the archive path that
        /// common_compress.get_arc_path derives from the bikou path, which must exist as a file.
        /// Each collected path is passed to common_file.command_exec with no parameters. Kinds not
        /// listed in either group, such as information rows, are skipped without being reported.
        /// </summary>
        internal void HitDirDispToolStripMenuItem1_proc(List<ListViewItem> items)
        {
            string parent_path;

            if (0 == items.Count)
            {
                return;
            }

            string disp_path = string.Empty;
            List<string> path_list = new List<string>();

            try
            {
                // 表示
                string cant_disp_list = string.Empty;
                def.disp_kind disp_kind;
                foreach (ListViewItem item in items)
                {
                    // 表示種別
                    disp_kind = get_disp_kind(item.SubItems[(int)def.column_index.kind].Text);

                    // ファイルパスの取得
                    string file_path;
                    file_path = item.SubItems[(int)def.column_index.path].Text;

                    // その他の取得
                    Biko_Data bk_data = new Biko_Data(item.SubItems[(int)def.column_index.bikou].Text);

                    // Unlike the double-click path, the specsrc_*_arc and filesrc_easy* kinds are
                    // treated here as ordinary paths whose parent directory is shown from the path
                    // column.
                    switch (disp_kind)
                    {
                        // ファイル名絞込みの場合
                        case def.disp_kind.filesrc:
                        // ディレクトリ名ファイル名絞込みの場合
                        case def.disp_kind.dirsrc_dir:
                        case def.disp_kind.dirsrc_file:
                        case def.disp_kind.dirsrc_info:
                        // 中身絞込みの場合
                        case def.disp_kind.specsrc_nomal:
                        case def.disp_kind.specsrc_easy:
                        // 簡単ディレクトリファイル検索の場合
                        case def.disp_kind.easysrc_dir:
                        case def.disp_kind.easysrc_file:
                        // ファイル内検索
                        case def.disp_kind.under_nomal:
                        case def.disp_kind.under_easy:
                        // 圧縮ファイル
                        case def.disp_kind.specsrc_nomal_arc:
                        case def.disp_kind.specsrc_easy_arc:
                        case def.disp_kind.filesrc_easy:
                        case def.disp_kind.filesrc_easy_arc:
                            // Rows whose parent cannot be resolved, or no longer exists on disk,
                            // are listed as undisplayable instead of being opened.
                            parent_path = SelbeZa.common_path.get_parent_path(file_path);
                            // 表示対象がある場合
                            if (!(string.IsNullOrEmpty(parent_path)) && (Directory.Exists(parent_path)))
                            {
                                path_list.Add(parent_path);
                            }
                            else
                            // 表示対象がない場合
                            {
                                cant_disp_list = cant_disp_list + file_path + "\n";
                            }
                            break;

                        // 圧縮ファイル内のディレクトリ・ファイル
                        case def.disp_kind.dirsrc_arc_file:
                        case def.disp_kind.easysrc_arc_file:
                        // 圧縮ファイル内のディレクトリ
                        case def.disp_kind.dirsrc_arc_dir:
                        case def.disp_kind.easysrc_arc_dir:
                        // 圧縮ファイル内ファイル検索
                        case def.disp_kind.under_arc_nomal:
                        case def.disp_kind.under_arc_easy:
                            // Uses the bikou path, not the path column, because that is what
                            // get_arc_path is given to find the archive holding the entry; the
                            // archive itself is what gets opened.
                            parent_path = SelbeZa.common_compress.get_arc_path(bk_data.path, false);
                            // 表示対象がある場合
                            if (!string.IsNullOrEmpty(parent_path) && File.Exists(parent_path))
                            {
                                path_list.Add(parent_path);
                            }
                            else
                            // 表示対象がない場合
                            {
                                cant_disp_list = cant_disp_list + bk_data.path + "\n";
                            }
                            break;
                    }
                }
                // Same three-way outcome as the double-click path: ask and allow Cancel when some
                // rows remain, inform and stop when none do, and stop silently when nothing was
                // collected.
                if (!(string.IsNullOrEmpty(cant_disp_list)))
                {
                    // 表示対象がある場合
                    if (path_list.Count > 0)
                    {
                        string msg = "以下のファイルは現状親ディレクトリが存在しないため、表示できません。" + "\n" + "その他について表示を継続しますか？" + "\n" + "\n" + cant_disp_list;
                        if (DialogResult.Cancel == MessageBox.Show(msg, "親ディレクトリ表示エラー", MessageBoxButtons.OKCancel))
                        {
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("以下のファイルは現状親ディレクトリが存在しないため、表示できません。" + "\n" + "その他に対象はありません。" + "\n" + "\n" + cant_disp_list, "親ディレクトリ表示エラー", MessageBoxButtons.OK);
                        return;
                    }
                }
                // 表示対象がない場合
                else if (path_list.Count == 0)
                {
                    return;
                }
                foreach (string dispStr in path_list)
                {
                    // Each path is passed as the command with an empty parameter string; one call
                    // is made per collected path.
                    SelbeZa.common_file.command_exec(dispStr, string.Empty);
                }
            }
            finally
            {
                path_list.Clear();
                path_list = null;
            }
        }

        private void HitDeleteMenuItem_Click(object sender, EventArgs e)
        {
            // The menu route checks for a selection before calling list_delete_proc.
            if (0 == listView1.SelectedItems.Count)
            {
                return;
            }
            list_delete_proc();
        }

        /// <summary>
        /// Joins the bikou column of the selected rows the same way HitCopyMenuItem_proc joins
        /// paths: only non-empty cells, newline-separated. It reads listView1.SelectedItems
        /// directly instead of taking a list.
        /// </summary>
        private void BikouStrCopyMenuItem_Click(object sender, EventArgs e)
        {
            bool first_flg = true;
            string copy_str = string.Empty;
            if (0 == listView1.SelectedItems.Count)
            {
                return;
            }
            for (int j = 0; j < listView1.SelectedItems.Count; j++)
            {
                if (string.Empty != listView1.SelectedItems[j].SubItems[(int)def.column_index.bikou].Text)
                {
                    if (!first_flg)
                    {
                        copy_str = copy_str + Environment.NewLine;
                    }
                    else
                    {
                        first_flg = false;
                    }
                    copy_str = copy_str + listView1.SelectedItems[j].SubItems[(int)def.column_index.bikou].Text;
                }
            }
            Clipboard.SetDataObject(copy_str, true);
        }

        // ファイル表示・親ディレクトリ表示共通部分
        bool biko_exec(List<Biko_Data> biko_list, bool parent_flg)
        {
            // Runs one command per Biko_Data entry and returns false if any command_exec call
            // reported failure. Every entry is still attempted after a failure. parent_flg chooses
            // between opening the parent directory and opening the item itself, which may be sent
            // to the configured editor.
            bool ret = true;

            foreach (Biko_Data item in biko_list)
            {
                // command_param is reset for each entry, so a template built for one entry never
                // carries over to the next.
                string command_path;
                string exec_path;
                string command_param = string.Empty;

                // 実パス取得
                command_path = SelbeZa.common_compress.get_arc_path(item.path, false);
                // An empty result from get_arc_path means the bikou path is used as it stands.
                if (string.IsNullOrEmpty(command_path))
                {
                    // 圧縮ファイルではないためそのまま
                    command_path = item.path;
                }

                // The parent route never builds parameters, so the parent folder is executed with
                // an empty parameter string.
                if (parent_flg)
                {
                    // 親ディレクトリ表示
                    exec_path = SelbeZa.common_path.get_parent_path(command_path);
                }
                else
                {
                    // By default the resolved path itself is executed with no parameters; the
                    // editor branch below may replace both.
                    exec_path = command_path;

                    // ファイルを使用するエディタ・ビューワで開く
                    if ((Form2Obj.radioButton44.Checked))
                    {
                        //フォルダ・ファイル名それぞれで終端文字置き換えチェックを行う
                        string ext = Path.GetExtension(command_path);

                        // The file extension is compared case-insensitively with every
                        // Form2Obj.listBox1 entry; for example ".TXT" matches ".txt".
                        // Path.GetExtension keeps the leading dot, so an entry without the dot
                        // never matches.
                        bool endchar_check_flg = false;
                        foreach (string endchar_str in Form2Obj.listBox1.Items)
                        {
                            if (ext.ToLower() == endchar_str.ToLower())
                            {
                                endchar_check_flg = true;
                                break;
                            }
                        }

                        // The editor is used only if textBox5 names an existing file, or is
                        // non-empty and Find_Executable_File resolves it. Otherwise the file is
                        // opened on its own, as if no editor were set.
                        if (endchar_check_flg == true)
                        {
                            // エディタ・ビューワを指定しており準備ができている場合
                            if (File.Exists(Form2Obj.textBox5.Text) ||
                                (string.Empty != Form2Obj.textBox5.Text &&
                                 !string.IsNullOrEmpty(SelbeZa.common_association.Find_Executable_File(Form2Obj.textBox5.Text))))
                            {
                                // From here the editor becomes the command and the file moves into
                                // the parameter string.
                                exec_path = Form2Obj.textBox5.Text;

                                // 各種パラメータ置き換え
                                command_param = Form2Obj.textBox23.Text;
                                // textBox23 holds the parameter template; when it is empty, only
                                // the quoted file path is passed.
                                if (string.Empty != command_param)
                                {
                                    int tmp;
                                    //置き換え
                                    for (int i = 0; i < editor_param_str.Length - 1; i++)
                                    {
                                        // Entries of editor_param_str are indexed by
                                        // editor_param_order. Only NUM, LINE_NUM and DIGIT_NUM get
                                        // a value here; any other index hits continue and is left
                                        // alone. The loop bound stops one entry short of the
                                        // array's end.
                                        string param = editor_param_str[i];
                                        string replace_str = string.Empty;
                                        switch (i)
                                        {
                                            case (int)editor_param_order.NUM:
                                                // A line_num of -1 means no value, so replace_str
                                                // stays empty and the placeholder is removed with
                                                // its preceding word.
                                                if (-1 != item.line_num) replace_str = item.line_num.ToString();
                                                break;
                                            case (int)editor_param_order.LINE_NUM:
                                                if (-1 != item.line_num) replace_str = item.line_num.ToString();
                                                break;
                                            case (int)editor_param_order.DIGIT_NUM:
                                                if (-1 != item.digit_num) replace_str = item.digit_num.ToString();
                                                break;
                                            default:
                                                continue;
                                        }
                                        // tmp holds the first occurrence of the placeholder;
                                        // front_word_delete uses it as its position when no value
                                        // is available.
                                        if (-1 != (tmp = command_param.IndexOf(param)))
                                        {
                                            // 置き換え値がある場合
                                            if(!string.IsNullOrEmpty(replace_str))
                                            {
                                                // string.Replace substitutes every occurrence of the
                                                // placeholder, not just the first.
                                                command_param = command_param.Replace(param, replace_str);
                                            }
                                            else
                                            {
                                                // 置き換え値がない場合は前の語ごと削除
                                                command_param = SelbeZa.common.front_word_delete(command_param, tmp, null);
                                                // After front_word_delete works at the first
                                                // occurrence, any remaining occurrences of the
                                                // placeholder are stripped out.
                                                command_param = command_param.Replace(param, "");
                                            }

                                            // Once the NUM placeholder has been found and handled,
                                            // the loop ends, so entries after NUM are not
                                            // processed in that case.
                                            if ((int)editor_param_order.NUM == i) break;
                                        }
                                    }

                                    // パス置き換え
                                    if (-1 != command_param.IndexOf(editor_param_str[(int)editor_param_order.FILE]))
                                    {
                                        // The FILE placeholder is replaced by the quoted path.
                                        // When the template lacks it, the quoted path is put in
                                        // front followed by a space, so the editor always receives
                                        // the file.
                                        command_param = command_param.Replace(editor_param_str[(int)editor_param_order.FILE], SelbeZa.common_path.add_double_quot(command_path));
                                    }
                                    else
                                    {
                                        // 指定がない場合先頭にパスを追加
                                        command_param = SelbeZa.common_path.add_double_quot(command_path) + ' ' + command_param;
                                    }
                                }
                                else
                                {
                                    // パラメータ指定なしの場合ファイルのみ
                                    command_param = SelbeZa.common_path.add_double_quot(command_path);
                                }
                            }
                        }
                    }
                }

                // ダブルクォートを重ねた場合訂正
                if (-1 != command_param.IndexOf("\"\""))
                {
                    // Every pair of adjacent double quotes becomes one. For example, a template
                    // that already wraps the file placeholder in quotes, then receives a quoted
                    // path, goes from ""C:\a b.txt"" to "C:\a b.txt".
                    command_param = command_param.Replace("\"\"", "\"");
                }

                // 実行
                if (!(SelbeZa.common_file.command_exec(exec_path, command_param)))
                {
                    // A failure is recorded but does not stop the loop, so later entries still
                    // run.
                    ret = false;
                }
            }

            return ret;
        }

        /// <summary>
        /// Opens the bikou path of each selected row, possibly in the configured editor, through
        /// biko_exec with parent_flg false. Ordinary rows need their bikou path to exist as a file
        /// or directory. Rows from archives, including specsrc_*_arc and filesrc_easy_arc, need the
        /// archive path from get_arc_path to exist as a file. Missing items use the same OK/Cancel
        /// or stop outcome as the other actions.
        /// </summary>
        private void BikoFileDispMenuItem_Click(object sender, EventArgs e)
        {
            string parent_path;

            if (0 == listView1.SelectedItems.Count)
            {
                return;
            }

            List<Biko_Data> path_list = new List<Biko_Data>();

            try
            {
                // 表示
                string cant_disp_list = string.Empty;
                def.disp_kind disp_kind;

                foreach (ListViewItem item in listView1.SelectedItems)
                {
                    // 表示種別
                    disp_kind = get_disp_kind(item.SubItems[(int)def.column_index.kind].Text);

                    // ファイルパスの取得
                    string file_path;
                    file_path = item.SubItems[(int)def.column_index.path].Text;

                    // その他の取得
                    Biko_Data bk_data = new Biko_Data(item.SubItems[(int)def.column_index.bikou].Text);

                    // Kind groups here differ from HitDirDispToolStripMenuItem1_proc: the *_arc
                    // search kinds are treated as archive entries.
                    switch (disp_kind)
                    {
                        // ファイル名絞込みの場合
                        case def.disp_kind.filesrc:
                        // ディレクトリ名ファイル名絞込みの場合
                        case def.disp_kind.dirsrc_dir:
                        case def.disp_kind.dirsrc_file:
                        case def.disp_kind.dirsrc_info:
                        // 中身絞込みの場合
                        case def.disp_kind.specsrc_nomal:
                        case def.disp_kind.specsrc_easy:
                        // 簡単ディレクトリファイル検索の場合
                        case def.disp_kind.easysrc_dir:
                        case def.disp_kind.easysrc_file:
                        // ファイル内検索
                        case def.disp_kind.under_nomal:
                        case def.disp_kind.under_easy:
                        // 簡単ファイル内検索
                        case def.disp_kind.filesrc_easy:
                            //親ディレクトリ取得
                            parent_path = bk_data.path;
                            //ファイルかディレクトリが存在する場合
                            if ((File.Exists(parent_path)) || (Directory.Exists(parent_path)))
                            {
                                // The whole Biko_Data is kept, not just a path, because biko_exec
                                // needs line_num and digit_num for the editor parameters.
                                path_list.Add(bk_data);
                            }
                            else
                            {
                                cant_disp_list = cant_disp_list + bk_data.path + "\n";
                            }
                            break;

                        // 圧縮ファイル内のディレクトリ・ファイル
                        case def.disp_kind.dirsrc_arc_file:
                        case def.disp_kind.easysrc_arc_file:
                        // 圧縮ファイル内のディレクトリ
                        case def.disp_kind.specsrc_nomal_arc:
                        case def.disp_kind.specsrc_easy_arc:
                        case def.disp_kind.filesrc_easy_arc:

                        case def.disp_kind.dirsrc_arc_dir:
                        case def.disp_kind.easysrc_arc_dir:
                        // 圧縮ファイル内ファイル検索
                        case def.disp_kind.under_arc_nomal:
                        case def.disp_kind.under_arc_easy:
                            //親ディレクトリ取得
                            parent_path = SelbeZa.common_compress.get_arc_path(bk_data.path, false);
                            //ファイルかディレクトリが存在する場合
                            if (File.Exists(parent_path))
                            {
                                // Only the archive's existence is checked; the entry inside it is
                                // not looked up here.
                                path_list.Add(bk_data);
                            }
                            else
                            {
                                cant_disp_list = cant_disp_list + bk_data.path + "\n";
                            }
                            break;
                    }
                }
                if (!(string.IsNullOrEmpty(cant_disp_list)))
                {
                    // 表示対象がある場合
                    if (path_list.Count > 0)
                    {
                        string msg = "以下のファイルは現状ファイルが存在しないため、表示できません。" + "\n" + "その他について表示を継続しますか？" + "\n" + "\n" + cant_disp_list;
                        if (DialogResult.Cancel == MessageBox.Show(msg, "ファイル表示エラー", MessageBoxButtons.OKCancel))
                        {
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("以下のファイルは現状ファイルが存在しないため、表示できません。" + "\n" + "その他に対象はありません。" + "\n" + "\n" + cant_disp_list, "ファイル表示エラー", MessageBoxButtons.OK);
                        return;
                    }
                }
                // 表示対象がない場合
                else if (path_list.Count == 0)
                {
                    return;
                }

                biko_exec(path_list, false);
            }
            finally
            {
                path_list.Clear();
                path_list = null;
            }
        }

        /// <summary>
        /// Opens the parent directory of each selected row's bikou item through biko_exec with
        /// parent_flg true. Existence is tested on that parent: for ordinary rows the parent of the
        /// bikou path, and for archive rows the parent of the archive path from get_arc_path. The
        /// missing-item outcomes match the file-display action.
        /// </summary>
        private void BikoDirDispToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string parent_path;
            if (0 == listView1.SelectedItems.Count)
            {
                return;
            }

            List<Biko_Data> path_list = new List<Biko_Data>();

            try
            {
                // 表示
                string cant_disp_list = string.Empty;
                def.disp_kind disp_kind;

                foreach (ListViewItem item in listView1.SelectedItems)
                {
                    // 表示種別
                    disp_kind = get_disp_kind(item.SubItems[(int)def.column_index.kind].Text);

                    // ファイルパスの取得
                    string file_path;
                    file_path = item.SubItems[(int)def.column_index.path].Text;

                    // その他の取得
                    Biko_Data bk_data = new Biko_Data(item.SubItems[(int)def.column_index.bikou].Text);

                    switch (disp_kind)
                    {
                        // ファイル名絞込みの場合
                        case def.disp_kind.filesrc:
                        // ディレクトリ名ファイル名絞込みの場合
                        case def.disp_kind.dirsrc_dir:
                        case def.disp_kind.dirsrc_file:
                        case def.disp_kind.dirsrc_info:
                        // 中身絞込みの場合
                        case def.disp_kind.specsrc_nomal:
                        case def.disp_kind.specsrc_easy:
                        // 簡単ディレクトリファイル検索の場合
                        case def.disp_kind.easysrc_dir:
                        case def.disp_kind.easysrc_file:
                        // ファイル内検索
                        case def.disp_kind.under_nomal:
                        case def.disp_kind.under_easy:
                        // 簡単ファイル内検索
                        case def.disp_kind.filesrc_easy:
                            //親ディレクトリ取得
                            parent_path = SelbeZa.common_path.get_parent_path(bk_data.path);
                            //ディレクトリが存在する場合
                            if (Directory.Exists(parent_path))
                            {
                                // The Biko_Data is stored rather than the parent path, because
                                // biko_exec resolves the archive and parent again itself.
                                path_list.Add(bk_data);
                            }
                            else
                            {
                                cant_disp_list = cant_disp_list + bk_data.path + "\n";
                            }
                            break;

                        // 圧縮ファイル内のディレクトリ・ファイル
                        case def.disp_kind.dirsrc_arc_file:
                        case def.disp_kind.easysrc_arc_file:
                        // 圧縮ファイル内のディレクトリ
                        case def.disp_kind.specsrc_nomal_arc:
                        case def.disp_kind.specsrc_easy_arc:
                        case def.disp_kind.filesrc_easy_arc:

                        case def.disp_kind.dirsrc_arc_dir:
                        case def.disp_kind.easysrc_arc_dir:
                        // 圧縮ファイル内ファイル検索
                        case def.disp_kind.under_arc_nomal:
                        case def.disp_kind.under_arc_easy:
                            //親ディレクトリ取得
                            parent_path = SelbeZa.common_path.get_parent_path(SelbeZa.common_compress.get_arc_path(bk_data.path, false));
                            //ディレクトリが存在する場合
                            if (Directory.Exists(parent_path))
                            {
                                path_list.Add(bk_data);
                            }
                            else
                            {
                                cant_disp_list = cant_disp_list + bk_data.path + "\n";
                            }
                            break;
                    }
                }
                if (!(string.IsNullOrEmpty(cant_disp_list)))
                {
                    // 表示対象がある場合
                    if (path_list.Count > 0)
                    {
                        string msg = "以下のファイルは現状親ディレクトリが存在しないため、表示できません。" + "\n" + "その他について表示を継続しますか？" + "\n" + "\n" + cant_disp_list;
                        if (DialogResult.Cancel == MessageBox.Show(msg, "親ディレクトリ表示エラー", MessageBoxButtons.OKCancel))
                        {
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("以下のファイルは現状親ディレクトリが存在しないため、表示できません。" + "\n" + "その他に対象はありません。" + "\n" + "\n" + cant_disp_list, "親ディレクトリ表示エラー", MessageBoxButtons.OK);
                        return;
                    }
                }
                // 表示対象がない場合
                else if (path_list.Count == 0)
                {
                    return;
                }

                // parent_flg true makes biko_exec skip the editor and template handling entirely.
                biko_exec(path_list, true);
            }
            finally
            {
                path_list.Clear();
                path_list = null;
            }
        }

        //結果出力
        private void OutPutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //検索文字列取得
            OutPutToolStripMenuItem_proc(item_list_make(listView1.Items), find_disp_str_make(search_param));
        }

        /// <summary>
        /// Exports every row, not just the selected ones, as comma-joined text: for each row the
        /// subitem texts in column order, with a comma only between them. For example, cells "a",
        /// "b" and "c" give "a,b,c". Nothing is written when there are no rows or the search text
        /// cannot be built from search_param.
        /// </summary>
        internal void OutPutToolStripMenuItem_proc(List<ListViewItem> items, string search_char)
        {
            // 出力する結果なし
            if (items.Count == 0)
            {
                MessageBox.Show("出力できる結果がありません。", "結果出力エラー", MessageBoxButtons.OK);
                return;
            }

            List<string> output_data_list = new List<string>();

            // The search text is checked after the row count, so an empty list reports "no
            // results" even when the search text is also missing.
            if (string.IsNullOrEmpty(search_char))
            {
                MessageBox.Show("検索文字列の取得に失敗しました。", "結果出力エラー", MessageBoxButtons.OK);
                return;
            }

            // The search text is wrapped in square brackets, for example "foo" becomes "[foo]",
            // before it is passed to the save dialog call.
            search_char = "[" + search_char + "]";

            //出力結果へ追加
            foreach (ListViewItem item in items)
            {
                string output_str = string.Empty;
                for (int i = 0; i < item.SubItems.Count; i++)
                {
                    if (i == item.SubItems.Count - 1)
                    {
                        output_str = output_str + item.SubItems[i].Text;
                    }
                    else
                    {
                        output_str = output_str + item.SubItems[i].Text + ",";
                    }
                }
                output_data_list.Add(output_str);
            }

            // common_undo.save_file_for_dialog receives root_path, the encoding chosen by
            // Form2Obj.comboBox6's index, the bracketed search text and the lines.
            SelbeZa.common_undo.save_file_for_dialog(root_path, SelbeZa.common_encode.get_encode(Form2Obj.comboBox6.SelectedIndex),
                                 search_char, null, output_data_list, null);

            // These lines run only after the save call returns; the early returns above exit
            // before the list is filled.
            output_data_list.Clear();
            output_data_list = null;
        }

        //圧縮モード
        private void CompModeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only reachable when contextMenuStrip1_Opening has enabled this item from
            // Form2Obj.checkBox11.
            compress_mode_change();
        }

        //ドライブ選択ボタン
        private void button6_Click(object sender, EventArgs e)
        {
            // Opens a folder picker whose starting folder follows textBox2. If the text resolves
            // to a directory, that directory is used. If it names a file, the file's folder is
            // used. Otherwise root_path is used. The chosen folder replaces textBox2's text only
            // when OK is pressed.
            FolderBrowserDialog fbd = new FolderBrowserDialog();

            fbd.Description = "フォルダを指定してください。";
            fbd.RootFolder = Environment.SpecialFolder.Desktop;

            //フォルダ指定テキストチェック
            string text_path = string.Empty;
            if (textBox2.Text != string.Empty)
            {
                try
                {
                    // GetFullPath resolves relative text against the current directory. Any
                    // exception it throws, for example on invalid characters, is swallowed and
                    // leaves text_path empty, so the checks below fall through to root_path.
                    text_path = Path.GetFullPath(textBox2.Text);
                }
                catch
                {
                }
            }

            //ディレクトリが存在する場合
            if (Directory.Exists(text_path))
            {
                fbd.SelectedPath = text_path;
            }
            //ファイルが存在する場合
            else if (File.Exists(text_path))
            {
                fbd.SelectedPath = Path.GetDirectoryName(text_path);
            }
            //テキスト指定がない場合
            else
            {
                fbd.SelectedPath = root_path;
            }

            fbd.ShowNewFolderButton = true;

            //OKが押された場合
            if (fbd.ShowDialog(this) == DialogResult.OK)
            {
                // Setting the text fires textBox2_TextChanged, which checks checkBox9 when the
                // folder exists and loading has finished.
                textBox2.Text = fbd.SelectedPath;
            }
        }

        //ディレクトリ指定追加
        private void button7_Click(object sender, EventArgs e)
        {
            // An existing directory is normalized to a full path; any other text is passed through
            // as typed. Form2Obj.add_dir decides whether to accept it and fills msg when it
            // refuses.
            string add_dir = Directory.Exists(textBox2.Text) ? Path.GetFullPath(textBox2.Text) : textBox2.Text;
            string msg = string.Empty;

            if(!(Form2Obj.add_dir(add_dir, ref msg)))
            {
                MessageBox.Show(msg, "ディレクトリ指定追加エラー", MessageBoxButtons.OK);
            }
        }

        //ディレクトリ指定テキスト
        private void textBox2_TextChanged(object sender, EventArgs e)
        {
            //ロード処理中以外
            if (!init_flg)
            {
                // Empty text unchecks checkBox9, and text naming an existing directory checks it;
                // any other text leaves checkBox9 as it was.
                if (string.Empty == textBox2.Text)
                {
                    checkBox9.CheckState = CheckState.Unchecked;
                    return;
                }
                else
                {
                    // 入力がディレクトリの場合
                    if (Directory.Exists(textBox2.Text))
                    {
                        checkBox9.CheckState = CheckState.Checked;
                    }
                }
            }
        }

        //再帰検索
        private void checkBox8_CheckedChanged(object sender, EventArgs e)
        {
            // 再帰検索
            if (checkBox8.CheckState == CheckState.Checked)
            {
                // While the recursive search box is checked, checkBox9 is disabled; unchecking
                // checkBox8 enables it again.
                checkBox9.Enabled = false;
            }
            else
            {
                checkBox9.Enabled = true;
            }
        }

        //ディレクトリ名・ファイル名
        private void checkBox3_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps at least one of checkBox3 and checkBox6 checked. Unchecking checkBox3 while
            // checkBox6 is unchecked re-checks checkBox6, which fires checkBox6_CheckedChanged and
            // enables groupBox7.
            if ((checkBox3.CheckState == CheckState.Unchecked) &&
                (checkBox6.CheckState == CheckState.Unchecked))
            {
                checkBox6.CheckState = CheckState.Checked;
                return;
            }
        }

        //中身・条件
        private void checkBox6_CheckedChanged(object sender, EventArgs e)
        {
            // 中身表示
            if (checkBox6.CheckState == CheckState.Checked)
            {
                // groupBox7 follows checkBox6; an Indeterminate state matches neither branch and
                // leaves groupBox7 as it was.
                groupBox7.Enabled = true;
            }
            else if (checkBox6.CheckState == CheckState.Unchecked)
            {
                groupBox7.Enabled = false;

                // ディレクトリ・ファイルどちらにもチェックが入っていない場合
                if (checkBox3.CheckState == CheckState.Unchecked)
                {
                    // Mirror of the rule in checkBox3_CheckedChanged. Each handler acts only when
                    // both boxes are unchecked, so the two never bounce back and forth.
                    checkBox3.CheckState = CheckState.Checked;
                }
            }
        }

        //設定メニュー表示
        private void setteiMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the settings window on its SETTING tab.
            setting_window_disp(def.setting_tab_index.SETTING);
            return;
        }

        //検索文字列を整形
        private void searchStrChangeMenuItem_Click(object sender, EventArgs e)
        {
            // Rebuilds textBox1 from what find_string_divide_proc parses out of it. AND terms come
            // first, separated by spaces. Each OR group follows, wrapped in the texts of
            // Form2Obj.textBox19 and textBox20 with its members space-separated. Each space_list
            // term comes last, prefixed with textBox4's text. For example, AND a and b, one OR
            // group c and d, space term e, with "(", ")" and "-" in those boxes, give "a b (c d)
            // -e".
            sreach_org_str = textBox1.Text;
            List<string> and_list = new List<string>();
            List<string> space_list = new List<string>();
            List<List<string>> or_lists = new List<List<string>>();
            char[] sep_char;
            // The separator characters from get_sep_char are what find_string_divide_proc splits
            // on.
            sep_char = get_sep_char();

            // 文字列解析処理
            if (find_string_divide_proc(textBox1.Text, and_list, or_lists, space_list, sep_char, true))
            {
                // The box is cleared and rebuilt only when parsing succeeds; on failure the text
                // stays as it was.
                textBox1.Text = string.Empty;
                for (int j = 0; j < and_list.Count; j++)
                {
                    if (0 < j)
                    {
                        textBox1.Text = textBox1.Text + " ";
                    }
                    //整形後のAND文字列
                    textBox1.Text = textBox1.Text + and_list[j];
                }
                foreach (List<string> or_list in or_lists)
                {
                    // A separating space is added only if something already precedes it, so the
                    // result never starts with a space.
                    if (!(string.IsNullOrEmpty(textBox1.Text)))
                    {
                        textBox1.Text = textBox1.Text + " ";
                    }
                    textBox1.Text = textBox1.Text + Form2Obj.textBox19.Text;
                    bool first_flg = true;
                    foreach (string or_str in or_list)
                    {
                        if (!(first_flg))
                        {
                            textBox1.Text = textBox1.Text + " ";
                        }
                        textBox1.Text = textBox1.Text + or_str;
                        first_flg = false;
                    }
                    textBox1.Text = textBox1.Text + Form2Obj.textBox20.Text;
                }
                for (int j = 0; j < space_list.Count; j++)
                {
                    if (!(string.IsNullOrEmpty(textBox1.Text)))
                    {
                        textBox1.Text = textBox1.Text + " ";
                    }
                    textBox1.Text = textBox1.Text + Form2Obj.textBox4.Text + space_list[j];
                }


                // If reshaping produced the same text, the saved original is dropped, so "restore"
                // has nothing to undo.
                if (sreach_org_str.Equals(textBox1.Text))
                {
                    sreach_org_str = string.Empty;
                }
            }

            // The temporary lists are cleared on both the success and failure paths.
            and_list.Clear();
            and_list = null;
            space_list.Clear();
            space_list = null;
            foreach (List<string> or_list in or_lists)
            {
                or_list.Clear();
            }
            or_lists.Clear();
            or_lists = null;
        }

        //検索文字列を元に戻す
        private void searchStrBackMenuItem_Click(object sender, EventArgs e)
        {
            // Restores the text saved by the reshape action, at most once, because the saved text
            // is cleared after use.
            if (string.Empty != sreach_org_str)
            {
                textBox1.Text = sreach_org_str;
                sreach_org_str = string.Empty;
            }
        }

        //履歴を押した場合
        private void historyMenuItem_Click(object sender, EventArgs e)
        {
            // Relies on the sender's ToString returning the history entry; for a ToolStripMenuItem
            // that is its Text.
            textBox1.Text = sender.ToString();
        }

        //元に戻す
        private void undo_MenuItem_Click(object sender, EventArgs e)
        {
            // A TextBox keeps a single undo step and a second Undo would redo, so ClearUndo
            // afterwards stops the menu from toggling back.
            if (textBox1.CanUndo)
            {
                textBox1.Undo();
                textBox1.ClearUndo();
            }
        }

        //切り取り
        private void cut_MenuItem_Click(object sender, EventArgs e)
        {
            if (textBox1.SelectionLength > 0)
            {
                // Cut runs only with a selection, so the clipboard is not overwritten when nothing
                // is selected.
                textBox1.Cut();
            }
        }

        //コピー
        private void copy_MenuItem_Click(object sender, EventArgs e)
        {
            if (textBox1.SelectionLength > 0)
            {
                textBox1.Copy();
            }
        }

        //貼り付け
        private void paste_MenuItem_Click(object sender, EventArgs e)
        {
            IDataObject iData = Clipboard.GetDataObject();

            // Pastes only when the clipboard holds text, so a non-text clipboard leaves textBox1
            // unchanged.
            if ((iData != null) && iData.GetDataPresent(DataFormats.Text))
            {
                textBox1.Paste();
            }
        }

        //削除
        private void delete_MenuItem_Click(object sender, EventArgs e)
        {
            if (textBox1.SelectionLength > 0)
            {
                // Delete is done by cutting and then clearing the clipboard, so any earlier
                // clipboard contents are lost as well.
                textBox1.Cut();
                System.Windows.Forms.Clipboard.Clear();
            }
        }

        //すべて選択
        private void allSelectMenuItem_Click(object sender, EventArgs e)
        {
            // Selects the whole text; nothing changes when everything is already selected.
            if(textBox1.SelectionLength != textBox1.Text.Length)
            {
                textBox1.SelectionStart = 0;
                textBox1.SelectionLength = textBox1.Text.Length;
            }
        }

        //コンテキストメニュー表示時
        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Sets menu availability just before the context menu shows. hit_path_enabled and
            // biko_path_enabled become true if any selected row has a non-empty path or bikou
            // path, and the *_check flags if any such path passes path_valid_check. For example,
            // selecting one row with a valid path and one with an empty path enables the Hit
            // submenu and its path items. Export needs only some rows in the list.
            bool hit_path_enabled = false;              //ヒットファイル
            bool biko_path_enabled = false;             //特記事項
            bool list_count_enabled = false;            //検索一覧数

            bool hit_path_check = false;                //ヒットファイル実体チェック
            bool biko_path_check = false;               //特記事項実体チェック

            //一覧アイテム確認
            if(listView1.SelectedItems.Count > 0)
            {
                foreach (ListViewItem item in listView1.SelectedItems)
                {
                    // ヒットパス
                    string file_path = item.SubItems[(int)def.column_index.path].Text;
                    if(string.Empty != file_path)
                    {
                        hit_path_enabled = true;
                        // path_valid_check is called with false for both columns; one passing row
                        // is enough to set the flag for the whole selection.
                        if(SelbeZa.common_path.path_valid_check(file_path, false))
                        {
                            hit_path_check = true;
                        }
                    }

                    // 特記事項
                    Biko_Data bk_data = new Biko_Data(item.SubItems[(int)def.column_index.bikou].Text);

                    if(bk_data.path != string.Empty)
                    {
                        biko_path_enabled = true;
                        if (SelbeZa.common_path.path_valid_check(bk_data.path, false))
                        {
                            biko_path_check = true;
                        }
                    }
                }
                // Any selection implies the list has rows, so export is allowed.
                list_count_enabled = true;
            }
            else if (listView1.Items.Count > 0)
            {
                list_count_enabled = true;
            }

            // Items are matched by their Name string, so renaming a menu item in the designer
            // stops it being enabled or disabled here, without any error.
            foreach (ToolStripItem item in contextMenuStrip1.Items)
            {
                switch (item.Name)
                {
                    case "HitToolStripMenuItem":
                        item.Enabled = hit_path_enabled;
                        break;
                    case "BikoToolStripMenuItem":
                        item.Enabled = biko_path_enabled;
                        break;
                    case "OutPutToolStripMenuItem":
                        item.Enabled = list_count_enabled;
                        break;
                    case "CompModeToolStripMenuItem":
                        // Compress mode is offered only when Form2Obj.checkBox11 is checked.
                        item.Enabled = Form2Obj.checkBox11.Checked;
                        break;
                }
            }

            hittool_enabled_set(hit_path_enabled, hit_path_check, biko_path_check);
            bikotool_enabled_set(biko_path_enabled, hit_path_check, biko_path_check);
        }

        //ヒットツール有効無効設定
        private void hittool_enabled_set(bool hit_enabled, bool hit_path_flg, bool biko_path_flg)
        {
            // Path actions need a non-empty hit path and at least one valid hit path. Compress is
            // enabled when the hit path or the bikou path is valid. HitAllCopy is never changed
            // here and keeps whatever state it already has.
            foreach (ToolStripItem item in HitToolStripMenuItem.DropDownItems)
            {
                switch (item.Name)
                {
                    case "HitFileNameCopyToolStripMenuItem":
                    case "HitDirNameCopyToolStripMenuItem":
                    case "HitExecToolStripMenuItem":
                    case "HitDirDispToolStripMenuItem1":
                    case "HitDeleteToolStripMenuItem":
                        if (hit_enabled)
                        {
                            item.Enabled = hit_path_flg;
                        }
                        else
                        {
                            item.Enabled = false;
                        }
                        break;

                    case "HitCompressToolStripMenuItem":
                        if (hit_enabled)
                        {
                            item.Enabled = hit_path_flg | biko_path_flg;
                        }
                        else
                        {
                            item.Enabled = false;
                        }
                        break;

                    case "HitAllCopyToolStripMenuItem":
                        break;
                }
            }
        }

        //特記ツール有効無効設定
        private void bikotool_enabled_set(bool biko_enabled, bool hit_path_flg, bool biko_path_flg)
        {
            // BikoAllStrCopy is left untouched. The other three items need a non-empty bikou path
            // that passes path_valid_check for at least one selected row.
            foreach (ToolStripItem item in BikoToolStripMenuItem.DropDownItems)
            {
                switch (item.Name)
                {
                    case "BikoAllStrCopyToolStripMenuItem1":
                        break;
                    case "BikoFileNameCopyToolStripMenuItem":
                    case "BikoDirDispToolStripMenuItem":
                    case "BikoCompressToolStripMenuItem":
                        if (biko_enabled)
                        {
                            item.Enabled = biko_path_flg;
                        }
                        else
                        {
                            item.Enabled = false;
                        }
                        break;
                }
            }
        }
    }
}
