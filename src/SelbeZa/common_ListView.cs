/*
 * Shared ListView helpers: select an item by column text, attach an icon, select every item, and
 * sort by column. The comparer keeps the sort column and direction between calls: setting Column
 * to the current column flips the direction, and any other column resets it to ascending. Compare
 * picks each column's ComparerMode to compare as text, size or date, puts rows with a blank
 * priority column first, and breaks ties by item text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace SelbeZa
{
    /// <summary>
    /// リストビューの共通処理
    /// </summary>
    static class common_ListView
    {
        //------------------------------------------------------------------------------
        //指定列の文字列が一致するアイテムを選択する（一致しなければ何もしない）
        //------------------------------------------------------------------------------
        public static void listView_select(ListView lv, string text, int column, bool focus_flg = false)
        {
            foreach (ListViewItem item in lv.Items)
            {
                // The match is exact and case-sensitive, and only the first match is selected. The
                // column guard skips items with fewer subitems instead of throwing.
                if (column < item.SubItems.Count && item.SubItems[column].Text == text)
                {
                    // Clearing first leaves exactly one item selected.
                    lv.SelectedItems.Clear();
                    item.Selected = true;
                    if (focus_flg)
                    {
                        item.Focused = true;
                        lv.Focus();
                    }
                    item.EnsureVisible();
                    break;
                }
            }
        }

        //------------------------------------------------------------------------------
        //イメージリストにアイコンを追加して、対象アイテムに設定する
        //------------------------------------------------------------------------------
        public static void icon_add(ListView lv, ImageList il, Bitmap icon, string item_text)
        {
            if (icon == null)
            {
                return;
            }

            foreach (ListViewItem item in lv.Items)
            {
                if (item.Text == item_text)
                {
                    //呼び出し元で破棄されるので、複製を登録する
                    il.Images.Add(new Bitmap(icon));
                    // The new image is appended, so its index is Count-1. Only the first item with
                    // matching text gets it, and images are never removed, so the list grows with
                    // each call.
                    item.ImageIndex = il.Images.Count - 1;
                    break;
                }
            }
        }

        //------------------------------------------------------------------------------
        //全アイテムを選択する
        //------------------------------------------------------------------------------
        public static void SelectAllItems(ListView lv)
        {
            // BeginUpdate and EndUpdate keep the list from repainting once per item while every
            // item is selected.
            lv.BeginUpdate();
            foreach (ListViewItem item in lv.Items)
            {
                item.Selected = true;
            }
            lv.EndUpdate();
        }

        /// <summary>
        /// リストビューの列でのソート用比較クラス
        /// </summary>
        public class ListViewItemComparer : IComparer
        {
            public enum ComparerMode { String_priority, File_Size, DateTime_priority };

            //列ごとの比較方法
            public ComparerMode[] ColumnModes { get; set; }

            //優先して比較する列（空欄＝フォルダを先にまとめる）
            public int Priority_Column { get; set; }

            private int column = -1;
            private SortOrder order = SortOrder.Ascending;

            //並び替える列（同じ列を再指定したら昇順・降順を切り替える）
            public int Column
            {
                get { return column; }
                set
                {
                    // For example, setting column 2 twice gives Ascending and then Descending;
                    // then setting column 0 resets to Ascending.
                    if (column == value)
                    {
                        order = (order == SortOrder.Ascending) ? SortOrder.Descending : SortOrder.Ascending;
                    }
                    else
                    {
                        column = value;
                        order = SortOrder.Ascending;
                    }
                }
            }

            public ListViewItemComparer()
            {
                ColumnModes = null;
                Priority_Column = -1;
            }

            public int Compare(object x, object y)
            {
                ListViewItem item_x = (ListViewItem)x;
                ListViewItem item_y = (ListViewItem)y;

                // Column -1, the initial value, means no sort, so every pair compares equal.
                if (column < 0)
                {
                    return 0;
                }

                ComparerMode mode = ComparerMode.String_priority;
                // A column with no entry in ColumnModes, or a null ColumnModes, compares as text.
                if (ColumnModes != null && column < ColumnModes.Length)
                {
                    mode = ColumnModes[column];
                }

                int ret = 0;

                //優先列の比較（サイズ欄が空欄のフォルダを先にする）
                if (mode != ComparerMode.File_Size && Priority_Column >= 0)
                {
                    // Rows whose priority-column text is blank sort first. The descending flip at
                    // the end applies to this too, so those rows go last in descending order.
                    bool x_empty = string.IsNullOrEmpty(get_text(item_x, Priority_Column));
                    bool y_empty = string.IsNullOrEmpty(get_text(item_y, Priority_Column));
                    if (x_empty != y_empty)
                    {
                        ret = x_empty ? -1 : 1;
                    }
                }

                if (ret == 0)
                {
                    string x_str = get_text(item_x, column);
                    string y_str = get_text(item_y, column);

                    switch (mode)
                    {
                        case ComparerMode.File_Size:
                            // Blank or unreadable sizes become -1, so they sort before 0-byte
                            // entries.
                            ret = get_size(x_str).CompareTo(get_size(y_str));
                            break;
                        case ComparerMode.DateTime_priority:
                            // Unreadable dates become DateTime.MinValue and come first in
                            // ascending order.
                            ret = get_date(x_str).CompareTo(get_date(y_str));
                            break;
                        default:
                            ret = string.Compare(x_str, y_str, StringComparison.CurrentCultureIgnoreCase);
                            break;
                    }

                    //同じ値なら名前順
                    if (ret == 0 && column != 0)
                    {
                        // Column 0 is skipped because its text already is item.Text; this
                        // tie-break is also reversed when sorting descending.
                        ret = string.Compare(item_x.Text, item_y.Text, StringComparison.CurrentCultureIgnoreCase);
                    }
                }

                if (order == SortOrder.Descending)
                {
                    ret = -ret;
                }
                return ret;
            }

            private static string get_text(ListViewItem item, int index)
            {
                if (index < item.SubItems.Count)
                {
                    return item.SubItems[index].Text;
                }
                return string.Empty;
            }

            //サイズ表示（"1,234" または単位付き "1.2 KB" 等）をバイト数にする。空欄は -1
            private static double get_size(string size_str)
            {
                if (string.IsNullOrEmpty(size_str))
                {
                    return -1;
                }
                string str = size_str.Trim();
                int pos = 0;
                // Scans the leading digits, commas and dots. For example, "1.2 KB" gives the
                // number "1.2" and the unit "KB", and "1,234" gives 1234 with no unit.
                while (pos < str.Length && (char.IsDigit(str[pos]) || str[pos] == ',' || str[pos] == '.'))
                {
                    pos++;
                }
                double size;
                // With the invariant culture, a comma is a thousands separator and a dot is the
                // decimal point; an empty number part fails to parse and returns -1.
                if (!double.TryParse(str.Substring(0, pos), NumberStyles.Number, CultureInfo.InvariantCulture, out size))
                {
                    return -1;
                }
                string unit = str.Substring(pos).Trim().ToUpperInvariant();
                if (unit.Length > 0)
                {
                    // K is at index 0, so it multiplies by 1024, M by 1024^2, up to E by 1024^6;
                    // for example, "1.2 KB" gives 1228.8. Any other first letter leaves the number
                    // as bytes.
                    int level = "KMGTPE".IndexOf(unit[0]);
                    if (level >= 0)
                    {
                        size *= Math.Pow(1024, level + 1);
                    }
                }
                return size;
            }

            //日付表示を日時にする。空欄は最小値
            private static DateTime get_date(string date_str)
            {
                DateTime date;
                // DateTime.TryParse reads the text with the current culture.
                if (string.IsNullOrEmpty(date_str) || !DateTime.TryParse(date_str, out date))
                {
                    return DateTime.MinValue;
                }
                return date;
            }
        }
    }
}
