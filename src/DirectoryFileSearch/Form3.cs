using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DirectoryFileSearch
{
    /// <summary>
    /// 検索履歴フォーム
    /// </summary>
    public partial class Form3 : Form
    {
        private Form1 form1;

        /// <summary>
        /// 検索履歴１件分（listBox1 の項目）
        /// </summary>
        internal class History_Data
        {
            public string find_str;                 //検索文字列（入力のまま）
            public string disp_str;                 //結果出力用の検索文字列
            public DateTime time;                   //検索日時
            public List<ListViewItem> items;        //検索結果

            public History_Data(string find_str, string disp_str, DateTime time, List<ListViewItem> items)
            {
                this.find_str = find_str;
                this.disp_str = disp_str;
                this.time = time;
                this.items = items;
            }

            public override string ToString()
            {
                // listBox1 shows this text, so items must not be null here.
                return time.ToString() + "　" + find_str + "（" + items.Count.ToString() + "件）";
            }
        }

        public Form3(Form1 form1)
        {
            InitializeComponent();
            this.form1 = form1;
        }

        //選択中の履歴
        private History_Data get_select_data()
        {
            // Null when nothing is selected, which every caller checks.
            return listBox1.SelectedItem as History_Data;
        }

        //対象行（選択行、選択なしの場合は履歴の全行）
        private List<ListViewItem> get_target_items()
        {
            List<ListViewItem> ret = new List<ListViewItem>();
            // Rows selected in listView1 take precedence. With none selected, every row of the
            // selected history is used. With neither, an empty list is passed on.
            if (listView1.SelectedItems.Count > 0)
            {
                foreach (ListViewItem item in listView1.SelectedItems)
                {
                    ret.Add(item);
                }
            }
            else if (get_select_data() != null)
            {
                ret.AddRange(get_select_data().items);
            }
            return ret;
        }

        //履歴選択
        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            listView1.Items.Clear();
            History_Data data = get_select_data();
            if (data != null)
            {
                // The stored ListViewItem objects are added as they are. The Clear above detaches
                // the previous entry's items, since an item can belong to only one ListView at a
                // time.
                listView1.Items.AddRange(data.items.ToArray());
            }
        }

        //コンテキストメニュー表示時
        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            bool select_flg = (get_select_data() != null);
            foreach (ToolStripItem item in contextMenuStrip1.Items)
            {
                // Every item, separators included, is enabled only while a history entry is
                // selected. The menu still opens when nothing is selected.
                item.Enabled = select_flg;
            }
        }

        //コピー
        private void allCopyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            form1.HitCopyMenuItem_proc(get_target_items());
        }

        //ファイル名コピー
        private void fileCopyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            form1.HitFileNameCopyToolStripMenuItem_proc(get_target_items());
        }

        //フォルダ名コピー
        private void dirCopyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            form1.HitDirNameCopyToolStripMenuItem_proc(get_target_items());
        }

        //実行
        private void execToolStripMenuItem_Click(object sender, EventArgs e)
        {
            form1.listView1_DoubleClick_proc(get_target_items());
        }

        //フォルダ表示
        private void dirDispToolStripMenuItem_Click(object sender, EventArgs e)
        {
            form1.HitDirDispToolStripMenuItem1_proc(get_target_items());
        }

        //削除
        private void delToolStripMenuItem_Click(object sender, EventArgs e)
        {
            form1.history_delete_proc(get_target_items());
        }

        //再検索
        private void searchToolStripMenuItem_Click(object sender, EventArgs e)
        {
            History_Data data = get_select_data();
            if (data == null)
            {
                return;
            }
            // Re-search sets form1's input text and runs its search button handler, passing this
            // menu click's sender and args.
            form1.textBox1.Text = data.find_str;
            form1.Activate();
            form1.button1_Click(sender, e);
        }

        //結果出力（履歴の全行）
        private void printToolStripMenuItem_Click(object sender, EventArgs e)
        {
            History_Data data = get_select_data();
            if (data == null)
            {
                return;
            }
            // Output always covers all rows of the history and uses disp_str, ignoring any row
            // selection in listView1.
            form1.OutPutToolStripMenuItem_proc(data.items, data.disp_str);
        }

        //閉じる場合は非表示
        private void Form3_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // Cancelling a user close and hiding keeps this instance and its history entries
                // for the next time it is shown. Other close reasons go ahead so the form does not
                // block shutdown.
                e.Cancel = true;
                this.Hide();
            }
        }
    }
}
