/*
 * Parses the search query into AND terms, OR groups and exclusion terms, runs the search on
 * backgroundWorker2 and shows the hits and progress in the form. button1_Click checks the query,
 * collects the start paths, fills the shared search_param through Search_Exec_Param_Update, and
 * starts the worker with that same object. DoWork walks the file, directory and simple-search
 * lists in an order set by radioButton1, and search_proc tests one string against the parsed
 * terms. Progress and status go through ReportProgress as result objects handled by
 * ProgressChanged. Hit rows go through list_add_proc, which marshals to the UI thread with Invoke
 * and increments the per-kind counters in search_param.count. RunWorkerCompleted reads those
 * counters for the summary in label4 and re-enables the buttons, while cancel_button_control and
 * button5_Click pick between backgroundWorker2 and backgroundWorker3 by the same rule.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;

using SelbeZa;
using System.IO;
using System.Linq;
using System.Text;

namespace DirectoryFileSearch
{
    /// <summary>
    /// メインクラスです。
    /// 
    /// </summary>
    public partial class Form1 : System.Windows.Forms.Form
    {

        #region 関数
        #region "文字列変換"
        /// <summary>
        /// 検索文字列の除外コードの削除、ANDの分割
        /// </summary>
        /// <param name="findStr"></param>
        /// <returns></returns>
        public bool find_string_divide_proc(
            string find_str,
             List<string> find_d_str,
             List<List<string>> or_find_str,
             List<string> out_d_str,
            char[] separator_char, bool change_flg)
        {
            // ret is set to false only when the text ends inside an unclosed OR group; every other
            // failure returns false directly, and the method returns true otherwise.
            bool ret = true;
            int current = 0, index = 0;
            // Trimming first means a query of only spaces counts as empty below, and leading or
            // trailing separators never produce a term.
            find_str = find_str.Trim();
            //高速化するために呼ばれ側でクリアー
            find_d_str.Clear();
            out_d_str.Clear();

            // With an empty query the method succeeds with both lists empty, so no AND term,
            // exclusion or new OR group comes out of it.
            if (string.Empty == find_str)
            {
                return true;
            }

            // The half-width conversion runs before any splitting, so separators, markers and
            // enclosures are matched against the converted text and not against the raw input.
            if (System.Windows.Forms.CheckState.Checked == checkBox7.CheckState)
            {
                try
                {
                    find_str = common.hankaku_change(find_str, Form2Obj.textBox9.Text);
                }
                catch
                {
                    MessageBox.Show(common.err_msg, "半角変換エラー", MessageBoxButtons.OK);
                    return false;
                }
            }


            //セパレータに基づいて即座に配列に追加
            if (change_flg || System.Windows.Forms.CheckState.Checked == Form2Obj.checkBox5.CheckState)
            {
                // replace_str is handed to common.outsize_str_delete: a single space when
                // radioButton12 is checked, otherwise the empty string.
                string replace_str = string.Empty;
                if (Form2Obj.radioButton12.Checked)
                {
                    replace_str = " ";
                }
                // common.outsize_str_delete gets the items of listBox2, the separators, the
                // checkBox2 and checkBox7 states and textBox9. A null result is treated as
                // failure, and the method reports it and returns false.
                find_str = common.outsize_str_delete(find_str,
                    common_form.listBox_list_get(Form2Obj.listBox2),
                    separator_char,
                        checkBox2.Checked,
                        checkBox7.Checked,
                    Form2Obj.textBox9.Text,
                    replace_str);

                if (find_str == null)
                {
                    MessageBox.Show(common.err_msg, "除外文字列除外エラー", MessageBoxButtons.OK);
                    return false;
                }
            }

            // The query is split into terms only when checkBox4 is checked. Otherwise the else
            // branch stores the whole trimmed string as a single AND term.
            if (System.Windows.Forms.CheckState.Checked == checkBox4.CheckState)
            {
                // The exclusion marker is used only when checkBox6 is checked and textBox4 is not
                // empty. When it stays null, no exclusion term can be read.
                string out_open = null;
                if (Form2Obj.checkBox6.Checked && !string.IsNullOrEmpty(Form2Obj.textBox4.Text))
                {
                    out_open = Form2Obj.textBox4.Text;
                }
                string diff_open = null;
                string diff_close = null;
                // Enclosure markers come from textBox12 (open) and textBox13 (close). When only
                // one is filled in, the other copies it, so setting only textBox12 to a quote
                // character makes the quote act as both open and close.
                if (Form2Obj.checkBox24.Checked)
                {
                    if (!string.IsNullOrEmpty(Form2Obj.textBox12.Text))
                    {
                        diff_open = Form2Obj.textBox12.Text;
                    }
                    if (!string.IsNullOrEmpty(Form2Obj.textBox13.Text))
                    {
                        diff_close = Form2Obj.textBox13.Text;
                    }
                    //片方指定で入力漏れの場合は、同じ文字列を設定する補完設定
                    if (string.IsNullOrEmpty(diff_close))
                        diff_close = diff_open;
                    else if (string.IsNullOrEmpty(diff_open))
                        diff_open = diff_close;
                }
                string or_open = null;
                string or_close = null;
                // OR grouping needs both markers. If either textBox19 or textBox20 is empty,
                // or_open stays null and no group is ever opened.
                if (Form2Obj.checkBox25.Checked &&
                    !string.IsNullOrEmpty(Form2Obj.textBox19.Text) &&
                    !string.IsNullOrEmpty(Form2Obj.textBox20.Text))
                {
                    or_open = Form2Obj.textBox19.Text;
                    or_close = Form2Obj.textBox20.Text;
                }

                // The loop keeps index on the first unread character. Each pass consumes a
                // separator character, a marker, or exactly one term.
                bool out_open_flg = false;
                bool or_open_flg = false;
                List<string> or_find_d_str = null;
                while (index < find_str.Length)
                {
                    //単語ごとに色々と条件を見ていく
                    string adstr = string.Empty;
                    //セパレータ・区切り文字の検出
                    current = find_str.IndexOfAny(separator_char, index);
                    // When the character at index is itself a separator, it is skipped one at a
                    // time, so a run of separators yields no empty terms.
                    if (index == current)
                    {
                        index++;
                        continue;
                    }

                    // Inside an OR group only the close marker is looked for. The open marker and
                    // the exclusion marker are not recognised there, so their text stays part of a
                    // term.
                    if (or_open_flg)
                    {
                        //or条件の開始・終了の条件
                        if (index == find_str.IndexOf(or_close, index))
                        {
                            or_open_flg = false;

                            //ORリストに格納
                            if (or_find_d_str != null)
                            {
                                // A group of two or more terms becomes an OR group unless
                                // or_find_str already holds a list with the same terms in the same
                                // order (SequenceEqual is order-sensitive). A duplicate is
                                // dropped.
                                if (or_find_d_str.Count > 1)
                                {
                                    bool add_check = false;
                                    //orリストの数が多いので要素が重複していないか回して確認
                                    foreach (List<string> or_list in or_find_str)
                                    {
                                        if (or_list.SequenceEqual(or_find_d_str))
                                        {
                                            add_check = true;
                                            break;
                                        }
                                    }
                                    if (!add_check)
                                    {
                                        or_find_str.Add(or_find_d_str);
                                    }
                                    else
                                    {
                                        or_find_d_str.Clear();
                                    }
                                }
                                else if (or_find_d_str.Count == 1)
                                {
                                    // A group that held one term is not an alternative at all, so
                                    // the term is added to the AND terms instead, once only.
                                    if (-1 == find_d_str.IndexOf(or_find_d_str[0]))
                                    {
                                        find_d_str.Add(or_find_d_str[0]);
                                    }
                                    or_find_d_str.Clear();
                                }
                                // Setting the list to null makes the next group start a fresh
                                // list, because a stored group must not be changed afterwards.
                                or_find_d_str = null;
                            }

                            // The close marker is consumed here, so the following pass begins with
                            // the character after it.
                            index += or_close.Length;
                            continue;
                        }
                    }
                    else if (!string.IsNullOrEmpty(or_open) &&
                        index == find_str.IndexOf(or_open, index) &&
                        -1 != find_str.IndexOf(or_close, index + or_open.Length))
                    {
                        //or条件の開始・終了の条件
                        or_open_flg = true;

                        index += or_open.Length;
                        continue;

                    }
                    else if (!string.IsNullOrEmpty(out_open) && index == find_str.IndexOf(out_open, index))
                    {
                        //除外指定開始文字列
                        out_open_flg = true;
                        // The exclusion marker applies only to the next term read. That term goes
                        // to out_d_str and the flag is cleared.
                        index += out_open.Length;
                        continue;
                    }

                    //囲みを除外
                    if (!string.IsNullOrEmpty(diff_open) && index == find_str.IndexOf(diff_open, index))
                    {
                        // Enclosures keep separators inside a term. With a space separator and a
                        // double quote as both markers, a "b c" d gives the terms a, b c and d.
                        // Without a matching close marker, the open marker is read as part of a
                        // normal term.
                        int diff_close_index = -1;
                        if (-1 != (diff_close_index = find_str.IndexOf(diff_close, index + diff_open.Length)))
                        {
                            // Example: the quote at index 2 and the close at 6, both one character
                            // long, give Substring(3, 6 - 2 - 1) = the three characters between
                            // them, and index moves to 7, just past the close.
                            adstr = find_str.Substring(index + diff_open.Length, diff_close_index - index - diff_open.Length);
                            index = diff_close_index + diff_close.Length;
                        }
                    }

                    // A term not taken from an enclosure runs from index to the next separator
                    // found above, or to the end of the text when none remains.
                    if (string.IsNullOrEmpty(adstr))
                    {
                        if (-1 != current)
                        {
                            //現在のセパレータの位置が判明しているのでinterval_numを利用
                            adstr = find_str.Substring(index, current - index);
                        }
                        else
                        {
                            //現在のセパレータの位置が判明していないので-1としてindex以降を格納
                            adstr = find_str.Substring(index);
                        }
                        //通常は、そのまま格納
                        index += adstr.Length;
                    }

                    if (or_open_flg)
                    {
                        if (or_find_d_str == null)
                        {
                            or_find_d_str = new List<string>();
                        }
                        //ORの場合は、リストにまとめる
                        //囲み文字で取り出した文字列末尾に検索対象があれば削る
                        if (adstr.EndsWith(or_close))
                        {
                            // A term read up to a separator can carry the close marker on its end.
                            // Example: with ( and ), the text (x y) opens a group, reads x, then
                            // reads y). The ) is cut off and index steps back onto it, so the next
                            // pass sees the close marker and stores the group [x, y].
                            adstr = adstr.Substring(0, (adstr.Length - or_close.Length));
                            index -= or_close.Length;
                        }
                        or_find_d_str.Add(adstr);
                    }
                    else if (out_open_flg)
                    {
                        // Exclusion terms are kept unique, and the flag is reset so only this one
                        // term is excluded.
                        if (-1 == out_d_str.IndexOf(adstr))
                        {
                            out_d_str.Add(adstr);
                        }
                        out_open_flg = false;
                    }
                    else
                    {
                        // Ordinary terms are AND terms, and duplicates are ignored, so a b a gives
                        // [a, b].
                        if (-1 == find_d_str.IndexOf(adstr))
                        {
                            find_d_str.Add(adstr);
                        }
                    }

                }




                // An unclosed group at the end makes the method return false. The lists still hold
                // the terms read up to that point.
                if (or_open_flg)
                {
                    //文字不足・おかしい場合に falseへ
                    ret = false;
                }
            }
            else
            {
                // With splitting off, the whole query, after any conversion and removal above, is
                // one AND term, separators included.
                find_d_str.Add(find_str);
            }

            return ret;
        }

        /// <summary>
        /// 検索時に使用した文字列を作成
        /// </summary>
        /// <param name=""></param>
        /// <returns></returns>
        public string find_disp_str_make(Search_Exec_Param para)
        {
            // Rebuilds a query string from the parsed lists, in the order AND terms, OR groups,
            // exclusions. Without AND/OR splitting the one term is shown as it is.
            if (!para.divide_flg && para.find_divide_str.Count == 1)
            {
                // An unsplit query with one term is shown exactly as stored, with no markers
                // added.
                return para.find_divide_str[0];
            }
            // Every other case is rebuilt from the three lists with the separator set stored in
            // the parameter.
            return find_disp_str_make(para.find_divide_str, para.or_find_divide_str, para.out_find_divide_str, para.separator_char);
        }

        public string find_disp_str_make(List<string> find_divide_str,
             List<List<string>> find_or_str,
             List<string> find_out_divide_str,
            char[] separator_char)
        {

            string ret = string.Empty;
            string diff_open = null;
            string diff_close = null;
            // The enclosure strings are read here whether or not checkBox24 is checked, using the
            // same fill-in rule as when splitting.
            if (!string.IsNullOrEmpty(Form2Obj.textBox12.Text))
            {
                diff_open = Form2Obj.textBox12.Text;
            }
            if (!string.IsNullOrEmpty(Form2Obj.textBox13.Text))
            {
                diff_close = Form2Obj.textBox13.Text;
            }
            //片方指定で入力漏れの場合は、同じ文字列を設定する補完設定
            if (string.IsNullOrEmpty(diff_close))
                diff_close = diff_open;
            else if (string.IsNullOrEmpty(diff_open))
                diff_open = diff_close;

            foreach (string str in find_divide_str)
            {
                if (!string.IsNullOrEmpty(ret))
                {
                    // Pieces are joined with separator_char[0]. The separator array therefore
                    // needs at least one element as soon as more than one piece is written.
                    ret += separator_char[0];
                }
                // Each term goes through common.in_sepchar_change_surrounded_str together with the
                // separator set and the enclosure strings, before it is appended.
                ret += common.in_sepchar_change_surrounded_str(str, separator_char, diff_open, diff_close);
            }
            foreach (List<string> str_ora in find_or_str)
            {
                if (!string.IsNullOrEmpty(ret))
                {
                    ret += separator_char[0];
                }
                // Each OR group is written as the textBox19 text, its terms joined by the first
                // separator, and the textBox20 text.
                ret += Form2Obj.textBox19.Text;
                bool first = true;
                foreach (string str in str_ora)
                {

                    if (!first)
                    {
                        ret += separator_char[0];
                    }
                    ret += common.in_sepchar_change_surrounded_str(str, separator_char, diff_open, diff_close);
                    first = false;
                }
                ret += Form2Obj.textBox20.Text;
            }
            foreach (string str in find_out_divide_str)
            {
                if (!string.IsNullOrEmpty(ret))
                {
                    ret += separator_char[0];
                }
                // Each exclusion term gets the textBox4 text in front of it.
                ret += Form2Obj.textBox4.Text;
                ret += common.in_sepchar_change_surrounded_str(str, separator_char, diff_open, diff_close);
            }

            // Example: AND [a, b], OR [[c, d]] and exclusion [e], with a space separator, ( and )
            // as OR markers and - in textBox4, give a b (c d) -e, assuming the helper leaves these
            // plain terms unchanged.
            return ret;
        }

        #endregion
        #region "メイン処理"

        /// <summary>
        /// 検索開始メイン処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void button1_Click(object sender, System.EventArgs e)
        {
            //検索開始
            // Only one normal search may run at a time, and RunWorkerAsync throws on a busy
            // worker. Checked first, so a running search keeps its list, history and search_param.
            if (backgroundWorker2.IsBusy)
            {
                MessageBox.Show("すでに検索を実行中のため、実施できません。", "検索エラー", MessageBoxButtons.OK);
                return;
            }
            // The previous search parameters are handed to crean_and_history_create before Clear,
            // so that call still sees the last search before the object is reset for the new one.
            crean_and_history_create(search_param);
            search_param.Clear();
            string find = textBox1.Text;
            // Only a literally empty box is rejected here. A query of spaces passes on and is
            // trimmed to nothing while it is being split.
            if (find == string.Empty)
            {
                MessageBox.Show("検索文字列を入力してください。", "検索エラー", MessageBoxButtons.OK);
                return;
            }

            // A valid path typed into the query box starts the compressed-file mode instead of a
            // search, when checkBox11 is checked and compress mode or radioButton31 is active.
            if (Form2Obj.checkBox11.Checked && valid_path_check(find) && 
                (compress_mode || Form2Obj.radioButton31.Checked))
            {
                compress_mode_start(find);
                return;
            }

            bool recursive_only = false;
            List<string> search_list = new List<string>();
            List<string> search_list_list_follow = new List<string>();

            try
            {
                //検索実行条件の分岐

                //システム検索を行わない場合のシステム検索用変数設定処理
                if (!compress_mode || Form2Obj.radioButton38.Checked ||
                    Form2Obj.radioButton39.Checked)
                {
                    // With checkBox8 or checkBox9 checked, the folder in textBox2 becomes a start
                    // path. Path.GetFullPath resolves a relative entry against the current
                    // directory and throws on an invalid one, which the catch below reports.
                    if (checkBox8.Checked || checkBox9.Checked)
                    {
                        //通常検索でのフォルダ検索指定・自動でフォルダ実行オプションがある場合、
                        //現在のパスを検索対象に追加する
                        if (!string.IsNullOrEmpty(textBox2.Text))
                        {
                            search_list.Add(Path.GetFullPath(textBox2.Text));
                        }
                    }
                    // recursive_only is only passed on to Search_Exec_Param_Update. Here it is set
                    // by checkBox8, and radioButton40 sets it in compress mode.
                    if (checkBox8.Checked)
                    {
                        //通常検索でのフォルダ下層検索指定がある場合、
                        //再帰処理のみで実行するフラグをTURN
                        recursive_only = true;
                    }

                }
                //キーワード検索設定
                if (compress_mode)
                {
                    if (Form2Obj.radioButton39.Checked ||
                        Form2Obj.radioButton40.Checked)
                    {

                        // In compress mode the start paths depend on which view had focus. The
                        // tree contributes its node path, and the list contributes each selected
                        // item joined onto that path.
                        string folder_str = get_node_path();
                        if (!string.IsNullOrEmpty(folder_str))
                        {
                            if (tree_forcus_flg)
                            {
                                if (common_compress.arc_path_check(folder_str))
                                {
                                    search_list_list_follow.Add(folder_str);
                                }
                                else
                                {
                                    search_list.Add(folder_str);
                                }
                            }
                            else if (list_forcus_flg)
                            {
                                if (listView2.SelectedItems.Count > 0)
                                {
                                    foreach (ListViewItem li in listView2.SelectedItems)
                                    {
                                        // The file name is read from the column whose index is
                                        // def.comp_mode_columns.file_name.
                                        string file = li.SubItems[(int)def.comp_mode_columns.file_name].Text;
                                        string target = common_path.common_dir_add(folder_str, file);

                                        // The archive check comes first, so an archive file goes
                                        // to the follow list even though it is also a file. A
                                        // target that is neither directory nor file is skipped.
                                        if (common_compress.arc_path_check(target))
                                        {
                                            search_list_list_follow.Add(target);
                                        }
                                        else if (Directory.Exists(target))
                                        {
                                            search_list.Add(target);
                                        }
                                        else if (File.Exists(target))
                                        {
                                            search_list_list_follow.Add(target);
                                        }
                                    }
                                }
                                else
                                {
                                    // With nothing selected, radioButton40 ends the click with an
                                    // error. The other option asks whether to search the normal
                                    // targets and stops on Cancel.
                                    string select_dir_none = "ファイルやディレクトリが選択されておりません。\n";
                                    if (Form2Obj.radioButton40.Checked)
                                    {
                                        select_dir_none += "対象が「" + Form2Obj.radioButton40.Text + "」となっているため、検索を実行できませんでした。";
                                        MessageBox.Show(select_dir_none, "検索実行エラー", MessageBoxButtons.OK);
                                        return;
                                    }
                                    else
                                    {
                                        select_dir_none += "通常の検索対象に対して、検索を実行しますか？";
                                        if (DialogResult.Cancel == MessageBox.Show(select_dir_none, "検索実行エラー", MessageBoxButtons.OKCancel))
                                        {
                                            return;
                                        }
                                    }
                                }
                            }
                            
                        }
                        if (Form2Obj.radioButton40.Checked)
                        {
                            recursive_only = true;
                        }

                    }

                }



                // A false result is reported as a failure to split or convert the query, for
                // example mismatched OR or enclosure markers.
                if (!Search_Exec_Param_Update(search_param, find, search_list, search_list_list_follow, recursive_only, get_specific_kind(compress_mode), Form2Obj.checkBox10.Checked,Form2Obj.checkBox26.Checked))
                {
                    MessageBox.Show("検索文字の分割に失敗しました。変換に失敗しました。\n全角・半角変換の設定や、OR条件・囲み文字の開始と終了が対応しているかご確認ください。", "検索実行エラー", MessageBoxButtons.OK);
                    return;
                }

                // The search starts only if at least one of the four lists holds a target.
                if (search_list.Count == 0 && search_list_list_follow.Count == 0 &&
                    search_param.file_search.Count == 0 && search_param.dir_search.Count == 0)
                {
                    MessageBox.Show("検索対象として有効なパスがありません。\n設定をご確認ください。", "検索実行エラー", MessageBoxButtons.OK);
                    return;
                }

                // If un_auth_exec_check returns false, the click ends quietly with no message of
                // its own.
                if (!un_auth_exec_check())
                    return;

                // compress_mode_end runs here unless checkBox11 is checked and radioButton33 is
                // not.
                if (!(Form2Obj.checkBox11.Checked && !Form2Obj.radioButton33.Checked))
                {
                    //圧縮のモードは、ここで終了
                    compress_mode_end();
                }

                // The buttons stay disabled until RunWorkerCompleted calls button_control(true).
                button_control(false);

                if (CheckState.Checked == checkBox5.CheckState &&
                    CheckState.Unchecked == checkBox8.CheckState)
                {
                    // The directory information file is built beforehand only when checkBox5 is
                    // checked, checkBox8 is not, and no file exists at dir_info_path. dir_info_flg
                    // records whether such a file can be used.
                    if (!File.Exists(dir_info_path))
                    {
                        //自動でフォルダ情報更新中の場合のフラグをしまい
                        under_generation = true;
                        //事前のフォルダ情報作成（生成処理は受け取ったデータを最後に破棄するため、button3_Clickと同じく検索とは別のデータで）
                        Search_Data para = new Search_Data();
                        // A separate Search_Data is filled for this step, so search_param, which
                        // the worker will use, is not touched by it.
                        if (Search_Data_Set(para, Search_Data.SpecificSearchKind.Both, Form2Obj.checkBox10.Checked, Form2Obj.checkBox26.Checked) &&
                            dir_info_file_create(para))
                        {
                            dir_info_flg = true;
                        }
                        else
                        {
                            //失敗の場合
                            dir_info_flg = false;
                            // On failure both flags are cleared, so the search runs without
                            // directory information.
                            under_generation = false;
                        }
                    }
                    else
                    {
                        //ファイルが存在するので更新中無しフラグに変更
                        dir_info_flg = true;
                    }
                }
                else
                {
                    //自動でフォルダ情報を作成しないのでフラグ落とす
                    dir_info_flg = false;
                }

                //重複削除・優先度高で検索のとき通常検索文字列を削除し優先度高検索の文字列表示
                if (Form2Obj.radioButton10.Checked)
                {
                    //sreach_org_strに複写し、TEXTBOXに複写
                    sreach_org_str = textBox1.Text;
                    // The box is cleared, then refilled with the query rebuilt from the parsed
                    // lists. sreach_org_str keeps the typed text only when the rebuilt text
                    // differs, and is emptied otherwise.
                    textBox1.Text = string.Empty;
                    textBox1.Text = find_disp_str_make(search_param);
                    //変更がないとき
                    if (sreach_org_str.Equals(textBox1.Text))
                    {
                        sreach_org_str = string.Empty;

                    }
                }

                //検索実行
                backgroundWorker2.WorkerReportsProgress = true;
                // Both flags must be set before RunWorkerAsync, because ReportProgress and
                // CancelAsync throw InvalidOperationException on a worker that does not allow
                // them.
                backgroundWorker2.WorkerSupportsCancellation = true;
                // The same search_param object goes to the worker. The counters that list_add_proc
                // increments on it are the ones RunWorkerCompleted reads for the summary.
                backgroundWorker2.RunWorkerAsync(search_param);
                //中止ボタンの状態制御
                cancel_button_control();
            }
            catch (Exception ex)
            {
                // Any exception from the preparation steps above, including starting the worker,
                // ends up here as a message.
                MessageBox.Show("実行中にエラーが発生\n" + ex.Message, "実行エラー", MessageBoxButtons.OK);
            }
            finally
            {
                //確保したメモリの解放
                search_list.Clear();
                // The finally block also runs after the early returns inside the try, so the local
                // list is emptied on every exit from the click.
                search_list = null;
            }
        }

        private void backgroundWorker2_DoWork(object sender,
         DoWorkEventArgs e)
        {
            //単体の引数時は、BW内でキャストが必要
            BackgroundWorker bgWorker = (BackgroundWorker)sender;
            // RunWorkerAsync was given a single object, so it arrives here as object and is cast
            // back to Search_Exec_Param.
            Search_Exec_Param para = (Search_Exec_Param)e.Argument;
            int count = 0;


            // A simple-only search reports progress solely for the simple directory and file
            // lists.
            if (para.easy_only)
            {
                //単純検索指定時
                progress_set(bgWorker,
                    0, para.easy_dir_search.Count + para.easy_file_search.Count + 1, 0);
                // count is the running progress position. Each step receives the number of items
                // already reported, so the progress values continue across the lists.
                easy_search_proc(e, bgWorker, para, count);
                count += para.easy_dir_search.Count + para.easy_file_search.Count;

            }
            else
            { 
                //通常検索

                //プログレスバー用の値の初期設定
                progress_set(bgWorker,
                    0, (para.file_search.Count + para.dir_search.Count + para.easy_dir_search.Count + para.easy_file_search.Count + 1), 0);

                // radioButton1 searches files first, then directories. Example: 3 files and 2
                // directories give progress values 1 to 3 for the files, then 4 and 5 for the
                // directories, with a maximum of 6.
                if (Form2Obj.radioButton1.Checked)
                {
                    //ファイル最優先設定の場合
                    //ファイル
                    file_search_proc(e, bgWorker, para, count);
                    count += para.file_search.Count;


                    //フォルダの検索
                    dir_search_proc(e, bgWorker, para, count);
                    count += para.dir_search.Count;
                }
                else
                {
                    //フォルダ最優先設定の場合
                    //フォルダの検索
                    dir_search_proc(e, bgWorker, para, 0);
                    // In the directory-first order the directories report from 0 and the files
                    // start after dir_search.Count, so the values again run on without a gap.
                    count += para.dir_search.Count;

                    //ファイル
                    file_search_proc(e, bgWorker, para, para.dir_search.Count);
                    count += para.file_search.Count;
                }
                //簡易はあまり負荷が掛からない前提で最後に実行する方法で行く。
                easy_search_proc(e, bgWorker, para, count);


                // The simple lists always run last in a normal search, after both file and
                // directory lists.
                count += para.easy_dir_search.Count + para.easy_file_search.Count;
            }


        }
        #region 簡易検索・通常検索AP内メッセージ

        private bool easy_search_proc(
            DoWorkEventArgs e,
            BackgroundWorker bgWorker, Search_Exec_Param para, int init_count)
        {
            // count starts from the offset given by the caller, and each item reports ++count
            // before it is searched.
            int count = init_count;
            foreach (string dir in para.easy_dir_search)
            {

                // Each simple-search directory is reported as the current item, then searched with
                // the easy kind. A false result adds an information row naming the directory.
                result_disp_proc(bgWorker, def.disp_kind.disp, ++count, dir, string.Empty);

                //単純検索フォルダが見つかったので、この中を探査を実施し表示させる
                //このルートの場合のみsearch_dir正常終了でも検索開始が正しくないので、リスト上に表示
                if (!search_dir(e, bgWorker, para, dir, dir, def.dir_src_kind.easy))
                {
                    //リスト上に検索失敗表示
                    list_add_proc(bgWorker, para, def.disp_kind.infomation, string.Empty, "簡易検索に失敗(" + dir + ")");
                }
            }
            foreach (string file in para.easy_file_search)
            {
                result_disp_proc(bgWorker, def.disp_kind.disp, ++count, file, string.Empty);

                string arcPath = null;
                // A non-null result from common_compress.get_arc_path means the path runs through
                // an archive, so it is searched inside the archive instead of on disk.
                if ((arcPath = common_compress.get_arc_path(file, false)) != null)
                {
                    //ARC中しているパスがあるので、存在チェック
                    string arcTarget = common_compress.get_arc_target_name(arcPath, file);
                    // When no inner target is named, or the target is a directory inside the
                    // archive (checked at the retry level from get_retry_level), the archive is
                    // expanded with search_arc. Otherwise the named inner file is searched with
                    // search_arc_file.
                    if (string.IsNullOrEmpty(arcTarget) ||
                        common_compress.dir_exists(arcPath, arcTarget, get_retry_level()))
                    {
                        //探索対象が圧縮ファイルの親・指定しない
                        //探索対象が圧縮ファイル内にあるフォルダなら、
                        //通常の展開検索を実行
                        if (!search_arc(e, bgWorker, para, file, file, def.dir_src_kind.easy))
                        {
                            //リスト上に検索失敗表示
                            list_add_proc(bgWorker, para, def.disp_kind.infomation, string.Empty, "簡易検索に失敗(" + file + ")");
                        }
                    }
                    else
                    {
                        //圧縮ファイル内ファイル検索を実施
                        if (!search_arc_file(e, bgWorker, para, file, file, para.easy_file_encode, def.file_src_kind.file_easy_arc))
                        {
                            //リスト上に検索失敗表示
                            list_add_proc(bgWorker, para, def.disp_kind.infomation, string.Empty, "簡易検索に失敗(" + file + ")");
                        }
                    }

                }
                else if (!search_file(e, bgWorker, para, file, file,
                 para.easy_file_encode, def.file_src_kind.file_easy, null))
                {
                    //リスト上に検索失敗表示
                    list_add_proc(bgWorker, para, def.disp_kind.infomation, string.Empty, "簡易検索に失敗(" + file + ")");
                }
            }

            // The result is always true; individual failures only add information rows to the
            // list.
            return true;
        }
        #endregion
        private void backgroundWorker2_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            //BGWのメインロジックから、所定の処理を記載のあったフラグで実施

            //PRB表示
            result res = (result)e.UserState;
            // ProgressChanged runs on the UI thread, so the progress bar, label4 and the path
            // display can be set here directly.
            if (def.disp_kind.disp == res.kind)
            {
                //表示枯渇を防ぐためだが、原因が他にある可能性もある。。。
                if (e.ProgressPercentage <= toolStripProgressBar1.Maximum)
                {
                    // ProgressBar.Value throws when set above Maximum, so larger values are
                    // ignored and only the label text changes.
                    toolStripProgressBar1.Value = e.ProgressPercentage;
                }
                // The shown total is Maximum - 1, matching the + 1 added in DoWork. With Maximum 6
                // the label reads 4/5 while the fourth item runs.
                label4.Text = "検索中 " + e.ProgressPercentage + "/" + (toolStripProgressBar1.Maximum - 1) + " (" + res.path + ")";
            }
            else if (def.disp_kind.disp_path == res.kind)
            {
                path_disp_proc("( " + res.path + " )", false);
            }
            else if (def.disp_kind.progress_set == res.kind)
            {
                // The progress_set kind replaces the minimum, maximum and value in one step, as
                // sent by progress_set.
                toolStripProgressBar1.Minimum = res.progress_min;
                toolStripProgressBar1.Maximum = res.progress_max;
                toolStripProgressBar1.Value = res.progress_value;
            }

        }

        private void backgroundWorker2_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //検索後の表示
            if (Form2Obj.radioButton32.Checked && Form2Obj.radioButton37.Checked)
            {
                //圧縮のモードは、ここで終了
                compress_mode_end();
            }

            // Errors take precedence over cancellation. A cancelled run shows which kind of
            // cancellation happened, and only a normal finish shows counts.
            if (e.Error != null)
            {
                label4.Text = "検索エラー:" + e.Error.Message;
            }
            else if (e.Cancelled)
            {
                // disp_over_flg is set by list_add_proc when the row limit stopped the search.
                // Without it the cancellation came from the stop button.
                if (disp_over_flg)
                {
                    label4.Text = "表示件数が設定（" + Form2Obj.textBox15.Text + "件）をオーバーしたため、キャンセルしました。";
                }
                else
                {
                    label4.Text = "検索がキャンセルされました。";
                }

            }
            else
            {
                //件数
                int count = search_param.count.get_all_count();
                string str = string.Empty;
                // The breakdown is shown only with radioButton4 checked and at least one hit, and
                // only categories with a non-zero count are listed.
                if (Form2Obj.radioButton4.Checked && 0 < count)
                {
                    str += "　（";
                    if (0 < search_param.count.dir_name || 0 < search_param.count.file_name)
                    {
                        str += "【ディレクトリ指定】";
                        if (0 < search_param.count.dir_name)
                        {
                            str += string.Format("ディレクトリ名：{0}", search_param.count.dir_name);
                            if (0 != search_param.count.kai_dir)
                            {
                                str += string.Format("、下位表示数：{0}", search_param.count.kai_dir);
                            }
                        }
                        if (0 < search_param.count.file_name)
                        {
                            if (0 < search_param.count.dir_name)
                            { str += "、"; }
                            str += string.Format("ファイル名：{0}", search_param.count.file_name);
                        }
                    }
                    if (0 < search_param.count.in_file)
                    {
                        // A comma is added only when the text does not still end with the opening
                        // bracket. Example: 2 directory names and 3 in-file hits give
                        // （【ディレクトリ指定】ディレクトリ名：2、ファイル内文字列：3）.
                        if (!str.EndsWith("（"))
                        { str += "、"; }
                        str += string.Format("ファイル内文字列：{0}", search_param.count.in_file);
                    }
                    if (0 < search_param.count.in_arc)
                    {
                        if (!str.EndsWith("（"))
                        { str += "、"; }
                        str += "圧縮ファイル内ファイル名：" + search_param.count.in_arc.ToString();
                    }
                    if (0 < search_param.count.in_arc_in_file)
                    {
                        if (!str.EndsWith("（"))
                        { str += "、"; }
                        str += "圧縮ファイル内の指定ファイル内：" + search_param.count.in_arc_in_file.ToString();
                    }

                    if (0 < search_param.count.info)
                    {
                        if (!str.EndsWith("（"))
                        { str += "、"; }
                        str += "情報表示数：" + search_param.count.info.ToString();
                    }
                    str += "）";
                }
                label4.Text = "検索終了　総ヒット数：" + count + str;

            }
            if (0 < listView1.Items.Count)
            {
                // Columns are resized only when at least one row exists.
                listView1.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
            }
            // The bar is filled to its maximum on every outcome, including errors and
            // cancellation.
            toolStripProgressBar1.Value = toolStripProgressBar1.Maximum;
            path_disp_proc(string.Empty, false);
            button_control(true);
            // The search has finished by now, so the stop button is normally turned off here.
            cancel_button_control();
        }

        /// <summary>
        /// キャンセルボタンの制御
        /// </summary>
        private void cancel_button_control()
        {
            //押下した瞬間はイベントが重複するのでボタンだけ非活性
            if (button5.InvokeRequired)
            {
                // Called from a worker thread, the method re-runs itself on the UI thread through
                // Invoke before touching button5.
                cancel_button_control_callback callback = new cancel_button_control_callback(cancel_button_control);
                this.Invoke(callback);
            }
            else
            {
                BackgroundWorker wk;
                // backgroundWorker2 is used outside compress mode, and also inside it while it is
                // still busy. button5_Click uses the same rule, so the button state and the cancel
                // request refer to the same worker.
                if (!compress_mode || backgroundWorker2.IsBusy)
                {
                    wk = backgroundWorker2;
                }
                else
                {
                    wk = backgroundWorker3;
                }

                // The button is enabled only while the worker runs and no cancellation has been
                // requested yet, so after one click it is greyed out.
                if (wk.IsBusy)
                {
                    if (wk.CancellationPending)
                    {
                        button5.Enabled = false;
                    }
                    else
                    {
                        button5.Enabled = true;
                    }
                }
                else
                {
                    button5.Enabled = false;
                }
            }

        }

        /// <summary>
        /// 検索中止
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button5_Click(object sender, System.EventArgs e)
        {
            // The normal search is stopped with CancelAsync alone. Compress mode also sets
            // common_compress.cancel_req_flg.
            if (!compress_mode || backgroundWorker2.IsBusy)
            {
                //通常検索
                backgroundWorker2.CancelAsync();                
            }
            else
            {
                //圧縮モード
                backgroundWorker3.CancelAsync();
                common_compress.cancel_req_flg = true;
            }
            //中止ボタンの状態制御
            cancel_button_control();

        }

        private int search_proc(Search_Exec_Param para, string search_str, int base_index)
        {

            // The result is the smallest match position plus base_index, or -1 when the string is
            // not a hit.
            int min_index = -1;

            int search_index;
            // An empty or null target is never a hit.
            if (string.IsNullOrEmpty(search_str))
                return min_index;

            string replace_search_str = search_str;

            // The target gets the same half-width conversion as the query. On failure a message is
            // shown and -1 returned.
            if (CheckState.Checked == checkBox7.CheckState)
            {
                try
                {
                    replace_search_str = common.hankaku_change(replace_search_str, Form2Obj.textBox9.Text);
                }
                catch
                {
                    MessageBox.Show(common.err_msg, "半角変換エラー", MessageBoxButtons.OK);
                    return -1;
                }
            }
            //半角、全角変換は検索対象の文字列変換後に検索され、スペースなどをいれてついてない文字をつけるとヒットしないことの修正
            replace_search_str = replace_search_str.Replace(" ", string.Empty);
            replace_search_str = replace_search_str.Replace("　", string.Empty);
            // 検索対象からスペースを除いたため、検索語からも同じく除いて比べる
            Converter<string, string> space_delete = str => str.Replace(" ", string.Empty).Replace("　", string.Empty);


            //AND検索
            foreach (string and_str in para.find_divide_str.ConvertAll(space_delete))
            {
                // checkBox2 selects a case-insensitive comparison under the current culture.
                // Otherwise the plain IndexOf overload is used.
                if (CheckState.Checked == checkBox2.CheckState)
                {
                    search_index = replace_search_str.IndexOf(and_str, StringComparison.CurrentCultureIgnoreCase);
                }
                else
                {
                    search_index = replace_search_str.IndexOf(and_str);
                }
                // Every AND term has to occur. One missing term makes the whole string a miss. A
                // term left empty by the space removal matches at index 0.
                if (-1 == search_index)
                {
                    return -1;
                }
                // The first hit sets min_index. Later hits can only lower it, each shifted by
                // base_index.
                if (min_index == -1)
                {
                    min_index = search_index + base_index;
                }
                else
                {
                    min_index = Math.Min(min_index, search_index + base_index);
                }
            }

            // The flag starts true, so a query without OR groups passes this stage.
            bool or_arr_flg = true;

            //OR検索
            foreach (List<string> or_find_str in para.or_find_divide_str)
            {
                or_arr_flg = false;
                foreach (string or_str in or_find_str.ConvertAll(space_delete))
                {
                    if (CheckState.Checked == checkBox2.CheckState)
                    {
                        search_index = replace_search_str.IndexOf(or_str, StringComparison.CurrentCultureIgnoreCase);
                    }
                    else
                    {
                        search_index = replace_search_str.IndexOf(or_str);
                    }
                    // Within a group, every term that occurs lowers min_index, not just the first
                    // one found.
                    if (-1 != search_index)
                    {
                        or_arr_flg = true;
                        if (min_index == -1)
                        {
                            min_index = search_index + base_index;
                        }
                        else
                        {
                            min_index = Math.Min(min_index, search_index + base_index);
                        }
                    }
                }
                //次の大or条件セットを回るまでもなく、検索不能が判明した場合はタイムロスの為、終了。
                if (!or_arr_flg)
                {
                    // A group with no term found fails the whole match, so the remaining groups
                    // are not checked.
                    break;
                }
            }

            if (!or_arr_flg)
            {
                return -1;
            }

            // Exclusion terms are applied only while checkBox6 is checked, whatever the lists
            // contain.
            if (Form2Obj.checkBox6.CheckState == CheckState.Checked)
            {
                foreach (string out_str in para.out_find_divide_str.ConvertAll(space_delete))
                {
                    if (CheckState.Checked == checkBox2.CheckState)
                    {
                        search_index = replace_search_str.IndexOf(out_str, StringComparison.CurrentCultureIgnoreCase);
                    }
                    else
                    {
                        search_index = replace_search_str.IndexOf(out_str);
                    }
                    if (-1 != search_index)
                    {
                        // Any exclusion term found in the target makes the string a miss, even if
                        // all other conditions matched.
                        return -1;
                    }
                }

            }
            // Example: base_index 100, AND term cd, target abcd gives 102. With no AND and no OR
            // terms, min_index stays -1, so nothing counts as a hit.
            return min_index;
        }



        #endregion

        #region "プログレスバー・リスト操作"
        /// <summary>
        /// プログレスバー制御
        /// </summary>
        /// <param name="bgWorker"></param>
        /// <param name="disp_kind"></param>
        /// <param name="value"></param>
        /// <param name="path"></param>
        private void progress_set(BackgroundWorker bgWorker,
            int min, int max, int value)
        {

            // progress_set packs the new range into a result of kind progress_set. The reported
            // value is also passed as the progress percentage.
            result res = new result();
            res.kind = def.disp_kind.progress_set;

            res.progress_min = min;
            res.progress_max = max;
            res.progress_value = value;
            bgWorker.ReportProgress(value, res);
        }
        /// <summary>
        /// リストに表示ための情報更新
        /// </summary>
        /// <param name="bgWorker"></param>
        /// <param name="disp_kind"></param>
        /// <param name="value"></param>
        /// <param name="path"></param>
        private void result_disp_proc(BackgroundWorker bgWorker,
            def.disp_kind disp_kind, int value, string path, string place)
        {

            result res = new result();
            res.kind = disp_kind;
            res.path = path;
            res.bikou = place;
            //バックグラウンド処理からは
            //直接出力しようといしないように
            //修正（ただ動くだけなので、影響はないとおもうけど。）
            if (res.kind == def.disp_kind.disp || res.kind == def.disp_kind.disp_path)
            {
                bgWorker.ReportProgress(value, res);
            }
            else
            {
                MessageBox.Show("表示処理が正しくない", "ロジックエラー", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// リストに見つかったものをファイル情報つきで追加
        /// </summary>
        /// <param name="bgWorker"></param>
        /// <param name="disp_kind"></param>
        /// <param name="path"></param>
        /// <param name="bikou"></param>
        private void list_add_proc(BackgroundWorker bgWorker, Search_Exec_Param para,
            def.disp_kind disp_kind, string path, string bikou)
        {
            // Kinds outside the list below keep size 0 and MinValue, and SetListView1 then leaves
            // the size and time columns empty.
            long size = 0;
            DateTime dt = DateTime.MinValue;
            // File details are read only for these six kinds. All other kinds, archive entries
            // included, are listed without size and time.
            if (def.disp_kind.under_easy == disp_kind ||
                def.disp_kind.under_nomal == disp_kind ||
                def.disp_kind.easysrc_dir == disp_kind ||
                def.disp_kind.dirsrc_dir == disp_kind ||
                def.disp_kind.easysrc_file == disp_kind ||
                def.disp_kind.dirsrc_file == disp_kind)
            {
                //仕様↓
                //通常表示時 xxxx(数値) 日付
                //＊１：圧縮ファイル内の場合は、不明なので-1固定
                //＊２：ディレクトリの場合でも、最終更新日時は取得できます。
                //不明時 (数値なし) (日時なし)
                //エラー時 ERR Cannot access the file.

                try
                {
                    // A file gives its length and last write time. A directory gives only its
                    // time, and size -1 keeps the size column empty. A missing path keeps the
                    // defaults.
                    if (File.Exists(path))
                    {
                        //存在する場合はファイル情報を取得
                        FileInfo file_info = new FileInfo(path);
                        size = file_info.Length;
                        dt = file_info.LastWriteTime;
                    }
                    else if (Directory.Exists(path))
                    {
                        //ディレクトリの場合は最終更新のみ
                        DirectoryInfo dir_info = new DirectoryInfo(path);
                        dt = dir_info.LastWriteTime;
                        size = -1;//表示しない
                    }
                }
                catch
                {
                    // A failed read is reported in a message box, and the row is still added with
                    // whatever values were set before the failure.
                    MessageBox.Show("「" + path + "」へのアクセスに失敗しました。", "ファイル情報取得エラー", MessageBoxButtons.OK);
                }
            }
            list_add_proc(bgWorker, para, disp_kind, path, size, dt, bikou);
        }
        /// <summary>
        /// リストに見つかったものをファイル情報つきで追加　詳細設定で追加
        /// </summary>
        /// <param name="bgWorker"></param>
        /// <param name="disp_kind"></param>
        /// <param name="path"></param>
        /// <param name="bikou"></param>
        private void list_add_proc(BackgroundWorker bgWorker, Search_Exec_Param para, string[] info_str)
        {
            long size = -1;
            DateTime dt = DateTime.MinValue;
            def.disp_kind kind = def.disp_kind.err;

            // info_str holds, in order: the kind (the last integer in the first entry, err when
            // common.get_last_int returns -1), size, date, remark and path. At least five entries
            // are required.
            int kind_num = common.get_last_int(info_str[0]);
            if (-1 != kind_num)
            {
                kind = (def.disp_kind)kind_num;
            }
            if (string.Empty != info_str[1])
            {
                try
                {
                    // Parse failures are ignored and the defaults kept: size -1 and MinValue, both
                    // of which show as empty columns.
                    size = long.Parse(info_str[1]);
                }
                catch { }
            }
            if (string.Empty != info_str[2])
            {
                try
                {
                    dt = DateTime.Parse(info_str[2]);
                }
                catch { }
            }
            // The path is the fifth entry and the remark the fourth, passed in the order the main
            // overload expects.
            list_add_proc(bgWorker, para, kind, info_str[4], size, dt, info_str[3]);
        }
        /// <summary>
        /// リストに見つかったものをファイル情報つきで追加
        /// </summary>
        /// <param name="bgWorker"></param>
        /// <param name="disp_kind"></param>
        /// <param name="path"></param>
        /// <param name="size"></param>
        /// <param name="time"></param>
        /// <param name="bikou"></param>
        private void list_add_proc(BackgroundWorker bgWorker, Search_Exec_Param para,
            def.disp_kind disp_kind, string path,
            long size, DateTime time, string bikou)
        {

            result res = new result();
            res.kind = disp_kind;
            res.path = path;
            res.size = size;
            res.time = time;
            res.bikou = bikou;

            // The row is shown first, and the counters are updated after it.
            SetListView1(res);

            //件数カウント
            switch (res.kind)
            {
                // Each listed kind increments one counter in para.count. Kinds not listed, such as
                // err, add a row without touching any counter.
                case def.disp_kind.filesrc:
                case def.disp_kind.dirsrc_info:
                case def.disp_kind.specsrc_nomal:
                case def.disp_kind.specsrc_easy:
                case def.disp_kind.filesrc_easy:
                    para.count.in_file++;
                    break;
                case def.disp_kind.dirsrc_dir:
                case def.disp_kind.easysrc_dir:
                    para.count.dir_name++;
                    break;
                case def.disp_kind.dirsrc_file:
                case def.disp_kind.easysrc_file:
                    para.count.file_name++;
                    break;
                case def.disp_kind.under_nomal:
                case def.disp_kind.under_easy:
                case def.disp_kind.under_arc_nomal:
                case def.disp_kind.under_arc_easy:
                    para.count.kai_dir++;
                    break;
                case def.disp_kind.infomation:
                    para.count.info++;
                    break;
                case def.disp_kind.dirsrc_arc_file:
                case def.disp_kind.easysrc_arc_file:
                case def.disp_kind.dirsrc_arc_dir:
                case def.disp_kind.easysrc_arc_dir:
                    para.count.in_arc++;
                    break;
                case def.disp_kind.specsrc_nomal_arc:
                case def.disp_kind.specsrc_easy_arc:
                case def.disp_kind.filesrc_easy_arc:
                    para.count.in_arc_in_file++;
                    break;
            }

            // disp_count counts every row added through this method, whatever its kind, and that
            // is the number compared with the display limit.
            disp_count++;

            if (Form2Obj.radioButton14.Checked)
            {
                try
                {
                    // The limit in textBox15 applies only with radioButton14 checked. A limit that
                    // does not parse as an integer throws, is caught, and so disables the limit.
                    if (string.Empty != Form2Obj.textBox15.Text &&
                        disp_count >= int.Parse(Form2Obj.textBox15.Text))
                    {
                        disp_over_flg = true;
                        // When the limit is reached, disp_over_flg lets RunWorkerCompleted show
                        // the limit message instead of the plain cancellation text.
                        backgroundWorker2.CancelAsync();
                    }
                }
                catch
                {

                }
            }
        }
        /// <summary>
        /// リストに見つかったものをファイル情報つきで追加　詳細設定で追加
        /// </summary>
        /// <param name="bgWorker"></param>
        /// <param name="disp_kind"></param>
        /// <param name="path"></param>
        private void SetListView1(result res)
        {
            //ここは、別スレッドからの実行を考慮したインボーク対応
            if (this.listView1.InvokeRequired)
            {

                // From a worker thread the row is passed to the UI thread through Invoke, which
                // waits until the row has been added.
                SetListView1Callback callback = new SetListView1Callback(SetListView1);
                this.Invoke(callback, new object[] { res });
            }
            else
            {
                string size;
                // The size is shown only when both the time is set and the size is not -1.
                // Directories and unreadable paths show an empty size.
                if (System.DateTime.MinValue != res.time && -1 != res.size)
                {
                    if (Form2Obj.checkBox22.Checked)
                    {
                        size = common_file.filesize_unit_str(res.size);
                    }
                    else
                    {
                        // Without checkBox22 the size is written with thousands separators, for
                        // example 1234567 becomes 1,234,567.
                        size = res.size.ToString("#,0");
                    }
                }
                else
                {
                    //存在しない・アクセス拒否の場合
                    size = string.Empty;
                }

                // The first column comes from disp_kind_str_2 with radioButton4 checked, otherwise
                // from disp_kind_str. Both are indexed by the kind's integer value, so every kind
                // needs an entry in both.
                listView1.Items.Add(new ListViewItem(new string[]{
                    (Form2Obj.radioButton4.Checked? def.disp_kind_str_2[(int)res.kind]:def.disp_kind_str[(int)res.kind]),
                    res.path,  size,
                    (DateTime.MinValue != res.time ? res.time.ToString() : string.Empty),
                    res.bikou}));

                // The newest row is scrolled into view after each addition.
                listView1.Items[listView1.Items.Count - 1].EnsureVisible();

            }
        }
        #endregion

        #region メイン検索処理
        /// <summary>
        /// ファイル検索
        /// </summary>
        /// <returns></returns>
        private void file_search_proc(
            DoWorkEventArgs e,
            BackgroundWorker bgWorker, Search_Exec_Param para, int init_count)
        {
            // Each entry of file_search holds the file path in its first sub-item and an encoding
            // name in its second; common_encode.get_encode turns that name into the Encoding used
            // for reading.
            for (int i = 0; i < para.file_search.Count; i++)
            {
                string file = para.file_search[i].SubItems[0].Text;
                System.Text.Encoding encode = common_encode.get_encode(para.file_search[i].SubItems[1].Text);
                // Progress is reported before the cancellation check, so a cancelled run still
                // shows the item it stopped at.
                result_disp_proc(bgWorker, def.disp_kind.disp, init_count + i + 1, file, string.Empty);
                if (bgWorker.CancellationPending)
                {
                    // Setting e.Cancel is what makes RunWorkerCompleted see Cancelled instead of a
                    // normal finish.
                    e.Cancel = true;
                    return;
                }
                search_file(e, bgWorker, para, file, file, encode, def.file_src_kind.file, null);

            }

        }
        #endregion
        #endregion
    }
}
