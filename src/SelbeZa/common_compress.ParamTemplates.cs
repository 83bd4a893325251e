/*
 * Builds the command-line parameter strings passed to archive DLLs by filling placeholders in
 * per-extension templates, and reports status and progress to the UI. A template is chosen by
 * get_uncomp_para or get_multi_param, which also work out the execution unit through
 * get_individ_level. An operation-specific *_param_replace method then substitutes the target,
 * base-path or destination placeholders. Each ends in common_param_replace, which fills the
 * archive path and password and rejects any "[" left unconverted. Failures return null and append
 * text to the shared err_msg, while notices go to info_msg without duplicates. The retry checks
 * compare candidates against the before_exec_* fields, and the *_for_zip helpers wrap each UnZip
 * call so that exceptions become err_msg entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace SelbeZa
{
    partial class common_compress
    {
        /// <summary>
        /// Decides whether ext_data is a candidate for another attempt after a run with
        /// execed_item, or on the file at path when execed_item is null. The extension match set by
        /// retry_level must pass first, then the DLL must be usable for comp_flg. The result is
        /// false when the DLL and the parameter equal those of the last run.
        /// </summary>
        private static bool retry_check_for_ext(string path, Compress_Data.Ext_Data ext_data, int retry_level, Compress_Data.Ext_Data execed_item, bool comp_flg)
        {
            bool result = false;
            string target_ext = null;

            // A retry_level of -1 means "use the configured default", so callers can pass -1
            // instead of reading base_retry_level themselves.
            if (retry_level == -1)
            {
                retry_level = base_retry_level;
            }

            if (execed_item != null)
            {
                // When execed_item is the very object being checked, target_ext stays null and the
                // method returns false at every level, including 3, so the entry that just ran is
                // never retried.
                if (ext_data != execed_item)
                {
                    target_ext = execed_item.extension;
                }
            }
            else if (!String.IsNullOrEmpty(path))
            {
                // Path.GetExtension keeps the leading dot, as in ".zip". A level 1 or 2 match
                // therefore needs ext_data.extension stored in the same dotted form. The
                // comparison below ignores case only.
                target_ext = Path.GetExtension(path);
            }

            if (!String.IsNullOrEmpty(target_ext))
            {

                // Levels widen the match: 0 retries nothing, 1 needs the same extension with
                // exec_flg set, 2 needs only the same extension, 3 accepts any entry. A level
                // above 3 or below 0 behaves like 0.
                switch (retry_level)
                {
                    case 0:
                        break;
                    case 1:
                        //exec=1の場合のみ再処理対象
                        if (ext_data.extension.ToLower() == target_ext.ToLower() && ext_data.exec_flg == true)
                        {
                            result = true;
                        }
                        break;
                    case 2:
                        // Level 2 drops the exec_flg condition of level 1. For a path ending
                        // ".LZH", an entry with extension ".lzh" matches whatever its exec_flg is.
                        if (ext_data.extension.ToLower() == target_ext.ToLower())
                        {
                            result = true;
                        }
                        break;
                    case 3:
                        // Level 3 accepts any extension data, but only once a non-empty target
                        // extension was found above. A path without an extension still yields
                        // false.
                        result = true;
                        break;
                    default:
                        break;
                }

            }

            if (result == true)
            {
                // Even a matching entry is dropped when its DLL does not pass the viability check
                // for the direction given by comp_flg.
                if (comp_data.dll_viable_check(ext_data.dll_kind, comp_flg) == false)
                {
                    result = false;
                }
            }

            if (result == true)
            {
                // The before_exec_* fields describe the previous attempt. When that attempt used
                // the same DLL and the same parameter slot holds identical text, running it again
                // would repeat the same command, so the candidate is skipped. A before_exec_index
                // of err disables this comparison.
                if ((before_exec_ext_data.dll_kind == ext_data.dll_kind) && (before_exec_index != Para_Kind_Index.err))
                {
                    string current_param = ext_data.param[(int)before_exec_index];

                    //同じDLLでかつ、パラメータも一致している場合スキップ
                    if (before_exec_param == current_param)
                    {
                        result = false;
                    }
                }

            }

            return result;
        }

        /// <summary>
        /// Returns true when any extension entry of DLL kind dll_kind passes retry_check_for_ext
        /// for path. The search stops at the first passing entry.
        /// </summary>
        private static bool retry_check_for_dll(string path, int dll_kind, int retry_level, int execed_kind)
        {
            bool result = false;
            int check_level;

            // The level is resolved here once, so every entry in the loop below is checked at the
            // same level.
            if (retry_level == -1)
            {
                check_level = base_retry_level;
            }
            else
            {
                check_level = retry_level;
            }

            // The DLL that just ran (execed_kind) is never offered as its own retry candidate. A
            // null list from get_all_extension_data also leaves the result false.
            if (dll_kind != execed_kind)
            {
                List<Compress_Data.Ext_Data> target_list = comp_data.get_all_extension_data(dll_kind);
                if (target_list != null)
                {
                    foreach (Compress_Data.Ext_Data target_data in target_list)
                    {
                        // execed_item is null, so the extension comes from path. comp_flg is
                        // false, so the viability check is made for the non-compress direction.
                        if (retry_check_for_ext(path, target_data, check_level, null, false) == true)
                        {
                            result = true;
                            break;
                        }
                    }
                    target_list.Clear();
                    target_list = null;
                }
            }

            return result;
        }

        /// <summary>
        /// Updates the shared state_data and pushes it to the worker or the controls. A negative
        /// value, a non-positive max and a non-positive add_value each mean "leave that part
        /// alone". All figures are divided by unit, so values beyond int range fit a ProgressBar.
        /// Nothing happens unless state_disp_flg is set.
        /// </summary>
        private static void state_disp_progress(long max, long value, long add_value, int unit)
        {
            bool value_replace = false;
            bool max_replace = false;

            if (state_disp_flg)
            {
                if (value >= 0)
                {
                    int disp_value = -1;
                    // Dividing first and then clamping keeps the int cast from overflowing. With
                    // value 5,000,000,000 and unit 10 the bar gets 500,000,000.
                    if ((value / unit) > int.MaxValue)
                    {
                        disp_value = int.MaxValue;
                    }
                    else
                    {
                        disp_value = (int)(value / unit);
                    }
                    // value is clamped against a Maximum set before this call (none while it is
                    // -1). A new max given in the same call is applied only afterwards.
                    if ((state_data.Maximum >= 0) && (state_data.Maximum < disp_value))
                    {
                        disp_value = state_data.Maximum;
                    }
                    state_data.Value = disp_value;
                    value_replace = true;
                }
                // A max of 0 or less keeps the previous Maximum. This lets a call update only the
                // value or only the step.
                if (max > 0)
                {
                    int disp_max = -1;
                    if ((max / unit) > int.MaxValue)
                    {
                        disp_max = int.MaxValue;
                    }
                    else
                    {
                        disp_max = (int)(max / unit);
                    }
                    state_data.Maximum = disp_max;
                    max_replace = true;
                }
                // The step is added to the current Value. If the sum would pass Maximum, Value
                // wraps to 1 instead of clamping. With Maximum 100, Value 95 and add_value 10 at
                // unit 1, Value becomes 1, so an unknown total still shows movement.
                if (add_value > 0)
                {
                    if ((state_data.Value + (int)(add_value / unit)) > state_data.Maximum)
                    {
                        state_data.Value = 1;
                    }
                    else
                    {
                        state_data.Value += (int)(add_value / unit);
                    }
                    value_replace = true;
                }

                // While the background worker runs, the whole state_data object is handed to
                // ReportProgress with percentage 0, and its ProgressChanged handler applies it.
                // Otherwise the bar is written directly on the calling thread.
                if (((bgWorker != null) && bgWorker.IsBusy))
                {
                    bgWorker.ReportProgress(0, state_data);
                }
                else if (progress_bar != null)
                {
                    // Only the parts changed in this call are copied to the bar. Update() repaints
                    // at once, since the caller keeps working on the same thread.
                    progress_bar.Minimum = 0;
                    if (max_replace)
                    {
                        progress_bar.Maximum = state_data.Maximum;
                    }
                    if (value_replace)
                    {
                        progress_bar.Value = state_data.Value;
                    }
                    progress_bar.Update();
                }
            }
        }

        /// <summary>
        /// Finds the power of ten that brings size within int range. For 30,000,000,000 the loop
        /// runs twice, giving 3,000,000,000 and then 300,000,000, so unit is 100. Any size up to
        /// int.MaxValue, including zero or negative, gives 1.
        /// </summary>
        private static int unit_anal(long size)
        {
            int unit = 1;
            long tmp_max = size;

            while (tmp_max > int.MaxValue)
            {
                unit *= 10;
                tmp_max = tmp_max / 10;
            }

            return unit;
        }

        private static void state_disp_label(string str)
        {
            //状態表示
            if (state_disp_flg)
            {
                // A running worker gets the text as the user state with percentage -1. Progress
                // reports use 0 and state_data, so a handler can tell the two kinds apart. With no
                // worker the label is set and repainted directly.
                if (((bgWorker != null) && bgWorker.IsBusy))
                {
                    bgWorker.ReportProgress(-1, str);
                }
                else if (state_label != null)
                {
                    state_label.Text = str;
                    state_label.Update();
                }
            }
        }

        /// <summary>
        /// Composes a multi-line status: the operation name from Comp_Kind_Str indexed by the enum
        /// value plus "in progress", the file being processed, an optional destination line, then
        /// the archive and the DLL on one line separated by a full-width space.
        /// </summary>
        private static void state_disp_label(Comp_Kind kind ,string arc_path ,string dll_name ,string exec_path ,string dest_path)
        {
            // Only extract, add and rename have a second path worth showing, labelled as
            // extraction destination, added file and name after rename. Other kinds leave dest
            // empty and show no extra line.
            string dest = string.Empty;
            if (kind == Comp_Kind.uncomp)
            {
                dest = "\n解凍先：" + dest_path;
            }
            else if (kind == Comp_Kind.add)
            {
                dest = "\n追加ファイル：" + dest_path;
            }
            else if (kind == Comp_Kind.rename)
            {
                dest = "\n変更後：" + dest_path;
            }
            state_disp_label(Comp_Kind_Str[(int)kind]+"中\n実行中ファイル：" + exec_path + dest + "\n圧縮ファイル：" + arc_path + "\u3000使用DLL：" + dll_name);
        }

        /// <summary>
        /// Sends the current Maximum back through state_disp_progress with value and step disabled,
        /// so the bar's maximum is re-applied and a report is issued while Value keeps what the run
        /// left. The label then shows the operation with its outcome.
        /// </summary>
        private static void state_disp_finish(Comp_Kind kind, string arc_path, bool ret ,string dest_path)
        {
            //プログレス表示
            state_disp_progress(-1, state_data.Maximum, -1, 1);

            //状態表示
            string str;
            string dest = string.Empty;
            // Cancellation is reported ahead of ret, so a cancelled run reads as cancelled even
            // when ret is true or false.
            if (canceled_flg)
            {
                str = "キャンセル";
            }
            else
            {
                if (ret)
                {
                    str = "完了";
                }
                else
                {
                    str = "失敗";
                }
            }
            // Only extraction adds the destination line. Other kinds show just the outcome and the
            // archive path.
            if (kind == Comp_Kind.uncomp)
            {
                dest = "\n解凍先：" + dest_path;
            }
            state_disp_label(Comp_Kind_Str[(int)kind] + str + "\n圧縮ファイル：" + arc_path + dest);
        }

        /// <summary>
        /// Validates the template at slot kind of ext_data. On failure msg receives a sentence tail
        /// that callers append after the kind's description, as get_multi_param does.
        /// </summary>
        private static bool param_get_check(Compress_Data.Ext_Data ext_data ,Para_Kind_Index kind ,ref string msg)
        {
            // A param list shorter than the slot index counts as "not set", the same as an empty
            // entry, which avoids an out-of-range read.
            if (ext_data.param.Count <= (int)kind)
            {
                msg = "用パラメータが設定されておりません。\n";
                return false;
            }
            string tmp_para = ext_data.param[(int)kind];
            // Whitespace-only templates are treated as missing.
            tmp_para = tmp_para.Trim();

            if (String.IsNullOrEmpty(tmp_para))
            {
                msg = "用パラメータが設定されておりません。\n";
                return false;
            }
            // The parentheses are stripped from the marker before searching. Any template
            // containing the bare "unsupported" word is rejected, with or without brackets around
            // it.
            if (tmp_para.IndexOf("(未サポート)".Replace("(", "").Replace(")", "")) != -1)
            {
                msg = "は未サポートです。\n";
                return false;
            }
            return true;
        }

        /// <summary>
        /// パラメータの取得
        /// </summary>
        /// <param name="dll_data">使用DLL情報</param>
        /// <param name="ext_data">使用拡張子情報</param>
        /// <param name="target_list">ターゲットファイルのリスト</param>
        /// <param name="ast_to_target_flg">呼出側のターゲットリスト内の「*」の有無の状態(解凍：結果戻り値)</param>
        /// <param name="level">[out]実行単位（取得時はErr）</param>
        /// <param name="kind">[out]実行パラメータの種類</param>
        /// <returns>取得したパラメータ</returns>
        private static string get_uncomp_para(Compress_Data.Dll_Data dll_data, Compress_Data.Ext_Data ext_data, List<string> target_list, ref bool ast_to_target_flg, out Individ_Level level, out Para_Kind_Index kind)
        {
            // Chooses the extraction template. With targets it prefers the single-file slot and
            // falls back to the extract-all slot only if that one holds a "*". It then sets
            // ast_to_target_flg, so the caller later swaps the "*" for the target names.
            string param = string.Empty;
            kind = Para_Kind_Index.err;

            // A null or empty target list means extract everything, so only the extract-all slot
            // is looked at.
            if ((target_list != null) && (target_list.Count > 0))
            {
                //ターゲット指定ありの場合
                if ((ext_data.param.Count > (int)Para_Kind_Index.un_comp_one) && (ext_data.param[(int)Para_Kind_Index.un_comp_one] != string.Empty))
                {
                    // The single-file template wins whenever it exists, even if the extract-all
                    // template would also contain a "*".
                    param = ext_data.param[(int)Para_Kind_Index.un_comp_one];
                    kind = Para_Kind_Index.un_comp_one;
                }
                else if ((ext_data.param.Count > (int)Para_Kind_Index.un_comp_all) && (ext_data.param[(int)Para_Kind_Index.un_comp_all] != string.Empty))
                {
                    // Without a "*" in the extract-all template there is nowhere to put the target
                    // names. kind stays err and the returned param is empty.
                    if (ext_data.param[(int)Para_Kind_Index.un_comp_all].LastIndexOf("*") != -1)
                    {
                        param = ext_data.param[(int)Para_Kind_Index.un_comp_all];
                        ast_to_target_flg = true;
                        kind = Para_Kind_Index.un_comp_all;
                    }
                    else
                    {
                        err_msg += "DLL「" + dll_data.dll_file_name + "」の解凍用のパラメータで「*」もしくは「*.*」が未設定のため、個別展開不可（要：個別解凍用パラメータ）\n";
                    }
                }
                else
                {
                    err_msg += "DLL「" + dll_data.dll_file_name + "」の解凍用のパラメータが未設定\n";
                }
            }
            else
            {
                //ターゲット指定無しの場合
                if ((ext_data.param.Count > (int)Para_Kind_Index.un_comp_all) && (ext_data.param[(int)Para_Kind_Index.un_comp_all] != string.Empty))
                {
                    param = ext_data.param[(int)Para_Kind_Index.un_comp_all];
                    kind = Para_Kind_Index.un_comp_all;
                }
                else
                {
                    err_msg += "DLL「" + dll_data.dll_file_name + "」の解凍用（一括）のパラメータが未設定\n";
                }
            }

            // When no template was found kind is still err, so get_individ_level returns ERR
            // without touching param. Otherwise the leading unit markers are stripped from param
            // here.
            level = get_individ_level(kind, ref param);

            return param;
        }

        /// <summary>
        /// Fetches the template for any operation kind through param_get_check and strips its unit
        /// markers. On failure it returns null with level ERR and records which DLL, extension and
        /// kind were missing.
        /// </summary>
        private static string get_multi_param(Compress_Data.Dll_Data dll_data, Compress_Data.Ext_Data ext_data, Para_Kind_Index kind, out Individ_Level level)
        {
            string ret = null;
            string error = string.Empty;

            //パラメータ取得
            if (param_get_check(ext_data, kind, ref error))
            {
                ret = ext_data.param[(int)kind];
                level = get_individ_level(kind, ref ret);
            }
            else
            {
                // The message is assembled as DLL name, extension, kind description from
                // Para_Kind_Description, then the tail produced by param_get_check.
                err_msg += "DLL「" + dll_data.dll_file_name + "」、拡張子「" + ext_data.extension + "」において" + Para_Kind_Description[(int)kind] + error;
                level = Individ_Level.ERR;
            }
            return ret;
        }

        /// <summary>
        /// 一括の「①」、ディレクトリ単位の「②」、ファイル単位の「③」があるかどうかの判定
        /// </summary>
        /// <param name="kind">パラメータの種類</param>
        /// <param name="param">判定対象のパラメータ(判定結果：戻り値）</param>
        /// <returns>いずれの実行レベルか</returns>
        private static Individ_Level get_individ_level(Para_Kind_Index kind, ref string param)
        {
            // A template may open with the circled markers one (whole run), two (per directory)
            // and three (per file), spaces, and an optional colon. These are read off the front of
            // param and removed. The configured unit is returned if the template allows it,
            // otherwise the first marker written.
            if (kind == Para_Kind_Index.err)
            {
                return Individ_Level.ERR;
            }
            bool loopflg = true;

            // Bit values for the three markers, so that any combination fits one int: one and
            // three together give 5.
            const int LUMP = 1;
            const int D_LV = 2;
            const int F_LV = 4;

            int ret_flg = 0;
            Individ_Level dest = Individ_Level.ERR;
            Individ_Level tmp = Individ_Level.ERR;

            // Trimming first lets leading whitespace pass, and the loop then skips both half-width
            // and full-width spaces between markers.
            param = param.Trim();

            // The loop ends at the first character that is not a marker or space, leaving the rest
            // of the command intact. A colon is consumed as the separator and also ends it.
            // Markers after the first other character are not read.
            do
            {
                //空になったら終了
                if (param.Length == 0)
                {
                    break;
                }
                switch (param[0])
                {
                    case '①':    //全角  「{①」としたいがソースとして不適当
                        ret_flg += LUMP;
                        param = param.Substring(1);
                        // tmp keeps only the first marker seen, which becomes the fallback unit
                        // when the configured one is not allowed.
                        if (tmp == Individ_Level.ERR) tmp = Individ_Level.Lump;
                        break;

                    case '②':    //全角  
                        ret_flg += D_LV;
                        param = param.Substring(1);
                        if (tmp == Individ_Level.ERR) tmp = Individ_Level.Individ_DIR;
                        break;

                    case '③':    //全角  
                        ret_flg += F_LV;
                        param = param.Substring(1);
                        if (tmp == Individ_Level.ERR) tmp = Individ_Level.Individ_FILE;
                        break;

                    case ' ':   //半角
                    case '　':  //全角
                        param = param.Substring(1);
                        break;

                    case ':':   //半角
                    case '：':  //全角
                        param = param.Substring(1);
                        loopflg = false;
                        break;

                    default:
                        loopflg = false;
                        break;
                }
            } while (loopflg);

            param = param.Trim();

            //指定ないならすべて1とする
            if (ret_flg == 0) ret_flg = (LUMP | D_LV | F_LV);

            // The wanted unit depends on the operation. Compress, add, delete and rename follow
            // comp_individ_level, extract-all is always a single run, and single-file extraction
            // follows uncomp_individ_level.
            switch (kind)
            {
                case Para_Kind_Index.comp:
                case Para_Kind_Index.add:
                case Para_Kind_Index.del:
                case Para_Kind_Index.rename:
                    dest = comp_individ_level;
                    break;

                case Para_Kind_Index.un_comp_all:
                    dest = Individ_Level.Lump;
                    break;

                case Para_Kind_Index.un_comp_one:
                    dest = uncomp_individ_level;
                    break;

                case Para_Kind_Index.err:
                default:
                    break;
            }

            // cmp_flg is the bit of the wanted unit. It stays 0 when the wanted unit is ERR, which
            // forces the fallback below.
            int cmp_flg = 0;
            switch (dest)
            {
                case Individ_Level.Lump:
                    cmp_flg = LUMP;
                    break;
                case Individ_Level.Individ_DIR:
                    cmp_flg = D_LV;
                    break;
                case Individ_Level.Individ_FILE:
                    cmp_flg = F_LV;
                    break;
                case Individ_Level.ERR:
                default:
                    break;
            }

            // Worked example: template "②③：-x [target]" with kind un_comp_one and
            // uncomp_individ_level Lump gives ret_flg 6 and cmp_flg 1. Since 6 & 1 is 0, dest
            // becomes the first marker, Individ_DIR, and param is left as "-x [target]".
            if ((ret_flg & cmp_flg) == 0)
            {
                dest = tmp;
            }
            // ERR here means the wanted unit was ERR and the template had no marker to fall back
            // on.
            if (dest == Individ_Level.ERR)
            {
                err_msg += "実行単位の取得に失敗\n";
            }

            return dest;
        }

        private static void info_msg_add(string msg)
        {
            // Skips a message that already appears anywhere in info_msg, so repeated calls per
            // file add each notice once. A message that is a substring of one already stored is
            // skipped too.
            if (info_msg.IndexOf(msg) == -1)
            {
                info_msg += msg;
            }
        }

        /// <summary>
        /// zipのリネーム用の判定
        /// </summary>
        /// <param name="param">パラメータ</param>
        /// <param name="arc_path">圧縮ファイルのパス</param>
        /// <param name="arc_base">圧縮ファイル内でのベースパス</param>
        /// <param name="src_name">リネーム対象のパス</param>
        /// <param name="dest_name">リネーム後のパス</param>
        /// <returns>変換結果（NULLは変換失敗）</returns>
        private static string rename_param_replace(string param, string arc_path, string arc_base, string src_name, string dest_name)
        {
            //リネーム前のパラメータがパラメータに含まれているかをチェック
            if (param.IndexOf(Para_Name_str[(int)Para_Name_Index.src_name]) != -1)
            {
                // Both the before and after placeholders must be present in the template and have
                // values. A missing one returns null, because a rename command needs both names.
                if (String.IsNullOrEmpty(src_name) == true)
                {
                    err_msg += "パラメータ異常：" + Para_Name_str[(int)Para_Name_Index.src_name] + "の値がありません。\n";
                    return null;
                }
            }
            else
            {
                err_msg += "パラメータ異常：" + Para_Name_str[(int)Para_Name_Index.src_name] + "が指定されていません。\n";
                return null;
            }

            //リネーム後のパラメータがパラメータに含まれているかをチェック
            if (param.IndexOf(Para_Name_str[(int)Para_Name_Index.dest_name]) != -1)
            {
                if (String.IsNullOrEmpty(dest_name) == true)
                {
                    err_msg += "パラメータ異常：" + Para_Name_str[(int)Para_Name_Index.dest_name] + "の値がありません。\n";
                    return null;
                }
            }
            else
            {
                err_msg += "パラメータ異常：" + Para_Name_str[(int)Para_Name_Index.dest_name] + "が指定されていません。\n";
                return null;
            }

            //基準ディレクトリのチェック
            if ((param.IndexOf(Para_Name_str[(int)Para_Name_Index.arc_base]) != -1)
            || (param.IndexOf(Para_Name_str[(int)Para_Name_Index.arc_base_s]) != -1))
            {
                // Exactly one of the two archive-base placeholders may appear. The "_s" form asks
                // for a trailing separator on the substituted directory. base_dir_ptr keeps where
                // the placeholder starts.
                string tmp_param = String.Empty;
                bool tmp_slash = false;
                int pt;
                int base_dir_ptr = -1;     //文字列パラメータを削除するための位置(文字列パラメータの開始位置)

                if ((pt = param.IndexOf(Para_Name_str[(int)Para_Name_Index.arc_base])) != -1)
                {
                    tmp_param = Para_Name_str[(int)Para_Name_Index.arc_base];
                    base_dir_ptr = pt;
                }
                if ((pt = param.IndexOf(Para_Name_str[(int)Para_Name_Index.arc_base_s])) != -1)
                {
                    // Finding both forms is rejected, because one replacement value cannot follow
                    // both separator rules.
                    if (tmp_param != string.Empty)
                    {
                        err_msg += "パラメータ設定エラー：圧縮ファイル内の基準ディレクトリの取得に失敗しました。\n";
                        return null;
                    }
                    tmp_param = Para_Name_str[(int)Para_Name_Index.arc_base_s];
                    tmp_slash = true;
                    base_dir_ptr = pt;
                }

                //圧縮ファイル内の基準ディレクトリの取得
                if (String.IsNullOrEmpty(arc_base) == true)
                {
                    // With no base given, the common directory of the old and new names is used as
                    // the base. An empty result aborts, since the placeholder would have nothing
                    // to stand for.
                    List<string> tmp_list = new List<string>();
                    tmp_list.Add(src_name);
                    tmp_list.Add(dest_name);

                    try
                    {
                        arc_base = common_path.get_common_dir(tmp_list,true);
                        if (String.IsNullOrEmpty(arc_base) == true)
                        {
                            err_msg += "パラメータ設定エラー：圧縮ファイル内の基準ディレクトリの取得に失敗しました。\n";
                            return null;
                        }
                    }
                    finally
                    {
                        tmp_list.Clear();
                        tmp_list = null;
                    }
                }

                if (!String.IsNullOrEmpty(arc_base))
                {
                    //共通ディレクトリの取り除き
                    src_name = common_path.common_dir_delete(src_name, arc_base);
                    dest_name = common_path.common_dir_delete(dest_name, arc_base);

                    //最後にスラッシュが必要かどうかの判定
                    common_path.set_dir_separator(ref arc_base, tmp_slash);

                    param = param.Replace(tmp_param, arc_base);
                }
                else
                {
                    param = common.front_word_delete(param, base_dir_ptr, "-");
                    param = param.Replace(tmp_param, "");
                }
            }
            else
            {
                //圧縮ファイル内の基準ディレクトリのパラメータが無い場合、基準ディレクトリを付加
                if (!String.IsNullOrEmpty(arc_base))
                {
                    // When the template has no base placeholder, the base is written in front of
                    // each name instead, so the DLL still receives full in-archive paths.
                    src_name = common_path.common_dir_add(arc_base, src_name);
                    dest_name = common_path.common_dir_add(arc_base, dest_name);
                }
            }

            //リネーム前と後のパラメータをソースからリネーム後のパスに置き換え
            param = param.Replace(Para_Name_str[(int)Para_Name_Index.src_name], src_name);
            param = param.Replace(Para_Name_str[(int)Para_Name_Index.dest_name], dest_name);

            // Rename uses comp_flg false, so uncomp_password_flg decides whether the password
            // placeholder is filled.
            return common_param_replace(param, arc_path, false);
        }


        /// <summary>
        /// zipの書庫からの削除の判定
        /// </summary>
        /// <param name="param">パラメータ</param>
        /// <param name="arc_path">圧縮ファイルのパス</param>
        /// <param name="arc_base">圧縮ファイル内でのベースパス</param>
        /// <param name="target">ターゲットファイル名</param>
        /// <returns>置き換え結果（NULL：失敗）</returns>
        private static string del_param_replace(string param, string arc_path, string arc_base, string target)
        {
            // Single-target convenience overload. It wraps the name in a one-element list for the
            // list version and clears the list afterwards.
            List<string> target_list = new List<string>();
            target_list.Add(target);

            string ret = del_param_replace(param, arc_path, arc_base, target_list);

            target_list.Clear();
            target_list = null;
            return ret;
        }

        private static string del_param_replace(string param, string arc_path, string arc_base, List<string> target_list)
        {

            //ターゲットファイルの判定
            param = target_param_replace(param, arc_base, target_list, false);
            // target_param_replace runs with ast_rep_flg false, so deletion requires an explicit
            // target placeholder in the template and never rewrites a bare "*".
            if (param == null)
            {
                return null;
            }

            // Deletion also passes comp_flg false, so the extraction password setting governs it.
            return common_param_replace(param, arc_path, false);
        }


        /// <summary>
        /// zipの書庫への追加(追加時のみ)及び書庫への追加の判定
        /// </summary>
        /// <param name="param">パラメータ</param>
        /// <param name="arc_path">圧縮ファイルのパス</param>
        /// <param name="arc_base">圧縮ファイル内でのベースパス</param>
        /// <param name="path">圧縮対象のファイル名</param>
        /// <param name="path_base">基準とするベースディレクトリ</param>
        /// <param name="common_dir">対象ファイルの共通ディレクトリ</param>
        /// <returns></returns>
        private static string comp_param_replace(string param, string arc_path, string arc_base, string path, string path_base, string common_dir)
        {
            // Single-path overload of the compress builder, working the same way as the delete
            // overload.
            List<string> path_list = new List<string>();
            path_list.Add(path);

            string ret = comp_param_replace(param, arc_path, arc_base, path_list, path_base, common_dir);
            path_list.Clear();
            path_list = null;
            return ret;
        }

        private static string comp_param_replace(string param, string arc_path, string arc_base, List<string> path_list, string path_base, string common_dir)
        {
            // cnt counts how many of the four source-path placeholders appear. comp_para_str2
            // keeps the last one found. ext_ast_param is the wildcard suffix the path helpers add
            // to each path, "*" or "*.*". comp_ast_rem_flg is set only for the plain form.
            int cnt = 0;
            string comp_para_str = string.Empty;
            bool comp_slash_flg = false;
            string comp_para_str2 = string.Empty;
            bool comp_ast_rem_flg = false;
            string ext_ast_param = string.Empty;

            // An empty source list is an error here, unlike extraction, where no targets means
            // "all".
            if ((path_list == null) || (path_list.Count == 0))
            {
                err_msg += "パラメータ設定エラー：圧縮対象が指定されておりません。\n";
                return null;
            }

            //圧縮対象ファイル系パラメータが含まれているかどうかの判定
            if (param.IndexOf(Para_Name_str[(int)Para_Name_Index.path]) != -1)
            {
                comp_para_str2 = Para_Name_str[(int)Para_Name_Index.path];
                cnt++;
                comp_ast_rem_flg = true;
            }
            if (param.IndexOf(Para_Name_str[(int)Para_Name_Index.path_s]) != -1)
            {
                comp_para_str2 = Para_Name_str[(int)Para_Name_Index.path_s];
                cnt++;
            }
            if (param.IndexOf(Para_Name_str[(int)Para_Name_Index.path_ast]) != -1)
            {
                comp_para_str2 = Para_Name_str[(int)Para_Name_Index.path_ast];
                ext_ast_param = "*";
                cnt++;
            }
            if (param.IndexOf(Para_Name_str[(int)Para_Name_Index.path_ast_ast]) != -1)
            {
                comp_para_str2 = Para_Name_str[(int)Para_Name_Index.path_ast_ast];
                ext_ast_param = "*.*";
                cnt++;
            }
            // Exactly one source placeholder is required. Two would compete for the same path
            // list, and none would leave the paths out of the command.
            if (cnt > 1)
            {
                err_msg += "パラメータ異常：" + Para_Name_str[(int)Para_Name_Index.path] + "系のパラメータは複数指定できません。\n";
                return null;
            }
            else if (cnt == 0)
            {
                err_msg += "パラメータ異常：" + Para_Name_str[(int)Para_Name_Index.path] + "系のパラメータが指定されておりません。\n";
                return null;
            }

            //圧縮対象ベースパス系パラメータが含まれているかどうかの判定
            if (param.IndexOf(Para_Name_str[(int)Para_Name_Index.path_base]) != -1
             || param.IndexOf(Para_Name_str[(int)Para_Name_Index.path_base_s]) != -1)
            {
                // The two source-base placeholders are mutually exclusive. The "_s" form asks for
                // a trailing separator, recorded in comp_slash_flg.
                if (param.IndexOf(Para_Name_str[(int)Para_Name_Index.path_base]) != -1)
                {
                    comp_para_str = Para_Name_str[(int)Para_Name_Index.path_base];
                    comp_slash_flg = false;
                }
                if (param.IndexOf(Para_Name_str[(int)Para_Name_Index.path_base_s]) != -1)
                {
                    if (!String.IsNullOrEmpty(comp_para_str))
                    {
                        err_msg += "パラメータ異常：" + Para_Name_str[(int)Para_Name_Index.path_base] + "と" + Para_Name_str[(int)Para_Name_Index.path_base_s] + "は同時に設定できません。\n";
                        return null;
                    }
                    comp_para_str = Para_Name_str[(int)Para_Name_Index.path_base_s];
                    comp_slash_flg = true;
                }
            }


            List<string> dest_list = null;

            try
            {
                if (!string.IsNullOrEmpty(comp_para_str))
                {
                    // Without an explicit base, the common directory of the sources becomes the
                    // base. It is stripped from every path, and path_base is set to it so the
                    // placeholder gets the same directory.
                    if (string.IsNullOrEmpty(path_base))
                    {
                        dest_list = common_path.common_dir_delete_and_set(path_list, common_dir, ext_ast_param, true, true, comp_ast_rem_flg);

                        path_base = common_dir;
                    }
                    else
                    {
                        // With an explicit base, the list is built relative to path_base.
                        dest_list = common_path.set_ast_and_double_quot(path_list, path_base, ext_ast_param, true, true, comp_ast_rem_flg);
                    }

                    //最後にスラッシュが必要かどうかの判定
                    common_path.set_dir_separator(ref path_base,comp_slash_flg);

                    // The base is quoted and given or denied a trailing separator before
                    // substitution. Every occurrence of the placeholder is replaced.
                    param = param.Replace(comp_para_str, common_path.add_double_quot(path_base));
                }
                else
                {
                    // No base placeholder: the helper combines path_base with each path, so the
                    // command carries full paths.
                    dest_list = common_path.common_dir_add_and_set(path_base, path_list, ext_ast_param, true, true, comp_ast_rem_flg);
                }
                // Any helper returning null aborts the build. The finally block below still clears
                // dest_list on this early return.
                if (dest_list == null)
                {
                    err_msg += "パラメータ異常：基準ディレクトリの変換で失敗\n";
                    return null;
                }

                // Paths are joined with single spaces into one argument string. With "a.txt" and
                // "b.txt", each returned by the helper in its quoted form, the placeholder becomes
                // both quoted paths separated by a space.
                string target_str = common.listString_to_String(dest_list, " ");
                param = param.Replace(comp_para_str2, target_str);
            }
            finally
            {
                if (dest_list != null)
                {
                    dest_list.Clear();
                    dest_list = null;
                }
            }

            //圧縮ファイル内の基準ディレクトリのチェック
            if ((param.IndexOf(Para_Name_str[(int)Para_Name_Index.arc_base]) != -1)
            || (param.IndexOf(Para_Name_str[(int)Para_Name_Index.arc_base_s]) != -1))
            {
                int base_dir_ptr = -1;     //文字列パラメータを削除するための位置(文字列パラメータの開始位置)
                int pt;
                string tmp_param = null;
                bool tmp_slash = false;

                // Same archive-base handling as for targets, except that here the value is quoted
                // before substitution and a duplicate form is reported as an error.
                if ((pt = param.IndexOf(Para_Name_str[(int)Para_Name_Index.arc_base])) != -1)
                {
                    tmp_param = Para_Name_str[(int)Para_Name_Index.arc_base];
                    base_dir_ptr = pt;
                    tmp_slash = false;
                }
                if ((pt = param.IndexOf(Para_Name_str[(int)Para_Name_Index.arc_base_s])) != -1)
                {
                    if (tmp_param != null)
                    {
                        err_msg += "パラメータ異常：" + Para_Name_str[(int)Para_Name_Index.arc_base] + "と" + Para_Name_str[(int)Para_Name_Index.arc_base_s] + "は、同時に指定できません。\n";
                        return null;
                    }
                    tmp_param = Para_Name_str[(int)Para_Name_Index.arc_base_s];
                    base_dir_ptr = pt;
                    tmp_slash = true;
                }

                // An empty arc_base means no placeholder value is available, so the placeholder is
                // removed rather than left behind for the unconverted-placeholder check.
                if (!String.IsNullOrEmpty(arc_base))
                {
                    //最後にスラッシュが必要かどうかの判定
                    common_path.set_dir_separator(ref arc_base, tmp_slash);

                    param = param.Replace(tmp_param, common_path.add_double_quot(arc_base));
                }
                else
                {
                    param = common.front_word_delete(param, base_dir_ptr, "-");
                    param = param.Replace(tmp_param, "");
                }
            }
            else if (!String.IsNullOrEmpty(arc_base))
            {
                // A base given without any placeholder cannot be passed on, so only a notice says
                // files go to the archive root.
                info_msg_add(Para_Name_str[(int)Para_Name_Index.arc_base] + "系の指定が無いため、圧縮ファイル内のベースはルートとなります。\n");
            }

            // Only this path passes comp_flg true, so compress and add use comp_password_flg for
            // the password.
            return common_param_replace(param, arc_path, true);
        }


        /// <summary>
        /// zipの展開及び書庫への追加の判定
        /// </summary>
        /// <param name="param">パラメータ</param>
        /// <param name="arc_path">圧縮ファイルのパス</param>
        /// <param name="arc_base">ファイルが存在する圧縮ファイル内のディレクトリパス</param>
        /// <param name="target">ターゲットファイル名</param>
        /// <param name="dest_dir">展開先ディレクトリ指定の有無（無い場合はNULL）</param>
        /// <param name="ast_rep_flg">ターゲットリスト内の「*」を置き換えるかどうか</param>
        /// <returns>置き換え結果（NULL：失敗）</returns>
        private static string uncomp_param_replace(string param , string arc_path ,string arc_base, string target ,string dest_dir, bool ast_rep_flg)
        {
            // Single-target overload of the extraction builder.
            List<string> target_list = new List<string>();
            target_list.Add(target);

            string ret = uncomp_param_replace(param, arc_path, arc_base, target_list, dest_dir, ast_rep_flg);

            target_list.Clear();
            target_list = null;
            return ret;
        }

        private static string uncomp_param_replace(string param, string arc_path, string arc_base, List<string> target_list, string dest_dir, bool ast_rep_flg)
        {
            //展開先ディレクトリのパラメータが含まれているかどうかの判定
            if ((param.IndexOf(Para_Name_str[(int)Para_Name_Index.dest_dir]) != -1)
             || (param.IndexOf(Para_Name_str[(int)Para_Name_Index.dest_dir_s]) != -1))
            {
                // Both destination placeholders may not appear together. The "_s" form asks for a
                // trailing separator on the substituted directory.
                int pt;
                string tmp_param = string.Empty;
                bool tmp_slash = false;

                if ((pt = param.IndexOf(Para_Name_str[(int)Para_Name_Index.dest_dir])) != -1)
                {
                    tmp_param = Para_Name_str[(int)Para_Name_Index.dest_dir];
                    tmp_slash = false;
                }
                if ((pt = param.IndexOf(Para_Name_str[(int)Para_Name_Index.dest_dir_s])) != -1)
                {
                    if (tmp_param != string.Empty)
                    {
                        err_msg += "パラメータ異常：" + Para_Name_str[(int)Para_Name_Index.dest_dir] + "と" + Para_Name_str[(int)Para_Name_Index.dest_dir_s] + "は、同時に指定できません。\n";
                        return null;
                    }
                    tmp_param = Para_Name_str[(int)Para_Name_Index.dest_dir_s];
                    tmp_slash = true;
                }

                // A caller-supplied destination is quoted and substituted as is, apart from the
                // separator rule.
                if (!String.IsNullOrEmpty(dest_dir))
                {
                    //最後にスラッシュが必要かどうかの判定
                    common_path.set_dir_separator(ref dest_dir, tmp_slash);


                    param = param.Replace(tmp_param, common_path.add_double_quot(dest_dir));
                }
                else
                {
                    // Without a destination the archive's own folder is used. For an archive in
                    // C:\work the command receives C:\work, with or without a trailing separator.
                    string path = common_path.get_parent_path(arc_path);

                    //最後にスラッシュが必要かどうかの判定
                    common_path.set_dir_separator(ref path, tmp_slash);

                    param = param.Replace(tmp_param, common_path.add_double_quot(path));
                    info_msg_add("展開先の指定が無いため、圧縮ファイルが存在するディレクトリを展開先に指定しました。\n");
                }

            }
            else if (!String.IsNullOrEmpty(dest_dir))
            {
                // When the template has no destination placeholder, a given destination cannot be
                // passed on and the DLL picks where files go. This only yields a notice.
                info_msg_add(Para_Name_str[(int)Para_Name_Index.dest_dir] + "系の指定が無いため、展開先がDLL依存となります。\n");
            }

            // Targets are filled after the destination, so both placeholder sets are resolved
            // before the shared common step.
            param = target_param_replace(param, arc_base, target_list, ast_rep_flg);
            if (param == null)
            {
                return null;
            }

            return common_param_replace(param, arc_path, false);
        }

        private static string target_param_replace(string param ,string arc_base, List<string> target_list, bool ast_rep_flg)
        {
            // Fills the target placeholder, or a bare "*" or "*.*" when ast_rep_flg is set, with
            // the quoted target list. It also resolves the archive-base placeholder. Returns null
            // on any inconsistency.
            if (string.IsNullOrEmpty(param))
            {
                return null;
            }

            //ターゲットファイルが含まれているかどうかの判定
            if ((target_list != null) && (target_list.Count > 0))
            {
                List<string> dest_list = null;

                try
                {
                    string ext_ast_param = string.Empty;
                    string para_str = string.Empty;
                    bool comp_ast_rem_flg = false;

                    // Wildcard mode, used when an extract-all template is reused for named
                    // targets. The only "*" in the template is replaced by the names.
                    if (ast_rep_flg)
                    { 
                        //「*」もしくは「*.*」置き換え
                        int pt = 0;
                        int ast_cnt = 0;
                        string tmp_param = "*";
                        string error_str = string.Empty;

                        // Counts every "*" in the whole template, including any inside options, so
                        // a stray "*" elsewhere changes the count.
                        while ((pt = param.IndexOf(tmp_param, pt)) != -1)
                        {
                            ast_cnt++;
                            pt++;
                        }

                        // Two stars are accepted only as one "*.*". For "-x [arc] *.*" the count
                        // is 2 and "*.*" is replaced. For "-x a* b*" the count is 2 with no "*.*",
                        // which is an error.
                        if (ast_cnt == 2)
                        {
                            //「*.*」として一つ検索する確認
                            tmp_param = "*.*";
                            if ((pt = param.LastIndexOf(tmp_param)) != -1)
                            {
                                para_str = tmp_param;
                                ext_ast_param = tmp_param;
                            }
                            else
                            {
                                error_str = "「*.*」以外で「*」が２つあり置き換えはできません。";
                            }
                        }
                        else if (ast_cnt == 1)
                        {
                            //「*」の前後に「.」が無いことを判定
                            tmp_param = "*";
                            // A single "*" must stand alone. "*.txt" or "name.*" would mix a
                            // pattern with the names, so both are rejected. With exactly one star,
                            // Replace below touches only that star.
                            if ((pt = param.LastIndexOf(".*")) != -1)
                            {
                                error_str = "「*.*」以外の「.*」の置き換えはできません。";
                            }
                            else if ((pt = param.LastIndexOf("*.")) != -1)
                            {
                                error_str = "「*.*」以外の「*.」の置き換えはできません。";
                            }
                            else
                            {
                                para_str = tmp_param;
                                ext_ast_param = tmp_param;
                            }
                        }
                        else
                        {
                            error_str = "「*」の数が不適切です。設定数：" + ast_cnt.ToString() + "個";
                        }

                        if (error_str != string.Empty)
                        {
                            err_msg += "パラメータ異常：「*」もしくは「*.*」をターゲットに置き換えようとしましたが、失敗しました。\n個別解凍用の設定を追加するか、「*」もしくは「*.*」を使用してください。\n(" + error_str + ")\n";
                            return null;
                        }
                    }
                    else
                    {
                        //通常置き換え
                        int param_cnt = 0;

                        // Normal mode works like the compress builder: exactly one of the four
                        // target placeholders must appear. The wildcard forms make the helpers add
                        // "*" or "*.*" to each target. comp_ast_rem_flg is set only for the plain
                        // form.
                        if (param.IndexOf(Para_Name_str[(int)Para_Name_Index.target]) != -1)
                        {
                            para_str = Para_Name_str[(int)Para_Name_Index.target];
                            comp_ast_rem_flg = true;
                            param_cnt++;
                        }
                        if (param.IndexOf(Para_Name_str[(int)Para_Name_Index.target_s]) != -1)
                        {
                            para_str = Para_Name_str[(int)Para_Name_Index.target_s];
                            param_cnt++;
                        }
                        if (param.IndexOf(Para_Name_str[(int)Para_Name_Index.target_ast]) != -1)
                        {
                            ext_ast_param = "*";
                            para_str = Para_Name_str[(int)Para_Name_Index.target_ast];
                            param_cnt++;
                        }
                        if (param.IndexOf(Para_Name_str[(int)Para_Name_Index.target_ast_ast]) != -1)
                        {
                            ext_ast_param = "*.*";
                            para_str = Para_Name_str[(int)Para_Name_Index.target_ast_ast];
                            param_cnt++;
                        }
                        if (param_cnt > 1)
                        {
                            err_msg += "パラメータ異常：" + Para_Name_str[(int)Para_Name_Index.target] + "系のパラメータは複数指定できません。\n";
                            return null;
                        }
                        else if (param_cnt == 0)
                        {
                            err_msg += "パラメータ異常：" + Para_Name_str[(int)Para_Name_Index.target] + "系のパラメータが指定されておりません。\n";
                            return null;
                        }
                    }

                    // With a base placeholder the base is passed separately and the targets are
                    // made relative to it. Both forms together are refused.
                    if (param.IndexOf(Para_Name_str[(int)Para_Name_Index.arc_base]) != -1
                     || param.IndexOf(Para_Name_str[(int)Para_Name_Index.arc_base_s]) != -1)
                    {
                        #region // --------パラメータに圧縮ファイル内のベースパスがあるとき-----
                        //圧縮ファイル内ベースパラメータの文字列置き換え
                        string tmp_param = string.Empty;
                        bool tmp_slash = false;
                        int pt;
                        int base_dir_ptr = -1;     //文字列パラメータを削除するための位置(文字列パラメータの開始位置)

                        if ((pt = param.IndexOf(Para_Name_str[(int)Para_Name_Index.arc_base])) != -1)
                        {
                            tmp_param = Para_Name_str[(int)Para_Name_Index.arc_base];
                            base_dir_ptr = pt;
                        }
                        if ((pt = param.IndexOf(Para_Name_str[(int)Para_Name_Index.arc_base_s])) != -1)
                        {
                            if (!String.IsNullOrEmpty(tmp_param))
                            {
                                err_msg += "パラメータ設定エラー：圧縮ファイル内の基準ディレクトリの取得に失敗しました。\n";
                                return null;
                            }
                            tmp_param = Para_Name_str[(int)Para_Name_Index.arc_base_s];
                            tmp_slash = true;
                            base_dir_ptr = pt;
                        }

                        if (String.IsNullOrEmpty(arc_base) == true)
                        {
                            // No base given: the common directory of all targets becomes the base
                            // and is stripped from each target. If the targets share nothing, the
                            // placeholder is removed further down.
                            arc_base = common_path.get_common_dir(target_list, true);
                            dest_list = common_path.common_dir_delete_and_set(target_list, arc_base, ext_ast_param, false, true, comp_ast_rem_flg);
                        }
                        else
                        {
                            dest_list = common_path.set_ast_and_double_quot(target_list, arc_base, ext_ast_param, false, true,comp_ast_rem_flg);
                        }

                        if (!String.IsNullOrEmpty(arc_base))
                        {
                            //最後にスラッシュが必要かどうかの判定
                            common_path.set_dir_separator(ref arc_base, tmp_slash);

                            // Unlike the compress and extraction-destination cases, the in-archive
                            // base is substituted without quotes.
                            param = param.Replace(tmp_param, arc_base);
                        }
                        else
                        {
                            param = common.front_word_delete(param, base_dir_ptr, "-");
                            param = param.Replace(tmp_param, "");
                        }
                    #endregion
                    }
                    else if (!String.IsNullOrEmpty(arc_base))
                    {
                        #region  // --------パラメータに圧縮ファイル内のベースパスが無いとき-----
                        // No placeholder but a base given: the base is joined onto each target, so
                        // the DLL sees full in-archive paths.
                        dest_list = common_path.common_dir_add_and_set(arc_base, target_list, ext_ast_param, false, true,comp_ast_rem_flg);
                        arc_base = string.Empty;

                        #endregion
                    }
                    else
                    {
                        // Neither placeholder nor base: targets are only quoted and
                        // wildcard-suffixed.
                        dest_list = common_path.set_ast_and_double_quot(target_list, arc_base, ext_ast_param, false, true, comp_ast_rem_flg);
                    }

                    if (dest_list == null)
                    {
                        err_msg += "パラメータ異常：ディレクトリ内のファイルのパスの取得に失敗\n";
                        return null;
                    }

                    // Replace substitutes every occurrence of the chosen placeholder with the
                    // space-joined target list.
                    string target_str = common.listString_to_String(dest_list, " ");
                    param = param.Replace(para_str, target_str);

                    return param;
                }
                finally
                {
                    // The finally block clears the helper list on every exit, including the early
                    // returns inside try.
                    if (dest_list != null)
                    {
                        dest_list.Clear();
                        dest_list = null;
                    }
                }
            }
            else if ((param.IndexOf(Para_Name_str[(int)Para_Name_Index.target]) != -1)
                  || (param.IndexOf(Para_Name_str[(int)Para_Name_Index.target_s]) != -1)
                  || (param.IndexOf(Para_Name_str[(int)Para_Name_Index.target_ast]) != -1)
                  || (param.IndexOf(Para_Name_str[(int)Para_Name_Index.target_ast_ast]) != -1))
            {
                //ターゲットが無いが、ターゲット指定系のパラメータが含まれている場合
                err_msg += "パラメータ異常：" + Para_Name_str[(int)Para_Name_Index.target] + "系のパラメータに対応するターゲットが設定されていません。\n";
                // A template that asks for targets without any being given is an error. A template
                // with no target placeholder passes through unchanged and stands for a
                // whole-archive operation.
                return null;
            }
            return param;
        }


        /// <summary>
        /// 共通パラメータの置き換え
        /// </summary>
        /// <param name="param">パラメータ</param>
        /// <param name="arc_path">圧縮ファイルのパス</param>
        /// <param name="comp_flg">圧縮時はtrue</param>
        /// <returns></returns>
        private static string common_param_replace(string param, string arc_path, bool comp_flg)
        {
            // The last step of every builder. A null or empty template from an earlier step yields
            // null here too.
            if (string.IsNullOrEmpty(param))
            {
                return null;
            }

            //圧縮ファイルのパス
            if (param.IndexOf(Para_Name_str[(int)Para_Name_Index.arc]) != -1)
            {
                // The archive path is inserted quoted. A template naming the archive without a
                // path to give it fails.
                if (!string.IsNullOrEmpty(arc_path))
                {
                    param = param.Replace(Para_Name_str[(int)Para_Name_Index.arc], common_path.add_double_quot(arc_path));
                }
                else
                {
                    err_msg += "パラメータ異常：" + Para_Name_str[(int)Para_Name_Index.arc] + "の値がありません。\n";
                    return null;
                }
            }

            bool pass_flg = false;
            // comp_flg selects which password flag applies: compress and add pass true, so
            // comp_password_flg decides; extract, delete and rename pass false.
            if (((!comp_flg) &&(uncomp_password_flg)) || ((comp_flg) && (comp_password_flg)))
            {
                pass_flg = true;
            }

            if (pass_flg)
            {
                // Passwords are substituted without quotes. The password placeholder with no
                // password set is an error, because the command would otherwise run without one.
                if (param.IndexOf(Para_Name_str[(int)Para_Name_Index.password]) != -1)
                {
                    if (!string.IsNullOrEmpty(passward_str))
                    {
                        param = param.Replace(Para_Name_str[(int)Para_Name_Index.password], passward_str);
                    }
                    else
                    {
                        err_msg += "パラメータ異常：" + Para_Name_str[(int)Para_Name_Index.password] + "が指定されておりません。\n";
                        return null;
                    }
                }
                else
                {
                    // A password applies but the template has no slot for it, so the run continues
                    // without it and the user gets a notice.
                    info_msg_add("パラメータ異常：" + Para_Name_str[(int)Para_Name_Index.password] + "がパラメータに設定されておりません。パスワードは無視します。\n");
                }
            }
            else
            {
                //ターゲットでないのにパスワードがパラメータがある場合
                int pass_pt = param.IndexOf(Para_Name_str[(int)Para_Name_Index.password]);
                // When passwords do not apply, the placeholder is taken out together with the
                // option word before it, found via its start position, so no empty password option
                // reaches the DLL.
                if (pass_pt != -1)
                {
                    param = common.front_word_delete(param, pass_pt, "-");
                    param = param.Replace(Para_Name_str[(int)Para_Name_Index.password], "");
                }

            }

            //変換できていない[がないかの確認
            string remain_str = param_remain_check(param);
            // Any "[" still present is taken as a placeholder no step filled. The build fails and
            // err_msg lists each leftover.
            if (!String.IsNullOrEmpty(remain_str))
            {
                err_msg += "パラメータ異常：以下のパラメータが変換できませんでした。\n" + remain_str;
                return null;    //処理終了
            }

            return param;
        }


        /// <summary>
        /// パラメータに変換できていない[が無いか確認
        /// </summary>
        /// <param name="para_line">確認するパラメータ</param>
        /// <returns>変換できていない文字列が分かる文字列</returns>
        private static string param_remain_check(string para_line)
        {
            // Collects every "[" with its text up to the next "]", one per line. For "-o[dest] x
            // [y" the result is "[dest]\n[y\n". An opening bracket without a closing one
            // contributes the rest of the string.
            int ptr = -1;
            string ret_str = string.Empty;

            // Each search starts after the previous "[". With nested brackets, as in "[a[b]", both
            // "[a[b]" and "[b]" are listed.
            while ((ptr = para_line.IndexOf("[", ptr + 1)) != -1)
            {
                int close_ptr = para_line.IndexOf("]", ptr);
                if ((close_ptr != -1) && (ptr < close_ptr))
                {
                    ret_str += para_line.Substring(ptr, close_ptr - ptr + 1) + "\n";
                }
                else
                {
                    ret_str += para_line.Substring(ptr) + "\n";
                }
            }

            return ret_str;
        }


        /// <summary>
        /// ファイル情報の取得 引数２とターゲットが一致する要素を探し返却する
        /// </summary>
        /// <param name="file_data">ファイル情報のリスト</param>
        /// <param name="target">ターゲット</param>
        /// <returns>目的のファイル情報</returns>
        private static File_Data get_f_data(List<File_Data> file_data, string target)
        {
            // Linear search for the first entry whose file_name equals target exactly, with case
            // counting. Returns null when none matches.
            File_Data dest = null;

            foreach (File_Data f_data in file_data)
            {
                if (f_data.file_name == target)
                {
                    dest = f_data;
                    break;
                }
            }

            return dest;
        }


        /// <summary>
        /// 圧縮種類からパラメータ種類を返す。
        /// </summary>
        /// <param name="kind">圧縮種類</param>
        /// <param name="all_flg">全展開はtrue</param>
        /// <returns></returns>
        private static Para_Kind_Index compkind_for_paramindex(Comp_Kind kind ,bool all_flg = false)
        {
            // Maps an operation kind to its template slot. Extraction picks the extract-all or
            // single-file slot from all_flg. date_get and unknown kinds give err, which
            // get_individ_level and the template getters treat as "no template".
            Para_Kind_Index index = Para_Kind_Index.err ;

            switch (kind)
            {
                case Comp_Kind.uncomp:
                    if (all_flg)
                    {
                        index = Para_Kind_Index.un_comp_all;
                    }
                    else
                    {
                        index = Para_Kind_Index.un_comp_one;
                    }
                    break;

                case Comp_Kind.comp:
                    index = Para_Kind_Index.comp;
                    break;

                case Comp_Kind.delete:
                    index = Para_Kind_Index.del;
                    break;

                case Comp_Kind.add:
                    index = Para_Kind_Index.add;
                    break;

                case Comp_Kind.rename:
                    index = Para_Kind_Index.rename;
                    break;

                case Comp_Kind.date_get:
                default:
                    break;
            }

            return index;
        } 


        /// <summary>
        /// 圧縮ファイル（zip形式）からファイル情報の取得
        /// </summary>
        /// <param name="arc_path">圧縮ファイルのパス</param>
        /// <param name="file_data">ファイル情報</param>
        /// <returns>取得結果（戻り値はtrue成功。）</returns>
        private static bool filedata_get_for_zip(Compress_Data.Dll_Data dll_data, string arc_path, List<File_Data> file_data)
        {
            // Reads the zip's entry list through UnZip in date_get mode and appends the entries to
            // the caller's list. The UnZip object is disposed on every path by the using block.
            bool ret = false;

            using (UnZip UnZip_c = new UnZip(dll_data ,Comp_Kind.date_get, arc_path))
            {
                try
                {
                    
                    ret = UnZip_c.read();
                    // The entries are appended whatever read() returned, so the caller must check
                    // the return value before trusting the list.
                    file_data.AddRange(UnZip_c.file_data);
                }
                catch (Exception e)
                {
                    // An exception becomes a line in err_msg and a false result, so callers see
                    // the same outcome as any other failure.
                    err_msg += e.Message + "\n";

                    ret = false;
                }
            }

            return ret;
        }


        /// <summary>
        /// 圧縮ファイル（zip形式）から指定のファイルを展開する
        /// </summary>
        /// <returns>解凍できたか</returns>
        private static bool un_compress_for_zip(Compress_Data.Dll_Data dll_data, Compress_Data.Ext_Data ext_data, string arc_path, List<string> target_name_list, string arc_base, string dest_dir, common_file.Success_Data s_data)
        {
            // Extracts the listed targets, relative to arc_base, into dest_dir through UnZip, with
            // the same exception-to-err_msg handling as the read helper. s_data is passed through
            // to UnZip.
            bool ret = true;

            using (UnZip UnZip_c = new UnZip(dll_data,Comp_Kind.uncomp, arc_path))
            {
                try
                {
                    ret = UnZip_c.uncomp(target_name_list, arc_base, dest_dir, s_data);
                }
                catch (Exception e)
                {
                    err_msg += e.Message + "\n";

                    ret = false;
                }
            }

            return ret;
        }

        /// <summary>
        /// 圧縮ファイル（zip形式）にファイルを追加する
        /// </summary>
        /// <returns>圧縮できたか</returns>
        private static bool compress_for_zip(Compress_Data.Dll_Data dll_data, Compress_Data.Ext_Data ext_data, List<string> src_path_list, string path_base, string arc_path, common_file.Success_Data s_data)
        {
            // Adds the source paths, relative to path_base, to the archive through UnZip in comp
            // mode. Exceptions are logged to err_msg and reported as false.
            bool ret = true;

            using (UnZip UnZip_c = new UnZip(dll_data, Comp_Kind.comp, arc_path))
            {
                try
                {
                    ret = UnZip_c.comp(src_path_list, path_base, s_data);
                }
                catch (Exception e)
                {
                    err_msg += e.Message + "\n";

                    ret = false;
                }
            }

            return ret;
        }

        /// <summary>
        /// 圧縮ファイル（zip形式）から指定のファイルを削除する
        /// </summary>
        /// <returns>削除できたか</returns>
        private static bool delete_for_zip(Compress_Data.Dll_Data dll_data, Compress_Data.Ext_Data ext_data, string arc_path, string arc_base, List<string> del_list, common_file.Success_Data s_data)
        {
            // Removes the listed entries under arc_base from the archive through UnZip in delete
            // mode, with the same exception handling as the other zip helpers.
            bool ret = true;

            using (UnZip UnZip_c = new UnZip(dll_data, Comp_Kind.delete, arc_path))
            {
                try
                {
                    ret = UnZip_c.delete(arc_base, del_list, s_data);
                }
                catch (Exception e)
                {
                    err_msg += e.Message + "\n";

                    ret = false;
                }
            }

            return ret;
        }

    }
}
