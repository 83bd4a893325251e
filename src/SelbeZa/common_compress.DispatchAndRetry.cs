/*
 * Routes archive operations (listing, extracting, compressing, deleting, adding and renaming
 * entries) to the handler for the archive DLL that an extension maps to, and retries with other
 * DLL or extension entries when the first attempt fails. The public add_file and rename reset
 * shared static state through exec_init, read the archive's entry list, check the request against
 * it, back up the archive, then call a *_proc dispatcher and, if that fails and the user did not
 * cancel, the matching *_retry loop. Each dispatcher calls the multi-process handler when the DLL
 * entry has multi_exec set, and otherwise picks a zip, cab or rar handler by dll_kind. Each retry
 * loop walks the configured items from last to first, clears err_msg before every attempt and
 * restores the earlier message if all attempts fail. The remaining helpers decode MS-DOS
 * timestamps, match entry names against targets, build extraction lists and size totals, and run
 * the overwrite, password and cancel prompts through static flags.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SelbeZa
{
	partial class common_compress
	{
		//####################################################################################################

		/// <summary>
		/// 圧縮ファイルにファイルを追加する
		/// </summary>
		/// <param name="arc_path">圧縮ファイルのパス</param>
		/// <param name="arc_base">圧縮ファイル内での追加フォルダのベースパス</param>
		/// <param name="add_path_list">追加するフォルダもしくはファイルのフルパスリスト</param>
		/// <param name="path_base">圧縮ファイル内へ追加する際のディレクトリツリーのルートになるパス</param>
		/// <returns></returns>
		public static bool add_file(string arc_path,string arc_base,List<string> add_path_list,string path_base,int retry_level, common_file.Success_Data s_data)
		{
			// Returns true only when some DLL added the files. Every failure path leaves its
			// reason in err_msg. The finally block reports the outcome to the progress display,
			// including on the early returns inside the try.
			bool ret = false;
			List<File_Data> file_data = new List<File_Data>();
			List<string> overlap_chk_add_path_list = new List<string>();
			List<string> use_add_path_list = null;

			// exec_init must run first. It clears err_msg and the cancel, password and
			// overwrite-all flags left by the previous operation, so the messages and prompts
			// below start fresh.
			exec_init();
			// This check sits before the try, so a missing comp_data returns without starting or
			// finishing the progress display.
			if(comp_data == null)
			{
				err_msg += "圧縮ファイル関連の初期化がされていません。\n";
				return false;
			}
			try
			{
				state_disp_init(Comp_Kind.add,arc_path,100);

				//圧縮ファイルの完全パスを取得する
				//１・対象圧縮ファイルの完全パス名
				string comp_path = System.IO.Path.GetFullPath(arc_path);

				//３・ファイル内のファイル情報取得

				if(!get_file_data(comp_path,file_data,retry_level))
				{
					// get_file_data has already written its own reason into err_msg. The listing
					// is needed to detect name clashes, so nothing is added without it.
					return false;
				}

				//追加されるファイルがすでに存在しているか否かを判定し、存在するときは継続するかどうかについて問い合わせすることとして
				//その時、３Ｄモデルのフォルダ内などのテクスチャフォルダや画像フォルダ等において、同名のフォルダが複数存在している可能性のあるソフトウェアは存在しないとして
				//圧縮ファイル内のダイレクトリツリーからフォルダを検索するのではなく、ファイルリストからフォルダを検索することとする。
				string over_write_check_msg = string.Empty;
				//追加後の名前は追加処理と同じく対象の共通ディレクトリからの相対パス（add_path_listはpath_baseからの相対パス）
				string add_common_dir = common_path.get_common_dir(add_path_list,path_base,true);
				// Splits the request into two groups. Paths whose predicted in-archive name
				// already exists feed the warning text. The rest form the list used when the user
				// chooses to drop duplicates.
				foreach(string add_path in add_path_list)
				{
					// Predicted name: path_base joined with add_path, with the shared directory
					// add_common_dir removed, then placed under arc_base.
					string expect_result_path = common_path.common_dir_add(arc_base,common_path.common_dir_delete(common_path.common_dir_add(path_base,add_path),add_common_dir));

					if(exists(file_data,expect_result_path))
					{
						over_write_check_msg += (expect_result_path+"\n");
					}
					else
					{
						overlap_chk_add_path_list.Add(add_path);
					}
				}

				if(over_write_check_msg != string.Empty)
				{
					// A button-text box is used so the Yes, No and Cancel results can carry the
					// labels continue, drop duplicates and cancel.
					common_form.ButtonTextCustomizableMessageBox mb = new common_form.ButtonTextCustomizableMessageBox();
					mb.ButtonText.Yes = "継続";
					mb.ButtonText.No = "重複を除く";
					mb.ButtonText.Cancel = "キャンセル";
					string message = "以下の追加対象がすでに存在します。\n継続しますか？\n\n"+over_write_check_msg+"\n"+
										"※同じファイルを追加した場合の動作はDLLやパラメータに依存します。\n\u3000"+
										"また、同じファイル名が複数登録された場合の表示や操作にはこのツールでは対応しておりません。";

					DialogResult result = mb.Show(message,"追加確認",MessageBoxButtons.YesNoCancel);

					if(DialogResult.Cancel == result)
					{
						// canceled_flg lets callers tell a user cancel from an error; nothing is
						// added to err_msg here.
						canceled_flg = true;
						return false;
					}
					if(DialogResult.Yes == result)
					{
						// Continue keeps every requested path, duplicates included, and leaves
						// arc_base unchanged.
						use_add_path_list = new List<string>(add_path_list);
					}
					else
					{
						// If every requested path clashed, dropping duplicates leaves nothing to
						// add, so the operation fails instead of calling a DLL with an empty list.
						if(overlap_chk_add_path_list.Count == 0)
						{
							err_msg += "実行可能な対象がなくなりました。";
							return false;
						}
						use_add_path_list = new List<string>(overlap_chk_add_path_list);
						// 残した対象の共通ディレクトリは深くなり得るため、継続時と同じ名前になる格納先にする
						arc_base = common_path.common_dir_add(arc_base,common_path.common_dir_delete(common_path.get_common_dir(use_add_path_list,path_base,true),add_common_dir));
					}
				}
				else
				{
					// No clash, so the full request is used. Copying it keeps the Clear in the
					// finally block from emptying the caller's add_path_list.
					use_add_path_list = new List<string>(add_path_list);
				}

				//バックアップがあれば実行
				if(!backup_proc(comp_path,s_data))
				{
					// The backup is taken after the user has confirmed and before any DLL touches
					// the archive. A failed backup stops the operation.
					return false;
				}

				//対象拡張子に応じたDLLに振り分けて処理を行わせる
				Compress_Data.Ext_Data dll_set_ext_data = comp_data.get_extension_item(comp_path,true,false);

				// get_extension_item may return null when no extension entry fits. ret then stays
				// false, and the retry path below is the only remaining way to add.
				if(dll_set_ext_data != null)
				{
					ret = add_proc(dll_set_ext_data,comp_path,arc_base,use_add_path_list,path_base,retry_level,s_data);
				}

				if(!ret)
				{
					// retry_level -1 or any positive value allows retries; 0 turns them off. A
					// user cancel during the first attempt also skips retries, so a cancelled add
					// is not repeated through another DLL.
					if(retry_level > 0 || retry_level == -1)
					{
						//キャンセル時以外
						if(!canceled_flg)
						{
							ret = add_retry(comp_path,arc_base,use_add_path_list,path_base,dll_set_ext_data,retry_level,s_data);
						}
					}
				}

				if(!ret)
				{
					// Puts the heading with the full archive path in front of the DLL or retry
					// details already in err_msg.
					err_msg = "圧縮ファイル「"+comp_path+"」へのファイル追加に失敗\n\n" + err_msg;
				}

			}
			catch(Exception e)
			{
				// Uses arc_path rather than comp_path, because GetFullPath itself may be what
				// threw. The exception text goes after whatever err_msg already held.
				err_msg = "圧縮ファイル「"+arc_path+"」へのファイル追加に失敗\n\n" + err_msg + e.Message;
				return false;
			}
			finally
			{
				state_disp_finish(Comp_Kind.add,arc_path,ret,string.Empty);
				file_data.Clear();
				file_data = null;

				overlap_chk_add_path_list.Clear();
				overlap_chk_add_path_list = null;

				// use_add_path_list is still null when the method returned before the duplicate
				// check finished.
				if(use_add_path_list != null)
				{
					use_add_path_list.Clear();
					use_add_path_list = null;
				}
			}

			return ret;
		}
		/// <summary>
		/// 圧縮ファイル内のファイルの名前を変更する
		/// </summary>
		/// <param name="arc_path">圧縮ファイルのパス</param>
		/// <param name="arc_base">対象となるフォルダもしくはファイルのフルパス</param>
		/// <param name="src_name">ソースフォルダもしくはファイル名</param>
		/// <param name="dest_name">変更先のフォルダもしくはファイル名</param>
		/// <returns>処理結果</returns>
		public static bool rename(string arc_path,string arc_base,string src_name,string dest_name,int retry_level = -1,common_file.Success_Data s_data = null)
		{
			// Follows the same steps as add_file without the duplicate prompt: list the entries,
			// require the source to exist, back up, dispatch by extension, then retry unless
			// cancelled or retry_level is 0.
			bool ret = false;

			List<File_Data> file_data = new List<File_Data>();

			exec_init();
			if(comp_data == null)
			{
				err_msg += "圧縮ファイル関連の初期化がされていません。\n";
				return false;
			}
			try
			{
				state_disp_init(Comp_Kind.rename,arc_path,100);

				//１・対象圧縮ファイルの完全パス名
				string comp_path = System.IO.Path.GetFullPath(arc_path);

				//３・ファイル内のファイル情報取得
				if(!get_file_data(comp_path,file_data,retry_level))
				{
					return false;
				}


				// The source is located as arc_base joined with src_name. dest_name is not checked
				// against the listing here.
				string src_full_name = common_path.common_dir_add(arc_base,src_name);
				if(!exists(file_data,src_full_name))
				{
					err_msg += ("「"+src_full_name+"」が存在しません。\n");
					return false;
				}

				//バックアップがあれば実行
				if(!backup_proc(comp_path,s_data))
				{
					return false;
				}

				//対象拡張子に応じたDLLに振り分けて処理を行わせる
				Compress_Data.Ext_Data dll_set_ext_data = comp_data.get_extension_item(comp_path,true,false);

				if(dll_set_ext_data != null)
				{
					ret = rename_proc(dll_set_ext_data,comp_path,arc_base,src_name,dest_name,retry_level,s_data);
				}

				if(!ret)
				{
					// With the default retry_level of -1, rename retries whenever the first DLL
					// fails and the user did not cancel.
					if(retry_level > 0 || retry_level == -1)
					{
						//キャンセル時以外
						if(!canceled_flg)
						{
							ret = rename_retry(comp_path,arc_base,src_name,dest_name,dll_set_ext_data,retry_level,s_data);
						}
					}
				}

				if(!ret)
				{
					err_msg = "圧縮ファイル「"+comp_path+"」内のファイル名変更に失敗\n\n" + err_msg;
				}


			}
			catch(Exception e)
			{
				err_msg = "圧縮ファイル「"+arc_path+"」内のファイル名変更に失敗\n\n" + err_msg + e.Message;
				return false;
			}
			finally
			{
				state_disp_finish(Comp_Kind.rename,arc_path,ret,string.Empty);
				file_data.Clear();
				file_data = null;
			}

			return ret;
		}

		/// <summary>
		/// 変数内容を初期化する
		/// </summary>
		/// <param name="disp_flg">状況表示等を行うかどうか</param>
		static void exec_init(bool disp_flg = true)
		{
			// Resets the static per-operation state that every method in this class shares.
			// Without this reset, the overwrite-all and skip-all answers and the password-entered
			// flag would carry over from a previous operation.
			err_msg = string.Empty;
			info_msg = string.Empty;
			cancel_req_flg = false;
			canceled_flg = false;
			pass_set_flg = false;
			all_overwrite_flg = false;
			all_skip_flg = false;

			before_exec_param = null;
			before_exec_param = null;
			before_exec_index = Para_Kind_Index.err;

			// disp_flg defaults to true, so add_file and rename, which call exec_init without an
			// argument, run with the progress display enabled.
			state_disp_flg = disp_flg;
		}

		static bool backup_proc(string arc_path,common_file.Success_Data s_data)
		{
			// Returns true without doing anything when backup_flg is off. Otherwise it calls
			// common_file.file_easy_backup with backup_str, backup_recycler and backup_dir; a
			// false result or an exception gives false and adds a message to err_msg.
			bool ret = true;

			if(backup_flg)
			{
				//圧縮ファイルの退避
				try
				{
					if(!common_file.file_easy_backup(arc_path,backup_str,backup_recycler,s_data,false,backup_dir))
					{
						err_msg += ("圧縮ファイル「"+arc_path+"」のバックアップに失敗\n");
						ret = false;
					}
				}
				catch(Exception e)
				{
					ret = false;
					err_msg += (e.Message + "\n");
				}
			}

			return ret;
		}

		/// <summary>
		/// キャッシュからファイルデータを取得する
		/// </summary>
		/// <param name="path">圧縮ファイルのパス</param>
		/// <param name="file_data">取得したファイルデータの格納先</param>
		/// <returns>取得できたかどうか</returns>
		public static bool get_cash_data(string path,ref List<File_Data> file_data)
		{
			// A null list returns false without touching the cache.
			bool ret = false;

			if(file_data == null)
			{
				return ret;
			}

			try
			{
				// The cache entry is cast to List<File_Data>. An entry of another type throws, is
				// caught below and gives false.
				List<File_Data> cash_data = (List<File_Data>)data_cash.get_data(path,true);

				if(cash_data != null)
				{
					// On a hit, the caller's list is replaced by the cached entries. protect_rel
					// is then called on the same path once the copy is made.
					if(file_data.Count > 0)
					{
						file_data.Clear();
					}
					file_data.AddRange(cash_data);
					data_cash.protect_rel(path);
					ret = true;
				}
				else
				{
					ret = false;
				}
			}
			catch
			{
				ret = false;
			}

			return ret;
		}

		/// <summary>
		/// multi_exec takes precedence over dll_kind. A dll_kind other than zip, cab or rar leaves
		/// ret false.
		/// </summary>
		static bool get_file_data_proc(Compress_Data.Dll_Data dll_data,string arc_path,List<File_Data> file_data,int retry_level)
		{
			bool ret = false;

			if(dll_data.multi_exec)
			{
				//マルチプロセスでの解凍
				ret = filedata_get_for_multi(dll_data,arc_path,file_data,false);
			}
			else
			{
				switch(dll_data.dll_kind)
				{
					//ファイルデータ取得　zip
					case (int)Compress_Data.Dll_Kind.zip:
						ret = filedata_get_for_zip(dll_data,arc_path,file_data);
						break;
						//ファイルデータ取得　cab
					case (int)Compress_Data.Dll_Kind.cab:
						ret = filedata_get_for_cab(dll_data,arc_path,file_data);
							break;
						//ファイルデータ取得　rar
					case (int)Compress_Data.Dll_Kind.rar:
						ret = filedata_get_for_rar(dll_data,arc_path,file_data);
						break;
				}
			}
			return ret;
		}


		/// <summary>
		/// Retries the listing with each DLL entry that retry_check_for_dll accepts for this path,
		/// retry_level and the kind already tried. It walks dll_items from last to first and stops
		/// at the first success.
		/// </summary>
		static bool get_file_data_retry(string path,List<File_Data> file_data,int retry_level,int execed_kind)
		{
			bool ret = false;

			// Entries go into tmpdata first, so a DLL that fails partway leaves nothing behind in
			// file_data.
			List<File_Data> tmpdata = new List<File_Data>();

			bool retried_flg = false;
			// The original err_msg is saved because each attempt starts with an empty one. On
			// overall failure the original comes back, followed by a retry note only if some DLL
			// was actually tried.
			string err_msg_org = err_msg;

			foreach(Compress_Data.Dll_Data dll_data in Enumerable.Reverse(comp_data.dll_items))
			{
				if(retry_check_for_dll(path,dll_data.dll_kind,retry_level,execed_kind))
				{
					info_msg += ("DLL「"+dll_data.dll_file_name+"」でリトライしました。\n");
					retried_flg = true;

					err_msg = string.Empty;

					ret = get_file_data_proc(dll_data,path,tmpdata,retry_level);

					if(ret)
					{
						//拡張子から振り分けたDLLによるファイルデータの列挙成功
						break;
					}

					//失敗した場合は経過をクリアし、次のDLLにより再度列挙を行う
					tmpdata.Clear();
				}
			}

			if(ret)
			{
				// Successful entries are appended rather than swapped in, so file_data keeps
				// whatever it held before the call.
				file_data.AddRange(tmpdata);
			}
			else
			{
				err_msg = err_msg_org;

				if(retried_flg)
				{
					err_msg += ("リトライ（"+retry_level_str_list[retry_level]+"）を行いましたが失敗しました。");
				}
			}
			tmpdata.Clear();
			tmpdata=null;

			return ret;
		}


		/// <summary>
		/// 展開処理を実行する
		/// </summary>
		/// <param name="ext_data">圧縮ファイルの拡張子及び対応するDLLのデータ</param>
		/// <param name="arc_path">圧縮ファイルのパス</param>
		/// <param name="target_name_list">対象フォルダもしくはファイルのフルパス</param>
		/// <param name="arc_base">圧縮ファイル内の対象解凍ルート</param>
		/// <param name="dest_dir">展開先フォルダ</param>
		/// <param name="retry_level">リトライする内容</param>
		/// <param name="s_data">adごとの成功数</param>
		/// <param name="disp_flg">進捗状況の表示を行うかどうか</param>
		/// <returns>展開の成否</returns>
		static bool un_compress_proc(Compress_Data.Ext_Data ext_data,string arc_path,
			List<string> target_name_list,string arc_base,string dest_dir,int retry_level,
			common_file.Success_Data s_data = null,bool disp_flg = true)
		{
			// Unlike the other dispatchers, this one catches exceptions from the handlers, adds
			// only their message to err_msg and returns false.
			bool ret = false;

			try
			{
				// The DLL entry comes from the extension's dll_kind, so a retry with a different
				// extension entry may select a different DLL.
				Compress_Data.Dll_Data dll_data = comp_data.get_dll_item(ext_data.dll_kind);

				//DLLが対応しているかどうか
				if(dll_data.multi_exec)
				{
					ret = un_compress_for_multi(dll_data,ext_data,arc_path,target_name_list,arc_base,dest_dir,s_data);
				}
				else
				{
					//対象拡張子に対応するDLLの種別ごとの処理
					switch(dll_data.dll_kind)
					{
						case (int)Compress_Data.Dll_Kind.zip:
							ret = un_compress_for_zip(dll_data,ext_data,arc_path,target_name_list,arc_base,dest_dir,s_data);
							break;
						case (int)Compress_Data.Dll_Kind.cab:
							ret = un_compress_for_cab(dll_data,ext_data,arc_path,target_name_list,arc_base,dest_dir,s_data);
							break;
						case (int)Compress_Data.Dll_Kind.rar:
							ret = un_compress_for_rar(dll_data,ext_data,arc_path,target_name_list,arc_base,dest_dir,s_data);
							break;
						default:
							//４・未実装のDLL
							ret = false;	//DLLが存在しない場合
							break;
						}
				}
			}
			catch(Exception e)
			{
				err_msg += (e.Message+"）\n");
			}
			return ret;
		}

		/// <summary>
		/// Tries each extension entry, last to first, that retry_check_for_ext accepts. The final
		/// argument is false here, while the compress, delete, add and rename retries pass true.
		/// </summary>
		static bool un_compress_retry(string arc_path,List<string> target_name_list,string arc_base,string dest_path,
			int retry_level,Compress_Data.Ext_Data execed_item,
			common_file.Success_Data s_data = null,bool disp_flg = true)
		{
			bool ret = false;

			bool retried_flg = false;
			string err_msg_org = err_msg;

			foreach(Compress_Data.Ext_Data ext_data in Enumerable.Reverse(comp_data.ext_items))
			{
				if(retry_check_for_ext(arc_path,ext_data,retry_level,execed_item,false))
				{
					info_msg += ("DLL「"+comp_data.get_dll_item(ext_data.dll_kind).dll_file_name+"」の拡張子「"+ext_data.extension+"」でリトライしました。\n");
					retried_flg = true;

					err_msg = string.Empty;

					ret = un_compress_proc(ext_data,arc_path,target_name_list,arc_base,dest_path,retry_level,s_data,disp_flg);

					if(ret)
					{
						//振り分けたDLLによる解凍成功
						break;
					}
				}
			}

			if(!ret)
			{
				err_msg = err_msg_org;

				if(retried_flg)
				{
					err_msg += ("リトライ（"+retry_level_str_list[retry_level]+"）を行いましたが失敗しました。");
				}
			}
			return ret;
		}

		/// <summary>
		/// ファイルの圧縮を行う
		/// </summary>
		/// <param name="ext_data">圧縮ファイルの拡張子及び対応するDLLのデータ</param>
		/// <param name="path_list">圧縮するファイル及びフォルダのリスト</param>
		/// <param name="arc_path">生成する圧縮ファイルのフルパス</param>
		/// <param name="state_disp_flg">圧縮状態の表示を行うかどうか</param>
		/// <returns>圧縮成功の真偽</returns>
		static bool compress_proc(Compress_Data.Ext_Data ext_data,List<string> path_list,string path_base,string arc_path,
			int retry_level,bool detail_flg,common_file.Success_Data s_data = null,bool state_disp_flg = true)
		{
			// Exceptions are not caught here and reach the caller. The multi-process handler
			// receives Individ_Level.ERR.
			bool ret = false;

			Compress_Data.Dll_Data dll_data = comp_data.get_dll_item(ext_data.dll_kind);

			//DLLが対応しているかどうか
			if(dll_data.multi_exec)
			{
				ret = compress_for_multi(dll_data,ext_data,path_list,path_base,arc_path,s_data,Individ_Level.ERR);
			}
			else
			{
				//対象拡張子に対応するDLLの種別ごとの処理
				switch(dll_data.dll_kind)
				{
					case (int)Compress_Data.Dll_Kind.zip:
						ret = compress_for_zip(dll_data,ext_data,path_list,path_base,arc_path,s_data);
						break;
					case (int)Compress_Data.Dll_Kind.cab:
						ret = compress_for_cab(dll_data,ext_data,path_list,path_base,arc_path,s_data);
						break;
					case (int)Compress_Data.Dll_Kind.rar:
						ret = compress_for_rar(dll_data,ext_data,path_list,path_base,arc_path,s_data);
						break;
				}

				//非対応DLL

			}

			return ret;
		}
		/// <summary>
		/// Before every accepted attempt, the archive left by the previous failed attempt is
		/// deleted, so each DLL starts with no file at arc_path.
		/// </summary>
		static bool compress_retry(List<string> path_list,string path_base,string arc_path,int retry_level,bool detail_flg,
			Compress_Data.Ext_Data execed_item,
			common_file.Success_Data s_data = null,bool state_disp_flg = true)
		{
			bool ret = false;

			bool retried_flg = false;
			string err_msg_org = err_msg;

			foreach(Compress_Data.Ext_Data ext_data in Enumerable.Reverse(comp_data.ext_items))
			{
				//指定拡張子と指定リトライレベルの組み合わせであるかどうか
				if(retry_check_for_ext(arc_path,ext_data,retry_level,execed_item,true))
				{
					//圧縮ファイルの削除
					if(File.Exists(arc_path))
					{
						try
						{
							//前回失敗した圧縮ファイルを削除する
							File.Delete(arc_path);
						}
						catch(Exception e)
						{
							// The delete failure is written into err_msg_org. That value is
							// restored below because ret is still false, so the message survives,
							// and the loop ends without trying further entries.
							err_msg_org += ("リトライ時に失敗した圧縮ファイル「"+arc_path+"」の削除に失敗しました。\n"+e.Message+"\n");
							break;
						}
					}

					info_msg += ("DLL「"+comp_data.get_dll_item(ext_data.dll_kind).dll_file_name+"」の拡張子「"+ext_data.extension+"」でリトライしました。\n");
					retried_flg = true;

					err_msg = string.Empty;

					ret = compress_proc(ext_data,path_list,path_base,arc_path,retry_level,detail_flg,s_data,state_disp_flg);

					if(ret)
					{
						//拡張子から振り分けたDLLによる列挙成功
						break;
					}
				}
			}

			if(!ret)
			{
				err_msg = err_msg_org;

				if(retried_flg)
				{
					err_msg += ("リトライ（"+retry_level_str_list[retry_level]+"）を行いましたが失敗しました。");
				}
			}

			return ret;
		}

		/// <summary>
		/// 削除処理を実行する
		/// </summary>
		/// <param name="ext_data">削除対象の拡張データ</param>
		/// <param name="arc_path">削除対象の圧縮ファイルのパス</param>
		/// <param name="arc_base">削除対象のルートフォルダ</param>
		/// <param name="del_list">削除対象アイテムのリスト</param>
		/// <param name="retry_level">リトライレベル</param>
		/// <param name="s_data">成功数データ</param>
		/// <returns>処理成否</returns>
		static bool delete_proc(Compress_Data.Ext_Data ext_data,string arc_path,string arc_base,List<string> del_list,int retry_level,common_file.Success_Data s_data)
		{
			//対象拡張子1個を受け取る

			bool ret = false;

			// change_file_info is called for arc_path after the handler, whether the handler
			// succeeded or not.
			Compress_Data.Dll_Data dll_data = comp_data.get_dll_item(ext_data.dll_kind);

			//DLLが対応しているかどうか
			if(dll_data.multi_exec)
			{
				ret = delete_for_multi(dll_data,ext_data,arc_path,arc_base,del_list,s_data);
			}
			else
			{
				//対象拡張子に対応するDLLの種別ごとの処理
				switch(dll_data.dll_kind)
				{
					case (int)Compress_Data.Dll_Kind.zip:
						ret = delete_for_zip(dll_data,ext_data,arc_path,arc_base,del_list,s_data);
						break;

					case (int)Compress_Data.Dll_Kind.cab:
						ret = delete_for_cab(dll_data,ext_data,arc_path,arc_base,del_list,s_data);
						break;

					case (int)Compress_Data.Dll_Kind.rar:
						ret = delete_for_rar(dll_data,ext_data,arc_path,arc_base,del_list,s_data);
						break;
				}

				//その他（未実装のDLLなど）
			}

			change_file_info(arc_path);
			return ret;
		}
		/// <summary>
		/// Uses the same retry loop as add_retry and rename_retry. Every attempt goes through
		/// delete_proc, so change_file_info also runs after each failed retry.
		/// </summary>
		static bool delete_retry(string arc_path,string arc_base,List<string> delete_list,Compress_Data.Ext_Data execed_item,
			int retry_level,common_file.Success_Data s_data)
		{
			bool ret = false;

			bool retried_flg = false;
			string err_msg_org = err_msg;

			foreach(Compress_Data.Ext_Data ext_data in Enumerable.Reverse(comp_data.ext_items))
			{
				if(retry_check_for_ext(arc_path,ext_data,retry_level,execed_item,true))
				{
					info_msg += ("DLL「"+comp_data.get_dll_item(ext_data.dll_kind).dll_file_name+"」の拡張子「"+ext_data.extension+"」でリトライしました。\n");
					retried_flg = true;

					err_msg = string.Empty;

					ret = delete_proc(ext_data,arc_path,arc_base,delete_list,retry_level,s_data);

					if(ret)
					{
						//拡張子から振り分けたDLLによる列挙成功
						break;
					}
				}
			}

			if(!ret)
			{
				err_msg = err_msg_org;

				if(retried_flg)
				{
					err_msg +="リトライ（"+retry_level_str_list[retry_level]+"）を行いましたが失敗しました。";
				}
			}

			return ret;
		}

		/// <summary>
		/// 追加処理を実行する
		/// </summary>
		/// <param name="ext_data">追加対象の拡張子</param>
		/// <param name="arc_path">追加対象の圧縮ファイルのフルパス</param>
		/// <param name="arc_base">追加対象のディレクトリルート</param>
		/// <param name="add_path_list">追加対象フォルダ及びファイルのパス</param>
		/// <param name="path_base">追加時のディレクトリツリールートベースパス</param>
		/// <param name="retry_level">リトライレベル</param>
		/// <param name="s_data">成功数</param>
		/// <returns>処理成否</returns>
		static bool add_proc(Compress_Data.Ext_Data ext_data,string arc_path,string arc_base,List<string> add_path_list,string path_base,int retry_level,common_file.Success_Data s_data)
		{
			//対象拡張子1個を受け取る

			bool ret = false;

			// arc_base and path_base are passed through unchanged. add_file has already adjusted
			// arc_base when duplicates were dropped.
			Compress_Data.Dll_Data dll_data = comp_data.get_dll_item(ext_data.dll_kind);

			//DLLが対応しているかどうか
			if(dll_data.multi_exec)
			{
				ret = add_for_multi(dll_data,ext_data,arc_path,arc_base,add_path_list,path_base,s_data);
			}
			else
			{
				//対象拡張子に対応するDLLの種別ごとの処理
				switch(dll_data.dll_kind)
				{
					case (int)Compress_Data.Dll_Kind.zip:
						ret = add_for_zip(dll_data,ext_data,arc_path,arc_base,add_path_list,path_base,s_data);
						break;

					case (int)Compress_Data.Dll_Kind.cab:
						ret = add_for_cab(dll_data,ext_data,arc_path,arc_base,add_path_list,path_base,s_data);
						break;

					case (int)Compress_Data.Dll_Kind.rar:
						ret = add_for_rar(dll_data,ext_data,arc_path,arc_base,add_path_list,path_base,s_data);
						break;
				}

				//その他（未実装のDLLなど）
			}

			change_file_info(arc_path);
			return ret;
		}

		/// <summary>
		/// The list passed in is the one chosen in add_file, so a retry adds the same subset, under
		/// the same arc_base, as the first attempt.
		/// </summary>
		static bool add_retry(string arc_path,string arc_base,List<string> add_list,string path_base,
			Compress_Data.Ext_Data execed_item,int retry_level,common_file.Success_Data s_data)
		{
			bool ret = false;

			bool retried_flg = false;
			string err_msg_org = err_msg;

			foreach(Compress_Data.Ext_Data ext_data in Enumerable.Reverse(comp_data.ext_items))
			{
				if(retry_check_for_ext(arc_path,ext_data,retry_level,execed_item,true))
				{
					info_msg += ("DLL「"+comp_data.get_dll_item(ext_data.dll_kind).dll_file_name+"」の拡張子「"+ext_data.extension+"」でリトライしました。\n");
					retried_flg = true;

					err_msg = string.Empty;

					ret = add_proc(ext_data,arc_path,arc_base,add_list,path_base,retry_level,s_data);

					if(ret)
					{
						//拡張子から振り分けたDLLによる列挙成功
						break;
					}
				}
			}
			if(!ret)
			{
				err_msg = err_msg_org;

				if(retried_flg)
				{
					err_msg += ("リトライ（"+retry_level_str_list[retry_level]+"）を行いましたが失敗しました。");
				}
			}
			return ret;
		}

		/// <summary>
		/// ファイル名変更処理を実行する
		/// </summary>
		/// <param name="ext_data">対象の拡張子</param>
		/// <param name="arc_path">圧縮ファイルのフルパス</param>
		/// <param name="arc_base">ルートディレクトリ</param>
		/// <param name="src_name">現在の名称</param>
		/// <param name="dest_name">変更先名称</param>
		/// <param name="retry_level">リトライレベル</param>
		/// <param name="s_data">成功数</param>
		/// <returns>処理成否</returns>
		static bool rename_proc(Compress_Data.Ext_Data ext_data,string arc_path,string arc_base,string src_name,string dest_name,int retry_level,common_file.Success_Data s_data)
		{
			// Uses the same dispatch as add_proc, handing src_name and dest_name to the handler
			// together with arc_base.
			bool ret = false;

			Compress_Data.Dll_Data dll_data = comp_data.get_dll_item(ext_data.dll_kind);

			//DLLが対応しているかどうか
			if(dll_data.multi_exec)
			{
				ret = rename_for_multi(dll_data,ext_data,arc_path,arc_base,src_name,dest_name,s_data);
			}
			else
			{
				//対象拡張子に対応するDLLの種別ごとの処理
				switch(dll_data.dll_kind)
				{
					case (int)Compress_Data.Dll_Kind.zip:
						ret = rename_for_zip(dll_data,ext_data,arc_path,arc_base,src_name,dest_name,s_data);
						break;

					case (int)Compress_Data.Dll_Kind.cab:
						ret = rename_for_cab(dll_data,ext_data,arc_path,arc_base,src_name,dest_name,s_data);
						break;

					case (int)Compress_Data.Dll_Kind.rar:
						ret = rename_for_rar(dll_data,ext_data,arc_path,arc_base,src_name,dest_name,s_data);
						break;
				}

				//その他（未実装のDLLなど）
			}

			change_file_info(arc_path);
			return ret;
		}

		/// <summary>
		/// A retry note is appended to info_msg for every extension entry tried, including the
		/// attempt that finally succeeds.
		/// </summary>
		static bool rename_retry(string arc_path,string arc_base,string src_name,string dest_name,Compress_Data.Ext_Data execed_item,int retry_level,common_file.Success_Data s_data)
		{
			bool ret = false;

			bool retried_flg = false;
			string err_msg_org = err_msg;

			foreach(Compress_Data.Ext_Data ext_data in Enumerable.Reverse(comp_data.ext_items))
			{
				if(retry_check_for_ext(arc_path,ext_data,retry_level,execed_item,true))
				{
					info_msg += ("DLL「"+comp_data.get_dll_item(ext_data.dll_kind).dll_file_name+"」の拡張子「"+ext_data.extension+"」でリトライしました。\n");
					retried_flg = true;

					err_msg = string.Empty;

					ret = rename_proc(ext_data,arc_path,arc_base,src_name,dest_name,retry_level,s_data);

					if(ret)
					{
						//拡張子から振り分けたDLLによる列挙成功
						break;
					}
				}
			}

			if(!ret)
			{
				err_msg = err_msg_org;

				if(retried_flg)
				{
					err_msg += ("リトライ（"+retry_level_str_list[retry_level]+"）を行いましたが失敗しました。");
				}
			}

			return ret;
		}


		/// <summary>
		/// キャンセル要求があったかどうかを元にキャンセル処理
		/// </summary>
		/// <returns></returns>
		static bool cancel_check()
		{
			// Returns true when a cancel was requested, either through cancel_req_flg or through
			// the background worker. Both routes set canceled_flg, which add_file and rename read
			// to skip retries.
			bool ret = false;

			if(cancel_req_flg)
			{
				//フラグによるキャンセル
				canceled_flg = true;
				ret = true;
			}
			else if(bgWorker != null)
			{
				//バックグラウンドワーカーへのキャンセル要求
				if(bgWorker.CancellationPending)
				{
					// dowork_event.Cancel is set alongside canceled_flg so the worker's own cancel
					// state matches the flag.
					dowork_event.Cancel = true;
					canceled_flg = true;
					ret = true;
				}
			}

			return ret;
		}


		/// <summary>
		/// 上書き確認を行い、必要な場合はバックアップ処理を行う
		/// </summary>
		/// <param name="dest_path">バックアップ対象・出力先パス</param>
		/// <param name="f_data">ファイルデータ</param>
		/// <param name="s_data">成功データ</param>
		/// <returns>実行可能な場合はtrue</returns>
		static OverWriteKind overwrite_check_and_backup(string dest_path,File_Data f_data,common_file.Success_Data s_data)
		{
			// Returns Non when nothing exists at dest_path, so there is no prompt and no deletion.
			OverWriteKind ret = OverWriteKind.Non;
			if(File.Exists(dest_path) || Directory.Exists(dest_path))
			{
				// The apply-to-all answers stay in static flags until the next exec_init, so one
				// OK or Ignore covers the rest of the operation.
				if(all_overwrite_flg)
				{
					ret = OverWriteKind.OverWrite;
				}
				else if(all_skip_flg)
				{
					ret = OverWriteKind.Skip;
				}
				else
				{
					using(Form_OverWriteCheck f = new Form_OverWriteCheck())
					{
						f.disp_file_data(dest_path,f_data);

						DialogResult res = f.ShowDialog();

						// Retry overwrites this item and OK overwrites this item and all later
						// ones. No skips this item and Ignore skips this item and all later ones.
						// Any other result, such as closing the form, returns Cancel at once
						// without deleting anything.
						switch(res)
						{
							case (System.Windows.Forms.DialogResult.Retry):
								ret = OverWriteKind.OverWrite;
								break;

							case (System.Windows.Forms.DialogResult.OK):
								ret = OverWriteKind.OverWrite;
								all_overwrite_flg = true;
								break;

							case (System.Windows.Forms.DialogResult.No):
								ret = OverWriteKind.Skip;
								break;

							case (System.Windows.Forms.DialogResult.Ignore):
								ret = OverWriteKind.Skip;
								all_skip_flg = true;
								break;

							default:
								return OverWriteKind.Cancel;
						}
					}
				}
			}

			// Before overwriting, the existing file or folder is passed to common_file.delete_proc
			// together with detail_flg and s_data.
			if(ret == OverWriteKind.OverWrite)
			{
				//バックアップ
				common_file.delete_proc(dest_path,true,false,false,false,true,detail_flg,s_data);
			}

			return ret;
		}

		/// <summary>
		/// Microsoftの提供するCLRのMSイメージ関連クラス（Microsoft.NET/Framework/v4.0.30319/Microsoft.CSharp.dll）
		/// のソースより
		/// 
		///		get
		///		{
		///			int num = this.date >> 16 & 65535;
		///			int num2 = this.date & 65535;
		///			int num3 = num & 31;
		///			int num4 = num >> 5;
		///			int num5 = num4 & 15;
		///			int year = (num4 >> 4 & 127) + 1980;
		///			int num6 = (num2 & 31) * 2;
		///			num2 >>= 5;
		///			int num7 = num2 & 63;
		///			num2 >>= 6;
		///			int num8 = num2 & 31;
		///			return new DateTime(year, num5, num3, num8, num7, num6);
		///		}
		/// </summary>
		/// <param name="ms_datetime">ms-dos時刻</param>
		/// <returns></returns>
		static DateTime MsDosTimeToDateTime(uint ms_datetime)
		{
			// The high 16 bits hold the date word and the low 16 bits hold the time word, the
			// usual packed MS-DOS layout. A value whose low half is 0x7B2F has the time word
			// 0x7B2F.
			ushort ms_date = (ushort)((ms_datetime >> 16) & 0xffff);
			ushort ms_time = (ushort)(ms_datetime & 0xffff);

			return MsDosTimeToDateTime(ms_date,ms_time);
		}

		/// <summary>
		/// MS-DOSの時刻を.NETの時刻フォーマットに置き換える
		/// </summary>
		/// <param name="ms_date">日付データ</param>
		/// <param name="ms_time">時刻データ</param>
		/// <returns>.net時刻型</returns>
		static DateTime MsDosTimeToDateTime(ushort ms_date,ushort ms_time)
		{
			// Date word: bits 0–4 hold the day, bits 5–8 the month and bits 9–15 the years since
			// 1980. Time word: bits 0–4 hold the seconds divided by two, bits 5–10 the minute and
			// bits 11–15 the hour.
			ushort date_bits = ms_date;
			uint time_bits = ms_time;
			int day = date_bits & 31;
			int month_year_bits = (int)(date_bits >>= 5);
			int month = month_year_bits & 15;
			int year = ((month_year_bits >>= 4) & 127) + 1980;
            
			//この部分の(2を掛け算する箇所の意味がわからない・・・

			int second = ((int)time_bits & 31) * 2;
			// Five bits can only count to 31, so the format stores halved seconds, and the value
			// above is doubled back into even seconds from 0 to 62. Example: for the time word
			// 0x7B2F, 15 & 31 gives 30 seconds; shifting by 5 leaves 985, and 985 & 63 gives 25
			// minutes; shifting by 6 leaves 15 hours.
			time_bits = time_bits >> 5;
			int minute = (int)(time_bits & 63);
			time_bits = time_bits >> 6;
			int hour = (int)(time_bits & 31);
			// DateTime rejects out-of-range fields. A zero date word (day 0, month 0) or a seconds
			// value of 60 or more throws ArgumentOutOfRangeException to the caller. The result is
			// marked Local.
			return new DateTime(year,month,day,hour,minute,second,DateTimeKind.Local);
		}

		//指定された名前が含まれているかどうか
		static bool target_judge(string target,string arc_base,string entry_name)
		{
			// Wraps one target in a list so it goes through the same matching rules as the list
			// overload.
			List<string> t_list = new List<string>();
			t_list.Add(target);

			bool ret = target_judge(t_list,arc_base,entry_name);
			t_list.Clear();

			return ret;
		}

		/// <summary>
		/// 指定された名前が指定リストに含まれているかどうか
		/// （フルパス指定とするが、指定されたファイルのディレクトリツリー上の値も捕捉する）
		/// </summary>
		/// <param name="target_list">指定値リスト</param>
		/// <param name="arc_base">解凍対象パス</param>
		/// <param name="entry_name">エントリ名</param>
		/// <returns></returns>
		static bool target_judge(List<string> target_list,string arc_base,string entry_name)
		{
			// A null or empty target list matches every entry. Otherwise an entry matches when it
			// equals arc_base joined with some target, or when one of its ancestor folders does.
			bool ret = false;
			if(target_list == null || target_list.Count <= 0)
			{
				ret = true;
			}
			else
			{
				foreach(string target in target_list)
				{
					//１個単体での検索
					if(common_path.path_equals(common_path.common_dir_add(arc_base,target),entry_name))
					{
						return true;
					}
				}

				int i = -1;
				// Each separator found marks an ancestor prefix. For the entry x\y\z.txt the loop
				// tests x and then x\y; the full name was already tested above, and a name without
				// separators skips the loop.
				for(int index = 0;-1 != (i = entry_name.IndexOf(Path.DirectorySeparatorChar,index));index = i+1)
				{
					//泥臭い方法だけど、エントリを「\」単位で区切り、途中でフォルダ名が見つかればその後の判定を行う
					string parent_path = entry_name.Substring(0,i);

					foreach(string target in target_list)
					{
						if(common_path.path_equals(common_path.common_dir_add(arc_base,target),parent_path))
						{
							return true;
						}
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// 展開対象とするファイルの名前リストを作成する
		/// </summary>
		/// <param name="file_data">ファイルデータ</param>
		/// <param name="target_name_list">対象パスと思われるファイル名リスト※空もしくはnullは全て解凍</param>
		/// <param name="arc_base">圧縮ファイル内解凍開始ディレクトリ</param>
		/// <param name="dir_unit">ディレクトリ単位で扱うかどうか</param>
		/// <returns></returns>
		static List<string> target_expand(List<File_Data> file_data,List<string> target_name_list,string arc_base,bool dir_unit)
		{
			// Returns the names, with arc_base removed, that an extraction should target. It
			// returns null when that list would be empty or building it threw, so callers never
			// get an empty list.
			List<string> ret = new List<string>();
			try
			{
				//フォルダ単位とそうでない場合で処理を分ける
				if(!dir_unit)
				{
					// File mode with targets: each target is looked up first as an exact entry,
					// then through the entries beneath it.
					if(target_name_list != null && target_name_list.Count > 0)
					{
						//対象のファイル名リストが存在するとき（そのいずれかを含む）
						foreach(string target_name in target_name_list)
						{
							bool target_dir_find = false;
							string target_full_path = common_path.common_dir_add(arc_base,target_name);
							// many_name stays true unless the exact match is a file entry. So a
							// folder entry, or no exact entry at all, leads to collecting every
							// entry beneath target_full_path.
							bool many_name = true;
							foreach(File_Data f_data in file_data)
							{
								//ファイル情報と対象ファイルの完全パスが等しいとき
								if(common_path.path_equals(f_data.file_name,target_full_path))
								{
									if(f_data.kind == File_Data.KIND.FILE)
									{
										many_name = false;

										//リストに存在しないなら追加する
										if(-1 == ret.IndexOf(common_path.common_dir_delete(f_data.file_name,arc_base)))
										{
											ret.Add(common_path.common_dir_delete(f_data.file_name,arc_base));
										}
									}
									else if(f_data.kind == File_Data.KIND.DIR)
									{
										target_dir_find = true;
									}
									// Only the first exact match is considered.
									break;
								}
							}
							if(many_name)
							{
								//見つからないとき
								foreach(File_Data f_data in file_data)
								{
									if(common_path.sub_dir_member_check(target_full_path,f_data.file_name))
									{
										//検索名フォルダを含むフォルダのとき
										if(-1 == ret.IndexOf(common_path.common_dir_delete(f_data.file_name,arc_base)))
										{
											//リストに存在しないなら追加する
											ret.Add(common_path.common_dir_delete(f_data.file_name,arc_base));
										}
									}
								}
							}

							// A target that matched a folder entry is also listed itself, after
							// its contents, so a folder with no entries beneath it still appears.
							if(target_dir_find)
							{
								//対象がフォルダのとき(States.Dirはここにしか存在しない)
								if (-1 == ret.IndexOf(common_path.common_dir_delete(target_full_path, arc_base)))
								{
									//リストに存在しないなら追加する
									ret.Add(common_path.common_dir_delete(target_full_path, arc_base));
								}
							}
						}
					}
					else
					{
						//対象ファイル名指定がないとき
						foreach(File_Data f_data in file_data)
						{
							//ファイルの場合
							if(f_data.kind == File_Data.KIND.FILE)
							{
								if(-1 == ret.IndexOf(f_data.file_name))
								{
									//リストに存在しないなら追加する
									ret.Add(common_path.common_dir_delete(f_data.file_name,arc_base));
								}
							}
							else if(f_data.kind == File_Data.KIND.DIR)
							{
								//含むファイルが存在するかどうか
								bool dir_call = false;
								// A folder entry is listed only when no file entry lies beneath it
								// and no ancestor of it is already in ret. Folders that hold files
								// are reached through those files.
								foreach(File_Data sub_data in file_data)
								{
									if (sub_data.kind == File_Data.KIND.FILE && 
										common_path.sub_dir_member_check(f_data.file_name,sub_data.file_name))
									{
										dir_call = true;
										break;
									}
								}

								if(!dir_call && !common_path.check_parent_item_exists(ret,f_data.file_name))
								{
									//含むファイルが存在しないとき（エントリにファイル自体を持たないフォルダのみ抽出
									//かつ、親が含まれていないとき
									ret.Add(common_path.common_dir_delete(f_data.file_name,arc_base));
								}
							}
						}
					}
				}
				else
				{
					//フォルダ単位の処理
					if(target_name_list != null && target_name_list.Count > 0)
					{
						//検索名を含む場合
						foreach(string target_name in target_name_list)
						{
							// Folder mode with targets: each target is reduced to the highest
							// names needed, and anything under an added folder is later removed
							// from ret.
							string complete_target_name = common_path.common_dir_add(arc_base,target_name);
							// The name as it is added to ret, without the base.
							string rel_target_name = common_path.common_dir_delete(complete_target_name,arc_base);

							//レコードの完全一致、部分一致をここで判定する
							bool match = false;
							bool add = false;
							foreach(File_Data f_data in file_data)
							{
								if(common_path.path_equals(f_data.file_name,complete_target_name))
								{
									// An exact match is not added when an ancestor or the same
									// name is already listed. add is true only for a folder entry,
									// because only a folder can make existing items redundant.
									if(!common_path.check_parent_item_exists(ret,rel_target_name) &&
										-1 == ret.IndexOf(rel_target_name))
									{
										ret.Add(rel_target_name);
										add = (f_data.kind == File_Data.KIND.DIR);
									}
									match = true;
									break;
								}
							}

							// With no exact entry, the target still counts as a folder when any
							// entry lies beneath it.
							if(!match)
							{
								//ファイルとしてのエントリと一致しない場合
								foreach(File_Data f_data in file_data)
								{
									if(common_path.sub_dir_member_check(complete_target_name,f_data.file_name))
									{
										ret.Add(rel_target_name);
										add = true;
										break;
									}
								}
							}

							if(add)
							{
								//フォルダが追加された場合、そのフォルダにすべて含まれるフォルダを削除する
								int i = 0;
								// RemoveAt shifts later items down, so i advances only when
								// nothing was removed. The added folder itself stays.
								while(ret.Count > i)
								{
									// Removes every item that sub_dir_member_check places under
									// rel_target_name. The path_equals test keeps rel_target_name
									// itself.
									if(!common_path.path_equals(rel_target_name,ret[i]) &&
										common_path.sub_dir_member_check(rel_target_name,ret[i]))
									{
										//削除
										ret.RemoveAt(i);
									}
									else
									{
										i++;
									}
								}
							}
						}
					}
					else
					{
						//すべての解凍
						foreach(Level_File_Data lf_data in get_level_files("",file_data))
						{
							//ファイル＋フォルダの検索
							ret.Add(common_path.common_dir_delete(lf_data.level_file_name,arc_base));
						}
					}
				}


				// An empty result becomes null, including in the no-target folder case that lists
				// the top-level names from get_level_files.
				if(ret.Count == 0)
				{
					ret = null;
				}
			}
			catch
			{
				// On any exception the partial list is discarded and null is returned, with a note
				// added to err_msg.
				err_msg += "ターゲットの展開に失敗";
				ret.Clear();
				ret = null;
			}

			return ret;
		}
		/// <summary>
		/// Sums file_size over the file entries that target_judge accepts, so folder entries never
		/// add to the total and a null or empty target list counts every file.
		/// </summary>
		static long uncomp_target_total_size(List<File_Data> file_data, List<string> target_name_list,string arc_base)
		{
			//指定ファイルの合計サイズを得る
			long total_size = 0;
			foreach(File_Data f_data in file_data)
			{
				if(f_data.kind == File_Data.KIND.FILE && target_judge(target_name_list,arc_base,f_data.file_name))
				{
					total_size += f_data.file_size;
				}
			}
			return total_size;
		}

		/// <summary>
		/// Joins arc_base and target_name into a full in-archive name for the single-target sum.
		/// </summary>
		static long uncomp_target_total_size(List<File_Data> file_data,string target_name,string arc_base)
		{
			return uncomp_target_total_size(file_data,common_path.common_dir_add(arc_base,target_name));
		}

		/// <summary>
		/// An exact file entry gives just its own size. An exact folder entry, or a name implied
		/// only because some entry lies beneath it, gives the sum over every entry beneath it,
		/// folder entries included. A name that matches nothing gives 0.
		/// </summary>
		static long uncomp_target_total_size(List<File_Data> file_data, string full_target)
		{
			long total_size = 0;
			bool dir_call = false;
			bool single_call = false;
			foreach(File_Data f_data in file_data)
			{
				if(common_path.path_equals(f_data.file_name,full_target))
				{
					if(f_data.kind == File_Data.KIND.FILE)
					{
						total_size = f_data.file_size;
						single_call = true;
						break;
					}
					else if(f_data.kind == File_Data.KIND.DIR)
					{
						dir_call = true;
						break;
					}
				}
			}

			if(!single_call)
			{
				if(!dir_call)
				{
					foreach(File_Data f_data in file_data)
					{
						if(common_path.sub_dir_member_check(full_target,f_data.file_name))
						{
							dir_call = true;
							break;
						}
					}
				}

				if(dir_call)
				{
					foreach(File_Data f_data in file_data)
					{
						if(common_path.sub_dir_member_check(full_target,f_data.file_name))
						{
							total_size += f_data.file_size;
						}
					}
				}
			}
			return total_size;
		}


		/// <summary>
		/// パスワード入力
		/// </summary>
		/// <param name="pass_flg"></param>
		/// <returns></returns>
		static bool password_get_proc(bool pass_flg)
		{
			// Same as the two-argument form with an empty para, so the placeholder check is
			// skipped.
			return password_get_proc(pass_flg,string.Empty);
		}
		/// <summary>
		/// Prompts for a password at most once per operation: exec_init clears pass_set_flg, and a
		/// dialog that was not cancelled sets it. With pass_flg false, or once a password is set,
		/// the method returns true at once.
		/// </summary>
		static bool password_get_proc(bool pass_flg,string para)
		{
			//パスワード入力フラグ（実行設定項目）かつパスワードの未取得状態であるかどうか
			if(pass_flg && !pass_set_flg)
			{
				// An empty para skips this check. A non-empty para without the password placeholder
				// fails before any dialog is shown.
				if(!string.IsNullOrEmpty(para) && -1 == para.IndexOf(Para_Name_str[(int)Para_Name_Index.password]))
				{
					err_msg += "パラメータに"+Para_Name_str[(int)Para_Name_Index.password]+"が記載されておらず、パスワードを使用することができません。\n";
					return false;
				}

				//・ユーザの暗号状態
				Form_Password form_p = new Form_Password(new Form_Password.Password_Set(common_compress.pass_set),common_compress.passward_str);
				// The form reports the entered value through the pass_set callback and starts from
				// passward_str. Only Cancel counts as a refusal; any other result marks the
				// password as set.
				DialogResult res = form_p.ShowDialog();
				form_p.Dispose();

				if(DialogResult.Cancel == res)
				{
					canceled_flg = true;
					err_msg += "パスワード入力をキャンセルしました。\n";
					return false;
				}
				pass_set_flg = true;
			}
			return true;
		}

		/// <summary>
		/// Resets the progress display to zero out of max. The label shows the operation name from
		/// Comp_Kind_Str, indexed by the enum value, followed by a preparing note and the archive
		/// path; add_file and rename pass 100 as max.
		/// </summary>
		static void state_disp_init(Comp_Kind kind,string arc_path,int max)
		{
			state_disp_progress(max,0,-1,1);
			state_disp_label(Comp_Kind_Str[(int)kind]+"準備中\n圧縮ファイル："+arc_path);
		}

	}
}
