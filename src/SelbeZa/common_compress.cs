/*
 * Static helpers that sit between the UI and the archive back ends held in comp_data. They queue
 * extraction targets, find the archive part of a path, work with split-volume names, list an
 * archive's entries, and run extract, compress and in-archive delete jobs. init_proc must run
 * first, since comp_data, progress_bar and state_label are set only there and most methods read
 * comp_data. The job methods catch exceptions and report failures through the shared err_msg
 * string, which each entry point resets, extends or prefixes with its own heading. Listings go
 * through get_file_data, which runs get_file_data_proc under a time limit, reuses data_cash
 * entries and stores fresh successful results there; the existence checks and target-name helpers
 * all build on those listings. Each job follows the same order: exec_init, error checks,
 * state_disp_init, the per-format *_proc call, a *_retry call when allowed and not canceled_flg,
 * then state_disp_finish.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace SelbeZa
{
	#region 圧縮・解凍系

	/// <summary>
	/// 圧縮・解凍系
	/// </summary>
	internal partial class common_compress
	{
		#region 定数
		/// <summary>
		/// Placeholder inside an extension's division_str that marks where the volume number sits;
		/// the split-volume methods strip it to get the literal separator, and check whether it
		/// leads or ends the pattern.
		/// </summary>
		private const string num_param_str = "[num]";	// 文字列のパラメータ

		private const string backup_str = ".cbk";
		#endregion

		#region 汎用処理

		#region 展開対象追加
		/// <summary>
		/// 展開対象追加
		/// </summary>
		/// <param name="arc_path">圧縮ファイルのパス</param>
		/// <param name="target">対象ディレクトリ（格納パス）</param>
		/// <param name="arc_base">展開対象（UI上）ベースディレクトリ</param>
		/// <param name="dest_dir">展開先ベースディレクトリ</param>
		/// <param name="item_list">解凍キューリスト</param>
		/// <returns>処理成否</returns>
		public static bool uncomp_target_add
		(
			string arc_path,
			string target,
			string arc_base,
			string dest_dir,
			List<Item_Base> item_list
		)
		{
			// Set to true unconditionally before returning, so every call that gets that far
			// reports success; the boolean carries no failure case.
			bool ret = false;

			// 既存の項目と一致するか

			Uncomp_Item find_item = null;

			// If this combined path comes out null or empty, the queued item covers the whole
			// archive, which is expressed by a null target_list.
			string arc_target = common_path.common_dir_add(arc_base, target);

			// The last matching queue item with the same archive, base and destination is used,
			// with no early break.
			foreach (Item_Base item in item_list)
			{
				// Only queue items of kind uncomp for the same archive are candidates; the cast
				// below relies on that kind being held by an Uncomp_Item.
				if (common_path.path_equals(arc_path, item.arc_path) &&
					item.kind == Comp_Kind.uncomp)
				{
					Uncomp_Item check_item = (Uncomp_Item)item;

					if (common_path.path_equals(arc_base, check_item.arc_base) &&
						common_path.path_equals(dest_dir, check_item.dest_dir))
					{
						find_item = check_item;
					}
				}
			}

			if (find_item != null)
			{
				if (string.IsNullOrEmpty(arc_target))
				{
					// Emptying and nulling the list widens an existing item to the whole archive,
					// so a whole-archive request overrides any single targets queued before it.
					if (find_item.target_list != null)
					{
						find_item.target_list.Clear();
						find_item.target_list = null;
					}
				}
				else
				{
					// A named target is merged into the existing list; dir_exists lists the
					// archive (through the cache) so add_path_list can be told whether the target
					// is a directory inside it.
					common_path.add_path_list(target, dir_exists(arc_path, arc_target, base_retry_level), find_item.target_list, true, false);
				}
			}
			else
			{
				Uncomp_Item new_item;
				if (string.IsNullOrEmpty(arc_target))
				{
					new_item = new Uncomp_Item(arc_path, null, arc_base, dest_dir);
				}
				else
				{
					// The list stores target as passed, relative to arc_base, not the combined
					// arc_target used for the checks above.
					new_item = new Uncomp_Item(arc_path, new List<string>() { target }, arc_base, dest_dir);
				}

				item_list.Add(new_item);
			}

			ret = true;
			return ret;
		}
		#endregion


		#region 初期化処理
		/// <summary>
		/// 初期化処理
		/// </summary>
		/// <param name="init_data">初期化情報</param>
		/// <returns>処理結果</returns>
		public static bool init_proc(Init_Data init_data)
		{
			bool ret = true;

			// Must run before the other methods, because comp_data is created only here; init_proc
			// always returns true.
			err_msg = string.Empty;

			comp_data = new Compress_Data(init_data);

			// 状態表示領域へのインスタンス
			progress_bar = init_data.progress_bar;
			// The progress bar and label are kept in shared fields for later status output.
			state_label = init_data.state_label;

			return ret;
		}
		#endregion

		#region 設定リスト取得
		/// <summary>
		/// 設定リスト取得
		/// </summary>
		/// <returns>取得リスト</returns>
		public static List<string> get_setting_all()
		{
			// Same guard as set_setting, set_setting_all and Reflesh: clear err_msg, refuse with a
			// message and a null or false result until init_proc has built comp_data, otherwise
			// delegate.
			err_msg = string.Empty;

			if (comp_data == null)
			{
				err_msg += "圧縮ファイル関連の初期化がされていません。\n";
				return null;
			}

			return comp_data.get_setting_all();
		}
		#endregion

		#region 設定設定
		/// <summary>
		/// 設定設定
		/// </summary>
		/// <param name="setting">設定データ</param>
		/// <returns>処理結果</returns>
		public static bool set_setting(string setting)
		{
			err_msg = string.Empty;

			if (comp_data == null)
			{
				err_msg += "圧縮ファイル関連の初期化がされていません。\n";
				return false;
			}

			return comp_data.set_setting(setting);
		}
		#endregion

		#region リスト設定
		/// <summary>
		/// リスト設定
		/// </summary>
		/// <param name="setting_list">設定データリスト</param>
		/// <returns>処理結果</returns>
		public static bool set_setting_all(List<string> setting_list)
		{
			err_msg = string.Empty;

			if (comp_data == null)
			{
				err_msg += "圧縮ファイル関連の初期化がされていません。\n";
				return false;
			}

			return comp_data.set_setting_all(setting_list);
		}
		#endregion

		#region 圧縮可能拡張子チェック
		/// <summary>
		/// 圧縮可能拡張子チェック
		/// </summary>
		/// <param name="path">入力パス</param>
		/// <param name="comp_flg">展開（false）/圧縮（true）使用</param>
		/// <param name="all_flg">DLL無しの格納も含むかどうか</param>
		/// <returns>チェック結果</returns>
		public static bool check_comp_extension(string path, bool comp_flg = false, bool all_flg = false)
		{
			bool ret = false;

			// No null guard here: comp_data is dereferenced directly, so init_proc must have run.
			if (null != comp_data.get_extension_item(path, comp_flg, all_flg))
			{
				ret = true;
			}

			return ret;
		}
		#endregion

		#region 圧縮ファイル内容有り判定
		/// <summary>
		/// 圧縮ファイル内容有り判定
		/// </summary>
		/// <param name="full_path">入力パス</param>
		/// <returns>判定結果</returns>
		public static bool arc_contents_check(string full_path)
		{
			bool ret = false;

			// True only when full_path lies inside an archive: an archive prefix must be found and
			// something must remain after it. The remainder check lists the archive through
			// get_arc_target_name, so this call may wait up to the 2000 ms listing limit.
			string arc_path = get_arc_path(full_path);

			if (!string.IsNullOrEmpty(arc_path))
			{
				if (!string.IsNullOrEmpty(get_arc_target_name(arc_path, full_path)))
				{
					ret = true;
				}
			}

			return ret;
		}
		#endregion

		#region 圧縮ファイル判定（格納ファイルは対象外）
		/// <summary>
		/// 圧縮ファイル判定（格納ファイルは対象外）
		/// </summary>
		/// <param name="full_path">チェック対象</param>
		/// <returns>判定結果（圧縮ファイル名格納）</returns>
		public static bool arc_path_check(string full_path)
		{
			// Unlike arc_contents_check, a path that names the archive file itself also counts.
			return (!string.IsNullOrEmpty(get_arc_path(full_path)));
		}
		#endregion

		#region 圧縮ファイルのパスを取得
		/// <summary>
		/// 圧縮ファイルのパスを取得
		/// </summary>
		/// <param name="full_path">入力パス</param>
		/// <param name="all_flg">DLL無しの格納も含むかどうか</param>
		/// <returns>抽出されたパス</returns>
		public static string get_arc_path(string full_path, bool all_flg = false)
		{
			if (string.IsNullOrEmpty(full_path))
			{
				return null;
			}

			// Starts at the root of full_path and extends one level at a time via path_next_level
			// until a prefix has an archive extension, so the first such prefix in that order is
			// returned; null when the levels run out without a match.
			string ext_path = Path.GetPathRoot(full_path);

			while (!check_comp_extension(ext_path, false, all_flg))
			{
				ext_path = common_path.path_next_level(full_path, ext_path);

				if (null == ext_path)
				{
					break;
				}
			}

			return ext_path;
		}
		#endregion


		#region 圧縮ファイルの最初のファイルかどうかのチェック
		/// <summary>
		/// 圧縮ファイルの最初のファイルかどうかのチェック
		/// </summary>
		/// <param name="arc_path">圧縮ファイルパス</param>
		/// <param name="check_flg">チェックを行うかどうか</param>
		/// <returns>チェック結果</returns>
		public static bool arc_first_file_check(string arc_path, bool check_flg)
		{
			// ret stays true (treat this file as the first volume) unless check_flg is set, the
			// extension defines a split-volume pattern, and a sibling numbered 1 is found on disk;
			// a [num] placed mid-pattern sets neither flag below, so the result also stays true.
			bool ret = true;

			if (check_flg)
			{
				Compress_Data.Ext_Data ext_data = comp_data.get_extension_item(arc_path, false, false);

				if (null != ext_data &&
					!string.IsNullOrEmpty(ext_data.division_str))
				{
					bool head_num_flg = false;
					bool first_flg = false;
					string file_name = common_path.get_file_name(arc_path);
					int num_index = -1;

					if (ext_data.division_str.EndsWith(num_param_str))
					{
						// first_flg means the number follows the separator. A pattern that both
						// starts and ends with the placeholder takes this branch, because it is
						// tested first below.
						first_flg = true;
					}

					if (ext_data.division_str.StartsWith(num_param_str))
					{
						head_num_flg = true;
					}

					// With the placeholder removed, the literal separator is searched
					// case-insensitively, and only its first occurrence in the file name is used.
					string division_str = ext_data.division_str.Replace(num_param_str, "");

					if (-1 != (num_index = file_name.ToLower().IndexOf(division_str.ToLower())))
					{
						if (first_flg)
						{
							// 番号が区切り文字列の後ろにある場合
							string check_str = file_name.Substring(num_index + division_str.Length);
							int tmp = 0;
							int len = 0;

							// int_str_judge is used here as returning the length of the leading
							// number and setting tmp to its value. A file already numbered 1 is
							// itself the first volume, so nothing is searched. Example: separator
							// '.part' in 'a.part03.rar', with length 2 and value 3, gives format
							// D2 and the candidate 'a.part01.rar'.
							if ((len = common.int_str_judge(check_str, ref tmp)) > 0 && tmp != 1)
							{
								string num_str = "D" + len.ToString();

								// 先頭ファイル（番号1）のパス
								string src_str = file_name.Substring(0, num_index + division_str.Length) + 1.ToString(num_str) + file_name.Substring(num_index + division_str.Length + len);
								string src_path = common_path.common_dir_add(common_path.get_parent_path(arc_path), src_str);

								if (File.Exists(src_path))
								{
									// 先頭ファイルが存在
									ret = false;
								}
								else
								{
									// 先頭ファイルが実行形式（.exe）の場合
									string extension = System.IO.Path.GetExtension(src_path);	// 拡張子
									// If no plain first volume exists, the same name with its
									// extension swapped for .exe is also accepted as the first
									// volume.
									src_path = src_path.Substring(0, src_path.Length - extension.Length) + ".exe";
									if (File.Exists(src_path))
									{
										ret = false;
									}
								}
							}
						}
						else if (head_num_flg)
						{
							// 番号が区切り文字列の前にある場合
							string check_str;
							int num_len = 0;
							int tmp = 0;
							int len = 0;
							int head_num = 0;

							// Widens check_str one character leftwards while its start still reads
							// as a number. len and head_num keep the last successful width and
							// value, so the whole digit run before the separator is used; a name
							// that is all digits up to the separator ends at its first character.
							check_str = file_name.Substring(num_index - 1);

							while ((num_len = common.int_str_judge(check_str, ref tmp)) > 0)
							{
								check_str = (num_len < num_index) ? file_name.Substring(num_index - 1 - num_len) : string.Empty;
								len = num_len;
								head_num = tmp;
							}

							// Same decision as the other branch, but the digits sit before the
							// separator. Example: 'a03.x' with separator '.x' ends the loop with
							// len 2 and head_num 3, so the candidate is 'a' + '01' + '.x' =
							// 'a01.x'.
							if (len > 0 && head_num != 1)
							{
								string num_str = "D" + len.ToString();

								// 先頭ファイル（番号1）のパス
								string src_str = file_name.Substring(0, num_index - len) + 1.ToString(num_str) + file_name.Substring(num_index);
								string src_path = common_path.common_dir_add(common_path.get_parent_path(arc_path), src_str);

								if (File.Exists(src_path))
								{
									// 先頭ファイルが存在
									ret = false;
								}
								else
								{
									// 先頭ファイルが実行形式（.exe）の場合
									string extension = System.IO.Path.GetExtension(src_path);	// 拡張子
									src_path = src_path.Substring(0, src_path.Length - extension.Length) + ".exe";
									if (File.Exists(src_path))
									{
										ret = false;
									}
								}
							}
						}
					}
				}
			}

			return ret;
		}
		#endregion

		#region 圧縮済み世代ファイル削除
		/// <summary>
		/// 圧縮済み世代ファイル削除
		/// </summary>
		/// <param name="arc_path">圧縮ファイルのパス</param>
		/// <returns>削除対象ファイル名</returns>
		public static string get_division_delete_file_name(string arc_path)
		{
			// Derives a common name for the volumes of arc_path by cutting away the separator text
			// and volume number given by division_str; when no pattern applies or nothing is left,
			// it falls back to the file name without extension. The three branches cover a pattern
			// with text on both sides of [num], text only before it, and text only after it.
			string ret = string.Empty;

			int index = -1;

			Compress_Data.Ext_Data ext_data = comp_data.get_extension_item(arc_path, false, false);

			if (null != ext_data &&
				!string.IsNullOrEmpty(ext_data.division_str))
			{
				if (-1 != (index = ext_data.division_str.ToLower().IndexOf(num_param_str)))
				{
					string head_str = ext_data.division_str.Substring(0, index).ToLower();
					string tail_str = ext_data.division_str.Substring(index + num_param_str.Length).ToLower();

					string file_name = common_path.get_file_name(arc_path);
					// Position of the extension's last occurrence; a name is taken from after the
					// pattern only when the pattern ends before this point, that is, when
					// something precedes the extension.
					int exts_index = file_name.ToLower().LastIndexOf(ext_data.extension.ToLower());
					string check_str = file_name;


					if (!string.IsNullOrEmpty(tail_str) && !string.IsNullOrEmpty(head_str))
					{
						int front_index = -1;
						int tail_index = -1;
						if (-1 != (tail_index = file_name.ToLower().LastIndexOf(tail_str)))
						{
							check_str = check_str.Substring(0, tail_index);
							if (-1 != (front_index = file_name.ToLower().LastIndexOf(head_str)))
							{
								check_str = check_str.Substring(front_index + head_str.Length);

								// The text between head and tail must read entirely as a number.
								// Example: pattern '_v[num]_' on 'abc_v02_.zip' cuts at the last
								// '_' (index 7), then at the last '_v' (index 3), leaving '02';
								// front_index 3 > 0 gives 'abc'.
								if (common.int_str_judge(check_str) == check_str.Length)
								{
									if (front_index > 0)
									{
										// Text before the pattern wins; only when the pattern
										// starts the name is the text between it and the extension
										// used instead.
										ret = file_name.Substring(0, front_index);
									}
									else if (tail_index + tail_str.Length < exts_index)
									{
										ret = common_path.get_file_name_out_ext(file_name.Substring(tail_index + tail_str.Length));
									}
								}
							}
						}
					}
					else if (!string.IsNullOrEmpty(head_str))
					{
						if (-1 != (index = file_name.ToLower().LastIndexOf(head_str)))
						{
							check_str = file_name.Substring(index + head_str.Length);

							int num_len = 0;
							// Only-head pattern: digits must directly follow the last head
							// occurrence. Example: '.part[num]' on 'abc.part2.rar' finds '.part'
							// at index 3, reads '2', and returns 'abc'.
							if (0 < (num_len = common.int_str_judge(check_str)))
							{
								if (index > 0)
								{
									ret = file_name.Substring(0, index);
								}
								else if (index + head_str.Length < exts_index)
								{
									// When the name starts with the pattern, the rest after the
									// number is used with its extension stripped.
									ret = common_path.get_file_name_out_ext(file_name.Substring(index + head_str.Length + num_len));
								}
							}
						}
					}
					else if (!string.IsNullOrEmpty(tail_str))
					{
						if (-1 != (index = file_name.ToLower().LastIndexOf(tail_str)))
						{
							int num_len = 0;
							int renban = 0;
							int len = 0;

							// Only-tail pattern: the digit run just before the tail is found with
							// the same leftward widening as in arc_first_file_check.
							check_str = file_name.Substring(index-1);

							while (0 < (num_len = common.int_str_judge(check_str, ref renban)))
							{
								check_str = (num_len < index) ? file_name.Substring(index - 1 - num_len) : string.Empty;
								len = num_len;
							}

							if (len > 0)
							{
								// Text before the digits wins; otherwise the text between the tail
								// and the extension is used.
								if (index - len > 0)
								{
									ret = file_name.Substring(0, index - len);
								}
								else if (index + tail_str.Length < exts_index)
								{
									ret = common_path.get_file_name_out_ext(file_name.Substring(index + tail_str.Length));
								}
							}
						}
					}
				}
			}

			if (ret == string.Empty)
			{
				// Fallback when no branch produced a name, including when the extension has no
				// split pattern.
				ret = common_path.get_file_name_out_ext(arc_path);
			}

			return ret;
		}
		#endregion

		#region 圧縮ファイル名から格納ファイル名を取得
		/// <summary>
		/// 圧縮ファイル名から格納ファイル名を取得
		/// </summary>
		/// <param name="arc_path">圧縮ファイルのパス</param>
		/// <param name="full_path">入力パス</param>
		/// <returns>抽出された格納ファイル名</returns>
		public static string get_arc_target_name(string arc_path, string full_path)
		{
			// Removes the arc_path prefix to get the path stored inside the archive, then adjusts
			// its trailing separator according to whether the archive listing shows it as a
			// directory.
			string ret = common_path.common_dir_delete(full_path, arc_path);

			if (!string.IsNullOrEmpty(ret))
			{
				bool dir_flg = false;

				// ディレクトリの存在のチェック

				if (dir_exists(arc_path, ret, base_retry_level))
				{
					dir_flg = true;
				}
				else
				{
					dir_flg = false;
				}

				common_path.set_dir_separator(ref ret, dir_flg);
			}

			return ret;
		}
		#endregion


		#region 拡張子のフィルタ取得
		/// <summary>
		/// 拡張子のフィルタ取得
		/// </summary>
		/// <param name="comp_flg">展開（false）/圧縮（true）使用</param>
		/// <returns>フィルタ文字列（OpenFileDialog形式）</returns>
		public static string get_ext_filter(bool comp_flg)
		{
			string ret = string.Empty;

			// Each extension is listed once; the first qualifying entry for it decides the label.
			List<string> unique_exts = new List<string>();

			foreach (Compress_Data.Ext_Data ext_data in comp_data.ext_items)
			{
				Compress_Data.Dll_Data dll_data = comp_data.get_dll_item(ext_data.dll_kind);

				// Entries are offered only when their back end needs no DLL or its DLL was found,
				// and only if exec_flg is set.
				if (dll_data.dll_use == false ||
					dll_data.exist == true)
				{
					if (ext_data.exec_flg)
					{
						if (-1 == unique_exts.IndexOf(ext_data.extension))
						{
							// Skips shadowed entries: the entry must be the one get_extension_item
							// itself picks for that extension in the requested mode.
							if (ext_data ==
								comp_data.get_extension_item(ext_data.extension, comp_flg))
							{
								string name = string.Empty;

								try
								{
									if (dll_data.dll_use)
									{
										// Label text: for a DLL back end, the function name
										// upper-cased with every 'UN' removed (for example,
										// 'UnArc' becomes 'ARC', giving 'ARCファイル(*.arc)|*.arc').
										// Otherwise it is the upper-cased text after the
										// full-width colon in dll_file_name, or the whole name
										// when there is no colon, since IndexOf returns -1. Any
										// exception falls back to the extension itself.
										name = dll_data.function_name.ToUpper().Replace("UN", "");
									}
									else
									{
										int index = dll_data.dll_file_name.IndexOf("：");
										name = dll_data.dll_file_name.ToUpper().Substring(index + 1);
									}
								}
								catch
								{
									name = ext_data.extension;
								}

								if (ret != string.Empty)
								{
									ret += "|";
								}

								ret += name + "ファイル(*" + ext_data.extension + ")|*" + ext_data.extension;
								unique_exts.Add(ext_data.extension);
							}
						}
					}
				}
			}

			if (ret != string.Empty)
			{
				ret += "|";
			}

			// The catch-all pair is always appended last, so the result is never empty and keeps
			// the alternating description|pattern form that OpenFileDialog.Filter expects.
			ret += "すべてのファイル(*.*)|*.*";

			unique_exts.Clear();
			unique_exts = null;

			return ret;
		}
		#endregion

		#region ファイル情報変更
		/// <summary>
		/// ファイル情報変更（キャッシュの明示的クリアが不要な場合に使用する）
		/// </summary>
		/// <param name="path">圧縮･解凍ファイル（圧縮・解凍の仕様な場合は必要）</param>
		public static void change_file_info(string path)
		{
			// Drops only the cache entry for path, so the next get_file_data call for it lists the
			// archive again.
			data_cash.delete_item(path, true);
		}
		#endregion

		#region キャッシュデータ全消去
		/// <summary>
		/// キャッシュデータ全消去
		/// </summary>
		public static void cash_all_delete()
		{
			data_cash.all_data_delete();
		}
		#endregion

		#region 生成した場合にパス内に存在するか
		/// <summary>
		/// 生成した場合にパス内に存在するか
		/// </summary>
		/// <param name="path_list">パスリスト</param>
		/// <param name="path_base">共通ベースパス</param>
		/// <param name="extension">外部データ拡張子</param>
		/// <param name="arc_path">生成する圧縮ファイルのパス</param>
		/// <returns>パスリストと衝突しないパスを取得できたか</returns>
		public static bool arc_path_create
		(
			List<string> path_list,
			string path_base,
			string extension,
			ref string arc_path
		)
		{
			string target_path = string.Empty;	// 生成ファイルのベースパス
			string org_path = string.Empty;		// 生成ファイルのパス

			// 生成予定ファイルのパスを取得

			string src_path = common_path.get_common_dir(path_list, path_base, true);	// パスリスト共通の親ディレクトリから取得する

			// The archive goes into the directory common to all entries; without one, nothing is
			// produced and arc_path is left as passed.
			if (null == src_path)
			{
				return false;
			}

			// Tries each entry in order: a file contributes its name without extension and a
			// directory its full name, plus extension; the first candidate that equals no listed
			// entry is taken. Example: entries 'a.txt' and 'b' with '.zip' yield '<common>\a.zip'
			// when no entry has that path.
			foreach (string path in path_list)
			{
				org_path = common_path.common_dir_add(path_base, path);

				if (File.Exists(org_path))
				{
					target_path = common_path.common_dir_add(src_path, common_path.get_file_name_out_ext(org_path) + extension);
				}
				else
				{
					target_path = common_path.common_dir_add(src_path, common_path.get_file_name(org_path) + extension);
				}

				// 基底格納対象存在チェック

				bool target_flg = false;

				foreach (string check_path in path_list)
				{
					if (common_path.path_equals(target_path, common_path.common_dir_add(path_base, check_path)))
					{
						target_flg = true;

						break;
					}
				}

				if (!target_flg)
				{
					arc_path = target_path;
					break;
				}
			}

			// arc_path should arrive empty: a non-empty incoming value survives the loop and makes
			// the method return true. When every candidate collides, the last one is handed back
			// and false is returned; with an empty list, that candidate is an empty string.
			if (string.IsNullOrEmpty(arc_path))
			{
				arc_path = target_path;

				return false;
			}

			return true;
		}
		#endregion

		#region リフレッシュ
		/// <summary>
		/// リフレッシュ
		/// </summary>
		public static void Reflesh()
		{
			err_msg = string.Empty;

			if (comp_data == null)
			{
				err_msg += "圧縮ファイル関連の初期化がされていません。\n";
				return;
			}

			comp_data.Reflesh();
		}
		#endregion


		/// <summary>
		/// 指定ディレクトリ適応ファイルデータ
		/// </summary>
		/// <param name="level_name">階層ディレクトリ</param>
		/// <param name="file_data">ファイルデータ</param>
		/// <returns>階層ファイルデータリスト</returns>
		public static List<Level_File_Data> get_level_files(string level_name, List<File_Data> file_data)
		{
			// Lists the children directly under level_name. Each entry is reduced to its first
			// path segment below that level, so deeper entries produce a DIR entry for the
			// intermediate directory. An entry that describes the child itself (info_flg) replaces
			// an earlier one with the same name, while further derived duplicates are dropped.
			// Example: under level 'd', 'd\x\y.txt' then 'd\x\' first adds a derived 'x', then
			// swaps in the entry for 'd\x\'.
			List<Level_File_Data> ret = new List<Level_File_Data>();

			foreach (File_Data file in file_data)
			{
				File_Data.KIND kind;
				bool info_flg;

				string res = level_name_get(file, level_name, out kind, out info_flg);

				if (!string.IsNullOrEmpty(res))
				{
					bool set_flg = false;

					foreach (Level_File_Data level_file in ret)
					{
						if (level_file.level_file_name == res)
						{
							if (info_flg)
							{
								// The break right after Remove keeps the enumeration from
								// continuing over the changed list.
								ret.Remove(level_file);
							}
							else
							{
								set_flg = true;
							}

							break;
						}
					}

					if (!set_flg)
					{
						ret.Add(new Level_File_Data(file, res, kind, info_flg));
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// Returns the entry's first path segment below level_name, or null with kind ERR when the
		/// entry is outside it; an entry equal to level_name itself gives an empty string, which
		/// the caller skips. info_flg is true for a plain file, and for a directory entry that ends
		/// right after its segment.
		/// </summary>
		private static string level_name_get(File_Data file_data, string level_name, out File_Data.KIND kind, out bool info_flg)
		{
			int ret = 0;
			string file_name = file_data.file_name;

			if (!string.IsNullOrEmpty(level_name))
			{
				// A trailing separator is added so that 'd' does not match 'dx\...' as a prefix.
				if (!level_name.EndsWith(Path.DirectorySeparatorChar.ToString()))
				{
					level_name = level_name + Path.DirectorySeparatorChar.ToString();
				}

				if (file_name.IndexOf(level_name) != 0)
				{
					kind = File_Data.KIND.ERR;
					info_flg = false;
					return null;
				}
			}

			string res = file_name.Substring(string.IsNullOrEmpty(level_name) ? 0 : level_name.Length);

			if (-1 != (ret = res.IndexOf(Path.DirectorySeparatorChar)))
			{
				if (res.Length == ret + 1)
				{
					info_flg = true;
				}
				else
				{
					info_flg = false;
				}

				res = res.Substring(0, ret);

				kind = File_Data.KIND.DIR;
			}
			else
			{
				kind = file_data.kind;
				info_flg = true;
			}

			return res;
		}

		#region ディレクトリ存在判定
		/// <summary>
		/// ディレクトリ存在判定
		/// </summary>
		/// <param name="arc_path">圧縮ファイル</param>
		/// <param name="target">対象</param>
		/// <param name="retry_level">処理再実行回数</param>
		/// <returns>判定結果</returns>
		public static bool dir_exists(string arc_path, string target, int retry_level)
		{
			// Starts true, so when the listing cannot be obtained (timeout, missing archive,
			// back-end failure) the answer is true; only a successful listing can make it false.
			bool ret = true;

			List<File_Data> file_data = new List<File_Data>();

			if (get_file_data(arc_path, file_data, retry_level))
			{
				ret = dir_exists(file_data, target);
			}

			file_data.Clear();
			file_data = null;

			return ret;
		}

		/// <summary>
		/// ディレクトリ存在判定
		/// </summary>
		/// <param name="file_data">ファイルデータ</param>
		/// <param name="target">対象</param>
		/// <returns>判定結果</returns>
		public static bool dir_exists(List<File_Data> file_data, string target)
		{
			bool ret = false;

			if (file_data == null ||
				file_data.Count == 0 ||
				string.IsNullOrEmpty(target))
			{
				return false;
			}

			// An exact match decides by its kind and stops. Otherwise any entry lying under target
			// counts as proof that target is a directory, even without its own entry. Only the
			// first deciding entry in list order matters.
			foreach (File_Data target_data in file_data)
			{
				if (common_path.path_equals(target_data.file_name, target))
				{
					ret = (target_data.kind == File_Data.KIND.DIR);
					break;
				}
				else
				{
					if (target_data.file_name.IndexOf(target) == 0 &&
						common_path.sub_dir_member_check(target, target_data.file_name))
					{
						ret = true;
						break;
					}
				}
			}

			return ret;
		}
		#endregion

		#region ファイル存在判定
		/// <summary>
		/// ファイル存在判定
		/// </summary>
		/// <param name="arc_path">圧縮ファイル</param>
		/// <param name="target">対象</param>
		/// <param name="retry_level">処理再実行回数</param>
		/// <returns>判定結果</returns>
		public static bool file_exists(string arc_path, string target, int retry_level)
		{
			// As with dir_exists, a failed listing yields true.
			bool ret = true;

			List<File_Data> file_data = new List<File_Data>();

			if (get_file_data(arc_path, file_data, retry_level))
			{
				ret = file_exists(file_data, target);
			}

			file_data.Clear();
			file_data = null;

			return ret;
		}

		/// <summary>
		/// ファイル存在判定
		/// </summary>
		/// <param name="file_data">ファイルデータ</param>
		/// <param name="target">対象</param>
		/// <returns>判定結果</returns>
		public static bool file_exists(List<File_Data> file_data, string target)
		{
			bool ret = false;

			if (file_data == null ||
				file_data.Count == 0 ||
				string.IsNullOrEmpty(target))
			{
				return false;
			}

			foreach (File_Data target_data in file_data)
			{
				// Only an exact name match of kind FILE counts; entries under target do not.
				if (common_path.path_equals(target_data.file_name, target))
				{
					ret = (target_data.kind == File_Data.KIND.FILE);
					break;
				}
			}

			return ret;
		}
		#endregion

		#region ディレクトリ・ファイル存在判定
		/// <summary>
		/// ディレクトリ・ファイル存在判定
		/// </summary>
		/// <param name="arc_path">圧縮ファイル</param>
		/// <param name="target">対象</param>
		/// <param name="retry_level">処理再実行回数</param>
		/// <returns>判定結果</returns>
		public static bool exists(string arc_path, string target, int retry_level)
		{
			bool ret = true;

			List<File_Data> file_data = new List<File_Data>();

			if (get_file_data(arc_path, file_data, retry_level))
			{
				ret = exists(file_data, target);
			}

			file_data.Clear();
			file_data = null;

			return ret;
		}

		/// <summary>
		/// ディレクトリ・ファイル存在判定
		/// </summary>
		/// <param name="file_data">ファイルデータ</param>
		/// <param name="target">対象</param>
		/// <returns>判定結果</returns>
		public static bool exists(List<File_Data> file_data, string target)
		{
			// True when target is a file entry, a directory entry, or implied as a directory by
			// entries below it.
			return (file_exists(file_data, target) || dir_exists(file_data, target));
		}
		#endregion

		#region パスワード取得
		/// <summary>
		/// パスワード取得
		/// </summary>
		/// <param name="password">格納パスワード</param>
		public static void pass_set(string password)
		{
			// Only stores the value in the shared passward_str field.
			passward_str = password;
		}
		#endregion


		#region JOB実行可否判定
		/// <summary>
		/// JOB実行可否判定
		/// </summary>
		/// <param name="kind">実行種別</param>
		/// <param name="path">確認対象パス</param>
		/// <returns>判定結果</returns>
		public static bool exec_check(Comp_Kind kind, string path)
		{
			bool ret = false;

			// True only when path lies in an archive whose compress-mode extension entry passes
			// param_get_check for the parameter index mapped from kind; compress uses this with
			// Comp_Kind.add to decide whether adding to an existing archive is offered.
			string arc_path = get_arc_path(path);

			if (null != arc_path)
			{
				Compress_Data.Ext_Data ext_data = comp_data.get_extension_item(arc_path, true);

				if (null != ext_data)
				{
					Para_Kind_Index para_index = compkind_for_paramindex(kind);

					string tmp_str = string.Empty;

					if (param_get_check(ext_data, para_index, ref tmp_str))
					{
						ret = true;
					}
				}
			}

			return ret;
		}
		#endregion

		/// <summary>
		/// 実行中確認
		/// </summary>
		/// <param name="path">確認対象パス</param>
		/// <returns>判定結果</returns>
		public static bool execed_check(string path)
		{
			bool ret = false;

			// Resolves the back end for path and asks exec_data.running_check about that back
			// end's DLL file name.
			Compress_Data.Dll_Data dll_data = comp_data.get_dll_item(path);

			if (null != dll_data && exec_data.running_check(dll_data.dll_file_name))
			{
				ret = true;
			}

			return ret;
		}


		#region 圧縮ファイル内格納ファイルデータ取得
		/// <summary>
		/// 圧縮ファイル内格納ファイルデータ取得
		/// </summary>
		/// <param name="arc_path">圧縮ファイルパス</param>
		/// <param name="file_data">圧縮ファイル内格納ファイルのデータ</param>
		/// <param name="retry_level">リトライ回数</param>
		/// <returns>処理結果</returns>
		public static bool get_file_data(string arc_path, List<File_Data> file_data, int retry_level)
		{
			bool ret = false;

			int wait_time = 2000;

			// Runs the listing on a worker task and waits at most 2000 ms. ret and the entries are
			// handed back only if the task finished in time. On timeout the answer is false and a
			// message is appended to err_msg, but Wait does not stop the task; it fills its own copy
			// of the list.
			List<File_Data> task_file_data = new List<File_Data>(file_data);
			if (Task.Run(() => ret = get_file_data_proc(arc_path, task_file_data, retry_level)).Wait(wait_time))
			{
				// The caller's list is replaced by the task's list, which started as a copy of the
				// caller's entries; on timeout the caller's list is left untouched.
				file_data.Clear();
				file_data.AddRange(task_file_data);
				return ret;
			}

			err_msg = err_msg + "圧縮ファイル「" + arc_path + "」のデータ取得が規定時間内（" + wait_time.ToString() + "ms）で取得できなかった\n";

			return (false);
		}

		// Task_timeout 用 //
		public static bool get_file_data_proc(string arc_path, List<File_Data> file_data, int retry_level)
		{
			bool ret = false;

			// Order matters: the archive must exist, a cache hit returns at once (before comp_data
			// is even checked), and only then is the back end resolved and queried.
			exec_init();

			if (!File.Exists(arc_path))
			{
				err_msg = err_msg + "圧縮ファイル「" + arc_path + "」が存在しない\n";
				return false;
			}

			if (get_cash_data(arc_path, ref file_data))
			{
				return true;
			}

			List<File_Data> ret_file_data = new List<File_Data>();

			if (comp_data == null)
			{
				err_msg += "圧縮ファイル関連の初期化がされていません。\n";
				return false;
			}

			string full_path = Path.GetFullPath(arc_path);

			int dll_kind = comp_data.get_dll_kind(full_path);

			// An archive whose back end cannot be resolved fails without adding to err_msg.
			if (-1 == dll_kind)
			{
				return false;
			}

			try
			{
				Compress_Data.Dll_Data dll_data = comp_data.get_dll_item(full_path);

				if (null == dll_data)
				{
					err_msg += "DLL情報の取得に失敗\n";
					return false;
				}

				ret = get_file_data_proc(dll_data, full_path, ret_file_data, retry_level);

				if (!ret)
				{
					// A retry runs only for retry_level above zero or exactly -1, and not after a
					// cancel; the partial entries from the first attempt are discarded first.
					if (retry_level > 0 ||
						retry_level == -1)
					{
						if (!canceled_flg)
						{
							ret_file_data.Clear();

							ret = get_file_data_retry(full_path, ret_file_data, retry_level, dll_data.dll_kind);
						}
					}
				}

				if (!ret)
				{
					err_msg = "圧縮ファイル「" + full_path + "」の格納ファイルのデータ取得に失敗\n\n" + err_msg;

					// On failure, partial results are still handed back followed by an ERR marker
					// entry, and nothing is cached; with no partial entries, file_data gets
					// nothing.
					if (ret_file_data.Count > 0)
					{
						file_data.AddRange(ret_file_data);
						file_data.Add(new File_Data("以下読み込みエラー", DateTime.MinValue, 0, 0, 0, File_Data.KIND.ERR));
					}
				}
				else
				{
					file_data.AddRange(ret_file_data);

					// Only successful, non-empty listings go into data_cash, keyed by the full
					// path.
					if (ret_file_data.Count > 0)
					{
						data_cash.set_item(full_path, ret_file_data);
					}
				}
			}
			catch (Exception e)
			{
				err_msg = "圧縮ファイル「" + full_path + "」の格納ファイルのデータ取得に失敗\n\n" + err_msg + e.Message;
			}

			return ret;
		}
		#endregion

		#region 階層補完
		/// <summary>
		/// 階層補完
		/// </summary>
		/// <param name="file_data">対象とするファイルデータ</param>
		public static void file_data_complement(List<File_Data> file_data)
		{
			// 親ディレクトリの項目が無い場合は補完する

			int index = 0;

			// For an entry whose parent directory has no DIR entry, inserts one in front of it
			// with MinValue time and -1 sizes. The continue re-examines the inserted entry, so a
			// chain of missing ancestors is filled until get_parent_path yields an empty parent.
			// Example: a lone 'a\b\c.txt' gains 'a\b' and then 'a' ahead of it.
			while (index < file_data.Count)
			{
				string parent_path = common_path.get_parent_path(file_data[index].file_name);

				if (!string.IsNullOrEmpty(parent_path))
				{
					bool find_flg = false;

					foreach (File_Data target_data in file_data)
					{
						if (common_path.path_equals(parent_path, target_data.file_name) &&
							target_data.kind == File_Data.KIND.DIR)
						{
							find_flg = true;
							break;
						}
					}

					if (!find_flg)
					{
						File_Data new_data = new File_Data(parent_path, DateTime.MinValue, -1, -1, -1, File_Data.KIND.DIR);

						file_data.Insert(index, new_data);

						continue;
					}
				}

				index++;
			}

			// パス順に並べ替え

			index = 1;

			// Adjacent-swap sort by path_comp: after an entry moves one step back, the index steps
			// back (clamped to 1), so the moved entry keeps being compared with its new
			// predecessors. Equal keys are never swapped, so their order is kept.
			while (index < file_data.Count)
			{
				File_Data pre_data = file_data[index-1];
				File_Data cur_data = file_data[index];

				if (common_path.path_comp(pre_data.file_name, cur_data.file_name) > 0)
				{
					file_data.RemoveAt(index);
					file_data.Insert(index - 1, cur_data);
					index -= 2;

					if (index<1)
					{
						index = 1;
					}
				}
				else
				{
					index++;
				}
			}
		}
		#endregion

		#region 圧縮ファイル展開
		/// <summary>
		/// 圧縮ファイル展開
		/// </summary>
		/// <param name="arc_path">圧縮ファイル</param>
		/// <param name="target_name_list">展開対象（格納されているパス。http等ファイルパスではない。ここでは\で統一されている。）</param>
		/// <param name="arc_base">展開対象ベースディレクトリ</param>
		/// <param name="dest_dir">　展開先ベースディレクトリ</param>
		/// <param name="retry_level">リトライ回数</param>
		/// <param name="s_data">成否管理</param>
		/// <param name="disp_flg">状態表示の可否</param>
		/// <returns>処理結果</returns>
		public static bool un_compress(string arc_path, List<string> target_name_list, string arc_base, string dest_dir, int retry_level, common_file.Success_Data s_data = null, bool disp_flg = true)
		{
			bool ret = false;

			// exec_init runs before the checks. The early returns here happen before try, so they
			// skip state_disp_init and state_disp_finish, while every path inside try reaches
			// state_disp_finish with the final ret.
			exec_init(disp_flg);

			#region エラーチェック
			if (!File.Exists(arc_path))
			{
				err_msg = err_msg + "圧縮ファイル「" + arc_path + "」が存在しない\n";
				return false;
			}

			if (comp_data == null)
			{
				err_msg += "圧縮ファイル関連の初期化がされていません。\n";
				return false;
			}
			#endregion

			try
			{
				state_disp_init(Comp_Kind.uncomp, arc_path, 100);

				string full_path_arc = Path.GetFullPath(arc_path);

				string dest_dir_full = Path.GetFullPath(dest_dir);

				// If no extension entry is found, err_msg says so, and the retry below still gets
				// its chance with a null entry.
				Compress_Data.Ext_Data ext_data = comp_data.get_extension_item(full_path_arc);

				if (null != ext_data)
				{
					ret = un_compress_proc(ext_data, full_path_arc, target_name_list, arc_base, dest_dir_full, retry_level, s_data, disp_flg);
				}
				else
				{
					err_msg = err_msg + "圧縮ファイル「"+ full_path_arc + "」を解凍可能な拡張子情報がありませんでした。\n";
				}

				// retry_level above zero or -1 enables un_compress_retry unless the user
				// cancelled.
				if (!ret)
				{
					if (retry_level > 0 ||
						retry_level == -1)
					{
						if (!canceled_flg)
						{
							ret = un_compress_retry(full_path_arc, target_name_list, arc_base, dest_dir_full, retry_level, ext_data, s_data, disp_flg);
						}
					}
				}

				if (!ret)
				{
					// The heading tells a cancel apart from a failure, and is placed in front of
					// the messages already collected.
					if (canceled_flg)
					{
						err_msg = "圧縮ファイル「" + full_path_arc + "」の解凍をキャンセルしました。\n\n" + err_msg;
					}
					else
					{
						err_msg = "圧縮ファイル「" + full_path_arc + "」の展開に失敗\n\n" + err_msg;
					}
				}
			}
			catch (Exception e)
			{
				err_msg = "圧縮ファイル「" + arc_path + "」の展開に失敗\n\n" + err_msg + e.Message;
			}
			finally
			{
				state_disp_finish(Comp_Kind.uncomp, arc_path, ret, dest_dir);
			}

			return ret;
		}
		#endregion


		#region 圧縮ファイル生成
		/// <summary>
		/// 圧縮ファイル生成
		/// </summary>
		/// <param name="path_list">圧縮対象パスリスト（ファイルと配下は圧縮されない）</param>
		/// <param name="path_base">圧縮ベースディレクトリ</param>
		/// <param name="arc_path">圧縮ファイル</param>
		/// <param name="retry_level">リトライ回数</param>
		/// <param name="detail_flg">詳細表示フラグ（圧縮時の移動したファイル名表示用）</param>
		/// <param name="s_data">成否管理</param>
		/// <param name="state_disp_flg">経過表示フラグ</param>
		/// <returns>処理結果</returns>
		public static bool compress(List<string> path_list, string path_base, string arc_path, int retry_level, bool detail_flg, common_file.Success_Data s_data = null, bool state_disp_flg = true)
		{
			bool ret = false;

			exec_init(state_disp_flg);

			#region エラーチェック
			if (comp_data == null)
			{
				err_msg += "圧縮ファイル関連の初期化がされていません。\n";
				return false;
			}
			#endregion

			try
			{
				state_disp_init(Comp_Kind.comp, arc_path, 100);

				string arc_path_full = Path.GetFullPath(arc_path);

				string path_base_full = string.Empty;

				if (!string.IsNullOrEmpty(path_base))
				{
					path_base_full = Path.GetFullPath(path_base);
				}

				#region 圧縮ファイルが存在する
				// An existing archive prompts the user. When exec_check reports that adding is
				// possible, Yes overwrites, No adds and Cancel stops; otherwise only overwrite
				// (OK) or Cancel is offered. Overwrite first hands the old file to
				// common_file.file_recycler, then builds a new archive.
				if (File.Exists(arc_path_full))
				{
					common_form.ButtonTextCustomizableMessageBox kakunin = new common_form.ButtonTextCustomizableMessageBox();

					DialogResult result;

					if (exec_check(Comp_Kind.add, arc_path_full))
					{
						kakunin.ButtonText.Yes = "上書き";
						kakunin.ButtonText.No = "追加";
						kakunin.ButtonText.Cancel = "キャンセル";

						string message = "圧縮ファイル「" + arc_path_full + "」が既に存在します。\n上書きしますか？追加しますか？";

						result = kakunin.Show(message, "圧縮実行確認", MessageBoxButtons.YesNoCancel);
					}
					else
					{
						kakunin.ButtonText.OK = "上書き";
						kakunin.ButtonText.Cancel = "キャンセル";

						string message = "圧縮ファイル「" + arc_path_full + "」が既に存在します。\n上書きしますか？キャンセルしますか？\n\n※この圧縮形式では追加はできません。";

						result = kakunin.Show(message, "圧縮実行確認", MessageBoxButtons.OKCancel);
					}

					if (DialogResult.Yes == result || DialogResult.OK == result)
					{
						common_file.file_recycler(arc_path_full, true, detail_flg, s_data);
					}
					else if (DialogResult.No == result)
					{
						// Adding returns straight from add_file with the caller's original,
						// unexpanded paths; the finally block still reports completion.
						ret = add_file(arc_path, string.Empty, path_list, path_base, retry_level, s_data);
						return ret;
					}
					else
					{
						err_msg += "キャンセルしました。";
						return false;
					}
				}
				#endregion

				Compress_Data.Ext_Data ext_data = comp_data.get_extension_item(arc_path_full, true);

				if (null != ext_data)
				{
					ret = compress_proc(ext_data, path_list, path_base_full, arc_path_full, retry_level, detail_flg, s_data, state_disp_flg);
				}

				// Unlike extract and delete, only retry_level above zero enables a retry here; -1
				// does not.
				if (!ret)
				{
					if (retry_level > 0 &&
						!canceled_flg)
					{
						ret = compress_retry(path_list, path_base_full, arc_path_full, retry_level, detail_flg, ext_data, s_data, state_disp_flg);
					}
				}

				if (!ret)
				{
					// A failed run removes any archive file left at the target path; if that
					// deletion fails, the error is only added to err_msg.
					if (File.Exists(arc_path_full))
					{
						try
						{
							File.Delete(arc_path_full);
						}
						catch (Exception e)
						{
							err_msg = err_msg + "失敗した圧縮ファイル「" + arc_path_full + "」の削除に失敗しました。\n" + e.Message + "\n";
						}
					}

					err_msg = "圧縮ファイル「" + arc_path_full + "」の生成に失敗\n\n" + err_msg;
				}
			}
			catch (Exception e)
			{
				err_msg = "圧縮ファイル「" + arc_path + "」の生成に失敗\n\n" + err_msg + e.Message;
			}
			finally
			{
				state_disp_finish(Comp_Kind.comp, arc_path, ret, string.Empty);
			}

			return ret;
		}
		#endregion
		#region 圧縮ファイル内ファイル削除
		/// <summary>
		/// 圧縮ファイル内ファイル削除
		/// </summary>
		/// <param name="arc_path">圧縮ファイル</param>
		/// <param name="arc_base">削除対象ベースディレクトリ</param>
		/// <param name="del_list">削除対象（格納されているパス。http等ファイルパスではない。ここでは\で統一されている。）</param>
		/// <param name="retry_level">リトライ回数</param>
		/// <param name="s_data">成否管理</param>
		/// <returns>処理結果</returns>
		public static bool delete_file(string arc_path, string arc_base, List<string> del_list, int retry_level, common_file.Success_Data s_data = null)
		{
			bool ret = false;

			List<File_Data> file_data = new List<File_Data>();

			List<string> del_target = new List<string>();

			exec_init(true);
			#region エラーチェック
			if (comp_data == null)
			{
				err_msg += "圧縮ファイル関連の初期化がされていません。\n";
				return false;
			}
			#endregion

			try
			{
				state_disp_init(Comp_Kind.delete, arc_path, 100);

				string full_path_arc = Path.GetFullPath(arc_path);

				// The archive is listed first so each target can be checked; a listing failure
				// ends the job with the messages get_file_data left in err_msg.
				if (!get_file_data(full_path_arc, file_data, retry_level))
				{
					#region エラー
					return false;
					#endregion
				}

				#region 削除対象情報の確認
				string no_exists = string.Empty;
				bool exists_check = false;

				// Each target is joined to arc_base for the check, but del_target keeps the
				// relative form, which delete_proc receives together with arc_base.
				foreach (string target in del_list)
				{
					string target_path = common_path.common_dir_add(arc_base, target);

					if (!exists(file_data, target_path))
					{
						no_exists = no_exists + target_path + "\n";
					}
					else
					{
						del_target.Add(target);
						exists_check = true;
					}
				}

				// Some targets are missing: if at least one exists, the user may continue with
				// only the existing ones or cancel, which sets canceled_flg; if none exist, the
				// job fails.
				if (no_exists != string.Empty)
				{
					if (exists_check)
					{
						string message = "以下の削除対象が存在しません。\n継続しますか？\n\n" + no_exists;

						if (DialogResult.Cancel == MessageBox.Show(message, "削除確認", MessageBoxButtons.OKCancel))
						{
							canceled_flg = true;
							return false;
						}
					}
					else
					{
						err_msg = err_msg + "削除対象が存在しません。\n" + no_exists;
						return false;
					}
				}
				#endregion

				// backup_proc must succeed before anything is removed from the archive; otherwise
				// the job stops.
				if (!backup_proc(full_path_arc, s_data))
				{
					return false;
				}

				#region 処理実行
				Compress_Data.Ext_Data ext_data = comp_data.get_extension_item(full_path_arc, true);

				if (null != ext_data)
				{
					ret = delete_proc(ext_data, full_path_arc, arc_base, del_target, retry_level, s_data);
				}

				if (!ret)
				{
					if (retry_level > 0 ||
						retry_level == -1)
					{
						if (!canceled_flg)
						{
							ret = delete_retry(full_path_arc, arc_base, del_target, ext_data, retry_level, s_data);
						}
					}
				}

				if (!ret)
				{
					err_msg = "圧縮ファイル「" + full_path_arc + "」内のファイル削除に失敗\n\n" + err_msg;
				}
				else
				{
					ret = true;
				}
				#endregion
			}
			catch (Exception e)
			{
				err_msg = "圧縮ファイル「" + arc_path + "」内のファイル削除に失敗\n\n" + err_msg + e.Message;
			}
			finally
			{
				state_disp_finish(Comp_Kind.delete, arc_path, ret, string.Empty);

				// The finally block also runs for the early returns inside try, so the state
				// display is always closed and both lists are cleared.
				file_data.Clear();
				file_data = null;

				del_target.Clear();
				del_target = null;
			}

			return ret;
		}
		#endregion
		#endregion
	}

	#endregion
}
