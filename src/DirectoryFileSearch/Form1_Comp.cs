/*
 * Runs archive jobs (compress, uncompress, add, delete and rename) one at a time on
 * backgroundWorker3 and reports their outcome in the UI. Jobs enter through comp_que_add, and
 * comp_que_exec takes entries from the priority list before the normal list, optionally asks for
 * confirmation, and passes each to comp_uncomp_exec, which starts the worker. DoWork loops over
 * the job's items through common_compress and gathers messages into the shared comp_res.
 * RunWorkerCompleted shows a summary, runs follow-up actions, clears comp_res and calls
 * comp_que_exec again, which is how queued jobs are drained. The file also handles leaving
 * compress mode and checking whether a path can be shown as an archive listing.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using Microsoft.VisualBasic;
using SelbeZa;

namespace DirectoryFileSearch
{
    public partial class Form1 : Form
    {
        #region 圧縮処理関連
        /// <summary>
        /// 指定情報にて圧縮・解凍処理を実行します。
        /// </summary>
        /// <param name="param">圧縮・解凍パラメータ</param>
        /// <returns>成否</returns>
        internal bool comp_uncomp_exec(common_compress.Comp_Param param)
        {
            // When un_auth_exec_check fails, nothing is started and false is returned, so the
            // queue loop does not count this job as started.
            if (!un_auth_exec_check())
            {
                return false;
            }

            // There is only one worker, so a second job is refused while one runs. The false
            // return leaves exec_flg unset in comp_que_exec.
            if (backgroundWorker3.IsBusy)
            {
                System.Windows.Forms.MessageBox.Show("他の圧縮・解凍を実行中のため、実施できません。", "圧縮・解凍エラー", MessageBoxButtons.OK);
                return false;
            }
            // The password is taken from Form2Obj.textBox18 only while the shared common_compress
            // field is empty. Once it is set, later jobs keep that value.
            if (string.IsNullOrEmpty(common_compress.passward_str))
            {
                common_compress.passward_str = Form2Obj.textBox18.Text;
            }

            common_compress.hash_code = this.GetHashCode();

            // Progress reporting and cancellation are enabled before RunWorkerAsync.
            // backgroundWorker3_ProgressChanged depends on the progress reports.
            this.backgroundWorker3.WorkerReportsProgress = true;
            this.backgroundWorker3.WorkerSupportsCancellation = true;
            this.backgroundWorker3.RunWorkerAsync(param);
            cancel_button_control();
            // Both reservation flags are cleared only after the worker has actually started.
            comp_reserve_main = false;
            comp_reserve_que = false;
            return true;
        }

        /// <summary>
        /// リトライレベル（コードページ指定は依存関係があるので、排他処理する必要あり）を返却します。
        /// </summary>
        /// <returns>リトライレベル</returns>
        private int get_retry_level()
        {
            // Called once per job at the start of DoWork. The value is copied onto
            // param.retry_level, so every item of that job uses the same level.
            return common_compress.base_retry_level;
        }

        private void backgroundWorker3_DoWork(object sender, DoWorkEventArgs e)
        {
            System.ComponentModel.BackgroundWorker bg = (System.ComponentModel.BackgroundWorker)sender;
            common_compress.Comp_Param param = (common_compress.Comp_Param)e.Argument;

            bool success = false;
            string err_msg = string.Empty;
            string res_msg = string.Empty;
            string info_msg = string.Empty;

            // A new result object is created for each job on the worker thread. RunWorkerCompleted
            // reads it and then sets it back to null. param is attached first so the completion
            // handler can read its settings even if a later step throws.
            comp_res = new Comp_Result();
            comp_res.param = param;
            // The worker is stored in common_compress's shared field before any compression call
            // is made.
            common_compress.bgWorker = bg;
            param.retry_level = get_retry_level();
            // success_data is disposed at the end of this block, after set_comp_data has received
            // it. Compress and uncompress get it only when res_disp_flg is set; add, delete and
            // rename always get it.
            using (common_file.Success_Data success_data = new common_file.Success_Data())
            {
                #region 個別実行
                // Each branch casts every element of param.items to its own item type in the
                // foreach. The messages that common_compress leaves after each call are appended,
                // so they build up across items. The first failure breaks out of the loop, leaves
                // later items unprocessed and keeps success false.
                if (param.kind == common_compress.Comp_Kind.comp)
                {
                    foreach (common_compress.Comp_Item item in param.items)
                    {
                        success = common_compress.compress(item.path_list, item.path_base, item.arc_path, param.retry_level
                            , common_undo.detail_flg, param.setting.res_disp_flg ? success_data : null, param.setting.state_disp_flg);
                        info_msg += common_compress.info_msg;
                        err_msg += common_compress.err_msg;
                        if (!success)
                        {
                            break;
                        }
                        if (!System.IO.File.Exists(item.arc_path))
                        {
                            //正常扱いで終了した場合でも生成されていないことがあるので、その対応
                            err_msg = "圧縮ファイル「" + item.arc_path + "」が生成されませんでした。\n" + err_msg;
                            success = false;
                            break;
                        }
                        res_msg += "圧縮ファイル「" + item.arc_path + "」を生成しました。\n";

                    }
                }
                else if (param.kind == common_compress.Comp_Kind.uncomp)
                {
                    foreach (common_compress.Uncomp_Item item in param.items)
                    {
                        string dest_dir;
                        // With uncomp_dir_add_flg set, each archive is extracted into a child of
                        // item.dest_dir. The child is named by
                        // common_compress.get_division_delete_file_name applied to the archive
                        // path.
                        if (param.setting.uncomp_dir_add_flg)
                        {
                            //解凍先子ディレクトリ追加
                            dest_dir = common_path.common_dir_add(item.dest_dir, common_compress.get_division_delete_file_name(item.arc_path));
                        }
                        else
                        {
                            //解凍先に解凍
                            dest_dir = item.dest_dir;
                        }
                        success = common_compress.un_compress(item.arc_path, item.target_list, item.arc_base, dest_dir
                            , param.retry_level, param.setting.res_disp_flg ? success_data : null, param.setting.state_disp_flg);
                        info_msg += common_compress.info_msg;
                        err_msg += common_compress.err_msg;
                        if (!success)
                        {
                            break;
                        }
                        res_msg += "圧縮ファイル「" + item.arc_path + "」を解凍しました。\n";
                    }
                }
                else if (param.kind == common_compress.Comp_Kind.add)
                {
                    foreach (common_compress.Comp_Item item in param.items)
                    {
                        success = common_compress.add_file(item.arc_path, item.arc_base, item.path_list, item.path_base, param.retry_level
                            , success_data);
                        info_msg += common_compress.info_msg;
                        err_msg += common_compress.err_msg;
                        if (!success)
                        {
                            break;
                        }
                        res_msg += "圧縮ファイル「" + item.arc_path + "」にファイルを追加しました。\n";
                    }
                }
                else if (param.kind == common_compress.Comp_Kind.delete)
                {
                    foreach (common_compress.Del_Item item in param.items)
                    {
                        success = common_compress.delete_file(item.arc_path, item.arc_base, item.target_list, param.retry_level
                            , success_data);
                        info_msg += common_compress.info_msg;
                        err_msg += common_compress.err_msg;
                        if (!success)
                        {
                            break;
                        }
                        res_msg += "圧縮ファイル「" + item.arc_path + "」からファイルを削除しました。\n";
                    }
                }
                else if (param.kind == common_compress.Comp_Kind.rename)
                {
                    foreach (common_compress.Rename_Item item in param.items)
                    {
                        success = common_compress.rename(item.arc_path, item.arc_base, item.src_name, item.dest_name, param.retry_level
                            , success_data);
                        info_msg += common_compress.info_msg;
                        err_msg += common_compress.err_msg;
                        if (!success)
                        {
                            break;
                        }
                        res_msg += "圧縮ファイル「" + item.arc_path + "」内のファイル名を変更しました。\n";
                    }
                }
                else
                {
                    // An unsupported kind throws here. BackgroundWorker hands the exception to
                    // RunWorkerCompleted as e.Error, and the result fields below are never set.
                    throw new Exception("パラメータ異常\n" + "圧縮関連で対応しない種別です。（" + param.kind.ToString() + "）\n");
                }
                #endregion
                // Undo data is recorded for every supported kind, whether the loop succeeded or
                // stopped early.
                common_undo.set_comp_data(success_data, param);
            }

            comp_res.sucess_flg = success;
            // The cancel state comes from common_compress.canceled_flg rather than from the
            // worker's own cancellation flag.
            comp_res.cancel_flg = common_compress.canceled_flg;
            comp_res.res_str = res_msg;
            comp_res.err_str = err_msg;
            comp_res.info_str = info_msg;
        }

        private void backgroundWorker3_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Progress value 0 carries a State_Data object for the progress bar, and -1 carries a
            // string for the state label. Any other value is ignored.
            if (e.ProgressPercentage == 0)
            {
                SetCompProgressBar((common_compress.State_Data)e.UserState);
            }
            else if (e.ProgressPercentage == -1)
            {
                SetCompStateLabel((string)e.UserState);
            }
        }

        private void backgroundWorker3_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception from DoWork is shown only when res_disp_flg is set. The delete_path,
            // call_back and queue steps further down still run.
            if (e.Error != null)
            {
                if (comp_res.param.setting.res_disp_flg)
                {
                    MessageBox.Show(e.Error.Message, "圧縮・解凍エラー", MessageBoxButtons.OK);
                }
            }
            else if (e.Cancelled || comp_res.cancel_flg)
            {
                //キャンセル
                if (comp_res.param.setting.res_disp_flg)
                {
                    // A cancellation is reported when either the worker or common_compress flags
                    // it. Items that finished before the cancel are listed under success, and the
                    // info section appears only when Form2Obj.radioButton35 is checked.
                    string msg = "キャンセルされました。\n\n";
                    if (!string.IsNullOrEmpty(comp_res.res_str))
                    {
                        msg += "【成功】\n" + comp_res.res_str;
                    }
                    if (!string.IsNullOrEmpty(comp_res.err_str))
                    {
                        msg += "【失敗】\n" + comp_res.err_str;
                    }
                    if (Form2Obj.radioButton35.Checked)
                    {
                        if (!string.IsNullOrEmpty(comp_res.info_str))
                        {
                            msg += "【情報】\n" + comp_res.info_str;
                        }
                    }
                    MessageBox.Show(msg, "圧縮・解凍結果", MessageBoxButtons.OK);
                }
            }
            else
            {
                // After a normal finish, a failure is always shown, even with res_disp_flg off.
                // Errors are listed on failure or when radioButton35 is checked; info is listed
                // only when radioButton35 is checked.
                if (comp_res.param.setting.res_disp_flg || !comp_res.sucess_flg)
                {
                    string msg;
                    if (comp_res.sucess_flg)
                    {
                        msg = "完了\n\n";
                    }
                    else
                    {
                        msg = "失敗\n\n";
                    }
                    if (!string.IsNullOrEmpty(comp_res.res_str))
                    {
                        msg += "【成功】\n" + comp_res.res_str;
                    }
                    if (!comp_res.sucess_flg || Form2Obj.radioButton35.Checked)
                    {
                        if (!string.IsNullOrEmpty(comp_res.err_str))
                        {
                            msg += "【失敗】\n" + comp_res.err_str;
                        }
                    }
                    if (Form2Obj.radioButton35.Checked)
                    {
                        if (!string.IsNullOrEmpty(comp_res.info_str))
                        {
                            msg += "【情報】\n" + comp_res.info_str;
                        }
                    }
                    // An exception from MessageBox is discarded so that the follow-up steps, the
                    // progress reset and the next queued job still run.
                    try
                    {
                        MessageBox.Show(msg, "圧縮・解凍結果", MessageBoxButtons.OK);
                    }
                    catch (Exception)
                    {
                    }
                }
                // These actions run only on success. disp_path is opened in compress mode, and
                // each entry in exec_path_list is run; a process that command_exec reports as
                // started is added to proc_watch_list.
                if (comp_res.sucess_flg)
                {
                    if (!string.IsNullOrEmpty(comp_res.param.setting.disp_path))
                    {
                        compress_mode_start(comp_res.param.setting.disp_path);
                    }
                    if (comp_res.param.setting.exec_path_list != null)
                    {
                        foreach (string exec_path in comp_res.param.setting.exec_path_list)
                        {
                            Process proc_obj;
                            if (common_file.command_exec(exec_path, string.Empty, out proc_obj))
                            {
                                proc_watch_list.Add(new Process_Watch(proc_obj, exec_path));
                            }
                        }
                    }
                }
            }
            // delete_path and call_back run for every outcome: error, cancel, failure or success.
            // The callback receives comp_res.sucess_flg.
            if (!string.IsNullOrEmpty(comp_res.param.setting.delete_path))
            {
                common_file.delete_proc(comp_res.param.setting.delete_path, false, false, false, false, false, false, null);
            }
            if (comp_res.param.setting.call_back != null)
            {
                comp_res.param.setting.call_back(comp_res.sucess_flg);
            }

            // The progress bar is reset and comp_res is cleared before the queue is checked again.
            // Calling comp_que_exec last, once the worker is idle, lets the next queued job start.
            common_compress.State_Data state_data = new common_compress.State_Data();
            state_data.Value = 0;
            SetCompProgressBar(state_data);
            comp_res = null;
            cancel_button_control();
            comp_que_exec();
        }

        private void HitCompThisToolStripMenuItem_Click(object sender, EventArgs e)
        {
            hit_comp(false);
        }

        private void HitCompFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            hit_comp(true);
        }

        private void HitUnCompThisToolStripMenuItem_Click(object sender, EventArgs e)
        {
            hit_uncomp(false);
        }

        private void HitUnCompDirToolStripMenuItem_Click(object sender, EventArgs e)
        {
            hit_uncomp(true);
        }

        private void BikoCompThisToolStripMenuItem_Click(object sender, EventArgs e)
        {
            biko_comp(false);
        }

        private void BikoCompFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            biko_comp(true);
        }

        private void BikoUnCompThisToolStripMenuItem_Click(object sender, EventArgs e)
        {
            biko_uncomp(false);
        }

        private void BikoUnCompDirToolStripMenuItem_Click(object sender, EventArgs e)
        {
            biko_uncomp(true);
        }
        #endregion

        #region
        /// <summary>
        /// 指定の圧縮・解凍処理を、圧縮・解凍キューに追加します。
        /// </summary>
        /// <param name="param">圧縮・解凍パラメータ</param>
        internal void comp_que_add(common_compress.Comp_Param param)
        {
            // The job is queued and execution is tried at once. If the worker is busy, the entry
            // waits until RunWorkerCompleted calls comp_que_exec.
            comp_que_data.add_que_data(param, null, null, false, false);
            comp_que_exec();
        }

        /// <summary>
        /// 圧縮・解凍キューに指定された圧縮・解凍処理を実施します。
        /// </summary>
        private void comp_que_exec()
        {
            Comp_Que_Data.Data data = null;
            bool low_flg = false;

            // This also guards against re-entry while a job is running; RunWorkerCompleted calls
            // back in once the worker is free.
            if (backgroundWorker3.IsBusy)
            {
                //実行中の場合は実行せず
                return;
            }
            if (init_flg)
            {
                //初期化中の場合はスキップ
                return;
            }
            bool exec_flg = false;
            // The loop runs while either list has entries. If comp_reserve_proc(true) returns
            // false, the loop stops and the remaining entries stay queued for a later call.
            while (comp_que_data.priority_item.Count > 0 || comp_que_data.normal_item.Count > 0)
            {
                if (!comp_reserve_proc(true))
                {
                    break;
                }

                try
                {
                    // The priority list is always read before the normal list. low_flg records
                    // which list the head came from, and it is passed with index 0 to every Clear
                    // call below so that the same entry is removed.
                    if (comp_que_data.priority_item.Count > 0)
                    {
                        data = comp_que_data.priority_item[0];
                        low_flg = true;
                    }
                    else if (comp_que_data.normal_item.Count > 0)
                    {
                        data = comp_que_data.normal_item[0];
                        low_flg = false;
                    }
                    // The kind's integer value indexes Comp_Kind_Str to name the operation in the
                    // confirmation dialog.
                    string kind_str = common_compress.Comp_Kind_Str[(int)data.param.kind];
                    if (data.confi_flg)
                    {
                        string msg = "以下の" + kind_str + "を実行しますか？\n\n" + data.param.get_check_str(10);
                        if (DialogResult.Cancel == MessageBox.Show(msg
                            , kind_str + "実行確認", MessageBoxButtons.OKCancel))
                        {
                            // A declined job is removed without running, and the loop moves on to
                            // the next entry.
                            comp_que_data.Clear(low_flg, 0);
                            continue;
                        }
                    }
                    if (comp_uncomp_exec(data.param))
                    {
                        exec_flg = true;
                    }
                    // The entry is removed whether or not comp_uncomp_exec started it.
                    comp_que_data.Clear(low_flg, 0);
                }
                catch (Exception e)
                {
                    // A failing entry is reported and still removed. Without the removal, the loop
                    // would keep picking up the same head entry.
                    System.Windows.Forms.MessageBox.Show("圧縮・解凍キューの実行に失敗：" + e.Message);
                    comp_que_data.Clear(low_flg, 0);
                }
                finally
                {
                    // A job that started has released the reservation already. A declined, failed
                    // or refused entry releases it here, so later jobs can still reserve.
                    comp_reserve_que = false;
                }
            }
            // The form closes only when this pass started nothing, both lists are empty and
            // comp_end_process_end_flg is set.
            if (!exec_flg && comp_que_data.priority_item.Count == 0 && comp_que_data.normal_item.Count == 0
                && comp_end_process_end_flg)
            {
                Close();
                return;
            }
        }
        #endregion
        #region 制御
        /// <summary>
        /// 圧縮関連ボタンの活性状態を制御します。
        /// </summary>
        /// <param name="enable_flg">true：活性、false：非活性</param>
        private void comp_button_control(bool enable_flg)
        {
            // Callers may be on a non-UI thread. In that case the call is re-sent to the UI thread
            // through Invoke with the comp_button_Callback delegate.
            if (this.InvokeRequired)
            {
                comp_button_Callback d = new comp_button_Callback(comp_button_control);
                this.Invoke(d, new object[] { enable_flg });
            }
            else
            {
                if (enable_flg)
                {
                    // Enabling is refused while a job runs or either queue list has entries, so
                    // the buttons stay off until all queued work is done. Disabling always
                    // applies.
                    if (!backgroundWorker3.IsBusy && comp_que_data.priority_item.Count == 0 && comp_que_data.normal_item.Count == 0)
                    {
                        this.button9.Enabled = true;
                        this.button10.Enabled = true;
                        this.button11.Enabled = true;
                        this.button12.Enabled = true;
                    }
                }
                else
                {
                    this.button9.Enabled = false;
                    this.button10.Enabled = false;
                    this.button11.Enabled = false;
                    this.button12.Enabled = false;
                }
            }
        }
        #endregion

        #region 通常モードに戻す
        private void button13_Click(object sender, EventArgs e)
        {
            #region 圧縮モード解除
            // The button works as a toggle: outside compress mode it enters that mode, and inside
            // it it calls compress_mode_end.
            if (!compress_mode)
            {
                compress_mode_change();
                return;
            }
            compress_mode_end();
            #endregion
        }

        /// <summary>
        /// 圧縮モードから抜ける前処理
        /// </summary>
        public void compress_mode_end()
        {
            // The compress_mode guard makes repeated calls harmless. When the guard passes, the
            // archive view controls are hidden, listView1 and groupBox5 are shown again, any
            // active watchers are stopped, and the path display is cleared.
            if (compress_mode)
            {
                compress_mode = false;
                this.listView2.Visible = false;
                this.treeView1.Visible = false;
                this.groupBox10.Visible = false;
                this.groupBox5.Visible = true;
                this.size_label.Visible = false;
                this.listView1.Visible = true;
                button_disp_change(Form2Obj.checkBox14.Checked);
                if (dir_watcher != null)
                {
                    watcher_end(ref dir_watcher);
                }
                if (parent_watcher != null)
                {
                    watcher_end(ref parent_watcher);
                }
                cancel_button_control();
                path_disp_proc(string.Empty, false);
            }
        }

        /// <summary>
        /// 指定したパスが圧縮ファイル一覧（の子）として処理可能なものかチェックします。
        /// </summary>
        /// <param name="path">チェック対象パス</param>
        /// <returns>true：処理可能、false：処理不可</returns>
        private bool valid_path_check(string path)
        {
            bool ok_flg = false;
            string arc_path_buf = string.Empty;
            // A path that passes common_path.path_valid_check is accepted directly. Otherwise an
            // archive path is derived with get_arc_path, and the path is accepted only when that
            // result is non-null and common_drive.Exists finds it.
            if (common_path.path_valid_check(path, true))
            {
                ok_flg = true;
            }
            else
            {
                arc_path_buf = common_compress.get_arc_path(path, false);
                if (arc_path_buf != null && common_drive.Exists(arc_path_buf, false))
                {
                    ok_flg = true;
                }
            }
            return ok_flg;
        }
        #endregion
    }
}
