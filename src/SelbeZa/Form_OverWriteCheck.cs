using System;
using System.IO;
using System.Windows.Forms;

namespace SelbeZa
{
    /// <summary>
    /// 解凍時の上書き確認
    /// 上書き：Retry　全て上書き：OK　スキップ：No　全てスキップ：Ignore　キャンセル：Cancel
    /// </summary>
    partial class Form_OverWriteCheck : Form
    {
        public Form_OverWriteCheck()
        {
            InitializeComponent();
        }

        //------------------------------------------------------------------------------
        //既存ファイル（ディスク上）と新しいファイル（圧縮ファイル内）の情報を表示する
        //------------------------------------------------------------------------------
        internal void disp_file_data(string dest_path, common_compress.File_Data f_data)
        {
            label2.Text = dest_path;

            //既存ファイル
            if (File.Exists(dest_path))
            {
                FileInfo info = new FileInfo(dest_path);
                label4.Text = "サイズ：" + info.Length.ToString("#,0") + " バイト";
                label5.Text = "更新日時：" + info.LastWriteTime.ToString();
            }
            else
            {
                label4.Text = "フォルダー";
                label5.Text = "更新日時：" + Directory.GetLastWriteTime(dest_path).ToString();
            }

            //新しいファイル
            if (f_data.kind == common_compress.File_Data.KIND.DIR)
            {
                label7.Text = "フォルダー";
            }
            else
            {
                label7.Text = "サイズ：" + f_data.file_size.ToString("#,0") + " バイト";
            }
            if (f_data.last_write_time > DateTime.MinValue)
            {
                label8.Text = "更新日時：" + f_data.last_write_time.ToString();
            }
            else
            {
                label8.Text = "更新日時：";
            }
        }
    }
}
