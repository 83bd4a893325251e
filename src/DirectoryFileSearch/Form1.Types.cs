/*
 * Declares the data types nested in Form1: search parameters with hit counters, a
 * compression/decompression queue split into priority and normal lists, result records, delegate
 * types, and a parser for the note string that carries a line number and column after a path.
 * Search_Exec_Param extends Search_Data and overrides the virtual Clear, so resetting a derived
 * object also empties the base lists. Comp_Que_Data enqueues Comp_Param entries after filling in a
 * default setting, and removes them by kind and archive path. Biko_Data builds the angle-bracketed
 * tag text with get_line_num_str, and its constructor parses the same tags back into fields.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.VisualBasic;
using SelbeZa;
using static SelbeZa.common_compress;
using System.Management;

namespace DirectoryFileSearch
{
	public partial class Form1 : Form
	{
		/// <summary>
		/// These limits and flags are static, so every Form1 instance shares one copy.
		/// </summary>
		public static int un_auth_exec_max = 100;
		public static int un_auth_days_max = 7;
		public static bool un_auth_count_flg = true;
		public static bool un_auth_date_flg = false;

		public class Search_Data:IDisposable
		{
			#region デストラクタ
			/// <summary>
			/// Neither the finalizer nor Dispose releases anything beyond what Clear resets.
			/// Because Clear is virtual, on a Search_Exec_Param both paths run the derived reset
			/// too.
			/// </summary>
			~Search_Data()
			{
				Dispose();
			}
			public void Dispose()
			{
				Clear();
			}
			#endregion

			/// <summary>
			/// Resets the lists, both encodings and separator_char only; spec_kind, in_arc_search
			/// and in_arc_spec_search keep their current values.
			/// </summary>
			public virtual void Clear()
			{
				this.file_search.Clear();
				this.dir_search.Clear();
				this.specified_file_items.Clear();
				this.out_dir.Clear();
				this.out_file.Clear();
				this.info_encode = common_encode.default_encode;
				this.easy_file_encode = common_encode.default_encode;
				this.out_side_str.Clear();
				this.separator_char = null;
			}

			#region データ

			public System.Collections.Generic.List<ListViewItem> file_search
				= new System.Collections.Generic.List<ListViewItem>();		//ファイルが見つかった場合格納
			public System.Collections.Generic.List<string> dir_search
				= new System.Collections.Generic.List<string>();					//ディレクトリが見つかった場合格納

			public System.Collections.Generic.List<ListViewItem> specified_file_items
				= new System.Collections.Generic.List<ListViewItem>();

			public System.Collections.Generic.List<string> out_dir
				= new System.Collections.Generic.List<string>();
			public System.Collections.Generic.List<string> out_file
				= new System.Collections.Generic.List<string>();

			public Encoding info_encode = common_encode.default_encode;
			public Encoding easy_file_encode = common_encode.default_encode;
			public System.Collections.Generic.List<string> out_side_str
				= new System.Collections.Generic.List<string>();			//「～してください」など言語を追加

			public char[] separator_char = null;							//計算専用

			public SpecificSearchKind spec_kind = SpecificSearchKind.non;
			public enum SpecificSearchKind
			{
				non = 0,
				Normal,
				Source,
				Both,
			}

			public bool in_arc_search = false;
			public bool in_arc_spec_search = false;
			#endregion
		}
		public class Search_Exec_Param : Search_Data
		{
			#region デストラクタ
			/// <summary>
			/// This Dispose hides the base method rather than overriding it. Both versions still
			/// reach the overridden Clear.
			/// </summary>
			~Search_Exec_Param()
			{
				Dispose();
			}
			public void Dispose()
			{
				Clear();
			}
			/// <summary>
			/// Clears this class's counters, the easy_only temporary lists and the flag, then
			/// chains to the base reset. find_str, the divided search-term lists, start_time and
			/// search_range are not reset here.
			/// </summary>
			public override void Clear()
			{
				this.count.Clear();
				this.easy_dir_search.Clear();
				this.easy_file_search.Clear();
				this.easy_only = false;
				base.Clear();
			}
			#endregion

			#region データ
			public string find_str = string.Empty;
			public DateTime start_time;		//検索開始日時
			public bool divide_flg;			//AND/OR検索で分割したか（表示用）
			public System.Collections.Generic.List<string> find_divide_str = new System.Collections.Generic.List<string>();
			public System.Collections.Generic.List<System.Collections.Generic.List<string>> or_find_divide_str = new System.Collections.Generic.List<System.Collections.Generic.List<string>>();
			public System.Collections.Generic.List<string> out_find_divide_str = new System.Collections.Generic.List<string>();

			public System.Collections.Generic.List<string> easy_dir_search = new System.Collections.Generic.List<string>();	//easy_only用一時データ
			public System.Collections.Generic.List<string> easy_file_search = new System.Collections.Generic.List<string>();	//easy_only用一時データ

			public Search_Range search_range = Search_Range.all;
			public enum Search_Range
			{
				all = 0,
				file_name,
				set_after,
			}

			//結果ポインタのカウント用
			public Hit_Count count = new Hit_Count();
			public bool easy_only = false;
			#endregion

			public class Hit_Count
			{
				public int kai_dir;
				public int dir_name;
				public int file_name;
				public int in_file;
				public int in_arc;
				public int in_arc_in_file;
				public int info;

				public void Clear()
				{
					this.kai_dir = 0;
					this.dir_name = 0;
					this.file_name = 0;
					this.in_file = 0;
					this.in_arc = 0;
					this.in_arc_in_file = 0;
					this.info = 0;
				}
				/// <summary>
				/// info is not part of the sum. For example, kai_dir 1, file_name 2 and info 5 give
				/// 3.
				/// </summary>
				public int get_all_count()
				{
					return (this.kai_dir + this.dir_name + this.file_name + this.in_file
						+ this.in_arc + this.in_arc_in_file );
				}
			}
		}

		/// <summary>
		/// Static, so the display count and the overflow flag are shared by every search run until
		/// something resets them.
		/// </summary>
		private static int disp_count = 0;			//表示する回数
		private static bool disp_over_flg = false;	//表示最大数を超えたら

		public static string temporary_dir = string.Empty;

		#region 構造体・クラス
		#region 圧縮解凍

		#region 圧縮解凍スレッド

		private static bool uncomp_waiting = false;
		private static bool uncomp_ret = false;

		private delegate void cancel_button_control_callback();

		delegate void SetCompProgressBarDelegate(State_Data state_data);

		delegate void SetCompStateLabelDelegate(string text);

		#endregion

		/// <summary>
		/// Holds a process together with a path string; the constructor only stores both.
		/// </summary>
		private class Process_Watch
		{
			//圧縮解凍・各種コンバートプロセスを子プロセスも含めて回収するためのクラス
			public Process_Watch(Process proc, string del_path)
			{
				this.proc = proc;
				this.del_path = del_path;
			}
			public Process proc;
			public string del_path;
		}

		private class Comp_Que_Data
		{
			#region データ

			public List<Data> priority_item = new List<Data>();
			public List<Data> normal_item = new List<Data>();

			public class Data
			{
				private Data()
				{
				}
				public Data(Comp_Param param, bool confi_flg)
				{
					this.confi_flg = confi_flg;
					this.param = param;
				}
				public Comp_Param param;
				public bool confi_flg;

				public void Clear()
				{
				}
			}
			#endregion

			#region メソッド

			/// <summary>
			/// Data.Clear has an empty body, so in effect this just removes the entry. A bad index
			/// throws ArgumentOutOfRangeException, which is caught and reported in a message box
			/// that names the list and index instead of propagating.
			/// </summary>
			public void Clear(bool priority_flg, int index)
			{
				try
				{
					if (priority_flg)
					{
						priority_item[index].Clear();
						priority_item.RemoveAt(index);
					}
					else
					{
						normal_item[index].Clear();
						normal_item.RemoveAt(index);
					}
				}
				catch
				{
					MessageBox.Show("圧縮・解凍キューデータのクリアに失敗\n" + (priority_flg ? "優先" : "通常") + "：" + index.ToString());
				}
			}
			/// <summary>
			/// Defaults are applied only when param.setting is null: the given setting is used, or
			/// a new Exec_Setting if none is given. basic_disp_path is applied only in that case,
			/// so an existing setting keeps its own disp_path. The entry is appended to the end of
			/// the chosen list.
			/// </summary>
			public void add_que_data(Comp_Param param, string basic_disp_path = null, Exec_Setting setthing = null, bool confi_flg = false, bool priority = false)
			{
				if (param.setting == null)
				{
					if (setthing == null)
						param.setting = new Exec_Setting();
					else
						param.setting = setthing;

					if (basic_disp_path != null)
						param.setting.disp_path = basic_disp_path;
				}

				Data add_data = new Data(param, confi_flg);

				if (priority)
					priority_item.Add(add_data);
				else
					normal_item.Add(add_data);
			}
			/// <summary>
			/// Removes only the first entry whose kind matches and whose first item's arc_path
			/// equals arc_path under common_path.path_equals. If nothing matches, the list is left
			/// unchanged.
			/// </summary>
			public void del_que_data(string arc_path, Comp_Kind kind, bool priority_flg)
			{
				List<Data> list;

				if (priority_flg)
					list = priority_item;
				else
					list = normal_item;

				foreach (Data data in list)
				{
					if (data.param.kind == kind)
					{
						if (common_path.path_equals(data.param.items[0].arc_path, arc_path))
						{
							// The break right after Remove matters: continuing the foreach over a
							// List that has just been modified would throw
							// InvalidOperationException.
							list.Remove(data);
							break;
						}
					}
				}
			}
			#endregion
		}

		private class Comp_Result
		{
			public bool sucess_flg;
			public bool cancel_flg;
			public string res_str = string.Empty;
			public string err_str = string.Empty;
			public string info_str = string.Empty;
			public Comp_Param param;
		}

		#endregion
		#endregion

		public class Icon_Disp_Para
		{
			public List<ListViewItem> l_items;
			public string dir_path = string.Empty;
		}

		#region デリゲート

		private delegate string GetSearchStateLabelDelegate();

		private delegate void SetSearchStateLabelDelegate(string text);

		private delegate void SetListView1Callback(result res);

		#region アイコン表示用
		private delegate void SetListViewIconCallback(ListViewItem item, string dir_path);
		#endregion

		#region コンバートフォーム初期化用
		private delegate void comp_button_Callback(bool enable_flg);
		#endregion

		#endregion

		#region 入力エディタ関連
		//入力エディタ引数
		private enum editor_param_order
		{
			NUM = 0,
			LINE_NUM = 1,
			DIGIT_NUM = 2,
			FILE = 3,
		}

		private class Biko_Data
		{
			private const string biko_add_data_start = "<";
			private const string biko_add_data_end = ">";
			//行番号：
			private const string line_kind_str = "行番号：";
			//桁位置：
			private const string digit_kind_str = "桁位置：";
			//解析失敗
			private const string failure_str = "解析失敗";

			public bool analys_err = false;
			public string path = string.Empty;
			public int line_num = -1;
			public int digit_num = -1;
			
			public static string get_line_num_str(int line, int digit, bool failure_flg = false)
			{
				string ret = string.Empty;

				if (failure_flg)
				{
					ret += biko_add_data_start + failure_str + biko_add_data_end;
				}

				if (line > 0)
				{
					ret = ret + biko_add_data_start + line_kind_str + line.ToString() + biko_add_data_end;
				}

				if (digit > -1)
				{
					ret += biko_add_data_start + digit_kind_str + digit.ToString() + biko_add_data_end;
				}

				return ret;
			}

			/// <summary>
			/// Text before the first "&lt;" becomes path. A string without "&lt;" becomes path in
			/// full, and the other fields keep their defaults of -1 and false. For example,
			/// "a.txt&lt;行番号：12&gt;&lt;桁位置：3&gt;" yields path "a.txt", line_num 12 and digit_num 3.
			/// </summary>
			public Biko_Data(string biko_str)
			{
				int st;
				int ed;

				if ((st = biko_str.IndexOf(biko_add_data_start)) != -1)
				{
					path = biko_str.Substring(0, st);
					string rest = biko_str.Substring(st);

					while ((rest != string.Empty) &&
						((st = rest.IndexOf(biko_add_data_start)) != -1) &&
						((ed = rest.IndexOf(biko_add_data_end)) != -1))
					{
						// data runs from "<" up to but not including the first ">". Searching for
						// the kind label and taking the text after it drops the leading bracket.
						string data = rest.Substring(st, ed - st);

						if (data.IndexOf(line_kind_str) != -1)
						{
							int index = data.IndexOf(line_kind_str);
							data = data.Substring((index + line_kind_str.Length), (data.Length - (index + line_kind_str.Length)));

							// A failed TryParse sets the out value to 0, so it is put back to -1
							// to keep the "no value" marker.
							if (int.TryParse(data, out line_num) == false)
								line_num = -1;
						}
						else if (data.IndexOf(digit_kind_str) != -1)
						{
							int index = data.IndexOf(digit_kind_str);
							data = data.Substring((index + digit_kind_str.Length), (data.Length - (index + digit_kind_str.Length)));

							if (int.TryParse(data, out digit_num) == false)
								digit_num = -1;
						}
						else if (data.IndexOf(failure_str) != -1)
						{
							analys_err = true;
						}

						// Moves past this tag's ">" so the next pass finds the following tag. The
						// loop stops when no further "<" or ">" remains.
						rest = rest.Substring((ed + biko_add_data_end.Length));

					}

				}
				else
				{
					path = biko_str;
				}
			}
		}

		#endregion
	}
}
