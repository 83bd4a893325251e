/*
 * Progress window for building directory information that survives being closed, so one instance
 * can be shown again for the next run.
 */
using System;
using System.Windows.Forms;

namespace SelbeZa
{
    /// <summary>
    /// 情報ファイル生成の経過表示
    /// </summary>
    public partial class Form_Progress : Form
    {
        public Form_Progress()
        {
            InitializeComponent();
        }

        //閉じても破棄せずに隠し、次回の生成時に再表示できるようにする
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only user or unspecified closes are turned into a hide; other reasons fall through
            // and really close the form.
            if (e.CloseReason == CloseReason.UserClosing || e.CloseReason == CloseReason.None)
            {
                e.Cancel = true;
                this.Hide();
            }
            base.OnFormClosing(e);
        }
    }
}
