using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace DirectoryFileSearch
{
    /// <summary>
    /// ディレクトリ情報ファイルの行・ヘッダの生成と解析
    /// 
    /// 1行1項目で、区切りはタブ。
    ///   データ行：|種別|  サイズ  更新日時  備考  パス          （例：|D-F|	1234	2024-01-02 10:00:00		C:\data\\sub\a.txt）
    ///   開始ヘッダ：|&lt;&lt;|  ヘッダ種別  バージョン  コードページ  パス
    ///   終了ヘッダ：|&gt;&gt;|  ヘッダ種別  パス
    ///   中断マーク：|xx|  ヘッダ種別  パス
    /// 種別はdef.disp_kind_strの文字列、サイズなし・日時なしは空。
    /// パスは最後の項目のため、タブを含んでいても分割されない。
    /// どの形式にも当てはまらない行は、形式外の行（旧形式・通常のテキスト）として扱う。
    /// </summary>
    internal class Info_File_Data
    {
        public enum Header_Kind { dir_info, file_list }

        //ヘッダ情報
        public class Header
        {
            public Header_Kind kind;
            public string path;
            public Encoding encode;
            public float info_ver;
        }

        //ファイル形式のバージョン
        public const float info_ver = 3.0f;

        //起点パスとその配下の区切り（区切り文字を重ねる：パスとしてはそのまま使える）
        public static readonly string base_sep = new string(Path.DirectorySeparatorChar, 2);

        private const char item_sep = '\t';
        private const string data_mark = "|";
        private const string header_start_mark = "|<<|";
        private const string header_end_mark = "|>>|";
        private const string header_cancel_mark = "|xx|";
        private const string date_format = "yyyy-MM-dd HH:mm:ss";

        #region 解析結果
        public def.disp_kind kind = def.disp_kind.err;
        // [0]種別（番号） [1]サイズ [2]日時 [3]備考 [4]パス
        public string[] read_data = new string[5];
        public bool valid_line_flg = false;         // 情報ファイル形式の行
        public bool add_flg = false;                // 開始ヘッダ
        public bool cancel_flg = false;             // 中断マーク
        public Header read_header = null;           // 読み込み中のヘッダ（最も内側）
        public Header write_header = null;          // 書き出し中のヘッダ（呼び出し側で使用）
        public Header del_header = null;            // 終了ヘッダで閉じたヘッダ

        private List<Header> header_list = new List<Header>();                       // 開いているヘッダ（0：最上位）
        /// <summary>
        /// Keys are header indices as computed by level_index.
        /// </summary>
        private Dictionary<int, string> before_search_path = new Dictionary<int, string>();
        private int path_index = 0;
        #endregion

        #region 生成
        /// <summary>
        /// パス中の起点パスの後ろに区切りを入れる（起点パス配下でない場合はそのまま）
        /// </summary>
        public static string base_sep_add(string path, string base_path)
        {
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(base_path))
            {
                return path;
            }
            string base_dir = base_path.TrimEnd(Path.DirectorySeparatorChar);
            // The character after base_dir must be a separator, so C:\database is not matched by
            // C:\data. A path equal to the base gets no separator.
            if (path.Length <= base_dir.Length
                || !path.StartsWith(base_dir, StringComparison.OrdinalIgnoreCase)
                || path[base_dir.Length] != Path.DirectorySeparatorChar)
            {
                return path;
            }
            // Example: path C:\data\sub\a.txt with base C:\data\ gives C:\data\\sub\a.txt.
            return base_dir + base_sep + path.Substring(base_dir.Length).TrimStart(Path.DirectorySeparatorChar);
        }

        public static string line_make(def.disp_kind kind, string path, long size, DateTime time)
        {
            return line_make(kind, path, size, time, string.Empty);
        }

        public static string line_make(def.disp_kind kind, string path, long size, DateTime time, string biko)
        {
            // A size of -1 and DateTime.MinValue are written as empty fields. Dates use the
            // invariant culture so they read back the same under any locale.
            return line_make(new string[] {
                ((int)kind).ToString(),
                (-1 == size ? string.Empty : size.ToString()),
                (DateTime.MinValue == time ? string.Empty : time.ToString(date_format, CultureInfo.InvariantCulture)),
                biko,
                path });
        }

        /// <summary>
        /// 解析結果（read_dataの形式）から行を生成
        /// </summary>
        public static string line_make(string[] read_data)
        {
            int idx = SelbeZa.common.get_last_int(read_data[0]);
            if (idx < 0 || def.disp_kind_str.Length <= idx)
            {
                // Numbers outside disp_kind_str are written with the err kind's text.
                idx = (int)def.disp_kind.err;
            }
            return data_mark + def.disp_kind_str[idx] + data_mark
                + item_sep + read_data[1]
                + item_sep + read_data[2]
                + item_sep + read_data[3]
                + item_sep + read_data[4];
        }

        public static string header_make(Header_Kind kind, string path, Encoding enc)
        {
            return header_start_mark
                + item_sep + kind.ToString()
                + item_sep + info_ver.ToString("0.0", CultureInfo.InvariantCulture)
                + item_sep + (enc == null ? string.Empty : enc.CodePage.ToString())
                + item_sep + path;
        }

        public static string header_end_make(Header_Kind kind, string path)
        {
            return header_end_mark + item_sep + kind.ToString() + item_sep + path;
        }
        #endregion

        #region 解析
        /// <summary>
        /// 1行を解析
        /// </summary>
        /// <param name="line">行</param>
        /// <param name="kind">形式外の行の種別</param>
        /// <param name="base_sep_path">形式外の行の備考（対象ファイル）</param>
        /// <returns>true：データ行　false：ヘッダ行（add_flg：開始、cancel_flg：中断）</returns>
        public bool get_info_file_date(string line, def.disp_kind kind, string base_sep_path)
        {
            // Header lines are checked first. get_header_data also resets the flags, so a header
            // line leaves valid_line_flg false.
            if (get_header_data(line))
            {
                return false;
            }

            // Splitting into at most 5 items keeps any tabs in the path inside the last item.
            string[] items = line.Split(new char[] { item_sep }, 5);
            int idx = -1;
            // Length > 2 requires text between the two marks, so "||" alone is not a data line.
            if (items.Length == 5 && items[0].Length > 2
                && items[0].StartsWith(data_mark) && items[0].EndsWith(data_mark))
            {
                // The kind is the index of the text in disp_kind_str, so that array's order must
                // match the disp_kind values.
                idx = Array.IndexOf(def.disp_kind_str, items[0].Substring(1, items[0].Length - 2));
            }

            if (idx != -1)
            {
                // 情報ファイル形式の行
                valid_line_flg = true;
                this.kind = (def.disp_kind)idx;
                read_data[0] = idx.ToString();
                read_data[1] = items[1];
                read_data[2] = items[2];
                read_data[3] = items[3];
                read_data[4] = items[4];
                // Offset of the path within the line, e.g. a 40-character line whose path is 17
                // characters gives 23.
                path_index = line.Length - items[4].Length;
            }
            else
            {
                // 形式外の行：指定ファイルの場合は、そのファイルの内容行とする
                switch (kind)
                {
                    case def.disp_kind.specsrc_nomal:
                    case def.disp_kind.specsrc_easy:
                    case def.disp_kind.specsrc_nomal_arc:
                    case def.disp_kind.specsrc_easy_arc:
                        valid_line_flg = true;
                        break;
                    default:
                        valid_line_flg = false;
                        break;
                }
                this.kind = kind;
                read_data[0] = ((int)kind).ToString();
                read_data[1] = string.Empty;
                read_data[2] = string.Empty;
                read_data[3] = base_sep_path;
                read_data[4] = line;
                path_index = 0;
            }
            return true;
        }

        /// <summary>
        /// ヘッダ行の解析
        /// </summary>
        /// <returns>true：ヘッダ行</returns>
        public bool get_header_data(string line)
        {
            add_flg = false;
            cancel_flg = false;
            valid_line_flg = false;

            string[] items = line.Split(new char[] { item_sep }, 5);
            Header_Kind h_kind;
            if (items.Length < 3 || !Enum.TryParse(items[1], out h_kind))
            {
                return false;
            }

            // A start mark with fewer than 5 items is not a header. It then falls through as an
            // out-of-format line.
            if (items[0] == header_start_mark && items.Length == 5)
            {
                Header header = new Header();
                header.kind = h_kind;
                header.path = items[4];
                // A version that fails to parse leaves info_ver at 0. An empty or unknown code
                // page leaves encode null.
                float.TryParse(items[2], NumberStyles.Float, CultureInfo.InvariantCulture, out header.info_ver);
                int code_page;
                if (int.TryParse(items[3], out code_page))
                {
                    header.encode = get_encode(code_page);
                }
                header_list.Add(header);
                add_flg = true;
            }
            else if (items[0] == header_end_mark || items[0] == header_cancel_mark)
            {
                // The innermost header is closed whatever kind and path the end line names. With
                // nothing open, del_header stays null.
                del_header = null;
                if (header_list.Count > 0)
                {
                    del_header = header_list[header_list.Count - 1];
                    header_list.RemoveAt(header_list.Count - 1);
                }
                // 閉じた階層より下の検索パスは破棄
                foreach (int level in new List<int>(before_search_path.Keys))
                {
                    // Example: with 3 headers open, closing one leaves Count 2, so keys 3 and
                    // above are removed.
                    if (level > header_list.Count)
                    {
                        before_search_path.Remove(level);
                    }
                }
                cancel_flg = (items[0] == header_cancel_mark);
            }
            else
            {
                return false;
            }

            read_header = (header_list.Count > 0 ? header_list[header_list.Count - 1] : null);
            return true;
        }

        /// <summary>
        /// 読み込み中のファイル（ヘッダ）のパス
        /// </summary>
        /// <param name="level">階層（relative_flg=false：0が最上位のヘッダ）</param>
        /// <param name="relative_flg">true：現在行の階層を1とした相対</param>
        /// <returns>該当の階層にいない場合はnull</returns>
        public string get_read_file_path(int level, bool relative_flg)
        {
            int idx = level_index(level, relative_flg);
            if (0 <= idx && idx < header_list.Count)
            {
                return header_list[idx].path;
            }
            return null;
        }

        /// <summary>
        /// 階層ごとの前回の検索パス（ヘッダで階層が閉じると破棄）
        /// </summary>
        public string get_before_search_path(int level, bool relative_flg)
        {
            string path;
            if (before_search_path.TryGetValue(level_index(level, relative_flg), out path))
            {
                return path;
            }
            return null;
        }

        public void set_before_search_path(string path, int level, bool relative_flg)
        {
            before_search_path[level_index(level, relative_flg)] = path;
        }

        /// <summary>
        /// 行内のパスの開始位置
        /// </summary>
        public int get_path_index()
        {
            return path_index;
        }

        private int level_index(int level, bool relative_flg)
        {
            // Example: with 2 headers open, relative level 0 gives index 1 (the innermost), and
            // level 1 gives index 2.
            return (relative_flg ? header_list.Count - 1 + level : level);
        }

        private static Encoding get_encode(int code_page)
        {
            // エンコード一覧にあるものはそれを使用する
            foreach (Encoding enc in SelbeZa.common_encode.encode_code_list)
            {
                // Null entries in the list are skipped. A matching listed instance is preferred
                // over a new one.
                if (enc != null && enc.CodePage == code_page)
                {
                    return enc;
                }
            }
            try
            {
                // GetEncoding throws for an unsupported code page. Null is returned in that case.
                return Encoding.GetEncoding(code_page);
            }
            catch
            {
                return null;
            }
        }
        #endregion
    }
}
