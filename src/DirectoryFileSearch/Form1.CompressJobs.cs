/*
 * Keeps the main window's text box context menu, its file-kind menu items and three option check
 * boxes in step with the settings form (Form2Obj). It also fills the two path text boxes from
 * drag-and-drop, and turns selected result rows into compress and extract jobs. The result-row
 * handlers take paths from the selected list view rows, either from the path column or from the
 * note column parsed by Biko_Data, and pass them to comp_proc or uncomp_proc. Those methods check
 * the targets and settle the archive name or destination folder, optionally through a dialog. They
 * then wrap the work in a Comp_Param, add it to comp_que_data under a sort key and call
 * comp_que_exec. The add, delete and rename variants skip checking and only build and queue a job,
 * while comp_reserve_proc refuses a new reservation while backgroundWorker3 is busy or a
 * reservation flag is already set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.IO.Compression;

using com = SelbeZa.common_compress;
using SelbeZa;

namespace DirectoryFileSearch
{
    /// <summary>
    /// メインフォーム表示用クラス
    /// </summary>
    public partial class Form1 : Form
    {
        #region テキストボックス 右クリックメニュー動作
        /// <summary>
        /// テキストボックス 右クリックメニュー 操作対象表示切替
        /// </summary>
        private void contextMenuStrip3_Opening(object sender, CancelEventArgs e)
        {
            // The one menu serves more than one control, so SourceControl decides the layout. Only
            // when it was opened on textBox1 are the editing items shown and their enabled state
            // worked out; any other source hides them all.
            if (((ContextMenuStrip)sender).SourceControl == this.textBox1)
            {
                //'元に戻す(&U)', -
                contextMenuStrip3.Items[(int)def.text_context_index.undo].Visible = true;
                // The separator after undo is shown and hidden together with undo, so a lone
                // separator never shows at the top of the menu.
                contextMenuStrip3.Items[(int)def.text_context_index.line_1].Visible = true;

                //'切り取り(&T)', 'コピー(&C)', '貼り付け(&P)', '削除(&D)', '全て選択(&A)', -
                contextMenuStrip3.Items[(int)def.text_context_index.cut].Visible = true;
                contextMenuStrip3.Items[(int)def.text_context_index.copy].Visible = true;
                contextMenuStrip3.Items[(int)def.text_context_index.paste].Visible = true;
                contextMenuStrip3.Items[(int)def.text_context_index.del].Visible = true;
                contextMenuStrip3.Items[(int)def.text_context_index.line_2].Visible = true;
                contextMenuStrip3.Items[(int)def.text_context_index.all_select].Visible = true;

                //'検索文字列履歴(&H)...', '検索文字列履歴削除'
                contextMenuStrip3.Items[(int)def.text_context_index.line_3].Visible = true;

                // Undo is re-read from textBox1.CanUndo on every opening, because the text box's
                // undo buffer changes between openings.
                if (textBox1.CanUndo)
                {
                    contextMenuStrip3.Items[(int)def.text_context_index.undo].Enabled = true;
                }
                else
                {
                    contextMenuStrip3.Items[(int)def.text_context_index.undo].Enabled = false;
                }

                // Cut, copy and delete need a selection. A SelectionLength of 0 means only a
                // caret, so all three are disabled; selecting even one character enables them
                // together.
                if (textBox1.SelectionLength > 0)
                {
                    contextMenuStrip3.Items[(int)def.text_context_index.cut].Enabled = true;
                    contextMenuStrip3.Items[(int)def.text_context_index.copy].Enabled = true;
                    contextMenuStrip3.Items[(int)def.text_context_index.del].Enabled = true;
                }
                else
                {
                    contextMenuStrip3.Items[(int)def.text_context_index.cut].Enabled = false;
                    contextMenuStrip3.Items[(int)def.text_context_index.copy].Enabled = false;
                    contextMenuStrip3.Items[(int)def.text_context_index.del].Enabled = false;
                }

                // クリップボードにテキストが有るか調べる 
                IDataObject iData = Clipboard.GetDataObject();
                // GetDataObject can return null, so the null test comes before GetDataPresent.
                // Paste is enabled only when text is on the clipboard; a clipboard holding only an
                // image or a file list leaves paste disabled.
                if (iData != null && iData.GetDataPresent(DataFormats.Text))
                {
                    contextMenuStrip3.Items[(int)def.text_context_index.paste].Enabled = true;
                }
                else
                {
                    contextMenuStrip3.Items[(int)def.text_context_index.paste].Enabled = false;
                }
            }
            else //listView1
            {
                //'元に戻す(&U)', -
                contextMenuStrip3.Items[(int)def.text_context_index.undo].Visible = false;
                contextMenuStrip3.Items[(int)def.text_context_index.line_1].Visible = false;

                //'切り取り(&T)', 'コピー(&C)', '貼り付け(&P)', '削除(&D)', '全て選択(&A)', -
                contextMenuStrip3.Items[(int)def.text_context_index.cut].Visible = false;
                contextMenuStrip3.Items[(int)def.text_context_index.copy].Visible = false;
                contextMenuStrip3.Items[(int)def.text_context_index.paste].Visible = false;
                contextMenuStrip3.Items[(int)def.text_context_index.del].Visible = false;
                contextMenuStrip3.Items[(int)def.text_context_index.line_2].Visible = false;
                contextMenuStrip3.Items[(int)def.text_context_index.all_select].Visible = false;

                //'検索文字列履歴(&H)...', '検索文字列履歴削除'
                contextMenuStrip3.Items[(int)def.text_context_index.line_3].Visible = false;
            }

            // This part runs whichever control opened the menu, so the enabled state of select-all
            // and text_change always follows textBox1's content. An empty textBox1 disables both,
            // even though select-all is hidden for the list view.
            if (textBox1.Text == string.Empty)
            {
                contextMenuStrip3.Items[(int)def.text_context_index.all_select].Enabled = false;
                contextMenuStrip3.Items[(int)def.text_context_index.text_change].Enabled = false;
            }
            else
            {
                contextMenuStrip3.Items[(int)def.text_context_index.all_select].Enabled = true;
                contextMenuStrip3.Items[(int)def.text_context_index.text_change].Enabled = true;
            }

            //'ダイアログで選択...
            if (string.Empty != sreach_org_str)
            {
                // text_undo is enabled only while sreach_org_str differs from the empty string, so
                // it is offered only after that field has been given a value.
                contextMenuStrip3.Items[(int)def.text_context_index.text_undo].Enabled = true;
            }
            else
            {
                contextMenuStrip3.Items[(int)def.text_context_index.text_undo].Enabled = false;
            }

            //'検索文字列履歴(&H)...'
            if (this.searchStrHistoryMenuItem2.DropDown.Items.Count > 0)
            {
                // The history item is enabled only when the searchStrHistoryMenuItem2 drop-down
                // already holds at least one entry, so an empty history cannot be opened from
                // here.
                contextMenuStrip3.Items[(int)def.text_context_index.text_history].Enabled = true;
            }
            else
            {
                contextMenuStrip3.Items[(int)def.text_context_index.text_history].Enabled = false;
            }

            // The check marks of the three file-kind items are rebuilt from
            // get_specific_kind(compress_mode) on every opening. At most one ends up checked, and
            // the non case clears all three. This also resets the marks that
            // specific_search_select_Click set, which only touches the clicked item.
            switch (get_specific_kind(compress_mode))
            {
                case Search_Data.SpecificSearchKind.non:
                    nomalFileToolStripMenuItem.Checked  = false;
                    sourceFileToolStripMenuItem.Checked = false;
                    bothFileToolStripMenuItem.Checked   = false;
                    break;
                case Search_Data.SpecificSearchKind.Normal:
                    nomalFileToolStripMenuItem.Checked  = true;
                    sourceFileToolStripMenuItem.Checked = false;
                    bothFileToolStripMenuItem.Checked   = false;
                    break;
                case Search_Data.SpecificSearchKind.Source:
                    nomalFileToolStripMenuItem.Checked  = false;
                    sourceFileToolStripMenuItem.Checked = true;
                    bothFileToolStripMenuItem.Checked   = false;
                    break;
                case Search_Data.SpecificSearchKind.Both:
                    nomalFileToolStripMenuItem.Checked  = false;
                    sourceFileToolStripMenuItem.Checked = false;
                    bothFileToolStripMenuItem.Checked   = true;
                    break;
            }
        }

        /// <summary>
        /// ソースファイル 左クリック時の設定画面起動処理
        /// </summary>
        private void speciticFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The tab chosen uses the same test as specific_search_select_Click. With
            // compress_mode on and radioButton40 checked, the compress-mode tab opens with focus
            // on checkBox36; otherwise the conditions tab opens with focus on checkBox1, matching
            // the check box that the other handler writes.
            if ((compress_mode) && (Form2Obj.radioButton40.Checked))
            {
                this.setting_window_disp((int)def.setting_tab_num.comp_mode);
                Form2Obj.checkBox36.Focus();
            }
            else
            {
                this.setting_window_disp((int)def.setting_tab_num.jouken);
                Form2Obj.checkBox1.Focus();
            }
        }

        /// <summary>
        /// ソースファイル 左クリックのチェックボックス選択処理
        /// </summary>
        private void specific_search_select_Click(object sender, EventArgs e)
        {
            // kind is assigned in each of the three sender branches, and any other sender returns
            // first, so kind is always set before the switch below reads it.
            Search_Data.SpecificSearchKind kind;

            // Each item toggles. Clicking a checked item turns it off and yields non; clicking an
            // unchecked one checks it and yields its own kind. The other two items are not
            // unchecked here, so two marks can show until the menu is opened again and the Opening
            // handler recomputes them.
            if (sender == nomalFileToolStripMenuItem)
            {
                if (nomalFileToolStripMenuItem.Checked)
                {
                    kind = Search_Data.SpecificSearchKind.non;
                    nomalFileToolStripMenuItem.Checked = false;
                }
                else
                {
                    kind = Search_Data.SpecificSearchKind.Normal;
                    nomalFileToolStripMenuItem.Checked = true;
                }
            }
            else if (sender == sourceFileToolStripMenuItem)
            {
                if (sourceFileToolStripMenuItem.Checked)
                {
                    kind = Search_Data.SpecificSearchKind.non;
                    sourceFileToolStripMenuItem.Checked = false;
                }
                else
                {
                    kind = Search_Data.SpecificSearchKind.Source;
                    sourceFileToolStripMenuItem.Checked = true;
                }
            }
            else if (sender == bothFileToolStripMenuItem)
            {
                if (bothFileToolStripMenuItem.Checked)
                {
                    kind = Search_Data.SpecificSearchKind.non;
                    bothFileToolStripMenuItem.Checked = false;
                }
                else
                {
                    kind = Search_Data.SpecificSearchKind.Both;
                    bothFileToolStripMenuItem.Checked = true;
                }
            }
            else
            {
                // A sender that is none of the three items leaves both the menu and the settings
                // form untouched.
                return;
            }

            // The same kind goes to one of two control sets. With compress_mode on and
            // radioButton40 checked it goes to checkBox36 and radioButton48, 49 or 53 for Normal,
            // Source or Both; otherwise it goes to checkBox1 and radioButton50, 51 or 52. For non
            // only the check box is cleared, and the radio selection stays as it was.
            if ((compress_mode) && (Form2Obj.radioButton40.Checked))
            {
                switch (kind)
                {
                    case Search_Data.SpecificSearchKind.non:
                        Form2Obj.checkBox36.Checked = false;
                        break;
                    case Search_Data.SpecificSearchKind.Normal:
                        Form2Obj.checkBox36.Checked = true;
                        Form2Obj.radioButton48.Checked = true;
                        break;
                    case Search_Data.SpecificSearchKind.Source:
                        Form2Obj.checkBox36.Checked = true;
                        Form2Obj.radioButton49.Checked = true;
                        break;
                    case Search_Data.SpecificSearchKind.Both:
                        Form2Obj.checkBox36.Checked = true;
                        Form2Obj.radioButton53.Checked = true;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                switch (kind)
                {
                    case Search_Data.SpecificSearchKind.non:
                        Form2Obj.checkBox1.Checked = false;
                        break;
                    case Search_Data.SpecificSearchKind.Normal:
                        Form2Obj.checkBox1.Checked = true;
                        Form2Obj.radioButton50.Checked = true;
                        break;
                    case Search_Data.SpecificSearchKind.Source:
                        Form2Obj.checkBox1.Checked = true;
                        Form2Obj.radioButton51.Checked = true;
                        break;
                    case Search_Data.SpecificSearchKind.Both:
                        Form2Obj.checkBox1.Checked = true;
                        Form2Obj.radioButton52.Checked = true;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 半角文字チェックボックス
        /// </summary>
        private void checkBox7_CheckedChanged(object sender, System.EventArgs e)
        {
            // Copies this check box to Form2Obj.checkBox7. Only Checked maps to Checked; Unchecked
            // and Indeterminate both become Unchecked on the settings form.
            if (checkBox7.CheckState == CheckState.Checked)
            {
                Form2Obj.checkBox7.CheckState = System.Windows.Forms.CheckState.Checked;
            }
            else
            {
                Form2Obj.checkBox7.CheckState = System.Windows.Forms.CheckState.Unchecked;
            }
        }

        /// <summary>
        /// 正規表現チェックボックス
        /// </summary>
        private void checkBox4_CheckedChanged(object sender, System.EventArgs e)
        {
            // The control numbers differ between the forms: main checkBox4 drives
            // Form2Obj.checkBox8, with Indeterminate again written as Unchecked.
            if (checkBox4.CheckState == CheckState.Checked)
            {
                Form2Obj.checkBox8.CheckState = System.Windows.Forms.CheckState.Checked;
            }
            else
            {
                Form2Obj.checkBox8.CheckState = System.Windows.Forms.CheckState.Unchecked;
            }
        }

        /// <summary>
        /// シンボリックリンク考慮チェックボックス
        /// </summary>
        private void checkBox2_CheckedChanged(object sender, System.EventArgs e)
        {
            // Main checkBox2 drives Form2Obj.checkBox9 the same way, so the main window and
            // settings form show the same state after each change here.
            if (checkBox2.CheckState == CheckState.Checked)
            {
                Form2Obj.checkBox9.CheckState = System.Windows.Forms.CheckState.Checked;
            }
            else
            {
                Form2Obj.checkBox9.CheckState = System.Windows.Forms.CheckState.Unchecked;
            }
        }
        #endregion

        #region テキストボックス ドラッグイベント
        /// <summary>
        /// ドラッグ・アンド・ドロップ操作
        /// ドロップ時の処理
        /// </summary>
        private void textBox2_DragDrop(object sender, DragEventArgs e)
        {
            // Text is tested before FileDrop. A drag that carries both formats therefore sets the
            // box to the text, and the file list is ignored.
            if (e.Data.GetDataPresent(DataFormats.Text))
            {
                // テキストがドロップされた場合は, テキストボックスにテキストを表示
                this.textBox2.Text = (String)e.Data.GetData(DataFormats.Text);
            }
            else if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // ファイルがドロップされた場合は, テキストボックスにファイル名を表示
                string[] filenames = (string[])e.Data.GetData(DataFormats.FileDrop);
                // Both branches break on the first pass, so only the first dropped path is used.
                // An existing file is reduced to its folder, for example C:\work\a.txt gives
                // C:\work. Any other path, such as a folder or a missing file, is used as it is.
                // An empty array leaves the text unchanged.
                for (int i = 0; i < filenames.Length; i++)
                {
                    string data_path = filenames[i];
                    if (File.Exists(data_path))
                    {
                        this.textBox2.Text = System.IO.Path.GetDirectoryName(data_path);
                        break;
                    }
                    else
                    {
                        this.textBox2.Text = data_path;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// ドラッグ・アンド・ドロップ操作
        /// ドラッグ・エンドロップ時の移動エフェクト
        /// </summary>
        private void textBox2_DragEnter(object sender, DragEventArgs e)
        {
            // マウスカーソル形状の変更
            e.Effect = DragDropEffects.All;
        }

        /// <summary>
        /// ドラッグ・アンド・ドロップ操作
        /// ドロップの処理が完了したときの移動エフェクト
        /// </summary>
        private void textBox2_DragOver(object sender, DragEventArgs e)
        {
            // マウスカーソル形状の変更
            e.Effect = DragDropEffects.All;
        }

        /// <summary>
        /// ドラッグ・アンド・ドロップ操作
        /// ドロップ時の処理
        /// </summary>
        private void textBox1_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.Text))
            {
                // テキストがドロップされた場合は, テキストボックスにテキストを表示
                this.textBox1.Text = (String)e.Data.GetData(DataFormats.Text);
            }
            else if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // ファイルがドロップされた場合は, テキストボックスにファイル名を表示
                string[] filenames = (string[])e.Data.GetData(DataFormats.FileDrop);
                // Unlike textBox2, the first dropped path is used as it is, whether it is a file
                // or a folder. The loop breaks after one item, and an empty array changes nothing.
                for (int i = 0; i < filenames.Length; i++)
                {
                    string data_path = filenames[i];
                    this.textBox1.Text = data_path;
                    break;
                }
            }
        }

        /// <summary>
        /// ドラッグ・アンド・ドロップ操作
        /// ドラッグ・エンドロップ時の移動エフェクト
        /// </summary>
        private void textBox1_DragEnter(object sender, DragEventArgs e)
        {
            // マウスカーソル形状の変更
            e.Effect = DragDropEffects.All;
        }

        /// <summary>
        /// ドラッグ・アンド・ドロップ操作
        /// ドロップの処理が完了したときの移動エフェクト
        /// </summary>
        private void textBox1_DragOver(object sender, DragEventArgs e)
        {
            // マウスカーソル形状の変更
            e.Effect = DragDropEffects.All;
        }
        #endregion

        /// <summary>
        /// メインウインドウ 圧縮ボタン 動作
        /// </summary>
        private void button8_Click(object sender, EventArgs e)
        {
            // When Form2Obj.init_flg is set, the settings window is first shown on the conditions
            // tab. The settings form's button23 handler is then called with the same sender and
            // arguments, so the main button runs the same path as the settings button.
            if (Form2Obj.init_flg)
            {
                setting_window_disp((int)def.setting_tab_num.jouken);
            }
            Form2Obj.button23_Click(sender, e);
        }

        /// <summary>
        /// メインウインドウ 解凍ボタン 動作
        /// </summary>
        private void button14_Click(object sender, EventArgs e)
        {
            // Same pattern as the compress button, but the settings form's button11 handler is run
            // after the optional display of the conditions tab.
            if (Form2Obj.init_flg)
            {
                setting_window_disp((int)def.setting_tab_num.jouken);
            }
            Form2Obj.button11_Click(sender, e);
        }

        /// <summary>
        /// メインウインドウ 圧縮・解凍動作モード切替処理
        /// </summary>
        private void comp_setting_change(bool flg)
        {
            // The settings form is updated first. comboBox1 is then filled from Form2Obj.comboBox7
            // and its SelectedText, and tree_update runs last, so the copy and the tree see the
            // mode just set.
            Form2Obj.change_flg_proc(flg, false);
            common_form.combo_copy(Form2Obj.comboBox7, comboBox1, Form2Obj.comboBox7.SelectedText);

            tree_update();
        }

        #region メインウインドウ 結果圧縮処理
        /// <summary>
        /// メインウインドウから圧縮する
        /// </summary>
        /// <param name="dialog_flg">ダイアログ表示フラグ</param>
        private void hit_comp(bool dialog_flg)
        {
            // With no row selected an error box is shown and nothing is queued. Otherwise every
            // selected row is read, including rows whose path turns out empty.
            if (listView1.SelectedItems.Count > 0)
            {
                // err_msg gathers messages from comp_proc, which appends to it by ref and may
                // replace it. It is shown only when comp_proc returns false.
                string err_msg = string.Empty;
                string arc_path = string.Empty;
                string rel_base = string.Empty;

                List<string> item_list = new List<string>();
                try
                {
                    foreach (ListViewItem lvi in listView1.SelectedItems)
                    {
                        // The kind column text is turned back into a disp_kind. A value not listed
                        // below shows a logic-error box for that row, and the loop goes on to the
                        // next row.
                        def.disp_kind disp_kind = get_disp_kind(lvi.SubItems[(int)def.column_index.kind].Text);
                        string path = lvi.SubItems[(int)def.column_index.path].Text;
                        Biko_Data biko = new Biko_Data(lvi.SubItems[(int)def.column_index.bikou].Text);
                        // Every listed kind, inside an archive or not, takes the raw path column.
                        // Information rows and rows with an empty path add nothing, and duplicates
                        // are not removed here.
                        switch (disp_kind)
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
                            case def.disp_kind.dirsrc_arc_file:
                            case def.disp_kind.easysrc_arc_file:
                            case def.disp_kind.specsrc_nomal_arc:
                            case def.disp_kind.specsrc_easy_arc:
                            case def.disp_kind.filesrc_easy:
                            case def.disp_kind.filesrc_easy_arc:
                            case def.disp_kind.dirsrc_arc_dir:
                            case def.disp_kind.easysrc_arc_dir:
                            case def.disp_kind.under_arc_nomal:
                            case def.disp_kind.under_arc_easy:
                                if (!string.IsNullOrEmpty(path))
                                {
                                    item_list.Add(path);
                                }
                                break;
                            case def.disp_kind.infomation:
                                break;
                            default:
                                MessageBox.Show("ロジックエラー：表示種別");
                                break;
                        }
                    }

                    // Nothing is queued when every selected row was skipped. comp_proc gets a null
                    // archive path, so it builds a new archive name or asks for one, and an empty
                    // base, so each path is used as it stands.
                    if (item_list.Count > 0)
                    {
                        // A false result covers user cancel, rejected targets and exceptions
                        // alike, and err_msg holds the reason shown after the heading.
                        if (!comp_proc(null, item_list, string.Empty, dialog_flg, ref err_msg))
                        {
                            MessageBox.Show("圧縮失敗\n" + err_msg, "圧縮結果", MessageBoxButtons.OK);
                        }
                    }
                }
                finally
                {
                    // The list is cleared in finally, so it is emptied even when comp_proc or a
                    // row lookup throws.
                    item_list.Clear();
                    item_list = null;
                }
            }
            else
            {
                MessageBox.Show("結果から圧縮するファイルを選択してください。", "圧縮エラー", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// メインウインドウから備考欄を圧縮する
        /// </summary>
        /// <param name="dialog_flg">ダイアログ表示フラグ</param>
        private void biko_comp(bool dialog_flg)
        {
            if (listView1.SelectedItems.Count > 0)
            {
                string err_msg = string.Empty;
                string arc_path = string.Empty;
                string rel_base = string.Empty;

                List<string> item_list = new List<string>();
                try
                {
                    foreach (ListViewItem lvi in listView1.SelectedItems)
                    {
                        def.disp_kind disp_kind = get_disp_kind(lvi.SubItems[(int)def.column_index.kind].Text);
                        string path = lvi.SubItems[(int)def.column_index.path].Text;
                        Biko_Data biko = new Biko_Data(lvi.SubItems[(int)def.column_index.bikou].Text);

                        switch (disp_kind)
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
                            case def.disp_kind.dirsrc_arc_file:
                            case def.disp_kind.easysrc_arc_file:
                            case def.disp_kind.specsrc_nomal_arc:
                            case def.disp_kind.specsrc_easy_arc:
                            case def.disp_kind.filesrc_easy:
                            case def.disp_kind.filesrc_easy_arc:
                            case def.disp_kind.dirsrc_arc_dir:
                            case def.disp_kind.easysrc_arc_dir:
                            case def.disp_kind.under_arc_nomal:
                            case def.disp_kind.under_arc_easy:
                                // This is the only difference from hit_comp: the path comes from
                                // Biko_Data, built from the note column, instead of the path
                                // column. Rows whose note yields no path are skipped.
                                if (!string.IsNullOrEmpty(biko.path))
                                {
                                    item_list.Add(biko.path);
                                }
                                break;
                            case def.disp_kind.infomation:
                                break;
                            default:
                                MessageBox.Show("ロジックエラー：表示種別");
                                break;
                        }
                    }

                    if (item_list.Count > 0)
                    {
                        if (!comp_proc(null, item_list, string.Empty, dialog_flg, ref err_msg))
                        {
                            MessageBox.Show("圧縮失敗\n" + err_msg, "圧縮結果", MessageBoxButtons.OK);
                        }
                    }
                }
                finally
                {
                    item_list.Clear();
                    item_list = null;
                }
            }
            else
            {
                MessageBox.Show("結果から圧縮するファイルを選択してください。", "圧縮エラー", MessageBoxButtons.OK);
            }
        }
        #endregion

        #region メインウインドウ 結果解凍処理
        /// <summary>
        /// メインウインドウから解凍する
        /// </summary>
        /// <param name="dialog_flg">ダイアログ表示フラグ</param>
        private void hit_uncomp(bool dialog_flg)
        {
            string err_msg = string.Empty;
            if (listView1.SelectedItems.Count > 0)
            {
                string arc_path = string.Empty;
                string rel_base = string.Empty;

                List<string> item_list = new List<string>();
                try
                {
                    foreach (ListViewItem lvi in listView1.SelectedItems)
                    {
                        def.disp_kind disp_kind = get_disp_kind(lvi.SubItems[(int)def.column_index.kind].Text);
                        string path = lvi.SubItems[(int)def.column_index.path].Text;
                        Biko_Data biko = new Biko_Data(lvi.SubItems[(int)def.column_index.bikou].Text);
                        switch (disp_kind)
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
                            case def.disp_kind.filesrc_easy:
                                // These plain-file kinds take the path column, passed through
                                // common_path.path_clean before being queued. filesrc_easy belongs
                                // here, while filesrc_easy_arc goes to the archive group below.
                                if (!string.IsNullOrEmpty(path))
                                {
                                    item_list.Add(common_path.path_clean(path));
                                }
                                break;
                            case def.disp_kind.dirsrc_arc_file:
                            case def.disp_kind.easysrc_arc_file:
                            case def.disp_kind.specsrc_nomal_arc:
                            case def.disp_kind.specsrc_easy_arc:
                            case def.disp_kind.filesrc_easy_arc:
                            case def.disp_kind.dirsrc_arc_dir:
                            case def.disp_kind.easysrc_arc_dir:
                            case def.disp_kind.under_arc_nomal:
                            case def.disp_kind.under_arc_easy:
                                // A member inside an archive takes the archive path parsed from
                                // the note column, like biko_uncomp.
                                if (!string.IsNullOrEmpty(biko.path))
                                {
                                    item_list.Add(biko.path);
                                }
                                break;
                            case def.disp_kind.infomation:
                                break;
                            default:
                                MessageBox.Show("ロジックエラー：表示種別");
                                break;
                        }
                    }

                    if (item_list.Count > 0)
                    {
                        // The list overload gets an empty base and a null destination. The folder
                        // is then taken from the dialog when dialog_flg is set, or else from each
                        // archive's own parent folder.
                        if (!uncomp_proc(item_list, string.Empty, null, dialog_flg, ref err_msg))
                        {
                            MessageBox.Show("解凍失敗\n" + err_msg, "解凍結果", MessageBoxButtons.OK);
                        }
                    }
                }
                finally
                {
                    item_list.Clear();
                    item_list = null;
                }
            }
            else
            {
                MessageBox.Show("結果から解凍するファイルを選択してください。", "解凍エラー", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// メインウインドウから備考欄を解凍する
        /// </summary>
        /// <param name="dialog_flg">ダイアログ表示フラグ</param>
        private void biko_uncomp(bool dialog_flg)
        {
            string err_msg = string.Empty;
            bool del_flg = false;
            if (listView1.SelectedItems.Count > 0)
            {
                string arc_path = string.Empty;
                string rel_base = string.Empty;

                List<string> item_list = new List<string>();
                try
                {
                    foreach (ListViewItem lvi in listView1.SelectedItems)
                    {
                        def.disp_kind disp_kind = get_disp_kind(lvi.SubItems[(int)def.column_index.kind].Text);
                        string path = lvi.SubItems[(int)def.column_index.path].Text;
                        Biko_Data biko = new Biko_Data(lvi.SubItems[(int)def.column_index.bikou].Text);
                        switch (disp_kind)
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
                            case def.disp_kind.dirsrc_arc_file:
                            case def.disp_kind.easysrc_arc_file:
                            case def.disp_kind.specsrc_nomal_arc:
                            case def.disp_kind.specsrc_easy_arc:
                            case def.disp_kind.filesrc_easy:
                            case def.disp_kind.filesrc_easy_arc:
                            case def.disp_kind.dirsrc_arc_dir:
                            case def.disp_kind.easysrc_arc_dir:
                            case def.disp_kind.under_arc_nomal:
                            case def.disp_kind.under_arc_easy:
                                // Every listed kind takes the path from the note column, as
                                // biko_comp does, so this handler extracts the archives named in
                                // the notes.
                                if (!string.IsNullOrEmpty(biko.path))
                                {
                                    item_list.Add(biko.path);
                                }
                                break;
                            case def.disp_kind.infomation:
                                break;
                            default:
                                MessageBox.Show("ロジックエラー：表示種別");
                                break;
                        }
                    }

                    if (item_list.Count > 0)
                    {
                        // del_flg takes the negation of the result, so it becomes true only when
                        // extraction reports failure. The finally block below clears the list only
                        // when del_flg stays false.
                        if (del_flg = !uncomp_proc(item_list, string.Empty, null, dialog_flg, ref err_msg))
                        {
                            MessageBox.Show("解凍失敗\n" + err_msg, "解凍結果", MessageBoxButtons.OK);
                        }
                    }
                }
                finally
                {
                    if (!del_flg)
                    {
                        item_list.Clear();
                        item_list = null;
                    }
                }
            }
            else
            {
                MessageBox.Show("結果から解凍するファイルを選択してください。", "解凍エラー", MessageBoxButtons.OK);
            }
        }
        #endregion

        #region 圧縮処理
        /// <summary>
        /// 圧縮処理 予約判定
        /// </summary>
        /// <param name="que_flg">メイン処理と別処理フラグ true(右クリック等) false(メイン処理)</param>
        /// <returns>実行判定</returns>
        private bool comp_reserve_proc(bool que_flg = false)
        {
            // A reservation is refused while backgroundWorker3 runs or while either flag is
            // already set, so at most one reservation is held at a time.
            if (backgroundWorker3.IsBusy)
            {
                return false;
            }
            else if (comp_reserve_que || comp_reserve_main)
            {
                return false;
            }
            else
            {
                // que_flg picks which of the two flags is set, and true is returned to the caller
                // holding the reservation. Neither flag is cleared in this method.
                if (que_flg)
                {
                    comp_reserve_que = true;
                }
                else
                {
                    comp_reserve_main = true;
                }
                return true;
            }
        }

        /// <summary>
        /// 圧縮処理
        /// </summary>
        /// <param name="arc_path">圧縮後のパス(新規作成時はnull）</param>
        /// <param name="path_list">圧縮対象パス</param>
        /// <param name="path_base">圧縮対象のルート</param>
        /// <param name="dialog_flg">ダイアログ表示フラグ</param>
        /// <param name="err_msg">エラーメッセージ</param>
        /// <param name="confi_flg">確認ダイアログ表示</param>
        /// <param name="setting">圧縮設定</param>
        /// <param name="priority_flg">優先度高フラグ(挿入)</param>
        /// <returns>正常結果</returns>
        internal bool comp_proc(string arc_path, List<string> path_list, string path_base, bool dialog_flg, ref string err_msg,
                               bool confi_flg = false, com.Exec_Setting setting = null, bool priority_flg = false )
        {
            // ret becomes false only in the catch block. Every other failure below returns false
            // directly, before the job is queued and before comp_que_exec runs.
            bool ret = true;
            List<string> exec_path_list = new List<string>();
            try
            {
                string err_inc_arc_path = string.Empty;
                string err_not_del_path = string.Empty;
                // Each path is combined with path_base and sorted into one of three groups:
                // archive contents, missing, or accepted into exec_path_list.
                foreach (string path in path_list)
                {
                    string target_path = common_path.common_dir_add(path_base, path);
                    ////圧縮対象のファイルが圧縮ファイルだったらだめ
                    //上記チェック入れるのは良いですが、下層にある場合は2017.12.22は気にしない方針になったかもしれないです。上位だけにしましょう。
                    if (common_compress.arc_contents_check(target_path))
                    {
                        // A target that arc_contents_check flags is gathered for the message and
                        // never queued.
                        err_inc_arc_path += target_path + "\n";
                    }
                    else if (!common_drive.Exists(target_path, false) && !common_drive.Exists(target_path, true))
                    {
                        //圧縮対象が存在しなくてもエラーにする
                        err_not_del_path += target_path + "\n";
                    }
                    else
                    {
                        // The original path, not target_path, is stored, with Directory.Exists as
                        // its folder flag, so path_base is applied again at the duplicate check
                        // and inside the job.
                        common_path.add_path_list(path, Directory.Exists(target_path), exec_path_list, false, false);
                    }
                }

                // Rejections are reported in two headed groups. If some targets were accepted the
                // user may go on or cancel; if none were accepted the call fails at once.
                if (!string.IsNullOrEmpty(err_inc_arc_path) || !string.IsNullOrEmpty(err_not_del_path))
                {
                    if (!string.IsNullOrEmpty(err_inc_arc_path))
                    {
                        err_msg += "【圧縮ファイル内のファイル】\n" + err_inc_arc_path;
                    }
                    if (!string.IsNullOrEmpty(err_not_del_path))
                    {
                        err_msg += "【存在しないファイル】\n" + err_not_del_path;
                    }

                    if (exec_path_list.Count > 0)
                    {
                        string confi_str = "圧縮できないファイルがあります。継続しますか？\n\n" + err_msg;
                        if (DialogResult.Cancel == MessageBox.Show(confi_str, "圧縮継続確認", MessageBoxButtons.OKCancel))
                        {
                            err_msg = "キャンセルしました。";
                            // Cancel replaces the whole message with a cancel notice, so the
                            // rejection list is not shown in hit_comp's failure box.
                            return false;//とりあえずここだけfalseで抜けます
                        }
                    }
                    else
                    {
                        // Here the rejection list is kept, after a line saying nothing can be
                        // compressed.
                        err_msg = "圧縮可能なファイルがありません。\n\n" + err_msg;
                        return false;
                    }
                }

                string ext = string.Empty;

                //新規作成処理
                if (string.IsNullOrEmpty(arc_path))
                {
                    // A new archive takes its extension from Form2Obj.comboBox7. With no selection
                    // the call fails before any name is built.
                    if (Form2Obj.comboBox7.SelectedItem == null)
                    {
                        err_msg += "圧縮時の拡張子が選択されておりません。\n";
                        return false;
                    }
                    ext = Form2Obj.comboBox7.SelectedItem.ToString();

                    // arc_path_create fills arc_path by ref from the targets, base and extension.
                    // When it returns false the save dialog is forced even if the caller passed
                    // dialog_flg false, so the user can pick a name.
                    if (!com.arc_path_create(exec_path_list, path_base, ext, ref arc_path))
                    {
                        dialog_flg = true;
                    }
                }
                else//ドラッグ・ドロップ処理時＋右クリック(新規作成でない場合)処理時
                {
                    // A given archive path keeps its own extension, for example C:\out\pack.zip
                    // gives .zip, which is later used as the dialog default and for appending.
                    ext = Path.GetExtension(arc_path);
                }

                if (dialog_flg)//ダイアログ表示
                {
                    string temp_filter = com.get_ext_filter(true);
                    // The save dialog starts from arc_path under root_path with the compress
                    // filter. A null result means the user cancelled, and the call returns false.
                    if ((arc_path = common_dialog.file_save_dialog(common_dialog.DIALOG_KIND.COMPRESS, arc_path, root_path, temp_filter, ext)) == null)
                    {
                        err_msg += "圧縮ファイルの指定をキャンセルしました。\n";
                        return false;
                    }
                }

                //圧縮ファイル名でなかったら
                if (!com.check_comp_extension(arc_path, true, false))
                {
                    string arc_ext = Path.GetExtension(arc_path);
                    if (string.IsNullOrEmpty(arc_ext))
                    {
                        arc_path += ext;
                    }
                    else
                    {
                        err_msg += "「" + arc_ext + "」は圧縮ファイル可能な拡張子ではありません。\n";
                        return false;
                    }
                }

                foreach (string addpath in exec_path_list)
                {
                    string target_path = common_path.common_dir_add(path_base, addpath);
                    // path_equals compares the final archive path with each target after path_base
                    // is applied again. An archive that would be one of its own inputs cancels the
                    // whole job.
                    if (common_path.path_equals(arc_path, target_path))
                    {
                        err_msg += "圧縮するファイルと圧縮ファイル名が重複しています。\n実行できないため、キャンセルしました。\n";
                        return false;
                    }
                }

                // The job holds the archive path, the accepted list and the base. It is queued
                // with arc_path as the sort key and with the caller's setting, confirmation and
                // priority flags.
                com.Comp_Param item = new com.Comp_Param(com.Comp_Kind.comp);
                item.CompItemAdd(arc_path, exec_path_list, path_base);

                comp_que_data.add_que_data(item, arc_path, setting, confi_flg, priority_flg);
            }
            catch (Exception ex)
            {
                // The exception text is appended after any message already gathered, and control
                // falls through so comp_que_exec still runs for jobs queued earlier.
                err_msg = err_msg + ex.Message + "\n";
                ret = false;
            }

            // comp_que_exec is reached only after a successful enqueue or a caught exception,
            // never after the early returns above.
            comp_que_exec();
            return ret;
        }

        /// <summary>
        /// 解凍処理
        /// </summary>
        /// <param name="param">解凍対象リスト</param>
        /// <param name="dest_dir">解凍先</param>
        /// <param name="dialog_flg">ダイアログ表示フラグ</param>
        /// <param name="err_msg">エラーメッセージ</param>
        /// <param name="confi_flg">確認ダイアログ表示</param>
        /// <param name="priority_flg">優先度高フラグ(挿入)</param>
        /// <param name="setting">解凍設定</param>
        /// <returns>正常結果</returns>
        private bool uncomp_proc(com.Comp_Param param, string dest_dir, bool dialog_flg, ref string err_msg,
                                 bool confi_flg = false, com.Exec_Setting setting = null, bool priority_flg = false)
        {
            bool ret = true;
            string comp_path = null;

            try
            {
                // The folder dialog starts at dest_dir, or at the parent folder of the first
                // item's archive when dest_dir is empty. A null result cancels the call.
                if (dialog_flg)
                {
                    string init_path = dest_dir;
                    if (string.IsNullOrEmpty(dest_dir))
                    {
                        init_path = common_path.get_parent_path(param.items[0].arc_path);
                    }
                    if ((dest_dir = common_dialog.dir_reference(common_dialog.DIALOG_KIND.COMPRESS, init_path, root_path)) == null)
                    {
                        err_msg += "解凍先の指定をキャンセルしました。\n";
                        return false;
                    }
                }

                // Each item's destination is chosen in a fixed order: its own dest_dir, then the
                // dest_dir argument, then the parent folder of its archive. For example C:\d\a.zip
                // with neither set resolves to C:\d. The result is written back into the item.
                foreach (com.Uncomp_Item item in param.items)
                {
                    string temp_path;
                    if (string.IsNullOrEmpty(item.dest_dir))
                    {
                        if (string.IsNullOrEmpty(dest_dir))
                        {
                            temp_path = common_path.get_parent_path(item.arc_path);
                        }
                        else
                        {
                            temp_path = dest_dir;
                        }
                    }
                    else
                    {
                        temp_path = item.dest_dir;
                    }
                    item.dest_dir = temp_path;

                    // comp_path keeps the first item's resolved destination and is later used as
                    // this job's sort key in the queue.
                    if (string.IsNullOrEmpty(comp_path))
                    {
                        comp_path = temp_path; 
                    }
                }

                // A param that already carries a setting is queued unchanged. Otherwise the
                // caller's setting is used, or a new one is built on first use.
                if (param.setting == null)//単一追加処理（ドラッグ・ドロップや右クリックで追加された設定に関しては設定が入っている）
                {
                    if (setting == null)//単一追加の初回でここ通過
                    {
                        param.setting = new com.Exec_Setting();
                        // The new setting records radioButton17 as uncomp_dir_add_flg. Its
                        // disp_path is dest_dir, or else the parent folder of the first archive.
                        param.setting.uncomp_dir_add_flg = Form2Obj.radioButton17.Checked;
                        if (string.IsNullOrEmpty(dest_dir))
                        {
                            param.setting.disp_path = common_path.get_parent_path(param.items[0].arc_path);
                        }
                        else
                        {
                            param.setting.disp_path = dest_dir;
                        }

                        if (Form2Obj.radioButton17.Checked)
                        {
                            // With radioButton17 checked, disp_path is extended by the name
                            // get_division_delete_file_name returns for the first archive, so it
                            // names the subfolder the output goes into.
                            string arc_dir_name = com.get_division_delete_file_name(param.items[0].arc_path);
                            param.setting.disp_path = common_path.common_dir_add(param.setting.disp_path, arc_dir_name);
                        }
                    }
                    else
                    {
                        param.setting = setting;
                    }
                }

                // null is passed as the setting because it now lives on param itself, and
                // comp_path is the sort key.
                comp_que_data.add_que_data(param, comp_path, null, confi_flg, priority_flg);
            }
            catch (Exception ex)
            {
                err_msg = err_msg + ex.Message + "\n";
                ret = false;
            }

            // As in comp_proc, this runs after success or a caught exception, but not after the
            // dialog-cancel return.
            comp_que_exec();
            return ret;
        }

        /// <summary>
        /// 解凍処理
        /// </summary>
        /// <param name="path_list">解凍対象パス</param>
        /// <param name="path_base">解凍対象のルート</param>
        /// <param name="dest_dir">解凍先</param>
        /// <param name="dialog_flg">ダイアログ表示フラグ</param>
        /// <param name="err_msg">エラーメッセージ</param>
        /// <param name="confi_flg">確認ダイアログ表示</param>
        /// <param name="priority_flg">優先度高フラグ(挿入)</param>
        /// <param name="setting">解凍設定</param>
        /// <returns>正常結果</returns>
        internal bool uncomp_proc(List<string> path_list, string path_base, string dest_dir, bool dialog_flg, ref string err_msg,
                                 bool confi_flg = false, com.Exec_Setting setting = null, bool priority_flg = false)
        {
            string err_not_arc_path = string.Empty;
            bool arc_exist_flg = false;

            com.Comp_Param param = new com.Comp_Param(com.Comp_Kind.uncomp);
            foreach (string path in path_list)
            {
                string target_path = common_path.common_dir_add(path_base, path);
                // get_arc_path with false gives the archive that holds or is the target, or null
                // when none is found. Null puts the path on the rejection list.
                string arc_path = com.get_arc_path(target_path, false);
                if (arc_path != null)
                {
                    // arc_rel_path is the archive path relative to path_base. arc_target is the
                    // name get_arc_target_name gives for the target, with arc_rel_path removed
                    // from its front.
                    string arc_rel_path = common_path.common_dir_delete(path_base, arc_path);
                    string arc_target = common_path.common_dir_delete(com.get_arc_target_name(arc_path, target_path), arc_rel_path);

                    // dest_dir is stored per item as given, and an empty value is resolved later
                    // by the Comp_Param overload.
                    param.UnCompItemAdd(arc_path, arc_target, arc_rel_path, dest_dir);
                    arc_exist_flg = true;
                }
                else
                {
                    err_not_arc_path = err_not_arc_path + target_path + "\n";
                }
            }

            // Mirrors comp_proc. With some archives found the user may go on or cancel; with none
            // found the call fails. param is disposed on both returns, and nothing is queued or
            // run.
            if (string.Empty != err_not_arc_path)
            {
                if (arc_exist_flg)
                {
                    string confi_str = "以下のパスは圧縮ファイルではありません。継続しますか？\n\n" + err_not_arc_path;
                    if (DialogResult.Cancel == MessageBox.Show(confi_str, "解凍実行確認", MessageBoxButtons.OKCancel))
                    {
                        err_msg += "キャンセルしました。\n";
                        param.Dispose();
                        return false;
                    }
                }
                else
                {
                    err_msg += "以下のパスは圧縮ファイルではありません。解凍可能な圧縮ファイルはありません。\n\n" + err_not_arc_path;
                    param.Dispose();
                    return false;
                }
            }

            // Destination resolution, the setting and queueing are left to the Comp_Param
            // overload, which receives the same flags.
            bool res = uncomp_proc(param, dest_dir, dialog_flg, ref err_msg, confi_flg, setting, priority_flg);

            // param is disposed only on failure. On success it has been handed to comp_que_data
            // and is left as it is.
            if (!res)
            {
                param.Dispose();
                param = null;
            }

            return res;
        }

        /// <summary>
        /// 追加圧縮処理
        /// </summary>
        /// <param name="arc_path">圧縮ファイル(zip-or7z-)</param>
        /// <param name="arc_base">圧縮ファイルのルート名(拡張子無)</param>
        /// <param name="add_path_list">圧縮対象パスリスト</param>
        /// <param name="path_base">圧縮対象のルート</param>
        /// <param name="err_msg">エラー時メッセージ</param>
        /// <param name="confi_flg">確認ダイアログ表示</param>
        /// <param name="data">実行設定</param>
        /// <param name="priority_flg">優先度高フラグ(挿入)</param>
        /// <returns>正常結果</returns>
        internal bool comp_add_proc(string arc_path, string arc_base, List<string> add_path_list, string path_base,
                                    ref string err_msg, bool confi_flg = false, com.Exec_Setting data = null, bool priority_flg = false)
        {
            // No checks are made here and ret is never changed, so true is returned. Any exception
            // from building or queueing the job reaches the caller.
            bool ret = true;
            com.Comp_Param item = new com.Comp_Param(com.Comp_Kind.@add);
            item.AddItemAdd(arc_path, arc_base, add_path_list, path_base);

            // The sort key combines the archive path with its root name, for ordering against
            // other queued jobs on the same archive.
            string sortKey = common_path.common_dir_add(arc_path, arc_base);
            comp_que_data.add_que_data(item, sortKey, data, confi_flg, priority_flg);

            comp_que_exec();
            return ret;
        }

        /// <summary>
        /// 削除圧縮処理
        /// </summary>
        /// <param name="arc_path">圧縮ファイル(zip-or7z-)</param>
        /// <param name="arc_base">圧縮ファイルのルート名(拡張子無)</param>
        /// <param name="del_list">削除対象パスリスト</param>
        /// <param name="err_msg">エラー時メッセージ</param>
        /// <param name="confi_flg">確認ダイアログ表示</param>
        /// <param name="data">実行設定</param>
        /// <param name="priority_flg">優先度高フラグ(挿入)</param>
        /// <returns>正常結果</returns>
        private bool comp_del_proc(string arc_path, string arc_base, List<string> del_list, ref string err_msg, 
                                   bool confi_flg = false, com.Exec_Setting data = null, bool priority_flg = false)
        {
            // As with adding, nothing is checked and true is returned unless a call throws.
            bool ret = true;
            com.Comp_Param item = new com.Comp_Param(com.Comp_Kind.delete);
            item.DelItemAdd(arc_path, arc_base, del_list);

            // The sort key is the archive path combined with the common folder that get_common_dir
            // finds for the entries being deleted, relative to arc_base.
            string sortKey = common_path.common_dir_add(arc_path, common_path.get_common_dir(del_list, arc_base, true));
            comp_que_data.add_que_data(item, sortKey, data, confi_flg, priority_flg);
            
            comp_que_exec();
            return ret;
        }

        /// <summary>
        /// 名前変更圧縮処理
        /// </summary>
        /// <param name="arc_path">圧縮ファイル(zip-or7z-)</param>
        /// <param name="arc_base">圧縮ファイルのルート名(拡張子無)</param>
        /// <param name="src_name">変更元名</param>
        /// <param name="dest_name">変更後名</param>
        /// <param name="err_msg">エラー時メッセージ</param>
        /// <param name="confi_flg">確認ダイアログ表示</param>
        /// <param name="data">実行設定</param>
        /// <param name="priority_flg">優先度高フラグ(挿入)</param>
        /// <returns>正常結果</returns>
        private bool comp_rename_proc(string arc_path, string arc_base, string src_name, string dest_name, 
                                      ref string err_msg, bool confi_flg = false, com.Exec_Setting data = null, bool priority_flg = false)
        {
            // As with add and delete, this only builds and queues the job and returns true unless
            // a call throws.
            bool ret = true;
            com.Comp_Param item = new com.Comp_Param(com.Comp_Kind.rename);
            item.RenameItemAdd(arc_path, arc_base, src_name, dest_name);

            // The sort key is built from the archive path, its root name and the new name, so the
            // job is sorted under the name the entry will have after renaming.
            string sortKey = common_path.common_dir_add(common_path.common_dir_add(arc_path, arc_base), dest_name);
            comp_que_data.add_que_data(item, sortKey, data, confi_flg, priority_flg);
            
            comp_que_exec();
            return ret;
        }
        #endregion
    }
}
