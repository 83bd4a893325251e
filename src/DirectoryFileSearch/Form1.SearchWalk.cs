/*
 * Searches file names, directory names, archive entries and lines of text files for a search
 * pattern, and builds the directory information file used by later searches. The searches run on a
 * BackgroundWorker, and results go out through list_add_proc and result_disp_proc. dir_search_proc
 * either reads the information file through search_file, or has search_dir walk each folder
 * recursively. search_dir sends archives to search_arc and specified files to search_file.
 * search_arc lists archive entries and extracts specified files through search_arc_file, which
 * waits on the uncomp_waiting and uncomp_ret fields that uncomp_wait_set and uncomp_end maintain.
 * button3_Click starts backgroundWorker1_DoWork, which writes a temporary file and renames it onto
 * dir_info_path.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

using common = SelbeZa.common;
using common_path = SelbeZa.common_path;
using common_file = SelbeZa.common_file;
using common_encode = SelbeZa.common_encode;
using common_form = SelbeZa.common_form;
using common_compress = SelbeZa.common_compress;
using Form_Progress = SelbeZa.Form_Progress;

namespace DirectoryFileSearch
{
  public partial class Form1 : Form
  {
    // 文字列検索処理
    private bool search_file(DoWorkEventArgs e, BackgroundWorker bgWorker, Search_Exec_Param para, string file_path_str, string base_path, Encoding encode, def.file_src_kind proc_kind, string arc_path = null)
    {
      // Holds the raw line that was just read; when the line has no structured form, the whole
      // line is what gets searched.
      string list_str;
      StreamReader sr = null;
      // The file path most recently announced by a non-data line of a directory information file,
      // used to detect when the lines start belonging to another file.
      string before_file_path = null;
      // Once set, every data line is ignored until a non-data line yields no read path; a new
      // matching path does not clear it.
      bool under_skip_flg = false; // true:配下処理しない
      // Receives the encoding of the specified-file entry that matched; specified_file_match
      // writes it by reference.
      Encoding spec_encode = common_encode.default_encode;

      try
      {
        // When Form2Obj.checkBox27 is checked, a file whose name matches para.out_file as a
        // wildcard, or whose full path matches it, is skipped. Returning true means the skip is
        // not treated as a failure.
        if (Form2Obj.checkBox27.Checked)
        {
          // スキップする場合
          if ( common.wild_str_match(common_path.get_file_name(file_path_str), para.out_file) || common_path.path_match(file_path_str, para.out_file))
          {
            return true;
          }
        }

        // A missing file is reported as an information row and returns true, so the caller keeps
        // going.
        if (!File.Exists(file_path_str))
        {
          list_add_proc(bgWorker, para, def.disp_kind.infomation, string.Empty, "ファイル指定検索対象「" + file_path_str + "」がありません。スキップします。");
          return true;
        }

        // システムファイル・隠しファイルのオミットを確認
        FileAttributes files_attributes = File.GetAttributes(file_path_str);
        // The attribute test masks a single flag, so a file that is both system and hidden is
        // checked against both settings: Form2Obj.checkBox3 for system files and
        // Form2Obj.checkBox2 for hidden ones.
        if (((int)FileAttributes.System & (int)files_attributes) == (int)FileAttributes.System)
        {
          if (CheckState.Checked == Form2Obj.checkBox3.CheckState)
          {
            return true;
          }
        }
        if (((int)FileAttributes.Hidden & (int)files_attributes) == (int)FileAttributes.Hidden)
        {
          if (CheckState.Checked == Form2Obj.checkBox2.CheckState)
          {
            return true;
          }
        }

        // テキストファイルでない場合はリストには表示しない
        if (!common_file.IsTextFile(file_path_str))
        {
          // A non-text file produces only an information row. It still returns true, so the caller
          // does not treat it as a failure.
          string tmp = "ファイル指定検索対象「" + file_path_str + "」はテキストファイルではありません。スキップします。";
          list_add_proc(bgWorker, para, def.disp_kind.infomation, string.Empty, tmp);
          return true;
        }

        // エンコードが不明とき
        if (null == encode)
        {
          // とりあえずエンコードを取得
          encode = common_encode.get_file_encode_default(file_path_str);
        }

        // 対象ファイルを開く
        sr = new StreamReader(file_path_str, encode);
      }
      catch (Exception ex)
      {
        // Every exception raised by the checks above or by opening the reader ends up here. The
        // reader is created last, so there is nothing open to close before returning false.
        MessageBox.Show("検索対象「" + file_path_str + "」をオープン時エラーが発生しました。\n" + ex.Message, "ファイル検索エラー", MessageBoxButtons.OK);
        return false;
      }
      // Reached only if construction yielded no reader; false tells callers the file was not
      // searched.
      if (null == sr)
      {
        return false;
      }

      // 配下情報種別を選択
      def.disp_kind kind = def.disp_kind.filesrc;
      string bace_sep_path = string.Empty;
      // Maps the source kind to the display kind for result rows, and to the prefix written before
      // each line number. For example, spec_nomal joins the file path with base_path through
      // base_sep_add. The archive kinds use arc_path, the path inside the archive, instead of the
      // temporary extracted file. dir_info uses an empty prefix because each of its lines carries
      // its own path.
      switch (proc_kind)
      {
        case def.file_src_kind.file:
          kind = def.disp_kind.filesrc;
          bace_sep_path = file_path_str;
          break;
        case def.file_src_kind.dir_info:
          kind = def.disp_kind.dirsrc_info;
          bace_sep_path = string.Empty;
          break;
        case def.file_src_kind.spec_nomal:
          kind = def.disp_kind.specsrc_nomal;
          bace_sep_path = Info_File_Data.base_sep_add(file_path_str, base_path);
          break;
        case def.file_src_kind.spec_easy:
          kind = def.disp_kind.specsrc_easy;
          bace_sep_path = Info_File_Data.base_sep_add(file_path_str, base_path);
          break;
        case def.file_src_kind.spec_nomal_arc:
          kind = def.disp_kind.specsrc_nomal_arc;
          bace_sep_path = Info_File_Data.base_sep_add(arc_path, base_path);
          break;
        case def.file_src_kind.spec_easy_arc:
          kind = def.disp_kind.specsrc_easy_arc;
          bace_sep_path = arc_path;
          break;
        case def.file_src_kind.file_easy:
          kind = def.disp_kind.filesrc_easy;
          bace_sep_path = file_path_str;
          break;
        case def.file_src_kind.file_arc:
          kind = def.disp_kind.filesrc_arc;
          bace_sep_path = arc_path;
          break;
        case def.file_src_kind.file_easy_arc:
          kind = def.disp_kind.filesrc_easy_arc;
          bace_sep_path = arc_path;
          break;
        // For an unknown kind, kind stays filesrc and the prefix stays empty after the message
        // box.
        default:
          MessageBox.Show("ロジックエラー：ファイル検索種別");
          break;
      }

      // Parses every line and also keeps state across lines, such as the header and the last
      // search path, so a single instance must be used for the whole file.
      Info_File_Data info_file_data = new Info_File_Data();
      int count = 0;  // 行カウンタ
      // Peek returns -1 at end of stream, so the loop ends after the last line.
      while (0 <= sr.Peek())
      {
        // The counter goes up before the empty-line check, so it always equals the 1-based line
        // number used in the result notes.
        count++;
        // On cancel the reader is closed here, because the normal close after the loop is not
        // reached.
        if (bgWorker.CancellationPending)
        {
          e.Cancel = true;
          sr.Close();
          return false;
        }
        list_str = sr.ReadLine();

        // Empty lines are skipped but still counted, which keeps later line numbers correct.
        if (string.Empty == list_str)
        {
          continue;
        }

        // 情報ファイル行の解析
        if (!info_file_data.get_info_file_date(list_str, kind, bace_sep_path))
        {
          // ディレクトリ情報ファイルの場合、対象ファイルの切り替わりを確認
          if (def.file_src_kind.dir_info == proc_kind)
          {
            // A non-data line may name the file whose entries follow. Each time the path changes,
            // the code decides whether the following data lines are skipped. With dir_spec,
            // specified-file search is off, so lines under every file entry are skipped.
            string read_path = info_file_data.get_read_file_path(1, false);
            if (!string.IsNullOrEmpty(read_path))
            {
              if (!common_path.path_equals(before_file_path, read_path))
              {
                // 指定ファイルでない場合は配下を処理しない
                if (def.spec_kind.dir_spec == para.spec_kind || !specified_file_match(para, read_path, ref spec_encode))
                {
                  under_skip_flg = true;
                }
                before_file_path = read_path;
              }
            }
            else
            {
              // A non-data line without a path ends the current file's block, so tracking resets
              // and data lines are processed again.
              before_file_path = null;
              under_skip_flg = false;
            }
          }
        }
        else if (!under_skip_flg)
        {
          // 拡張データ情報ファイル
          int index = -1;
          string target_str;
          // valid_line_flg means the line parsed into read_data fields. Otherwise the whole raw
          // line is searched starting at offset 0.
          if (info_file_data.valid_line_flg)
          {
            // Filters records by kind. Directory records need checkBox6 and file records need
            // checkBox3. Archive records also need para.in_arc_search. Specified-file content
            // records need specified search to be enabled, and their read_data[3] must match a
            // specified pattern. A continue drops the line without output.
            switch (info_file_data.kind)
            {
              // ディレクトリ検索は除外
              case def.disp_kind.dirsrc_dir:
                if (!checkBox6.Checked) { continue; }
                break;
              case def.disp_kind.dirsrc_file:
                if (!checkBox3.Checked) { continue; }
                break;
              case def.disp_kind.dirsrc_arc_file:
                if (!para.in_arc_search) { continue; }
                if (!checkBox3.Checked) { continue; }
                break;
              case def.disp_kind.dirsrc_arc_dir:
                if (!para.in_arc_search) { continue; }
                if (!checkBox6.Checked) { continue; }
                break;
              case def.disp_kind.specsrc_nomal:
                if (def.spec_kind.dir_spec == para.spec_kind) { continue; }
                if (!specified_file_match(para, info_file_data.read_data[3], ref spec_encode)) { continue; }
                break;
              case def.disp_kind.specsrc_nomal_arc:
                if (def.spec_kind.dir_spec == para.spec_kind || !para.in_arc_spec_search || !specified_file_match(para, info_file_data.read_data[3], ref spec_encode)) { continue; }
                break;
              default:
                break;
            }

            // read_data[4] holds the path text. index receives the offset of the searched part
            // within it, so hit positions can be mapped back to the full field.
            target_str = get_target_str(para, info_file_data.read_data[4], ref index);
          }
          else
          {
            target_str = list_str;
            index = 0;
          }

          if (!string.IsNullOrEmpty(target_str))
          {
            // 結果表示
            int result_start_index;
            // search_proc returns the start index of the hit, or -1 when there is none.
            if (-1 != (result_start_index = search_proc(para, target_str, index)))
            {
              // 配下表示指定時の処理
              if (radioButton2.Checked || radioButton3.Checked)
              {
                // Stays true when this hit should become the reference path that later hits are
                // compared against. It is cleared only for a direct child that is kept for
                // display.
                bool base_path_last_flg = true;
                // The path of the previous hit, as stored by set_before_search_path.
                string base_path_last = info_file_data.get_before_search_path(1, true);
                if (!string.IsNullOrEmpty(base_path_last))
                {
                  // 親検索対象
                  if (def.disp_kind.dirsrc_arc_dir == info_file_data.kind || def.disp_kind.dirsrc_arc_file == info_file_data.kind || def.disp_kind.specsrc_nomal_arc == info_file_data.kind)
                  {
                    // 除外判定
                    Biko_Data biko_data = new Biko_Data(info_file_data.read_data[3]);
                    // For archive records, a record whose note path equals the previous hit's
                    // path, or lies below it, is dropped. With base C:\a, the path C:\a\b has a
                    // separator at index 4 and is dropped. C:\ab has 'b' there and is kept.
                    if (biko_data.path.IndexOf(base_path_last, StringComparison.CurrentCultureIgnoreCase) == 0)
                    {
                      // （親から下の結果か判定して、結果であった場合除外）
                      if (biko_data.path.Length == base_path_last.Length
                        || (biko_data.path.Length > base_path_last.Length && (biko_data.path[base_path_last.Length] == Path.DirectorySeparatorChar || biko_data.path[base_path_last.Length - 1] == Path.DirectorySeparatorChar)))
                      {
                        continue;
                      }
                    }
                  }

                  // 直下判定
                  string work_str = info_file_data.read_data[4];
                  // The record's path must be longer than the reference path and start with it,
                  // ignoring case, before it is treated as lying beneath the previous hit.
                  if ((work_str.Length > base_path_last.Length) && (work_str.IndexOf(base_path_last, StringComparison.CurrentCultureIgnoreCase) == 0))
                  {
                    // 比較対象の前半一致
                    if (work_str[base_path_last.Length] == Path.DirectorySeparatorChar || work_str[base_path_last.Length - 1] == Path.DirectorySeparatorChar)
                    {
                      // With radioButton3, everything beneath the previous hit is dropped. With
                      // radioButton2, only the next level down is kept.
                      if (radioButton3.Checked)
                      {
                        continue; // 直下指定時はスキップ
                      }
                      else
                      {
                        // 直下指定以外
                        string work_str2 = work_str.Substring(base_path_last.Length);
                        // The remainder after the reference path goes through path_sep_trim before
                        // the separator test. If it still contains a separator, the record is more
                        // than one level down and is skipped.
                        work_str2 = common_path.path_sep_trim(work_str2);
                        if (-1 != work_str2.IndexOf(Path.DirectorySeparatorChar))
                        {
                          continue; // 下層ならスキップ
                        }

                        // 直下のディレクトを表示に変更
                        switch (info_file_data.kind)
                        {
                          case def.disp_kind.dirsrc_dir:
                          case def.disp_kind.dirsrc_file:
                            // Rewrites the kind field, stored as an integer string in
                            // read_data[0], so that the row is shown as an entry beneath the hit
                            // rather than as a hit. Other kinds keep their original value.
                            info_file_data.read_data[0] = ((int)def.disp_kind.under_nomal).ToString();
                            break;
                          case def.disp_kind.dirsrc_arc_file:
                          case def.disp_kind.dirsrc_arc_dir:
                            info_file_data.read_data[0] = ((int)def.disp_kind.under_arc_nomal).ToString();
                            break;
                          default:
                            break;
                        }
                        // A direct child keeps the old reference path, so its siblings are
                        // compared against the same parent hit.
                        base_path_last_flg = false;
                      }
                    }
                  }
                }
                // 次回判定用ベースパスを格納
                if (base_path_last_flg)
                {
                  // Every other hit becomes the parent reference for the lines that follow.
                  info_file_data.set_before_search_path(info_file_data.read_data[4], 1, true);
                }
              }

              // ディレクトリ情報ファイルからの場合、リストの情報を書き替える
              if (info_file_data.valid_line_flg)
              {
                // When the file has a header, only a file_list header rewrites the note in
                // read_data[3]; other header kinds leave it as read. The column appended is
                // get_path_index() plus the hit offset, which gives the position in the whole
                // line.
                if (info_file_data.read_header != null)
                {
                  // 圧縮ファイルのリスト情報の場合
                  if (info_file_data.read_header.kind == Info_File_Data.Header_Kind.file_list)
                  {
                    // ヘッダデータ情報ありの場合
                    if (!string.IsNullOrEmpty(info_file_data.read_header.path) && info_file_data.read_header.path != "不明")
                    {
                      // The header path is used unless it is empty or the literal placeholder 不明.
                      info_file_data.read_data[3] = info_file_data.read_header.path + Form1.Biko_Data.get_line_num_str(count, (info_file_data.get_path_index() + result_start_index), false);
                    }
                    else
                    {
                      // Without a usable header path, the prefix chosen by the kind switch is used
                      // instead.
                      info_file_data.read_data[3] = bace_sep_path + Form1.Biko_Data.get_line_num_str(count, (info_file_data.get_path_index() + result_start_index), false);
                    }
                  }
                }
                else
                {
                  // Without a header, the line and column are appended to the note already in the
                  // record.
                  info_file_data.read_data[3] = info_file_data.read_data[3] + Form1.Biko_Data.get_line_num_str(count, (info_file_data.get_path_index() + result_start_index), false);
                }

                // Adds the parsed record, including the rewritten kind and note, as one result
                // row.
                list_add_proc(bgWorker, para, info_file_data.read_data);
              }
              else
              {
                // ノーマルリストの場合
                list_add_proc(bgWorker, para, kind, list_str, bace_sep_path + Form1.Biko_Data.get_line_num_str(count, result_start_index, true));
              }
            }
          }
        }
      } // while

      // Reached after the last line; cancel and open failures return earlier.
      sr.Close();

      return true;
    }

    /// <summary>
    /// Selects the part of the path to search and sets base_index to where that part starts, so a
    /// hit offset can be turned into a position in the full path. For example, in file_name mode,
    /// C:\a\b.txt has its last separator at index 4, so "b.txt" is searched and base_index becomes
    /// 5.
    /// </summary>
    private string get_target_str(Search_Exec_Param para, string path, ref int base_index)
    {
      string src_target_str = null;
      // base_index is reset first, so whole-path modes report offsets from 0.
      base_index = 0;
      int index;

      if (para.search_range == Search_Exec_Param.Search_Range.file_name)
      {
        src_target_str = common_path.get_file_name(path);
        index = path.LastIndexOf(Path.DirectorySeparatorChar);
        if (index != -1)
        {
          base_index = index + 1;
        }
      }
      else if (para.search_range == Search_Exec_Param.Search_Range.set_after)
      {
        // In set_after mode only the text after the first base separator is searched. base_index
        // is set to the position after the separator, where the returned text starts.
        src_target_str = path;
        index = src_target_str.IndexOf(Info_File_Data.base_sep);
        if (index != -1)
        {
          src_target_str = src_target_str.Substring(index + Info_File_Data.base_sep.Length);
          base_index = index + Info_File_Data.base_sep.Length;
        }
      }
      else
      {
        // Any other range searches the whole path with offset 0.
        src_target_str = path;
      }
      return src_target_str;
    }

    // ディレクトリ検索処理
    private void dir_search_proc(DoWorkEventArgs e, BackgroundWorker bgWorker, Search_Exec_Param para, int init_count)
    {
      // Starts at 1, so the first folder is reported at init_count plus 1.
      int count = 1;
      // Set by button3_Click once generation of the information file has started.
      if (dir_info_flg)
      {
        result_disp_proc(bgWorker, def.disp_kind.disp, init_count, "ディレクトリ情報ファイル", string.Empty);

        // Polls once every 1000 ms while under_generation is true, and checks cancel on every pass
        // and again after the loop, so a cancel during the last wait is not lost.
        while (under_generation)
        {
          if (bgWorker.CancellationPending)
          {
            e.Cancel = true;
            return;
          }
          common.Delay(1000);
        }
        if (bgWorker.CancellationPending)
        {
          e.Cancel = true;
          return;
        }

        // Raised while the information file is read. The same field is passed by reference to
        // common_file.file_rename when a newly generated file replaces the old one.
        use_dir_info_file = true;
        // The information file serves as both the file and its base. para.info_encode may be null,
        // in which case search_file detects the encoding itself. The returned value is not
        // checked.
        search_file(e, bgWorker, para, dir_info_path, dir_info_path, para.info_encode, def.file_src_kind.dir_info);
        use_dir_info_file = false;
        // Moves the progress count to init_count plus the number of folders, the same place a
        // folder walk would end.
        result_disp_proc(bgWorker, def.disp_kind.disp, (init_count + para.dir_search.Count), string.Empty, string.Empty);
      }
      else
      {
        // Without an information file, each folder is walked live and is its own base path.
        foreach (string tmp in para.dir_search)
        {
          result_disp_proc(bgWorker, def.disp_kind.disp, (init_count + count++), tmp, string.Empty);

          if (bgWorker.CancellationPending)
          {
            e.Cancel = true;
            return;
          }

          // A false result comes only from an unexpected error in search_dir; missing or denied
          // folders return true.
          if (!search_dir(e, bgWorker, para, tmp, tmp, def.dir_src_kind.nomal))
          {
            list_add_proc(bgWorker, para, def.disp_kind.infomation, string.Empty, "ディレクトリ検索に失敗(" + tmp + ")");
          }
        }
      }
    }

    /// <summary>
    /// Returns true for a missing folder, for cancel and for access denial. It returns false only
    /// when another exception escapes the entry loop. Each entry's own errors are caught inside the
    /// loop and reported, and the walk continues.
    /// </summary>
    private bool search_dir(DoWorkEventArgs e, BackgroundWorker bgWorker, Search_Exec_Param para, string path, string base_path, def.dir_src_kind kind)
    {
      try
      {
        // 存在チェック
        if (!Directory.Exists(path))
        {
          list_add_proc(bgWorker, para, def.disp_kind.infomation, string.Empty, "ディレクトリ指定検索対象「" + path + "」がありません。スキップします。");
          return true;
        }
        // All entries are gathered up front, with files and folders mixed in one array.
        string[] ary_str = Directory.GetFileSystemEntries(path, "*");
        foreach (string str in ary_str)
        {
          // ユーザーからのキャンセルを確認
          if (bgWorker.CancellationPending)
          {
            e.Cancel = true;
            // Cancel returns true; callers see it through e.Cancel and CancellationPending rather
            // than through the result.
            return true;
          }

          try
          {
            // Joins the entry path with base_path, which marks where the base ends for set_after
            // searches and for display.
            string str_sep = Info_File_Data.base_sep_add(str, base_path);

            // システムファイル・隠しファイルのオミットを確認
            FileAttributes files_attributes = File.GetAttributes(str);
            if (((int)FileAttributes.System & (int)files_attributes) == (int)FileAttributes.System)
            {
              if (CheckState.Checked == Form2Obj.checkBox3.CheckState)
              {
                continue;
              }
            }
            if (((int)FileAttributes.Hidden & (int)files_attributes) == (int)FileAttributes.Hidden)
            {
              if (CheckState.Checked == Form2Obj.checkBox2.CheckState)
              {
                continue;
              }
            }

            // Inside a directory that already hit under radioButton2, every entry is listed as an
            // under-entry without matching. The continue comes before the directory branch, so
            // there is no deeper recursion from here.
            if (def.dir_src_kind.easy_hit == kind)
            {
              // 簡単検索で、ディレクトリ名抽出ヒットの場合
              list_add_proc(bgWorker, para, def.disp_kind.under_easy, str, string.Empty);
              continue;
            }
            else if (def.dir_src_kind.nomal_hit == kind)
            {
              // ヒットしたディレクトリの配下の場合
              list_add_proc(bgWorker, para, def.disp_kind.under_nomal, str, string.Empty);
              continue;
            }
            else if (((int)FileAttributes.Directory & (int)files_attributes) == (int)FileAttributes.Directory)
            {
              // スキップディレクトリを確認
              if (Form2Obj.checkBox28.Checked)
              {
                // スキップする場合
                if (common.wild_str_match(common_path.get_file_name(str), para.out_dir) || common_path.path_match(str, para.out_dir))
                {
                  // Subdirectories are skipped when Form2Obj.checkBox28 is checked and either the
                  // directory name or the full path matches para.out_dir.
                  continue;
                }
              }

              // ディレクトリを結果に書く
              result_disp_proc(bgWorker, def.disp_kind.disp_path, 0, str, string.Empty);

              // Directory names are matched only when checkBox6 is checked. Otherwise the walk
              // recurses with the same kind.
              if (CheckState.Checked == checkBox6.CheckState)
              {
                int src_index = -1;
                string src_target_str = get_target_str(para, str, ref src_index);
                int srs_result_start_index = search_proc(para, src_target_str, src_index);
                if (-1 != srs_result_start_index)
                {
                  if (def.dir_src_kind.easy == kind)
                  {
                    list_add_proc(bgWorker, para, def.disp_kind.easysrc_dir, str_sep, string.Empty);
                  }
                  else
                  {
                    list_add_proc(bgWorker, para, def.disp_kind.dirsrc_dir, str_sep, string.Empty);
                  }
                }
                // ヒットしない場合はスルー
                // かつ、「指定配下のみ表示」の場合はスルー
                // 「ヒット時以下配下を表示」時は、ヒットしたらクラスを変える
                if (-1 == srs_result_start_index && radioButton3.Checked)
                {
                  // スルー
                }
                else
                {
                  // With no hit under radioButton3, there is no recursion at all. A hit under
                  // radioButton2 switches the child kind to easy_hit or nomal_hit, so the children
                  // are listed without matching. Every other combination recurses with the current
                  // kind.
                  def.dir_src_kind tmp_kind;
                  if (-1 != srs_result_start_index && radioButton2.Checked)
                  {
                    if (def.dir_src_kind.easy == kind)
                    {
                      tmp_kind = def.dir_src_kind.easy_hit;
                    }
                    else
                    {
                      tmp_kind = def.dir_src_kind.nomal_hit;
                    }
                  }
                  else
                  {
                    tmp_kind = kind;
                  }

                  // 再帰的に配下を検索する
                  search_dir(e, bgWorker, para, str, base_path, tmp_kind);
                }
              }
              else
              {
                // 再帰的に配下を検索する
                search_dir(e, bgWorker, para, str, base_path, kind);
              }
            }
            else
            {
              // Files matching para.out_file by name or path are skipped when Form2Obj.checkBox27
              // is checked.
              if (Form2Obj.checkBox27.Checked)
              {
                // スキップする場合
                if (common.wild_str_match(common_path.get_file_name(str), para.out_file) || common_path.path_match(str, para.out_file))
                {
                  continue;
                }
              }

              string file_name = common_path.get_file_name(str);

              // ファイルに対するヒットチェック
              int srs_result_start_index = -1;
              // File names are matched only when checkBox3 is checked; otherwise the index stays
              // -1 and the file goes on to archive and specified-file handling.
              if (CheckState.Checked == checkBox3.CheckState)
              {
                int src_index = -1;
                string src_target_str = get_target_str(para, str, ref src_index);
                srs_result_start_index = search_proc(para, src_target_str, src_index);
                if (-1 != srs_result_start_index)
                {
                  if (def.dir_src_kind.easy == kind)
                  {
                    list_add_proc(bgWorker, para, def.disp_kind.easysrc_file, str_sep, string.Empty);
                  }
                  else
                  {
                    list_add_proc(bgWorker, para, def.disp_kind.dirsrc_file, str_sep, string.Empty);
                  }
                }
              }

              // ファイルがヒットしない場合、または全表示指定時は圧縮ファイル・指定ファイルの処理を実行
              if (-1 == srs_result_start_index || radioButton1.Checked)
              {
                // The archive test is made on the path alone.
                if (common_compress.arc_path_check(str))
                {
                  // 圧縮ファイルの場合
                  if (para.in_arc_search)
                  {
                    // The current kind is passed on, so archive entries use the easy or normal
                    // display kinds.
                    if (!search_arc(e, bgWorker, para, str, base_path, kind))
                    {
                      list_add_proc(bgWorker, para, def.disp_kind.infomation, string.Empty, "検索対象「" + str + "」でエラーが発生しました。スキップします。");
                    }
                  }
                }
                else
                {
                  // 指定検索
                  if (def.spec_kind.dir_spec != para.spec_kind)
                  {
                    // Starts from the default encoding; specified_file_match replaces it with the
                    // encoding of the entry that matched.
                    Encoding encode = common_encode.default_encode;
                    if (specified_file_match(para, file_name, ref encode))
                    {
                      def.file_src_kind proc_kind;
                      if (def.dir_src_kind.easy == kind)
                      {
                        proc_kind = def.file_src_kind.spec_easy;
                      }
                      else
                      {
                        proc_kind = def.file_src_kind.spec_nomal;
                      }
                      // The result is not checked, because search_file reports its own errors.
                      search_file(e, bgWorker, para, str, base_path, encode, proc_kind);
                    }
                  }
                }
              }
            }
          }
          catch
          {
            // Per-entry errors add an information row, and the loop moves on to the next entry.
            list_add_proc(bgWorker, para, def.disp_kind.infomation, string.Empty, "検索対象「" + str + "」でエラーが発生しました。スキップします。");
          }
        }
      }
      catch (System.UnauthorizedAccessException)
      {
        // アクセス権のないディレクトリはスキップ
        return true;
      }
      catch
      {
        // Any other failure in this folder, such as the enumeration itself, shows a message box
        // and returns false.
        MessageBox.Show("検索対象「" + path + "」の処理中にエラーが発生しました。", "ディレクトリ検索エラー", MessageBoxButtons.OK);
        return false;
      }

      return true;
    }

    // 圧縮ファイル解凍の完了待ち設定
    private common_compress.Exec_Setting uncomp_wait_set()
    {
      // Must run before uncomp_proc starts, so the flag is already set when uncomp_end clears it.
      // The result is reset to false so a stale success is not read.
      uncomp_waiting = true;
      uncomp_ret = false;

      // uncomp_end is the completion callback, which lets the waiting search know when extraction
      // has finished.
      return new common_compress.Exec_Setting() { res_disp_flg = false, call_back = uncomp_end };
    }
    /// <summary>
    /// Stores the extraction result and ends the wait in uncomp_wait_proc.
    /// </summary>
    private void uncomp_end(bool ret)
    {
      uncomp_waiting = false;
      uncomp_ret = ret;
    }
    /// <summary>
    /// When extraction is still pending, this appends a status to the label and polls every 100 ms.
    /// On cancel, the queued request is removed and false is returned, without setting e.Cancel.
    /// Otherwise it returns the result stored by uncomp_end.
    /// </summary>
    private bool uncomp_wait_proc(BackgroundWorker bgWorker, string arc_path, common_compress.Comp_Kind kind, bool priority_flg)
    {
      if (uncomp_waiting)
      {
        string status_str = "\n（解凍待ち）";
        string status = GetSearchStateLabel();
        SetSearchStateLabel(status + status_str);

        while (uncomp_waiting)
        {
          if (bgWorker.CancellationPending)
          {
            // 中止時は解凍要求をキューから削除する
            comp_que_data.del_que_data(arc_path, kind, priority_flg);
            return false;
          }
          common.Delay(100);
        }
        // Restores the label text captured before the wait.
        SetSearchStateLabel(status);
      }
      return uncomp_ret;
    }

    // 圧縮ファイル解凍後のディレクトリ検索処理
    private bool search_arc_file(DoWorkEventArgs e, BackgroundWorker bgWorker, Search_Exec_Param para, string arc_file, string base_path, Encoding encode, def.file_src_kind proc_kind)
    {
      // arc_file is a path that reaches into an archive. Only that single entry is extracted.
      List<string> src_list;
      bool ret = true;

      // 圧縮ファイルパス取得
      string arc_path = common_compress.get_arc_path(arc_file, false);
      // Returns false when no archive path can be split out of arc_file.
      if (string.IsNullOrEmpty(arc_path))
      {
        return false;
      }

      // 対象圧縮ファイル名を取得
      string target_name = common_compress.get_arc_target_name(arc_path, arc_file);
      // Returns false when no target name inside the archive is found.
      if (string.IsNullOrEmpty(target_name))
      {
        return false;
      }

      // リスト作成
      src_list = new List<string>() { arc_file };

      // テンポラリーディレクトリに解凍して検索する
      try
      {
        string tmp_dir = temporary_dir;
        // The extracted file is expected under the temporary directory at the entry's inner name.
        string tmp_path = common_path.common_dir_add(tmp_dir, target_name);
        // Called before uncomp_proc so the wait flag is in place before extraction can complete.
        common_compress.Exec_Setting exec_set = uncomp_wait_set();
        string description_dmy = string.Empty;
        // description_dmy only satisfies the ref parameter; its content is not read.
        if (!uncomp_proc(src_list, string.Empty, tmp_dir, false, ref description_dmy, false, exec_set, true))
        {
          return false;
        }
        // Blocks until the callback fires, or until cancel removes the queued request.
        if (!uncomp_wait_proc(bgWorker, arc_path, common_compress.Comp_Kind.uncomp, true))
        {
          return false;
        }

        // arc_file is passed as arc_path, so result notes show the path inside the archive rather
        // than the temporary path.
        ret = search_file(e, bgWorker, para, tmp_path, base_path, encode, proc_kind, arc_file);

        // 一時ファイルを削除
        common_file.file_delete(tmp_path, true);
        // テンポラリディレクトリの配下に作ったディレクトリは削除する
        common_file.dir_delete_empty(tmp_dir, true);

      }
      catch (Exception ex)
      {
        // A failure during extraction, search or cleanup shows a message box and makes the result
        // false.
        MessageBox.Show("圧縮ファイルを展開して検索時、エラーが発生\n" + ex.Message, "圧縮ファイル検索エラー", MessageBoxButtons.OK);
        ret = false;
      }
      finally
      {
        // The list is cleared on every path, including the early returns inside the try block.
        src_list.Clear();
        src_list = null;
      }
      return ret;
    }

    // 圧縮関連処理の終了待ち
    private bool comp_empty_wait(DoWorkEventArgs e, BackgroundWorker bgWorker, string header_str, string path)
    {
      // Returns true only after waiting until backgroundWorker3 is idle and execed_check reports
      // nothing for the path. It returns false when no wait was needed, when the user chooses to
      // skip, or on cancel. Callers retry only on true.
      bool ret = false;
      if (backgroundWorker3.IsBusy && common_compress.execed_check(path))
      {
        // With Form2Obj.checkBox35 checked, the user can skip this archive (Yes) instead of
        // waiting (No).
        if (Form2Obj.checkBox35.Checked)
        {
          // 指摘した圧縮ファイルの情報がない場合は圧縮ファイルスルー設定を確認
          string msg = header_str + "、圧縮関連の処理が実行中の為、圧縮ファイル「" + path + "」のデータ取得に失敗しました。\nスキップしますか？取得が可能となるまで待機しますか？";
          common_form.ButtonTextCustomizableMessageBox message_box = new common_form.ButtonTextCustomizableMessageBox();
          message_box.ButtonText.Yes = "スキップ";
          message_box.ButtonText.No = "待機";
          if (DialogResult.Yes == message_box.Show(msg, "ディレクトリ内のファイルを書き出し時チェック", MessageBoxButtons.YesNo))
          {
            return false;
          }
        }

        string status_str = "\n（圧縮関連処理終了待ち）";
        string status = GetSearchStateLabel();
        SetSearchStateLabel(status + status_str);

        // Polls every 100 ms. A cancel sets e.Cancel and returns without restoring the status
        // label.
        while (true)
        {
          if (!backgroundWorker3.IsBusy && !common_compress.execed_check(path))
          {
            ret = true;
            break;
          }
          if (bgWorker.CancellationPending)
          {
            e.Cancel = true;
            return false;
          }
          common.Delay(100);
        }
        SetSearchStateLabel(status);
      }
      return ret;
    }

    // 圧縮ファイルを解凍後のディレクトリ検索処理
    private bool search_arc(DoWorkEventArgs e, BackgroundWorker bgWorker, Search_Exec_Param para, string path, string base_path, def.dir_src_kind kind)
    {
      // Returns false when the listing code throws. A listing that still cannot be obtained after
      // the retry is reported as an information row, and the result stays false.
      List<SelbeZa.common_compress.File_Data> comp_file_list;
      bool ret = true;

      try
      {
        // arc_path is the archive file. A non-empty arc_target_name limits the search to entries
        // under that path inside the archive.
        string arc_path = common_compress.get_arc_path(path, false);
        string arc_target_name = common_compress.get_arc_target_name(arc_path, path);
        string path_sep = Info_File_Data.base_sep_add(path, base_path);
        string work_dir = null;
        string work_arc = null;
        if (!string.IsNullOrEmpty(arc_path))
        {
          // The archive is processed when a target name exists or arc_first_file_check accepts the
          // path; otherwise nothing happens and the result stays true.
          if (!string.IsNullOrEmpty(arc_target_name) || common_compress.arc_first_file_check(arc_path, true))
          {
            comp_file_list = new List<SelbeZa.common_compress.File_Data>();
            // When the first listing fails, it is retried once, and only if comp_empty_wait
            // reports that it waited for other archive work to finish.
            if (!(ret = common_compress.get_file_data(arc_path, comp_file_list, get_retry_level())))
            {
              if (comp_empty_wait(e, bgWorker, "圧縮ファイル内の検索中", arc_path))
              {
                ret = common_compress.get_file_data(arc_path, comp_file_list, get_retry_level());
              }
            }
            if (ret)
            {
              // ファイルデータの補完
              common_compress.file_data_complement(comp_file_list);

              // The skip state below depends on list order: a skip range ends at the first entry
              // that falls outside it.
              foreach (common_compress.File_Data file_data in comp_file_list)
              {
                // The err value is a placeholder until a hit assigns a display kind.
                def.disp_kind kind_org = def.disp_kind.err;
                // Under radioButton3, entries beneath a directory that hit are skipped until an
                // entry outside it appears.
                if (!string.IsNullOrEmpty(work_dir))
                {
                  // 圧縮ファイル内下層ディレクトリスキップ中の場合
                  if (common_path.sub_dir_member_check(work_dir, file_data.file_name))
                  {
                    continue;
                  }
                  else
                  {
                    work_dir = null;
                  }
                }
                // Under radioButton2, entries beneath a directory that hit are not matched. Those
                // one level down are listed as under-entries unless excluded by para.out_file, and
                // deeper ones are skipped.
                if (!string.IsNullOrEmpty(work_arc))
                {
                  // 圧縮ファイル内下層圧縮ファイルスキップ中の場合
                  if (common_path.sub_dir_member_check(work_arc, file_data.file_name))
                  {
                    // 最下層と配下ファイルの表示
                    if (!common_path.path_next_member(work_arc, file_data.file_name) || (Form2Obj.checkBox27.Checked && common.wild_str_match(file_data.file_name, para.out_file)))
                    {
                      continue;
                    }
                    else
                    {
                      if (def.dir_src_kind.easy == kind)
                      {
                        kind_org = def.disp_kind.under_arc_easy;
                      }
                      else
                      {
                        kind_org = def.disp_kind.under_arc_nomal;
                      }
                      list_add_proc(bgWorker, para, kind_org, file_data.file_name, file_data.file_size, file_data.last_write_time, path_sep);
                      continue;
                    }
                  }
                  else
                  {
                    work_arc = null;
                  }
                }

                // 対象圧縮ファイルが空　または　圧縮ファイル名が一致する場合
                if (string.IsNullOrEmpty(arc_target_name) || common_path.sub_dir_member_check(arc_target_name, file_data.file_name))
                {
                  // The para.out_file exclusion is checked only when Form2Obj.checkBox27 is
                  // checked.
                  if (!Form2Obj.checkBox27.Checked || !common.wild_str_match(file_data.file_name, para.out_file))
                  {
                    int src_index = -1;
                    string src_target_str = get_target_str(para, file_data.file_name, ref src_index);
                    // The entry name inside the archive is searched, not the archive path.
                    int srs_result_start_index = search_proc(para, src_target_str, src_index);
                    if (-1 != srs_result_start_index)
                    {
                      if (common_compress.File_Data.KIND.FILE == file_data.kind)
                      {
                        if (def.dir_src_kind.easy == kind)
                        {
                          kind_org = def.disp_kind.easysrc_arc_file;
                        }
                        else
                        {
                          kind_org = def.disp_kind.dirsrc_arc_file;
                        }
                      }
                      else if (common_compress.File_Data.KIND.DIR == file_data.kind)
                      {
                        if (def.dir_src_kind.easy == kind)
                        {
                          kind_org = def.disp_kind.easysrc_arc_dir;
                        }
                        else
                        {
                          kind_org = def.disp_kind.dirsrc_arc_dir;
                        }

                        // Only a directory hit opens a skip range; file hits never change work_dir
                        // or work_arc.
                        if (radioButton2.Checked)
                        {
                          work_arc = file_data.file_name;
                        }
                        else if (radioButton3.Checked)
                        {
                          work_dir = file_data.file_name;
                        }
                      }
                      // Each hit is listed with its size, last write time and the base-separated
                      // archive path.
                      list_add_proc(bgWorker, para, kind_org, file_data.file_name, file_data.file_size, file_data.last_write_time, path_sep);
                    }
                    // The specified-file content search runs regardless of whether the entry name
                    // hit.
                    if (def.spec_kind.dir_spec != para.spec_kind && para.in_arc_spec_search)
                    {
                      Encoding encode = common_encode.default_encode;
                      if (specified_file_match(para, file_data.file_name, ref encode))
                      {
                        def.file_src_kind proc_kind;
                        if (def.dir_src_kind.easy == kind)
                        {
                          proc_kind = def.file_src_kind.spec_easy_arc;
                        }
                        else
                        {
                          proc_kind = def.file_src_kind.spec_nomal_arc;
                        }
                        // The entry's path inside the archive is built from the archive path and
                        // the entry name.
                        if (!search_arc_file(e, bgWorker, para, common_path.common_dir_add(path, file_data.file_name), base_path, encode, proc_kind))
                        {
                          list_add_proc(bgWorker, para, def.disp_kind.infomation, string.Empty, "検索対象「" + common_path.common_dir_add(path, file_data.file_name) + "」でエラーが発生しました。スキップします。");
                        }
                      }
                    }
                  }
                }
              }
            }
            else
            {
              // Reached when the listing could not be obtained even after the optional wait.
              list_add_proc(bgWorker, para, def.disp_kind.infomation, string.Empty, "検索対象「" + path + "」でデータ取得に失敗しました。スキップします。");
            }
            comp_file_list.Clear();
            comp_file_list = null;
          }
        }
      }
      catch
      {
        // Any exception returns false, and search_dir reports it as an information row.
        ret = false;
      }
      return ret;
    }

    // 指定ファイルマッチチェック：ワイルドカード対応
    private bool specified_file_match(Search_Data para, string file_name, ref Encoding encode)
    {
      // The first pattern that matches wins. SubItems[0] holds the wildcard pattern and
      // SubItems[1] the encoding name. When nothing matches, encode is left unchanged and false is
      // returned.
      foreach (ListViewItem item in para.specified_file_items)
      {
        if (common.wild_str_match(file_name, item.SubItems[0].Text))
        {
          encode = common_encode.get_encode(item.SubItems[1].Text, 0);
          return true;
        }
      }
      return false;
    }

    // ディレクトリ情報ファイル生成ボタンクリック
    private void button3_Click(object sender, EventArgs e)
    {
      // Generation needs at least one folder checked in Form2Obj.checkedListBox1.
      if (0 == Form2Obj.checkedListBox1.CheckedItems.Count)
      {
        MessageBox.Show("ディレクトリが指定されていません。設定画面からディレクトリを指定してください。", "ディレクトリ情報ファイルの生成失敗", MessageBoxButtons.OK);
        return;
      }

      Search_Data para = new Search_Data();

      // Builds search data for both kinds of specific search, using Form2Obj.checkBox10 and
      // Form2Obj.checkBox26.
      if (!Search_Data_Set(para, Search_Data.SpecificSearchKind.Both, Form2Obj.checkBox10.Checked, Form2Obj.checkBox26.Checked))
      {
        MessageBox.Show("検索データの生成に失敗しました。", "ディレクトリ情報ファイルの生成失敗", MessageBoxButtons.OK);
        return;
      }

      // dir_info_flg becomes true as soon as generation has started, before the file is finished.
      if (dir_info_file_create(para))
      {
        dir_info_flg = true;
      }
      else
      {
        dir_info_flg = false;
      }
    }

    // ディレクトリ情報ファイルの生成開始
    private bool dir_info_file_create(Search_Data para)
    {
      // Returns false with no message when there are no folders.
      if (0 == para.dir_search.Count)
      {
        return false;
      }

      // Only one generation can run at a time.
      if (backgroundWorker1.IsBusy)
      {
        MessageBox.Show("ディレクトリ情報ファイルを生成中のため、実行できません。", "ディレクトリ情報ファイル生成エラー", MessageBoxButtons.OK);
        return false;
      }

      // The button stays disabled from here on; nothing in this method enables it again.
      button3.Enabled = false;

      FormProcressObj.Show();
      FormProcressObj.button1.Enabled = true;
      FormProcressObj.progressBar1.Minimum = 0;
      // 後処理想定の１を足す
      FormProcressObj.progressBar1.Maximum = para.dir_search.Count + 1;
      FormProcressObj.progressBar1.Value = 0;
      backgroundWorker1.WorkerReportsProgress = true;
      backgroundWorker1.WorkerSupportsCancellation = true;
      // para travels to backgroundWorker1_DoWork as the argument, and that worker disposes it.
      backgroundWorker1.RunWorkerAsync(para);

      return true;
    }

    // ディレクトリ情報ファイルの生成処理
    private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
    {
      // 引数をdelegateの引数の型にキャストする
      BackgroundWorker bg = (BackgroundWorker)sender;
      // The worker owns para and disposes it on every path, including the early returns.
      Search_Data para = (Search_Data)e.Argument;

      bool all = true;
      bool complete = false;
      string error_path = string.Empty;
      // The file is written under the temporary directory first, so the existing information file
      // is replaced only after a complete write.
      string dir_info_path_tmp = common_path.common_dir_add(temporary_dir, title_name + ".info");

      try
      {
        Encoding encode_src;
        // When no encoding was given, the encoding detected from the existing file at
        // dir_info_path is used for the new one.
        if (para.info_encode == null)
        {
          encode_src = common_encode.get_file_encode_default(dir_info_path);
        }
        else
        {
          encode_src = para.info_encode;
        }

        // The parent directory of the temporary file must exist before StreamWriter opens it.
        if (!common_file.parent_dir_make(dir_info_path_tmp))
        {
          MessageBox.Show("テンポラリーディレクトリ「" + temporary_dir + "」の生成に失敗しました。", "ディレクトリ情報ファイル生成エラー", MessageBoxButtons.OK);
          para.Dispose();
          return;
        }

        // false overwrites any temporary file left over.
        StreamWriter sw = new StreamWriter(dir_info_path_tmp, false, encode_src);

        // ヘッダーを出力
        sw.WriteLine(Info_File_Data.header_make(Info_File_Data.Header_Kind.dir_info, dir_info_path, encode_src));

        // 逆にしないでください
        for (int count = 0; count < para.dir_search.Count; count++)
        {
          // A cancel between folders closes and deletes the partial file, so a truncated file
          // never replaces the existing one.
          if (bg.CancellationPending)
          {
            e.Cancel = true;
            sw.Close();
            System.IO.File.Delete(dir_info_path_tmp);
            para.Dispose();
            return;
          }
          string target_dir = para.dir_search[count];
          // Reports progress count plus 1 against a maximum of folders plus 1; the extra step is
          // reported after the footer.
          bg.ReportProgress((count + 1), target_dir);

          // A folder that fails clears the all flag and may add to error_path, but generation
          // continues with the next folder.
          if (!dir_info_file_write(e, bg, para, sw, target_dir, target_dir, true, ref error_path))
          {
            all = false;
          }
        }
        // A cancel seen inside the last folder's walk ends the loop without the check above.
        if (e.Cancel)
        {
          // Cleanup is the same as for a cancel between folders.
          sw.Close();
          System.IO.File.Delete(dir_info_path_tmp);
          para.Dispose();
          return;
        }

        // エンドマークを含めたフッターを出力
        sw.WriteLine(Info_File_Data.header_end_make(Info_File_Data.Header_Kind.dir_info, dir_info_path));

        // The writer is closed before the rename, so the file is complete on disk.
        sw.Close();
        // Marks that writing succeeded, so a later failure gets the update-failed message instead
        // of the creation-failed one.
        complete = true;

        // プログレスバーが100なので、処理完了までの残りステップ処理をする
        // 残りは、ディレクトリ情報ファイルの切り替えと、空のディレクトリ削除の２つ
        bg.ReportProgress((FormProcressObj.progressBar1.Maximum));

        // ほぼ同時にディレクトリ情報ファイルを利用しないよう待機
        while (!under_generation)
        {
          // Leaves when under_generation is true or backgroundWorker2 is idle; otherwise waits 500
          // ms and checks again.
          if (!backgroundWorker2.IsBusy)
          {
            break;
          }
          common.Delay(500);
        }

        // 既存ファイルを削除し、ファイルをリネーム
        common_file.file_rename(dir_info_path_tmp, dir_info_path, true, ref use_dir_info_file);
        // Removes the empty directories that remain under the temporary directory after the
        // rename.
        common_file.dir_delete_empty(temporary_dir, true);

        // Reports the maximum again, so the progress bar ends full after the rename.
        bg.ReportProgress(FormProcressObj.progressBar1.Maximum);

        // A partial failure still keeps the generated file and lists the failed places.
        if (!all || (error_path != string.Empty))
        {
          MessageBox.Show("ディレクトリ情報ファイルの生成時に一部失敗しましたが、ファイルは生成できました。\n【失敗した箇所】\n" + error_path, "ディレクトリ情報ファイルの生成", MessageBoxButtons.OK);
        }

        // Set only when generation succeeds; cancel and error paths leave e.Result unset.
        e.Result = true;
      }
      catch (Exception ex)
      {
        // A failure after complete is true means the temporary file was written but could not
        // replace the existing one.
        if (complete)
        {
          MessageBox.Show("「" + dir_info_path_tmp + "」の生成には成功しましたが、ファイルの更新時に失敗しました。\n" + ex.Message, "ディレクトリ情報ファイルの生成失敗", MessageBoxButtons.OK);
        }
        else
        {
          MessageBox.Show("「" + dir_info_path_tmp + "」の生成に失敗しました。" + ex.Message, "ディレクトリ情報ファイルの生成失敗", MessageBoxButtons.OK);
        }
      }

      // Reached after success or a caught exception; the early returns dispose para themselves.
      para.Dispose();
    }
  }
}
