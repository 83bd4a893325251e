/*
 * Declares the shared enums and nested types used to drive archive DLLs, plus the dialog logic
 * that registers or removes file associations and loads sample DLL settings. Para_Kind_Index gives
 * each position in an extension's six-entry command list, and the sample commands use bracketed
 * tokens such as [ARC] and [DEST_DIR_S] that match Para_Name_Index names in upper case.
 * Association walks the Ext_Data entries in ext_items and calls common_association to set or
 * remove per-extension associations. Sample_Button_Click builds the command lists and hands each
 * one to add_extension_dll_data. On every exit from Association, including cancel, its finally
 * block shows a completion message.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using Microsoft.Win32;

namespace SelbeZa
{
	//
	// DLLからアーカイブを操作するためのクラス
	//

	internal partial class common_compress
	{
		//
		// ENUM: コンプレッサーの実行種類
		//
		public enum Comp_Kind
		{
			/// <summary>
			/// Sits outside the 0–5 range used by real operations, so it can mark an unknown or
			/// failed kind.
			/// </summary>
			non = -1,								// エラー
			date_get = 0,							// 読み込み
			comp = 1,								// 圧縮
			uncomp = 2,								// 解凍
			add = 3,								// 追加
			delete = 4,								// 削除
			rename = 5								// 改名
		}


		//
		// ENUM: 展開個別レベル
		//
		public enum Individ_Level
		{
			ERR = -1,							// エラー
			Lump = 0,							// 一括
			Individ_DIR = 1,					// ディレクトリ単位
			Individ_FILE = 2					// ファイル単位
		}


		//
		// ENUM: 上書き種類
		//
		private enum OverWriteKind
		{
			Skip = 0,							// スキップ
			Non = 1,							// なし
			OverWrite = 2,						// 上書き
			Cancel = -1							// キャンセル
		}


		//
		// ENUM: パラメータ種類インデックス
		//
		private enum Para_Kind_Index
		{
			err = -1,
			un_comp_all = 0,
			un_comp_one = 1,
			comp = 2,
			add = 3,
			del = 4,
			rename = 5
		}


		//
		// ENUM: パラメータ名称インデックス
		//
		private enum Para_Name_Index
		{
			/// <summary>
			/// Index per placeholder token; the sample command strings write these names in upper
			/// case inside brackets, for example [PATH_BASE_S] for path_base_s.
			/// </summary>
			arc = 0,					// 書庫名※フルパス
			dest_dir = 1,				// 解凍先ディレクトリ名※フルパス
			dest_dir_s = 2,				// 解凍先ディレクトリ名※フルパス+“\*”
			target = 3,					// 対象ファイル名
			target_s = 4,				// 対象ファイル名+“\”
			target_ast = 5,				// 対象ファイル名+“\*”
			target_ast_ast = 6,			// 対象ファイル名+“\*.*”
			path_base = 7,				// 圧縮するディレクトリ名※フレル
			path_base_s = 8,			// 圧縮するディレクトリ名※フレル+“\*”
			path = 9,					// 圧縮する対象ディレクトリ名
			path_s = 10,				// 圧縮する対象ディレクトリ名+“\”
			path_ast = 11,				// 圧縮する対象ディレクトリ名+“\*”
			path_ast_ast = 12,			// 圧縮する対象ディレクトリ名+“\*.*”
			password = 13,				// パスワード
			arc_base = 14,				// 書庫のファイル名
			arc_base_s = 15,			// 書庫のファイル名
			src_name = 16,              // リネーム元ファイル名
			dest_name = 17              // リネーム先ファイル名
		}


		//
		// STRUCT: zip関係 圧縮・解凍用管理構造体
		//
		private partial class Compress_Data
		{
			//
			// ENUM: DLL種類
			//
			public enum Dll_Kind
			{
				zip = 0,						// ZIP
				cab = 1,						// CAB
				rar = 2,						// RAR
				ATHER = 3,						// ZIP,CAB,RAR以外
			}


			//
			// CLASS: DLL用構造体
			//
			public class Dll_Data
			{
				/// <summary>
				/// Stays -1 only when the field is read before construction; the constructor always
				/// overwrites it.
				/// </summary>
				public int dll_kind = -1;		// DLL種別
				public bool dll_use;			// DLL利用種別
				public string dll_file_name = string.Empty;// DLLファイル名
				public string function_name = string.Empty;// コマンドラインから使用するファイル名
				public string dll_path = string.Empty;// DLLパス
				/// <summary>
				/// The constructor does not take this flag, so it is false until code elsewhere
				/// sets it.
				/// </summary>
				public bool exist;				// 存在確認フラグ
				public bool multi_exec;			// コマンドラインを複数行に分けて実行するかどうか

				public Dll_Data(int dll_kind, bool dll_use, string dll_file_name, string function_name, string dll_path, bool multi_exec)
				{
					this.dll_kind = dll_kind;
					this.dll_use = dll_use;
					this.dll_file_name = dll_file_name;
					this.dll_path = dll_path;
					this.multi_exec = multi_exec;
					this.function_name = function_name;
				}
			}


			//
			// CLASS: 表示順リスト用
			//
			public class Ext_Data
			{
				public string extension = string.Empty;	// 拡張子名
				public bool exec_flg;					// この拡張子を有効にするか
				public int dll_kind = -1;				// 種類
				public List<string> param;				// DLLに渡すコマンドラインパラメータ
				public bool priority_flg;				// 優先度フラグ
				public bool read_onry_flg;				// 読み取り専用フラグ
				public string division_str;				// 分割したファイルの名称
				/// <summary>
				/// Neither this control nor dll_label is set by the constructor; both are null
				/// until assigned after creation.
				/// </summary>
				public DoubleClickCheckBox checkBox;	// 表示用CheckBox
				public Label dll_label;					// 表示用DLL名表示Label

				public Ext_Data(string extension, bool exec_flg, int dll_kind, List<string> param, bool priority_flg, bool read_onry_flg, string division_str)
				{
					this.extension = extension;
					this.exec_flg = exec_flg;
					this.dll_kind = dll_kind;
					// When param is null the field stays null. Otherwise the list is copied, so
					// the entry does not share the caller's list. A caller that reuses, edits and
					// clears one list for several entries, as Sample_Button_Click does, depends on
					// this copy.
					if (param != null)
					{
						this.param = new List<string>(param);
					}
					this.priority_flg = priority_flg;
					this.read_onry_flg = read_onry_flg;
					this.division_str = division_str;
				}
			}


			//
			// CLASS: 状態表示用のCheckBox
			//
			public class DoubleClickCheckBox : CheckBox
			{
				// コンストラクタ
				public DoubleClickCheckBox()
				{
					// ダブルクリックを認識するには、ControlStylesクラスの、
					// StandardClickとStandardDoubleClickを指定する
					SetStyle(ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true);
				}
			}


			/// <summary>
			/// Static, so one counter is shared by every Compress_Data instance; it starts at 1.
			/// </summary>
			private static int checkBox_tab_index = 1;

			//
			// FUNCTION: 関連付けボタンの処理
			//
			public void Association()
			{
				string msg;
				DialogResult ret;
				// tool_setting_flg makes the tool registration happen at most once per run.
				// notice_flg records that something really changed, which decides between the
				// refresh-and-done message and the "no changes" message in finally.
				bool tool_setting_flg = false;
				bool notice_flg = false;
				string tool_name = Application.ProductName;

				try
				{
					// One message box is reused for every prompt, so its three button captions are
					// reassigned before each Show.
					common_form.ButtonTextCustomizableMessageBox btcmb = new common_form.ButtonTextCustomizableMessageBox();
					btcmb.ButtonText.Yes = "設定";
					btcmb.ButtonText.No = "解除";
					btcmb.ButtonText.Cancel = "キャンセル";
					msg = "関連付けの設定もしくは解除を実施しますか？\n\n※管理者権限で実行する必要があります";
					ret = btcmb.Show(msg, "関連付け", MessageBoxButtons.YesNoCancel);
					// Yes sets associations and No removes them. Cancel or closing the box falls
					// straight to finally, which reports no changes.
					if (ret == DialogResult.Yes)
					{
						btcmb.ButtonText.Yes = "全て";
						btcmb.ButtonText.No = "個別";
						btcmb.ButtonText.Cancel = "キャンセル";
						msg = "現状、チェックされている拡張子全ての関連付けを行いますか？\n個別に関連付けを行いますか？\n\n※個別に行う場合、チェックされている拡張子毎にメッセージボックスが表示されます。";
						ret = btcmb.Show(msg, "関連付け", MessageBoxButtons.YesNoCancel);

						if (ret == DialogResult.Cancel)
						{
							return;
						}
						// Yes skips the per-extension prompts. Cancel has already returned, so
						// only Yes and No reach here.
						bool all_setting_flg = false;
						if (ret == DialogResult.Yes)
						{
							all_setting_flg = true;
						}
						else if (ret == DialogResult.No)
						{
							all_setting_flg = false;
						}

						// 関連付け
						for (int i = 0; i < ext_items.Count; i++)
						{
							var ext_data = ext_items[i];
							if (ext_data.exec_flg)
							{
								bool double_flg = false;
								// An extension is skipped when an earlier enabled entry has the
								// same name regardless of case; for example, with ".zip" enabled
								// at index 2 and ".ZIP" enabled at index 5, only index 2 is
								// processed.
								for (int j = 0; j < i; j++)
								{
									if (ext_data.extension.ToLower() == ext_items[j].extension.ToLower() && ext_items[j].exec_flg)
									{
										double_flg = true;
										break;
									}
								}
								if (!double_flg)
								{
									string ext_association = common_association.get_extension_association(ext_data.extension);
									bool association_flg = false;
									// A null result means the extension has no association yet. If
									// it already points to this tool it is skipped. Otherwise
									// association_flg tells set_extension_association that an
									// existing association is being replaced.
									if (ext_association != null)
									{
										if (ext_association == tool_name)
										{
											continue;
										}
										association_flg = true;
									}
									if (!all_setting_flg)
									{
										btcmb.ButtonText.Yes = "設定";
										btcmb.ButtonText.No = "次へ";
										btcmb.ButtonText.Cancel = "キャンセル";
										msg = "拡張子「" + ext_data.extension + "」の関連付けを行いますか？";
										ret = btcmb.Show(msg, "関連付け", MessageBoxButtons.YesNoCancel);

										if (ret == DialogResult.Cancel)
										{
											return;
										}
										if (ret == DialogResult.No)
										{
											continue;
										}
									}
									// The tool itself is registered just before the first
									// extension is set; if that fails, the whole run stops and no
									// extension is changed.
									if (!tool_setting_flg)
									{
										if (!common_association.set_tool_association())
										{
											msg = "ツールの設定に失敗しました。";
											MessageBox.Show(msg, "関連付けエラー", MessageBoxButtons.OK);
											return;
										}
										notice_flg = true;
										tool_setting_flg = true;
									}
									// A failure for one extension is reported and the loop goes on
									// to the next one, so a run can end partly applied.
									if (!common_association.set_extension_association(ext_data.extension, association_flg))
									{
										msg = "拡張子「" + ext_data.extension + "」の関連付けに失敗しました。";
										MessageBox.Show(msg, "関連付けエラー", MessageBoxButtons.OK);
									}
									else
									{
										notice_flg = true;
									}
								}
							}
						}
						// 拡張子が一つも選択されていない場合
						if (!tool_setting_flg)
						{
							// Quoted executable path followed by a quoted %1. When nothing was set
							// in this run, the user is offered tool-only registration only if the
							// stored tool command is missing or differs from this string.
							string assoc_param = "\"" + Application.ExecutablePath + "\" \"%1\"";
							string tool_association = common_association.get_tool_association();
							if ((tool_association == null) || assoc_param != tool_association)
							{
								msg = "関連付けを行いませんでした。\nツールの情報のみ追加しますか？";
								ret = System.Windows.Forms.MessageBox.Show(msg, "関連付け", System.Windows.Forms.MessageBoxButtons.YesNo);
								if (ret == DialogResult.Yes)
								{
									if (!common_association.set_tool_association())
									{
										msg = "ツールの設定に失敗しました。";
										MessageBox.Show(msg, "関連付けエラー", MessageBoxButtons.OK);
										return;
									}
									notice_flg = true;
									return;
								}
							}
						}
					}
					else if (ret == DialogResult.No)
					{
						// Stays true only if every extension owned by the tool was removed; a user
						// skip or a failed removal clears it. If no extension was associated, it
						// stays true and the tool-removal prompt still appears.
						bool all_delete_flg = true;
						bool all_setting_flg = false;
						// With no tool registration stored there is nothing to remove, so the
						// method returns and finally reports no changes.
						if (string.IsNullOrEmpty(common_association.get_tool_association()))
						{
							msg = "関連付けの設定はされていません。";
							MessageBox.Show(msg, "関連付けの解除エラー", MessageBoxButtons.OK);
							return;
						}
						btcmb.ButtonText.Yes = "全て";
						btcmb.ButtonText.No = "個別";
						btcmb.ButtonText.Cancel = "キャンセル";
						msg = "全ての関連付けを解除しますか？\n個別に関連付けを解除しますか？\n\n※個別に行う場合、拡張子毎にメッセージボックスが表示されます。";
						ret = btcmb.Show(msg, "関連付けの解除", MessageBoxButtons.YesNoCancel);

						if (ret == DialogResult.Cancel)
						{
							return;
						}
						if (ret == DialogResult.Yes)
						{
							all_setting_flg = true;
						}
						else if (ret == DialogResult.No)
						{
							all_setting_flg = false;
						}
						for (int i = 0; i < ext_items.Count; i++)
						{
							var ext_data = ext_items[i];
							bool double_flg = false;
							// Unlike the set branch, this duplicate check ignores exec_flg, so
							// unchecked entries are also candidates for removal.
							for (int j = 0; j < i; j++)
							{
								if (ext_data.extension.ToLower() == ext_items[j].extension.ToLower())
								{
									double_flg = true;
									break;
								}
							}
							if (!double_flg)
							{
								// Only extensions whose current association equals the product
								// name are touched; associations to other programs are left alone.
								if (common_association.get_extension_association(ext_data.extension) == tool_name)
								{
									if (!all_setting_flg)
									{
										btcmb.ButtonText.Yes = "解除";
										btcmb.ButtonText.No = "次へ";
										btcmb.ButtonText.Cancel = "キャンセル";
										msg = "拡張子「" + ext_data.extension + "」の関連付けの解除を行いますか？";
										ret = btcmb.Show(msg, "関連付けの解除", MessageBoxButtons.YesNoCancel);
										if (ret == DialogResult.Cancel)
										{
											return;
										}
										if (ret == DialogResult.No)
										{
											all_delete_flg = false;
											continue;
										}
									}
									// On failure the user is told and the loop continues with the
									// next extension; the tool-removal prompt is then withheld.
									if (!common_association.del_extension_association(ext_data.extension))
									{
										msg = "拡張子「" + ext_data.extension + "」の関連付けの解除に失敗しました。";
										MessageBox.Show(msg, "関連付けエラー", MessageBoxButtons.OK);
										all_delete_flg = false;
									}
									else
									{
										notice_flg = true;
									}
								}
							}
						}
						if (all_delete_flg)
						{
							msg = "全ての関連付けを削除しました。\nツールの情報も削除しますか？\n\n※削除すると関連付けや既定のアプリで選択肢として表示されなくなります。";
							ret = System.Windows.Forms.MessageBox.Show(msg, "関連付け解除", System.Windows.Forms.MessageBoxButtons.YesNo);
							if (ret == DialogResult.Yes)
							{
								if (!common_association.del_tool_association())
								{
									msg = "ツールの設定の削除に失敗しました。";
									MessageBox.Show(msg, "関連付けエラー", MessageBoxButtons.OK);
									return;
								}
								notice_flg = true;
							}
						}
					}
				}
				finally
				{
					if (notice_flg)
					{
						// エクスプローラの再起動
						for (int i = 0; i < 10; i++)
						{
							// Runs ten times with a 50 ms pause after each call, so the user waits
							// at least about half a second plus the command run times before the
							// message appears.
							common_file.command_exec("RUNDLL32.EXE", "user32.dll,UpdatePerUserSystemParameters 1, True");
							common.Delay(50);
						}
						msg = "関連付けの処理が完了しました。\n\n反映されない場合、OSを再起動してください。";
						MessageBox.Show(msg, "関連付け完了", MessageBoxButtons.OK);
					}
					else
					{
						msg = "関連付けの処理が完了しました。\n変更はありません。";
						MessageBox.Show(msg, "関連付け完了", MessageBoxButtons.OK);
					}
				}
			}

			//
			// FUNCTION: 関連付けボタンの押下
			//
			private void Association_Button_Click(object sender, EventArgs e)
			{
				Association();
			}

			//
			// FUNCTION: サンプル追加ボタンの押下
			//
			private void Sample_Button_Click(object sender, EventArgs e)
			{
				// One list is reused for every sample: it is filled with six commands, passed on,
				// then cleared before the next sample.
				List<string> param = new List<string>();
				try
				{
					DialogResult ret;
					string msg;
					common_form.ButtonTextCustomizableMessageBox btcmb = new common_form.ButtonTextCustomizableMessageBox();
					btcmb.ButtonText.Yes = "追加";
					btcmb.ButtonText.No = "次へ";
					btcmb.ButtonText.Cancel = "キャンセル";

					msg = "サンプルとして、「UNLHA32」の設定が追加されます。\n既に設定されている場合、状態が更新されます。\nよろしいですか？";
					ret = btcmb.Show(msg, "DLL・拡張子設定追加確認", System.Windows.Forms.MessageBoxButtons.YesNoCancel);
					if (DialogResult.Yes == ret)
					{
						// Commands are added in Para_Kind_Index order: extract all, extract one,
						// compress, add, delete, rename. The leading marker characters are part of
						// the stored string and are kept as written.
						param.Add(@"①:x -d1 [ARC] [DEST_DIR_S]");
						param.Add(@"x -d1 [ARC] [DEST_DIR_S] [TARGET]");
						param.Add(@"a -d1 [ARC] [PATH_BASE_S] [PATH]");
						param.Add(@"a -d1 [ARC] -jb[ARC_BASE] [PATH_BASE_S] [PATH]");
						param.Add(@"②①:d -d1 [ARC] [TARGET]");
						// Slots for operations the DLL is not set up for are filled with
						// unsurport_str, so every list still has six entries.
						param.Add(unsurport_str);
						add_extension_dll_data("UNLHA32.DLL", "Unlha", string.Empty, param, ".lzh", true, false, false, null, false, true);
						param.Clear();
					}
					else if (DialogResult.Cancel == ret)
					{
						return;
					}

					msg = "サンプルとして、「7-zip32」の設定が追加されます。\n既に設定されている場合、状態が更新されます。\nよろしいですか？";
					ret = btcmb.Show(msg, "DLL・拡張子設定追加確認", System.Windows.Forms.MessageBoxButtons.YesNoCancel);
					if (DialogResult.Yes == ret)
					{
						param.Add(@"①：x [ARC] -p[PASSWORD] -o[DEST_DIR]");
						param.Add(@"x [ARC] -p[PASSWORD] -o[DEST_DIR] [TARGET]");
						param.Add(@"a [ARC] -p[PASSWORD] [PATH_BASE_S] [PATH_AST]");
						param.Add(@"a [ARC] -p[PASSWORD] [PATH_BASE_S] [PATH_AST]");
						param.Add(@"d [ARC] -p[PASSWORD] [TARGET] -ms=off");
						param.Add(unsurport_str);
						add_extension_dll_data("7-zip32.DLL", "SevenZip", string.Empty, param, ".7z", true, false, false, null, false, true);
						// After the .7z entry is added, only the delete command is replaced,
						// dropping "-ms=off", and the same list is used for .zip; that entry is
						// added with exec_flg false.
						param[(int)Para_Kind_Index.del] = @"d [ARC] -p[PASSWORD] [TARGET]";
						add_extension_dll_data("7-zip32.DLL", "SevenZip", string.Empty, param, ".zip", false, false, false, null, false, true);
						param.Clear();
					}
					else if (DialogResult.Cancel == ret)
					{
						return;
					}

					msg = "サンプルとして、「tar32」の設定が追加されます。\n既に設定されている場合、状態が更新されます。\nよろしいですか？";
					ret = btcmb.Show(msg, "DLL・拡張子設定追加確認", System.Windows.Forms.MessageBoxButtons.YesNoCancel);
					if (DialogResult.Yes == ret)
					{
						param.Add(@"①：-xvf [ARC] [DEST_DIR_S]");
						param.Add(@"-xvf [ARC] [DEST_DIR_S] [TARGET_AST]");
						// Compress is set but add, delete and rename are not. The same list serves
						// all four tar32 extensions, of which only .rpm is added disabled.
						param.Add(@"①：-cvf [ARC] [PATH_BASE_S] [PATH]");
						param.Add(unsurport_str);
						param.Add(unsurport_str);
						param.Add(unsurport_str);
						add_extension_dll_data("tar32.DLL", "Tar", string.Empty, param, ".gz", true, false, false, null, false, true);
						add_extension_dll_data("tar32.DLL", "Tar", string.Empty, param, ".tar", true, false, false, null, false, true);
						add_extension_dll_data("tar32.DLL", "Tar", string.Empty, param, ".rpm", false, false, false, null, false, true);
						add_extension_dll_data("tar32.DLL", "Tar", string.Empty, param, ".tgz", true, false, false, null, false, true);
						param.Clear();
					}
					else if (DialogResult.Cancel == ret)
					{
						return;
					}

					msg = "サンプルとして、「UnIso32」の設定が追加されます。\n既に設定されている場合、状態が更新されます。\nよろしいですか？";
					ret = btcmb.Show(msg, "DLL・拡張子設定追加確認", System.Windows.Forms.MessageBoxButtons.YesNoCancel);
					if (DialogResult.Yes == ret)
					{
						param.Add(@"①：x [ARC] [DEST_DIR_S]");
						param.Add(@"x [ARC] [DEST_DIR_S] [TARGET]");
						param.Add(unsurport_str);
						param.Add(unsurport_str);
						param.Add(unsurport_str);
						param.Add(unsurport_str);
						add_extension_dll_data("UnIso32.DLL", "UnIso", string.Empty, param, ".iso", true, false, true, null, false, true);
						param.Clear();
					}
					else if (DialogResult.Cancel == ret)
					{
						return;
					}

					msg = "サンプルとして、「UNRAR32」の設定が追加されます。\n既に設定されている場合、状態が更新されます。\nよろしいですか？";
					ret = btcmb.Show(msg, "DLL・拡張子設定追加確認", System.Windows.Forms.MessageBoxButtons.YesNoCancel);
					if (DialogResult.Yes == ret)
					{
						param.Add(@"①：-x -p[PASSWORD] [ARC] [DEST_DIR_S] *");
						param.Add(@"-x -s -r -p[PASSWORD] [ARC] [DEST_DIR_S] [TARGET_AST]");
						param.Add(unsurport_str);
						param.Add(unsurport_str);
						param.Add(unsurport_str);
						param.Add(unsurport_str);
						// ".part[num]" is passed as the split-volume naming pattern for this
						// extension, just as "[num].cab" is for cab32 below.
						add_extension_dll_data("UNRAR32.DLL", "Unrar", string.Empty, param, ".rar", false, false, true, ".part[num]", false, true);
						param.Clear();
					}
					else if (DialogResult.Cancel == ret)
					{
						return;
					}

					msg = "サンプルとして、「cab32」の設定が追加されます。\n既に設定されている場合、状態が更新されます。\nよろしいですか？";
					ret = btcmb.Show(msg, "DLL・拡張子設定追加確認", System.Windows.Forms.MessageBoxButtons.YesNoCancel);
					if (DialogResult.Yes == ret)
					{
						param.Add(@"-x [ARC] [DEST_DIR]");
						param.Add(@"-x [ARC] [DEST_DIR] [TARGET_AST]");
						param.Add(@"①：-a -r [ARC] [PATH_BASE_S] [PATH_AST_AST]");
						param.Add(unsurport_str);
						param.Add(unsurport_str);
						param.Add(unsurport_str);
						add_extension_dll_data("cab32.DLL", "Cab", string.Empty, param, ".cab", false, false, false, @"[num].cab", false, true);
						param.Clear();
						// Returning after the last sample skips nothing; a No on this prompt
						// reaches the same end.
						return;
					}
				}
				finally
				{
					// Runs on every exit, including the early returns on Cancel, so the list is
					// always emptied.
					param.Clear();
					param = null;
				}
			}
		}


		//
		// デリゲート
		//
		public delegate void change_flg_proc_Callback(bool flg);

		//
		// デリゲート
		//
		public delegate void comp_end_callback(bool ret);

		//
		// ENUM: コマンドラインクラスでのインデックス
		//
		private enum setting_order
		{
			/// <summary>
			/// Fixed positions for the settings of one DLL and extension record. The nine scalar
			/// settings take 0–8 and param, the command list, is last at 9.
			/// </summary>
			dll_name = 0,		// DLL名称
			func_name,			// DLL内に利用されてる関数名
			dll_path,			// DLLパス
			extension,			// 拡張子
			exec_flg,			// 展開・圧縮を処理するかのフラグ
			priority_flg,		// xmlのみ優先的に扱うかのフラグ
			read_onry_flg,		// 読み取り専用フラグのフラグ
			comp_ext_flg,		// 拡張子名に依存した圧縮ファイル(xxx.exe.xmlの様なXMLがデータにもなるEXEの様な実行ファイル)
			division_str,		// 分割圧縮ファイルの場合(zipで言うと末尾に".zxx"ているものの"zxx"部分)
			param				// 圧縮解凍でDLLのパラメータに指定するコマンドライン
		};
	}
}
