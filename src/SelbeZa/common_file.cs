/*
 * Wraps file-system actions (copy, move, create, delete, recycle, rename, backup, empty-folder
 * removal and restore from the recycle bin) behind methods that mostly report failure as false
 * rather than throwing. When a Success_Data is passed, each successful change is appended to it
 * through record in the order it happened; passing null skips recording. Deletions funnel through
 * delete_one, which adds error text to a shared string that delete_proc and
 * drive_traccking_and_delete show once at the end when disp_flg is set. Further helpers launch
 * items through the shell, measure sizes, build unused names and fetch shell icons.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.VisualBasic.FileIO;

namespace SelbeZa
{
	/// <summary>
	/// ファイル操作の共通処理。成功した操作はSuccess_Dataに記録し、アンドゥで使う。
	/// </summary>
	static class common_file
	{
		//操作の種類（Ctrl_Kind_Strと同じ順番）
		public enum Ctrl_Kind
		{
			/// <summary>
			/// Values run from 0 for non to 15 for drop, matching the 16 display names in
			/// Ctrl_Kind_Str position by position.
			/// </summary>
			non,
			copy,
			move,
			create,
			delete,
			delete_empty_dir,
			recycler,
			name_change,
			backup,
			comp,
			uncomp,
			comp_add,
			comp_del,
			comp_rename,
			paste,
			drop,
		}

		//操作の表示名
		public static string[] Ctrl_Kind_Str = new string[]
		{
			"なし",
			"コピー",
			"移動",
			"作成",
			"削除",
			"空フォルダ削除",
			"ごみ箱へ移動",
			"名前の変更",
			"バックアップ",
			"圧縮",
			"展開",
			"圧縮ファイルへ追加",
			"圧縮ファイル内削除",
			"圧縮ファイル内名前変更",
			"貼り付け",
			"ドロップ",
		};

		//名前の追加位置
		public enum Add_Place_Kind
		{
			/// <summary>
			/// non appends the added text after the whole name; file_name_rear puts it before the
			/// extension, though new_file_path treats folders as non either way.
			/// </summary>
			non,
			file_name_rear,
		}

		//操作1件分の記録
		public class Ctrl_Data
		{
			/// <summary>
			/// Created items store string.Empty as src_path, and deletions store null as dest_path;
			/// record never passes arc_path, so entries made in this class leave it null.
			/// </summary>
			public Ctrl_Kind kind = Ctrl_Kind.non;
			public string src_path = null;
			public string dest_path = null;
			public string arc_path = null;
			public bool dir_flg = false;
		}

		//成功した操作の記録（呼出し順）
		public class Success_Data : IDisposable
		{
			/// <summary>
			/// Entries follow the order in which operations succeeded, so a folder made by
			/// parent_dir_make comes before anything placed inside it.
			/// </summary>
			public List<Ctrl_Data> data = new List<Ctrl_Data>();

			//reserve_flgは予約（呼出し元は常にfalse）
			public void Add(Ctrl_Kind kind, string src_path, string dest_path, bool dir_flg, bool reserve_flg, string arc_path = null)
			{
				data.Add(new Ctrl_Data() { kind = kind, src_path = src_path, dest_path = dest_path, dir_flg = dir_flg, arc_path = arc_path });
			}

			public void Dispose()
			{
				// Dispose only empties the list; no unmanaged resource is held.
				data.Clear();
			}
		}

		//記録する（s_dataがnullなら何もしない）
		static void record(Success_Data s_data, Ctrl_Kind kind, string src_path, string dest_path, bool dir_flg)
		{
			// Passing null turns every recording site in this class into a no-op.
			if (s_data != null)
			{
				s_data.Add(kind, src_path, dest_path, dir_flg, false);
			}
		}

		//エラー表示
		static void err_disp(bool disp_flg, string msg, string caption)
		{
			if (disp_flg)
			{
				MessageBox.Show(msg, caption, MessageBoxButtons.OK);
			}
		}

		//ファイル・フォルダの存在
		static bool exists(string path)
		{
			// True for a file or a folder, so callers use it to test whether a name is taken
			// regardless of its kind.
			return File.Exists(path) || Directory.Exists(path);
		}

		//読み取り専用属性を外す（フォルダは配下も）
		static void read_only_clear(string path)
		{
			if (Directory.Exists(path))
			{
				// Entries below the folder are cleared first (AllDirectories), then the path
				// itself; File.Delete and recursive Directory.Delete refuse read-only items.
				foreach (string sub in Directory.GetFileSystemEntries(path, "*", System.IO.SearchOption.AllDirectories))
				{
					FileAttributes attr = File.GetAttributes(sub);
					if ((attr & FileAttributes.ReadOnly) != 0)
					{
						File.SetAttributes(sub, attr & ~FileAttributes.ReadOnly);
					}
				}
			}
			if (exists(path))
			{
				FileAttributes attr = File.GetAttributes(path);
				if ((attr & FileAttributes.ReadOnly) != 0)
				{
					File.SetAttributes(path, attr & ~FileAttributes.ReadOnly);
				}
			}
		}

		/// <summary>
		/// テキストファイルかどうか（先頭部分にNULが無ければテキスト。UTF-16はBOMで判定）
		/// </summary>
		public static bool IsTextFile(string path)
		{
			try
			{
				// Only the first 8000 bytes are examined. A file starting FF FE or FE FF passes at
				// once even though its ASCII characters contain zero bytes. A file with no zero
				// byte in that range counts as text, and so does an empty file (len 0). Any open
				// or read error returns false.
				byte[] buf = new byte[8000];
				int len;
				// FileShare.ReadWrite lets the check read files that another process holds open
				// for writing.
				using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
				{
					len = fs.Read(buf, 0, buf.Length);
				}
				if (len >= 2 && ((buf[0] == 0xFF && buf[1] == 0xFE) || (buf[0] == 0xFE && buf[1] == 0xFF)))
				{
					return true;
				}
				for (int i = 0; i < len; i++)
				{
					if (buf[i] == 0)
					{
						return false;
					}
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// ファイル・フォルダをdest_dirへコピーまたは移動する
		/// </summary>
		/// <param name="overwrite_flg">既存ファイルを上書きするか</param>
		/// <param name="detail_flg">詳細復元用に、フォルダのコピーは作成したフォルダ・ファイルを1件ずつ記録する</param>
		public static bool all_copy_or_move(string src, string dest_dir, bool move_flg, bool overwrite_flg, bool detail_flg, Success_Data s_data)
		{
			try
			{
				bool dir_flg = Directory.Exists(src);
				if (!dir_flg && !File.Exists(src))
				{
					return false;
				}
				// dest is built by common_dir_add from dest_dir and the source's own name, so the
				// item keeps its name in the new folder.
				string dest = common_path.common_dir_add(dest_dir, common_path.get_file_name(src));
				if (common_path.path_equals(src, dest))
				{
					// A copy onto itself gets " - コピー" added before the extension, and then "
					// (2)", " (3)" and so on if that name is taken; a move onto itself fails.
					if (move_flg)
					{
						return false;
					}
					//同じ場所へのコピーは別名にする
					dest = new_file_path(dest, Add_Place_Kind.file_name_rear, " - コピー");
				}
				if (dir_flg && common_path.sub_dir_member_check(src, dest))
				{
					//自分の配下へはコピー・移動できない
					return false;
				}
				// Runs only when dest_dir is missing; parent_dir_make then creates and records
				// each missing ancestor of dest before the item is copied.
				if (!Directory.Exists(dest_dir) && !parent_dir_make(dest, s_data))
				{
					return false;
				}

				if (move_flg)
				{
					if (!dir_flg)
					{
						// An existing file is replaced only with overwrite_flg, after its
						// read-only bit is cleared, because File.Move does not overwrite.
						if (File.Exists(dest))
						{
							if (!overwrite_flg)
							{
								return false;
							}
							read_only_clear(dest);
							File.Delete(dest);
						}
						File.Move(src, dest);
					}
					else if (!Directory.Exists(dest) && string.Equals(Path.GetPathRoot(Path.GetFullPath(src)), Path.GetPathRoot(Path.GetFullPath(dest)), StringComparison.OrdinalIgnoreCase))
					{
						// Used only when dest is absent and both paths share a root, since
						// Directory.Move cannot merge into an existing folder or cross volumes;
						// otherwise the tree is copied and the source deleted.
						Directory.Move(src, dest);
					}
					else
					{
						// The copy passes record_flg false and null, so the whole move is recorded
						// as one move entry. If dir_copy stops on a conflict, the source is left
						// untouched.
						if (!dir_copy(src, dest, overwrite_flg, false, null))
						{
							return false;
						}
						Directory.Delete(src, true);
					}
					record(s_data, Ctrl_Kind.move, src, dest, dir_flg);
				}
				else
				{
					if (!dir_flg)
					{
						if (File.Exists(dest) && !overwrite_flg)
						{
							return false;
						}
						File.Copy(src, dest, overwrite_flg);
						record(s_data, Ctrl_Kind.copy, src, dest, false);
					}
					else if (detail_flg)
					{
						if (!dir_copy(src, dest, overwrite_flg, true, s_data))
						{
							return false;
						}
					}
					else
					{
						// Checked before copying, because after dir_copy dest always exists.
						bool dest_exists = Directory.Exists(dest);
						if (!dir_copy(src, dest, overwrite_flg, false, null))
						{
							return false;
						}
						//既存のフォルダに合わせた場合は、フォルダごとの削除にならないよう配下を記録する
						if (dest_exists)
						{
							// Only the top-level children of src are recorded. For example,
							// copying folder a that holds f1 and sub into an existing a under the
							// target records two entries, one for f1 and one for sub.
							foreach (string sub in Directory.GetFileSystemEntries(src))
							{
								record(s_data, Ctrl_Kind.copy, sub, common_path.common_dir_add(dest, common_path.get_file_name(sub)), Directory.Exists(sub));
							}
						}
						else
						{
							record(s_data, Ctrl_Kind.copy, src, dest, true);
						}
					}
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		//フォルダを配下ごとコピーする（record_flgなら新しく作ったフォルダとファイルを記録）
		static bool dir_copy(string src, string dest, bool overwrite_flg, bool record_flg, Success_Data s_data)
		{
			// An existing dest is merged into and is not recorded, since this call did not create
			// it.
			if (!Directory.Exists(dest))
			{
				Directory.CreateDirectory(dest);
				if (record_flg)
				{
					record(s_data, Ctrl_Kind.copy, src, dest, true);
				}
			}
			// Files are copied before subfolders. The first file that already exists without
			// overwrite_flg stops the whole copy and leaves what was already copied in place.
			// Exceptions are not caught here and reach the caller.
			foreach (string file in Directory.GetFiles(src))
			{
				string dest_file = common_path.common_dir_add(dest, common_path.get_file_name(file));
				if (File.Exists(dest_file) && !overwrite_flg)
				{
					return false;
				}
				File.Copy(file, dest_file, overwrite_flg);
				if (record_flg)
				{
					record(s_data, Ctrl_Kind.copy, file, dest_file, false);
				}
			}
			foreach (string dir in Directory.GetDirectories(src))
			{
				if (!dir_copy(dir, common_path.common_dir_add(dest, common_path.get_file_name(dir)), overwrite_flg, record_flg, s_data))
				{
					return false;
				}
			}
			return true;
		}

		//プロセスの起動
		static Process process_start(string path, string args, bool shell_flg)
		{
			// A null args becomes an empty argument string.
			ProcessStartInfo psi = new ProcessStartInfo(path, args ?? string.Empty);
			psi.UseShellExecute = shell_flg;
			string parent = common_path.get_parent_path(path);
			// A path that is not an existing folder gets its existing parent as the working
			// directory; folders keep the default.
			if (!string.IsNullOrEmpty(parent) && Directory.Exists(parent) && !Directory.Exists(path))
			{
				psi.WorkingDirectory = parent;
			}
			return Process.Start(psi);
		}

		/// <summary>
		/// ファイル・フォルダ・プログラムを起動する
		/// </summary>
		public static bool command_exec(string path, string args)
		{
			Process proc;
			// Disposing the Process object releases its handle without stopping the started
			// program.
			bool ret = command_exec(path, args, out proc);
			if (proc != null)
			{
				proc.Dispose();
			}
			return ret;
		}

		/// <summary>
		/// ファイル・フォルダ・プログラムを起動し、起動したプロセスを返す
		/// </summary>
		public static bool command_exec(string path, string args, out Process proc)
		{
			proc = null;
			if (string.IsNullOrEmpty(path))
			{
				return false;
			}
			try
			{
				// UseShellExecute true lets path be a document or folder opened through its
				// association. Process.Start may return null when no new process starts, which
				// still counts as success.
				proc = process_start(path, args, true);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// ファイル・フォルダを作成する
		/// </summary>
		/// <param name="parent_make_flg">親フォルダが無い場合は作成するか</param>
		public static bool create(string path, bool dir_flg, bool parent_make_flg, bool disp_flg, Success_Data s_data)
		{
			try
			{
				if (exists(path))
				{
					err_disp(disp_flg, "「" + path + "」は既に存在します。", "作成エラー");
					return false;
				}
				if (parent_make_flg)
				{
					if (!parent_dir_make(path, s_data))
					{
						err_disp(disp_flg, "「" + common_path.get_parent_path(path) + "」の作成に失敗しました。", "作成エラー");
						return false;
					}
				}
				if (dir_flg)
				{
					Directory.CreateDirectory(path);
				}
				else
				{
					// FileMode.CreateNew makes an empty file and throws if one appeared since the
					// check above; the catch reports that as a failure.
					using (FileStream fs = new FileStream(path, FileMode.CreateNew))
					{
					}
				}
				// Parent folders made above were recorded first, so this entry follows them.
				record(s_data, Ctrl_Kind.create, string.Empty, path, dir_flg);
				return true;
			}
			catch (Exception e)
			{
				err_disp(disp_flg, "「" + path + "」の作成に失敗しました。\n" + e.Message, "作成エラー");
				return false;
			}
		}

		/// <summary>
		/// 削除（ごみ箱へ移動または完全削除）
		/// </summary>
		/// <param name="force_flg">読み取り専用でも削除するか</param>
		/// <param name="no_confirm_flg">確認を行わないか</param>
		/// <param name="reserve_flg">予約（呼出し元は常にfalse）</param>
		/// <param name="disp_flg">完全削除の確認とエラーを表示するか</param>
		/// <param name="detail_flg">エラー表示に理由を含めるか</param>
		public static bool delete_proc(string path, bool recycler_flg, bool force_flg, bool no_confirm_flg, bool reserve_flg, bool disp_flg, bool detail_flg, Success_Data s_data = null)
		{
			return delete_proc(new List<string>() { path }, recycler_flg, force_flg, no_confirm_flg, reserve_flg, disp_flg, detail_flg, s_data);
		}

		/// <summary>
		/// 削除（複数パス）。成功したものをパスの順にs_dataへ記録する
		/// </summary>
		public static bool delete_proc(List<string> paths, bool recycler_flg, bool force_flg, bool no_confirm_flg, bool reserve_flg, bool disp_flg, bool detail_flg, Success_Data s_data = null)
		{
			if (paths == null || paths.Count == 0)
			{
				return false;
			}
			//完全削除の場合のみ確認する（ごみ箱への移動は元に戻せるので確認しない）
			if (disp_flg && !no_confirm_flg && !recycler_flg && !delete_confirm(paths))
			{
				return false;
			}
			bool ret = true;
			string err_msg = string.Empty;
			// Every path is tried even after a failure, and err_msg gains text for each failure.
			// For example, with three paths where the second is missing, the first and third are
			// still deleted, ret ends false, and the single message names only the second.
			foreach (string path in paths)
			{
				if (!delete_one(path, recycler_flg, force_flg, s_data, ref err_msg, detail_flg))
				{
					ret = false;
				}
			}
			if (!ret)
			{
				err_disp(disp_flg, err_msg, "削除エラー");
			}
			return ret;
		}

		//完全削除の確認
		static bool delete_confirm(List<string> paths)
		{
			// A single path is named; two or more show a count, for example "3 個の項目".
			string target = paths.Count == 1 ? "「" + paths[0] + "」" : paths.Count.ToString() + " 個の項目";
			string msg = target + "を完全に削除しますか？";
			return DialogResult.OK == MessageBox.Show(msg, "削除の確認", MessageBoxButtons.OKCancel);
		}

		//1件の削除
		static bool delete_one(string path, bool recycler_flg, bool force_flg, Success_Data s_data, ref string err_msg, bool detail_flg)
		{
			try
			{
				// Checked before any change, so the recorded dir_flg describes what was removed.
				bool dir_flg = Directory.Exists(path);
				if (!dir_flg && !File.Exists(path))
				{
					err_msg += "「" + path + "」が見つかりません。\n";
					return false;
				}
				if (force_flg)
				{
					read_only_clear(path);
				}
				if (recycler_flg)
				{
					if (dir_flg)
					{
						// UICancelOption.ThrowException turns a cancel in the shell's dialog into
						// an exception, which the catch counts as a failure.
						FileSystem.DeleteDirectory(path, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin, UICancelOption.ThrowException);
					}
					else
					{
						FileSystem.DeleteFile(path, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin, UICancelOption.ThrowException);
					}
					// Recorded only after the call returns without an exception; dest_path is null
					// for removals.
					record(s_data, Ctrl_Kind.recycler, path, null, dir_flg);
				}
				else
				{
					if (dir_flg)
					{
						Directory.Delete(path, true);
					}
					else
					{
						File.Delete(path);
					}
					record(s_data, Ctrl_Kind.delete, path, null, dir_flg);
				}
				return true;
			}
			catch (Exception e)
			{
				// With detail_flg, the exception message follows on a tab-indented line.
				err_msg += "「" + path + "」の削除に失敗しました。\n" + (detail_flg ? "\t" + e.Message + "\n" : string.Empty);
				return false;
			}
		}

		/// <summary>
		/// フォルダをコピーまたは移動する（属性・日時も引き継ぐ）
		/// </summary>
		public static bool dir_and_info_copy_move(string src, string dest, bool move_flg, bool overwrite_flg, bool info_flg)
		{
			try
			{
				if (!Directory.Exists(src))
				{
					return false;
				}
				DirectoryInfo src_info = new DirectoryInfo(src);
				FileAttributes attr = src_info.Attributes;
				// Attributes and times are read before anything moves, because adding or removing
				// children changes folder times, and the copy onto dest happens only at the end.
				DateTime mtime = src_info.LastWriteTime, ctime = src_info.CreationTime, atime = src_info.LastAccessTime;
				// A same-volume move into a free name is a single Directory.Move and returns
				// before the info step.
				if (move_flg && !exists(dest) && string.Equals(Path.GetPathRoot(src_info.FullName), Path.GetPathRoot(Path.GetFullPath(dest)), StringComparison.OrdinalIgnoreCase))
				{
					Directory.Move(src, dest);
					return true;
				}
				// A file at dest blocks the folder; an existing folder at dest is merged into.
				if (File.Exists(dest))
				{
					return false;
				}
				Directory.CreateDirectory(dest);
				foreach (string file in Directory.GetFiles(src))
				{
					if (!file_and_info_copy_or_move(file, common_path.common_dir_add(dest, common_path.get_file_name(file)), move_flg, overwrite_flg, info_flg))
					{
						return false;
					}
				}
				foreach (string dir in Directory.GetDirectories(src))
				{
					if (!dir_and_info_copy_move(dir, common_path.common_dir_add(dest, common_path.get_file_name(dir)), move_flg, overwrite_flg, info_flg))
					{
						return false;
					}
				}
				if (move_flg)
				{
					// Reached only after every child succeeded. An earlier failure returns false
					// and, when moving, leaves src partly emptied.
					Directory.Delete(src, true);
				}
				if (info_flg)
				{
					// Applied last, because writing the children would otherwise update dest's
					// times again.
					file_info_copy(dest, attr, mtime, ctime, atime, null);
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// ファイルをコピーまたは移動する（属性・日時も引き継ぐ）
		/// </summary>
		public static bool file_and_info_copy_or_move(string src, string dest, bool move_flg, bool overwrite_flg, bool info_flg)
		{
			try
			{
				if (!File.Exists(src))
				{
					return false;
				}
				FileInfo src_info = new FileInfo(src);
				FileAttributes attr = src_info.Attributes;
				DateTime mtime = src_info.LastWriteTime, ctime = src_info.CreationTime, atime = src_info.LastAccessTime;
				// A folder at dest always fails. A file at dest is deleted first only with
				// overwrite_flg, after its read-only bit is cleared.
				if (exists(dest))
				{
					if (!overwrite_flg || Directory.Exists(dest))
					{
						return false;
					}
					read_only_clear(dest);
					File.Delete(dest);
				}
				if (move_flg)
				{
					File.Move(src, dest);
				}
				else
				{
					// Copying without overwrite works because any old dest was removed above.
					File.Copy(src, dest);
				}
				if (info_flg)
				{
					file_info_copy(dest, attr, mtime, ctime, atime, null);
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// 空ディレクトリ削除（削除したものはs_dataに記録）
		/// </summary>
		/// <param name="sub_flg">配下の空フォルダも削除するか</param>
		/// <param name="self_flg">dir自体も空なら削除するか</param>
		public static bool dir_delete_empty(string dir, bool sub_flg = true, bool self_flg = true, Success_Data s_data = null)
		{
			try
			{
				if (!Directory.Exists(dir))
				{
					return false;
				}
				bool ret = true;
				if (sub_flg)
				{
					// Subfolders go first, so a folder holding only empty folders becomes empty
					// and is removed too. For example, with a\b\c all empty, c, b and a are
					// deleted and recorded in that order. A failing subfolder sets ret to false,
					// but the rest are still tried.
					foreach (string sub in Directory.GetDirectories(dir))
					{
						if (!dir_delete_empty(sub, true, true, s_data))
						{
							ret = false;
						}
					}
				}
				if (self_flg && Directory.GetFileSystemEntries(dir).Length == 0)
				{
					// Not recursive, so it throws if an entry appeared in between, and the catch
					// returns false.
					Directory.Delete(dir);
					record(s_data, Ctrl_Kind.delete_empty_dir, dir, null, true);
				}
				return ret;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// トラッキングして削除（見つからない場合は他のドライブの同じパスを探す）
		/// </summary>
		/// <param name="kinds">3：指定ファイル検索の結果、2：ディレクトリ検索の結果（フォルダは追跡しない）</param>
		public static bool drive_traccking_and_delete(List<string> paths, List<int> kinds, bool recycler_flg, bool disp_flg, Success_Data s_data)
		{
			if (paths == null || paths.Count == 0)
			{
				return false;
			}
			if (disp_flg && !recycler_flg && !delete_confirm(paths))
			{
				return false;
			}
			bool ret = true;
			string err_msg = string.Empty;
			for (int i = 0; i < paths.Count; i++)
			{
				string path = paths[i];
				if (!exists(path))
				{
					// kinds is matched to paths by index. kinds[i] == 2 limits tracking to files;
					// any other value, a null list or a short list also accepts a folder.
					bool dir_track_flg = kinds == null || i >= kinds.Count || kinds[i] != 2;
					string track_path = drive_tracking(path, dir_track_flg);
					if (track_path != null)
					{
						path = track_path;
					}
				}
				// If tracking found nothing, the original path goes on and delete_one reports it
				// as not found. Read-only items are not forced, and error details are always
				// included.
				if (!delete_one(path, recycler_flg, false, s_data, ref err_msg, true))
				{
					ret = false;
				}
			}
			if (!ret)
			{
				err_disp(disp_flg, err_msg, "削除エラー");
			}
			return ret;
		}

		//他のドライブで同じパスを探す
		static string drive_tracking(string path, bool dir_track_flg)
		{
			try
			{
				string root = Path.GetPathRoot(path);
				if (string.IsNullOrEmpty(root))
				{
					return null;
				}
				string partial = path.Substring(root.Length);
				foreach (DriveInfo drive in DriveInfo.GetDrives())
				{
					if (!drive.IsReady || common_path.path_equals(drive.RootDirectory.FullName, root))
					{
						continue;
					}
					string check_path = common_path.common_dir_add(drive.RootDirectory.FullName, partial);
					if (File.Exists(check_path) || (dir_track_flg && Directory.Exists(check_path)))
					{
						return check_path;
					}
				}
			}
			catch (Exception)
			{
			}
			return null;
		}

		/// <summary>
		/// 関連付けで開く（フォルダはエクスプローラで開く）
		/// </summary>
		public static bool execute_proc(string path)
		{
			return execute_proc(new List<string>() { path });
		}

		/// <summary>
		/// 複数のパスを関連付けで開く
		/// </summary>
		public static bool execute_proc(List<string> paths)
		{
			return execute_proc(paths, null, true);
		}

		/// <summary>
		/// 複数のパスを実行方法（0：関連付けで開く、1：エクスプローラで開く）を指定して開く
		/// </summary>
		public static bool execute_proc(List<string> paths, List<int> technique_list, bool disp_flg)
		{
			if (paths == null)
			{
				return false;
			}
			bool ret = true;
			string err_msg = string.Empty;
			for (int i = 0; i < paths.Count; i++)
			{
				string path = paths[i];
				// technique_list is matched by index; a null list, a missing entry or any value
				// other than 1 opens the path by association.
				bool explorer_flg = technique_list != null && i < technique_list.Count && technique_list[i] == 1;
				try
				{
					Process proc;
					// The backslash separator serves as the Windows test. explorer.exe with
					// /select, opens the parent folder with the file selected, while a folder is
					// opened directly.
					if (explorer_flg && Path.DirectorySeparatorChar == '\\')
					{
						//エクスプローラで開く（ファイルは選択状態にする）
						proc = Process.Start("explorer.exe", (File.Exists(path) ? "/select," : string.Empty) + common_path.add_double_quot(path));
					}
					else if (explorer_flg && File.Exists(path))
					{
						// On other systems, showing a file means opening its parent folder through
						// the shell.
						proc = process_start(common_path.get_parent_path(path), string.Empty, true);
					}
					else
					{
						proc = process_start(path, string.Empty, true);
					}
					if (proc != null)
					{
						proc.Dispose();
					}
				}
				catch (Exception e)
				{
					// Each failure adds the path and a tab-indented reason, and the loop goes on
					// to the next path.
					err_msg += "「" + path + "」\n\t" + e.Message + "\n";
					ret = false;
				}
			}
			if (!ret)
			{
				err_disp(disp_flg, "以下の実行・表示に失敗しました。\n" + err_msg, "実行・表示エラー");
			}
			return ret;
		}

		/// <summary>
		/// ファイルを削除する
		/// </summary>
		/// <param name="force_flg">読み取り専用でも削除するか</param>
		public static bool file_delete(string path, bool force_flg)
		{
			try
			{
				if (!File.Exists(path))
				{
					return false;
				}
				if (force_flg)
				{
					read_only_clear(path);
				}
				File.Delete(path);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// 変更前のファイルをバックアップする（バックアップ先の既存ファイルは削除）
		/// </summary>
		/// <param name="backup_ext">バックアップファイルに付ける拡張子</param>
		/// <param name="recycler_flg">既存のバックアップをごみ箱に移動するか</param>
		/// <param name="move_flg">コピーではなく移動するか</param>
		/// <param name="backup_dir">バックアップ先（空ならファイルと同じ場所）</param>
		public static bool file_easy_backup(string path, string backup_ext, bool recycler_flg, Success_Data s_data, bool move_flg, string backup_dir)
		{
			if (!File.Exists(path))
			{
				return false;
			}
			string dir = string.IsNullOrEmpty(backup_dir) ? common_path.get_parent_path(path) : backup_dir;
			// The backup name is the file name with backup_ext appended, for example a.txt with
			// ".bak" gives a.txt.bak, placed beside the file or in backup_dir.
			string backup_path = common_path.common_dir_add(dir, common_path.get_file_name(path) + backup_ext);
			if (exists(backup_path))
			{
				string err_msg = string.Empty;
				// The old backup is removed with read-only forced and no s_data, so that deletion
				// is never recorded; a failure stops before the new backup is written.
				if (!delete_one(backup_path, recycler_flg, true, null, ref err_msg, false))
				{
					return false;
				}
			}
			if (!Directory.Exists(dir) && !parent_dir_make(backup_path, s_data))
			{
				return false;
			}
			// Overwrite is off because the old backup is gone, and info_flg true carries the
			// original's attributes and times onto the backup.
			if (!file_and_info_copy_or_move(path, backup_path, move_flg, false, true))
			{
				return false;
			}
			// Recorded only once the copy or move succeeded, with the original as src_path and the
			// backup as dest_path.
			record(s_data, Ctrl_Kind.backup, path, backup_path, false);
			return true;
		}

		/// <summary>
		/// 属性と日時を設定する
		/// </summary>
		public static bool file_info_copy(string path, FileAttributes attr, DateTime mtime, DateTime ctime, DateTime atime, Success_Data s_data)
		{
			try
			{
				if (Directory.Exists(path))
				{
					Directory.SetCreationTime(path, ctime);
					Directory.SetLastWriteTime(path, mtime);
					Directory.SetLastAccessTime(path, atime);
				}
				else
				{
					// Files are set to Normal first so a read-only file accepts the new times;
					// attr is applied last and restores read-only afterwards. Folders skip the
					// clearing step.
					File.SetAttributes(path, FileAttributes.Normal);
					File.SetCreationTime(path, ctime);
					File.SetLastWriteTime(path, mtime);
					File.SetLastAccessTime(path, atime);
				}
				File.SetAttributes(path, attr);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// ごみ箱に移動する
		/// </summary>
		public static bool file_recycler(string path, bool disp_flg, bool detail_flg, Success_Data s_data)
		{
			// The call sends the item to the recycle bin without forcing and skips confirmation,
			// so disp_flg only controls the error message.
			return delete_proc(path, true, false, true, false, disp_flg, detail_flg, s_data);
		}

		/// <summary>
		/// 使用中でなくなるのを待って、既存ファイルを削除しリネームする
		/// </summary>
		/// <param name="busy_flg">使用中フラグ（リネーム中は立てておく）</param>
		public static bool file_rename(string src, string dest, bool overwrite_flg, ref bool busy_flg)
		{
			// Polls busy_flg, calling common.Delay(100) between checks, then holds the flag for
			// the rename; the finally block clears it on every exit.
			while (busy_flg)
			{
				common.Delay(100);
			}
			busy_flg = true;
			try
			{
				// File.Move does not replace an existing file, so dest is removed first when
				// overwrite_flg allows it.
				if (File.Exists(dest))
				{
					if (!overwrite_flg)
					{
						return false;
					}
					read_only_clear(dest);
					File.Delete(dest);
				}
				File.Move(src, dest);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
			finally
			{
				busy_flg = false;
			}
		}

		/// <summary>
		/// サイズを単位付きの文字列にする
		/// </summary>
		public static string filesize_unit_str(long size)
		{
			string[] units = new string[] { "KB", "MB", "GB", "TB", "PB" };
			if (size < 1024)
			{
				// Below 1024 the exact byte count is shown, for example 1000 gives "1,000 B".
				return size.ToString("#,0") + " B";
			}
			double value = size;
			int i = -1;
			// Each pass divides by 1024 and steps to the next unit, stopping at PB. For example,
			// 1536 gives 1.5 with i 0, shown as "1.5 KB". 1048576 gives 1024 and then 1 with i 1,
			// shown as "1 MB". Sizes beyond the PB range stay as a large PB number.
			while (value >= 1024 && i < units.Length - 1)
			{
				value /= 1024;
				i++;
			}
			return value.ToString("#,0.##") + " " + units[i];
		}

		/// <summary>
		/// The sequential Unicode layout with fixed 260- and 80-character buffers lets
		/// Marshal.SizeOf supply the cbFileInfo size that SHGetFileInfo is given.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		struct SHFILEINFO
		{
			public IntPtr hIcon;
			public int iIcon;
			public uint dwAttributes;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string szDisplayName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
			public string szTypeName;
		}

		[DllImport("shell32.dll", CharSet = CharSet.Unicode)]
		static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

		[DllImport("user32.dll")]
		static extern bool DestroyIcon(IntPtr hIcon);

		/// <summary>
		/// シェルのアイコンを取得する（パスは存在しなくてもよい。取得できない場合はnull）
		/// </summary>
		public static Bitmap get_file_icon(string path, bool dir_flg, bool large_flg = true)
		{
			try
			{
				const uint SHGFI_ICON = 0x100, SHGFI_LARGEICON = 0x0, SHGFI_SMALLICON = 0x1, SHGFI_USEFILEATTRIBUTES = 0x10;
				const uint FILE_ATTRIBUTE_DIRECTORY = 0x10, FILE_ATTRIBUTE_NORMAL = 0x80;
				SHFILEINFO info = new SHFILEINFO();
				// SHGFI_USEFILEATTRIBUTES makes the shell choose the icon from the name and the
				// given attribute instead of reading the item, which is why the path need not
				// exist. dir_flg picks the folder or the normal-file attribute.
				IntPtr res = SHGetFileInfo(path, dir_flg ? FILE_ATTRIBUTE_DIRECTORY : FILE_ATTRIBUTE_NORMAL, ref info, (uint)Marshal.SizeOf(info),
					SHGFI_ICON | SHGFI_USEFILEATTRIBUTES | (large_flg ? SHGFI_LARGEICON : SHGFI_SMALLICON));
				if (res != IntPtr.Zero && info.hIcon != IntPtr.Zero)
				{
					try
					{
						// Icon.FromHandle does not take ownership, so DestroyIcon in finally frees
						// the shell's handle after ToBitmap has drawn a separate bitmap.
						using (Icon icon = Icon.FromHandle(info.hIcon))
						{
							return icon.ToBitmap();
						}
					}
					finally
					{
						DestroyIcon(info.hIcon);
					}
				}
			}
			catch (Exception)
			{
			}
			try
			{
				// Fallback for existing files only, using the icon associated with the file;
				// folders and missing paths end with null.
				if (!dir_flg && File.Exists(path))
				{
					using (Icon icon = Icon.ExtractAssociatedIcon(path))
					{
						return icon == null ? null : icon.ToBitmap();
					}
				}
			}
			catch (Exception)
			{
			}
			return null;
		}

		/// <summary>
		/// 基準ディレクトリからの相対パスのリストの合計サイズ（フォルダは配下も含む）
		/// </summary>
		public static long get_list_file_size(List<string> list, string path_base)
		{
			long total = 0;
			if (list != null)
			{
				foreach (string item in list)
				{
					// Each item is joined to path_base and measured by get_size, so missing items
					// add 0.
					total += get_size(common_path.common_dir_add(path_base, item));
				}
			}
			return total;
		}

		/// <summary>
		/// ファイルのサイズ（フォルダは配下の合計。無い場合は0）
		/// </summary>
		public static long get_size(string path)
		{
			try
			{
				if (File.Exists(path))
				{
					return new FileInfo(path).Length;
				}
				long total = 0;
				if (Directory.Exists(path))
				{
					// Any exception, such as an unreadable subfolder, makes the whole result 0
					// rather than a partial sum.
					foreach (string file in Directory.GetFiles(path, "*", System.IO.SearchOption.AllDirectories))
					{
						total += new FileInfo(file).Length;
					}
				}
				return total;
			}
			catch (Exception)
			{
				return 0;
			}
		}

		/// <summary>
		/// 存在しないパスを返す（例：「新しいフォルダー (2)」）
		/// </summary>
		/// <param name="place">file_name_rear：拡張子の前に付加、non：名前の最後に付加</param>
		/// <param name="add_str">番号の前に付加する文字列</param>
		public static string new_file_path(string path, Add_Place_Kind place, string add_str)
		{
			if (string.IsNullOrEmpty(path) || !exists(path))
			{
				return path;
			}
			string parent = common_path.get_parent_path(path);
			string name = common_path.get_file_name(path);
			string ext = string.Empty;
			// Folders never split off an extension, so a folder named new.folder becomes
			// "new.folder (2)".
			if (place == Add_Place_Kind.file_name_rear && !Directory.Exists(path))
			{
				string name_out_ext = common_path.get_file_name_out_ext(path);
				// ext is whatever follows the name returned by get_file_name_out_ext, so the
				// number lands in front of it.
				ext = name.Substring(name_out_ext.Length);
				name = name_out_ext;
			}
			add_str = add_str ?? string.Empty;
			string new_path;
			// With a non-empty add_str, the unnumbered form is tried first, such as "a - コピー.txt",
			// then "a - コピー (2).txt", "(3)" and so on. With an empty add_str, numbering starts at
			// "a (2).txt". The loop ends at the first free name.
			if (add_str != string.Empty)
			{
				new_path = common_path.common_dir_add(parent, name + add_str + ext);
				if (!exists(new_path))
				{
					return new_path;
				}
			}
			for (int i = 2; ; i++)
			{
				new_path = common_path.common_dir_add(parent, name + add_str + " (" + i.ToString() + ")" + ext);
				if (!exists(new_path))
				{
					return new_path;
				}
			}
		}

		/// <summary>
		/// pathの親フォルダが無ければ作成する（作成したフォルダは上位から順にs_dataへ記録）
		/// </summary>
		public static bool parent_dir_make(string path, Success_Data s_data = null)
		{
			try
			{
				string parent = common_path.get_parent_path(path);
				if (string.IsNullOrEmpty(parent) || Directory.Exists(parent))
				{
					return true;
				}
				List<string> make_list = new List<string>();
				// Walks upward until it reaches an existing folder or an empty parent, inserting
				// each missing folder at the front so the list runs top-down. For example, with
				// only C:\a present, C:\a\b\c\f.txt gives C:\a\b then C:\a\b\c, created and
				// recorded in that order.
				for (string dir = parent; !string.IsNullOrEmpty(dir) && !Directory.Exists(dir); dir = common_path.get_parent_path(dir))
				{
					make_list.Insert(0, dir);
				}
				foreach (string dir in make_list)
				{
					Directory.CreateDirectory(dir);
					record(s_data, Ctrl_Kind.create, string.Empty, dir, true);
				}
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// ごみ箱から元の場所に戻す（ごみ箱が無い環境ではfalse）
		/// </summary>
		/// <param name="detail_flg">元の場所の親フォルダが無い場合は作成するか</param>
		public static bool recycler_restore(string path, bool detail_flg)
		{
			try
			{
				// An item already at the target path blocks the restore.
				if (exists(path))
				{
					return false;
				}
				// The shell is reached by late binding through its ProgID; if the type is
				// unavailable, the method returns false.
				Type shell_type = Type.GetTypeFromProgID("Shell.Application");
				if (shell_type == null)
				{
					return false;
				}
				object shell = Activator.CreateInstance(shell_type);
				//10：ごみ箱
				object recycler = com_call(shell, "NameSpace", 10);
				if (recycler == null)
				{
					return false;
				}
				object items = com_call(recycler, "Items");
				int count = (int)items.GetType().InvokeMember("Count", System.Reflection.BindingFlags.GetProperty, null, items, null);
				string restore_src = null;
				string restore_info = null;
				long restore_time = long.MinValue;
				for (int i = 0; i < count; i++)
				{
					object item = com_call(items, "Item", i);
					string item_path = (string)item.GetType().InvokeMember("Path", System.Reflection.BindingFlags.GetProperty, null, item, null);
					string name = common_path.get_file_name(item_path);
					if (string.IsNullOrEmpty(name) || !name.StartsWith("$R"))
					{
						continue;
					}
					//同じ場所の「$I」ファイルに元のパスと削除日時がある
					string info_path = common_path.common_dir_add(common_path.get_parent_path(item_path), "$I" + name.Substring(2));
					string org_path;
					long del_time;
					// Among entries whose stored original path equals path, the one with the
					// largest deletion time wins, so the newest deletion is restored.
					if (recycler_info_read(info_path, out org_path, out del_time) && common_path.path_equals(org_path, path) && del_time > restore_time)
					{
						restore_src = item_path;
						restore_info = info_path;
						restore_time = del_time;
					}
				}
				if (restore_src == null)
				{
					return false;
				}
				if (!Directory.Exists(common_path.get_parent_path(path)))
				{
					// A missing parent is created, unrecorded, only with detail_flg; otherwise the
					// restore fails.
					if (!detail_flg || !parent_dir_make(path))
					{
						return false;
					}
				}
				if (Directory.Exists(restore_src))
				{
					Directory.Move(restore_src, path);
				}
				else
				{
					File.Move(restore_src, path);
				}
				File.Delete(restore_info);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		//COMオブジェクトのメソッド呼び出し
		static object com_call(object obj, string name, params object[] args)
		{
			// Invokes name as a method on the COM object with args through reflection and returns
			// the result as object.
			return obj.GetType().InvokeMember(name, System.Reflection.BindingFlags.InvokeMethod, null, obj, args);
		}

		//ごみ箱の「$I」ファイルから元のパスと削除日時を読む
		static bool recycler_info_read(string info_path, out string org_path, out long del_time)
		{
			org_path = null;
			del_time = 0;
			if (!File.Exists(info_path))
			{
				return false;
			}
			byte[] buf = File.ReadAllBytes(info_path);
			// Files under 24 bytes are rejected. Bytes 0–7 are read as the version and bytes 16–23
			// as the deletion time. For version 2, a 32-bit count at byte 24 gives the number of
			// UTF-16 characters read from byte 28, capped at the file length. Other versions read
			// up to 520 bytes, or 260 characters, from byte 24.
			if (buf.Length < 24)
			{
				return false;
			}
			long version = BitConverter.ToInt64(buf, 0);
			del_time = BitConverter.ToInt64(buf, 16);
			if (version == 2 && buf.Length >= 28)
			{
				int len = BitConverter.ToInt32(buf, 24);
				org_path = Encoding.Unicode.GetString(buf, 28, Math.Min(len * 2, buf.Length - 28));
			}
			else
			{
				org_path = Encoding.Unicode.GetString(buf, 24, Math.Min(520, buf.Length - 24));
			}
			// Trailing NULs are trimmed and anything after an embedded NUL is dropped, so padding
			// never reaches the path_equals comparison.
			org_path = org_path.TrimEnd('\0');
			int idx = org_path.IndexOf('\0');
			if (idx != -1)
			{
				org_path = org_path.Substring(0, idx);
			}
			return true;
		}

		/// <summary>
		/// 名前を変更する（大文字小文字だけの変更も可）
		/// </summary>
		public static bool rename_proc(string old_path, string new_path, bool disp_flg, Success_Data s_data = null)
		{
			try
			{
				bool dir_flg = Directory.Exists(old_path);
				if (!dir_flg && !File.Exists(old_path))
				{
					err_disp(disp_flg, "「" + old_path + "」が見つかりません。", "名前の変更エラー");
					return false;
				}
				// When path_equals treats both paths as the same, such as names that differ only
				// in case, the existence check is skipped because new_path would match the item
				// itself.
				bool case_only_flg = common_path.path_equals(old_path, new_path);
				if (!case_only_flg && exists(new_path))
				{
					err_disp(disp_flg, "「" + new_path + "」は既に存在します。", "名前の変更エラー");
					return false;
				}
				string work_path = old_path;
				if (case_only_flg)
				{
					//大文字小文字だけの変更は一時的な名前を経由する
					work_path = new_file_path(old_path + "~", Add_Place_Kind.non, string.Empty);
					if (dir_flg)
					{
						Directory.Move(old_path, work_path);
					}
					else
					{
						File.Move(old_path, work_path);
					}
				}
				if (dir_flg)
				{
					Directory.Move(work_path, new_path);
				}
				else
				{
					File.Move(work_path, new_path);
				}
				// The two moves of a case-only change are recorded as one entry from old_path to
				// new_path.
				record(s_data, Ctrl_Kind.name_change, old_path, new_path, dir_flg);
				return true;
			}
			catch (Exception e)
			{
				err_disp(disp_flg, "「" + old_path + "」の名前の変更に失敗しました。\n" + e.Message, "名前の変更エラー");
				return false;
			}
		}
	}
}
