/*
 * Static helpers for a tool's text and settings work: bit-flag tests, reading and writing per-user
 * registry settings, parsing leading or trailing numbers, wildcard matching and wildcard-driven
 * deletion, full-width to half-width conversion, and display-width counting. The wildcard deleters
 * wild_str_change and outsize_str_delete run the same pipeline. They optionally narrow the text
 * through hankaku_change, optionally lowercase it, and then apply each pattern in list order to
 * the already changed string. wild_str_check and hankaku_change report problems only by writing
 * the shared err_msg field, so callers read it after a false or empty result.
 */
using Microsoft.VisualBasic;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace SelbeZa
{
    class common
    {
        #region 定数
        public const string temp_extension = ".tmp";
        public const string backup_extension = "_old";
        public const string wild_card = "*";
        /// <summary>
        /// Default regex for hankaku_change when no setting is given. It matches runs of full-width
        /// digits, Latin letters, the full-width hyphen, the ideographic space and a set of
        /// full-width symbols, and each run is narrowed as a whole.
        /// </summary>
        public const string hankaku_change_setting = "[０-９Ａ-Ｚａ-ｚ－\u3000，．・：；＋＊／￥＿＾￣｜＝！”＃＄％＆’（）｛｝［］＠‘]+";
        #endregion

        #region 配列
        /// <summary>
        /// Used with IndexOfAny on one-character substrings, where a result of 0 means that
        /// character is an ASCII digit.
        /// </summary>
        public static char[] numerical_str = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
        public static char[] a_to_z_str = new char[] { 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z' };
        #endregion

        #region 変数
        /// <summary>
        /// Shared, process-wide message slot. wild_str_check and hankaku_change overwrite it on
        /// failure and never clear it, so a stale message from an earlier call can remain after a
        /// later success.
        /// </summary>
        public static string err_msg = string.Empty;
        #endregion

        /// <summary>
        /// Bit 0 of bit selects str_list[0], bit 1 selects str_list[1], and so on, and the selected
        /// entries are joined with "、". Example: bit 5 (binary 101) with {"A","B","C"} gives "A、C".
        /// Bits beyond the list length are ignored, and an empty list or zero gives an empty
        /// string.
        /// </summary>
        public static string bit_str_get(string[] str_list, Int32 bit)
        {
            string ret = string.Empty;
            for (int cnt = 0; cnt < str_list.Length; cnt++)
            {
                if ((bit & 1) > 0)
                {
                    if (ret != string.Empty)
                    {
                        ret += "、";
                    }
                    ret += str_list[cnt];
                }
                bit >>= 1;
            }
            return ret;
        }

        /// <summary>
        /// The match mask wins over the unmatch mask. If any match bit is set, result_flg becomes
        /// true; otherwise, if any unmatch bit is set, it becomes false. The return value says
        /// whether either mask decided the flag, and when it is false result_flg keeps the caller's
        /// value.
        /// </summary>
        public static bool bit_match(Int32 bit,Int32 check_match_bit, Int32 check_unmatch_bit, ref bool result_flg)
        {
            bool b_ret = false;

            if ((bit & check_match_bit) > 0)
            {
                result_flg = true;
                b_ret = true;
            }
            else if ((bit & check_unmatch_bit) > 0)
            {
                result_flg = false;
                b_ret = true;
            }
            return b_ret;
        }

        public static bool any_bit_match(Int32 bit, Int32 check_match_bit)
        {
            bool b_ret = false;

            if ((bit & check_match_bit) > 0)
            {
                b_ret = true;
            }
            return b_ret;
        }

        /// <summary>
        /// True only when at least one bit of true_bit is set and no bit of false_bit is set.
        /// Example: bit 6 with true_bit 2 and false_bit 1 is true, but with false_bit 4 it is
        /// false.
        /// </summary>
        public static bool bit_true_and_false_match(Int32 bit, Int32 true_bit, Int32 false_bit)
        {
            bool b_ret = false;

            if ((bit & true_bit) > 0 && (bit & false_bit) == 0)
            {
                b_ret = true;
            }
            return b_ret;
        }

        /// <summary>
        /// The value is stored under HKEY_CURRENT_USER\Software, in a fixed vendor segment followed
        /// by tool_name and ver, and CreateSubKey builds any missing part of that path. The method
        /// always returns true, and registry exceptions propagate to the caller.
        /// </summary>
        public static bool set_setting_reg(string tool_name, string ver, string data_kind_str, string set_str)
        {
            RegistryKey rk = Registry.CurrentUser.CreateSubKey("Software\\JALSAZO\\" + tool_name + "\\" + ver);
            rk.SetValue(data_kind_str, set_str);
            rk.Close();
            return true;
        }

        /// <summary>
        /// Returns false only when the key path does not exist. If the key exists but the value is
        /// missing, get_str is set to null and the result is still true.
        /// </summary>
        public static bool get_setting_reg(string tool_name, string ver, string data_kind_str, ref string get_str)
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey("Software\\JALSAZO\\" + tool_name + "\\" + ver);
            if (rk == null)
            {
                return false;
            }
            get_str = (string)rk.GetValue(data_kind_str);
            rk.Close();
            return true;
        }

        /// <summary>
        /// 文字列の末尾から連番を取得する関数
        /// </summary>
        /// <param name="str">検索文字列</param>
        /// <returns>なし=-1</returns>
        public static Int32 get_last_int(string str)
        {
            // A null or empty string, or one without trailing digits, returns -1.
            Int32 renban = -1;
            if (!string.IsNullOrEmpty(str))
            {
                int len = 1;
                Int32 tail_num = 0;
                // Grows a suffix one character at a time while it still begins with a digit,
                // keeping the last parsed value. Example: "ab12" tries "2" (2), then "12" (12),
                // then "b12" (stop) and returns 12. For "1a2" only the final 2 is found.
                while (0 < int_str_judge(str.Substring(str.Length - len), ref tail_num))
                {
                    renban = tail_num;
                    len++;
                    // Stops before Substring would need a start index below zero, which is the
                    // case when the whole string is digits ("123" gives 123).
                    if (len > str.Length)
                    {
                        break;
                    }
                }
            }
            return renban;
        }

        /// <summary>
        /// 先頭から数値が続いているか調べる関数
        /// </summary>
        /// <param name="str">検索文字列</param>
        /// <returns>なし=0</returns>
        public static Int32 int_str_judge(string str)
        {
            Int32 renban = 0;
            return int_str_judge(str, ref renban);
        }

        /// <summary>
        /// 先頭から数値が続いているか調べる関数
        /// </summary>
        /// <param name="str">検索文字列</param>
        /// <param name="renban">先頭から続く数値</param>
        /// <returns>なし=0</returns>
        public static Int32 int_str_judge(string str, ref Int32 renban)
        {
            Int32 count = 0;
            renban = 0;
            for (int cnt = 0; cnt < str.Length; cnt++)
            {
                // A non-digit character ends the leading run, so "12ab" counts 2 and yields 12,
                // while "ab" counts 0 and leaves renban at 0.
                if (0 != str.Substring(cnt, 1).IndexOfAny(numerical_str))
                {
                    break;
                }
                count++;
            }
            if (0 < count)
            {
                try
                {
                    // A run too large for Int32, such as ten 9s, makes Parse throw. The catch then
                    // reports 0 digits, so get_last_int stops at the previous, shorter suffix.
                    renban = Int32.Parse(str.Substring(0, count));
                }
                catch
                {
                    count = 0;
                }
            }
            return count;
        }

        /// <summary>
        /// 先頭から数値が続いているか調べる関数
        /// </summary>
        /// <param name="str">検索文字列</param>
        /// <returns>なし=0</returns>
        public static Int32 long_str_judge(string str)
        {
            Int64 renban = 0;
            return long_str_judge(str, ref renban);
        }

        /// <summary>
        /// 先頭から数値が続いているか調べる関数
        /// </summary>
        /// <param name="str">検索文字列</param>
        /// <param name="renban">先頭から続く数値</param>
        /// <returns>なし=0</returns>
        public static Int32 long_str_judge(string str, ref Int64 renban)
        {
            Int32 count = 0;
            renban = 0;
            // Same leading-digit scan as int_str_judge, but parsed as Int64, so a run of up to 18
            // digits always fits before an overflow resets the count to 0.
            for (int cnt = 0; cnt < str.Length; cnt++)
            {
                if (0 != str.Substring(cnt, 1).IndexOfAny(numerical_str))
                {
                    break;
                }
                count++;
            }
            if (0 < count)
            {
                try
                {
                    renban = Int64.Parse(str.Substring(0, count));
                }
                catch
                {
                    count = 0;
                }
            }
            return count;
        }

        /// <summary>
        /// 先頭から数値が続いているか調べる関数
        /// </summary>
        /// <param name="str">検索文字列</param>
        /// <returns>なし=0</returns>
        public static Int32 float_str_judge(string str)
        {
            float renban = 0;
            return float_str_judge(str, ref renban);
        }

        /// <summary>
        /// 先頭から数値が続いているか調べる関数
        /// </summary>
        /// <param name="str">検索文字列</param>
        /// <param name="renban">先頭から続く数値</param>
        /// <returns>なし=0</returns>
        public static Int32 float_str_judge(string str, ref float renban)
        {
            Int32 count = 0;
            renban = 0;
            bool m_flg = false;
            // Accepts digits and a single '.', so "1.5.2" counts 3 and parses "1.5". A second dot
            // ends the run like any other non-digit.
            for (int cnt = 0; cnt < str.Length; cnt++)
            {
                if (0 == str.Substring(cnt, 1).IndexOfAny(numerical_str))
                {
                    count++;
                }
                else if (0 == str.Substring(cnt, 1).IndexOf(".") && !m_flg)
                {
                    count++;
                    m_flg = true;
                }
                else
                    break;
            }
            if (0 < count)
            {
                try
                {
                    // A run that is only ".", as in ".x", makes Parse throw, and the catch turns
                    // the result into count 0 with renban 0.
                    renban = float.Parse(str.Substring(0, count));
                }
                catch
                {
                    count = 0;
                }
            }
            return count;
        }

        /// <summary>
        /// オーバーフローを回避してint型に変換する関数
        /// </summary>
        /// <param name="count">value</param>
        /// <returns>Int32型</returns>
        public static Int32 count_safe(Int64 count)
        {
            Int32 get_count;
            // Only the upper bound is clamped: 3000000000 becomes Int32.MaxValue, while values in
            // range are cast unchanged.
            if (Int32.MaxValue < count)
            {
                get_count = Int32.MaxValue;
            }
            else
            {
                get_count = (Int32)count;
            }
            return get_count;
        }

        /// <summary>
        /// 文字列に含まれる数値以外を削除する関数
        /// </summary>
        /// <param name="src">元の文字列</param>
        /// <returns>数値以外を削除した文字列</returns>
        public static string decimal_pickup(string src)
        {
            // Removes every character except ASCII 0-9, so "v1.2-b3" becomes "123". An input with
            // no digits gives an empty string.
            Regex regex = new Regex("[^0-9]");
            return regex.Replace(src, "");
        }

        /// <summary>
        /// 文字列に含まれる数値・小数点以外を削除したうえでfloat型に変換する関数
        /// </summary>
        /// <param name="src">元の文字列</param>
        /// <returns>数値・小数点以外を削除した文字列のfloat型</returns>
        public static float decimal_string_to_float(string src)
        {
            Regex regex = new Regex("[^0-9.]");
            float f_ret = 0;
            try
            {
                // Keeps digits and dots, then removes every dot after the first. Example: "ver
                // 1.2.3" gives "1.2.3", then "1.23", which parses to 1.23. If nothing parses, as
                // with an empty result, the catch leaves 0.
                string number_str = regex.Replace(src, "");

                int pos = -1;
                if (-1 != (pos = number_str.IndexOf('.')))
                {
                    pos++;
                    // IndexOf restarts at the same pos after each removal, because the next
                    // character has shifted into that position.
                    while (-1 != (pos = number_str.IndexOf('.', pos)))
                    {
                        number_str = number_str.Substring(0, pos) + number_str.Substring(pos + 1);
                    }
                }
                f_ret = float.Parse(number_str);
            }
            catch
            {
            }
            return f_ret;
        }

        /// <summary>
        /// 解像度を整数に変換する関数
        /// </summary>
        /// <param name="double_x">少数xの解像度</param>
        /// <param name="double_y">少数yの解像度</param>
        /// <param name="int_x">整数xの解像度</param>
        /// <param name="int_y">整数yの解像度</param>
        /// <returns>変換できた場合はtrue</returns>
        public static bool ratio_double_to_int(double double_x, double double_y, out Int32 int_x, out Int32 int_y)
        {
            // Scales both values by 1, 10, 100 and so on until both products are whole. Example:
            // 1.5 and 2.25 give 150 and 225 at x100. If either product passes Int32.MaxValue first,
            // the result is false with -1 and -1.
            Int64 scale = 1;

            while (true)
            {
                Int64 i_x = (Int64)(double_x * scale);
                Int64 i_y = (Int64)(double_y * scale);
                if ((Int32.MaxValue < i_x) || (Int32.MaxValue < i_y))
                {
                    break;
                }
                // The Int64 values are compared with the unrounded double products. They are equal
                // only when the scaled value has no fractional part, so 1.5 at scale 10 (15 and
                // 15.0) passes but 2.25 at scale 10 (22 and 22.5) does not.
                if ((i_x == double_x * scale) && (i_y == double_y * scale))
                {
                    int_x = (Int32)i_x;
                    int_y = (Int32)i_y;
                    return true;
                }
                scale *= 10;
            }
            int_x = -1;
            int_y = -1;
            return false;
        }

        /// <summary>
        /// ワイルドカードマッチング関数
        /// </summary>
        /// <param name="str">チェックする文字列</param>
        /// <param name="wild_str">幅広く照合する文字設定</param>
        /// <returns>照合するならtrue、しないならfalse</returns>
        public static bool wild_str_match(string str, string wild_str)
        {
            Int32 wild_pos = 0;
            // Only the first '*' acts as a wildcard: the text before it must be a prefix and the
            // text after it a suffix. The length check ensures the prefix and suffix cannot
            // overlap. Example: "report.txt" against "*.txt" matches, and "ab" against "a*b"
            // matches. A pattern without '*' needs exact, case-sensitive equality.
            if ((-1 != (wild_pos = wild_str.IndexOf('*'))) && (str.Length >= (wild_str.Length - 1)))
            {
                string     first_str = wild_str.Substring(0, wild_pos);
                string last_str = wild_str.Substring(wild_pos + 1);

                if ((string.Empty != first_str) && (0 != str.IndexOf(first_str)))
                {
                    return false;
                }

                // The suffix matches when its last occurrence ends exactly at the end of str. An
                // empty suffix, as in "abc*", accepts any string that has the prefix.
                if ((string.Empty == last_str) || ((str.Length - last_str.Length) == str.LastIndexOf(last_str)))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (str.Equals(wild_str))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// ワイルドカードマッチング関数
        /// </summary>
        /// <param name="str">チェックする文字列</param>
        /// <param name="wild_list">幅広く照合する文字設定リスト</param>
        /// <returns>照合するならtrue、しないならfalse</returns>
        public static bool wild_str_match(string str, List<string> wild_list)
        {
            bool b_ret = false;
            // Returns true at the first pattern that matches, and false for an empty list.
            foreach (string wild_str in wild_list)
            {
                if (wild_str_match(str, wild_str))
                {
                    b_ret = true;
                    break;
                }
            }
            return b_ret;
        }

        /// <summary>
        /// ワイルドカードチェック関数
        /// </summary>
        /// <param name="nomal_flg">*なしはtrue:true</param>
        /// <param name="single_flg">先頭にある*はtrue:true</param>
        /// <param name="double_flg">連続する*はtrue:true</param>
        /// <param name="str">チェックする文字列</param>
        /// <returns>ワイルドカードとして機能すればtrue、しなければfalse</returns>
        public static bool wild_str_check(bool nomal_flg, bool single_flg, bool double_flg, string str)
        {
            bool f_ret = false;
            Int32 count = 0;
            Int32 pos = -1;
            // Counts every '*' in str. The search restarts one past each hit, so "**" counts 2.
            while (-1 != (pos = str.IndexOf("*", pos + 1)))
            {
                count++;
            }
            switch (count)
            {
                case 0:
                    if (nomal_flg)
                    {
                        f_ret = true;
                    }
                    break;
                case 1:
                    if (single_flg)
                    {
                        f_ret = true;
                    }
                    break;
                case 2:
                    if (double_flg)
                    {
                        if (-1 != (pos = str.IndexOf("**")))
                        {
                            // Two stars are accepted only as an adjacent pair at the very start or
                            // the very end. "**abc" (pos 0) and "ab**" (pos 2, which is 4-2) pass,
                            // while "a**b" and "*a*" fail. Three or more stars always fail.
                            if ((pos == 0) || (str.Length -2 == pos))
                            {
                                f_ret = true;
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
            // The error text lists only the forms allowed by the flags passed in, followed by a
            // closing line saying any other form is not allowed.
            if (!f_ret)
            {
                string err_str = "「*」の設定方法に誤りがあります。\n";
                if (nomal_flg)
                {
                    err_str += "\tなしの場合、可";
                }
                if (single_flg)
                {
                    err_str += "\t１つの場合、どこでも可\n";
                }
                if (double_flg)
                {
                    err_str += "\t2つの場合、先頭もしくは末尾で連続\n";
                }
                err_str += "\tその他の場合、不可";
                common.err_msg = err_str;
            }
            return f_ret;
        }

        /// <summary>
        /// ワイルドカードを考慮した変換関数
        /// </summary>
        /// <param name="wild_setting">ワイルドカード設定</param>
        /// <param name="hankaku_change_flg">半角文字列変換するか</param>
        /// <param name="hankaku_setthing">半角文字列変換する場合、対象文字列</param>
        /// <param name="lower_change_flg">小文字に変換するか</param>
        /// <param name="str">変換する文字列</param>
        /// <returns>変換した文字列</returns>
        public static string wild_str_change(List<string> wild_setting, bool hankaku_change_flg, string hankaku_setthing, bool lower_change_flg, string str)
        {
            // Returns null only if a hankaku_change call throws. hankaku_change itself turns a bad
            // regex into an empty string with err_msg set, so a bad setting here usually yields an
            // empty result rather than null. Patterns are narrowed with the default setting
            // whatever hankaku_setthing says, and lowercased when lower_change_flg is set, so they
            // compare against the text in the same form.
            string chg_str = str;
            if (hankaku_change_flg)
            {
                try
                {
                    chg_str = hankaku_change(chg_str, hankaku_setthing);
                }
                catch
                {
                    return null;
                }
            }
            if (lower_change_flg)
            {
                chg_str = chg_str.ToLower();
            }
            for (int cnt = 0; cnt < wild_setting.Count; cnt++)
            {
                string wild_str = wild_setting[cnt];
                if (hankaku_change_flg)
                {
                    try
                    {
                        wild_str = hankaku_change(wild_str, string.Empty);
                    }
                    catch
                    {
                        return null;
                    }
                }
                if (lower_change_flg)
                {
                    wild_str = wild_str.ToLower();
                }
                // A pattern made only of '*' characters, or an empty one, is skipped, as in
                // outsize_str_delete. Searching for an empty remainder would match at every
                // position.
                if (string.Empty == wild_str.Trim('*'))
                {
                    continue;
                }
                Int32 wild_pos = 0;
                Int32 pos = 0;
                Int32 add_pos = 0;
                if (-1 != (wild_pos = wild_str.IndexOf("**")))
                {
                    if (wild_pos == 0)
                    {
                        wild_str = wild_str.Substring(2);
                        while (-1 != (add_pos = chg_str.IndexOf(wild_str)))
                        {
                            chg_str = chg_str.Substring(add_pos + wild_str.Length);
                        }
                    }
                    else
                    {
                        wild_str = wild_str.Substring(0, wild_pos);
                        while (-1 != (pos = chg_str.IndexOf(wild_str)))
                        {
                            chg_str = chg_str.Substring(0, pos);
                        }
                    }
                    continue;
                }
                else if (-1 != (wild_pos = wild_str.IndexOf("*")))
                {
                    // A single '*' at either end behaves like the "**" forms above. A leading "*X"
                    // cuts through the last X, and a trailing "X*" truncates at the first X.
                    if (wild_pos == 0)
                    {
                        wild_str = wild_str.Substring(1);
                        while (-1 != (add_pos = chg_str.IndexOf(wild_str)))
                        {
                            chg_str = chg_str.Substring(add_pos + wild_str.Length);
                        }
                    }
                    else if(wild_pos == wild_str.Length - 1)
                    {
                        wild_str = wild_str.Substring(0, wild_pos);
                        while (-1 != (pos = chg_str.IndexOf(wild_str)))
                        {
                            chg_str = chg_str.Substring(0, pos);
                        }
                    }
                    else
                    {
                        string first_str = wild_str.Substring(0, wild_pos);
                        string last_str = wild_str.Substring(wild_pos + 1);
                        // For "A*B", each span from an A to the next B after it is removed
                        // together with both markers, until an A has no B after it. Example:
                        // "x[1]y[2]z" with "[*]" gives "xyz".
                        while (-1 != (pos = chg_str.IndexOf(first_str)))
                        {
                            if (-1 == (add_pos = chg_str.IndexOf(last_str, pos + 1)))
                            {
                                break;
                            }
                            chg_str = chg_str.Substring(0, pos) + chg_str.Substring(add_pos + last_str.Length);
                        }
                    }
                    continue;
                }

                // A pattern with no '*' has every occurrence removed: "a-b-c" with "-" gives
                // "abc".
                while (-1 != (pos = chg_str.IndexOf(wild_str)))
                {
                    chg_str = chg_str.Substring(0, pos) + chg_str.Substring(pos + wild_str.Length);
                }
            }

            return chg_str;
        }

        /// <summary>
        /// ワイルドカードを考慮した指定文字前後の指定文字列を削除(文字列全部削除しない)する関数
        /// </summary>
        /// <param name="str">変換元文字列</param>
        /// <param name="out_side_str">幅広く照合する文字設定リスト</param>
        /// <param name="separator_char">区分文字配列</param>
        /// <param name="lower_change_flg">小文字にするか</param>
        /// <param name="hankaku_change_flg">半角に変換するか</param>
        /// <param name="change_setting">半角変換する場合、対象文字設定</param>
        /// <param name="replace_str">置換して残す文字列</param>
        /// <returns></returns>
        public static string outsize_str_delete(string str, List<string> out_side_str, char[] separator_char, bool lower_change_flg, bool hankaku_change_flg, string change_setting, string replace_str)
        {
            // Works like wild_str_change but bounds "*X" and "X*" at the separator characters, and
            // puts replace_str where text was removed. As in wild_str_change, patterns are applied
            // in list order, and null means a hankaku_change call threw. Narrowing that leaves the
            // text empty returns an empty string at once.
            string chg_str = str;
            if (hankaku_change_flg)
            {
                try
                {
                    chg_str = hankaku_change(chg_str, change_setting);
                }
                catch
                {
                    return null;
                }
                if(chg_str == string.Empty)
                {
                    return string.Empty;
                }
            }
            if (lower_change_flg)
            {
                chg_str = chg_str.ToLower();
            }
            foreach (string outside_str in out_side_str)
            {
                // Skips any pattern with no character other than '*', including an empty one,
                // because searching for an empty remainder would match at every position.
                bool cnt_del_flg = false;
                foreach (char wc in outside_str)
                {
                    if(wc != '*')
                    {
                        cnt_del_flg = true;
                        break;
                    }
                }
                if (!cnt_del_flg)
                {
                    continue;
                }
                string wild_str = outside_str;
                if (hankaku_change_flg)
                {
                    try
                    {
                        wild_str = hankaku_change(wild_str, change_setting);
                    }
                    catch
                    {
                        return null;
                    }
                    if(chg_str == string.Empty)
                    {
                        return string.Empty;
                    }
                }
                if (lower_change_flg)
                {
                    wild_str = wild_str.ToLower();
                }
                Int32 wild_pos = 0;
                Int32 pos = 0;
                Int32 add_pos = 0;
                if (-1 != (wild_pos = wild_str.IndexOf("**")))
                {
                    if (wild_pos == 0)
                    {
                        wild_str = wild_str.Substring(2);
                        while (-1 != (add_pos = chg_str.IndexOf(wild_str)))
                        {
                            chg_str = chg_str.Substring(add_pos + wild_str.Length);
                        }
                    }
                    else
                    {
                        wild_str = wild_str.Substring(0, wild_pos);
                        while (-1 != (pos = chg_str.IndexOf(wild_str)))
                        {
                            chg_str = chg_str.Substring(0, pos);
                        }
                    }
                    continue;
                }
                else if (-1 != (wild_pos = wild_str.IndexOf("*")))
                {
                    if (wild_pos == 0)
                    {
                        wild_str = wild_str.Substring(1);
                        while (-1 != (add_pos = chg_str.IndexOf(wild_str)))
                        {
                            // For "*X", the cut starts at the last separator at or before the
                            // start of X and runs through the end of X. That separator is removed
                            // too and replace_str takes its place. With no separator before X,
                            // everything through X is dropped. Example: "foo bar.tmp baz" with
                            // "*.tmp", separator ' ' and replace "" gives "foo baz".
                            if(-1 != (pos = chg_str.LastIndexOfAny(separator_char, add_pos)))
                            {
                                chg_str = chg_str.Substring(0, pos) + replace_str + chg_str.Substring(add_pos + wild_str.Length);
                            }
                            else
                            {
                                chg_str = chg_str.Substring(add_pos + wild_str.Length);
                            }
                        }
                    }
                    else if (wild_pos == wild_str.Length - 1)
                    {
                        wild_str = wild_str.Substring(0, wild_pos);
                        while (-1 != (pos = chg_str.IndexOf(wild_str)))
                        {
                            // For "X*", the cut runs from X up to the next separator, which stays
                            // in place. If that separator sits directly after X, the cut extends
                            // to the separator after the next word. Example: "a ver 2 b" with
                            // "ver*" and separator ' ' finds the space at 5, which is 2+3, so it
                            // cuts to the space at 7 and gives "a " + replace_str + " b".
                            if (-1 != (add_pos = chg_str.IndexOfAny(separator_char, pos)))
                            {
                                if(add_pos == pos + wild_str.Length)
                                {
                                    add_pos = chg_str.IndexOfAny(separator_char, add_pos + 1);
                                }
                                if(-1 != add_pos)
                                {
                                    chg_str = chg_str.Substring(0, pos) + replace_str + chg_str.Substring(add_pos);
                                }
                                else
                                {
                                    // With no later separator, everything from X to the end is
                                    // dropped, and replace_str is not appended.
                                    chg_str = chg_str.Substring(0, pos);
                                }
                            }
                            else
                            {
                                chg_str = chg_str.Substring(0, pos);
                            }
                        }
                    }
                    else
                    {
                        string first_str = wild_str.Substring(0, wild_pos);
                        string last_str = wild_str.Substring(wild_pos + 1);
                        while (-1 != (pos = chg_str.IndexOf(first_str)))
                        {
                            if (-1 == (add_pos = chg_str.IndexOf(last_str, pos + 1)))
                            {
                                break;
                            }
                            // Same span removal as the "A*B" case in wild_str_change, except that
                            // replace_str is put in place of each removed span.
                            chg_str = chg_str.Substring(0, pos) + replace_str + chg_str.Substring(add_pos + last_str.Length);
                        }
                    }
                    continue;
                }

                // Each occurrence of a star-free pattern is replaced by replace_str, so "a-b" with
                // "-" and "_" gives "a_b".
                while (-1 != (pos = chg_str.IndexOf(wild_str)))
                {
                    chg_str = chg_str.Substring(0, pos) + replace_str + chg_str.Substring(pos + wild_str.Length);
                }
            }

            return chg_str;
        }

        /// <summary>
        /// 半角に変換する
        /// </summary>
        /// <param name="m">いい文字列  = 変換後</param>
        /// <returns>文字列</returns>
        private static string hankaku_replacer(Match m)
        {
            // Converts the whole matched run to its narrow (half-width) form with the Visual Basic
            // StrConv routine, passing locale 0.
            return Strings.StrConv(m.Value, VbStrConv.Narrow, 0);
        }

        /// <summary>
        /// 文字列を半角に変換
        /// </summary>
        /// <param name="str">検索文字列</param>
        /// <param name="change_setting">変換設定</param>
        /// <returns>取得文字列</returns>
        public static string hankaku_change(string str, string change_setting)
        {
            string ret_str = string.Empty;
            // Null or empty input is returned as it is.
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }
            // A null or empty setting falls back to hankaku_change_setting.
            if (change_setting == null || change_setting == string.Empty)
            {
                change_setting = hankaku_change_setting;
            }
            try
            {
                // The regex is compiled on every call, and each match is replaced by the narrowed
                // text from hankaku_replacer, while unmatched text stays as it is.
                System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(change_setting);
                ret_str = regex.Replace(str, hankaku_replacer);
            }
            catch
            {
                // An invalid pattern, or any other failure here, leaves ret_str empty. The message
                // stored in err_msg includes the pattern that failed and a sample pattern.
                common.err_msg = "全角・半角変換の変換コードに誤りがあります。\n設定を確認してください。\n\n全角・半角を区別して実行する場合「はい」、設定を見直す場合「いいえ」、終了する場合「キャンセル」を押下してください。\n\n変換コード：" + change_setting + "\n例：[０-９Ａ-Ｚａ-ｚ－\u3000]+";
            }
            return ret_str;
        }

        /// <summary>
        /// 配列文字列をSEPCHARつなぎの文字列に変更
        /// </summary>
        /// <param name="str_list">文字列配列</param>
        /// <param name="sep_char">区切り文字</param>
        /// <returns>文字列</returns>
        public static string listString_to_String(List<string> str_list, string sep_char)
        {
            string ret_str = string.Empty;
            bool first_flg = true;
            // A null or empty list gives an empty string. Otherwise the items are joined with
            // sep_char between them, so {"a","b"} with "," gives "a,b".
            if(null != str_list && 0 != str_list.Count)
            {
                foreach(string str in str_list)
                {
                    if(first_flg)
                    {
                        first_flg = false;
                    }
                    else
                    {
                        ret_str += sep_char;
                    }
                    ret_str += str;
                }
            }
            return ret_str;
        }

        /// <summary>
        /// Duration labels meant to be indexed by the unit_time values, so (int)unit_time.min
        /// selects the minutes label.
        /// </summary>
        public static string[] unit_time_str = { "秒間", "分間", "時間" };
        public enum unit_time : int
        {
            sec = 0,
            min = 1,
            hour = 2,
        }

        /// <summary>
        /// 特殊文字列を削除する
        /// </summary>
        /// <param name="str">元文字列</param>
        /// <returns>削除した文字列</returns>
        public static string special_char_delete(string str)
        {
            List<char> char_list = new List<char>(str); //文字列を一文字ずつに分割し、リストにする
            // Walks from the end so that RemoveAt shifts only characters that have already been
            // checked.
            for (int cnt = char_list.Count - 1; 0 <= cnt; cnt--)    //後ろから取得できる
            {
                // Removes every UTF-16 code unit whose numeric value is from 8000 up to, but not
                // including, 9000 (decimal).
                if (8000 <= char_list[cnt] && char_list[cnt] < 9000)
                {
                    char_list.RemoveAt(cnt);
                }
            }
            string ret_str = new string(char_list.ToArray());
            char_list.Clear();
            char_list = null;
            return ret_str;
        }

        /// <summary>
        /// 半角スペースが存在するなら文字列を指定文字列で右と左を囲む
        /// </summary>
        /// <param name="base_str">元文字列</param>
        /// <param name="before_str">左に連結する文字列</param>
        /// <param name="after_str">右に連結する文字列</param>
        /// <returns>連結文字列</returns>
        public static string in_sepchar_change_surrounded_str(string base_str, char[] sep_char, string before_str, string after_str)
        {
            string add_str = base_str.Trim();
            // Wraps only when a separator occurs after the first character of the trimmed text.
            // Example: "my file" with ' ' and quotes gives "\"my file\"", while "file" is returned
            // trimmed and unwrapped.
            if (0 < add_str.IndexOfAny(sep_char))
            {
                add_str = before_str + add_str + after_str;
            }
            return add_str;
        }

        /// <summary>
        /// 対象位置から前にある単語を除去
        /// </summary>
        /// <param name="str">文字列</param>
        /// <param name="index">対象位置</param>
        /// <param name="switch_str">切り替える単語</param>
        /// <returns>文字列</returns>
        public static string front_word_delete(string str, int index, string switch_str)
        {
            string ret_str = str;

            // Scans back from index-1, first over any half-width or full-width spaces, then over
            // the word before them, and stops at the space preceding that word. Example: "a bc d"
            // with index 4 stops at 1 and gives "a" + " d", which is "a d".
            Int32 ret_index = index - 1;
            bool chk_flg = false;
            while (0 <= ret_index)
            {
                if (' ' == str[ret_index] || '　' == str[ret_index])
                {
                    if (chk_flg)
                    {
                        break;
                    }
                    else
                    {
                        ret_index--;
                    }
                }
                else
                {
                    ret_index--;
                    chk_flg = true;
                }
            }
            // A scan that reaches the start of the string leaves it unchanged, so the first word
            // of the string is never removed.
            if (-1 != ret_index)
            {
                // When switch_str is given, the word is removed only if it starts with switch_str
                // right after the stopping space.
                if (!string.IsNullOrEmpty(switch_str) && (ret_index + 1 != str.IndexOf(switch_str, ret_index + 1)))
                {
                    return str;
                }
                // The stopping space is removed along with the word, and the text from index
                // onward is kept.
                ret_str = str.Substring(0, ret_index) + str.Substring(index);
            }
            else
            {
                ret_str = str;
            }
            return ret_str;
        }

        /// <summary>
        /// 文字列の半角/全角込みの文字数を取得する関数
        /// </summary>
        /// <param name="str">検索文字列</param>
        /// <param name="one_width">1文字あたりの幅</param>
        /// <returns>文字数</returns>
        public static int get_string_width(string str, int one_width, int encode_index = 0)
        {
            // Counts 2 for each character that takes more than one byte in the chosen encoding and
            // 1 otherwise, then multiplies by one_width. Example: if that encoding uses two bytes
            // for "あ", "aあ" with one_width 8 gives (1+2)*8, which is 24.
            int width_sum = 0;
            System.Text.Encoding encd = SelbeZa.common_encode.get_encode(encode_index);
            foreach (char c in str)
            {
                //全角は、2、半角は、1
                if (isZenkaku(c, encd))
                {
                    width_sum += 2;
                }
                else
                {
                    width_sum += 1;
                }
            }
            return width_sum * one_width;
        }

        /// <summary>
        /// Width is judged by encoded byte count, so the result depends on the encoding. A
        /// character that encodes to zero bytes is neither zenkaku nor hankaku.
        /// </summary>
        public static bool isZenkaku(char moji, System.Text.Encoding encode)
        {
            string teststr = moji.ToString();

            return encode.GetByteCount(teststr) > 1;
        }

        public static bool isHankaku(char moji, System.Text.Encoding encode)
        {
            string teststr = moji.ToString();

            return encode.GetByteCount(teststr) == 1;
        }

        /// <summary>
        /// Blocks the calling thread for m_sec milliseconds. On a UI thread, the window stops
        /// responding for that time.
        /// </summary>
        public static void Delay(int m_sec)
        {
            Task.Delay(m_sec).Wait();
        }
    }
}
