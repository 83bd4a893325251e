/*
 * Wraps the WinForms open, save and folder dialogs so callers get a chosen path back, or a TextBox
 * filled with it. Each dialog picks its start folder and file name from a given path when that
 * path exists on disk, and otherwise from init_path plus a default name. The TextBox helpers pass
 * the box text in and write the result back only on OK. save_file_dialog_to_write also writes a
 * header, prefixed lines and an end line to the chosen file, and can append to an existing file
 * instead of overwriting it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;


namespace SelbeZa
{
    class common_dialog
    {
        /// <summary>
        /// Selects the wording of a dialog; in file_save_dialog, COMPRESS also turns off the file,
        /// path and overwrite checks.
        /// </summary>
        public enum DIALOG_KIND
        {
            DEFAULT,
            COMPRESS
        }

        /// <summary>
        /// ブラウザ起動して、テキストボックスに読込んだファイルのフルパスをセットする。
        /// </summary>
        /// <param name="t_box">テキストボックス</param>
        /// <param name="init_path">初期表示フォルダ</param>
        /// <returns>true:ファイルを取得できました。 false：ファイル取得できなかった。</returns>
        public static bool file_reference(TextBox t_box, string init_path)
        {
            // With no file name, no filter and index -1, the string overload falls back to
            // "default.txt", the three-entry default filter and index 3, and it requires the
            // chosen file to exist.
            return file_reference(t_box, init_path, string.Empty, string.Empty, -1, true);
        }

        /// <summary>
        /// ブラウザ起動して、テキストボックスに読込んだファイルのフルパスをセットする。
        /// </summary>
        /// <param name="t_box">テキストボックス</param>
        /// <param name="init_path">初期表示フォルダ</param>
        /// <param name="init_file">初期表示ファイル名</param>
        /// <param name="filter_str">フィルター拡張子</param>
        /// <param name="filter_index">選択するフィルターの番号（0以下の場合は既定値）</param>
        /// <param name="exists_flg">指定ファイルが存在するかどうか</param>
        /// <returns></returns>
        public static bool file_reference(TextBox t_box, string init_path, string init_file, string filter_str, int filter_index, bool exists_flg)
        {
            bool res_f = false;

            // ダイアログクラス
            OpenFileDialog ofd = new OpenFileDialog();

            // An empty box leaves full_path empty, so neither existence check passes and the
            // dialog starts in init_path; text that is not a valid path makes GetFullPath throw
            // out of this method.
            string full_path = string.Empty;

            // 入力ボックスにデータがある場合
            if (t_box.Text != string.Empty)
            {
                // 指定したパス文字列から、絶対パスを返却
                full_path = System.IO.Path.GetFullPath(t_box.Text);
            }

            // A null result means the user cancelled, and the box text is then left as it was.
            string sel_file = file_reference(full_path, init_path, init_file, filter_str, filter_index, exists_flg);
            if (sel_file != null)
            {
                // フルパスを入力ボックス
                t_box.Text = sel_file;
                res_f = true;
            }

            return res_f;
        }

        /// <summary>
        /// Returns the selected full path, or null when the dialog is closed without OK; the state
        /// of file_path on disk decides the initial folder and file name.
        /// </summary>
        public static string file_reference(string file_path, string init_path, 
            string init_file, string filter_str, int filter_index, bool exists_flg)
        {
            OpenFileDialog ofd = new OpenFileDialog();

            // ダイアログ初期フォルダ＆ファイル まずは存在チェック

            // ファイルが指定されていた場合
            if (File.Exists(file_path))
            {
                // An existing file preselects its own name inside its parent folder; a null or
                // empty file_path fails both checks and ends in the else branch.
                ofd.FileName = common_path.get_file_name(file_path);
                ofd.InitialDirectory = common_path.get_parent_path(file_path);
            }
            // フォルダのみ指定されていた場合
            else if (Directory.Exists(file_path))
            {
                ofd.InitialDirectory = file_path;
            }
            // それ以外で初期化
            else
            {
                // 初期化Wordが指定されている場合
                if (!string.IsNullOrEmpty(init_file))
                {
                    ofd.FileName = init_file;
                }
                else
                {
                    // デフォルト名設定
                    ofd.FileName = "default.txt";
                }
                // The init_path fallback is used only when file_path names neither an existing
                // file nor an existing folder.
                ofd.InitialDirectory = init_path;
            }

            // ダイアログフィルター
            if (!string.IsNullOrEmpty(filter_str))
            {
                ofd.Filter = filter_str;
            }
            else
            {
                // This default has three filter pairs, so the default index 3 selects all files.
                ofd.Filter = "テキストファイル(*.txt)|*.txt|csvファイル(*.csv)|*.csv|すべてのファイル(*.*)|*.*";
            }

            // ダイアログ選択フィルター
            if (filter_index > 0)
            {
                // FilterIndex counts from 1, which is why zero and negative values fall back to
                // the default.
                ofd.FilterIndex = filter_index;
            }
            else
            {
                ofd.FilterIndex = 3;
            }

            // ダイアログ固定値
            ofd.Title = "開くファイルを選択してください";
            ofd.RestoreDirectory = true;	    // ダイアログを開くたびに、以前のディレクトリを復元する。

            //存在しないファイルの名前が指定された場合に警告を表示する
            ofd.CheckFileExists = exists_flg;
            //存在しないパスが指定された場合に警告を表示する
            ofd.CheckPathExists = true;

            // ダイアログApp表示
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                // With CheckFileExists set from exists_flg, a false flag lets a name that does not
                // exist come back here.
                return ofd.FileName;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// ブラウザ起動して、テキストボックスに読込んだフォルダのフルパスをセットする。
        /// </summary>
        /// <param name="t_box">テキストボックス</param>
        /// <param name="init_path">初期表示フォルダ</param>
        public static bool dir_reference_to_TextBox(System.Windows.Forms.TextBox t_box, string init_path)
        {
            //後処理：ダイアログ表示
            string path = dir_reference(DIALOG_KIND.DEFAULT, t_box.Text, init_path);

            // Cancel gives null from dir_reference, so the box is changed only when a folder was
            // actually chosen.
            if (!string.IsNullOrEmpty(path))
            {
                // テキストボックスにフルパスを表示
                t_box.Text = path;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the chosen folder path, or null on cancel; path may be a folder or a file, and
        /// for a file its parent folder is preselected.
        /// </summary>
        public static string dir_reference(DIALOG_KIND kind, string path, string init_path)
        {
            //フォルダ選択ダイアログ
            FolderBrowserDialog f_brows = new FolderBrowserDialog();
            string res_path = null;

            // ルートフォルダはデスクトップ
            f_brows.RootFolder = Environment.SpecialFolder.Desktop;

            // An existing folder comes first, then an existing file's parent, and init_path is
            // used for anything else, including null or empty path.
            if (Directory.Exists(path))
            {
                f_brows.SelectedPath = path;
            }
            else if (File.Exists(path))
            {
                f_brows.SelectedPath = common_path.get_parent_path(path);
            }
            else
            {
                f_brows.SelectedPath = init_path;
            }
            

            // COMPRESS changes only the description text, asking for the destination folder of an
            // extraction.
            if (kind == DIALOG_KIND.COMPRESS)
            {
                f_brows.Description = "解凍先のフォルダを指定してください。";
            }
            else
            {
                f_brows.Description = "フォルダを指定してください。";
            }


            // ルート以下のディレクトリ作成ボタンの表示
            f_brows.ShowNewFolderButton = true;

            // ダイアログApp表示
            if (f_brows.ShowDialog() == DialogResult.OK)
            {
                // res_path stays null unless the dialog ends with OK.
                res_path = f_brows.SelectedPath;
            }

            return res_path;
        }

        /// <summary>
        /// Passes null for s_data, so the created file is not recorded anywhere.
        /// </summary>
        public static bool save_file_dialog_to_write(string init_path, Encoding encode,
            string header_str, string line_header_str, List<string> out_put_str, string end_str, bool postscript_check)
        {
            return save_file_dialog_to_write(init_path, encode, header_str, line_header_str, out_put_str, end_str,
                postscript_check, null);
        }
        /// <summary>
        /// Shows a save dialog and writes header_str, each out_put_str line with line_header_str in
        /// front, then end_str to the chosen file; returns true only after the file is written and
        /// closed.
        /// </summary>
        public static bool save_file_dialog_to_write(string init_path, Encoding encode,
            string header_str, string line_header_str, List<string> out_put_str, string end_str, bool postscript_check,
            common_file.Success_Data s_data)
        {
            bool res_f = false;

            // The start folder and the "新しいファイル.txt" name are fixed here, whatever content is
            // about to be written.
            SaveFileDialog sfd = new SaveFileDialog();

            //ダイアログ初期化
            sfd.FileName = "新しいファイル.txt";
            sfd.InitialDirectory = init_path;

            //ダイアログフィルター
            sfd.Filter = "テキストファイル(*.txt)|*.txt|すべてのファイル(*.*)|*.*";
            //ダイアログ固定
            sfd.FilterIndex = 1;
            sfd.Title = "保存先のファイルを選択してください";
            // With postscript_check set, the path check is turned off and the overwrite or append
            // choice is made by the custom box below.
            sfd.RestoreDirectory = true;

            //既に存在するファイル名を指定した場合に警告するかどうか
            sfd.OverwritePrompt = true;
            //存在しないパスが指定された場合に警告を表示するかどうか
            sfd.CheckPathExists = !postscript_check;


            // 保存先ダイアログ
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                // ファイル存在判定
                bool add_f = false;
                // Only when postscript_check is true and the file already exists does the
                // three-button box appear; a new file is always created from scratch.
                if (postscript_check && File.Exists(sfd.FileName))
                {
                    string msg = "すでにファイル「" + sfd.FileName + "」は存在します。上書きしますか？";

                    common_form.ButtonTextCustomizableMessageBox s_box = new common_form.ButtonTextCustomizableMessageBox();

                    s_box.ButtonText.Yes = "上書き";
                    s_box.ButtonText.No = "追記";
                    s_box.ButtonText.Cancel = "キャンセル";

                    // Yes (上書き) keeps add_f false so the StreamWriter truncates the file, No (追記)
                    // sets add_f so it appends, and Cancel returns false before anything is
                    // written.
                    DialogResult ans = s_box.Show(msg, "上書き確認", MessageBoxButtons.YesNoCancel);

                    // キャンセルの場合、リターンFALSE
                    if (ans == DialogResult.Yes)
                    {
                        add_f = false;
                    }
                    else if (ans == DialogResult.No)
                    {
                        add_f = true;
                    }
                    else
                    {
                        return false;
                    }
                }

                //エンコード未指定の場合は既定のエンコードを使用する
                if (encode == null)
                {
                    // When no encoding is given, the choice is delegated to common_encode using
                    // the chosen file name.
                    encode = common_encode.get_file_encode_default(sfd.FileName);
                }

                //指定した文字エンコーディングで出力する　append
                StreamWriter out_f = new StreamWriter(sfd.FileName, add_f, encode);

                // The file is recorded as created before any line is written, right after the
                // writer has opened it.
                if (s_data != null)
                {
                    s_data.Add(common_file.Ctrl_Kind.create, string.Empty, sfd.FileName, false, false);
                }

                // 先頭行がある場合
                if (!string.IsNullOrEmpty(header_str))
                {
                    out_f.WriteLine(header_str);
                }

                // For example, line_header_str "# " with lines "a" and "b" writes "# a" and "# b";
                // an empty list writes only the header and end lines.
                foreach (string line in out_put_str)
                {
                    string ln_str;
                    // 行頭文字列がある場合
                    if (!string.IsNullOrEmpty(line_header_str))
                    {
                        ln_str = line_header_str + line;
                    }
                    else
                    {
                        ln_str = line;
                    }
                    out_f.WriteLine(ln_str);
                }

                // 最終行がある場合
                if (!string.IsNullOrEmpty(end_str))
                {
                    out_f.WriteLine(end_str);
                }

                //閉じる
                out_f.Close();

                // Cancelling the save dialog skips all writing and leaves res_f false.
                res_f = true;
            }

            return res_f;
        }


        /// <summary>
        /// Returns the chosen save path, or null on cancel; file_path, filter_str and extension
        /// decide the initial name, folder and selected filter entry.
        /// </summary>
        public static string file_save_dialog(DIALOG_KIND kind, string file_path, string init_path, string filter_str, string extension)
        {
            string res_f = null;

            // ダイアログクラス
            SaveFileDialog sfd = new SaveFileDialog();

            // Step1：デフォルト設定
            // ダイアログ初期フォルダ＆ファイル まずは存在チェック

            // ① ファイル指定される、フォルダ存在OK
            if (!string.IsNullOrEmpty(file_path))
            {
                // ファイルが指定されていた場合
                if (File.Exists(file_path))
                {
                    sfd.FileName = common_path.get_file_name(file_path);
                    sfd.InitialDirectory = common_path.get_parent_path(file_path);
                }
                // フォルダのみ指定されていた場合
                else if (Directory.Exists(file_path))
                {
                    sfd.InitialDirectory = file_path;
                }
                else
                {
                    // A path that does not exist keeps its file name, and its parent folder is
                    // used only if that folder exists, otherwise init_path.
                    sfd.FileName = common_path.get_file_name(file_path);
                    if (Directory.Exists(common_path.get_parent_path(file_path)))
                        sfd.InitialDirectory = common_path.get_parent_path(file_path);
                    else
                        sfd.InitialDirectory = init_path;
                }
            }
            // それ以外で初期化
            else
            {
                // 拡張子指定されている場合
                if (!string.IsNullOrEmpty(extension))
                {
                    // 重複してる可能性も
                    sfd.FileName = "新しいファイル" + extension;
                }
                else
                {
                    // Without an extension, the default name uses .txt, which matches the first
                    // entry of the default filter.
                    sfd.FileName = "新しいファイル.txt";
                }
                sfd.InitialDirectory = init_path;
            }

            // ダイアログフィルター
            if (!string.IsNullOrEmpty(filter_str))
            {
                sfd.Filter = filter_str;
            }
            else
            {
                // The same three-entry default filter as the open dialog; index 3 below selects
                // all files.
                sfd.Filter = "テキストファイル(*.txt)|*.txt|csvファイル(*.csv)|*.csv|すべてのファイル(*.*)|*.*";
            }

            // ダイアログ選択フィルター
            // フィルターstr指定 かつ 拡張子指定の場合
            if (!string.IsNullOrEmpty(filter_str))
            {
                if (!string.IsNullOrEmpty(extension))
                {
                    // フィルター解析
                    int extension_index = filter_str.IndexOf("|*" + extension);

                    // Counts the "|*" patterns up to the one that matches the extension, and that
                    // count is the 1-based filter index; e.g. "Text(*.txt)|*.txt|CSV(*.csv)|*.csv"
                    // with ".csv" finds the first "|*" at 11, then the match at 28, which gives
                    // loop 2.
                    int count = 0;
                    int loop = 0;
                    if (extension_index != -1)
                    {
                        for (; ; )
                        {
                            loop++;
                            count = filter_str.IndexOf("|*", count);
                            if (extension_index <= count)
                            {
                                break;
                            }

                            // If no further "|*" is found before reaching the match, the index
                            // falls back to the first entry.
                            if (count == -1)
                            {
                                loop = 1;
                                break;
                            }

                            // Steps one character past the current match so that the next IndexOf
                            // finds the following "|*".
                            count++;
                        }
                    }
                    else
                    {
                        // An extension that does not appear as "|*" plus the extension in the
                        // filter selects the first entry.
                        loop = 1;
                    }

                    sfd.FilterIndex = loop;
                }
                else
                {
                    sfd.FilterIndex = 1;
                }
            }
            else
            {
                // With the default filter, the all-files entry is selected even when an extension
                // was given.
                sfd.FilterIndex = 3;
            }

            // ダイアログ固定



            sfd.RestoreDirectory = true;	    // ダイアログを開くたびに、以前のディレクトリを復元する。


            // 分類対応
            if (kind == DIALOG_KIND.COMPRESS)
            {
                // For COMPRESS the dialog accepts any name, including a new folder path or an
                // existing file, without warnings.
                sfd.CheckFileExists = false;            // 存在しないファイルの名前が指定された場合に警告を表示しない
                sfd.CheckPathExists = false;
                sfd.OverwritePrompt = false;
                sfd.Title = "保存先の圧縮ファイルを指定してください";
            }
            else
            {
                sfd.Title = "保存先のファイルを選択してください";
            }

            // 保存先ダイアログ
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                // res_f holds the path string despite its name, and stays null unless the dialog
                // ends with OK.
                res_f = sfd.FileName;
            }

            return res_f;
        }


    }
}
