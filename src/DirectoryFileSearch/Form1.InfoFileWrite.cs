/*
 * Builds and maintains the directory information file for a Form1 search window, and handles
 * several list and settings actions in the same form. dir_info_file_write runs on a
 * BackgroundWorker and walks a directory tree recursively. It writes one line per entry and, when
 * enabled, lists archive contents and copies the text of specified files through
 * file_content_write or arc_file_content_write. Progress reaches the progress form through
 * ReportProgress and the two worker event handlers. info_file_init stages an existing info file in
 * temporary_dir, re-encoding or upgrading it and dropping sections whose paths appear in del_list.
 * The rest handles list deletion with coloured rows, undo display, mapping between kind strings
 * and def.disp_kind, and opening the settings and log windows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using SelbeZa;

using Microsoft.VisualBasic.FileIO;

using Microsoft.CSharp;
using Microsoft.VisualBasic;
using WinForms = System.Windows.Forms;



namespace DirectoryFileSearch
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Runs on the UI thread for each ReportProgress call. The percentage is used as a
        /// protocol: negative means message only, a value up to Maximum moves the bar, and the
        /// Maximum value with no message toggles the replacement status.
        /// </summary>
        private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // マイナスはメッセージの設定のみ
            if (0 > e.ProgressPercentage)
            {
                // dir_info_file_write reports -1 with the directory path being entered, so label2
                // shows the current directory without touching the bar.
                FormProcressObj.label2.Text = (string)e.UserState;
                return;
            }
            // 進捗状況を更新します
            if (e.ProgressPercentage <= FormProcressObj.progressBar1.Maximum)
            {
                // ProgressBar.Value throws when set above Maximum, so larger counts leave the bar
                // where it is but still update the label below.
                FormProcressObj.progressBar1.Value = e.ProgressPercentage;
            }
            // メッセージが送られてきたら、サンプルテキストを変更する
            if (e.UserState != null)
            {
                // The total shown is Maximum - 1. For example, Maximum 11, progress 3 and
                // UserState "C:\data" give "... 3/10 (C:\data)".
                FormProcressObj.label1.Text = "ディレクトリ情報生成中 " + e.ProgressPercentage.ToString() + "/" + (FormProcressObj.progressBar1.Maximum - 1).ToString() + " (" + (string)e.UserState + ")";
            }
            else if (e.ProgressPercentage == FormProcressObj.progressBar1.Maximum)
            {
                // ファイル置換えのとき、"（実施中）"を"（完了）"に変更する
                int mark_index;
                // Reaching Maximum without a message alternates the label. If the in-progress
                // marker is absent, the label becomes the in-progress text; if it is present, the
                // marker is cut off and replaced by the completed marker.
                if (-1 == (mark_index = FormProcressObj.label1.Text.IndexOf("（実施中）")))
                {
                    FormProcressObj.label1.Text = "ファイル置き換え（実施中）";
                }
                else
                {
                    // Substring(0, mark_index) keeps everything before the marker, so any prefix
                    // text is preserved.
                    FormProcressObj.label1.Text = FormProcressObj.label1.Text.Substring(0, mark_index) + "（完了）";                
                }            
            }
            else
            {
                // A report with no UserState and below Maximum shows only the count, with no name
                // in parentheses.
                FormProcressObj.label1.Text = "ディレクトリ情報生成中 " + e.ProgressPercentage.ToString() + "/" + (FormProcressObj.progressBar1.Maximum - 1).ToString();
            }
        } // backgroundWorker1_ProgressChanged()

        /// <summary>
        /// Raised on the UI thread after the worker finishes. Error is tested before Cancelled, so
        /// an exception is reported even when a cancellation was also pending.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // e.Error carries an exception thrown out of DoWork; its Message goes straight into
            // the label.
            if (e.Error != null)
            {
                FormProcressObj.label1.Text = "情報再生成エラー:" + e.Error.Message;
            }
            else if (e.Cancelled)
            {
                // Cancelled is true when DoWork set e.Cancel, as dir_info_file_write does when
                // CancellationPending is seen.
                FormProcressObj.label1.Text = "情報再生成はキャンセルされました。";
            }
            else
            {
                // 終了時の表示
                FormProcressObj.progressBar1.Value = FormProcressObj.progressBar1.Maximum;
                // Update repaints the bar at once, because the progress form is closed a few lines
                // later and would otherwise never show the full bar.
                FormProcressObj.progressBar1.Update();
                FormProcressObj.label1.Text = "ディレクトリ情報生成終了";
            }
            // Forces the final status text to paint before the form closes.
            FormProcressObj.label1.Update();

            // Cleared on every outcome, including error and cancel, so the flag never stays set
            // after a run.
            under_generation = false;

            // Sets the bar to Maximum on every outcome, not only on success, just before the form
            // is closed.
            FormProcressObj.progressBar1.Value = FormProcressObj.progressBar1.Maximum;
            FormProcressObj.Close();
            // button3 is re-enabled here; checkBox5_CheckedChanged also switches it on and off
            // with the fast-search checkbox.
            this.button3.Enabled = true;

        } // backgroundWorker1_RunWorkerCompleted()

        // ディレクトリ情報ファイル書込み
        public bool dir_info_file_write(DoWorkEventArgs e, BackgroundWorker bgWorker, Search_Data para, StreamWriter writer, string path, string base_path, bool info_flg, ref string err_msg)
        {
            // 成否フラグ
            bool result_flg = true;

            // ディレクトリかどうか
            bool file_data_disp_dir = false;

            // ディレクトリ存在チェック
            if (!Directory.Exists(path))
            {
                // err_msg is a ref string appended to across the whole recursive walk, so each
                // problem adds one bullet line and the caller shows them together. A missing
                // directory adds a line and returns false without writing anything.
                err_msg += "・ディレクトリ「" + path + "」\n";

                // 処理を抜ける
                return false;
            }

            // work_path keeps the entry being processed so both the per-entry and the outer catch
            // blocks can name it. It stays empty if enumeration fails before the first entry.
            string work_path = string.Empty;
            // 種別（ディレクトリ／ファイル）の判定済みフラグ
            bool kind_judged_flg = false;

            // The outer try covers GetFileSystemEntries itself. A directory that cannot be listed
            // lands in the UnauthorizedAccessException handler at the bottom instead of aborting
            // the caller.
            try
            {
                // ディレクトリとファイルの一覧を取得する
                foreach (string f in System.IO.Directory.GetFileSystemEntries(path, "*"))
                {
                    // f_b is built from f and base_path by Info_File_Data.base_sep_add. It is the
                    // form written into info-format lines and passed as the reference path for
                    // content writes, while the raw f is used for file-system access and
                    // plain-mode lines.
                    string f_b = Info_File_Data.base_sep_add(f, base_path);
  
                    // Reset for each entry so that an exception on this entry is not reported with
                    // the previous entry's directory or file label.
                    kind_judged_flg = false;

                    // Assigned before any call that can throw, so the catch messages always show
                    // the entry that failed.
                    work_path = f;

                    // BackgroundWorkerのキャンセルの確認
                    if (e != null && bgWorker != null && bgWorker.CancellationPending)
                    {
                        // キャンセルが発生している → 途中キャンセル処理
                        e.Cancel = true;
                        // 成否は成功にする
                        return true;
                    }

                    // The inner try isolates one entry. Any exception appends a line to err_msg
                    // and the loop continues with the next entry.
                    try
                    {
                        // 属性を取得
                        FileAttributes attribute = File.GetAttributes(f);

                        // Hidden and system exclusion is applied before the directory test, so an
                        // excluded hidden or system directory is neither written nor recursed
                        // into.
                        if (FileAttributes.Hidden == (attribute & FileAttributes.Hidden))
                        {
                            // 隠しファイルまたは隠しフォルダの場合...

                            // 除外設定確認
                            if (WinForms.CheckState.Checked == Form2Obj.checkBox2.CheckState)
                            {
                                // CheckState.Checked → 出力しない
                                continue;
                            }
                        }

                        // Same pattern as the hidden check, with Form2 checkBox3 controlling
                        // exclusion of system-attribute entries.
                        if (FileAttributes.System == (attribute & FileAttributes.System))
                        {
                            // システムファイルの場合...

                            // 除外設定確認
                            if (WinForms.CheckState.Checked == Form2Obj.checkBox3.CheckState)
                            {
                                // CheckState.Checked → 出力しない
                                continue;
                            }
                        }

                        // ディレクトリかどうかの判別
                        if (FileAttributes.Directory == (attribute & FileAttributes.Directory))
                        {
                            // ディレクトリの場合...

                            file_data_disp_dir = true;
                            // From here on a failure is reported as a directory, because the kind
                            // is already known.
                            kind_judged_flg = true;

                            // Directory exclusion applies only when checkBox28 is checked. A match
                            // on the bare name by wildcard, or on the full path via path_match
                            // against para.out_dir, skips the directory and its whole subtree.
                            if (Form2Obj.checkBox28.Checked)
                            {
                                // 除外設定確認
                                if (SelbeZa.common.wild_str_match(SelbeZa.common_path.get_file_name(f), para.out_dir)
                                    || SelbeZa.common_path.path_match(f, para.out_dir))
                                {
                                    // 除外ディレクトリの場合
                                    continue;         // 処理終了
                                }
                            }

                            // 進捗状況を更新する
                            bgWorker.ReportProgress(-1, f);

                            // The directory's own line is written before the recursive call, so
                            // its descendants always follow it in the output. Info format records
                            // the kind dirsrc_dir with size -1 and DateTime.MinValue as
                            // placeholders for size and time.
                            if (info_flg)
                            {
                                // ディレクトリ情報を取得する
                                DirectoryInfo di = new DirectoryInfo(f);
                                writer.WriteLine(Info_File_Data.line_make(def.disp_kind.dirsrc_dir, f_b, -1, DateTime.MinValue));
                            }
                            else
                            {
                                // Plain mode writes the raw full path, not f_b.
                                writer.WriteLine(f);
                            }

                            // "/":サブディレクトリでも同じ処理を繰り返す
                            dir_info_file_write(e, bgWorker, para, writer, f, base_path, info_flg, ref err_msg);
                        }
                        else
                        {
                            // ファイルの場合...
                            file_data_disp_dir = false;
                            // Marks the entry as a file so the catch blocks label failures as
                            // files from this point.
                            kind_judged_flg = true;

                            // File exclusion uses checkBox27 and para.out_file, the same
                            // wildcard-or-path test as directories.
                            if (Form2Obj.checkBox27.Checked)
                            {
                                // 除外設定確認
                                if (SelbeZa.common.wild_str_match(SelbeZa.common_path.get_file_name(f), para.out_file)
                                    || SelbeZa.common_path.path_match(f, para.out_file))
                                {
                                    // 除外ファイルの場合

                                    // 処理終了
                                    continue;
                                }
                            }

                            // Info format records the size in bytes and the last write time taken
                            // from FileInfo.
                            if (info_flg)
                            {
                                // ファイル情報を取得する
                                FileInfo file_info = new FileInfo(f);
                                writer.WriteLine(Info_File_Data.line_make(def.disp_kind.dirsrc_file, f_b, file_info.Length, file_info.LastWriteTime));
                            }
                            else
                            {
                                // ファイルの場合
                                writer.WriteLine(f);
                            }

                            // Archive files are listed by their contents in this branch. Only
                            // non-archive files reach the specified-file content copy in the else
                            // branch.
                            if (SelbeZa.common_compress.arc_path_check(f))
                            {
                                // 圧縮ファイルの場合

                                // 圧縮ファイル内検索設定の確認
                                if (para.in_arc_search
                                    && SelbeZa.common_compress.check_comp_extension(f, false, false)     // 圧縮ファイルの拡張子チェック（書庫ファイルはチェックしない、先頭ファイル確認はしない）)
                                    && SelbeZa.common_compress.arc_first_file_check(f, true))            // 先頭ファイルが存在しないものについては、処理しない
                                {
                                    // 中身を取得して、ファイルの一覧を書き出す
                                    List<SelbeZa.common_compress.File_Data> comp_list = new List<SelbeZa.common_compress.File_Data>();
                                    // get_file_data fills comp_list with the entries of the
                                    // archive; the retry level comes from get_retry_level.
                                    bool ret = SelbeZa.common_compress.get_file_data(f, comp_list, get_retry_level());
                                    // On a failed read, comp_empty_wait decides whether to try
                                    // once more. There is exactly one retry, and a second failure
                                    // is reported as a data-retrieval error.
                                    if (false == ret)
                                    {
                                        // リトライありでの処理
                                        if (comp_empty_wait(e, bgWorker, "ディレクトリ内のファイルを書き出し時", f))
                                        {
                                            // リトライ有 → 再試行

                                            ret = SelbeZa.common_compress.get_file_data(f, comp_list, get_retry_level());
                                        }
                                    }
                                    // Entries are processed only when the archive read succeeded,
                                    // either first time or on the retry.
                                    if (ret)
                                    {
                                        // The list is passed through file_data_complement once,
                                        // before any entry is written.
                                        SelbeZa.common_compress.file_data_complement(comp_list);
                                        foreach (SelbeZa.common_compress.File_Data f_data in comp_list)
                                        {
                                            // Inside archives, exclusion tests only the entry name
                                            // by wildcard; there is no path_match here.
                                            if (Form2Obj.checkBox27.Checked
                                                && SelbeZa.common.wild_str_match(f_data.file_name, para.out_file))
                                            {
                                                // 除外ファイルの場合
                                                // 何もしない
                                            }
                                            else
                                            {
                                                // 除外ファイルでない...
                                                if (info_flg)
                                                {
                                                    // Starts as err, so an entry whose kind is neither
                                                    // FILE nor DIR is still written, labelled as an
                                                    // error kind.
                                                    def.disp_kind kind = def.disp_kind.err;
                                                    if (f_data.kind == SelbeZa.common_compress.File_Data.KIND.FILE)
                                                    {
                                                        // ファイル → 表示用の文字列をファイルに変更
                                                        kind = def.disp_kind.dirsrc_arc_file;
                                                    }
                                                    else if (f_data.kind == SelbeZa.common_compress.File_Data.KIND.DIR)
                                                    {
                                                        // ディレクトリ → 表示用の文字列を圧縮ディレクトリに変更
                                                        kind = def.disp_kind.dirsrc_arc_dir;
                                                    }
                                                    // The extra f_b argument ties each entry line to the
                                                    // archive it came from.
                                                    writer.WriteLine(Info_File_Data.line_make(kind, f_data.file_name, f_data.file_size, f_data.last_write_time, f_b));
                                                }
                                                else
                                                {
                                                    // Plain mode joins the archive path and the entry
                                                    // name, producing a path that reaches inside the
                                                    // archive.
                                                    writer.WriteLine(SelbeZa.common_path.common_dir_add(f, f_data.file_name));
                                                }

                                                // 指定ファイル検索の対象かどうかのチェック
                                                if (def.spec_kind.non != para.spec_kind 
                                                    && para.in_arc_spec_search)
                                                {
                                                    // エンコードを取得する
                                                    Encoding encode = SelbeZa.common_encode.default_encode;
                                                    // specified_file_match decides whether the entry is
                                                    // a target and may replace encode through ref. The
                                                    // default_encode set above is used when it does not.
                                                    if (specified_file_match(para, f_data.file_name, ref encode))
                                                    {
                                                        // 対象だった場合...

                                                        // 圧縮ファイルを取得 → ファイルに書き出し（失敗した場合は処理を止めない）
                                                        arc_file_content_write(e, bgWorker, writer, SelbeZa.common_path.common_dir_add(f_b, f_data.file_name), encode, info_flg);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // 失敗
                                        err_msg += "・圧縮ファイル「" + f + "」（データ取得エラー）\n";
                                    }
                                    // The entry list is released after each archive, whether or
                                    // not the read succeeded.
                                    comp_list.Clear();
                                    comp_list = null;
                                }
                            }
                            else
                            {
                                // 指定ファイル検索の対象かどうかのチェック
                                if (def.spec_kind.non != para.spec_kind)
                                {
                                    // Only the file name is matched against the specified-file
                                    // rules, not the directory part.
                                    string f_name = SelbeZa.common_path.get_file_name(f);

                                    // 対象かかどうかの判断 + 指定ファイルのエンコードの取得
                                    Encoding encode = SelbeZa.common_encode.default_encode;
                                    // As in the archive case, a match can also supply the encoding
                                    // used to read the file.
                                    if (specified_file_match(para, f_name, ref encode))
                                    {
                                        // 対象だった場合...

                                        // ファイルに書き出し
                                        def.file_write_kind kind;
                                        // The write kind follows info_flg, so file_content_write
                                        // knows whether to emit info headers around the copied
                                        // lines.
                                        if (info_flg)
                                        {
                                            // ファイル情報ファイルへの書き込み
                                            kind = def.file_write_kind.spec_file_info;
                                        }
                                        else
                                        {
                                            // ディレクトリ情報ファイルへの書き込み
                                            kind = def.file_write_kind.spec_file_nomal;
                                        }
                                        // Copies the file's lines into the same writer right after
                                        // its entry line, with no file or line header, and f_b as
                                        // the reference path. A false result only adds an error
                                        // line.
                                        if (!file_content_write(writer, f, encode, kind
                                                , string.Empty                // 行ヘッダ不要
                                                , string.Empty                // 指定不要
                                                , f_b))
                                        {
                                            // 失敗した場合...
                                            err_msg += "・指定ファイル「" + f + "」\n";
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (UnauthorizedAccessException)
                    {
                        // kind_judged_flg is false when GetAttributes itself failed, so the
                        // message cannot say whether the entry was a file or a directory.
                        if (kind_judged_flg)
                        {
                            if (file_data_disp_dir)
                            {
                                err_msg += "・ディレクトリ";
                            }
                            else
                            {
                                err_msg += "・ファイル";
                            }
                        }
                        else
                        {
                            err_msg += "・ファイル or ディレクトリ";
                        }
                        // The access-denied case closes the bullet with the failing path and an
                        // access-denied note.
                        err_msg += "「" + work_path + "」（アクセス拒否）\n";
                    }
                    catch (Exception es)
                    {
                        // Any other per-entry exception is recorded the same way, with the
                        // exception message in parentheses.
                        if (kind_judged_flg)
                        {
                            if (file_data_disp_dir)
                            {
                                err_msg += "・ディレクトリ";
                            }
                            else
                            {
                                err_msg += "・ファイル";
                            }
                        }
                        else
                        {
                            err_msg += "・ファイル or ディレクトリ";
                        }
                        err_msg += "「" + work_path + "」（" + es.Message + "）\n";
                    }
                }
            } // try ... foreach
            catch (UnauthorizedAccessException)
            {
                // A directory that cannot be listed is recorded as access denied. result_flg stays
                // true, so the walk continues for the caller.
                err_msg += "・ディレクトリ「" + path + "」（アクセス拒否）\n";

                result_flg = true;
            }
            catch
            {
                // Any other failure of the outer enumeration shows a dialog naming both the
                // directory and the last entry, and returns false.
                MessageBox.Show("「" + path + "」の処理中にエラーが発生しました。" + "エラー９９：" + work_path, "情報ファイル生成エラー", MessageBoxButtons.OK);

                result_flg = false;
            }

            // Returns true on cancellation, on success, and when only individual entries or
            // listing access failed.
            return result_flg;
        } // dir_info_file_write()

        // 書込み
        private bool arc_file_content_write(DoWorkEventArgs e, BackgroundWorker bgWorker, StreamWriter writer, string arc_file, Encoding encode, bool info_flg)
        {
            // Stays true unless a step below fails or file_content_write reports failure.
            bool ret_bool = true;
            // 圧縮ファイルチェック

            // 圧縮ファイル名を取得
            string arc_file_path = SelbeZa.common_compress.get_arc_path(arc_file, false);
            // arc_file is an archive path followed by an entry name; get_arc_path splits off the
            // archive part. An empty result means there is no archive in the path, and nothing is
            // written.
            if (string.IsNullOrEmpty(arc_file_path))
            {
                return false;
            }

            // target_name is the part of arc_file inside the archive, and it is used to locate the
            // extracted copy.
            string target_name = SelbeZa.common_compress.get_arc_target_name(arc_file_path, arc_file);
            if (string.IsNullOrEmpty(target_name))
            {
                return false;
            }

            // uncomp_proc takes a list of sources, so the single archive entry is wrapped in a
            // one-item list.
            List<string> src_list = new List<string>() { arc_file };


            // The order is fixed: extract into temporary_dir, wait for extraction to finish, copy
            // the text into writer, then delete the extracted file and any emptied directories.
            try
            {
                // 一時保存先
                string for_one_dir = temporary_dir;
                // The extracted copy is expected at temporary_dir joined with the entry name
                // target_name.
                string one_path = SelbeZa.common_path.common_dir_add(for_one_dir, target_name);

                // 待ち設定
                SelbeZa.common_compress.Exec_Setting exec_set = uncomp_wait_set();

                // Receives the extraction log through ref; nothing here reads it afterwards.
                string log = string.Empty;

                // 解凍
                if (!uncomp_proc(src_list, string.Empty, for_one_dir, false, ref log, false, exec_set, true))
                {
                    // An extraction failure returns false; the finally block still clears
                    // src_list.
                    return false;
                }
                // 解凍待ち
                if (!uncomp_wait_proc(bgWorker
                        , arc_file_path
                        , SelbeZa.common_compress.Comp_Kind.uncomp
                        , true))   // 表示する
                {
                    // Returning false when the wait fails means file_content_write never reads a
                    // half-extracted file.
                    return false;
                }

                // With info_flg set, arc_file_info makes file_content_write emit info headers of
                // kind specsrc_nomal_arc. Otherwise non is used, which copies the lines unchanged.
                def.file_write_kind kind;
                // info_flg is forwarded from dir_info_file_write and matches the mode of the file
                // being generated.
                if (info_flg)
                {
                    // ファイル情報ファイルへの書き出し
                    kind = def.file_write_kind.arc_file_info;
                }
                else
                {
                    // ディレクトリ情報ファイルへの書き出し(未使用)
                    kind = def.file_write_kind.non;
                }

                // 中身をテキストに書き起こし
                ret_bool = file_content_write(writer, one_path, encode, kind
                    , string.Empty                // 行ヘッダ不要
                    , string.Empty                // 指定不要
                    , arc_file                    // info_fileの場合、コメントがディレクトリの場合は、入らない
                    );

                // 削除
                SelbeZa.common_file.file_delete(one_path, false);
                // 空ディレクトリ削除
                SelbeZa.common_file.dir_delete_empty(for_one_dir, true, false, null);
            } 
            catch
            {
                // Any exception in extraction, writing or clean-up yields false. The caller only
                // ignores the result, so the walk continues.
                ret_bool = false;
            }
            finally
            {
                // Runs on every exit path, including the early returns inside the try.
                src_list.Clear();
                src_list = null;
            }


            // Reflects file_content_write's result, or false when an exception was caught.
            return ret_bool;
        } // arc_file_content_write()

        // ファイルの生成時に使用する
        // temp_path・・・処理対象のファイルのテンポラリーパス
        // del_list・・・update_flgがtrueのときだけ使用する
        internal bool info_file_init(string path, Encoding encode, ref string temp_path, def.file_write_kind write_kind, List<string> del_list, bool append_flg, bool update_flg, ref bool cancel_flg)
        {
            // Stays true when there is nothing to prepare, that is, neither update nor append was
            // requested or the file does not exist.
            bool result = true;

            // "del_list"についてはnullでも、何もしないだけなので、自動的にスルーされるはず

            float read_ver = 0f;

            string parent_dir = SelbeZa.common_path.get_parent_path(path);

            // 拡張子を除いたファイル名を取得
            string f_name = SelbeZa.common_path.get_file_name_out_ext(path);

            // ディレクトリ情報ファイルを取得した場合 or 既存のファイルがある場合...
            temp_path = SelbeZa.common_path.common_dir_add(temporary_dir, f_name);
            // Work is done only when updating or appending to a file that already exists.
            // Otherwise temp_path is still set but no file is created, and true is returned.
            if ((update_flg || append_flg) && File.Exists(path))
            {
                // テンポラリフォルダにファイルを作成
                try
                {
                    // 親ディレクトリが存在しない可能性があるため、ディレクトリを作成する
                    if (!SelbeZa.common_file.parent_dir_make(temp_path))
                    {
                        // The temporary directory may not exist yet, and File.Copy cannot create
                        // it, so failure to create it aborts with a dialog.
                        MessageBox.Show("テンポラリーディレクトリ「" + temp_path + "」の生成に失敗しました。", "ファイルの初期化失敗", MessageBoxButtons.OK);

                        return false;
                    }

                    // Overwrites any earlier temp file of the same name, so a leftover from a
                    // previous run does not block the copy.
                    File.Copy(path, temp_path, true);
                }
                catch (Exception ex)
                {
                    // Any copy failure shows the exception message and returns false before
                    // anything is read.
                    MessageBox.Show("テンポラリーファイル「" + temp_path + "」の生成に失敗しました。" + ex.Message, "ファイルの初期化失敗", MessageBoxButtons.OK);

                    return false;
                }

                // Declared outside the try so the finally block can close whichever stream is
                // still open after an early return or an exception.
                StreamReader sr = null;
                StreamWriter writer = null;

                try
                {
                    // ファイルを開く
                    Encoding com_encode = SelbeZa.common_encode.get_file_encode_default(temp_path);
                    // The encoding is first guessed from the file, then may be overridden by the
                    // encoding recorded in its header line.
                    sr = new StreamReader(temp_path, com_encode);
                    // Peek is negative for an empty file. In that case read_ver stays 0, which
                    // forces the rewrite branch below.
                    if (0 <= sr.Peek())
                    {
                        string line = sr.ReadLine();
                        Info_File_Data file_data = new Info_File_Data();
                        // Only the first line is examined, to get the format version and encoding
                        // from the file header.
                        if (file_data.get_header_data(line))
                        {
                            // A file whose first line is not a header keeps read_ver 0 and is
                            // treated as old format.
                            read_ver = file_data.read_header.info_ver;

                            // The header's encoding replaces the guessed one only when the header
                            // is an add header carrying an encoding.
                            if (file_data.add_flg
                                && file_data.read_header.encode != null
                                && com_encode != file_data.read_header.encode)
                            {
                                com_encode = file_data.read_header.encode;
                            }
                        }
                    }
                    // The reader is closed before the same file is opened again by
                    // file_content_write or File.Copy.
                    sr.Close();
                    sr = null;

                    // temp2_path is an intermediate copy next to temp_path, using the same base
                    // name with a .tmp suffix.
                    string temp2_path = SelbeZa.common_path.common_dir_add(temporary_dir, f_name + ".tmp");
                    {
                        // A null encode means keep the existing file's encoding, so no re-encoding
                        // is triggered.
                        Encoding use_encode = encode;
                        if (encode == null)
                        {
                            // 引数：encodeがnullの場合は、既存のファイルのエンコードを使用する
                            use_encode = com_encode;
                        }

                        // The file is rewritten when the version is below 3.0 or the target
                        // encoding differs. For example, a version 2.5 file, or a file read in one
                        // encoding while the caller asks for another, is re-emitted through
                        // file_content_write; otherwise a plain copy is made.
                        if (read_ver < 3.0 || com_encode != use_encode)
                        {
                            // 旧バージョンのファイルを新バージョンのファイルに置き換える or エンコードチェンジのとき

                            // 整理しつつ、最初のファイルを書き戻し
                            writer = new StreamWriter(temp2_path, false, use_encode);
                            // Reads temp_path in its current encoding com_encode and writes
                            // temp2_path in use_encode, with the original path as the reference
                            // string.
                            file_content_write(writer, temp_path
                                , com_encode
                                , write_kind
                                , string.Empty
                                , string.Empty
                                , path);

                            // 内容を調整してから一旦保存
                            writer.Close();
                            // Nulled after closing so the finally block does not close it a second
                            // time.
                            writer = null;
                        }
                        else
                        {
                            try
                            {
                                // Nothing needs converting in this case, so temp2 is a
                                // byte-for-byte copy of temp_path.
                                File.Copy(temp_path, temp2_path, true);
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show("テンポラリーファイル「" + temp_path + "」の生成に失敗しました。" + ex.Message, "ファイルの初期化失敗", MessageBoxButtons.OK);

                                return false;
                            }
                        }

                        // 更新チェックボックスがチェックされていた場合の処理
                        if (update_flg)
                        {
                            // The update pass reads temp2 and rewrites temp_path, so temp_path
                            // ends up holding the filtered content.
                            sr = new StreamReader(temp2_path, use_encode);
                            if (del_list != null)
                            {
                                // 比較のために小文字を使用している
                                for (int i = 0; i < del_list.Count; i++)
                                {
                                    // Entries are lowered in place, which also changes the
                                    // caller's list. Header paths are lowered before lookup so the
                                    // comparison ignores case.
                                    del_list[i] = del_list[i].ToLower();
                                }
                            }
                            // Opened with append false, which truncates temp_path before the
                            // filtered lines are written back.
                            writer = new StreamWriter(temp_path, false, use_encode);
                            // True while inside a section whose start header matched del_list;
                            // lines are dropped until that section's end header.
                            bool del_line = false;

                            // A single Info_File_Data is reused for every line so write_header can
                            // carry the open deleted section from its start line to its end line.
                            Info_File_Data work_data = new Info_File_Data();

                            // 読み込み
                            while (0 <= sr.Peek())
                            {
                                // 読み込み
                                string work = sr.ReadLine();

                                // Header lines are parsed here; data lines skip straight to the
                                // write-out check below.
                                if (work_data.get_header_data(work))
                                {
                                    if (work_data.cancel_flg)
                                    {
                                        // A cancel marker in the file sets the ref flag and stops
                                        // with false; the finally block closes both streams.
                                        cancel_flg = true;

                                        return false;
                                    }

                                    // add_flg marks a section start header; the else branch
                                    // handles end headers.
                                    if (work_data.add_flg)
                                    {
                                        // 処理を実施している最中でなく、削除対象の場合
                                        if (!del_line
                                            && del_list != null
                                            && work_data.read_header.path != null
                                            && -1 != del_list.IndexOf(work_data.read_header.path.ToLower()))
                                        {
                                            // A start header is dropped only when no deletion is
                                            // already active and its path, lowered, is found in
                                            // del_list.
                                            del_line = true;

                                            // 後続の行を残すための処理
                                            work_data.write_header = work_data.read_header;
                                            continue;
                                        }
                                        // 削除対象でない場合は書き出しへ
                                    }
                                    else
                                    {
                                        // 終了パートの削除は、開始パートが削除されていた場合にその終了と同時に行う
                                        if (del_line && work_data.write_header == work_data.del_header)
                                        {
                                            // An end header ends the deletion only when del_header
                                            // equals the start header saved in write_header. The
                                            // end line itself is also dropped.
                                            del_line = false;

                                            // 元に戻す
                                            work_data.write_header = null;

                                            // 終了パートも削除対象なので、継続
                                            continue;
                                        }
                                    }
                                }

                                // この文字列の書き出し
                                if (!del_line)
                                {
                                    // ライター書き出し
                                    writer.WriteLine(work);
                                }
                            }

                            // ファイルを閉めて終了
                            writer.Close();
                            // Both streams are closed and nulled so the finally block skips them.
                            writer = null;
                            sr.Close();
                            sr = null;
                        }

                        // テンポラリーファイルは削除
                        File.Delete(temp2_path);
                    }
                }
                catch
                {
                    // Any exception while reading or writing makes the result false; the dialogs
                    // above are shown only for the copy steps.
                    result = false;
                }
                finally
                {
                    // The finally block closes whatever stream is still open after any exit path,
                    // then removes empty directories under temporary_dir.
                    if (writer != null)
                    {
                        writer.Close();
                        writer = null;
                    }
                    if (sr != null)
                    {
                        sr.Close();
                        sr = null;
                    }

                    // 空のディレクトリを削除
                    SelbeZa.common_file.dir_delete_empty(temporary_dir, true, true, null);
                }
            }
            else
            {
                // Nothing is staged, so the caller starts from an empty file at the target path.
                result = true;
            }

            // True on success or when nothing needed staging. False on a failed step or a cancel
            // marker, where cancel_flg tells the two apart.
            return result;
        } // info_file_init()

        // （仕様が同じで、内容だけが違うファイルの書き出しが必要な場合は、修正必須）
        // ファイルの情報をディレクトリ情報を整えて書き込み
        internal bool file_content_write(StreamWriter writer, string path, Encoding encode, def.file_write_kind write_kind, string file_header, string line_header, string biko_str)
        {
            // Set to false only by the catch block or a cancel marker in the input.
            bool result = true;

            // The kind passed to get_info_file_date depends on write_kind. filesrc is the default
            // for every kind not listed in the switch.
            def.disp_kind kind = def.disp_kind.filesrc;
            // Only info kinds emit start and end headers; otherwise section markers in the input
            // are dropped and data lines are copied in plain form.
            bool info_flg = false;
            // True after a file_list header has been written for data that arrived outside any
            // section, so exactly one matching end header is written at the end.
            bool fname_write = false;
            // Set when a start header has no usable path. Writing the header is then deferred
            // until the next data line can supply a file name.
            bool file_create = false;

            // Holds the text of the last invalid line, which may be a file name usable as a path
            // for a header that lacks one.
            string re_path = null;

            // Three kinds turn on info output: spec_file_info, arc_file_info and integration_info.
            // Other kinds, such as non and spec_file_nomal, keep filesrc with info_flg false.
            switch (write_kind)
            {
            case def.file_write_kind.spec_file_info:
                kind = def.disp_kind.specsrc_nomal;
                info_flg = true;
                break;
            case def.file_write_kind.arc_file_info:
                kind = def.disp_kind.specsrc_nomal_arc;
                info_flg = true;
                break;
            case def.file_write_kind.integration_info:
                kind = def.disp_kind.filesrc;
                info_flg = true;
                break;
            }

            try
            {
                // With no encoding given, it is detected from the file being read.
                if (encode == null)
                {
                    // 引数：encodeがnullの場合は、ファイルのエンコードを使用する
                    encode = SelbeZa.common_encode.get_file_encode_default(path);
                }

                // データを終えた時
                Info_File_Data file_info = new Info_File_Data();

                // ファイルリスト書き出し
                bool first_line_flg = true;

                // 調整しながらの書き戻し
                using (StreamReader sr = new StreamReader(path, encode))
                {
                    // Reads to end of stream; the using block disposes the reader on every exit,
                    // including the early return for cancel.
                    while (0 <= sr.Peek())
                    {
                        string work = sr.ReadLine();

                        // Lines that are empty or whitespace only are skipped and never copied.
                        if (work.Trim() == string.Empty)
                        {
                            // 空行は処理しない
                            continue;
                        }

                        // A false result from get_info_file_date is handled as a section marker or
                        // a cancel: add_flg means a start header, otherwise an end header. A true
                        // result is handled as a data line in the else branch.
                        if (!file_info.get_info_file_date(work, kind, biko_str))
                        {
                            // ヘッダデータでなかったった場合
                            if (file_info.cancel_flg)
                            {
                                // A cancel marker stops the copy with false; lines already written
                                // stay in the writer.
                                return false;
                            }

                            // For non-info kinds, section markers from the input are not copied at
                            // all.
                            if (info_flg)
                            {
                                // 情報ファイルのとき...

                                if (file_info.add_flg)
                                {
                                    // 追加ヘッダの出力

                                    if (file_info.write_header != null)
                                    {
                                        // 終了が存在しない場合 < 出力ファイルとしては、終了ヘッダは常に出力するが、命令間で処理の抜けがあった場合に、終了ヘッダがない場合の対策
                                        writer.WriteLine(Info_File_Data.header_end_make(file_info.write_header.kind, file_info.write_header.path));
                                        // Cleared so the same section is not closed a second time
                                        // at end of file.
                                        file_info.write_header = null;
                                    }
                                    // A start header without a path falls back to the previous
                                    // invalid line when its extension, including the dot, is 1 to
                                    // 4 characters long. For example, "memo.txt" gives ".txt" (4)
                                    // and is accepted, while "page.html" gives ".html" (5) and
                                    // defers the header.
                                    if (string.IsNullOrEmpty(file_info.read_header.path))
                                    {
                                        if (!string.IsNullOrEmpty(re_path))
                                        {
                                            // Path.GetExtension returns an empty string for a name
                                            // without a dot, which fails the length test and
                                            // defers the header.
                                            string ext = Path.GetExtension(re_path);
                                            if (0 < ext.Length
                                                && ext.Length <= 4)
                                            {
                                                // 再取得したパスを設定
                                                file_info.read_header.path = re_path;
                                            }
                                            else
                                            {
                                                // ヘッダ書き込み：保留
                                                file_create = true;
                                            }
                                        }
                                        else
                                        {
                                            // エラーの場合...

                                            // ヘッダ書き込み：保留
                                            file_create = true;
                                        }
                                    }

                                    // If no path was found, the header is written later, on the
                                    // first data line.
                                    if (!file_create)
                                    {
                                        writer.WriteLine(Info_File_Data.header_make(file_info.read_header.kind
                                            , file_info.read_header.path
                                            , encode));
                                        // Remembers the open section so its end header can be
                                        // written when the section closes, or at end of file.
                                        file_info.write_header = file_info.read_header;
                                    }
                                }
                                else
                                {
                                    // An end marker closes the section currently recorded in
                                    // write_header, then read_header becomes the recorded header.
                                    writer.WriteLine(Info_File_Data.header_end_make(file_info.write_header.kind, file_info.write_header.path));
                                    file_info.write_header = file_info.read_header;
                                }
                            }
                        }
                        else
                        {
                            // ヘッダ処理

                            if (file_info.valid_line_flg)
                            {
                                // 有効のヘッダの場合

                                if (info_flg)
                                {
                                    // 情報ファイルのとき...

                                    if (file_info.write_header == null)
                                    {
                                        // ヘッダ出力するものに関しては、ここで再読み込みして、それでも該当ファイル名が取得できない場合は破棄
                                        if (file_info.read_header == null
                                            && !fname_write)
                                        {
                                            // Data that appears before any section header is
                                            // wrapped in a file_list section named by biko_str.
                                            // This happens only once per call.
                                            writer.WriteLine(Info_File_Data.header_make(Info_File_Data.Header_Kind.file_list,
                                            biko_str
                                            , encode));
                                            // Prevents a second file_list header and signals the
                                            // end-of-file code to close it.
                                            fname_write = true;
                                        }
                                        else if (file_create)
                                        {
                                            // 解析結果で、ファイルのヘッダがない場合の処理

                                            // ファイル名を再度取得する
                                            string f_path = file_info.read_data[0];
                                            // Deferred header: the file name is taken from the
                                            // first field, up to the full-width colon. For
                                            // example, "notes.txt：12" gives "notes.txt", whose
                                            // extension ".txt" is accepted as the header path.
                                            int sep = 0;
                                            // Without a full-width colon the first field is not
                                            // used as a path, and the code falls back to re_path
                                            // or to biko_str.
                                            if (-1 != (sep = f_path.IndexOf("：")))
                                            {
                                                // Keeps only the text before the separator.
                                                f_path = f_path.Substring(0, sep);

                                                // If the extension test fails here, read_header.path
                                                // is left unchanged before the header is written.
                                                string ext = Path.GetExtension(f_path);
                                                if (0 < ext.Length
                                                    && ext.Length <= 4)
                                                {
                                                    // 再取得したパスを設定
                                                    file_info.read_header.path = f_path;
                                                }
                                            }
                                            else if (!string.IsNullOrEmpty(re_path))
                                            {
                                                // Same 1-to-4 extension rule as for start headers. A
                                                // failing re_path is replaced by biko_str so the
                                                // header always gets some path.
                                                string ext = Path.GetExtension(re_path);
                                                if (0 < ext.Length
                                                    && ext.Length <= 4)
                                                {
                                                    // 再取得したパスを設定
                                                    file_info.read_header.path = re_path;
                                                }
                                                else
                                                {
                                                    // 再取得したパスはテキストファイルのものではないのでNG

                                                    // 文字列取得
                                                    file_info.read_header.path = biko_str;
                                                }
                                            }
                                            else
                                            {
                                                // エラーの場合...

                                                // 文字列取得
                                                file_info.read_header.path = biko_str;
                                            }

                                            // The deferred header is written just before the data
                                            // line it belongs to.
                                            writer.WriteLine(Info_File_Data.header_make(file_info.read_header.kind
                                                , file_info.read_header.path
                                                , encode));
                                            // The header is now open and is closed by the next end
                                            // marker or at end of file.
                                            file_info.write_header = file_info.read_header;
                                        }
                                    }

                                    // ライター書き出し
                                    if (first_line_flg && !string.IsNullOrEmpty(file_header))
                                    {
                                        // 現状の指定ファイルの場合は、エラーは抜きにしても、ファイル行が出力されるので
                                        // ヘッダに圧縮ファイルの情報を入れたファイル行が出力されるようになってしまう。
                                        writer.WriteLine(file_header);
                                    }
                                    // Info output rebuilds the line from the parsed fields, with
                                    // line_header as prefix.
                                    writer.WriteLine(line_header + Info_File_Data.line_make(file_info.read_data));

                                    // After the first output line, file_header is never written
                                    // again, even across sections.
                                    first_line_flg = false;
                                }
                                else
                                {
                                    // 旧形式ファイルのとき...

                                    if (write_kind != def.file_write_kind.non)
                                    {
                                        // ライター書き出し
                                        if (first_line_flg && !string.IsNullOrEmpty(file_header))
                                        {
                                            writer.WriteLine(file_header);
                                        }
                                        // Old-format data with a write kind other than non keeps
                                        // only field 4 of the parsed data.
                                        writer.WriteLine(line_header + file_info.read_data[4]);

                                        first_line_flg = false;
                                    }
                                    else
                                    {
                                        // ライター書き出し
                                        if (first_line_flg && !string.IsNullOrEmpty(file_header))
                                        {
                                            writer.WriteLine(file_header);
                                        }
                                        // With kind non the line is copied exactly as read, apart
                                        // from the optional prefix.
                                        writer.WriteLine(line_header + work);

                                        first_line_flg = false;
                                    }
                                }

                                // A valid line ends the chance for the previous invalid line to
                                // serve as a header path.
                                re_path = null;
                            }
                            else
                            {
                                // 無効の場合は、ファイル名が取得できるケースがある
                                re_path = work;

                                // ライター書き出し
                                if (first_line_flg && !string.IsNullOrEmpty(file_header))
                                {
                                    writer.WriteLine(file_header);
                                }
                                // Invalid lines are copied unchanged in every mode and remembered
                                // as candidate paths.
                                writer.WriteLine(work);

                                first_line_flg = false;
                            }
                        }
                    }

                    // Closes a section left open at end of input; otherwise it closes the
                    // file_list wrapper opened for unsectioned data.
                    if (file_info.write_header != null)
                    {
                        // 終了が存在しない場合 < 出力ファイルとしては、終了ヘッダは常に出力するが、命令間で処理の抜けがあった場合に、終了ヘッダがない場合の対策
                        writer.WriteLine(Info_File_Data.header_end_make(file_info.write_header.kind, file_info.write_header.path));
                        file_info.write_header = null;
                    }
                    else
                    {
                        if (fname_write)
                        {
                            // ファイルリストの最後部分の出力
                            writer.WriteLine(Info_File_Data.header_end_make(Info_File_Data.Header_Kind.file_list, biko_str));

                            fname_write = false;
                        }
                    }
                }
            }
            catch
            {
                // Any read or write exception gives false; output already written to writer stays
                // there.
                result = false;
            }

            return result;
        } // file_content_write()

        /// <summary>
        /// Checking the fast-search box enables button3 and, outside initialisation, checks whether
        /// the directory info file is missing or stale and offers to build it.
        /// </summary>
        private void checkBox5_CheckedChanged(object sender, EventArgs e)
        {
            // 高速化検索モードのチェックの反映
            if (WinForms.CheckState.Checked == checkBox5.CheckState)
            {
                // button3 follows the checkbox: enabled when checked, disabled in the else branch.
                this.button3.Enabled = true;

                // The prompt is skipped while init_flg is set, so restoring saved settings does
                // not open dialogs.
                if (!this.init_flg)
                {
                    string message = "「" + checkBox5.Text + "」チェックボックスが変更されました。\n";
                    // A missing file leads to an offer to generate it.
                    if (!File.Exists(this.dir_info_path))
                    {
                        message += "ディレクトリ情報ファイルが生成されておりません。\nディレクトリ情報を生成しますか？";
                    }
                    else
                    {
                        // 現存のファイルのタイムスタンプをチェック
                        FileInfo existing_file = new FileInfo(this.dir_info_path);
                        // A file counts as stale when its last write is more than seven days old.
                        // For example, a file written eight days ago gives AddDays(7) equal to
                        // yesterday, which is earlier than now, so the regenerate prompt is shown.
                        if (existing_file.LastWriteTime.AddDays(7) < DateTime.Now)
                        {
                            message += "ディレクトリ情報ファイルは一週間以上前に生成されたものです。\n正しい検索を行う場合、ディレクトリ情報を再生成してください。\nディレクトリ情報を再生成しますか？";
                        }
                        else
                        {
                            // 問題なし
                            return;
                        }
                    }

                    // Only an explicit Yes starts generation; No leaves the checkbox checked with
                    // the current file.
                    if (DialogResult.Yes == MessageBox.Show(message, "高速検索", MessageBoxButtons.YesNo))
                    {
                        // At least one directory must be checked in Form2's list, or generation is
                        // refused with a message.
                        if (this.Form2Obj.checkedListBox1.CheckedItems.Count == 0)
                        {
                            // ディレクトリの指定がない場合

                            message = "ディレクトリが指定されていません。\n設定ボタンから設定を確認してください。";
                            MessageBox.Show(message, "設定エラー", MessageBoxButtons.OK);

                            return;
                        }

                        Search_Data para = new Search_Data();
                        // Builds the search parameters for both specific-search kinds from two
                        // Form2 checkboxes. A failure stops before dir_info_file_create is called.
                        if (!Search_Data_Set(para, Search_Data.SpecificSearchKind.Both, this.Form2Obj.checkBox10.Checked, this.Form2Obj.checkBox26.Checked))
                        {
                            message = "検索データの生成に失敗しました。";
                            MessageBox.Show(message, "設定エラー", MessageBoxButtons.OK);
                            return;
                        }

                        // 情報ファイルの生成
                        this.dir_info_file_create(para);
                    }
                }
            }
            else
            {
                // Unchecking only disables button3; the info file is left as it is.
                this.button3.Enabled = false;
            }
        }

        /// <summary>
        /// Enter runs the search as if button1 were clicked, and Ctrl+A selects all text in
        /// textBox1.
        /// </summary>
        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keys.Return == e.KeyCode)
            {
                // Enterキー（Return）が押された場合

                // 検索ボタンを起動
                if (this.button1.Enabled)
                {
                    // Guarded by button1.Enabled, so Enter does nothing while searching is not
                    // allowed.
                    button1_Click(sender, e);
                }
            }
            else if ((e.Control && e.KeyCode == Keys.A))
            {
                // Selects all text for Ctrl+A, which a single-line TextBox does not do by default.
                textBox1.SelectAll();
            }
        }

        /// <summary>
        /// Passing SETTING asks setting_window_disp to reopen the last used tab, constrained to the
        /// current mode.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            // 設定
            setting_window_disp(def.setting_tab_index.SETTING);
        }


        // 設定ウィンドウ表示
        private void setting_window_disp(int tab_num)
        {
            // SETTING acts as a request to reuse Form2's remembered tab. An explicit tab index
            // skips the checks and is shown directly.
            if (tab_num == def.setting_tab_index.SETTING)
            {
                // Starts from the tab last selected in Form2, then corrects it when it does not
                // belong to the current mode.
                tab_num = Form2Obj.tab_index;

                // In compress mode only comp and comp_mode are allowed; any other remembered tab
                // becomes comp.
                if (compress_mode)
                {
                    if (tab_num != (int)def.setting_tab_num.comp
                        && tab_num != (int)def.setting_tab_num.comp_mode)
                    {
                        // For example, a remembered jouken tab in compress mode is replaced by
                        // comp.
                        tab_num = (int)def.setting_tab_num.comp;
                    }
                }
                else
                {
                    // In normal mode only jouken, out_file, out_str and disp are allowed; anything
                    // else falls back to jouken.
                    if (tab_num != (int)def.setting_tab_num.jouken
                        && tab_num != (int)def.setting_tab_num.out_file
                        && tab_num != (int)def.setting_tab_num.out_str
                        && tab_num != (int)def.setting_tab_num.disp)
                    {
                        // 一番左側のタブにフォーカスする
                        tab_num = (int)def.setting_tab_num.jouken;
                    }
                }
            }

            // Selecting the tab before Show means the window opens on the chosen page.
            this.Form2Obj.tabControl1.SelectedIndex = tab_num;
            // Show followed by Activate brings an already open settings window to the front.
            this.Form2Obj.Show();
            this.Form2Obj.Activate();

            return;
        } // setting_window_disp()


        // リスト削除
        private void list_delete_proc()
        {
            // Deletes the rows currently selected in listView1 by converting the selection to a
            // list.
            list_delete_proc(item_list_make(listView1.SelectedItems));
        }

        /// <summary>
        /// Sorts each row by its kind. Rows inside archives cannot be deleted and are only
        /// reported; deletable paths go to drive_traccking_and_delete, then rows are coloured and
        /// an undo record is stored.
        /// </summary>
        internal void list_delete_proc(List<ListViewItem> items)
        {
            // path_list and kind_list are filled in step, so kind_list[i] is the value passed for
            // path_list[i].
            List<string> path_list = new List<string>();
            List<int> kind_list = new List<int>();
            try
            {
                // 対象の圧縮ファイルについて注意を入れる
                string arc_list = string.Empty;

                // 削除の対象項目の確認
                foreach (ListViewItem item in items)
                {
                    // The kind column holds display text, which get_disp_kind maps back to the
                    // enum using either display table.
                    def.disp_kind work_kind = get_disp_kind(item.SubItems[(int)def.column_index.kind].Text);
                    string f_path = item.SubItems[(int)def.column_index.path].Text;
                    // The remarks column is parsed so archive rows can name their archive in the
                    // warning.
                    Biko_Data comment_data = new Biko_Data(item.SubItems[(int)def.column_index.bikou].Text);

                    switch (work_kind)
                    {
                    // 指定ファイル検索（リスト保持＆メインの追跡）
                    case def.disp_kind.filesrc:
                    case def.disp_kind.specsrc_nomal:
                    case def.disp_kind.specsrc_easy:
                    case def.disp_kind.specsrc_nomal_arc:
                    case def.disp_kind.specsrc_easy_arc:
                    case def.disp_kind.filesrc_easy:
                    case def.disp_kind.filesrc_easy_arc:
                        // File-search kinds pass 3 for their path.
                        kind_list.Add(3);
                        path_list.Add(f_path);
                        break;

                    // ディレクトリ検索（リスト保持＆メインの追跡（ディレクトリの場合なし））
                    case def.disp_kind.dirsrc_dir:
                    case def.disp_kind.dirsrc_file:
                    case def.disp_kind.dirsrc_info:
                    case def.disp_kind.easysrc_dir:
                    case def.disp_kind.easysrc_file:
                    case def.disp_kind.under_nomal:
                    case def.disp_kind.under_easy:
                        // Directory-search kinds pass 2 for their path.
                        kind_list.Add(2);
                        path_list.Add(f_path);
                        break;

                    // ディレクトリ検索（リスト保持のみ）
                    case def.disp_kind.dirsrc_arc_file:
                    case def.disp_kind.easysrc_arc_file:
                    case def.disp_kind.dirsrc_arc_dir:
                    case def.disp_kind.easysrc_arc_dir:
                    case def.disp_kind.under_arc_nomal:
                    case def.disp_kind.under_arc_easy:
                        // 文字列を追加
                        arc_list += "「" + f_path + "」" + "（" + comment_data.path + "）\n";
                        break;
                    // Information rows are skipped silently.
                    case def.disp_kind.infomation:
                        // 無し
                        break;
                    default:
                        // An unmapped kind, including the -1 result from get_disp_kind, shows a
                        // logic-error message and the row is skipped.
                        MessageBox.Show("ロジックエラー：表示種別");
                        break;
                    }
                }

                // 個数チェック
                if (!string.IsNullOrEmpty(arc_list))
                {
                    // When archive rows were selected along with deletable ones, the user confirms
                    // with OK or cancels the whole deletion.
                    if (path_list.Count > 0)
                    {
                        // 理解しやすい文章を作成して、確認を取る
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
                        // 理解しやすい文章を作成
                        string message = "以下は圧縮ファイル内のファイルのため、削除できません。\n"
                            + "その他に対象はありません。\n\n"
                            + arc_list;

                        // メッセージして終了
                        MessageBox.Show(message, "削除エラー", MessageBoxButtons.OK);

                        // Only archive rows were selected, so after the notice nothing is deleted.
                        return;
                    }
                }
                else if (path_list.Count == 0)
                {
                    // No deletable rows and no archive rows, for example only information rows,
                    // means nothing to do.
                    return;
                }

                // 成功リストのクリア
                using (SelbeZa.common_file.Success_Data ss_data = new SelbeZa.common_file.Success_Data())
                {
                    // トラッキングして削除
                    SelbeZa.common_file.drive_traccking_and_delete(path_list, kind_list, true, true, ss_data);

                    // 削除チェックを付ける
                    del_res_reflect(ss_data, path_list, true);

                    // UNDO実行
                    SelbeZa.common_undo.set_undo_data(SelbeZa.common_file.Ctrl_Kind.delete, ss_data, null);
                    // The Success_Data is disposed when the using block exits; the undo record was
                    // stored before that.
                    return;
                }
            }
            finally
            {
                // Runs on every return path above, including the early returns.
                path_list.Clear();
                path_list = null;
                kind_list.Clear();
                kind_list = null;
            }
        } // list_delete_proc()

        // 削除・相対コピー成功リストの反映
        internal void del_res_reflect(SelbeZa.common_file.Success_Data s_data, List<string> path_list, bool tracking_flg)
        {
            // リスト参照開始番号：常に前回のマッチ位置を +1 ずつ加算して再スタート位置とする
            int start_num = 0;

            // Each success entry is looked up in path_list from start_num on, which assumes
            // successes come in path_list order. For example, with path_list [A, B, C] and
            // successes B then C, B is found at 1, start_num becomes 2, and C is found at 2.
            foreach (SelbeZa.common_file.Ctrl_Data data in s_data.data)
            {
                // 要素番号の取得
                int idx = -1;

                // リストの最初から追跡していく リストは引数のリストを使用する(通常path_list、相対コピーのみsrc_path_list)
                if ((idx = path_list.IndexOf(data.src_path, start_num)) != -1)
                {
                    // 起点パスと成功リストのパスが一致した場合

                    foreach (ListViewItem item in listView1.Items)
                    {
                        // リスト内のパスが一致した場合
                        if (SelbeZa.common_path.path_equals(item.SubItems[(int)def.column_index.path].Text, data.src_path))
                        {
                            // 背景色を削除色に変更
                            item.BackColor = this.delete_color;

                            // Only the first row with an equal path is coloured.
                            break;
                        }
                    }
                }
                else if (tracking_flg)
                {
                    // ドライブ名を除いたパスの取得
                    string partial_path = data.src_path.Substring(Path.GetPathRoot(data.src_path).Length);

                    // 該当のパスがないので、許容するパスから検索してみる
                    for (int i = start_num; i < path_list.Count; i++)
                    {
                        // ドライブ名を除いたパスの取得
                        string partial_path2 = path_list[i].Substring(Path.GetPathRoot(path_list[i]).Length);

                        // Tracking match ignores the drive root and case. For example,
                        // "E:\docs\a.txt" and "D:\docs\a.txt" both reduce to "docs\a.txt" and
                        // match.
                        if (partial_path.ToLower() == partial_path2.ToLower())
                        {
                            // トラッキング色にする
                            idx = i;
                            // The first matching position from start_num is taken.
                            break;
                        }
                    }
                    // A tracked match colours the row listed under the original path_list entry,
                    // not the new location.
                    if (idx != -1)
                    {
                        foreach (ListViewItem item in listView1.Items)
                        {
                            // リスト内のパスが一致した場合
                            if (SelbeZa.common_path.path_equals(item.SubItems[(int)def.column_index.path].Text, path_list[idx]))
                            {
                                // 背景色を削除色
                                item.BackColor = this.delete_color;

                                // 文字色を追跡色
                                item.ForeColor = this.tracking_color;

                                // Tracked rows get the delete background plus the tracking
                                // foreground colour, which undo_res_reflect uses to choose its
                                // comparison.
                                break;
                            }
                        }
                    }
                }

                // 開始番号の調整
                if (idx != -1)
                {
                    // A success with no match, exact or tracked, leaves start_num unchanged.
                    start_num = idx + 1;
                }
            }

            // Rows that matched nothing keep their colours.
            return;
        } // del_res_reflect()

        // 削除取り消し結果の反映
        public void undo_res_reflect(List<string> path_list, bool undo_flg)
        {
            // For each path, the first delete-coloured row that matches it is recoloured; rows
            // with any other background are never touched.
            foreach (string file_path in path_list)
            {
                ListViewItem item_data = null;

                foreach (ListViewItem item in listView1.Items)
                {
                    // Only rows already marked as deleted are candidates.
                    if (item.BackColor == delete_color)
                    {
                        // 削除対象であることがわかった場合...

                        // 判定条件
                        // ① 背景色で判断（削除フラグの判断）
                        // ② 文字色で判断（追跡かどうか）

                        // 追跡処理の場合
                        if (item.ForeColor == this.tracking_color)
                        {
                            // パスからドライブレターを除く
                            string partial_path = file_path.Substring(Path.GetPathRoot(file_path).Length);

                            // パスからドライブレターを除く
                            string partial_path2 = item.SubItems[(int)def.column_index.path].Text.Substring(Path.GetPathRoot(item.SubItems[(int)def.column_index.path].Text).Length);

                            // 一致確認（パスを許容して大文字小文字は無視）
                            if (partial_path.ToLower() != partial_path2.ToLower())
                            {
                                // A different relative path moves on to the next row.
                                continue;
                            }

                            item_data = item;
                            break;
                        }
                        else
                        {
                            // 通常処理（追跡しない場合）
                            // リスト内のパスが一致した場合
                            if (SelbeZa.common_path.path_equals(item.SubItems[(int)def.column_index.path].Text, file_path))
                            {
                                item_data = item;
                                break;
                            }
                        }
                    }
                }

                // A path with no matching delete-coloured row changes nothing.
                if (item_data != null)
                {
                    // undo_flg true shows the row as restored; false marks it deleted again.
                    if (undo_flg)
                    {
                        // 背景色を戻す（取り消し色に変更）
                        item_data.BackColor = this.undo_color;
                    }
                    else
                    {
                        // 背景色を削除色（赤色）
                        item_data.BackColor = this.delete_color;
                    }
                }
                continue;
            }

            return;
        } // undo_res_reflect()

        // 表示種別の取得
        internal def.disp_kind get_disp_kind(string kind_str)
        {
            // The text is looked up first in disp_kind_str_2, then in disp_kind_str. The index
            // found is cast to the enum, so both tables must follow the enum order.
            int disp_kind = Array.IndexOf(def.disp_kind_str_2, kind_str);

            if (disp_kind == -1)
            {
                // 検索 → ラジオボタンの並び替え文字
                disp_kind = Array.IndexOf(def.disp_kind_str, kind_str);
            }
            // When neither table contains the text, the result is (def.disp_kind)(-1).
            return (def.disp_kind)disp_kind;
        } // get_disp_kind()

        // 表示種別
        private string get_disp_kind_str(def.disp_kind kind)
        {
            // radioButton4 selects which display table is used; get_disp_kind accepts text from
            // either table.
            if (!this.Form2Obj.radioButton4.Checked)
            {
                return def.disp_kind_str[(int)kind];
            }
            else
            {
                return def.disp_kind_str_2[(int)kind];
            }
        } // get_disp_kind_str()

        /// <summary>
        /// Opens Form3 with its last list entry selected.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            if (0 < this.Form3Obj.listBox1.Items.Count)
            {
                // Clears any earlier selection so that, in multi-select mode, only the last entry
                // ends up selected.
                this.Form3Obj.listBox1.ClearSelected();
                this.Form3Obj.listBox1.SetSelected(this.Form3Obj.listBox1.Items.Count - 1, true);
            }
            // Show then Activate brings the window to the front even when it is already open.
            this.Form3Obj.Show();
            this.Form3Obj.Activate();
        }
    }
}
