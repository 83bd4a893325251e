/*
 * Keeps a registry of archive formats for compressing and extracting, and builds the WinForms
 * controls that show and edit it. The registry is two lists: DLL entries and extension entries,
 * linked by a DLL kind number. The constructor takes the host controls and callback from
 * Init_Data, builds the settings panel, registers the fixed zip, cab and rar entries, and draws
 * one checkbox and label per extension. Path lookups go from the file extension through
 * get_extension_item, which filters by mode, enabled flag and dll_viable_check, to the matching
 * Dll_Data. All additions and updates pass through add_extension_dll_data: silently while
 * set_setting_all loads saved lines with init_flg true, and with dialogs from the Add button after
 * set_setting_all ends the initial phase.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.VisualBasic.FileIO;

namespace SelbeZa
{
    partial class common_compress
    {
        #region クラス
        /// <summary>
        /// 圧縮・解凍情報データ
        /// </summary>
        private partial class Compress_Data
        {
            /// <summary>
            /// Order matters here: an entry's index sets its cell in the checkbox grid, the first
            /// three are the fixed entries that Del_Button_Click refuses to remove, and
            /// get_extension_item scans from the end so later entries win ties.
            /// </summary>
            public List<Compress_Data.Ext_Data> ext_items = new List<Compress_Data.Ext_Data>();
            /// <summary>
            /// One entry per DLL kind; get_dll_item searches it linearly and returns the first
            /// entry whose kind matches.
            /// </summary>
            public List<Compress_Data.Dll_Data> dll_items = new List<Compress_Data.Dll_Data>();

            /// <summary>
            /// 圧縮・解凍情報コンストラクタ
            /// </summary>
            /// <param name="init_data">初期処理設定データクラス</param>
            public Compress_Data(Init_Data init_data)
            {
                // These fields must be set before setting_erea_create, which reads setting_area
                // and toolTip to size the panel and attach hints.
                ext_checkBox_area = init_data.ext_checkBox_area;
                setting_area = init_data.setting_area;
                toolTip = init_data.toolTip;
                change_callback = init_data.callback;
                comp_ext_area = init_data.comp_ext_area;

                // Builds the DLL and extension input panel; the input controls are created even
                // when setting_area is null, so later handlers can always use them.
                setting_erea_create();

                // Six parameter lines, one per slot described by Para_Kind_Description; the same
                // list object is refilled for each of the three fixed formats below.
                List<string> param = new List<string>();
                param.Add(unneed_str);
                param.Add(unneed_str);
                param.Add(unneed_str);
                param.Add(unneed_str);
                param.Add(unneed_str);
                param.Add(unneed_str);

                //固定機能 Zip
                dll_items.Add(new Compress_Data.Dll_Data((int)Dll_Kind.zip, false, "固定機能：Zip", unneed_str, unneed_str, false));
                // Zip is registered enabled and without a split-file pattern, so it is available
                // for both compressing and extracting from the start.
                ext_items.Add(new Compress_Data.Ext_Data(
                    ".zip",
                    true,
                    (int)Dll_Kind.zip,
                    param,
                    false,
                    false,
                    null
                    ));

                // For CAB the last three slots hold unsurport_str instead of unneed_str, and the
                // entry below starts disabled with the split pattern "[num].cab".
                param.Clear();
                param.Add(unneed_str);
                param.Add(unneed_str);
                param.Add(unneed_str);
                param.Add(unsurport_str);
                param.Add(unsurport_str);
                param.Add(unsurport_str);

                //固定機能 CAB
                dll_items.Add(new Compress_Data.Dll_Data((int)Dll_Kind.cab, false, "固定機能：CAB", unneed_str, unneed_str, false));
                ext_items.Add(new Compress_Data.Ext_Data(
                    ".cab",
                    false,
                    (int)Dll_Kind.cab,
                    param,
                    false,
                    false,
                    "[num].cab"
                    ));

                // The rar command lines use bracketed placeholders such as [ARC], [PASSWORD] and
                // [PATH]; the DLL-name edit path checks user text against the names in
                // Para_Name_str.
                param.Clear();
                param.Add(unneed_str);
                param.Add(unneed_str);
                param.Add("②①：a [ARC] -m5 -p[PASSWORD] -r -ep1 [PATH]");
                param.Add("②①：a [ARC] -m5 -p[PASSWORD] -r -ap[ARC_BASE] -ep1 [PATH]");
                param.Add("②①：d [ARC] [TARGET]");
                param.Add("rn [ARC] [SRC] [DEST]");

                //固定機能 Rar
                dll_items.Add(new Compress_Data.Dll_Data((int)Dll_Kind.rar, true, "UnRAR.DLL", "RAR", string.Empty, false));
                // Rar is registered enabled with the split pattern ".part[num]"; for compressing,
                // dll_viable_check decides its availability separately through
                // get_exe_path_for_dll.
                ext_items.Add(new Compress_Data.Ext_Data(
                    ".rar",
                    true,
                    (int)Dll_Kind.rar,
                    param,
                    false,
                    false,
                    ".part[num]"
                    ));

                // The first registered extension, ".zip", becomes the default compress choice;
                // during the initial phase comp_ext_area_update selects comp_ext_str when it adds
                // items.
                comp_ext_str = ext_items[0].extension;

                // Draws the three fixed entries; init_flg is still true here, so the compress
                // ComboBox is asked to select comp_ext_str.
                disp_all_CheckBox();

                // Clears and drops the local list after the three registrations.
                param.Clear();
                param = null;
            }

            /// <summary>
            /// 拡張子に対するDLL種類取得
            /// </summary>
            /// <param name="path">対象のファイルのパス</param>
            /// <param name="comp_flg">true:圧縮時 / false:解凍時</param>
            /// <param name="all_flg">true:実行フラグに関わらず、拡張子のDLL種類を取得する。</param>
            /// <returns>DLL種類</returns>
            public int get_dll_kind(string path, bool comp_flg = false, bool all_flg = false)
            {
                // Returns -1 when no usable entry matches; for example "notes.txt" has no
                // registered extension, so the result is -1.
                int ret = -1;

                Ext_Data ext_info = get_extension_item(path, comp_flg, all_flg);

                if (ext_info != null) ret = ext_info.dll_kind;

                return ret;
            }

            /// <summary>
            /// DLLが格納対象で実行可能な状態にあるか確認
            /// </summary>
            /// <param name="dll_kind">チェック対象のDLL種類</param>
            /// <param name="comp_flg">圧縮・解凍の判定処理を行うかどうか</param>
            /// <returns>true:DLLが格納対象で実行可能な状態にある / false:DLLが格納対象ではない、若しくは実行可能な状態にない</returns>
            public bool dll_viable_check(int dll_kind, bool comp_flg)
            {
                // Decides whether a DLL kind can run. Compressing with rar depends only on whether
                // get_exe_path_for_dll returns a path. Every other case looks at the Dll_Data:
                // viable when dll_use is false (a built-in function) or when exist is true.
                bool ret = false;

                // Both operands are plain bools, so the non-short-circuit & gives the same result
                // as &&.
                if (comp_flg & dll_kind == (int)Dll_Kind.rar)
                {
                    //unrar.dllでの圧縮時
                    if (!string.IsNullOrEmpty(get_exe_path_for_dll(get_dll_item((int)Dll_Kind.rar), UnRAR.exec_file_name, @"WinRAR\shell\open\command", string.Empty)))
                    {
                        //Winrarからパスの取得ができた場合は有効化する

                        return true;
                    }
                    // With rar in compress mode the Dll_Data exist flag is never consulted; only
                    // the executable path lookup decides.
                    return false;
                }

                // Looked up by kind number; get_dll_item returns the first entry with that kind.
                Dll_Data this_dll_data = get_dll_item(dll_kind);

                // Example: a user DLL with dll_use true and exist false gives false, so its
                // extensions are skipped by get_extension_item.
                if ((this_dll_data.dll_use == false) | (this_dll_data.exist == true))
                {
                    ret = true;
                }

                return ret;
            }

            /// <summary>
            /// DLL種類から、対象のDLL情報データを取得
            /// </summary>
            /// <param name="dll_kind">DLL種類情報</param>
            /// <returns>取得したDLL情報データ</returns>
            public Dll_Data get_dll_item(int dll_kind)
            {
                // Returns null when no entry has the given kind.
                Dll_Data ret = null;

                foreach (Dll_Data dll_data in dll_items)
                {
                    if (dll_data.dll_kind == dll_kind)
                    {
                        ret = dll_data;
                        break;
                    }
                }

                return ret;
            }

            /// <summary>
            /// 対象ファイルから、対象のDLL情報データを取得
            /// </summary>
            /// <param name="path">対象ファイルのパス</param>
            /// <param name="comp_flg">true：圧縮時 / false：解凍時</param>
            /// <returns>取得したDLL情報データ</returns>
            public Dll_Data get_dll_item(string path, bool comp_flg = false)
            {
                // Combines the path lookup with the kind lookup, so it is null whenever
                // get_extension_item finds no usable entry for the path.
                Dll_Data ret = null;

                Ext_Data ex_data = get_extension_item(path, comp_flg);

                if (ex_data != null)
                {
                    ret = get_dll_item(ex_data.dll_kind);
                }

                return ret;
            }

            /// <summary>
            /// 対象ファイルから拡張子情報データを取得
            /// </summary>
            /// <param name="path">対象ファイルのパス</param>
            /// <param name="comp_flg">圧縮・解凍の判定処理を行うかどうか</param>
            /// <param name="all_flg">true:実行フラグに関わらず、拡張子を取得する。</param>
            /// <returns>取得した拡張子情報データ</returns>
            public Ext_Data get_extension_item(string path, bool comp_flg = false, bool all_flg = false)
            {
                // A null or empty path yields null before any extension parsing.
                if (string.IsNullOrEmpty(path)) return null;

                Ext_Data ret = null;

                // Path.GetExtension keeps the leading dot, for example "data.RAR" gives ".RAR",
                // which matches the stored ".rar" because both sides are lowercased below.
                string ext = Path.GetExtension(path);

                // Scans from the newest entry backward. The first usable non-priority match is
                // kept, so the latest registration wins. A usable priority match replaces it and
                // stops the scan. Example: fixed ".rar" at index 2 and a user ".rar" at index 5.
                // The result is index 5 unless index 2 has priority_flg set, in which case index 2
                // is returned.
                for (int ix = ext_items.Count - 1; ix >= 0; ix--)
                {
                    // An entry is skipped when compressing and marked read-only, when disabled
                    // unless all_flg is true, or when dll_viable_check fails for the current mode.
                    Ext_Data ext_info = ext_items[ix];

                    //比較チェック
                    if (ext_info.extension.ToLower() == ext.ToLower())
                    {
                        //圧縮・解凍確認
                        if ((comp_flg & ext_info.read_onry_flg) == false)
                        {
                            //有効フラグ

                            if ((all_flg == true) | (ext_info.exec_flg == true))
                            {
                                //DLLビアブルチェック
                                if (dll_viable_check(ext_info.dll_kind, comp_flg))
                                {
                                    // add_extension_dll_data clears priority on every other entry
                                    // with the same extension when it sets one, so a priority hit
                                    // can end the scan at once.
                                    if (ext_info.priority_flg)
                                    {
                                        //優先フラグチェック

                                        ret = ext_info;
                                        break;
                                    }
                                    else
                                    {
                                        if (ret == null)
                                        {
                                            ret = ext_info;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                return ret;
            }

            /// <summary>
            /// DLL種類に登録されている全ての拡張子情報データを取得
            /// </summary>
            /// <param name="dll_kind">取得する拡張子のDLL種類</param>
            /// <returns>取得した拡張子情報データ</returns>
            public List<Ext_Data> get_all_extension_data(int dll_kind)
            {
                // Results keep registration order; an unknown kind returns an empty list, never
                // null.
                List<Ext_Data> ret = new List<Ext_Data>();

                foreach (Ext_Data data in ext_items)
                {
                    if (data.dll_kind == dll_kind)
                    {
                        ret.Add(data);
                    }
                }

                return ret;
            }

            /// <summary>
            /// 対象のファイルに対して、実行可能状態の有無確認
            /// </summary>
            /// <param name="path">設定したパス</param>
            /// <param name="comp_flg">true:圧縮時 / false：解凍時</param>
            /// <returns>true：実行可能状態に存在している / false：実行可能状態に存在していない</returns>
            public bool extension_exec_check(string path, bool comp_flg)
            {
                // True exactly when get_extension_item finds a usable entry for the path in the
                // given mode, with the enabled flag respected.
                bool ret = false;

                Ext_Data data = get_extension_item(path, comp_flg);
                if (data != null)
                {
                    //読み込み方法の登録を確認できれば判定はOK
                    ret = true;
                }

                return ret;
            }

            /// <summary>
            /// 拡張子情報追加処理
            /// </summary>
            /// <param name="dll_file_name">DLLファイル名</param>
            /// <param name="function_name">関数名</param>
            /// <param name="dll_path">バスからDLLフォルダを除いたフォルダ名、又はパス全体｜設定されていない場合は空文字</param>
            /// <param name="param">実行時パラメータ、設定されていない場合はnull</param>
            /// <param name="extension">拡張子</param>
            /// <param name="exec_flg">実行有効フラグ</param>
            /// <param name="priority_flg">優先フラグ</param>
            /// <param name="read_onry_flg">uncompress only</param>
            /// <param name="division_str">分割文字列</param>
            /// <param name="init_flg">true：初期処理（GUI処理無し） / false;通常時処理</param>
            /// <param name="sample_flg">true：基本設定作成 / false：通常登録</param>
            /// <returns>true：設定成功 / false：設定失敗</returns>
            public bool add_extension_dll_data(string dll_file_name, string function_name, string dll_path, List<string> param, string extension, bool exec_flg, bool priority_flg, bool read_onry_flg, string division_str, bool init_flg, bool sample_flg = false)
            {
                // Adds or updates one DLL and/or extension entry and reports problems through
                // err_msg. init_flg true means loading saved settings: no dialogs, parameter names
                // are rewritten, and fixed entries merge saved parameters. init_flg false means a
                // user edit: parameters are validated, differences are shown, and Yes/No
                // confirmation is asked. The *_update_flg locals collect what changed while the
                // matching entries are found. The changes are applied together after the search.
                bool ret = true;
                int new_dll_kind = -1;
                // Callers read err_msg only after a false return, so it is cleared first and each
                // failure appends a reason.
                err_msg = string.Empty;

                Dll_Data now_data = null;
                Ext_Data now_ext_data = null;

                bool dll_update_flg = false;
                bool dll_path_update_flg = false;
                bool add_dll_flg = false;
                bool add_ext_flg = true;
                bool para_update_flg = false;
                bool priority_update_flg = false;
                bool read_onry_update_flg = false;
                bool exec_flg_update_flg = false;
                bool division_str_update_flg = false;

                // Without a DLL name there is nothing to match or create, so the call fails at
                // once.
                if (string.IsNullOrEmpty(dll_file_name))
                {
                    err_msg += "DLL名が指定されていません。\n";
                    return false;
                }

                if (param != null)
                {
                    // During loading each line goes through every Para_Name_Change pair, replacing
                    // change_str[0] with change_str[1]. The caller's list is edited in place.
                    if (init_flg)
                    {
                        //登録の際に文字列を置き換える

                        //パラメータ文字列置き換え
                        for (int ix = 0; ix < param.Count; ix++)
                        {
                            foreach (string[] change_str in Para_Name_Change)
                            {
                                param[ix] = param[ix].Replace(change_str[0], change_str[1]);
                            }
                        }
                    }
                    else
                    {
                        //パラメータチェック

                        if (param.Count > Para_Kind_Description.Length)
                        {
                            // Lines beyond Para_Kind_Description.Length are tolerated only if
                            // empty. Example: with six slots, an eighth line "x" produces "8行目：x",
                            // because the line number is the index plus one, and the call fails.
                            string comp_remain = string.Empty;

                            for (int ix = Para_Kind_Description.Length; ix < param.Count; ix++)
                            {
                                if (param[ix] != string.Empty)
                                {
                                    comp_remain += (ix + 1).ToString() + "行目：" + param[ix] + "\n";
                                }
                            }

                            if (comp_remain != string.Empty)
                            {
                                err_msg += "パラメータの設定数（正常：" + Para_Kind_Description.Length + "個）が不適切です。\n" + comp_remain;
                                return false;
                            }

                            //初期状態で追加されていない参数は「なし」として取り扱います
                            while (Para_Kind_Description.Length < param.Count)
                            {
                                // Trailing empty lines are dropped so the list never has more than
                                // Para_Kind_Description.Length lines.
                                param.RemoveAt(Para_Kind_Description.Length);
                            }
                        }

                        //パラメータ文字判定
                        string not_sport_para = string.Empty;
                        // Each line has every known placeholder name removed; param_remain_check
                        // then reports whatever is left that it does not accept, and each report
                        // is prefixed with its 1-based line number.
                        for (int ix = 0; ix < param.Count; ix++)
                        {
                            string para = param[ix];
                            //文字列から種類を調査してチェック
                            foreach (string str in Para_Name_str)
                            {
                                para = para.Replace(str, "");
                            }

                            // A non-empty result means the line contains unsupported text.
                            string check_result = param_remain_check(para);

                            if (string.IsNullOrEmpty(check_result) == false)
                            {
                                //異常の場合
                                not_sport_para += (ix + 1) + "行目：" + check_result;
                            }
                        }

                        // All bad lines are gathered before failing, so the user sees every
                        // unsupported line at once.
                        if (not_sport_para != string.Empty)
                        {
                            err_msg += "以下のパラメータは対応しておりません。\n\n" + not_sport_para;
                            return false;
                        }
                    }
                }

                //拡張子情報の登録

                //DLL種類探索
                foreach (Dll_Data dll_data in dll_items)
                {
                    // DLLs are matched by file name, ignoring case. Only the first match is
                    // processed, because the loop breaks after handling it.
                    if (dll_data.dll_file_name.ToLower() == dll_file_name.ToLower())
                    {
                        now_data = dll_data;
                        new_dll_kind = dll_data.dll_kind;

                        // An empty function name skips both the function and the path comparison,
                        // so only the extension part is considered for this DLL.
                        if (!string.IsNullOrEmpty(function_name))
                        {
                            #region ファンクション・DLLパス

                            string update_check_str = string.Empty;

                            //固定の優劣のチェックを行う
                            if (dll_data.function_name != function_name)
                            {
                                // unneed_str marks the function of a fixed entry: a user DLL may
                                // not take it, and a fixed entry may not change away from it.
                                if (function_name == unneed_str)
                                {
                                    err_msg += "固定機能以外でファンクションに「" + function_name + "」を設定することはできません。";
                                    return false;
                                }
                                else if (dll_data.function_name == unneed_str)
                                {
                                    err_msg += "固定機能のファンクションを「" + unneed_str + "」から変更することはできません。";
                                    return false;
                                }
                                update_check_str += "ファンクション名：" + dll_data.function_name + " → " + function_name + "\n";

                                dll_update_flg = true;
                            }

                            // object.Equals treats null and an empty string as different, so a
                            // saved empty path against a null path counts as a change. Sample
                            // registrations never compare paths.
                            if (!sample_flg && (!object.Equals(dll_data.dll_path, dll_path)))
                            {
                                update_check_str += "DLLパス：" + dll_data.dll_path + " → " + (dll_path != null ? dll_path : "未設定") + "\n";

                                dll_path_update_flg = true;
                            }

                            // These checks apply only to user edits. Zip and CAB allow no function
                            // or path change at all. Rar allows a path change but not a function
                            // change.
                            if ((dll_update_flg | dll_path_update_flg) & (!init_flg))
                            {
                                if (dll_data.dll_kind == (int)Dll_Kind.zip | dll_data.dll_kind == (int)Dll_Kind.cab)
                                {
                                    err_msg += "固定機能のため、「ファンクション」、「DLLのパス」は更新できません。\n";
                                    return false;
                                }
                                else if (dll_data.dll_kind == (int)Dll_Kind.rar & dll_update_flg)
                                {
                                    err_msg += "固定機能のため、「ファンクション」は更新できません。\n";
                                    return false;
                                }

                                update_check_str = "DLL名：" + dll_data.dll_file_name + "の設定において、以下の設定が変更されています。更新しますか？\n\n" + update_check_str;
                                // Answering No clears both DLL flags, so the stored function and
                                // path stay as they are; extension processing still continues.
                                if (DialogResult.Yes == MessageBox.Show(update_check_str, "DLL情報更新確認", MessageBoxButtons.YesNo))
                                {
                                }
                                else
                                {
                                    dll_path_update_flg = false;
                                    dll_update_flg = false;
                                }
                            }
                            #endregion
                        }

                        // An empty extension means only DLL data is handled; add_ext_flg is then
                        // cleared at the else branch so no extension entry is created.
                        if (string.IsNullOrEmpty(extension) == false)
                        {
                            #region 拡張子判定

                            //拡張子を取得した際の文字の先頭に「.」を付けるため、前に付けます
                            int dot_pos = extension.IndexOf(".");
                            // "rar" becomes ".rar" and ".rar" is kept, but "a.rar" has its dot at
                            // position 1 and is rejected.
                            if (dot_pos == -1)
                            {
                                extension = "." + extension;
                            }
                            else if (dot_pos != 0)
                            {
                                err_msg += "拡張子の「.」の位置が不適切です。\n拡張子：" + extension;
                                return false;
                            }

                            //拡張子種類探索
                            foreach (Ext_Data ext_data in ext_items)
                            {
                                //同じDLLで、同じ拡張子が存在するかどうか
                                if ((ext_data.dll_kind == new_dll_kind) && ext_data.extension.ToLower() == extension.ToLower())
                                {
                                    // The same DLL kind already has this extension, so the call
                                    // updates that entry instead of adding a second one.
                                    now_ext_data = ext_data;
                                    add_ext_flg = false;
                                    string update_check_str = string.Empty;

                                    //削除・作成処理を行うか確認
                                    if (now_ext_data.exec_flg != exec_flg)
                                    {
                                        exec_flg_update_flg = true;
                                    }

                                    // Parameters differ when exactly one side is null, or when
                                    // both exist and the lines are not equal in order, compared
                                    // case-sensitively.
                                    if (((now_ext_data.param == null && param != null) || (now_ext_data.param != null && param == null)) ||
                                        (now_ext_data.param != null && param != null && !now_ext_data.param.SequenceEqual(param)))
                                    {
                                        #region パラメータ係数チェック

                                        //パラメータの内容別の係数チェック
                                        if ((dll_data.dll_kind < (int)Dll_Kind.ATHER) & init_flg)
                                        {
                                            // For fixed kinds during loading, saved lines are
                                            // merged into the current ones. A saved line
                                            // overwrites a slot only when it is non-empty, not
                                            // unneed_str, different, and not the one literal
                                            // excluded below. The stored list is indexed by the
                                            // same positions, so it has to be at least as long as
                                            // param.
                                            if (param != null && param.Count > 0)
                                            {
                                                //初期作成の場合は追記を行う設定になっている

                                                List<string> updata_param = new List<string>(now_ext_data.param);

                                                // Stays false when no saved line replaces anything,
                                                // in which case the fixed defaults remain untouched.
                                                bool update_flg = false;
                                                for (int ix = 0; ix < param.Count; ix++)
                                                {
                                                    if ((param[ix] != string.Empty) &&
                                                        (param[ix] != unneed_str) &&
                                                        (updata_param[ix] != param[ix]) &&
                                                        (param[ix] != "a [ARC] -m5 -p[PASSWORD] [TARGET_AST]"))/* <=文字列をだけで登録しているため削除する*/
                                                    {
                                                        // Example: if slot 3 holds a saved command that
                                                        // differs from the default, that slot takes the
                                                        // saved text and update_flg becomes true.
                                                        updata_param[ix] = param[ix];
                                                        update_flg = true;
                                                    }
                                                }

                                                //アップデートの必要がある
                                                if (update_flg)
                                                {
                                                    // param is refilled with the merged lines because
                                                    // the apply step later copies param into the entry.
                                                    param.Clear();
                                                    param.AddRange(updata_param);
                                                    para_update_flg = true;
                                                }

                                                updata_param.Clear();
                                                updata_param = null;
                                            }
                                        }
                                        else
                                        {
                                            #region 違いの表示

                                            // For user edits and user kinds, a readable difference
                                            // is built for the confirmation dialog. The cases are:
                                            // none to some, some to none, or a per-line comparison
                                            // labelled with Para_Kind_Description.
                                            update_check_str += "パラメータ：\n";
                                            if (((now_ext_data.param == null) || (now_ext_data.param.Count == 0)) && ((param != null) && (param.Count > 0)))
                                            {
                                                update_check_str += "\tなし → あり\n";
                                            }
                                            else if (((now_ext_data.param != null) && (now_ext_data.param.Count > 0)) && ((param == null) || (param.Count == 0)))
                                            {
                                                update_check_str += "\tあり → なし\n";
                                            }
                                            else
                                            {
                                                if (now_ext_data.param != null && param != null)
                                                {
                                                    // Line comparison ignores case, so a case-only
                                                    // change still sets para_update_flg but lists no
                                                    // line in the dialog.
                                                    for (int ix = 0, max = Math.Max(now_ext_data.param.Count, param.Count); ix < max; ix++)
                                                    {
                                                        if ((now_ext_data.param.Count > ix) && (param.Count > ix))
                                                        {
                                                            if (now_ext_data.param[ix].ToLower() != param[ix].ToLower())
                                                            {
                                                                update_check_str += "（" + Para_Kind_Description[ix] + "）";

                                                                update_check_str += now_ext_data.param[ix] + "\n\t → " + param[ix] + "\n";
                                                            }
                                                        }
                                                        else if (now_ext_data.param.Count <= ix)
                                                        {
                                                            update_check_str += "（" + Para_Kind_Description[ix] + "）";
                                                            update_check_str += "なし\n\t → " + param[ix] + "\n";
                                                        }
                                                        else if (param.Count <= ix)
                                                        {
                                                            update_check_str += "（" + Para_Kind_Description[ix] + "）";
                                                            update_check_str += now_ext_data.param[ix] + "\n\t → なし\n";
                                                        }
                                                    }
                                                }
                                            }
                                            #endregion
                                            // Marked as changed even during loading, where the
                                            // update is applied without a dialog.
                                            para_update_flg = true;
                                        }
                                        #endregion
                                    }

                                    // Sample registrations keep the existing priority, read-only
                                    // and split-pattern settings.
                                    if (sample_flg == false)
                                    {
                                        #region 拡張子各設定変更係数チェック

                                        if (now_ext_data.priority_flg != priority_flg)
                                        {
                                            update_check_str += "優先：" + now_ext_data.priority_flg + " → " + priority_flg + "\n";

                                            priority_update_flg = true;
                                        }

                                        if (now_ext_data.read_onry_flg != read_onry_flg)
                                        {
                                            update_check_str += "解凍のみ：" + now_ext_data.read_onry_flg + " → " + read_onry_flg + "\n";

                                            read_onry_update_flg = true;
                                        }

                                        // The [num] rule is enforced only when the entry already
                                        // has a split pattern. The new text must contain
                                        // num_param_str and be longer than it. For example "[num]"
                                        // alone fails, while ".part[num]" passes.
                                        if (now_ext_data.division_str != division_str)
                                        {
                                            if (string.IsNullOrEmpty(now_ext_data.division_str) == false)
                                            {
                                                if ((division_str.IndexOf(num_param_str) == -1) || (division_str.Length <= num_param_str.Length))
                                                {
                                                    err_msg += "分割ファイルの文字列の設定が正しくありません。\n文字列と番号の位置を示す「[num]」記載してください。\n";
                                                    return false;
                                                }
                                            }
                                            update_check_str += "分割ファイルの文字列：" + now_ext_data.division_str + " → " + division_str + "\n";

                                            division_str_update_flg = true;
                                        }
                                        
                                        #endregion
                                    }

                                    // A change to the enabled flag alone does not count here; it
                                    // is applied later through the checkbox. During loading the
                                    // loop ends and the changes are applied without asking.
                                    if (((para_update_flg || priority_update_flg) || (read_onry_update_flg || division_str_update_flg)))
                                    {
                                        //更新の必要があるためループ抜ける

                                        if (init_flg) break;
                                        
                                        //GUIでの確認処理
                                        if ((dll_data.dll_kind == (int)Dll_Kind.zip) | (dll_data.dll_kind == (int)Dll_Kind.cab))
                                        {
                                            #region 固定機能（固定後に実行時パラメータか初期のみのアップデート）
                                            // Zip and CAB may still change priority and split
                                            // pattern, but not their parameters or read-only flag.
                                            if (para_update_flg | read_onry_update_flg)
                                            {
                                                err_msg += "固定機能のため、「パラメータ」、「解凍のみ」は変更できません。\n";
                                                return false;
                                            }

                                            #endregion
                                        }
                                        
                                        update_check_str = "DLL名：" + dll_data.dll_file_name + "、拡張子：" + ext_data.extension + "の設定において、以下の設定が変更されています。更新しますか？\n\n" + update_check_str;

                                        // On No the extension changes are dropped. If the DLL part
                                        // is also unchanged, the call returns true at once, with
                                        // no summary and no callback. Otherwise it goes on to
                                        // apply only the confirmed DLL changes.
                                        if (DialogResult.No == MessageBox.Show(update_check_str, "拡張子情報更新確認", MessageBoxButtons.YesNo))
                                        {
                                            if (!(dll_update_flg | dll_path_update_flg))
                                            {
                                                //DLL情報にアップデートなしなら、処理終了。
                                                return true;
                                            }

                                            priority_update_flg = false;
                                            read_onry_update_flg = false;
                                            para_update_flg = false;
                                            division_str_update_flg = false;
                                            break;
                                        }
                                        break;
                                    }
                                    else
                                    {
                                        //初期処理の場合は、一致する場合があるので、更新なしのみ登録

                                        //初期状態でパラメディの確認を行っていない場合は
                                        if (!exec_flg_update_flg && !dll_path_update_flg && !dll_update_flg & init_flg == false)
                                        {
                                            // Outside loading, re-submitting an existing extension
                                            // with nothing changed (DLL, path and enabled flag
                                            // included) is reported as a duplicate. During loading
                                            // the same case simply ends the search.
                                            err_msg += "同じ拡張子の設定があるため、拡張子の追加ができません。\n拡張子：" + ext_data.extension + "、" + "パラメータ：" + common.listString_to_String(ext_data.param, sep_char);
                                            return false;
                                        }
                                    }

                                    //更新の必要はない
                                    break;
                                }
                            }
                            #endregion
                        }
                        else
                        {
                            add_ext_flg = false;
                        }
                        break;
                    }
                }

                // -1 means no DLL matched by name, so a new DLL kind is created from
                // next_ather_kind.
                if (new_dll_kind == -1)
                {
                    //新たにDLL情報作成

                    new_dll_kind = next_ather_kind;
                    
                    if (string.IsNullOrEmpty(function_name))
                    {
                        err_msg += "ファンクション名が指定されていません。\n";
                        return false;
                    }

                    // Fixed entries are matched by name earlier, so a saved name containing "固定"
                    // that reaches this point matches no current fixed entry and is discarded.
                    if (-1 != dll_file_name.IndexOf("固定"))
                    {
                        err_msg += "DLL「" + dll_file_name + "」" + "ファンクション「" + function_name + "」" + "は固定機能の設定で、プログラムが更新された可能性があります。\nこの設定は破棄されます。優先設定等は変更"+
                            "していた場合は、再度変更してください。";
                        return false;
                    }
                    else if (function_name == unneed_str)
                    {
                        err_msg += "固定機能以外でファンクションに「" + function_name + "」を設定することはできません。";
                        return false;
                    }

                    // Each new DLL takes the current counter, and the counter is then incremented.
                    // Kinds therefore run ATHER, ATHER+1 and so on in creation order.
                    now_data = new Dll_Data(next_ather_kind, true, dll_file_name, function_name, dll_path, true);
                    dll_items.Add(now_data);
                    // The existence check runs right away so the new checkbox and label can show
                    // whether the DLL was found.
                    now_data.exist = SelbeZa.common_dll.exists(dll_file_name, now_data.dll_path, !init_flg);

                    next_ather_kind++;

                    add_dll_flg = true;
                }
                else
                {
                    #region 設定値チェック
                    
                    //指定があれば、上書を行います。
                    if (dll_update_flg)
                    {
                        // Applied only when the change was detected and, for user edits,
                        // confirmed.
                        now_data.function_name = function_name;
                    }

                    if (dll_path_update_flg)
                    {
                        // A new path triggers a fresh existence check, and DLL_CheckBox_Update
                        // then recolours the controls of every extension of this DLL.
                        now_data.dll_path = dll_path;
                        now_data.exist = SelbeZa.common_dll.exists(dll_file_name, now_data.dll_path, !init_flg);
                        DLL_CheckBox_Update(now_data);
                    }
                    #endregion
                }

                if (add_ext_flg)
                {
                    #region 拡張子作成
                    
                    // Zip and CAB keep exactly their one fixed extension each.
                    if ((new_dll_kind == (int)Dll_Kind.zip) | (new_dll_kind == (int)Dll_Kind.cab))
                    {
                        err_msg += "固定機能のため、拡張子情報を追加できません。\n";
                        return false;
                    }

                    // The new entry is appended, so CheckBox_Add places it in the grid cell for
                    // the last index.
                    now_ext_data = new Ext_Data(extension, exec_flg, new_dll_kind, param, priority_flg, read_onry_flg, division_str);
                    ext_items.Add(now_ext_data);

                    //表示の更新を行います。
                    CheckBox_Add(now_data, now_ext_data);
                    #endregion
                }
                else
                {
                    //パラメータの再登録
                    if (para_update_flg)
                    {
                        // The entry receives a new list built from param; when param is null the
                        // entry's parameters stay null.
                        if (now_ext_data.param != null)
                        {
                            now_ext_data.param.Clear();
                            now_ext_data.param = null;
                        }

                        if (param != null && now_ext_data.param == null)
                        {
                            now_ext_data.param = new List<string>(param);
                        }
                    }

                    if (priority_update_flg)
                    {
                        // Setting priority first clears it on every entry with this extension
                        // across all DLLs, which keeps at most one priority entry per extension.
                        if (priority_flg)
                        {
                            foreach (Ext_Data ex_info in ext_items)
                            {
                                if (ex_info.extension.ToLower() == extension.ToLower())
                                {
                                    ex_info.priority_flg = false;
                                }
                            }
                        }

                        now_ext_data.priority_flg = priority_flg;
                    }

                    // Read-only entries cannot compress, so the compress list is rebuilt.
                    if (read_onry_update_flg)
                    {
                        now_ext_data.read_onry_flg = read_onry_flg;

                        comp_ext_area_update(null);
                    }

                    // Changing Checked raises Ex_CheckedChanged, which writes exec_flg, rebuilds
                    // the compress list and calls the callback.
                    if (exec_flg_update_flg)
                    {
                        //無理矢理変更 変更データ処理内で再度呼があるので問題なし
                        now_ext_data.checkBox.Checked = exec_flg;
                    }

                    if (division_str_update_flg)
                    {
                        now_ext_data.division_str = division_str;
                    }
                }

                // During loading nothing is shown. For user edits the summary reports DLL addition
                // or update, and extension addition or parameter and priority update.
                if (init_flg == false)
                {
                    //通常処理の場合は変更を伝える
                    string update_info = string.Empty;

                    if (add_dll_flg)
                    {
                        update_info += "DLL「" + now_data.dll_file_name + "」" + "情報を追加しました。\n";
                    }
                    else if (dll_update_flg | dll_path_update_flg)
                    {
                        update_info += "DLL「" + now_data.dll_file_name + "」" + "情報を更新しました。\n";
                    }

                    if (add_ext_flg)
                    {
                        update_info += "DLL「" + now_data.dll_file_name + "」" + "情報に拡張子「" + now_ext_data.extension + "」情報を追加しました。\n";
                    }
                    else if (para_update_flg | priority_update_flg)
                    {
                        update_info += "DLL「" + now_data.dll_file_name + "」" + "情報の拡張子「" + now_ext_data.extension + "」情報を更新しました。\n";
                    }

                    if (update_info != string.Empty)
                    {
                        MessageBox.Show(update_info, "DLL・拡張子情報追加", MessageBoxButtons.OK);
                    }
                }

                // Every call that reaches the end notifies the host, including silent loads.
                if (change_callback != null) change_callback(true);

                return ret;
            }

            /// <summary>
            /// フォーム上に全情報分の格納・解凍方法選択CheckBox表示処理
            /// </summary>
            /// <returns>true：正常終了 / false：異常終了</returns>
            public bool disp_all_CheckBox()
            {
                // Rebuilds every checkbox and label from scratch, for example after a deletion
                // shifts indices.
                bool ret = false;

                #region 現在フォームオブジェクトをクリア

                // A label always exists alongside its checkbox, so both are removed and disposed
                // together.
                foreach (Ext_Data ex_data in ext_items)
                {
                    if (ex_data.checkBox != null)
                    {
                        ext_checkBox_area.Controls.Remove(ex_data.checkBox);
                        ex_data.checkBox.Dispose();
                        ex_data.checkBox = null;

                        ext_checkBox_area.Controls.Remove(ex_data.dll_label);
                        ex_data.dll_label.Dispose();
                        ex_data.dll_label = null;
                    }
                }

                ext_checkBox_area.Update();

                #endregion

                #region 格納方法選択フォームオブジェクト作成
                // Entries are visited grouped by DLL, but CheckBox_Add positions each one by its
                // ext_items index, so the layout follows ext_items order.
                foreach (Dll_Data dll_info in dll_items)
                {
                    foreach (Ext_Data ext_info in get_all_extension_data(dll_info.dll_kind))
                    {
                        CheckBox_Add(dll_info, ext_info);
                    }
                }
                #endregion

                ext_checkBox_area.Update();

                // Notifies the host after the redraw, even though no data changed.
                if (change_callback != null) change_callback(true);

                return ret;
            }

            #region フォーム関係

            /// <summary>
            /// Next kind number for user DLLs; it only grows, so a kind number is never given out
            /// twice.
            /// </summary>
            private int next_ather_kind = (int)Dll_Kind.ATHER;                                                                      //dll情報の種類　0は固定圧縮　1は固定CAB　2は固定unrar　3以降は任意に追加

            #region phase2用設計

            /// <summary>
            /// True until set_setting_all finishes; it switches add_extension_dll_data and
            /// comp_ext_area_update between loading and user-edit behaviour.
            /// </summary>
            private bool init_flg = true;   //true：初期設定用

            /// <summary>
            /// Compress extension to select: set to ".zip" in the constructor, replaced by a saved
            /// line flagged as selected, and applied once loading ends.
            /// </summary>
            private string comp_ext_str = string.Empty;

            /// <summary>
            /// Joins parameter lines for the parameter text box and for duplicate messages.
            /// </summary>
            public string sep_char = "\r\n";
            #endregion

            /// <summary>
            /// ファンクション位置変更前の表示数を一時記憶
            /// </summary>
            private Point param_location_backup = Point.Empty;

            /// <summary>
            /// ファンクション位置変更前の表示数を一時記憶
            /// </summary>
            private  Size param_size_backup = Size.Empty;
            #endregion

            #region 設定の保存・読込

            /// <summary>
            /// 保存形式の項目区切り文字（1拡張子1行、setting_order順、パラメータは最後に行数分）
            /// </summary>
            private const char setting_sep_char = '\t';

            /// <summary>
            /// 設定リスト取得
            /// </summary>
            /// <returns>拡張子毎の設定文字列リスト</returns>
            public List<string> get_setting_all()
            {
                // Each extension becomes one tab-separated line in setting_order: DLL name,
                // function, DLL path, extension, enabled, priority, read-only, whether it is the
                // current compress choice, split pattern, and then one field per parameter line.
                // set_setting reads the lines back by the same positions.
                List<string> ret = new List<string>();
                string comp_ext = get_comp_ext();

                foreach (Ext_Data ext_data in ext_items)
                {
                    Dll_Data dll_data = get_dll_item(ext_data.dll_kind);
                    List<string> item = new List<string>();

                    item.Add(dll_data.dll_file_name);
                    item.Add(dll_data.function_name);
                    item.Add(dll_data.dll_path);
                    item.Add(ext_data.extension);
                    item.Add(ext_data.exec_flg.ToString());
                    item.Add(ext_data.priority_flg.ToString());
                    item.Add(ext_data.read_onry_flg.ToString());
                    // Only one extension text is selected, but every DLL registering that
                    // extension gets True here.
                    item.Add((ext_data.extension.ToLower() == comp_ext.ToLower()).ToString());     //圧縮形式で選択中の拡張子
                    item.Add(ext_data.division_str);
                    if (ext_data.param != null)
                    {
                        item.AddRange(ext_data.param);
                    }

                    // null fields become empty strings in string.Join, and set_setting turns an
                    // empty split pattern back into null.
                    ret.Add(string.Join(setting_sep_char.ToString(), item));
                }

                return ret;
            }

            /// <summary>
            /// 設定（1拡張子分）
            /// </summary>
            /// <param name="setting">get_setting_allで取得した1行</param>
            /// <returns>true：設定成功 / false：設定失敗</returns>
            public bool set_setting(string setting)
            {
                // Parses one line produced by get_setting_all and registers it in loading mode.
                err_msg = string.Empty;

                // A null line becomes an empty array, which fails the count check below.
                string[] item = (setting != null) ? setting.Split(setting_sep_char) : new string[0];
                // The fixed fields must all be present. Any items from setting_order.param onward
                // are parameter lines, and with none present param stays null.
                if (item.Length < (int)setting_order.param)
                {
                    err_msg += "DLL・拡張子の設定の項目数が不足しています。\n設定：" + setting + "\n";
                    return false;
                }

                List<string> param = null;
                if (item.Length > (int)setting_order.param)
                {
                    param = new List<string>(item.Skip((int)setting_order.param));
                }

                bool exec_flg, priority_flg, read_onry_flg, comp_ext_flg;
                // A field that does not parse as a bool leaves the flag false.
                bool.TryParse(item[(int)setting_order.exec_flg], out exec_flg);
                bool.TryParse(item[(int)setting_order.priority_flg], out priority_flg);
                bool.TryParse(item[(int)setting_order.read_onry_flg], out read_onry_flg);
                bool.TryParse(item[(int)setting_order.comp_ext_flg], out comp_ext_flg);

                string extension = item[(int)setting_order.extension];
                string division_str = item[(int)setting_order.division_str];

                //初期処理中は圧縮形式の選択として使用
                if (comp_ext_flg)
                {
                    // A line marked as the compress choice stores its extension; set_setting_all
                    // selects it once the ComboBox is rebuilt.
                    comp_ext_str = extension;
                }

                // Passes init_flg true, so no dialogs appear, saved parameter names are rewritten,
                // and fixed entries merge rather than duplicate.
                return add_extension_dll_data(
                    item[(int)setting_order.dll_name],
                    item[(int)setting_order.func_name],
                    item[(int)setting_order.dll_path],
                    param,
                    extension,
                    exec_flg,
                    priority_flg,
                    read_onry_flg,
                    (division_str != string.Empty) ? division_str : null,
                    true);
            }

            /// <summary>
            /// 設定（全拡張子分）、初期処理の終了
            /// </summary>
            /// <param name="setting_list">get_setting_allで取得したリスト</param>
            /// <returns>true：全て設定成功 / false：設定失敗あり（err_msgに理由）</returns>
            public bool set_setting_all(List<string> setting_list)
            {
                // A failed line does not stop the load. Its message is collected, trailing
                // newlines are trimmed, and one newline is added per failure.
                bool ret = true;
                string all_err_msg = string.Empty;

                if (setting_list != null)
                {
                    foreach (string setting in setting_list)
                    {
                        //失敗しても次の設定を継続
                        if (false == set_setting(setting))
                        {
                            all_err_msg += err_msg.TrimEnd('\n') + "\n";
                            ret = false;
                        }
                    }
                }

                //初期処理終了
                init_flg = false;
                // Runs after init_flg is cleared, so the ComboBox is rebuilt from every extension
                // that can compress, keeping its current selection.
                comp_ext_area_update(null);

                //保存されていた圧縮形式を選択
                ComboBox comb = comp_ext_area as ComboBox;
                // The saved compress extension is selected only if it survived into the rebuilt
                // list; otherwise the fallback chosen by comp_ext_area_update stays.
                if (comb != null && comb.Items.Contains(comp_ext_str))
                {
                    comb.SelectedItem = comp_ext_str;
                }

                // err_msg ends up holding all collected failures rather than only the last one.
                err_msg = all_err_msg;

                return ret;
            }

            /// <summary>
            /// DLLの存在を再確認し、表示を更新
            /// </summary>
            public void Reflesh()
            {
                // Only DLLs with dll_use set are checked again; the built-in functions have
                // nothing to look for.
                foreach (Dll_Data dll_data in dll_items)
                {
                    if (dll_data.dll_use)
                    {
                        dll_data.exist = SelbeZa.common_dll.exists(dll_data.dll_file_name, dll_data.dll_path, false);
                        DLL_CheckBox_Update(dll_data);
                    }
                }

                // Existence affects which extensions can compress, so the compress list is rebuilt
                // afterwards.
                comp_ext_area_update(null);
            }
            #endregion

            #region 設定領域作成
            /// <summary>
            /// DLL・拡張子設定領域作成（setting_areaが無い場合も入力用オブジェクトは作成する）
            /// </summary>
            private void setting_erea_create()
            {
                // Falls back to 560x200 when there is no host area, so the controls still get
                // usable sizes.
                int width = (setting_area != null) ? setting_area.ClientSize.Width : 560;
                int height = (setting_area != null) ? setting_area.ClientSize.Height : 200;
                // Buttons are 80 wide with an 8-pixel right margin. With width 560, button_x is
                // 472, and the path box is 472-104=368 wide, ending at 464, 8 pixels left of the
                // buttons.
                int button_x = width - 88;

                // Dock Fill makes the group box follow the host area's size; the anchored controls
                // below stretch with it.
                groupbox_setting = new GroupBox() { Text = "DLL・拡張子設定", Size = new Size(width, height), Dock = DockStyle.Fill };

                label_dll = new Label() { Text = "DLL名", AutoSize = true, Location = new Point(8, 22) };
                textBox_dll = new TextBox() { Location = new Point(96, 19), Size = new Size(130, 19) };
                // 入力欄はボタンの列（button_x）より左に1項目1行で並べる
                label_func = new Label() { Text = "ファンクション", AutoSize = true, Location = new Point(8, 49) };
                textBox_func = new TextBox() { Location = new Point(96, 46), Size = new Size(130, 19) };
                label_dll_path = new Label() { Text = "DLLパス", AutoSize = true, Location = new Point(8, 76) };
                textBox_dll_path = new TextBox() { Location = new Point(96, 73), Size = new Size(button_x - 104, 19), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
                label_ext = new Label() { Text = "拡張子", AutoSize = true, Location = new Point(8, 103) };
                textBox_ext = new TextBox() { Location = new Point(96, 100), Size = new Size(70, 19) };
                checkBox_priority = new CheckBox() { Text = "優先", AutoSize = true, Location = new Point(96, 128) };
                checkBox_uncomp_onry = new CheckBox() { Text = "解凍のみ", AutoSize = true, Location = new Point(166, 128) };
                label_div_str = new Label() { Text = "分割ファイル名", AutoSize = true, Location = new Point(8, 157) };
                textBox_div_str = new TextBox() { Location = new Point(96, 154), Size = new Size(130, 19) };
                label_para = new Label() { Text = "パラメータ", AutoSize = true, Location = new Point(8, 184) };
                // With the default height 200, height-189 is 11, so the parameter box gets the
                // 60-pixel minimum.
                textBox_para = new TextBox()
                {
                    Multiline = true,
                    AcceptsReturn = true,
                    WordWrap = false,
                    ScrollBars = ScrollBars.Both,
                    Location = new Point(96, 181),
                    Size = new Size(button_x - 104, Math.Max(height - 189, 60)),
                    Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
                };

                add_button = new Button() { Text = "追加・更新", Location = new Point(button_x, 17), Size = new Size(80, 25), Anchor = AnchorStyles.Top | AnchorStyles.Right };
                reference_button = new Button() { Text = "参照", Location = new Point(button_x, 44), Size = new Size(80, 25), Anchor = AnchorStyles.Top | AnchorStyles.Right };
                del_button = new Button() { Text = "削除", Location = new Point(button_x, 71), Size = new Size(80, 25), Anchor = AnchorStyles.Top | AnchorStyles.Right };
                sample_button = new Button() { Text = "サンプル", Location = new Point(button_x, 98), Size = new Size(80, 25), Anchor = AnchorStyles.Top | AnchorStyles.Right };
                reflesh_button = new Button() { Text = "再確認", Location = new Point(button_x, 125), Size = new Size(80, 25), Anchor = AnchorStyles.Top | AnchorStyles.Right };
                association_button = new Button() { Text = "関連付け", Location = new Point(button_x, 152), Size = new Size(80, 25), Anchor = AnchorStyles.Top | AnchorStyles.Right };

                // Handlers are attached once here, and the panel is never rebuilt.
                add_button.Click += new EventHandler(Add_Button_Click);
                reference_button.Click += new EventHandler(Reference_Button_Click);
                del_button.Click += new EventHandler(Del_Button_Click);
                sample_button.Click += new EventHandler(Sample_Button_Click);
                association_button.Click += new EventHandler(Association_Button_Click);
                reflesh_button.Click += (sender, e) => Reflesh();

                groupbox_setting.Controls.AddRange(new Control[] {
                    label_dll, textBox_dll, label_func, textBox_func, label_dll_path, textBox_dll_path,
                    label_ext, textBox_ext, checkBox_priority, checkBox_uncomp_onry, label_div_str, textBox_div_str,
                    label_para, textBox_para,
                    add_button, reference_button, del_button, sample_button, reflesh_button, association_button });

                // The parameter hint lists slots by 1-based line number, then each placeholder
                // with the description at the same index of Para_Name_Description.
                if (toolTip != null)
                {
                    //パラメータの記載方法
                    string para_hint = "1行毎に以下の順で処理のパラメータを記載\n";
                    for (int ix = 0; ix < Para_Kind_Description.Length; ix++)
                    {
                        para_hint += (ix + 1) + "行目：" + Para_Kind_Description[ix] + "\n";
                    }
                    para_hint += "\n";
                    for (int ix = 0; ix < Para_Name_str.Length; ix++)
                    {
                        para_hint += Para_Name_str[ix] + "：" + Para_Name_Description[ix] + "\n";
                    }
                    toolTip.SetToolTip(textBox_para, para_hint);
                    toolTip.SetToolTip(textBox_div_str, "分割ファイルの名称（番号の位置に「" + num_param_str + "」を記載）");
                    toolTip.SetToolTip(reflesh_button, "DLLの存在を再確認します");
                }

                // Without a host area the group box is kept but never shown.
                if (setting_area != null)
                {
                    setting_area.Controls.Add(groupbox_setting);
                }
            }

            /// <summary>
            /// 入力欄に表示中の拡張子情報データ（DLL名と拡張子が一致するもの、無ければnull）
            /// </summary>
            private Ext_Data get_disp_ext_data()
            {
                // Leading dots are trimmed and one is put back, so "rar", ".rar" and "..rar" all
                // become ".rar".
                string extension = "." + textBox_ext.Text.TrimStart('.');
                // Both the extension and the DLL name must match, ignoring case. The result is
                // null when the pair is not registered.
                return ext_items.Find(x => x.extension.ToLower() == extension.ToLower() && get_dll_item(x.dll_kind).dll_file_name.ToLower() == textBox_dll.Text.ToLower());
            }

            //追加・更新ボタン（実行有効フラグは表示中の拡張子のまま、新規は有効）
            private void Add_Button_Click(object sender, EventArgs e)
            {
                // An existing entry keeps its enabled flag and a new one starts enabled. An empty
                // parameter box sends null, and an empty split box also sends null.
                Ext_Data ex_data = get_disp_ext_data();
                if (!add_extension_dll_data(textBox_dll.Text, textBox_func.Text, textBox_dll_path.Text,
                    (textBox_para.Text != string.Empty) ? new List<string>(textBox_para.Lines) : null, textBox_ext.Text,
                    (ex_data == null) || ex_data.exec_flg, checkBox_priority.Checked, checkBox_uncomp_onry.Checked,
                    (textBox_div_str.Text != string.Empty) ? textBox_div_str.Text : null, false))
                {
                    MessageBox.Show(err_msg, "DLL・拡張子情報追加エラー", MessageBoxButtons.OK);
                }
            }

            //参照ボタン（DLLファイルを選択し、DLL名とDLLパスに設定）
            private void Reference_Button_Click(object sender, EventArgs e)
            {
                // When a file is chosen, the path box receives the selection and the name box
                // receives just the file name from that path.
                if (common_dialog.file_reference(textBox_dll_path, string.Empty, textBox_dll.Text, "DLLファイル (*.dll)|*.dll|すべてのファイル (*.*)|*.*", 1, true))
                {
                    textBox_dll.Text = Path.GetFileName(textBox_dll_path.Text);
                }
            }

            //削除ボタン（表示中の拡張子情報を削除、先頭3件の固定機能は削除しない）
            private void Del_Button_Click(object sender, EventArgs e)
            {
                Ext_Data ex_data = get_disp_ext_data();
                // IndexOf returns -1 for null, so an unregistered pair and the three fixed entries
                // at indices 0 to 2 are refused by the same check.
                if (ext_items.IndexOf(ex_data) < 3)
                {
                    MessageBox.Show("DLL「" + textBox_dll.Text + "」の拡張子「" + textBox_ext.Text + "」は、固定機能か登録されていないため、削除できません。", "DLL・拡張子情報削除エラー", MessageBoxButtons.OK);
                    return;
                }
                // The entry's controls are disposed before removal; disp_all_CheckBox then redraws
                // the remaining entries at their shifted indices.
                ex_data.checkBox.Dispose();
                ex_data.dll_label.Dispose();
                ext_items.Remove(ex_data);

                //チェックボックスを並べ直し、圧縮形式を作り直してから変更を伝える
                disp_all_CheckBox();
                comp_ext_area_update(null);
                if (change_callback != null) change_callback(true);
            }
            #endregion

            #region チェックボックス追加
            /// <summary>
            /// Creates the checkbox and label for one extension and adds it to the compress list.
            /// It returns false and creates nothing when there is no checkbox area.
            /// </summary>
            private bool CheckBox_Add(Dll_Data dll_data, Ext_Data ex_data)
            {
                if (ext_checkBox_area == null) return false;

                // The index is the grid position: entries fill a column top to bottom, then move
                // to the next column.
                int ex_index = ext_items.IndexOf(ex_data);

                int checkBox_area_width = ext_checkBox_area.ClientSize.Width;
                int checkBox_area_height = ext_checkBox_area.ClientSize.Height;

                int y_offset = 0;

                // When the settings panel shares the checkbox area, the usable height is the space
                // above it if it sits low, otherwise the space below it, starting at y_offset.
                if (setting_area != null && setting_area.Parent == ext_checkBox_area)
                {
                    //設定フォーム域はそのフォームオブジェクトに追加されている場合

                    if (setting_area.Location.Y > setting_area.Height / 2)
                    {
                        checkBox_area_height = setting_area.Location.Y;
                    }
                    else
                    {
                        y_offset = setting_area.Location.Y + setting_area.Height;
                        checkBox_area_height = checkBox_area_height - y_offset;
                    }
                }

                //Y方向最大数
                int y_checkbox_max = checkBox_area_height / checkBox_next_y_pos - ((checkBox_area_height % checkBox_next_y_pos) > 0 ? 1 : 0);

                // Example with 4 rows: index 5 goes to column 5/4=1, row 5%4=1.
                int new_pos_x = checkBox_next_x_pos * (ex_index / y_checkbox_max);
                int new_pos_y = y_offset + checkBox_next_y_pos * (ex_index % y_checkbox_max);

                DoubleClickCheckBox checkBox_enable_dll = new DoubleClickCheckBox();
                checkBox_enable_dll.AutoSize = true;
                checkBox_enable_dll.Name = dll_data.dll_file_name + ex_data.extension + "_CheckBox";
                checkBox_enable_dll.Text = ex_data.extension;
                checkBox_enable_dll.TabIndex = checkBox_tab_index;
                // With AutoCheck off, a single click only loads the entry into the editor.
                // Toggling happens through double click or the Enter and Space handling in
                // Ex_KeyDown.
                checkBox_enable_dll.AutoCheck = false;         //trueの場合はクリックの状態でチェックONできるようになる。

                checkBox_enable_dll.Location = new Point(new_pos_x + init_x_pos, new_pos_y + init_y_pos);
                // Set before CheckedChanged is attached, so creating the checkbox does not fire
                // Ex_CheckedChanged.
                checkBox_enable_dll.Checked = ex_data.exec_flg;

                // Only DLLs with dll_use set can be disabled; entries for built-in functions keep
                // the default enabled state.
                if (dll_data.dll_use)
                {
                    //使用しているからDLLに対して設定を行った
                    if (dll_data.exist)
                    {
                        //DLLが存在している場合

                        checkBox_enable_dll.Enabled = true;
                    }
                    else
                    {
                        //DLLが存在しない場合

                        checkBox_enable_dll.Enabled = false;
                    }
                }
                checkBox_enable_dll.CheckedChanged += new EventHandler(Ex_CheckedChanged);
                checkBox_enable_dll.Click += new EventHandler(Ex_Click);
                checkBox_enable_dll.DoubleClick += new EventHandler(Ex_DoubleClick);
                checkBox_enable_dll.KeyDown += new KeyEventHandler(Ex_KeyDown);

                ext_checkBox_area.Controls.Add(checkBox_enable_dll);

                Label label_dll_name = new Label();
                label_dll_name.AutoSize = true;
                label_dll_name.Name = dll_data.dll_file_name + ex_data.extension + "_dll_Lavel";
                label_dll_name.Text = "（" + dll_data.dll_file_name + "）";
                label_dll_name.TabIndex = checkBox_tab_index;

                // The label sits to the right of the checkbox, offset by the row step plus 25, on
                // the same row.
                label_dll_name.Location = new Point(checkBox_enable_dll.Location.X + checkBox_next_y_pos + 25, checkBox_enable_dll.Location.Y);

                if (dll_data.dll_use)
                {
                    //使用しているからDLLに対して設定を行った
                    if (dll_data.exist)
                    {
                        //DLLが存在している場合

                        label_dll_name.ForeColor = SystemColors.ControlText;
                    }
                    else
                    {
                        //DLLが存在しない場合

                        label_dll_name.ForeColor = Color.Red;
                    }
                }
                label_dll_name.Click += new EventHandler(Ex_Click);
                label_dll_name.DoubleClick += new EventHandler(Ex_DoubleClick);
                ext_checkBox_area.Controls.Add(label_dll_name);

                // Stored on the entry so the event handlers can find it by comparing the sender.
                ex_data.checkBox = checkBox_enable_dll;
                ex_data.dll_label = label_dll_name;

                //格納方法追加

                comp_ext_area_update(ex_data);

                return true;
            }

            /// <summary>
            /// Brings the enabled state and label colour of every extension of one DLL in line with
            /// its exist flag; the controls must already exist.
            /// </summary>
            private bool DLL_CheckBox_Update(Dll_Data dll_data)
            {
                foreach (Ext_Data ex_data in ext_items)
                {
                    if (ex_data.dll_kind == dll_data.dll_kind && dll_data.dll_use)
                    {
                        //対象の場合
                        if (dll_data.exist)
                        {
                            //DLLが存在している場合

                            ex_data.checkBox.Enabled = true;
                            ex_data.dll_label.ForeColor = SystemColors.ControlText;
                        }
                        else
                        {
                            //DLLが存在しない場合

                            ex_data.checkBox.Enabled = false;
                            ex_data.dll_label.ForeColor = Color.Red;
                        }
                    }
                }

                return true;
            }

            /// <summary>
            /// With an entry, only that entry is appended to the compress choices; with null, the
            /// whole list is rebuilt. An entry qualifies when it is not read-only, is enabled and
            /// can run for compressing. The area type is matched by exact type name, so other
            /// control types are left alone.
            /// </summary>
            private void comp_ext_area_update(Ext_Data ex_data = null)
            {
                if (comp_ext_area != null)
                {
                    switch (comp_ext_area.GetType().Name)
                    {
                        case "ComboBox":
                            {
                                ComboBox comb = (ComboBox)comp_ext_area;

                                if (ex_data != null)
                                {
                                    if (!ex_data.read_onry_flg && ex_data.exec_flg && dll_viable_check(ex_data.dll_kind, true))
                                    {
                                        string select_str;
                                        // During loading the remembered choice is passed for
                                        // selection; afterwards adding an item passes an empty
                                        // selection so the current one stays.
                                        if (init_flg)
                                        {
                                            select_str = comp_ext_str;
                                        }
                                        else
                                        {
                                            select_str = string.Empty;
                                        }
                                        common_form.combo_add(comb, ex_data.extension, select_str, true);

                                        //初期選択場所が見つからないなら、初期状態に設定
                                        if (comb.Items.Count > 0)
                                        {
                                            // When nothing ended up selected, the first item is
                                            // chosen so a compress format is always picked while
                                            // any exist.
                                            if (comb.SelectedIndex == -1)
                                            {
                                                //ComboBox内で対象のアイテムが見つからない（最初の状態で追加されるアイテム数で判定

                                                //コンボボックスアイテム要素数
                                                comb.SelectedIndex = 0;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // The current selection text is remembered before clearing and
                                    // passed back while refilling, so the choice survives a
                                    // rebuild if its extension is still eligible.
                                    string comp_ext_select = string.Empty;

                                    if (comb.SelectedItem != null)
                                    {
                                        comp_ext_select = comb.SelectedItem.ToString();
                                    }

                                    comb.Items.Clear();
                                    foreach (Ext_Data data in ext_items)
                                    {
                                        if (!data.read_onry_flg && data.exec_flg && dll_viable_check(data.dll_kind, true))
                                        {
                                            common_form.combo_add(comb, data.extension, comp_ext_select, true);
                                        }
                                    }

                                    if (comb.Items.Count > 0)
                                    {
                                        if (comb.SelectedIndex == -1)
                                        {
                                            //ComboBox内で対象のアイテムが見つからない（最初の状態で追加されるアイテム数で判定

                                            //コンボボックスアイテム要素数
                                            comb.SelectedIndex = 0;
                                        }
                                    }
                                }
                            }
                            break;

                        case "TextBox":
                            {
                                TextBox tex = (TextBox)comp_ext_area;

                                // A TextBox host only receives the remembered extension during
                                // loading; afterwards its text is whatever the user typed.
                                if (init_flg)
                                {
                                    tex.Text = comp_ext_str;
                                }
                            }
                            break;

                        default:
                            break;
                    }
                }
            }

            /// <summary>
            /// Returns the selected item's text or the TextBox text; it is empty when there is no
            /// area, no selection, or an unsupported control type.
            /// </summary>
            public string get_comp_ext()
            {
                string ret = string.Empty;

                if (comp_ext_area != null)
                {
                    switch (comp_ext_area.GetType().Name)
                    {
                        case "ComboBox":
                            {
                                ComboBox comb = (ComboBox)comp_ext_area;

                                if (comb.SelectedItem != null)
                                {
                                    ret = comb.SelectedItem.ToString();
                                }
                            }
                            break;

                        case "TextBox":
                            {
                                TextBox tex = (TextBox)comp_ext_area;

                                ret = tex.Text;
                            }
                            break;

                        default:
                            break;
                    }
                }
                return ret;
            }

            #endregion

            #region チェックボックスイベント

            /// <summary>
            /// With AutoCheck off, Enter and Space do not toggle the box on their own. Without Ctrl
            /// held they toggle Checked here, which fires Ex_CheckedChanged.
            /// </summary>
            private void Ex_KeyDown(object sender, KeyEventArgs e)
            {
                CheckBox chacBox = (CheckBox)sender;

                if (Keys.Return == e.KeyCode)
                {
                    //returnキーで内容を変更が可能なように対応
                    if (false == e.Control)
                    {
                        //文字入力としてのReturnKeyを入力した場合

                        chacBox.Checked = !chacBox.Checked;
                    }
                }
                else if (Keys.Space == e.KeyCode)
                {
                    if (false == e.Control)
                    {
                        //文字入力としてのSpaceKeyを入力した場合

                        chacBox.Checked = !chacBox.Checked;
                    }
                }
            }

            /// <summary>
            /// Finds the entry owning the checkbox, then copies the new state into exec_flg,
            /// rebuilds the compress list and notifies the host.
            /// </summary>
            private void Ex_CheckedChanged(object sender, EventArgs e)
            {
                Ext_Data now_data = null;

                foreach (Ext_Data ex_data in ext_items)
                {
                    if (ex_data.checkBox == sender)
                    {
                        now_data = ex_data;
                        break;
                    }
                }

                if (now_data != null)
                {
                    now_data.exec_flg = now_data.checkBox.Checked;

                    comp_ext_area_update(null);

                    if (change_callback != null) change_callback(true);
                }
            }

            /// <summary>
            /// Loads the clicked entry into the editor. A checkbox click fills every field. A label
            /// click fills only the DLL fields and clears the extension fields, so a following Add
            /// with an empty extension updates just the DLL.
            /// </summary>
            private void Ex_Click(object sender, EventArgs e)
            {
                Ext_Data now_data = null;
                bool dll_label_flg = false;

                foreach (Ext_Data ex_data in ext_items)
                {
                    if (ex_data.checkBox == sender)
                    {
                        now_data = ex_data;
                        break;
                    }
                    else if (ex_data.dll_label == sender)
                    {
                        now_data = ex_data;
                        dll_label_flg = true;
                        break;
                    }
                }

                if (now_data != null)
                {

                    Dll_Data dll_data = get_dll_item(now_data.dll_kind);

                    textBox_dll.Text = dll_data.dll_file_name;
                    textBox_func.Text = dll_data.function_name;
                    textBox_dll_path.Text = dll_data.dll_path;

                    if (dll_label_flg)
                    {
                        //DLL名ラベルの場合

                        textBox_ext.Text = "";
                        checkBox_priority.Checked = false;
                        checkBox_uncomp_onry.Checked = false;
                        textBox_para.Text = "";
                        textBox_div_str.Text = "";
                    }
                    else
                    {
                        textBox_ext.Text = now_data.extension;
                        checkBox_priority.Checked = now_data.priority_flg;
                        checkBox_uncomp_onry.Checked = now_data.read_onry_flg;
                        // Parameter lines are joined with sep_char, which matches how the
                        // multi-line box splits them back through Lines.
                        textBox_para.Text = common.listString_to_String(now_data.param,sep_char);

                        textBox_div_str.Text = now_data.division_str != null ? now_data.division_str : string.Empty;
                    }

                    disp_dll_data = dll_data;
                }
            }

            /// <summary>
            /// Toggles the entry from either its checkbox or its label; the change goes through
            /// Checked and so through Ex_CheckedChanged. The Click handler also runs, loading the
            /// entry into the editor.
            /// </summary>
            private void Ex_DoubleClick(object sender, EventArgs e)
            {
                Ext_Data now_data = null;

                foreach (Ext_Data ex_data in ext_items)
                {
                    if ((ex_data.checkBox == sender) || (ex_data.dll_label == sender))
                    {
                        now_data = ex_data;
                        break;
                    }
                }

                if (now_data != null)
                {
                    now_data.checkBox.Checked = !now_data.checkBox.Checked;
                }
            }

            #endregion
        }
        #endregion
    }
}
