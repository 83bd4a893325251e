/*
 * Renames entries in zip archives, and lists, extracts and packs CAB archives through CabEngine.
 * It also lists RAR archives through an UnRAR DLL that is loaded at run time and whose functions
 * are bound to delegates. The CAB and RAR handlers register themselves in the shared exec_data
 * dictionary when constructed and remove themselves in Dispose. Their file lists are held in
 * file_data and filled from the shared cache when get_cash_data finds one. Progress, status
 * labels, error text and cancellation all go through static members of common_compress such as
 * state_disp_progress, state_disp_label, err_msg, cancel_check and canceled_flg. For RAR, the
 * constructor loads the DLL, binds its functions and checks its version; read then opens the
 * archive, registers RARCallback, reads each header and skips its data, and finally closes the
 * handle.
 */
using Microsoft.Deployment.Compression;
using Microsoft.Deployment.Compression.Cab;
using Microsoft.CSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Security.AccessControl;
using System.Security;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SelbeZa {
	internal partial class common_compress {
		private partial class UnZip : IDisposable {
			/// <summary>
			/// Renames one file, or every entry under a folder when the joined source path ends in
			/// "/". Each entry is renamed by creating a new entry with the new name, copying its
			/// time and content, and deleting the old entry. Returns false on cancel, when a single
			/// file is missing, or on any exception, and the message is appended to err_msg.
			/// </summary>
			public bool rename(string arc_base, string src_name, string dest_name, common_file.Success_Data s_data) {
				bool ret = true;

				//読込
				if (file_data == null) {
					// file_data is needed below for the size totals and for the dir_exists lookups
					// that go into the history.
					read();
				}

				try {
					using (ZipArchive archive = ZipFile.Open(this.arc_path, ZipArchiveMode.Update)) {
						// Zip entry names use '/', so the joined path's separators are replaced;
						// for example "a\b\" becomes "a/b/".
						string src_target_path = common_path.common_dir_add(arc_base, src_name).Replace(Path.DirectorySeparatorChar, '/');
						string dest_target_path = common_path.common_dir_add(arc_base, dest_name).Replace(Path.DirectorySeparatorChar, '/');

						//ディレクトリ
						if (src_target_path.EndsWith("/")) {
							// The destination gets a trailing "/" so that prefix replacement keeps
							// a separator; for example, with src "old/" and dest "new",
							// "old/x.txt" becomes "new/x.txt".
							if (false == dest_target_path.EndsWith("/")) {
								dest_target_path += "/";
							}

							long total_size = common_compress.uncomp_target_total_size(file_data, src_name, arc_base);
							common_compress.progress_unit = common_compress.unit_anal(total_size);	//プログレスバー表示単位算出
							common_compress.state_disp_progress((total_size + 1), 1, -1, common_compress.progress_unit);	//まずは展開対象数分進める

							//対象エントリを名称変更
							for (int index = 0; index < archive.Entries.Count; ) {
								ZipArchiveEntry arc_date = archive.Entries[index];

								// Returning here still disposes the archive through using, so
								// renames made before the cancel are written to it.
								if (cancel_check()) {
									return false;
								}

								//変更前の名前
								string src_bef_path = common_path.dir_sep_char_change(arc_date.FullName);
								// target_judge is given the OS-separator form of the name, while
								// full_name keeps the archive's '/' form.
								if (common_compress.target_judge(src_name, arc_base, src_bef_path)) {
									string full_name = arc_date.FullName;
									// Only the leading folder is renamed; the same text deeper in the
									// name stays.
									string dest_tmp_path = full_name.StartsWith(src_target_path, StringComparison.Ordinal) ? dest_target_path + full_name.Substring(src_target_path.Length) : full_name;
									string dest_tmp_path_disp = common_path.dir_sep_char_change(dest_tmp_path);
									common_compress.state_disp_label(common_compress.Comp_Kind.rename, this.arc_path, this.dll_data.dll_file_name, src_bef_path, dest_tmp_path_disp);

									//1件名称変更
									ZipArchiveEntry dest_date = archive.CreateEntry(dest_tmp_path);
									// The renamed entry keeps its time instead of taking the present one.
									dest_date.LastWriteTime = arc_date.LastWriteTime;
									// Folder entries carry no content, so only file entries have
									// their streams copied.
									if (full_name.EndsWith("/") == false) {
										using (Stream src = arc_date.Open()) {
											using (Stream dest = dest_date.Open()) {
												src.CopyTo(dest);
											}
										}
									}
									// The source is deleted only after its content has been copied
									// into the new entry.
									arc_date.Delete();

									//履歴追加
									if (s_data != null) {
										// The history records the display-form paths and whether
										// the source is a folder in file_data.
										s_data.Add(common_file.Ctrl_Kind.comp_rename, src_bef_path, dest_tmp_path_disp, dir_exists(file_data, src_bef_path), false, this.arc_path);
									}

									//プログレスバー
									long now_size = uncomp_target_total_size(file_data, src_bef_path);
									common_compress.state_disp_progress(-1, -1, now_size, progress_unit);
								} else {
									index++;
								}
							}
						//ファイル
						} else {
							// GetEntry looks up the exact '/'-form name and returns null when
							// there is no such entry.
							ZipArchiveEntry arc_date = archive.GetEntry(src_target_path);
							if (arc_date == null) {
								common_compress.err_msg += "名前変更時、元ファイル「" + src_target_path + "」が見つかりませんでした。\n";
								return false;
							}

							common_compress.state_disp_progress(2, 1, -1, 1);	//とりあえず2進めておく
							common_compress.state_disp_label(common_compress.Comp_Kind.rename, this.arc_path, this.dll_data.dll_file_name
								, common_path.common_dir_add(arc_base, src_name), common_path.common_dir_add(arc_base, dest_name));

							//1件名称変更
							ZipArchiveEntry dest_date = archive.CreateEntry(dest_target_path);
							dest_date.LastWriteTime = arc_date.LastWriteTime;
							using (Stream src = arc_date.Open()) {
								using (Stream dest = dest_date.Open()) {
									src.CopyTo(dest);
								}
							}
							arc_date.Delete();

							//履歴追加
							if (s_data != null) {
								// Unlike the folder branch, this history entry records the
								// '/'-form paths.
								s_data.Add(common_file.Ctrl_Kind.comp_rename, src_target_path, dest_target_path, dir_exists(file_data, src_target_path), false, this.arc_path);
							}
						}
					}

				} catch (System.Exception e) {
					common_compress.err_msg += e.Message + "\n";
					ret = false;
				}

				return ret;
			}
		}

		/// <summary>
		/// Handles CAB archives entirely through CabEngine on a FileStream of the archive; no
		/// native DLL is loaded.
		/// </summary>
		private class UnCab : IDisposable {
			private Compress_Data.Dll_Data dll_data = null; //DLL情報
			public List<File_Data> file_data = null;    //圧縮ファイル一覧
			/// <summary>
			/// Set only after a complete listing or a cache hit, so read retries after a failed
			/// attempt.
			/// </summary>
			private bool read_end_flg = false;          //一覧の取得完了
			private string arc_path = string.Empty;     //圧縮ファイルのパス
			private Comp_Kind kind = Comp_Kind.non;     //動作用途

			//コンストラクタ
			public UnCab(Compress_Data.Dll_Data dll_data, Comp_Kind kind, string arc_path) {
				this.arc_path = arc_path;
				this.dll_data = dll_data;
				this.kind = kind;

				//実行状態管理辞書
				common_compress.exec_data.add(dll_data.dll_file_name, kind, arc_path);

				return;
			}
			//デストラクタ
			~UnCab() {
				// Dispose suppresses finalization, so the exec_data entry is removed only once
				// even when Dispose was already called.
				Dispose();
			}
			public void Dispose() {
				//実行状態管理辞書
				common_compress.exec_data.delete(this.dll_data.dll_file_name, this.kind, this.arc_path);

				//一覧を破棄
				if (this.file_data != null) {
					this.file_data.Clear();
					this.file_data = null;
				}
				// The finalizer would delete the execution-state entry a second time.
				GC.SuppressFinalize(this);
			}

			//圧縮ファイル一覧取得
			public bool read() {
				// Returns true at once when a complete list already exists; otherwise it rebuilds
				// the list from the cache or from the archive.
				bool ret = false;
				//ファイル一覧が取得済みなら終了（失敗した読込は再度行う）
				if (null != this.file_data && this.read_end_flg) {
					return true;
				}

				// A fresh list replaces anything left by an earlier failed attempt.
				this.file_data = new List<File_Data>();

				//キャッシュがあればインポートして終了
				if (common_compress.get_cash_data(arc_path, ref this.file_data)) {
					this.read_end_flg = true;
					return true;
				}
				try {
					// FileShare.ReadWrite allows the archive to be opened while other handles have
					// it open for writing.
					using (Stream stream = new FileStream(this.arc_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) {
						using (CabEngine engine = new CabEngine()) {
							IEnumerable<ArchiveFileInfo> entries = engine.GetFileInfo(stream);

							foreach (ArchiveFileInfo file in entries) {
								File_Data.KIND kind = File_Data.KIND.FILE;
								string file_path_disp = common_path.dir_sep_char_change(file.FullName);
								// CAB folder entries are recognised only by a trailing separator
								// after the separator conversion.
								if (file_path_disp.EndsWith(Path.DirectorySeparatorChar.ToString())) {
									kind = File_Data.KIND.DIR;
								}

								// Only the unpacked Length and the time come from CabEngine; -1 is
								// passed for two other File_Data fields.
								file_data.Add(new File_Data(file_path_disp, file.LastWriteTime, file.Length, -1, -1, kind));
							}
						}
					}
					ret = true;
					this.read_end_flg = true;
				} catch (System.Exception e) {
					common_compress.err_msg += e.Message + "\n";
				}

				return ret;
			}

			//単体/複数ファイル展開
			public bool uncomp(List<string> target_name_list, string arc_base, string dest_dir, common_file.Success_Data s_data) {
				bool ret = true;

				//パスワードの有無の「無し」が選択された場合、確認
				if (common_compress.uncomp_password_flg) {
					string msg = "「" + this.dll_data.dll_file_name + "」は、パスワードには対応しておりません。パスワード無しで継続しますか？\n\n※パスワードを使用する場合は他のDLLを使用してください。\n";
					if (DialogResult.Cancel == MessageBox.Show(msg, "パスワード", MessageBoxButtons.OKCancel)) {
						common_compress.canceled_flg = true;
						return false;
					}
				}

				try {
					// The list is needed for the size total and for the per-entry File_Data used
					// in overwrite checks and progress.
					if (this.file_data == null) {
						if (false == this.read()) {
							return false;
						}
					}

					long total_size = common_compress.uncomp_target_total_size(file_data, target_name_list, arc_base);
					common_compress.progress_unit = common_compress.unit_anal(total_size);  //プログレスバー表示単位算出
					common_compress.state_disp_progress((total_size + 1), 1, -1, common_compress.progress_unit);  //まずは展開対象数分進める
					using (Stream stream = new FileStream(this.arc_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) {
						using (CabEngine engine = new CabEngine()) {
							// The archive is enumerated again from the open stream, and each
							// matching entry is then unpacked by name from that same stream.
							IEnumerable<ArchiveFileInfo> entries = engine.GetFileInfo(stream);

							foreach (ArchiveFileInfo file in entries) {
								if (common_compress.cancel_check()) {
									return false;
								}

								string file_path_disp = common_path.dir_sep_char_change(file.FullName);
								if (common_compress.target_judge(target_name_list, arc_base, file_path_disp)) {
									common_compress.state_disp_label(common_compress.Comp_Kind.uncomp, this.arc_path, this.dll_data.dll_file_name, file_path_disp, dest_dir);
									// For example, dest_dir "C:\out" and entry "sub\a.txt" give
									// "C:\out\sub\a.txt".
									string dest_tmp_path = common_path.common_dir_add(dest_dir, file_path_disp);

									Stream src_stream = null;
									File_Data data = common_compress.get_f_data(this.file_data, file_path_disp);
									try {
										// An entry whose name resolves outside dest_dir, such as
										// "..\x.txt", which resolves to "C:\x.txt" when dest_dir
										// is "C:\out", is reported and not written.
										if (false == dest_inside(dest_dir, dest_tmp_path)) {
											common_compress.err_msg += "CABファイルの展開中、「" + file_path_disp + "」の展開先が展開先フォルダの外になるため展開しませんでした。\n";
											ret = false;
											// continue still runs the finally block, so progress
											// advances for the skipped entry.
											continue;
										}

										src_stream = engine.Unpack(stream, file_path_disp);
										if (src_stream != null) {
											//上書き確認＆バックアップ
											OverWriteKind over_write = common_compress.overwrite_check_and_backup(dest_tmp_path, data, s_data);
											if (OverWriteKind.Cancel == over_write) {
												common_compress.canceled_flg = true;
												return false;
											}
											if (OverWriteKind.Skip == over_write) {
												continue;
											}

											//展開先がパスが未存在なら生成
											if (false == common_file.parent_dir_make(dest_tmp_path, s_data)) {
												common_compress.err_msg += "展開先「" + common_path.get_parent_path(dest_tmp_path) + "」が生成できませんでした。\n";
												return false;
											}

											// FileMode.Create truncates any file already at the
											// destination.
											using (Stream dest_stream = new FileStream(dest_tmp_path, FileMode.Create)) {
												src_stream.CopyTo(dest_stream);
												dest_stream.Close();

												if (s_data != null) {
													s_data.Add(common_file.Ctrl_Kind.uncomp, this.arc_path, dest_tmp_path, false, false);
												}
											}
										} else {
											common_compress.err_msg += "CABファイルの展開中、「" + file_path_disp + "」のファイル取得に失敗\n";
											ret = false;
										}

									} catch (System.Exception e) {
										common_compress.err_msg += e.Message + "\n";
										ret = false;
									} finally {
										//ストリームを閉じる
										if (null != src_stream) {
											src_stream.Close();
											src_stream.Dispose();
											src_stream = null;
										}

										//プログレスバー
										if ((data != null) && (data.file_size > 0)) {
											common_compress.state_disp_progress(-1, -1, data.file_size, common_compress.progress_unit);
										}
									}
								}
							}
						}
					}
				} catch (System.Exception e) {
					common_compress.err_msg += e.Message + "\n";
					ret = false;
				}

				return ret;
			}

			//展開先が展開先フォルダ内か
			private static bool dest_inside(string dest_dir, string dest_path) {
				// An empty dest_dir is taken as the current directory. Both paths are resolved to
				// their full form before they are compared.
				string base_full = Path.GetFullPath(string.IsNullOrEmpty(dest_dir) ? "." : dest_dir);
				if (false == base_full.EndsWith(Path.DirectorySeparatorChar.ToString())) {
					// The trailing separator keeps "C:\out2\x" from counting as inside "C:\out".
					base_full += Path.DirectorySeparatorChar;
				}
				string full = Path.GetFullPath(dest_path);
				// The comparison ignores case, as Windows paths do.
				return full.StartsWith(base_full, StringComparison.OrdinalIgnoreCase);
			}

			/// <summary>
			/// Packs the listed sources into a new CAB at arc_path, storing their paths relative to
			/// the common folder found for them.
			/// </summary>
			public bool comp(List<string> src_path_list, string path_base, common_file.Success_Data s_data) {
				bool ret = true;
				string common_dir = string.Empty;

				//パスワードの有無の「無し」が選択された場合、確認
				if (common_compress.comp_password_flg) {
					string msg = "「" + this.dll_data.dll_file_name + "」は、パスワードには対応しておりません。パスワード無しで継続しますか？\n\n※パスワードを使用する場合は他のDLLを使用してください。\n";
					if (DialogResult.Cancel == MessageBox.Show(msg, "パスワード", MessageBoxButtons.OKCancel)) {
						common_compress.canceled_flg = true;
						return false;
					}
				}

				//ファイル一覧(ディレクトリ情報付き)
				common_dir = common_path.get_common_dir(src_path_list, path_base, ref err_msg, true);
				if (common_compress.err_msg != string.Empty) {
					return false;
				}
				// Folders are expanded into their files relative to common_dir; a null result
				// means the expansion failed.
				List<string> file_list = common_path.common_dir_delete_dir_expand(src_path_list, path_base, common_dir, false, false, false);
				if (file_list == null) {
					common_compress.err_msg += "CAB圧縮でディレクトリ内のファイルのパスの取得に失敗\n";
					return false;
				}

				//圧縮ファイル
				string comp_file_name = common_path.get_file_name(this.arc_path);

				//圧縮先の状態
				common_file.new_file_path(common_path.common_dir_add(common_dir, comp_file_name), common_file.Add_Place_Kind.non, string.Empty);

				try {
					common_compress.state_disp_label(common_compress.Comp_Kind.comp, this.arc_path, this.dll_data.dll_file_name, "一括", string.Empty);
					common_compress.state_disp_progress(2, 1, -1, 1);	//とりあえず2進めておく
					// The context writes the archive to arc_path and opens source files relative
					// to common_dir.
					ArchiveFileStreamContext file_context = new ArchiveFileStreamContext(arc_path, common_dir, null);

					// Cancellation is checked only here; once Pack starts, it runs to the end.
					if (common_compress.cancel_check()) {
						return false;
					}

					using (CabEngine engine = new CabEngine()) {
						// All files are packed in one call, so progress shows only the fixed step
						// set above.
						engine.Pack(file_context, file_list);
					}

					//履歴追加
					if (s_data != null) {
						s_data.Add(common_file.Ctrl_Kind.comp, string.Empty, this.arc_path, false, false);
					}
				} catch (System.Exception e) {
					common_compress.err_msg += e.Message + "\n";
					ret = false;
				}
				return ret;
			}
		}

		private partial class UnRAR : IDisposable {
			/// <summary>
			/// Operation codes passed to ProcessFileW; read uses RAR_SKIP to move past each entry's
			/// data.
			/// </summary>
			private const Int32 RAR_SKIP = 0;
			private const Int32 RAR_TEST = 1;
			private const Int32 RAR_EXTRACT = 2;

			/// <summary>
			/// Status codes returned by the DLL. read compares results with ERAR_SUCCESS,
			/// ERAR_END_ARCHIVE and ERAR_EOPEN, and UnComplete compares with ERAR_BAD_DATA.
			/// </summary>
			private const Int32 ERAR_SUCCESS = 0;
			private const Int32 ERAR_END_ARCHIVE = 10;
			private const Int32 ERAR_NO_MEMORY = 11;
			private const Int32 ERAR_BAD_DATA = 12;
			private const Int32 ERAR_BAD_ARCHIVE = 13;
			private const Int32 ERAR_UNKNOWN_FORMAT = 14;
			private const Int32 ERAR_EOPEN = 15;
			private const Int32 ERAR_ECREATE = 16;
			private const Int32 ERAR_ECLOSE = 17;
			private const Int32 ERAR_EREAD = 18;
			private const Int32 ERAR_EWRITE = 19;
			private const Int32 ERAR_SMALL_BUF = 20;
			private const Int32 ERAR_UNKNOWN = 21;
			private const Int32 ERAR_MISSING_PASSWORD = 22;
			private const Int32 ERAR_EREFERENCE = 23;
			private const Int32 ERAR_BAD_PASSWORD = 24;

			public List<File_Data> file_data = null;    //圧縮ファイル一覧
			private bool read_end_flg = false;          //一覧の取得完了

			/// <summary>
			/// Module handle from common_dll.load; it is zero when loading failed, and Dispose
			/// frees it.
			/// </summary>
			public IntPtr hmod = IntPtr.Zero;
			private Compress_Data.Dll_Data dll_data = null; //DLL情報
			/// <summary>
			/// Archive handle from openArchiveEx; it is zero whenever no archive is open, and Close
			/// resets it.
			/// </summary>
			IntPtr hand = IntPtr.Zero;
			string arc_path = string.Empty;
			/// <summary>
			/// OnDataAvailable, Complete and UnComplete write or finish output only while this is
			/// RAR_TEST and the open mode is RAR_OM_EXTRACT.
			/// </summary>
			Int32 rar_operation = RAR_TEST;
			string dest_path = string.Empty;
			Comp_Kind kind = Comp_Kind.non;
			string dest_dir = string.Empty;
			string file_name = string.Empty;

			//DLL関数
			RAROpenArchiveEx openArchiveEx;
			RARReadHeaderEx readHeaderEx;
			RARProcessFileW processFileW;
			RARCloseArchive closeArchive;
			RARGetDllVersion getDllVersion;
			RARSetPassword setPassword;
			RARSetCallback setCallback;

			/// <summary>
			/// ArchiveDataEx and HeaderDataEx are reused and passed by ref to the DLL, which fills
			/// them in.
			/// </summary>
			RAROpenArchiveDataEx ArchiveDataEx;
			OpenMode mode;
			FileStream dest_stream = null;
			/// <summary>
			/// Counts the bytes delivered by ProcessData callbacks for the current entry; Complete
			/// and UnComplete reset it to 0.
			/// </summary>
			Int32 BytesExtracted;
			RARHeaderDataEx HeaderDataEx;
			/// <summary>
			/// The delegate passed to setCallback is kept in a field so that it is not
			/// garbage-collected while the DLL can still call it.
			/// </summary>
			UNRARCallback unrar_callback;
			/// <summary>
			/// Set when the user chooses to continue and not be asked again about an old DLL
			/// version for this instance.
			/// </summary>
			private bool unrar_check_skip_flg = false;
			private bool disp_flg = false;

			//コンストラクタ
			public UnRAR(Compress_Data.Dll_Data dll_data, string arc_path, bool disp_flg, Comp_Kind kind) {
				this.arc_path = arc_path;
				this.dll_data = dll_data;
				this.disp_flg = disp_flg;
				this.kind = kind;

				//実行状態管理辞書
				common_compress.exec_data.add(dll_data.dll_file_name, kind, arc_path);


				//処理対象ファイルチェック
				if (false == File.Exists(arc_path)) {
					common_compress.err_msg += "圧縮ファイル「" + arc_path + "」が存在しない\n";
					return;
				}

				//DLLロード
				this.hmod = common_dll.load(dll_data.dll_file_name, dll_data.dll_path, this.disp_flg);
				if (hmod == System.IntPtr.Zero) {
					common_compress.err_msg += "DLL「" + dll_data.dll_file_name + "」のロードに失敗\n";
					return;
				}

				//DLL関数
				try {
					this.openArchiveEx = (RAROpenArchiveEx)common_dll.get_func_delegate(this.hmod, dll_data.function_name, "OpenArchiveEx", typeof(RAROpenArchiveEx));
					this.readHeaderEx = (RARReadHeaderEx)common_dll.get_func_delegate(this.hmod, dll_data.function_name, "ReadHeaderEx", typeof(RARReadHeaderEx));
					this.processFileW = (RARProcessFileW)common_dll.get_func_delegate(this.hmod, dll_data.function_name, "ProcessFileW", typeof(RARProcessFileW));
					this.closeArchive = (RARCloseArchive)common_dll.get_func_delegate(this.hmod, dll_data.function_name, "CloseArchive", typeof(RARCloseArchive));
					this.getDllVersion = (RARGetDllVersion)common_dll.get_func_delegate(this.hmod, dll_data.function_name, "GetDllVersion", typeof(RARGetDllVersion));
					this.setPassword = (RARSetPassword)common_dll.get_func_delegate(this.hmod, dll_data.function_name, "SetPassword", typeof(RARSetPassword));
					this.setCallback = (RARSetCallback)common_dll.get_func_delegate(this.hmod, dll_data.function_name, "SetCallback", typeof(RARSetCallback));

					if (false == this.unrar_ver_check()) {
						// Dispose removes the exec_data entry, frees the DLL and clears hmod for
						// the rejected version.
						Dispose();
					}
				} catch (System.Exception e) {
					common_compress.err_msg += e.Message + "\n";
				}
				return;
			}
			//デストラクタ
			~UnRAR() {
				Dispose();
			}
			public void Dispose() {
				//実行状態管理辞書
				common_compress.exec_data.delete(this.dll_data.dll_file_name, this.kind, this.arc_path);

				// The archive handle is closed before the DLL is freed, because Close calls the
				// DLL's closeArchive.
				Close();

				if (this.hmod != IntPtr.Zero) {
					common_dll.free(this.hmod);
					this.hmod = IntPtr.Zero;
				}

				// Closes an output stream left open by an interrupted extraction.
				if (dest_stream != null) {
					dest_stream.Close();
					dest_stream = null;
				}

				//一覧を破棄
				if (this.file_data != null) {
					this.file_data.Clear();
					this.file_data = null;
				}
				// The finalizer would delete the execution-state entry a second time.
				GC.SuppressFinalize(this);
			}

			//DLLオープン
			private bool Open(OpenMode mode) {	//true=成功
				//オープンモード
				this.mode = mode;

				// Resets the open data, sets the mode and the archive name, and stores the
				// returned handle in hand; the result is true only when that handle is non-zero.
				bool ret = false;

				//オープンデータ
				ArchiveDataEx.Initialize(0);
				ArchiveDataEx.OpenMode = (uint)mode;
				// The DLL reads the name as a null-terminated wide string, so the terminator is
				// appended explicitly.
				ArchiveDataEx.ArcNameW = arc_path + "\0";
				try {
					//オープン
					hand = this.openArchiveEx(ref ArchiveDataEx);
					if (System.IntPtr.Zero == hand) {
						common_compress.err_msg += "DLL「" + "UnRAR.DLL" + "」でオープンに失敗\n";
					} else {
						ret = true;
					}
				} catch (System.Exception e) {
					common_compress.err_msg += "DLL「" + "UnRAR.DLL" + "」でオープンに失敗(" + e.Message + ")\n";
				}

				return ret;
			}
			/// <summary>
			/// hand is cleared even when closeArchive reports an error, so a failed close is never
			/// retried.
			/// </summary>
			private bool Close() {	//true=成功
				bool ret = true;

				if (hand != IntPtr.Zero) {
					int err;
					if (0 != (err = closeArchive(hand))) {
						common_compress.err_msg += "DLL「" + "UnRAR.DLL" + "」でクローズに失敗（" + err.ToString() + "）\n";
						this.hand = IntPtr.Zero;
						ret = false;
					}
					else {
						this.hand = IntPtr.Zero;
					}
				}

				return ret;
			}

			//展開時後処理
			private void Complete() {

				// Runs after an entry succeeds. When a data callback created the output stream, it
				// closes the file and applies the header's attributes and times.
				if (this.rar_operation == RAR_TEST && OpenMode.RAR_OM_EXTRACT == this.mode) {
					if (this.dest_stream != null) {
						this.dest_stream.Close();
						this.dest_stream = null;

						this.file_info_write();
					}
				}

				this.BytesExtracted = 0;

				return;
			}

			//ファイル情報書込
			private bool file_info_write() {   //true=成功　false=失敗
				// Each of the modification, creation and access times is decoded from the header's
				// DOS-format high and low pair; when both halves are 0, getFileTime is used
				// instead. Any exception is absorbed, and the method returns false.
				bool ret = true;

				try {
					DateTime archive_time = HeaderDataEx.getFileTime();
					DateTime mod_time = DateTime.MinValue;
					if ((HeaderDataEx.MtimeHigh == 0) && (HeaderDataEx.MtimeLow == 0)) {
						mod_time = archive_time;
					} else {
						mod_time = common_compress.MsDosTimeToDateTime((UInt16)HeaderDataEx.MtimeHigh, (UInt16)HeaderDataEx.MtimeLow);
					}
					DateTime create_time = DateTime.MinValue;
					if ((HeaderDataEx.CtimeHigh == 0) && (HeaderDataEx.CtimeLow == 0)) {
						create_time = archive_time;
					} else {
						create_time = common_compress.MsDosTimeToDateTime((UInt16)HeaderDataEx.CtimeHigh, (UInt16)HeaderDataEx.CtimeLow);
					}
					DateTime access_time = DateTime.MinValue;
					if ((HeaderDataEx.AtimeHigh == 0) && (HeaderDataEx.AtimeLow == 0)) {
						access_time = archive_time;
					} else {
						access_time = common_compress.MsDosTimeToDateTime((UInt16)HeaderDataEx.AtimeHigh, (UInt16)HeaderDataEx.AtimeLow);
					}

					common_file.file_info_copy(this.dest_path, HeaderDataEx.FileAttr, mod_time, create_time, access_time, null);
				} catch {
					ret = false;
				}
				
				return ret;
			}

			private bool UnComplete(Int32 res) {
				// Runs after an entry fails. The partial output is deleted unless res is
				// ERAR_BAD_DATA, in which case the file is kept and given its header info; only
				// that case returns true.
				bool ret = false;

				if (this.rar_operation == RAR_TEST && OpenMode.RAR_OM_EXTRACT == this.mode) {
					if (dest_stream != null) {
						dest_stream.Close();
						dest_stream = null;

						//データ不正なら中途ファイルがあるかもしれないので削除
						if (res != ERAR_BAD_DATA) {
							common_file.file_delete(this.dest_path, true);
						} else {
							this.file_info_write();

							ret = true;
						}
					}
				}

				BytesExtracted = 0;

				return ret;
			}
			
			//コールバック!!
			private int RARCallback(uint msg, int UserData, IntPtr p1, Int32 p2) {
				// Dispatches the DLL's callback messages and returns each handler's result to the
				// DLL; any message not listed is answered with 1.
				string file = string.Empty;

				int ret = -1;

				switch ((CallbackMessages)msg) {
					case CallbackMessages.VolumeChange:
						// The ANSI volume-change message is answered with 1; the name read here is
						// not used further.
						file = Marshal.PtrToStringAnsi(p1);
						ret = 1;
						break;
					case CallbackMessages.VolumeChangeW:
						file = Marshal.PtrToStringUni(p1);
						// The wide volume-change message goes through ProgressChange, and the
						// status label is then updated with the volume name.
						ret = this.ProgressChange(file, p2);

						common_compress.state_disp_label(this.kind, file, this.dll_data.dll_file_name, this.file_name, this.dest_dir);

						break;
					case CallbackMessages.ProcessData:
						ret = OnDataAvailable(p1, p2);
						break;
					case CallbackMessages.NeedPassword:
						ret = OnPasswordRequired(p1, p2);
						break;
					case CallbackMessages.NeedPasswordW:
						// The wide password request is answered with 1 without writing a password;
						// only the ANSI request fills a buffer.
						ret = 1;
						break;
					default:
						ret = 1;
						break;
				}

				return ret;
			}

			//プログレスバー!!
			protected int ProgressChange(string path, Int32 p2) {

				// Returns 0 after a cancel. When p2 is 0 and the path equals the previous one, it
				// returns -1. old_path is updated on every call, and read also uses it in its
				// open-error message.
				int ret = 1;

				if (cancel_check()) {
					return 0;
				}

				if (p2 == 0) {
					//ファイル名が同じ場合はスキップ
					if (old_path == path) {
						ret = -1;
					}
				}

				old_path = path;

				return ret;
			}

			//パスワード!!
			protected int OnPasswordRequired(IntPtr pass_buf, Int32 buf_size) {
				// Returns -1 when no password is obtained or the password is empty. Otherwise the
				// password is written as bytes followed by a zero; for example, "abc" gives 'a',
				// 'b', 'c', 0.
				int ret = -1;

				if (common_compress.password_get_proc(true)) {
					if (common_compress.passward_str.Length > 0) {
						// Each character is written as a single byte (its low byte). The loop
						// stops at buf_size bytes.
						for (int loop = 0; loop < (common_compress.passward_str.Length) && (loop < buf_size); loop++) {
							Marshal.WriteByte(pass_buf, loop, (byte)(common_compress.passward_str[loop]));
						}
						Marshal.WriteByte(pass_buf, (common_compress.passward_str.Length), 0);
						ret = 1;
					}
				}

				return ret;
			}//パスワード

			//展開!!!
			protected int OnDataAvailable(IntPtr data_addr, Int32 data_size) {
				// Returns 0 after a cancel. Otherwise each chunk of data_size bytes is copied from
				// native memory into a managed array and appended to the output file, which is
				// created with FileMode.Create on the first chunk.
				int ret = 1;

				if (cancel_check()) {
					return 0;
				}

				BytesExtracted += data_size;

				//展開
				if (this.rar_operation == RAR_TEST && OpenMode.RAR_OM_EXTRACT == this.mode) {
					if (this.dest_stream == null) {
						this.dest_stream = new System.IO.FileStream(this.dest_path, System.IO.FileMode.Create, System.IO.FileAccess.Write);
						if (null == this.dest_stream) {
							return -1;
						}
					}

					byte[] data_buf = new byte[data_size];
					Marshal.Copy(data_addr, data_buf, 0, data_size);

					this.dest_stream.Write(data_buf, 0, data_size);	//書込み
				}

				//プログレスバー
				if (this.disp_flg) {
					if (data_size > 0) {
						common_compress.state_disp_progress(-1, -1, data_size, common_compress.progress_unit);
					}
				}

				return ret;
			}//展開

			//UnRARのDLLのバージョンチェック
			private bool unrar_ver_check() {
				// A DLL version below 6 shows a three-button dialog. Yes continues and stops
				// further prompts for this instance, No continues for this time only, and any
				// other answer returns false.
				bool ret = true;

				if (false == this.unrar_check_skip_flg) {
					int version = getDllVersion();
					if (version < 6) {
						common_form.ButtonTextCustomizableMessageBox message_box = new common_form.ButtonTextCustomizableMessageBox();
						message_box.ButtonText.Yes = "継続(以降)";
						message_box.ButtonText.No = "継続(再確認)";
						message_box.ButtonText.Cancel = "キャンセル";
						string msg = "DLL「" + this.dll_data.function_name + "」のバージョンが古いため、正常動作しない（ツール自体が落ちる）可能性があります。\n継続しますか？\n";
						msg += "\n現在使用のDLLパス：";
						if (string.IsNullOrEmpty(this.dll_data.dll_path) == false) {
							msg += this.dll_data.dll_path;
						} else {
							msg += common_dll.get_dll_path(null, dll_data.dll_file_name, null);
						}
						msg += "\nDLLのバージョン：" + (version - 1).ToString() + ".X.X（詳細はプロパティ参照）";
						DialogResult res = message_box.Show(msg, "Unrar.dll情報", MessageBoxButtons.YesNoCancel);
						if (DialogResult.Yes == res) {
							this.unrar_check_skip_flg = true;
						} else if (DialogResult.No != res) {
							ret = false;
						}
					}
				}

				return ret;
			}

			//圧縮ファイル一覧読込
			public bool read() {
				// Opens the archive in list mode, registers RARCallback, then reads headers until
				// ERAR_END_ARCHIVE, skipping each entry's data to reach the next header.
				bool ret = true;
				int res = -1;

				//ファイル一覧が取得済みなら終了（失敗した読込は再度行う）
				if (null != this.file_data && this.read_end_flg) {
					return true;
				}

				this.file_data = new List<File_Data>();

				//キャッシュがあればインポートして終了
				if (common_compress.get_cash_data(arc_path, ref this.file_data)) {
					this.read_end_flg = true;
					return true;
				}

				try {
					if (false == Open(OpenMode.RAR_OM_LIST_INCSPLIT)) {
						return false;
					}

					// Only RARCallback reaches the DLL; the field keeps the delegate alive for the
					// whole listing.
					this.unrar_callback = new UNRARCallback(this.RARCallback);
					this.setCallback(this.hand, this.unrar_callback, common_compress.hash_code);

					do {
						if ((res = this.readHeaderEx(this.hand, ref HeaderDataEx)) == ERAR_END_ARCHIVE) {
							break;
						}

						if (ERAR_SUCCESS != res) {
							common_compress.err_msg += "DLL「" + "UnRAR.DLL" + "」でヘッダ取得に失敗（" + res.ToString() + "）\n";
							ret = false;
							break;
						}

						//圧縮データ項目
						string file_name = common_path.dir_sep_char_change(HeaderDataEx.FileNameW);
						DateTime mod_time = HeaderDataEx.getFileTime();
						// The 64-bit size is built from the low and high 32-bit halves; for
						// example, UnpSizeHigh 1 and UnpSize 16 give 4294967312.
						long file_size = (long)HeaderDataEx.UnpSize + ((long)HeaderDataEx.UnpSizeHigh << 32);
						long pack_size = (long)HeaderDataEx.PackSize + ((long)HeaderDataEx.PackSizeHigh << 32);

						//ディレクトリ？
						File_Data.KIND kind = File_Data.KIND.FILE;
						// Folders are detected from the attribute flag, and a trailing separator
						// is added so that their names take the same form as in the CAB lists.
						if ((HeaderDataEx.FileAttr & FileAttributes.Directory) == FileAttributes.Directory) {
							kind = File_Data.KIND.DIR;
							if (false == file_name.EndsWith(Path.DirectorySeparatorChar.ToString())) {
								file_name += Path.DirectorySeparatorChar;
							}
						}

						//圧縮ファイルの中で同一ファイルが2個以上ある場合、情報をマージ
						File_Data data = common_compress.get_f_data(file_data, file_name);
						if (null != data) {
							data.pack_size += pack_size;
						} else {
							file_data.Add(new File_Data(file_name, mod_time, file_size, pack_size, -1, kind));
						}

						//次のデータへスキップ
						if ((res = this.processFileW(this.hand, RAR_SKIP, null, null)) != ERAR_SUCCESS) {
							if (ERAR_EOPEN == res) {
								// old_path holds the last volume name that ProgressChange saw.
								common_compress.err_msg += "DLL「" + "UnRAR.DLL" + "」で「" + old_path + "」のオープンに失敗しました。\n";
							} else {
								common_compress.err_msg += "DLL「" + "UnRAR.DLL" + "」でスキップに失敗（" + res.ToString() + "）\n";
							}
							ret = false;
							break;
						}
					} while (true);

					// Close is only reached after the loop; after an exception, the handle stays
					// open until Dispose calls Close.
					this.Close();
				} catch (System.Exception e) {
					common_compress.err_msg += e.Message + "\n";
					ret = false;
				}

				this.read_end_flg = ret;
				return ret;
			}
		}
	}//class common_compress
}
