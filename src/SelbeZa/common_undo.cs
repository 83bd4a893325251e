/*
 * Keeps a bounded undo/redo history of file and archive operations and replays it. Public wrappers
 * such as rename, delete, paste, comp and uncomp run the real operation with a Success_Data
 * collector when valid is set, then hand the recorded steps to the single Undo_Info instance,
 * which stores one Item per user action. undo walks back from exec_index and reverses each item's
 * steps newest first; redo walks forward from exec_index and repeats them, re-running compression
 * where parameters were kept. init_proc supplies the callbacks used for status text, archive entry
 * deletion, re-running compression and refreshing the view. A separate list of string snapshots
 * gives simple undo/redo for grid editing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace SelbeZa
{
	class common_undo
	{
		//状態表示ロール用コールバック
		public delegate void State_Disp_CallBack(string str);
		/// <summary>
		/// Receives the status-line text for undo and redo: running, success or failure, with the
		/// action name and its sequence number; every use checks it for null first.
		/// </summary>
		static State_Disp_CallBack state_disp = null;

		//その他用コールバック
		static Comp_ALL_Exec_CallBack comp_exec = null;
		/// <summary>
		/// Preferred by redo over comp_exec: when both are set, a stored compression parameter set
		/// is queued rather than run at once.
		/// </summary>
		static Comp_Que_Add_CallBack comp_que_add = null;
		/// <summary>
		/// Used by undo to remove added entries from an archive, with one call per archive path.
		/// </summary>
		static Comp_Delete_CallBack comp_del = null;
		/// <summary>
		/// Given an Item's disp_path after a successful undo or redo, so the view can show the
		/// affected folder or archive.
		/// </summary>
		static disp_reflect_proc disp_reflect = null;

		//関数実行用のデリゲート型
		public delegate bool Comp_ALL_Exec_CallBack(common_compress.Comp_Param un_comp_param);
		public delegate void Comp_Que_Add_CallBack(common_compress.Comp_Param un_comp_param);
		/// <summary>
		/// undo passes only the archive path, an empty base, the list and err_msg, leaving the
		/// optional arguments at their defaults.
		/// </summary>
		public delegate bool Comp_Delete_CallBack(string arc_path, string arc_base, List<string> del_list, ref string err_msg, bool confi_flg = false, common_compress.Exec_Setting data=null, bool priority_flg = false);
		public delegate void disp_reflect_proc(string path);

		//初期化用プロシージャ
		static public void init_proc(Comp_ALL_Exec_CallBack comp_exec_proc, Comp_Que_Add_CallBack que_add_proc, Comp_Delete_CallBack comp_delete_proc, disp_reflect_proc disp_reflect_proc, State_Disp_CallBack State_disp_proc)
		{
			// Each call overwrites all five callbacks, so a null argument clears one set earlier.
			comp_exec = comp_exec_proc;
			comp_que_add = que_add_proc;
			comp_del = comp_delete_proc;
			disp_reflect = disp_reflect_proc;
			state_disp = State_disp_proc;
		}

		//Undoを行うかの有効フラグ
		static public bool valid = true;

		//詳細復元用フラグ
		static public bool detail_flg = true;

		//Undoを行う上限数
		static public int undo_count = 100;

		//Undo・Redo情報を保持するクラス
		private class Undo_Info
		{
			//インデックス
			long index;

			//各アイテム毎の情報格納
			public class Item
			{
				/// <summary>
				/// Stored parameters for redoing a compression action; null for items added through
				/// Add_Item.
				/// </summary>
				public common_undo.Undo_Info.CompData comp_data;
				/// <summary>
				/// Sequence number taken from Undo_Info.index, starting at 1 and never reused,
				/// shown in the status text after the action name in parentheses.
				/// </summary>
				public long index = 0;

				//表示場所
				public string disp_path = null;

				//メイン処理の種別
				public common_file.Ctrl_Kind kind = common_file.Ctrl_Kind.non;

				//コントロール用データ
				public List<common_file.Ctrl_Data> ctrl_data = new List<common_file.Ctrl_Data>();

				//実行に成功したか
				public bool success_flg = true;
			}

			//圧縮用のデータ
			public class CompData
			{
				//圧縮・解凍元のパス
				public string src_path;

				//圧縮・解凍先のパス
				public string dest_path;

				//対象リスト
				public List<string> target_list;

				//格納先の基準位置
				public string arc_base = string.Empty;

				//パス基準位置
				public string path_base = string.Empty;

				//リトライのレベル
				public int retry_level;

				//詳細フラグ
				public bool detail_flg;

				//圧縮Paramのクラス
				public common_compress.Comp_Param param;

				/// <summary>
				/// target_list is copied, so later changes to the caller's list do not alter what
				/// redo replays; a null list leaves target_list null.
				/// </summary>
				public CompData(string src_path, string dest_path, List<string> target_list, int retry_level, bool detail_flg, string path_base="", string arc_base = "", common_compress.Comp_Param param=null)
				{
					this.src_path = src_path;
					this.dest_path = dest_path;

					if (target_list != null)
					{
						this.target_list = new List<string>(target_list);
					}					
					this.retry_level = retry_level;
					this.detail_flg = detail_flg;
					this.arc_base = arc_base;
					this.path_base = path_base;
					this.param = param;
				}
			}		

			/// <summary>
			/// Oldest action first; holds at most undo_count entries when undo_count is positive.
			/// </summary>
			public List<Item> Items = new List<Item>();
			/// <summary>
			/// -1 means nothing has been undone since the last recorded action. Otherwise it is the
			/// position of the most recently undone item, which is also where redo starts. Example:
			/// with five items, two undos set 4 then 3; a redo replays item 3 and sets 4.
			/// </summary>
			public int exec_index = -1;

			/// <summary>
			/// Records a compression-family action. The main kind comes from param.kind when a
			/// parameter set exists, otherwise from the first compression-kind step in s_data. With
			/// undo disabled nothing is stored, so the parameter set is disposed here instead.
			/// </summary>
			public void Add_Comp_Item(common_file.Success_Data s_data, common_undo.Undo_Info.CompData comp_data)
			{
				if (common_undo.valid)
				{
					if (s_data != null && s_data.data.Count > 0)
					{
						//圧縮・解凍の形式を取得
						common_file.Ctrl_Kind ctrl_kind = common_file.Ctrl_Kind.non;

						//メイン処理の種別は事前に判明しているので、そのまま代入する
						if (comp_data.param != null)
						{
							switch (comp_data.param.kind)
							{
								case common_compress.Comp_Kind.comp:
									ctrl_kind = common_file.Ctrl_Kind.comp;
									break;

								case common_compress.Comp_Kind.uncomp:
									ctrl_kind = common_file.Ctrl_Kind.uncomp;
									break;

								case common_compress.Comp_Kind.add:
									ctrl_kind = common_file.Ctrl_Kind.comp_add;
									break;

								case common_compress.Comp_Kind.delete:
									ctrl_kind = common_file.Ctrl_Kind.comp_del;
									break;

								case common_compress.Comp_Kind.rename:
									ctrl_kind = common_file.Ctrl_Kind.comp_rename;
									break;

								default:
									MessageBox.Show("デバッグ用：種別が対応していない");
									break;
							}
						}
						else
						{
							//以下の場合はメイン処理の種別が判明していないので取得する
							foreach (common_file.Ctrl_Data s_data_item in s_data.data)
							{
								if (s_data_item.kind == common_file.Ctrl_Kind.comp
									|| s_data_item.kind == common_file.Ctrl_Kind.uncomp
									|| s_data_item.kind == common_file.Ctrl_Kind.comp_add
									|| s_data_item.kind == common_file.Ctrl_Kind.comp_del
									|| s_data_item.kind == common_file.Ctrl_Kind.comp_rename
									)
								{
									ctrl_kind = s_data_item.kind;
									break;
								}
							}
						}
						// force_flg is true because s_data was already checked for entries above.
						// 表示先：圧縮ファイル内の操作は圧縮ファイル、圧縮・解凍は圧縮ファイルのフォルダ
						common_file.Ctrl_Data main_data = s_data.data.Find(d => d.kind == ctrl_kind);
						// Display target: the archive path of the first step of the main kind if
						// it has one, else the folder of the built archive for comp (dest_path) or
						// of the source for the other kinds; e.g. comp to C:\work\a.zip gives
						// C:\work. No matching step gives null, so no view refresh follows undo or
						// redo.
						string disp_path = main_data == null ? null : (main_data.arc_path ?? System.IO.Path.GetDirectoryName(ctrl_kind == common_file.Ctrl_Kind.comp ? main_data.dest_path : main_data.src_path));
						item_add_proc(ctrl_kind, s_data, comp_data, true, disp_path);
					}
				}
				else 
				{
					if (comp_data.param != null) 
					{
						comp_data.param.Dispose();
						comp_data.param = null;
					}
				}
			}

			/// <summary>
			/// Goes through with force_flg false, so a null or empty s_data adds nothing and leaves
			/// any pending redo position intact.
			/// </summary>
			public void Add_Item(common_file.Ctrl_Kind main_kind, common_file.Success_Data s_data, string disp_path)
			{
				if (common_undo.valid)
				{
					item_add_proc(main_kind, s_data, null, false, disp_path);
				}
			}

			/// <summary>
			/// Returns true only when an item was appended.
			/// </summary>
			private bool item_add_proc(common_file.Ctrl_Kind main_kind, common_file.Success_Data s_data, common_undo.Undo_Info.CompData comp_data, bool force_flg, string disp_path)
			{
				bool ret = false;

				if (force_flg || (s_data != null && s_data.data.Count > 0))
				{
					// Recording a new action after undos discards every undone item from
					// exec_index on, so redo can no longer reach them; e.g. five items with
					// exec_index 3 keep items 0 to 2.
					if (exec_index != -1)
					{
						//Undoを行っていた場合は、それ以降の行動を破棄する
						Delete_Item(exec_index, Items.Count - exec_index);
						exec_index = -1;
					}

					common_undo.Undo_Info.Item new_item = new common_undo.Undo_Info.Item();
					new_item.kind = main_kind;
					new_item.disp_path = disp_path;
					new_item.comp_data = comp_data;

					// s_data must be non-null here even with force_flg set, since its data list is
					// read.
					foreach (common_file.Ctrl_Data item in s_data.data)
					{
						bool already_flg = false;

						//何故か重複する場合もあるのでチェック							
						foreach (common_file.Ctrl_Data now_item in new_item.ctrl_data)
						{
							// A step counts as a duplicate only when source, destination and kind
							// all match a step already copied; the first occurrence keeps its
							// place.
							if (now_item.dest_path == item.dest_path
								&& now_item.src_path == item.src_path
								&& now_item.kind == item.kind)
							{
								already_flg = true;
								break;
							}
						}
						if (!already_flg) 
						{
							new_item.ctrl_data.Add(item);
						}
					}

					// index is incremented before use, so the first item gets 1.
					new_item.index = ++index;
					Items.Add(new_item);
					// Drops the oldest items; exec_index is -1 at this point, so no pending redo
					// position shifts. Example: undo_count 100 and 101 items removes item 0. An
					// undo_count of 0 or less means no limit.
					if (undo_count > 0 && Items.Count > undo_count)
					{
						Delete_Item(0, Items.Count - undo_count);
					}
					ret = true;
				}
				return ret;
			}
			
			//指定した位置から指定した回数だけアイテムを削除する
			private void Delete_Item(int start_index, int count)
			{
				// Always removes at start_index, because later items slide down after each
				// removal; the loop stops early when fewer items remain than count.
				for (int i=0; i<count; i++)
				{
					if (Items.Count <= start_index)
					{
						break;
					}
					if (Items[start_index].comp_data != null && Items[start_index].comp_data.param != null)
					{
						//メモリリーク防止のため、ハンドルの解放を行う
						Items[start_index].comp_data.param.Dispose();
						Items[start_index].comp_data.param = null;
					}
					Items.Remove(Items[start_index]);
				}
			}

			/// <summary>
			/// Replaces the item's steps with those of a redo run, without the duplicate check, so
			/// the next undo reverses what that run actually did.
			/// </summary>
			public void Update_Item(common_undo.Undo_Info.Item item, common_file.Success_Data s_data)
			{
				item.ctrl_data.Clear();
				foreach (common_file.Ctrl_Data s_data_item in s_data.data)
				{
					item.ctrl_data.Add(s_data_item);
				}
			}
		}

		//Undo情報格納変数
		private static Undo_Info undo_info = new Undo_Info();

		//復元対象ファイルが保持されているパス
		public static List<string> restore_path = new List<string>();

		//Undoの実行
		public static bool undo()
		{
			// Starts true and any failed step sets it false; the remaining steps still run.
			bool ret = true;

			//実行対象とする情報
			common_undo.Undo_Info.Item exec_item = null;
			int new_index = -1;

			//エラーメッセージ用
			string err_msg = string.Empty;
						
			//元に戻す実行時の圧縮ファイル内の実体が削除された場合に、BACKUPファイルが残っているかのチェック用
			bool backup_exist = false;
			// The backup scan runs at most once per call, triggered by the first comp_add,
			// comp_del or comp_rename step met.
			bool backup_chk_flg = false;
			// Cleared on every call, even when undo is disabled, so callers only see paths
			// restored by this call.
			restore_path.Clear();

			if (!valid)
			{
				//UNDO無効の場合は早期脱出
				return true;
			}

			//実行対象がない場合は、一番最後の要素を選択
			if (undo_info.exec_index == -1)
			{
				// With exec_index -1 the newest item is taken; with a positive exec_index the one
				// before it; exec_index 0 means the first item is already undone, so exec_item
				// stays null.
				if (undo_info.Items.Count > 0) 
				{
					new_index = undo_info.Items.Count - 1;
					exec_item = undo_info.Items[new_index];
				}
			}
			//１つしか履歴がない場合は、undo対象がない
			else if(undo_info.exec_index > 0)
			{
				new_index = undo_info.exec_index - 1;
				exec_item = undo_info.Items[new_index];
			}
			
			//実行対象がある場合は、成功した要素まで遡る
			while(exec_item != null && !exec_item.success_flg)
			{
				// Items whose earlier undo or redo failed are skipped; e.g. from index 4 with item
				// 4 failed, item 3 is used. Running off the front leaves exec_item null.
				new_index += -1;
				if (new_index >= 0)
				{
					exec_item = undo_info.Items[new_index];
				}
				else
				{
					exec_item = null;
				}
			}

			// An item with no steps falls to the no-data branch but still moves exec_index at the
			// end.
			if (exec_item != null && exec_item.ctrl_data != null && exec_item.ctrl_data.Count > 0)
			{
				string err_msg_add = string.Empty;
				int del_count = 0;

				string exec_str = string.Empty;
				List<string> target_del_list = null;
				string prev_arc_path = null;
				if (state_disp != null) 
				{
					//元に戻す実行中脱出前の表示形態
					if (exec_item.kind != common_file.Ctrl_Kind.non)
					{
						// Ctrl_Kind_Str is indexed by the enum's numeric value of the item's main
						// kind.
						exec_str = common_file.Ctrl_Kind_Str[(int)exec_item.kind] + "(" + exec_item.index.ToString() + ")";
						string err_msg_temp = "元に戻す 【実行中】：" + exec_str;
						state_disp.Invoke(err_msg_temp);
					}
				}

				//ファイル情報を逆順に実施
				foreach (common_file.Ctrl_Data item in Enumerable.Reverse(exec_item.ctrl_data))
				{
					// Steps run newest first, so each is reversed on the state left after the
					// later steps were reversed.
					switch (item.kind)
					{
						// Whatever the action produced, a copy, a new file or directory, or an
						// extracted or built archive, is deleted from its destination.
						case common_file.Ctrl_Kind.copy:
						case common_file.Ctrl_Kind.create:
						case common_file.Ctrl_Kind.uncomp:
						case common_file.Ctrl_Kind.comp:
							//コピー先のファイルを削除
							if (!common_file.delete_proc(item.dest_path, false, true, true, false, true, detail_flg, null))
							{
								err_msg += "ファイル「" + item.dest_path + "」の削除に失敗\n";
								ret = false;
							}
							break;


						case common_file.Ctrl_Kind.comp_add:
							// With a backup step in the same item, the whole archive is restored
							// by that step, so per-entry comp_add, comp_del and comp_rename
							// handling is skipped.
							if (!backup_chk_flg)
							{
								//該当のundo対象内にBACKUPが存在するかチェック
								foreach (common_file.Ctrl_Data item_chk in exec_item.ctrl_data)
								{
									if (item_chk.kind == common_file.Ctrl_Kind.backup)
									{
										backup_exist = true;
										break;
									}

								}
								backup_chk_flg = true;
							}

							if (!backup_exist)
							{
								//複数追加を受け入れるために、追加専用の変数を用意し、後で実行する
								if (target_del_list == null)
								{
									target_del_list = new List<string>();
								}
								// Consecutive comp_add steps for the same archive are gathered
								// into one list; when the archive path changes, the gathered list
								// is sent to comp_del and a new list starts. Example: adds to A,
								// A, B give one call for A here and one for B after the loop.
								if (prev_arc_path == null)
								{
									target_del_list = new List<string>();
									prev_arc_path = item.arc_path;
									target_del_list.Add(item.dest_path);									
								}
								else
								{
									if (common_path.path_equals(prev_arc_path, item.arc_path))
									{
										target_del_list.Add(item.dest_path);
									}
									else
									{
										//ファイルを削除
										//個別に対象のファイルを削除
										if (comp_del != null)
										{
											if (!comp_del(prev_arc_path, string.Empty, target_del_list, ref err_msg))
											{
												err_msg += "圧縮ファイル「" + prev_arc_path + "」からファイルの削除に失敗\n";
												ret = false;
											}
										}
										else
										{
											err_msg += "圧縮ファイル内の削除処理が登録されておりません\n";
											ret = false;
										}
										target_del_list.Clear();
										prev_arc_path = item.arc_path;
										target_del_list.Add(item.dest_path);
									}
								}
							}
							break;
						case common_file.Ctrl_Kind.comp_del:
							if (!backup_chk_flg)
							{
								//該当のundo対象内にBACKUPが存在するかチェック
								foreach (common_file.Ctrl_Data item_chk in exec_item.ctrl_data)
								{
									if (item_chk.kind == common_file.Ctrl_Kind.backup)
									{
										backup_exist = true;
										break;
									}

								}
								backup_chk_flg = true;
							}

							if (!backup_exist)
							{
								// A deleted archive entry without a backup cannot be restored, so
								// the undo counts as failed and the entry is listed in the
								// message, up to ten entries.
								ret = false;

								//元に戻せない場合のエラー情報
								if (del_count < 10)
								{
									err_msg_add += "\n\t圧縮ファイル「" + item.arc_path + "」内の " + item.src_path;										
								}
								del_count++;									
							}
							break;
						case common_file.Ctrl_Kind.comp_rename:
							if (!backup_chk_flg)
							{
								//該当のundo対象内にBACKUPが存在するかチェック
								foreach (common_file.Ctrl_Data item_chk in exec_item.ctrl_data)
								{
									if (item_chk.kind == common_file.Ctrl_Kind.backup)
									{
										backup_exist = true;
										break;
									}
						
								}
								backup_chk_flg = true;
							}

							// Renames the entry from its new name (dest_path) back to the old one
							// (src_path).
							if (!backup_exist)
							{
								//圧縮ファイル内のパスを置き換える
								if (!common_compress.rename(item.arc_path, string.Empty, item.dest_path, item.src_path))
								{
									err_msg += "圧縮ファイル「" + item.arc_path + "」から「" + item.dest_path + "」の名前変更に失敗\n";
									ret = false;
								}
							}
							break;							
						// Moves the item from its destination back into the folder that held the
						// source.
						case common_file.Ctrl_Kind.move:
							//コピー先にファイルを移動
							if (!common_file.all_copy_or_move(item.dest_path, common_path.get_parent_path(item.src_path), true, false, detail_flg, null))
							{
								err_msg += "ファイル「" + item.dest_path + "」の移動に失敗\n";
								ret = false;
							}
							break;
						// Brings the source back from the recycle bin; only successful restores
						// reach restore_path.
						case common_file.Ctrl_Kind.recycler:
							if (!common_file.recycler_restore(item.src_path, detail_flg))
							{
								err_msg += "ごみ箱から「" + item.src_path + "」の復旧に失敗\n";
								ret = false;
							}
							else
							{ 
								//UNDOによりユーザから見て復元された事が分かるように格納しておく
								restore_path.Add(item.src_path);
							}
							break;
						// Reverses the rename by renaming dest_path back to src_path.
						case common_file.Ctrl_Kind.name_change:
							//元のファイルに戻す
							if (!common_file.rename_proc(item.dest_path, item.src_path, true))
							{
								err_msg += "ファイル「" + item.dest_path + "」の名前変更に失敗\n";
								ret = false;
							}
							break;
						// A permanent delete cannot be undone: the path is listed (first ten
						// only), counted, and the undo fails.
						case common_file.Ctrl_Kind.delete:								
							//元に戻せない場合のエラー情報
							if (del_count < 10)
							{
								err_msg_add += "\n\t" + item.src_path;
							}
							del_count++;
							ret = false;
							break;
						// Recreates the removed empty directory at its source path.
						case common_file.Ctrl_Kind.delete_empty_dir:
							if(!common_file.create(item.src_path, true, true, true, null))
							{
								err_msg += "ディレクトリ「" + item.src_path + "」の生成に失敗\n";
								ret = false;
							}
							break;
						// src_path is the original location and dest_path the saved copy: whatever
						// now exists at src_path is deleted, then the copy is moved back as a file
						// or a directory.
						case common_file.Ctrl_Kind.backup:
							//バックアップ先が存在するならど完全削除を実施し、バックアップをsrcにファイル移動								
							if (System.IO.File.Exists(item.src_path) || System.IO.Directory.Exists(item.src_path))
							{
								if (!common_file.delete_proc(item.src_path, false, true, true, false, true, detail_flg, null))
								{
									err_msg += "ファイル「" + item.src_path + "」の削除に失敗\n";
									ret = false;
								}
							} 
							// For a file, the archive listing cache for src_path is dropped even
							// when moving the copy back failed.
							if (System.IO.File.Exists(item.dest_path))
							{
								if (!common_file.file_and_info_copy_or_move(item.dest_path, item.src_path, true, true, true))
								{
									err_msg += "バックアップファイル「" + item.dest_path + "」の復旧に失敗\n";
									ret = false;
								}
								// 戻した圧縮ファイルの一覧のキャッシュは古いため破棄する
								common_compress.change_file_info(item.src_path);
							}
							else if (System.IO.Directory.Exists(item.dest_path))
							{
								if (!common_file.dir_and_info_copy_move(item.dest_path, item.src_path, true, true, true))
								{
									//抽出されたバックアップから、元に戻す対象ファイルがないと失敗するが、
									//その場合の詳細メッセージは出さないように。
									//逆にそのようなファイルがないとそもそもがundo不可
									err_msg += "バックアップディレクトリ「" + item.dest_path + "」の復旧に失敗\n";									
									ret = false;
								}
							}
							else
							{
								//復旧先ファイルがない場合は、undo実行自体が失敗なので制御しておく
								ret = false;
							}
							break;
						default:
							// Reports the item's main kind, not the kind of the step that had no
							// case.
							MessageBox.Show("未対応の種別です。\n種別：" + exec_item.kind.ToString(), "元に戻す実行エラー", MessageBoxButtons.OK);
							ret = false;
							break;
					}
				}

				// Sends the last gathered comp_add list, which the loop itself never flushes.
				if (!string.IsNullOrEmpty(prev_arc_path))
				{
					//個別に対象のファイルを削除
					if (comp_del != null)
					{
						if (!comp_del(prev_arc_path, string.Empty, target_del_list, ref err_msg))
						{
							err_msg += "圧縮ファイル「" + prev_arc_path + "」からファイルの削除に失敗\n";
							ret = false;
						}
					}
					else
					{
						err_msg += "圧縮ファイル内の削除処理が登録されておりません\n";
						ret = false;
					}
					target_del_list.Clear();
				}

				//undo失敗時
				if (!ret)
				{
					//undo失敗時は状態表示
					exec_item.success_flg = false;
					// success_flg was cleared just above, so later undo and redo calls step over
					// this item.
					if (state_disp != null)
					{
						string err_msg_temp = "元に戻す 【失敗】：" + exec_str;
						state_disp.Invoke(err_msg_temp);
					}
				}
				//undo成功時
				else
				{
					//undo成功時は状態表示
					if (state_disp != null)
					{
						string err_msg_temp = "元に戻す 【成功】：" + exec_str;
						state_disp.Invoke(err_msg_temp);
					}

					if (!string.IsNullOrEmpty(exec_item.disp_path))
					{
						disp_reflect(exec_item.disp_path);
					}
				}

				// Unrecoverable deletions come first in the message, then the other errors,
				// separated by a blank line. Example: 13 permanent deletes list 10 paths plus a
				// count of 3 more.
				if (err_msg != string.Empty || err_msg_add != string.Empty)
				{
					string out_err_msg = string.Empty;
					
					if (err_msg_add != string.Empty)
					{
						out_err_msg = "以下のファイル・ディレクトリは完全に削除されているため、戻すことが出来ません。" + "\n" + err_msg_add;
						if (del_count >= 10)
						{
							out_err_msg += "\n\t" + "他 " + (del_count - 10).ToString() + "ファイル";
						}
					}

					if (err_msg != string.Empty)
					{
						if (out_err_msg != string.Empty)
						{
							out_err_msg += "\n\n";
						}
						out_err_msg += err_msg;
					}
					System.Windows.Forms.MessageBox.Show(out_err_msg, "元に戻すエラー", MessageBoxButtons.OK);
				}
			}
			else
			{
				if (state_disp != null) 
				{
					string err_msg_temp = "元に戻す 【失敗】：" + "データがありません";
					state_disp.Invoke(err_msg_temp);
				}
			}
			// The position of the item just undone becomes the redo start. When no item was found,
			// including when exec_index was already 0, exec_index is kept, so a pending redo stays.
			if (exec_item != null)
			{
				undo_info.exec_index = new_index;
			}
			return ret;
		}

		//Redoの実行
		public static bool redo()
		{
			// Cleared before the valid check, as in undo.
			restore_path.Clear();
			if (!valid)
			{
				//UNDO無効の場合は早期脱出
				return true;
			}

			bool ret = true;

			common_undo.Undo_Info.Item exec_item = null;
			int new_index = -1;

			// Redo needs a pending position; exec_index -1 means nothing has been undone, or
			// everything undone was redone again.
			if (undo_info.exec_index != -1 && undo_info.Items.Count > 0 )
			{
				//最新として記録された情報は次回の実行情報として取得
				new_index = undo_info.exec_index;
				exec_item = undo_info.Items[new_index];

				//実行対象がある場合は、成功した要素まで遡る
				while (exec_item != null && !exec_item.success_flg)
				{
					// Failed items are skipped forward; past the end nothing is redone.
					new_index += 1;
					if (new_index <= undo_info.Items.Count - 1)
					{
						exec_item = undo_info.Items[new_index];
					}
					else
					{
						exec_item = null;
					}
				}
			}

			if (exec_item != null)
			{
				string err_msg = string.Empty;
				int del_count = 0;


				string exec_str = string.Empty;
				if (state_disp != null) 
				{
					//やり直す実行中脱出前の表示形態
					exec_str = common_file.Ctrl_Kind_Str[(int)exec_item.kind] + "(" + exec_item.index.ToString() + ")";
					string err_msg_temp = "やり直す 【実行中】：" + exec_str;
					state_disp.Invoke(err_msg_temp);
				}

				//圧縮解凍の場合は関数を再実行して復元(コメントの登録状態も記録しなおしたいため)
				if (exec_item.kind == common_file.Ctrl_Kind.comp 
					|| exec_item.kind == common_file.Ctrl_Kind.uncomp
					|| exec_item.kind == common_file.Ctrl_Kind.comp_add
					|| exec_item.kind == common_file.Ctrl_Kind.comp_del
					|| exec_item.kind == common_file.Ctrl_Kind.comp_rename
					) 
				{
					if (exec_item.comp_data != null)
					{
						//バッチ処理の場合は、Queueに積むだけで実メソッドの圧縮解凍を実行しない
						if (exec_item.comp_data.param != null)
						{
							// When set_comp_data later receives this parameter set, redo_flg makes
							// it overwrite this item's steps through redo_item instead of
							// recording a new action.
							exec_item.comp_data.param.redo_flg = true;
							exec_item.comp_data.param.redo_item = exec_item;

							// The callback results do not change ret.
							if (comp_que_add != null) 
							{
								comp_que_add(exec_item.comp_data.param);
							}
							else if (comp_exec != null)
							{
								comp_exec(exec_item.comp_data.param);
							}
							else 
							{
								System.Windows.Forms.MessageBox.Show("圧縮・解凍関連の実行処理が登録されておりません。", "やり直す実行エラー", MessageBoxButtons.OK);
							}
						}
						else
						{
							// Without a parameter set only uncomp and comp are re-run, from the
							// paths kept in CompData; ret takes the operation's result, and the
							// item's steps are replaced with the new run's even when it failed.
							using (common_file.Success_Data s_data = new common_file.Success_Data())
							{
								if (exec_item.kind == common_file.Ctrl_Kind.uncomp)
								{
									ret = common_compress.un_compress(exec_item.comp_data.src_path, exec_item.comp_data.target_list, exec_item.comp_data.arc_base, exec_item.comp_data.dest_path, exec_item.comp_data.retry_level, s_data);
								
									//解凍情報は上書きで置き換える
									undo_info.Update_Item(exec_item, s_data);
								}
								else if (exec_item.kind == common_file.Ctrl_Kind.comp)
								{
									ret = common_compress.compress(exec_item.comp_data.target_list, exec_item.comp_data.path_base, exec_item.comp_data.dest_path, exec_item.comp_data.retry_level, exec_item.comp_data.detail_flg, s_data);

									//圧縮情報は上書きで置き換える
									undo_info.Update_Item(exec_item, s_data);
								}
							}
						}
					}
					else
					{
						System.Windows.Forms.MessageBox.Show("圧縮・解凍用のデータが保持されていません。", "やり直す実行エラー", MessageBoxButtons.OK);
					}
				}
				else
				{
					// Other actions replay their steps in recorded order.
					foreach (common_file.Ctrl_Data item in exec_item.ctrl_data)
					{
						switch (item.kind)
						{
							// A backup step is redone like a copy: the source is copied into the
							// backup's folder again.
							case common_file.Ctrl_Kind.copy:
							case common_file.Ctrl_Kind.backup:
								if (!common_file.all_copy_or_move(item.src_path, common_path.get_parent_path(item.dest_path), false, false, detail_flg, null))
								{
									ret = false;
								}
								break;
							case common_file.Ctrl_Kind.move:
								if (!common_file.all_copy_or_move(item.src_path, common_path.get_parent_path(item.dest_path), true, false, detail_flg, null))
								{
									ret = false;
								}
								break;
							case common_file.Ctrl_Kind.recycler:
								// Deletes the source again with the recycle-bin flag set.
								if (!common_file.delete_proc(item.src_path, true, false, false, false, true, detail_flg, null))
								{
									ret = false;
								}
								else
								{
									//UNDOによりユーザから見て復元された事が分かるように格納しておく
									restore_path.Add(item.src_path);
								}
								break;
							case common_file.Ctrl_Kind.name_change:
								if (!common_file.rename_proc(item.src_path, item.dest_path, true))
								{
									ret = false;
								}
								break;
							case common_file.Ctrl_Kind.create:
								if (!common_file.create(item.dest_path, item.dir_flg, true, true, null))
								{
									ret = false;
								}
								break;
							// A delete is not repeated: its path is only listed in an information
							// message (first ten) and ret stays true.
							case common_file.Ctrl_Kind.delete:
								if (del_count < 10)
								{
									err_msg += "\n\t" + item.src_path;
								}
								del_count++;
								break;
							case common_file.Ctrl_Kind.delete_empty_dir:
								// Removes the recreated empty directory again.
								if (!common_file.dir_delete_empty(item.src_path, true, true, null))
								{
									ret = false;
								}
								break;
							default:
								MessageBox.Show("未対応の種別です。\n種別：" + exec_item.kind.ToString(), "やり直す実行エラー", MessageBoxButtons.OK);
								ret = false;
								break;
						}
					}
				}

				// Only delete steps fill err_msg here; other failures just clear ret.
				if (err_msg != string.Empty)
				{
					string out_err_msg = err_msg;
					if (del_count >= 10)
					{
						out_err_msg += "\n\t" + "他 " + (del_count - 10).ToString() + "ファイル";
					}

					System.Windows.Forms.MessageBox.Show(out_err_msg, "やり直す実行情報", MessageBoxButtons.OK);
				}

				//redo失敗時
				if (!ret)
				{
					//redo失敗時は状態表示
					if (state_disp != null) 
					{
						string err_msg_temp = "やり直す 【失敗】：" + exec_str;
						state_disp.Invoke(err_msg_temp);
					}

					//redo失敗時は該当要素の成功フラグを下ろす
					exec_item.success_flg = false;
				}
				else
				{
					//redo成功時は状態表示
					if (state_disp != null) 
					{
						string err_msg_temp = "やり直す 【成功】：" + exec_str;
						state_disp.Invoke(err_msg_temp);
					}

					if (!string.IsNullOrEmpty(exec_item.disp_path))
					{
						disp_reflect(exec_item.disp_path);
					}
				}

				// exec_index moves past the item even when the redo failed; reaching the end sets
				// -1, leaving nothing to redo. Example: with five items, redoing item 4 gives -1.
				if (undo_info.Items.Count > (new_index + 1) )
				{
					//存在する場合はundoのセット
					undo_info.exec_index = new_index + 1;
				}
				else
				{
					//R子ドの対象が存在しない場合は、当該情報を空にする
					undo_info.exec_index = -1;
				}
			}
			else
			{ 
				if (state_disp != null)
				{
					string err_msg_temp = "やり直す 【失敗】：" + "データがありません。";
					state_disp.Invoke(err_msg_temp);
				}
			}
			return ret;			
		}
				
		//ファイル名を変更する
		public static bool rename(string old_path, string new_path)
		{
			bool ret = false;
			if (valid)
			{
				using (common_file.Success_Data s_data = new common_file.Success_Data())
				{
					ret = common_file.rename_proc(old_path, new_path, true, s_data);
					// Recorded even when the rename failed, as long as s_data holds steps; the
					// parent folder of the old path becomes the display target.
					undo_info.Add_Item(common_file.Ctrl_Kind.name_change, s_data, common_path.get_parent_path(old_path));
				}
			}
			else 
			{
				ret = common_file.rename_proc(old_path, new_path, true, null);
			}
			return ret;
		}

		//外部実行ファイル用にUNDOデータ登録処理を用意
		public static bool set_undo_data(common_file.Ctrl_Kind main_kind, common_file.Success_Data s_data, string disp_path)
		{
			// Always returns true; nothing is recorded when undo is disabled or s_data has no
			// steps.
			if (valid)
			{
				undo_info.Add_Item(main_kind, s_data, disp_path);
			}
			return true;
		}

		//ファイル・ディレクトリのパスを生成する
		public static bool create(string path, bool dir_flg, bool disp_flg)
		{							
			bool ret = false;
			if (valid)
			{
				using (common_file.Success_Data s_data = new common_file.Success_Data())
				{
					ret = common_file.create(path, dir_flg, true, disp_flg, s_data);
					// The parent folder of the created path becomes the display target.
					undo_info.Add_Item(common_file.Ctrl_Kind.create, s_data, common_path.get_parent_path(path));
				}
			}
			else 
			{ 
				ret = common_file.create(path, dir_flg, true, disp_flg, null);
			}
			return ret;
		}

		//ファイルを削除する（単体パス）
		public static bool delete(string path, bool recycler_flg, bool disp_flg)
		{
			// Wraps the single path so both overloads share one recording path.
			List<string> path_list = new List<string>();
			path_list.Add(path);
			bool ret = delete(path_list, recycler_flg, disp_flg);
			path_list.Clear();
			return ret;
		}
		
		//ファイルを削除する（複数パス）
		public static bool delete(List<string> path_list, bool recycler_flg, bool disp_flg)
		{
			bool ret = false;
			if (valid)
			{
				using (common_file.Success_Data s_data = new common_file.Success_Data())
				{
					ret = common_file.delete_proc(path_list, recycler_flg, false, false, false, disp_flg, detail_flg, s_data);
					// The common folder of all deleted paths becomes the display target.
					undo_info.Add_Item(common_file.Ctrl_Kind.delete, s_data, common_path.get_common_dir(path_list, true));
				}
			}
			else 
			{
				ret = common_file.delete_proc(path_list, recycler_flg, false, false, false, disp_flg, detail_flg, null);
			}
			return ret;
		}
		
		//ファイル・フォルダの貼り付け実行
		public static bool paste(string dest_dir)
		{
			bool ret = false;
			if (valid)
			{
				using (common_file.Success_Data s_data = new common_file.Success_Data())
				{
					ret = common_DD_and_CP.PasteFiles(dest_dir, detail_flg, s_data);
					// The paste destination folder becomes the display target.
					undo_info.Add_Item(common_file.Ctrl_Kind.paste, s_data, dest_dir);
				}
			}
			else 
			{
				ret = common_DD_and_CP.PasteFiles(dest_dir, detail_flg, null);
			}
			return ret;
		}

		//圧縮form以外の追加・削除の登録用
		public static void set_comp_data(common_file.Success_Data s_data, common_compress.Comp_Param param)
		{
			// param must be non-null. A first run stores a new item holding only the parameter
			// set; a redo run overwrites the steps of param.redo_item, which must be an
			// Undo_Info.Item.
			if (!param.redo_flg)
			{
				undo_info.Add_Comp_Item(s_data, new common_undo.Undo_Info.CompData(null, null, null, 0, detail_flg, string.Empty, string.Empty, param));
			}
			else 
			{
				undo_info.Update_Item((Undo_Info.Item)param.redo_item, s_data);
			}
		}

		//入力処理（圧縮）
		public static bool comp(List<string> path_list, string path_base, string arc_path, int retry_level, ref string err_msg)
		{
			bool ret = false;
			if (valid)
			{
				using (common_file.Success_Data s_data = new common_file.Success_Data())
				{
					ret = common_compress.compress(path_list, path_base, arc_path, retry_level, detail_flg, s_data);
					// The input list and path base are kept so redo can rebuild the archive at
					// arc_path without a parameter set.
					undo_info.Add_Comp_Item(s_data, new common_undo.Undo_Info.CompData(string.Empty, arc_path, path_list, retry_level, detail_flg, path_base));
				} 
			}
			else
			{
				ret = common_compress.compress(path_list, path_base, arc_path, retry_level, detail_flg, null);
			}

			if (!ret)
			{
				// On failure the compressor's own message is appended to the caller's.
				err_msg += common_compress.err_msg;
			}

			return ret;			
		}

		//出力処理（解凍）
		public static bool uncomp(string src_path, List<string> target_list, string arc_base, string dest_dir, int retry_level, ref string err_msg)
		{
			bool ret = true;
			if (valid)
			{
				using (common_file.Success_Data s_data = new common_file.Success_Data())
				{
					ret = common_compress.un_compress(src_path, target_list, arc_base, dest_dir, retry_level, s_data);
					//初回起動時は格納先のオブジェクトを生成してから登録
					undo_info.Add_Comp_Item(s_data, new common_undo.Undo_Info.CompData(src_path, dest_dir, target_list, retry_level, detail_flg, null, arc_base));
				}
			}
			else 
			{
				ret = common_compress.un_compress(src_path, target_list, arc_base, dest_dir, retry_level, null);
			}

			if (!ret)
			{
				err_msg += common_compress.err_msg;
			}
			return ret;			
		}

		//DropDownEventArgs複数の用
		//ファイル・フォルダのコピーを実行
		public static bool DragDrop_for_FileDrop(object sender, DragEventArgs e, string relative_dir_path)
		{
			bool ret = false;
			if (valid)
			{
				using (common_file.Success_Data s_data = new common_file.Success_Data())
				{
					ret = common_DD_and_CP.DragDrop_for_Explorer(sender, e, relative_dir_path, detail_flg, s_data);
					// drop_dest is read after the drop call completes and becomes the display
					// target.
					undo_info.Add_Item(common_file.Ctrl_Kind.drop, s_data, common_DD_and_CP.drop_dest);
				}
			}
			else 
			{
				ret = common_DD_and_CP.DragDrop_for_Explorer(sender, e, relative_dir_path, detail_flg, null);
			}
			return ret;
		}

		//「common_dialog.save_file_dialog_to_write」の復元用設定
		public static bool save_file_for_dialog(string path, Encoding encode, string header_str, string line_header_str, List<string> out_put_str, string end_str)
		{
			bool ret = false;
			if (valid)
			{
				using (common_file.Success_Data s_data = new common_file.Success_Data())
				{
					ret = common_dialog.save_file_dialog_to_write(path, encode, header_str, line_header_str, out_put_str, end_str, true, s_data);
					// No display target is stored, so undo and redo of a saved file do not refresh
					// the view.
					undo_info.Add_Item(common_file.Ctrl_Kind.create, s_data, null);
				}
			}
			else 
			{
				ret = common_dialog.save_file_dialog_to_write(path, encode, header_str, line_header_str, out_put_str, end_str, true, null);
			}
			return ret;
		}

		//undo実行可能判定
		public static bool undo_executable()
		{
			bool ret = false;
			// Checks positions only, not success_flg, so undo may still find no successful item to
			// reverse.
			if (valid && undo_info.Items.Count > 0 && undo_info.exec_index != 0)
			{
				ret = true;
			}
			return ret;
		}

		//redo実行可能判定
		public static bool redo_executable()
		{
			bool ret = false;
			// Checks positions only, not success_flg, so redo may still find no successful item to
			// repeat.
			if (valid && undo_info.Items.Count > 0 && undo_info.exec_index != -1)
			{
				ret = true;
			}
			return ret;
		}

		//DataGridViewのイベントで使用する共通b変数＆定数
		//履歴データ            
		private static List<object> history = new List<object>();
		/// <summary>
		/// -1 means the newest snapshot is current; otherwise it is the position of the snapshot
		/// returned by the last undo_history or redo_history.
		/// </summary>
		private static int history_index = -1;

		/// <summary>
		/// Compares the new value with the current snapshot and appends it only when it differs;
		/// only string values are compared, other types raise a message and are then appended.
		/// </summary>
		public static void add_history(object add_obj)
		{
			bool same_flg = false;
			if (history.Count > 0)
			{
				object now_obj = null;
				if (history_index != -1)
				{
					now_obj = history[history_index];
				}
				else
				{
					now_obj = history[history.Count - 1];
				}

				System.Type t = add_obj.GetType();
				string cast_str = t.Name;
				if (cast_str == "String" || cast_str == "string")
				{
					if ((string)now_obj == (string)add_obj)
					{
						same_flg = true;
					}
				}
				else 
				{
					MessageBox.Show("「" + t.Name + "」は対応していないオブジェクトのタイプです。", "Undo履歴追加エラー", MessageBoxButtons.OK);
				}
			}

			//undo中に違うデータを入れる場合は、元に戻せなくなるまで途中経過を削除する
			if (!same_flg)
			{
				if (history_index != -1)
				{
					// Keeps the current snapshot and drops the later ones; e.g. [A,B,C] at index 0
					// plus D gives [A,D] with index -1.
					history.RemoveRange(history_index + 1, history.Count - history_index - 1);
					history_index = -1;
				}

				history.Add(add_obj);
				// As for the steps, an undo_count of 0 or less means no limit.
				if (undo_count > 0 && history.Count > undo_count)
				{
					// Example: undo_count 100 and 101 snapshots drops the first one.
					history.RemoveRange(0, history.Count - undo_count);
				}
			}
		}

		//ヒストリーを以前に戻す
		public static object undo_history()
		{
			object ret = null;
			// The last snapshot is the current state, so undo needs at least two and the first
			// call returns the second-to-last; at the oldest, or with fewer than two, null is
			// returned. Example: [A,B,C] gives B, then A, then null.
			if (history.Count >= 2)
			{
				if (history_index == -1)
				{
					if (history.Count >= 2)
					{
						history_index = history.Count - 2;
						ret = history[history_index];
					}
				}
				else if (history_index > 0)
				{
					history_index -= 1;
					ret = history[history_index];
				}
			}
			return ret;
		}

		//ヒストリーを次に進む
		public static object redo_history()
		{
			object ret = null;
			// Returns null when nothing was undone. Reaching the newest snapshot resets the index
			// to -1; e.g. from index 1 in [A,B,C] it returns C and sets -1.
			if (history_index != -1)
			{
				history_index += 1;
				ret = history[history_index];

				//redoが最新になる場合は、インデックスをずらす
				if (history.Count <= (history_index + 1))
				{
					history_index = -1;
				}
			}
			return ret;
		}
	}
}
