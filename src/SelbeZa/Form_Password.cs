/*
 * Prompts for an archive password with the current value already filled in. OK passes the typed
 * text to the caller's callback and closes with DialogResult.OK; Cancel closes without calling it.
 */
using System;
using System.Windows.Forms;

namespace SelbeZa
{
    /// <summary>
    /// 圧縮ファイルのパスワード入力
    /// </summary>
    public partial class Form_Password : Form
    {
        //パスワード設定用のコールバック
        public delegate void Password_Set(string password);
        private Password_Set password_set = null;

        public Form_Password(Password_Set setter, string current_password)
        {
            InitializeComponent();

            password_set = setter;
            textBox1.Text = current_password;
        }

        //OK：パスワードを設定して閉じる
        private void button1_Click(object sender, EventArgs e)
        {
            // The callback is optional: with a null setter, OK still closes with DialogResult.OK,
            // but the text is handed to no one.
            if (password_set != null)
            {
                password_set(textBox1.Text);
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        //キャンセル
        private void button2_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
