using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using SelbeZa;

namespace DirectoryFileSearch
{
    public partial class Form1 : Form
    {
        //履歴フォーム
        internal Form3 Form3Obj;

        #region 試用制限
        //試用制限のレジストリ値名
        private const string un_auth_count_reg = "un_auth_exec_count";
        private const string un_auth_date_reg = "un_auth_first_date";
        private const string un_auth_date_format = "yyyy/MM/dd";

        /// <summary>
        /// 試用制限チェック（実行回数・試用日数）
        /// </summary>
        /// <returns>true:実行可　false:実行不可</returns>
        internal bool un_auth_exec_check()
        {
            // The state is kept under the program's own key (tool name and version), the same
            // names the association code uses.
            string tool_name = Application.ProductName;
            string ver = Application.ProductVersion;

            //試用日数
            if (un_auth_date_flg)
            {
                string date_str = null;
                DateTime first_date;
                common.get_setting_reg(tool_name, ver, un_auth_date_reg, ref date_str);
                if (date_str == null)
                {
                    // 初回使用日を記録
                    common.set_setting_reg(tool_name, ver, un_auth_date_reg, DateTime.Today.ToString(un_auth_date_format, System.Globalization.CultureInfo.InvariantCulture));
                }
                else if (!DateTime.TryParseExact(date_str, un_auth_date_format, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out first_date) ||
                    (DateTime.Today - first_date).TotalDays >= un_auth_days_max)
                {
                    MessageBox.Show("試用期間の上限（" + un_auth_days_max.ToString() + "日）に達したため、実行できません。", "試用制限", MessageBoxButtons.OK);
                    return false;
                }
            }

            //実行回数
            if (un_auth_count_flg)
            {
                string count_str = null;
                int count = 0;
                common.get_setting_reg(tool_name, ver, un_auth_count_reg, ref count_str);
                // A stored value that is not a number counts as used up.
                if (count_str != null && !int.TryParse(count_str, out count))
                {
                    count = un_auth_exec_max;
                }
                if (count >= un_auth_exec_max)
                {
                    MessageBox.Show("試用回数の上限（" + un_auth_exec_max.ToString() + "回）に達したため、実行できません。", "試用制限", MessageBoxButtons.OK);
                    return false;
                }
                count++;
                common.set_setting_reg(tool_name, ver, un_auth_count_reg, count.ToString());
            }

            return true;
        }
        #endregion

        #region 検索履歴
        /// <summary>
        /// 前回の検索結果のクリアと履歴作成
        /// </summary>
        /// <param name="para">前回の検索パラメータ</param>
        internal void crean_and_history_create(Search_Exec_Param para)
        {
            // The first search, and a start that failed before setting a query, have nothing to
            // record.
            if (!string.IsNullOrEmpty(para.find_str))
            {
                //検索履歴（結果行は設定数まで）
                List<ListViewItem> items = new List<ListViewItem>();
                foreach (ListViewItem item in listView1.Items)
                {
                    if (items.Count >= (int)Form2Obj.numericUpDown2.Value)
                    {
                        break;
                    }
                    items.Add(item);
                }
                Form3Obj.listBox1.Items.Add(new Form3.History_Data(para.find_str, find_disp_str_make(para), items));
                // The newest entry is last; button4 selects it.
                while (Form3Obj.listBox1.Items.Count > 0 && Form3Obj.listBox1.Items.Count > (int)Form2Obj.numericUpDown1.Value)
                {
                    Form3Obj.listBox1.Items.RemoveAt(0);
                }

                //検索文字列履歴（新しいものを先頭、重複なし）
                foreach (ToolStripItem item in searchStrHistoryMenuItem2.DropDownItems)
                {
                    if (item.Text == para.find_str)
                    {
                        searchStrHistoryMenuItem2.DropDownItems.Remove(item);
                        break;
                    }
                }
                searchStrHistoryMenuItem2.DropDownItems.Insert(0, new ToolStripMenuItem(para.find_str, null, historyMenuItem_Click));
                while (searchStrHistoryMenuItem2.DropDownItems.Count > 0 && searchStrHistoryMenuItem2.DropDownItems.Count > (int)Form2Obj.numericUpDown3.Value)
                {
                    searchStrHistoryMenuItem2.DropDownItems.RemoveAt(searchStrHistoryMenuItem2.DropDownItems.Count - 1);
                }

                // Recorded once: a start that stops before a new query is set does not record it
                // again.
                para.find_str = string.Empty;
            }

            //結果クリア
            listView1.Items.Clear();
            disp_count = 0;
            disp_over_flg = false;
        }

        // The history window's menu does on the given rows what the result list's Hit menu does
        // on the selected rows.

        //ヒットパスコピー
        internal void history_copy(List<ListViewItem> items)
        {
            bool first_flg = true;
            string copy_str = string.Empty;

            if (0 == items.Count)
            {
                return;
            }
            foreach (ListViewItem item in items)
            {
                if (string.Empty != item.SubItems[1].Text)
                {
                    if (!first_flg)
                    {
                        copy_str = copy_str + Environment.NewLine;
                    }
                    else
                    {
                        first_flg = false;
                    }
                    copy_str = copy_str + item.SubItems[1].Text;
                }
            }
            Clipboard.SetDataObject(copy_str, true);
        }

        //ファイル名コピー・フォルダ名コピー（先頭行のみ）
        internal void history_name_copy(List<ListViewItem> items, bool dir_flg)
        {
            if (0 == items.Count || string.IsNullOrEmpty(items[0].SubItems[1].Text))
            {
                return;
            }
            string name = dir_flg ? SelbeZa.common_path.get_parent_name(items[0].SubItems[1].Text) : SelbeZa.common_path.get_file_name(items[0].SubItems[1].Text);
            if (!(string.IsNullOrEmpty(name)))
            {
                Clipboard.SetDataObject(name, true);
            }
        }

        //実行
        internal void history_exec(List<ListViewItem> items)
        {
            List<string> disp_path_list = new List<string>();
            List<int> execute_technique_list = new List<int>();
            string no_exec_msg = string.Empty;

            foreach (ListViewItem item in items)
            {
                string disp_file_path = SelbeZa.common_path.path_clean(item.SubItems[1].Text);
                Biko_Data bk_data = new Biko_Data(item.SubItems[4].Text);

                switch (get_disp_kind(item.SubItems[0].Text))
                {
                    case def.disp_kind.filesrc:
                    case def.disp_kind.specsrc_nomal:
                    case def.disp_kind.specsrc_easy:
                    case def.disp_kind.specsrc_nomal_arc:
                    case def.disp_kind.specsrc_easy_arc:
                    case def.disp_kind.filesrc_easy:
                    case def.disp_kind.filesrc_easy_arc:
                        execute_technique_list.Add((int)def.execute_technique.INSIDE_SHELL_EXEC);
                        disp_path_list.Add(disp_file_path);
                        break;
                    case def.disp_kind.dirsrc_dir:
                    case def.disp_kind.dirsrc_file:
                    case def.disp_kind.dirsrc_info:
                    case def.disp_kind.easysrc_dir:
                    case def.disp_kind.easysrc_file:
                    case def.disp_kind.under_nomal:
                    case def.disp_kind.under_easy:
                        execute_technique_list.Add((int)def.execute_technique.INSIDE_EXPLORER_EXEC);
                        disp_path_list.Add(disp_file_path);
                        break;
                    case def.disp_kind.dirsrc_arc_file:
                    case def.disp_kind.easysrc_arc_file:
                    case def.disp_kind.dirsrc_arc_dir:
                    case def.disp_kind.easysrc_arc_dir:
                    case def.disp_kind.under_arc_nomal:
                    case def.disp_kind.under_arc_easy:
                        no_exec_msg = no_exec_msg + "「" + disp_file_path + "」" + "（" + bk_data.path + "）\n";
                        break;
                    case def.disp_kind.infomation:
                        break;
                    default:
                        MessageBox.Show("ロジックエラー：表示種別");
                        break;
                }
            }

            if (!(string.IsNullOrEmpty(no_exec_msg)))
            {
                if (disp_path_list.Count > 0)
                {
                    string msg = "以下は圧縮ファイル内のファイルのため、実行・表示できません。" + "\n" + "その他について実行・表示を継続しますか？" + "\n" + "\n" + no_exec_msg;
                    if (DialogResult.Cancel == MessageBox.Show(msg, "実行・表示エラー", MessageBoxButtons.OKCancel))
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
            else if (disp_path_list.Count == 0)
            {
                return;
            }

            SelbeZa.common_file.execute_proc(disp_path_list, execute_technique_list, true);
        }

        //フォルダ表示
        internal void history_dir_disp(List<ListViewItem> items)
        {
            List<string> path_list = new List<string>();
            string cant_disp_list = string.Empty;
            string parent_path;

            foreach (ListViewItem item in items)
            {
                string file_path = item.SubItems[1].Text;
                Biko_Data bk_data = new Biko_Data(item.SubItems[4].Text);

                switch (get_disp_kind(item.SubItems[0].Text))
                {
                    case def.disp_kind.filesrc:
                    case def.disp_kind.dirsrc_dir:
                    case def.disp_kind.dirsrc_file:
                    case def.disp_kind.dirsrc_info:
                    case def.disp_kind.specsrc_nomal:
                    case def.disp_kind.specsrc_easy:
                    case def.disp_kind.easysrc_dir:
                    case def.disp_kind.easysrc_file:
                    case def.disp_kind.under_nomal:
                    case def.disp_kind.under_easy:
                    case def.disp_kind.specsrc_nomal_arc:
                    case def.disp_kind.specsrc_easy_arc:
                    case def.disp_kind.filesrc_easy:
                    case def.disp_kind.filesrc_easy_arc:
                        parent_path = SelbeZa.common_path.get_parent_path(file_path);
                        if (!(string.IsNullOrEmpty(parent_path)) && (Directory.Exists(parent_path)))
                        {
                            path_list.Add(parent_path);
                        }
                        else
                        {
                            cant_disp_list = cant_disp_list + file_path + "\n";
                        }
                        break;
                    case def.disp_kind.dirsrc_arc_file:
                    case def.disp_kind.easysrc_arc_file:
                    case def.disp_kind.dirsrc_arc_dir:
                    case def.disp_kind.easysrc_arc_dir:
                    case def.disp_kind.under_arc_nomal:
                    case def.disp_kind.under_arc_easy:
                        parent_path = SelbeZa.common_compress.get_arc_path(bk_data.path, false);
                        if (!string.IsNullOrEmpty(parent_path) && File.Exists(parent_path))
                        {
                            path_list.Add(parent_path);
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
            else if (path_list.Count == 0)
            {
                return;
            }
            foreach (string dispStr in path_list)
            {
                SelbeZa.common_file.command_exec(dispStr, string.Empty);
            }
        }

        //削除
        internal void history_delete(List<ListViewItem> items)
        {
            List<string> path_list = new List<string>();
            List<int> kind_list = new List<int>();
            string arc_list = string.Empty;

            foreach (ListViewItem item in items)
            {
                string f_path = item.SubItems[1].Text;
                Biko_Data comment_data = new Biko_Data(item.SubItems[4].Text);

                switch (get_disp_kind(item.SubItems[0].Text))
                {
                    case def.disp_kind.filesrc:
                    case def.disp_kind.specsrc_nomal:
                    case def.disp_kind.specsrc_easy:
                    case def.disp_kind.specsrc_nomal_arc:
                    case def.disp_kind.specsrc_easy_arc:
                    case def.disp_kind.filesrc_easy:
                    case def.disp_kind.filesrc_easy_arc:
                        kind_list.Add(3);
                        path_list.Add(f_path);
                        break;
                    case def.disp_kind.dirsrc_dir:
                    case def.disp_kind.dirsrc_file:
                    case def.disp_kind.dirsrc_info:
                    case def.disp_kind.easysrc_dir:
                    case def.disp_kind.easysrc_file:
                    case def.disp_kind.under_nomal:
                    case def.disp_kind.under_easy:
                        kind_list.Add(2);
                        path_list.Add(f_path);
                        break;
                    case def.disp_kind.dirsrc_arc_file:
                    case def.disp_kind.easysrc_arc_file:
                    case def.disp_kind.dirsrc_arc_dir:
                    case def.disp_kind.easysrc_arc_dir:
                    case def.disp_kind.under_arc_nomal:
                    case def.disp_kind.under_arc_easy:
                        arc_list += "「" + f_path + "」" + "（" + comment_data.path + "）\n";
                        break;
                    case def.disp_kind.infomation:
                        break;
                    default:
                        MessageBox.Show("ロジックエラー：表示種別");
                        break;
                }
            }

            if (!string.IsNullOrEmpty(arc_list))
            {
                if (path_list.Count > 0)
                {
                    string message = "以下は圧縮ファイル内のファイルのため、削除できません。\n"
                        + "その他について削除を継続しますか？\n\n"
                        + arc_list;
                    if (DialogResult.Cancel == MessageBox.Show(message, "削除エラー", MessageBoxButtons.OKCancel))
                    {
                        return;
                    }
                }
                else
                {
                    MessageBox.Show("以下は圧縮ファイル内のファイルのため、削除できません。\n"
                        + "その他に対象はありません。\n\n"
                        + arc_list, "削除エラー", MessageBoxButtons.OK);
                    return;
                }
            }
            else if (path_list.Count == 0)
            {
                return;
            }

            using (SelbeZa.common_file.Success_Data ss_data = new SelbeZa.common_file.Success_Data())
            {
                // トラッキングして削除
                SelbeZa.common_file.drive_traccking_and_delete(path_list, kind_list, true, true, ss_data);

                // 削除チェックを付ける（結果一覧と履歴の行）
                del_res_reflect(ss_data, path_list, true);
                foreach (SelbeZa.common_file.Ctrl_Data data in ss_data.data)
                {
                    foreach (ListViewItem item in items)
                    {
                        if (SelbeZa.common_path.path_equals(item.SubItems[1].Text, data.src_path))
                        {
                            item.BackColor = this.delete_color;
                            break;
                        }
                    }
                }

                // UNDO実行
                SelbeZa.common_undo.set_undo_data(SelbeZa.common_file.Ctrl_Kind.delete, ss_data, null);
            }
        }

        //結果出力
        internal void history_output(List<ListViewItem> items, string search_char)
        {
            if (items.Count == 0)
            {
                MessageBox.Show("出力できる結果がありません。", "結果出力エラー", MessageBoxButtons.OK);
                return;
            }
            if (string.IsNullOrEmpty(search_char))
            {
                MessageBox.Show("検索文字列の取得に失敗しました。", "結果出力エラー", MessageBoxButtons.OK);
                return;
            }
            search_char = "[" + search_char + "]";

            List<string> output_data_list = new List<string>();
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

            SelbeZa.common_undo.save_file_for_dialog(root_path, SelbeZa.common_encode.get_encode(Form2Obj.comboBox6.SelectedIndex),
                                 search_char, null, output_data_list, null);
        }
        #endregion
    }
}
