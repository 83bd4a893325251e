/*
 * Provides WinForms helpers that fill, copy and read combo boxes and list boxes, plus a message
 * box built on a plain Form whose button captions come from a replaceable Button_Text instance.
 * Show maps the MessageBoxButtons value to ordered caption/result pairs and creates one measured
 * Button per pair. It lays the buttons out right-aligned under a word-wrapped label and returns
 * the modal form's DialogResult. Captions are read only when Show runs, so callers set the
 * ButtonText fields before calling it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace SelbeZa
{
    /// <summary>
    /// フォーム部品（コンボボックス・リストボックス・メッセージボックス）の共通処理
    /// </summary>
    static class common_form
    {
        //------------------------------------------------------------------------------
        //コンボボックスにアイテムを追加する（選択文字列と一致したら選択）
        //------------------------------------------------------------------------------
        public static void combo_add(ComboBox cb, string item, string select_str, bool select_flg)
        {
            // Items.Add returns the new item's index, so the selection can be set without
            // searching the list again.
            int index = cb.Items.Add(item);

            // The comparison is ordinal and case-sensitive. If several added items equal
            // select_str with select_flg true, each call moves the selection, so the last match
            // wins.
            if (select_flg && item == select_str)
            {
                cb.SelectedIndex = index;
            }
        }

        //------------------------------------------------------------------------------
        //コンボボックスの内容をコピーする
        //------------------------------------------------------------------------------
        public static void combo_copy(ComboBox src, ComboBox dest, string select_text)
        {
            // BeginUpdate and EndUpdate suppress redrawing while dest is rebuilt item by item.
            dest.BeginUpdate();
            dest.Items.Clear();
            foreach (object item in src.Items)
            {
                // The item objects from src are added as they are, so dest shows whatever ToString
                // gives for them.
                dest.Items.Add(item);
            }
            dest.EndUpdate();

            //選択文字列が無ければ、コピー元の選択位置に合わせる
            int index = -1;
            if (!string.IsNullOrEmpty(select_text))
            {
                // FindStringExact returns -1 when no item text matches, which falls through to the
                // source's index.
                index = dest.FindStringExact(select_text);
            }
            if (index == -1)
            {
                // src.SelectedIndex is -1 when src has nothing selected, and assigning -1 clears
                // dest's selection; any other index is valid because both lists now hold the same
                // number of items.
                index = src.SelectedIndex;
            }
            dest.SelectedIndex = index;
        }

        //------------------------------------------------------------------------------
        //リストボックスの文字列をリストで取得する
        //------------------------------------------------------------------------------
        public static List<string> listBox_list_get(ListBox lb)
        {
            List<string> ret = new List<string>();
            foreach (object item in lb.Items)
            {
                // Each item is converted with ToString, so non-string items contribute their
                // display text.
                ret.Add(item.ToString());
            }
            return ret;
        }

        /// <summary>
        /// ボタンの文字列を変更できるメッセージボックス
        /// </summary>
        public class ButtonTextCustomizableMessageBox
        {
            /// <summary>
            /// ボタンの文字列
            /// </summary>
            public class Button_Text
            {
                public string Yes = "はい";
                public string No = "いいえ";
                public string Cancel = "キャンセル";
                public string OK = "OK";
            }

            /// <summary>
            /// Each instance gets its own defaults, so changing these fields affects only this
            /// instance's later Show calls.
            /// </summary>
            public Button_Text ButtonText = new Button_Text();

            //------------------------------------------------------------------------------
            //メッセージボックスを表示して、押されたボタンを返す
            //------------------------------------------------------------------------------
            public DialogResult Show(string text, string caption, MessageBoxButtons buttons)
            {
                //ボタンの種類と結果の組み合わせ
                List<KeyValuePair<string, DialogResult>> button_list = new List<KeyValuePair<string, DialogResult>>();
                // Each case adds pairs in display order, and the first pair becomes the Enter
                // button. Any value without its own case, including OK, AbortRetryIgnore and
                // RetryCancel, falls back to a single OK button.
                switch (buttons)
                {
                    case MessageBoxButtons.OKCancel:
                        button_list.Add(new KeyValuePair<string, DialogResult>(ButtonText.OK, DialogResult.OK));
                        button_list.Add(new KeyValuePair<string, DialogResult>(ButtonText.Cancel, DialogResult.Cancel));
                        break;
                    case MessageBoxButtons.YesNo:
                        button_list.Add(new KeyValuePair<string, DialogResult>(ButtonText.Yes, DialogResult.Yes));
                        button_list.Add(new KeyValuePair<string, DialogResult>(ButtonText.No, DialogResult.No));
                        break;
                    case MessageBoxButtons.YesNoCancel:
                        button_list.Add(new KeyValuePair<string, DialogResult>(ButtonText.Yes, DialogResult.Yes));
                        button_list.Add(new KeyValuePair<string, DialogResult>(ButtonText.No, DialogResult.No));
                        button_list.Add(new KeyValuePair<string, DialogResult>(ButtonText.Cancel, DialogResult.Cancel));
                        break;
                    default:
                        button_list.Add(new KeyValuePair<string, DialogResult>(ButtonText.OK, DialogResult.OK));
                        break;
                }

                // The using block disposes the form and the controls added to it once ShowDialog
                // has returned.
                using (Form form = new Form())
                {
                    form.Text = caption;
                    form.FormBorderStyle = FormBorderStyle.FixedDialog;
                    form.StartPosition = FormStartPosition.CenterScreen;
                    form.MaximizeBox = false;
                    form.MinimizeBox = false;
                    form.ShowInTaskbar = false;
                    form.TopMost = true;

                    const int margin = 12;
                    const int button_space = 6;

                    //本文
                    Label label = new Label();
                    label.AutoSize = false;
                    label.Text = text;
                    // The text is measured against a 600-pixel width with word breaking, so long
                    // text wraps and the label grows taller instead of wider.
                    Size text_size = TextRenderer.MeasureText(text, form.Font, new Size(600, 0), TextFormatFlags.WordBreak);
                    label.Location = new Point(margin, margin);
                    // Four extra pixels in each direction give the label slack beyond the measured
                    // text.
                    label.Size = new Size(text_size.Width + 4, text_size.Height + 4);
                    form.Controls.Add(label);

                    //ボタン（文字列に合わせた幅）
                    List<Button> button_ctrl_list = new List<Button>();
                    int button_width_all = 0;
                    int button_height = 26;
                    foreach (KeyValuePair<string, DialogResult> pair in button_list)
                    {
                        Button button = new Button();
                        button.Text = pair.Key;
                        button.DialogResult = pair.Value;
                        Size size = TextRenderer.MeasureText(pair.Key, form.Font);
                        // Width is the caption width plus 20 pixels of padding, but at least 80; a
                        // caption measuring 45 gives 80, and one measuring 90 gives 110.
                        button.Size = new Size(Math.Max(80, size.Width + 20), button_height);
                        button_ctrl_list.Add(button);
                        button_width_all += button.Width + button_space;
                    }
                    // The loop adds a gap after every button, so one gap is taken back: two
                    // 80-pixel buttons give 80+6+80+6-6 = 166.
                    button_width_all -= button_space;

                    // The client width fits whichever is wider, the label or the button row, plus
                    // a margin on each side.
                    int client_width = Math.Max(label.Width, button_width_all) + margin * 2;
                    int button_top = label.Bottom + margin;
                    // The starting x puts the row flush against the right margin; with
                    // client_width 190 and a row of 166 it starts at 190-12-166 = 12.
                    int x = client_width - margin - button_width_all;
                    foreach (Button button in button_ctrl_list)
                    {
                        button.Location = new Point(x, button_top);
                        x += button.Width + button_space;
                        form.Controls.Add(button);
                    }
                    form.ClientSize = new Size(client_width, button_top + button_height + margin);

                    //Enterは最初のボタン、Escはキャンセル（無ければ最後のボタン）
                    form.AcceptButton = button_ctrl_list[0];
                    // Find returns null when no button carries Cancel, which is the case for the
                    // YesNo set and for every single-OK set.
                    Button cancel_button = button_ctrl_list.Find(b => b.DialogResult == DialogResult.Cancel);
                    if (cancel_button != null)
                    {
                        form.CancelButton = cancel_button;
                    }
                    else if (buttons == MessageBoxButtons.OK)
                    {
                        // Only MessageBoxButtons.OK itself reaches here; other values that fell
                        // back to one OK button take the else branch and lose the control box.
                        form.CancelButton = button_ctrl_list[0];
                    }
                    else
                    {
                        //キャンセルの無い組み合わせはボタンでのみ閉じる
                        form.ControlBox = false;
                    }

                    // ShowDialog blocks until a button with a DialogResult is clicked or the form
                    // is closed.
                    DialogResult ret = form.ShowDialog();

                    //閉じるボタンで閉じた場合
                    if (ret == DialogResult.None)
                    {
                        // This mapping means callers never receive None from Show.
                        ret = DialogResult.Cancel;
                    }
                    return ret;
                }
            }
        }
    }
}
