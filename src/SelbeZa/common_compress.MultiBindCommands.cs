/*
 * Runs archive operations (extracting, creating, deleting from, adding to and renaming entries in
 * an archive) by passing command strings to main, and reports failures as err_msg lines that name
 * dll_data.dll_file_name. Each Multi_Bind operation gets a command template, checks the password,
 * then either runs main once per entry when the level is positive or once for the whole list,
 * updating progress and the status label as it goes. Results that succeed are recorded in a
 * common_file.Success_Data. uncomp, del, add and rename first load the entry listing into
 * file_data through read(false) when it is still null. Exec_Dll_Data keeps one static list of DLL
 * runs keyed by DLL name, operation kind and archive path, and Compress_Data declares display
 * constants and control fields for a settings panel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace SelbeZa
{
    internal partial class common_compress
    {
        private partial class Multi_Bind : IDisposable
        {
            // Extracts the given entries of the archive into dest_dir
            public bool uncomp(Compress_Data.Ext_Data ext_data, List<string> target_name_list, string arc_base, string dest_dir, common_file.Success_Data s_data)
            {
                bool result = true;
                int res = -1;
                bool para_flg = false;
                Individ_Level level;
                List<string> target_list = null;

                // The entry listing is loaded only when needed. If file_data is still null,
                // read(false) fills it, and a failed read ends the call before any command runs.
                // target_expand and the size helpers below depend on file_data.
                if (file_data == null && !read(false))
                {
                    return false;
                }

                try
                {
                    // Besides the command template, get_uncomp_para supplies the level that picks
                    // per-entry or batch mode. It also supplies para_flg, which is passed on to
                    // every uncomp_param_replace call, and before_exec_index, which is stored on
                    // the object.
                    string param = get_uncomp_para(dll_data, ext_data, target_name_list, ref para_flg, out level, out before_exec_index);
                    if (string.IsNullOrEmpty(param))
                    {
                        return false;
                    }
                    // Password handling runs only for a non-empty template. A refusal stops the
                    // call before target_expand and before anything is written to disk.
                    if (!password_get_proc(uncomp_password_flg, param))
                    {
                        return false;
                    }
                    // The last argument is true for every level except Individ_FILE. The returned
                    // list drives the per-entry loop and also the recording step after a batch
                    // run. A null list means expansion failed and ends the call.
                    target_list = target_expand(file_data, target_name_list, arc_base, level != Individ_Level.Individ_FILE);
                    if (target_list == null)
                    {
                        return false;
                    }
                    // These are stored only after the template, the password and the targets have
                    // all been accepted. A call that fails earlier leaves the previous before_exec
                    // values in place.
                    before_exec_param = param;
                    before_exec_ext_data = ext_data;

                    // A positive level runs one command per target entry, so a warning can skip a
                    // single entry and progress moves per entry. A level of zero or below runs a
                    // single command for the whole name list.
                    if (level > 0)
                    {
                        long total_size = uncomp_target_total_size(file_data, target_list, arc_base);
                        progress_unit = unit_anal(total_size);
                        // The first argument is total_size + 1, so a selection whose total size is
                        // 0 still passes 1 rather than 0.
                        state_disp_progress(total_size + 1L, 1L, -1L, progress_unit);
                        foreach (string name in target_list)
                        {
                            // Cancelling returns false at once. Entries already extracted stay on
                            // disk and stay recorded in s_data.
                            if (cancel_check())
                            {
                                return false;
                            }
                            string arc_name = common_path.common_dir_add(arc_base, name);
                            // dest_path is built from dest_dir, arc_base and the entry name in
                            // that order, so the layout inside the archive is repeated under
                            // dest_dir.
                            string dest_path = common_path.common_dir_add(dest_dir, arc_name);
                            // Each entry's parent folder is made before its command runs. A
                            // failure here aborts the whole call rather than skipping this one
                            // entry.
                            if (!common_file.parent_dir_make(dest_path, s_data))
                            {
                                err_msg += "展開先「" + common_path.get_parent_path(dest_path) + "」が生成できませんでした。\n";
                                return false;
                            }
                            // The template is filled in for this single name. An empty result
                            // aborts the call.
                            string cmd = uncomp_param_replace(param, arc_path, arc_base, name, dest_dir, para_flg);
                            if (string.IsNullOrEmpty(cmd))
                            {
                                return false;
                            }
                            state_disp_label(Comp_Kind.uncomp, arc_path, dll_data.dll_file_name, arc_name, dest_dir);

                            // This snapshot is taken before main runs. A file that already existed
                            // is recorded in s_data afterwards only if its write time or its
                            // length changed, so a file left untouched by the run is not reported
                            // as extracted.
                            FileInfo old_info = new FileInfo(dest_path);
                            bool existed = old_info.Exists;
                            DateTime old_time = DateTime.MinValue;
                            long old_size = 0L;
                            if (existed)
                            {
                                old_time = old_info.LastWriteTime;
                                old_size = old_info.Length;
                            }

                            // main gets the window handle, the finished command and no output
                            // buffer (null with size 0). Its return value is the result code
                            // checked below.
                            res = main(hwnd, cmd, null, 0);
                            // A non-zero code goes through res_err_proc. A warning code lets the
                            // loop continue with the next entry, but this entry gets no s_data
                            // record because recording is only on the zero branch. Any other code
                            // stops the loop with result false.
                            if (res != 0)
                            {
                                if (!res_err_proc(res, Comp_Kind.uncomp, arc_name, ""))
                                {
                                    result = false;
                                    break;
                                }
                            }
                            else if (s_data != null)
                            {
                                // After a zero result a file is recorded only if it is new or
                                // changed, and a folder is always recorded with the directory flag
                                // true. A missing path only adds an err_msg line, and result stays
                                // true.
                                if (File.Exists(dest_path))
                                {
                                    if (existed)
                                    {
                                        FileInfo new_info = new FileInfo(dest_path);
                                        if (old_time != new_info.LastWriteTime || old_size != new_info.Length)
                                        {
                                            s_data.Add(common_file.Ctrl_Kind.uncomp, arc_path, dest_path, false, false);
                                        }
                                    }
                                    else
                                    {
                                        s_data.Add(common_file.Ctrl_Kind.uncomp, arc_path, dest_path, false, false);
                                    }
                                }
                                else if (Directory.Exists(dest_path))
                                {
                                    s_data.Add(common_file.Ctrl_Kind.uncomp, arc_path, dest_path, true, false);
                                }
                                else
                                {
                                    err_msg += "解凍したはずの「" + dest_path + "」が存在しない。\n";
                                }
                            }
                            // Progress moves by this entry's size as listed in file_data, looked
                            // up by arc_name, whether the entry succeeded or was skipped with a
                            // warning.
                            state_disp_progress(-1L, -1L, uncomp_target_total_size(file_data, arc_name), progress_unit);
                        }
                    }
                    else
                    {
                        // Batch mode prepares only dest_dir itself; the parent folders that the
                        // loop above makes for each entry are not created here.
                        if (!Directory.Exists(dest_dir) && !common_file.create(dest_dir, true, true, false, s_data))
                        {
                            err_msg += "展開先「" + dest_dir + "」が生成できませんでした。\n";
                            return false;
                        }
                        // This sets a fixed one-step progress range and uses 1 as the unit instead
                        // of the result of unit_anal.
                        state_disp_progress(2L, 1L, -1L, 1);
                        // The command is built from the caller's target_name_list, while the
                        // recording step below works from the expanded target_list.
                        string batch_cmd = uncomp_param_replace(param, arc_path, arc_base, target_name_list, dest_dir, para_flg);
                        if (string.IsNullOrEmpty(batch_cmd))
                        {
                            return false;
                        }
                        state_disp_label(Comp_Kind.uncomp, arc_path, dll_data.dll_file_name, "一括", dest_dir);
                        res = main(hwnd, batch_cmd, null, 0);
                        // In batch mode any non-zero code fails the call, warning or not.
                        // res_err_proc is still called for its message, and the null path makes
                        // that message name the archive as a whole.
                        if (res != 0)
                        {
                            res_err_proc(res, Comp_Kind.uncomp, null, "");
                            result = false;
                        }
                        else if (s_data != null)
                        {
                            // Unlike the per-entry path, every target found on disk is recorded
                            // with no before-and-after comparison, so files that already existed
                            // also count as extracted.
                            foreach (string name in target_list)
                            {
                                string dest_path = common_path.common_dir_add(dest_dir, common_path.common_dir_add(arc_base, name));
                                bool is_dir = false;
                                if (!File.Exists(dest_path))
                                {
                                    if (Directory.Exists(dest_path))
                                    {
                                        is_dir = true;
                                    }
                                    else
                                    {
                                        err_msg += "解凍したはずの「" + name + "」が存在しない。\n";
                                        continue;
                                    }
                                }
                                s_data.Add(common_file.Ctrl_Kind.uncomp, arc_path, dest_path, is_dir, false);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions become err_msg text and a failed call instead of propagating to
                    // the caller.
                    err_msg += ex.Message + "\n";
                    result = false;
                }
                finally
                {
                    // The finally block clears target_list on every exit from the try block,
                    // including the early returns.
                    if (target_list != null)
                    {
                        target_list.Clear();
                        target_list = null;
                    }
                }
                return result;
            }

            // Creates the archive from the given source paths
            public bool comp(Compress_Data.Ext_Data ext_data, List<string> src_path_list, string path_base, common_file.Success_Data s_data, Individ_Level force_level = Individ_Level.ERR)
            {
                bool result = true;
                int res = -1;
                List<string> target_list = null;
                Individ_Level level;

                try
                {
                    // The level comes from get_multi_param, and force_level replaces it unless
                    // force_level is left at its Individ_Level.ERR default.
                    string param = get_multi_param(dll_data, ext_data, Para_Kind_Index.comp, out level);
                    if (string.IsNullOrEmpty(param))
                    {
                        return false;
                    }
                    if (force_level != Individ_Level.ERR)
                    {
                        level = force_level;
                    }
                    // comp uses comp_password_flg, as add does. uncomp, del and rename use
                    // uncomp_password_flg.
                    if (!password_get_proc(comp_password_flg, param))
                    {
                        return false;
                    }
                    string arc_dir = common_path.get_parent_path(arc_path);
                    // The folder that will hold arc_path is created if it is missing, before any
                    // command runs, through the same common_file.create call that uncomp uses for
                    // dest_dir.
                    if (!Directory.Exists(arc_dir) && !common_file.create(arc_dir, true, true, false, s_data))
                    {
                        err_msg += "圧縮先「" + arc_dir + "」が生成できませんでした。\n";
                        return false;
                    }

                    // This snapshot of the archive decides the final s_data entry. An archive that
                    // already existed is recorded only if its write time or length differs after
                    // the run.
                    FileInfo old_info = new FileInfo(arc_path);
                    bool arc_existed = old_info.Exists;
                    DateTime old_time = DateTime.MinValue;
                    long old_size = 0L;
                    if (arc_existed)
                    {
                        old_time = old_info.LastWriteTime;
                        old_size = old_info.Length;
                    }

                    before_exec_param = param;
                    before_exec_ext_data = ext_data;
                    // err_msg is passed by ref so get_common_dir can append to it. The last
                    // argument is false here and true in add. An empty result ends the call, and a
                    // non-empty one is passed to every comp_param_replace call.
                    string common_dir = common_path.get_common_dir(src_path_list, path_base, ref err_msg, false);
                    if (string.IsNullOrEmpty(common_dir))
                    {
                        return false;
                    }

                    if (level > 0)
                    {
                        // The progress total is the on-disk size of the source list under
                        // path_base.
                        long total_size = common_file.get_list_file_size(src_path_list, path_base);
                        progress_unit = unit_anal(total_size);
                        state_disp_progress(total_size + 1L, 1L, -1L, progress_unit);
                        // For Individ_FILE the source list is expanded with
                        // common_dir_delete_dir_expand. Other positive levels run one command per
                        // listed path exactly as given.
                        if (level == Individ_Level.Individ_FILE)
                        {
                            target_list = common_path.common_dir_delete_dir_expand(src_path_list, path_base, path_base, false, false, true);
                        }
                        else
                        {
                            // The list is copied into a new one, so clearing target_list in
                            // finally leaves the caller's src_path_list as it was.
                            target_list = new List<string>(src_path_list);
                        }
                        // index counts the entries that finished without stopping the loop,
                        // starting at 0.
                        int index = 0;
                        foreach (string name in target_list)
                        {
                            if (cancel_check())
                            {
                                return false;
                            }
                            string src_path = common_path.common_dir_add(path_base, name);
                            common_path.common_dir_delete(src_path, path_base);
                            // arc_base is passed as string.Empty, while add passes its own
                            // arc_base at the same position.
                            string cmd = comp_param_replace(param, arc_path, string.Empty, name, path_base, common_dir);
                            if (string.IsNullOrEmpty(cmd))
                            {
                                return false;
                            }
                            state_disp_label(Comp_Kind.comp, arc_path, dll_data.dll_file_name, src_path, string.Empty);
                            res = main(hwnd, cmd, null, 0);
                            // A warning code returned by res_err_proc lets the loop continue, and
                            // any other non-zero code stops it. add_err_flg is set only when the
                            // failing entry is at index 1, the second entry in target_list.
                            if (res != 0 && !res_err_proc(res, Comp_Kind.comp, src_path, ""))
                            {
                                if (index == 1)
                                {
                                    add_err_flg = true;
                                }
                                result = false;
                                break;
                            }
                            // Progress moves by the on-disk size of src_path.
                            state_disp_progress(-1L, -1L, common_file.get_size(src_path), progress_unit);
                            index++;
                        }
                    }
                    else
                    {
                        // The whole src_path_list goes into a single command, and any non-zero
                        // code then fails the call.
                        string batch_cmd = comp_param_replace(param, arc_path, string.Empty, src_path_list, path_base, common_dir);
                        if (string.IsNullOrEmpty(batch_cmd))
                        {
                            return false;
                        }
                        state_disp_label(Comp_Kind.comp, arc_path, dll_data.dll_file_name, "一括", string.Empty);
                        state_disp_progress(2L, 1L, -1L, 1);
                        res = main(hwnd, batch_cmd, null, 0);
                        if (res != 0)
                        {
                            res_err_proc(res, Comp_Kind.comp, null, "");
                            result = false;
                        }
                    }

                    // Only a run with result still true records the archive, and it does so once,
                    // as a comp entry with an empty source. A break from the loop, a cancel or a
                    // batch failure leaves s_data untouched here.
                    if (result && s_data != null)
                    {
                        if (arc_existed)
                        {
                            FileInfo new_info = new FileInfo(arc_path);
                            if (old_time != new_info.LastWriteTime || old_size != new_info.Length)
                            {
                                s_data.Add(common_file.Ctrl_Kind.comp, string.Empty, arc_path, false, false);
                            }
                        }
                        else
                        {
                            s_data.Add(common_file.Ctrl_Kind.comp, string.Empty, arc_path, false, false);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // As in uncomp, an exception becomes an err_msg line and a false result.
                    err_msg += ex.Message + "\n";
                    result = false;
                }
                finally
                {
                    // In batch mode target_list is never assigned, so in that case there is
                    // nothing to clear here.
                    if (target_list != null)
                    {
                        target_list.Clear();
                        target_list = null;
                    }
                }
                return result;
            }

            // Deletes the given entries from the archive
            public bool del(Compress_Data.Ext_Data ext_data, string arc_base, List<string> del_list, common_file.Success_Data s_data)
            {
                bool result = true;
                int res = -1;
                List<string> target_list = null;

                if (file_data == null && !read(false))
                {
                    return false;
                }

                Individ_Level level;
                try
                {
                    string param = get_multi_param(dll_data, ext_data, Para_Kind_Index.del, out level);
                    if (string.IsNullOrEmpty(param))
                    {
                        return false;
                    }
                    // Deleting uses uncomp_password_flg, as extraction does.
                    if (!password_get_proc(uncomp_password_flg, param))
                    {
                        return false;
                    }

                    // target_expand is called only for positive levels, and its flag is true only
                    // for Individ_DIR, whereas uncomp passes true for every level other than
                    // Individ_FILE. A null list adds its own err_msg line before returning false.
                    if (level > 0)
                    {
                        target_list = target_expand(file_data, del_list, arc_base, level == Individ_Level.Individ_DIR);
                        if (target_list == null)
                        {
                            err_msg += "ターゲットの展開に失敗しました。\n";
                            return false;
                        }
                        // The progress total is computed from del_list, not from the expanded
                        // target_list, while each step below adds the size of one expanded name.
                        long total_size = uncomp_target_total_size(file_data, del_list, arc_base);
                        progress_unit = unit_anal(total_size);
                        state_disp_progress(total_size + 1L, 1L, -1L, progress_unit);
                        foreach (string name in target_list)
                        {
                            string arc_name = common_path.common_dir_add(arc_base, name);
                            // Cancelling returns false. Entries already deleted stay deleted and
                            // stay recorded in s_data.
                            if (cancel_check())
                            {
                                return false;
                            }
                            string cmd = del_param_replace(param, arc_path, arc_base, name);
                            if (string.IsNullOrEmpty(cmd))
                            {
                                return false;
                            }
                            state_disp_label(Comp_Kind.delete, arc_path, dll_data.dll_file_name, arc_name, string.Empty);
                            res = main(hwnd, cmd, null, 0);
                            // Non-zero codes are handled as in uncomp: a warning skips this entry
                            // without recording it, and any other code ends the loop with result
                            // false.
                            if (res != 0)
                            {
                                if (!res_err_proc(res, Comp_Kind.delete, arc_name, ""))
                                {
                                    result = false;
                                    break;
                                }
                            }
                            else if (s_data != null)
                            {
                                // dir_exists reads file_data, which is the listing loaded before
                                // the delete, so the directory flag reflects the entry as it was
                                // in the archive.
                                s_data.Add(common_file.Ctrl_Kind.comp_del, arc_name, null, dir_exists(file_data, arc_name), false, arc_path);
                            }
                            state_disp_progress(-1L, -1L, uncomp_target_total_size(file_data, name, arc_base), progress_unit);
                        }
                    }
                    else
                    {
                        // Batch mode sets the fixed one-step progress range before building the
                        // single command for del_list.
                        state_disp_progress(2L, 1L, -1L, 1);
                        string batch_cmd = del_param_replace(param, arc_path, arc_base, del_list);
                        if (string.IsNullOrEmpty(batch_cmd))
                        {
                            return false;
                        }
                        state_disp_label(Comp_Kind.delete, arc_path, dll_data.dll_file_name, "一括", string.Empty);
                        res = main(hwnd, batch_cmd, null, 0);
                        // Any non-zero code fails the batch, and res_err_proc is called only to
                        // add its message.
                        if (res != 0)
                        {
                            res_err_proc(res, Comp_Kind.delete, null, "");
                            result = false;
                        }
                        else if (s_data != null)
                        {
                            // After a zero result every name in del_list is recorded. Nothing
                            // checks whether the name is actually gone from the archive.
                            foreach (string name in del_list)
                            {
                                string arc_name = common_path.common_dir_add(arc_base, name);
                                s_data.Add(common_file.Ctrl_Kind.comp_del, arc_name, null, dir_exists(file_data, arc_name), false, arc_path);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    err_msg += ex.Message + "\n";
                    result = false;
                }
                finally
                {
                    if (target_list != null)
                    {
                        target_list.Clear();
                        target_list = null;
                    }
                }
                return result;
            }

            // Adds the given paths to the archive under arc_base
            public bool add(Compress_Data.Ext_Data ext_data, string arc_base, List<string> add_path_list, string path_base, common_file.Success_Data s_data)
            {
                bool result = true;
                int res = -1;
                List<string> target_list = null;

                if (file_data == null && !read(false))
                {
                    return false;
                }

                Individ_Level level;
                try
                {
                    string param = get_multi_param(dll_data, ext_data, Para_Kind_Index.add, out level);
                    if (string.IsNullOrEmpty(param))
                    {
                        return false;
                    }
                    if (!password_get_proc(comp_password_flg, param))
                    {
                        return false;
                    }
                    // The last argument is true here and false in comp. The shared folder also
                    // decides the in-archive names recorded below.
                    string common_dir = common_path.get_common_dir(add_path_list, path_base, ref err_msg, true);
                    if (string.IsNullOrEmpty(common_dir))
                    {
                        return false;
                    }

                    if (level > 0)
                    {
                        long total_size = common_file.get_list_file_size(add_path_list, path_base);
                        progress_unit = unit_anal(total_size);
                        state_disp_progress(total_size + 1L, 1L, -1L, progress_unit);
                        if (level == Individ_Level.Individ_FILE)
                        {
                            // As in comp, Individ_FILE expands the list, and other levels copy it
                            // so the finally block can clear the copy without touching
                            // add_path_list.
                            target_list = common_path.common_dir_delete_dir_expand(add_path_list, path_base, path_base, false, false, true);
                        }
                        else
                        {
                            target_list = new List<string>(add_path_list);
                        }
                        foreach (string name in target_list)
                        {
                            if (cancel_check())
                            {
                                return false;
                            }
                            string src_path = common_path.common_dir_add(path_base, name);
                            // arc_name is arc_base joined with the source path after common_dir is
                            // removed from it, so sources keep their layout below the shared
                            // folder. It is used only for the s_data record, while the command is
                            // built from name, path_base and common_dir.
                            string arc_name = common_path.common_dir_add(arc_base, common_path.common_dir_delete(src_path, common_dir));
                            string cmd = comp_param_replace(param, arc_path, arc_base, name, path_base, common_dir);
                            if (string.IsNullOrEmpty(cmd))
                            {
                                return false;
                            }
                            state_disp_label(Comp_Kind.comp, arc_path, dll_data.dll_file_name, src_path, string.Empty);
                            res = main(hwnd, cmd, null, 0);
                            // A warning code lets the loop continue without recording this entry,
                            // and any other non-zero code stops the loop with result false.
                            if (res != 0)
                            {
                                if (!res_err_proc(res, Comp_Kind.add, src_path, ""))
                                {
                                    result = false;
                                    break;
                                }
                            }
                            else if (s_data != null)
                            {
                                // The directory flag is taken from the local source path, not from
                                // the archive listing.
                                s_data.Add(common_file.Ctrl_Kind.comp_add, src_path, arc_name, Directory.Exists(src_path), false, arc_path);
                            }
                            // Progress moves by the on-disk size of src_path.
                            state_disp_progress(-1L, -1L, common_file.get_size(src_path), progress_unit);
                        }
                    }
                    else
                    {
                        // The whole add_path_list goes into a single command, and any non-zero
                        // code fails the call.
                        string batch_cmd = comp_param_replace(param, arc_path, arc_base, add_path_list, path_base, common_dir);
                        if (string.IsNullOrEmpty(batch_cmd))
                        {
                            return false;
                        }
                        state_disp_label(Comp_Kind.add, arc_path, dll_data.dll_file_name, "一括", string.Empty);
                        state_disp_progress(2L, 1L, -1L, 1);
                        res = main(hwnd, batch_cmd, null, 0);
                        if (res != 0)
                        {
                            res_err_proc(res, Comp_Kind.add, null, "");
                            result = false;
                        }
                        else if (s_data != null)
                        {
                            // Each entry of add_path_list is recorded under the same naming rule
                            // used in the loop, with no check of the archive afterwards.
                            foreach (string name in add_path_list)
                            {
                                string src_path = common_path.common_dir_add(path_base, name);
                                string arc_name = common_path.common_dir_add(arc_base, common_path.common_dir_delete(src_path, common_dir));
                                s_data.Add(common_file.Ctrl_Kind.comp_add, src_path, arc_name, Directory.Exists(src_path), false, arc_path);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    err_msg += ex.Message + "\n";
                    result = false;
                }
                finally
                {
                    if (target_list != null)
                    {
                        target_list.Clear();
                        target_list = null;
                    }
                }
                return result;
            }

            // Renames one entry inside the archive
            public bool rename(Compress_Data.Ext_Data ext_data, string arc_base, string src_name, string dest_name, common_file.Success_Data s_data)
            {
                bool result = true;
                int res = -1;

                if (file_data == null && !read(false))
                {
                    return false;
                }

                try
                {
                    Individ_Level level;
                    // rename always issues a single command for one source name and one
                    // destination name.
                    string param = get_multi_param(dll_data, ext_data, Para_Kind_Index.rename, out level);
                    if (string.IsNullOrEmpty(param))
                    {
                        return false;
                    }
                    if (!password_get_proc(uncomp_password_flg, param))
                    {
                        return false;
                    }
                    // A one-step progress range is set before the command is built.
                    state_disp_progress(2L, 1L, -1L, 1);
                    string cmd = rename_param_replace(param, arc_path, arc_base, src_name, dest_name);
                    if (string.IsNullOrEmpty(cmd))
                    {
                        return false;
                    }
                    string src_arc_name = common_path.common_dir_add(arc_base, src_name);
                    string dest_arc_name = common_path.common_dir_add(arc_base, dest_name);
                    state_disp_label(Comp_Kind.rename, arc_path, dll_data.dll_file_name, src_arc_name, dest_arc_name);
                    res = main(hwnd, cmd, null, 0);
                    // A warning code keeps result true but adds no s_data record, because
                    // recording happens only on the zero branch. Any other code makes the result
                    // false.
                    if (res != 0)
                    {
                        if (!res_err_proc(res, Comp_Kind.rename, src_arc_name, ""))
                        {
                            result = false;
                        }
                    }
                    else if (s_data != null)
                    {
                        // dir_exists looks up src_arc_name in file_data, which is the listing from
                        // before the rename.
                        s_data.Add(common_file.Ctrl_Kind.comp_rename, src_arc_name, dest_arc_name, dir_exists(file_data, src_arc_name), false, arc_path);
                    }
                }
                catch (Exception ex)
                {
                    err_msg += ex.Message + "\n";
                    result = false;
                }
                return result;
            }

            // Appends a message for the DLL result code; returns true when processing may go on
            private bool res_err_proc(int res, Comp_Kind kind, string path, string api_str = "")
            {
                // A zero code returns true without touching err_msg.
                if (res == 0)
                {
                    return true;
                }

                // Only the codes listed as warnings set can_continue. Every other code, including
                // any code missing from the switch, returns false.
                bool can_continue = false;
                // The message is built from the DLL name, then either the entry path or, when path
                // is null or empty, the archive as a whole, then the operation name from
                // Comp_Kind_Str indexed by the enum's integer value. Comp_Kind_Str therefore needs
                // an entry for every Comp_Kind value passed in.
                string msg = "DLL「" + dll_data.dll_file_name + "」で";
                if (string.IsNullOrEmpty(path))
                {
                    msg += "書庫の";
                }
                else
                {
                    msg += "「" + path + "」の";
                }
                msg += Comp_Kind_Str[(int)kind];
                msg += "中、";

                // Codes missing from the list, such as 0x8009 or 0x8011, fall through to the
                // default text for a general failure and stop processing.
                switch (res)
                {
                    // warnings
                    case 0x8005: msg += "空き容量が不足"; can_continue = true; break;
                    case 0x8006: msg += "読込専用属性の既存のファイルが存在"; can_continue = true; break;
                    case 0x8007: msg += "ユーザが作成を了承しなかった"; can_continue = true; break;
                    case 0x8008: msg += "ファイル上書きエラー"; can_continue = true; break;
                    case 0x800C: msg += "CRCエラー"; can_continue = true; break;
                    case 0x800D: msg += "API 呼び出しが失敗"; can_continue = true; break;
                    case 0x800E: msg += "展開先に既存のファイルが存在"; can_continue = true; break;
                    case 0x800F: msg += "既存のファイルが展開先に存在しない"; can_continue = true; break;
                    case 0x8010: msg += "既存のファイルが展開先に存在"; can_continue = true; break;

                    // errors
                    case 0x8012: msg += "ディレクトリーの作成に失敗"; break;
                    case 0x8013: msg += "ファイル書き込みエラー"; break;
                    case 0x8014: msg += "書庫の破損による失敗"; break;
                    case 0x8016: msg += "CRC不一致"; break;
                    case 0x8017: msg += "書庫のヘッダが破損"; break;
                    case 0x8018: msg += "オープンに失敗"; break;
                    case 0x8019: msg += "書庫名エラー"; break;
                    case 0x801A: msg += "ファイル読み込みエラー"; break;
                    case 0x801B: msg += "書庫形式エラー"; break;
                    case 0x801C: msg += "コマンドエラー"; break;
                    case 0x801D: msg += "メモリーの確保失敗"; break;
                    case 0x801E: msg += "バッファの確保失敗"; break;
                    case 0x801F: msg += "APIの多重呼び出し"; break;
                    case 0x8020: msg += "ユーザキャンセル"; break;
                    case 0x8021: msg += "HARCハンドルエラー"; break;
                    case 0x8022: msg += "検索モードエラー"; break;
                    case 0x8023: msg += "サポートされていない APIを使用"; break;
                    case 0x8024: msg += "日時指定エラー"; break;
                    case 0x8025: msg += "作業ファイルエラー"; break;
                    case 0x8026: msg += "正常に扱えない長いパス"; break;
                    case 0x8027: msg += "読込専用属性の書庫"; break;
                    case 0x8028: msg += "複数の同名ファイル"; break;
                    case 0x8029: msg += "操作対象書庫が見つからない"; break;
                    case 0x802A: msg += "レスポンスファイルからの読込に失敗"; break;
                    case 0x802B: msg += "ファイルが指定されていない"; break;
                    case 0x802C: msg += "コピー処理に失敗"; break;
                    case 0x802D: msg += "予期しないファイルの終わり"; break;
                    case 0x802E: msg += "書庫操作が不許可"; break;
                    case 0x802F: msg += "空き容量不足"; break;
                    case 0x8030: msg += "共有エラー"; break;
                    case 0x8031: msg += "ファイルが見つからない"; break;
                    case 0x8032: msg += "ログファイルの書き込み失敗"; break;
                    case 0x8033: msg += "デバイスアクセスエラー"; break;
                    case 0x8034: msg += "属性取得失敗"; break;
                    case 0x8035: msg += "属性設定失敗"; break;
                    case 0x8036: msg += "ファイルの情報取得失敗"; break;
                    case 0x8037: msg += "ポインタ取得失敗"; break;
                    case 0x8038: msg += "ポインタ設定失敗"; break;
                    case 0x8039: msg += "タイムスタンプの変換失敗"; break;
                    case 0x803A: msg += "タイムスタンプの取得失敗"; break;
                    case 0x803B: msg += "タイムスタンプの設定失敗"; break;
                    case 0x803C: msg += "ファイルクローズ失敗"; break;
                    case 0x803D: msg += "メモリーの解放失敗"; break;
                    case 0x803E: msg += "ハンドルクローズエラー"; break;
                    case 0x803F: msg += "タイムスタンプ制限エラー"; break;
                    case 0x8040: msg += "書庫操作後の正常性チェックエラー"; break;
                    case 0x8041: msg += "名前不一致"; break;
                    case 0x8042: msg += "ヘッダ読み込み失敗"; break;
                    case 0x8043: msg += "不正な終了情報有り"; break;
                    case 0x8044: msg += "他の書庫に格納されている"; break;
                    case 0x8045: msg += "終了情報が無い"; break;
                    case 0x8046: msg += "不正なヘッダサイズ"; break;
                    case 0x8047: msg += "ヘッダ形式エラー"; break;
                    case 0x8048: msg += "格納ファイル破損"; break;
                    case 0x8049: msg += "危険性のあるパスを指定"; break;
                    case 0x804A: msg += "ファイルシステムで扱えないファイルサイズ"; break;
                    case 0x804B: msg += "拡張子をもつファイルの展開"; break;
                    case 0x804C: msg += "パラメータの整合性エラー"; break;
                    case 0x804D: msg += "脆弱性の利用の疑い"; break;
                    case 0x804E: msg += "ヘッダCRC無し"; break;
                    case 0x804F: msg += "ファイル名ヘッダ無し"; break;
                    default: msg += "失敗"; break;
                }

                if (!string.IsNullOrEmpty(api_str))
                {
                    msg += "\u3000API:" + api_str;
                }
                // The code is appended as lowercase hex padded to four digits, so 0x801C becomes
                // "(0x801c)". Each message ends with a newline, so err_msg gains one line per
                // reported failure.
                err_msg += msg + "(0x" + res.ToString("x4") + ")\n";
                return can_continue;
            }

            /// <summary>
            /// These are delegate signatures. Most take an archive handle as IntPtr. GetFileName
            /// fills a StringBuilder of nSize characters, and the Ex size variants return a 64-bit
            /// size through a ref long with a bool result, where the plain variants return uint.
            /// </summary>
            private delegate bool CheckArchive(string szFileName, int iMode);
            private delegate int CloseArchive(IntPtr harc);
            private delegate int FindFirst(IntPtr harc, string szWildName, char[] info);
            private delegate int FindNext(IntPtr harc, char[] info);
            private delegate int GetAttribute(IntPtr harc);
            private delegate uint GetCompressedSize(IntPtr harc);
            private delegate bool GetCompressedSizeEx(IntPtr harc, ref long lpllSize);
            private delegate ushort GetDate(IntPtr harc);
            private delegate int GetFileName(IntPtr harc, StringBuilder lpBuffer, int nSize);
            private delegate uint GetOriginalSize(IntPtr harc);
            private delegate bool GetOriginalSizeEx(IntPtr harc, ref long lpllSize);
            private delegate ushort GetRatio(IntPtr harc);
            private delegate bool GetRunning();
            private delegate ushort GetTime(IntPtr harc);
            private delegate ushort GetVersion();
            private delegate int Main(IntPtr hwnd, string szCmdLine, string szOutput, int dwSize);
            private delegate IntPtr OpenArchive(IntPtr hwnd, string szOutput, int dwMode);
        }

        // Tracks which DLLs are currently running on which archives
        private class Exec_Dll_Data
        {
            /// <summary>
            /// The list is static, so every Exec_Dll_Data instance reads and changes the same list,
            /// and the empty constructor holds no state of its own.
            /// </summary>
            private static List<Item> exec_list = new List<Item>();

            public Exec_Dll_Data()
            {
            }

            /// <summary>
            /// Nothing checks for duplicates, so adding the same DLL, kind and archive twice leaves
            /// two items, and each one needs its own delete.
            /// </summary>
            public void add(string dll_name, Comp_Kind kind, string arc_path)
            {
                exec_list.Add(new Item(dll_name, kind, arc_path));
            }

            /// <summary>
            /// A null or empty arc_path matches any archive, and Comp_Kind.non matches any kind.
            /// DLL names and archive paths are compared with common_path.path_equals. Example:
            /// after add("x.dll", Comp_Kind.uncomp, "a.zip"), running_check("x.dll") is true and
            /// running_check("x.dll", Comp_Kind.comp) is false.
            /// </summary>
            public bool running_check(string dll_name, Comp_Kind kind = Comp_Kind.non, string arc_path = null)
            {
                bool running = false;
                foreach (Item item in exec_list)
                {
                    if (common_path.path_equals(dll_name, item.dll_name))
                    {
                        if (string.IsNullOrEmpty(arc_path) || common_path.path_equals(arc_path, item.arc_path))
                        {
                            if (kind == Comp_Kind.non || item.kind == kind)
                            {
                                running = true;
                            }
                        }
                    }
                }
                return running;
            }

            /// <summary>
            /// delete uses the same matching rules as running_check but removes only the first
            /// match. Returning right after Remove is required, because changing a List&lt;T&gt;
            /// during foreach makes the next MoveNext throw InvalidOperationException. If nothing
            /// matches, the list is unchanged.
            /// </summary>
            public void delete(string dll_name, Comp_Kind kind, string arc_path)
            {
                foreach (Item item in exec_list)
                {
                    if (common_path.path_equals(dll_name, item.dll_name))
                    {
                        if (string.IsNullOrEmpty(arc_path) || common_path.path_equals(arc_path, item.arc_path))
                        {
                            if (kind == Comp_Kind.non || item.kind == kind)
                            {
                                exec_list.Remove(item);
                                return;
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Item is a plain record of one DLL run. The only constructor overwrites all three
            /// field defaults.
            /// </summary>
            private class Item
            {
                public string dll_name = string.Empty;
                public Comp_Kind kind = Comp_Kind.non;
                public string arc_path = string.Empty;

                public Item(string dll_name, Comp_Kind kind, string arc_path)
                {
                    this.dll_name = dll_name;
                    this.kind = kind;
                    this.arc_path = arc_path;
                }
            }
        }

        private partial class Compress_Data
        {
            /// <summary>
            /// These public display strings can be read from outside the class; one marks a value
            /// as not needed and the other as unsupported.
            /// </summary>
            public const string unneed_str = "(不要)";
            public const string unsurport_str = "(未サポート)";

            private const int checkBox_next_x_pos = 160;
            private const int checkBox_next_y_pos = 20;
            private const int init_x_pos = 7;
            private const int init_y_pos = 19;

            /// <summary>
            /// These hold references to Windows Forms controls and a change callback. They have no
            /// initializers, so each one stays null until it is assigned.
            /// </summary>
            private Control ext_checkBox_area;
            private Control setting_area;
            private ToolTip toolTip;
            private change_flg_proc_Callback change_callback;
            private Control comp_ext_area;
            private Dll_Data disp_dll_data;

            private Button add_button;
            private Button sample_button;
            private Button reference_button;
            private Button reflesh_button;
            private Button del_button;
            private Button association_button;
            private Label label_dll;
            private Label label_func;
            private Label label_ext;
            private Label label_para;
            private Label label_dll_path;
            private Label label_div_str;
            private TextBox textBox_dll;
            private TextBox textBox_func;
            private TextBox textBox_ext;
            private TextBox textBox_para;
            private TextBox textBox_dll_path;
            private TextBox textBox_div_str;
            private GroupBox groupbox_setting;
            private CheckBox checkBox_priority;
            private CheckBox checkBox_uncomp_onry;
        }
    }
}
