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
                Form3Obj.listBox1.Items.Add(new Form3.History_Data(para.find_str, find_disp_str_make(para), para.start_time, items));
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

        //一覧の行（選択行・全行）をリストにする
        private List<ListViewItem> item_list_make(System.Collections.IList list_items)
        {
            List<ListViewItem> items = new List<ListViewItem>();
            foreach (ListViewItem item in list_items)
            {
                items.Add(item);
            }
            return items;
        }

        //削除（履歴の行）：結果一覧の削除処理で削除し、削除できた履歴の行に削除チェックを付ける
        internal void history_delete_proc(List<ListViewItem> items)
        {
            List<ListViewItem> exist_items = items.FindAll(item => File.Exists(item.SubItems[(int)def.column_index.path].Text) || Directory.Exists(item.SubItems[(int)def.column_index.path].Text));
            list_delete_proc(items);
            foreach (ListViewItem item in exist_items)
            {
                if (!File.Exists(item.SubItems[(int)def.column_index.path].Text) && !Directory.Exists(item.SubItems[(int)def.column_index.path].Text))
                {
                    item.BackColor = this.delete_color;
                }
            }
        }
        #endregion
    }
}
