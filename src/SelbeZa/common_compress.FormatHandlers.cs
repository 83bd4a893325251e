/*
 * Runs archive operations through format-specific back ends. ZIP add and rename go through an
 * UnZip wrapper, and CAB listing, extraction and creation through UnCab, which refuses delete, add
 * and rename with a message. RAR listing and extraction use UnRAR, while RAR compress, delete, add
 * and rename launch an external executable with a filled-in parameter template. Multi_Bind handles
 * every operation. Each handler returns a bool and turns exceptions into lines appended to
 * err_msg, and the executable handlers register in exec_data, poll cancel_check and drive the
 * progress display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;

namespace SelbeZa
{
    internal partial class common_compress
    {
        //----------
        // 各DLL別の圧縮等処理
        //----------
        // ZIP形式
        private static bool add_for_zip(Compress_Data.Dll_Data dll_data, Compress_Data.Ext_Data ext_data, string arc_path, string arc_base,
                                                List<string> add_path_list, string path_base, common_file.Success_Data s_data)
        {
            bool ret = true;

            // The wrapper is opened for Comp_Kind.add on this archive and is disposed by the using
            // block even if add throws. The exception's message becomes one more line in err_msg
            // and the handler reports false, so callers see only a return value.
            using (UnZip uz = new UnZip(dll_data, Comp_Kind.add, arc_path))
            {
                try
                {
                    ret = uz.add(arc_base, add_path_list, path_base, s_data);
                }
                catch (Exception ex)
                {
                    // err_msg is appended to and never reset here, so messages from several
                    // handlers in one run pile up, one per line.
                    err_msg += ex.Message + "\n";
                    ret = false;
                }
            }
            return ret;
        }
        private static bool rename_for_zip(Compress_Data.Dll_Data dll_data, Compress_Data.Ext_Data ext_data, string arc_path, string arc_base,
                                                    string src_name, string dest_name, common_file.Success_Data s_data)
        {
            bool ret = true;

            // Same shape as the add handler: the wrapper is opened for Comp_Kind.rename, and its
            // own result is returned unless it throws.
            using (UnZip uz = new UnZip(dll_data, Comp_Kind.rename, arc_path))
            {
                try
                {
                    ret = uz.rename(arc_base, src_name, dest_name, s_data);
                }
                catch (Exception ex)
                {
                    err_msg += ex.Message + "\n";
                    ret = false;
                }
            }
            return ret;
        }

        // CAB形式
        private static bool filedata_get_for_cab(Compress_Data.Dll_Data dll_data, string arc_path, List<File_Data> file_data)
        {
            // Starts false so a thrown read counts as failure. Comp_Kind.date_get is the kind
            // every listing handler in this file opens its wrapper with.
            bool ret = false;

            using (UnCab uc = new UnCab(dll_data, Comp_Kind.date_get, arc_path))
            {
                try
                {
                    ret = uc.read();
                    // The wrapper's entries are appended to the caller's list whether or not read
                    // succeeded, and entries already in that list are kept.
                    file_data.AddRange(uc.file_data);
                }
                catch (Exception ex)
                {
                    err_msg += ex.Message + "\n";
                    ret = false;
                }
            }
            return ret;
        }
        private static bool un_compress_for_cab(Compress_Data.Dll_Data dll_data, Compress_Data.Ext_Data ext_data, string arc_path, List<string> target_name_list,
                                                    string arc_base, string dest_dir, common_file.Success_Data s_data)
        {
            bool ret = true;

            using (UnCab uc = new UnCab(dll_data, Comp_Kind.uncomp, arc_path))
            {
                try
                {
                    // Extraction is delegated to the wrapper, which receives the target names, the
                    // in-archive base, the destination folder and s_data unchanged.
                    ret = uc.uncomp(target_name_list, arc_base, dest_dir, s_data);
                }
                catch (Exception ex)
                {
                    err_msg += ex.Message + "\n";
                    ret = false;
                }
            }
            return ret;
        }
        private static bool compress_for_cab(Compress_Data.Dll_Data dll_data, Compress_Data.Ext_Data ext_data, List<string> src_path_list, string path_base, string arc_path, common_file.Success_Data s_data)
        {
            bool ret = true;

            using (UnCab uc = new UnCab(dll_data, Comp_Kind.comp, arc_path))
            {
                try
                {
                    // The wrapper already knows the target archive from its constructor, so it
                    // receives only the sources, their base path and s_data.
                    ret = uc.comp(src_path_list, path_base, s_data);
                }
                catch (Exception ex)
                {
                    err_msg += ex.Message + "\n";
                    ret = false;
                }
            }
            return ret;
        }
        private static bool delete_for_cab(Compress_Data.Dll_Data dll_data, Compress_Data.Ext_Data ext_data, string arc_path, string arc_base, List<string> del_list, common_file.Success_Data s_data)
        {
            // Deletion is not offered for this back end. The archive is left untouched, the DLL
            // file name goes into the message, and false is returned. Add and rename below follow
            // the same pattern.
            err_msg += "「" + dll_data.dll_file_name + "」で、削除はサポートしていません。\n";
            return false;
        }
        private static bool add_for_cab(Compress_Data.Dll_Data dll_data, Compress_Data.Ext_Data ext_data, string arc_path, string arc_base, List<string> add_path_list, string path_base, common_file.Success_Data s_data)
        {
            err_msg += "「" + dll_data.dll_file_name + "」で、追加はサポートしていません。\n";
            return false;
        }
        private static bool rename_for_cab(Compress_Data.Dll_Data dll_data, Compress_Data.Ext_Data ext_data, string arc_path, string arc_base, string src_name, string dest_name, common_file.Success_Data s_data)
        {
            err_msg += "「" + dll_data.dll_file_name + "」で、名前変更はサポートしていません。\n";
            return false;
        }

        // RAR形式
        private static bool filedata_get_for_rar(Compress_Data.Dll_Data dll_data, string arc_path, List<File_Data> file_data)
        {
            bool ret = true;

            // The third constructor argument is false here and true in the extraction handler. The
            // using block disposes the wrapper on every return, including the early one below.
            using (UnRAR ur = new UnRAR(dll_data, arc_path, false, Comp_Kind.date_get))
            {
                try
                {
                    // A zero module handle leaves the wrapper nothing to call into. The handler
                    // returns false here without adding a message of its own.
                    if(ur.hmod ==  IntPtr.Zero)
                    {
                        return false;
                    }
                    ret = ur.read();
                    file_data.AddRange(ur.file_data);
                }
                catch (Exception ex)
                {
                    err_msg += ex.Message + "\n";
                    ret = false;
                }
            }
            return ret;
        }
        private static bool un_compress_for_rar(Compress_Data.Dll_Data dll_data, Compress_Data.Ext_Data ext_data, string arc_path, List<string> target_name_list,
                                                    string arc_base, string dest_dir, common_file.Success_Data s_data)
        {
            bool ret = true;

            using (UnRAR ur = new UnRAR(dll_data, arc_path, true, Comp_Kind.uncomp))
            {
                try
                {
                    // The handle is checked before any password is asked for, so no prompt appears
                    // when nothing can run.
                    if (ur.hmod == IntPtr.Zero)
                    {
                        return false;
                    }
                    // If getting the extraction password fails, the run is marked canceled through
                    // the shared canceled_flg and nothing is extracted.
                    if (!password_get_proc(uncomp_password_flg))
                    {
                        canceled_flg = true;
                        return false;
                    }
                    ret = ur.un_compress(target_name_list, arc_base, dest_dir, s_data);
                }
                catch (Exception ex)
                {
                    err_msg += ex.Message + "\n";
                    ret = false;
                }
            }
            return ret;
        }
        private static bool compress_for_rar(Compress_Data.Dll_Data dll_data, Compress_Data.Ext_Data ext_data, List<string> path_list, string path_base, string arc_path, common_file.Success_Data s_data)
        {
            bool ret = false;
            List<string> src_list = null;

            // Registered before the try so the finally block removes the same (executable name,
            // kind, archive) entry on every exit, including each early return below.
            exec_data.add(UnRAR.exec_file_name, Comp_Kind.comp, arc_path);      // 事前登録
            try
            {
                // Searches for the executable in the order used by get_exe_path_for_dll, ending
                // with the default value of this key under HKEY_CLASSES_ROOT.
                string exe_path = get_exe_path_for_dll(dll_data, UnRAR.exec_file_name, @"WinRAR\shell\open\command", string.Empty);
                if (string.IsNullOrEmpty(exe_path))
                {
                    err_msg += "「" + UnRAR.exec_file_name + "」が見つかりませんでした。\n";
                    return false;
                }
                Individ_Level individ_level;
                // Returns the command-line template for compression and, through individ_level,
                // whether the executable gets one source per run or all of them in one run.
                string param = get_multi_param(dll_data, ext_data, Para_Kind_Index.comp, out individ_level);
                if (string.IsNullOrEmpty(param))     // 先んじて使用可否判定済なので、無いことはありえない？
                {
                    err_msg += "圧縮用パラメータが設定されておりません。\n";
                    return false;
                }
                // The password step also receives the template. When it fails, the handler stops
                // without adding a message of its own.
                if (!password_get_proc(comp_password_flg, param))
                {
                    return false;
                }
                // 出力先のフォルダがない場合は、ここで生成しておく必要あり（コマンドラインが判を押したような状態となるため）
                string arc_parent = common_path.get_parent_path(arc_path);
                // Creation is tried only when the parent folder is missing, and a failed creation
                // stops the run before any process starts.
                if (!Directory.Exists(arc_parent) && !common_file.create(arc_parent, true, true, false, s_data))
                {
                    err_msg += "圧縮先「" + arc_parent + "」が生成できませんでした。\n";
                    return false;
                }
                // Works out the common folder of all sources, which is later passed to the
                // parameter builder. An empty result means get_common_dir has already written its
                // reason into err_msg through ref.
                string com_dir = common_path.get_common_dir(path_list, path_base, ref err_msg, false);
                if (string.IsNullOrEmpty(com_dir))
                {
                    return false;
                }
                // Levels above Lump mean one executable run per source item. Lump and any lower
                // level take the single-run branch.
                if (individ_level > Individ_Level.Lump)    // 個別処理
                {
                    // 進捗用トータルサイズ
                    long total_size = common_file.get_list_file_size(path_list, path_base);
                    // The unit is chosen from the total byte size. The display starts with the
                    // total plus one and a first value of 1, and each finished item later reports
                    // its own size in the third argument with -1 in the first two.
                    progress_unit = unit_anal(total_size);
                    state_disp_progress(total_size + 1, 1, -1, progress_unit);
                    if (individ_level == Individ_Level.Individ_FILE)
                    {
                        // Individ_FILE expands the sources through common_dir_delete_dir_expand.
                        // The other individual levels use the list as given.
                        src_list = common_path.common_dir_delete_dir_expand(path_list, path_base, path_base, false, false, true);
                    }
                    else
                    {
                        // A copy is used rather than path_list itself, because the finally block
                        // clears src_list and would otherwise empty the caller's list.
                        src_list = new List<string>(path_list);
                    }
                    foreach (string src in src_list)
                    {
                        // Cancellation is checked before each item, and items already run stay in
                        // the archive.
                        if (cancel_check())
                        {
                            return false;
                        }
                        string src_common = common_path.common_dir_add(path_base, src);
                        common_path.common_dir_delete(src_common, com_dir);
                        // An empty string goes where the add handler passes arc_base. A null or
                        // empty result from the builder ends the whole run.
                        string param_rep = comp_param_replace(param, arc_path, string.Empty, src, path_base, com_dir);
                        if (string.IsNullOrEmpty(param_rep))
                        {
                            return false;
                        }
                        state_disp_label(Comp_Kind.comp, arc_path, UnRAR.exec_file_name, src_common, string.Empty);
                        // With no shell, FileName must be the resolved executable path. With no
                        // window, the user sees only the label and progress set by this handler.
                        System.Diagnostics.Process proc = new System.Diagnostics.Process();
                        proc.StartInfo.FileName = exe_path;
                        proc.StartInfo.Arguments = param_rep;
                        proc.StartInfo.UseShellExecute = false;
                        proc.StartInfo.CreateNoWindow = true;
                        proc.Start();
                        // rar_exe_wait returns false only when the user canceled, after it has
                        // already killed the process.
                        if (!rar_exe_wait(proc))
                        {
                            return false;
                        }
                        // ExitCode is read only after the process is known to have exited. Any
                        // non-zero code stops the loop and puts the code into err_msg.
                        if (proc.ExitCode != 0)
                        {
                            err_msg += "「" + exe_path + "」での圧縮に失敗しました。\n終了コード：" + proc.ExitCode.ToString() + "\n";
                            return false;
                        }
                        state_disp_progress(-1, -1, common_file.get_size(src_common), progress_unit);
                    }
                    // Reached only when every item exited with code 0. This branch adds no s_data
                    // entries, unlike the lump branch.
                    ret = true;
                }
                else    // 一括処理
                {
                    // The whole source list goes into one command line, with null in the
                    // archive-base position.
                    string param_rep = comp_param_replace(param, arc_path, null, path_list, path_base, com_dir);
                    if (string.IsNullOrEmpty(param_rep))
                    {
                        return false;
                    }
                    state_disp_label(Comp_Kind.comp, arc_path, UnRAR.exec_file_name, "一括", string.Empty);
                    // A fixed display with 2, 1 and unit 1 replaces byte progress, because a
                    // single run gives no per-item sizes.
                    state_disp_progress(2, 1, -1, 1);
                    System.Diagnostics.Process proc = new System.Diagnostics.Process();
                    proc.StartInfo.FileName = exe_path;
                    proc.StartInfo.Arguments = param_rep;
                    proc.StartInfo.UseShellExecute = false;
                    proc.StartInfo.CreateNoWindow = true;
                    proc.Start();
                    if (!rar_exe_wait(proc))
                    {
                        return false;
                    }
                    if (proc.ExitCode == 0)
                    {
                        if (s_data != null)
                        {
                            // One entry is recorded for the archive itself, with an empty source.
                            // Nothing is recorded when s_data is null.
                            s_data.Add(common_file.Ctrl_Kind.comp, string.Empty, arc_path, false, false);
                        };
                        ret = true;
                    }
                    else
                    {
                        err_msg += "「" + exe_path + "」での圧縮に失敗しました。\n終了コード：" + proc.ExitCode.ToString() + "\n";
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception, including one from Process.Start, only adds its message, so ret
                // keeps its false starting value.
                err_msg += ex.Message + "\n";
            }
            finally
            {
                // Runs on every exit. It removes the exec_data entry added at the start using the
                // same three values and clears the working list.
                exec_data.delete(UnRAR.exec_file_name, Comp_Kind.comp, arc_path);
                if (src_list != null) {
                    src_list.Clear();
                    src_list = null;
                }
            }
            return ret;
        }
        private static bool delete_for_rar(Compress_Data.Dll_Data dll_data, Compress_Data.Ext_Data ext_data, string arc_path, string arc_base, List<string> del_list, common_file.Success_Data s_data)
        {
            bool ret = false;
            List<string> del_target_list = null;
            // Created up front so the finally block can clear it on any exit. It holds the archive
            // listing used to expand targets, size the progress and decide folder flags.
            List<File_Data> dll_file_data = new List<File_Data>();

            // Same registration and cleanup rule as the compress handler, here under
            // Comp_Kind.delete.
            exec_data.add(UnRAR.exec_file_name, Comp_Kind.delete, arc_path);        // 事前登録
            try
            {
                string exe_path = get_exe_path_for_dll(dll_data, UnRAR.exec_file_name, @"WinRAR\shell\open\command", string.Empty);
                if (string.IsNullOrEmpty(exe_path))
                {
                    err_msg += "「" + UnRAR.exec_file_name + "」が見つかりませんでした。\n";
                    return false;
                }
                Individ_Level individ_level;
                string param = get_multi_param(dll_data, ext_data, Para_Kind_Index.del, out individ_level);
                if (string.IsNullOrEmpty(param))     // 先んじて使用可否判定済なので、無いことはありえない？
                {
                    err_msg += "削除用パラメータが設定されておりません。\n";
                    return false;
                }
                if (!password_get_proc(comp_password_flg, param))
                {
                    return false;
                }

                // ターゲットのファイル名一覧生成
                // 削除ファイルが指定されている場合、ターゲットのファイル一覧を取得
                if (!filedata_get_for_rar(dll_data, arc_path, dll_file_data))
                {
                    // Without the listing, neither target expansion nor folder detection can work,
                    // so the run stops before the executable is started. The listing is read
                    // through the library wrapper while this delete is registered.
                    return false;
                }
                if (individ_level > Individ_Level.Lump)    // 個別処理
                {
                    // 進捗用トータルサイズ
                    long total_size = uncomp_target_total_size(dll_file_data, del_list, arc_base);
                    // Progress totals the listed sizes of the entries named in del_list under
                    // arc_base, and is set up the same way as in the compress handler.
                    progress_unit = unit_anal(total_size);
                    state_disp_progress(total_size + 1, 1, -1, progress_unit);
                    // 削除対象のファイル名一覧生成
                    del_target_list = target_expand(dll_file_data, del_list, arc_base, individ_level == Individ_Level.Individ_DIR);
                    // target_expand turns the requested names into the entries deleted one at a
                    // time, with its last argument true only for Individ_DIR. A null result means
                    // the expansion failed.
                    if (del_target_list == null)
                    {
                        err_msg += "ターゲットの展開に失敗しました。\n";
                        return false;
                    }
                    foreach (string del_target in del_target_list)
                    {
                        if (cancel_check())
                        {
                            return false;
                        }
                        // The full in-archive name is used for the label, the s_data entry and the
                        // folder lookup. The template gets the bare target, with arc_base passed
                        // separately.
                        string del_target_common = common_path.common_dir_add(arc_base, del_target);
                        string param_rep = del_param_replace(param, arc_path, arc_base, del_target);
                        if (string.IsNullOrEmpty(param_rep))
                        {
                            return false;
                        }
                        state_disp_label(Comp_Kind.delete, arc_path, UnRAR.exec_file_name, del_target_common, string.Empty);
                        System.Diagnostics.Process proc = new System.Diagnostics.Process();
                        proc.StartInfo.FileName = exe_path;
                        proc.StartInfo.Arguments = param_rep;
                        proc.StartInfo.UseShellExecute = false;
                        proc.StartInfo.CreateNoWindow = true;
                        proc.Start();
                        if (!rar_exe_wait(proc))
                        {
                            return false;
                        }
                        if (proc.ExitCode == 0)
                        {
                            // The folder flag comes from the listing read before this delete, so
                            // it still describes the entry that was removed.
                            s_data.Add(common_file.Ctrl_Kind.comp_del, del_target_common, null, dir_exists(dll_file_data, del_target_common), false, arc_path);
                        }
                        else
                        {
                            err_msg += "「" + exe_path + "」での削除に失敗しました。\n終了コード：" + proc.ExitCode.ToString() + "\n";
                            return false;
                        }
                        // Progress advances by the listed size of this one target, looked up again
                        // in the same pre-delete listing.
                        state_disp_progress(-1, -1, uncomp_target_total_size(dll_file_data, del_target, arc_base), progress_unit);
                    }
                    ret = true;
                }
                else    // 一括処理
                {
                    // One run deletes every requested name, and the builder receives the
                    // unexpanded del_list.
                    string param_rep = del_param_replace(param, arc_path, arc_base, del_list);
                    if (string.IsNullOrEmpty(param_rep))
                    {
                        return false;
                    }
                    state_disp_label(Comp_Kind.delete, arc_path, UnRAR.exec_file_name, "一括", string.Empty);
                    state_disp_progress(2, 1, -1, 1);
                    System.Diagnostics.Process proc = new System.Diagnostics.Process();
                    proc.StartInfo.FileName = exe_path;
                    proc.StartInfo.Arguments = param_rep;
                    proc.StartInfo.UseShellExecute = false;
                    proc.StartInfo.CreateNoWindow = true;
                    proc.Start();
                    if (!rar_exe_wait(proc))
                    {
                        return false;
                    }
                    if (proc.ExitCode == 0)
                    {
                        if (s_data != null)
                        {
                            // Entries are recorded per requested name, not per expanded target,
                            // each with its folder flag taken from the pre-delete listing.
                            foreach (string del_target in del_list)
                            {
                                string del_target_common = common_path.common_dir_add(arc_base, del_target);
                                s_data.Add(common_file.Ctrl_Kind.comp_del, del_target_common, null, dir_exists(dll_file_data, del_target_common), false, arc_path);
                            }
                        };
                        ret = true;
                    }
                    else
                    {
                        err_msg += "「" + exe_path + "」での削除に失敗しました。\n終了コード：" + proc.ExitCode.ToString() + "\n";
                    }
                }
            }
            catch (Exception ex)
            {
                err_msg += ex.Message + "\n";
            }
            finally
            {
                // Cleanup mirrors the start of the method and runs on every return, early ones
                // included.
                exec_data.delete(UnRAR.exec_file_name, Comp_Kind.delete, arc_path);
                if (del_target_list != null)
                {
                    del_target_list.Clear();
                    del_target_list = null;
                }
                if (dll_file_data != null) {
                    dll_file_data.Clear();
                    dll_file_data = null;
                }
            }
            return ret;
        }
        private static bool add_for_rar(Compress_Data.Dll_Data dll_data, Compress_Data.Ext_Data ext_data, string arc_path, string arc_base, List<string> add_path_list, string path_base, common_file.Success_Data s_data)
        {
            bool ret = false;
            List<string> src_list = null;

            // Registration, executable lookup, template and password steps follow the compress
            // handler under Comp_Kind.add. No output folder is created in this handler.
            exec_data.add(UnRAR.exec_file_name, Comp_Kind.add, arc_path);       // 事前登録
            try
            {
                string exe_path = get_exe_path_for_dll(dll_data, UnRAR.exec_file_name, @"WinRAR\shell\open\command", string.Empty);
                if (string.IsNullOrEmpty(exe_path))
                {
                    err_msg += "「" + UnRAR.exec_file_name + "」が見つかりませんでした。\n";
                    return false;
                }
                Individ_Level individ_level;
                string param = get_multi_param(dll_data, ext_data, Para_Kind_Index.add, out individ_level);
                if (string.IsNullOrEmpty(param))     // 先んじて使用可否判定済なので、無いことはありえない？
                {
                    err_msg += "追加用パラメータが設定されておりません。\n";
                    return false;
                }
                if (!password_get_proc(comp_password_flg, param))
                {
                    return false;
                }
                // The common folder of the added paths is needed both for the parameter builder
                // and for the in-archive target paths computed below.
                string com_dir = common_path.get_common_dir(add_path_list, path_base, ref err_msg, false);
                if (string.IsNullOrEmpty(com_dir))
                {
                    return false;
                }
                if (individ_level > Individ_Level.Lump)    // 個別処理
                {
                    // 進捗用トータルサイズ
                    long total_size = common_file.get_list_file_size(add_path_list, path_base);
                    progress_unit = unit_anal(total_size);
                    state_disp_progress(total_size + 1, 1, -1, progress_unit);
                    if (individ_level == Individ_Level.Individ_FILE)
                    {
                        src_list = common_path.common_dir_delete_dir_expand(add_path_list, path_base, path_base, false, false, true);
                    }
                    else
                    {
                        src_list = new List<string>(add_path_list);
                    }
                    foreach (string src in src_list)
                    {
                        if (cancel_check())
                        {
                            return false;
                        }
                        string src_path = common_path.common_dir_add(path_base, src);
                        // src_path is the source on disk. target_path is arc_base joined with the
                        // part of src_path left after common_dir_delete removes com_dir.
                        string target_path = common_path.common_dir_add(arc_base, common_path.common_dir_delete(src_path, com_dir));
                        // arc_base is passed here, where the compress handler passes an empty
                        // string.
                        string param_rep = comp_param_replace(param, arc_path, arc_base, src, path_base, com_dir);
                        if (string.IsNullOrEmpty(param_rep))
                        {
                            return false;
                        }
                        state_disp_label(Comp_Kind.add, arc_path, UnRAR.exec_file_name, src_path, string.Empty);
                        System.Diagnostics.Process proc = new System.Diagnostics.Process();
                        proc.StartInfo.FileName = exe_path;
                        proc.StartInfo.Arguments = param_rep;
                        proc.StartInfo.UseShellExecute = false;
                        proc.StartInfo.CreateNoWindow = true;
                        proc.Start();
                        if (!rar_exe_wait(proc))
                        {
                            return false;
                        }
                        if (proc.ExitCode == 0)
                        {
                            // Directory.Exists on the source, checked after the run, decides
                            // whether the entry is recorded as a folder.
                            s_data.Add(common_file.Ctrl_Kind.comp_add, src_path, target_path, Directory.Exists(src_path), false, arc_path);
                        }
                        else
                        {
                            err_msg += "「" + exe_path + "」での圧縮に失敗しました。\n終了コード：" + proc.ExitCode.ToString() + "\n";
                            return false;
                        }
                        // Progress advances by the on-disk size of this source.
                        state_disp_progress(-1, -1, common_file.get_size(src_path), progress_unit);
                    }
                    ret = true;
                }
                else    // 一括処理
                {
                    // One run adds every path, so the builder receives the whole add_path_list
                    // together with arc_base.
                    string param_rep = comp_param_replace(param, arc_path, arc_base, add_path_list, path_base, com_dir);
                    if (string.IsNullOrEmpty(param_rep))
                    {
                        return false;
                    }
                    state_disp_label(Comp_Kind.add, arc_path, UnRAR.exec_file_name, "一括", string.Empty);
                    state_disp_progress(2, 1, -1, 1);
                    System.Diagnostics.Process proc = new System.Diagnostics.Process();
                    proc.StartInfo.FileName = exe_path;
                    proc.StartInfo.Arguments = param_rep;
                    proc.StartInfo.UseShellExecute = false;
                    proc.StartInfo.CreateNoWindow = true;
                    proc.Start();
                    if (!rar_exe_wait(proc))
                    {
                        return false;
                    }
                    if (proc.ExitCode == 0)
                    {
                        if (s_data != null)
                        {
                            // After the single run succeeds, each requested path is recorded with
                            // the same source-to-target mapping as the per-item branch.
                            foreach (string add_path in add_path_list)
                            {
                                string src_path = common_path.common_dir_add(path_base, add_path);
                                string target_path = common_path.common_dir_add(arc_base, common_path.common_dir_delete(src_path, com_dir));
                                s_data.Add(common_file.Ctrl_Kind.comp_add, src_path, target_path, Directory.Exists(src_path), false, arc_path);
                            }
                        }
                        ret = true;
                    }
                    else
                    {
                        err_msg += "「" + exe_path + "」での圧縮に失敗しました。\n終了コード：" + proc.ExitCode.ToString() + "\n";
                    }
                }
            }
            catch (Exception ex)
            {
                err_msg += ex.Message + "\n";
            }
            finally
            {
                // Removes this add's exec_data entry and clears the working list on every exit.
                exec_data.delete(UnRAR.exec_file_name, Comp_Kind.add, arc_path);
                if (src_list != null)
                {
                    src_list.Clear();
                    src_list = null;
                }
            }
            return ret;
        }
        private static bool rename_for_rar(Compress_Data.Dll_Data dll_data, Compress_Data.Ext_Data ext_data, string arc_path, string arc_base, string src_name, string dest_name, common_file.Success_Data s_data)
        {
            bool ret = false;
            List<string> src_list = null;

            exec_data.add(UnRAR.exec_file_name, Comp_Kind.rename, arc_path);       // 事前登録
            try
            {
                string exe_path = get_exe_path_for_dll(dll_data, UnRAR.exec_file_name, @"WinRAR\shell\open\command", string.Empty);
                if (string.IsNullOrEmpty(exe_path))
                {
                    err_msg += "「" + UnRAR.exec_file_name + "」が見つかりませんでした。\n";
                    return false;
                }
                Individ_Level individ_level;
                string param = get_multi_param(dll_data, ext_data, Para_Kind_Index.rename, out individ_level);
                if (string.IsNullOrEmpty(param))     // 先んじて使用可否判定済なので、無いことはありえない？
                {
                    err_msg += "名前変更用パラメータが設定されておりません。\n";
                    return false;
                }
                if (!password_get_proc(comp_password_flg, param))
                {
                    return false;
                }
                // Rename always runs once, whatever individ_level holds. The template receives the
                // archive, arc_base and both names.
                string param_rep = rename_param_replace(param, arc_path, arc_base, src_name, dest_name);
                if (string.IsNullOrEmpty(param_rep))
                {
                    return false;
                }
                // Label and progress use the same fixed single-run form as the lump branches.
                state_disp_label(Comp_Kind.rename, arc_path, UnRAR.exec_file_name, "一括", string.Empty);
                state_disp_progress(2, 1, -1, 1);
                System.Diagnostics.Process proc = new System.Diagnostics.Process();
                proc.StartInfo.FileName = exe_path;
                proc.StartInfo.Arguments = param_rep;
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.CreateNoWindow = true;
                proc.Start();
                if (!rar_exe_wait(proc))
                {
                    return false;
                }
                if (proc.ExitCode == 0)
                {
                    if (s_data != null)
                    {
                        // Both names are turned into in-archive paths under arc_base before
                        // recording.
                        string src_path = common_path.common_dir_add(arc_base, src_name);
                        string dest_path = common_path.common_dir_add(arc_base, dest_name);
                        // The listing may still be the cached one from before the rename (old name) or
                        // a new read (new name), so either name tells whether it is a folder.
                        s_data.Add(common_file.Ctrl_Kind.comp_rename, src_path, dest_path, dir_exists(arc_path, src_path, base_retry_level) || dir_exists(arc_path, dest_path, base_retry_level), false, arc_path);
                    }
                    ret = true;
                }
                else
                {
                    // A non-zero exit code leaves ret false, and the code is added to err_msg.
                    err_msg += "「" + exe_path + "」での名前変更に失敗しました。\n終了コード：" + proc.ExitCode.ToString() + "\n";
                }
            }
            catch (Exception ex)
            {
                err_msg += ex.Message + "\n";
            }
            finally
            {
                exec_data.delete(UnRAR.exec_file_name, Comp_Kind.rename, arc_path);
                if (src_list != null)
                {
                    src_list.Clear();
                    src_list = null;
                }
            }
            return ret;
        }
        /// <summary>
        /// Polls roughly every 100 ms, asking cancel_check before each wait. On cancel the process
        /// is killed and false returned, whatever it had already written. True means it exited on
        /// its own, so ExitCode may be read.
        /// </summary>
        private static bool rar_exe_wait(System.Diagnostics.Process proc)
        {
            while (!proc.HasExited)
            {
                if (cancel_check())
                {
                    proc.Kill();
                    return false;
                }
                proc.WaitForExit(100);
            }
            return true;
        }

        // EXE参照
        private static string get_exe_path_for_dll(Compress_Data.Dll_Data dll_data, string file_name,
                                                        string reg_key, string reg_value)
        {
            // 最初にカレントディレクトリ（ファイル群が配置されているディレクトリ）
            if (!string.IsNullOrEmpty(dll_data.dll_path)) {
                // Search order, first hit wins: the folder of the configured DLL path, then
                // file_name resolved against the current directory, then the folder of the DLL
                // found by common_dll, then the registry. Each candidate must exist as a file.
                string dll_dir = common_path.get_parent_path(dll_data.dll_path);
                string exe_path = common_path.common_dir_add(dll_dir, file_name);
                if (File.Exists(exe_path))
                {
                    return exe_path;
                }
            }
            // EXEファイルは実行ディレクトリに無いものの、起動用バッチに実行ディレクトリを仕込んでいる前提で、自システム実行ディレクトリ参照
            string exe_path_sys = Path.GetFullPath(file_name);
            // Path.GetFullPath resolves a bare name against the process's current directory, which
            // is what the preceding comment relies on.
            if (File.Exists(exe_path_sys))
            {
                return exe_path_sys;
            }
            // getで取得できる自dllのフルパス（実行ディレクトリの可能性も）
            string dll_path = common_dll.get_dll_path(null, dll_data.dll_file_name, null);
            // An empty result skips this step instead of ending the search.
            if (!string.IsNullOrEmpty(dll_path))
            {
                string dll_dir = common_path.get_parent_path(dll_path);
                string exe_path = common_path.common_dir_add(dll_dir, file_name);
                if (File.Exists(exe_path))
                {
                    return exe_path;
                }
            }
            
            // 最後にレジストリ探索
            if (!string.IsNullOrEmpty(reg_key)) {
                // OpenSubKey returns null when the key is absent. The key is closed right after
                // its one value is read.
                RegistryKey reg = Registry.ClassesRoot.OpenSubKey(reg_key);
                if (reg != null)
                {
                    // An empty reg_value reads the key's default value. A non-string value makes
                    // this cast throw, and each calling handler's catch turns that into an err_msg
                    // line.
                    string reg_str = (string)reg.GetValue(reg_value);
                    reg.Close();
                    if (reg_str != null)
                    {
                        // For a quoted command such as "C:\Tools\app.exe" "%1", str_idx1 is 0 and
                        // str_idx2 is 17, so Substring(1, 16) yields C:\Tools\app.exe. file_name
                        // is then looked for in that path's parent folder.
                        int str_idx1 = reg_str.IndexOf("\"");
                        if (str_idx1 != -1)
                        {
                            int str_idx2 = reg_str.IndexOf("\"", str_idx1 + 1);
                            if (str_idx2 != -1)
                            {
                                string exe_path = common_path.common_dir_add(common_path.get_parent_path(reg_str.Substring(str_idx1 + 1, str_idx2 - str_idx1 - 1)), file_name);
                                if (File.Exists(exe_path))
                                {
                                    return exe_path;
                                }
                            }
                        }
                        else
                        {
                            // With no quote at all, the command is cut at the first %.
                            // C:\Tools\app.exe %1 gives index 17 and, after Trim,
                            // C:\Tools\app.exe. An opening quote with no closing one, or an
                            // unquoted command without %, gives no candidate.
                            str_idx1 = reg_str.IndexOf("%");
                            if (str_idx1 != -1)
                            {
                                string exe_path = common_path.common_dir_add(common_path.get_parent_path(reg_str.Substring(0, str_idx1).Trim()), file_name);
                                if (File.Exists(exe_path))
                                {
                                    return exe_path;
                                }
                            }
                        }
                    }
                }
            }

            // null makes the calling handlers report the executable as not found.
            return null;
        }

        // 仮想UNLHA32
        private static bool filedata_get_for_multi(Compress_Data.Dll_Data dll_data, string arc_path, List<File_Data> file_data, bool retry_exec = false)
        {
            bool ret = false;
            // Milliseconds spent waiting so far.
            int cnt = 0;

            // アクセス予約登録済みなら削除用にしばらく待機する
            while (exec_data.running_check(dll_data.dll_file_name, Comp_Kind.date_get, arc_path))
            {
                // Waits in 20 ms steps while exec_data reports a matching registration. After 50
                // steps cnt reaches 1000, and the listing gives up with false and no message.
                int wait_time = 20; // 20ms
                common.Delay(wait_time);
                cnt += wait_time;
                if (cnt >= 1000)    // 最大1sまでくらい？
                {
                    return false;
                }
            }

            // Built outside a using so the finally block can dispose it before the retry. Its last
            // constructor argument is false here and true in every other Multi_Bind handler.
            Multi_Bind mb = new Multi_Bind(dll_data, Comp_Kind.date_get, arc_path, false);
            try
            {
                if(mb.hmod == IntPtr.Zero)
                {
                    return false;
                }
                // check(true) must pass before reading, and the read's result becomes the return
                // value.
                if (!mb.check(true))
                {
                    return false;
                }
                ret = mb.read(false);
                // Entries are appended even when read returned false.
                file_data.AddRange(mb.file_data);
            }
            catch (Exception ex)
            {
                // An exception leaves ret false, but the retry below still runs.
                err_msg += ex.Message + "\n";
            }
            finally
            {
                // Released also on the early returns, and before the retry below, which creates
                // its own Multi_Bind for the same archive.
                mb.Dispose();
            }
            mb = null;
            // A retry runs when nothing was listed, and always when the lower-cased DLL file name
            // contains unlha32.dll.
            if(file_data.Count == 0 || -1 != dll_data.dll_file_name.ToLower().IndexOf("unlha32.dll"))
            {
                // retry_exec marks the nested call, so each listing retries at most once.
                if (!retry_exec){
                    List<File_Data> retry_file_data = new List<File_Data>();
                    if(filedata_get_for_multi(dll_data, arc_path, retry_file_data, true))
                    {
                        // The retry's entries replace the first ones only if there are more of
                        // them: 3 first and 5 on retry gives the 5. The returned bool is still the
                        // first attempt's.
                        if(retry_file_data.Count > file_data.Count)
                        {
                            file_data.Clear();
                            file_data.AddRange(retry_file_data);
                        }
                    }
                    retry_file_data.Clear();
                    retry_file_data = null;
                }
            }
            return ret;
        }
        private static bool un_compress_for_multi(Compress_Data.Dll_Data dll_data, Compress_Data.Ext_Data ext_data, string arc_path, List<string> target_name_list,
                                                    string arc_base, string dest_dir, common_file.Success_Data s_data)
        {
            bool ret = false;

            // The handle check and check(true) must pass before the wrapper extracts. Exceptions
            // are logged and leave ret false.
            using (Multi_Bind mb = new Multi_Bind(dll_data, Comp_Kind.uncomp, arc_path, true))
            {
                try
                {
                    if (mb.hmod == IntPtr.Zero)
                    {
                        return false;
                    }
                    if (!mb.check(true))
                    {
                        return false;
                    }
                    ret = mb.uncomp(ext_data, target_name_list, arc_base, dest_dir, s_data);
                }
                catch (Exception ex)
                {
                    err_msg += ex.Message + "\n";
                }
            }
            return ret;
        }
        private static bool compress_for_multi(Compress_Data.Dll_Data dll_data, Compress_Data.Ext_Data ext_data, List<string> src_path_list, string path_base, string arc_path, common_file.Success_Data s_data,
                                                    Individ_Level force_level = Individ_Level.ERR)
        {
            bool ret = false;
            bool add_err_flg = false;

            using (Multi_Bind mb = new Multi_Bind(dll_data, Comp_Kind.comp, arc_path, true))
            {
                try
                {
                    if (mb.hmod == IntPtr.Zero)
                    {
                        return false;
                    }
                    // Compression calls check(false), unlike the other Multi_Bind operations.
                    if (!mb.check(false))
                    {
                        return false;
                    }
                    // force_level is passed through: ERR by default and Lump on the retry below.
                    // add_err_flg is copied out before the using block disposes the wrapper.
                    ret = mb.comp(ext_data, src_path_list, path_base, s_data, force_level);
                    add_err_flg = mb.add_err_flg;
                }
                catch (Exception ex)
                {
                    err_msg += ex.Message + "\n";
                }
            }
            // If the per-item run reported an add error, the user is asked whether to retry as one
            // lump run. Answering No keeps the first result.
            if (add_err_flg)
            {
                string msg = "圧縮（個別）に失敗しました。\n追加圧縮に対応していない可能性があります。\n一括圧縮を試みますか？";
                if (DialogResult.Yes == MessageBox.Show(msg, "圧縮失敗・再試確認", MessageBoxButtons.YesNo))
                {
                    if (File.Exists(arc_path))
                    {
                        try
                        {
                            // Any partial archive is deleted before the lump run, and a failed
                            // delete is ignored.
                            File.Delete(arc_path);
                        }
                        catch{}
                    }
                    // The lump attempt's result is the result.
                    ret = compress_for_multi(dll_data, ext_data, src_path_list, path_base, arc_path, s_data, Individ_Level.Lump);
                }
            }
            return ret;
        }
        private static bool delete_for_multi(Compress_Data.Dll_Data dll_data, Compress_Data.Ext_Data ext_data, string arc_path, string arc_base, List<string> del_list, common_file.Success_Data s_data)
        {
            bool ret = false;

            // Same shape as the other Multi_Bind handlers: the handle check, then check(true),
            // then the wrapper does the work. Exceptions leave ret false.
            using (Multi_Bind mb = new Multi_Bind(dll_data, Comp_Kind.delete, arc_path, true))
            {
                try
                {
                    if (mb.hmod == IntPtr.Zero)
                    {
                        return false;
                    }
                    if (!mb.check(true))
                    {
                        return false;
                    }
                    // The wrapper receives the in-archive base, the names to delete and s_data.
                    ret = mb.del(ext_data, arc_base, del_list, s_data);
                }
                catch (Exception ex)
                {
                    err_msg += ex.Message + "\n";
                }
            }
            return ret;
        }
        private static bool add_for_multi(Compress_Data.Dll_Data dll_data, Compress_Data.Ext_Data ext_data, string arc_path, string arc_base,
                                                List<string> add_path_list, string path_base, common_file.Success_Data s_data)
        {
            bool ret = false;

            using (Multi_Bind mb = new Multi_Bind(dll_data, Comp_Kind.add, arc_path, true))
            {
                try
                {
                    if (mb.hmod == IntPtr.Zero)
                    {
                        return false;
                    }
                    if (!mb.check(true))
                    {
                        return false;
                    }
                    // The wrapper gets the in-archive base, the paths to add with their base path,
                    // and s_data.
                    ret = mb.add(ext_data, arc_base, add_path_list, path_base, s_data);
                }
                catch (Exception ex)
                {
                    err_msg += ex.Message + "\n";
                }
            }
            return ret;
        }
        private static bool rename_for_multi(Compress_Data.Dll_Data dll_data, Compress_Data.Ext_Data ext_data, string arc_path, string arc_base,
                                                    string src_name, string dest_name, common_file.Success_Data s_data)
        {
            bool ret = false;

            using (Multi_Bind mb = new Multi_Bind(dll_data, Comp_Kind.rename, arc_path, true))
            {
                try
                {
                    if (mb.hmod == IntPtr.Zero)
                    {
                        return false;
                    }
                    if (!mb.check(true))
                    {
                        return false;
                    }
                    // Renaming, including any s_data entries, is left entirely to the wrapper.
                    ret = mb.rename(ext_data, arc_base, src_name, dest_name, s_data);
                }
                catch (Exception ex)
                {
                    err_msg += ex.Message + "\n";
                }
            }
            return ret;
        }
    }
}
